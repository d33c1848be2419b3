using System.Collections.Generic;

/// <summary>
/// One explore area (ExploreDataManager.MakeExploreList): its place in the map order, art, the
/// scenarios at its start and end, its boss and the items it gives.
/// </summary>
public class ExporeMainData
{
    public int sort_order;
    public string dungen_name;
    public ExploreAresType AreaType;
    public int dungeon_ver;
    public int unique_idx;
    public int before_idx;
    public string BgListPrefabs;
    public string IconBundleName;
    public string IconSpriteName;
    public string BgExplorePrefabs;
    public int Length;
    public ScenarioMain start_scenario_group;
    public ScenarioMain end_scenario_group;
    public int boss_mon_unique_idx;
    public List<GainItemData> ItemList = new List<GainItemData>();
    public ItemSheet evtItem;
    public ItemSheet GameItem;
    public int global_lang_idx;
}
