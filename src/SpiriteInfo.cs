/// <summary>
/// One row of the spirit sheet (DataManager.MakeSpiriteInfo): a spirit's skill per element (idx
/// into the Global_Effect sheet, 0 = none) and its sprite per element.
/// </summary>
public class SpiriteInfo
{
    public string name;
    public int unique_idx;
    public int FireSkill_idx;
    public int SunderSkill_idx;
    public int WindSkill_idx;
    public string assetBundleName;
    public string FireSprite;
    public string SunderSprite;
    public string WindSprite;
}
