using System.Collections.Generic;

/// <summary>
/// One collection (DataManager.MakeCollectSheetInfo): the weapons to collect, its rewards and the
/// story it opens.
/// </summary>
public class CollectionSheetData
{
    public string TitleName;
    public int ui_id;
    public int unique_idx;
    public int total;
    public CollectAnchorType Anchor_Type;
    public List<CollectWeapon> WepList = new List<CollectWeapon>();
    public string Icon_SprName;
    public List<CommmonItem> RewardList = new List<CommmonItem>();
    public string Explain;
    public int CollectionScenario_Idx;
}
