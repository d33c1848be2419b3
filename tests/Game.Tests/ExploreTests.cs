/*
 * Holds the host helpers the explore, battle, scenario, collection and quest tests share, and
 * tests the explore list and the explore run. Begin must come first: it starts the host with
 * texts, puts the player past the tutorial and sets a loader that builds only the named scene. A
 * test then adds the prefabs its scene needs, requests a move and waits with RunUntilLoaded before
 * pressing buttons and checking labels, requests and the QueryDataManager data. SwitchReplies
 * changes the server's answer between presses. BuildExplore and BuildExploreList make the roots
 * their managers read, with elements tagged "element" or "bt_element".
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The host's part the explore, battle, scenario, collection and quest scenes share.
/// </summary>
static class ExploreHost
{
	/// <summary>
	/// A new run of a test whose scene comes from a move: Begin, the texts the title loads, the
	/// player past the tutorial with every hint seen, and a loader that builds scene with build.
	/// </summary>
	public static void Begin(string job, SCENE_INFO from, string scene, Action build)
	{
		// BeginWithTexts starts the run with the job's name and the scene it starts from.
		GameHost.BeginWithTexts(job, from);
		GPlayer.gameStarStep = GameStartStep.Tutorial_Step_Done_2;
		"9020|9030|9080|9040|9050|9060|9070|9090|".SaveUserData("r0");
		GameHost.Add<TutorialManager>("TutorialManager");
		LeadBoardWithAchievements.Instance.LoadAchievements();
		// The loader builds and returns true only for the named scene; for other names it returns
		// false without building, and those names are still recorded, so RunUntilLoaded passes for
		// them too.
		EngineHost.SceneLoader = name => { if (name == scene) build(); return name == scene; };
	}

	/// <summary>Runs until the level named scene was asked for, then two frames (Start runs).</summary>
	public static void RunUntilLoaded(string scene)
	{
		// If the scene never appears, the assertion fails with the engine log and the list of
		// loaded scenes.
		Assert.True(GameHost.Run(() => EngineHost.LoadedScenes.Contains(scene)), Logs());
		EngineHost.RunFrames(2);
	}

	/// <summary>What the engine logged and the levels asked for, for a failure message.</summary>
	public static string Logs()
	{
		// Each log entry is on its own line, followed by the requested scene names, separated by
		// commas.
		return string.Join("\n", EngineHost.Logs) + "\nloaded: " + string.Join(",", EngineHost.LoadedScenes);
	}

	/// <summary>A prefab whose children with these names hold labels.</summary>
	public static GameObject LabelPrefab(string path, params string[] labels)
	{
		// Each name gets a label child under the prefab, and the prefab is returned so a caller
		// can add components such as MsgPop.
		GameObject prefab = GameHost.Prefab(path);
		foreach (string name in labels)
			GameHost.Label(name, prefab);
		return prefab;
	}

	/// <summary>The character's face art: a sprite of an atlas with one face.</summary>
	public static void FaceArt(string face)
	{
		// The face art gets a fresh atlas holding one sprite named "smile".
		UISprite sprite = GameHost.Art(face, typeof(UISprite)).GetComponent<UISprite>();
		sprite.atlas = GameHost.Add<UIAtlas>("FaceAtlas");
		UIAtlas.Sprite smile = new UIAtlas.Sprite();
		smile.name = "smile";
		sprite.atlas.spriteList.Add(smile);
	}
}

/// <summary>
/// The explore list (EXPLORE_LIST) and the explore run (EXPLORE, with its clear popup).
/// </summary>
public class ExploreTests
{
	[Fact]
	public void MoveIntoExploreListReadsTheAreasShowsTheLastOneAndStartEntersIt()
	{
		// list is set when the loader builds EXPLORE_LIST.
		ExploreListManager list = null;
		ExploreHost.Begin("ExploreList", SCENE_INFO.MAIN_LOBBY, "EXPLORE_LIST", () => list = BuildExploreList());

		MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.EXPLORE_LIST);
		ExploreHost.RunUntilLoaded("EXPLORE_LIST");

		// Entering the list sends a list request, and the reply fills two areas, 1001 and 1002.
		Assert.NotNull(GameHost.Request(HttpProtocol.ExploreList_Scene_Req));
		Assert.Equal(new[] { 1001, 1002 }, QueryDataManager.exploreListSceneData.ExploreList.Select(a => a.AreaData.unique_idx));
		Assert.Equal("Area 1", GameHost.ElementText("AreaNum_Label"));
		Assert.Equal("Dark Forest", GameHost.ElementText("Area_Label"));
		Assert.Equal("Clear 3", GameHost.ElementText("Clear_Label"));
		// The stamina label shows the area's cost as a negative number.
		Assert.Equal("-5", GameHost.ElementText("Sta_Label"));
		// The comparison uses three decimal places.
		Assert.Equal(0.45f, GameHost.Element("_ExpBar").GetComponent<UISlider>().sliderValue, 3);
		Assert.Equal("1,       3", GameHost.ElementText("ExploreItemList"));
		// Five checkers are built, but only the first three are checked: two lit and one not.
		Assert.Equal(new[] { 1f, 1f, 0f }, Enumerable.Range(1, 3).Select(i => GameHost.Element("rewardChecker_" + i).GetComponent<UISprite>().alpha));
		// The second area is locked, with OFF shown and no stamina cost written.
		GameObject locked = GameObject.Find("DataItem_1");
		Assert.True(locked.transform.Search("OFF").gameObject.activeSelf);
		Assert.Equal("", locked.transform.Search("SpendStaminaLabel").GetComponent<UILabel>().text);

		// Start enters the shown area 1001 with character 20000.
		GameHost.Press("BT_Start");
		ExploreHost.RunUntilLoaded("EXPLORE");
		Assert.Equal("1001", (string)GameHost.Request(HttpProtocol.Explore_Scene_Req).Data["exploreareaidx"]);
		Assert.Equal(20000, QueryDataManager.exploreRunSceneData.charinfo.index);
		GameHost.NoExceptions();
	}

	[Fact]
	public void ExploreEntryShowsTheAreaAndAStepGainsGoldExpAndStamina()
	{
		ExploreManager explore = null;
		ExploreHost.Begin("ExploreRun", SCENE_INFO.EXPLORE_LIST, "EXPLORE", () => explore = BuildExplore());
		// Level 5 is set before entering the area.
		GPlayer.CurrentLevel = 5;

		SimpleJSON.JSONClass area = new SimpleJSON.JSONClass();
		area.Add("explorelistver", "1");
		area.Add("exploreareaidx", "1001");
		// The move carries the list version and area 1001 in its scene request.
		MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.EXPLORE, null, MakeProtocol.MakeData(HttpProtocol.Explore_Scene_Req, area), "1001");
		ExploreHost.RunUntilLoaded("EXPLORE");

		Assert.Equal("Dark Forest", GameHost.ElementText("Explore_Label"));
		Assert.Equal("Area 1", GameHost.ElementText("ExploreNum_Label"));
		Assert.Equal("40", GameHost.ElementText("CurExploreRate"));
		Assert.Equal("120", GameHost.ElementText("EXP_Label"));
		Assert.Equal("Gold x2", GameHost.ElementText("Event_Label"));
		// Entering the area saves it as the last map.
		Assert.Equal(1001, Extensions.LoadExploreLastMap(0));
		// EvtItemAnchor is built in BuildExplore, so a null here means the scene hid it; Find
		// skips inactive objects.
		Assert.Null(GameObject.Find("EvtItemAnchor"));

		GameHost.Press("BT_Explore_Run");
		// The run button is disabled as soon as it is pressed, before the reply, and enabled again
		// only after the step's popups finish.
		Assert.False(explore.BtExploreRun.isEnabled);
		Assert.True(GameHost.Run(() => GameObject.Find("Explore_GainExp(Clone)") != null), ExploreHost.Logs());
		Assert.Equal("1001", (string)GameHost.Request(HttpProtocol.Explore_Next_Req).Data["exploreareaidx"]);
		// The step gained 50 gold and 7 exp, and the reply left the player at 30 stamina with a
		// stamina gain to show.
		Assert.Equal("50", GameHost.RowText("Explore_GainExp(Clone)", "Gold_Label"));
		Assert.Equal("7", GameHost.RowText("Explore_GainExp(Clone)", "Exp_Label"));
		Assert.Equal(30, GPlayer.CurrentStmina);
		Assert.Equal(ExploreGetType.STMINA, QueryDataManager.exploreRunData.getType);

		// The stamina popup follows the gain popup; the explore rate rises from 40 to 42.
		Assert.True(GameHost.Run(() => GameObject.Find("Explore_GainSta(Clone)") != null), ExploreHost.Logs());
		Assert.Equal("10 refilled", GameHost.RowText("Explore_GainSta(Clone)", "Sta_Label"));
		Assert.Equal("42", GameHost.ElementText("CurExploreRate"));
		Assert.Equal("Stamina came back.", GameObject.Find("Explore_ChrText(Clone)").GetComponentInChildren<UILabel>().text);
		// The stamina button's label shows current over max stamina.
		Assert.Equal("30/60", GameObject.Find("BT_Stamina").GetComponentInChildren<UILabel>().text);
		Assert.True(GameHost.Run(() => explore.BtExploreRun.isEnabled), ExploreHost.Logs());
		GameHost.NoExceptions();
	}

	/// <summary>
	/// Continuous exploring: a step that finds an item shows its reward, and when the reward closes
	/// by itself the next step is asked for once.
	/// </summary>
	[Fact]
	public void ContinuousExploringAsksForOneStepAfterEachItemReward()
	{
		ExploreHost.Begin("ExploreRun", SCENE_INFO.EXPLORE_LIST, "EXPLORE", () => BuildExplore());
		// RewardPopUpB with a MsgPop is made here, so the item reward can be shown.
		GameHost.Label("Center_label", GameHost.Prefab("Prefabs/Pops/RewardPopUpB", typeof(MsgPop)));
		GPlayer.CurrentLevel = 10;
		MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.EXPLORE, null, MakeProtocol.MakeData(HttpProtocol.Explore_Scene_Req), "1001");
		ExploreHost.RunUntilLoaded("EXPLORE");

		// This reply set makes each step find an item.
		GameHost.SwitchReplies("ExploreRunItem");
		GameHost.Press("BT_Explore_ContinueRunStart");
		Assert.True(GameHost.Run(() => GameObject.Find("RewardPopUpB(Clone)") != null), ExploreHost.Logs());
		Assert.Equal("Soul Potion x 1", GameHost.Text("Center_label"));
		// The popup opening, closing by itself and opening again shows that its close led to the
		// next step.
		Assert.True(GameHost.Run(() => GameObject.Find("RewardPopUpB(Clone)") == null), ExploreHost.Logs());
		Assert.True(GameHost.Run(() => GameObject.Find("RewardPopUpB(Clone)") != null), ExploreHost.Logs());
		// One request started the run and one followed the first reward's close.
		Assert.Equal(2, GameHost.Requests.Count(r => r.Cmd == (int)HttpProtocol.Explore_Next_Req));
		GameHost.NoExceptions();
	}

	/// <summary>
	/// A step refused for want of stamina opens the stamina popup; a step that clears the area opens
	/// the clear popup, whose next level asks the server for the next area and enters it (an area
	/// this client does not know is refused with a warning).
	/// </summary>
	[Fact]
	public void StepWithoutStaminaRefusesAndAClearingStepLeadsToTheNextArea()
	{
		ExploreManager explore = null;
		ExploreHost.Begin("ExploreClear", SCENE_INFO.EXPLORE_LIST, "EXPLORE", () => explore = BuildExplore());
		// The clear popup prefab needs ClearPop and an Animation, its two labels and three
		// buttons.
		GameObject clear = GameHost.Prefab("Prefabs/ExploreUI/Explore_Completed", typeof(ClearPop), typeof(Animation));
		GameHost.Label("Completed_Clear_Label", clear);
		GameHost.Label("Completed_Area_Label", clear);
		foreach (string name in new[] { "BT_NextLevel", "BT_Replay", "BT_Explore_Completed_Menu" })
			GameHost.Obj(name, clear);
		MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.EXPLORE, null, MakeProtocol.MakeData(HttpProtocol.Explore_Scene_Req), "1001");
		ExploreHost.RunUntilLoaded("EXPLORE");

		// With the first reply set, the step is refused for stamina, and the run button stays
		// enabled.
		GameHost.Press("BT_Explore_Run");
		Assert.True(GameHost.Run(() => GameObject.Find("StaminaPopup(Clone)") != null), ExploreHost.Logs());
		Assert.True(explore.BtExploreRun.isEnabled);

		GameHost.SwitchReplies("ExploreCleared");
		GameHost.Press("BT_Explore_Run");
		Assert.True(GameHost.Run(() => GameObject.Find("Explore_Completed(Clone)") != null), ExploreHost.Logs());
		// Two more frames run before the popup's labels are read.
		EngineHost.RunFrames(2);
		Assert.Equal("Clear 3", GameHost.Text("Completed_Clear_Label"));
		Assert.Equal("Dark Forest", GameHost.Text("Completed_Area_Label"));

		// The next-area answer names an area this client does not know, so it is refused with a
		// warning.
		GameHost.SwitchReplies("ExploreNextUnknown");
		GameHost.Press("BT_NextLevel");
		Assert.True(GameHost.Run(() => GameHost.PopupTexts().Contains("There is no next area.")), ExploreHost.Logs());
		GameHost.SwitchReplies("ExploreCleared");
		GameHost.Press("BT_NextLevel");
		// After the accepted answer, EXPLORE is loaded a second time, so two scenes are recorded.
		Assert.True(GameHost.Run(() => EngineHost.LoadedScenes.Count == 2), ExploreHost.Logs());
		// The next-area request names the cleared area 1001, and the entry that follows asks for
		// 1002.
		Assert.Equal("1001", (string)GameHost.Request(HttpProtocol.Explore_Next_Dungeon_Info_Req).Data["exploreareaidx"]);
		Assert.Equal("1002", (string)GameHost.Request(HttpProtocol.Explore_Scene_Req).Data["exploreareaidx"]);
		GameHost.NoExceptions();
	}

	/// <summary>
	/// A step that meets a monster shows the encounter, asks for the battle ready of its war, has
	/// the reply read and moves to battle ready.
	/// </summary>
	[Fact]
	public void MonsterStepAsksForBattleReadyAndMovesThere()
	{
		ExploreHost.Begin("ExploreMonster", SCENE_INFO.EXPLORE_LIST, "EXPLORE", () => BuildExplore());
		// The encounter prefab, the monster popup and the monster's ready art are all made before
		// the move.
		ExploreHost.LabelPrefab("Prefabs/ExploreUI/Explore_EncounterMon", "Text");
		GameObject popup = GameHost.Prefab("Prefabs/ExploreUI/PopupMonster");
		GameHost.Obj("MonsterAnchor", popup);
		GameHost.Add<ParticleSystem>("MonPopWhite", popup);
		GameHost.Art("Mon_Goblin_Ready", typeof(SetMonsterValue));
		MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.EXPLORE, null, MakeProtocol.MakeData(HttpProtocol.Explore_Scene_Req), "1001");
		ExploreHost.RunUntilLoaded("EXPLORE");

		GameHost.Press("BT_Explore_Run");
		Assert.True(GameHost.Run(() => GameObject.Find("Explore_EncounterMon(Clone)") != null), ExploreHost.Logs());
		Assert.Equal(2001, QueryDataManager.exploreRunData.mon.unique_idx);
		Assert.True(GameHost.Run(() => GameObject.Find("PopupMonster(Clone)") != null), ExploreHost.Logs());
		// The battle ready request names war 501, and its reply holds the monster's HP of 250.
		Assert.Equal("501", (string)GameHost.Request(HttpProtocol.Mon_Battle_Ready_Req).Data["warkey"]);
		Assert.Equal(250, QueryDataManager.monBattleReady.MonCurHp);
		// The explore UI anchor is gone before the move to battle ready.
		Assert.Null(GameObject.Find("Anchor_UI_Explore"));
		ExploreHost.RunUntilLoaded("MON_BATTLE_READY_MOVE_SCENE");
		// The area is saved as 1001 for the return from battle.
		Assert.Equal(1001, QueryDataManager.SaveAreaData.unique_idx);
		GameHost.NoExceptions();
	}

	/// <summary>
	/// Builds the explore root: labels, anchors and buttons tagged for the scene, the soul and
	/// stamina buttons with labels, the character art and the gain and text prefabs. ExploreManager
	/// gets its popup manager, run button, background animation and centre anchor here, and is
	/// returned so tests can check the run button.
	/// </summary>
	internal static ExploreManager BuildExplore()
	{
		GameObject root = GameHost.SceneRoot("ExploreScene");
		foreach (string name in new[] { "Explore_Label", "ExploreNum_Label", "Bnouse_Label", "EvtItem_Label", "EvtItemName_Label", "CurExploreRate", "EXP_Label" })
			GameHost.Tagged(name, "element", root, typeof(UILabel));
		GameHost.Tagged("Event_Label", "element", root, typeof(UILabel), typeof(TweenPosition));
		foreach (string name in new[] { "BnouseAnchor", "EventAnchor", "BT_Explore_ContinueRunStop", "PlayerFace", "EvtItem_Img", "EvtItemAnchor",
			"Chr_Anchor", "TextAnchor", "Anchor_UI_Explore", "Anchor_MonPop", "Anchor_UI_LevelUP" })
			GameHost.Tagged(name, "element", root);
		GameHost.Tagged("ExpGague_Bar", "element", root, typeof(UISlider));
		// Anchor_Mon_warning gets two TweenPositions, and the second is put in group 1.
		GameHost.Tagged("Anchor_Mon_warning", "element", root, typeof(TweenPosition), typeof(TweenPosition)).GetComponents<TweenPosition>()[1].tweenGroup = 1;
		foreach (string name in new[] { "BT_Explore_Run", "BT_ExploreList", "BT_Shop", "BT_SelectMonster", "BT_Explore_ContinueRunStart", "BT_Explore_ContinueRunDisAble" })
			GameHost.Tagged(name, "bt_element", root);
		// BT_Soul and BT_Stamina each get a child named "Label"; the stamina one is read for
		// "30/60" later.
		GameHost.Label("Label", GameHost.Tagged("BT_Soul", "bt_element", root, typeof(SoulManager)));
		GameHost.Label("Label", GameHost.Tagged("BT_Stamina", "bt_element", root, typeof(StminaManager)));
		GameHost.Obj("Explore_Anchor", root);
		GameHost.Art("Chr01_3D", typeof(Animation));
		ExploreHost.FaceArt("Chr01_Face");
		ExploreHost.LabelPrefab("Prefabs/ExploreUI/Explore_GainExp", "Exp_Label", "Gold_Label");
		ExploreHost.LabelPrefab("Prefabs/ExploreUI/Explore_GainSta", "Sta_Label");
		ExploreHost.LabelPrefab("Prefabs/ExploreUI/Explore_ChrText", "Text");

		// BtnSecenLoadManager, ExploreManager and GamePopMgr are all added to one object.
		GameObject go = GameHost.Obj("Explore", root);
		go.AddComponent<BtnSecenLoadManager>();
		ExploreManager explore = go.AddComponent<ExploreManager>();
		explore.game_pop_mrg = go.AddComponent<GamePopMgr>();
		explore.BtExploreRun = GameHost.Add<UIButton>("BtExploreRun", root);
		explore.BGAnimation = GameHost.Add<Animation>("BGAnimation", root);
		explore.Anchor_CenterMsg = GameHost.Obj("Anchor_CenterMsg", root);
		root.SetActive(true);
		return explore;
	}

	/// <summary>
	/// Builds the list root: five reward checkers, the area labels and bar, three buttons and the
	/// row prefab with its lock, icon and stamina label. ExploreListManager gets its grid and
	/// clipped panel, and is returned.
	/// </summary>
	internal static ExploreListManager BuildExploreList()
	{
		GameObject root = GameHost.SceneRoot("ExploreListScene");
		for (int i = 1; i <= 5; i++)
			GameHost.Tagged("rewardChecker_" + i, "element", root, typeof(UISprite));
		foreach (string name in new[] { "ExploreItemList", "PointGetNum", "AreaNum_Label", "Area_Label", "Clear_Label", "Exp_Label", "Sta_Label" })
			GameHost.Tagged(name, "element", root, typeof(UILabel));
		GameHost.Tagged("_ExpBar", "element", root, typeof(UISlider));
		GameHost.Tagged("BG_Pannel", "element", root);
		foreach (string name in new[] { "BT_Start", "BT_MoveBackScene", "BT_PointShop" })
			GameHost.Tagged(name, "bt_element", root);
		// Each row is made from this prefab, which has an ItemStorage and a TweenScale.
		GameObject item = GameHost.Prefab("Prefabs/ExploreUI/ExploreList", typeof(ItemStorage), typeof(TweenScale));
		GameHost.Obj("Icon_Anchor", item);
		GameHost.Obj("OFF", item);
		GameHost.Add<UISprite>("SelectedIcon", item);
		GameHost.Label("SpendStaminaLabel", item);

		GameObject go = GameHost.Obj("ExploreList", root);
		go.AddComponent<BtnSecenLoadManager>();
		ExploreListManager list = go.AddComponent<ExploreListManager>();
		list.grid = GameHost.Add<UIGrid>("UIGrid", root);
		list.ClippedViewPostion = GameHost.Add<UIPanel>("ClippedView", root).gameObject;
		root.SetActive(true);
		return list;
	}
}
