/*
 * Bridges the game to native methods on the current Android activity, mostly for pages of an SDK
 * referred to here as YD. Most calls build one comma-separated string ending in ",end" from a
 * fixed game code, a market code, player login and nickname, and device fields, then call a named
 * method on the activity. The activity comes from a UnityPlayer class handle created on first use
 * and cached in a static field. Page calls store their callback in OnClose, which OnCloseEvent
 * invokes with the result string; only one callback is held, so each page call replaces the
 * previous one.
 */
using UnityEngine;
using System;


public class PlugInManager : MonoBehaviour
{
	/// <summary>
	/// Static, so one handle serves every instance; each native call creates it only if still null.
	/// </summary>
	private static AndroidJavaClass unityPlayerClass;
	/// <summary>
	/// Static guard so iOS_YDSDK_Init builds its data once per run, however often it is called.
	/// </summary>
	private static bool isInitIOsYdSdk=false;
	/// <summary>
	/// Opened as-is by OnMoveWebUrl.
	/// </summary>
	public string webUrl;

	public delegate void OnCloseEventHandler(string result);
	public event OnCloseEventHandler OnClose;
	
	public delegate void OnCallBackEventHandler(LoginStatus result);
	public event OnCallBackEventHandler OnCallBackDone;

	private static PlugInManager _instance = null;
	public static PlugInManager Instance {
		get {
			// Searches the scene first and creates a new GameObject only when none exists; after
			// the component is destroyed the Unity null check is true again and the next access
			// repeats this.
			if (_instance == null) {
				_instance = FindObjectOfType (typeof(PlugInManager)) as PlugInManager;
				if (_instance == null) {
					GameObject obj = new GameObject ("PlugInManager");
					_instance = obj.AddComponent<PlugInManager> ();
				}
			}
			return _instance;
		}
	}

	// ios yd sdk init
	public string getYD_SDK_UseGameID() {
		string strGameCode = "rh";
		return strGameCode;
	}

	/// <summary>
	/// Gives "GP" for google, "IT" for appstore and null for any other market, which concatenates
	/// as an empty field.
	/// </summary>
	public string getYD_SDK_UseMarketType() {
		MarketType marketType = (MarketType)DeviceUtil.GetMarkettype();
		string strMarket = null;
		
		if (marketType == global::MarketType.google) {
			strMarket = "GP";
		}else if(marketType == global::MarketType.appstore){
			strMarket = "IT";
		}
		
		return strMarket;
	}

	public void iOS_YDSDK_Init() {
		if(isInitIOsYdSdk) return;
		isInitIOsYdSdk = true;
	
		string strSendData = string.Empty;
		string strGameCode = getYD_SDK_UseGameID();
		string strMarket = getYD_SDK_UseMarketType();
		string strPlayID = GPlayer.getPlayerLoginID();
		string strUUID = DeviceUtil.GetDeviceModel();
		string strNickname = GPlayer.GameNickName;
		string strEmail = string.Empty;
		string strLang = DeviceUtil.GetLanguage();
		string strQACheck = "1";

		// Field order here differs from the page calls, e.g.
		// "rh,GP,1,<login>,,<nickname>,<model>,<lang>,end", with the empty email giving two
		// adjacent commas.
		strSendData = strGameCode+","+strMarket+","+strQACheck+","+strPlayID+","+strEmail+","+strNickname+","+strUUID+","+strLang+",end";

		if(DevSetting.isONDebug)
		{
			Debug.Log("strSendData : "+strSendData);
			Debug.Log("strSendData len : "+strSendData.Length);
			// ","[0] is the comma character, so debug builds log one line per field; values are
			// not escaped, so a comma inside a nickname shows as an extra field.
			string[] split = strSendData.Split(","[0]);
			foreach (string data in split) {
				Debug.Log("data : "+data);	
			}
		}
	}

