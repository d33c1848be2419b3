/*
 * Builds the monster battle history screen and handles its navigation. Start registers the tagged
 * buttons and UI elements, draws the monster's HP frame and spawns one row prefab for each entry
 * in QueryDataManager.monBattleHistory.HistoryData. It then stacks the rows and tweens the scroll
 * view into place. Tapping a row opens a profile scene, and a row's replay button requests a
 * replay; both save the scroll position in the static LocalPosition so the list can return to it
 * when rebuilt. Cheer-to-all sends a message to every distinct positive friend key in one request.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using System.Linq;
using System.Collections.Generic;
using System;

public class MonBattleHistoryManager : MonoBehaviour
{
	public UIGrid grid;
	/// <summary>
	/// Static, so it survives scene reloads; zero means no saved position. The replay and profile
	/// listeners set it, MoveBackScene resets it to zero, and SetInitcuq tweens the list to its y.
	/// </summary>
	public static Vector3 LocalPosition = Vector3.zero;
	private Vector3 GridCenter = Vector3.zero;
	/// <summary>
	/// Clip range of the panel as captured in Start; OncompleteTweenInitCuq derives each new clip
	/// offset from it.
	/// </summary>
	private Vector4 ClipRangeBackUp = Vector4.zero;
	
	private List<GameObject> DataItemList = new List<GameObject>();
	/// <summary>
	/// Keyed by GameObject name. Dictionary.Add throws on a duplicate key, so objects tagged
	/// bt_element need unique names; the same holds for UIElementDic with the element tag.
	/// </summary>
	private Dictionary<string,GameObject> BtnObj = new Dictionary<string, GameObject>();

	private Dictionary<string,GameObject> UIElementDic = new Dictionary<string, GameObject> ();
	
	// 몬스터 세팅
	private UISlider MonHpSliderBar;
	private UILabel MonHpLabel;
	private UILabel MonHpMaxLabel;


	//스크롤 되는거 위치	
	public GameObject ClippedViewPostion;
	public UIPanel GridPanel;
	
	public iTween.EaseType InitGridEaseType = iTween.EaseType.easeInOutQuint;
	public Vector3 GridStartPos = new Vector3(0,-300,0);
	
	private GameObject Edit_Message_Popup;
	
	
	
	
	void Start()
	{
		Extensions.SetScreenAndAudioController ();
		
		// When no current scene is set, the screen registers itself with placeholder data.
		if(SceneManager.GetCurrentSceneInfo() == SCENE_INFO.NONE)
		{
			SceneManager.SetCurrentScene(SCENE_INFO.MON_BATTLE_HISTORY);
			SceneManager.SetData(SCENE_INFO.MON_BATTLE_HISTORY,"testData");
		}	
		// Only a zero value is replaced, which happens on the first entry or after MoveBackScene;
		// otherwise the saved scroll position is kept.
		if(LocalPosition == Vector3.zero)
			LocalPosition = GridPanel.cachedTransform.localPosition;

		ClipRangeBackUp = GridPanel.clipRange;
		
		
		WeaponManager.Instance.SetWeaponManager();
		
		// Order matters: RegistBtn and GetUIElementList fill BtnObj and UIElementDic, and
		// UISetList reads both.
		RegistBtn ();
	
		GetUIElementList ();
	
		UISetList ();
	

		
	}


	/// <summary>
	/// Creates one row per history entry under the object named UIGrid and fills its children by
	/// name.
	/// </summary>
	void MakeDataItem()
	{
		string dataItemPath = "Prefabs/CommUI/Base_BattleHistory";
		GameObject parentGrid = GameObject.Find ("UIGrid");
		
		
		for (int i = 0; i < QueryDataManager.monBattleHistory.HistoryData.Count; i++)
		{
			MonBattleHistoryData buddyData = QueryDataManager.monBattleHistory.HistoryData[i];
			
			GameObject obj	= null;
			obj = Extensions.AddChildToParentTypeNGUI(dataItemPath, parentGrid);
			obj.name = string.Format("DataItem_{0}",i);
			
			// FriendKey on the row root is read by OnBtnDetail; the replay key is stored
			// separately on the replay button.
			obj.GetComponent<ItemStorage>().FriendKey = buddyData.friend_uniqe_idx;
			obj.GetComponent<ItemStorage>().dataKey = buddyData.replay_idx;
			obj.GetComponent<ItemStorage>().ItemName = buddyData.friend_uniqe_idx.ToString();
			
			// GetComponentsInChildren also returns the row's own transform, and each child is
			// matched only by its exact name.
			Transform[] child = obj.GetComponentsInChildren<Transform>();
			
			GTouchListener gtouch = obj.GetComponent<GTouchListener>();
			gtouch.OnClickEvt += OnBtnDetail;
			
			foreach(Transform t in child)
			{
				if(t.name.Equals("Anchor_BuddyChr"))
				{
					GameObject buddyIconAnchor = LoadAB.Instance.LoadCharFaceIcon(buddyData.charinfo, t.gameObject);
					buddyIconAnchor.name = string.Format("char_icon_{0}",buddyData.charinfo.index);
				}
				else if(t.name.Equals("Wep_Icon_Anchor"))
				{
					Weapon weapon = buddyData.WeaponInfo;
					
					GameObject weaponObj = Extensions.SetWepIcon(weapon, t.gameObject, false,false, true,true, false,buddyData.weplv, buddyData.islegend);
					weaponObj.GetComponent<BoxCollider>().enabled = false;
				}
				else if(t.name.Equals("Dmg_Label"))
				{
					t.GetComponent<UILabel>().text = buddyData.demage.ToString();
				}
				else if(t.name.Equals("Hit_Label"))
				{
					t.GetComponent<UILabel>().text = buddyData.hittime;
				}
				else if(t.name.Equals("Name_Label"))
				{
					t.GetComponent<UILabel>().text = buddyData.name;
				}
				else if(t.name.Equals("BT_Replay"))
				{
					UIEventListener.Get(t.gameObject).onClick += BtnRunActionOnClick;
					// MoveBattleReplay reads ItemStorage from the clicked button rather than from
					// the row, so the button gets its own copy of the replay index.
					ItemStorage itemStroage =  t.gameObject.AddComponent<ItemStorage>();
					itemStroage.dataKey = buddyData.replay_idx;
					itemStroage.ItemName = buddyData.replay_idx.ToString();
				}
		
			}
			
			DataItemList.Add(obj);
		}
	}
	
	
	
	void RegistBtn()
	{
		GameObject[] bt_element = GameObject.FindGameObjectsWithTag("bt_element");

		// Tagged buttons react through onPress, while replay buttons use onClick and are routed to
		// BtnRunActionOnClick.
		bt_element.ToList ().ForEach (obj=>{
			BtnObj.Add(obj.name,obj);
			UIEventListener.Get(obj).onPress += BtnRunAction;
		});

		AppExitForAndroid.SetOnMainBackBtn(MoveBackScene);
		
	}
	
	void GetUIElementList()
	{
		GameObject[] bt_element = GameObject.FindGameObjectsWithTag("element");
	
		bt_element.ToList ().ForEach (obj=>{
			UIElementDic.Add(obj.name,obj);
		});
	}
	
	
	void BtnRunAction(GameObject go,bool isPress)
	{	
		// Acts only on press-down; the release event is ignored.
		if(!isPress)
			return;
		
		if(go.name.Equals("BT_CheerToAll"))
		{//전투 기록 정보에 전체 칭찬
			OnAllLikeMessage();
		}
		else if(go.name.Equals("BT_MoveBackScene"))
		{//뒤로가기
			MoveBackScene();
		}
		
	}
	
	void BtnRunActionOnClick(GameObject go)
	{
		if(go.name.Equals("BT_Replay"))
		{//전투 기록의 replay 요청
			MoveBattleReplay(go);
		}
	}
	
	void MoveBattleReplay(GameObject go)
	{
		// Sends the row's replay index together with the shared warkey of the whole history.
		int replaykey = go.GetComponent<ItemStorage>().dataKey;
		
		JSONClass jsonClass 	= new JSONClass();
		string test1 = replaykey.ToString();
		string test2 = QueryDataManager.monBattleHistory.warkey.ToString();
		
		jsonClass.Add("replaykey",test1);
		jsonClass.Add("warkey",test2);
		
		WWWForm form = MakeProtocol.MakeData(HttpProtocol.Mon_Battle_Replay_Req,jsonClass);
		
		BtnSecenLoadManager btnSecen = FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;
		// The scene move carries the request form, and EventLoadBattleReplayListener receives the
		// response text.
		MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.MON_BATTLE_REPLAY,btnSecen.PlayListOutAnimation, form,EventLoadBattleReplayListener);
		AudioController.PlayEx (SoundNameExtern.click_equip4);
	}

	void EventLoadBattleReplayListener(string wwwText)
	{
		// The scroll position is saved before the grid animation starts, so the list reopens where
		// the user left it.
		LocalPosition = new Vector3 (ClippedViewPostion.transform.localPosition.x,ClippedViewPostion.transform.localPosition.y,ClippedViewPostion.transform.localPosition.z);//GridMoveAnimation 실행후 이벤트때문에 잡는곳 수정 정보모드 시 주의필요
		DataItemList.GridMoveAnimation();
	}

	public void MoveBackScene()
	{
		// Clearing the saved position makes Start take the panel's default position the next time
		// the screen opens.
		LocalPosition = Vector3.zero;
		BtnSecenLoadManager btnSecen = FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;
		btnSecen.MoveBackScene(DataItemList);
	}
	
	void CallOutAniStartFunction(WWW result)
	{
		DataItemList.GridMoveAnimation ();
	}
	
	//UISETtING..도구
	void UISetList()
	{
		UISetMonster ();
		
		MakeDataItem();
		DataItemListRePosition();
	
		SetInitcuq ();
		CheckAllLikeBtnAble ();
	}

	void CheckAllLikeBtnAble()
	{
		// Collects the distinct friend keys and keeps only positive ones. For example, keys 5, 5,
		// 0, 7 give [5, 7]. If none remain, the cheer-to-all button is disabled.
		List<int> TestData = new List<int> ((from MonBattleHistoryData obj in QueryDataManager.monBattleHistory.HistoryData
		                                     select obj.friend_uniqe_idx).Distinct());
		
		TestData = TestData.FindAll (obj=> obj>0);
		
		if(TestData.Count <=0)
		{
			BtnObj["BT_CheerToAll"].GetComponent<UIButton>().isEnabled  = false;
		}
	}

	void UISetMonster()
	{
		string MonHpPath = null;
		GameObject parent = UIElementDic ["Anchor_Hp"];
		MonsterData monData = QueryDataManager.monBattleHistory.MonData;
		MonBattleHistorySceneData monQueryData = QueryDataManager.monBattleHistory;

		// Picks the HP frame prefab by monster tier: normal and scenario types use A, arousal
		// types use B, transcendence types use C.
		if((monData.monType == MonsterType.Normal_Beast) ||	(monData.monType == MonsterType.Normal_Human) || (monData.monType == MonsterType.ScenarioMob) )
			MonHpPath = "Prefabs/UI_PreBattle/MonsterHPA";
		else if((monData.monType == MonsterType.Arousal_Human) || (monData.monType == MonsterType.ArousalBeast) )
			MonHpPath = "Prefabs/UI_PreBattle/MonsterHPB";
		else if((monData.monType == MonsterType.Transcendence_Human) || (monData.monType == MonsterType.Transcendence_Beast))
			MonHpPath = "Prefabs/UI_PreBattle/MonsterHPC";

		
			
		GameObject monFrame = Extensions.AddChildToParentTypeNGUI (MonHpPath, parent);
		Transform[] child = monFrame.GetComponentsInChildren<Transform> ();
		
		foreach (Transform t in child)
		{	if (t.name.Equals ("Hp_Label"))
				MonHpLabel = t.GetComponent<UILabel>();
			else if (t.name.Equals ("Hp_LabelMax"))
				MonHpMaxLabel = t.GetComponent<UILabel>();
			else if (t.name.Equals ("MonsterHP_Slider"))
				MonHpSliderBar = t.GetComponent<UISlider>();
			else if(t.name.Equals("LV_Name_Label"))
				t.GetComponent<UILabel>().text = string.Format("{0} Lv.{1}",monData.name,monQueryData.MonLv);
		}

		//독 이미지 표시
		if(!monQueryData.isMonPoison)
			UIElementDic["Anchor_Posion"].SetActive(false);
	
		
		SetSliderHp (monQueryData.MonCurHp, monQueryData.MonMaxHp);
	}
	
	
	/// <summary>
	/// Shows the current HP and the max HP in separate labels and sets the slider to their ratio.
	/// For example, 30 of 120 gives 0.25.
	/// </summary>
	void SetSliderHp(int curHp, int MaxHP)
	{
		MonHpLabel.text =  string.Format("{0}",curHp);
		MonHpMaxLabel.text =  string.Format("/   {0}",MaxHP);

		float cur = (float)curHp;
		float max = (float)MaxHP;
		MonHpSliderBar.sliderValue = cur/max;
	}
	
	
	/// <summary>
	/// Snaps the scroll view to GridStartPos and restores the clip range, then tweens back to the
	/// saved y.
	/// </summary>
	void SetInitcuq()
	{
		//우선 회력바에 정의돼 있는 이동치를 0으로 아예 제거한다.
		SpringPanel springPanel = ClippedViewPostion.GetComponent<SpringPanel> ();

		if(springPanel != null)
			springPanel.enabled =false;//springpanel이 현제 활성화 되있을때 강제 이동시 다시 되돌아 가서 순서를 이렇게 주었다.
		GridPanel.clipRange = ClipRangeBackUp;
		ClippedViewPostion.transform.localPosition = GridStartPos;
		
		//치우는 Table 만든다.
		Hashtable option = new Hashtable();
		// Only y is tweened, in local space, over 0.3 seconds.
		option.Add("y", LocalPosition.y );
		option.Add("islocal", true);
		option.Add("time", 0.3f);
		option.Add("easetype",InitGridEaseType);
		// The same handler runs on every update and on completion, so the clip window follows the
		// view during the whole tween.
		option.Add("oncomplete","OncompleteTweenInitCuq");
		option.Add("onCompleteTarget", gameObject);
		option.Add ("onupdate", "OncompleteTweenInitCuq");
		option.Add ("onupdatetarget", gameObject);
		iTween.MoveTo (ClippedViewPostion, option);
	}
	
	void OncompleteTweenInitCuq()
	{
		// The clip y becomes the saved clip y minus the view's local y. For example, with a saved
		// y of 0 and the view at -300, the clip y is 300, so the visible window stays over the
		// same screen area.
		GridPanel.clipRange = new Vector4 (GridPanel.clipRange.x, ClipRangeBackUp.y - ClippedViewPostion.transform.localPosition.y , GridPanel.clipRange.z , GridPanel.clipRange.w);
	}
	
	void DataItemListRePosition()
	{
		int i = 0;
		// Stacks rows downward by the grid's cell height, keeping x and z. Row 0 sits at y 0 and
		// row 2 at y -2 × cellHeight; i always equals j.
		float gapy = grid.cellHeight;
		for (int j = 0; j < DataItemList.Count; j++)
		{
			Transform square = DataItemList[j].transform;
			float localPositionZ = square.localPosition.z;
			square.localPosition = new Vector3 (square.localPosition.x, -gapy * i, localPositionZ);
			i++;			
		}
	}
	
	void OnBtnDetail(GameObject obj)
	{
		// Restarts the row's scale tween as tap feedback before the scene changes.
		obj.GetComponent < TweenScale > ().Reset();
		obj.GetComponent < TweenScale > ().enabled = true;
		
		//get buddy idex from index
		int friendKey = obj.GetComponent<ItemStorage>().FriendKey;
		
		BtnSecenLoadManager btnSecen = FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;

		// A friend key of 0 opens USER_PROFILE with no request form; any other key requests
		// BUDDYPROFILE with that key as datakey.
		if(friendKey == 0)
		{
			MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.USER_PROFILE,btnSecen.PlayListOutAnimation, null,EventLoaFirendProFileSceneListener);
		}
		else
		{
			JSONClass jsonClass 	= new JSONClass();
			string test1 = friendKey.ToString();
			
			jsonClass.Add("datakey",test1);
			
			WWWForm form = MakeProtocol.MakeData(HttpProtocol.Firend_ProFile_Req,jsonClass);
			
			MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.BUDDYPROFILE,btnSecen.PlayListOutAnimation, form,EventLoaFirendProFileSceneListener);
			AudioController.PlayEx (SoundNameExtern.get_item_c);
		}
	}
	
	void EventLoaFirendProFileSceneListener(string wwwText)
	{
		LocalPosition = new Vector3 (ClippedViewPostion.transform.localPosition.x,ClippedViewPostion.transform.localPosition.y,ClippedViewPostion.transform.localPosition.z);

		DataItemList.GridMoveAnimation();
	}

	void OnAllLikeMessage()
	{
		// The popup is parented to Lobby_Popup_Anchor, and the main panels stay hidden until a
		// cancel or a successful send restores them.
		Edit_Message_Popup = Extensions.AddChildToParentTypeNGUI ("Prefabs/Pops/EditMessagePopupWindow", UIElementDic ["Lobby_Popup_Anchor"]);
		
		string msgTitle = EtcTextManager.GetEtcText (InfoText.LABEL_248);
		
		Edit_Message_Popup.GetComponent<EditMsgPopupMgr> ().SetInitInput(msgTitle,EditBoxType.Like_box,EditOnConfirm, EditOnCancle);
		
		UIElementDic ["Anchor_Child_1"].SetActive (false);
		UIElementDic ["PannelWindow"].SetActive (false);
	}
	
	void EditOnConfirm(string str)
	{
		JSONClass jsonClass 	= new JSONClass();
		
		string Count = null;
		string OutMessage = str;
		// Uses the same filter as CheckAllLikeBtnAble, so datacnt equals the number of entries
		// added under frirequestlist.
		List<int> TestData = new List<int> ((from MonBattleHistoryData obj in QueryDataManager.monBattleHistory.HistoryData
		                                     select obj.friend_uniqe_idx).Distinct());
		TestData = TestData.FindAll (obj=> obj>0);
						
		Count = TestData.Count.ToString ();
		
		jsonClass.Add("datacnt",Count);
		jsonClass.Add("say",OutMessage);
		
		for (int i = 0; i < TestData.Count; i++)
		{
			// Adds one object with a friendkey to the frirequestlist array for each key, at index
			// i.
			jsonClass["frirequestlist"][i]["friendkey"] = TestData [i].ToString();
		}
		
		WWWForm form = MakeProtocol.MakeData(HttpProtocol.All_Cheer_Msg_Send_Req,jsonClass);
		SimpleConnecter.Instance.ReqSeverMsg (HttpProtocol.All_Cheer_Msg_Send_Req, ReqAllCheerSendMsg,form, true);
	}
	
	void EditOnCancle()
	{
		UIElementDic ["Anchor_Child_1"].SetActive (true);
		UIElementDic ["PannelWindow"].SetActive (true);
	}

	void ReqAllCheerSendMsg(string wwwText)
	{
		SimpleJSON.JSONNode resultjson = wwwText.GetJSJONData ();
		int status = resultjson.GetRevStatus ();
		
		
		// On status 100, the code shows a message, clears the back-button popup handler, destroys
		// the popup and restores the panels. Status 400 shows a warning and leaves the popup open.
		// Other statuses are not handled here.
		if (status == 100)
		{
			
			int userStuffPointue = 0;
			
			// For the CLIENT_ONNY server type, the response is not read for points and the plain
			// success message is shown.
			if(DevSetting.serverType == ServerType.CLIENT_ONNY)
			{
				Extensions.SetPopToSetMessage (InfoText.LIKE_MSG_SEND_OK,MSG_POP_TYPE.info);
			}
			else
			{
				userStuffPointue = resultjson ["data"] ["revstuffpoint"].AsInt;
				
				// A positive revstuffpoint is formatted into the success message; zero or a
				// missing value falls back to the plain message.
				if(userStuffPointue > 0)
				{	//획득한 포인트가 있다면
					string message = string.Format(EtcTextManager.GetEtcText (InfoText.LIKE_MSG_SEND_OK_AND_RECEIVE_POINT),userStuffPointue);
					Extensions.SetPopToSetMessage (message ,MSG_POP_TYPE.info);							
				}
				else
				{
					Extensions.SetPopToSetMessage (InfoText.LIKE_MSG_SEND_OK,MSG_POP_TYPE.info);
				}
			}
			
			AppExitForAndroid.ClearOnBackPopBtn();
			Destroy (Edit_Message_Popup);
			UIElementDic ["Anchor_Child_1"].SetActive (true);
			UIElementDic ["PannelWindow"].SetActive (true);
		}
		else if(status == 400)
		{
			Extensions.SetPopToSetMessage (InfoText.LIKE_MSG_SEND_FAIL, MSG_POP_TYPE.Warning);
		}
	}
}
