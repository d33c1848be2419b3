using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The upgrade scene (UpGradManager, Upgrade_BT_Manager): a base weapon and its stuff weapons are
/// chosen through the selection phases, and the upgrade is sent.
/// </summary>
public class WeaponUpgradeTests
{
	static Animation Clip(GameObject go, string clip)
	{
		Animation ani = go.AddComponent<Animation>();
		ani.AddClip(new AnimationClip { length = 0.3f }, clip);
		return ani;
	}

	/// <summary>
	/// The move from the lobby into the upgrade scene, then the scene as its level holds it, built
	/// under an inactive root.
	/// </summary>
	static UpGradManager OpenUpgrade(string job)
	{
		WeaponHost.MoveInto(job, SCENE_INFO.MAIN_LOBBY, SCENE_INFO.UPGRADE);

		GameObject root = GameHost.Obj("UIUpgrade");
		root.SetActive(false);
		WeaponHost.PopUps(root);
		WeaponHost.WepIconPrefab();
		GameHost.Obj("Added_Mark", (GameObject)Resources.Load("Prefabs/WepPrefabs/WepIcon"));
		for (int i = 1; i <= 3; i++)
			GameHost.Obj("Icon_Anchor_Slot_0" + i, root);
		foreach (string name in new[] { "Label_Selected", "Sort_Name", "Inven_Cur", "Inven_Max" })
			GameHost.Label(name, root);
		foreach (string name in new[] { "BT_Target_Box", "BT_Target_Confirm", "BT_Source_Confirm", "BT_Upgrade_Confirm", "BT_Change_Target",
			"BT_Change_Source", "BT_Upgrade_NonConfirm", "UP_UP_Message_Box", "selectedIconB", "RareNoHaveItem", "RareOverNoHaveItem",
			"BT_AutoSelStuff30", "BT_AutoReleaseStuff30", "UIdetail_2d_Panel" })
			GameHost.Obj(name, root);
		GameHost.Add<BoxCollider>("BT_Source_Box", root);
		GameHost.Add<UISprite>("Mark_Sprite", root);
		GameHost.Add<UIPanel>("UI_Tab_Grid", root);
		GameHost.Add<UIGrid>("Card_Selected_Grid", root);
		foreach (string name in new[] { "UI_Target_WepGrid", "UpgradeCount", "Label_Target_01", "Label_Target_02", "Label_Sourece_01",
			"Label_Sourece_02", "Star_00", "BaseItemEmptyBox", "Anchor_BaseIcon", "Show_RareView", "Hide_RareView" })
			WeaponHost.Tagged<Transform>(name, "Enchance_Tab_element", root);
		foreach (string name in new[] { "Count_Msg_Label", "Select_Item_Count", "TotalNeedGold", "SelWepNeedGold", "Stuff_Player_Gold" })
			WeaponHost.Tagged<UILabel>(name, "Enchance_Tab_element", root);
		foreach (string name in new[] { "UpgradeMsg", "Wep_Icon_Sprite" })
			WeaponHost.Tagged<UISprite>(name, "Enchance_Tab_element", root);
		foreach (string name in new[] { "SellAndEnchance_Gold_Label", "Charge_Label" })
			WeaponHost.Tagged<UILabel>(name, "Upgrade_UserGold", root);
		WeaponHost.Tagged<UILabel>("Lv_Label", "BaseWeaponSel", root);
		WeaponHost.Tagged<Transform>("UI_Grid_source_base", "UI_Grid_source_base", root);
		WeaponHost.Tagged<Transform>("UpgradeGrid", "UI_Base_Select_Grid", root);
		WeaponHost.Grid(root);
		GameHost.Add<GamePopMgr>("GamePopMgr", root);
		GameHost.Add<BtnSecenLoadManager>("BtnSecenLoadManager", root);
		GameHost.Add<WeaponDetailController>("WeaponDetailController", root);
		GameHost.Add<ScrollWepaonExplain>("ScrollWepaonExplain", root);

		Upgrade_BT_Manager buttons = GameHost.Add<Upgrade_BT_Manager>("UpgradeScene_BT_Manager", root);
		buttons.Anchor_UI_Upgrade_Main = Clip(GameHost.Obj("Anchor_UI_Upgrade_Main", root), "Select_Phase_Active").gameObject;
		buttons.Anchor_UI_Item_Select_Phase = Clip(GameHost.Obj("Anchor_UI_Item_Select_Phase", root), "Select_Phase_InActive").gameObject;
		buttons._Wep_Viwer = GameHost.Obj("_Wep_Viwer", root);
		GameObject managerObj = GameHost.Obj("UpGradeManager", root);
		managerObj.AddComponent<WeaponSlot>();
		buttons.upgradeMrg = managerObj.AddComponent<UpGradManager>();
		// The level holds the two pick lists empty.
		buttons.upgradeMrg.stuffItem = new List<GameObject>();
		buttons.upgradeMrg.sellItem = new List<GameObject>();

		root.SetActive(true);
		EngineHost.Step();
		WeaponHost.NoExceptions();
		return buttons.upgradeMrg;
	}

