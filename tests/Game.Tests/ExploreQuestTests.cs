/*
 * Exercises the daily quest, collection detail, scenario play, story replay and prologue scenes
 * end to end through the test host. Each test calls ExploreHost.Begin with a job name, the scene
 * it starts from and a build delegate for the target scene, then adds the prefabs that scene
 * instantiates. It moves into the scene, waits with RunUntilLoaded, then presses buttons and
 * checks labels, sent requests and the static data holders. SwitchReplies between presses makes a
 * later request get a different server answer, such as a refusal and then an acceptance. Each
 * Build method tags labels "element" and buttons "bt_element" under one root, adds the scene's
 * manager and activates the root last.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The daily quest (DAILYQUEST_SCENE), the collection detail (COLLECTION_DETAIL) and the scenario
/// and story scenes (SCENARIO_PLAY_SCENE, PLAYED_STORY_VIEW).
/// </summary>
public class ExploreQuestTests
{
	/// <summary>
	/// The quest list shows each quest by its state; a quest is confirmed, a reward taken, a free
	/// reset replaces the active quest, and the paid reset after it is refused for want of coins.
	/// </summary>
	[Fact]
	public void DailyQuestsAreConfirmedRewardedAndResetFreeThenPaid()
	{
		// The delegate runs only when the loader is asked for DAILYQUEST_SCENE, so the quest rows
		// do not exist until the button press below moves there.
		ExploreHost.Begin("ExploreDayQuest", SCENE_INFO.MAIN_LOBBY, "DAILYQUEST_SCENE", () => BuildDayQuest());
		// The reset button asks a yes/no question; AnswerYes later returns that question's text
		// and answers it.
		GameHost.YesNoPrefab();
		// RewardPopUpB needs a Center_label child and a MsgPop; once shown, the test finds it by
		// its clone name.
		GameObject rewardPop = ExploreHost.LabelPrefab("Prefabs/Pops/RewardPopUpB", "Center_label");
		rewardPop.AddComponent<MsgPop>();
		// With BtnSecenLoadManager on BT_DailyQuest, pressing it starts the move into
		// DAILYQUEST_SCENE.
		GameHost.Obj("BT_DailyQuest").AddComponent<BtnSecenLoadManager>();

		GameHost.Press("BT_DailyQuest");
		ExploreHost.RunUntilLoaded("DAILYQUEST_SCENE");

		Assert.Equal("Stars: 4", GameHost.ElementText("CurStarLabel"));
		Assert.Equal("Free resets left: 1", GameHost.ElementText("Reset_Label"));
		Assert.Equal("5 stars", GameHost.ElementText("StarLabel1"));
		// dayQuest_1 is the active quest, so it shows progress and the move button instead of the
		// confirm button.
		Transform active = GameObject.Find("dayQuest_1").transform;
		Assert.Equal("3", active.Search("Cur_Label").GetComponent<UILabel>().text);
		// The third argument makes xUnit compare to three decimal places, so float rounding in the
		// slider does not fail the check.
		Assert.Equal(0.6f, active.Search("QuestBar").GetComponent<UISlider>().sliderValue, 3);
		Assert.True(active.Search("BT_Move").gameObject.activeSelf);
		Assert.False(active.Search("BT_Confirm").gameObject.activeSelf);

		// dayQuest_2 is a quest not yet confirmed; after the press its confirm button must hide
		// and its move button show.
		Transform confirm = GameObject.Find("dayQuest_2").transform.Search("BT_Confirm");
		GameHost.Press(confirm.gameObject);
		// GameHost.Run keeps stepping until the condition holds; Logs is the failure message if it
		// never does.
		Assert.True(GameHost.Run(() => !confirm.gameObject.activeSelf), ExploreHost.Logs());
		Assert.True(GameObject.Find("dayQuest_2").transform.Search("BT_Move").gameObject.activeSelf);

		// dayQuest_3 is the cleared quest whose reward is still waiting.
		Transform cleared = GameObject.Find("dayQuest_3").transform;
		GameObject getReward = cleared.Search("BT_GetReward").gameObject;
		GameHost.Press(getReward);
		Assert.True(GameHost.Run(() => GameObject.Find("RewardPopUpB(Clone)") != null), ExploreHost.Logs());
		// The reward request must name quest 13, the one on the cleared row.
		Assert.Equal("13", (string)GameHost.Request(HttpProtocol.Quest_Reward_Req).Data["questidx"]);
		// The click comes only after 1.1 seconds of engine time; the finished mark is awaited
		// after it.
		EngineHost.RunSeconds(1.1f);
		EngineHost.PressKey(KeyCode.Mouse0);
		Assert.True(GameHost.Run(() => cleared.Search("ClearAndRewardFinsh").gameObject.activeSelf), ExploreHost.Logs());
		// Once the reward is taken, the reward button stays hidden.
		Assert.False(getReward.activeSelf);

		// The first reset is free: the question text says so, and the list is rebuilt with a new
		// active quest.
		GameHost.Press("BT_QuestReset");
		Assert.Equal("Reset the quests for free?", GameHost.AnswerYes());
		// The wait holds until dayQuest_1 exists again with a Max_Label of 3, meaning the rows
		// were rebuilt after the reset.
		Assert.True(GameHost.Run(() => GameObject.Find("dayQuest_1") != null && GameHost.RowText("dayQuest_1", "Max_Label") == "3"), ExploreHost.Logs());
		// The reset request names the quest that was active before (11); the reply makes 21 the
		// active one.
		Assert.Equal("11", (string)GameHost.Request(HttpProtocol.Quest_Reset_Req).Data["questidx"]);
		Assert.Equal(21, QueryDataManager.dayQuestData.ActiveQuestidx);
		// With no free reset left, the label shows the coin price for the next one.
		Assert.Equal("Reset: 10 hunter coins", GameHost.ElementText("Reset_Label"));

		// From here the server answers from a reply set that refuses the reset for lack of coins.
		GameHost.SwitchReplies("ExploreDayQuestNoCoins");
		EngineHost.RunSeconds(1f);
		GameHost.Press("BT_QuestReset");
		// The second reset asks about paying with hunter coins rather than a free reset.
		Assert.Equal("Reset the quests with hunter coins?", GameHost.AnswerYes());
		Assert.True(GameHost.Run(() => GameHost.PopupTexts().Contains("Not enough hunter coins to reset.")), ExploreHost.Logs());
		// The refused request names quest 21, and the active quest stays 21 because the refusal
		// changes nothing.
		Assert.Equal("21", (string)GameHost.Request(HttpProtocol.Quest_Reset_Req).Data["questidx"]);
		Assert.Equal(21, QueryDataManager.dayQuestData.ActiveQuestidx);
		GameHost.NoExceptions();
	}

	/// <summary>
	/// The collection detail shows a completed page with its reward; the claim is refused while the
	/// server has no reward, then taken, and the page turns to rewarded.
	/// </summary>
	[Fact]
	public void CollectionDetailShowsThePageAndItsRewardIsClaimed()
	{
		ExploreHost.Begin("ExploreCollection", SCENE_INFO.MAIN_LOBBY, "COLLECTION_DETAIL", () => BuildCollectionDetail());
		// WepIcon needs a BoxCollider, added with the prefab.
		GameHost.Prefab("Prefabs/WepPrefabs/WepIcon", typeof(BoxCollider));
		GameObject rewardPop = ExploreHost.LabelPrefab("Prefabs/Pops/RewardPopUpA", "Left_label", "Right_label");
		rewardPop.AddComponent<MsgPop>();
		// The loader only builds COLLECTION_DETAIL, so COLLECTION is asked for without a scene
		// being built; the wait still passes because the name was requested.
		MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.COLLECTION);
		ExploreHost.RunUntilLoaded("COLLECTION");
		// the collection front's part: the page's detail asked for as the scenario scene asks
		SimpleJSON.JSONClass page = new SimpleJSON.JSONClass();
		page.Add("idx", "1");
		// The detail move carries a Collection_Detail_Scene_Req for page idx 1 as its request
		// data.
		MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.COLLECTION_DETAIL, null, MakeProtocol.MakeData(HttpProtocol.Collection_Detail_Scene_Req, page), "1");
		ExploreHost.RunUntilLoaded("COLLECTION_DETAIL");

		// The two fronts come from the COLLECTION move made before the detail move.
		Assert.Equal(2, QueryDataManager.collectSceneData.CollectFrontList.Count);
		Assert.Equal("001", GameHost.ElementText("Collect_Num"));
		Assert.Equal("First Weapons", GameHost.ElementText("Collect_Name"));
		Assert.Equal("Short Sword", GameHost.ElementText("A_Item_1"));
		// A_Item_3 must be coloured with the manager's yellow field, read from a new instance for
		// comparison.
		Assert.Equal(new CollectionDetailManager().yellow, GameHost.Element("A_Item_3").GetComponent<UILabel>().color);
		// BuildCollectionDetail makes seven item anchors, so a null for the fourth means the scene
		// hid or removed it; GameObject.Find skips inactive objects.
		Assert.Null(GameObject.Find("A_Anchor_Item_4"));
		Assert.Equal("x 1000", GameHost.ElementText("Reward_Label"));
		Assert.Equal("x 1", GameHost.ElementText("Reward_LabelB"));
		// The story button is enabled for this page.
		Assert.True(GameObject.Find("BT_StoryView").GetComponent<UIButton>().isEnabled);

		// The first claim gets the "no reward" answer and no reward popup.
		GameHost.Press("BT_Collect_State");
		Assert.True(GameHost.Run(() => GameHost.PopupTexts().Contains("There is no reward.")), ExploreHost.Logs());
		// The next claim uses a reply set with a reward, so RewardPopUpA opens.
		GameHost.SwitchReplies("ExploreCollectionReward");
		GameHost.Press("BT_Collect_State");
		Assert.True(GameHost.Run(() => GameObject.Find("RewardPopUpA(Clone)") != null), ExploreHost.Logs());
		Assert.Equal("1", (string)GameHost.Request(HttpProtocol.Collection_Reward_Item_Req).Data["idx"]);
		// After the claim, the detail data is marked REWARDED and the first front no longer has a
		// reward waiting.
		Assert.Equal(CollectRewardState.REWARDED, QueryDataManager.collectDetailScendData.RewardState);
		Assert.False(QueryDataManager.collectSceneData.CollectFrontList[0].isExistReward);
		Assert.Equal("You already received this reward.", GameHost.ElementText("Collect_State_Label"));
		GameHost.NoExceptions();
	}

	/// <summary>
	/// Builds the collection detail root. It makes labels and sprites for the page, anchors for the
	/// reward kinds, seven rows of item labels and anchors, and three buttons with UIButton, plus
	/// BT_TEMPBACK, which has none. CollectionDetailManager is added before the root is activated.
	/// </summary>
	static void BuildCollectionDetail()
	{
		GameObject root = GameHost.SceneRoot("CollectionDetailScene");
		foreach (string name in new[] { "Collect_Num", "Collect_Name", "Collect_Notice", "Collect_Icon_NoMark", "Recevie_Reward_Label", "Collect_State_Label",
			"Reward_Label", "Reward_LabelB" })
			GameHost.Tagged(name, "element", root, typeof(UILabel));
		foreach (string name in new[] { "Collect_Icon", "Collect_Icon_BackGround" })
			GameHost.Tagged(name, "element", root, typeof(UISprite));
		foreach (string name in new[] { "RewardMark", "AType_Anchor_ItemPannel", "BType_Anchor_ItemPannel", "CharFaceIconAnchor", "CharFaceIconAnchorB",
			"ItemAnchor", "ItemAnchorB", "SprItemAnchor", "SprItemAnchorB", "WepItemAnchor", "WepItemAnchorB" })
			GameHost.Tagged(name, "element", root);
		// Seven rows are built, more than the page fills, which lets the test check that unused
		// rows are hidden.
		for (int i = 1; i <= 7; i++)
		{
			GameHost.Tagged("A_Item_" + i, "element", root, typeof(UILabel));
			GameHost.Tagged("A_Anchor_Item_" + i, "element", root);
			GameHost.Tagged("A_WepAnchor" + i, "element", root);
		}
		GameHost.Tagged("BT_TEMPBACK", "bt_element", root);
		foreach (string name in new[] { "BT_Collect_State", "BT_FaceBook_Post", "BT_StoryView" })
			GameHost.Tagged(name, "bt_element", root, typeof(UIButton));
		GameHost.Obj("CollectionDetail", root).AddComponent<CollectionDetailManager>();
		root.SetActive(true);
	}

	/// <summary>
	/// An area's end scenario is played line by line: its text typed and its speaker shown, a shake
	/// effect, the clear and reward requests with the gift popup (its mail-box answer refused: the
	/// gift is gone), and at the end the area's clear popup.
	/// </summary>
	[Fact]
	public void ScenarioPlaysItsLinesEffectsAndGiftThenShowsTheClearPopup()
	{
		TypewriterEffectExtend typer = null;
		// typer stays null until the loader builds SCENARIO_PLAY_SCENE and BuildScenario returns
		// the typewriter.
		ExploreHost.Begin("ExploreScenario", SCENE_INFO.EXPLORE, "SCENARIO_PLAY_SCENE", () => typer = BuildScenario());
		EngineHost.Language = SystemLanguage.Korean;
		// The gift popup prefab has AItemName for the gift's text, an icon anchor and the
		// BT_GetLater button pressed later.
		GameObject gift = ExploreHost.LabelPrefab("Prefabs/Pops/ScenarioGiftPopOne", "AItemName");
		GameHost.Obj("IconAnchorA", gift);
		GameHost.Obj("BT_GetLater", gift);
		// Explore list, character info and run data (area 1001, character 20000) are set before
		// the move, so the scenario has an area to return to.
		ExploreDataManager.MakeExploreList();
		DataManager.MakeCharInfo();
		QueryDataManager.exploreRunSceneData.SetData(1001, 20000, 0, 0, 0, 0, false, null, 0, 0);
		// GamePlay makes the scenario's end go through the clear and reward requests and the
		// area's clear popup.
		ScenarioManager.runType = ScenearioRunType.GamePlay;
		SimpleJSON.JSONClass scenario = new SimpleJSON.JSONClass();
		scenario.Add("scenarioidx", "102");
		// The move is made with an empty animation list and a Scenario_Play_Req for scenario 102.
		MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.SCENARIO_PLAY_SCENE, new System.Collections.Generic.List<Animation>(),
			MakeProtocol.MakeData(HttpProtocol.Scenario_Play_Req, scenario), null, "102");
		ExploreHost.RunUntilLoaded("SCENARIO_PLAY_SCENE");

		Assert.Equal(102, QueryDataManager.scanrioPlayData.curScenarioMain.unique_idx);
		// Each line is typed out over several frames, so the test waits until the whole line and
		// its trailing newline are shown.
		Assert.True(GameHost.Run(() => typer.mLabel.text == "We made it out.\n"), ExploreHost.Logs());
		Assert.Equal("Lea", typer.mNameLabel.text);
		Assert.NotNull(GameObject.Find("Scn_BG_Forest(Clone)"));
		// Going past the first line triggers the shake, the clear and reward requests and the gift
		// popup checked below.
		GameHost.Press("Btn_TextBoxNext");
		Assert.True(GameHost.Run(() => GameObject.Find("ScenarioGiftPopOne(Clone)") != null), ExploreHost.Logs());
		// The shake must have moved ShakeAnchor away from the origin.
		Assert.NotEqual(Vector3.zero, GameObject.Find("ShakeAnchor").transform.localPosition);
		Assert.Equal("102", (string)GameHost.Request(HttpProtocol.Scenario_Clear_Req).Data["scenarioidx"]);
		Assert.NotNull(GameHost.Request(HttpProtocol.Scenario_Clear_Reward_Item_Req));
		Assert.Equal("Gold x 500", GameHost.Text("AItemName"));

		// Answering with BT_GetLater gets the reply that the gift does not exist.
		GameHost.Press("BT_GetLater");
		Assert.True(GameHost.Run(() => GameHost.PopupTexts().Contains("The gift does not exist.")), ExploreHost.Logs());
		// The click moves on to the next line, and the gift popup is gone by then.
		EngineHost.PressKey(KeyCode.Mouse0);
		Assert.True(GameHost.Run(() => typer.mLabel.text == "Home at last.\n"), ExploreHost.Logs());
		Assert.Null(GameObject.Find("ScenarioGiftPopOne(Clone)"));
		// Pressing next after the last line ends the scenario with the clear popup over the
		// explore background.
		GameHost.Press("Btn_TextBoxNext");
		Assert.True(GameHost.Run(() => GameObject.Find("Explore_Completed(Clone)") != null), ExploreHost.Logs());
		Assert.NotNull(GameObject.Find("BG_Explore_Forest(Clone)"));
		GameHost.NoExceptions();
	}

	/// <summary>
	/// Builds the scenario root shared by the scenario, story replay and prologue tests, returning
	/// the typewriter so they can read the typed text and the speaker's name. ScenarioManager gets
	/// its voice object, shake anchor and name background from here; Btn_TextBoxNext is a plain
	/// untagged object.
	/// </summary>
	static TypewriterEffectExtend BuildScenario()
	{
		GameObject root = GameHost.SceneRoot("ScenarioScene");
		foreach (string name in new[] { "ChapteName_Label", "ChapteNameSmall_Label", "Chapter_Label" })
			GameHost.Tagged(name, "element", root, typeof(UILabel));
		foreach (string name in new[] { "ScenarioLogo", "Anchor_Scenario", "Explore_Anchor", "Anchor_MainBG", "Anchor_ScenarioBG" })
			GameHost.Tagged(name, "element", root);
		GameHost.Tagged("Btn_AllSkip", "bt_element", root);
		GameHost.Obj("Btn_TextBoxNext", root);

		TypewriterEffectExtend typer = GameHost.Add<TypewriterEffectExtend>("Typer", root);
		typer.mLabel = GameHost.Label("TextLabel", root);
		// A font is added to the label and its width and line count are capped before any text is
		// typed into it.
		typer.mLabel.font = GameHost.Add<UIFont>("Font", root);
		typer.mLabel.lineWidth = 40;
		typer.mLabel.maxLineCount = 3;
		typer.mNameLabel = GameHost.Label("NameLabel", root);
		typer.NextHand = GameHost.Obj("NextHand", root);
		typer.Sp_Char_Left = GameHost.Obj("Sp_Char_Left", root);
		typer.Sp_Char_Right = GameHost.Obj("Sp_Char_Right", root);
		typer.Sp_Char_Center = GameHost.Obj("Sp_Char_Center", root);
		typer.Sp_Pic_Pos = GameHost.Obj("Sp_Pic_Pos", root);

		// BtnSecenLoadManager and ScenarioManager share one object, with references to objects
		// made under the same root.
		GameObject go = GameHost.Obj("Scenario", root);
		go.AddComponent<BtnSecenLoadManager>();
		ScenarioManager scenario = go.AddComponent<ScenarioManager>();
		scenario.CharVoice = GameHost.Obj("CharVoice", root);
		scenario.shakeAnchor = GameHost.Add<ShakeAnchor>("ShakeAnchor", root);
		scenario.NameBG = GameHost.Obj("NameBG", root);
		root.SetActive(true);
		return typer;
	}

	/// <summary>
	/// The story list shows the chapters (a locked one dimmed); an open chapter replays with its
	/// chapter title and lines, and the replay comes back to the list.
	/// </summary>
	[Fact]
	public void StoryListReplaysAnOpenChapterAndComesBack()
	{
		TypewriterEffectExtend typer = null;
		// The build is null and the scene empty because the next line replaces the loader, which
		// must build two different scenes.
		ExploreHost.Begin("ExploreStory", SCENE_INFO.MAIN_LOBBY, "", null);
		// This loader builds the story list or the replay scenario by name and returns true for
		// every name, so the return to the list loads again.
		EngineHost.SceneLoader = name => { if (name == "PLAYED_STORY_VIEW") BuildStoryView(); if (name == "SCENARIO_LOCAL_PLAYED_PLAY") typer = BuildScenario(); return true; };
		// Art is given only for scenarios 101 and 103, the two items shown.
		foreach (string icon in new[] { "Scn_101", "Scn_103" })
			GameHost.Art(icon, typeof(UISprite));
		MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.PLAYED_STORY_VIEW);
		ExploreHost.RunUntilLoaded("PLAYED_STORY_VIEW");

		Transform first = GameObject.Find("DataItem_0").transform;
		// The first item shows its number in brackets and is selected.
		Assert.Equal("[ 1 ]", first.Search("Num_Label").GetComponent<UILabel>().text);
		Assert.True(first.Search("SelectIcon").gameObject.activeSelf);
		Transform locked = GameObject.Find("DataItem_1").transform;
		Assert.True(locked.Search("AnchorLock").gameObject.activeSelf);
		// The locked item's icon uses the lower-case sprite name, though the art was registered as
		// Scn_103.
		Assert.Equal("scn_103", locked.Search("Anchor_Story_Icon").GetComponentInChildren<UISprite>().spriteName);

		// Clicking an open item starts its scenario as a replay in SCENARIO_LOCAL_PLAYED_PLAY.
		GameHost.Click(first.gameObject);
		ExploreHost.RunUntilLoaded("SCENARIO_LOCAL_PLAYED_PLAY");
		Assert.Equal(ScenearioRunType.RePlay, ScenarioManager.runType);
		Assert.Equal("Into the Forest", GameHost.ElementText("ChapteNameSmall_Label"));
		Assert.True(GameHost.Run(() => typer.mLabel.text == "The forest is dark.\n"), ExploreHost.Logs());
		GameHost.Press("Btn_TextBoxNext");
		Assert.True(GameHost.Run(() => typer.mLabel.text == "Something moves in the trees.\n"), ExploreHost.Logs());
		GameHost.Press("Btn_TextBoxNext");
		// After the last line, the replay returns to the list, so PLAYED_STORY_VIEW has been
		// loaded twice.
		Assert.True(GameHost.Run(() => EngineHost.LoadedScenes.Count(n => n == "PLAYED_STORY_VIEW") == 2), ExploreHost.Logs());
		// The list's scene request is made on both entries.
		Assert.Equal(2, GameHost.Requests.Count(r => r.Cmd == (int)HttpProtocol.Scenario_ReView_Scene_Req));
		GameHost.NoExceptions();
	}

	/// <summary>
	/// Builds the story list root and the item prefab its rows are made from, with a number label,
	/// icon anchor, lock and select marks. StoryViewManager gets its grid and clipped panel from
	/// the root.
	/// </summary>
	static void BuildStoryView()
	{
		GameObject root = GameHost.SceneRoot("StoryViewScene");
		GameHost.Tagged("Anchor_ChrBox", "element", root);
		foreach (string name in new[] { "BT_Prologue", "BT_BackToMain" })
			GameHost.Tagged(name, "bt_element", root);
		GameObject item = GameHost.Prefab("Prefabs/CommUI/Base_Story_Item", typeof(ItemStorage));
		GameHost.Label("Num_Label", item);
		foreach (string name in new[] { "Anchor_Story_Icon", "AnchorLock", "SelectIcon" })
			GameHost.Obj(name, item);

		GameObject go = GameHost.Obj("StoryView", root);
		go.AddComponent<BtnSecenLoadManager>();
		StoryViewManager story = go.AddComponent<StoryViewManager>();
		story.grid = GameHost.Add<UIGrid>("UIGrid", root);
		story.ClippedViewPostion = GameHost.Add<UIPanel>("ClippedView", root).gameObject;
		root.SetActive(true);
	}

	/// <summary>
	/// The prologue popup's "watch" plays the first prologue; at its end the game step is sent and,
	/// once accepted, the player is past the prologue and goes to the lobby.
	/// </summary>
	[Fact]
	public void PrologueFromThePopupPlaysAndRecordsTheGameStep()
	{
		TypewriterEffectExtend typer = null;
		// The run starts in character select, where the prologue popup is shown.
		ExploreHost.Begin("ExplorePrologue", SCENE_INFO.CHAR_SELECT, "SCENARIO_PLAY_SCENE", () => typer = BuildScenario());
		EngineHost.Language = SystemLanguage.Japanese;
		// The player has just made a name and chosen character 20000; the main scenario list must
		// exist for the prologue to be found.
		GPlayer.gameStarStep = GameStartStep.MakeNickAndSelectChar_Done;
		GPlayer.CharTypeIdx = 20000;
		DataManager.MakeCharInfo();
		DataManager.MakeMainScenarioList();
		GameObject pop = GameHost.Obj("PrologueIsViewPop");
		GameHost.Add<UIButton>("BT_PrologueIsViewPop_Continue", pop);
		GameHost.Add<UIButton>("BT_PrologueIsViewPop_Skip", pop);
		pop.AddComponent<PrologueViewPop>();
		// One engine step runs after the popup is built and before its button is pressed.
		EngineHost.Step();

		GameHost.Press("BT_PrologueIsViewPop_Continue");
		ExploreHost.RunUntilLoaded("SCENARIO_PLAY_SCENE");
		// Continuing from the popup plays the scenario as the first prologue.
		Assert.Equal(ScenearioRunType.First_Prologue, ScenarioManager.runType);
		Assert.True(GameHost.Run(() => typer.mLabel.text == "Long ago, monsters came to the land.\n"), ExploreHost.Logs());
		GameHost.Press("Btn_TextBoxNext");
		Assert.True(GameHost.Run(() => typer.mLabel.text == "I will hunt them all.\n"), ExploreHost.Logs());
		GameHost.Press("Btn_TextBoxNext");
		// The lobby request follows the game step update, so its appearance marks the end of the
		// prologue.
		Assert.True(GameHost.Run(() => GameHost.Request(HttpProtocol.LobbyScene_Req) != null), ExploreHost.Logs());
		// The step sent is "2", and after the reply the player's step is Prologue_Done.
		Assert.Equal("2", (string)GameHost.Request(HttpProtocol.GameStepUpdate_Req).Data["gamestep"]);
		Assert.Equal(GameStartStep.Prologue_Done, GPlayer.gameStarStep);
		GameHost.NoExceptions();
	}

	/// <summary>
	/// Builds the daily quest root: labels for stars, resets and the star reward, the reset and
	/// back buttons, and the row prefab each quest is made from. DayQuest gets its grid and clipped
	/// panel before the root is activated.
	/// </summary>
	static void BuildDayQuest()
	{
		GameObject root = GameHost.SceneRoot("DayQuestScene");
		foreach (string name in new[] { "Reset_Label", "CurStarLabel", "RewardLabel1", "StarLabel1" })
			GameHost.Tagged(name, "element", root, typeof(UILabel));
		foreach (string name in new[] { "RewardAnchor1", "Stamp1" })
			GameHost.Tagged(name, "element", root);
		foreach (string name in new[] { "BT_QuestReset", "BT_MoveBackScene" })
			GameHost.Tagged(name, "bt_element", root);
		GameObject row = ExploreHost.LabelPrefab("Prefabs/CommUI/Base_DailyQuest", "Cur_Label", "Max_Label", "NumQuest_Label", "Questname_label", "Reward_Label");
		// The row gets two TweenPositions, one in group 99 and one in group 100.
		row.AddComponent<TweenPosition>().tweenGroup = 99;
		row.AddComponent<TweenPosition>().tweenGroup = 100;
		GameHost.Add<UISlider>("QuestBar", row);
		// Each row has objects for every state: available, reward, confirm, move and finished.
		foreach (string name in new[] { "Available", "BT_GetReward", "BT_Confirm", "BT_Move", "ClearAndRewardFinsh", "RewardItemAnchor", "DailyQuestStar" })
			GameHost.Obj(name, row);

		GameObject go = GameHost.Obj("DayQuest", root);
		go.AddComponent<BtnSecenLoadManager>();
		DayQuest quest = go.AddComponent<DayQuest>();
		quest.grid = GameHost.Add<UIGrid>("UIGrid", root);
		quest.ClippedViewPostion = GameHost.Add<UIPanel>("ClippedView", root).gameObject;
		root.SetActive(true);
	}
}
