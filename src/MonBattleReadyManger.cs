/*
 * Runs the screen shown before a monster battle. Start sets up the weapon slot, the soul and
 * stamina managers and the popup manager, then collects tagged buttons and UI elements into two
 * dictionaries keyed by GameObject name, which every later method uses. Because of this, RegistBtn
 * and GetUIElementList must run before UISetBasic. Button presses go through BtnRunAction to
 * toggles for the potion capsule and the soul power stone, whose states in posionState and
 * isUsedSoulPowerStone are sent with the battle request. The battle reply either plays a start
 * animation and schedules the scene change, or turns each failure status into a warning. A second
 * path edits a cheer message, fetches the friend list and sends the message to every friend key.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using SimpleJSON;

public class MonBattleReadyManger : MonoBehaviour {
	/// <summary>
	/// Taken from this same GameObject in Start; MoveBattleScene counts the weapons in its
	/// currently shown slot set.
	/// </summary>
	private WeaponSlot myWeaponSlot;

	/// <summary>
	/// Delay in seconds between a successful battle reply and the Invoke of GoBattleScene, so the
	/// start animation can play first.
	/// </summary>
	public float BattleStartActionTime = 3;
	public GamePopMgr game_pop_mrg;
	
	/// <summary>
	/// Buttons tagged "bt_element", keyed by GameObject name; Dictionary.Add throws if two tagged
	/// objects share a name.
	/// </summary>
	Dictionary<string , GameObject> BtnObj = new Dictionary<string , GameObject > (); 
	/// <summary>
	/// Objects tagged "element", keyed by name. The hide and show methods index it directly, so a
	/// missing name throws KeyNotFoundException.
	/// </summary>
	Dictionary<string , GameObject> UIElementDic = new Dictionary<string , GameObject > ();
	
	PosionState posionState;
	/// <summary>
	/// Toggled by OnClickSoulStone and sent as "isusesoulpowerstone" when the battle starts.
	/// </summary>
	bool isUsedSoulPowerStone = false;
	
	GameObject ReadyMon;
	GameObject Edit_Message_Popup;
	/// <summary>
	/// Holds the edited cheer text between EditOnConfirm and the friend-list reply, where
	/// SendAllMsg reads it.
	/// </summary>
	string sendMsg;

	#region 상단UI
	UISlider MonHpSliderBar;
	UILabel MonHpLabel;
	UILabel MonHpMaxLabel;
	#endregion

	/// <summary>
	/// Only one buy popup is kept; showStoneBuyPop destroys any previous one before creating
	/// another.
	/// </summary>
	GameObject YesNoPop;
	
	GameObject AppearMon;
	GameObject msg_pop;
	
	
	#region BasicMethod
	void Start () {
		Extensions.SetScreenAndAudioController ();
		// When no current scene is recorded, this scene is registered with data so that later
		// scene lookups find an entry.
		if(SceneManager.GetCurrentSceneInfo () == SCENE_INFO.NONE){
			SceneManager.SetCurrentScene(SCENE_INFO.MON_BATTLE_READY_MOVE_SCENE,null);
			SceneManager.SetData(SCENE_INFO.MON_BATTLE_READY_MOVE_SCENE,"testData");
		}
		WeaponManager.Instance.SetWeaponManager(); 				// 무기매니저가없다면만듦.
		GPlayer.LoadPlayerBasicInfoValue ();
		myWeaponSlot = GetComponent<WeaponSlot>();
		myWeaponSlot.MakeSlotSet(SCENE_INFO.MON_BATTLE_READY_MOVE_SCENE,false,false,false);
		GameObject.Find ("BT_Soul").GetComponent<SoulManager> ().RunSoulManager ();
		GameObject.Find ("BT_Stamina").GetComponent<StminaManager> ().RunStminaManager ();
		game_pop_mrg.SetGamePopMrg();
		
		// Both dictionaries are filled before UISetBasic reads them; they are filled before
		// anything is hidden, so elements that UISetBasic deactivates stay reachable by name.
		RegistBtn ();
		GetUIElementList ();
		UISetBasic ();
		PlayBGM ();
	}
	
	/// <summary>
	/// Only the two awakened and two transcended monster types change the music; for any other type
	/// the current track is left alone.
	/// </summary>
	private void PlayBGM(){
		MonsterData monData = QueryDataManager.monBattleReady.MonData;
		AudioObject curMusic = AudioController.GetCurrentMusic ();
		
		if(monData.monType == MonsterType.Arousal_Human 		// 각성인간
		   || monData.monType == MonsterType.ArousalBeast 	// 각성짐승
		   || monData.monType == MonsterType.Transcendence_Human // 초월인간
		   || monData.monType == MonsterType.Transcendence_Beast) // 초월짐승
		{
			if(curMusic != null)
			{
				// Restarts only when a different track is playing, so an already running special
				// loop is not cut off.
				if(curMusic.audioID.Equals(SoundNameExtern.SpecialBattleBGLoop) == false)
				{
					AudioController.StopAll();
					AudioController.PlayMusic(SoundNameExtern.SpecialBattleBGLoop);
				}
			}
			else
			{
				AudioController.PlayMusic(SoundNameExtern.SpecialBattleBGLoop);
			}

			// The placement check fires only for a level 1 monster at full HP. PlayBGM is called
			// again from ReqBattleScene, so the check can run a second time at battle start.
			if(QueryDataManager.monBattleReady.MonLv == 1 && QueryDataManager.monBattleReady.MonCurHp == QueryDataManager.monBattleReady.MonMaxHp)
				FiveRocksPlaceMentManager.Instance.CheckPlaceMent(FiveRockPlaceMentTag.FirstRebonMonster,new FiveRocksPlaceMentManager.EventHandler(onFiveRockReward));

		}
	}
	
	/// <summary>
	/// Parses a reward string of the form "index|count", splitting on the '|' character. For
	/// example, "9500|3" gives itemIdx 9500 and itemCnt 3, which adds 3 to SoulPowerUpItemCount and
	/// refreshes the visible count label.
	/// </summary>
	private void onFiveRockReward(string result){
		
		if(result != null){
			
			string[] reward = result.Split ("|"[0]);
			if(reward != null){
				if(reward[0].Contains("cashitem")){
					
				}
				else
				{
					// Convert.ToInt32 throws FormatException if either part is not numeric.
					int itemIdx = Convert.ToInt32(reward[0]);
					int itemCnt = Convert.ToInt32(reward[1]);
					ItemSheet itemSheet = DataManager.ItemSheetList.Find(obj => obj.Idx == itemIdx);
					if(itemSheet != null){
						if(itemSheet.Idx == 11000 || 			// 포션
						   itemSheet.Idx == 11001)				// 슈퍼포션
						{ // 슈퍼포션
						}
						else if(itemSheet.Idx == 9700 ||	// 시공의틈 초기화 쿠폰
						        itemSheet.Idx == 44000 ||		// 변신시재신청스크롤
						        itemSheet.Idx == 44001 ||
						        itemSheet.Idx == 44002) 
						{
						}
						else if(itemSheet.Idx == 9600) // 재물 소환
						{ // 재물소환
						}
						else if(itemSheet.Idx == 9500) // 용아석20%추가
						{
							GPlayer.SoulPowerUpItemCount += itemCnt;
							UIElementDic["CurNum_Label"].GetComponent<UILabel>().text = GPlayer.SoulPowerUpItemCount.ToString();
						}
						else if(itemSheet.Idx == 9100) // 이벤트 포션 파괴력증가
						{ // 이벤트 포션
						}
						else if(itemSheet.Idx == 9000) // 수명2일증가
						{
						}
						else if(itemSheet.Idx == 9001)
						{
						}   // 인원3명 증가
					}
				}	
			}	
		}		
	}
	
	/// <summary>
	/// Every active object with the "bt_element" tag is stored by name and gets BtnRunAction added
	/// to its onPress. The Android back button is also bound to MoveBackScene.
	/// </summary>
	void RegistBtn(){
		GameObject[] objects = GameObject.FindGameObjectsWithTag ("bt_element");
		objects.ToList ().ForEach (obj => {
			BtnObj.Add (obj.name,obj);
			UIEventListener.Get (obj).onPress += this.BtnRunAction;
		});
		AppExitForAndroid.SetOnMainBackBtn(MoveBackScene);
	}
	
	void BtnRunAction(GameObject go, bool isPress){
		// NGUI's onPress fires on both press and release. Returning on release makes each action
		// run once per tap.
		if (isPress == false) {
			return;
		}
		string name = go.name;
		
		// Names that match no case are ignored.
		switch (name) {
		case "BT_Back":
			MoveBackScene();
			break;
		case "BT_Battle":
			MoveBattleScene();
			break;
		case "BT_BattleHistory":
			MoveBattleHistoryScene();
			break;
		case "BT_Posion":
			OnClickPosion();
			break;
		case "BT_SoulStone":
			OnClickSoulStone();
			break;
		case "Btn_FightingHistory":
			OnBtnMoveSendFightingHistory();
			break;
		case "Btn_SendFightingMsg":
			OnAllLikeMessage();
			break;
		}
	}
	
	#endregion
	
	#region BtnAction

	/// <summary>
	/// Hides the main UI anchor while the edit popup is open. The anchor is shown again by
	/// EditOnCancle, by the zero-friend branch of reqFriendInfo, or by ReqAllCheerSendMsg.
	/// </summary>
	void OnAllLikeMessage(){
		UIElementDic ["UI_Anchor"].SetActive (false);
		Edit_Message_Popup = Extensions.AddChildToParentTypeNGUI ("Prefabs/Pops/EditMessagePopupWindow",PopUpSeq.seq_2);
		
		string initStr = null;
		MonsterData monData = QueryDataManager.monBattleReady.MonData;
		// The default text depends on the monster tier: LABEL_283 for awakened types, LABEL_284
		// for transcended types, and LABEL_285 for everything else.
		if(monData.monType == MonsterType.Arousal_Human			// 각성인간
		   || monData.monType == MonsterType.ArousalBeast){		// 각성짐승
			initStr = EtcTextManager.GetEtcText(InfoText.LABEL_283);
		}
		else if(monData.monType == MonsterType.Transcendence_Human // 초월인간
		        || monData.monType == MonsterType.Transcendence_Beast) // 초월짐승
		{
			initStr = EtcTextManager.GetEtcText(InfoText.LABEL_284);
		}
		else{
			initStr = EtcTextManager.GetEtcText(InfoText.LABEL_285);
		}
		Edit_Message_Popup.GetComponent<EditMsgPopupMgr> ().SetInitInput (initStr, EditBoxType.Like_box,EditOnConfirm, EditOnCancle);
	}
	
	/// <summary>
	/// A null string shows a warning and leaves the popup open. Otherwise two text substitutions
	/// are applied, and the friend list is requested before anything is sent.
	/// </summary>
	void EditOnConfirm(string str){
		if ( str == null ) {
			Extensions.SetPopToSetMessage(InfoText.LABEL_LIKE_MSG_EMPTY , MSG_POP_TYPE.Warning);
			return;
		}
		sendMsg = str;
		sendMsg = sendMsg.Replace(  EtcTextManager.GetEtcText(InfoText.LABEL_286) , EtcTextManager.GetEtcText(InfoText.LABEL_287) );
		sendMsg = sendMsg.Replace(  EtcTextManager.GetEtcText(InfoText.LABEL_288) , EtcTextManager.GetEtcText(InfoText.LABEL_289) );
		WWWForm postData = MakeProtocol.MakeData (HttpProtocol.FirendList_Req);
		SimpleConnecter.Instance.ReqSeverMsg (HttpProtocol.FirendList_Req, reqFriendInfo, postData,true);
	}
	
	/// <summary>
	/// Only status 100 is handled. Each friendlist entry becomes a FirendListData that is added to
	/// friendScendData, which SendAllMsg later reads.
	/// </summary>
	void reqFriendInfo(string wwwText){
		JSONNode jsonNode = Extensions.GetJSJONData (wwwText);
		int status = Extensions.GetRevStatus (jsonNode);
		if(status == 100){
			int curfriendcnt = jsonNode["data"]["curfriendcnt"].AsInt;
			for (int i = 0; i < jsonNode["data"]["friendlist"].Count; i++) {
				int friendkey = jsonNode["data"]["friendlist"][i]["friendkey"].AsInt;
				int wepidx = jsonNode["data"]["friendlist"][i]["wepidx"].AsInt;
				int curcharidx = jsonNode["data"]["friendlist"][i]["chartypeidx"].AsInt;
				string name = jsonNode["data"]["friendlist"][i]["name"];
				string say = jsonNode["data"]["friendlist"][i]["say"];
				int lv = jsonNode["data"]["friendlist"][i]["lv"].AsInt;
				int friendCnt = jsonNode["data"]["friendlist"][i]["curfriendcnt"].AsInt;
				int curmaxfrinedcnt = jsonNode["data"]["friendlist"][i]["curmaxfriendcnt"].AsInt;
				string lastplaydate = jsonNode["data"]["friendlist"][i]["lastplaydate"];
				int friendship = jsonNode["data"]["friendlist"][i]["friendshiprate"].AsInt;
				int wepLv = jsonNode["data"]["friendlist"][i]["weplv"].AsInt;
				bool IsLegend = jsonNode["data"]["friendlist"][i]["islegend"].AsBool;
				// friendshiprate is cast straight to the FriendShip enum with no range check.
				FriendShip friendship_type = (FriendShip)friendship;
				
				FirendListData friendListData= new FirendListData(friendkey, wepidx, curcharidx, name, lv, say, friendCnt, curmaxfrinedcnt, lastplaydate, friendship_type,null , IsLegend , wepLv );
				QueryDataManager.friendScendData.AddFirendListData (friendListData);
			}

			// Uses the top-level curfriendcnt, not the length of the list, to decide whether to
			// send. With zero friends, the popup is removed and a warning is shown.
			if (curfriendcnt > 0) {
				SendAllMsg();
			}
			else {
				DestroyObject(Edit_Message_Popup);
				UIElementDic["UI_Anchor"].SetActive(true);
				Extensions.SetPopToSetMessage(InfoText.NO_HAVE_SEND_MSG_FRIEND , MSG_POP_TYPE.Warning);
			}
		}
	}
	
	/// <summary>
	/// Builds the "send to all" packet from every friend key held in friendScendData.
	/// </summary>
	void SendAllMsg(){
		JSONClass sendMsgPacket = new JSONClass ();
		
		string datecnt = null;
		string say = sendMsg;
			
		// Distinct removes repeated keys and the filter drops keys of 0 or less. For example, keys
		// [5,5,0,7] become [5,7], so datacnt is "2".
		List<int> userIdxList = QueryDataManager.friendScendData.FirendData.Select(arg => arg.friend_uniqe_idx).Distinct().ToList();
		userIdxList = userIdxList.FindAll(obj=>obj>0);
		
		datecnt = userIdxList.Count.ToString();
		
		sendMsgPacket.Add ("datacnt", datecnt);
		sendMsgPacket.Add ("say", say);
		
		
		for (int i = 0; i < userIdxList.Count; i++) {
			// Each kept key is written as frirequestlist[i].friendkey, in the same order as
			// userIdxList.
			sendMsgPacket["frirequestlist"][i]["friendkey"] = userIdxList[i].ToString();
		}
		
		WWWForm postData = MakeProtocol.MakeData (HttpProtocol.All_Cheer_Msg_Send_Req, sendMsgPacket);
		SimpleConnecter.Instance.ReqSeverMsg (HttpProtocol.All_Cheer_Msg_Send_Req, ReqAllCheerSendMsg, postData,true);
	}
	
	void EditOnCancle(){
		UIElementDic ["UI_Anchor"].SetActive (true);
	}
	
	/// <summary>
	/// On status 100, a client-only server type always shows the plain success text. Otherwise
	/// revstuffpoint picks between the success text and a formatted text that includes the points
	/// received.
	/// </summary>
	void ReqAllCheerSendMsg(string wwwText){
		JSONNode jsonNode = Extensions.GetJSJONData (wwwText);
		int status = Extensions.GetRevStatus (jsonNode);
		if(status == 100){
			int stuffpoint = 0;
			if(DevSetting.serverType == ServerType.CLIENT_ONNY){
				Extensions.SetPopToSetMessage(InfoText.LIKE_MSG_SEND_OK , MSG_POP_TYPE.info);
			}
			else{
				stuffpoint=jsonNode["data"]["revstuffpoint"].AsInt;
				
				if(stuffpoint>0){
					string msg = string.Format(EtcTextManager.GetEtcText(InfoText.LIKE_MSG_SEND_OK_AND_RECEIVE_POINT),stuffpoint);
					Extensions.SetPopToSetMessage(msg , MSG_POP_TYPE.info);
				}
				else{
					Extensions.SetPopToSetMessage ( InfoText.LIKE_MSG_SEND_OK , MSG_POP_TYPE.info);
				}	
			}
			// The back-button popup binding is cleared and the edit popup is destroyed only on
			// success. On status 400 the popup stays open.
			AppExitForAndroid.ClearOnBackPopBtn();
			DestroyObject( Edit_Message_Popup );
		}
		else if(status == 400){
			Extensions.SetPopToSetMessage(InfoText.LIKE_MSG_SEND_FAIL , MSG_POP_TYPE.Warning);
		}
		// The anchor is reactivated for every status, success or not.
		UIElementDic ["UI_Anchor"].SetActive (true);
	}
	
	private void OnBtnMoveSendFightingHistory()
	{
		AudioController.PlayEx (SoundNameExtern.get_item_c);
		MoveSceneCtrl.Instance.ReqSceneMove (SCENE_INFO.CHEERHISTORY, null, null);
	}

	#endregion

	#region InitMethod
	/// <summary>
	/// Same collection as RegistBtn but for the "element" tag, with no listeners attached.
	/// </summary>
	void GetUIElementList(){
		GameObject[] objects = GameObject.FindGameObjectsWithTag ("element");
		objects.ToList ().ForEach (obj => {
			UIElementDic.Add (obj.name,obj);
		});
	}
	
	/// <summary>
	/// Builds the initial screen: the HP bar, two countdowns, both toggles in their unused state,
	/// the idle monster and the history button.
	/// </summary>
	void UISetBasic(){
		MonBattleReadySceneData sceneData = QueryDataManager.monBattleReady;
		UISetHpBar (sceneData);

		// 잔여시간 
		UILabel remain_lavel = UIElementDic ["Mon_Remain_Time"].GetComponent <UILabel>();
		MonoTimeChecker time_checker = UIElementDic ["Mon_Remain_Time"].GetComponent <MonoTimeChecker>();
		// The monster waiting-time countdown gets no completion callback.
		time_checker.SetTimeCheckerAll(QueryDataManager.monBattleReady.MonWaitingTime, null, remain_lavel);

		// 포션 사용시간
		UILabel potion_remain_lavel = UIElementDic ["Posion_Remain_Time"].GetComponent <UILabel>();
		MonoTimeChecker potion_time_checker = UIElementDic ["Posion_Remain_Time"].GetComponent <MonoTimeChecker>();
		// The potion countdown is given SetEnablePosionBtn as its callback, which resets the
		// capsule time and refreshes the potion button.
		potion_time_checker.SetTimeCheckerAll(GPlayer.RemainPosionCapsuleTime, SetEnablePosionBtn, potion_remain_lavel);

		SetSoulPowerStone (false);
		SetPosionBtn (false); // 포스번 버튼 처리		
		SetMonster (); //몬스터 속성 변경
		SetBattleHistory ();
		if(!sceneData.isMonPoison)
			UIElementDic["IsPoison"].SetActive(false);	// 중독불가 텍스트
	}
	
	/// <summary>
	/// The history button is hidden while current HP equals max HP.
	/// </summary>
	void SetBattleHistory() {
		if(QueryDataManager.monBattleReady.MonCurHp == QueryDataManager.monBattleReady.MonMaxHp){
			BtnObj ["BT_BattleHistory"].SetActive (false);
		}
	}
	
	/// <summary>
	/// Picks the HP bar prefab by monster tier (A for normal and scenario types, B for awakened, C
	/// for transcended). It then walks the prefab's children by name to cache the labels and slider
	/// that SetSliderHp writes to.
	/// </summary>
	void UISetHpBar(MonBattleReadySceneData sceneData){
		string hpBarPath = null;
		GameObject anchorHpBar = UIElementDic ["Anchor_HPBar"];
		MonsterData monData = sceneData.MonData;
		
		if(monData.monType == MonsterType.Normal_Beast ||			 // 일반짐승
		   monData.monType == MonsterType.Normal_Human ||			 // 일반인간
		   monData.monType == MonsterType.ScenarioMob){
			hpBarPath = "Prefabs/UI_PreBattle/MonsterHPA";
		}
		else if(monData.monType == MonsterType.Arousal_Human ||		// 각성인간
		        monData.monType == MonsterType.ArousalBeast ){		// 각성짐승
			hpBarPath = "Prefabs/UI_PreBattle/MonsterHPB";
		}
		else if(monData.monType == MonsterType.Transcendence_Human ||
		        monData.monType == MonsterType.Transcendence_Beast){
			hpBarPath = "Prefabs/UI_PreBattle/MonsterHPC";
		}
		
		GameObject hpBar = Extensions.AddChildToParentTypeNGUI (hpBarPath, anchorHpBar);
		// GetComponentsInChildren includes the root transform, so a name match on the root itself
		// is also handled.
		Transform[] trans = hpBar.GetComponentsInChildren <Transform>();
		
		foreach (Transform child in trans) {
			if(child.name.Equals("Hp_Label")){ 						// 수치
				MonHpLabel = child.GetComponent<UILabel>();	
			}else if(child.name.Equals("Hp_LabelMax")){ 			// 최대수치
				MonHpMaxLabel = child.GetComponent<UILabel>();	
			}else if(child.name.Equals("MonsterHP_Slider")){		// 체력바 
				MonHpSliderBar = child.GetComponent<UISlider>();	
			}else if(child.name.Equals("MonsterHP_SliderAni")){		// 체력바
				UISlider MonHpSliderBarAni = child.GetComponent<UISlider>();	
				// The animated slider starts empty; only MonsterHP_Slider reflects the real ratio.
				MonHpSliderBarAni.sliderValue = 0;
			}else if(child.name.Equals("LV_Name_Label")){			// 레벨
				child.GetComponent<UILabel>().text = string.Format("{0} Lv.{1}",monData.name,sceneData.MonLv);	
			}else if(child.name.Equals("Back_Black_1") || child.name.Equals("Back_Black_2")){
				child.gameObject.SetActive(false);
				
			}
		}
		SetSliderHp (sceneData.MonCurHp, sceneData.MonMaxHp);
	}
		
	/// <summary>
	/// Writes both labels and the slider ratio. For example, 750 and 1000 give "750", "/   1000"
	/// and a slider value of 0.75. The battle reply uses 0 here to show an empty bar.
	/// </summary>
	void SetSliderHp(int curHp , int MaxHP){
		MonHpLabel.text = string.Format ("{0}",curHp);
		MonHpMaxLabel.text = string.Format ("/   {0}",MaxHP);
		float curF = (float)curHp;
		float maxF = (float)MaxHP;
		
		MonHpSliderBar.sliderValue = (curF / maxF);
	}

	/// <summary>
	/// With at least one stone the button toggles the stone on or off; with none it opens the buy
	/// popup instead.
	/// </summary>
	void OnClickSoulStone(){
		if (GPlayer.SoulPowerUpItemCount > 0) {
			if(isUsedSoulPowerStone == false){
				SetSoulPowerStone(true);
			}
			else{
				SetSoulPowerStone(false);
			}
		} 
		else {
			showStoneBuyPop();
		}
	}
	public void showStoneBuyPop(){
		if (YesNoPop != null) {
			DestroyObject (YesNoPop);
		}

		// The popup is parented under "PopUp_AppExit" and registered so the Android back button
		// closes it.
		GameObject root = GameObject.Find ("PopUp_AppExit");
		YesNoPop = Extensions.AddChildToParentTypeNGUI ("Prefabs/Pops/SoulStoneBuyPop", root);
		YesNoPop.GetComponent<YesNoMsgPop>().SetMsgPop(EtcTextManager.GetEtcText(InfoText.LABEL_SOULSTONE_BUY), BtnYes, BtnNo, SoundNameExtern.click_equip, SoundNameExtern.click_clear);
		AppExitForAndroid.SetOnBackPopBtnGameObject (YesNoPop);
	}
	public void BtnYes(){
		Destroy (YesNoPop);
		// Yes closes the popup and moves to the item shop; No only closes it.
		MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.ITEM_SHOP, null);
	}
	public void BtnNo(){
		Destroy (YesNoPop);
	}

	/// <summary>
	/// Stores the flag and swaps between the effect view (on) and the count view (off). For
	/// example, 2 stones with a max of 5 show "2" and "/5".
	/// </summary>
	void SetSoulPowerStone(bool _isUsed){
		isUsedSoulPowerStone = _isUsed;
		if(!_isUsed){
			UIElementDic["Anchor_SoulStone_Eff"].SetActive(false);
			UIElementDic["SoulStone_Eff_Label"].SetActive(false);
			UIElementDic["SoulStone_IsOff"].SetActive(true);
			UIElementDic["CurNum_Label"].SetActive(true);
			UIElementDic["MaxNum_Label"].SetActive(true);	
			UIElementDic["SoulStone_Item_Label"].SetActive(true);	
			
			UIElementDic["CurNum_Label"].GetComponent<UILabel>().text = GPlayer.SoulPowerUpItemCount.ToString();
			UIElementDic["MaxNum_Label"].GetComponent<UILabel> ().text = string.Format("/{0}",GPlayer.MaxSoulPowerUpItemCount);
			UIElementDic["IsSoulstoneOn"].SetActive(false);
		}else{
			UIElementDic["Anchor_SoulStone_Eff"].SetActive(true);
			UIElementDic["SoulStone_Eff_Label"].SetActive(true);
			UIElementDic["IsSoulstoneOn"].SetActive(true);
			
			UIElementDic["SoulStone_Item_Label"].SetActive(false);	
			UIElementDic["SoulStone_IsOff"].SetActive(false);
			UIElementDic["CurNum_Label"].SetActive(false);
			UIElementDic["MaxNum_Label"].SetActive(false);			
		}
	}
	
	void OnClickPosion(){
		// When the monster can be poisoned and the capsule is ready (remaining time 0 or less), a
		// duplicate-use warning is shown instead of toggling.
		if (QueryDataManager.monBattleReady.isMonPoison && GPlayer.RemainPosionCapsuleTime <= 0) {
			Extensions.SetPopToSetMessage(InfoText.LABEL_CANNOT_USED_DUPLICATE,MSG_POP_TYPE.Warning);
			return;
		}
		
		// Toggles between used and a recomputed unused state.
		if (posionState == PosionState.used) {
			SetPosionBtn (false);
		} else {
			SetPosionBtn (true);
		}
		
		
	}
	
	/// <summary>
	/// Resolves posionState and then shows the matching elements. With isUsed false: not the
	/// player's monster gives Hide, capsule time 0 or less gives fill, and time above 0 gives
	/// Charging. With isUsed true, only the player's own monster with a ready capsule becomes used;
	/// in any other case the previous state is kept and redrawn.
	/// </summary>
	void SetPosionBtn(bool isUsed){
		if (isUsed == false) {
			if (QueryDataManager.monBattleReady.isMyMonster == false) {
				posionState = PosionState.Hide;
			} else if (QueryDataManager.monBattleReady.isMyMonster == true && GPlayer.RemainPosionCapsuleTime <= 0) {
				posionState = PosionState.fill;
			} else if (QueryDataManager.monBattleReady.isMyMonster == true && GPlayer.RemainPosionCapsuleTime > 0) {
				posionState = PosionState.Charging;
			}
		} else {
			if (QueryDataManager.monBattleReady.isMyMonster == true && GPlayer.RemainPosionCapsuleTime <= 0) {
				posionState = PosionState.used;
			}
		}
		
		// Hide deactivates the whole button; BtnObj still holds its reference.
		if (posionState == PosionState.Hide) {
			BtnObj["BT_Posion"].SetActive(false);
		} else if (posionState == PosionState.Charging) {
			UIElementDic ["Anchor_Posion_Eff"].SetActive (false);
			UIElementDic ["ChargeComplete_Label"].SetActive (false);
			UIElementDic ["Posion_Eff_Label"].SetActive (false);
			UIElementDic ["Posion_IsOff"].SetActive (true);
			UIElementDic ["Posion_Remain_Time"].SetActive (true);
			UIElementDic ["IsCharging_Label"].SetActive (true);
			UIElementDic ["IsPoisonOn"].SetActive (false);
		} else if (posionState == PosionState.fill) {
			UIElementDic ["Anchor_Posion_Eff"].SetActive (false);
			UIElementDic ["IsCharging_Label"].SetActive (false);
			UIElementDic ["Posion_Eff_Label"].SetActive (false);
			UIElementDic ["Posion_Remain_Time"].SetActive (false);
			UIElementDic ["Posion_IsOff"].SetActive (true);
			UIElementDic ["ChargeComplete_Label"].SetActive (true);
			UIElementDic ["IsPoisonOn"].SetActive (false);
		} else if (posionState == PosionState.used) {
			UIElementDic ["ChargeComplete_Label"].SetActive (false);
			UIElementDic ["IsCharging_Label"].SetActive (false);
			UIElementDic ["Posion_Remain_Time"].SetActive (false);
			UIElementDic ["Posion_IsOff"].SetActive (false);
			
			UIElementDic ["Anchor_Posion_Eff"].SetActive (true);
			UIElementDic ["Posion_Eff_Label"].SetActive (true);
			UIElementDic ["IsPoisonOn"].SetActive (true);
		}
	}
	
	#endregion
	
	/// <summary>
	/// Loads the monster prefab under Anchor_Monster and holds it in the idle pose. ReqBattleScene
	/// destroys it when the battle starts.
	/// </summary>
	void SetMonster(){
		ReadyMon = LoadAB.Instance.LoadBattleMonster (QueryDataManager.monBattleReady.MonData.battleReady_prefabs, UIElementDic ["Anchor_Monster"]);
		ReadyMon.GetComponent<SetMonsterValue> ().IdleStateChange = false;
		ReadyMon.GetComponent<SetMonsterValue> ().state = MonAniState.Idle_normal;
	}
	
	#region MethodAction
	/// <summary>
	/// The scene loader is looked up at call time with FindObjectOfType.
	/// </summary>
	void MoveBackScene(){
		BtnSecenLoadManager BtnLoadManager = FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;
		BtnLoadManager.MoveBackScene (null);
	}
	
	/// <summary>
	/// Sends the warkey with the history request, and the scene move plays the list's out animation
	/// before leaving.
	/// </summary>
	void MoveBattleHistoryScene(){
		
		BtnSecenLoadManager BtnLoadManager = FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;
		JSONClass sendMsgPacket = new JSONClass ();
		string warkey = QueryDataManager.monBattleReady.warkey.ToString ();
		sendMsgPacket.Add ("warkey", warkey);
		
		WWWForm postData = MakeProtocol.MakeData (HttpProtocol.Mon_Battle_History_Req, sendMsgPacket);
		
		MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.MON_BATTLE_HISTORY,BtnLoadManager.PlayListOutAnimation,postData);
	}
	
	/// <summary>
	/// Counts the weapons with wepKey above 0 in the shown slot set. With none, a warning is shown
	/// and no request is sent.
	/// </summary>
	void MoveBattleScene(){
		
		int slotitemcount = 0;
		
		
		myWeaponSlot.SlotSetList [myWeaponSlot.ShowSlotNum].ForEach (obj => {
			if (obj.wepKey > 0)
			{
				slotitemcount++;
			}
		} );
				
		
				
		if (slotitemcount == 0) {
			Extensions.SetPopToSetMessage(InfoText.LABEL_BATTLE_ERROR_NO_HAVE_SET_WEP , MSG_POP_TYPE.Warning);
		} else {

			JSONClass sendMsgPacket = new JSONClass ();
			string warkey = QueryDataManager.monBattleReady.warkey.ToString ();
			// Both flags are sent as the strings "true" or "false". The capsule counts as used
			// only in the used state.
			string isposioncapsule = posionState == PosionState.used ? "true" : "false";
			string isSoulPowerStone = isUsedSoulPowerStone ? "true" : "false";
			sendMsgPacket.Add ("isuseposioncapsule", isposioncapsule);
			sendMsgPacket.Add ("isusesoulpowerstone", isSoulPowerStone);			
			sendMsgPacket.Add ("warkey", warkey);
			
			WWWForm postData = MakeProtocol.MakeData (HttpProtocol.Mon_Battle_Play_Req, sendMsgPacket);
			SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Mon_Battle_Play_Req,ReqBattleScene,postData,true);
		}
	}
	
	/// <summary>
	/// Handles the battle reply. Status 100 starts the transition; each other known status shows
	/// its own warning and keeps the player on this screen.
	/// </summary>
	void ReqBattleScene(string wwwText ){
		
		JSONNode jsonNode = Extensions.GetJSJONData (wwwText);
		int status = Extensions.GetRevStatus (jsonNode);
		
		
		
		if (status == 100) {

			UIElementDic["UI_Anchor"].SetActive(false);
			// The idle monster is replaced by a copy of the same prefab in the Battle_Start state,
			// placed under the start-action popup's sprite_Anchor.
			Destroy(ReadyMon);
			GameObject appearMoster = Extensions.AddChildToParentTypeNGUI ("Prefabs/CommUI/BattleStartAction", PopUpSeq.seq_2);
			GameObject appearAnchor = appearMoster.transform.FindChild ("sprite_Anchor").gameObject;
			AppearMon = LoadAB.Instance.LoadBattleMonster(QueryDataManager.monBattleReady.MonData.battleReady_prefabs,appearAnchor);
			AppearMon.GetComponent<SetMonsterValue>().IdleStateChange = false;
			AppearMon.GetComponent<SetMonsterValue>().state = MonAniState.Battle_Start;
			
			GameObject bg = GameObject.Find("BG_Sprite");
			UITweener bg_tween = bg.GetComponent<UITweener>();
			bg_tween.Play (true);
			
			PlayBGM();
			
			FiveRocksUnity.FiveRocks.TrackEvent("battleMonster",QueryDataManager.monBattleReady.MonData.name, QueryDataManager.monBattleReady.MonLv);
					
			// The raw reply text is stored as the data for the battle-play scene before the move.
			SceneManager.SetData (SCENE_INFO.MON_BATTLE_PLAY, wwwText);
			// Invoke looks the method up by its name string, so renaming GoBattleScene would stop
			// the scene change without any compile error.
			Invoke("GoBattleScene",BattleStartActionTime);
		}else if(status == 400){
			Extensions.SetPopToSetMessage(InfoText.LABEL_BATTLE_PLAY_ERR_POSION_CAP_TIME_OUT , MSG_POP_TYPE.Warning);
		}else if (status == 401) {
			// Status 401 zeroes the stone count and switches the stone off, so a retry sends
			// "false".
			GPlayer.SoulPowerUpItemCount = 0;
			SetSoulPowerStone(false);
			isUsedSoulPowerStone = false;
			Extensions.SetPopToSetMessage(InfoText.LABEL_BATTLE_PLAY_ERR_SOUL_POWER_NOT_ENOUGH , MSG_POP_TYPE.Warning);
		} else if (status == 402) {
			Extensions.SetPopToSetMessage(InfoText.LABEL_ALREADY_SUBJUGATION , MSG_POP_TYPE.Warning);
			// Statuses 402 and 403 also redraw the HP bar as empty.
			SetSliderHp (0, QueryDataManager.monBattleReady.MonMaxHp);
		} else if(status == 403){
			Extensions.SetPopToSetMessage(InfoText.LABEL_BATTLE_PLAY_ERR_NO_EXIST_MON , MSG_POP_TYPE.Warning);
			SetSliderHp (0, QueryDataManager.monBattleReady.MonMaxHp);
		} else if(status == 404){
			Extensions.SetPopToSetMessage(InfoText.MAX_WEAPON_HAVE_COUNT , MSG_POP_TYPE.Warning);
		} else if(status == 405){
			ShowSoulLessPop();
		} else if(status == 406){
			Extensions.SetPopToSetMessage(InfoText.COST_OVER , MSG_POP_TYPE.Warning);
		}else if(status == 407){ // 소멸함
			// Status 407 shows a message popup whose callback, OnClickGoCI, moves directly to the
			// CI scene.
			msg_pop = Extensions.AddChildToParentTypeNGUI ("Prefabs/Pops/MsgPopupWindow",PopUpSeq.seq_2,true);
			msg_pop.GetComponent<MsgPop> ().setMessageAutoDel (EtcTextManager.GetEtcText(InfoText.LABEL_BATTLE_MON_PERIOD_OVER),OnClickGoCI , MSG_POP_TYPE.Warning);
		} else if (status == 408){
			Extensions.SetPopToSetMessage(InfoText.LABEL_BATTLE_READY_OTHER_USER_BATTING, MSG_POP_TYPE.Warning);
		} else if (status == 409){
			Extensions.SetPopToSetMessage(InfoText.LABEL_BATTLE_READY_MONSTER_DIE, MSG_POP_TYPE.Warning);
		}
	}

	/// <summary>
	/// Status 405 opens the soul popup and runs the first_soul_less tutorial check.
	/// </summary>
	void ShowSoulLessPop(){
		msg_pop = Extensions.AddChildToParentTypeNGUI ("Prefabs/Pops/SoulPopup",PopUpSeq.seq_2,true);
		TutorialManager.Instance.CheckOnceTutorial (TutorialDefine.first_soul_less);
	}
	
	void OnClickGoCI(){
		MoveSceneCtrl.Instance.MoveDirectScene (SCENE_INFO.CI);
	}
	
	void GoBattleScene(){
		MoveSceneCtrl.Instance.MoveDirectScene (SCENE_INFO.MON_BATTLE_PLAY);
	}
	
	/// <summary>
	/// Countdown callback: zeroing the remaining time lets SetPosionBtn resolve to the ready (fill)
	/// state for the player's own monster.
	/// </summary>
	void SetEnablePosionBtn(){
		GPlayer.RemainPosionCapsuleTime = 0;
		SetPosionBtn (false);
	}
	#endregion
}
