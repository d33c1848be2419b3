using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;

/// <summary>
/// Drives the explore area list scene. It builds one list item per entry of
/// QueryDataManager.exploreListSceneData.ExploreList and keeps the chosen area in selectArea. It
/// refreshes the top labels, reward checkers and background for that area, and routes button
/// presses to scene moves or to the point shop request.
/// </summary>
public class ExploreListManager : MonoBehaviour
{
    public UIGrid grid;
    /// <summary>
    /// The area whose details are shown and which BT_Start enters. MakeDataItem sets it to the area
    /// matching lastExplorMapIdx, and OnBtnClick and TutorialMoveExploreScene replace it.
    /// </summary>
    ExplorAreasData selectArea;
    /// <summary>
    /// unique_idx of the area to preselect. UISetList loads it and falls back to the first list
    /// entry when the saved area is missing or not on.
    /// </summary>
    int lastExplorMapIdx = 0;

    /// <summary>
    /// Carries the UIPanel and an optional SpringPanel. Moving its local x scrolls the whole list.
    /// </summary>
    public GameObject ClippedViewPostion;
	private UIPanel GridPanel;
    /// <summary>
    /// Target position for the opening scroll. FouceLastExploreMap sets x to the negated local x of
    /// the selected item, so an item at x = 600 gives -600 and lands at the panel origin.
    /// </summary>
    public Vector3 LocalPosition = Vector3.zero;
    Vector3 GridCenter = Vector3.zero;
	/// <summary>
	/// Instantiated items in ExploreList order, so index i here matches entry i there. Lookups
	/// elsewhere go through each item's ItemStorage.Unique_idx.
	/// </summary>
	List<GameObject> DataItemList = new List<GameObject>();
    /// <summary>
    /// Filled once in Start and filtered per area in SetExploreListItem.
    /// </summary>
    List<ExplorePointItem> ExplorePointBaseItemList = new List<ExplorePointItem>();
    List<pointshopItem> PointShopItemList = new List<pointshopItem>();
    /// <summary>
    /// The single background instance currently shown. MakeSelectedBackGround destroys it before
    /// loading the next one.
    /// </summary>
    GameObject Explore_BackGround = null;

	public iTween.EaseType InitGridEaseType = iTween.EaseType.easeInOutQuint;
	/// <summary>
	/// The panel snaps here before tweening to LocalPosition.x.
	/// </summary>
	public Vector3 GridStartPos = Vector3.zero;

