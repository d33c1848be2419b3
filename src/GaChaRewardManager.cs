/*
 * Shows the weapons won from a gacha pull, first one card at a time and then all of them together.
 * Start reads the card at QueryDataManager.GachaScenePlayCount in ReciveWeaponCardList and builds
 * its icon and grade label. Skipping, or tapping past the last card, leads to gotoRewardScreen,
 * which clears that view, resets the count, fills a grid with every received card and wires the
 * retry and back buttons. Selecting a grid item fills detail fields looked up by name in
 * RewardDic. Retry buttons go through confirmation popups chosen by gachaType before the scene
 * moves.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GaChaRewardManager : MonoBehaviour {
	public GameObject Anchor;
	public GameObject Viewer;
	public GameObject Reward;
	
	
	/// <summary>
	/// The card shown in the single-card view; its CardIcon is destroyed when the reward screen
	/// opens.
	/// </summary>
	private WeaponCard showCard = null;
	private GameObject ShowWeapon;
	
	GameObject IconAnchor;
	GameObject new_Sprite;
	GameObject Anchor_Grade;

	public Animation CraftingAni;
	
	WeaponDetailController wepDetailController;

	/// <summary>
	/// Direct while a single card is being shown; gotoRewardScreen switches it to Reward_View.
	/// </summary>
	public GaChaRewardState state = GaChaRewardState.Direct;

	public GameObject btSkip;
	
	/// <summary>
	/// Star clones made for the selected card; they are destroyed before each new selection so
	/// stars from the previous card don't remain.
	/// </summary>
	List<GameObject> starMarkGameObject = new List<GameObject>();

	/// <summary>
	/// Every object tagged Gacha_Reward, keyed by its object name; the button, detail and upgrade
	/// lookups below read it by fixed names, so a missing name throws KeyNotFoundException.
	/// </summary>
	Dictionary<string, GameObject> RewardDic = new Dictionary<string, GameObject>();
	
	/// <summary>
	/// Grade label pieces built from the RareText prefab; a grade uses one, two or three of them,
	/// so every rebuild destroys all three first.
	/// </summary>
	GameObject super_text;
	GameObject basic_text;
	GameObject plus_text;

	/// <summary>
	/// tabScreen ignores taps while this is true.
	/// </summary>
	bool isMoving = false;

	RideGridManager GridManager;
	GameObject MyUIGrid;

	/// <summary>
	/// One grid item per received card, in list order.
	/// </summary>
	public List<GameObject> GachaItem = new List<GameObject>();
	GameObject UIdetail_2d_Panel;
	/// <summary>
	/// The confirmation popup that is currently open; both answers destroy it.
	/// </summary>
	GameObject YesNoPop;

	public void Start(){
		Extensions.SetScreenAndAudioController();
		Anchor.SetActive(false);
		Viewer.SetActive(false);
		WeaponManager.Instance.SetWeaponManager();
		GPlayer.LoadPlayerBasicInfoValue();

		// With no gacha type recorded, the type falls back to Gacha_Stuff so the later branches on
		// gachaType still match a case.
		if(QueryDataManager.gachaType == GachaType.none){//timeOut Error
			QueryDataManager.gachaType = GachaType.Gacha_Stuff;
			SceneManager.SetData(SCENE_INFO.CRAFTING_ONE,"test");
		}
		state = GaChaRewardState.Direct;
		// The index is shared with tabScreen, which advances it, and gotoRewardScreen, which
		// resets it to 0; a count at or past the list size would throw here.
		showCard = QueryDataManager.ReciveWeaponCardList[QueryDataManager.GachaScenePlayCount];
		showCard.ShowCount = 0;

		IconAnchor = GameObject.Find("IconAnchor");
		new_Sprite = GameObject.Find("new_Sprite");
		Anchor_Grade = GameObject.Find("Anchor_Grade");

		UIdetail_2d_Panel = GameObject.Find("UIdetail_2d_Panel");

		// Kept for RunAction and the reward grid, which both call into it.
		wepDetailController = (WeaponDetailController)FindObjectOfType(typeof(WeaponDetailController));
		wepDetailController.GetDetailTag();
		MakeReWardDirectScene(showCard);
		AudioController.PlayEx(SoundNameExtern.weapon_result);

		// The detail panel stays hidden during the single-card view and is shown through
		// ShowHideUIDetail.
		ShowHideUIDetail(false);
	}

	void SetSkipBtn(){
		// A press on the skip button jumps straight to the reward screen, however many cards are
		// left.
		UIEventListener.Get(btSkip).onPress += OnPressSkipBtn;
	}

	void OnPressSkipBtn(GameObject go, bool isPress){
		if(!isPress) return;
		gotoRewardScreen();
	}

	public void ShowHideUIDetail(bool isShow){
		UIdetail_2d_Panel.SetActive(isShow);
	}

	/// <summary>
	/// Called at the end of SetGachaWeaponGrid, once the reward screen exists; names not found in
	/// the scene are skipped, so the single and multi layouts share this list.
	/// </summary>
	void RegistBtn(){
		
		var btNames = new []{
			"BT_BackToGacha_muti",
			"BT_GachaAgain_muti",
			"BT_BackToGacha_single",
			"BT_GachaAgain_single"
		};

		btNames.ToList().ForEach(obj=>{
			GameObject go = GameObject.Find(obj); 
			if(go != null)
				UIEventListener.Get(go).onPress += RunAction;
		});

		// The Android back key also leaves for the gacha scene.
		AppExitForAndroid.SetOnMainBackBtn(MoveBackScene);
	}



	private void RunAction(GameObject go, bool isPress){
		// Release events are ignored, so each press acts once.
		if(!isPress) return;

		// Detail views are hidden before either route so they are not left showing during the
		// scene change.
		wepDetailController.HideShowAll(false);
		if(go.name.Equals("BT_BackToGacha_muti")
        || go.name.Equals("BT_BackToGacha_single"))
		{	
			MoveBackScene();
		} else if(go.name.Equals("BT_GachaAgain_muti")
         || go.name.Equals("BT_GachaAgain_single"))
		{
			ConnectGachaRetry();
		}
		
		
	}

	/// <summary>
	/// Leaves for the gacha scene, passing the load manager's out animation to play during the
	/// move.
	/// </summary>
	void MoveBackScene(){
		var btSceneLoadManager = (BtnSecenLoadManager)FindObjectOfType(typeof(BtnSecenLoadManager));
		MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.GACHA, btSceneLoadManager.PlayListOutAnimation);
	}

	public void ConnectingOneTutorialGacha(){
		// The tutorial counter is set before the retry move, so the tutorial crafting scene sees
		// the new value.
		GPlayer.TutorailGachaCount = 2;
		var btSceneLoadManager = (BtnSecenLoadManager)FindObjectOfType(typeof(BtnSecenLoadManager));
		MoveSceneCtrl.Instance.ReqSceneMoveOutAniRetry(SCENE_INFO.CRAFTING__TUTORIAL_ONE, btSceneLoadManager.PlayListOutAnimation);

	}

	void ConnectingOneGacha(){
		LeadBoardWithAchievements.Instance.UseFreeTicket();
		// Reset so the next crafting scene starts again from the first received card.
		QueryDataManager.GachaScenePlayCount = 0;
		var btSceneLoadManager = (BtnSecenLoadManager)FindObjectOfType(typeof(BtnSecenLoadManager));
		MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.CRAFTING_ONE, btSceneLoadManager.PlayListOutAnimation);
	}

	void Connecting11Gacha(){
		QueryDataManager.GachaScenePlayCount = 0;
		var btSceneLoadManager = (BtnSecenLoadManager)FindObjectOfType(typeof(BtnSecenLoadManager));
		MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.CRAFTING_11, btSceneLoadManager.PlayListOutAnimation);
	}

	void ConnectingStuffGacha(){
		var btSceneLoadManager = (BtnSecenLoadManager)FindObjectOfType(typeof(BtnSecenLoadManager));
		MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.CRAFTING_STUFF, btSceneLoadManager.PlayListOutAnimation);
	}

	void ConnectGachaRetry(){
		// Single pulls with no tickets ask about the coin price, and with tickets ask about using
		// one; 11 pulls always ask about the price; stuff pulls move at once with no popup. Both
		// popups answer through GachaInfoYes and GachaInfoNo.
		if(QueryDataManager.gachaType == GachaType.Gacha_One){
			//YesNo
			if(QueryDataManager.gachasceneData.Ticket_cnt <= 0){
				MakeGachaInfoPop(QueryDataManager.gachasceneData.gachaOnePrice);
			}else{
				YesNoPop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/CommYesNoMsgPop", PopUpSeq.seq_2);
				string strMsg = EtcTextManager.GetEtcText(InfoText.LABEL_GACHA_TICKET_USE);
				YesNoPop.GetComponent<YesNoMsgPop>().SetMsgPop(strMsg, GachaInfoYes, GachaInfoNo, SoundNameExtern.click_equip, SoundNameExtern.click_clear);
				AppExitForAndroid.SetOnBackPopBtnGameObject(YesNoPop);
			}
		}else if(QueryDataManager.gachaType == GachaType.Gacha_11){
			MakeGachaInfoPop(QueryDataManager.gachasceneData.gacha11Price);
		}else if(QueryDataManager.gachaType == GachaType.Gacha_Stuff){
			ConnectingStuffGacha();
		}
	}

	void MakeGachaInfoPop(int NeedHunterCoin){

		YesNoPop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/CommYesNoMsgPop", PopUpSeq.seq_2);
		// The price is passed to String.Format together with the localized message.
		string strMsg = String.Format(EtcTextManager.GetEtcText(InfoText.LABEL_GACHA_RE_PICK_INFO), NeedHunterCoin);
		YesNoPop.GetComponent<YesNoMsgPop>().SetMsgPop(strMsg, GachaInfoYes, GachaInfoNo, SoundNameExtern.click_equip, SoundNameExtern.click_clear);
		AppExitForAndroid.SetOnBackPopBtnGameObject(YesNoPop);
	}

	void GachaInfoYes(){
		// Only the two coin types open a popup, so Stuff needs no branch here; the popup is
		// destroyed after the move is requested.
		if(QueryDataManager.gachaType == GachaType.Gacha_One){
			ConnectingOneGacha();
		}else if(QueryDataManager.gachaType == GachaType.Gacha_11){
			Connecting11Gacha();
		}

		DestroyObject(YesNoPop);
	}

	void GachaInfoNo(){
		DestroyObject(YesNoPop);
	}

	void MakeReWardDirectScene(WeaponCard data)
	{
		DestroyObject(ShowWeapon);
		DestroyObject(super_text);
		DestroyObject(basic_text);
		DestroyObject(plus_text);
		// The new mark follows the card's isNew flag.
		new_Sprite.SetActive(data.isNew);
		
		QueryDataManager.MakeNormalCardIcon(IconAnchor, data,false);
		string TextPath = "Prefabs/CommUI/RareText";

		// In this view each label is centered on Anchor_Grade by shifting it left by half of its
		// total width.
		if (data.WeaponBasicInfo.weaponGrade == WeaponGrade.NORMAL || data.WeaponBasicInfo.weaponGrade == WeaponGrade.RARE){
			

			basic_text = Extensions.AddChildToParentTypeNGUI(TextPath,Anchor_Grade);
			UISprite basic_sprite = basic_text.GetComponent<UISprite>();

			if (data.WeaponBasicInfo.weaponGrade == WeaponGrade.NORMAL)
				basic_sprite.SpriteChage("Normal");
			else
				basic_sprite.SpriteChage("SRare");


			// With one sprite, x is minus half its scale; a width of 100 gives -50.
			float rangeVal = basic_sprite.transform.localScale.x / 2;
			basic_text.transform.localPosition = new Vector3(-rangeVal, basic_text.transform.localPosition.y, basic_text.transform.localPosition.z);
		}
		else if (data.WeaponBasicInfo.weaponGrade == WeaponGrade.NORMAL_PLUS || data.WeaponBasicInfo.weaponGrade == WeaponGrade.RARE_PLUS || data.WeaponBasicInfo.weaponGrade == WeaponGrade.SUPER_RARE)
		{
			string plusImagePath = null;
			string basicImagePath = null;
			if (data.WeaponBasicInfo.weaponGrade == WeaponGrade.NORMAL_PLUS)
			{
				//SPlus(Common)
				plusImagePath = "SPlus";
				//Normal
				basicImagePath = "Normal";
			}
			else if (data.WeaponBasicInfo.weaponGrade == WeaponGrade.RARE_PLUS)
			{
				plusImagePath = "SPlus";
					
				basicImagePath = "SRare";
			}
			else if (data.WeaponBasicInfo.weaponGrade == WeaponGrade.SUPER_RARE)
			{

				plusImagePath = "GRare";
				basicImagePath = "GSuper";
			}

			plus_text = Extensions.AddChildToParentTypeNGUI(TextPath,Anchor_Grade);
			UISprite plus_sprite = plus_text.GetComponent<UISprite>();
			plus_sprite.SpriteChage(plusImagePath);
			basic_text = Extensions.AddChildToParentTypeNGUI(TextPath, Anchor_Grade);
			UISprite basic_sprite = basic_text.GetComponent<UISprite>();
			basic_sprite.SpriteChage(basicImagePath);

			// plusRange is half the basic width and PlusRange half the plus width. With basic 100
			// and plus 60, basic goes to -(50+30) = -80 and plus to -80+100 = 20, so plus starts
			// right where basic ends.
			float plusRange = basic_sprite.transform.localScale.x / 2;
			float PlusRange = plus_sprite.transform.localScale.x / 2;
			basic_text.transform.localPosition = new Vector3(-(plusRange + PlusRange), basic_text.transform.localPosition.y, basic_text.transform.localPosition.z);
			plus_text.transform.localPosition = new Vector3(-(plusRange + PlusRange) + basic_sprite.transform.localScale.x, plus_text.transform.localPosition.y, plus_text.transform.localPosition.z);
		}

		else if (data.WeaponBasicInfo.weaponGrade == WeaponGrade.SUPER_RARE_PLUS)
		{
			plus_text = Extensions.AddChildToParentTypeNGUI(TextPath, Anchor_Grade);
			UISprite plus_sprite = plus_text.GetComponent<UISprite>();
			plus_sprite.SpriteChage("GPlus");

			basic_text = Extensions.AddChildToParentTypeNGUI(TextPath, Anchor_Grade);
			UISprite basic_sprite = basic_text.GetComponent<UISprite>();
			basic_sprite.SpriteChage("GRare");
			
			super_text = Extensions.AddChildToParentTypeNGUI(TextPath, Anchor_Grade);
			UISprite super_sprite = super_text.GetComponent<UISprite>();
			super_sprite.SpriteChage("GSuper");

			float superRange = super_sprite.transform.localScale.x / 2;
			float plusRange = basic_sprite.transform.localScale.x / 2;
			float PlusRange = plus_sprite.transform.localScale.x / 2;
			
			// The order is super, basic, plus. With widths 120, 100 and 60, the start is
			// -(60+50+30) = -140, basic is at -140+120 = -20 and plus at -20+100 = 80.
			super_text.transform.localPosition = new Vector3(-(superRange + plusRange + PlusRange), super_text.transform.localPosition.y, super_text.transform.localPosition.z);
			basic_text.transform.localPosition = new Vector3(-(superRange + plusRange + PlusRange) + super_sprite.transform.localScale.x, basic_text.transform.localPosition.y, basic_text.transform.localPosition.z);
			plus_text.transform.localPosition = new Vector3(-(superRange + plusRange + PlusRange) + super_sprite.transform.localScale.x + basic_sprite.transform.localScale.x, basic_text.transform.localPosition.y, basic_text.transform.localPosition.z);
			
		}

		// Skip is wired only once a card is on screen.
		SetSkipBtn();
	}



	void tabScreen()
	{
		if(isMoving) return;

		// Advances to the next card. With 11 cards, the 11th tap makes the count 11, which equals
		// the list size and opens the reward screen; before that, the matching crafting scene
		// reloads and Start reads the new index.
		QueryDataManager.GachaScenePlayCount++;
		if(QueryDataManager.GachaScenePlayCount >= QueryDataManager.ReciveWeaponCardList.Count)
		{
			gotoRewardScreen();

		}
		else
		{
			if(QueryDataManager.gachaType == GachaType.Gacha_11){
				MoveSceneCtrl.Instance.MoveDirectScene(SCENE_INFO.CRAFTING_11);
			}else if(QueryDataManager.gachaType == GachaType.Gacha_One){
				MoveSceneCtrl.Instance.MoveDirectScene(SCENE_INFO.CRAFTING_ONE);
			}else if(QueryDataManager.gachaType == GachaType.Gacha_Stuff){
				MoveSceneCtrl.Instance.MoveDirectScene(SCENE_INFO.CRAFTING_STUFF);
			}
			
		}
	}

	void gotoRewardScreen()
	{
		// The single-card view is torn down before the grid view is shown.
		btSkip.SetActive(false);

		DestroyObject(showCard.CardIcon);
		DestroyObject(ShowWeapon);

		DestroyObject(super_text);
		DestroyObject(basic_text);
		DestroyObject(plus_text);

		Anchor.SetActive(true);
		Viewer.SetActive(true);
		Reward.SetActive(false);
		// The tab-screen button is hidden so taps can no longer advance cards once the grid is up.
		GameObject backButton = GameObject.Find("BT_TabScreen");
		backButton.SetActive(false);

		UISetRewardScreen();
		// Reset after the grid is built, so a later pull starts at the first card.
		QueryDataManager.GachaScenePlayCount = 0;

		state = GaChaRewardState.Reward_View;

		if(DevSetting.isONDebug) Debug.Log("GachaRewardManager Start: "+ GPlayer.gameStarStep);
		// The tutorial script runs unless the player has reached Tutorial_Step_Done_2.
		if(GPlayer.gameStarStep != GameStartStep.Tutorial_Step_Done_2){
			TutorialManager.Instance.ScriptStart();
		}

		// One tracking event per pull type; single pulls are split into free and coin by
		// useTicket.
		if(QueryDataManager.gachaType == GachaType.Gacha_One)
		{
			if (QueryDataManager.gachasceneData.useTicket){
				//무료뽑기이
				FiveRocksUnity.FiveRocks.TrackEvent ( "Gacha", "free", 0 );	
			}else{
				//무료뽑기x
				FiveRocksUnity.FiveRocks.TrackEvent ( "Gacha", "coin", 1 );		
			}
		}
		else if(QueryDataManager.gachaType == GachaType.Gacha_11)
			FiveRocksUnity.FiveRocks.TrackEvent ( "Gacha", "coin", 11 );
		else if(QueryDataManager.gachaType == GachaType.Gacha_Stuff)
			FiveRocksUnity.FiveRocks.TrackEvent ( "Gacha", "stuff", 1 );
	}

	void UISetRewardScreen()
	{
		SetGachaWeaponGrid();
	}
	
	public void SetGachaWeaponGrid()
	{
		// MakeRewardDic must run first, because every RewardDic lookup below depends on it; Add
		// rejects keys already present, so a second call in the same scene would throw.
		MakeRewardDic();
		MakeGachaRewardWeaponItem();
		GridManager = (RideGridManager)FindObjectOfType(typeof(RideGridManager));
		wepDetailController.SetGridManager(GridManager);
		wepDetailController.HideShowAll(true);
		
		GridManager.SetEvent(null, UISetSelectedWeapon);
		GridManager.SetGridRule(true, false, false, null, true, false);
		GridManager.Reset();
		
		GridManager.SetGradItem(GachaItem);
		
		GridManager.RePositionNow();
		
		var arrList = new List<GameObject>();
		
		// A single card needs no scrolling, so dragging and every item's collider are turned off
		// and only the single button group stays; multi mode hides the single group instead.
		if(QueryDataManager.ReciveWeaponCardList.Count == 1){
			//싱글모드
			GridManager.DisAbleDragController();
			GachaItem.ForEach(obj=>{
				BoxCollider boxcollider = obj.transform.GetComponentInChildren<BoxCollider>();
				boxcollider.enabled = false;
			});
			arrList.Add(GameObject.Find("UI_BtSingle"));
			RewardDic["UI_Bt"].SetActive(false);
		}else{
			//멀티모드
			arrList.Add(GameObject.Find("UI_Bt"));
			RewardDic["UI_BtSingle"].SetActive(false);
		}

		arrList.Add(GameObject.Find("UI_CraftingReward_01"));
		arrList.Add(GameObject.Find("UI_CraftingReward_02"));
		// The detail controller shows and hides these objects together.
		wepDetailController.SetShowHideList(arrList);


		//N개 스킵
		int AutoUpgradeCount = 0 ;
		// CLIENT_ONNY uses a fixed count of 10; every other server type uses the count sent with
		// the gacha data.
		if(DevSetting.serverType == ServerType.CLIENT_ONNY){
			AutoUpgradeCount = 10;
		}else{
			AutoUpgradeCount = QueryDataManager.gachasceneData.autoupgradecnt;
		}
		
		if (AutoUpgradeCount > 0)
		{
			// The localized message is wrapped in quotes, and the count is passed to
			// String.Format.
			string strMsg =  "\""+EtcTextManager.GetEtcText(InfoText.LABEL_WEAPON_CRAFTING_FINSH)+ "\"";
			RewardDic["upgrade_text"].GetComponent<UILabel>().text = String.Format(strMsg, AutoUpgradeCount);
		}
		else
		{
			// A count of zero or less hides both the upgrade text and its message.
			RewardDic["upgrade_text"].SetActive(false);
			RewardDic["AutoUpgradeMsg"].SetActive(false);
			
		}
		RegistBtn();
	}

	void MakeGachaRewardWeaponItem()
	{
		// The grid parent is found by tag, not by name.
		MyUIGrid = GameObject.FindWithTag("UI_Base_Select_Grid");

		List<Weapon> TempWeaponList = new List<Weapon>();
		for (int i = 0; i < QueryDataManager.ReciveWeaponCardList.Count; ++i)
		{
			// Each item is named Weapon_item_ plus its index, so 11 cards give Weapon_item_0 to
			// Weapon_item_10 in list order.
			var weapon = Extensions.AddEmptyChildToParentTypeNGUI("Weapon_item_" + i, MyUIGrid);
			var newCardSettingData = weapon.AddComponent<WeaponCard>();
			
			var ReciveItem = QueryDataManager.ReciveWeaponCardList[i];
			newCardSettingData.SetWeaponGachaCard(weapon, ReciveItem);
			
			newCardSettingData.SetDisEquipMark();
			var gridItem = weapon.AddComponent<GridItem>();
			GachaItem.Add(weapon);

			Weapon temp = new Weapon();
			temp = QueryDataManager.ReciveWeaponCardList[i].WeaponBasicInfo;
			// The card's legendary flag is copied onto the weapon info before the unlock check.
			temp.TempisLegendry = QueryDataManager.ReciveWeaponCardList[i].legendry;
			TempWeaponList.Add(temp);

		}

		// All received weapons are checked in one call after the loop.
		LeadBoardWithAchievements.Instance.CheckUnLockWep(TempWeaponList);
	}
	
	public void UISetSelectedWeapon(WeaponCard selCard)
	{
		// Weapon types not listed leave the sprite name null.
		string weaponType = null;
		
		if (selCard.WeaponBasicInfo.weaponType == WeaponType.GUN)
			weaponType = "Case_Gun";
		else if (selCard.WeaponBasicInfo.weaponType == WeaponType.SWORD)
			weaponType = "Case_sword";
		else if (selCard.WeaponBasicInfo.weaponType == WeaponType.AXE)
			weaponType = "Case_Axe";
		else if (selCard.WeaponBasicInfo.weaponType == WeaponType.SPEAR)
			weaponType = "Case_Lance";
		else if (selCard.WeaponBasicInfo.weaponType == WeaponType.MACE)
			weaponType = "Case_Mace";
		else if (selCard.WeaponBasicInfo.weaponType == WeaponType.BOW)
			weaponType = "Case_Bow";
		
		UISetSelectWeapon(weaponType, selCard);
	}
	
	void MakeRewardDic(){
		
		var arrObject = GameObject.FindGameObjectsWithTag("Gacha_Reward");
		arrObject.ToList().ForEach(obj=>RewardDic.Add(obj.name, obj));
	}
	
	void UISetSelectWeapon(string WepType, WeaponCard selCard){
		
		// Every key is visited, but only the five names below change anything.
		RewardDic.Keys.ToList().ForEach(obj=>{
			GameObject targetWeaponItem = RewardDic[obj];
			
			if(obj.Equals("Wep_Icon_Sprite")){
				UISprite targetSprite = targetWeaponItem.GetComponent<UISprite>();
				targetSprite.SpriteChage(WepType);
			} else if (obj.Equals("Hp_Value")) {
				targetWeaponItem.GetComponent<UILabel>().text = selCard.HP.ToString();
			} else if (obj.Equals("Atk_Value")) {
				targetWeaponItem.GetComponent<UILabel>().text = selCard.Atk.ToString();
			} else if (obj.Equals("Cost_Max")) {
				targetWeaponItem.GetComponent<UILabel>().text = selCard.Cost.ToString();
			} else if (obj.Equals("Star_00")) {
				// The star count is the grade's enum value minus 5001; a value of 5003 gives 2
				// clones.
				var starCount = (int) selCard.WeaponBasicInfo.weaponGrade - 5001;
				if(starMarkGameObject.Count > 0)
				{
					for(int idx=starMarkGameObject.Count-1; idx>=0; idx--)
					{
						// Clones are removed from the end backward so RemoveAt never shifts an
						// index still to be visited.
						DestroyObject(starMarkGameObject[idx]);
						starMarkGameObject.RemoveAt(idx);
					}
				}
				
				// Each clone sits 34 units further right: 34, 68 and so on past Star_00.
				int gabstar = 34;
				for(int i=0; i<starCount; i++)
				{
					// Each clone copies Star_00 and shares its parent, so the original remains the
					// first star and only the extras are tracked.
					GameObject cloneStar = Instantiate(targetWeaponItem) as GameObject;
					cloneStar.transform.parent = targetWeaponItem.transform.parent;
					cloneStar.transform.localPosition = new Vector3(targetWeaponItem.transform.localPosition.x + ((i+1) * gabstar), targetWeaponItem.transform.localPosition.y, targetWeaponItem.transform.localPosition.z);
					cloneStar.transform.localScale = new Vector3(targetWeaponItem.transform.localScale.x, targetWeaponItem.transform.localScale.y, targetWeaponItem.transform.localScale.z);
					starMarkGameObject.Add(cloneStar);
				}
			}
		});
		
		
		// The grade label, upgrade rate and new mark are refreshed after the detail fields.
		UISetWeaponGradeText(selCard);
		UISetUpGradeRate(selCard);
		UISetNewWeapon(selCard);
	}
	
	void UISetWeaponGradeText(WeaponCard card)
	{
		string TextPath = "Prefabs/CommUI/RareText";
		// The reward screen's grade anchor replaces the single-card one, and labels here start at
		// x 0 instead of being centered.
		Anchor_Grade = RewardDic["WeaponGradeText"];

		DestroyObject(super_text);
		DestroyObject(basic_text);
		DestroyObject(plus_text);

		if (card.WeaponBasicInfo.weaponGrade == WeaponGrade.NORMAL || card.WeaponBasicInfo.weaponGrade == WeaponGrade.RARE){
			basic_text = Extensions.AddChildToParentTypeNGUI(TextPath,Anchor_Grade);
			UISprite basic_sprite = basic_text.GetComponent<UISprite>();
			if (card.WeaponBasicInfo.weaponGrade == WeaponGrade.NORMAL)
				basic_sprite.SpriteChage("Normal");
			else
				basic_sprite.SpriteChage("SRare");

			basic_text.transform.localPosition = new Vector3(0, basic_text.transform.localPosition.y, basic_text.transform.localPosition.z);
		}
		else if (card.WeaponBasicInfo.weaponGrade == WeaponGrade.NORMAL_PLUS || card.WeaponBasicInfo.weaponGrade == WeaponGrade.RARE_PLUS ||card.WeaponBasicInfo.weaponGrade == WeaponGrade.SUPER_RARE)
		{
			string plusImagePath = null;
			string basicImagePath = null ;
			if (card.WeaponBasicInfo.weaponGrade == WeaponGrade.NORMAL_PLUS)
			{
				//SPlus(Common)
				plusImagePath = "SPlus";
				//Normal
				basicImagePath = "Normal";
			}
			else if (card.WeaponBasicInfo.weaponGrade == WeaponGrade.RARE_PLUS)
			{
				plusImagePath = "SPlus";
				
				basicImagePath = "SRare";
			}
			else if (card.WeaponBasicInfo.weaponGrade == WeaponGrade.SUPER_RARE)
			{
				
				plusImagePath = "GRare";
				basicImagePath = "GSuper";
			}

			plus_text = Extensions.AddChildToParentTypeNGUI(TextPath, Anchor_Grade);
			UISprite plus_sprite = plus_text.GetComponent<UISprite>();
			plus_sprite.SpriteChage(plusImagePath);
			

			
			basic_text = Extensions.AddChildToParentTypeNGUI(TextPath, Anchor_Grade);
			UISprite basic_sprite = basic_text.GetComponent<UISprite>();
			basic_sprite.SpriteChage(basicImagePath);

			basic_text.transform.localPosition = new Vector3(0, basic_text.transform.localPosition.y, basic_text.transform.localPosition.z);
			// Basic stays at 0 and plus starts at basic's width; a basic width of 100 puts plus at
			// 100.
			plus_text.transform.localPosition = new Vector3(basic_sprite.transform.localScale.x, plus_text.transform.localPosition.y, plus_text.transform.localPosition.z);

		}
		
		else if (card.WeaponBasicInfo.weaponGrade == WeaponGrade.SUPER_RARE_PLUS)
		{
			plus_text = Extensions.AddChildToParentTypeNGUI(TextPath, Anchor_Grade);
			UISprite plus_sprite = plus_text.GetComponent<UISprite>();
			plus_sprite.SpriteChage("GPlus");
			
			basic_text = Extensions.AddChildToParentTypeNGUI(TextPath, Anchor_Grade);
			UISprite basic_sprite = basic_text.GetComponent<UISprite>();
			basic_sprite.SpriteChage("GRare");
			
			super_text = Extensions.AddChildToParentTypeNGUI(TextPath, Anchor_Grade);
			UISprite super_sprite = super_text.GetComponent<UISprite>();
			super_sprite.SpriteChage("GSuper");
			
			float superRange = super_sprite.transform.localScale.x ;
			float plusRange = basic_sprite.transform.localScale.x ;
			
			super_text.transform.localPosition = new Vector3(super_text.transform.localPosition.x, super_text.transform.localPosition.y, super_text.transform.localPosition.z);
			// Super keeps its own x, basic sits at super's width and plus at super plus basic;
			// widths 120 and 100 give 120 and 220.
			basic_text.transform.localPosition = new Vector3( superRange, basic_text.transform.localPosition.y, basic_text.transform.localPosition.z);
			plus_text.transform.localPosition = new Vector3( superRange + plusRange , basic_text.transform.localPosition.y, basic_text.transform.localPosition.z);
			
		}
	}
	
	void UISetUpGradeRate(WeaponCard card)
	{
		// The upgrade message is set on every selection, so it can be shown again even after
		// SetGachaWeaponGrid hid it.
		if (card.Totalupgrade_rate > 0)
		{
			RewardDic["AutoUpgradeMsg"].SetActive(true);
			RewardDic["upgrade_rate"].GetComponent<UILabel>().text = card.Totalupgrade_rate.ToString();
			
		}
		else
		{
			RewardDic["AutoUpgradeMsg"].SetActive(false);
		}
	}
	
	public void UISetNewWeapon(WeaponCard card)
	{
		
	}
	
	public void HideNewWeapon()
	{
		
	}
}
