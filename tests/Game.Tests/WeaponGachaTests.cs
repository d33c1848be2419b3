/*
 * Exercises the gacha scene and the crafting level a draw leads to. OpenGacha moves a run from the
 * lobby into the gacha scene and builds its labels, buttons and managers. The first test presses
 * the eleven-draw button, accepts the dialog whose text is LABEL_GACHA_CONTINUE filled with 1000,
 * waits for the CRAFTING_11 level, then builds that level with BuildCrafting and follows it
 * through skip and the weapon detail. The second test triggers the point draw, the single ticket
 * draw and the tutorial draw, sees each refused, and checks that no crafting level loads and the
 * gacha scene stays.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The gacha scene (GaChaManager) with its draws, and the crafting scene that shows what a draw
/// gave (GachaMakingManager, GaChaRewardManager, with the weapon detail).
/// </summary>
public class WeaponGachaTests
{
	/// <summary>
	/// The move from the lobby into the gacha scene, then the scene as its level holds it.
	/// </summary>
	static void OpenGacha()
	{
		// The scene objects are built only after MoveInto returns, once GACHA is listed as loaded,
		// so they stand in for that level's content.
		WeaponHost.MoveInto("WeaponGacha", SCENE_INFO.MAIN_LOBBY, SCENE_INFO.GACHA);
		BuildGacha();
		EngineHost.Step();
	}

	/// <summary>The gacha scene's objects: its labels, draw buttons and managers.</summary>
	internal static void BuildGacha()
	{
		// Popups and the yes/no prefab come first; the draw buttons open dialogs made from them,
		// which AnswerYes later answers.
		GameHost.PopUps();
		GameHost.YesNoPrefab();
		// All five Ticket_active labels are created, yet the first test finds Ticket_active_3 gone
		// after one step, so the manager removes or deactivates some of them when it starts.
		foreach (string name in new[] { "Paid_Coin_Count", "Stuff_count", "Ticket_Count", "cur_wep_cnt", "max_wep_cnt", "1Gacha_name",
			"11Gacha_name", "StuffName", "Max_count", "Ticket_active_1", "Ticket_active_2", "Ticket_active_3", "Ticket_active_4", "Ticket_active_5" })
			GameHost.Tagged<UILabel>(name, "gacha_scene");
		foreach (string name in new[] { "BT_Ticket", "BT_11Gacha", "BT_PointGacha", "BT_CoinShop", "BT_BackToMain" })
			GameHost.Obj(name);
		GameHost.Add<BtnSecenLoadManager>("BtnSecenLoadManager");
		// GaChaManager is added last so every label and button above already exists when its Awake
		// runs.
		GameHost.Add<GaChaManager>("GaChaManager");
	}

	[Fact]
	public void ElevenDrawsBringTheirWeaponsToTheRewardView()
	{
		OpenGacha();
		Assert.Equal("1,500", GameHost.Text("Paid_Coin_Count"));
		Assert.Equal("Eleven Draws", GameHost.Text("11Gacha_name"));
		Assert.NotNull(GameObject.Find("Ticket_active_2"));
		Assert.Null(GameObject.Find("Ticket_active_3"));

		GameHost.Click("BT_11Gacha");
		Assert.Equal(string.Format(EtcTextManager.GetEtcText(InfoText.LABEL_GACHA_CONTINUE), 1000), GameHost.AnswerYes());
		// The eleven-draw reply has to be applied and the CRAFTING_11 level loaded before the draw
		// type and received cards can be checked.
		Assert.True(GameHost.Run(() => EngineHost.LoadedScenes.Contains("CRAFTING_11")));
		Assert.NotNull(GameHost.Request(HttpProtocol.Gacha_11_Req));
		Assert.Equal(GachaType.Gacha_11, QueryDataManager.gachaType);
		// The received list holds two cards, and reward.GachaItem later holds the same two after
		// skip.
		Assert.Equal(2, QueryDataManager.ReciveWeaponCardList.Count);
		EngineHost.Step();

		// The crafting level: the effect, the first weapon drawn, and (after skip) the reward view.
		GaChaRewardManager reward = BuildCrafting();
		// The effect is looked up rather than kept from BuildCrafting; after one step its grade,
		// the new mark and the SPlus grade sprite reflect the first drawn weapon.
		CraftingEffCTRL effect = (CraftingEffCTRL)Object.FindObjectOfType(typeof(CraftingEffCTRL));
		EngineHost.Step();
		Assert.Equal(CraftGrade.Normal, effect.craftgrade);
		Assert.True(GameObject.Find("new_Sprite").activeSelf);
		Assert.Equal("SPlus", GameObject.Find("Anchor_Grade").GetComponentInChildren<UISprite>().spriteName);

		// Skip moves the reward manager straight to Reward_View without waiting for the effect to
		// end.
		GameHost.Press("BT_Skip");
		Assert.Equal(GaChaRewardState.Reward_View, reward.state);
		Assert.Equal(2, reward.GachaItem.Count);
		Assert.Equal("Case_Gun", GameObject.Find("Wep_Icon_Sprite").GetComponent<UISprite>().spriteName);
		Assert.Equal("4", GameHost.Text("Cost_Max"));
		Assert.Equal("\"Weapon crafted! Auto-upgrades: 1\"", GameHost.Text("upgrade_text"));

		GameHost.Press("BT_detial");
		Assert.Equal("Flame Edge", GameHost.Text("Fire_SkillName"));
		Assert.Equal("[6EE3F7][Musket][-]An old but strong gun.", GameObject.Find("ScrollWepaonExplain").GetComponentInChildren<UILabel>().text);
	}

	/// <summary>
	/// The crafting level a draw moves to: the effect, the first weapon drawn, the weapon detail and
	/// the reward view with its grid and skip button.
	/// </summary>
	internal static GaChaRewardManager BuildCrafting()
	{
		// GachaMakingManager.crafting must point at the effect added just before it; the other
		// objects are found by name or tag.
		GameHost.PopUps();
		CraftingEffCTRL effect = GameHost.Add<CraftingEffCTRL>("CraftingEff");
		GameHost.Add<GachaMakingManager>("GachaMakingManager").crafting = effect;
		GameHost.Prefab("Prefabs/CommUI/RareText", typeof(UISprite));
		WeaponHost.WepIconPrefab();
		foreach (string name in new[] { "IconAnchor", "new_Sprite", "Anchor_Grade", "BT_TabScreen", "UI_CraftingReward_01", "UI_CraftingReward_02" })
			GameHost.Obj(name);
		GameObject detail = GameHost.Obj("UIdetail_2d_Panel");
		GameHost.Add<WeaponDetailController>("WeaponDetailController");
		GameHost.Tagged<Transform>("BT_detial", "bt_element", detail);
		foreach (string name in new[] { "Fire_SkillName", "Fire_SkillExplain" })
			GameHost.Tagged<UILabel>(name, "element", detail);
		GameHost.Add<ScrollWepaonExplain>("ScrollWepaonExplain", detail);
		foreach (string name in new[] { "UI_Bt", "UI_BtSingle", "AutoUpgradeMsg", "WeaponGradeText", "Star_00" })
			GameHost.Tagged<Transform>(name, "Gacha_Reward");
		foreach (string name in new[] { "upgrade_text", "Hp_Value", "Atk_Value", "Cost_Max", "upgrade_rate" })
			GameHost.Tagged<UILabel>(name, "Gacha_Reward");
		GameHost.Tagged<UISprite>("Wep_Icon_Sprite", "Gacha_Reward");
		// The reward grid carries the UI_Base_Select_Grid tag, the same tag the upgrade tests use
		// to find tappable cards.
		GameHost.Tagged<Transform>("RewardGrid", "UI_Base_Select_Grid");
		WeaponHost.Grid();
		GaChaRewardManager reward = GameHost.Add<GaChaRewardManager>("GaChaRewardManager");
		// The reward manager's anchors and skip button are fields, not lookups, so they are
		// assigned here before the next step runs its Start.
		reward.Anchor = GameHost.Obj("Anchor_Reward");
		reward.Viewer = GameHost.Obj("Viewer");
		reward.Reward = GameHost.Obj("Reward");
		reward.btSkip = GameHost.Obj("BT_Skip");
		return reward;
	}

	[Fact]
	public void ARefusedDrawSaysWhatItLacksAndStaysInTheGachaScene()
	{
		OpenGacha();
		GameHost.Click("BT_PointGacha");
		// The point draw opens no dialog; only the refusal text appears.
		Assert.True(GameHost.Run(() => GameHost.PopupTexts().Contains("Not enough stuff points.")));
		GameHost.Click("BT_Ticket");
		GameHost.AnswerYes();
		Assert.True(GameHost.Run(() => GameHost.PopupTexts().Contains("Not enough hunter coins.")));
		// The ticket draw does send its request after the yes answer; the refusal arrives in the
		// reply.
		Assert.NotNull(GameHost.Request(HttpProtocol.Gacha_One_Req));
		((GaChaManager)Object.FindObjectOfType(typeof(GaChaManager))).ConnectingOnTutorialGacha();
		// The tutorial draw is started by calling the manager directly, since BuildGacha creates
		// no button for it.
		Assert.True(GameHost.Run(() => GameHost.PopupTexts().Contains("The tutorial draw failed.")));

		Assert.DoesNotContain("CRAFTING_STUFF", EngineHost.LoadedScenes);
		Assert.DoesNotContain("CRAFTING_ONE", EngineHost.LoadedScenes);
		Assert.DoesNotContain("CRAFTING__TUTORIAL_ONE", EngineHost.LoadedScenes);
		// After all three refusals the current scene info is still GACHA and its manager object
		// still exists.
		Assert.Equal(SCENE_INFO.GACHA, SceneManager.GetCurrentSceneInfo());
		Assert.NotNull(GameObject.Find("GaChaManager"));
	}
}
