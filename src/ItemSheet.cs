/// <summary>
/// One row of the item sheet (DataManager.MakeItemSheetInfo).
/// </summary>
public class ItemSheet
{
    public string Name;
    public int Idx;
    public int parent_Idx;
    public string Explain;
    public bool isShopSell;
    public int UnitCount;
    public bool isShowHaveCount;
    public int PaidRHCount;
    public string BundleName;
    public string Prefabs;
    public string SpriteName;
    public string GBType;
    public string EffectPrefabs;
}
