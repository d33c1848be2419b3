using UnityEngine;
using SimpleJSON;

/// <summary>
/// The coupon popup of the options: CouponEventListReq asks the server for the coupon events and,
/// when it answers, opens the popup where the player enters a coupon code.
/// </summary>
public class CouponPopManager : MonoBehaviour
{
	private static CouponPopManager instance = null;
	public static CouponPopManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(CouponPopManager)) as CouponPopManager;
				if (instance == null)
					instance = new GameObject("CouponPopManager").AddComponent<CouponPopManager>();
			}
			return instance;
		}
	}

	public void CouponEventListReq()
	{
		WWWForm form = MakeProtocol.MakeData(HttpProtocol.Coupon_List_Req);
		SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Coupon_List_Req, ReqCouponEventList, form);
	}

	void ReqCouponEventList(string wwwText)
	{
		JSONNode json = wwwText.GetJSJONData();
		if (json.GetRevStatus() == 100)
			Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/CouponPopup", PopUpSeq.seq_2);
	}
}
