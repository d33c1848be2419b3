/*
 * Plays the exploration battle flow one scene at a time through ExploreHost. Each test starts at
 * one scene with canned server replies and a builder that lays out that scene's tagged objects and
 * manager when it loads. The monster list leads to battle ready, ready asks for the battle, the
 * battle plays its log into the result, the result leads to the reward, and the reward can lead to
 * a new ready. The history's replay reuses the battle builder. Sent requests are read back from
 * GameHost to check their fields, and SwitchReplies moves a test on to the next set of replies.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The monster list (SELECTMONSTER), the battle ready, play, result and reward scenes and the
/// battle history with its replay.
/// </summary>
public class ExploreBattleTests
{
	[Fact]
	public void MonsterListShowsTheRaidsItsRewardsAreClaimedAndARowOpensBattleReady()
	{
		// The builder is passed, not called, so the list is laid out only when SELECTMONSTER
		// loads.
		ExploreHost.Begin("ExploreMonsterList", SCENE_INFO.MAIN_LOBBY, "SELECTMONSTER", () => BuildMonsterList());
		GPlayer.GameNickName = "Me";
		GameObject rewardPop = GameHost.Prefab("Prefabs/Pops/RewardPopUpA", typeof(MsgPop));
		GameHost.Label("Left_label", rewardPop);
		GameHost.Label("Right_label", rewardPop);

		MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.SELECTMONSTER);
		ExploreHost.RunUntilLoaded("SELECTMONSTER");

		Assert.Equal("1200", GameHost.ElementText("Point_Label"));
		// Row 0 is a raid still being fought, found by Kim, with the 3_Buddy friend point sprite;
		// row 1 is a won raid with an unclaimed reward mark.
		Transform raid = GameObject.Find("MonsterList_0").transform;
		Assert.Equal("Goblin Lv.3", raid.Search("Monster_Label").GetComponent<UILabel>().text);
		Assert.Equal("Kim", raid.Search("Name_Label").GetComponent<UILabel>().text);
		Assert.Equal("3_Buddy", raid.Search("Spr_Friend_point").GetComponent<UISprite>().spriteName);
		Assert.Equal(EtcTextManager.GetEtcText(InfoText.LABEL_BATTLE_START), raid.Search("Battling_Label").GetComponent<UILabel>().text);
		Transform won = GameObject.Find("MonsterList_1").transform;
		Assert.Equal(EtcTextManager.GetEtcText(InfoText.LABEL_WIN), won.Search("BattleResult_Label").GetComponent<UILabel>().text);
		Assert.True(won.Search("Reward_Mark").gameObject.activeSelf);
		// Before the claim only the active receive-all button is found; after it the hide button
		// appears.
		Assert.Null(GameObject.Find("BT_HideReceiveAll"));

		GameHost.Press("BT_ActiveReceiveAll");
		// The first reply refuses the claim for lack of inventory room; SwitchReplies then swaps
		// in the replies that grant it.
		Assert.True(GameHost.Run(() => GameHost.PopupTexts().Contains(EtcTextManager.GetEtcText(InfoText.LABEL_MON_REWARD_NOT_ENOUGHT_INVEN))), ExploreHost.Logs());
		GameHost.SwitchReplies("ExploreMonsterListReward");
		GameHost.Press("BT_ActiveReceiveAll");
		Assert.True(GameHost.Run(() => GameObject.Find("RewardPopUpA(Clone)") != null), ExploreHost.Logs());
		// The two rewarded weapons fill the popup's left and right labels, the won row's mark goes
		// off and the pending reward list empties.
		Assert.Equal("Long Bow", GameHost.Text("Left_label"));
		Assert.Equal("Musket", GameHost.Text("Right_label"));
		Assert.False(won.Search("Reward_Mark").gameObject.activeSelf);
		Assert.NotNull(GameObject.Find("BT_HideReceiveAll"));
		Assert.Empty(QueryDataManager.MonClearRewardList);

		// A row's OnClick asks for that raid's battle ready and sends its war key 501; the ready
		// reply sets the monster's current HP to 250.
		raid.SendMessage("OnClick");
		ExploreHost.RunUntilLoaded("MON_BATTLE_READY_MOVE_SCENE");
		Assert.Equal("501", (string)GameHost.Request(HttpProtocol.Mon_Battle_Ready_Req).Data["warkey"]);
		Assert.Equal(250, QueryDataManager.monBattleReady.MonCurHp);
		GameHost.NoExceptions();
	}

	/// <summary>
	/// Battle ready shows the monster of the war, arms the poison capsule and asks for the battle;
	/// a refusal (already beaten) empties the bar, an accepted one is read for the battle scene.
	/// </summary>
	[Fact]
	public void BattleReadyShowsTheMonsterAndTheBattleRequestLeadsToThePlayScene()
	{
		ExploreHost.Begin("ExploreBattleReady", SCENE_INFO.SELECTMONSTER, "MON_BATTLE_READY_MOVE_SCENE", () => BuildBattleReady());
		// Capsule time and a weapon slot are set before the move, so the ready scene finds them
		// when it starts.
		GPlayer.RemainPosionCapsuleTime = 600;
		WeaponManager.Instance.SetWeaponManager();
		QueryDataManager.AddWeaponSlotData(1001, 77, 5, 0, false, 0, 0, CardProperty.ACE_CARD);

		// The move is asked with no outgoing animations and a ready request for war 501.
		MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.MON_BATTLE_READY_MOVE_SCENE, new List<Animation>(), WarForm(HttpProtocol.Mon_Battle_Ready_Req));
		ExploreHost.RunUntilLoaded("MON_BATTLE_READY_MOVE_SCENE");

		Assert.Equal("Goblin Lv.3", GameHost.Text("LV_Name_Label"));
		Assert.Equal("250", GameHost.Text("Hp_Label"));
		// The slider shows the fraction 0.25 for the 250 HP the label shows, compared to three
		// decimal places.
		Assert.Equal(0.25f, GameObject.Find("MonsterHP_Slider").GetComponent<UISlider>().sliderValue, 3);
		Assert.NotNull(GameObject.Find("ChargeComplete_Label"));
		Assert.NotNull(GameObject.Find("BT_BattleHistory"));
		Assert.Equal("2", GameHost.ElementText("CurNum_Label"));
		Assert.Equal("/5", GameHost.ElementText("MaxNum_Label"));
		Assert.Equal("8/20", GameObject.Find("BT_Soul").GetComponentInChildren<UILabel>().text);

		GameHost.Press("BT_Posion");
		Assert.NotNull(GameObject.Find("IsPoisonOn"));
		GameHost.Press("BT_SoulStone");
		Assert.NotNull(GameObject.Find("IsSoulstoneOn"));
		GameHost.Press("BT_Battle");
		// The first battle reply is a refusal for a monster already beaten: it raises that popup
		// and drops the HP bar to 0.
		Assert.True(GameHost.Run(() => GameHost.PopupTexts().Contains(EtcTextManager.GetEtcText(InfoText.LABEL_ALREADY_SUBJUGATION))), ExploreHost.Logs());
		Assert.Equal(0f, GameObject.Find("MonsterHP_Slider").GetComponent<UISlider>().sliderValue);

		GameHost.SwitchReplies("ExploreBattlePlay");
		GameHost.Press("BT_Battle");
		ExploreHost.RunUntilLoaded("MON_BATTLE_PLAY");
		GameServerRequest request = GameHost.Request(HttpProtocol.Mon_Battle_Play_Req);
		Assert.Equal("501", (string)request.Data["warkey"]);
		// Both items turned on above are sent as the string true in the battle request.
		Assert.Equal("true", (string)request.Data["isuseposioncapsule"]);
		Assert.Equal("true", (string)request.Data["isusesoulpowerstone"]);
		// The accepted reply is read into the battle scene's data: a win, three log entries and
		// one won weapon card, 1005.
		Assert.Equal(BattleResult.Win, QueryDataManager.monBattleSceneData.resultData.result);
		Assert.Equal(3, QueryDataManager.monBattleSceneData.MonBattleLogList.Count);
		Assert.Equal(1005, QueryDataManager.ReciveWeaponCardList.Single().uniq_idx);
		GameHost.NoExceptions();
	}

	/// <summary>
	/// Lays out the ready scene under its root. Timers and counters go in as tagged labels, and the
	/// capsule and soul stone markers and buttons go in by tag. The soul and stamina buttons get
	/// child labels, five ace sprites are tagged ace_1 to ace_5, and three slot anchors, the HP bar
	/// and the monster art are added. Last comes the object holding the slot, scene-load and ready
	/// managers, whose GamePopMgr is a component on that same object.
	/// </summary>
	static void BuildBattleReady()
	{
		GameObject root = GameHost.SceneRoot("BattleReadyScene");
		foreach (string name in new[] { "Mon_Remain_Time", "Posion_Remain_Time" })
			GameHost.Tagged(name, "element", root, typeof(UILabel), typeof(MonoTimeChecker));
		foreach (string name in new[] { "CurNum_Label", "MaxNum_Label" })
			GameHost.Tagged(name, "element", root, typeof(UILabel));
		foreach (string name in new[] { "Anchor_SoulStone_Eff", "SoulStone_Eff_Label", "SoulStone_IsOff", "SoulStone_Item_Label", "IsSoulstoneOn",
			"Anchor_Posion_Eff", "ChargeComplete_Label", "Posion_Eff_Label", "Posion_IsOff", "IsCharging_Label", "IsPoisonOn", "IsPoison",
			"Anchor_HPBar", "Anchor_Monster", "UI_Anchor" })
			GameHost.Tagged(name, "element", root);
		foreach (string name in new[] { "BT_Back", "BT_Battle", "BT_BattleHistory", "BT_Posion", "BT_SoulStone", "Btn_FightingHistory", "Btn_SendFightingMsg" })
			GameHost.Tagged(name, "bt_element", root);
		GameHost.Label("Label", GameHost.Add<SoulManager>("BT_Soul", root).gameObject);
		GameHost.Label("Label", GameHost.Add<StminaManager>("BT_Stamina", root).gameObject);
		for (int i = 1; i <= 5; i++)
			GameHost.Tagged("Ace" + i, "ace_" + i, root, typeof(UISprite));
		for (int i = 1; i <= 3; i++)
			GameHost.Obj("Icon_Anchor_Slot_0" + i, root);
		GameHost.Add<TweenAlpha>("BG_Sprite", root);
		MonsterHpPrefab();
		GameHost.Art("Mon_Goblin_Ready", typeof(SetMonsterValue));
		GameHost.Obj("sprite_Anchor", GameHost.Prefab("Prefabs/CommUI/BattleStartAction"));

		GameObject go = GameHost.Obj("BattleReady", root);
		go.AddComponent<WeaponSlot>();
		go.AddComponent<BtnSecenLoadManager>();
		go.AddComponent<MonBattleReadyManger>().game_pop_mrg = go.AddComponent<GamePopMgr>();
		// The root is switched on only after every object exists, so the managers find them all
		// when they start.
		root.SetActive(true);
	}

	/// <summary>The monster HP bar the ready, battle and history scenes show.</summary>
	static void MonsterHpPrefab()
	{
		// The bar has a plain slider and an animated one; the animated object carries both
		// TweenSlider and UISlider.
		GameObject bar = ExploreHost.LabelPrefab("Prefabs/UI_PreBattle/MonsterHPA", "Hp_Label", "Hp_LabelMax", "LV_Name_Label");
		GameHost.Add<UISlider>("MonsterHP_Slider", bar);
		GameHost.Add<TweenSlider>("MonsterHP_SliderAni", bar).gameObject.AddComponent<UISlider>();
	}

	/// <summary>
	/// The battle scene plays the battle log (the combo's hit, a weak-point hit, the monster's hit,
	/// the last hit), the win moves to the result, which shows the gains and goes on to the reward.
	/// </summary>
	[Fact]
	public void BattlePlaysItsLogAndTheWinShowsTheResultAndMovesToTheReward()
	{
		ExploreHost.Begin("ExploreBattlePlay", SCENE_INFO.MON_BATTLE_READY_MOVE_SCENE, "MON_BATTLE_PLAY", () => BuildBattle());
		// Each scene the flow loads is built on demand, the play scene and then the result, and
		// every name is answered with true.
		EngineHost.SceneLoader = name => { if (name == "MON_BATTLE_PLAY") BuildBattle(); if (name == "MON_BATTLE_RESULT") BuildBattleResult(); return true; };
		GameHost.YesNoPrefab();
		// The battle reply must be read before the move, because this test enters the play scene
		// directly without the ready scene.
		ReadBattleReply();
		MoveSceneCtrl.Instance.MoveDirectScene(SCENE_INFO.MON_BATTLE_PLAY);
		ExploreHost.RunUntilLoaded("MON_BATTLE_PLAY");

		Assert.Equal("Me", GameHost.ElementText("PlayerName"));
		// The monster starts at 200 here; the player's 120 hit leaves 80 (200 - 120), and the
		// monster's 60 hit leaves the player at 440.
		Assert.True(GameHost.Run(() => GameHost.Text("Hp_Label") == "200"), ExploreHost.Logs());
		Assert.True(GameHost.Run(() => GameObject.Find("PlayerDmgAction(Clone)") != null), ExploreHost.Logs());
		Assert.Equal("120", GameObject.Find("PlayerDmgAction(Clone)").GetComponentInChildren<UILabel>().text);
		Assert.Equal("80", GameHost.Text("Hp_Label"));
		Assert.True(GameHost.Run(() => GameObject.Find("MonDmgAction(Clone)") != null), ExploreHost.Logs());
		Assert.Equal("60", GameObject.Find("MonDmgAction(Clone)").GetComponentInChildren<UILabel>().text);
		Assert.Equal("440", GameHost.ElementText("Player_Hp_Label"));
		// The last log entry puts its line in lasthit_Label, and the poison effect marker is
		// present.
		Assert.True(GameHost.Run(() => GameHost.ElementText("lasthit_Label") == "Here I go!"), ExploreHost.Logs());
		Assert.NotNull(GameObject.Find("IsPoisonEff"));

		// No button is pressed: the battle moves on to the result by itself, and the played log
		// list has been emptied by then.
		ExploreHost.RunUntilLoaded("MON_BATTLE_RESULT");
		Assert.Empty(QueryDataManager.monBattleSceneData.MonBattleLogList);
		// The result shows gold 300, stuff 4 and experience 35, and for a win the lose text is not
		// found.
		Assert.Equal("300", GameHost.ElementText("Gold_Label"));
		Assert.Equal("4", GameHost.ElementText("stuff_Label"));
		Assert.Equal("35", GameHost.ElementText("Cur_Exp_Label"));
		Assert.Null(GameObject.Find("Result_Text_Lose"));
		// BT_TabScreen appears only after some frames, so it is polled before being pressed.
		Assert.True(GameHost.Run(() => GameObject.Find("BT_TabScreen") != null), ExploreHost.Logs());
		GameHost.Press("BT_TabScreen");
		Assert.True(GameHost.Run(() => EngineHost.LoadedScenes.Contains("MON_BATTLE_REWARD")), ExploreHost.Logs());
		GameHost.NoExceptions();
	}

	/// <summary>A request of the war the tests fight (war key 501).</summary>
	static WWWForm WarForm(HttpProtocol cmd)
	{
		// Wraps {warkey: 501} in MakeProtocol's request form for the given command; the ready,
		// battle and history requests all use it.
		SimpleJSON.JSONClass war = new SimpleJSON.JSONClass();
		war.Add("warkey", "501");
		return MakeProtocol.MakeData(cmd, war);
	}

	/// <summary>The ready scene's part: the battle reply asked for and read for the battle scene.</summary>
	static void ReadBattleReply()
	{
		bool read = false;
		// The callback stores the reply text as the play scene's data, as the ready scene would,
		// and sets read so the poll below can stop.
		SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Mon_Battle_Play_Req, text => { SceneManager.SetData(SCENE_INFO.MON_BATTLE_PLAY, text); read = true; },
			WarForm(HttpProtocol.Mon_Battle_Play_Req), true);
		Assert.True(GameHost.Run(() => read), ExploreHost.Logs());
	}

	/// <summary>
	/// The reward scene reveals the won weapon, a tap shows the reward list, and the confirm, after
	/// a battle that raised a monster to a higher form, shows it and asks for its battle ready.
	/// </summary>
	[Fact]
	public void RewardRevealsTheWeaponAndTheConfirmLeadsToTheRaisedMonster()
	{
		// reward is set by the builder when the reward scene loads, which gives the test the
		// manager to send messages to.
		MonBattleRewardManager reward = null;
		ExploreHost.Begin("ExploreBattleReward", SCENE_INFO.MON_BATTLE_RESULT, "MON_BATTLE_REWARD", () => reward = BuildBattleReward());
		GameHost.Prefab("Prefabs/WepPrefabs/WepIcon", typeof(BoxCollider));
		GameObject rebirth = GameHost.Prefab("Prefabs/MonsterRebirth/MRebirth");
		GameHost.Obj("MonsterAnchor", rebirth);
		GameHost.Add<ParticleSystem>("MonPopWhite", rebirth);
		GameHost.Art("Mon_Ogre_Ready", typeof(SetMonsterValue));
		ReadBattleReply();
		MoveSceneCtrl.Instance.MoveDirectScene(SCENE_INFO.MON_BATTLE_REWARD);
		ExploreHost.RunUntilLoaded("MON_BATTLE_REWARD");

		// The won weapon 1005 appears as icon_1005 under IconAnchor, and new_Sprite is not found.
		Assert.NotNull(GameObject.Find("IconAnchor").transform.Search("icon_1005"));
		Assert.Null(GameObject.Find("new_Sprite"));
		// tabScreen, sent as a message, switches to the reward list, and one step lets the list
		// lay out.
		reward.SendMessage("tabScreen");
		EngineHost.Step();
		Assert.Equal(1005, GameObject.Find("Weapon_item_0").GetComponent<WeaponCard>().uniq_idx);
		Assert.Null(GameObject.Find("UI_Bt"));
		Assert.Equal("48", GameHost.ElementText("Atk_Value"));
		// The grade shows as two sprites, GRare then GSuper, in child order.
		Assert.Equal(new[] { "GRare", "GSuper" }, GameObject.Find("WeaponGradeText").GetComponentsInChildren<UISprite>().Select(sp => sp.spriteName));
		Assert.Null(GameObject.Find("BT_TabScreen"));

		GameHost.Press("BT_Single_Comfirm");
		// The MRebirth prefab and the ready scene after it take many frames, hence the larger wait
		// limits of 600 and 900.
		Assert.True(GameHost.Run(() => GameObject.Find("MRebirth(Clone)") != null, 600), ExploreHost.Logs());
		Assert.True(GameHost.Run(() => EngineHost.LoadedScenes.Contains("MON_BATTLE_READY_MOVE_SCENE"), 900), ExploreHost.Logs());
		// The new ready request names war 601, the raised monster, not the 501 just fought.
		Assert.Equal("601", (string)GameHost.Request(HttpProtocol.Mon_Battle_Ready_Req).Data["warkey"]);
		GameHost.NoExceptions();
	}

	/// <summary>
	/// Lays out the reward scene and returns its manager. It adds the anchors and tagged panels,
	/// the confirm and tab buttons, the base select grid tagged with its own name, the weapon grid
	/// from WeaponHost, and the limit label and rarity text prefabs. It also sets the manager's
	/// Reward, Anchor, Viewer and crafting animation fields.
	/// </summary>
	static MonBattleRewardManager BuildBattleReward()
	{
		GameObject root = GameHost.SceneRoot("BattleRewardScene");
		foreach (string name in new[] { "IconAnchor", "new_Sprite", "Anchor_Grade", "UIdetail_2d_Panel", "UI_CraftingReward_01", "UI_CraftingReward_02" })
			GameHost.Obj(name, root);
		foreach (string name in new[] { "_Wep_Viwer", "UIBattleReward_2D", "UIdetail_2d", "Anchor_UI_LevelUP", "Anchor_UI_BattleReward", "UI_Bt", "UI_BtSingle", "WeaponGradeText" })
			GameHost.Tagged(name, "element", root);
		GameHost.Tagged("UPGradeMonBG", "element", root, typeof(TweenColor)).GetComponent<TweenColor>().tweenGroup = 1;
		foreach (string name in new[] { "BT_Muti_Comfirm", "BT_Single_Comfirm", "BT_TabScreen" })
			GameHost.Tagged(name, "bt_element", root);
		GameHost.Tagged("UI_Base_Select_Grid", "UI_Base_Select_Grid", root);
		WeaponHost.Grid(root);
		GameHost.Prefab("Prefabs/UI/wep_info_limit", typeof(UILabel));
		GameHost.Prefab("Prefabs/CommUI/RareText", typeof(UISprite));
		GameHost.Tagged("Atk_Value", "element", root, typeof(UILabel));

		GameObject go = GameHost.Obj("BattleReward", root);
		go.AddComponent<BtnSecenLoadManager>();
		go.AddComponent<WeaponDetailController>();
		MonBattleRewardManager reward = go.AddComponent<MonBattleRewardManager>();
		reward.Reward = GameHost.Obj("Reward", root);
		reward.Anchor = GameHost.Obj("Anchor", root);
		reward.Viewer = GameHost.Obj("Viewer", root);
		reward.CraftingAni = GameHost.Add<Animation>("CraftingAni", root);
		root.SetActive(true);
		return reward;
	}

	/// <summary>
	/// Lays out the battle scene for both the played battle and the replay. It adds the player's
	/// labels, sliders and status sprites, the anchors and UI camera, the monster HP bar and art,
	/// and both character models. It also adds the capsule, start and combo prefabs that remove
	/// their parents, the battle camera, and the hit and damage number prefabs.
	/// </summary>
	static void BuildBattle()
	{
		GameObject root = GameHost.SceneRoot("BattleScene");
		foreach (string name in new[] { "Player_Hp_Label", "Player_Hp_LabelMax", "PlayerName", "lasthit_Label", "normalhit_Label" })
			GameHost.Tagged(name, "element", root, typeof(UILabel));
		foreach (string name in new[] { "PlayerHP_Slider", "PlayerHP_Slider_Ani" })
			GameHost.Tagged(name, "element", root, typeof(UISlider), typeof(TweenSlider));
		foreach (string name in new[] { "IsPoison", "IsSoul" })
			GameHost.Tagged(name, "element", root, typeof(UISprite));
		foreach (string name in new[] { "MonsterHpAnchor", "IsPoisonEff", "popAnchor", "Wep_Icon", "MonAnchor", "PlayerChar", "Anchor2DAct", "2DACT5",
			"battleEnv", "battleEnvsk", "HorAnchor", "perAnchor", "verAnchor", "PlayerCamAnchor", "EffAnchor", "HitEffAnchor" })
			GameHost.Tagged(name, "element", root);
		GameHost.Tagged("UICamera", "element", root, typeof(Camera));
		MonsterHpPrefab();
		GameHost.Art("Mon_Goblin_Ready", typeof(SetMonsterValue));
		// The battle is played as Kai, the replay as Mio.
		GameHost.Art("Chr02_3D", typeof(Animation));
		GameHost.Art("Chr03_3D", typeof(Animation));
		foreach (string path in new[] { "PosionCapsuleEff", "BattleStart" })
			GameHost.Prefab("Prefabs/BattleUI/" + path, typeof(DestoryParentGameObject));
		GameObject combo = ExploreHost.LabelPrefab("Prefabs/BattleUI/ComboActionParent", "ComboName", "ComboEffLabel");
		combo.AddComponent<DestoryParentGameObject>();
		GameHost.Add<UISprite>("Combo_Sprite", combo);
		ExploreHost.LabelPrefab("Prefabs/BattleUI/ComborHitAction", "DrainAtkNumber");
		GameHost.Prefab("Prefabs/BattleUI/BattleCam/BattleCam", typeof(CamPosChangeToMainCam));
		// Each effect and damage prefab gets a timed remover and a child label named Number, which
		// is the label the damage checks read through GetComponentInChildren.
		foreach (string path in new[] { "BattleEff/Eff_Slash", "BattleEff/DesEff", "BattleUI/PlayerDmgAction", "BattleUI/MonDmgAction" })
			GameHost.Label("Number", GameHost.Prefab("Prefabs/" + path, typeof(WaitTimeAndCallFunction)));

		// The battle manager is added last, after every prefab it spawns has been registered.
		GameHost.Obj("Battle", root).AddComponent<MonBattleManager>();
		root.SetActive(true);
	}

	/// <summary>
	/// Lays out the result scene: the gain, experience and event labels, the win, lose, reward,
	/// friend and level-up anchors, the three buttons, and the object holding the scene-load and
	/// result managers.
	/// </summary>
	static void BuildBattleResult()
	{
		GameObject root = GameHost.SceneRoot("BattleResultScene");
		foreach (string name in new[] { "evt_Item_count_Label", "Evt_Title", "Cur_Exp_Label", "Old_Exp_Label", "Gold_Label", "stuff_Label" })
			GameHost.Tagged(name, "element", root, typeof(UILabel));
		foreach (string name in new[] { "Anchor_AddFriend_Main", "TouchScreen_Label", "Evt_Item_Anchor", "Evt_Item_Reward", "Result_Text_Lose",
			"Result_Text_Win", "BattleReward", "Anchor_UI_LevelUP" })
			GameHost.Tagged(name, "element", root);
		foreach (string name in new[] { "BT_TabScreen", "BT_Back", "BT_AllFriendRequest" })
			GameHost.Tagged(name, "bt_element", root);
		GameObject go = GameHost.Obj("BattleResult", root);
		go.AddComponent<BtnSecenLoadManager>();
		go.AddComponent<MonBattleResultManager>();
		root.SetActive(true);
	}

	/// <summary>
	/// The battle history shows the monster and every attack on it; a row's replay plays that
	/// battle again and comes back to the history.
	/// </summary>
	[Fact]
	public void HistoryListsTheAttacksAndAReplayPlaysAndReturns()
	{
		// This test starts with no scene name and no builder; the loader set next builds the
		// history and, for the replay, the battle scene.
		ExploreHost.Begin("ExploreHistory", SCENE_INFO.MON_BATTLE_READY_MOVE_SCENE, "", null);
		EngineHost.SceneLoader = name => { if (name == "MON_BATTLE_HISTORY") BuildHistory(); if (name == "MON_BATTLE_REPLAY") BuildBattle(); return true; };
		MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.MON_BATTLE_HISTORY, new List<Animation>(), WarForm(HttpProtocol.Mon_Battle_History_Req));
		ExploreHost.RunUntilLoaded("MON_BATTLE_HISTORY");

		Assert.Equal("Goblin Lv.3", GameHost.Text("LV_Name_Label"));
		Assert.Equal("250", GameHost.Text("Hp_Label"));
		Assert.Null(GameObject.Find("Anchor_Posion"));
		Transform mine = GameObject.Find("DataItem_0").transform;
		// Row 0, the player's own attack, shows 750 damage and the time 10:30; row 1 is Kim's
		// attack.
		Assert.Equal("750", mine.Search("Dmg_Label").GetComponent<UILabel>().text);
		Assert.Equal("10:30", mine.Search("Hit_Label").GetComponent<UILabel>().text);
		Assert.Equal("Kim", GameHost.RowText("DataItem_1", "Name_Label"));
		Assert.True(GameObject.Find("BT_CheerToAll").GetComponent<UIButton>().isEnabled);

		GameObject replay = GameObject.Find("DataItem_1").transform.Search("BT_Replay").gameObject;
		// Replaying row 1 sends its replay key 9002 and marks the battle data as a replay; the
		// replay returns to the history by itself, which is then loaded and requested a second
		// time.
		GameHost.Click(replay);
		ExploreHost.RunUntilLoaded("MON_BATTLE_REPLAY");
		Assert.Equal("9002", (string)GameHost.Request(HttpProtocol.Mon_Battle_Replay_Req).Data["replaykey"]);
		Assert.True(QueryDataManager.monBattleSceneData.isReplay);
		Assert.True(GameHost.Run(() => EngineHost.LoadedScenes.Count(n => n == "MON_BATTLE_HISTORY") == 2), ExploreHost.Logs());
		Assert.Equal(2, GameHost.Requests.Count(r => r.Cmd == (int)HttpProtocol.Mon_Battle_History_Req));
		GameHost.NoExceptions();
	}

	/// <summary>
	/// Lays out the history scene: the HP and poison anchors, the cheer and back buttons, the HP
	/// bar and weapon icon, the row prefab with its storage, touch listener and replay button, and
	/// the manager with its grid and clipped panel.
	/// </summary>
	static void BuildHistory()
	{
		GameObject root = GameHost.SceneRoot("HistoryScene");
		foreach (string name in new[] { "Anchor_Hp", "Anchor_Posion" })
			GameHost.Tagged(name, "element", root);
		GameHost.Tagged("BT_CheerToAll", "bt_element", root, typeof(UIButton));
		GameHost.Tagged("BT_MoveBackScene", "bt_element", root);
		MonsterHpPrefab();
		GameHost.Prefab("Prefabs/WepPrefabs/WepIcon", typeof(BoxCollider));
		GameObject row = ExploreHost.LabelPrefab("Prefabs/CommUI/Base_BattleHistory", "Dmg_Label", "Hit_Label", "Name_Label");
		row.AddComponent<ItemStorage>();
		row.AddComponent<GTouchListener>();
		foreach (string name in new[] { "Anchor_BuddyChr", "Wep_Icon_Anchor", "BT_Replay" })
			GameHost.Obj(name, row);

		GameObject go = GameHost.Obj("History", root);
		go.AddComponent<BtnSecenLoadManager>();
		MonBattleHistoryManager history = go.AddComponent<MonBattleHistoryManager>();
		history.grid = GameHost.Add<UIGrid>("UIGrid", root);
		history.GridPanel = GameHost.Add<UIPanel>("ClippedView", root);
		history.ClippedViewPostion = history.GridPanel.gameObject;
		root.SetActive(true);
	}

	/// <summary>
	/// Lays out the monster list: the point label, the receive-all, hide, buddy and back buttons,
	/// the row prefab with its anchors, labels, friend point sprite and buddy point tween, and the
	/// list manager with its grid and clipped view.
	/// </summary>
	static void BuildMonsterList()
	{
		GameObject root = GameHost.SceneRoot("MonsterListScene");
		GameHost.Tagged("Point_Label", "element", root, typeof(UILabel));
		foreach (string name in new[] { "BT_ActiveReceiveAll", "BT_HideReceiveAll", "BT_Buddy", "BT_MoveBackScene" })
			GameHost.Tagged(name, "bt_element", root);
		GameObject row = GameHost.Prefab("Prefabs/CommUI/Base_SelectMonster", typeof(ItemStorage), typeof(GTouchListener), typeof(TweenScale));
		foreach (string name in new[] { "Anchor_BuddyChr", "Wep_Icon_Anchor", "IsPoison", "Reward_Mark" })
			GameHost.Obj(name, row);
		foreach (string name in new[] { "LV_Label", "Name_Label", "Time_Label", "Monster_Label", "Hit_Label", "BattleResult_Label", "Battling_Label" })
			GameHost.Label(name, row);
		GameHost.Add<UISprite>("Spr_Friend_point", row);
		GameHost.Add<TweenScale>("Anchor_BuddyPoint", row);

		GameObject go = GameHost.Obj("MonsterList", root);
		go.AddComponent<BtnSecenLoadManager>();
		RaidMonsterListManager list = go.AddComponent<RaidMonsterListManager>();
		list.grid = GameHost.Add<UIGrid>("UIGrid", root);
		list.GridPanel = GameHost.Add<UIPanel>("ClippedView", root);
		list.ClippedView = list.GridPanel.gameObject;
		root.SetActive(true);
	}
}
