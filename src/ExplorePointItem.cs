/// <summary>
/// The reward an area gives at a clear count (DataManager.MakeExplorePointItemList).
/// </summary>
public class ExplorePointItem
{
    public int areaIdx;
    public int clearCnt;
    public CommmonItem rewarditem = new CommmonItem();
}
