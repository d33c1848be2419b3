/*
 * Drives the weapon-loadout screen in two modes, picked by isGreatBattleWep: the normal mode edits
 * three weapon sets and the player's spirit, and the great-battle mode fills nine slots to bake a
 * single great weapon. Awake builds the data tables, slots, inventory cards and grid, then caches
 * tagged buttons and elements into BtnObj and UIElementDic, which nearly every later method reads
 * by name. BtnRunAction routes every button press by object name. Inventory clicks go through the
 * grid's callbacks into the weapon selector and the slot component. Confirming builds a JSON
 * request, and the listener's status code decides the UI reaction. In great-battle mode a
 * successful bake starts a timed, tap-driven comment dialog built from Invoke calls and a delay
 * flag.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;

public class InventoryEditManager : MonoBehaviour
{
	#region  define state change 
	/// <summary>
	/// Which dialog UpdateDialogState shows: NONE restores the normal buttons, COMMENT plays the
	/// bake result sequence and QUESTION pages through the Q_ help panels.
	/// </summary>
	private enum DIALOG_STATE
	{
		NONE = 0,
		COMMENT = 1,
		QUESTION = 2,
	}

	/// <summary>
	/// Mode switch read by almost every method; many UI methods return at once when it is true,
	/// because the great-battle layout lacks their elements.
	/// </summary>
	public bool	isGreatBattleWep = false;	

	/// <summary>
	/// Current dialog; UpdateQuestionDialog and UpdateCommentDialog do nothing unless it matches
	/// their own state, so stray taps or pending Invokes from another dialog are ignored.
	/// </summary>
	DIALOG_STATE emDialogShow = DIALOG_STATE.NONE;
	/// <summary>
	/// Step counter of the running dialog: 1..12 for questions, 1..7 for comments, and 0 before the
	/// first step.
	/// </summary>
	int nDialogIndex;
	/// <summary>
	/// Number of the face_N element now shown; 0 means none, which SetFace relies on to skip
	/// deactivation.
	/// </summary>
	int nEnableFaceIndex;

	#endregion
	
	public WeaponSlot myWeaponSlot;

	GameObject MyUIGrid;
	public List<GameObject> InvenItem = null;
	/// <summary>
	/// Sort order applied to the inventory grid; replaced by the stored user choice in
	/// UISetSortOrder.
	/// </summary>
	WeaponSortSeq SortSeq = WeaponSortSeq.Atk_High;
	
	RideGridManager GridManager = null;
	
	/// <summary>
	/// Character index looked up only when the server type is CLIENT_ONNY; otherwise
	/// GPlayer.CharTypeIdx is used.
	/// </summary>
	public int LoadCharIdx = 20000;
	/// <summary>
	/// Gate for dialog taps: false while a step's delay runs, set true again by DelayEnd or
	/// UpdateDialogState.
	/// </summary>
	public bool	bDelayEnd = false;
	/// <summary>
	/// Countdown for the butane gas in great-battle mode; its IsTimeEnd decides which kind of
	/// baking payment ComfirmBakingWeapon offers.
	/// </summary>
	TimeChecker butanTimeChecker = new TimeChecker(false);
	/// <summary>
	/// Icon of the current great weapon; it is destroyed before a new one is loaded so that only
	/// one icon stays under GBItem_Anchor.
	/// </summary>
	GameObject gbWepObj = null;
	
	#region sprite editor
	public SpritsEditController spritsEditor;
	/// <summary>
	/// Set by SetTutorialBlockOnClick; while true, inventory clicks do not open the weapon
	/// selector.
	/// </summary>
	bool isOnClickBlock = false;
	public int playerSpirite_Idx;
	
	public Color NonSkillColor;
	public Color FireSkillColor;
	public Color SunderSkillColor;
	public Color WindSkillColor;
	
	public SpiritType PlayerSpiriteType;
	GameObject PlayerSpirite = null;
	SpiriteInfo PlayerSpiriteInfo = null;
	
	UISprite sprMark;
	UISprite TypeSprite;
	
	List<GameObject> WepListViewList = new List<GameObject>();
	public UILabel ScrollLabel_1=null;
	GameObject RecommandPop;
	
	#endregion
	
	/// <summary>
	/// One entry per rating slider found by name in GetSpiritRateSlider, handed to the weapon slot
	/// component.
	/// </summary>
	List<SpiritRateSlider> SpiriteRateList = new List<SpiritRateSlider>();
	
	Dictionary<string, GameObject> BtnObj = new Dictionary<string, GameObject>();
	Dictionary<string, GameObject> UIElementDic = new Dictionary<string, GameObject>();



	/// <summary>
	/// Rating anchor for each of the three slots, keyed 0..2; it is filled only in normal mode, so
	/// every reader returns early in great-battle mode.
	/// </summary>
	public Dictionary<int, GameObject> RatingAcnchorDic= new Dictionary<int, GameObject>();
	public bool isShowSkillPop=false;
	
	/// <summary>
	/// Selected cookie item index, or -1 for none; it is sent with the bake request and decremented
	/// in the stock table on success.
	/// </summary>
	public int			nCookyIndex = -1;
	public int			nDrinkIndex = -1;
	/// <summary>
	/// Payment type of the bake request in flight, kept so the response handler can tell whether a
	/// hunter-coin charge was used; it is reset to -1 after success.
	/// </summary>
	public int			nReqTicketType = -1;
	
	/// <summary>
	/// Maps a spirit type to its inspector colour; any type other than Fire, Sunder or Wind,
	/// including None, gets NonSkillColor.
	/// </summary>
	public Color GetSkillColor(SpiritType type)
	{
		if( type == (SpiritType.None) ){
			return NonSkillColor;
		}else if( type == (SpiritType.Fire) ){
			return FireSkillColor;
		}else if( type == (SpiritType.Sunder) ){
			return SunderSkillColor;
		}else if( type == (SpiritType.Wind) ){
			return WindSkillColor;
		}
		return NonSkillColor;
	}

		
	#region method 
	/// <summary>
	/// Order matters: slots exist before inventory cards are marked as equipped, the grid needs
	/// InvenItem and the slots, the sort order reads the grid scene set in CreateGrid, and the
	/// element dictionaries must be filled before UISetInit reads them.
	/// </summary>
	private void Awake()
	{
		nCookyIndex = -1;
		nDrinkIndex = -1;
		
		Extensions.SetScreenAndAudioController ();						
		
		//if the game play start, first loading scene is MainScene, but Invent List update for Dev.
		
		if ( SceneManager.GetCurrentSceneInfo() == SCENE_INFO.NONE ) {
			if ( isGreatBattleWep ) {
				SceneManager.SetCurrentScene(SCENE_INFO.GREATBATTLE_WEP_SCENE);
				SceneManager.SetData(SCENE_INFO.GREATBATTLE_WEP_SCENE, "testData");
			} else {
				SceneManager.SetCurrentScene(SCENE_INFO.INVENTROYEDIT);
				SceneManager.SetData(SCENE_INFO.INVENTROYEDIT, "testData");
			}
		}
		
		DataManager.MakeSpiriteInfo();
		DataManager.MakeComboSkillInfo();
		
		
		WeaponManager.Instance.SetWeaponManager ();
		
		GPlayer.LoadPlayerBasicInfoValue ();
		//1) DataManager, and Character LoadData
		DataManager.MakeCharInfo ();
		GameObject LoadChar = null;
		
		CharacterInfoSheet ch_info = null;
		
		// Chooses the character sheet: the fixed LoadCharIdx for the client-only server type,
		// otherwise the player's own character type.
		if(DevSetting.serverType == ServerType.CLIENT_ONNY)
		{
			ch_info = DataManager.charinfoBasicList.Find(obj => (obj.index == LoadCharIdx));
		}
		else
		{
			ch_info = DataManager.charinfoBasicList.Find(obj => (obj.index == GPlayer.CharTypeIdx));
		}
		
		
		// The 2D character is shown only in normal mode.
		if(!isGreatBattleWep) {
			GameObject Char2D = GameObject.Find ("2DChar_Anchor");
			Extensions.Set2DChar(ch_info, ref LoadChar, Char2D);
		}

		
		//Slot Controller Load(UI & Grid & Slot)
		myWeaponSlot = GetComponent<WeaponSlot> ();
		
		// Great-battle mode hides the spirit popup flag and restores the nine-slot layout saved by
		// the previous bake, before the inventory cards are built.
		if (isGreatBattleWep) {
			GPlayer.isInvenEditShowSpiritePop = false;
			myWeaponSlot.MakeSlotSet(SCENE_INFO.GREATBATTLE_WEP_SCENE, false, false, isGreatBattleWep);
			LoadGreatBattleSlotItem();
		} else {
			myWeaponSlot.MakeSlotSet(SCENE_INFO.INVENTROYEDIT, false, false, isGreatBattleWep);
		}
		
				
		MakeInvenWeaponCard ();

		
		UISetWeaponHaveCountLabel ();
		LoadMainBG ( );
		CreateGrid ( );
		UISetSortOrder ( );
		//confirm here, when the gamePopMgr instance create.(init)
		GamePopMgr gm_obj = (GamePopMgr)FindObjectOfType (typeof(GamePopMgr));
		// The popup manager must be set up before any popup below is opened.
		gm_obj.SetGamePopMrg ();
		
		
		// Buttons and elements are cached here; UISetInit and everything after it index BtnObj and
		// UIElementDic by name and would throw on a missing key.
		RegistBtn ();
		GetUIElementList ();
		UISetInit ();

		MakeSpiritePage();
	}
	
	/// <summary>
	/// Opens the spirit editor straight away when the player flag asks for it, in normal mode only;
	/// the button loader is initialised first.
	/// </summary>
	private void MakeSpiritePage() {
		if (GPlayer.isInvenEditShowSpiritePop && !isGreatBattleWep) {
			BtnSecenLoadManager btnLoader = (BtnSecenLoadManager)FindObjectOfType(typeof(BtnSecenLoadManager));
			btnLoader.Init();
		
			BtnGoSpritsEdit(); 
		}
	}
	
	/// <summary>
	/// Finishes the UI once the element dictionaries are filled: rating sliders and combo marks,
	/// then the per-mode panels, then the weapon selector, the state-change event and the spirit
	/// display.
	/// </summary>
	private void UISetInit()
	{
		GetSpiritRateSlider ();
		myWeaponSlot.GetSpiriteSlider (SpiriteRateList);
		myWeaponSlot.SetSpiriteSliderValueAdjust ();
		GetComboListGameObject ();

		if (!isGreatBattleWep) {
			sprMark = UIElementDic["MarkSprite"].GetComponent<UISprite>();
			
			// Korean and Japanese use the _ko type sprite; every other language uses _en, and the
			// unused one is hidden.
			if(DeviceUtil.GetLanguage() == "ko" || DeviceUtil.GetLanguage() == "ja") {
				TypeSprite = UIElementDic["TypeSprite_ko"].GetComponent<UISprite>();
				UIElementDic["TypeSprite_en"].SetActive(false);
			} else {
				TypeSprite = UIElementDic["TypeSprite_en"].GetComponent<UISprite>();
				UIElementDic["TypeSprite_ko"].SetActive(false);
			}
			
			// Keys 0..2 line up with slot numbers, so ShowHideRaitingSlider(slot) finds the anchor
			// of that slot.
			RatingAcnchorDic.Add (0, UIElementDic["Rating_Anchor_Slot_01"]);
			RatingAcnchorDic.Add (1, UIElementDic["Rating_Anchor_Slot_02"]);
			RatingAcnchorDic.Add (2, UIElementDic["Rating_Anchor_Slot_03"]);
			UIElementDic["Rating_Anchor_Slot_01"].SetActive (false);
			UIElementDic["Rating_Anchor_Slot_02"].SetActive (false);
			UIElementDic["Rating_Anchor_Slot_03"].SetActive (false);
			
			WepListViewList.Add (UIElementDic["WepA"]);
			WepListViewList.Add (UIElementDic["WepB"]);
			WepListViewList.Add (UIElementDic["WepC"]);

		} else {
			// Great-battle start state: both item slots are empty, every face is hidden, the
			// standing animation shows and the white flash cover is off at full alpha.
			UIElementDic["1Slot_none"].SetActive(true);
			UIElementDic["2Slot_none"].SetActive(true);
			UIElementDic["1Slot_use"].SetActive(false);
			UIElementDic["2Slot_use"].SetActive(false);
			
			UIElementDic["face_1"].SetActive(false);
			UIElementDic["face_2"].SetActive(false);
			UIElementDic["face_3"].SetActive(false);
			UIElementDic["face_4"].SetActive(false);
			UIElementDic["face_5"].SetActive(false);
			UIElementDic["face_6"].SetActive(false);

			UIElementDic["UIAni_Run"].SetActive(false);
			UIElementDic["Anchor_Ch_Ani1"].SetActive(true);
			UIElementDic["Anchor_Ch_Ani2"].SetActive(false);
			UISprite sprAnchor = UIElementDic["Anchor_white"].GetComponentInChildren<UISprite>();
			sprAnchor.alpha = 1f;
			UIElementDic["Anchor_white"].SetActive(false);
			
			// Shows the cost limit of the bake; ComfirmBakingWeapon checks the total against the
			// same maxcost.
			UIElementDic["cost_num2"].GetComponent<UILabel>().text = QueryDataManager.gbWepBakingInfo.maxcost.ToString();
			UIElementDic["loading"].SetActive(false);
			
			// Starts the gas countdown from the stored remaining time before the first label
			// update.
			butanTimeChecker.SetTimeChecker (QueryDataManager.gbWepBakingInfo.butanegastime);

			UpdateButanTime();
			
			SetGreatBattleWeapon();
			
			UpdateDialogState();
			
			UpdateButanTime();
		}
		

		
		// The weapon selector starts hidden; OnInvenItemClick shows it and DestoryWepSelecter
		// hides it again.
		WepSelecterBody = UIElementDic["WepSelecter"];
		WepSelecterBody.SetActive (false);
		
		// Subscribes before the spirit display is built, so any later weapon change also refreshes
		// the spirit sprite, mark and combo list.
		myWeaponSlot.OnChangeWepState += OnChangeWepState;
		playerSpirite_Idx = GPlayer.spirite_Idx;
		UISetPlayerSpirit ();
		UISetComboBoxList ();
	}

	
	/// <summary>
	/// Called every frame; only in great-battle mode with time left does it advance the checker and
	/// write the minute and second labels, so when time runs out they keep their last values.
	/// </summary>
	private void UpdateButanTime() {
		if (isGreatBattleWep == false || butanTimeChecker.IsTimeEnd)
			return;
		
		butanTimeChecker.TimeUpdate();
		
		UIElementDic["minute"].GetComponent<UILabel>().text = butanTimeChecker.MinuteStr;
		UIElementDic["second"].GetComponent<UILabel>().text = butanTimeChecker.SecondStr;
	}
	
	void Update() {
		UpdateButanTime();
	}
	
	/// <summary>
	/// Shows the great weapon held in QueryDataManager.gbWeaponData: a name index of -1 shows the
	/// empty panel, otherwise stats, name, attribute icon and item icon are filled in.
	/// </summary>
	private void SetGreatBattleWeapon() {
		if (isGreatBattleWep == false)
			return;
		
		if (QueryDataManager.gbWeaponData.greatItemNameIdx != -1) {
			UIElementDic["exist_Weapon"].SetActive(true);
			UIElementDic["none_Weapon"].SetActive(false);
			UIElementDic["loading"].SetActive(false);
			
			UIElementDic["attack"].GetComponent<UILabel>().text = QueryDataManager.gbWeaponData.greatItemAtk.ToString();
			UIElementDic["label_attribute_num"].GetComponent<UILabel>().text = QueryDataManager.gbWeaponData.greatItemStatAtk.ToString();
			// Finds the display name by name index; the index must exist in
			// GreatBattleWepNameList, because Find returns null when it does not.
			UIElementDic["label_swordname"].GetComponent<UILabel>().text = DataManager.GreatBattleWepNameList.Find(obj => ( obj.index == QueryDataManager.gbWeaponData.greatItemNameIdx )).name;
			
			if ( QueryDataManager.gbWeaponData.greatItemStatus == 1 ) {	// 1 lightning, 2 wind, 3 fire, as the attack scene reads it
				UIElementDic["attribute_fire"].SetActive(false);
				UIElementDic["attribute_lightning"].SetActive(true);
				UIElementDic["attribute_wind"].SetActive(false);
			}
			else if ( QueryDataManager.gbWeaponData.greatItemStatus == (int)SpiritType.Wind ) {
				UIElementDic["attribute_fire"].SetActive(false);
				UIElementDic["attribute_lightning"].SetActive(false);
				UIElementDic["attribute_wind"].SetActive(true);
			}
			else {
				UIElementDic["attribute_fire"].SetActive(true);
				UIElementDic["attribute_lightning"].SetActive(false);
				UIElementDic["attribute_wind"].SetActive(false);
			}				

			if ( gbWepObj != null )
				GameObject.DestroyImmediate(gbWepObj);
			
			// The icon depends on both item type and status, so it is looked up again for each
			// call.
			GreatBattleWepInfo info = DataManager.GetGBWepInfo( QueryDataManager.gbWeaponData.greatItemType, QueryDataManager.gbWeaponData.greatItemStatus );
			
			gbWepObj = LoadAB.Instance.LoadGBItemIcon( info, UIElementDic["GBItem_Anchor"] );
		} else {
			UIElementDic["exist_Weapon"].SetActive(false);
			UIElementDic["none_Weapon"].SetActive(true);
			UIElementDic["loading"].SetActive(false);
		}
		
	}
	
	/// <summary>
	/// Checks the great-battle slots, then chooses how to pay for the bake: a ticket once the gas
	/// timer has ended, a hunter-coin charge popup when there is no gas and the timer runs, or a
	/// butane popup when gas is left.
	/// </summary>
	private void ComfirmBakingWeapon()
	{
		bool isEnableWeponUpdate=false;
		// The return leaves only this delegate call; ForEach still visits the rest, and once a
		// card has both a positive uniq_idx and wepKey the flag stays true.
		myWeaponSlot.SlotSetList [myWeaponSlot.ShowSlotNum].ForEach (delegate(WeaponCard obj)
         {
			if (obj.uniq_idx > 0 && obj.wepKey > 0) {
				isEnableWeponUpdate = true;
				return;
			}
         });
		
		if ( isEnableWeponUpdate == false ) {
			Extensions.SetPopToSetMessage( EtcTextManager.GetEtcText(InfoText.LABEL_258), MSG_POP_TYPE.Warning );
			return;
		}
		
		
		
		List<int> costOverSetList = new List<int> ();		
		int total_cost = 0;
		
		// Adds the SpendCost of every filled card across the nine slots of set 0. For example,
		// costs 5, 4 and 3 give 12, which is refused when maxcost is 10.
		for (int slotnum = 0; slotnum < 9; slotnum++) {
			WeaponCard cardCheck = myWeaponSlot.SlotSetList[0].ElementAt(slotnum);
			if (cardCheck.wepKey > 0 && cardCheck.uniq_idx > 0) {
				total_cost += cardCheck.WeaponBasicInfo.SpendCost;
			}
		}
		
		if ( total_cost > QueryDataManager.gbWepBakingInfo.maxcost ) {
			Extensions.SetPopToSetMessage(EtcTextManager.GetEtcText(InfoText.COST_OVER), MSG_POP_TYPE.Warning);
			return;
		}
		
		// Closes the weapon selector before a payment popup or the request appears.
		WepSelecterBody.SetActive(false);
				
		
		// The payment callbacks passed to the popups are the ReqGreatBattleBakeUse methods, each
		// of which forwards a fixed ticket type of 1, 2 or 3 to ReqGreatBattleBaking.
		if ( butanTimeChecker.IsTimeEnd  ) {			
			ReqGreatBattleBakeUseTicket();			
		}
		else if(QueryDataManager.gbWepBakingInfo.butanegascnt == 0 && butanTimeChecker.IsTimeEnd == false) {
			var chargePopObj = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/GB_Charge", PopUpSeq.seq_2);
			chargePopObj.GetComponent<GreatBattleChargePop>().SetChargePop(butanTimeChecker, QueryDataManager.gbWepBakingInfo.hunterCoinResetCnt, QueryDataManager.gbWepBakingInfo.remainChargeCnt, ReqGreatBattleBakeUseHunter);
		}
		else if(QueryDataManager.gbWepBakingInfo.butanegascnt != 0 && butanTimeChecker.IsTimeEnd == false) {

			var chargePopObj = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/GB_Charge2", PopUpSeq.seq_2);
			chargePopObj.GetComponent<GreatBattleChargePop>().SetChargePop(null, QueryDataManager.gbWepBakingInfo.butanegascnt, ReqGreatBattleBakeUseButane);
 		}
	}
	
	void ReqGreatBattleBakeUseTicket() {
		ReqGreatBattleBaking(1);
	}
	
	void ReqGreatBattleBakeUseHunter() {
		ReqGreatBattleBaking(2);
	}

	void ReqGreatBattleBakeUseButane() {
		ReqGreatBattleBaking(3);
	}
	
	/// <summary>
	/// Builds the bake request: the wepkey of all nine slots of set 0, the chosen cookie and drink
	/// indexes, the payment type and a weapon name picked on the client by weighted roll. The
	/// picked name and the slot layout are stored before sending.
	/// </summary>
	void ReqGreatBattleBaking(int nTicketType)
	{
		JSONClass areqData = new JSONClass ();
		int i = 0;

		i = 0;
		for (; i<9; i++) {
			WeaponCard obj = myWeaponSlot.SlotSetList[0].ElementAt(i);
			
			// Every slot is sent, empty ones included, so wepinfolist always has nine entries in
			// slot order.
			areqData["wepinfolist"][i]["wepkey"] = obj.wepKey.ToString();
		}

		areqData["cookieitemidx"] = nCookyIndex.ToString();
		areqData["drinkitemidx"] = nDrinkIndex.ToString();
		areqData["ticketype"] = nTicketType.ToString();
		
		
		// Weighted roll over the percent of each name entry: the roll lands in the entry whose
		// range [sum so far, sum + percent) holds it. With percents 30, 50 and 20, a roll of 45
		// skips entry 0 (0..30) and stops at entry 1 (30..80).
		double nPercent = UnityEngine.Random.Range(0f, 99f);
		double nLastPercent = 0;
		i = 0;
		for (; i<DataManager.GreatBattleWepNameList.Count; i++) {
			if ( nPercent >= nLastPercent &&
			     nPercent < nLastPercent + DataManager.GreatBattleWepNameList[i].percent ) {
				break;  
			}
			
			nLastPercent += DataManager.GreatBattleWepNameList[i].percent;
		}
		
		areqData["greatitemidx"] = DataManager.GreatBattleWepNameList[i].index.ToString();
		

		// Refreshes the weapon panel before greatItemNameIdx is replaced below, so it still shows
		// the data held before this request.
		SetGreatBattleWeapon();
		
		// Saves the nine-slot layout so the next visit to this screen restores it through
		// LoadGreatBattleSlotItem.
		SaveGreatBattleSlotItem();
		
		nReqTicketType = nTicketType;
	
		// The rolled name is stored locally now; the response handler resets the weapon data when
		// the status is not 100.
		QueryDataManager.gbWeaponData.greatItemNameIdx = DataManager.GreatBattleWepNameList[i].index;
		
		
		WWWForm form = MakeProtocol.MakeData (HttpProtocol.GreatBattle_WepBaking_Req, areqData);
		SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.GreatBattle_WepBaking_Req, EventGreatBattleBakingListener, form, true );
	}
	
	
	/// <summary>
	/// Handles the bake response. Any status other than 100 first clears the weapon data and the
	/// panel. Status 100 stores the new weapon and gas state, uses up the chosen items and starts
	/// the comment dialog. Statuses 401, 403 and 405 show warnings.
	/// </summary>
	private void EventGreatBattleBakingListener(string wwwText)
	{
		JSONNode node = Extensions.GetJSJONData (wwwText);
		int status = Extensions.GetRevStatus (node);

		if (status != 100) {
			QueryDataManager.gbWeaponData.ResetData();
			SetGreatBattleWeapon();
		}
		
		if (status == 100) {
			// The client-only server type uses fixed weapon values instead of reading the response
			// data.
			if(DevSetting.serverType == ServerType.CLIENT_ONNY){
				QueryDataManager.gbWeaponData.greatItemType = 740000;
				QueryDataManager.gbWeaponData.greatItemStatus = 2;
				QueryDataManager.gbWeaponData.greatItemAtk = 9312;
				QueryDataManager.gbWeaponData.greatItemStatAtk = 120;
			}else{
				QueryDataManager.gbWeaponData.greatItemType = node["data"]["greatitemtype"].AsInt;
				QueryDataManager.gbWeaponData.greatItemStatus = node["data"]["greatitemstatus"].AsInt;
				
				QueryDataManager.gbWeaponData.greatItemAtk = node["data"]["greatitematk"].AsInt;
				QueryDataManager.gbWeaponData.greatItemStatAtk = node["data"]["greatitemstatatk"].AsInt;
				
				QueryDataManager.gbWepBakingInfo.butanegastime = node["data"]["butanegastime"].AsInt;
				QueryDataManager.gbWepBakingInfo.butanegascnt = node["data"]["butanegascnt"].AsInt;

				// The gas time and count from the response restart the countdown, which
				// UpdateButanTime reads each frame.
				butanTimeChecker.SetTimeChecker (QueryDataManager.gbWepBakingInfo.butanegastime);
			}
			
			// Removes one from the stock of the drink and the cookie used in this bake; -1 means
			// none was chosen.
			if ( nDrinkIndex != -1 ) {
				QueryDataManager.gbWepBakingInfo.drinkInfoDic[nDrinkIndex] -= 1;
			}
			if ( nCookyIndex != -1 ) {
				QueryDataManager.gbWepBakingInfo.cookyInfoDic[nCookyIndex] -= 1;
			}
			
			butanTimeChecker.SetTimeChecker (QueryDataManager.gbWepBakingInfo.butanegastime);
			
			// Only a hunter-coin charge, type 2, uses up a remaining charge.
			if ( nReqTicketType == 2 ) {
				QueryDataManager.gbWepBakingInfo.remainChargeCnt = QueryDataManager.gbWepBakingInfo.remainChargeCnt-1;
			}
			
			nReqTicketType = -1;
			// Switching to COMMENT and calling UpdateDialogState starts the seven-step reveal;
			// SetGreatBattleWeapon runs when the dialog ends.
			emDialogShow = DIALOG_STATE.COMMENT;
			
			LeadBoardWithAchievements.Instance.MakeGreateWeapon ( QueryDataManager.gbWeaponData.greatItemAtk );
			
			UpdateDialogState();
		} 
		else if (status == 400) {
			// nCharId Param이 없는 경우
			
		} else if (status == 401) {
			
			// Status 401 also carries the latest gas state, so the countdown is set again before
			// the warning chosen by the echoed ticket type.
			QueryDataManager.gbWepBakingInfo.butanegastime = node["data"]["butanegastime"].AsInt;
			QueryDataManager.gbWepBakingInfo.butanegascnt = node["data"]["butanegascnt"].AsInt;
			
			butanTimeChecker.SetTimeChecker (QueryDataManager.gbWepBakingInfo.butanegastime);

			if ( node["data"]["ticketype"].AsInt == 1 ) {
				Extensions.SetPopToSetMessage( InfoText.LABEL_NOT_ENOUGH_MADE_TICKET, MSG_POP_TYPE.Warning);
			}
			else if ( node["data"]["ticketype"].AsInt == 2 ) {
				Extensions.SetPopToSetMessage( InfoText.LABEL_NOT_ENOUGH_HUNTER_COIN, MSG_POP_TYPE.Warning);
			}
			else if ( node["data"]["ticketype"].AsInt == 3 ) {
				Extensions.SetPopToSetMessage( InfoText.LABEL_NOT_ENOUGH_GAS, MSG_POP_TYPE.Warning);
			}
			
		} else if (status == 402) {
			// 캐릭터 정보가 존재하지 않는 경우
		} else if ( status == 403 ) {
			Extensions.SetPopToSetMessage( InfoText.LABEL_EXCEED_CHARGE_CNT, MSG_POP_TYPE.Warning);
		} else if (status == 404) {
			// use item의 버프시간 만료됨
			
		} else if (status == 405) {	
			Extensions.SetPopToSetMessage( EtcTextManager.GetEtcText(InfoText.COST_OVER), MSG_POP_TYPE.Warning );
		} 
	}
	
	
	/// <summary>
	/// Validates the normal three-set loadout and sends it. At least one filled card in the shown
	/// set is required, and no set may cost more than GPlayer.CurrentMaxSoul. The request carries
	/// all nine slots, the active set number and the equipped spirit index.
	/// </summary>
	private void ComfirmInvenEdit ( )
	{
		bool isEnableWeponUpdate=false;
		myWeaponSlot.SlotSetList [myWeaponSlot.ShowSlotNum].ForEach (delegate(WeaponCard obj)
         {
			if (obj.uniq_idx > 0 && obj.wepKey > 0) {
				isEnableWeponUpdate = true;
				return;
			}
         });
		
		if ( isEnableWeponUpdate == false ) {
			Extensions.SetPopToSetMessage( InfoText.LABEL_NOT_SET_WEAPONE, MSG_POP_TYPE.Warning );
			return;
		}
		
		
		
		List<int> costOverSetList = new List<int> ();		
		
		// Each set is summed on its own; set numbers shown to the user are one-based. For example,
		// sets 1 and 3 over the limit give the text "1"+LABEL_259+"3"+LABEL_259, then a new line
		// and COST_OVER.
		for (int setnum = 0; setnum < 3; setnum++) {
			int total_cost = 0;
			for (int slotnum = 0; slotnum < 3; slotnum++) {
				WeaponCard cardCheck = myWeaponSlot.SlotSetList[setnum].ElementAt(slotnum);
				if (cardCheck.wepKey > 0 && cardCheck.uniq_idx > 0) {
					total_cost += cardCheck.WeaponBasicInfo.SpendCost;
				}
			}
			
			if (total_cost > GPlayer.CurrentMaxSoul) {
				costOverSetList.Add(setnum+1);
			}
		}
		
		if (costOverSetList.Count > 0) {
			string setError_Text = null;
			costOverSetList.ForEach(delegate(int obj) {
				setError_Text = setError_Text + obj.ToString() + EtcTextManager.GetEtcText(InfoText.LABEL_259);
			});
			setError_Text = String.Format("{0}\n{1}",setError_Text, EtcTextManager.GetEtcText(InfoText.COST_OVER));
			
			Extensions.SetPopToSetMessage( setError_Text, MSG_POP_TYPE.Warning);
			return;
		}
		
		
		JSONClass areqData = new JSONClass ();
		
		// The active set and the set and slot numbers in the payload are sent one-based, from
		// ShowSlotNum + 1 and setnum + 1.
		string passActiveSetNum = String.Format ("{0}", myWeaponSlot.ShowSlotNum + 1);
		string passEquipSpirite = String.Format ("{0}", playerSpirite_Idx);
		
		areqData.Add ("activesetnum", passActiveSetNum);
		areqData.Add ("equipspiriteidx", passEquipSpirite);
		
		// osetnum runs 0..8 as setnum*3+slotnum; for example set index 1, slot index 2 gives entry
		// 5 with setnum "2" and slotnum "3".
		int osetnum = 0;
		for (int setnum = 0; setnum < 3; setnum++) {
			for (int slotnum = 0; slotnum < 3; slotnum++) {
				WeaponCard obj = myWeaponSlot.SlotSetList[setnum].ElementAt(slotnum);
				
				areqData["wepsetlist"][osetnum]["setnum"] = (String.Format("{0}", setnum+1));
				areqData["wepsetlist"][osetnum]["slotnum"] = (String.Format("{0}", slotnum+1));
				
				if (obj.Ace == CardProperty.ACE_CARD) {
					areqData["wepsetlist"][osetnum]["isace"] = "true";
				}
				else {
					areqData["wepsetlist"][osetnum]["isace"] = "false";
				}
				
				areqData["wepsetlist"][osetnum]["wepidx"] = (String.Format("{0}", obj.uniq_idx));
				areqData["wepsetlist"][osetnum]["wepkey"] = (String.Format("{0}", obj.wepKey));
				
				osetnum++;
			}
		}
		
		WWWForm form = MakeProtocol.MakeData (HttpProtocol.Inven_Edit_Update_Req, areqData);
		SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Inven_Edit_Update_Req, EventInvenEditUpdateReqListener, form, false);
	}
	
	/// <summary>
	/// On status 100 the screen goes back to the previous scene. 400 and 401 show the status number
	/// before a fixed text. 402 builds the cost-over message from the set numbers the server lists.
	/// Other statuses are ignored.
	/// </summary>
	private void EventInvenEditUpdateReqListener (string wwwText)
	{
		JSONNode node = Extensions.GetJSJONData (wwwText);
		int status = Extensions.GetRevStatus (node);
		
		if (status == 100) {
			BtnSecenLoadManager btnLoader = (BtnSecenLoadManager)FindObjectOfType(typeof(BtnSecenLoadManager));
			btnLoader.MoveBackScene(null);
		} else if (status == 401) {
			SimpleConnecter.Instance.DestoryConnecting ();
			Extensions.SetPopToSetMessage( status.ToString () + EtcTextManager.GetEtcText(InfoText.LABEL_260), MSG_POP_TYPE.Warning );
		} else if (status == 400) {
			SimpleConnecter.Instance.DestoryConnecting ();
			Extensions.SetPopToSetMessage( status.ToString () + EtcTextManager.GetEtcText(InfoText.LABEL_261), MSG_POP_TYPE.Warning );
		} else if (status == 402) {
			SimpleConnecter.Instance.DestoryConnecting ();
			
			// Reads each set number from the server's costoversetlist and builds the same message
			// form as the client-side cost check in ComfirmInvenEdit.
			int costOverCount = node ["data"] ["costoversetlist"].Count;
			
			string setError_Text = null;
			
			for (int i = 0; i < costOverCount; i++) {
				int nVal = node ["data"] ["costoversetlist"] [i] ["setnum"].AsInt;
				setError_Text = setError_Text + nVal.ToString () + EtcTextManager.GetEtcText(InfoText.LABEL_259);
			}
			
			setError_Text = String.Format("{0}\n{1}",setError_Text, EtcTextManager.GetEtcText(InfoText.COST_OVER));
			
			Extensions.SetPopToSetMessage( setError_Text, MSG_POP_TYPE.Warning );
		} 
	}
	
	/// <summary>
	/// Same checks and payload as ComfirmInvenEdit, but the caller's OnFinsh handles the response,
	/// and the request goes through the retrying connecter call with true as its last argument.
	/// </summary>
	public void ComfirmInvenEditForTutorial (SimpleConnecter.EventHandler OnFinsh)
	{		
		bool isEnableWeponUpdate=false;		
		
		myWeaponSlot.SlotSetList [myWeaponSlot.ShowSlotNum].ForEach (delegate(WeaponCard obj)
	    {
			if (obj.uniq_idx > 0 && obj.wepKey > 0)
			{
				isEnableWeponUpdate = true;
				return;
			}
	    });
		
		if ( isEnableWeponUpdate == false )
		{
			Extensions.SetPopToSetMessage( InfoText.LABEL_NOT_SET_WEAPONE, MSG_POP_TYPE.Warning );
			return;
		}
		
		
		
		List<int> costOverSetList = new List<int> ();		
		
		for (int setnum = 0; setnum < 3; setnum++) 
		{
			int total_cost = 0;
			for (int slotnum = 0; slotnum < 3; slotnum++) 
			{
				WeaponCard cardCheck = myWeaponSlot.SlotSetList[setnum].ElementAt(slotnum);
				if (cardCheck.wepKey > 0 && cardCheck.uniq_idx > 0) 
				{
					total_cost += cardCheck.WeaponBasicInfo.SpendCost;
				}
			}
			
			if (total_cost > GPlayer.CurrentMaxSoul) 
			{
				costOverSetList.Add(setnum+1);
			}
		}
		
		if (costOverSetList.Count > 0) 
		{
			string setError_Text = null;
			
			costOverSetList.ForEach(delegate(int obj) 
			{
				setError_Text = setError_Text + obj.ToString() + EtcTextManager.GetEtcText(InfoText.LABEL_259);
			});
			
			setError_Text = String.Format("{0}\n{1}",setError_Text, EtcTextManager.GetEtcText(InfoText.COST_OVER));
			
			Extensions.SetPopToSetMessage( setError_Text, MSG_POP_TYPE.Warning);
			
			return;
		}
		
		JSONClass areqData = new JSONClass ();
		
		string passActiveSetNum = String.Format ("{0}", myWeaponSlot.ShowSlotNum + 1);
		string passEquipSpirite = String.Format ("{0}", playerSpirite_Idx);

		areqData.Add ("activesetnum", passActiveSetNum);
		areqData.Add ("equipspiriteidx", passEquipSpirite);

		int osetnum = 0;
		
		for (int setnum = 0; setnum < 3; setnum++) 
		{
			for (int slotnum = 0; slotnum < 3; slotnum++) 
			{
				WeaponCard obj = myWeaponSlot.SlotSetList[setnum].ElementAt(slotnum);
				
				areqData["wepsetlist"][osetnum]["setnum"] = (String.Format("{0}", setnum+1));
				areqData["wepsetlist"][osetnum]["slotnum"] = (String.Format("{0}", slotnum+1));
				
				if (obj.Ace == CardProperty.ACE_CARD) 
				{
					areqData["wepsetlist"][osetnum]["isace"] = "true";
				}
				else 
				{
					areqData["wepsetlist"][osetnum]["isace"] = "false";
				}
				
				areqData["wepsetlist"][osetnum]["wepidx"] = (String.Format("{0}", obj.uniq_idx));
				areqData["wepsetlist"][osetnum]["wepkey"] = (String.Format("{0}", obj.wepKey));
				
				osetnum ++;
			}
		}
		
		WWWForm form = MakeProtocol.MakeData (HttpProtocol.Inven_Edit_Update_Req, areqData);
		SimpleConnecter.Instance.ReqSeverMsgTryReConnect(HttpProtocol.Inven_Edit_Update_Req, OnFinsh, form, true);
	}
	
	/// <summary>
	/// Handler for the slot component's OnChangeWepState. In normal mode it takes the spirit type
	/// of the active set, changes the spirit sprite and mark, refreshes the skill viewer and
	/// sliders only when that popup is open, and always rebuilds the combo marks.
	/// </summary>
	private void OnChangeWepState ()
	{
		if (isGreatBattleWep)
			return;

		PlayerSpiriteType = myWeaponSlot.GetCurrentActiveSpirite ();
		UISprite spr_g = PlayerSpirite.GetComponent<UISprite> ();
		string SpriteName = Extensions.GetSpiriteNameByType (PlayerSpiriteType, PlayerSpiriteInfo);
		spr_g.SpriteChage (SpriteName);
		UISetSpiriteMark (PlayerSpiriteType);
		if (isShowSkillPop == true) {
			myWeaponSlot.SetWeaponSkillViewer (WepListViewList, PlayerSpiriteType, this);
			AutoShowRateSlider ();
		}
		
		UISetComboBoxList ();
	}

	
	/// <summary>
	/// Rebuilds the spirit display from playerSpirite_Idx: the old spirite object is destroyed and
	/// a new one is loaded under Anchor_Player_Sprit. A spirite index missing from SpiriteInfoList
	/// leaves PlayerSpiriteInfo null, and reading its bundle name then throws.
	/// </summary>
	private void UISetPlayerSpirit ()
	{
		if (isGreatBattleWep)
			return;

		PlayerSpiriteType = myWeaponSlot.GetCurrentActiveSpirite ();
		PlayerSpiriteInfo = DataManager.SpiriteInfoList.Find (obj => (obj.unique_idx == playerSpirite_Idx));
		
		string SpriteName = Extensions.GetSpiriteNameByType (PlayerSpiriteType, PlayerSpiriteInfo);
		
		DestroyObject (PlayerSpirite);
		PlayerSpirite = LoadAB.Instance.LoadSpiriteGod (PlayerSpiriteInfo.assetBundleName, SpriteName, UIElementDic ["Anchor_Player_Sprit"]);
		
		UISetSpiriteMark (PlayerSpiriteType);
	}
	
	/// <summary>
	/// Only Fire, Sunder and Wind change the sprites; None leaves the mark and type sprite as they
	/// were.
	/// </summary>
	private void UISetSpiriteMark (SpiritType type)
	{
		if (isGreatBattleWep)
			return;

		if (type == SpiritType.Fire) {
			sprMark.SpriteChage ("FireB");
			TypeSprite.SpriteChage ("FireA");
		} else if (type == SpiritType.Sunder) {
			sprMark.SpriteChage ("ThunB");
			TypeSprite.SpriteChage ("ThunA");
		} else if (type == SpiritType.Wind) {
			sprMark.SpriteChage ("WindB");
			TypeSprite.SpriteChage ("WindA");
		}
	}

	
	/// <summary>
	/// Builds SpiriteRateList from element names: S1_, S2_ and S3_ give slots 0..2 (default 0), and
	/// FireRating, ThunRating and WindRating give the type. For example "S2_WindRating" becomes
	/// slot 1, Wind, and names with no type part are skipped.
	/// </summary>
	private void GetSpiritRateSlider ()
	{
		SpiriteRateList.Clear ();
		
		UIElementDic.Values.ToList ().ForEach (delegate(GameObject obj) {
			
			int slot=0;
			SpiritType type = SpiritType.None;
			
			if(obj.name.Contains("S1_"))
				slot = 0;
			else if (obj.name.Contains("S2_"))
				slot = 1;
			else if (obj.name.Contains("S3_"))
				slot = 2;
			
			if(obj.name.Contains("FireRating"))
				type = SpiritType.Fire;
			else if (obj.name.Contains("ThunRating"))
				type = SpiritType.Sunder;
			else if (obj.name.Contains("WindRating"))
				type = SpiritType.Wind;
			
			if ( type != SpiritType.None ) {
				SpiritRateSlider tSlider = new SpiritRateSlider ();
				tSlider.type = type;
				tSlider.slot = slot; 
				tSlider.rateSlider = obj.GetComponent<UISlider> ();
				
				SpiriteRateList.Add (tSlider);
			}
		});
	}
	
	/// <summary>
	/// Normal mode only: places the main background prefab under MainLobby_Anchor.
	/// </summary>
	private void LoadMainBG ( )
	{
		if(isGreatBattleWep)
			return;

		GameObject LoadBg = null;
		LoadBg = GameObject.Find ("MainLobby_Anchor");
		LoadBg = Extensions.AddChildToParentTypeNGUIAllTransformCopy ("Prefabs/MainBackground/BGmain01", LoadBg);
	}
	
	/// <summary>
	/// Sets up the RideGridManager found in the scene: rules bound to the weapon slots, the
	/// inventory callbacks for clicks and finished moves, the item list from MakeInvenWeaponCard
	/// and the scene type that UISetSortOrder reads.
	/// </summary>
	private void CreateGrid ()
	{		
		//1) RideGridManager Load(test)
		GridManager = (RideGridManager)FindObjectOfType (typeof(RideGridManager));
		GridManager.Reset ();
		GridManager.SetEvent (null, null);
		GridManager.SetGridRule (false, true, true, myWeaponSlot, true, false);
		GridManager.SetInvenEvent (OnInvenItemClick, OnMoveFinshSeq);
		GridManager.SetGradItem (InvenItem);
		
		if ( isGreatBattleWep )
			GridManager.SetGridScene(GridScene.GrateBattle);
		else
			GridManager.SetGridScene(GridScene.inventoryEdit);
		
		GridManager.RePositionNow ();
	}
	
	/// <summary>
	/// Creates one grid child, Weapon_item_N, for each received weapon card, with a WeaponCard, a
	/// level label child SubN and a GridItem, and hides each card icon. A second pass then marks
	/// the cards whose wepKey sits equipped and filled in any slot set.
	/// </summary>
	private void MakeInvenWeaponCard ()
	{
		int item_cnt = 0;
		
		MyUIGrid = GameObject.FindWithTag ("UI_Inven_Grid");
		
		InvenItem = new List<GameObject> ();
		
		QueryDataManager.ReciveWeaponCardList.ForEach (delegate(WeaponCard obj) {
			GameObject itemObj = Extensions.AddEmptyChildToParentTypeNGUI (String.Format ("Weapon_item_{0}", item_cnt), MyUIGrid);
			WeaponCard itemWep = itemObj.AddComponent<WeaponCard> ();
			
			GameObject LoadLvUP = Extensions.AddEmptyChildToParentTypeNGUI (String.Format ("Sub{0}", item_cnt), itemObj);
			UILabel LvlText = LoadLvUP.AddComponent<UILabel> ();
			
			itemWep.SetWeaponInvenCard (obj.uniq_idx, itemObj, obj.wepKey, obj.LV, obj.limitCount, obj.legendry, obj.making_ord_idx);
			
			itemWep.SetEquipMark ();
			
			GridItem itemGrid = itemObj.AddComponent<GridItem> ();
			
			itemWep.CardIcon.SetActive (false);
			
			InvenItem.Add (itemObj);
			item_cnt++;
		});
		
		InvenItem.ForEach (delegate(GameObject obj) {
			WeaponCard invenWep = obj.GetComponent<WeaponCard> ();
			// Matches by wepKey across every set; a weapon in more than one set gets
			// SetEquipWeapon once for each set it is found in, each with that slot card's set_idx.
			for (int i=0; i<myWeaponSlot.SlotSetList.Count; i++) {
				myWeaponSlot.SlotSetList [i].ForEach (delegate(WeaponCard slotCard) {
					if (slotCard.isEquiped == CardProperty.EQUIPED &&
						slotCard.FillOrEmpty == CardProperty.FILL_CARD &&
						invenWep.wepKey == slotCard.wepKey) 
					{
						invenWep.SetEquipWeapon (slotCard.set_idx);
					}
				});
			}
		});
	}
	
	/// <summary>
	/// Loads the stored sort choice for the current grid scene, shows its label and sorts the
	/// inventory. With no stored value it uses Atk_High; a stored number must be 0..10 to index the
	/// label table.
	/// </summary>
	public void UISetSortOrder ()
	{
		string ReadFileName = null;
		
		// Any grid scene other than these two leaves the file name null.
		if (GridManager.gridScene == GridScene.inventoryEdit) {
			ReadFileName = GPlayer.invenEdit_SortTypeFileName;
		} else if (GridManager.gridScene == GridScene.GrateBattle) {
			ReadFileName = GPlayer.GrateBattle_SortTypeFileName;
		}
		
		if (DevSetting.isONDebug) {
			Debug.Log ("readFileName :" + ReadFileName);
		}
		
		string readSort = Extensions.LoadUserData (ReadFileName);
		
		if(DevSetting.isONDebug) {
		Debug.Log( "readSort :" + readSort );
		}
		
		if (readSort == null) {
			SortSeq = WeaponSortSeq.Atk_High;
		} else {
			SortSeq = (WeaponSortSeq)Convert.ToInt32(readSort);
		}
		

		string[] SortExplain = new string [11] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10" };
		
		
		SortExplain [0] = EtcTextManager.GetEtcText (InfoText.LABEL_262);
		SortExplain [1] = EtcTextManager.GetEtcText (InfoText.LABEL_263);
		SortExplain [2] = EtcTextManager.GetEtcText (InfoText.LABEL_264);
		SortExplain [3] = EtcTextManager.GetEtcText (InfoText.LABEL_265);
		SortExplain [4] = EtcTextManager.GetEtcText (InfoText.LABEL_266);
		SortExplain [5] = EtcTextManager.GetEtcText (InfoText.LABEL_267);
		SortExplain [6] = EtcTextManager.GetEtcText (InfoText.LABEL_268);
		SortExplain [7] = EtcTextManager.GetEtcText (InfoText.LABEL_269);
		SortExplain [8] = EtcTextManager.GetEtcText (InfoText.LABEL_270);
		SortExplain [9] = EtcTextManager.GetEtcText (InfoText.LABEL_271);
		SortExplain [10] = EtcTextManager.GetEtcText (InfoText.LABEL_272);

		GameObject sort_g = GameObject.Find ("Sort_Name");
		UILabel sortlabel = sort_g.GetComponent<UILabel> ();
		
		sortlabel.text = SortExplain[(int)SortSeq];

		Extensions.SortOrderType (SortSeq, ref InvenItem, ref GridManager);	
		
	}
	
	/// <summary>
	/// Fills the inventory current and maximum count labels from the player data.
	/// </summary>
	private void UISetWeaponHaveCountLabel ()
	{
		GameObject c_guage_obj = GameObject.Find ("Inven_Cur");
		c_guage_obj.GetComponent<UILabel> ().text = String.Format ("{0}", GPlayer.CurInvenWepCount);
		
		GameObject m_guage_obj = GameObject.Find ("Inven_Max");
		m_guage_obj.GetComponent<UILabel> ().text = String.Format ("{0}", GPlayer.playerBasicInfoValue.MaxInvenWepCount);
	}
	
	/// <summary>
	/// Clears the equip mark of the inventory card with this wepKey; an unknown key changes
	/// nothing.
	/// </summary>
	public void invenItemEquipOff (int wepKey)
	{
		GameObject itemObj = InvenItem.Find (obj => obj.GetComponent<WeaponCard> ().wepKey == wepKey);
		
		if (itemObj != null) {
			WeaponCard card = itemObj.GetComponent<WeaponCard> ();
			card.SetDisEquipMark ();
		}
	}
	
	private void oncompleteLabelAni ()
	{
	}
	
	/// <summary>
	/// Every object tagged bt_element is stored by name and sends its press to BtnRunAction;
	/// Dictionary.Add throws on a repeated name, so these names must be unique.
	/// </summary>
	private void RegistBtn ()
	{
		GameObject[] BtObj = GameObject.FindGameObjectsWithTag ("bt_element");
		
		BtObj.ToList ().ForEach (delegate(GameObject obj) {
			BtnObj.Add (obj.name, obj);
			
			UIEventListener.Get (obj).onPress += BtnRunAction;
		});
	}
	
	/// <summary>
	/// Caches objects tagged element by name, keeping the first one found for a repeated name, and
	/// makes the Android back key go to MoveBackScene.
	/// </summary>
	private void GetUIElementList ()
	{
		GameObject[] UIElementObjList = GameObject.FindGameObjectsWithTag ("element");
		
		UIElementObjList.ToList ().ForEach (delegate(GameObject obj) {
			if( !UIElementDic.ContainsKey( obj.name ) )
			UIElementDic.Add (obj.name, obj);
		});
		AppExitForAndroid.SetOnMainBackBtn( MoveBackScene );
	}
	

	
	/// <summary>
	/// Acts only on press down and dispatches by the pressed object's name. Confirm and back
	/// buttons branch on the mode; the dialog and item slot buttons belong to the great-battle
	/// layout.
	/// </summary>
	private void BtnRunAction (GameObject go, bool isPress)
	{
		
		if (isPress == false) {
			return;
		}

		if (go.name.Equals ("BT_detial")) {
			BtnShowDetail ();
		} else if (go.name.Equals ("BT_chrviewB")) {
			BtnShowDetailBack ();
		} else if (go.name.Equals ("BT_Skill_Show")) {
			BtnShowSkillViewer ();
		} else if (go.name.Equals ("BT_Skill_Hide")) {
			BtnHideSkillViewer ();
		} else if(go.name.Equals("BT_ChangePet")) {
			BtnGoSpritsEdit ();
		} else if (go.name.Equals ("BT_ComboPop")) {
			BtnGoComboList ();
		} else if (go.name.Equals ("BT_Recommended_Set")) {
			BtnSetRecommandedSet();
		} else if (go.name.Equals ("BT_Edit_Confirm")) {
			if ( isGreatBattleWep )
				ComfirmBakingWeapon ();
			else
				ComfirmInvenEdit ();
		} else if (go.name.Equals ("BT_BackToMain")) {
			if ( isGreatBattleWep ) {
				MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.GREATBATTLE_ATTACK_SCENE, null);
			} else {
				MoveBackScene();
			}
		} else if (go.name.Equals ("BT_Question")) {
			emDialogShow = DIALOG_STATE.QUESTION;
			UpdateDialogState();
			
		} else if ( go.name.Equals ("BT_skip")) {
			emDialogShow = DIALOG_STATE.NONE;
			UpdateDialogState();
			
		} else if ( go.name.Equals ("Question_set")) {
			UpdateQuestionDialog();
			
		} else if ( go.name.Equals ("Comment_set")) {
			UpdateCommentDialog();
			
		} else if ( go.name.Equals ("BT_0slot")) {
			// The gas slot opens the hunter-coin charge popup only when there is no gas and the
			// countdown is still running; otherwise the press does nothing.
			if(QueryDataManager.gbWepBakingInfo.butanegascnt == 0 && butanTimeChecker.IsTimeEnd == false) {
				AudioController.PlayEx(SoundNameExtern.get_item_a);
 				var chargePopObj = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/GB_Charge", PopUpSeq.seq_2);
 				chargePopObj.GetComponent<GreatBattleChargePop>().SetChargePop(butanTimeChecker, QueryDataManager.gbWepBakingInfo.hunterCoinResetCnt, QueryDataManager.gbWepBakingInfo.remainChargeCnt, ReqGreatBattleBakeUseHunter);
			}
		} else if ( go.name.Equals ("BT_1slot")) {
			AudioController.PlayEx(SoundNameExtern.get_item_a);
			
			// The item slot works as a toggle: when an item is set, a press clears it; when none
			// is set, it opens the item popup of type 1 with SetCookyItem as the callback.
			if ( nCookyIndex != -1 ) {
				SetCookyItem(-1);
			}
			else
			{
				GameObject popObj = Extensions.GetPopUpGameObject(PopUpSeq.seq_2);
				
				var itemPopObj = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/GB_ItemPop", popObj);
				itemPopObj.GetComponent<GreatBattleItemPop>().SetItemPopType(1, SetCookyItem);
			}
		} else if ( go.name.Equals ("BT_2slot")) {
			AudioController.PlayEx(SoundNameExtern.get_item_a);
			
			if ( nDrinkIndex != -1 ) {
				SetDrinkItem(-1);
			}
			else 
			{
				GameObject popObj = Extensions.GetPopUpGameObject(PopUpSeq.seq_2);
				
				var itemPopObj = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/GB_ItemPop", popObj);
				itemPopObj.GetComponent<GreatBattleItemPop>().SetItemPopType(2, SetDrinkItem);
			}
		}
		
	}
	
	/// <summary>
	/// -1 clears the cookie slot. Any other index must exist in ItemSheetList, or the call returns
	/// and keeps the previous choice; a found item is stored and its sprite shown.
	/// </summary>
	void SetCookyItem(int nIndex) {
		if ( nIndex == -1 ) {
			nCookyIndex = nIndex;
			
			UIElementDic["1Slot_none"].SetActive(true);
			UIElementDic["1Slot_use"].SetActive(false);
			
			return;
		}
		
		ItemSheet itemData = DataManager.ItemSheetList.Find( obj => obj.Idx == nIndex );
		if ( itemData == null )
			return;
		
		nCookyIndex = nIndex;
		
		UIElementDic["1Slot_none"].SetActive(false);
		UIElementDic["1Slot_use"].SetActive(true);
		UIElementDic["1Slot_use"].transform.GetChild(0).GetComponent<UISprite>().SpriteChage(itemData.SpriteName);
	}
	
	/// <summary>
	/// Same rules as SetCookyItem for the drink slot and nDrinkIndex.
	/// </summary>
	void SetDrinkItem(int nIndex) {
		if ( nIndex == -1 ) {
			nDrinkIndex = nIndex;
			
			UIElementDic["2Slot_none"].SetActive(true);
			UIElementDic["2Slot_use"].SetActive(false);
			
			return;
		}
		
		ItemSheet itemData = DataManager.ItemSheetList.Find( obj => obj.Idx == nIndex );
		if ( itemData == null )
			return;
		
		nDrinkIndex = nIndex;
		
		UIElementDic["2Slot_none"].SetActive(false);
		UIElementDic["2Slot_use"].SetActive(true);
		UIElementDic["2Slot_use"].transform.GetChild(0).GetComponent<UISprite>().SpriteChage(itemData.SpriteName);
	}
	
	
	/// <summary>
	/// Sets the buttons and panels for emDialogShow. NONE restores the main buttons and hides all
	/// Q_1..Q_12, E_ and result panels. COMMENT and QUESTION hide those buttons, reset the step to
	/// 0 and run the first step. bDelayEnd is set first, so that first step is never blocked.
	/// </summary>
	void UpdateDialogState() {
		bDelayEnd = true;
		
		if ( emDialogShow == DIALOG_STATE.NONE ) {
			BtnObj["BT_skip"].SetActive(false);
			BtnObj["BT_BackToMain"].SetActive(true);
			BtnObj["BT_Edit_Confirm"].SetActive(true);
			BtnObj["Comment_set"].SetActive(false);
			BtnObj["Question_set"].SetActive(false);
			BtnObj["BT_Question"].SetActive(true);
			
			for ( int i=1; i<=12; i++) {
				UIElementDic["Q_"+i].SetActive(false);
			}
			
			UIElementDic["E_1"].SetActive(false);
			UIElementDic["E_2"].SetActive(false);
			UIElementDic["E_3"].SetActive(false);
			
			UIElementDic["Result_Comment1"].SetActive(false);
			UIElementDic["Result_Comment2"].SetActive(false);
		} else {
			BtnObj["BT_BackToMain"].SetActive(false);
			BtnObj["BT_Edit_Confirm"].SetActive(false);
			BtnObj["BT_Question"].SetActive(false);
			
			if ( emDialogShow == DIALOG_STATE.COMMENT ) {
				BtnObj["BT_skip"].SetActive(false);
				BtnObj["Comment_set"].SetActive(true);
				BtnObj["Question_set"].SetActive(false);
				
				nDialogIndex = 0;
				UpdateCommentDialog();
			} else{
				BtnObj["BT_skip"].SetActive(true);
				BtnObj["Comment_set"].SetActive(false);
				BtnObj["Question_set"].SetActive(true);
				nDialogIndex = 0;
				UpdateQuestionDialog();
			}
		}
	}
	
	/// <summary>
	/// Shows face_N and hides the previous one, with 0 meaning none. For example, SetFace(3) then
	/// SetFace(5) turns face_5 on, face_3 off and stores 5; asking for the face already shown does
	/// nothing.
	/// </summary>
	void SetFace(int nFaceIndex) {
		if ( nFaceIndex == nEnableFaceIndex )
			return;
		
		if ( nFaceIndex != 0 )
			UIElementDic["face_"+nFaceIndex].SetActive(true);
		
		if ( nEnableFaceIndex != 0 )
			UIElementDic["face_"+nEnableFaceIndex].SetActive(false);
		
		nEnableFaceIndex = nFaceIndex;
	}

	/// <summary>
	/// Blocks dialog taps for 0.5 s; Invoke finds DelayEnd by its name string, so renaming that
	/// method stops the unblocking.
	/// </summary>
	void StartDelay() {
		bDelayEnd = false;
		Invoke("DelayEnd", 0.5f);
	}
	
	void DelayEnd() {
		bDelayEnd = true;
	}
	
	/// <summary>
	/// One tap is one help page: the shown Q_ panel is hidden and the next shown with a random face
	/// 1..6 (the upper bound of Random.Range is exclusive). The tap after Q_12 sets the step to 13
	/// and ends the dialog. Taps during the 0.5 s delay are dropped.
	/// </summary>
	void UpdateQuestionDialog() {
		if ( emDialogShow != DIALOG_STATE.QUESTION )
			return;
		
		if ( bDelayEnd == false )
			return;
		
		if ( nDialogIndex != 0 )
			UIElementDic["Q_"+nDialogIndex].SetActive(false);
		
		nDialogIndex++;
		
		if ( nDialogIndex > 12 ) {
			emDialogShow = DIALOG_STATE.NONE;
			
			SetFace(0);
			UpdateDialogState();
			return;
		}
		
		UIElementDic["Q_"+nDialogIndex].SetActive(true);
		
		SetFace( UnityEngine.Random.Range(1, 7) );
		
		StartDelay();
	}
	
	/// <summary>
	/// Called by Invoke at 0.45 s into step 4: hides the loading panel and restores the first
	/// character animation while the white flash covers the screen.
	/// </summary>
	void AnchorCHChange() {
		UIElementDic["loading"].SetActive(false);
		UIElementDic["Anchor_Ch_Ani1"].SetActive(true);
		UIElementDic["Anchor_Ch_Ani2"].SetActive(false);
	}
	
	void Sound1() {
		AudioController.PlayEx(SoundNameExtern.click_equip2);
	}
	
	void Sound2() {
		AudioController.PlayEx(SoundNameExtern.monster_appear3);
	}
	
	/// <summary>
	/// Invoked 3 s after step 3 starts the run animation, to stop it.
	/// </summary>
	void CoverAniEnd() {
		UIElementDic["UIAni_Run"].animation.Stop();
	}
	
	/// <summary>
	/// Seven-step bake reveal. Steps 1 to 4 run on their own through Invoke: E_1, the character
	/// change with sounds, the 3 s run animation, then the white flash. Steps 5 and 6 show a random
	/// line and wait for a tap. Step 7 shows the weapon name. The next tap passes 7 and ends
	/// everything. The Invoke strings name methods here, so renaming them breaks the timing.
	/// </summary>
	void UpdateCommentDialog() {
		if ( emDialogShow != DIALOG_STATE.COMMENT )
			return;
		
		if ( bDelayEnd == false )
			return;
		
		// Hides the panel of the step being left: E_1 after step 1, E_2 after step 5 and E_3 after
		// step 6; the result panels stay until UpdateDialogState hides them.
		if ( nDialogIndex != 0 ) {
			switch( nDialogIndex ) {
			case 1:
				UIElementDic["E_1"].SetActive(false);
				break;
			case 2:
				break;
			case 3:
				break;
			case 4:
				break;
			case 5:
				UIElementDic["E_2"].SetActive(false);
				break;
			case 6:
				UIElementDic["E_3"].SetActive(false);
				break;
			}
		}
		
		nDialogIndex++;
		
		// Ending: plays the result sound, goes back to the standing animation, restores the
		// buttons, redraws the weapon panel, clears both item slots and opens the reward popup.
		if ( nDialogIndex > 7 ) {
			AudioController.PlayEx(SoundNameExtern.weapon_result);
			UIElementDic["UIAni_Run"].SetActive(false);
			UIElementDic["UIAni_Stand"].SetActive(true);
			emDialogShow = DIALOG_STATE.NONE;
			
			SetFace(0);
			UpdateDialogState();
			SetGreatBattleWeapon();
			
			SetDrinkItem(-1);
			SetCookyItem(-1);
			
			GameObject popObj = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/GB_Reward", PopUpSeq.seq_3);
			popObj.GetComponent<GreatBattleRewardPop>().MakeWeaponData();
			
			return;
		}
		
		if ( nDialogIndex == 1 ) {
			UIElementDic["E_1"].SetActive(true);
			
			// bDelayEnd is false until the invoked DelayEnd, and both Invokes use the same delay;
			// so the invoked UpdateCommentDialog is meant to run after the flag is reset. With
			// Invoke calls of equal delay, the gate depends on which one runs first.
			bDelayEnd = false;
			Invoke("DelayEnd", 1.0f);
			Invoke("UpdateCommentDialog", 1.0f);
		}
		else if ( nDialogIndex == 2 ) {
			UIElementDic["Anchor_Ch_Ani1"].SetActive(false);
			UIElementDic["Anchor_Ch_Ani2"].SetActive(true);
			
			AudioController.PlayEx(SoundNameExtern.click_equip4);
			Invoke("Sound1", 0.1f);
			AudioController.PlayEx(SoundNameExtern.monster_appear3);

			Invoke("DelayEnd", 1.0f);
			Invoke("UpdateCommentDialog", 1.0f);
			
			bDelayEnd = false;
		}
		else if ( nDialogIndex == 3 ) {
			UIElementDic["none_Weapon"].SetActive(false);
			UIElementDic["loading"].SetActive(true);
			UIElementDic["exist_Weapon"].SetActive(false);
			
			UIElementDic["UIAni_Run"].animation["uiani2"].speed = 1.0f;
			UIElementDic["UIAni_Run"].animation.Play();
			UIElementDic["UIAni_Run"].SetActive(true);
			UIElementDic["UIAni_Stand"].SetActive(false);
			
			AudioController.PlayEx(SoundNameExtern.click_equip2);
			
			Invoke("CoverAniEnd", 3.0f);
			Invoke("DelayEnd", 3.0f);
			Invoke("UpdateCommentDialog", 3.0f);
			
			bDelayEnd = false;
		}
		else if ( nDialogIndex == 4 ) {
			UIElementDic["Anchor_white"].SetActive(true);
			
			TweenAlpha[] tAs = UIElementDic["Anchor_white"].GetComponents<TweenAlpha>();
			foreach(TweenAlpha tA in tAs) {
				tA.Reset();
				tA.enabled = true;
			}
			
			Invoke("AnchorCHChange", 0.45f);
			Invoke("DelayEnd", 1.0f);
			Invoke("UpdateCommentDialog", 1.0f);
			
			bDelayEnd = false;
		}
		else if ( nDialogIndex == 5 ) {
			UIElementDic["E_2"].SetActive(true);
			// Random.Range(0, 5) with ints gives 0..4, one of five result lines.
			int nResult = UnityEngine.Random.Range(0, 5);

			switch( nResult ) {
			case 0: UIElementDic["E_2"].GetComponentInChildren<UILabel>().text = EtcTextManager.GetEtcText(InfoText.LABEL_273); break;
			case 1: UIElementDic["E_2"].GetComponentInChildren<UILabel>().text = EtcTextManager.GetEtcText(InfoText.LABEL_274); break;
			case 2: UIElementDic["E_2"].GetComponentInChildren<UILabel>().text = EtcTextManager.GetEtcText(InfoText.LABEL_275); break;
			case 3: UIElementDic["E_2"].GetComponentInChildren<UILabel>().text = EtcTextManager.GetEtcText(InfoText.LABEL_276); break;
			case 4: UIElementDic["E_2"].GetComponentInChildren<UILabel>().text = EtcTextManager.GetEtcText(InfoText.LABEL_277); break;
			}
			
			StartDelay();
		}
		else if ( nDialogIndex == 6 ) {
			UIElementDic["E_3"].SetActive(true);
			int nResult = UnityEngine.Random.Range(0, 5);
			switch( nResult ) {
			case 0: UIElementDic["E_3"].GetComponentInChildren<UILabel>().text = EtcTextManager.GetEtcText(InfoText.LABEL_278); break;
			case 1: UIElementDic["E_3"].GetComponentInChildren<UILabel>().text = EtcTextManager.GetEtcText(InfoText.LABEL_279); break;
			case 2: UIElementDic["E_3"].GetComponentInChildren<UILabel>().text = EtcTextManager.GetEtcText(InfoText.LABEL_280); break;
			case 3: UIElementDic["E_3"].GetComponentInChildren<UILabel>().text = EtcTextManager.GetEtcText(InfoText.LABEL_281); break;
			case 4: UIElementDic["E_3"].GetComponentInChildren<UILabel>().text = EtcTextManager.GetEtcText(InfoText.LABEL_282); break;
			}
			
			StartDelay();
		}
		else if ( nDialogIndex == 7 ) {
			string name = DataManager.GreatBattleWepNameList.Find(obj => ( obj.index == QueryDataManager.gbWeaponData.greatItemNameIdx )).name;
			
			// Names of 14 or more characters use the Result_Comment1 layout, shorter ones
			// Result_Comment2.
			if ( name.Length >= 14 ) {
				UIElementDic["Result_Comment1"].SetActive(true);
				UIElementDic["Result_WepName1"].GetComponent<UILabel>().text = name;
			}
			else {
				UIElementDic["Result_Comment2"].SetActive(true);
				UIElementDic["Result_WepName2"].GetComponent<UILabel>().text = name;
			}
		}
		else {
			
		}
		
		// The first step always shows face 3; every later step picks a random face from 1..6.
		if ( nDialogIndex == 1 ) {
			SetFace(3);
		}
		else {
			SetFace( UnityEngine.Random.Range(1,7) );
        }
    }
	
	/// <summary>
	/// Leaves the screen through the scene loader found in the scene; it is also the Android back
	/// handler set in GetUIElementList.
	/// </summary>
	private void MoveBackScene ()
	{
		BtnSecenLoadManager btnLoader = (BtnSecenLoadManager)FindObjectOfType(typeof(BtnSecenLoadManager));
		btnLoader.MoveBackScene(null);
	}   
	
	/// <summary>
	/// Asks for confirmation first; the yes and no callbacks both destroy RecommandPop, and the
	/// Android back key is tied to the popup.
	/// </summary>
	private void BtnSetRecommandedSet ()
	{
		RecommandPop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/CommYesNoMsgPop", PopUpSeq.seq_2);
		RecommandPop.GetComponent<YesNoMsgPop> ()
			.SetMsgPop (EtcTextManager.GetEtcText(InfoText.LABEL_RECOMMAND_QUESTION),
			            BtnSetRecommandedSetBtnYes,
			            BtnSetRecommandedSetBtnNo,
			            SoundNameExtern.click_equip,
			            SoundNameExtern.click_clear);
		AppExitForAndroid.SetOnBackPopBtnGameObject(RecommandPop);
	}
	
	/// <summary>
	/// Empties the shown set, then fills it greedily. The candidates are inventory cards not
	/// equipped in any set, within the cost limit, with one card per WeaponBasicInfo.uniq_idx,
	/// sorted by Atk+HP from high to low. Each one that still fits the remaining cost goes into the
	/// next free slot.
	/// </summary>
	private void BtnSetRecommandedSetBtnYes ()
	{
		myWeaponSlot.SlotSetList [myWeaponSlot.ShowSlotNum].ForEach (delegate (WeaponCard dropCard) {
			if (dropCard.FillOrEmpty == CardProperty.FILL_CARD) {
				invenItemEquipOff (dropCard.wepKey);
				myWeaponSlot.DeleteSlotItem (dropCard);
			}
		});
		
		
		int UseEnableCost = 0;
		
		if ( isGreatBattleWep )
			UseEnableCost = QueryDataManager.gbWepBakingInfo.maxcost;
		else
			UseEnableCost = GPlayer.CurrentMaxSoul;
		
		List<WeaponCard> FindCardList = new List<WeaponCard>();
		
		InvenItem.ForEach (delegate(GameObject obj) {
			WeaponCard invenWep = obj.GetComponent<WeaponCard> ();
			
			bool isPassCard = false;
			
			// The shown set was emptied above, so only cards equipped in other sets are skipped
			// here.
			for (int i=0; i<myWeaponSlot.SlotSetList.Count; i++) {
				myWeaponSlot.SlotSetList [i].ForEach (delegate(WeaponCard slotCard) {
					if (slotCard.isEquiped == CardProperty.EQUIPED &&
						slotCard.FillOrEmpty == CardProperty.FILL_CARD &&
							invenWep.wepKey == slotCard.wepKey) {
						isPassCard = true;
						return;
					}
				});
			}
			
			// The first card of each weapon kind is kept, so a set never gets two copies of the
			// same weapon.
			if ( isPassCard == false && invenWep.WeaponBasicInfo.SpendCost <= UseEnableCost ) {
				int nCnt = FindCardList.Count( sameCardFindObj => sameCardFindObj.WeaponBasicInfo.uniq_idx == invenWep.WeaponBasicInfo.uniq_idx );
				
				if ( nCnt == 0 ) {
					FindCardList.Add(invenWep);
				}
			}
		});
		
		int slot_max_num = 0;
		
		if ( isGreatBattleWep )
			slot_max_num = 9;
		else
			slot_max_num = 3;
		
		// Example with budget 10 and candidates sorted A (cost 6), B (cost 5), C (cost 3): A goes
		// into slot 0, leaving 4; B is skipped; C goes into slot 1, leaving 1.
		if (FindCardList.Count > 0) {
			FindCardList.Sort(delegate(WeaponCard x, WeaponCard y) {
				return (y.Atk + y.HP).CompareTo(x.Atk + x.HP);
			});
			
			int slot_num_count=0;
			bool isDone = false;
			FindCardList.ForEach(delegate(WeaponCard obj) {
				if( isDone == false && obj.WeaponBasicInfo.SpendCost <= UseEnableCost ) {
					int OverLapDropKey = obj.wepKey;
					int resultError = myWeaponSlot.EquipWeaponCard(obj, slot_num_count, ref OverLapDropKey, false);
					// Only a result of 10 counts as equipped; only then do the slot counter and
					// the remaining cost move, and a replaced card's mark is removed.
					if (resultError == 10) {
						if (OverLapDropKey > 0) {
							invenItemEquipOff (OverLapDropKey);
						}
						obj.SetEquipWeapon (myWeaponSlot.ShowSlotNum);
						
						slot_num_count++;
						
						UseEnableCost -= obj.WeaponBasicInfo.SpendCost;
					} 
					if(slot_num_count >= slot_max_num) {
						isDone = true;
					}
				}
			});
			
			// Re-sorts the grid when anything was equipped, otherwise warns that no weapon fits.
			if (slot_num_count > 0) {
				UISetSortOrder ();
			} else {
				Extensions.SetPopToSetMessage(InfoText.LABEL_RECOMMAND_WEP_NO_EXIST, MSG_POP_TYPE.Warning );
			}
			
			DestroyObject (RecommandPop);
			myWeaponSlot.SetWeaponReflash ();
		} else {
			DestroyObject (RecommandPop);
			Extensions.SetPopToSetMessage(InfoText.LABEL_RECOMMAND_WEP_NO_EXIST, MSG_POP_TYPE.Warning );
		}
	}
	
	private void BtnSetRecommandedSetBtnNo ()
	{
		
		DestroyObject (RecommandPop);
	}
	
	/// <summary>
	/// Normal mode only, where RatingAcnchorDic holds slots 0..2; another slot number throws
	/// KeyNotFoundException.
	/// </summary>
	public void ShowHideRaitingSlider (int slot, bool isShow)
	{
		if (isGreatBattleWep)
			return;

		RatingAcnchorDic [slot].SetActive (isShow);
	}
	
	public ScrollWepaonExplain scrollweptext;
	
	
	
	/// <summary>
	/// Shows the detail and skill text of the grid's current card and makes the Android back key
	/// close it through BtnShowDetailBackForBackKey.
	/// </summary>
	private void BtnShowDetail ()
	{
		scrollweptext.SetWepSkillAndWeaponExplain( GridManager.GetCurrentCard() );
		
		Extensions.UISetSkillDetail (GridManager.GetCurrentCard(), UIElementDic);
		
		AudioController.PlayEx (SoundNameExtern.get_item_c);
		
		AppExitForAndroid.SetOnBackPopBtn(BtnShowDetailBackForBackKey);
	}
	
	/// <summary>
	/// Back-key path: plays the close button's animation and tweens as a press would, then clears
	/// the back handler so the next back key reaches the main handler again.
	/// </summary>
	private void BtnShowDetailBackForBackKey()
	{
		BtnObj ["BT_chrviewB"].GetComponent<UIButtonPlayAnimation> ().Play (true);
		
		var tweens = BtnObj ["BT_chrviewB"].GetComponents<UIButtonTween> ();
		tweens.ToList ().ForEach (delegate(UIButtonTween obj) {
			obj.Play (true);
		});
		
		AppExitForAndroid.ClearOnBackPopBtn();
		AudioController.PlayEx (SoundNameExtern.click_clear);
	}
	
	private void BtnShowDetailBack ()
	{
		AppExitForAndroid.ClearOnBackPopBtn();
		AudioController.PlayEx (SoundNameExtern.click_clear);
	}

	
	/// <summary>
	/// Normal mode only: lets the slot component show the rating bars at their anchors.
	/// </summary>
	public void AutoShowRateSlider ()
	{
		if (isGreatBattleWep)
			return;

		myWeaponSlot.ShowSliderBar (RatingAcnchorDic);
	}
	
	/// <summary>
	/// The flag lets OnChangeWepState keep the skill viewer and sliders up to date while it is
	/// open.
	/// </summary>
	private void BtnShowSkillViewer ()
	{
		isShowSkillPop = true;
		AutoShowRateSlider ();
		myWeaponSlot.SetWeaponSkillViewer (WepListViewList, PlayerSpiriteType, this);
		
		AudioController.PlayEx (SoundNameExtern.get_item_c);
	}
	
	private void BtnHideSkillViewer ()
	{
		ShowHideRaitingSlider (0, false);
		ShowHideRaitingSlider (1, false);
		ShowHideRaitingSlider (2, false);
		isShowSkillPop = false;
		
		AudioController.PlayEx (SoundNameExtern.click_clear);
	}
	
	GameObject SpritesPop = null;
	
	/// <summary>
	/// Hides the 2D screen and character while the spirit popup is open; ExitSpritsEditor, passed
	/// as the exit callback, shows them again.
	/// </summary>
	private void BtnGoSpritsEdit ()
	{
		UIElementDic["UIInventoryEdit_2D"].SetActive(false);
		UIElementDic["2DChar_Anchor"].SetActive(false);
		
		SpritesPop = Extensions.AddChildToParentTypeNGUI ("Prefabs/Pops/SpritsPopupWindow", PopUpSeq.seq_1);
		spritsEditor.UISetInit(SpritesPop, ExitSpritsEditor, this);
		
		AudioController.PlayEx (SoundNameExtern.click_equip2);
	}

	/// <summary>
	/// Closes the spirit popup, restores the 2D UI, reloads the spirit from playerSpirite_Idx and
	/// asks the scene's UpDateResolution to lay out again.
	/// </summary>
	private void ExitSpritsEditor()
	{
		DestroyObject (SpritesPop);
		UIElementDic["UIInventoryEdit_2D"].SetActive(true);
		UIElementDic["2DChar_Anchor"].SetActive(true);
		
		UISetPlayerSpirit();
		AudioController.PlayEx (SoundNameExtern.click_clear);

		UpDateResolution reupdater = (UpDateResolution)FindObjectOfType(typeof(UpDateResolution));
		reupdater.ReUpdateResolution();
		}
	
	public WeaponCard WepSelecterCard;
	public GameObject WepSelecterBody;
	GameObject WepSelecterIcon;
	public int WepSelecterSlot;
	
	/// <summary>
	/// Toggles the weapon selector: the first click attaches it to WepSelecterSlot and shows the
	/// clicked card, and a second click closes it.
	/// </summary>
	private void OnInvenItemClick (WeaponCard card)
	{
		if (isOnClickBlock)
			return;
		
		if (WepSelecterBody.activeSelf == false) {
			WepSelecterBody.SetActive (true);
			WepSelecterAttachSlot (WepSelecterSlot);
			MakeWepSelectObject (card);
			
			AudioController.PlayEx (SoundNameExtern.click_equip3);
		} else {
			DestoryWepSelecter ();
		}
	}
	
	/// <summary>
	/// Drops the compare card, destroys the icon copy and unloads the icon bundle of the last
	/// selected card, then hides the selector.
	/// </summary>
	public void DestoryWepSelecter ()
	{
		myWeaponSlot.DelCompareCard ();
		
		DestroyObject (WepSelecterIcon);
		
		if (WepSelecterCard != null) {
			AssetBundleLoader.Instance.UnLoad (WepSelecterCard.WeaponBasicInfo.IconName, false);
		}
		WepSelecterCard = null;
		
		WepSelecterBody.SetActive (false);
	}
	
	/// <summary>
	/// Called when a grid move finishes: an open selector follows the new card, and in normal mode
	/// the detail panels are refreshed.
	/// </summary>
	private void OnMoveFinshSeq (WeaponCard card)
	{
		if (WepSelecterBody.activeSelf) {
			MakeWepSelectObject (card);
		}
		
		if( isGreatBattleWep == false ) {
			Extensions.UISetSkillDetail (card, UIElementDic);
        
			scrollweptext.SetWepSkillAndWeaponExplain( GridManager.GetCurrentCard() );
		}
    }
	
	/// <summary>
	/// Rebuilds the selector icon for a card: the old copy is destroyed and its bundle unloaded,
	/// the card icon is cloned with its collider off so it takes no clicks, a fresh weapon icon is
	/// loaded, and the anchor's first child is removed.
	/// </summary>
	private void MakeWepSelectObject (WeaponCard card)
	{
		
		DestroyObject (WepSelecterIcon);
		
		if (WepSelecterCard != null) {
			AssetBundleLoader.Instance.UnLoad (WepSelecterCard.WeaponBasicInfo.IconName, false);
		}
		
		WepSelecterCard = card;
		
		WepSelecterIcon = (GameObject)Instantiate (WepSelecterCard.CardIcon);
		WepSelecterIcon.GetComponent<BoxCollider> ().enabled = false;
		
		Transform wep_status_info = Extensions.Search (WepSelecterIcon.transform, "wepStatus");
		Transform wep_icon_anchor = Extensions.Search (WepSelecterIcon.transform, "WepIconAnchor");
		GameObject WepIcon = null;
		
		// With asset bundles turned off, the icon is loaded from project assets without level or
		// legendary data.
		if (DevSetting.isNoUseAssetBundle) {
			WepIcon = LoadAB.Instance.LoadAssetBundleWepIconInAsset (
					WepSelecterCard.WeaponBasicInfo.IconName,
					WepSelecterCard.WeaponBasicInfo.IconName,
					wep_icon_anchor.gameObject);
		} else {
			WepIcon = LoadAB.Instance.LoadAssetBundleWepIcon (
					WepSelecterCard.WeaponBasicInfo,
					WepSelecterCard.WeaponBasicInfo.IconName,
					WepSelecterCard.WeaponBasicInfo.IconName,
					wep_icon_anchor.gameObject,
					WepSelecterCard.LV, WepSelecterCard.legendry);
		}
		
		WepIcon.name = "WepSelect_copy_icon";
		
		Transform wep_icon_anchor_child = wep_icon_anchor.GetChild (0);
		DestroyObject (wep_icon_anchor_child.gameObject);
		
		Extensions.AttachChildFromParent (UIElementDic ["SelWepIconAnchor"], WepSelecterIcon);
		
		GameObject wep_select_sprite = UIElementDic ["WepSelecterSprite"];
		UISprite sprite = wep_select_sprite.GetComponent<UISprite> ();
		TweenAlpha tweenAlpha = wep_select_sprite.GetComponent<TweenAlpha> ();
		
		// A check result of 0 means the card can be equipped: the OK sprite sits at z -15 and
		// pulses, and in normal mode the card is compared with the slot. Any other result shows
		// NotAble at z -30 at full alpha and drops the compare card.
		if (myWeaponSlot.CheckEquipAble (WepSelecterCard) == 0) {
			wep_select_sprite.transform.localPosition = new Vector3 (wep_select_sprite.transform.localPosition.x, wep_select_sprite.transform.localPosition.y, -15.0f);
			
			if (sprite.spriteName.Equals ("bt_ok") == false) {
				sprite.SpriteChage ("bt_ok");
				tweenAlpha.enabled = true;
			}
			
			if (isGreatBattleWep == false) {
				myWeaponSlot.SetCompareCard (card, WepSelecterSlot);
			}
		} else {
			wep_select_sprite.transform.localPosition = new Vector3 (wep_select_sprite.transform.localPosition.x, wep_select_sprite.transform.localPosition.y, -30.0f);
			
			if (sprite.spriteName.Equals ("NotAble") == false) {
				sprite.SpriteChage ("NotAble");
				sprite.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
				tweenAlpha.enabled = false;
			}
			
			myWeaponSlot.DelCompareCard ();
		}
	}

	/// <summary>
	/// Moves the selector under the slot's icon anchor, whose name is built one-based: slot 0 finds
	/// Icon_Anchor_Slot_01. The single zero in the format fits slots 0..8.
	/// </summary>
	public void WepSelecterAttachSlot (int Slot)
	{
		WepSelecterSlot = Slot;
		string icon_anchor_name = String.Format ("Icon_Anchor_Slot_0{0}", Slot + 1);
		
		GameObject Anchor_obj = GameObject.Find (icon_anchor_name);
		
		Extensions.AttachChildFromParent (Anchor_obj, WepSelecterBody);
	}
	
	/// <summary>
	/// Equips the selected card into WepSelecterSlot. Only a result of 10 counts as equipped: the
	/// replaced card's mark is cleared, the card is marked for the shown set and the selector is
	/// closed; any other result leaves everything open.
	/// </summary>
	public void SlotEquipWeapon ()
	{
		int OverLapDropKey = -1;
		
		int resultError = myWeaponSlot.EquipWeaponCard (WepSelecterCard, WepSelecterSlot, ref OverLapDropKey, true);

		if (resultError == 10) {
			if (OverLapDropKey > 0) {
				invenItemEquipOff (OverLapDropKey);
			}
			WepSelecterCard.SetEquipWeapon (myWeaponSlot.ShowSlotNum);
			
			AudioController.PlayEx (SoundNameExtern.click_equip);
			
			DestoryWepSelecter ();
		}
	}
	
	/// <summary>
	/// Same as the version without a parameter, but into selectSlot; WepSelecterSlot stays
	/// unchanged.
	/// </summary>
	public void SlotEquipWeapon (int selectSlot)
	{
		int OverLapDropKey = -1;
		
		int resultError = myWeaponSlot.EquipWeaponCard (WepSelecterCard, selectSlot, ref OverLapDropKey, true);

		if (resultError == 10) {
			if (OverLapDropKey > 0) {
				invenItemEquipOff (OverLapDropKey);
			}
			WepSelecterCard.SetEquipWeapon (myWeaponSlot.ShowSlotNum);
			
			AudioController.PlayEx (SoundNameExtern.click_equip);
			
			DestoryWepSelecter ();
		}
	}

	
	private List<UISprite> ComboMarkList = new List<UISprite> ();
	
	/// <summary>
	/// Normal mode only: gathers the ComboMark_ sprites and sorts them by name as strings, so
	/// ComboMark_02 comes before ComboMark_10.
	/// </summary>
	public void GetComboListGameObject ()
	{
		if (isGreatBattleWep)
			return;

		UIElementDic.Values.ToList ().ForEach (delegate(GameObject obj) {
			if (obj.name.Contains ("ComboMark_")) {
				UISprite temp = obj.GetComponent<UISprite> ();
				ComboMarkList.Add (temp);
			}
		});
		
		ComboMarkList.Sort (delegate(UISprite x, UISprite y) {
			return x.name.CompareTo (y.name);
		});
	}
	
	/// <summary>
	/// Recomputes the combos for the current spirit type, hides every mark by setting alpha to 0,
	/// then shows one mark per combo in order; combos beyond the number of marks are not shown.
	/// </summary>
	private void UISetComboBoxList ()
	{
		if (isGreatBattleWep)
			return;

		int count = 0;
		
		myWeaponSlot.SetComboList (PlayerSpiriteType);
		
		ComboMarkList.ForEach (delegate(UISprite obj) {
			obj.alpha = 0.0f;
		});
		
		myWeaponSlot.AdjustComboList.ForEach (delegate (ComboSkillElement obj) {
			if (count >= ComboMarkList.Count)
				return;
			ComboMarkList [count].alpha = 1.0f;
			ComboMarkList [count].SpriteChage (obj.comboSpriteName);
			count++;
			if (count >= ComboMarkList.Count)
				return;
		});
	}
	
	GameObject ComboListWindow = null;
	
	/// <summary>
	/// Opens the combo popup and gives it the close callback and the combo list that
	/// UISetComboBoxList last computed.
	/// </summary>
	private void BtnGoComboList ()
	{
		ComboListWindow = Extensions.AddChildToParentTypeNGUI ("Prefabs/Pops/ComboPopupWindow", PopUpSeq.seq_1);
		ComboListController comboview = (ComboListController)FindObjectOfType (typeof(ComboListController));
		comboview.UISetInit (OnCloseComboPop, this, myWeaponSlot.AdjustComboList);
		
		AudioController.PlayEx (SoundNameExtern.click_clear);
	}
	
	private void OnCloseComboPop ()
	{
		DestroyObject (ComboListWindow);

		AudioController.PlayEx (SoundNameExtern.click_clear);
	} 

	/// <summary>
	/// Saves the great-battle layout as "wepKey|slot|" pairs for the nonzero keys of set 0; for
	/// example keys 123 in slot 0 and 456 in slot 4 give "123|0|456|4|".
	/// </summary>
	void SaveGreatBattleSlotItem() {
		string saveStr = null;
		
		for (int slotnum = 0; slotnum < 9; slotnum++) {
			WeaponCard cardCheck = myWeaponSlot.SlotSetList[0].ElementAt(slotnum);
			
			if ( cardCheck.wepKey == 0 )
				continue;
			
			saveStr += string.Format("{0}|", cardCheck.wepKey);
			saveStr += string.Format("{0}|", slotnum);
		}
		
		Extensions.SaveUserData(saveStr, "gb");
	}
	
	/// <summary>
	/// Restores the saved layout. Splitting "123|0|456|4|" on '|' leaves an empty last element, so
	/// the loop stops at Length-1 and reads two pairs. Keys no longer in the received card list are
	/// skipped.
	/// </summary>
	void LoadGreatBattleSlotItem() {
		int nCount = 0;
		string loadStr = Extensions.LoadUserData("gb");
		
		if (loadStr == null)
			return;
		
		string[] SplitStr = loadStr.Split('|');
		
		for( int i=0; i<SplitStr.Length-1; i+=2 ) {
			int wepKey = Convert.ToInt32(SplitStr[nCount++]);
			int nSlot = Convert.ToInt32(SplitStr[nCount++]);
			
			WeaponCard foundCard = QueryDataManager.ReciveWeaponCardList.Find( obj => ( obj.wepKey == wepKey ));
			
			if ( foundCard != null ) {
				int OverLapDropKey = foundCard.wepKey;
				int resultError = myWeaponSlot.EquipWeaponCard(foundCard, nSlot, ref OverLapDropKey, false);
				// A successful equip reports any card it replaced in OverLapDropKey, and that
				// card's inventory mark is cleared.
				if (resultError == 10 && OverLapDropKey > 0) {
					invenItemEquipOff(OverLapDropKey);
				}
			}
		}
		
		myWeaponSlot.SetWeaponReflash();
	}
	
	/// <summary>
	/// Lets the tutorial switch inventory clicks off and on; OnInvenItemClick checks the flag.
	/// </summary>
	public void SetTutorialBlockOnClick(bool isBlock)
	{
		isOnClickBlock = isBlock;
	}

	#endregion
}
