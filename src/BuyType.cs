/// <summary>
/// A character's purchase state: not bought yet (free or paid), or bought (free or paid).
/// </summary>
public enum BuyType
{
	DO_NOT_BUY_FREE = 0,
	DO_NOT_BUY_PAID = 1,
	BUY_FREE_FIN = 2,
	BUY_PAID_FIN = 3,
}
