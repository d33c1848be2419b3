/// <summary>
/// One great battle weapon per type and status (DataManager.MakeGreatBattleWepInfo).
/// </summary>
public class GreatBattleWepInfo
{
    public int index;
    public int type;
    public int status;
    public string bundleName;
    public string assetName;
    public string spriteName;
}