	/// <summary>
	/// Each phase opens as its animation ends, so a press waits for the phase it leads to.
	/// </summary>
	static void PressAndWait(string name, string phaseObject)
	{
		WeaponHost.Press(name);
		Assert.True(GameHost.Run(() => GameObject.Find(phaseObject) != null, 60));
		EngineHost.Step();
	}

	/// <summary>
	/// The strongest weapon as the base, the others picked by the auto select as its stuff.
	/// </summary>
	static UpGradManager ChooseBaseAndStuff(string job)
	{
		UpGradManager upgrade = OpenUpgrade(job);
		PressAndWait("BT_Target_Box", "Anchor_UI_Item_Select_Phase");
		PressAndWait("BT_Target_Confirm", "Anchor_UI_Upgrade_Main");
		PressAndWait("BT_Source_Box", "Anchor_UI_Item_Select_Phase");
		WeaponHost.Press("BT_AutoSelStuff30");
		PressAndWait("BT_Source_Confirm", "Anchor_UI_Upgrade_Main");
		return upgrade;
	}

	[Fact]
	public void TheBaseAndItsStuffAreSentAndTheResultOpensTheUpgrading()
	{
		UpGradManager upgrade = ChooseBaseAndStuff("WeaponUpgrade");
		Assert.Equal(11, upgrade.BaseItemCard.wepKey);
		Assert.Equal(new[] { 13, 12 }, upgrade.stuffItem.Select(o => o.GetComponent<WeaponCard>().wepKey));
		Assert.Equal("30 G", GameObject.Find("Charge_Label").GetComponent<UILabel>().text);
		Assert.Equal("1,000 G", GameObject.Find("SellAndEnchance_Gold_Label").GetComponent<UILabel>().text);

		WeaponHost.Press("BT_Upgrade_Confirm");
		Assert.True(GameHost.Run(() => EngineHost.LoadedScenes.Contains("UPGRADING")));
		var sent = GameHost.Request(HttpProtocol.Upgrade_Item_req).Data;
		Assert.Equal(new[] { "11", "1001", "2" }, new[] { (string)sent["basewepkey"], (string)sent["basewepidx"], (string)sent["stuffwepcnt"] });
		Assert.Equal(new[] { "13", "12" }, sent["stuffweplist"].AsArray().Select(s => (string)s["wepkey"]));
		WeaponCard result = QueryDataManager.ReciveWeaponCardList.Single();
		Assert.Equal((5, 7, 40, 9), (result.OldLevel, result.LV, result.Totalupgrade_rate, result.upgrade_atk));
		Assert.Equal(new[] { "Event" }, result.AddUpEffect);

		// The upgrading level: the gauge fills to the rate, then on to the bonus rate with its
		// effects, and the reward scene follows.
		EngineHost.Step();
		foreach (string name in new[] { "Anchor_Label", "Anchor_Arrow", "Anchor_text", "Anchor" })
			WeaponHost.Tagged<Transform>(name, "element");
		foreach (string name in new[] { "Experience_NumPersent_Label", "Text_2", "Text_3", "Text_4" })
			WeaponHost.Tagged<UILabel>(name, "element");
		UILabel percent = WeaponHost.Tagged<UILabel>("Experience_Num_Label", "element");
		UILabel effect = WeaponHost.Tagged<UILabel>("Text_1", "element");
		WeaponHost.Tagged<UISprite>("SliderBar", "element");
		UISlider gauge = WeaponHost.Tagged<UISlider>("Experience_gage", "element");
		gauge.gameObject.AddComponent<TweenSlider>();
		GameHost.Obj("Forge_UpgradingRingEff");
		GameHost.Add<CraftingEffCTRL>("CraftingEff");
		GameHost.Add<UpgradeMakingManager>("UpgradeMakingManager");
		Assert.True(GameHost.Run(() => EngineHost.LoadedScenes.Contains("UPGRADREWARD")));
		Assert.Equal("40", percent.text);
		Assert.Equal(0.4f, gauge.sliderValue, 3);
		Assert.Equal("Event", effect.text);
	}

	[Fact]
	public void AnUpgradeRefusedForGoldShowsWhy()
	{
		ChooseBaseAndStuff("WeaponUpgradeRefused");
		WeaponHost.Press("BT_Upgrade_Confirm");
		Assert.True(GameHost.Run(() => GameHost.PopupTexts().Count > 0));

		Assert.Contains(EtcTextManager.GetEtcText(InfoText.LABEL_UPGRADE_NOT_ENOUGH_GOLD), GameHost.PopupTexts());
		Assert.DoesNotContain("UPGRADING", EngineHost.LoadedScenes);
	}
}