    /// <summary>
    /// Destroyed in OnScenarioPeriodOver before jumping to the CI scene.
    /// </summary>
    GameObject msg_pop = null;
// ====================================
// 함수
// ------------------------------------
	void Start ()
	{
        // When the recorded scene is still CI, EXPLORE_LIST is registered as current with the data
        // shown, so later scene logic sees this scene as active.
        Extensions.SetScreenAndAudioController();
        if(SceneManager.GetCurrentSceneInfo() == SCENE_INFO.CI)
        {
            SceneManager.SetCurrentScene(SCENE_INFO.EXPLORE_LIST, null);
            SceneManager.SetData(SCENE_INFO.EXPLORE_LIST, "testData");
        }
        // The calls below run in this order because the dictionaries filled by RegistBtn and
        // GetUIElementList are read in UISetList. UISetList in turn builds DataItemList, which
        // SetInitcuq scans for the scroll target.
        DataManager.MakeExplorePointItemList(ref ExplorePointBaseItemList);
		RegistBtn();
		GetUIElementList();
        UISetList();
 		SetInitcuq();
	}
    #region View
    /// <summary>
    /// Builds the reward row for selectArea. Each milestone's clear count is written followed by a
    /// comma, with extra padding after single-digit counts so columns line up, and each reached
    /// milestone lights its checker. Example: counts 5, 10, 20 with ClearCnt 12 give "5,       10,
    /// 20" after trimming, and checkers 1 and 2 shown.
    /// </summary>
    void SetExploreListItem()
    {
        List<ExplorePointItem> madeData = ExplorePointBaseItemList.FindAll(obj => obj.areaIdx == selectArea.AreaData.unique_idx).ToList();
        if(madeData != null)
        {
            string pointText = null;
            int itemCount = 0;
            int listCount = 5;
            // Hides all five checker sprites first so the previous area's marks do not remain.
            for (int i = 0; i < listCount; i++)
            {
                string tempName = string.Format("rewardChecker_{0}", i + 1);
                UIElementDic[tempName].GetComponent<UISprite>().alpha = 0.0f;
            }
            int counter = 0;
            madeData.ForEach(obj => 
            { 
                if(obj.clearCnt < 10)
                {
                    pointText += string.Format("{0},       ", obj.clearCnt);
                }
                else
                {
                    pointText += string.Format("{0}, ", obj.clearCnt);
                }
                // Overwritten on each pass, so the label shows the reward count of the last
                // milestone in list order.
                itemCount = obj.rewarditem.rewardItemcnt;
                if(selectArea.ClearCnt >= obj.clearCnt)
                {
                    // counter is the position within madeData, so checker n belongs to the nth
                    // milestone in FindAll order.
                    string tempName = string.Format("rewardChecker_{0}", counter + 1);
                    UIElementDic[tempName].GetComponent<UISprite>().alpha = 1.0f;
                }
                counter++;
            });
            // Cuts from the final comma to the end, removing the trailing separator and its
            // padding.
            int lastPos = pointText.LastIndexOf(",");
            pointText = pointText.Remove(lastPos);
            UIElementDic["ExploreItemList"].GetComponent<UILabel>().text = pointText;
            UIElementDic["PointGetNum"].GetComponent<UILabel>().text = itemCount.ToString();
        }
    }