	//고객센터, 자주하는질문, 1:1문의, 투표이벤트, 공지사항
	public void CallTypePage(YD_SDK_PageType Sdk_Type, OnCloseEventHandler _OnClose)
	{
		string strSendData = string.Empty;
		string strGameCode = getYD_SDK_UseGameID();
		string strMarket = getYD_SDK_UseMarketType();
		string strPlayID = GPlayer.getPlayerLoginID();
		string strNickname = GPlayer.GameNickName;

		string strUUID = DeviceUtil.GetDeviceModel();
		string strVuiid = DeviceUtil.getUUID();
		string strEmail = string.Empty;
		string strLang = DeviceUtil.GetLanguage();

		string strTypePageCheck = null;
		string strQACheck = string.Empty;

		// An unlisted page type leaves this null, which concatenates as an empty field, the same
		// as None.
		if(Sdk_Type == YD_SDK_PageType.None)
		{
			strTypePageCheck = string.Empty;
		}else if(Sdk_Type == YD_SDK_PageType.CS){
			strTypePageCheck = "1";
		}else if(Sdk_Type == YD_SDK_PageType.ManToManQA){
			strTypePageCheck = "2";
		}else if(Sdk_Type == YD_SDK_PageType.FAQ){
			strTypePageCheck = "3";
		}else if(Sdk_Type == YD_SDK_PageType.EVENT){
			strTypePageCheck = "4";
		}else if(Sdk_Type == YD_SDK_PageType.NOTICE){
			strTypePageCheck = "5";
		}

		// Assignment, not +=, so the previous page's callback is dropped.
		OnClose = _OnClose;

		// For CS this gives "rh,1,<login>,,<uuid>,<model>,GP,,<nickname>,end"; the QA field is
		// empty here, unlike the "1" sent at init.
		strSendData = strGameCode+","+strTypePageCheck+","+strPlayID+","+strEmail+","+strVuiid+","+strUUID+","+strMarket+","+strQACheck+","+strNickname+",end";

		if(DevSetting.isONDebug)
		{
			Debug.Log("strSendData : "+strSendData);
			Debug.Log("strSendData len : "+strSendData.Length);
			string[] split = strSendData.Split(","[0]);
			foreach (string data in split) {
				Debug.Log("data : "+data);
			}
		}

		if(unityPlayerClass == null)
		{
			unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		}

		AndroidJavaObject unityPlayerActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
		// The activity must define a ShowCSCenter method taking one string.
		unityPlayerActivity.Call("ShowCSCenter", strSendData);
	}

	public void MoveGoPanSite()
	{
		Application.OpenURL("https://www.facebook.com/examplefanpage");
	}

	public void SetWebView(WebViewType viewType, OnCloseEventHandler oncloseEvent)
	{
		// The short overload passes page 0, which only the two language-based types override.
		SetWebView(viewType, 0, oncloseEvent); 
	}

	public void SetWebView(WebViewType viewType, int page_num, OnCloseEventHandler oncloseEvent)
	{
		if(DevSetting.isONDebug)
		{
			Debug.Log("viewType : "+viewType+" page_num:"+page_num);
		}

		// A page number of -100 returns before any page opens.
		if(page_num == -100)
		{
			return;
		}

		switch(viewType)
		{
		case WebViewType.Vip_Info:
			string lang = DeviceUtil.GetLanguage();
			// Vip_Info ignores the given page and picks by language: "ko" gives 11, "ja" 13,
			// anything else 12.
			if(lang.Equals("ko")){
				page_num = 11;
			}else if(lang.Equals("ja")){
				page_num = 13;
			}else{
				page_num = 12;
			}

			Instance.WebViewInfoPage(page_num, oncloseEvent);
			break;
		case WebViewType.GreatBattle_Reward_Info:
			string lang2gb2 = DeviceUtil.GetLanguage();
			// Same pattern with 18, 20 and 19; the remaining listed types pass page_num through,
			// and types not listed open nothing.
			if(lang2gb2.Equals("ko")){
				page_num = 18;
			}else if(lang2gb2.Equals("ja")){
				page_num = 20;
			}else{
				page_num = 19;
			}

			Instance.WebViewInfoPage(page_num, oncloseEvent);
			break;
		case WebViewType.BattlePoint_Info:
			Instance.WebViewInfoPage(page_num, oncloseEvent);
			break;
		case WebViewType.CoinShop_Info:
			Instance.WebViewInfoPage(page_num, oncloseEvent);
			break;
		case WebViewType.Gacha_1:
			Instance.WebViewInfoPage(page_num, oncloseEvent);
			break;
		case WebViewType.Gacha_11:
			Instance.WebViewInfoPage(page_num, oncloseEvent);
			break;
		case WebViewType.Gacha_stuff:
			Instance.WebViewInfoPage(page_num, oncloseEvent);
			break;
		}
	}

	public void WebViewInfoPage(int seqno, OnCloseEventHandler _OnClose)
	{
		string strSendData = string.Empty;
		string strGameCode = getYD_SDK_UseGameID();
		string strMarket = getYD_SDK_UseMarketType();

		string strPlayID = GPlayer.getPlayerLoginID();
		string strNickname = GPlayer.GameNickName;
		
		string strUUID = DeviceUtil.GetDeviceModel();
		string strVuiid = DeviceUtil.getUUID();
		string strEmail = string.Empty;
		string strLang = string.Empty;

		string strTypePageCheck = null;

		// Always sends type "4", the same code CallTypePage uses for EVENT.
		strTypePageCheck = "4";

		// The language field is empty and the page number is appended before "end", e.g. page 12
		// gives "rh,4,<login>,,<uuid>,<model>,GP,,<nickname>,12,end".
		strSendData = strGameCode+","+strTypePageCheck+","+strPlayID+","+strEmail+","+strVuiid+","+strUUID+","+strMarket+","+strLang+","+strNickname+","+seqno.ToString()+",end";
		
		if(DevSetting.isONDebug)
		{
			Debug.Log("strSendData : "+strSendData);
		}
		OnClose = _OnClose;
		if(unityPlayerClass == null)
		{
			unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		}
		
		AndroidJavaObject unityPlayerActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
		unityPlayerActivity.Call("WebViewInfoPage", strSendData);
	}

