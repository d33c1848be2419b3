using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The daily quest scene's data from the quest list reply (Quest_Scene_Req): the collected stars,
/// the reset counts and price, the active quest, the quests and the star milestone rewards.
/// </summary>
public class DayQuestData
{
    public int TotalQuestValue;         // 모은 별 수
    public int FreeResetCnt;            // 남은 무료 리셋 횟수
    public int ActiveQuestidx;          // 리셋 대상 퀘스트
    public int PaidResetPrice;          // 유료 리셋 가격 (헌터코인)
    public int QuestCount;              // 퀘스트 수

    public List<QuestData> QuestDataList = new List<QuestData>();
    public List<QuestTotalReweard> QuestTotalRewardList = new List<QuestTotalReweard>();

    public void SetMainData(int _TotalQuestValue, int _FreeResetCnt, int _ActiveQuestidx, int _PaidResetPrice, int _QuestCount)
    {
        TotalQuestValue = _TotalQuestValue;
        FreeResetCnt = _FreeResetCnt;
        ActiveQuestidx = _ActiveQuestidx;
        PaidResetPrice = _PaidResetPrice;
        QuestCount = _QuestCount;
    }

    /// <summary>
    /// Reads the reply's "data": the header through SetMainData, then "questlist" (each quest with
    /// the keys of the reset reply; quest_number is its place in the list, from 1) and
    /// "totalrewardlist" (questvalue, isfinshed and its "rewardlist" of itemtype, itemidx, itemcnt).
    /// Earlier quests and rewards are replaced.
    /// </summary>
    public void SetData(JSONNode json)
    {
        JSONNode data = json["data"];
        SetMainData(data["totalquestvalue"].AsInt, data["freeresetcnt"].AsInt, data["activequestidx"].AsInt,
            data["paidresetprice"].AsInt, data["questlist"].Count);

        QuestDataList.Clear();
        for (int i = 0; i < data["questlist"].Count; i++)
        {
            JSONNode quest = data["questlist"][i];
            QuestDataList.Add(new QuestData(quest["questidx"].AsInt, quest["questtype"].AsInt, quest["targetidx"].AsInt,
                quest["maxprogresscnt"].AsInt, quest["curprogresscnt"].AsInt, quest["difficulty"].AsInt,
                quest["rewardtype"].AsInt, quest["rewarditemidx"].AsInt, quest["rewarditemcnt"].AsInt,
                quest["getquestpoint"].AsInt, quest["queststate"].AsInt, i + 1));
        }

        QuestTotalRewardList.Clear();
        for (int i = 0; i < data["totalrewardlist"].Count; i++)
        {
            JSONNode reward = data["totalrewardlist"][i];
            QuestTotalReweard total = new QuestTotalReweard();
            total.QuestValue = reward["questvalue"].AsInt;
            total.isfinshed = reward["isfinshed"].AsBool;
            for (int j = 0; j < reward["rewardlist"].Count; j++)
            {
                CommmonItem item = new CommmonItem();
                item.SetCommmonItem(reward["rewardlist"][j]["itemtype"].AsInt, reward["rewardlist"][j]["itemidx"].AsInt, reward["rewardlist"][j]["itemcnt"].AsInt);
                total.QuestRewardItemList.Add(item);
            }
            QuestTotalRewardList.Add(total);
        }
    }
}
