/// <summary>
/// One great battle weapon name and its chance (DataManager.MakeGreatBattleWepNameInfo).
/// </summary>
public class GreatBattleWepNameInfo
{
    public string name;
    public int index;
    public double percent;
}
