using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The battle history scene's data from its reply (Mon_Battle_History_Req): the monster with its
/// HP and poison state, and every attack made on it.
/// </summary>
public class MonBattleHistorySceneData
{
    public int MonCurHp;
    public int MonMaxHp;
    public int MonLv;
    public MonsterData MonData;
    public int warkey;
    public bool isMonPoison;
    public int HistoryCount;

    public List<MonBattleHistoryData> HistoryData = new List<MonBattleHistoryData>();

    /// <summary>
    /// MonData is null when the monster index is not in the table.
    /// </summary>
    public void SetData(int _MonCurHp, int _MonMaxHp, int _MonLv, int _mon_idx, int _warkey, bool _isMonPoison, int _HistoryCount)
    {
        MonCurHp = _MonCurHp;
        MonMaxHp = _MonMaxHp;
        MonLv = _MonLv;
        MonData = DataManager.MonsterBasicList.Find(obj => obj.unique_idx == _mon_idx);
        warkey = _warkey;
        isMonPoison = _isMonPoison;
        HistoryCount = _HistoryCount;
    }

    /// <summary>
    /// Reads the reply's "data" (moncurhp, monmaxhp, monlv, monidx, warkey, ismonpoison) and its
    /// "historylist" (friendkey, name, chartypeidx, wepidx, weplv, islegend, demage, hittime,
    /// replaykey), replacing the entries held before.
    /// </summary>
    public void SetData(JSONNode json)
    {
        JSONNode data = json["data"];
        SetData(data["moncurhp"].AsInt, data["monmaxhp"].AsInt, data["monlv"].AsInt, data["monidx"].AsInt,
            data["warkey"].AsInt, data["ismonpoison"].AsBool, data["historylist"].Count);

        HistoryData.Clear();
        for (int i = 0; i < data["historylist"].Count; i++)
        {
            JSONNode item = data["historylist"][i];
            HistoryData.Add(new MonBattleHistoryData(item["friendkey"].AsInt, item["name"], item["chartypeidx"].AsInt,
                item["wepidx"].AsInt, item["weplv"].AsInt, item["islegend"].AsBool, item["demage"].AsInt, item["hittime"],
                item["replaykey"].AsInt));
        }
    }
}
