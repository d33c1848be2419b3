/*
 * Builds the monster battle result screen from QueryDataManager.monBattleSceneData and moves on
 * when the player taps. Start first caches tagged buttons and elements by name into two
 * dictionaries, and every later lookup needs them. It then fills the labels, shows or hides the
 * event reward, hides the tap button, and either rolls friend suggestions or schedules the tap
 * button with Invoke. A tap on a win goes to the reward scene. A tap on a loss goes to the battle
 * ready scene, or first to the level-up and stat edit popups, whose close sends the same request.
 * After a win a rating prompt may appear, with its state kept in user data as a pipe-separated
 * string.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using SimpleJSON;

public class MonBattleResultManager : MonoBehaviour {
	/// <summary>
	/// Holds the objects tagged "bt_element", keyed by name; a repeated name makes Add throw in
	/// RegistBtn.
	/// </summary>
	private Dictionary<string, GameObject> BtnObj = new Dictionary<string, GameObject>();
	public float ShowWinTouchScreenTime = 1.0f;
	/// <summary>
	/// Delay in seconds before ShowTabScreenBtn runs; every delayed branch of isSetFriendAllMenu
	/// uses it, the win branch included.
	/// </summary>
	public float ShowLoseTouchScreenTime = 1.0f;
	/// <summary>
	/// Seconds the level-up popup stays before the stat edit popup replaces it.
	/// </summary>
	private float LevelUpShowTime = 2.0f;
	/// <summary>
	/// Seconds between one friend suggestion card and the next.
	/// </summary>
	private float rollTime = 2.0f;
	private GameObject FriendHelpReq;
	/// <summary>
	/// Grows by one per card; taken modulo the friend count, it cycles through the list.
	/// </summary>
	private int ListCounter = 0;
	private GameObject FriendAddBox = null;
	/// <summary>
	/// Number of times the rating prompt was declined, read back from stored user data.
	/// </summary>
	int RatingNoCount = 0;
	private GameObject YesNoPop;
	/// <summary>
	/// Lets the win path start the reward scene move only once, however many times the player taps.
	/// </summary>
	private bool isNextProc = false;
	private GameObject StatusEditBackGround;
	private GameObject LevelUpDirect;
	private GameObject CharFaceLarge2D;
	
	/// <summary>
	/// Holds the objects tagged "element", keyed by name; the fixed keys used below must exist or
	/// the indexer throws.
	/// </summary>
	private Dictionary<string, GameObject> UIElementDic = new Dictionary<string, GameObject>();
	// Use this for initialization
	void Start () {
		AudioController.StopAll();
		Extensions.SetScreenAndAudioController();
		#region designFlow
		//테스트용
		if(SceneManager.GetCurrentSceneInfo() == SCENE_INFO.NONE){
			
			// When the scene is started directly with no scene set, a battle scene and placeholder
			// data are set so the screen can still load.
			SceneManager.SetCurrentScene(SCENE_INFO.MON_BATTLE_PLAY);
			SceneManager.SetData(SCENE_INFO.MON_BATTLE_PLAY,"testData");
			
		}
		#endregion
		
		
		// RegistBtn and GetUIElementList fill the dictionaries that the following calls index
		// into, so they must run first.
		RegistBtn();
		
		GetUIElementList();
		
		UISetElement();
		
		UISetEvtItem();
		
		SetTabScreen(false);
		
		SetFriendHelp();
		
		LeadBoardWithAchievements.Instance.AtkMon(QueryDataManager.monBattleSceneData.MonData.monType);
		 
	}
	
	/// <summary>
	/// Both branches end in isSetFriendAllMenu; the help popup only changes its label text by
	/// whether the player has at least one friend.
	/// </summary>
	void SetFriendHelp(){
		
		if(QueryDataManager.monBattleSceneData.resultData.isShowHelpPop == true){
			FriendHelpReq = Extensions.AddChildToParentTypeNGUI("Prefabs/BattleUI/BattleResult_FriendHelpReq",PopUpSeq.seq_2);		
			UILabel l = GameObject.Find("SendHelpLabel").GetComponent<UILabel>() ;
			if(GPlayer.CurrentFriendCnt > 0){
				l.text = EtcTextManager.GetEtcText(InfoText.LABEL_BATTLE_HELP_FRIEND);
			}else{
				l.text = EtcTextManager.GetEtcText(InfoText.LABEL_BATTLE_HELP_FRIEND_NOT_ENOUGHT);
			}
			isSetFriendAllMenu();
			
		}else{
			isSetFriendAllMenu();
		}
	}
	
	/// <summary>
	/// Friend suggestions appear only after a loss, with a non-empty list and friend capacity left.
	/// In the other cases the section is hidden and the tap button is scheduled. In the last branch
	/// the tap button is shown only later, by ReqAllFindRequest.
	/// </summary>
	void isSetFriendAllMenu(){
		if(QueryDataManager.monBattleSceneData.resultData.result == BattleResult.Win){
			base.Invoke("ShowTabScreenBtn", this.ShowLoseTouchScreenTime);
			UIElementDic["Anchor_AddFriend_Main"].SetActive(false); //친구 추가 파트 삭제
			return;
		}
		else if (QueryDataManager.friendScendData.FirendData.Count == 0){
			base.Invoke("ShowTabScreenBtn", this.ShowLoseTouchScreenTime);
			UIElementDic["Anchor_AddFriend_Main"].SetActive(false); //친구 추가 파트 삭제
			return;
		}
		else if(GPlayer.CurrentFriendCnt >= GPlayer.CurrentMaxFriendCnt){
			base.Invoke("ShowTabScreenBtn", this.ShowLoseTouchScreenTime);
			UIElementDic["Anchor_AddFriend_Main"].SetActive(false); //친구 추가 파트 삭제
			return;//최대 친구 수 이므로 추가 이제 불가
		}
		else{
			UIElementDic["TouchScreen_Label"].SetActive(false);
			this.MakeFriendItem();
		}
	}
	
	void MakeFriendItem(){
		// Example: with 3 suggested friends and ListCounter at 4, idx is 4 % 3 = 1.
		int idx = ListCounter % QueryDataManager.friendScendData.FirendData.Count;
		// The previous card is removed before the next one is built, so only one card exists at a
		// time.
		GameObject.DestroyObject(FriendAddBox);
		string assetName= "Prefabs/BattleUI/Base_BattleResultAddFriend";
		GameObject longTouch = GameObject.Find("FriendFinderAnchor");
		// Returning here also skips the re-schedule below, which ends the rotation.
		if(longTouch == null){
			return;
		}
		// Moves the anchor below the screen and re-enables SpringPosition, so each new card slides
		// in again from this offset.
		longTouch.transform.localPosition =  new Vector3(0,-570.0f,0);
		longTouch.GetComponent<SpringPosition>().enabled = true;
		FirendListData FF = QueryDataManager.friendScendData.FirendData[idx];
		FriendAddBox = Extensions.AddChildToParentTypeNGUI(assetName,longTouch);

		Transform[] trans = FriendAddBox.GetComponentsInChildren<Transform>(true);
		
		// Children are matched by name, inactive ones included, and filled from the chosen
		// friend's data.
		foreach(Transform tran in trans)
		{
			if(tran.name.Equals("Anchor_BuddyChr"))
			{	
				GameObject charicon = LoadAB.Instance.LoadCharFaceIcon  (FF.charinfo, tran.gameObject);
				charicon.name = string.Format("char_icon_{0}",FF.charinfo.index);
			}else if(tran.name.Equals("Msg_Label")){
				tran.GetComponent<UILabel>().text = FF.Say;
			}
			else if(tran.name.Equals("LV_Label"))
			{
				tran.GetComponent<UILabel>().text = string.Format("Lv. {0}",FF.player_lv);
			}else if(tran.name.Equals("Name_Label")){
				tran.GetComponent<UILabel>().text = FF.player_name;
			}else if(tran.name.Equals("Wep_Icon_Anchor")){
				Weapon wepInfo  = FF.WeaponInfo;
				Extensions.SetWepIcon(wepInfo, tran.gameObject,false, false, false, false, false, FF.wepLv, FF.isWepLegendry);
			}
				
			
		}	
		ListCounter++;
		// Re-schedules itself by name, so cards keep cycling every rollTime seconds while this
		// object exists.
		base.Invoke("MakeFriendItem", rollTime);
	}
	
	/// <summary>
	/// Stored value is null when the player was never asked, "NO|count|time" after a decline, or
	/// "YES|0|0" after accepting. Null asks now. "NO" with a count of 1 or 2 asks again once at
	/// least 7 days have passed, so a decline 8 days ago gives span.Days 8 and a prompt. A count of
	/// 3 or more, or "YES", never asks again.
	/// </summary>
	void CheckRatingPop(){
		
		string resultStr = Extensions.LoadUserData("opd3gcs");
		if(DevSetting.isONDebug){
			 Debug.Log("Data : "+ resultStr);
		}
		if(resultStr != null){
			string[] temp = resultStr.Split('|');
			if(temp[0].Equals("NO")){
				 RatingNoCount = System.Convert.ToInt32(temp[1]);
				if(DevSetting.isONDebug){
					 Debug.Log("RatingNoCount : "+ RatingNoCount);
				}
				if(( RatingNoCount > 0 ) && ( RatingNoCount < 3 )){
					string str = temp[2];
					// The time was written with DateTime's default string form in
					// QuestionRating_No, and Parse reads it back with the current culture.
					DateTime noDate = System.DateTime.Parse(str);
					
					TimeSpan span = System.DateTime.Now - noDate;
					if(DevSetting.isONDebug){
					 Debug.Log("NoDate : "+ str +" PassTimeDay :"+ span.Days);
					}
					if(span.Days >= 7){
						QuestionRatingPop();
					}
				}
				
				
			}
			
		}else{
			
			QuestionRatingPop();
		}
		
	}
	
	void QuestionRatingPop(){
		YesNoPop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/CommYesNoMsgPop",PopUpSeq.seq_2);
		YesNoPop.GetComponent<YesNoMsgPop>().SetMsgPop(
			EtcTextManager.GetEtcText(InfoText.LABEL_RATING_GAME), 
			new YesNoMsgPop.PopEventListener (this.QuestionRating_Yes),
			new YesNoMsgPop.PopEventListener (this.QuestionRating_No),	
			SoundNameExtern.click_equip,
			SoundNameExtern.click_clear
		);
		// The Android back button counts as a decline.
		AppExitForAndroid.SetOnBackBtnReward(
			new AppExitForAndroid.RegistBackPopBtn(this.QuestionRating_No)
		);
	}
	
	void QuestionRating_No(){
		 GameObject.DestroyObject(YesNoPop);
		 // The count and the current time are stored, so the next prompt waits at least 7 days and
		 // stops after the third decline.
		 RatingNoCount ++;
		string ratingNoData = string.Format("NO|{0}|{1}",RatingNoCount, System.DateTime.Now);
		Extensions.SaveUserData(ratingNoData, "opd3gcs");
	}
	
	void QuestionRating_Yes(){
		GameObject.DestroyObject(YesNoPop);
		// Storing "YES" makes the first token differ from "NO", so CheckRatingPop never asks
		// again.
		string ratingYesData = "YES|0|0";
		Extensions.SaveUserData(ratingYesData, "opd3gcs");
		
		Application.OpenURL(GPlayer.review_link);
	}
	
	void ShowTabScreenBtn(){
		// The rating check runs only after a win; the tap button is shown either way.
		if(QueryDataManager.monBattleSceneData.resultData.result == BattleResult.Win){
			CheckRatingPop();
		}
		SetTabScreen(true);
	}
	
	void SetTabScreen(bool isShow){
		BtnObj["BT_TabScreen"].SetActive(isShow);
	}
	
	void RegistBtn(){
		
		GameObject[] btnObjs = GameObject.FindGameObjectsWithTag("bt_element");
		
		btnObjs.ToList().ForEach(obj => {
			this.BtnObj.Add(obj.name, obj);
			
			UIEventListener.Get(obj).onPress += this.BtnRunAction;
			});
		
	}
	
	
	/// <summary>
	/// Releases are ignored; the full-screen tap and the back button both advance the screen.
	/// </summary>
	void BtnRunAction(GameObject go, bool isPress){
		
		if(!isPress)
			return;
		
		if(go.name.Equals("BT_TabScreen"))
		{		
			NextProc();	
		}else if(go.name.Equals("BT_Back") ){
			NextProc();
		}else if(go.name.Equals("BT_AllFriendRequest")){
			OnAllFindRequestBtn();
		}
	}
	
	
	void NextProc(){
		
		BattleResultData brd = QueryDataManager.monBattleSceneData.resultData;
		if( brd.result == BattleResult.Win ){
			// Only the win path is guarded; on a loss, repeated taps re-enter the branches below.
			if( isNextProc ){
				return;
			}else{
				isNextProc = true;
			}
			MoveSceneCtrl.Instance.MoveDirectScene( SCENE_INFO.MON_BATTLE_REWARD);
			if(DevSetting.isONDebug){
				Debug.Log("Win next : MoveSceneCtrl.Instance.MoveDirectScene(SCENE_INFO.MON_BATTLE_REWARD Done");
			}
		}
		else{
			
			if(QueryDataManager.monBattleSceneData.isLevelUp == false){
			
				// A BtnSecenLoadManager must exist in the scene, since its list-out animation is
				// handed to the scene move.
				BtnSecenLoadManager bslm = FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;
										
				
				
				
				JSONClass para = new JSONClass();
				string warkey = QueryDataManager.monBattleSceneData.warkey.ToString();
				para.Add("warkey", warkey);
				
				WWWForm form = MakeProtocol.MakeData(
								HttpProtocol.Mon_Battle_Ready_Req,
								para
							);
				MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.MON_BATTLE_READY_MOVE_SCENE , bslm.PlayListOutAnimation ,form);
				
			}else{
				// StartLevelProc builds its popup only while LevelUpDirect is null, so repeated
				// taps do not stack popups.
				StartLevelProc();
			}
		}
		
		
		
	}
	
	
	
	
	
	
	void OnAllFindRequestBtn(){
		
		List<FirendListData> reqList = new List<FirendListData>();
		// Only friends marked isFriendAble are sent. With two of them, datacnt is "2" and
		// frirequestlist holds entries 0 and 1, each with a friendkey.
		reqList = QueryDataManager.friendScendData.FirendData.FindAll(obj => obj.isFriendAble == true);
		JSONClass requestData = new JSONClass();
		
		string dataCnt = reqList.Count.ToString();
		requestData.Add("datacnt", dataCnt);
		
		for(int i = 0 ; i < reqList.Count; i++)
		{
			
			requestData["frirequestlist"][i]["friendkey"] = reqList[i].friend_uniqe_idx.ToString();
		}
		
		
		WWWForm form = MakeProtocol.MakeData(HttpProtocol.Find_Friend_AllRequest_Req, requestData);
		SimpleConnecter.Instance.ReqSeverMsg(
			HttpProtocol.Find_Friend_AllRequest_Req,
			new SimpleConnecter.EventHandler (ReqAllFindRequest),
			form,
			true
			);
		
	}
	
	void ReqAllFindRequest(string wwwText){
		
		JSONNode getData = Extensions.GetJSJONData(wwwText);
		int revCode = Extensions.GetRevStatus(getData);
		// 100 is treated as success and 400 as the friend limit being reached. For any code the
		// friend section is hidden and the tap button is shown, which ends the wait started in
		// isSetFriendAllMenu.
		if(revCode == 100 ){
			Extensions.SetPopToSetMessage(InfoText.ALL_FIND_FRINED_REQUEST_CONFIRM, MSG_POP_TYPE.Warning);
			BtnObj["BT_AllFriendRequest"].SetActive(false);
			
		}else if(revCode ==400){
			Extensions.SetPopToSetMessage(InfoText.NO_MORE_FRIEND_ADD_CONFIRM, MSG_POP_TYPE.Warning);
			BtnObj["BT_AllFriendRequest"].SetActive(false);	
		}	
		
		UIElementDic["Anchor_AddFriend_Main"].SetActive(false); //친구 추가 파트 삭제
		UIElementDic["TouchScreen_Label"].SetActive(true);
		ShowTabScreenBtn();
		
	}
	
	
	void StartLevelProc(){
		
		if(LevelUpDirect == null){
			LevelUpDirect = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/LevelUpPopup",PopUpSeq.seq_2);
			
			Transform uiLvUpChrAn = Extensions.Search(LevelUpDirect.transform, "LvUPChrAnchor");
			
			GameObject.DestroyObject(CharFaceLarge2D);
			CharFaceLarge2D = LoadAB.Instance.Load2DCharFace(QueryDataManager.monBattleSceneData.charinfo.sel_char, uiLvUpChrAn.gameObject);
			
			// The face prefab's first child is taken to carry a UISprite; centering its pivot
			// keeps the face centered on the anchor.
			Transform charTran = CharFaceLarge2D.transform.GetChild(0);
			charTran.localPosition = Vector3.zero;
			charTran.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
			//sprite widget의 세팅을 중앙 정렬이 되도록 수정
			
			AudioController.PlayEx(SoundNameExtern.signal_win);
			// After LevelUpShowTime, UISetStatupEdit replaces this popup with the stat edit popup.
			base.Invoke("UISetStatupEdit", LevelUpShowTime);
			LeadBoardWithAchievements.Instance.AutoUnLockLevelAchievement();
			FiveRocksPlaceMentManager.Instance.UpDateBaseUserInfo();
			FiveRocksUnity.FiveRocks.TrackEvent("levelUp",GPlayer.CurrentLevel);
			FiveRocksPlaceMentManager.Instance.CheckPlaceMent(FiveRockPlaceMentTag.LevelUp);
		}
	}
	
	void UISetStatupEdit(){
		
		UIElementDic["BattleReward"].SetActive(false); //보상 파트 삭제
		UIElementDic["Anchor_AddFriend_Main"].SetActive(false); //친구 추가 파트 삭제
		// Opens at a higher popup layer than the level-up popup; the stamina, soul and point
		// values come from stateDivInfoData.
		GameObject pop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/StatusEditPopupWindow",PopUpSeq.seq_3);
		//UIStateDivInfoData 2차 이후 배틀에서는 null 일수 있으므로 ( 2차 결과창 왔다갔다 하면서 로비의 값이 누적 ) 전체 닷저장 값으로 체크
		StatusEditManager sm = pop.GetComponent<StatusEditManager>();
		
		sm.SetCurrentStamina(QueryDataManager.stateDivInfoData.Max_Stamina);
		sm.SetCurrentSoul(QueryDataManager.stateDivInfoData.Max_Soul);
		sm.SetCurrentPoint(QueryDataManager.stateDivInfoData.state_Point);
		
		// Closing the stat popup is what moves the screen on after a level-up.
		sm.OnEventOnClose += this.StateusEditOnClose;
		//레벨 업 배경 출력
		GameObject anchor = UIElementDic["Anchor_UI_LevelUP"];
		StatusEditBackGround = Extensions.AddChildToParentTypeNGUI("Prefabs/UI_Effect/StatUsEdit_BackGround", anchor);
		
		// The level-up popup and its face are removed only now, once the stat popup and its
		// background are in place.
		GameObject.DestroyObject(CharFaceLarge2D);
		GameObject.DestroyObject(LevelUpDirect);
		
		
	}
	
	/// <summary>
	/// The stat values passed in are not used; the same warkey ready request as the loss path is
	/// sent.
	/// </summary>
	void StateusEditOnClose(int max_stamina, int max_soul){
		
		JSONClass para = new JSONClass();
		string warkey = QueryDataManager.monBattleSceneData.warkey.ToString();
		para.Add("warkey", warkey);
		
		WWWForm form = MakeProtocol.MakeData(
						HttpProtocol.Mon_Battle_Ready_Req,
						para
					);
		MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.MON_BATTLE_READY_MOVE_SCENE, form, true);
			
		
	}
	void GetUIElementList(){
	
		GameObject[] elementObjs = GameObject.FindGameObjectsWithTag("element");
		
		elementObjs.ToList().ForEach(obj => {
			UIElementDic.Add(obj.name, obj);
			});
	}
	
	void UISetEvtItem(){
	
		BattleResultData brd = QueryDataManager.monBattleSceneData.resultData;
		// The event reward shows only when its count is positive and the item exists; otherwise
		// the whole block is hidden.
		if(brd.EvtItemCount > 0 && brd.EvtItem != null){
			GameObject itemObj = LoadAB.Instance.LoadItemIcon( brd.EvtItem, UIElementDic["Evt_Item_Anchor"]);
			UIElementDic["evt_Item_count_Label"].GetComponent<UILabel>().text = brd.EvtItemCount.ToString();
			UIElementDic["Evt_Title"].GetComponent<UILabel>().text = brd.EvtItem.Name;
		}else{
			UIElementDic["Evt_Item_Reward"].SetActive(false);
		}
		
	}
	
	void UISetElement(){
		//승리 패배 보여주기		
		BattleResultData brd = QueryDataManager.monBattleSceneData.resultData;
		if(brd.result == BattleResult.Win){
			UIElementDic["Result_Text_Lose"].SetActive(false);
		}else if(brd.result == BattleResult.Lose){
			UIElementDic["Result_Text_Win"].SetActive(false);
		}
		
		//경험치 표시 부분

		UIElementDic["Cur_Exp_Label"].GetComponent<UILabel>().text = brd.LevelRemainExp.ToString();
		UIElementDic["Old_Exp_Label"].GetComponent<UILabel>().text = brd.oldExp.ToString();
		UIElementDic["Gold_Label"].GetComponent<UILabel>().text = brd.GainGoldCount.ToString();
		UIElementDic["stuff_Label"].GetComponent<UILabel>().text = brd.GainStuffCount.ToString();
		
		if(brd.result == BattleResult.Win ){
			AudioController.PlayEx(SoundNameExtern.signal_win);
		}else if(brd.result == BattleResult.Lose ){
			AudioController.PlayEx(SoundNameExtern.signal_lose);
			FiveRocksPlaceMentManager.Instance.CheckPlaceMent(FiveRockPlaceMentTag.BattleLose);
		}
		
	}
	
	
}
