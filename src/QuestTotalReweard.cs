using System.Collections.Generic;

/// <summary>
/// A milestone reward of the daily quests: given once the collected quest points (stars) reach
/// QuestValue; isfinshed once it has been reached.
/// </summary>
public class QuestTotalReweard
{
    public int QuestValue;
    public bool isfinshed;
    public List<CommmonItem> QuestRewardItemList = new List<CommmonItem>();
}
