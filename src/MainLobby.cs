/*
 * Builds the main lobby screen when the scene wakes. It loads player and character data, sets up
 * the weapon slot and caches tagged UI objects by name. It then fills labels and notice badges and
 * works through a queue of startup steps (login reward, action banner, tutorial) before settling
 * into the idle lobby. WakeFlowList is the shared state: RunWakeProc starts the head entry and
 * removes it, and the close handlers of the login reward and the action banner call RunWakeProc
 * again, so popups appear one at a time. OnMainLobby runs once the queue is empty, or directly
 * from the tutorial step. Button presses are routed through BtnRunAction by the pressed object's
 * name, and several handlers are registered through Invoke only after an intro animation's length
 * has passed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

/// <summary>
/// Needs a WeaponSlot and a LobbyNoticeText component on the same GameObject, because initLobby and
/// OnMainLobby fetch both with GetComponent.
/// </summary>
public class MainLobby : MonoBehaviour {

	/// <summary>
	/// Taken from this GameObject in initLobby; its OnChangeWepState event keeps the spirit sprite
	/// in step with the active weapon.
	/// </summary>
	private	WeaponSlot		myWeaponSlot;

	public	GameObject		MonsterWarning;
	public	GamePopMgr		game_pop_mrg;
	
	public	GameObject		UiAnchor;
	private	GameObject		PlayerChar;
	public	Animation		UiMoveAnimation;
	
	/// <summary>
	/// Set when initLobby already showed the notice text, so that OnMainLobby does not show it a
	/// second time.
	/// </summary>
	private	bool			isShowLobbyNoticeText = false;
	
	private	CharacterInfoSheet 	charinfo;

	private	GameObject		PopCharSpiritePopShow;

	private	GameObject		ActionPop; 			//An Action Banner
	private	GameObject		BT_ActionBannerBackGround; //Action Banner Skip Button
	private	TweenScale		BtnTweenScale;		//Button Tween to Banner
	
	/// <summary>
	/// Stays Fire until UISetPlayerSpirit or OnChangeWepState reads the active spirit from the
	/// weapon slot.
	/// </summary>
	private	SpiritType		PlayerSpiriteType = SpiritType.Fire;
	private	GameObject		PlayerSpirite;				//player Spirite
	private	TweenPosition	PlayerSpiriteTween; 		//UI Anchor Tween
	private	Vector3			PlayerSpiriteAnchorPos = Vector3.zero;
	private	SpiriteInfo		PlayerSpiriteInfo;	
	
	private	GameObject		LoginRewardTouchScreen;
	private	GameObject		LoginRewardPop;
	/// <summary>
	/// One BonusDate object per reward day, in day order; SetLoginRewardWindowAction finds today's
	/// entry by its ItemStorage.Unique_idx.
	/// </summary>
	private	List<GameObject>LoginRewardDataList = new List<GameObject>();

	/// <summary>
	/// Used to pick the character only when the server type is CLIENT_ONNY; otherwise
	/// GPlayer.CharTypeIdx is used.
	/// </summary>
	public	int				LoadCharIdx = 30000;

	bool isOnPressActionBannerSkip = false;

	private	GameObject		Edit_Message_Popup;

	/// <summary>
	/// Queue of startup step names, consumed from index 0. RunWakeProc recognises
	/// "ShowLoginReward", "ShowActionBanner" and "Tutorial"; any other entry is removed without
	/// effect.
	/// </summary>
	public	List<string>	WakeFlowList = new List<string>();
	
	/// <summary>
	/// Name-to-object maps. UIElementDic holds objects tagged "element" and keeps the first object
	/// on a duplicate name; BtnObj holds objects tagged "bt_element" and its Add throws on a
	/// duplicate name.
	/// </summary>
	Dictionary<string, GameObject> UIElementDic 	= new Dictionary<string, GameObject>();
	Dictionary<string, GameObject> BtnObj 			= new Dictionary<string, GameObject>();

	/// <summary>
	/// Static, so the info box state outlives this component and carries over to the next lobby
	/// load; SetInfoBox flips it on every call.
	/// </summary>
	static bool isOnInfo = false;
	
	void Awake()
	{	
		Extensions.SetScreenAndAudioController();

		// When no current scene has been recorded, the lobby registers itself with placeholder
		// data so scene-dependent code has a value.
		if(SceneManager.GetCurrentSceneInfo() == SCENE_INFO.NONE)
		{
			SceneManager.SetCurrentScene(SCENE_INFO.MAIN_LOBBY);
			SceneManager.SetData(SCENE_INFO.MAIN_LOBBY, "test");
		}
		
		initLobby();
	}

	/// <summary>
	/// Order matters here. MakeCharInfo must fill the list before the charinfo lookup, and
	/// GetUIElementList and RegistBtn must run before any UIElementDic or BtnObj lookup, or the
	/// indexer throws KeyNotFoundException. List.Find returns null when no index matches.
	/// </summary>
	void initLobby(){

		WeaponManager.Instance.SetWeaponManager();

		// Step1. Set Global Value by DataManager
		GPlayer.LoadPlayerBasicInfoValue();
		DataManager.MakeCharInfo();

		PlugInManager.Instance.iOS_YDSDK_Init();

		if(DevSetting.serverType == ServerType.CLIENT_ONNY) {
			charinfo = DataManager.charinfoBasicList.Find(obj=>obj.index == LoadCharIdx);
		} else {
			charinfo = DataManager.charinfoBasicList.Find(obj=>obj.index == GPlayer.CharTypeIdx);
		}
		GameObject charAnchor = GameObject.Find("2DChar_Anchor");

		Extensions.Set2DChar(charinfo,ref PlayerChar,charAnchor);

		myWeaponSlot = this.GetComponent<WeaponSlot>();
		myWeaponSlot.MakeSlotSet(SCENE_INFO.MAIN_LOBBY, false, false, false);
		myWeaponSlot.RegistSlotBtn();

		GameObject.Find("BT_Soul").GetComponent<SoulManager>().RunSoulManager();
		GameObject.Find("BT_Stamina").GetComponent<StminaManager>().RunStminaManager();
		UISetGachaPoint();
		GetUIElementList();
		RegistBtn();
		UISetMenuNotice();
		UISetMailBoxNotice();
		UISetMonsterWarning();
		UISetFriendWaitingNotice();
		UISetDayQuestNotice();

		// The hide/show clip is rewound to the shown state only when it is not already playing.
		if(!UiAnchor.animation.isPlaying)
		{
			SetUiMainAnimation(false);
		}

		SetUIInfo();
		// Plays the tween for the stored info box state and flips that state, so each lobby load
		// alternates it as well as each press.
		SetInfoBox(isOnInfo);
		BtnObj["BT_ShowHidedUI"].SetActive(false);

		game_pop_mrg.SetGamePopMrg();
		
		// Step4. Set UISetPlayerSpirit
		DataManager.MakeSpiriteInfo();

		// Subscribed before the spirit is loaded; the handler only updates the type while
		// PlayerSpirite is still null.
		myWeaponSlot.OnChangeWepState += OnChangeWepState; 

		UISetPlayerSpirit();

		UIElementDic["HunterLogo"].SetActive(false);

		if(DevSetting.isONDebug)
			Debug.Log ("MainLobby initLobby GPlayer.gameStarStep : " + GPlayer.gameStarStep);

		// The notice text shows at once only when the tutorial is done and neither the new weapon
		// web view nor the login reward is pending. Otherwise its anchor is hidden, and
		// OnMainLobby shows the text later if the tutorial is done.
		if(GPlayer.gameStarStep == GameStartStep.Tutorial_Step_Done_2 && GPlayer.isShowNewWepinfoWebView == false 
		   && QueryDataManager.lobbyData.isShowLoginReward == false)
		{
			isShowLobbyNoticeText = true;
			this.gameObject.GetComponent<LobbyNoticeText>().SetLobbyNoticeText();
		} else {
			UIElementDic["Anchor_Lobby_Notice"].SetActive(false);
		}

		//Set FreeGachTicket
		if(GPlayer.FreeTicketCnt <= 0)
		{
			UIElementDic["FreeGachaTicket"].SetActive(false);
		} else {
			UIElementDic["FreeGachaTicket"].SetActive(true);

			// Rounds the count down to a multiple of five and shows it with a plus sign. For
			// example, 13 gives 10, shown as "10+". Counts from 1 to 4 round to 0 and are shown as
			// "1+".
			int FreeTicketCnt = (GPlayer.FreeTicketCnt/5 * 5 == 0) ? 1 : GPlayer.FreeTicketCnt/5 * 5; 
			UIElementDic["FreeGachaTicketCount"].GetComponent<UILabel>().text = string.Format("{0}+", FreeTicketCnt);
		}

		//Set Collect Label
		UIElementDic["CollectedMark"].SetActive(QueryDataManager.menuNoticeData.isCollect);
		// The flag is cleared before the web view opens, so it is shown only once.
		ShowNewWeaponInfoWebView();

		// The login reward is queued before the tutorial, so the reward popup comes first. Passing
		// true plays the hide clip forward and clears the main UI away behind the popup.
		if(QueryDataManager.lobbyData.isShowLoginReward)
		{
			SetUiMainAnimation(true);
			
			WakeFlowList.Add("ShowLoginReward");
		}

		if(DevSetting.isONDebug)
			Debug.Log ("MainLobby initLobby GPlayer.gameStarStep : " + GPlayer.gameStarStep);

		if(GPlayer.gameStarStep != GameStartStep.Tutorial_Step_Done_2)
		{
			if(DevSetting.isONDebug)
				Debug.Log ("WakeFlowList Add Tutorial : " + GPlayer.gameStarStep);
			WakeFlowList.Add("Tutorial");
		}

		// Starts the queue; with nothing queued it goes straight to OnMainLobby.
		RunWakeProc();

		GameObject.Find("Anchor_Chating").GetComponent<ChatingManager>().SetActive();
		GameObject.Find("Anchor_Chating").GetComponent<ChatingManager>().setServerTime(QueryDataManager.lobbyData.serverTime, QueryDataManager.lobbyData.timeZoneType);

		if(DevSetting.isONDebug)
			Debug.Log("FiveRocks.SetUserId " + LoginMoudle.Instance.getLoginModule_UserId() + " FiveRocks.SetUserLevel " + GPlayer.CurrentLevel + " FiveRocks.SetUserFriendCount " + GPlayer.CurrentFriendCnt + " "); 

		FiveRocksPlaceMentManager.Instance.UpDateBaseUserInfo();

		FiveRocksUnity.FiveRocks.TrackEvent("IntoMainLobby", 0);
		LeadBoardWithAchievements.Instance.LoadAchievements();

		LoginMoudle.Instance.LoginMoulde_Clear();
	}

	void SetUIInfo()
	{
		UIElementDic["Level_Label"].GetComponent<UILabel>().text = string.Format("Lv.{0}", GPlayer.CurrentLevel);
		UIElementDic["Name_Label"].GetComponent<UILabel>().text = GPlayer.GameNickName;
		UIElementDic["HunterCoinLabel"].GetComponent<UILabel>().text = GPlayer.RHGOLD_Cnt.MakeNumberComma();
		UIElementDic["GoldLabel"].GetComponent<UILabel>().text = GPlayer.Gold.MakeNumberComma();

		UISlider EXPSlider = UIElementDic["PlayerEXP_Slider"].GetComponent<UISlider>();

		// The float casts avoid integer division, which would give 0 for any part-filled bar. For
		// example, 30 / 120 gives 0.25.
		EXPSlider.sliderValue = (float)GPlayer.curExp/(float)GPlayer.MaxExp;
	}

	/// <summary>
	/// Starts only the head entry, then removes it right away, because each step runs on over later
	/// frames. The next entry is reached when that step's close handler calls RunWakeProc again.
	/// </summary>
	void RunWakeProc() {
		if(WakeFlowList.Count > 0) {
			string CurrWakeFunction = WakeFlowList[0];
			
			if(CurrWakeFunction.Equals("ShowLoginReward")) {
				SetLoginRewardPop();
			} else if(CurrWakeFunction.Equals("ShowActionBanner")) {
				// While the banner is up, the Android back button skips it; all other audio is
				// stopped so only the banner sound plays.
				AppExitForAndroid.SetOnBackPopBtn(SkipActionBanner);
				AudioController.StopAll();				
				AudioController.PlayEx(SoundNameExtern.ActionBannerSound);
				SetActionBanner();
			} else if(CurrWakeFunction.Equals("Tutorial")) {
				SetTutorial();
			}
			
			//Anker 없이 실행된 것은 지우도록 한다.
			if(WakeFlowList.Count > 0)
				WakeFlowList.RemoveAt(0);
		} else {

			


			OnMainLobby();
		}
	}

	/// <summary>
	/// The idle lobby state. It brings the main UI back by playing the hide clip in reverse, wires
	/// the spirit popup button and starts the lobby music. The music is started only if a different
	/// track, or no track, is current, so returning here does not restart a track that is already
	/// playing.
	/// </summary>
	void OnMainLobby() {
		SetUiMainAnimation(false);

		//Notify Main Lobby Notice
		if(isShowLobbyNoticeText == false && GPlayer.gameStarStep == GameStartStep.Tutorial_Step_Done_2) {

			this.gameObject.GetComponent<LobbyNoticeText>().SetLobbyNoticeText();
		}

		RegistBtnCharSpiritePopShow();

		//Play BG
		AudioObject aobj = AudioController.GetCurrentMusic();
		if( aobj != null ) {
			if(aobj.audioID.Equals(SoundNameExtern.MainLobbyBG) == false) {
				AudioController.PlayMusic(SoundNameExtern.MainLobbyBG, 1.0f);
			}
		} else {
			AudioController.PlayMusic(SoundNameExtern.MainLobbyBG, 1.0f);
		}

		//First Login Setting
		if( GPlayer.isLoginFirst && GPlayer.gameStarStep == GameStartStep.Tutorial_Step_Done_2 ){
			GPlayer.isLoginFirst = false;
		}
		
		if(DevSetting.isONDebug)
			Debug.Log ("OnMainLobby GPlayer.gameStarStep : " + GPlayer.gameStarStep);
		
		//인앱 초기화 캐쉬충전을 위한 것
		DirectItemBuy indDirectItemBuy = FindObjectOfType(typeof(DirectItemBuy)) as DirectItemBuy;
		indDirectItemBuy.initInApp();
		
		// Checks the login placement and passes any reward string to onFiveRockReward.
		FiveRocksPlaceMentManager.Instance.CheckPlaceMent(FiveRockPlaceMentTag.Login, onFiveRockReward);
	}


	/// <summary>
	/// Expects "key|amount". If the key contains "cashitem", the amount becomes the hunter coin
	/// label. Otherwise the key is parsed as an item index: 11000 and 11001 update the hunter coin
	/// label, and 9700 and 44000–44002 update the gold label. For example, "9700|1200" updates the
	/// gold label. A non-numeric key makes Convert.ToInt32 throw, and a string without "|" makes
	/// resultList[1] throw.
	/// </summary>
	void onFiveRockReward(string result)
	{
		if(result != null)
		{
			string[] resultList = result.Split('|');
			
			if(resultList != null)
			{
				if(resultList[0].Contains("cashitem") == true)
				{
					this.UIElementDic["HunterCoinLabel"].GetComponent<UILabel>().text = resultList[1].MakeNumberComma();
					this.UIElementDic["GoldLabel"].GetComponent<UILabel>().text = GPlayer.Gold.MakeNumberComma();
				}
				else 
				{
					int itemIdx = Convert.ToInt32(resultList[0]);
					ItemSheet item = DataManager.ItemSheetList.Find(obj => (obj.Idx == itemIdx));
					
					if(item!=null )
					{
						if(item.Idx == 11000 || item.Idx == 11001)
						{
							this.UIElementDic["HunterCoinLabel"].GetComponent<UILabel>().text = resultList[1].MakeNumberComma();
						}
						else if(item.Idx == 9700 ||  item.Idx == 44000 || item.Idx == 44001 || item.Idx == 44002)
						{
							this.UIElementDic["GoldLabel"].GetComponent<UILabel>().text = resultList[1].MakeNumberComma();
						}
					}
					
				}
				
			}
			
			
		}
		
	}

	// CharSpirite Pop Show Button
	void RegistBtnCharSpiritePopShow() {
		GameObject BtnObj = GameObject.Find("BT_CharSpiritePopShow");
		
		UIEventListener.Get(BtnObj).onPress += CharSpiritePopShow;
	}
	
	/// <summary>
	/// Reacts to press-down only and creates a new popup on every press, filled with the current
	/// spirit info, spirit type and character.
	/// </summary>
	void CharSpiritePopShow(GameObject obj, bool isPress) {
		if(isPress == false)
			return;
		
		PopCharSpiritePopShow = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/CharSpiriteChagePop", PopUpSeq.seq_2);

		PopCharSpiritePopShow.GetComponent<CharSpriteChangePop>().SetPop(PlayerSpiriteInfo, PlayerSpiriteType, charinfo);
	}

	void ShowNewWeaponInfoWebView() {
		if(GPlayer.isShowNewWepinfoWebView == true) {
			GPlayer.isShowNewWepinfoWebView = false;

			PlugInManager.Instance.ShowYDBannerType3(OnCloseNewWeaponInfoWebView);
		}
	}

	void OnCloseNewWeaponInfoWebView(string result) {

	}

	/// <summary>
	/// Loads the banner into the popup root and adds a background at seq_3. The objects are named
	/// "ActionBanner" and "BT_ActionBannerSkip" because BtnRunAction dispatches on those exact
	/// names. The skip button is created under the banner's "SkipAnchor" child.
	/// </summary>
	void SetActionBanner() {
		string assetName = "Action_BannerR";
		
		ActionPop = LoadAB.Instance.LoadMainLobbyBanner(assetName, Extensions.GetPopUpGameObject());
		BT_ActionBannerBackGround = Extensions.AddChildToParentTypeNGUI("Prefabs/BT_ActionBannerBackGround", PopUpSeq.seq_3);
		
		ActionPop.GetComponent<WaitTimeAndCallFunction>().OnExit += ExitActionBanner;
		
		ActionPop.name = "ActionBanner";
		
		UIEventListener.Get(ActionPop).onPress += BtnRunAction;
		
		Transform SkipBTAnchor = ActionPop.transform.Search("SkipAnchor");
		
		GameObject BT_ActionSkip = Extensions.AddChildToParentTypeNGUI("Prefabs/UI/BT_ActionBannerSkip", SkipBTAnchor.gameObject);
		BT_ActionSkip.name = "BT_ActionBannerSkip";
		
		UIEventListener.Get(BT_ActionSkip).onPress += BtnRunAction;
	}

	/// <summary>
	/// Clears the back-button hook, stops the banner sound, destroys the banner and advances the
	/// queue.
	/// </summary>
	void SkipActionBanner() {
		AppExitForAndroid.ClearOnBackPopBtn();
		AudioController.Stop(SoundNameExtern.ActionBannerSound);
		GameObject.DestroyObject(BT_ActionBannerBackGround);
		GameObject.DestroyObject(ActionPop);
		
		RunWakeProc();
	}
	
	/// <summary>
	/// When the banner's timer ends, the banner is destroyed and rebuilt, so it loops; only a skip
	/// advances the queue.
	/// </summary>
	void ExitActionBanner() {
		
		GameObject.DestroyObject(ActionPop);
		GameObject.DestroyObject(BT_ActionBannerBackGround);
		
		SetActionBanner();
	}

	/// <summary>
	/// Collects "element"-tagged objects; a duplicate name keeps the first object found.
	/// </summary>
	void GetUIElementList() {
		GameObject[] UIArray = GameObject.FindGameObjectsWithTag("element");
		
		UIArray.ToList().ForEach(obj =>
		                      {
			if(UIElementDic.ContainsKey(obj.name) == false)
				UIElementDic.Add(obj.name, obj);
		});
	}

	/// <summary>
	/// BtnTweenScale is set here, so this must run before OnPressMainLobbyBanner can restart the
	/// tween.
	/// </summary>
	void AttachLobbyBanner() {
		GameObject Banner = LoadAB.Instance.LoadMainLobbyBanner("MainLobbyBanner", UIElementDic["Ancho_Lobby_Banner"]);
		
		UIEventListener.Get(Banner).onPress += OnPressMainLobbyBanner;
		BtnTweenScale = Banner.GetComponent<TweenScale>();
	}

	void OnPressMainLobbyBanner(GameObject go, bool isPress) {
		if(isPress == false)
			return;
		
		BtnTweenScale.Reset();
		BtnTweenScale.enabled = true;

		PlugInManager.Instance.SetWebView(WebViewType.MainLobby_ActionBanner, null);
	}

	/// <summary>
	/// Always records the new spirit type, but swaps the sprite only when a spirit object was
	/// loaded.
	/// </summary>
	void OnChangeWepState()
	{
		PlayerSpiriteType = myWeaponSlot.GetCurrentActiveSpirite();

		if(PlayerSpirite == null)
			return;

		UISprite Spr = PlayerSpirite.GetComponent<UISprite>();
		
		string SpriteName = PlayerSpiriteType.GetSpiriteNameByType(PlayerSpiriteInfo);
		Spr.SpriteChage (SpriteName);
	}

	/// <summary>
	/// If no SpiriteInfo matches GPlayer.spirite_Idx, PlayerSpirite and PlayerSpiriteTween stay
	/// unset.
	/// </summary>
	void UISetPlayerSpirit() {
		PlayerSpiriteType = myWeaponSlot.GetCurrentActiveSpirite();	

		PlayerSpiriteAnchorPos = UIElementDic["Anchor_Player_Sprit"].transform.localPosition;	
		PlayerSpiriteInfo = DataManager.SpiriteInfoList.Find(obj=>obj.unique_idx == GPlayer.spirite_Idx);

		if(PlayerSpiriteInfo != null) {
			string SpriteName = PlayerSpiriteType.GetSpiriteNameByType(PlayerSpiriteInfo);
			PlayerSpirite = LoadAB.Instance.LoadSpiriteGod(PlayerSpiriteInfo.assetBundleName, SpriteName, 
			                                               UIElementDic["Anchor_Player_Sprit"]); 

			PlayerSpiriteTween = UIElementDic["Anchor_Player_Sprit"].GetComponent<TweenPosition>();
		}
	}

	/// <summary>
	/// The menu, mail, friend and daily quest badges are only ever hidden here, so they must start
	/// active in the scene for GameObject.Find to reach them.
	/// </summary>
	void UISetMenuNotice() {
		
		GameObject MenuNotie = GameObject.Find("MenuNotice");
		
		if(QueryDataManager.menuNoticeData.isMenuNotice == false)
			MenuNotie.SetActive(false);
		
	}
	
	void UISetMailBoxNotice() {
		
		GameObject MailNotice = GameObject.Find("PostBoxNotice");
		
		if(QueryDataManager.menuNoticeData.isMaileBoxNotice == false)
			MailNotice.SetActive(false);
		
	}
	
	void UISetFriendWaitingNotice() {
		
		GameObject MailNotice = GameObject.Find("BuddyNotice");
		
		if(QueryDataManager.menuNoticeData.isfriendwaiting == false)
			MailNotice.SetActive(false);
		
	}
	
	void UISetDayQuestNotice() {
		
		GameObject DialyQuestNotice = GameObject.Find("DayQuestNotice");
		
		if(QueryDataManager.menuNoticeData.isDayQuest == false)
			DialyQuestNotice.SetActive(false);
	}
	
	/// <summary>
	/// Shows the first GachaPointCnt of the five points named Gacha_Point_01 to Gacha_Point_05. For
	/// example, a count of 3 turns on 01 to 03 and turns off 04 and 05. Counts of 5 or more turn
	/// all five on.
	/// </summary>
	void UISetGachaPoint() {
		for(int i=0;i<5;i++)
		{
			GameObject currPoint = GameObject.Find(string.Format("Gacha_Point_0{0}", i+1));
			
			if(i < GPlayer.GachaPointCnt)
			{
				currPoint.SetActive(true);
			} else {
				currPoint.SetActive(false);
			}
		}
		
	}

	void UISetMonsterWarning() {
	
		if(GPlayer.isMonsterAppear)
			MonsterWarning.SetActive(true);
		else
			MonsterWarning.SetActive(false);
			
	}
	
	/// <summary>
	/// Builds one slot per day from 1 to DayCount, reading DataList[i] for day i+1, so DataList
	/// must hold at least DayCount entries.
	/// </summary>
	void SetLoginRewardPop() {
		if(QueryDataManager.lobbyData.isShowLoginReward)
		{
			LoginRewardPop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/LoginBonusWindow", PopUpSeq.seq_2,true);
			
			LoginRewardTouchScreen = GameObject.Find("BT_LoginRewardTouchScreen");
			LoginRewardTouchScreen.SetActive (false);
			
			LoginRewardData rdata = QueryDataManager.lobbyData.loginRewardData;
			
			GameObject LoginRewardMonth = GameObject.Find("Login_Reward_Month");
			LoginRewardMonth.GetComponent<UILabel>().text  = string.Format("{0}{1}", rdata.Month, EtcTextManager.GetEtcText(InfoText.LABEL_MONTH));
			
			for(int i=0;i<rdata.DayCount;i++)
			{
				int Day = i + 1;
				LoginRewardItem currRewardItem = rdata.DataList[i];
				
				string DayAnchorName = string.Format("LReward_Day_{0}", i+1);
				
				GameObject DayAnchor = GameObject.Find(DayAnchorName);
				
				GameObject BonusDate = Extensions.AddChildToParentTypeNGUI("Prefabs/CommUI/BonusDate", DayAnchor);
				BonusDate.GetComponent<ItemStorage>().Unique_idx = Day;
				
				// Each anchor child receives an icon only for its matching reward type, and only
				// when NoReward is false; "IsItem" is hidden for days with no reward.
				Transform[] RewardChild = BonusDate.GetComponentsInChildren<Transform>();
				
				foreach(Transform child in RewardChild)
				{
					if(child.name.Equals("Date_Label"))
					{
						child.GetComponent<UILabel>().text = Day.ToString();
					}
					else if(child.name.Equals("ItemAnchor"))
					{
						if(currRewardItem.Item.rewardType == ItemTypeIdx.GameItem ||
						   currRewardItem.Item.rewardType == ItemTypeIdx.EventItem || 
						   currRewardItem.Item.rewardType == ItemTypeIdx.BoxItem )
						{
							if(currRewardItem.NoReward == false)
							{
								GameObject gameItemIcon = LoadAB.Instance.LoadItemIcon(currRewardItem.Item.itemInfo, child.gameObject);
							}
						}
					}
					else if(child.name.Equals("WepAnchor"))
					{
						if(currRewardItem.Item.rewardType == ItemTypeIdx.Weapon ||
						   currRewardItem.Item.rewardType == ItemTypeIdx.Weapon_Legendry)
						{

							if(currRewardItem.NoReward == false)
							{
								Weapon wepinfo = currRewardItem.Item.WeaponInfo;
								GameObject wepIcon = Extensions.SetWepIcon(wepinfo, child.gameObject, false, false, true, true, false, 1, currRewardItem.islegend);
								wepIcon.GetComponent<BoxCollider>().enabled = false;
							}
						}
					}
					else if(child.name.Equals("SpiriteAnchor"))
					{
						if(currRewardItem.Item.rewardType == ItemTypeIdx.Spirite)
						{
							if(currRewardItem.NoReward == false)
							{
								SpiriteInfo spiriteInfo = currRewardItem.Item.spirite_info;
								GameObject gameItemIcon = LoadAB.Instance.LoadSpiriteGod(spiriteInfo.assetBundleName, spiriteInfo.FireSprite, child.gameObject);
							}
						}
					}
					else if(child.name.Equals("CharAnchor"))
					{
						if(currRewardItem.Item.rewardType == ItemTypeIdx.Character)
						{
							if(currRewardItem.NoReward == false)
							{
								CharacterInfoSheet charInfo = currRewardItem.Item.charinfo;
								GameObject gameItemIcon = LoadAB.Instance.LoadCharFaceIcon(charInfo, child.gameObject);
							}
						}
					}
					else if(child.name.Equals("IsItem"))
					{
						if(currRewardItem.NoReward == true)
						{
							child.gameObject.SetActive(false);
						} 
					}
				}
				
				// Days before LoginCount get a stamp whose clip time is set to its end, so they
				// appear already stamped. The LoginCount day itself is animated later in
				// SetLoginRewardWindowAction. For example, with LoginCount 4, days 1–3 show static
				// stamps and day 4 is animated.
				if(Day < rdata.LoginCount)
				{
					string aniName = "LoginEff";
					
					GameObject EffAnchor = Extensions.AddChildToParentTypeNGUI("Prefabs/etcEff/LoginStampEff", DayAnchor);
					EffAnchor.animation[aniName].time = EffAnchor.animation[aniName].length;
				}
				
				LoginRewardDataList.Add(BonusDate);
			}
			
			GameObject AniAnchor = LoginRewardPop.transform.FindChild("AniAnchor").gameObject;
			string PopupAniName = "LoginRewardAppear";
			AniAnchor.animation.Play(PopupAniName);
			
			// Waits the clip length times the absolute speed before animating today's stamp; at
			// speed 1 this is the clip length.
			Invoke("SetLoginRewardWindowAction", AniAnchor.animation[PopupAniName].length * Mathf.Abs(AniAnchor.animation[PopupAniName].speed));
			
			AudioController.PlayEx(SoundNameExtern.click_clear);
		}
	}
	
	/// <summary>
	/// Only the slot whose day equals LoginCount gets the animated stamp and schedules the exit
	/// button. If no slot matches, the touch screen is never enabled.
	/// </summary>
	void SetLoginRewardWindowAction() {

		LoginRewardDataList.ForEach(obj => {
			int DayIdx = obj.GetComponent<ItemStorage>().Unique_idx;
			
			if(DayIdx == QueryDataManager.lobbyData.loginRewardData.LoginCount) {
				GameObject EffAnchor = Extensions.AddChildToParentTypeNGUI("Prefabs/etcEff/LoginStampEff", obj.transform.parent.gameObject);
				string PlayAniName = "LoginEff";
				
				EffAnchor.animation.Play(PlayAniName);
				AudioController.PlayEx(SoundNameExtern.weapon_result);
				
				Invoke("RegLoginRewardExitBtn", EffAnchor.animation[PlayAniName].length * Mathf.Abs(EffAnchor.animation[PlayAniName].speed));
			}
		});
	}
	
	/// <summary>
	/// Enables the full-screen touch target only after the stamp animation, so the popup cannot be
	/// closed before it ends.
	/// </summary>
	void RegLoginRewardExitBtn() {

		LoginRewardTouchScreen.SetActive (true);
		
		GameObject BtnObj = GameObject.Find("BT_Login_Reward_Screen");
		
		UIEventListener.Get(BtnObj).onPress += ExitLoginRewardTouchScreen;
	}
	
	/// <summary>
	/// Clears isShowLoginReward so SetLoginRewardPop will not rebuild the popup, destroys it and
	/// moves on to the next queued step.
	/// </summary>
	void ExitLoginRewardTouchScreen(GameObject go, bool isPress) {
		if(isPress == false)
			return;
		
		QueryDataManager.lobbyData.isShowLoginReward = false;
		GameObject.DestroyObject(LoginRewardPop);

		RunWakeProc();
	}
	
	void LoginRewardListWebView(GameObject go, bool isPress) {
		if(isPress == false)
			return;
	}

	/// <summary>
	/// Enters the idle lobby state directly rather than through RunWakeProc, then lets
	/// TutorialManager decide which tutorial to show.
	/// </summary>
	void SetTutorial() {

		if(DevSetting.isONDebug)
			Debug.Log ("MainLobby SetTutorial GPlayer.gameStarStep : " + GPlayer.gameStarStep);

		if(GPlayer.gameStarStep != GameStartStep.Tutorial_Step_Done_2) {
			OnMainLobby();
			TutorialManager.Instance.CheckTutorial();
		}
	}
		
	/// <summary>
	/// Every "bt_element" button gets BtnRunAction as its press handler and is stored in BtnObj
	/// under its object name.
	/// </summary>
	void RegistBtn() {
		
		GameObject[] Children = GameObject.FindGameObjectsWithTag("bt_element");
		
		Children.ToList().ForEach(obj => {
			BtnObj.Add(obj.name, obj);
			
			UIEventListener.Get(obj).onPress += BtnRunAction;
		});
	}

	/// <summary>
	/// Picks the TweenPosition with tweenGroup 0 when the stored state is on and 100 when it is
	/// off, restarts it from the start, then flips the stored state. If no component has that
	/// group, Find returns null.
	/// </summary>
	void SetInfoBox(bool isShow) {
		
		TweenPosition[] Tpos = BtnObj["Anchor_ShowHideInfoBtn"].GetComponents<TweenPosition>();
		
		if(isOnInfo == true) {
			TweenPosition Temp = Tpos.ToList().Find(obj=>obj.tweenGroup == 0);
			Temp.enabled = true;
			Temp.Reset();
			Temp.ResetTime();
		} else {
			TweenPosition Temp = Tpos.ToList().Find(obj=>obj.tweenGroup == 100);
			Temp.enabled = true;
			Temp.Reset();
			Temp.ResetTime();
		}
		
		isOnInfo = !isOnInfo;
	}
	
	/// <summary>
	/// Press-down only. The branch is chosen by the pressed object's name, so the prefab and scene
	/// names must match these strings exactly.
	/// </summary>
	void BtnRunAction(GameObject go, bool isPress) {
		if(isPress == false)
			return;
		
		if(go.name.Equals("BT_Start"))
		{
			SetStartPop();

		} 
		else if(go.name.Equals("Anchor_ShowHideInfoBtn"))
		{
			SetInfoBox(isOnInfo);	
		}
		else if(go.name.Equals("BT_Explore"))
		{
			MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.EXPLORE_LIST);
		}
		else if(go.name.Equals("BT_War"))
		{
			
			FiveRocksUnity.FiveRocks.TrackEvent("EnterGreateBattle", 0);
			
			MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.GREATBATTLE_SCENE);
		}
		else if(go.name.Equals("BT_StartPop_MenuOut")) {
			GameObject.DestroyObject(StartPopMenu);
		}
		else if(go.name.Equals("BT_ActionBannerSkip")) {
			AppExitForAndroid.ClearOnBackPopBtn();
			isOnPressActionBannerSkip = true;
			AudioController.Stop(SoundNameExtern.ActionBannerSound);
			GameObject.DestroyObject(BT_ActionBannerBackGround);
			GameObject.DestroyObject(ActionPop);
			
			RunWakeProc();
		}
		else if(go.name.Equals("ActionBanner")) {
			PlugInManager.Instance.SetWebView(WebViewType.MainLobby_ActionBanner, null);
		}
		else if(go.name.Equals("BT_HideMain"))
		{
			SetUiMainAnimation(true);
			BtnObj["BT_ShowHidedUI"].SetActive(true);
			UIElementDic["HunterLogo"].SetActive(true);
			UIElementDic["HunterLogo_Spr"].GetComponent<TweenAlpha>().enabled = true;
			UIElementDic["HunterLogo_Spr"].GetComponent<TweenAlpha>().Reset();
			UIElementDic["HunterLogo_Spr"].GetComponent<TweenAlpha>().ResetTime();
			
			HideFaceBookPost();
		}
		else if(go.name.Equals("BT_ShowHidedUI"))
		{
			SetUiMainAnimation(false);
			BtnObj["BT_ShowHidedUI"].SetActive(false);
			UIElementDic["HunterLogo"].SetActive(false);
		}
		else if(go.name.Equals("BT_HunterCoinShop"))
		{
			MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.COIN_SHOP);
		}
		else if(go.name.Equals("BtnSendPost"))
		{
			// Hides the chat, the post button and the restore button while posting;
			// FaceBookManager is given ShowBtnSendPost as the next step, which brings them back.
			if(QueryDataManager.lobbyData.OnFaceBookPost)
			{
				ChatingManager.Instance.AllHide();
				BtnObj["BtnSendPost"].SetActive(false);
				BtnObj["BT_ShowHidedUI"].SetActive(false);
				
				FaceBookManager.Instance.SetNextProc(ShowBtnSendPost);
				FaceBookManager.Instance.PostingMainLobbyItem();
			}
		}
		else if(go.name.Equals("Btn_EditMessage"))
		{
			if(QueryDataManager.lobbyData.OnFaceBookPost)
			{
				BtnObj["BtnSendPost"].SetActive(false);
			}
			BtnObj["BT_ShowHidedUI"].SetActive(false);
			
			// Confirm goes through EditOnConfirm, which sets the screenshot label and then tears
			// down like EditDestory; the other path calls EditDestory directly.
			Edit_Message_Popup = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/EditMessagePopupWindow", PopUpSeq.seq_1);
			
			string InitMsg = "FaceBook Message Input!";
			Edit_Message_Popup.GetComponent<EditMsgPopupMgr>().SetInitInput(InitMsg, EditBoxType.ScreenShotMessage, EditOnConfirm, EditDestory);
			
		}
	}
	
	private void EditOnConfirm( string str ){
		
		UIElementDic["Label_ScreenshotMsg"].GetComponent<UILabel>().text = str;
		EditDestory();
	}
	
	private void HideFaceBookPost(){
		if( !QueryDataManager.lobbyData.OnFaceBookPost ) { 
			BtnObj["BtnSendPost"].SetActive(false);
			BtnObj["Btn_EditMessage"].SetActive (false);
		}
	}
	
	private void EditDestory(){
		if(QueryDataManager.lobbyData.OnFaceBookPost)
		{
			BtnObj["BtnSendPost"].SetActive(true);
		}
		BtnObj["BT_ShowHidedUI"].SetActive(true);
		UnityEngine.Object.DestroyObject(Edit_Message_Popup);
	}
	
	
	
	private void ShowBtnSendPost()
	{
		if(QueryDataManager.lobbyData.OnFaceBookPost)
		{
			ChatingManager.Instance.ReActive();
			BtnObj["BtnSendPost"].SetActive(true);
			BtnObj["BT_ShowHidedUI"].SetActive(true);
		}
	}

	/// <summary>
	/// One clip serves both ways: true plays it forward from 0 to hide the UI, and false plays it
	/// backward from its end to show it.
	/// </summary>
	void	SetUiMainAnimation(bool isAppear) {

		if(isAppear) {
			UiAnchor.animation["UI_Main_Lobby_InActive"].speed = 1.0f;
			UiAnchor.animation["UI_Main_Lobby_InActive"].time = 0.0f;
		} else {
			UiAnchor.animation["UI_Main_Lobby_InActive"].speed = -1.0f;
			UiAnchor.animation["UI_Main_Lobby_InActive"].time = UiAnchor.animation["UI_Main_Lobby_InActive"].length;
		}

		UiAnchor.animation.Play("UI_Main_Lobby_InActive");
	}

	private GameObject StartPopMenu;
	
	/// <summary>
	/// The Explore and War buttons are looked up after the popup is created, so Find locates them
	/// inside it. The close button is wired only after the popup's own clip has played.
	/// </summary>
	public void SetStartPop()
	{
		StartPopMenu = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/StartPopWindow", PopUpSeq.seq_2);
		
		GameObject ExploreBtn = GameObject.Find("BT_Explore");
		GameObject WarBtn 	  = GameObject.Find("BT_War");
		
		UIEventListener.Get (ExploreBtn).onPress += BtnRunAction;
		UIEventListener.Get (WarBtn).onPress += BtnRunAction;
		
		AnimationState aniState = StartPopMenu.animation[StartPopMenu.animation.clip.name];
		
		// The delay is the clip length times the absolute speed. For example, a 0.5 s clip at
		// speed 1 registers the back button after 0.5 s.
		float AnimationTime = aniState.length * Mathf.Abs (aniState.speed);
		
		AppExitForAndroid.SetOnBackPopBtnGameObject(StartPopMenu);
		
		Invoke ("RegistBackBtn", AnimationTime);
	}
	
	private void RegistBackBtn()
	{
		GameObject btn = GameObject.Find("BT_StartPop_MenuOut");
		UIEventListener.Get (btn).onPress += BtnRunAction;
	}
}
