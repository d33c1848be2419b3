/*
 * Handles coin purchases through the platform store and server-side game item buys and reward
 * claims. A coin purchase runs RunStoreKit, then StoreKitFinish (called back by
 * DirectPurchaseManager with the receipt fields), which sends them for verification;
 * ReqVerifyReceiptItemBuy then consumes the SKU, reports the purchase to FiveRocks and passes the
 * new coin count to the caller's handler. DirectBuyGameItem and reqFiveRocksReward each look up an
 * ItemSheet row, keep it with a count and a handler, and send a request whose response handler
 * reports "idx|count". onEventHandler, itemInfo, rewardCount and CoinItemPid are shared, so a
 * later call overwrites what an earlier pending response will read.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using FiveRocksUnity;
public class DirectItemBuy : MonoBehaviour
{
    /// <summary>
    /// Each row is pid, display name, then three prices: column 2 is used when the device language
    /// is "ko", column 4 for "ja" and column 3 otherwise. For row 0 that gives "3000" with KRW,
    /// "300" with JPY or "2.99" with USD.
    /// </summary>
    private string[,] coinShop = new string[,]
                {	
						{ "20000001","30 HunterCoin","3000","2.99" ,"300" },
						{ "20000022","50 HunterCoin","5000","4.99" ,"500" },
						{ "20000203","110 HunterCoin","10000","9.99" ,"1000" },
						{ "20003004","230 HunterCoin","20000","19.99" ,"2000" },
						{ "20040005","350 HunterCoin","30000","29.99" ,"3000" },
						{ "20500006","650 HunterCoin","50000","49.99" ,"5000" },
						{ "20060007","1200 HunterCoin","90000","89.99" ,"9000" },
						{ "20070009","BeginnerPackages","10000","9.99" ,"1000" }
						,
                };

    /// <summary>
    /// Set by RunStoreKit and matched against column 0 after verification, then emptied.
    /// </summary>
    private string CoinItemPid;
    /// <summary>
    /// Makes initInApp initialize DirectPurchaseManager at most once per component instance.
    /// </summary>
    private bool isinitInApp;
    private GameObject ConfirmPop;
    /// <summary>
    /// Every successful verification appends another full set of coinShop rows, and Find returns
    /// the earliest match.
    /// </summary>
    private List<HunterCoinShopData> hunterCoinShopList = new List<HunterCoinShopData>();
	public void initInApp()
	{
		if(isinitInApp == false)
		{
			isinitInApp = true;
			DirectPurchaseManager.initInapp("DirectItemBuy");
		}
	}
	
    /// <summary>
    /// Keeps the handler and product id for the verification step, then starts the store purchase
    /// with StoreKitFinish as its completion callback.
    /// </summary>
    public void RunStoreKit(string butItemPid, FiveRocksPlaceMentManager.EventHandler eventHandler)
    {
        onEventHandler = eventHandler;
        CoinItemPid = butItemPid;
        DirectPurchaseManager.Android_setReciver("DirectItemBuy");
        DirectPurchaseManager.purchaseProduct(new DirectPurchaseFinish(StoreKitFinish), CoinItemPid);
	
    }
    /// <summary>
    /// Packs every receipt field into JSON, with the SKU under "coinpid" and the raw receipt JSON
    /// under "receiptsignaturedata", and sends it to the server with ReqVerifyReceiptItemBuy as the
    /// response handler.
    /// </summary>
    void StoreKitFinish(
        String sku, String orderID, String packageName, String productID, String purcahseTime, String purchaseState, String purchaseToken, String jsonData)
    {
		var json = new SimpleJSON.JSONClass();
		var _sku = sku;
		var _jsonData = jsonData;
		json.Add("orderid", orderID);
		json.Add("packagename", packageName);
		json.Add("productid", productID);
		json.Add("purcahsetime", purcahseTime);
		json.Add("purchasestate", purchaseState);
		json.Add("purchasetoken", purchaseToken);
		json.Add("receiptsignaturedata", _jsonData);
		json.Add("coinpid", _sku);
		
		if (DevSetting.isONDebug)
		{
		    Debug.Log("바로 결재 -----StoreKitFinish------------ ");
			Debug.Log("_orderID : " + orderID + "   _packageName : " + packageName + "        _productID : " + productID +"      _purcahseTime : " + purcahseTime + "      _purchaseState : " + purchaseState +"         _purchaseToken : " + purchaseToken) ;
			Debug.Log("jsonData : " + jsonData);
		}
		var data = MakeProtocol.MakeData(HttpProtocol.CoinShopItem_verify_Receipt, json);
        SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.CoinShopItem_verify_Receipt, ReqVerifyReceiptItemBuy, data, true);
    }
    void ReqVerifyReceiptItemBuy(string wwwText)
    {
		var json = Extensions.GetJSJONData(wwwText);
		int revStatus = json.GetRevStatus();
		// The current SKU is consumed before the status is checked, so it is consumed on success,
		// on 400 and on any other status.
		DirectPurchaseManager.consumeCurrentSkuAsync();
        if (revStatus == 100)//성공
        {
			var language = DeviceUtil.GetLanguage();
			// Turns every coinShop row into HunterCoinShopData, picking the price column that
			// matches the currency code chosen below, so price and currency stay paired.
			for (int i = 0; i < coinShop.GetLength(0); i++)
			{
				string pid = coinShop[i,0];
				string name = coinShop[i, 1];
				string price = null;
				if(language.Equals("ja"))
				{
					price = coinShop[i, 4];
				}
				else if(language.Equals("ko"))
				{
					price = coinShop[i, 2];
				}
				else
				{
					price = coinShop[i, 3];
				}
				
				int count = 0;
				string img_Name = null;
				
				HunterCoinShopData obj = new HunterCoinShopData(name,price,pid,count,img_Name);
				hunterCoinShopList.Add(obj);
			}
			
            string info = string.Format(EtcTextManager.GetEtcText(InfoText.LABEL_ITEM_BUY_SUCESS));
            Extensions.SetPopToSetMessage(info, MSG_POP_TYPE.Warning);

			string currencyCode = null;
			if(language.Equals("ja"))
			{
				currencyCode = "JPY";
			}
			else if(language.Equals("ko"))
			{
				currencyCode = "KRW";
			}
			else
			{
				currencyCode = "USD";
			}
            // The lookup has to happen before CoinItemPid is cleared on the next line.
            HunterCoinShopData itemData = hunterCoinShopList.Find(item_obj => item_obj.ItemPid.Equals(CoinItemPid));
			CoinItemPid = string.Empty;
			// The price string becomes the tracked amount, e.g. language "ko" and pid "20000001"
			// give 3000 with "KRW".
			double itemPrice = System.Convert.ToDouble(itemData.Price);
			if(DevSetting.isONDebug)
			{
				Debug.Log("FiveRocks.TrackPurchase : itemData.Name : " + itemData.Name + " currencyCode : " + currencyCode + " itemPrice : " + itemPrice);
			}
            FiveRocks.TrackPurchase( itemData.Name, currencyCode, itemPrice, null );
			FiveRocksPlaceMentManager.Instance.CheckFirstInApp();
			if(onEventHandler != null)
			{
				// The handler receives "cashitem|" plus the coin total the server returned, e.g.
				// "cashitem|450".
				var _curhuntercoincnt = json["data"]["curhuntercoincnt"].AsInt;
				string arg = string.Format("{0}|{1}","cashitem",_curhuntercoincnt);
        		onEventHandler.Invoke(arg);			
			}
		}
		else if (revStatus == 400)//400
        {
            // Only status 400 shows a failure message; any other non-100 status leaves the UI
            // unchanged.
            Extensions.SetPopToSetMessage(InfoText.ITEMSHOP_BUY_FAIL, MSG_POP_TYPE.Warning);
        }
    }

    private void revSkuItemDetail(string data)
    {
        Extensions.SetConnecter(false);
        Debug.Log("data : " + data);
    }
    private void revSkuItemDetailFail(string data)
    {
        Extensions.SetConnecter(false);
        Debug.Log("data : " + data);
    }
	/// <summary>
	/// One handler slot serves all three flows; whichever request was started last decides who is
	/// notified.
	/// </summary>
	private FiveRocksPlaceMentManager.EventHandler onEventHandler;
	private ItemSheet itemInfo;
	private int rewardCount;
	/// <summary>
	/// Reloads the item sheet and finds the row whose Idx equals itemIdx; if none matches, no
	/// request is sent and the handler is not stored.
	/// </summary>
	public void DirectBuyGameItem(int itemIdx,FiveRocksPlaceMentManager.EventHandler eventHandler)
	{
		DataManager.MakeItemSheetInfo();
    	itemInfo = DataManager.ItemSheetList.Find(obj => obj.Idx == itemIdx);
		if(itemInfo != null)
		{
			var json = new SimpleJSON.JSONClass();
			string itemidx = itemInfo.Idx.ToString();
			json.Add("itemidx", itemidx);
			// The count reported on success is the sheet's UnitCount, not a quantity from the
			// server.
			rewardCount = itemInfo.UnitCount;
			onEventHandler = eventHandler;
			
    		var data = MakeProtocol.MakeData(HttpProtocol.fiveRocks_DirectItemBuy_Req, json);
        	SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.fiveRocks_DirectItemBuy_Req, ReqItemShopBuy, data, true);
		}
	}
    void ReqItemShopBuy(string wwwText)
    {
		var json = Extensions.GetJSJONData(wwwText);
		int revStatus = json.GetRevStatus();
        if (revStatus == 100)//성공
        {
			if(onEventHandler != null)
			{
				// e.g. item 12 with UnitCount 5 gives "12|5"; the handler is notified before the
				// success popup is shown.
				string arg = string.Format("{0}|{1}",itemInfo.Idx,rewardCount);
        		onEventHandler.Invoke(arg);			
			}
			
            Extensions.SetPopToSetMessage(InfoText.LABEL_ITEM_BUY_SUCESS, MSG_POP_TYPE.info);

			FiveRocks.TrackEvent("buyGameItem", itemInfo.Name, itemInfo.UnitCount);
        }
        else if (revStatus == 400)//인벤토리 부족
        {
            // Statuses 400, 401 and 402 each map to their own message; any other value shows
            // nothing.
            Extensions.SetPopToSetMessage(InfoText.ITEMSHOP_INVEN_OVER_INFO, MSG_POP_TYPE.Warning);
        }
        else if (revStatus == 401)//헌터 코인 부족
        {
            Extensions.SetPopToSetMessage(InfoText.LABEL_ITEM_SHOP_ERR_HTCOID_NOT_ENOUGH, MSG_POP_TYPE.Warning);
        }
        else if (revStatus == 402)//구입 실패
        {
            Extensions.SetPopToSetMessage(InfoText.ITEMSHOP_BUY_FAIL, MSG_POP_TYPE.Warning);
        }
    }
	/// <summary>
	/// _name must be a numeric item index: Convert.ToInt32 throws FormatException for non-numeric
	/// text, and an unknown index sends nothing.
	/// </summary>
	public void reqFiveRocksReward(string _id,string _name,int _quantity,string _token,FiveRocksPlaceMentManager.EventHandler eventHandler)
	{
		int itemIdx = Convert.ToInt32(_name);
		DataManager.MakeItemSheetInfo();
    	itemInfo = DataManager.ItemSheetList.Find(obj => obj.Idx == itemIdx);
		if(itemInfo != null)
		{
			var json = new SimpleJSON.JSONClass();
			string campaignid = _id;
			// The name sent back is the sheet's Idx, so "007" is sent as "7".
			string name = itemInfo.Idx.ToString();
			string token = _token;
			string quantity = _quantity.ToString();
			
			json.Add("campaignid", campaignid);
			json.Add("name", name);
			json.Add("token", token);
			json.Add("quantity", quantity);
			// Unlike DirectBuyGameItem, the reported count is the requested quantity, not the
			// sheet's UnitCount.
			rewardCount = _quantity;
			onEventHandler = eventHandler;
			
    		var data = MakeProtocol.MakeData(HttpProtocol.fiveRocks_rewardItem_Req, json);
        	SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.fiveRocks_rewardItem_Req, onFiveRocksReward, data, true);
		}
	}
    void onFiveRocksReward(string wwwText)
    {
		var json = Extensions.GetJSJONData(wwwText);
		int revStatus = json.GetRevStatus();
        if (revStatus == 100)//성공
        {
			if(onEventHandler != null)
			{
				string arg = string.Format("{0}|{1}",itemInfo.Idx,rewardCount);
        		onEventHandler.Invoke(arg);			
			}
			
            // The FiveRocks event after this popup sends a value of 1 whatever rewardCount is.
            Extensions.SetPopToSetMessage(InfoText.LABEL_REWARD_FINSH, MSG_POP_TYPE.info);
			//해당 이벤트 서버에서 보상 처리후 5락 쪽에 알림
			FiveRocks.TrackEvent("rewardGameItem", itemInfo.Name, 1);
        }
        else if (revStatus == 400)//인벤토리 부족
        {
            Extensions.SetPopToSetMessage(InfoText.ITEMSHOP_INVEN_OVER_INFO, MSG_POP_TYPE.Warning);
        }
        else if (revStatus == 401)//이미 보상 받음
        {
            Extensions.SetPopToSetMessage(InfoText.LABEL_COLLECT_ERR_REWARDED, MSG_POP_TYPE.Warning);
        }
        else if (revStatus == 402)//구입 실패
        {
            Extensions.SetPopToSetMessage(InfoText.ITEMSHOP_BUY_FAIL, MSG_POP_TYPE.Warning);
        }
    }
}
