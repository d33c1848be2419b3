/*
 * Bridges in-app purchases between the game and a Java activity on Android, and handles purchase
 * results reported back on iOS. The static entry points get the current activity through the
 * UnityPlayer class cached in Awake and call named Java methods on it. Results come back as string
 * messages to the recv methods, which split semicolon-separated fields. Purchase completions go to
 * a static DirectPurchaseFinish callback, and inventory records collect in a shared list until
 * consumeInvenPurchaseAsync consumes them. Awake must run before any Android call, and
 * initialization must succeed before a purchase is sent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One owned purchase as reported by recvInventoryItem, with fields filled in the order of the
/// semicolon-separated message.
/// </summary>
public class InventoryPurchase
{
    public string orderID;
    public string packageName;
    public string productID;
    public string purcahseTime;
    public string purchaseState;
    public string purchaseToken;
    public string signature;
}


public class DirectPurchaseManager : MonoBehaviour
{
	/// <summary>
	/// Completion callback shared by recvPurchaseData, ValidateReceiptFromGameServer and the iOS
	/// branch of purchaseProduct; only Android_PurchaseProduct assigns it, so it stays null until
	/// an Android purchase has been started.
	/// </summary>
	static DirectPurchaseFinish _dele_PurchaseFinish = null;
    /// <summary>
    /// SKU of the last purchase sent to Java; consumeCurrentSkuAsync reads it and resets it to
    /// empty, and the iOS receipt path reports it as the product id.
    /// </summary>
    static string _purchaseSku = string.Empty;
    /// <summary>
    /// Inventory records gathered by recvInventoryItem; cleared on init, after an inventory query
    /// is issued, and after they are consumed.
    /// </summary>
    static List<InventoryPurchase> sendInvenData = new List<InventoryPurchase>();
	
	/// <summary>
	/// Becomes true only on the recvInitInapp message or when PurchaseManager is already
	/// initialized; purchases are refused while it is false.
	/// </summary>
	public static bool _bInitInapp = false;	
	static DirectInvenVerifyReceipt _dele_InvenVerify = null;
	
	// Android public key
	static private readonly string _publicKey = "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAhH2NK5E53oBFZ945nKqPZSLCIbkQrWmfZhOZVi1w0qG1qPvGtsl9jNdflSRNMHmGB+us6bWjP/xREA9+4u8SNGg9+g0Su8sidzOqt2hlLkAVLPjkWqRYwcGnW92DWPKCemd5JLSpPxsFuigSkqYsaid9ncOHoZQdxHk/AeLORtX5tDlifvtcBjGffJ0s8cIdJUBeIYDX8O/VGK8h8m7ZNs60IHNLKdQgpdCqOwvb1PKGBGwTAiU+TCprHHVGEby9zUN8NOor/Hp1v+DjLVg+Zbuc+fuuwnsWIwu45UWxw3TAVLUXfM6mJWySUuSjcVj5govPddpsM0YBrfzyXzDB1wIDAQAB";
	
	/// <summary>
	/// Null until Awake runs on Android; every Android call below dereferences it.
	/// </summary>
	static AndroidJavaClass _unityPlayerClass = null;

	// --------------------------------------------------------------------------------
	// 주요 API
	// --------------------------------------------------------------------------------
    void Awake()
    {
        // Only Android needs the UnityPlayer class, so other platforms leave it null.
        if (Application.platform == RuntimePlatform.Android)
        {
            Android_Awake();
        }
    }

	public static void initInapp(string ReciverGameObjectName)
	{
		if (Application.platform == RuntimePlatform.Android) {
			// No iOS setup is done here.
			Android_InitInApp(ReciverGameObjectName);
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer) {
		}
	}

	public static void purchaseProduct(DirectPurchaseFinish finshDelete, string sku)
	{
		if (Application.platform == RuntimePlatform.Android) {
			Android_PurchaseProduct(finshDelete, sku);
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer) {
            // The iOS branch reports fixed values straight to the static callback without any
            // store round trip; the product id is passed as both the first and the fourth
            // argument, matching the Android path.
            string TransactionIdentifier = "iOS_20000001";
            string TransactionReceipt = "iOS_RaidHunter";
            string ProductId = "20000001";
            string PurchaseTime = Time.time.ToString();
            string PurchaseState = "0";
            string PurchaseToken = "ewoJInNpZ25hdHVyZSIgPSAiQWhzNmNpbCt6QnRHOGc0cUQ1VkpuMVpzenFhTTBRS01CY2ZHbXNZU2JxRzAvemJtUFdWY1p6azVwckFoSGx0VjlNTnFta0NDSUJDT0JJY1ZUMVM2RU1EazVKR3l5b1Q1VkRIQUkxREtucFZWWnBtcEFpUDlwMzRESXJXdUxCOE5tOThZVm1CaVkwOWhkNDFMZDdtUjdCLy9LNGphVGdjZTM1cENhUmNOZWhMSkFBQURWekNDQTFNd2dnSTdvQU1DQVFJQ0NCdXA0K1BBaG0vTE1BMEdDU3FHU0liM0RRRUJCUVVBTUg4eEN6QUpCZ05WQkFZVEFsVlRNUk13RVFZRFZRUUtEQXBCY0hCc1pTQkpibU11TVNZd0pBWURWUVFMREIxQmNIQnNaU0JEWlhKMGFXWnBZMkYwYVc5dUlFRjFkR2h2Y21sMGVURXpNREVHQTFVRUF3d3FRWEJ3YkdVZ2FWUjFibVZ6SUZOMGIzSmxJRU5sY25ScFptbGpZWFJwYjI0Z1FYVjBhRzl5YVhSNU1CNFhEVEUwTURZd056QXdNREl5TVZvWERURTJNRFV4T0RFNE16RXpNRm93WkRFak1DRUdBMVVFQXd3YVVIVnlZMmhoYzJWU1pXTmxhWEIwUTJWeWRHbG1hV05oZEdVeEd6QVpCZ05WQkFzTUVrRndjR3hsSUdsVWRXNWxjeUJUZEc5eVpURVRNQkVHQTFVRUNnd0tRWEJ3YkdVZ1NXNWpMakVMTUFrR0ExVUVCaE1DVlZNd2daOHdEUVlKS29aSWh2Y05BUUVCQlFBRGdZMEFNSUdKQW9HQkFNbVRFdUxnamltTHdSSnh5MW9FZjBlc1VORFZFSWU2d0Rzbm5hbDE0aE5CdDF2MTk1WDZuOTNZTzdnaTNvclBTdXg5RDU1NFNrTXArU2F5Zzg0bFRjMzYyVXRtWUxwV25iMzRucXlHeDlLQlZUeTVPR1Y0bGpFMU93QytvVG5STStRTFJDbWVOeE1iUFpoUzQ3VCtlWnRERWhWQjl1c2szK0pNMkNvZ2Z3bzdBZ01CQUFHamNqQndNQjBHQTFVZERnUVdCQlNKYUVlTnVxOURmNlpmTjY4RmUrSTJ1MjJzc0RBTUJnTlZIUk1CQWY4RUFqQUFNQjhHQTFVZEl3UVlNQmFBRkRZZDZPS2RndElCR0xVeWF3N1hRd3VSV0VNNk1BNEdBMVVkRHdFQi93UUVBd0lIZ0RBUUJnb3Foa2lHOTJOa0JnVUJCQUlGQURBTkJna3Foa2lHOXcwQkFRVUZBQU9DQVFFQWVhSlYyVTUxcnhmY3FBQWU1QzIvZkVXOEtVbDRpTzRsTXV0YTdONlh6UDFwWkl6MU5ra0N0SUl3ZXlOajVVUllISytIalJLU1U5UkxndU5sMG5rZnhxT2JpTWNrd1J1ZEtTcTY5Tkluclp5Q0Q2NlI0Szc3bmI5bE1UQUJTU1lsc0t0OG9OdGxoZ1IvMWtqU1NSUWNIa3RzRGNTaVFHS01ka1NscDRBeVhmN3ZuSFBCZTR5Q3dZVjJQcFNOMDRrYm9pSjNwQmx4c0d3Vi9abEwyNk0ydWVZSEtZQ3VYaGRxRnd4VmdtNTJoM29lSk9PdC92WTRFY1FxN2VxSG02bTAzWjliN1BSellNMktHWEhEbU9Nazd2RHBlTVZsTERQU0dZejErVTNzRHhKemViU3BiYUptVDdpbXpVS2ZnZ0VZN3h4ZjRjemZIMHlqNXdOelNHVE92UT09IjsKCSJwdXJjaGFzZS1pbmZvIiA9ICJld29KSW05eWFXZHBibUZzTFhCMWNtTm9ZWE5sTFdSaGRHVXRjSE4wSWlBOUlDSXlNREUwTFRBNExUSXlJREF4T2pNMk9qUXhJRUZ0WlhKcFkyRXZURzl6WDBGdVoyVnNaWE1pT3dvSkluVnVhWEYxWlMxcFpHVnVkR2xtYVdWeUlpQTlJQ0psWTJJeE1HTTNOelEzTkdabE0ySXlaR0l4TVRjNU56WmhPR0V6T0RJM1lXSm1aakV5T1RjNElqc0tDU0p2Y21sbmFXNWhiQzEwY21GdWMyRmpkR2x2YmkxcFpDSWdQU0FpTVRBd01EQXdNREV5TURrM09EVTROeUk3Q2draVluWnljeUlnUFNBaU1TNHdMakFpT3dvSkluUnlZVzV6WVdOMGFXOXVMV2xrSWlBOUlDSXhNREF3TURBd01USXdPVGM0TlRnM0lqc0tDU0p4ZFdGdWRHbDBlU0lnUFNBaU1TSTdDZ2tpYjNKcFoybHVZV3d0Y0hWeVkyaGhjMlV0WkdGMFpTMXRjeUlnUFNBaU1UUXdPRFk1TmpZd01UTTFOeUk3Q2draWRXNXBjWFZsTFhabGJtUnZjaTFwWkdWdWRHbG1hV1Z5SWlBOUlDSkJORGMyTXpBMU55MDRSREUwTFRSRk4wRXRRVGMzTmkxR05VTTBOelU0UkRoRE1VSWlPd29KSW5CeWIyUjFZM1F0YVdRaUlEMGdJakl3TURBd01EQXhJanNLQ1NKcGRHVnRMV2xrSWlBOUlDSTVNVEV5TXprM016WWlPd29KSW1KcFpDSWdQU0FpY21GcFpHaDFiblJsY21kc2IySmhiQzU1Wkc5dWJHbHVaWGRwZEdoamJHOTJZV3gwWVdKc1pTNWpiMjBpT3dvSkluQjFjbU5vWVhObExXUmhkR1V0YlhNaUlEMGdJakUwTURnMk9UWTJNREV6TlRjaU93b0pJbkIxY21Ob1lYTmxMV1JoZEdVaUlEMGdJakl3TVRRdE1EZ3RNaklnTURnNk16WTZOREVnUlhSakwwZE5WQ0k3Q2draWNIVnlZMmhoYzJVdFpHRjBaUzF3YzNRaUlEMGdJakl3TVRRdE1EZ3RNaklnTURFNk16WTZOREVnUVcxbGNtbGpZUzlNYjNOZlFXNW5aV3hsY3lJN0Nna2liM0pwWjJsdVlXd3RjSFZ5WTJoaGMyVXRaR0YwWlNJZ1BTQWlNakF4TkMwd09DMHlNaUF3T0Rvek5qbzBNU0JGZEdNdlIwMVVJanNLZlE9PSI7CgkiZW52aXJvbm1lbnQiID0gIlNhbmRib3giOwoJInBvZCIgPSAiMTAwIjsKCSJzaWduaW5nLXN0YXR1cyIgPSAiMCI7Cn0=";
            string Signature = "iOS_Signature";

            _dele_PurchaseFinish(ProductId, TransactionIdentifier, TransactionReceipt, ProductId, PurchaseTime, PurchaseState, PurchaseToken, Signature);
		}
	}

	private void Android_Awake()
	{
        if (DevSetting.isONDebug)
        {
            Debug.Log("바로 결재 -------------------------------------------");
        }
        // UnityPlayer's static currentActivity is the route to the Java side for every later call.
        _unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        if (DevSetting.isONDebug)
        {
            Debug.Log("바로 결재 -------Create Unity player Class----------------");
        }
	}

    //---------------------------------------------------------------------------------
    // android
    //---------------------------------------------------------------------------------
	private static void Android_InitInApp(string ReciverGameObjectName)
	{
        // Clearing first means inventory data from an earlier session cannot be consumed after a
        // re-init.
        sendInvenData.Clear();

        if (DevSetting.isONDebug)
        {
            Debug.Log("바로 결재 ----------------------- initInapp : " + _bInitInapp);
        }

		AndroidJavaObject activity = _unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
		// The receiver is registered before the early return below, so a later init can redirect
		// messages to another GameObject even after setup is done.
		activity.Call("setInappReciverGameObject", new object[]{ReciverGameObjectName});
		
		// 구글로그인하고 바로 넘어왔을 경우 선언되었던 곳에서 InitInapp를 해버려 두번 초기화하는 경우가 발생하여 아래 코드 추가
		if(PurchaseManager._bInitInapp) _bInitInapp = true;
		if(_bInitInapp) return;
		
        if (DevSetting.isONDebug)
        {
            Debug.Log("--- 바로 결재 initInapp : " + _publicKey);
        }
		
		activity = _unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
		// Java answers with either recvInitInapp or recvInitInappFailed, which set _bInitInapp.
		activity.Call("initInapp", new object[]{_publicKey});
	}

	/// <summary>
	/// Changes which GameObject receives the Java messages without running init again.
	/// </summary>
	public static void Android_setReciver(string ReciverGameObjectName)
	{
		AndroidJavaObject activity = _unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("setInappReciverGameObject", new object[]{ReciverGameObjectName});
	}
	
    /// <summary>
    /// Called by message from the Java side after initInapp succeeds; the message text is not used.
    /// </summary>
    private void recvInitInapp(string msg) 
    {
        if (DevSetting.isONDebug)
        {
            Debug.Log("바로 결재 ----------------- initInapp Success ");
        }
        
        _bInitInapp = true;
    }
    
    private void recvInitInappFailed(string msg)
    {
        if (DevSetting.isONDebug)
        {
            Debug.Log("initInapp Failed ");
        }
        
        _bInitInapp = false;
        // A failed init leaves purchases blocked until init succeeds again.
        Extensions.SetPopToSetMessage(InfoText.REQUIRED_GOOGLE_LOGIN, MSG_POP_TYPE.Warning);
    }

    public static void queryInventoryAsync()
    {
        if (DevSetting.isONDebug)
        {
            Debug.Log("queryInventoryAsync ");
        }

        AndroidJavaObject activity = _unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
        // Results arrive as separate recvInventoryItem messages followed by recvInventoryItemEnd
        // or recvInventoryItemFailed.
        activity.Call("queryInventoryAsync");

        // The list is emptied after the Java call returns, so only items delivered by later
        // messages remain.
        sendInvenData.Clear();
    }
    
    private void recvInventoryItem(string recvData)
    {
        if (DevSetting.isONDebug)
        {
            Debug.Log("바로 결재 InventoryItem Data : " + recvData);
        }

        // Expects at least seven fields, for example "order;pkg;prod;time;state;token;sig"; fewer
        // throws on indexing and extra fields are ignored.
        string[] data = recvData.Split(';');

        InventoryPurchase sData = new InventoryPurchase();
        sData.orderID = data[0];
        sData.packageName = data[1];
        sData.productID = data[2];
        sData.purcahseTime = data[3];
        sData.purchaseState = data[4];
        sData.purchaseToken = data[5];
        sData.signature = data[6];

        // Records accumulate across messages, and a product reported twice is added twice.
        sendInvenData.Add(sData);
    }

    /// <summary>
    /// The end marker only logs; the gathered list is left for consumeInvenPurchaseAsync.
    /// </summary>
    private void recvInventoryItemEnd(string msg)
    {
        if (DevSetting.isONDebug)
        {
            Debug.Log("바로 결재 recvInventoryItemEnd : " + msg);
        }
    }

    private void recvInventoryItemFailed(string msg)
    {
        if (DevSetting.isONDebug)
        {
            Debug.Log("바로 결재 recvInventoryItemFailed : " + msg);
        }

        Extensions.SetPopToSetMessage(InfoText.LABEL_CHAR_BUY_ERR_DEFAULT, MSG_POP_TYPE.Warning);
    }

    private static void Android_PurchaseProduct(DirectPurchaseFinish dele1, string sku)
    {
        // Without a successful init the purchase is refused and the callback and SKU stay
        // unchanged.
        if (!_bInitInapp)
        {
            Extensions.SetPopToSetMessage(InfoText.REQUIRED_GOOGLE_LOGIN, MSG_POP_TYPE.Warning);
            return;
        }
        
        // Stored before the Java call so recvPurchaseData finds it when the result message
        // arrives.
        _dele_PurchaseFinish = dele1;
        
        AndroidJavaObject activity = _unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
        
        // The second argument is sent as an empty string.
        activity.Call("purchaseProduct", new object[]{sku, string.Empty});

        if (DevSetting.isONDebug)
        {
            Debug.Log("바로 결재 purchaseProduct : " + sku);
        }

        // Recorded after the call so a later consumeCurrentSkuAsync targets this SKU.
        _purchaseSku = sku;
    }

    private void recvPurchaseData(string recvData)
    {
        if (DevSetting.isONDebug)
        {
            Debug.Log("purchase Data : " + recvData);
        }

        // Same seven-field layout as inventory messages; the second field is passed on as the
        // receipt and the third as the product id.
        string[] data = recvData.Split(';');

        string TransactionIdentifier = data[0];
        string TransactionReceipt = data[1];
        string ProductId = data[2];
        string PurchaseTime = data[3];
        string PurchaseState = data[4];
        string PurchaseToken = data[5];
        string Signature = data[6];

        // Throws if no callback was stored, since the delegate is invoked without a null check.
        _dele_PurchaseFinish(ProductId, TransactionIdentifier, TransactionReceipt, ProductId, PurchaseTime, PurchaseState, PurchaseToken, Signature);
    }

    private void recvPurchaseItemFailed(string msg)
    {
        if (DevSetting.isONDebug)
        {
            Debug.Log("바로 결재 recvPurchaseItemFailed : " + msg);
        }

        Extensions.SetPopToSetMessage(InfoText.LABEL_CHAR_BUY_ERR_DEFAULT, MSG_POP_TYPE.Warning);
    }

    /// <summary>
    /// AllSku is forwarded to Java as one string; any separator format is up to the Java side.
    /// </summary>
    public static void AndroidGetSkuDetailInfo(string AllSku)
    {
        AndroidJavaObject activity = _unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("getSkuDetailInfo", new object[] { AllSku });

        if (DevSetting.isONDebug)
        {
            Debug.Log("바로 결재 AndroidGetSkuDetailInfo : " + AllSku);
        }
    }

    public static void consumeCurrentSkuAsync()
    {
        // Returns when no purchase is pending, or after a consume has already reset the SKU.
        if (_purchaseSku == string.Empty)
        {
            return;
        }

        AndroidJavaObject activity = _unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("consumeSkuAsync", new object[] { _purchaseSku });

        if (DevSetting.isONDebug)
        {
            Debug.Log("바로 결재 consumeCurrentSkuAsync : " + _purchaseSku);
        }
        // Reset right after the request, so a second call is a no-op even if Java later reports
        // recvConsumeItemFailed.
        _purchaseSku = string.Empty;
    }
    
    public static void consumeInvenPurchaseAsync()
    {
        if (sendInvenData.Count == 0)
        {
            return;
        }

        string Sku = string.Empty;

        // Builds a comma list with a trailing comma: products "a" and "b" give "a,b,".
        for (int i = 0; i < sendInvenData.Count; ++i)
        {
            Sku += sendInvenData[i].productID;
            Sku += ",";
        }

        // The list goes through the same consumeSkuAsync call used for a single SKU.
        consumeAsync(Sku);

        // Cleared once the request is sent, regardless of whether the consume later succeeds.
        sendInvenData.Clear();
    }

    public static void consumeAsync(string sku)
    {
        AndroidJavaObject activity = _unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("consumeSkuAsync", new object[] { sku });

        if (DevSetting.isONDebug)
        {
            Debug.Log("바로 결재 consumeSkuAsync : " + sku);
        }   
    }

    /// <summary>
    /// Confirmation only logs; no local state changes on success or failure.
    /// </summary>
    private void recvConsumeItem(string sku)
    {
        if (DevSetting.isONDebug)
        {
            Debug.Log("바로 결재 recvConsumeItem : " + sku);
        }
    }

    private void recvConsumeItemFailed(string msg)
    {
        if (DevSetting.isONDebug)
        {
            Debug.Log("바로 결재 recvConsumeItemFailed : " + msg);
        }
    }
	
    //---------------------------------------------------------------------------------
    // ios
    //---------------------------------------------------------------------------------
    public void ResultBuyItem(string strResult)
    {
        if (DevSetting.isONDebug)
        {
            Debug.Log("바로 결재 ------------- ResultBuyItem : " + strResult);
        }

        // The connecting indicator is hidden for every result, including a null one.
        Extensions.SetConnecter(false);

        if (strResult != null)
        {
            // Only these two exact strings mean failure or cancellation; any other non-null text
            // is treated as a receipt.
            if (strResult.Equals("faileIAP")) 
            {
                Extensions.SetPopToSetMessage("Failed to purchase.", MSG_POP_TYPE.Warning);
            }
            else if (strResult.Equals("cancelIAP")) 
            {
                // 취소됨!!
				Extensions.SetPopToSetMessage("Cancel Purchase", MSG_POP_TYPE.Warning);
            }
            else
            {
                ValidateReceiptFromGameServer(strResult);
            }
        }
    }

    void ValidateReceiptFromGameServer(string receipt)
    {
		if (DevSetting.isONDebug) 
        {
			Debug.Log("바로 결재 receipt Data : " + receipt);
		}

        string TransactionIdentifier = string.Empty;
        string TransactionReceipt = string.Empty;
        // No SKU is assigned on iOS in the code shown, so this is whatever the last Android
        // purchase left, or empty.
        string ProductId = _purchaseSku;
        string PurchaseTime = Time.time.ToString();  // 없음.
        string PurchaseState = "0";
        // The raw receipt travels in the token slot, while the transaction fields and signature
        // stay empty.
        string PurchaseToken = receipt;
        string Signature = string.Empty;

        _dele_PurchaseFinish(ProductId, TransactionIdentifier, TransactionReceipt, ProductId, PurchaseTime, PurchaseState, PurchaseToken, Signature);
    }

    public void ResultRestoreItem(string strRestoreItemId)
    {
		if (DevSetting.isONDebug) 
        {
			Debug.Log("바로 결재 ------------- ResultRestoreItem : " + strRestoreItemId);
		}
        
        // Restored items only hide the indicator; the item id is just logged.
        Extensions.SetConnecter(false);
    }

    /// <summary>
    /// Reached when the device reports payments are not allowed; the result text is not used.
    /// </summary>
    public void initInAppCanMakePaymentsNo(string result)
    {
        Extensions.SetConnecter(false);
		Extensions.SetPopToSetMessage("App Can Make Payments No!", MSG_POP_TYPE.Warning);
    }
}
