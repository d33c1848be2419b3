/*
 * Shows a scrollable list of received cheer messages built from QueryDataManager.CheerHistoryList,
 * and lets the user either open a sender's profile or delete messages. Start sets View mode and
 * runs UISetList, which registers the buttons, builds one row per entry, stacks the rows, applies
 * the mode's button visibility and slides the list into place. Row clicks are routed by
 * cheerState: in View they request the friend profile scene, in Edit they slide the row out and
 * queue its message key in DeleteList. The confirm button sends the queued keys to the server, and
 * the response handler returns the screen to View.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;

public class CheerHistoryManager : MonoBehaviour {
	/// <summary>
	/// Decides what a row click does (OnEventClick) and which buttons UIChangeSet shows.
	/// </summary>
	private CheerHistoryState cheerState;
	private Vector3 GridCenter = Vector3.zero;
	public UIGrid grid;
	
	private List<GameObject> CheerHistoryDataItem = new List<GameObject>();
	/// <summary>
	/// Delete buttons keyed "BT_BuddyDel_{message key}" so OnBtnEditDel can rebuild the key from a
	/// row's dataKey and drop the entry.
	/// </summary>
	private Dictionary<string, GameObject> CheerListEdit = new Dictionary<string, GameObject>();
	private Dictionary<string,GameObject> CheerListDetail = new Dictionary<string, GameObject>();
	
	public iTween.EaseType InitGridEaseType = iTween.EaseType.easeInOutQuint;
	
	/// <summary>
	/// Set only by the two delete paths; tells ReqListenerEditDelConfirm whether every row still
	/// has to be destroyed after success.
	/// </summary>
	private bool allDel;
	public Vector3 GridStartPos = new Vector3(0,-300,0);
	private GameObject ClippedViewPostion;
	private UIPanel GridPanel;
	/// <summary>
	/// Static so the scroll position saved before leaving for a profile outlives this instance and
	/// becomes the tween target in SetInitcuq when the list is opened again.
	/// </summary>
	public static Vector3 LocalPosition = Vector3.zero;
	
	private Dictionary<string, GameObject> BtnObj = new Dictionary<string, GameObject>();
	
	/// <summary>
	/// Message keys queued for deletion in Edit mode; cleared on entering Edit and before
	/// select-all.
	/// </summary>
	private List<int> DeleteList = new List<int>();
	public iTween.EaseType easeType = iTween.EaseType.linear;
	public float DelTime = 0.2f;
	private int sel_fri_id;
	
	void Start(){
		
		Extensions.SetScreenAndAudioController();
		
		// When no scene is recorded as current, CHEERHISTORY is marked current with a string
		// payload before the list is built.
		if( SceneManager.GetCurrentSceneInfo() == SCENE_INFO.NONE){		
			SceneManager.SetCurrentScene(SCENE_INFO.CHEERHISTORY, null);
			SceneManager.SetData(SCENE_INFO.CHEERHISTORY, "testData" );
		}	
		this.cheerState = CheerHistoryState.View;
		WeaponManager.Instance.SetWeaponManager();
		this.UISetList();

	}

	private void MakeCheerHistoryDataItem(){
		
		var prefabs = "Prefabs/CommUI/Base_CheerHistory";
		var GoUIGrid = GameObject.Find("UIGrid");
		
		for( int i = 0 ; i < QueryDataManager.CheerHistoryList.Count ; i++){
			
			// Rows are named and labelled with the entry's message key, so several rows from the
			// same friend stay distinct.
			var CheerHistoryObj = Extensions.AddChildToParentTypeNGUI(prefabs, GoUIGrid, true); 
			
			
			CheerHistoryObj.name = string.Format("cheerMsgCount_{0}", QueryDataManager.CheerHistoryList[i].msg_uniqe_idx);
			CheerHistoryObj.GetComponent<ItemStorage>().FriendKey = QueryDataManager.CheerHistoryList[i].friend_uniqe_idx;
			CheerHistoryObj.GetComponent<ItemStorage>().dataKey = QueryDataManager.CheerHistoryList[i].msg_uniqe_idx;
			CheerHistoryObj.GetComponent<ItemStorage>().ItemName = QueryDataManager.CheerHistoryList[i].friend_uniqe_idx.ToString();
			
			var Transforms = CheerHistoryObj.GetComponentsInChildren<Transform>();
			
			var go = CheerHistoryObj.GetComponent<GTouchListener>();
			go.OnClickEvt += this.OnEventClick;
			
			foreach( var t in Transforms){
				
				if( t.name.Equals("Anchor_BuddyChr")){
					
					var charIcon = LoadAB.Instance.LoadCharFaceIcon( QueryDataManager.CheerHistoryList[i].charinfo, t.gameObject );
					charIcon.name = string.Format("char_icon_{0}",QueryDataManager.CheerHistoryList[i].charinfo.index);
										
				}else if(t.name.Equals("Wep_Icon_Anchor")){
					
					var weapon = QueryDataManager.CheerHistoryList[i].WeaponInfo;
					
					Extensions.SetWepIcon( weapon, t.gameObject, false, false, false, false, false, QueryDataManager.CheerHistoryList[i].wepLv, QueryDataManager.CheerHistoryList[i].isLegendry );
					
				}else if(t.name.Equals("Msg_Label")){
					t.GetComponent<UILabel>().text = QueryDataManager.CheerHistoryList[i].Say;
					
				}else if(t.name.Equals("Name_Label")){
					t.GetComponent<UILabel>().text = QueryDataManager.CheerHistoryList[i].player_name.ToString();
					
				}else if(t.name.Equals("Time_Label")){				
					t.GetComponent<UILabel>().text = QueryDataManager.CheerHistoryList[i].WriteTime;
					
				}else if(t.name.Equals("BT_BuddyDel")){
					// Renaming with the message key makes the name unique; Dictionary.Add throws
					// if two entries share a message key.
					t.gameObject.name = string.Format("BT_BuddyDel_{0}",QueryDataManager.CheerHistoryList[i].msg_uniqe_idx);
					this.CheerListEdit.Add(t.gameObject.name, t.gameObject);
					
				}else if(t.name.Equals("BT_BuddyProfile")){
					t.gameObject.name = string.Format("BT_BuddyProfile_{0}",QueryDataManager.CheerHistoryList[i].msg_uniqe_idx);
					this.CheerListDetail.Add(t.gameObject.name, t.gameObject);
					
				}

				

			}
			
			this.CheerHistoryDataItem.Add(CheerHistoryObj);
			
		}
		
		
	}
	
	private void UIChangeSet(){
		
		if( cheerState == CheerHistoryState.Edit){
			DeleteList.Clear();
			// ToList copies the values before iterating.
			this.CheerListEdit.Values.ToList<GameObject>().ForEach( (obj) => { obj.SetActive(true); } );
			this.CheerListDetail.Values.ToList<GameObject>().ForEach( (obj) => { obj.SetActive(false); } );
			this.BtnObj["BT_EditConfirm"].SetActive(true);
			this.BtnObj["BT_AllSelectEditList"].SetActive(true);
			this.BtnObj["BT_EditList"].SetActive(false);
			BtnObj["BT_MoveBackScene"].SetActive(false);
		}else{
			this.CheerListEdit.Values.ToList<GameObject>().ForEach( (obj) => { obj.SetActive(false); } );
			this.CheerListDetail.Values.ToList<GameObject>().ForEach( (obj) => { obj.SetActive(true); } );
			this.BtnObj["BT_EditConfirm"].SetActive(false);
			this.BtnObj["BT_AllSelectEditList"].SetActive(false);
			
			// In View the edit button appears only while at least one row exists, so it is hidden
			// after every row is deleted.
			if( CheerHistoryDataItem.Count > 0){
				this.BtnObj["BT_EditList"].SetActive(true);

			}else{

				this.BtnObj["BT_EditList"].SetActive(false);
			}
			BtnObj["BT_MoveBackScene"].SetActive(true);
		}
	}
 
	private void RegistBtn(){
		var go = GameObject.FindGameObjectsWithTag("element");
		// Dictionary.Add throws if two objects tagged "element" share a name, and the lookups
		// below throw if any of the four buttons is absent.
		go.ToList<GameObject>().ForEach( (obj) => { this.BtnObj.Add(obj.name,obj); } );

		UIEventListener.Get(BtnObj["BT_MoveBackScene"]).onPress += this.BtnRunAction;
		UIEventListener.Get(BtnObj["BT_EditConfirm"]).onPress += this.BtnRunAction;
		UIEventListener.Get(BtnObj["BT_EditList"]).onPress += this.BtnRunAction;
		UIEventListener.Get(BtnObj["BT_AllSelectEditList"]).onPress += this.BtnRunAction;

		AppExitForAndroid.SetOnMainBackBtn(MoveBackScene);
	}
	
	private void BtnRunAction(GameObject go, bool isPress){
		// Acts only on the press-down event, not on release.
		if( !isPress)
			return;
		if(go.name.Equals("BT_MoveBackScene")){
			this.MoveBackScene();
			
		}else if(go.name.Equals("BT_EditConfirm")){
			// With DeleteList [5, 9] this sends datacnt "2" and cheerhistorydeletelist entries "5"
			// and "9"; those rows were already removed locally by iTweenFinsh.
			if( DeleteList.Count > 0 ){
				this.allDel = false;
				var test= new JSONClass();			
				string cheerdeletecnt = DeleteList.Count.ToString();
				test.Add ("datacnt",cheerdeletecnt);
				for( int i = 0 ; i < DeleteList.Count; i++ ){
					test["cheerhistorydeletelist"][i]["cheerdatakey"] = DeleteList[i].ToString();					
				}
				var form = MakeProtocol.MakeData(HttpProtocol.Profile_CheerHistory_Del_Req, test);
				SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Profile_CheerHistory_Del_Req, ReqListenerEditDelConfirm, form, true);
			}else{
				// With nothing queued no request is sent and the screen goes straight back to
				// View.
				BackViewPage();
			}
		}else if(go.name.Equals("BT_AllSelectEditList")){
			DeleteList.Clear();
			// Every entry is queued, but no row is removed until the server answers;
			// DestoryAllList then clears them.
			QueryDataManager.CheerHistoryList.ForEach( (obj) => { DeleteList.Add(obj.msg_uniqe_idx); } );
			
			if( DeleteList.Count > 0 ){
				this.allDel = true;
				
				var test= new JSONClass();			
				string cheerdeletecnt = DeleteList.Count.ToString();
				test.Add ("datacnt",cheerdeletecnt);
				for( int i = 0 ; i < DeleteList.Count; i++ ){
					test["cheerhistorydeletelist"][i]["cheerdatakey"] = DeleteList[i].ToString();					
				}
				var form = MakeProtocol.MakeData(HttpProtocol.Profile_CheerHistory_Del_Req, test);
				SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Profile_CheerHistory_Del_Req, ReqListenerEditDelConfirm, form, true);
			}
			
		}else if(go.name.Equals("BT_EditList")){
			// The Android back key leaves Edit mode instead of leaving the scene.
			AppExitForAndroid.SetOnBackPopBtn( BackViewPage );
			cheerState = CheerHistoryState.Edit;
			this.UIChangeSet();
		}
	}
	
	private void BackViewPage(){
		AppExitForAndroid.ClearOnBackPopBtn();
		this.cheerState = CheerHistoryState.View;
		this.UIChangeSet();
	}
	
	
	void MoveBackScene(){
		
		var BtnSecenLoadManager = GameObject.FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager; 			
		BtnSecenLoadManager.MoveBackScene( this.CheerHistoryDataItem );	
		
	}
	
	
	/// <summary>
	/// RegistBtn must run before UIChangeSet, which indexes BtnObj, and MakeCheerHistoryDataItem
	/// must run before it too, so the button dictionaries and the row count it reads are filled.
	/// </summary>
	void UISetList(){
		this.RegistBtn();
		this.MakeCheerHistoryDataItem();
		this.FriendDataItemListRePosition();		
		this.UIChangeSet();
		this.SetInitcuq();
		
	}
	
	private void SetInitcuq(){
		
		this.ClippedViewPostion = GameObject.Find("ClippedView");
		var spring = this.ClippedViewPostion.GetComponent<SpringPanel>();
		if( spring != null ){
			// Disabling the SpringPanel keeps it from pulling the panel while the iTween slide
			// runs.
			spring.enabled = false;
		}
		
		this.GridPanel = this.ClippedViewPostion.GetComponent<UIPanel>();
		
		
		this.GridPanel.clipRange = new Vector4(this.GridPanel.clipRange.x, this.GridPanel.clipRange.y, this.GridPanel.clipRange.z, this.GridPanel.clipRange.w);
						
		// The panel starts at GridStartPos (default y = -300) and tweens over 0.3 s to the saved
		// LocalPosition.y (0 on the first visit).
		this.ClippedViewPostion.transform.localPosition = this.GridStartPos;
		
		Hashtable ht = new Hashtable();
		
		ht.Add("y",LocalPosition.y);
		ht.Add("islocal",true);
		ht.Add("time",0.3f);
		ht.Add("easetype", this.InitGridEaseType);
		ht.Add("oncomplete", "OncompleteTweenInitCuq");
		ht.Add("onCompleteTarget", this.gameObject);
		// The same handler runs on every update as well as at completion, so the clip window
		// follows the panel throughout the slide.
		ht.Add("onupdate","OncompleteTweenInitCuq");
		ht.Add("onupdatetarget", this.gameObject);
				
		iTween.MoveTo(this.ClippedViewPostion, ht);
		
	}
	
	private void OncompleteTweenInitCuq(){
		
		// Offsets the clip centre against the panel's movement; with the panel at y = -300 the
		// clip y becomes 300, so the visible window stays over the same screen area.
		this.GridPanel.clipRange = new Vector4(this.GridPanel.clipRange.x, -this.ClippedViewPostion.transform.localPosition.y, this.GridPanel.clipRange.z, this.GridPanel.clipRange.w);
		
	}
	
	private void FriendDataItemListRePosition(){
		int index = 0;
		var cHeight = this.grid.cellHeight;
		
		foreach( var GO in this.CheerHistoryDataItem){
			Transform zf = GO.transform;
			var localZ = zf.localPosition.z;
			// Stacks rows downward from the grid origin: with cellHeight 100 the third row (index
			// 2) goes to y = -200, keeping each row's x and z.
			zf.localPosition = new Vector3( zf.localPosition.x, -cHeight * index, localZ);
			
			index++;			
		}
	}
	
	private void OnEventClick(GameObject obj){
		
		if( this.cheerState == CheerHistoryState.View){
			this.OnBtnDetail(obj);
		}else{
			this.OnBtnEditDel(obj);
		}
		
	}
	
	private void OnBtnDetail(GameObject obj){

		// FriendKey is sent as "datakey" in the profile request.
		this.sel_fri_id = obj.GetComponent<ItemStorage>().FriendKey;

		obj.GetComponent<TweenScale>().Reset();
		obj.GetComponent<TweenScale>().enabled = true;

		var test= new JSONClass();
		
		string friendkey = this.sel_fri_id.ToString();
		test.Add ("datakey",friendkey);
		
		var form = MakeProtocol.MakeData( HttpProtocol.Firend_ProFile_Req, test );
			
		var BtnSecenLoadManager = GameObject.FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;
		
		MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.BUDDYPROFILE, BtnSecenLoadManager.PlayListOutAnimation, form, 
		          EventLoaFirendProFileSceneListener );	
		
		
		AudioController.PlayEx(SoundNameExtern.get_item_c);
	}
	
	private void EventLoaFirendProFileSceneListener(string wwwText){
		
		// Stores the current scroll position in the static LocalPosition before the rows animate
		// out.
		LocalPosition = new Vector3( this.ClippedViewPostion.transform.localPosition.x, this.ClippedViewPostion.transform.localPosition.y, this.ClippedViewPostion.transform.localPosition.z );
		Extensions.GridMoveAnimation(this.CheerHistoryDataItem);
	}
	
	
	private void OnBtnEditDel(GameObject go){
		
		int id = go.GetComponent<ItemStorage>().dataKey;
		// Disabling the collider stops a second click on the sliding row from queuing its key
		// twice.
		go.GetComponent<BoxCollider>().enabled = false;
		
		this.DeleteList.Add( id );
		
		var DelEditNanme = string.Format("BT_BuddyDel_{0}", id);
		// Dropping the row's buttons from both dictionaries keeps UIChangeSet from touching them
		// after the row is destroyed.
		this.CheerListEdit.Remove(DelEditNanme);
		var DelDetailName = string.Format("BT_BuddyProfile_{0}", id);
		this.CheerListDetail.Remove(DelDetailName);
				
		Hashtable ht = new Hashtable();
		// Slides the row 800 units to the right over DelTime, then iTween calls iTweenFinsh on
		// this object with the row as its parameter.
		ht.Add("x",go.transform.localPosition.x + 800);		
		ht.Add("islocal",true);
		ht.Add("time",this.DelTime);
		ht.Add("easetype",this.easeType);
		ht.Add("oncomplete", "iTweenFinsh");		
		ht.Add("onCompleteTarget", this.gameObject);
		ht.Add("oncompleteparams", go );
		
		iTween.MoveTo(go, ht);
		
	}
	
	public void iTweenFinsh( GameObject go ){
		// Removes the local entry whose message key matches the row's ItemStorage.dataKey; at most
		// one entry is removed, and none if nothing matches.
		var removeCheerHistoryData = QueryDataManager.CheerHistoryList.Find( (obj) => obj.msg_uniqe_idx == go.GetComponent<ItemStorage>().dataKey );
		if( removeCheerHistoryData != null)
			QueryDataManager.CheerHistoryList.Remove(removeCheerHistoryData);
		
		// The row is taken out of the list and destroyed, then the remaining rows are restacked to
		// close the gap.
		this.CheerHistoryDataItem.Remove(go);
		
		DestroyImmediate(go);
		go = null;			

		this.FriendDataItemListRePosition();		
		
	}
	
	private void ReqListenerEditDelConfirm(string wwwText){	
		SimpleJSON.JSONNode test = Extensions.GetJSJONData(wwwText);	
		int Status = Extensions.GetRevStatus(test);
		
		// Status 100 counts as success; any other status shows a warning and leaves the screen in
		// Edit mode.
		if( Status == 100 ){
			
			if( this.allDel == true ){
				this.DestoryAllList();
			}
			
			this.BackViewPage();
			
		}else{
			Extensions.SetPopToSetMessage("ERROR", MSG_POP_TYPE.Warning);
			
		}

	}
	
	
	private void DestoryAllList(){
		
		QueryDataManager.CheerHistoryList.Clear();
		
		// Restacking an emptied list moves nothing; BackViewPage then hides the edit button
		// because no rows remain.
		for( int i = 0 ; i < this.CheerHistoryDataItem.Count; i++){			
			DestroyImmediate(this.CheerHistoryDataItem[i]);
		}
		this.CheerHistoryDataItem.Clear();
		
		this.CheerListEdit.Clear();
		this.CheerListDetail.Clear();
		this.FriendDataItemListRePosition();		
	}
	
	
}