	public void OnMoveWebUrl()
	{
		if(DevSetting.isONDebug)
		{
			Debug.Log("MoveWebUrl : "+webUrl);
		}
		
		Application.OpenURL(webUrl);
	}
	
	/// <summary>
	/// Passes the result string to the callback stored by the most recent page call; with none
	/// stored, the result is only logged in debug builds.
	/// </summary>
	private void OnCloseEvent(string result)
	{
		if(DevSetting.isONDebug)
		{
			Debug.Log("OnCloseEvent : "+result);
		}		
		if (OnClose != null)
		{
			OnClose(result);
		}		
	}
	
	public void ShowYDBannerType3(OnCloseEventHandler _OnClose)
	{
		string strSendData = string.Empty;
		string strTypePageCheck = "type3";
		string strGameCode = getYD_SDK_UseGameID();
		string strMarket = getYD_SDK_UseMarketType();
		
		// The banner message has only three fields, e.g. "rh,type3,GP,end".
		strSendData = strGameCode+","+strTypePageCheck+","+strMarket+",end";
		OnClose = _OnClose;
		
		if(DevSetting.isONDebug)
		{
			Debug.Log("strSendData : "+strSendData);
		}
		
		if(unityPlayerClass == null)
		{
			unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		}
		
		AndroidJavaObject unityPlayerActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
		unityPlayerActivity.Call("ShowYDBannerType3", strSendData);
	}

	public void PreLoadYDBannerType3()
	{
		string strSendData = string.Empty;
		string strGameCode = getYD_SDK_UseGameID();
		string strMarket = getYD_SDK_UseMarketType();

		// Market comes before game code here, e.g. "GP,rh,end".
		strSendData = strMarket+","+strGameCode+",end";
		
		if(DevSetting.isONDebug)
		{
			Debug.Log("strSendData : "+strSendData);
		}
		
		if(unityPlayerClass == null)
		{
			unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		}
		
		AndroidJavaObject unityPlayerActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
		unityPlayerActivity.Call("PreLoadYDBannerType3", strSendData);
	}

	public void CopyClipBoard(string copyData)
	{
		if(unityPlayerClass == null)
		{
			unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		}
		
		AndroidJavaObject unityPlayerActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
		// The text goes to the activity as given, without comma framing or ",end".
		unityPlayerActivity.Call("CopyClipBoard", copyData);
	}

	public int GetMemFree()
	{
		int iFreeMem = 1000000;
		int iConvertKb = 1024*1024;

		if(unityPlayerClass == null)
		{
			unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		}
		
		AndroidJavaObject unityPlayerActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
		// The starting value is always overwritten; the method returns the native number
		// unchanged, and only the debug log multiplies it by 1024*1024.
		iFreeMem = unityPlayerActivity.Call<int>("getMemInfo");

		if(DevSetting.isONDebug)
		{
			Debug.Log("freemem : "+iFreeMem*iConvertKb);
		}

		return iFreeMem;
	}

	public void goSettingSystem()
	{
		if(unityPlayerClass == null)
		{
			unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		}
		
		AndroidJavaObject unityPlayerActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
		// Takes no arguments; what the activity opens depends on its own goSettingSystem method.
		unityPlayerActivity.Call("goSettingSystem");
	}

	#region MAT Function
	public void MAT_StartWithInstall()
	{

	}


	public void MAT_SetBaseInfoWithInstall()
	{

	}


	private static bool isMAT_SetBaseInfo = false;
	
	//login
	public void MAT_Login()
	{
		
	}
	
	//Tutorial_Complete
	public void MAT_TutorialComplete()
	{
		
	}

	//SNS share
	public void MAT_SNS_Share()
	{

	}

	//spend Crystal
	public void MAT_SpendCredits(int SpendCredits)
	{
	}
	
	//in_app purchase init
	public void MAT_Checkout_Initiated(string receiptData, string receiptSignature, string ItemName, int unitPrice, int quantity, int TotalPrice)
	{
	}
	
	public void MAT_Purchase(string pid, String ItemName, double unitPrice, int quantity, int TotalPrice)
	{

	}
	
	#endregion
}
