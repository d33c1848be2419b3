/*
 * Drives the great battle weapon bake scene through the test host: each test reaches the scene by
 * the same move from the attack scene, then presses buttons and reads labels, sent requests and
 * the shared QueryDataManager data. BakeScene keeps a fixed order: texts and sheets first, the
 * saved slot set before the move, the finished move before the widgets are built, and the manager
 * added last under an inactive root. Each test's reply set decides the server's answers, and
 * SwitchReplies changes them only for later requests.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The great battle's weapon baking (GREATBATTLE_WEP_SCENE: InventoryEditManager in its great
/// battle mode): the bake info the move from the attack scene reads, baking the set kept in the
/// nine baking slots, its reward, and the bake's refusals.
/// </summary>
public class GreatBattleBakeTests
{
	/// <summary>
	/// The move from the attack scene's weapon button (its request and reply), then the scene as the
	/// level holds it, with weapon 11 kept in the first baking slot from an earlier bake.
	/// </summary>
	static InventoryEditManager BakeScene(string replies)
	{
		// Starting in the attack scene makes the move below the same one its weapon button makes.
		GameHost.BeginWithTexts(replies, SCENE_INFO.GREATBATTLE_ATTACK_SCENE);
		DataManager.MakeGreatBattleWepInfo();
		DataManager.MakeGreatBattleWepNameInfo();
		GPlayer.CharTypeIdx = 20000;
		// Saved before the move so the slot set is already there when the scene reads it: weapon
		// 11 first, then 0, which the bake request later sends unchanged.
		Extensions.SaveUserData("11|0|", "gb");
		MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.GREATBATTLE_WEP_SCENE);
		// The wait covers the scene load, and the extra step lets it settle before the scene is
		// built.
		Assert.True(GameHost.Run(() => EngineHost.LoadedScenes.Contains("GREATBATTLE_WEP_SCENE")));
		EngineHost.Step();

		GameObject root = GameHost.Obj("UIGreatBattleWep");
		// Built inactive so no component wakes before its children exist; SetActive(true) below
		// wakes them all at once.
		root.SetActive(false);
		GameHost.PopUps(root);
		WeaponHost.WepIconPrefab();
		for (int i = 1; i <= 9; i++)
			GameHost.Obj("Icon_Anchor_Slot_0" + i, root);
		for (int i = 1; i <= 3; i++)
			GameHost.Tagged<UISprite>("Ace_" + i, "ace_" + i, root);
		foreach (string name in new[] { "Sort_Name", "Inven_Cur", "Inven_Max" })
			GameHost.Label(name, root);
		GameHost.Tagged<Transform>("UIGrid_Inven", "UI_Inven_Grid", root);
		WeaponHost.Grid(root);
		GameHost.Add<GamePopMgr>("GamePopMgr", root);

		foreach (string name in new[] { "BT_skip", "BT_BackToMain", "BT_Edit_Confirm", "Comment_set", "Question_set", "BT_Question", "BT_1slot", "BT_2slot" })
			GameHost.Tagged(name, "bt_element", root);
		foreach (string name in new[] { "1Slot_none", "2Slot_none", "1Slot_use", "2Slot_use", "Anchor_Ch_Ani1", "Anchor_Ch_Ani2", "loading",
			"exist_Weapon", "none_Weapon", "attribute_fire", "attribute_lightning", "attribute_wind", "GBItem_Anchor", "WepSelecter",
			"Result_Comment1", "Result_Comment2", "UIAni_Stand" })
			GameHost.Tagged(name, "element", root);
		// Each item slot needs an Icon sprite, which picking an item later changes (the first
		// becomes item_cookie).
		GameHost.Add<UISprite>("Icon", root.transform.Search("1Slot_use").gameObject);
		GameHost.Add<UISprite>("Icon", root.transform.Search("2Slot_use").gameObject);
		GameHost.Prefab("Prefabs/Pops/GB_ItemPop", typeof(GreatBattleItemPop));
		for (int i = 1; i <= 12; i++)
			GameHost.Tagged("Q_" + i, "element", root);
		for (int i = 1; i <= 6; i++)
			GameHost.Tagged("face_" + i, "element", root);
		for (int i = 1; i <= 3; i++)
			GameHost.Label("E_Label", GameHost.Tagged("E_" + i, "element", root));
		foreach (string name in new[] { "cost_num2", "minute", "second", "attack", "label_attribute_num", "label_swordname", "Result_WepName1", "Result_WepName2" })
			GameHost.Tagged<UILabel>(name, "element", root);
		GameHost.Tagged<Animation>("UIAni_Run", "element", root);
		GameObject white = GameHost.Tagged("Anchor_white", "element", root);
		white.AddComponent<TweenAlpha>();
		GameHost.Add<UISprite>("White_Sprite", white);

		GreatBattleHost.ChargePrefab("Prefabs/Pops/GB_Charge2");
		GameObject reward = GameHost.Prefab("Prefabs/Pops/GB_Reward", typeof(GreatBattleRewardPop));
		GameHost.Obj("MenuOutBackGround", reward);
		GameHost.Obj("Anchor_Weapon_icon", reward);
		GameHost.Label("Center_label", reward);

		GameObject editorObj = GameHost.Obj("InventoryEditManager", root);
		editorObj.AddComponent<WeaponSlot>();
		// isGreatBattleWep is set before activation because Awake and OnEnable run on
		// SetActive(true); the step afterwards lets Start run before anything is pressed.
		InventoryEditManager editor = editorObj.AddComponent<InventoryEditManager>();
		editor.isGreatBattleWep = true;
		root.SetActive(true);
		EngineHost.Step();
		return editor;
	}

	[Fact]
	public void BakingTheKeptSetWithATicketGivesTheGreatWeaponAndItsReward()
	{
		InventoryEditManager editor = BakeScene("GreatBattleBake");
		Assert.Equal("10", GameHost.Text("cost_num2"));
		Assert.Equal(11, editor.myWeaponSlot.SlotSetList[0][0].wepKey);
		Assert.True(GreatBattleHost.Active("none_Weapon"));

		// A cookie and a drink the player has, from the item sheet.
		GameHost.Press("BT_1slot");
		GameHost.Click("item_9800");
		GameHost.Press("BT_2slot");
		GameHost.Click("item_9810");
		Assert.Equal("item_cookie", GameObject.Find("1Slot_use").GetComponentInChildren<UISprite>().spriteName);
		GameHost.Press("BT_Edit_Confirm");
		// Waiting on the stored attack rather than on the request means both the sent data and the
		// reply's weapon are ready.
		Assert.True(GameHost.Run(() => QueryDataManager.gbWeaponData.greatItemAtk == 6000));
		var sent = GameHost.Request(HttpProtocol.GreatBattle_WepBaking_Req).Data;
		Assert.Equal("9800", (string)sent["cookieitemidx"]);
		Assert.Equal("9810", (string)sent["drinkitemidx"]);
		Assert.Equal("1", (string)sent["ticketype"]);
		Assert.Equal("11", (string)sent["wepinfolist"][0]["wepkey"]);
		Assert.Equal("0", (string)sent["wepinfolist"][1]["wepkey"]);
		// The request carried the same name index the data holds afterwards; the name is looked up
		// in the name sheet, so the test fixes neither.
		int nameIdx = QueryDataManager.gbWeaponData.greatItemNameIdx;
		Assert.Equal(nameIdx.ToString(), (string)sent["greatitemidx"]);
		string name = DataManager.GreatBattleWepNameList.Find(n => n.index == nameIdx).name;

		// The baking talk runs on the player's taps; its end shows the weapon and the reward.
		Assert.True(GameHost.Run(() =>
		{
			// Comment_set is pressed only after bDelayEnd, so each press moves the talk on; the
			// loop stops when the reward popup's Center_label appears, within a bound of 600.
			if (GreatBattleHost.Active("Comment_set") && editor.bDelayEnd)
				GameHost.Press("Comment_set");
			return GameObject.Find("Center_label") != null;
		}, 600));
		Assert.Equal(name, GameHost.Text("Center_label"));
		Assert.True(GreatBattleHost.Active("exist_Weapon"));
		Assert.Equal("6000", GameHost.Text("attack"));
		Assert.Equal("400", GameHost.Text("label_attribute_num"));
		Assert.Equal(name, GameHost.Text("label_swordname"));
		Assert.True(GreatBattleHost.Active("attribute_fire"));
		// The next bake waits for the gas: 10 minutes from the bake.
		Assert.Equal(600, QueryDataManager.gbWepBakingInfo.butanegastime);
		// For the same 600 the minute label reads 09, not 10.
		Assert.Equal("09", GameHost.Text("minute"));
	}

	[Fact]
	public void ABakeWithNoTicketLeftIsRefusedAndLeavesNoWeapon()
	{
		BakeScene("GreatBattleBake");
		// The bake info the move read still comes from GreatBattleBake; only later replies use the
		// refusal set.
		GameHost.SwitchReplies("GreatBattleBakeNoTicket");
		GameHost.Press("BT_Edit_Confirm");
		Assert.True(GameHost.Run(() => GameHost.PopupTexts().Count > 0));

		Assert.Equal("Not enough crafting tickets.", GameHost.PopupTexts().Single());
		// The -1 name index and the empty weapon frame show the refusal left no weapon.
		Assert.Equal(-1, QueryDataManager.gbWeaponData.greatItemNameIdx);
		Assert.True(GreatBattleHost.Active("none_Weapon"));
	}

	[Fact]
	public void WhileTheGasRefillsABakeSpendsAGasCanAndIsRefusedWhenNoneIsLeft()
	{
		// The gas refills for 5 more minutes; one gas can is held.
		BakeScene("GreatBattleBakeGas");
		// Because the gas is still refilling, confirming first opens the charge popup, which shows
		// the one can held.
		GameHost.Press("BT_Edit_Confirm");
		Assert.Equal("1", GameHost.Text("remain_label_num"));
		GameHost.Press("BT_Yes");
		Assert.True(GameHost.Run(() => GameHost.PopupTexts().Count > 0));

		// The ticket bake sent ticketype 1; this bake sends 3, and its refusal leaves the can
		// count at 0.
		Assert.Equal("3", (string)GameHost.Request(HttpProtocol.GreatBattle_WepBaking_Req).Data["ticketype"]);
		Assert.Equal("Not enough gas.", GameHost.PopupTexts().Single());
		Assert.Equal(0, QueryDataManager.gbWepBakingInfo.butanegascnt);
		Assert.Equal(-1, QueryDataManager.gbWeaponData.greatItemNameIdx);
	}
}
