/*
 * Drives the main lobby, its menu, message, option, back-key and stamina popups through GameHost
 * and EngineHost, each test starting from a scripted reply job and asserting the requests sent,
 * the player data and the labels shown. The scenes are built by hand: a test sets
 * EngineHost.SceneLoader so that a requested scene name runs BuildLobby or BuildOptions, and the
 * game's own scene move then finds those objects. BuildLobby is internal because TutorialTests
 * builds its lobby with it too. GPlayer, QueryDataManager, EngineHost.SceneLoader and the back-key
 * handlers are static, so each test sets the state it relies on before acting.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The main lobby and what opens from it: the lobby data and buttons, the menu, the message
/// popups, the options and the back key (the tutorial that starts in it: TutorialTests).
/// </summary>
public class LobbyTests
{
	[Fact]
	public void MoveIntoLobbyReadsTheReplyShowsItAndTheButtonsMoveOn()
	{
		// The player is put at Tutorial_Step_Done_2, the step TutorialTests reaches at its end.
		BeginLobby(GameStartStep.Tutorial_Step_Done_2);
		MoveIntoLobby();

		Assert.NotNull(GameHost.Request(HttpProtocol.LobbyScene_Req));
		// Gold, level, stamina and soul all come from the "LobbyMain" reply; the gold label adds a
		// thousands separator (12345 shows as "12,345").
		Assert.Equal(12345, GPlayer.Gold);
		Assert.Equal(7, GPlayer.CurrentLevel);
		Assert.Equal("12,345", GameHost.ElementText("GoldLabel"));
		Assert.Equal("77", GameHost.ElementText("HunterCoinLabel"));
		Assert.Equal("Lv.7", GameHost.ElementText("Level_Label"));
		Assert.Equal("30/50", GameObject.Find("BT_Stamina").GetComponentInChildren<UILabel>().text);
		Assert.Equal("7/20", GameObject.Find("BT_Soul").GetComponentInChildren<UILabel>().text);
		// The next point is due in 2 s, and then one more every 300 s (PlayerBasicInfoValue).
		EngineHost.RunSeconds(2.1f);
		Assert.Equal("31/50", GameObject.Find("BT_Stamina").GetComponentInChildren<UILabel>().text);
		// 2.1 + 299 = 301.1 s have passed and the next point is due at 2 + 300 = 302 s, so the
		// count stays at 31 until the extra second below.
		EngineHost.RunSeconds(299f);
		Assert.Equal("31/50", GameObject.Find("BT_Stamina").GetComponentInChildren<UILabel>().text);
		EngineHost.RunSeconds(1f);
		Assert.Equal("32/50", GameObject.Find("BT_Stamina").GetComponentInChildren<UILabel>().text);
		Assert.Equal("10+", GameHost.ElementText("FreeGachaTicketCount"));
		// Any of the three notice lines is accepted, since the test does not fix which one the
		// label shows.
		Assert.Contains(GameHost.Text("NoticeLabel"), new[] { "Take this!", "You can grow stronger!", "Nice weather for a hunt." });
		// BuildLobby created BuddyNotice, and GameObject.Find returns only active objects, so null
		// here means the lobby hid or removed it while keeping the other two notices.
		Assert.Null(GameObject.Find("BuddyNotice"));
		Assert.NotNull(GameObject.Find("PostBoxNotice"));
		Assert.NotNull(GameObject.Find("MenuNotice"));
		Assert.Equal(new[] { 501, 502 }, QueryDataManager.wepSlotData.SlotItems.Select(c => c.wepKey));
		// Fire and wind tie at 20; wind wins by its larger single value (20 to 10).
		Assert.Equal("spr_salamander_wind", GameObject.Find("Anchor_Player_Sprit").GetComponentInChildren<UISprite>().spriteName);
		Assert.True(GameObject.Find("Gacha_Point_02").activeSelf);
		// The same holds for the gacha points: point 2 stays active and point 3 does not.
		Assert.Null(GameObject.Find("Gacha_Point_03"));

		GameHost.Press("BT_PostBox");
		// GameHost.Run steps frames until its check holds, so each button is shown to lead to its
		// request rather than to act on the spot.
		Assert.True(GameHost.Run(() => GameHost.Request(HttpProtocol.Mail_Box_SceneData_Req) != null));
		GameHost.Press("BT_HunterCoinShop");
		Assert.True(GameHost.Run(() => GameHost.Request(HttpProtocol.HunterCoinShop_info_Req) != null));
	}

	[Fact]
	public void MenuOpensFromItsButtonShowsTheNoticePageAndRefreshesTheLobby()
	{
		GameHost.Begin("LobbyMain", SCENE_INFO.MAIN_LOBBY);
		// The menu exists only as a registered prefab whose children are the three menu entries;
		// clicking BT_Menu is what brings it into the scene.
		GameObject menu = GameHost.Prefab("Prefabs/Pops/MenuPopup", typeof(MenuPopManager));
		foreach (string name in new[] { "Menu_Exit", "Menu_Refresh", "Menu6_Notice" })
			GameHost.Obj(name, menu);
		GameHost.Obj("BT_Menu");
		GameHost.Add<GamePopMgr>("GamePopMgr").SetGamePopMrg();

		GameHost.Click("BT_Menu");
		Assert.Null(GameObject.Find("Menu_Exit"));
		GameHost.Press("Menu6_Notice");
		// The notice entry calls the support page with 1, where the options' support link below
		// passes 2.
		Assert.Contains(EngineHost.AndroidCalls, c => c.Contains("ShowCSCenter(rh,1,"));
		GameHost.Press("Menu_Refresh");
		// The refresh reloads MAIN_LOBBY and sends the lobby request again, whose reply sets the
		// gold once more.
		Assert.True(GameHost.Run(() => EngineHost.LoadedScenes.Contains("MAIN_LOBBY")));
		Assert.NotNull(GameHost.Request(HttpProtocol.LobbyScene_Req));
		Assert.Equal(12345, GPlayer.Gold);
	}

	[Fact]
	public void EditPopupMasksBadWordsForTheLobbyAndHandsAnEmptyTextOnAsNothing()
	{
		BeginLobby(GameStartStep.Tutorial_Step_Done_2);
		// The bad-word list is built before the popup opens, so the confirm has words to mask.
		DataManager.MakeBadWordFilterList();
		GameHost.EditMessagePrefab();
		MoveIntoLobby();

		GameHost.Press("Btn_EditMessage");
		Assert.Equal("FaceBook Message", GameHost.Text("Title"));
		// The text goes into the input's label, which is what the confirm reads here.
		GameObject.Find("Input_EditMsg").GetComponent<UIInput>().label.text = "you fool";
		GameObject.Find("EditMessagePopupWindow(Clone)").SendMessage("msgEditConfirm");
		// "fool" is masked letter for letter, four letters to four asterisks.
		Assert.Equal("you ****", GameHost.ElementText("Label_ScreenshotMsg"));
		// Unity destroys objects at the end of a frame, so the popup is gone only after this step.
		EngineHost.Step();
		Assert.Null(GameObject.Find("EditMessagePopupWindow(Clone)"));

		// The like-message screens refuse what comes back as null.
		string sent = "unset";
		GameObject like = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/EditMessagePopupWindow", PopUpSeq.seq_2);
		like.GetComponent<EditMsgPopupMgr>().SetInitInput("Cheer up!", EditBoxType.Like_box, str => sent = str, null);
		Assert.Equal(EtcTextManager.GetEtcText(InfoText.LABEL_EDIT_FIGHTING_MSG), GameHost.Text("Title"));
		GameObject.Find("Input_EditMsg").GetComponent<UIInput>().label.text = "";
		like.SendMessage("msgEditConfirm");
		Assert.Null(sent);
	}

	[Fact]
	public void OptionsFromTheMenuReadTheirDataAndTheUpdateSavesOnlyWhenAccepted()
	{
		GameHost.Begin("LobbyOption", SCENE_INFO.MAIN_LOBBY);
		OptionManager options = null;
		// The loader builds the options only when OPTION is asked for, and reports every other
		// scene as not loaded.
		EngineHost.SceneLoader = name => { if (name == "OPTION") options = BuildOptions(); return name == "OPTION"; };
		foreach (string name in new[] { "Menu5_Option", "Menu_Exit", "Menu_Refresh" })
			GameHost.Obj(name);
		GameHost.Add<MenuPopManager>("MenuPopup");
		// One frame lets the menu's components start before its option entry is pressed.
		EngineHost.Step();

		GameHost.Press("Menu5_Option");
		Assert.True(GameHost.Run(() => options != null));
		EngineHost.Step();
		GameHost.NoExceptions();
		Assert.True(QueryDataManager.optionScendData.isMonsterAlram);
		Assert.Equal(options.ON_Active_Color, GameHost.Element("MonON_Label").GetComponent<UILabel>().color);
		// The colours follow the reply: monster alarm on, cheer off.
		Assert.Equal(options.OFF_Active_Color, GameHost.Element("CheerOFF_Label").GetComponent<UILabel>().color);

		GameHost.Click("BT_MonOFF");
		GameHost.Click("BT_SoundOFF");
		// Sound off disables the effect slider's collider, the BoxCollider added in BuildOptions.
		Assert.False(GameHost.Element("SE_Slider").collider.enabled);
		GameHost.Click("BT_BackToMain");
		Assert.True(GameHost.Run(() => GameHost.PopupTexts().Count > 0));
		// The first reply job refuses the update with error 400; the monster alarm is still sent
		// as off.
		Assert.Equal("false", (string)GameHost.Request(HttpProtocol.Option_UpDate_Req).Data["ismonappearalarm"]);
		Assert.Equal(EtcTextManager.GetEtcText(InfoText.LABEL_NET_ERROR_CODE_400), GameHost.PopupTexts().Single());
		// The refused update leaves the saved options unchanged, so music stays on locally.
		Assert.True(Extensions.LoadOptionData().isPlayMusic);
		// The error popup closes by itself within about 3 s.
		EngineHost.RunSeconds(3.1f);
		Assert.Empty(GameHost.PopupTexts());

		GameHost.SwitchReplies("LobbyOptionSaved");
		GameHost.Click("BT_BackToMain");
		Assert.True(GameHost.Run(() => GameHost.Request(HttpProtocol.LobbyScene_Req) != null));
		// Once the server accepts, the new options are saved and music is off.
		Assert.False(Extensions.LoadOptionData().isPlayMusic);
	}

	[Fact]
	public void OptionButtonsRegisterACouponOpenTheSupportPageAndLogOut()
	{
		GameHost.Begin("LobbyOption", SCENE_INFO.OPTION);
		// The options data is set directly because this test opens the OPTION scene without a
		// reply for it.
		QueryDataManager.optionScendData.SetData(true, true, "hunter01", true);
		GameObject coupon = GameHost.Prefab("Prefabs/Pops/CouponPopup");
		GameHost.Label("Coupon_Event", GameHost.Add<UIGrid>("Grid", coupon).gameObject);
		GameHost.Add<UIInput>("Input_Coupon", coupon);
		GameHost.Obj("BT_CouponRegist", coupon);
		GameHost.YesNoPrefab();
		// User data is saved under this key so the logout below can be shown to clear it.
		Extensions.SaveUserData("google", "LzLopzt");
		BuildOptions();
		EngineHost.Step();

		GameHost.Click("BT_Coupon");
		Assert.True(GameHost.Run(() => GameObject.Find("CouponPopup(Clone)") != null));
		Assert.Equal(new[] { "Launch event", "Weekend event" }, QueryDataManager.couponList.Select(c => c.eventName));
		Assert.Equal("Weekend event", GameHost.Text("Coupon_2"));
		GameHost.Click("Coupon_2");
		GameObject.Find("Input_Coupon").GetComponent<UIInput>().text = "1111";
		GameHost.Click("BT_CouponRegist");
		Assert.True(GameHost.Run(() => GameHost.PopupTexts().Count > 0));
		Assert.Equal("1111", (string)GameHost.Request(HttpProtocol.Coupon_Regist_Req).Data["couponidx"]);
		// Choosing the second coupon row sends coupon type "2" with the entered number.
		Assert.Equal("2", (string)GameHost.Request(HttpProtocol.Coupon_Regist_Req).Data["coupontype"]);
		Assert.Equal(EtcTextManager.GetEtcText(InfoText.LABEL_COUPON_USED), GameHost.PopupTexts().Single());
		GameHost.Click("BT_CSLink");
		Assert.Contains(EngineHost.AndroidCalls, c => c.Contains("ShowCSCenter(rh,2,"));

		GameHost.Click("BT_LoginOut");
		// AnswerYes presses yes on the open question and returns its text.
		Assert.Equal(EtcTextManager.GetEtcText(InfoText.LABEL_KAKAO_LOGOUT), GameHost.AnswerYes());
		Assert.True(GameHost.Run(() => EngineHost.QuitRequested));
		Assert.NotNull(GameHost.Request(HttpProtocol.Game_logOut_Req));
		// Logging out quits the app, tells the server and deletes the saved user data.
		Assert.Null(Extensions.LoadUserData("LzLopzt"));
	}

	[Fact]
	public void BackKeyRunsThePopupsHandlerOrAsksToQuit()
	{
		GameHost.Begin("LobbyMain", SCENE_INFO.MAIN_LOBBY);
		// The static back-key handlers are reset so that none set by an earlier test takes the
		// key.
		AppExitForAndroid.Init();
		AppExitForAndroid.ClearOnBackLikeMsg();
		AppExitForAndroid.ClearOnBackWebView();
		AppExitForAndroid.ClearOnBackBtnWepDetail();
		GameHost.YesNoPrefab("Prefabs/Pops/ExitMsgPop");
		GameHost.Obj("PopUp_AppExit");
		GameHost.Add<AppExitForAndroid>("AppExit");
		int handled = 0;

		// At Prologue_Done the popup handler is passed over and the exit question opens instead.
		GPlayer.gameStarStep = GameStartStep.Prologue_Done;
		AppExitForAndroid.SetOnBackPopBtn(() => handled++);
		BackKey();
		Assert.Equal(0, handled);
		Assert.Equal(EtcTextManager.GetEtcText(InfoText.LABEL_APP_EXIT), GameHost.Text("YesNoMsgPop_Label_label"));
		GameHost.Press("YesNoMsgPop_Exit");
		// The exit button only closes the question; no quit is requested.
		Assert.Null(GameObject.Find("ExitMsgPop(Clone)"));

		GPlayer.gameStarStep = GameStartStep.Tutorial_Step_Done_2;
		BackKey();
		// After the tutorial the handler takes the key and no exit question opens.
		Assert.Equal(1, handled);
		Assert.Null(GameObject.Find("ExitMsgPop(Clone)"));
		BackKey();
		// The next press ends in the exit question, whose Confirm requests the quit.
		GameHost.Press("YesNoMsgPop_Confirm");
		Assert.True(EngineHost.QuitRequested);
	}

	/// <summary>
	/// The stamina popup uses a potion: its question, the request, the player's new stamina and
	/// potions on the stamina button; with no potion left the refusal says so.
	/// </summary>
	[Fact]
	public void StaminaPopupUsesAPotionOrSaysThereIsNone()
	{
		GameHost.Begin("LobbyPotion", SCENE_INFO.EXPLORE);
		GameHost.YesNoPrefab();
		GameHost.Obj("BT_Use", GameHost.Prefab("Prefabs/Pops/StaminaPopup", typeof(StminaSoulPop)));
		GameHost.Label("Label", GameHost.Add<StminaManager>("BT_Stamina").gameObject);
		// Three potions before the two passes.
		GPlayer.StminaitemCnt = 3;

		foreach (string job in new[] { "LobbyPotionNone", "LobbyPotion" })
		{
			// The first pass gets the "no potion" refusal and the second the accepted use, with a
			// fresh popup for each.
			GameHost.SwitchReplies(job);
			Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/StaminaPopup", PopUpSeq.seq_2, true);
			EngineHost.Step();
			GameHost.Click("BT_Use");
			Assert.Equal("Use a stamina potion?", GameHost.AnswerYes());
			// The wait also covers the connection finishing, so the reply has been applied before
			// the next step.
			Assert.True(GameHost.Run(() => GameHost.Request(HttpProtocol.Stamina_Potion_Use_Req) != null && !SimpleConnecter.Instance.isConnecting));
			EngineHost.Step();
			if (job == "LobbyPotionNone")
				Assert.Contains("You have no stamina potion.", GameHost.PopupTexts());
		}
		// Only the accepted pass uses a potion: 3 becomes 2 and stamina becomes 60, shown on the
		// button as "60/60".
		Assert.Equal(60, GPlayer.CurrentStmina);
		Assert.Equal(2, GPlayer.StminaitemCnt);
		Assert.Equal("60/60", GameObject.Find("BT_Stamina").GetComponentInChildren<UILabel>().text);
		// Of the two popups created, one is left at the end.
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(StminaSoulPop)));
		GameHost.NoExceptions();
	}

	static void BeginLobby(GameStartStep step)
	{
		// Starting in OPTION makes the move into MAIN_LOBBY a real change of scene.
		GameHost.BeginWithTexts("LobbyMain", SCENE_INFO.OPTION);
		GPlayer.gameStarStep = step;
	}

	/// <summary>
	/// A move into the lobby, as from any scene; the host builds the lobby when it loads.
	/// </summary>
	static void MoveIntoLobby()
	{
		MainLobby lobby = null;
		// The loader answers true only for MAIN_LOBBY, so a load of any other scene fails.
		EngineHost.SceneLoader = name => { if (name == "MAIN_LOBBY") lobby = BuildLobby(); return name == "MAIN_LOBBY"; };
		MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.MAIN_LOBBY);
		Assert.True(GameHost.Run(() => lobby != null));
		// Two more frames let the lobby's components run past Awake before the checks.
		EngineHost.RunFrames(2);
		GameHost.NoExceptions();
	}

	static void BackKey()
	{
		EngineHost.PressKey(KeyCode.Escape);
		// Two frames give the Escape press time to be read and its popup to open.
		EngineHost.RunFrames(2);
	}

	/// <summary>
	/// The lobby scene as Unity loads it: every object first (under an inactive root), then Awake.
	/// </summary>
	internal static MainLobby BuildLobby()
	{
		GameObject root = GameHost.SceneRoot("LobbyScene");
		foreach (string name in new[] { "Level_Label", "Name_Label", "HunterCoinLabel", "GoldLabel", "FreeGachaTicketCount", "Label_ScreenshotMsg" })
			GameHost.Tagged(name, "element", root, typeof(UILabel));
		foreach (string name in new[] { "HunterLogo", "Anchor_Lobby_Notice", "FreeGachaTicket", "CollectedMark", "Ancho_Lobby_Banner" })
			GameHost.Tagged(name, "element", root);
		GameHost.Tagged("PlayerEXP_Slider", "element", root, typeof(UISlider));
		GameHost.Tagged("HunterLogo_Spr", "element", root, typeof(TweenAlpha));
		GameHost.Tagged("Anchor_Player_Sprit", "element", root, typeof(TweenPosition));
		foreach (string name in new[] { "BT_Start", "BT_HideMain", "BT_ShowHidedUI", "BT_HunterCoinShop", "BtnSendPost", "Btn_EditMessage" })
			GameHost.Tagged(name, "bt_element", root);
		GameObject infoBtn = GameHost.Tagged("Anchor_ShowHideInfoBtn", "bt_element", root, typeof(TweenPosition), typeof(TweenPosition));
		// The info button carries two position tweens; the second gets group 100, which tells them
		// apart.
		infoBtn.GetComponents<TweenPosition>()[1].tweenGroup = 100;
		GameHost.Label("Label", GameHost.Add<SoulManager>("BT_Soul", root).gameObject);
		GameHost.Label("Label", GameHost.Add<StminaManager>("BT_Stamina", root).gameObject);
		foreach (string name in new[] { "2DChar_Anchor", "MenuNotice", "PostBoxNotice", "BuddyNotice", "DayQuestNotice", "BT_CharSpiritePopShow", "BT_PostBox" })
			GameHost.Obj(name, root);
		for (int i = 1; i <= 5; i++)
		{
			GameHost.Obj("Gacha_Point_0" + i, root);
			// Gacha points 1 to 5, each with an ace sprite tagged "ace_1" to "ace_5".
			GameHost.Tagged("Ace" + i, "ace_" + i, root, typeof(UISprite));
		}
		for (int i = 1; i <= 3; i++)
			GameHost.Obj("Icon_Anchor_Slot_0" + i, root);
		GameHost.Add<ChatingManager>("Anchor_Chating", root);
		GameHost.Add<DirectItemBuy>("DirectItemBuy", root);

		GameObject go = GameHost.Obj("MainLobby", root);
		go.AddComponent<WeaponSlot>().wep_viewer = GameHost.Add<WeaponViewer>("WeaponViewer", root);
		go.AddComponent<BtnSecenLoadManager>();
		LobbyNoticeText notice = go.AddComponent<LobbyNoticeText>();
		notice.label = GameHost.Label("NoticeLabel", root).gameObject;
		notice.AniGameObject = GameHost.Add<Animation>("NoticeAni", root).gameObject;
		notice.NoticeBox = GameHost.Obj("NoticeBox", root);
		notice.tweenOut = GameHost.Add<TweenPosition>("NoticeOut", root);
		// MainLobby's references are set while the root is still inactive, so they are already in
		// place when its Awake runs.
		MainLobby lobby = go.AddComponent<MainLobby>();
		lobby.game_pop_mrg = go.AddComponent<GamePopMgr>();
		lobby.MonsterWarning = GameHost.Obj("MonsterWarning", root);
		lobby.UiAnchor = GameHost.Add<Animation>("UiAnchor", root).gameObject;
		// Activating the root runs Awake on every component of the scene at once.
		root.SetActive(true);
		return lobby;
	}

	/// <summary>
	/// The options scene: its tagged buttons (with their press tweens) and elements.
	/// </summary>
	static OptionManager BuildOptions()
	{
		GameObject root = GameHost.SceneRoot("OptionScene");
		foreach (string name in new[] { "BT_CheerOFF", "BT_CheerON", "BT_MonOFF", "BT_MonON", "BT_SoundOFF", "BT_SoundON", "BT_BackToMain", "BT_LoginOut", "BT_FaceBookSyncOn", "BT_FaceBookSyncOFF" })
			GameHost.Tagged(name, "bt_element", root, typeof(TweenScale));
		foreach (string name in new[] { "BT_CSLink", "BT_Coupon" })
			GameHost.Tagged(name, "bt_element", root);
		foreach (string name in new[] { "Ver_Info", "MonON_Label", "MonOFF_Label", "CheerON_Label", "CheerOFF_Label", "SoundON_Label", "SoundOFF_Label" })
			GameHost.Tagged(name, "element", root, typeof(UILabel));
		// Each slider has a BoxCollider, which the options turn off with the sound.
		foreach (string name in new[] { "BGM_Slider", "SE_Slider" })
			GameHost.Tagged(name, "element", root, typeof(UISlider), typeof(BoxCollider));
		foreach (string name in new[] { "BGM_Slider_Controller", "SE_Slider_Controller" })
			GameHost.Tagged(name, "element", root, typeof(BoxCollider));
		foreach (string name in new[] { "BGM_Slider_Foreground", "SE_Slider_Foreground" })
			GameHost.Tagged(name, "element", root, typeof(UISprite));
		GameHost.Add<BGSoundController>("BGSound", root);
		GameHost.Add<BtnSecenLoadManager>("BtnSecenLoadManager", root);
		OptionManager options = GameHost.Add<OptionManager>("OptionManager", root);
		root.SetActive(true);
		return options;
	}
}
