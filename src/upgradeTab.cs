/// <summary>
/// Two tabs, with Enchance at 0 and Sell at 1.
/// </summary>
public enum upgradeTab
{
	Enchance = 0,
	Sell = 1,
}
