/// <summary>
/// A coupon event of the coupon list (Coupon_List_Req's reply): the type a code is registered
/// under and the name the coupon popup shows.
/// </summary>
public class CouponData
{
	public int couponType;
	public string eventName;
}
