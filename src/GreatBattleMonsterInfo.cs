/// <summary>
/// One great battle monster (DataManager.MakeGreatBattleMonsterInfo).
/// </summary>
public class GreatBattleMonsterInfo
{
    public string name;
    public int index;
    public string base_prefabs;
}
