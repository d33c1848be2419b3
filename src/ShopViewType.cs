/// <summary>
/// Two shop views: the item shop at 0 and the coin shop at 1.
/// </summary>
public enum ShopViewType
{
	Item_shop = 0,
	hunter_coin_shop = 1,
}
