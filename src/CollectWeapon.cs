/// <summary>
/// One weapon of a collection page: the weapon, its Z position on the page, whether the page asks
/// for it legendary (kira) or at max level, and whether the player has collected it.
/// </summary>
public class CollectWeapon
{
    public Weapon wepInfo;
    public float Zpos;
    public bool isTermKira;
    public bool isTermMaxLevel;
    public bool isCollected;
}
