/*
 * Sends in-app purchase requests to the right platform code and turns the results into calls on
 * two stored delegates. On Android, every request goes through the current Unity activity over
 * JNI, and results come back as string messages to the private recv methods, which split
 * semicolon-separated fields. All state is static and shared: the delegates, the last purchased
 * sku, the batch of unconsumed inventory items and the init flag. On Android, Awake must run first
 * because it creates the UnityPlayer class that every static call uses; initInapp comes next, then
 * purchases and consumption. In the Windows editor, a purchase calls the finish delegate at once
 * with fixed values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PurchaseManager : MonoBehaviour
{
	/// <summary>
	/// Set by initInapp; every purchase path calls it without a null check, so initInapp must run
	/// first.
	/// </summary>
	private static PurchaseFinish _dele_PurchaseFinish = null;
	private static string _purchaseSku = string.Empty;
	/// <summary>
	/// Holds the items of one inventory query: recvInventoryItem fills it, recvInventoryItemEnd
	/// hands it over, and init, queries and consumeInvenPurchaseAsync empty it.
	/// </summary>
	private static List<InventoryPurchase> sendInvenData = new List<InventoryPurchase>();
	public static bool _bInitInapp = false;
	private static InvenVerifyReceipt _dele_InvenVerify = null;
	/// <summary>
	/// Sent unchanged as the only argument of the activity's initInapp call.
	/// </summary>
	private static readonly string _publicKey = "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAhH2NK5E53oBFZ945nKqPZSLCIbkQrWmfZhOZVi1w0qG1qPvGtsl9jNdflSRNMHmGB+us6bWjP/xREA9+4u8SNGg9+g0Su8sidzOqt2hlLkAVLPjkWqRYwcGnW92DWPKCemd5JLSpPxsFuigSkqYsaid9ncOHoZQdxHk/AeLORtX5tDlifvtcBjGffJ0s8cIdJUBeIYDX8O/VGK8h8m7ZNs60IHNLKdQgpdCqOwvb1PKGBGwTAiU+TCprHHVGEby9zUN8NOor/Hp1v+DjLVg+Zbuc+fuuwnsWIwu45UWxw3TAVLUXfM6mJWySUuSjcVj5govPddpsM0YBrfzyXzDB1wIDAQAB";
	/// <summary>
	/// Set only by Awake on Android; the static Android methods dereference it, so calling them
	/// before an instance has awoken throws NullReferenceException.
	/// </summary>
	private static AndroidJavaClass _unityPlayerClass = null;

	void Awake()
	{
		if ( Application.platform == RuntimePlatform.Android )
		{	// Android
			Android_Awake();
		}
	}

	public static void initInapp( PurchaseFinish dele1, InvenVerifyReceipt dele2, string ReciverGameObjectName )
	{
		if ( Application.platform == RuntimePlatform.Android )
		{	// Android
			Android_InitInApp( dele1, dele2, ReciverGameObjectName );
		}
		else
		if ( Application.platform == RuntimePlatform.IPhonePlayer )
		{	// iOS
			iOS_InApp_Init( dele1 );
		}
		else
		if ( Application.platform == RuntimePlatform.WindowsEditor )
		{	// Editor
			_dele_PurchaseFinish = dele1;
		}
	}

	public static void purchaseProduct( string sku )
	{
		if ( Application.platform == RuntimePlatform.Android )
		{	// Android
			Android_PurchaseProduct( sku );
		}
		else
		if ( Application.platform == RuntimePlatform.IPhonePlayer )
		{	// iOS
			iOS_PurchaseProduct( sku );
		}
		else
		if ( Application.platform == RuntimePlatform.WindowsEditor )
		{
			// Editor-only path: the first argument passed is currency, where the Android path
			// passes productID, and priceMicros carries the seconds since startup as text.
			string purchaseID = "iOS_20000001";
			string productId = "iOS_RaidHunter";
			string currency = "20000001";
			string priceMicros = Time.time.ToString();
			string prpceAmmount = "0";
			string ReceiptData = "ewoJInNpZ25hdHVyZSIgPSAiQWhzNmNpbCt6QnRHOGc0cUQ1VkpuMVpzenFhTTBRS01CY2ZHbXNZU2JxRzAvemJtUFdWY1p6azVwckFoSGx0VjlNTnFta0NDSUJDT0JJY1ZUMVM2RU1EazVKR3l5b1Q1VkRIQUkxREtucFZWWnBtcEFpUDlwMzRESXJXdUxCOE5tOThZVm1CaVkwOWhkNDFMZDdtUjdCLy9LNGphVGdjZTM1cENhUmNOZWhMSkFBQURWekNDQTFNd2dnSTdvQU1DQVFJQ0NCdXA0K1BBaG0vTE1BMEdDU3FHU0liM0RRRUJCUVVBTUg4eEN6QUpCZ05WQkFZVEFsVlRNUk13RVFZRFZRUUtEQXBCY0hCc1pTQkpibU11TVNZd0pBWURWUVFMREIxQmNIQnNaU0JEWlhKMGFXWnBZMkYwYVc5dUlFRjFkR2h2Y21sMGVURXpNREVHQTFVRUF3d3FRWEJ3YkdVZ2FWUjFibVZ6SUZOMGIzSmxJRU5sY25ScFptbGpZWFJwYjI0Z1FYVjBhRzl5YVhSNU1CNFhEVEUwTURZd056QXdNREl5TVZvWERURTJNRFV4T0RFNE16RXpNRm93WkRFak1DRUdBMVVFQXd3YVVIVnlZMmhoYzJWU1pXTmxhWEIwUTJWeWRHbG1hV05oZEdVeEd6QVpCZ05WQkFzTUVrRndjR3hsSUdsVWRXNWxjeUJUZEc5eVpURVRNQkVHQTFVRUNnd0tRWEJ3YkdVZ1NXNWpMakVMTUFrR0ExVUVCaE1DVlZNd2daOHdEUVlKS29aSWh2Y05BUUVCQlFBRGdZMEFNSUdKQW9HQkFNbVRFdUxnamltTHdSSnh5MW9FZjBlc1VORFZFSWU2d0Rzbm5hbDE0aE5CdDF2MTk1WDZuOTNZTzdnaTNvclBTdXg5RDU1NFNrTXArU2F5Zzg0bFRjMzYyVXRtWUxwV25iMzRucXlHeDlLQlZUeTVPR1Y0bGpFMU93QytvVG5STStRTFJDbWVOeE1iUFpoUzQ3VCtlWnRERWhWQjl1c2szK0pNMkNvZ2Z3bzdBZ01CQUFHamNqQndNQjBHQTFVZERnUVdCQlNKYUVlTnVxOURmNlpmTjY4RmUrSTJ1MjJzc0RBTUJnTlZIUk1CQWY4RUFqQUFNQjhHQTFVZEl3UVlNQmFBRkRZZDZPS2RndElCR0xVeWF3N1hRd3VSV0VNNk1BNEdBMVVkRHdFQi93UUVBd0lIZ0RBUUJnb3Foa2lHOTJOa0JnVUJCQUlGQURBTkJna3Foa2lHOXcwQkFRVUZBQU9DQVFFQWVhSlYyVTUxcnhmY3FBQWU1QzIvZkVXOEtVbDRpTzRsTXV0YTdONlh6UDFwWkl6MU5ra0N0SUl3ZXlOajVVUllISytIalJLU1U5UkxndU5sMG5rZnhxT2JpTWNrd1J1ZEtTcTY5Tkluclp5Q0Q2NlI0Szc3bmI5bE1UQUJTU1lsc0t0OG9OdGxoZ1IvMWtqU1NSUWNIa3RzRGNTaVFHS01ka1NscDRBeVhmN3ZuSFBCZTR5Q3dZVjJQcFNOMDRrYm9pSjNwQmx4c0d3Vi9abEwyNk0ydWVZSEtZQ3VYaGRxRnd4VmdtNTJoM29lSk9PdC92WTRFY1FxN2VxSG02bTAzWjliN1BSellNMktHWEhEbU9Nazd2RHBlTVZsTERQU0dZejErVTNzRHhKemViU3BiYUptVDdpbXpVS2ZnZ0VZN3h4ZjRjemZIMHlqNXdOelNHVE92UT09IjsKCSJwdXJjaGFzZS1pbmZvIiA9ICJld29KSW05eWFXZHBibUZzTFhCMWNtTm9ZWE5sTFdSaGRHVXRjSE4wSWlBOUlDSXlNREUwTFRBNExUSXlJREF4T2pNMk9qUXhJRUZ0WlhKcFkyRXZURzl6WDBGdVoyVnNaWE1pT3dvSkluVnVhWEYxWlMxcFpHVnVkR2xtYVdWeUlpQTlJQ0psWTJJeE1HTTNOelEzTkdabE0ySXlaR0l4TVRjNU56WmhPR0V6T0RJM1lXSm1aakV5T1RjNElqc0tDU0p2Y21sbmFXNWhiQzEwY21GdWMyRmpkR2x2YmkxcFpDSWdQU0FpTVRBd01EQXdNREV5TURrM09EVTROeUk3Q2draVluWnljeUlnUFNBaU1TNHdMakFpT3dvSkluUnlZVzV6WVdOMGFXOXVMV2xrSWlBOUlDSXhNREF3TURBd01USXdPVGM0TlRnM0lqc0tDU0p4ZFdGdWRHbDBlU0lnUFNBaU1TSTdDZ2tpYjNKcFoybHVZV3d0Y0hWeVkyaGhjMlV0WkdGMFpTMXRjeUlnUFNBaU1UUXdPRFk1TmpZd01UTTFOeUk3Q2draWRXNXBjWFZsTFhabGJtUnZjaTFwWkdWdWRHbG1hV1Z5SWlBOUlDSkJORGMyTXpBMU55MDRSREUwTFRSRk4wRXRRVGMzTmkxR05VTTBOelU0UkRoRE1VSWlPd29KSW5CeWIyUjFZM1F0YVdRaUlEMGdJakl3TURBd01EQXhJanNLQ1NKcGRHVnRMV2xrSWlBOUlDSTVNVEV5TXprM016WWlPd29KSW1KcFpDSWdQU0FpY21GcFpHaDFiblJsY21kc2IySmhiQzU1Wkc5dWJHbHVaWGRwZEdoamJHOTJZV3gwWVdKc1pTNWpiMjBpT3dvSkluQjFjbU5vWVhObExXUmhkR1V0YlhNaUlEMGdJakUwTURnMk9UWTJNREV6TlRjaU93b0pJbkIxY21Ob1lYTmxMV1JoZEdVaUlEMGdJakl3TVRRdE1EZ3RNaklnTURnNk16WTZOREVnUlhSakwwZE5WQ0k3Q2draWNIVnlZMmhoYzJVdFpHRjBaUzF3YzNRaUlEMGdJakl3TVRRdE1EZ3RNaklnTURFNk16WTZOREVnUVcxbGNtbGpZUzlNYjNOZlFXNW5aV3hsY3lJN0Nna2liM0pwWjJsdVlXd3RjSFZ5WTJoaGMyVXRaR0YwWlNJZ1BTQWlNakF4TkMwd09DMHlNaUF3T0Rvek5qbzBNU0JGZEdNdlIwMVVJanNLZlE9PSI7CgkiZW52aXJvbm1lbnQiID0gIlNhbmRib3giOwoJInBvZCIgPSAiMTAwIjsKCSJzaWduaW5nLXN0YXR1cyIgPSAiMCI7Cn0=";
			string Signature = "iOS_Signature";
			_dele_PurchaseFinish( currency, purchaseID, productId, currency, priceMicros, prpceAmmount, ReceiptData, Signature );
		}
	}

	private void Android_Awake()
	{
		if ( DevSetting.isONDebug )
			Debug.Log( "-------------------------------------------" );

		// 유니티 플레이어 클래스
		_unityPlayerClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );

		if ( DevSetting.isONDebug )
			Debug.Log( "-------Create Unity player Class----------------" );
	}

    /// <summary>
    /// Points the activity at a receiver GameObject without running init again.
    /// </summary>
    public static void Android_setReciver( string ReciverGameObjectName )
    {
        AndroidJavaObject jo = _unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("setInappReciverGameObject", ReciverGameObjectName);
    }
	private static void Android_InitInApp( PurchaseFinish dele1, InvenVerifyReceipt dele2, string ReciverGameObjectName )
	{
		sendInvenData.Clear();

		if ( DevSetting.isONDebug )
			Debug.Log( "----------------------- initInapp : " + _bInitInapp );
		_dele_PurchaseFinish = dele1;
		_dele_InvenVerify = dele2;

		AndroidJavaObject jo = _unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call( "setInappReciverGameObject", ReciverGameObjectName );

        // If DirectPurchaseManager's flag is already set, this init counts as done too: the
        // public-key init is skipped and only the inventory is queried. Once true, _bInitInapp is
        // not reset here.
        if( DirectPurchaseManager._bInitInapp )
        {
        	_bInitInapp = true;
        }
        
		if ( _bInitInapp )
		{
			queryInventoryAsync();
			return;
		}

		if ( DevSetting.isONDebug )
			Debug.Log( "--- initInapp : " + _publicKey );

		// First-time path; success or failure arrives later through recvInitInapp or
		// recvInitInappFailed.
		jo = _unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("initInapp", _publicKey );
	}

	/// <summary>
	/// No C# code here calls this; as a private MonoBehaviour method it can be reached by name
	/// through Unity messages to the receiver GameObject. Marks init as done and at once asks for
	/// unconsumed items.
	/// </summary>
	private void recvInitInapp( string msg )
	{
		if ( DevSetting.isONDebug )
			Debug.Log( "----------------- initInapp Success " );

		_bInitInapp = true;

		// 초기화 요청 완료. 이때 소비되지 않은 아이템 요청
		queryInventoryAsync();
	}

	private void recvInitInappFailed( string msg )
	{
		if ( DevSetting.isONDebug )
			Debug.Log( "initInapp Failed " );

		// With the flag cleared, Android_PurchaseProduct shows the login popup instead of buying.
		_bInitInapp = false;

		Extensions.SetPopToSetMessage( InfoText.REQUIRED_GOOGLE_LOGIN, MSG_POP_TYPE.Warning );
	}

	public static void queryInventoryAsync()
	{
		if ( DevSetting.isONDebug )
			Debug.Log( "queryInventoryAsync " );

		AndroidJavaObject jo = _unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("queryInventoryAsync" );

		// Emptied after the request, so the next run of recvInventoryItem calls starts from an
		// empty list.
		sendInvenData.Clear();
	}

	private void recvInventoryItem( string recvData )
	{
		if ( DevSetting.isONDebug )
			Debug.Log( "InventoryItem Data : " + recvData );

		// Expects at least seven fields in a fixed order; for "o;p;s;t;0;k;g", orderID is "o" and
		// signature is "g". Fewer fields throw IndexOutOfRangeException, extra fields are ignored,
		// and a semicolon inside a value shifts every later field.
		string[] splitData = recvData.Split(';');
		InventoryPurchase item = new InventoryPurchase();

		item.orderID = splitData[0];
		item.packageName = splitData[1];
		item.productID = splitData[2];
		item.purcahseTime = splitData[3];
		item.purchaseState = splitData[4];
		item.purchaseToken = splitData[5];
		item.signature = splitData[6];

		sendInvenData.Add( item );
	}

	private void recvInventoryItemEnd( string msg )
	{
		// On an empty batch the verify delegate is not called; otherwise it gets the shared list
		// itself, which consumeInvenPurchaseAsync and the next query clear.
		if ( sendInvenData.Count == 0 ) return;
		_dele_InvenVerify( sendInvenData );
	}

	private void recvInventoryItemFailed( string msg )
	{
		if ( DevSetting.isONDebug )
			Debug.Log( "recvInventoryItemFailed : " + msg );
	}

	private static void Android_PurchaseProduct( string sku )
	{
		// Without init there is only a warning popup: no request is sent and _purchaseSku stays
		// unchanged.
		if ( !_bInitInapp )
		{
			Extensions.SetPopToSetMessage( InfoText.REQUIRED_GOOGLE_LOGIN, MSG_POP_TYPE.Warning );
			return;
		}

		AndroidJavaObject jo = _unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("purchaseProduct", sku, string.Empty );

		if ( DevSetting.isONDebug )
			Debug.Log( "purchaseProduct : " + sku );
		// Remembered so that consumeCurrentSkuAsync and the iOS receipt path know which product
		// was bought.
		_purchaseSku = sku;
	}
    
    /// <summary>
    /// google play productKey 구매 콜백 리시버입니다.
    /// </summary>
    /// <param name="recvData">구매 후 결과 반환</param>
	private void recvPurchaseData( string recvData )
	{
		if ( DevSetting.isONDebug )
			Debug.Log( "purchase Data : " + recvData );

		// Uses the same seven-field layout as recvInventoryItem; productID is passed both as the
		// first argument and in its own slot.
		string[] splitData = recvData.Split(';');
        
		string orderID = splitData[0];
		string packageName = splitData[1];
		string productID = splitData[2];
		string purcahseTime = splitData[3];
		string purchaseState = splitData[4];
		string purchaseToken = splitData[5];
		string signature = splitData[6];

		_dele_PurchaseFinish( productID, orderID, packageName, productID, purcahseTime, purchaseState, purchaseToken, signature );
	}

	private void recvPurchaseItemFailed( string msg )
	{
		if ( DevSetting.isONDebug )
			Debug.Log( "recvPurchaseItemFailed : " + msg );

		// Only the exact string "7" queries the inventory again, so pending items are reported
		// through recvInventoryItemEnd; any other code is only logged.
		if ( msg == "7" )
		{
			queryInventoryAsync();
		}
	}

	public static void AndroidGetSkuDetailInfo(string AllSku )
	{
		AndroidJavaObject jo = _unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("getSkuDetailInfo", AllSku );

		if ( DevSetting.isONDebug )
			Debug.Log( "AndroidGetSkuDetailInfo : " + AllSku );
	}

	public static void consumeCurrentSkuAsync()
	{
		// With no pending sku there is nothing to consume; the sku is cleared after the call, so a
		// second call does nothing.
		if ( _purchaseSku == string.Empty ) return;

		AndroidJavaObject jo = _unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("consumeSkuAsync", _purchaseSku );

		if ( DevSetting.isONDebug )
			Debug.Log( "consumeCurrentSkuAsync : " + _purchaseSku );
		_purchaseSku = string.Empty;
	}

	public static void consumeInvenPurchaseAsync()
	{	
		if ( sendInvenData.Count == 0 ) return;

		// Joins product ids with a trailing comma, so "a" and "b" give "a,b,"; duplicates are
		// kept. The list is cleared right after sending, without waiting for recvConsumeItem.
		string sku = string.Empty;
		for ( int i = 0; i < sendInvenData.Count; i++  )
		{
			sku += sendInvenData[ i ].productID;
			sku += ",";
		}
		consumeAsync( sku );
		sendInvenData.Clear();
	}

	public static void consumeAsync( string sku )
	{
		AndroidJavaObject jo = _unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("consumeSkuAsync", sku );

		if ( DevSetting.isONDebug )
			Debug.Log( "consumeSkuAsync : " + sku );
	}

	private void recvConsumeItem( string sku )
	{
		if ( DevSetting.isONDebug )
			Debug.Log( "recvConsumeItem : " + sku );
	}

	private void recvConsumeItemFailed( string msg )
	{
		if ( DevSetting.isONDebug )
			Debug.Log( "recvConsumeItemFailed : " + msg );
	}
	 
	private static void iOS_InApp_Init( PurchaseFinish dele1 )
	{//iOS Init

	}

	private static void iOS_PurchaseProduct( string sku )
	{//iOS Buy

	}

	//iOS Buy Callback
	public void ResultBuyItem( string strResult )
	{
		if(DevSetting.isONDebug)Debug.Log("------------- ResultBuyItem : "+strResult);

		// Cleared first for every result, null included.
		Extensions.SetConnecter(false);

		if(strResult != null)
		{
			// The two fixed strings mean failure and cancel; any other non-null text is handled as
			// a receipt.
			if(strResult.Equals("faileIAP"))
			{
				Extensions.SetPopToSetMessage( "Failed to purchase.", MSG_POP_TYPE.Warning );
			}
			else if(strResult.Equals("cancelIAP"))
			{
				Extensions.SetPopToSetMessage( "Cancel Purchase", MSG_POP_TYPE.Warning );
			}
			else
			{
				//send receipt to gameserver varification
				ValidateReceiptFromGameServer(strResult);
			}
		}
	}

	private void ValidateReceiptFromGameServer( string receipt )
	{
		if ( DevSetting.isONDebug )
			Debug.Log( "receipt Data : " + receipt );

		string orderID = string.Empty;
		string packageName = string.Empty;
		// The product comes from _purchaseSku, which only Android_PurchaseProduct sets here.
		// Time.time gives seconds since startup, not clock time, and purchaseState is fixed at
		// "0".
		string productID =_purchaseSku;
		string purcahseTime = Time.time.ToString();
		string purchaseState = "0";
		// The whole receipt string goes in the purchaseToken slot; order, package and signature
		// are left empty.
		string purchaseToken = receipt;
		string signature = string.Empty;

		_dele_PurchaseFinish( _purchaseSku, orderID, packageName, productID, purcahseTime, purchaseState, purchaseToken, signature );
	}

	//iOS RestoreComplete Callback
	public void ResultRestoreItem( string strRestoreItemId )
	{
		if(DevSetting.isONDebug)Debug.Log("------------- ResultRestoreItem : "+strRestoreItemId);
		// Restore results are only logged; no delegate is called.
		Extensions.SetConnecter(false);
	}

	//iOS RestoreComplete Call
	public void RestoreCompletedTransactions( )
	{
	}

	//iOS CanMakeIAP Callback
	public void initInAppCanMakePaymentsNo( string result )
	{//구매 가능 여부
		Extensions.SetConnecter(false);

		// Shown after the connecter flag is cleared, so the warning is not covered by a waiting
		// state.
		Extensions.SetPopToSetMessage( "App Can Make Payments No!", MSG_POP_TYPE.Warning );
	}
}
