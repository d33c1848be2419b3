/*
 * Drives the upgrade scene through its selection phases and its sell tab. OpenUpgrade moves a run
 * from the lobby into UPGRADE, builds the whole level under an inactive root, gives the phase
 * anchors their animation clips, and activates it so every object exists before the managers wake.
 * ChooseBaseAndStuff and PickToSell press buttons and wait for the phase anchor each press leads
 * to. The tests then confirm an upgrade or a sale, check the request fields and the state after
 * the reply, follow the upgrading level to the reward scene, or check the text of a refusal.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The upgrade scene (UpGradManager, Upgrade_BT_Manager): a base weapon and its stuff weapons are
/// chosen through the selection phases, and the upgrade is sent; weapons tapped in the sell grid
/// are sold.
/// </summary>
public class WeaponUpgradeTests
{
	/// <summary>
	/// Phase changes wait for their animation to end; a 0.3 second clip under the given name gives
	/// each phase a short, real length that Run can step through.
	/// </summary>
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
		// The level's objects are built only after UPGRADE is listed as loaded, as with the other
		// weapon scenes.
		WeaponHost.MoveInto(job, SCENE_INFO.MAIN_LOBBY, SCENE_INFO.UPGRADE);

		GameObject root = GameHost.Obj("UIUpgrade");
		// The root stays inactive while it is built, so no Awake runs until SetActive(true) below,
		// and the managers then find every object.
		root.SetActive(false);
		GameHost.PopUps(root);
		WeaponHost.WepIconPrefab();
		// Added_Mark goes under the WepIcon prefab loaded from Resources, not under root.
		GameHost.Obj("Added_Mark", (GameObject)Resources.Load("Prefabs/WepPrefabs/WepIcon"));
		for (int i = 1; i <= 3; i++)
			GameHost.Obj("Icon_Anchor_Slot_0" + i, root);
		foreach (string name in new[] { "Label_Selected", "Sort_Name", "Inven_Cur", "Inven_Max" })
			GameHost.Label(name, root);
		foreach (string name in new[] { "BT_Target_Box", "BT_Target_Confirm", "BT_Source_Confirm", "BT_Upgrade_Confirm", "BT_Change_Target",
			"BT_Change_Source", "BT_Upgrade_NonConfirm", "UP_UP_Message_Box", "selectedIconB", "RareNoHaveItem", "RareOverNoHaveItem",
			"BT_AutoSelStuff30", "BT_AutoReleaseStuff30", "UIdetail_2d_Panel", "BT_Sell_Tab", "BT_Card_Sell_Confirm" })
			GameHost.Obj(name, root);
		// The sell tab, hidden until its tab button is pressed, and its texts.
		GameObject sellTab = GameHost.Tagged<Transform>("UI_Sell_Tab", "SellTab", root).gameObject;
		// The sell tab's buttons are children of UI_Sell_Tab, the object tagged SellTab.
		foreach (string name in new[] { "BT_Change_SellSource", "BT_Sell_Confirm", "UP_Sell_Message_Box", "BT_Sell_NonConfirm" })
			GameHost.Obj(name, sellTab);
		GameHost.Add<BoxCollider>("BT_SellSource_Box", sellTab);
		// Label_Sourece_01, Label_Sourece_02 and Star_00 are created twice, once tagged
		// Sell_tab_element here and once Enchance_Tab_element below, so each tab finds its own
		// copy by tag.
		foreach (string name in new[] { "Label_Sourece_01", "Label_Sourece_02", "Star_00" })
			GameHost.Tagged<Transform>(name, "Sell_tab_element", root);
		foreach (string name in new[] { "PlayerGold", "Sell_Number", "TotalSellPrice", "Sel_Wep_Sell_Price" })
			GameHost.Tagged<UILabel>(name, "Sell_tab_element", root);
		GameHost.Tagged<UISprite>("Wep_Icon_Sprite", "Sell_tab_element", root);
		foreach (string name in new[] { "Sell_Tab_BG", "Upgrade_Tab_BG" })
			GameHost.Add<UISlicedSprite>(name, root);
		foreach (string name in new[] { "L_Sell", "L_Upgrade" })
			GameHost.Label(name, root);
		GameHost.Add<BoxCollider>("BT_Source_Box", root);
		GameHost.Add<UISprite>("Mark_Sprite", root);
		GameHost.Add<UIPanel>("UI_Tab_Grid", root);
		GameHost.Add<UIGrid>("Card_Selected_Grid", root);
		foreach (string name in new[] { "UI_Target_WepGrid", "UpgradeCount", "Label_Target_01", "Label_Target_02", "Label_Sourece_01",
			"Label_Sourece_02", "Star_00", "BaseItemEmptyBox", "Anchor_BaseIcon", "Show_RareView", "Hide_RareView" })
			GameHost.Tagged<Transform>(name, "Enchance_Tab_element", root);
		foreach (string name in new[] { "Count_Msg_Label", "Select_Item_Count", "TotalNeedGold", "SelWepNeedGold", "Stuff_Player_Gold" })
			GameHost.Tagged<UILabel>(name, "Enchance_Tab_element", root);
		foreach (string name in new[] { "UpgradeMsg", "Wep_Icon_Sprite" })
			GameHost.Tagged<UISprite>(name, "Enchance_Tab_element", root);
		foreach (string name in new[] { "SellAndEnchance_Gold_Label", "Charge_Label" })
			GameHost.Tagged<UILabel>(name, "Upgrade_UserGold", root);
		GameHost.Tagged<UILabel>("Lv_Label", "BaseWeaponSel", root);
		GameHost.Tagged<Transform>("UI_Grid_source_base", "UI_Grid_source_base", root);
		GameHost.Tagged<Transform>("UpgradeGrid", "UI_Base_Select_Grid", root);
		WeaponHost.Grid(root);
		GameHost.Add<GamePopMgr>("GamePopMgr", root);
		GameHost.Add<BtnSecenLoadManager>("BtnSecenLoadManager", root);
		GameHost.Add<WeaponDetailController>("WeaponDetailController", root);
		GameHost.Add<ScrollWepaonExplain>("ScrollWepaonExplain", root);

		Upgrade_BT_Manager buttons = GameHost.Add<Upgrade_BT_Manager>("UpgradeScene_BT_Manager", root);
		// Clip gives the main anchor a Select_Phase_Active clip and the select anchor a
		// Select_Phase_InActive clip.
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
		// One step after activation runs the level's first frame before any button is pressed.
		EngineHost.Step();
		GameHost.NoExceptions();
		return buttons.upgradeMrg;
	}

	/// <summary>
	/// Each phase opens as its animation ends, so a press waits for the phase it leads to.
	/// </summary>
	static void PressAndWait(string name, string phaseObject)
	{
		GameHost.Press(name);
		// Run gets a limit of 60 for the phase object to appear; the extra step then lets the new
		// phase run one frame before the next press.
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
		// Auto select needs no wait; it fills the stuff list within the select phase that is
		// already open.
		GameHost.Press("BT_AutoSelStuff30");
		PressAndWait("BT_Source_Confirm", "Anchor_UI_Upgrade_Main");
		return upgrade;
	}

	[Fact]
	public void TheBaseAndItsStuffAreSentAndTheResultOpensTheUpgrading()
	{
		UpGradManager upgrade = ChooseBaseAndStuff("WeaponUpgrade");
		Assert.Equal(11, upgrade.BaseItemCard.wepKey);
		// Weapon 11 is the base and auto select picks 13 before 12; the request below keeps that
		// order.
		Assert.Equal(new[] { 13, 12 }, upgrade.stuffItem.Select(o => o.GetComponent<WeaponCard>().wepKey));
		Assert.Equal("30 G", GameHost.Text("Charge_Label"));
		Assert.Equal("1,000 G", GameHost.Text("SellAndEnchance_Gold_Label"));

		GameHost.Press("BT_Upgrade_Confirm");
		Assert.True(GameHost.Run(() => EngineHost.LoadedScenes.Contains("UPGRADING")));
		var sent = GameHost.Request(HttpProtocol.Upgrade_Item_req).Data;
		// stuffwepcnt equals the two picks, and the base goes out with both its key 11 and its idx
		// 1001.
		Assert.Equal(new[] { "11", "1001", "2" }, new[] { (string)sent["basewepkey"], (string)sent["basewepidx"], (string)sent["stuffwepcnt"] });
		Assert.Equal(new[] { "13", "12" }, sent["stuffweplist"].AsArray().Select(s => (string)s["wepkey"]));
		WeaponCard result = QueryDataManager.ReciveWeaponCardList.Single();
		// The reply raises weapon 11 from level 5 to 7 with a total rate of 40, which the
		// upgrading level later shows as 40 and as a gauge at 0.4.
		Assert.Equal((11, 5, 7, 40, 9), (result.wepKey, result.OldLevel, result.LV, result.Totalupgrade_rate, result.upgrade_atk));
		Assert.Equal(new[] { "Event" }, result.AddUpEffect);

		// The upgrading level: the gauge fills to the rate, then on to the bonus rate with its
		// effects, and the reward scene follows.
		EngineHost.Step();
		// The UPGRADING level's objects are built only after it is loaded, each with the element
		// tag its manager searches for.
		foreach (string name in new[] { "Anchor_Label", "Anchor_Arrow", "Anchor_text", "Anchor" })
			GameHost.Tagged<Transform>(name, "element");
		foreach (string name in new[] { "Experience_NumPersent_Label", "Text_2", "Text_3", "Text_4" })
			GameHost.Tagged<UILabel>(name, "element");
		UILabel percent = GameHost.Tagged<UILabel>("Experience_Num_Label", "element");
		UILabel effect = GameHost.Tagged<UILabel>("Text_1", "element");
		GameHost.Tagged<UISprite>("SliderBar", "element");
		UISlider gauge = GameHost.Tagged<UISlider>("Experience_gage", "element");
		gauge.gameObject.AddComponent<TweenSlider>();
		GameHost.Obj("Forge_UpgradingRingEff");
		GameHost.Add<CraftingEffCTRL>("CraftingEff");
		GameHost.Add<UpgradeMakingManager>("UpgradeMakingManager");
		// UpgradeMakingManager runs the gauge and the Event effect and then loads UPGRADREWARD;
		// the labels are checked once that scene is listed.
		Assert.True(GameHost.Run(() => EngineHost.LoadedScenes.Contains("UPGRADREWARD")));
		Assert.Equal("40", percent.text);
		// 40 percent as a slider value: 40 / 100 = 0.4, compared to three decimal places.
		Assert.Equal(0.4f, gauge.sliderValue, 3);
		Assert.Equal("Event", effect.text);
	}

	static void Tap(RideGridManager grid, int wepKey)
	{
		// Finds the card by key among the children of the grid tagged UI_Base_Select_Grid; First
		// throws if no card has that key.
		WeaponHost.Tap(grid, GameObject.FindWithTag("UI_Base_Select_Grid").GetComponentsInChildren<WeaponCard>().First(c => c.wepKey == wepKey));
	}

	/// <summary>
	/// The sell tab chosen, the weapon in the active set and two others tapped in the sell grid,
	/// and the picks confirmed into the sell tab.
	/// </summary>
	static UpGradManager PickToSell(string job)
	{
		UpGradManager upgrade = OpenUpgrade(job);
		// Tap works from the UI camera's view of a card's collider, so UICamera.currentCamera is
		// set here and moved to z -50.
		UICamera.currentCamera = GameHost.Add<Camera>("UICamera");
		UICamera.currentCamera.transform.position = new Vector3(0, 0, -50);
		GameHost.Press("BT_Sell_Tab");
		PressAndWait("BT_SellSource_Box", "Anchor_UI_Item_Select_Phase");
		RideGridManager grid = (RideGridManager)Object.FindObjectOfType(typeof(RideGridManager));
		// Weapon 11 is in the active set, so its tap is refused with a popup, and only 12 and 13
		// end up in sellItem.
		foreach (int wepKey in new[] { 11, 12, 13 })
			Tap(grid, wepKey);
		PressAndWait("BT_Card_Sell_Confirm", "Anchor_UI_Upgrade_Main");
		return upgrade;
	}

	[Fact]
	public void WeaponsPickedInTheSellGridAreSoldAndTheInventoryIsReadBack()
	{
		UpGradManager upgrade = PickToSell("WeaponSell");
		Assert.Contains(EtcTextManager.GetEtcText(InfoText.LABEL_UPGRADE_ERR_ACTIVE_SET_WEP_NO_SELL), GameHost.PopupTexts());
		Assert.Equal(new[] { 12, 13 }, upgrade.sellItem.Select(o => o.GetComponent<WeaponCard>().wepKey));
		// Two picked weapons with a total sell price of 15; the charge label repeats it, and the
		// sale takes 1000 gold to 1015.
		Assert.Equal(new[] { "2", "15", "10" }, new[] { GameHost.Text("Sell_Number"), GameHost.Text("TotalSellPrice"), GameHost.Text("Sel_Wep_Sell_Price") });
		Assert.Equal("15 G", GameHost.Text("Charge_Label"));

		GameHost.Press("BT_Sell_Confirm");
		Assert.True(GameHost.Run(() => GPlayer.Gold == 1015));
		var sent = GameHost.Request(HttpProtocol.Item_Sell_Req).Data;
		Assert.Equal("2", (string)sent["sellwepcnt"]);
		Assert.Equal(new[] { "12", "13" }, sent["sellweplist"].AsArray().Select(w => (string)w["wepkey"]));
		// The inventory read back after the sale holds only weapon 11, and the player's weapon
		// count drops to 1.
		Assert.Equal(11, QueryDataManager.ReciveWeaponCardList.Single().wepKey);
		Assert.Equal(1, GPlayer.CurInvenWepCount);
		// The gold label shows the new 1,015 and the charge goes back to 0 G once the picks are
		// sold.
		Assert.Equal(new[] { "1,015 G", "0 G" }, new[] { GameHost.Text("SellAndEnchance_Gold_Label"), GameHost.Text("Charge_Label") });
		Assert.Null(GameObject.Find("BT_Sell_Confirm"));
		Assert.Contains(EtcTextManager.GetEtcText(InfoText.LABEL_SELL_FINSH), GameHost.PopupTexts());
		GameHost.NoExceptions();
	}

	[Fact]
	public void ASaleTheServerRefusesKeepsTheWeaponsAndTheGold()
	{
		UpGradManager upgrade = PickToSell("WeaponSell/Refused");
		GameHost.Press("BT_Sell_Confirm");
		string refused = EtcTextManager.GetEtcText(InfoText.LABEL_SELL_ERR_SELLED);
		Assert.True(GameHost.Run(() => GameHost.PopupTexts().Contains(refused)));
		// A refused sale leaves all three weapons in the received list, the 1000 gold, and both
		// picks still in sellItem.
		Assert.Equal(3, QueryDataManager.ReciveWeaponCardList.Count);
		Assert.Equal((1000, 2), (GPlayer.Gold, upgrade.sellItem.Count));
	}

	[Fact]
	public void AnUpgradeRefusedForGoldShowsWhy()
	{
		// The refused job goes through the same base and stuff selection as the successful
		// upgrade.
		ChooseBaseAndStuff("WeaponUpgradeRefused");
		GameHost.Press("BT_Upgrade_Confirm");
		Assert.True(GameHost.Run(() => GameHost.PopupTexts().Count > 0));

		Assert.Contains(EtcTextManager.GetEtcText(InfoText.LABEL_UPGRADE_NOT_ENOUGH_GOLD), GameHost.PopupTexts());
		// The gold refusal loads no UPGRADING level.
		Assert.DoesNotContain("UPGRADING", EngineHost.LoadedScenes);
	}
}
