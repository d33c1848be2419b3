/// <summary>
/// A coupon the player has registered; the coupon list keeps them, and nothing reads one yet.
/// </summary>
public class CouponData
{
}