    void ReqPointShopItemList()
    {
        // The reply is handled asynchronously by RevPointShopItemList.
        WWWForm sendData = MakeProtocol.MakeData(HttpProtocol.PointShopList_Req);
        SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.PointShopList_Req, RevPointShopItemList, sendData, true);
    }

    void RevPointShopItemList(string wwwText)
    {
        // Status 100 rebuilds PointShopItemList and opens the shop popup. Any other status shows a
        // connection error popup and leaves the list untouched.
        JSONNode mJSONTextNode = Extensions.GetJSJONData(wwwText);
        int retmsgCode = Extensions.GetRevStatus(mJSONTextNode);
        if (retmsgCode == 100)
        {
            PointShopItemList.Clear();
            // With the CLIENT_ONNY server type, the reply's data is ignored. The list comes from
            // the local arrays below and the honor point is set to 100.
            if (DevSetting.serverType == ServerType.CLIENT_ONNY)
            {
                string[] tempNameList = { "백은 상자", "황금 상자", "루비 상자", "다이아몬드 상자", "전설의 상자", "모모양 연료캡슐" };
                // The six arrays are parallel: index i across them forms one item, and tempIdx
                // supplies both idx and itemkey.
                int[] tempTypeList = { 1500, 1500, 1500, 1500, 1500, 1100 };
                int[] tempIdx = { 30004, 30003, 30002, 30001, 30000, 9960 };
                int[] tempGetCntList = { 1, 1, 1, 1, 1, 1 };
                int[] tempCountPurhcasePointList = { 6, 11, 16, 21, 30, 15 };
                int[] tempCountHaveList = { 0, 10, 1, 0, 999, 11 };
                GPlayer.CurHonorPoint = 100;
                for (int i = 0; i < tempNameList.Length; i++)
                {
                    pointshopItem tempData = new pointshopItem();
                    tempData.name = tempNameList[i];
                    tempData.type = tempTypeList[i];
                    tempData.idx = tempIdx[i];
                    tempData.getcount = tempGetCntList[i];
                    tempData.purchasepoint = tempCountPurhcasePointList[i];
                    tempData.havecount = tempCountHaveList[i];
                    tempData.itemkey = tempIdx[i];
                    PointShopItemList.Add(tempData);
                }
                MakePointPop();
            }
            else
            {
                // Otherwise the point total and every field of each data.pointshoplist entry are
                // read from the reply.
                GPlayer.CurHonorPoint = mJSONTextNode["data"]["point"].AsInt;
                for (int i = 0; i < mJSONTextNode["data"]["pointshoplist"].Count; i++)
                {
                    pointshopItem tempData = new pointshopItem();
                    tempData.name = mJSONTextNode["data"]["pointshoplist"][i]["name"];
                    tempData.type = mJSONTextNode["data"]["pointshoplist"][i]["type"].AsInt;
                    tempData.idx = mJSONTextNode["data"]["pointshoplist"][i]["idx"].AsInt;
                    tempData.getcount = mJSONTextNode["data"]["pointshoplist"][i]["getcount"].AsInt;
                    tempData.purchasepoint = mJSONTextNode["data"]["pointshoplist"][i]["purchasepoint"].AsInt;
                    tempData.havecount = mJSONTextNode["data"]["pointshoplist"][i]["havecount"].AsInt;
                    tempData.itemkey = mJSONTextNode["data"]["pointshoplist"][i]["itemkey"].AsInt;
                    PointShopItemList.Add(tempData);
                }
                MakePointPop();
            }
        }
        else
        {
            Extensions.SetPopToSetMessage(InfoText.CONNECT_ERROR, MSG_POP_TYPE.error);
        }
    }

    void MakePointPop()
    {
        // Instantiates the PopPointShop prefab under the seq_3 popup layer and hands it the
        // freshly built list.
        GameObject UIGameScript = Extensions.GetPopUpGameObject(PopUpSeq.seq_3);
        GameObject weaponChangePop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/PopPointShop", UIGameScript);
        PointShop pointScript = weaponChangePop.GetComponent<PointShop>();
        pointScript.MakeData(PointShopItemList);
    }

    void FouceLastExploreMap()
    {
        // If lastExplorMapIdx names an area that is on, the scroll target is set to that item.
        // Otherwise lastExplorMapIdx resets to the first area and LocalPosition is left as it was.
        ExplorAreasData findData = QueryDataManager.exploreListSceneData.ExploreList.Find(f_obj =>
            f_obj.AreaData.unique_idx == lastExplorMapIdx);

        if(findData == null)
        {
            lastExplorMapIdx = QueryDataManager.exploreListSceneData.ExploreList[0].AreaData.unique_idx;
        }
        else if(!findData.isOn)
        {
            lastExplorMapIdx = QueryDataManager.exploreListSceneData.ExploreList[0].AreaData.unique_idx;
        }
        else
        {
            Vector3 FindFoucs = Vector3.zero;
            // Relies on DataItemList already being built. With no matching item, FindFoucs stays
            // zero and the target x becomes 0.
            DataItemList.ForEach(delegate (GameObject obj)
            {
                ItemStorage itemStorage = obj.GetComponent<ItemStorage>();
                if (itemStorage.Unique_idx == findData.AreaData.unique_idx)
                {
                    FindFoucs = obj.transform.localPosition;
                }
            });
            LocalPosition = new Vector3(FindFoucs.x * -1, LocalPosition.y, LocalPosition.z);
        }  
    }

	void SetInitcuq()
	{  
        // Must run before GridStartPos is applied, since it decides LocalPosition.x for the tween.
        FouceLastExploreMap();
        // The SpringPanel is disabled so it does not move the panel while the tween runs.
        SpringPanel sp = ClippedViewPostion.GetComponent<SpringPanel>();
		if (sp != null) {
			sp.enabled = false;
		}
	
		// Cached here because OncompleteTweenInitCuq reads it on every tween update.
		GridPanel = ClippedViewPostion.GetComponent<UIPanel>();	
		GridPanel.clipRange = new Vector4(GridPanel.clipRange.x, GridPanel.clipRange.y, 
		                                  GridPanel.clipRange.z, GridPanel.clipRange.w);
		
		ClippedViewPostion.transform.localPosition = GridStartPos;
		Hashtable _uiMoveOptions = new Hashtable();
		// Only x is animated over 0.3 s. The handler runs on each update and again on completion,
		// so clipping follows the panel throughout.
		_uiMoveOptions.Add("x", LocalPosition.x);
        _uiMoveOptions.Add("islocal", 		true);
		_uiMoveOptions.Add("time", 			0.3f);
		_uiMoveOptions.Add("easetype", 		InitGridEaseType);
		_uiMoveOptions.Add("oncomplete", 	"OncompleteTweenInitCuq");
		_uiMoveOptions.Add("onCompleteTarget", gameObject);
		_uiMoveOptions.Add("onupdate", 		"OncompleteTweenInitCuq");
		_uiMoveOptions.Add("onupdatetarget",gameObject);
		iTween.MoveTo(ClippedViewPostion, _uiMoveOptions);
	}

	void OncompleteTweenInitCuq()
	{
        // Offsets the clip centre by the negated panel x. A panel at x = -600 clips around 600,
        // keeping the visible window fixed on screen while the content slides.
        GridPanel.clipRange = new Vector4(ClippedViewPostion.transform.localPosition.x * -1, GridPanel.clipRange.y, 
		                                  GridPanel.clipRange.z, GridPanel.clipRange.w);
	}

    void MakeDataItem()
    {
        // Creates one prefab per ExploreList entry under the object named "UIGrid", named
        // DataItem_i. Each stores unique_idx and sort_order in ItemStorage. Child parts are then
        // configured by name.
        string basePath = "Prefabs/ExploreUI/ExploreList";
        GameObject targetParent = GameObject.Find("UIGrid");
        for(int i = 0; i < QueryDataManager.exploreListSceneData.ExploreList.Count; i++)
        {
            ExplorAreasData tempData = QueryDataManager.exploreListSceneData.ExploreList[i];
            GameObject madeObj = Extensions.AddChildToParentTypeNGUI(basePath, targetParent);
            madeObj.name = string.Format("DataItem_{0}",i);

            ItemStorage itemStorage = madeObj.GetComponent<ItemStorage>();
            itemStorage.Unique_idx = tempData.AreaData.unique_idx;
            itemStorage.seq = tempData.AreaData.sort_order;

            // The array also contains the root transform itself. Only children with the names
            // below are touched.
            Transform[] objComponentList = madeObj.GetComponentsInChildren<Transform>();
            UIEventListener.Get(madeObj).onClick = OnBtnClick;
            foreach (Transform obj in objComponentList)
            {
                if(obj.name.Equals("Icon_Anchor"))
                {
                    GameObject tempBG = LoadAB.Instance.LoadDungeonIcon(tempData.AreaData, obj.gameObject); 
                    // Icons of locked areas are darkened to 25% brightness, keeping full alpha.
                    if(tempData.isOn == false)
                    {
                        UISprite find_sprite = tempBG.GetComponentInChildren<UISprite>();
                        find_sprite.color = new Color(0.25f, 0.25f, 0.25f, 1.0f);
                    }
                   
                }
                else if(obj.name.Equals("OFF"))
                {
                    // The OFF overlay is visible exactly when the area is locked.
                    obj.gameObject.SetActive(!tempData.isOn);
                }
                else if(obj.name.Equals("SelectedIcon"))
                {
                    // Only the preselected area starts with its SelectedIcon visible.
                    if(tempData.AreaData.unique_idx == lastExplorMapIdx)
                    {
                        obj.gameObject.GetComponent<UISprite>().alpha = 1.0f;
                    }
                    else
                    {
                        obj.gameObject.GetComponent<UISprite>().alpha = 0.0f;
                    }
                }
                else if(obj.name.Equals("SpendStaminaLabel"))
                {
                    // Locked areas show an empty cost label. Unlocked areas show the cost negated,
                    // e.g. "-5".
                    if(tempData.isOn)
                    {
                        obj.GetComponent<UILabel>().text = string.Format("-{0}", tempData.areaSpendCost);
                    }
                    else
                    {
                        obj.GetComponent<UILabel>().text = string.Empty;
                    }
                }
            }
            // This is where selectArea first gets a value, so lastExplorMapIdx must already be
            // resolved when this runs.
            if(tempData.AreaData.unique_idx == lastExplorMapIdx)
            {
                selectArea = tempData;
            }
            DataItemList.Add(madeObj);
        }
    }

    void MakeSelectedBackGround(int unique_idx)
    {
        // An unknown unique_idx leaves the current background in place.
        ExplorAreasData finData = QueryDataManager.exploreListSceneData.ExploreList.Find(obj => obj.AreaData.unique_idx == unique_idx);
        if(finData != null)
        {
            if(Explore_BackGround != null)
            {
                DestroyObject(Explore_BackGround);
                Explore_BackGround = null;
            }
            Explore_BackGround = LoadAB.Instance.LoadDungeonBGList(finData.AreaData.BgListPrefabs, UIElementDic["BG_Pannel"]);
        }
    }
    #endregion

    #region Btn Regist

    /// <summary>
    /// Button objects tagged "bt_element", keyed by name. Dictionary.Add throws on a duplicate
    /// name, so these names must be unique.
    /// </summary>
    Dictionary<string, GameObject> BtnObj = new Dictionary<string, GameObject>();
    void RegistBtn()
    {
        GameObject[] btnElements = GameObject.FindGameObjectsWithTag("bt_element");
        // onPress fires on both press and release. BtnRunAction ignores the release.
        btnElements.ToList().ForEach(delegate (GameObject obj) { BtnObj.Add(obj.name, obj); UIEventListener.Get(obj).onPress += BtnRunAction; });
        // The Android back key takes the same path as BT_MoveBackScene.
        AppExitForAndroid.SetOnMainBackBtn(MoveBackScene);
    }
   
    /// <summary>
    /// Objects tagged "element", keyed by name. The methods here index it directly, so every name
    /// they use must exist in the scene.
    /// </summary>
    Dictionary<string, GameObject> UIElementDic = new Dictionary<string, GameObject>();
    void GetUIElementList()
    {
        GameObject[] UIElementList = GameObject.FindGameObjectsWithTag("element");
        UIElementList.ToList().ForEach(delegate (GameObject obj) { UIElementDic.Add(obj.name, obj); });
    }

    void SetUITop()
    {
        // Area numbers are shown one-based: sort_order 0 displays as 1.
        UIElementDic["AreaNum_Label"].GetComponent<UILabel>().text = string.Format(EtcTextManager.GetEtcText(InfoText.LABEL_246), selectArea.AreaData.sort_order + 1);
		UIElementDic["Area_Label"].GetComponent<UILabel>().text = selectArea.AreaData.dungen_name;  
        UIElementDic["Clear_Label"].GetComponent<UILabel>().text = string.Format(EtcTextManager.GetEtcText(InfoText.LABEL_CLEAR_COUNT), selectArea.ClearCnt);
        UIElementDic["Exp_Label"].GetComponent<UILabel>().text = string.Format("{0}", selectArea.ExploreRate);
		UIElementDic["Sta_Label"].GetComponent<UILabel>().text = string.Format("-{0}", selectArea.areaSpendCost);

		UISlider mSlider = UIElementDic["_ExpBar"].GetComponent<UISlider>();
		// ExploreRate is treated as a percentage, so 45 puts the slider at 0.45.
		float maxExp = 100;
        float curExp = selectArea.ExploreRate;
		mSlider.sliderValue = curExp / maxExp;
    }

    void BtnRunAction(GameObject go, bool isPress)
	{
		if (!isPress) {
			return;
		}
        if (go.name.Equals("BT_Start"))
        {
            // A locked area makes BT_Start do nothing.
            if (selectArea.isOn)
            {
                FiveRocksUnity.FiveRocks.TrackEvent("enterExplore", 0L);
                // Scenario areas set the scenario run type first, then request a scenario play for
                // scenarioidx. ReqScenarioPlay handles the reply.
                if (selectArea.isscenarioplay)
                {
                    BtnSecenLoadManager mBtnSecenLoadManager = FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;
                    int unique_idx = selectArea.scenarioidx;
                    ScenarioManager.runType = ScenearioRunType.GamePlayDungeonStart;
                    JSONClass bJSONClass = new JSONClass();
                    string mUnique_idx = unique_idx.ToString();
                    bJSONClass.Add("scenarioidx", mUnique_idx);
                    WWWForm sendData = MakeProtocol.MakeData(HttpProtocol.Scenario_Play_Req, bJSONClass);

                    MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.SCENARIO_PLAY_SCENE
                        , mBtnSecenLoadManager.PlayListOutAnimation
                        , sendData
                        , ReqScenarioPlay
                        , unique_idx.ToString());
                }
                else
                {
                    // Other areas request the explore scene with the area's dungeon version and
                    // unique_idx, with no reply callback.
                    BtnSecenLoadManager mBtnSecenLoadManager = FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;
                    JSONClass bJSONClass = new JSONClass();
                    string _dungeon_ver = selectArea.AreaData.dungeon_ver.ToString();
                    string _unique_idx = selectArea.AreaData.unique_idx.ToString();
                    bJSONClass.Add("explorelistver", _dungeon_ver);
                    bJSONClass.Add("exploreareaidx", _unique_idx);
                    WWWForm sendData = MakeProtocol.MakeData(HttpProtocol.Explore_Scene_Req, bJSONClass);

                    MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.EXPLORE
                        , mBtnSecenLoadManager.PlayListOutAnimation
                        , sendData
                        , null
                        , selectArea.AreaData.unique_idx.ToString());
                }
            }
        }
        else if(go.name.Equals("BT_MoveBackScene"))
        {
            MoveBackScene();
        }
        else if(go.name.Equals("BT_PointShop"))
        {
            ReqPointShopItemList();
        }
    }

    void MoveBackScene()
    {
        // Returns to the main lobby with the out animation and no request data.
        BtnSecenLoadManager mBtnSecenLoadManager = FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;
        MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.MAIN_LOBBY
            , mBtnSecenLoadManager.PlayListOutAnimation, null);
    }

    void ReqScenarioPlay(string wwwText)
    {
        JSONNode mJSONTextNode = Extensions.GetJSJONData(wwwText);
        int retmsgCode = Extensions.GetRevStatus(mJSONTextNode);
        if (retmsgCode == 100)
        {
            // On success, the chosen area's data is stored for the scenario scene. Other status
            // codes leave SaveAreaData unchanged.
            QueryDataManager.SaveAreaData = selectArea.AreaData;
        }
    }

    void OnScenarioPeriodOver()
    {
        DestroyObject(msg_pop);
        MoveSceneCtrl.Instance.MoveDirectScene(SCENE_INFO.CI);
    }
    #endregion

    #region
    void UISetList()
    {
        // The first area's unique_idx is passed along with the saved-value lookup. Only a positive
        // result is validated against the list.
        lastExplorMapIdx = Extensions.LoadExploreLastMap(QueryDataManager.exploreListSceneData.ExploreList[0].AreaData.unique_idx);
        if(lastExplorMapIdx > 0)
        {
            ExplorAreasData findData = QueryDataManager.exploreListSceneData.ExploreList.Find(f_obj => 
                                                                f_obj.AreaData.unique_idx == lastExplorMapIdx);
            if(findData == null)
            {
                lastExplorMapIdx = QueryDataManager.exploreListSceneData.ExploreList[0].AreaData.unique_idx;
            }
            else if(findData != null && !findData.isOn)
            {
                lastExplorMapIdx = QueryDataManager.exploreListSceneData.ExploreList[0].AreaData.unique_idx;
            }
        }
        // MakeDataItem sets selectArea, which the three calls after repositioning read.
        MakeDataItem();
        DataItemListRePosition();
        MakeSelectedBackGround(selectArea.AreaData.unique_idx);
        SetUITop();
        SetExploreListItem();
    }

    /// <summary>
    /// Lays items left to right at grid.cellWidth spacing, keeping each one's y and z. A cellWidth
    /// of 200 gives x = 0, 200, 400 and so on.
    /// </summary>
    void DataItemListRePosition()
    {
        int xPos = 0;
        float offsetX = grid.cellWidth;
        for(int i = 0; i < DataItemList.Count; i++)
        {
            Transform tempTransForm = DataItemList[i].transform;
            float zPos = tempTransForm.localPosition.z;
            tempTransForm.localPosition = new Vector3(offsetX * xPos, tempTransForm.localPosition.y, zPos);
            xPos++;
        }
    }

    void OnBtnClick(GameObject obj)
    {
        // Restarts the item's TweenScale as click feedback, even for locked areas.
        int item_idx = obj.GetComponent<ItemStorage>().Unique_idx;
        ExplorAreasData selectAreaData = QueryDataManager.exploreListSceneData.ExploreList.Find(data_obj => data_obj.AreaData.unique_idx == item_idx);
        if(selectAreaData != null)
        {
            obj.GetComponent<TweenScale>().Reset();
            obj.GetComponent<TweenScale>().enabled = true;
            if (selectAreaData.isOn)
            {
                ExplorAreasData oldAreas = selectArea;
                // Clicking the already selected area changes nothing beyond the tween. A different
                // unlocked area moves the SelectedIcon highlight, replaces selectArea and
                // refreshes the background, top labels and reward row.
                if (oldAreas.AreaData.unique_idx != selectAreaData.AreaData.unique_idx)
                {
                    GameObject oldItemObject = DataItemList.Find(findObj => findObj.GetComponent<ItemStorage>().Unique_idx == oldAreas.AreaData.unique_idx);
                    Extensions.Search(oldItemObject.transform, "SelectedIcon").GetComponent<UISprite>().alpha = 0.0f;
                    Extensions.Search(obj.transform, "SelectedIcon").GetComponent<UISprite>().alpha = 1.0f;
                    selectArea = selectAreaData;

                    MakeSelectedBackGround(selectArea.AreaData.unique_idx);
                    SetUITop();
                    SetExploreListItem();
                }
            }
        }
        
    }
    #endregion

    /// <summary>
    /// Forces the first area as the selection and enters it like BT_Start does, but through
    /// ReqSceneMoveOutAniRetry. If that area is locked, nothing happens.
    /// </summary>
    public void TutorialMoveExploreScene()
    {
        selectArea = QueryDataManager.exploreListSceneData.ExploreList[0];
        if (selectArea.isOn)
        {
            if(selectArea.isscenarioplay)
            {
                BtnSecenLoadManager mBtnSecenLoadManager = FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;
                int unique_idx = selectArea.scenarioidx;
                ScenarioManager.runType = ScenearioRunType.GamePlayDungeonStart;
                JSONClass bJSONClass = new JSONClass();
                string mUnique_idx = unique_idx.ToString();
                bJSONClass.Add("scenarioidx", mUnique_idx);
                WWWForm sendData = MakeProtocol.MakeData(HttpProtocol.Scenario_Play_Req, bJSONClass);

                MoveSceneCtrl.Instance.ReqSceneMoveOutAniRetry(SCENE_INFO.SCENARIO_PLAY_SCENE
                   , mBtnSecenLoadManager.PlayListOutAnimation
                   , sendData
                   , ReqScenarioPlay
                   , unique_idx.ToString());
            }
            else
            {
                BtnSecenLoadManager mBtnSecenLoadManager = FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;
                JSONClass bJSONClass = new JSONClass();
                string _dungeon_ver = selectArea.AreaData.dungeon_ver.ToString();
                string _unique_idx = selectArea.AreaData.unique_idx.ToString();
                bJSONClass.Add("explorelistver", _dungeon_ver);
                bJSONClass.Add("exploreareaidx", _unique_idx);
                WWWForm sendData = MakeProtocol.MakeData(HttpProtocol.Explore_Scene_Req, bJSONClass);

                MoveSceneCtrl.Instance.ReqSceneMoveOutAniRetry(SCENE_INFO.EXPLORE
                    , mBtnSecenLoadManager.PlayListOutAnimation
                    , sendData
                    , null
                    , selectArea.AreaData.unique_idx.ToString());
            }
        }
    }
}
