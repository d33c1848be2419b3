using UnityEngine;
using SimpleJSON;

/// <summary>
/// The coupon popup of the options: CouponEventListReq asks the server for the coupon events and,
/// when it answers, keeps them in QueryDataManager.couponList and opens the popup with a row per
/// event (copies of its "Coupon_Event" label, named "Coupon_&lt;type&gt;"). A click on a row chooses
/// its event (the first one until then); "BT_CouponRegist" registers the code in "Input_Coupon"
/// under the chosen event's type. Refusals 400 to 403 show the coupon texts in the order declared.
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

	private static readonly InfoText[] RefusalTexts = { InfoText.LABEL_COUPON_EVENT_NO_EXIST, InfoText.LABEL_COUPON_OVER_PERIOD,
		InfoText.LABEL_COUPON_WRONG_NUM, InfoText.LABEL_COUPON_USED };

	private GameObject couponPop;
	private int couponType;

	public void CouponEventListReq()
	{
		WWWForm form = MakeProtocol.MakeData(HttpProtocol.Coupon_List_Req);
		SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Coupon_List_Req, ReqCouponEventList, form);
	}

	void ReqCouponEventList(string wwwText)
	{
		JSONNode json = wwwText.GetJSJONData();
		if (json.GetRevStatus() != 100)
			return;

		QueryDataManager.couponList.Clear();
		JSONNode list = json["data"]["couponlist"];
		for (int i = 0; i < list.Count; i++)
			QueryDataManager.couponList.Add(new CouponData { couponType = list[i]["coupontype"].AsInt, eventName = list[i]["eventname"] });

		couponPop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/CouponPopup", PopUpSeq.seq_2);
		GameObject row = couponPop.transform.Search("Coupon_Event").gameObject;
		foreach (CouponData coupon in QueryDataManager.couponList)
		{
			GameObject eventRow = Extensions.AddCopyGameObjectAll(row, row.transform.parent.gameObject);
			eventRow.name = "Coupon_" + coupon.couponType;
			eventRow.GetComponent<UILabel>().text = coupon.eventName;
			int type = coupon.couponType;
			UIEventListener.Get(eventRow).onClick = go => couponType = type;
		}
		row.SetActive(false);
		row.transform.parent.GetComponent<UIGrid>().repositionNow = true;
		couponType = QueryDataManager.couponList.Count > 0 ? QueryDataManager.couponList[0].couponType : 0;
		UIEventListener.Get(couponPop.transform.Search("BT_CouponRegist").gameObject).onClick = CouponRegistReq;
	}

	void CouponRegistReq(GameObject go)
	{
		JSONClass jsonData = new JSONClass();
		jsonData.Add("couponidx", couponPop.transform.Search("Input_Coupon").GetComponent<UIInput>().text);
		jsonData.Add("coupontype", couponType.ToString());
		WWWForm form = MakeProtocol.MakeData(HttpProtocol.Coupon_Regist_Req, jsonData);
		SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Coupon_Regist_Req, ReqCouponRegist, form);
	}

	void ReqCouponRegist(string wwwText)
	{
		int revStatus = wwwText.GetJSJONData().GetRevStatus();
		if (revStatus == 100)
		{
			Destroy(couponPop);
			Extensions.SetPopToSetMessage(InfoText.LABEL_REWARD_FINSH, MSG_POP_TYPE.info);
		}
		else if (revStatus >= 400 && revStatus < 400 + RefusalTexts.Length)
		{
			Extensions.SetPopToSetMessage(RefusalTexts[revStatus - 400], MSG_POP_TYPE.Warning);
		}
	}
}
