using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The battle scene's data from a battle or replay reply (Mon_Battle_Play_Req,
/// Mon_Battle_Replay_Req): the player and the monster, the items and combos used before the fight,
/// the battle log the scene plays, and the result.
/// </summary>
public class MonBattleSceneData
{
    /// <summary>
    /// A combo that fired before the fight, with the HP it gave the player and its hit damage.
    /// </summary>
    public class BattleCombo
    {
        public ComboSkillElement combo;
        public int addHp;
        public int HitDmg;
    }

    /// <summary>
    /// A weapon of the set that fought.
    /// </summary>
    public class UseWep
    {
        public Weapon wepInfo;
        public int wep_lv;
        public bool wep_legendy;
    }

    public int warkey;
    public bool isReplay;

    public CharacterInfoSheet charinfo;
    public string PlayerName;
    public int max_play_hp;
    public int cur_play_hp;
    public SpiriteInfo spiriteInfo;         // 영석 정보

    public MonsterData MonData;
    public int mon_lv;
    public int max_mon_hp;
    public int monstarthp;                  // 전투 시작 시 몬스터 hp
    public int cur_mon_hp;                  // 콤보 타격 후 몬스터 hp

    public bool isMonPoison;
    public bool isnowthrowposioncapsule;    // 이번 전투에서 포이즌 캡슐 사용
    public bool isMonSoulPowerUsed;

    public bool isLevelUp;
    public int upgrademonidx;               // 전투 후 나타난 몬스터
    public int upgrademonwarkey;

    public int usecombolistcnt;
    public List<BattleCombo> MonBattleComboList = new List<BattleCombo>();
    public List<UseWep> MonBattleUseWepList = new List<UseWep>();
    public List<MonBattleLog> MonBattleLogList = new List<MonBattleLog>();

    public BattleResultData resultData = new BattleResultData();

    /// <summary>
    /// Reads the reply's "data" and replaces everything held before. The monster starts the fight
    /// at monstarthp; the last log entry is the last hit.
    /// </summary>
    public void SetData(JSONNode json, bool _isReplay)
    {
        JSONNode data = json["data"];
        isReplay = _isReplay;
        warkey = data["warkey"].AsInt;

        int char_idx = data["chartypeidx"].AsInt;
        charinfo = DataManager.charinfoBasicList.Find(obj => obj.index == char_idx);
        PlayerName = data["name"];
        max_play_hp = data["maxuserhp"].AsInt;
        cur_play_hp = data["curuserhp"].AsInt;
        int spirite_idx = data["spiriteidx"].AsInt;
        spiriteInfo = DataManager.SpiriteInfoList.Find(obj => obj.unique_idx == spirite_idx);

        int mon_idx = data["monidx"].AsInt;
        MonData = DataManager.MonsterBasicList.Find(obj => obj.unique_idx == mon_idx);
        mon_lv = data["monlv"].AsInt;
        max_mon_hp = data["maxmonhp"].AsInt;
        monstarthp = data["monstarthp"].AsInt;
        cur_mon_hp = monstarthp;

        isMonPoison = data["ismonpoison"].AsBool;
        isnowthrowposioncapsule = data["isnowthrowposioncapsule"].AsBool;
        isMonSoulPowerUsed = data["issoulpowerused"].AsBool;

        isLevelUp = data["islevelup"].AsBool;
        upgrademonidx = data["upgrademonidx"].AsInt;
        upgrademonwarkey = data["upgrademonwarkey"].AsInt;

        MonBattleComboList.Clear();
        for (int i = 0; i < data["combolist"].Count; i++)
        {
            BattleCombo combo = new BattleCombo();
            int combo_idx = data["combolist"][i]["comboidx"].AsInt;
            combo.combo = DataManager.ComboinfoList.Find(obj => obj.unique_idx == combo_idx);
            combo.addHp = data["combolist"][i]["addhp"].AsInt;
            combo.HitDmg = data["combolist"][i]["hitdmg"].AsInt;
            MonBattleComboList.Add(combo);
        }
        usecombolistcnt = MonBattleComboList.Count;

        MonBattleUseWepList.Clear();
        for (int i = 0; i < data["useweplist"].Count; i++)
        {
            UseWep wep = new UseWep();
            wep.wepInfo = WeaponManager.Instance.getWeaponInfo(data["useweplist"][i]["wepidx"].AsInt);
            wep.wep_lv = data["useweplist"][i]["weplv"].AsInt;
            wep.wep_legendy = data["useweplist"][i]["islegend"].AsBool;
            MonBattleUseWepList.Add(wep);
        }

        MonBattleLogList.Clear();
        for (int i = 0; i < data["loglist"].Count; i++)
        {
            MonBattleLogList.Add(new MonBattleLog(data["loglist"][i]));
        }
        if (MonBattleLogList.Count > 0)
        {
            MonBattleLogList[MonBattleLogList.Count - 1].isLastHit = true;
        }

        resultData = new BattleResultData();
        resultData.result = (BattleResult)data["result"].AsInt;
        resultData.isShowHelpPop = data["isshowhelppop"].AsBool;
        resultData.oldExp = data["oldexp"].AsInt;
        resultData.LevelRemainExp = data["levelremainexp"].AsInt;
        resultData.GainGoldCount = data["gaingold"].AsInt;
        resultData.GainStuffCount = data["gainstuff"].AsInt;
        int evt_idx = data["evtitemidx"].AsInt;
        resultData.EvtItem = DataManager.ItemSheetList.Find(obj => obj.Idx == evt_idx);
        resultData.EvtItemCount = data["evtitemcnt"].AsInt;
    }
}
