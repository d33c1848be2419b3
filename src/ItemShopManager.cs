/*
 * Runs an NGUI shop scene with two views: an item shop paid in hunter coins, and a hunter coin
 * shop paid through in-app purchase. Start loads tagged buttons and UI elements into name-keyed
 * dictionaries. It then builds one row object per entry of the shared
 * QueryDataManager.itemShopSceneData list, stacks the rows by grid cell height and tweens the
 * clipped view into place. An item purchase runs confirm popup, server buy request, then a reply
 * that updates counts and the coin label. A coin purchase runs availability check, PurchaseManager
 * store purchase, server receipt check in StoreKitFinish, then a reply that refreshes coin and VIP
 * state. sel_item_datakey, SelectItemObject and CoinItemPid carry the last selected row across
 * these asynchronous callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SimpleJSON;
using FiveRocksUnity;

public class ItemShopManager : MonoBehaviour
{
#region fields
	/// <summary>
	/// Current view. Read from scene data in Start and overwritten by SetUI. It decides where
	/// MoveBackScene goes and whether OnDestroy sends the exit placement.
	/// </summary>
	ShopViewType shopViewType;

    /// <summary>
    /// Target local y for the intro tween in SetInitcuq. ReqHunterCoinShop resets it to zero before
    /// rebuilding the list.
    /// </summary>
    public Vector3 LocalPosition = Vector3.zero;
    /// <summary>
    /// Only cellHeight is read from this grid, as the vertical spacing between rows.
    /// </summary>
    public UIGrid grid;

    private Vector3 GridCenter = Vector3.zero;
    /// <summary>
    /// ClippedViewPostion and GridPanel are assigned in SetInitcuq and read by the tween callback,
    /// so that callback must not run before SetInitcuq.
    /// </summary>
    private GameObject ClippedViewPostion = null;
    private UIPanel GridPanel = null;

    /// <summary>
    /// Row objects of the current view in creation order. DataItemListRePosition turns that order
    /// into vertical positions, and a coin shop refresh destroys and clears them.
    /// </summary>
    private List<GameObject> DataItemList = new List<GameObject>();
    /// <summary>
    /// Both dictionaries are keyed by GameObject name and filled with Dictionary.Add, which throws
    /// on a duplicate key. Every tagged object must therefore have a unique name.
    /// </summary>
    private Dictionary<string, GameObject> BtnObj = new Dictionary<string, GameObject>();
    private Dictionary<string, GameObject> UIElementDic = new Dictionary<string, GameObject>();

	/// <summary>
	/// Holds the open confirm popup. OnBtnItemShop ignores row taps while this still refers to a
	/// live object.
	/// </summary>
	private GameObject YesNoPop = null;
	private GameObject SelectItemObject = null;
	/// <summary>
	/// sel_item_idx and sel_item_datakey come from the tapped row's ItemStorage. The buy request
	/// and its reply look the entry up again by sel_item_datakey.
	/// </summary>
	private int sel_item_idx = 0;
	private int sel_item_datakey = 0;
	private GameObject ConfirmPop = null;
	/// <summary>
	/// Pid of the coin row tapped last. RunStoreKit purchases it, and the receipt reply uses it to
	/// find the bought entry before setting it to an empty string.
	/// </summary>
	string CoinItemPid = null;

    public iTween.EaseType InitGridEaseType = iTween.EaseType.easeInOutQuint;
    /// <summary>
    /// The clipped view jumps here before tweening to LocalPosition.y. With the default values it
    /// rises from y -300 to y 0.
    /// </summary>
    public Vector3 GridStartPos = new Vector3(0, -300f, 0);
#endregion
    /// <summary>
    /// Order matters here. RegistBtn and GetUIElementList must fill the dictionaries before
    /// UISetList and SetUI index them by name.
    /// </summary>
    void Start()
    {
		Extensions.SetScreenAndAudioController();

		// When no scene is recorded, this object registers itself as the item shop scene so later
		// scene lookups find an entry.
		if (SceneManager.GetCurrentSceneInfo() == SCENE_INFO.NONE) {
			SceneManager.SetCurrentScene(SCENE_INFO.ITEM_SHOP);  // test
			SceneManager.SetData(SCENE_INFO.ITEM_SHOP, "testData");  // test
		}

		WeaponManager.Instance.SetWeaponManager();
        shopViewType = QueryDataManager.itemShopSceneData.shopViewType;

		RegistBtn();
		GetUIElementList();

        UISetList(shopViewType);
        SetUI(shopViewType);

        // Passes StoreKitFinish for finished purchases, InvenVerifyReceipt for inventory
        // purchases, and this object's name to PurchaseManager.
        PurchaseManager.initInapp(StoreKitFinish, InvenVerifyReceipt, "ItemShopManager");
        // The enter placement is sent only for the coin shop view; OnDestroy sends the matching
        // exit placement under the same condition.
        if (shopViewType == ShopViewType.hunter_coin_shop)
        {
            FiveRocksPlaceMentManager.Instance.CheckPlaceMent(FiveRockPlaceMentTag.EnterShop);
        }
    }

    /// <summary>
    /// Tries the banner texture from local disk first. If it loads, the temporary image is hidden
    /// and the texture is attached at once. Otherwise the URL and both image objects go to a
    /// coroutine on the same component.
    /// </summary>
    void AttachBanner()
    {
        DonwLoadSaveTexture attacher = UIElementDic["Banner_Attach_Image"].AddComponent<DonwLoadSaveTexture>();
        Texture2D imgBanner = attacher.LoadTextureFromLocalDisk(QueryDataManager.itemShopSceneData.banner_url);
        if (imgBanner != null) {
            UIElementDic["Temp_Attach_Image"].SetActive(false);
            attacher.AttachTexture(imgBanner, UIElementDic["Banner_Attach_Image"]);
        } else {
            StartCoroutine(attacher.SaveAndAttachTexture(QueryDataManager.itemShopSceneData.banner_url, UIElementDic["Banner_Attach_Image"], UIElementDic["Temp_Attach_Image"]));
        }
    }

	/// <summary>
	/// Any view type other than these two builds no rows.
	/// </summary>
	void MakeDataItem(ShopViewType viewType)
    {
        if(viewType == ShopViewType.Item_shop)
        {
            MakeItemShopData();
        }else if(viewType == ShopViewType.hunter_coin_shop)
        {
            MakeHunterCoinShopData();
        }
    }

	/// <summary>
	/// Adds one row per itemShopList entry under the object named UIGrid, named ItemShopData_0,
	/// ItemShopData_1 and so on. ItemStorage keeps the datakey, used to find the entry again, and
	/// the item Idx, used to update the count label after a purchase. Children are matched by exact
	/// name, and unmatched children are left as the prefab has them. The banner is attached only in
	/// this view.
	/// </summary>
	void MakeItemShopData()
    {
        GameObject parent = GameObject.Find("UIGrid");
        string prefabPath = null;
        int itemCount = 0;

        prefabPath = "Prefabs/CommUI/Base_ItemShop";
        itemCount = QueryDataManager.itemShopSceneData.itemShopList.Count;

        for (int i = 0; i < itemCount; ++i)
        {
            ItemShopData itemData = QueryDataManager.itemShopSceneData.itemShopList[i];

            GameObject tempObj = null; 
             
            tempObj = Extensions.AddChildToParentTypeNGUI(prefabPath, parent, true);
            tempObj.name = string.Format("ItemShopData_{0}", i);
			tempObj.GetComponent<ItemStorage>().dataKey = itemData.datakey;
			tempObj.GetComponent<ItemStorage>().idx = itemData.itemInfo.Idx;
			tempObj.GetComponent<ItemStorage>().ItemName = itemData.itemInfo.Idx.ToString();

            Transform[] tempChild = tempObj.GetComponentsInChildren<Transform>();

            UIEventListener.Get(tempObj).onClick = OnBtnItemShop;

            foreach (Transform child in tempChild)
            {
                if (child.name.Equals("ItemAnchor"))
                {
                    GameObject itemImg = LoadAB.Instance.LoadItemIcon(itemData.itemInfo, child.gameObject);

                    itemImg.name = string.Format("item_icon_{0}", itemData.itemInfo.SpriteName);
                }
                else if (child.name.Equals("HunterCoin_Value"))
                {
                    child.GetComponent<UILabel>().text = Extensions.MakeNumberComma(itemData.HunterCoinPrice);
                }
                else if (child.name.Equals("CurNum_Label"))
                {
                    // When the count is not to be shown, this label is emptied and the
                    // Anchor_HaveCount branch below hides its anchor.
                    if (itemData.itemInfo.isShowHaveCount)
                    {
                        child.GetComponent<UILabel>().text = string.Format("{0}", itemData.HaveCount);
                    }
                    else
                    {
                        child.GetComponent<UILabel>().text = null;
                    }
                }
                else if (child.name.Equals("explain_Label"))
                {
                    child.GetComponent<UILabel>().text = itemData.itemInfo.Explain;
                }
                else if (child.name.Equals("Name_Label"))
                {
                    child.GetComponent<UILabel>().text = itemData.itemInfo.Name;
                }
                else if (child.name.Equals("Anchor_HaveCount"))
                {
                    if (!itemData.itemInfo.isShowHaveCount)
                    {
                        child.gameObject.SetActive(false);
                    }
                }
            }
            DataItemList.Add(tempObj);
        }

        AttachBanner();
	}

	/// <summary>
	/// Adds one row per hunterCoinShopList entry, named CoinShopData_0 and so on. ItemPid is stored
	/// on the row because OnBtnHunterCoinItemShop uses it as the key for the entry and the store
	/// purchase.
	/// </summary>
	void MakeHunterCoinShopData()
	{
		GameObject parent = GameObject.Find ("UIGrid");
		string prefabPath = null;
		int itemCount = 0;

		prefabPath = "Prefabs/CommUI/Base_CoinShop";
		itemCount = QueryDataManager.itemShopSceneData.hunterCoinShopList.Count;

		for (int i=0; i<itemCount; ++i) {
            HunterCoinShopData itemData = QueryDataManager.itemShopSceneData.hunterCoinShopList[i];

            GameObject tempObj = null; 
            tempObj = Extensions.AddChildToParentTypeNGUI(prefabPath, parent);
            tempObj.name = string.Format("CoinShopData_{0}", i);
			tempObj.GetComponent<ItemStorage>().ItemPid = itemData.ItemPid;
			tempObj.GetComponent<ItemStorage>().ItemName = itemData.ItemPid;

			Transform [] tempChild = tempObj.GetComponentsInChildren<Transform>();

			UIEventListener.Get(tempObj).onClick = OnBtnHunterCoinItemShop;

			foreach(Transform child in tempChild){
				if (child.name.Equals("HunterCoin_Value")) {
					child.GetComponent<UILabel>().text = Extensions.MakeNumberComma(itemData.Price);
				}else if(child.name.Equals("Name_Label")){
					child.GetComponent<UILabel>().text = itemData.Name;
				}else if(child.name.Equals("explain")){
					// An explain value of exactly "0" leaves the label empty instead of showing
					// the text.
					if(itemData.Explain.Equals("0")){
						child.GetComponent<UILabel>().text = null;
					}else{
						child.GetComponent<UILabel>().text = itemData.Explain;
					}
				}
			}
            DataItemList.Add(tempObj);
        }
	}

	/// <summary>
	/// FindGameObjectsWithTag returns only active objects, so buttons inactive at Start get no
	/// handlers. Each button gets press and click handlers. The Android back key is bound to
	/// MoveBackScene.
	/// </summary>
	void RegistBtn()
    {
        GameObject[] tempObjs = GameObject.FindGameObjectsWithTag("bt_element");
        tempObjs.ToList().ForEach(obj => {
            BtnObj.Add(obj.name, obj);
            UIEventListener.Get(obj).onPress += BtnRunAction;
            UIEventListener.Get(obj).onClick += BtnRunActionOnClick;
        });

        AppExitForAndroid.SetOnMainBackBtn(MoveBackScene);
    }

    /// <summary>
    /// Collects active objects tagged "element" by name; SetUI and UISetVip index this dictionary
    /// directly.
    /// </summary>
    void GetUIElementList()
    {
        GameObject[] tempObjs = GameObject.FindGameObjectsWithTag("element");
        tempObjs.ToList().ForEach(obj => {
            UIElementDic.Add(obj.name, obj);
        });
    }

    /// <summary>
    /// Returns before touching shopViewType when there is no cur_coin element. Otherwise it
    /// refreshes the coin label from HaveHunterCoinCount and switches the bottom bars, VIP info and
    /// banner button to the given view. Every reply that changes the coin count calls this.
    /// </summary>
    void SetUI(ShopViewType _type)
    {
        if (!UIElementDic.ContainsKey("cur_coin"))
        {
            return;
        }
        shopViewType = _type;
        UIElementDic["cur_coin"].GetComponent<UILabel>().text = Extensions.MakeNumberComma(QueryDataManager.itemShopSceneData.HaveHunterCoinCount);

        if (shopViewType == ShopViewType.Item_shop)
        {
            UIElementDic["Anchor_CoinShop_Bot_BT"].SetActive(false);
            UIElementDic["Anchor_ItemShop_Bot_BT"].SetActive(true);
            UIElementDic["HunterCoinShopVipInfo"].SetActive(false);
            BtnObj["BT_Shop_Banner"].SetActive(true);
            UISetBanner();
        }
        else if (shopViewType == ShopViewType.hunter_coin_shop)
        {
            UIElementDic["Anchor_CoinShop_Bot_BT"].SetActive(true);
            UIElementDic["Anchor_ItemShop_Bot_BT"].SetActive(false);
            UIElementDic["HunterCoinShopVipInfo"].SetActive(true);
            BtnObj["BT_Shop_Banner"].SetActive(false);
            UISetVip();
        }
    }

    void UISetBanner()
    {
    }

    /// <summary>
    /// A nextvip value of "-100" shows MaxVipInfo_Label instead of the next-level info. Every
    /// element whose name contains "vip_" is then hidden and only "vip_{curvip}" is shown; for
    /// example, curvip 3 leaves vip_3 active. An element must exist for each level received, or the
    /// lookup throws.
    /// </summary>
    void UISetVip()
    {
        if(QueryDataManager.itemShopSceneData.nextvip.Equals("-100")) {
            UIElementDic["NextVipInfo"].SetActive(false);
            UIElementDic["MaxVipInfo_Label"].SetActive(true);
        } else {
            UIElementDic["MaxVipInfo_Label"].SetActive(false);
            UIElementDic["nextneedhuntercoin"].GetComponent<UILabel>().text = Extensions.MakeNumberComma(QueryDataManager.itemShopSceneData.nextvipneedhuntercoin);
            UIElementDic["next_vip"].GetComponent<UILabel>().text = string.Format("{0}", QueryDataManager.itemShopSceneData.nextvip);
        }

        int curVip = QueryDataManager.itemShopSceneData.curvip;
        string curSetObj = string.Format("vip_{0}", curVip);
        UIElementDic.Keys.ToList().ForEach(obj=>{
            if(obj.Contains("vip_")){
                UIElementDic[obj].SetActive(false);
            }
        });
        UIElementDic[curSetObj].SetActive(true);

        // When curVip is 0 the VIP effect is hidden. GameObject.Find only finds active objects, so
        // a later pass finds none and leaves it hidden.
        if(curVip == 0){
            GameObject vipEff = GameObject.Find("Vip_Eff");
            if (vipEff != null) vipEff.SetActive(false);
        }
    }

    /// <summary>
    /// Sends the exit placement only if the view is still the coin shop when this object is
    /// destroyed.
    /// </summary>
    void OnDestroy()
    {
        if( shopViewType == ShopViewType.hunter_coin_shop )
        {
            FiveRocksPlaceMentManager.Instance.CheckPlaceMent(FiveRockPlaceMentTag.ExitShop);
        }
    }
    /// <summary>
    /// Runs on press-down only; the release call returns at once. The coin shop button requests
    /// shop info and handles the reply in ReqHunterCoinShop. The banner button opens a web view
    /// with link_num.
    /// </summary>
    void BtnRunAction(GameObject go, bool isPress)
    {
        if (!isPress) return;

        if (go.name.Equals("BT_HunterCoinShop"))
        {
            WWWForm form = MakeProtocol.MakeData(HttpProtocol.HunterCoinShop_info_Req);
            SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.HunterCoinShop_info_Req, ReqHunterCoinShop, form, true, false);
        }
        else if (go.name.Equals("BT_MoveBackScene"))
        {
            MoveBackScene();
        }
        else if (go.name.Equals("BT_Shop_Banner"))
        {
            PlugInManager.Instance.SetWebView(WebViewType.CoinShop_Info, QueryDataManager.itemShopSceneData.link_num, null);
        }
    }

    /// <summary>
    /// Benefits is handled on click rather than press, and opens the VIP info web view.
    /// </summary>
    void BtnRunActionOnClick(GameObject go)
    {
         if (go.name.Equals("BT_Benepits"))
        {
            PlugInManager.Instance.SetWebView(WebViewType.Vip_Info, null);
        }
    }
    /// <summary>
    /// From the coin shop, back goes to the item shop scene. From the item shop, it goes through
    /// the scene's BtnSecenLoadManager, which receives the current rows.
    /// </summary>
    void MoveBackScene()
    {
        if(shopViewType == ShopViewType.hunter_coin_shop) {
            MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.ITEM_SHOP);
        } else {
            BtnSecenLoadManager sceneLoadCtrl = FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;
            sceneLoadCtrl.MoveBackScene(DataItemList);
        }
    }

    void CallOutAniStartFunction(WWW result)
    {
        Extensions.GridMoveAnimation(DataItemList);
    }

	void ReqItemShop(WWW result) {
	}

    /// <summary>
    /// Status 100 rebuilds hunterCoinShopList and then the whole coin shop view. In the CLIENT_ONNY
    /// server type the list comes from the local arrays below; otherwise it is parsed from the
    /// reply. Statuses 400 to 402 show a block warning, and any other status does nothing.
    /// </summary>
    void ReqHunterCoinShop(string wwwText) 
    {
		JSONNode jData = Extensions.GetJSJONData (wwwText);
		int revStatus = Extensions.GetRevStatus (jData);

        if (revStatus == 100) {
            QueryDataManager.itemShopSceneData.hunterCoinShopList.Clear();
            if (DevSetting.serverType == ServerType.CLIENT_ONNY)
            {
				int[] itemPid = { 9001,
                            9003,
                            9000,
                            9002,
                            9500
				};
				int[] itemCount = {2,
							0,
							100,
							0,
							10,
				};
				int[] itemPrice = { 
					50,450,50,450,20
				};

                // itemName and the touchArcade arrays are parallel: the loop below builds entry i
                // from index i of each.
                string[] itemName = { 
					"80 헌터 코인",
					"320 헌터 코인",
					"640 헌터 코인",
					"1,050 헌터 코인",
					"2,100 헌터 코인",
					"3,150 헌터 코인",
					"5,300 헌터 코인",
					"9,000 헌터 코인"
				};

                int[] touchArcade_itemCount = { 
					80,320,640,1050,2100,3150,5300,9000
				};
				int[] touchArcade_itemPrice = { 
					1000,4000,8000,13000,26000,39000,67000,100000
				};
				string[] touchArcade_itemPid = { 
					"1000001",
					"1000002",
					"1000003",
					"1000004",
					"1000005",
					"1000006",
					"1000007",
					"1000008"
				};
                for (int i = 0; i < QueryDataManager.itemShopSceneData.CoinShopDataCnt; i++)
                {
					string priceStr =null;
					// Formats the price with thousands separators and a 원 suffix, so 13000 becomes
					// "13,000원". ReqVerifyReceiptItemBuy later reads that suffix as KRW.
					priceStr = string.Format("{0:#,0}원", touchArcade_itemPrice[i]);
					HunterCoinShopData data = new HunterCoinShopData(itemName[i], priceStr, touchArcade_itemPid[i], touchArcade_itemCount[i], "설명");
                    QueryDataManager.itemShopSceneData.hunterCoinShopList.Add(data);
                }

                // Fixed VIP state in the same argument order as the server branch: level 1 and 500
                // coins needed for the next level.
                QueryDataManager.itemShopSceneData.HunterCoinShopVipData(1, "http://www.naver.com", 500, "다이아", 0);
            }
            else {
				int curHunterCoinCount = jData ["data"] ["curhuntercoincnt"].AsInt;
				int sellHCount = jData ["data"] ["sellhuntercoinlistcnt"].AsInt;
				string bannerUrl = jData ["data"] ["bannerurl"];
				string linknum = jData ["data"] ["linknum"];
				// sellhuntercoinlistcnt alone sets how many list entries are read.
				for (int i = 0; i < sellHCount; ++i) {
					int coinKey = jData["data"]["sellhuntercoinlist"][i]["coinkey"].AsInt;
					string coinName = jData ["data"] ["sellhuntercoinlist"] [i] ["coinname"];
					string coinPrice = jData["data"]["sellhuntercoinlist"][i]["coinprice"];
					string coinPid = jData["data"]["sellhuntercoinlist"][i]["coinpid"];
					int coinCount = jData["data"]["sellhuntercoinlist"][i]["coincnt"].AsInt;
					string coinExtra = jData["data"]["sellhuntercoinlist"][i]["coinexplain"];

					HunterCoinShopData data = new HunterCoinShopData (coinName, coinPrice, coinPid, coinCount, coinExtra);
					QueryDataManager.itemShopSceneData.hunterCoinShopList.Add (data);
				}

                QueryDataManager.itemShopSceneData.SetData(0, sellHCount, curHunterCoinCount, ShopViewType.hunter_coin_shop, bannerUrl, linknum);

                int curvip = jData["data"]["curvip"].AsInt;
                string vipurl = jData["data"]["vipinfourl"];
                int nextvipneedhtoincoid = jData["data"]["nextvipneedhuntercoin"].AsInt;
                string nextvip = jData["data"]["nextvip"];
                int viptime = jData["data"]["viptime"].AsInt;
                // VIP values go to scene data before SetUI below, which reads them through
                // UISetVip.
                QueryDataManager.itemShopSceneData.HunterCoinShopVipData(curvip, vipurl, nextvipneedhtoincoid, nextvip, viptime);
			}

            // Old rows are destroyed right away rather than at frame end. The list is then emptied
            // so the rebuild starts from the first position.
            DataItemList.ForEach(obj => {
                DestroyImmediate(obj);
            });

            DataItemList.Clear();
            LocalPosition = Vector3.zero;
            UISetList(ShopViewType.hunter_coin_shop);
            SetUI(ShopViewType.hunter_coin_shop);
        }
        else if(revStatus == 400)  // block_market
        {
			Extensions.SetPopToSetMessage(InfoText.LABEL_COIN_BUY_ERR_BLOCK_MAKRET, MSG_POP_TYPE.Warning);
        }
        else if (revStatus == 401)  // block_country
        {
			Extensions.SetPopToSetMessage(InfoText.LABEL_COIN_BUY_ERR_BLOCK_COUNTRY, MSG_POP_TYPE.Warning);
        }
        else if (revStatus == 402)  // block_platform
        {
			Extensions.SetPopToSetMessage(InfoText.LABEL_COIN_BUY_ERR_BLOCK_PLATFORM, MSG_POP_TYPE.Warning);
        }
    }

    private void getSkuDetailInfo()
    {
		if (Application.platform == RuntimePlatform.Android) {
			string skuAllData = null;
			QueryDataManager.itemShopSceneData.hunterCoinShopList.ForEach (obj => {
				skuAllData += obj.ItemPid + ",";
			});
	        
			if (skuAllData != null) {
				int lastIndex = skuAllData.LastIndexOf (",");
				skuAllData = skuAllData.Remove (lastIndex);
			}

			Debug.Log ("skuAll :" + skuAllData);
	        
			if (skuAllData != null) {
				PurchaseManager.AndroidGetSkuDetailInfo (skuAllData);
			}
			Extensions.SetConnecter (true);
		}
    }

    /// <summary>
    /// Clears the connecting state and logs the payload; the failure handler below does the same.
    /// </summary>
    void revSkuItemDetail(string data){

		Extensions.SetConnecter (false);
        Debug.Log("data : " + data);
    }

    void revSkuItemDetailFail(string data){

		Extensions.SetConnecter (false);
        Debug.Log("data : " + data);
    }

    /// <summary>
    /// Builds the rows for the view, stacks them, then starts the intro tween; the tween needs the
    /// rows in place first.
    /// </summary>
    void UISetList(ShopViewType viewType)
    {
        MakeDataItem(viewType);

        DataItemListRePosition();

        SetInitcuq();
    }

    /// <summary>
    /// Disables the SpringPanel so it does not move the panel during the tween. The panel jumps to
    /// GridStartPos and then moves its local y to LocalPosition.y over 0.3 seconds.
    /// OncompleteTweenInitCuq is the update and the complete callback, so the clip range follows
    /// each frame.
    /// </summary>
    void SetInitcuq()
    {
        ClippedViewPostion = GameObject.Find("ClippedView");

        SpringPanel sp =  ClippedViewPostion.GetComponent<SpringPanel>();
        if (sp != null)
        {
            sp.enabled = false;
        }

        GridPanel = ClippedViewPostion.GetComponent<UIPanel>();
        GridPanel.clipRange = new Vector4(GridPanel.clipRange.x, GridPanel.clipRange.y, GridPanel.clipRange.z, GridPanel.clipRange.w);
        ClippedViewPostion.transform.localPosition = GridStartPos;
        Hashtable tweenScaleArgs = new Hashtable();

        tweenScaleArgs.Add("y", LocalPosition.y);
        tweenScaleArgs.Add("islocal", true);
        tweenScaleArgs.Add("time", 0.3f);
        tweenScaleArgs.Add("easetype", InitGridEaseType);
        tweenScaleArgs.Add("oncomplete", "OncompleteTweenInitCuq");
        tweenScaleArgs.Add("onCompleteTarget", gameObject);
        tweenScaleArgs.Add("onupdate", "OncompleteTweenInitCuq");
        tweenScaleArgs.Add("onupdatetarget", gameObject);

        iTween.MoveTo(ClippedViewPostion, tweenScaleArgs);
    }

    /// <summary>
    /// Sets the clip center y to the negative of the panel's local y, so the visible window stays
    /// over the same content as the panel moves. At y -300 the clip y is 300, and at 0 it is 0.
    /// </summary>
    void OncompleteTweenInitCuq()
    {
        GridPanel.clipRange = new Vector4(GridPanel.clipRange.x, -ClippedViewPostion.transform.localPosition.y,
                                                    GridPanel.clipRange.z, GridPanel.clipRange.w);
    }

    /// <summary>
    /// Places row i at y = -cellHeight * i and keeps its x and z. With a cell height of 120 the
    /// rows sit at 0, -120 and -240; listIdx always equals i.
    /// </summary>
    void DataItemListRePosition()
    {
        int listIdx = 0;
        float gridHeight = grid.cellHeight;

        // list rePositioning
        for (int i = 0; i < DataItemList.Count; i++)
        {
            Transform item = DataItemList[i].transform;
            float storeZ = item.localPosition.z;
            item.localPosition = new Vector3(item.localPosition.x, -(gridHeight * listIdx), storeZ);

            listIdx++;
        }
    }

    /// <summary>
    /// Taps are ignored while a confirm popup exists. A destroyed popup compares equal to null
    /// under Unity's equality, so closing it re-enables taps. The row's datakey must match an
    /// itemShopList entry, because that entry's price and name fill the message. Any earlier
    /// success popup is destroyed first.
    /// </summary>
    void OnBtnItemShop(GameObject obj)
    {
        if (YesNoPop == null) {
			SelectItemObject = obj;
			sel_item_idx = obj.GetComponent<ItemStorage> ().idx;
			sel_item_datakey = obj.GetComponent<ItemStorage> ().dataKey;

			ItemShopData itemShopData = QueryDataManager.itemShopSceneData.itemShopList.Find (obj2=>obj2.datakey == sel_item_datakey);
            UnityEngine.Object.DestroyObject(ConfirmPop);
            YesNoPop = Extensions.AddChildToParentTypeNGUI ("Prefabs/Pops/CommYesNoMsgPop", PopUpSeq.seq_1);
			string strMsg = string.Format(EtcTextManager.GetEtcText (InfoText.LABEL_ITEM_BUY), itemShopData.HunterCoinPrice , itemShopData.itemInfo.Name);
            YesNoPop.GetComponent<YesNoMsgPop>().SetMsgPop(strMsg, ItemBuy_Yes, ItemBuy_No, SoundNameExtern.click_equip, SoundNameExtern.click_clear);

            AppExitForAndroid.SetOnBackPopBtnGameObject (YesNoPop);
        }
    }

    /// <summary>
    /// Closes the popup, then sends the buy request for the stored selection.
    /// </summary>
    void ItemBuy_Yes() {

        UnityEngine.Object.DestroyObject(YesNoPop);
        OnBtnItemShopBuy ();
    }

	void ItemBuy_No() {

        UnityEngine.Object.DestroyObject(YesNoPop);
    }

    /// <summary>
    /// Looks the entry up again by the stored datakey, restarts the row's scale tween from its
    /// start, and sends the key as a string under "itemkey".
    /// </summary>
    void OnBtnItemShopBuy()
    {
        ItemShopData ItemShopData = QueryDataManager.itemShopSceneData.itemShopList.Find(obj=>obj.datakey == sel_item_datakey);
        if (ItemShopData != null) {
			SelectItemObject.GetComponent<TweenScale>().Reset();
			SelectItemObject.GetComponent<TweenScale>().enabled = true;
			JSONClass jReqParam = new JSONClass ();
			string str_sel_item_datakey = sel_item_datakey.ToString ();
			jReqParam.Add ("itemkey", str_sel_item_datakey);
			WWWForm form = MakeProtocol.MakeData (HttpProtocol.ItemShop_Buy_Req, jReqParam);

			SimpleConnecter.Instance.ReqSeverMsg (HttpProtocol.ItemShop_Buy_Req, ReqItemShopBuy, form, true);
        }
    }

    /// <summary>
    /// On 100 the new count goes to the entry whose Idx equals the bought entry's parent_Idx, and
    /// to every row showing that Idx. For example, a bought entry with parent_Idx 10 updates the
    /// row with idx 10. Without such a parent, counts, coin label and tracking stay unchanged, but
    /// the success popup still appears.
    /// </summary>
    void ReqItemShopBuy(string wwwText) {

		JSONNode jData = Extensions.GetJSJONData (wwwText);
		int revStatus = Extensions.GetRevStatus (jData);

		if (revStatus == 100) {
			int curHunterCoinCount = jData ["data"] ["curhuntercoincnt"].AsInt;
			int itemHaveCount = jData ["data"] ["itemhavecnt"].AsInt;

			ItemShopData childData =QueryDataManager.itemShopSceneData.itemShopList.Find(obj=>obj.datakey == sel_item_datakey);
			ItemShopData itemData = QueryDataManager.itemShopSceneData.itemShopList.Find(obj=>obj.itemInfo.Idx == childData.itemInfo.parent_Idx);

			if (itemData != null) {
				itemData.HaveCount = itemHaveCount;

				DataItemList.ForEach (obj => {
					ItemStorage item = obj.GetComponent<ItemStorage>();
					if( item.idx == itemData.itemInfo.Idx ) {
						Transform curNum_Label = Extensions.Search(obj.transform, "CurNum_Label");
						curNum_Label.GetComponent<UILabel>().text = string.Format("{0}", itemData.HaveCount);
					}
				});

				QueryDataManager.itemShopSceneData.HaveHunterCoinCount = curHunterCoinCount;
				SetUI (shopViewType);
			}

			UnityEngine.Object.DestroyObject(YesNoPop);
			UnityEngine.Object.DestroyObject (ConfirmPop);
			// The success popup is kept in ConfirmPop so the next OnBtnItemShop can remove it.
			ConfirmPop = Extensions.SetPopToSetMessage (InfoText.LABEL_ITEM_BUY_SUCESS, MSG_POP_TYPE.info);

			// FiveRocks SDK  
			if (itemData != null) {
				FiveRocksUnity.FiveRocks.TrackEvent("buyGameItem", itemData.itemName, itemData.itemInfo.UnitCount);
			}
        }
		else if(revStatus == 400)	
		{
			//invencnt over..
			Extensions.SetPopToSetMessage(InfoText.ITEMSHOP_INVEN_OVER_INFO, MSG_POP_TYPE.Warning);
		}
		else if(revStatus == 401)	
		{
			//huntercoin not enough..
			Extensions.SetPopToSetMessage(InfoText.LABEL_ITEM_SHOP_ERR_HTCOID_NOT_ENOUGH, MSG_POP_TYPE.Warning);
		}
		else if(revStatus == 402)	
		{
			//itemshop buy fail err..
			Extensions.SetPopToSetMessage(InfoText.ITEMSHOP_BUY_FAIL, MSG_POP_TYPE.Warning);
		}
    }

    /// <summary>
    /// The pid is stored before the request because the availability request does not carry it;
    /// RunStoreKit and the receipt reply read it from this field. Rows whose pid has no list entry
    /// send nothing.
    /// </summary>
    void OnBtnHunterCoinItemShop(GameObject obj)
    {
        CoinItemPid = obj.GetComponent<ItemStorage>().ItemPid;

        HunterCoinShopData HunterCoinShopData = QueryDataManager.itemShopSceneData.hunterCoinShopList.Find(item_obj=>item_obj.ItemPid.Equals(CoinItemPid));
        if (HunterCoinShopData != null) {
			obj.GetComponent<TweenScale>().Reset();
			obj.GetComponent<TweenScale>().enabled = true;
			WWWForm form = MakeProtocol.MakeData (HttpProtocol.CoinShopItem_BuyAble_Req);
			SimpleConnecter.Instance.ReqSeverMsg (HttpProtocol.CoinShopItem_BuyAble_Req, ReqHunterCoinItemBuy, form, true);
        }
    }
    /// <summary>
    /// Only status 100 starts the store purchase; 400 to 402 show warnings, and other statuses do
    /// nothing.
    /// </summary>
    void ReqHunterCoinItemBuy(string wwwText) {
        JSONNode jData = Extensions.GetJSJONData(wwwText);
        int revStatus = Extensions.GetRevStatus(jData);

        if (revStatus == 100) {
			RunStoreKit ();
        }else if(revStatus == 400){
			Extensions.SetPopToSetMessage(InfoText.LABEL_COIN_BUY_ERR_BLOCK_ALL, MSG_POP_TYPE.Warning);
        }else if(revStatus == 401){
			Extensions.SetPopToSetMessage(InfoText.ITEMSHOP_INVEN_OVER_INFO, MSG_POP_TYPE.Warning);
        }else if(revStatus == 402){
			Extensions.SetPopToSetMessage(InfoText.LABEL_COIN_BUY_ERR_BLOCK_PLAYER, MSG_POP_TYPE.Warning);
        }
    }
    /// <summary>
    /// Names this object as the Android receiver before buying the stored CoinItemPid.
    /// </summary>
    void RunStoreKit()
    {
        PurchaseManager.Android_setReciver("ItemShopManager");
        PurchaseManager.purchaseProduct(CoinItemPid);
    }

    /// <summary>
    /// Packs the store result into the receipt request, with the sku sent as coinpid. Key names
    /// such as "purcahsetime" are sent exactly as written and must match what the server reads.
    /// Logging happens only with isONDebug.
    /// </summary>
    void StoreKitFinish(string sku, string orderID, string packageName, string productID, string purcahseTime, string purchaseState, string purchaseToken, string jsonData)
    {
        JSONClass jReq = new JSONClass();
        string _coinPid = sku;
        string _jsonData = jsonData;
        jReq.Add("orderid", orderID);
        jReq.Add("packagename", packageName);
        jReq.Add("productid", productID);
        jReq.Add("purcahsetime", purcahseTime);
        jReq.Add("purchasestate", purchaseState);
        jReq.Add("purchasetoken", purchaseToken);
        jReq.Add("receiptsignaturedata", _jsonData);
        jReq.Add("coinpid", _coinPid);

        if (DevSetting.isONDebug)
        {
            Debug.Log("-----StoreKitFinish------------ ");
            Debug.Log("_orderID : " + orderID + "   _packageName : " + packageName +
                "        _productID : " + productID + "      _purcahseTime : " + purcahseTime +
                "      _purchaseState : " + purchaseState + "         _purchaseToken : " + purchaseToken);
            Debug.Log("jsonData : " + jsonData);
        }

        WWWForm form = MakeProtocol.MakeData(HttpProtocol.CoinShopItem_verify_Receipt, jReq);
        SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.CoinShopItem_verify_Receipt, ReqVerifyReceiptItemBuy, form, true);
        
    }

     /// <summary>
     /// The current SKU is consumed before the status is checked, whatever the status. On 100, VIP
     /// and coin state are stored before SetUI redraws them.
     /// </summary>
     void ReqVerifyReceiptItemBuy(string wwwText) {
        JSONNode jData = Extensions.GetJSJONData(wwwText);
        int revStatus = Extensions.GetRevStatus(jData);

        PurchaseManager.consumeCurrentSkuAsync();

        if (revStatus == 100) {
            int curHunterCoinCount = jData["data"]["curhuntercoincnt"].AsInt;

			int curvip = jData["data"]["curvip"].AsInt;
			string vipurl = jData["data"]["vipinfourl"];
			int nextvipneedhtoincoid = jData["data"]["nextvipneedhuntercoin"].AsInt;
			string nextvip = jData["data"]["nextvip"];
			int viptime = jData["data"]["viptime"].AsInt;
			QueryDataManager.itemShopSceneData.HunterCoinShopVipData (curvip, vipurl, nextvipneedhtoincoid, nextvip, viptime);

            QueryDataManager.itemShopSceneData.HaveHunterCoinCount = curHunterCoinCount;
            SetUI(shopViewType);

            // The entry is found while CoinItemPid still holds the bought pid; the next line
            // clears it.
            HunterCoinShopData coinData = QueryDataManager.itemShopSceneData.hunterCoinShopList.Find(item_obj=>item_obj.ItemPid.Equals(CoinItemPid));

            CoinItemPid = string.Empty;

			string msg = string.Format(EtcTextManager.GetEtcText(InfoText.LABEL_HUNTER_COIN_BUYED), coinData.CoinCount);
            Extensions.SetPopToSetMessage(msg, MSG_POP_TYPE.Warning);
            
            // The currency comes from the price text: 원 gives KRW, ¥ gives JPY, anything else
            // gives USD.
            string currencyCode = null;
            if (coinData.Price.Contains("원"))
            {
                currencyCode = "KRW";
            }
            else if (coinData.Price.Contains("¥"))
            {
                currencyCode = "JPY";
            }
            else
            {
                currencyCode = "USD";
            }
            
            string temp = coinData.Price.Replace("원", string.Empty);
            temp = temp.Replace("¥", string.Empty);
            temp = temp.Replace("$", string.Empty);
            double itemPrice = System.Convert.ToDouble(temp);

            if (DevSetting.isONDebug) {
                Debug.Log("FiveRocks.TrackPurchase : itemData.Name : " + coinData.Name + " currencyCode : " + currencyCode + " itemPrice : " + itemPrice);
            }

            FiveRocksUnity.FiveRocks.TrackPurchase(coinData.Name, currencyCode, itemPrice);
            FiveRocksPlaceMentManager.Instance.CheckFirstInApp();

        }
        else if (revStatus == 400) {      // buy fail
            Extensions.SetPopToSetMessage(InfoText.ITEMSHOP_BUY_FAIL, MSG_POP_TYPE.Warning);
        }
    }

    /// <summary>
    /// An empty list sends nothing. Otherwise all purchases go in one request, with one
    /// purchaselist element each. SimpleJSON's indexers create the array and its objects as they
    /// are assigned. The product ID is sent both as productid and as coinpid, and the signature as
    /// receiptsignaturedata.
    /// </summary>
    void InvenVerifyReceipt(List<InventoryPurchase> invenList){
        if(invenList.Count == 0) {
            return;
        }

        if (DevSetting.isONDebug) {
            Debug.Log("-----InvenVerifyReceipt------------ " + invenList.Count);
        }

        JSONClass jReq = new JSONClass();
        for (int i = 0; i < invenList.Count; i++)
        {
            jReq["purchaselist"][i]["orderid"] = invenList[i].orderID;
            jReq["purchaselist"][i]["packagename"] = invenList[i].packageName;
            jReq["purchaselist"][i]["productid"] = invenList[i].productID;
            jReq["purchaselist"][i]["purcahsetime"] = invenList[i].purcahseTime;
            jReq["purchaselist"][i]["purchasestate"] = invenList[i].purchaseState;
            jReq["purchaselist"][i]["purchasetoken"] = invenList[i].purchaseToken;
            jReq["purchaselist"][i]["receiptsignaturedata"] = invenList[i].signature;
            jReq["purchaselist"][i]["coinpid"] = invenList[i].productID;

            if (DevSetting.isONDebug) {
                Debug.Log(" _productID : " + invenList[i].productID +
                            " signature : " + invenList[i].signature);
            }
        }

        WWWForm form = MakeProtocol.MakeData(HttpProtocol.InvenItem_verify_Receipt, jReq);
        SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.InvenItem_verify_Receipt, ReqInvenVerifyReceiptItemBuy, form, true);
    }

    /// <summary>
    /// Inventory purchases are consumed whatever the status. Only 100 updates coins and VIP state;
    /// no popup is shown, and other statuses do nothing.
    /// </summary>
    void ReqInvenVerifyReceiptItemBuy(string wwwText) {
        JSONNode jData = Extensions.GetJSJONData(wwwText);
        int revStatus = Extensions.GetRevStatus(jData);

        PurchaseManager.consumeInvenPurchaseAsync();

        if (revStatus == 100) {
            int curHunterCoinCount = jData["data"]["curhuntercoincnt"].AsInt;

			int curvip = jData["data"]["curvip"].AsInt;
			string vipurl = jData["data"]["vipinfourl"];
			int nextvipneedhtoincoid = jData["data"]["nextvipneedhuntercoin"].AsInt;
			string nextvip = jData["data"]["nextvip"];
			int viptime = jData["data"]["viptime"].AsInt;
			QueryDataManager.itemShopSceneData.HunterCoinShopVipData (curvip, vipurl, nextvipneedhtoincoid, nextvip, viptime);

            QueryDataManager.itemShopSceneData.HaveHunterCoinCount = curHunterCoinCount;
            SetUI(shopViewType);
        }
    }
}
