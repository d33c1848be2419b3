/*
 * Builds and drives a scrollable NGUI list of candidate friends that is filled from
 * QueryDataManager.friendScendData and has two modes: in view mode a tap on a row opens that
 * player's profile, and in edit mode a tap slides the row away and removes its entry. Start backs
 * up the clipped panel's clip range and position, registers the tagged buttons, builds the rows
 * and plays an entry tween. Search and request-all buttons send HTTP requests through
 * SimpleConnecter. On status 100 the callbacks replace the shared friend data and rebuild the
 * rows; on 400 they warn and hide the bottom buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Linq.Expressions;
using SimpleJSON;
public class FindFriendManager : MonoBehaviour 
{
	public GameObject PannelWindow;
	public GameObject UI_BuddyList;
	public GameObject LobbyPopupAnchor;
	public UIGrid grid;

	/// <summary>
	/// Current mode; OnEventClick reads it to decide whether a row tap opens a profile or deletes
	/// the row.
	/// </summary>
	private FindFriendViewState findViewState;

	public GameObject UIEditBuddy_2D;
	public GameObject UIFindBuddy_2D;
	public GameObject ClippedView;
	public UIPanel GridPanel;
	public UIInput FindInput;
	/// <summary>
	/// Rows created by MakeFriendDataItem, in build order; FriendDataItemListRePosition lays them
	/// out by their index in this list.
	/// </summary>
	private List<GameObject> FirendList = new List<GameObject>();
	/// <summary>
	/// Buttons tagged "bt_element", keyed by GameObject name; SetViewBottomBtn indexes
	/// "BT_Edit_List" and "BT_RequestBuddyAll" directly, so both must be among them.
	/// </summary>
	private Dictionary<string, GameObject> BtnObj = new Dictionary<string, GameObject>();
	public iTween.EaseType InitGridEaseType = iTween.EaseType.easeInOutQuint;
	/// <summary>
	/// Local position the clipped view snaps to before each entry tween, 300 units below the origin
	/// by default.
	/// </summary>
	public Vector3 GridStartPos = new Vector3(0.0F,-300.0F,0.0F);
	/// <summary>
	/// Clip range captured once by BackUpGridInfo; InitGridView and SetInitcuq rebuild the clip
	/// range from it.
	/// </summary>
	private Vector4 GridclipRange = Vector4.zero;
	private Vector3 GridCenter = Vector3.zero;
	private Vector3 BackupClippedViewPostion = Vector3.zero;
	/// <summary>
	/// Static target y for the entry tween; InitGridView resets it to the backed-up position and
	/// EventLoaFirendProFileSceneListener sets it to the current scroll position.
	/// </summary>
	public static Vector3 ClippedViewPostion = Vector3.zero;
	/// <summary>
	/// Key of the last row tapped in view mode, sent as the profile request key.
	/// </summary>
	private int sel_fri_id = 0;
	/// <summary>
	/// Easing and duration of the slide-out tween in OnBtnEditDel.
	/// </summary>
	public iTween.EaseType easeType = iTween.EaseType.linear;
	public float DelTime = 0.2f;
	// Use this for initialization
	void Start () 
	{
		Extensions.SetScreenAndAudioController();
		// When the scene is opened with no scene info set, it registers FINDBUDDY with test data
		// so the screen can still be built.
		if(SceneManager.GetCurrentSceneInfo() == SCENE_INFO.NONE)
		{
			SceneManager.SetCurrentScene(SCENE_INFO.FINDBUDDY, null);
			SceneManager.SetData(SCENE_INFO.FINDBUDDY,"testData");
		}
		WeaponManager.Instance.SetWeaponManager();
		// BackUpGridInfo must run before InitGridView, which copies from the backups; RegistBtn
		// must run before UISetViewList, whose SetViewBottomBtn indexes BtnObj.
		BackUpGridInfo();
		InitGridView();
		RegistBtn();
		UISetViewList();
		// With isStart true this only sets the mode and toggles the panels, because UISetViewList
		// has already built the rows.
		SwitchViewState(FindFriendViewState.View,true);
	}
	/// <summary>
	/// Creates one row per FirendData entry under the object named "UIGrid", choosing the prefab by
	/// mode, and fills its labels by child name. It does not position rows, so
	/// FriendDataItemListRePosition must follow it. For any state other than View or Edit the path
	/// stays null.
	/// </summary>
	private void MakeFriendDataItem(FindFriendViewState state)
	{
		string makeItemResPath = null;
		switch(state)
		{
		case FindFriendViewState.View:
			makeItemResPath = "Prefabs/CommUI/Base_FindBuddy";
			break;
		case FindFriendViewState.Edit:
			makeItemResPath = "Prefabs/CommUI/Base_EditBuddy";
			break;
		}
		GameObject tempParent = GameObject.Find("UIGrid");
		for (int i = 0; i < QueryDataManager.friendScendData.FirendData.Count; i++ )
		{
			GameObject tempGrid_FindBuddy = Extensions.AddChildToParentTypeNGUI(makeItemResPath,tempParent);
			// The index in the name matches the data index only until rows are deleted in edit
			// mode.
			tempGrid_FindBuddy.name = string.Format("friend_{0}",i);
			tempGrid_FindBuddy.GetComponent<ItemStorage>().FriendKey = QueryDataManager.friendScendData.FirendData[i].friend_uniqe_idx;
			tempGrid_FindBuddy.GetComponent<ItemStorage>().ItemName = QueryDataManager.friendScendData.FirendData[i].friend_uniqe_idx.ToString();
			Transform[] tempChilds = tempGrid_FindBuddy.GetComponentsInChildren<Transform>();
			GTouchListener touchListner = tempGrid_FindBuddy.GetComponent<GTouchListener>();
			// Both prefabs share one handler; OnEventClick dispatches on findViewState at click
			// time.
			touchListner.OnClickEvt += new GTouchListener.EventHandlerClick(OnEventClick);
			foreach(Transform childObj in tempChilds)
			{
				// This is a separate if, outside the else-if chain below, so the face icon is
				// loaded in addition to the label checks.
				if(childObj.name.Equals("Anchor_BuddyChr"))
				{
					GameObject tempBuddiIcon = LoadAB.Instance.LoadCharFaceIcon(QueryDataManager.friendScendData.FirendData[i].charinfo,childObj.gameObject);
					tempBuddiIcon.name = string.Format("char_icon_{0}",QueryDataManager.friendScendData.FirendData[i].charinfo.index);
				}
				if(childObj.name.Equals("Friend_cur_max_Label"))
				{
					// Shows current/max friend count followed by the localized people label, e.g.
					// "3/20 " plus that label.
					childObj.GetComponent<UILabel>().text = string.Format("{0}/{1} {2}",QueryDataManager.friendScendData.FirendData[i].cur_friend_cnt,QueryDataManager.friendScendData.FirendData[i].max_friend_cnt,EtcTextManager.GetEtcText(InfoText.LABEL_PEOPLE));
				}
				else if(childObj.name.Equals("Wep_Icon_Anchor"))
				{
					Weapon weapon = QueryDataManager.friendScendData.FirendData[i].WeaponInfo;
					Extensions.SetWepIcon(weapon, childObj.gameObject, false, false, false, false, false, QueryDataManager.friendScendData.FirendData[i].wepLv, QueryDataManager.friendScendData.FirendData[i].isWepLegendry);
				}
				else if(childObj.name.Equals("LV_Label"))
				{	
					childObj.GetComponent<UILabel>().text = string.Format("Lv. {0}",QueryDataManager.friendScendData.FirendData[i].player_lv);
				}
				else if(childObj.name.Equals("Msg_Label"))
				{
					childObj.GetComponent<UILabel>().text = QueryDataManager.friendScendData.FirendData[i].Say.ToString();
				}
				else if(childObj.name.Equals("Name_Label"))
				{
					childObj.GetComponent<UILabel>().text = QueryDataManager.friendScendData.FirendData[i].player_name.ToString();
				}
			}
			FirendList.Add(tempGrid_FindBuddy);
		}
	}
	private void DestoryFriendList()
	{
		// DestroyImmediate removes the rows at once, so a rebuild in the same frame does not find
		// the old ones.
		FirendList.ForEach((obj)=>{GameObject.DestroyImmediate(obj);});
		FirendList.Clear();
	}
	/// <summary>
	/// Besides toggling the mode panels, a non-start switch tears down the rows, restores the grid,
	/// rebuilds with the mode's prefab, lays out and replays the entry tween. Edit mode routes the
	/// Android back button to MoveViewList; view mode clears that route and hides the bottom
	/// buttons when the data is empty.
	/// </summary>
	private void SwitchViewState(FindFriendViewState state,bool isStart)
	{
		findViewState = state;
		switch(state)
		{
		case FindFriendViewState.View:
			AppExitForAndroid.ClearOnBackPopBtn();
			UIEditBuddy_2D.SetActive(false);
			UIFindBuddy_2D.SetActive(true);
			if(!isStart)
			{
				DestoryFriendList();
				InitGridView();
				MakeFriendDataItem(findViewState);
				FriendDataItemListRePosition();
				SetInitcuq();
				if(QueryDataManager.friendScendData.FirendData.Count == 0)
				{
					SetViewBottomBtn(false);
				}
			}
			break;
		case FindFriendViewState.Edit:
			AppExitForAndroid.SetOnBackPopBtn(MoveViewList);
			UIEditBuddy_2D.SetActive(true);
			UIFindBuddy_2D.SetActive(false);
			if(!isStart)
			{
				DestoryFriendList();
				InitGridView();
				MakeFriendDataItem(findViewState);
				FriendDataItemListRePosition();
				SetInitcuq();
			}
			break;
		}
	}
	private void RegistBtn()
	{
		GameObject[] findObject =  GameObject.FindGameObjectsWithTag("bt_element");
		findObject.ToList().ForEach((obj)=>
		{
			// Dictionary.Add throws if two tagged objects share a name.
			BtnObj.Add(obj.name,obj);
			UIEventListener.Get(obj).onPress += this.BtnRunAction;
		});
		AppExitForAndroid.SetOnMainBackBtn(MoveFriendListScene);
	}
	/// <summary>
	/// NGUI onPress fires on both press and release; returning when isPress is false makes each
	/// button act on press-down only.
	/// </summary>
	private void BtnRunAction(GameObject go, bool isPress)
	{
		if(!isPress)
		{
			return;
		}
		switch(go.name)
		{
		case "BT_TEMPBACK":
			MoveFriendListScene();
			break;
		case "BT_EDIT_Confirm":
			MoveViewList();
			break;
		case "BT_Find_Buddy":
			OnFindBtn();
			break;
		case "BT_Edit_List":
			SwitchViewState(FindFriendViewState.Edit,false);
			break;
		case "BT_RequestBuddyAll":
			OnAllFindRequestBtn();
			break;
		}
	}
	private void MoveViewList()
	{
		SwitchViewState(FindFriendViewState.View,false);
	}
	private void MoveFriendListScene()
	{
		// Sets the friend list screen's state before the move, and CallOutAniStartFunction
		// animates the rows out during the transition.
		FriendListManager.state = FriendListState.FirendList;
        BtnSecenLoadManager obj = (BtnSecenLoadManager)FindObjectOfType(typeof(BtnSecenLoadManager));
		MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.BUDDYLIST,obj.PlayListOutAnimation,null,CallOutAniStartFunction);
	}
	private void CallOutAniStartFunction(string wwwText)
	{
		Extensions.GridMoveAnimation( FirendList );
	}
	/// <summary>
	/// Always builds view-mode rows, and the bottom buttons follow the flag stored in the shared
	/// data by SetViewBottomBtn.
	/// </summary>
	private void UISetViewList()
	{
		MakeFriendDataItem(FindFriendViewState.View);
		FriendDataItemListRePosition();
		SetInitcuq();
		SetViewBottomBtn(QueryDataManager.friendScendData.isShowAllFriendRequest);
	}
	private void BackUpGridInfo()
	{
		// Must capture the untouched clip range and position before any tween or reset changes
		// them.
		GridclipRange = GridPanel.clipRange;
		BackupClippedViewPostion = ClippedView.transform.localPosition;
	}
	/// <summary>
	/// Plays the entry animation: the clipped view jumps to GridStartPos and tweens to
	/// ClippedViewPostion.y in 0.3 s. The SpringPanel is disabled so it cannot pull the view while
	/// iTween moves it.
	/// </summary>
	void SetInitcuq()
	{
		SpringPanel tempScriptPanel = ClippedView.GetComponent<SpringPanel>();
		if(tempScriptPanel != null)
		{
			tempScriptPanel.enabled = false;
		}
		// Offsets the clip y by the target y, so the visible window matches where the list will
		// stop.
		GridPanel.clipRange = new Vector4(GridclipRange.x,GridclipRange.y - ClippedViewPostion.y, GridclipRange.z, GridclipRange.w);
		ClippedView.transform.localPosition = GridStartPos;
		Hashtable tempTable = new Hashtable();
		tempTable.Add("y" ,ClippedViewPostion.y);
		tempTable.Add("islocal" , true);
		tempTable.Add("time", 0.3f);
		tempTable.Add("easetype", InitGridEaseType);
		// The same method serves as both the update and completion callback; iTween invokes it by
		// name on this gameObject.
		tempTable.Add("oncomplete" , "OncompleteTweenInitCuq");
		tempTable.Add("onCompleteTarget" , gameObject);
		tempTable.Add("onupdate" , "OncompleteTweenInitCuq");
		tempTable.Add("onupdatetarget" , gameObject);
		iTween.MoveTo(ClippedView, tempTable);
	}
	private void OncompleteTweenInitCuq()
	{
		// Keeps the clip window fixed on screen while the view moves: with a backed-up y of 0, a
		// view at y -300 gives clip y 300, and at y 0 it gives clip y 0.
		GridPanel.clipRange = new Vector4(GridPanel.clipRange.x,BackupClippedViewPostion.y - ClippedView.transform.localPosition.y, GridPanel.clipRange.z, GridPanel.clipRange.w);
	}
	/// <summary>
	/// Places row i at y = -cellHeight * i, keeping x and z; with cellHeight 120 the rows sit at 0,
	/// -120, -240.
	/// </summary>
	private void FriendDataItemListRePosition()
	{
		int index = 0;
		float CellHeight = grid.cellHeight * 1;
		for(int i=0;i<FirendList.Count;i++)
		{
			Transform itemTransForm = FirendList[i].transform;
			float tempZ = itemTransForm.localPosition.z;
			itemTransForm.localPosition = new Vector3(itemTransForm.localPosition.x,-CellHeight * index,tempZ);
			index++;
		}
	}
	private void OnAllFindRequestBtn()
	{
		// Remaining friend slots; for example max 20 and current 17 leave 3.
		int tempRestCnt = QueryDataManager.friendScendData.max_firendcnt - QueryDataManager.friendScendData.cur_firendcnt;
		if(tempRestCnt <= 0)
		{
			Extensions.SetPopToSetMessage(InfoText.NO_MORE_FRIEND_ADD_CONFIRM,MSG_POP_TYPE.Warning);
			SetViewBottomBtn(false);
			return;
		}
		if(QueryDataManager.friendScendData.FirendData.Count == 0)
		{
			Extensions.SetPopToSetMessage(InfoText.LABEL_FRIEND_NO_SEARCH,MSG_POP_TYPE.Warning);
			SetViewBottomBtn(false);
			return;
		}
		List<FirendListData> isAbleFriendList = new List<FirendListData>();
		JSONClass chkInfo = new JSONClass ();
		isAbleFriendList = QueryDataManager.friendScendData.FirendData.FindAll( obj => obj.isFriendAble == true);
		string makeAllDataCount = isAbleFriendList.Count.ToString();
		int maxCount = isAbleFriendList.Count;
		// Caps the request at the free slots: with 3 slots and 5 friendable results, only the
		// first 3 keys are sent.
		if(isAbleFriendList.Count > tempRestCnt)
		{
			maxCount = tempRestCnt;
		}
		makeAllDataCount = maxCount.ToString();
		chkInfo.Add("datacnt",makeAllDataCount);
		for( int i=0; i<maxCount; i++)
		{
			// Builds the array frirequestlist with one {friendkey} object per chosen entry,
			// alongside the datacnt string.
			chkInfo ["frirequestlist"] [i] ["friendkey"] = isAbleFriendList[i].friend_uniqe_idx.ToString();
		}
		WWWForm form = MakeProtocol.MakeData(HttpProtocol.Find_Friend_AllRequest_Req, chkInfo);
		SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Find_Friend_AllRequest_Req, ReqAllFindRequest, form, true);
	}
	/// <summary>
	/// Status 100 reports success and 400 reports a full friend list; both hide the bottom buttons,
	/// and any other status changes nothing.
	/// </summary>
	private void ReqAllFindRequest(string wwwText)
	{
		JSONNode jsonData = Extensions.GetJSJONData(wwwText);
		int tempOKChk  = Extensions.GetRevStatus(jsonData);
		if(tempOKChk == 100)
		{
			Extensions.SetPopToSetMessage(InfoText.ALL_FIND_FRINED_REQUEST_CONFIRM,MSG_POP_TYPE.Warning);
			UIButton[] findButton = BtnObj["BT_Edit_List"].GetComponents<UIButton>();
			SetViewBottomBtn(false);
		}
		else if(tempOKChk == 400)
		{
			Extensions.SetPopToSetMessage(InfoText.NO_MORE_FRIEND_ADD_CONFIRM,MSG_POP_TYPE.Warning);
			SetViewBottomBtn(false);
		}
	}
	private void OnFindBtn()
	{
		// Counts only space characters, so an empty or all-space input (e.g. "  ", count 2 =
		// length 2) requests a random search, and any other text is sent unchanged as an ID
		// search.
		int makeCount = FindInput.text.Count(arg => arg.Equals(' '));
		int strLength = FindInput.text.Length;
		JSONClass chkInfo = new JSONClass ();
		if( strLength <= 0 || makeCount == strLength)
		{
			WWWForm form = MakeProtocol.MakeData(HttpProtocol.Find_Friend_Random_Req);
			SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Find_Friend_Random_Req, ReqFindFriendAll, form, true);
		}else
		{			
			string makeText = FindInput.text;
			chkInfo.Add("searchtext",makeText);
			WWWForm form = MakeProtocol.MakeData(HttpProtocol.Find_Friend_ID_Req, chkInfo);
			SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Find_Friend_ID_Req, ReqFindFriendOne, form, true);
		}
	}

	/// <summary>
	/// Restores the clip range and position from the backups and resets the static target, so the
	/// next SetInitcuq tweens back to the original spot.
	/// </summary>
	private void InitGridView()
	{
		GridPanel.clipRange = new Vector4(GridclipRange.x,GridclipRange.y, GridclipRange.z, GridclipRange.w);
		ClippedView.transform.localPosition = BackupClippedViewPostion;
		ClippedViewPostion = BackupClippedViewPostion;
	}
	/// <summary>
	/// The grid is reset before the status check, so it resets even on failure. On 100 the rows and
	/// shared data are wiped, then either test data is reloaded in CLIENT_ONNY mode or datacnt
	/// entries of searchresultlist are parsed into FirendListData and added.
	/// </summary>
	private void ReqFindFriendOne(string wwwText)
	{
		JSONNode jsonData = Extensions.GetJSJONData(wwwText);
		int tempOKChk  = Extensions.GetRevStatus(jsonData);
		InitGridView();
		if(tempOKChk == 100)
		{
			DestoryFriendList();
			QueryDataManager.DestoryFriendData();
			if(DevSetting.serverType == ServerType.CLIENT_ONNY)
			{
				SceneManager.SetData(SCENE_INFO.FINDBUDDY,"testData");
			}
			else
			{
				int recvDataCnt = jsonData["data"]["datacnt"].AsInt;
				for(int i=0; i<recvDataCnt; i++)
				{
					int friendkey = jsonData ["data"]["searchresultlist"][i]["friendkey"].AsInt;
					int wepidx = jsonData ["data"]["searchresultlist"][i]["wepidx"].AsInt;
					int chartypeidx = jsonData ["data"]["searchresultlist"][i]["chartypeidx"].AsInt;
					string name = (string)jsonData ["data"]["searchresultlist"][i]["name"];
					string say = (string)jsonData ["data"]["searchresultlist"][i]["say"];
					
					int lv = jsonData ["data"]["searchresultlist"][i]["lv"].AsInt;
					int curfriendcnt = jsonData ["data"]["searchresultlist"][i]["curfriendcnt"].AsInt;
					int curmaxfriendcnt = jsonData ["data"]["searchresultlist"][i]["curmaxfriendcnt"].AsInt;
					// The ID search takes friendability from the server, unlike ReqFindFriendAll.
					bool isfriendable = jsonData ["data"]["searchresultlist"][i]["isfriendable"].AsBool;
					bool isIslegend = jsonData ["data"]["searchresultlist"][i]["islegend"].AsBool;
					int wepLv = jsonData ["data"]["searchresultlist"][i]["weplv"].AsInt;
					
					FirendListData tempData = new FirendListData(friendkey,wepidx,chartypeidx,name
					                                             ,lv,say,curfriendcnt,curmaxfriendcnt,isfriendable,isIslegend,wepLv);
					QueryDataManager.friendScendData.AddFirendListData(tempData);
				}	
			}
			// UISetViewList applies the stored button flag first; the count below then overrides
			// it, showing the buttons only if at least one entry is friendable.
			UISetViewList();
			int tempCount = QueryDataManager.friendScendData.FirendData.FindAll( obj => obj.isFriendAble == true).Count;
			if(tempCount == 0)
			{
				SetViewBottomBtn(false);
			}
			else
			{	
				SetViewBottomBtn(true);
			}
		}
		else if(tempOKChk == 400)
		{
			Extensions.SetPopToSetMessage(InfoText.LABEL_FRIEND_FIND_ERR_NOT_EXIST_FRIEND,MSG_POP_TYPE.Warning);
			DestoryFriendList();
			QueryDataManager.DestoryFriendData();
			SetViewBottomBtn(false);
		}
	}

	/// <summary>
	/// Same flow as ReqFindFriendOne for the random search, except every parsed entry is marked
	/// friendable.
	/// </summary>
	private void ReqFindFriendAll(string wwwText)
	{
		JSONNode jsonData = Extensions.GetJSJONData(wwwText);
		int tempOKChk  = Extensions.GetRevStatus(jsonData);
		InitGridView();
		if(tempOKChk == 100)
		{
			DestoryFriendList();
			QueryDataManager.DestoryFriendData();
			if(DevSetting.serverType == ServerType.CLIENT_ONNY)
			{
				SceneManager.SetData(SCENE_INFO.FINDBUDDY,"testData");
			}
			else
			{
				int recvDataCnt = jsonData["data"]["datacnt"].AsInt;
				for(int i=0; i<recvDataCnt; i++)
				{
					int friendkey = jsonData ["data"]["searchresultlist"][i]["friendkey"].AsInt;
					int wepidx = jsonData ["data"]["searchresultlist"][i]["wepidx"].AsInt;
					int chartypeidx = jsonData ["data"]["searchresultlist"][i]["chartypeidx"].AsInt;
					string name = (string)jsonData ["data"]["searchresultlist"][i]["name"];
					string say = (string)jsonData ["data"]["searchresultlist"][i]["say"];
					
					int lv = jsonData ["data"]["searchresultlist"][i]["lv"].AsInt;
					int curfriendcnt = jsonData ["data"]["searchresultlist"][i]["curfriendcnt"].AsInt;
					int curmaxfriendcnt = jsonData ["data"]["searchresultlist"][i]["curmaxfriendcnt"].AsInt;
					bool isIslegend = jsonData ["data"]["searchresultlist"][i]["islegend"].AsBool;
					int wepLv = jsonData ["data"]["searchresultlist"][i]["weplv"].AsInt;
					
					FirendListData tempData = new FirendListData(friendkey,wepidx,chartypeidx,name
					                                             ,lv,say,curfriendcnt,curmaxfriendcnt,true,isIslegend,wepLv);
					QueryDataManager.friendScendData.AddFirendListData(tempData);

				}	
			}
			UISetViewList();
			int tempCount = QueryDataManager.friendScendData.FirendData.FindAll( obj => obj.isFriendAble == true).Count;
			if(tempCount == 0)
			{
				SetViewBottomBtn(false);
			}
			else
			{	
				SetViewBottomBtn(true);
			}

		}
		else if(tempOKChk == 400)
		{
			Extensions.SetPopToSetMessage(InfoText.LABEL_FRIEND_FIND_ERR_NOT_EXIST_FRIEND,MSG_POP_TYPE.Warning);
			DestoryFriendList();
			QueryDataManager.DestoryFriendData();
			SetViewBottomBtn(false);
		}
	}
	private void SetViewBottomBtn(bool isShow)
	{
		// Stored in the shared data so a later UISetViewList restores the same button visibility.
		QueryDataManager.friendScendData.isShowAllFriendRequest = isShow;
		BtnObj["BT_Edit_List"].SetActive(isShow);
		BtnObj["BT_RequestBuddyAll"].SetActive(isShow);
	}
	private void OnEventClick(GameObject obj)
	{
		switch(findViewState)
		{
		case FindFriendViewState.View:
			OnBtnDetail(obj);
			break;
		case FindFriendViewState.Edit:
			OnBtnEditDel(obj);
			break;
		}
	}
	private void OnBtnDetail(GameObject obj)
	{
        BtnSecenLoadManager ob = (BtnSecenLoadManager)FindObjectOfType(typeof(BtnSecenLoadManager));
		// Restarts the row's scale tween from its beginning as tap feedback.
		obj.GetComponent<TweenScale>().Reset ();
		obj.GetComponent<TweenScale>().enabled = true;
		sel_fri_id = obj.GetComponent<ItemStorage>().FriendKey;
		JSONClass reqData = new JSONClass ();
		string makeKeyData = sel_fri_id.ToString();
		reqData.Add("datakey",makeKeyData);
		WWWForm form = MakeProtocol.MakeData(HttpProtocol.Firend_ProFile_Req, reqData);
		// The profile request form goes with the scene move, so the profile is requested as part
		// of the transition, and the listener runs during the out animation.
		MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.BUDDYPROFILE,ob.PlayListOutAnimation,form,EventLoaFirendProFileSceneListener);
		AudioController.PlayEx(SoundNameExtern.get_item_c);
	}
	private void EventLoaFirendProFileSceneListener(string wwwText)
	{
		// Saves the current scroll position as the static tween target before the rows animate
		// out.
		ClippedViewPostion = new Vector3(ClippedView.transform.localPosition.x,ClippedView.transform.localPosition.y,ClippedView.transform.localPosition.z);
		Extensions.GridMoveAnimation(FirendList);
	}
	
	/// <summary>
	/// Deletes a row in edit mode: the entry leaves the shared data at once, and the row slides 800
	/// units right over DelTime and is destroyed by iTweenFinsh.
	/// </summary>
	private void OnBtnEditDel(GameObject go)
	{
		// Disabling the collider keeps a second tap from starting another delete on the sliding
		// row.
		go.GetComponent<BoxCollider>().enabled = false;
		ItemStorage delItem = go.GetComponent<ItemStorage>();
		QueryDataManager.friendScendData.FirendData.RemoveAll( obj => obj.friend_uniqe_idx == delItem.FriendKey);
		Hashtable tempTable = new Hashtable();
		tempTable.Add("x" , go.transform.localPosition.x + 800.0f);		
		tempTable.Add("islocal" , true);
		tempTable.Add("time", DelTime);
		tempTable.Add("easetype", easeType);
		tempTable.Add("oncomplete" , "iTweenFinsh");
	 	tempTable.Add("onCompleteTarget", gameObject);
		// Passes the row itself to iTweenFinsh, which receives it as its GameObject argument.
		tempTable.Add("oncompleteparams", go);
		iTween.MoveTo(go, tempTable);
	}
	/// <summary>
	/// Public so iTween can invoke it by name; it removes the row from FirendList, destroys it and
	/// lays the rest out again to close the gap.
	/// </summary>
	public void iTweenFinsh(GameObject go)
	{
		FirendList.Remove(go);
		GameObject.DestroyImmediate(go);
		go = null;
		FriendDataItemListRePosition();
	}
}
