/// <summary>
/// One item of the point shop list: what it is, how many one purchase gives, its price in points,
/// how many the player has, and the key the purchase request sends.
/// </summary>
public class pointshopItem
{
    public string name;
    public int type;
    public int idx;
    public int getcount;
    public int purchasepoint;
    public int havecount;
    public int itemkey;
}
