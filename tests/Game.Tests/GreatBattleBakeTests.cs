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
		WeaponHost.Begin(replies, SCENE_INFO.GREATBATTLE_ATTACK_SCENE);
		DataManager.MakeGreatBattleWepInfo();
		DataManager.MakeGreatBattleWepNameInfo();
		GPlayer.CharTypeIdx = 20000;
		QueryDataManager.gbWeaponData.ResetData();
		Extensions.SaveUserData("11|0|", "gb");
		MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.GREATBATTLE_WEP_SCENE);
		Assert.True(GameHost.Run(() => EngineHost.LoadedScenes.Contains("GREATBATTLE_WEP_SCENE")));
		EngineHost.Step();

		GameObject root = GameHost.Obj("UIGreatBattleWep");
		root.SetActive(false);
		WeaponHost.PopUps(root);
		WeaponHost.WepIconPrefab();
		for (int i = 1; i <= 9; i++)
			GameHost.Obj("Icon_Anchor_Slot_0" + i, root);
		for (int i = 1; i <= 3; i++)
			WeaponHost.Tagged<UISprite>("Ace_" + i, "ace_" + i, root);
		foreach (string name in new[] { "Sort_Name", "Inven_Cur", "Inven_Max" })
			GameHost.Label(name, root);
		WeaponHost.Tagged<Transform>("UIGrid_Inven", "UI_Inven_Grid", root);
		WeaponHost.Grid(root);
		GameHost.Add<GamePopMgr>("GamePopMgr", root);

		foreach (string name in new[] { "BT_skip", "BT_BackToMain", "BT_Edit_Confirm", "Comment_set", "Question_set", "BT_Question" })
			GreatBattleHost.El(name, root, "bt_element");
		foreach (string name in new[] { "1Slot_none", "2Slot_none", "1Slot_use", "2Slot_use", "Anchor_Ch_Ani1", "Anchor_Ch_Ani2", "loading",
			"exist_Weapon", "none_Weapon", "attribute_fire", "attribute_lightning", "attribute_wind", "GBItem_Anchor", "WepSelecter",
			"Result_Comment1", "Result_Comment2", "UIAni_Stand" })
			GreatBattleHost.El(name, root);
		for (int i = 1; i <= 12; i++)
			GreatBattleHost.El("Q_" + i, root);
		for (int i = 1; i <= 6; i++)
			GreatBattleHost.El("face_" + i, root);
		for (int i = 1; i <= 3; i++)
			GameHost.Label("E_Label", GreatBattleHost.El("E_" + i, root));
		foreach (string name in new[] { "cost_num2", "minute", "second", "attack", "label_attribute_num", "label_swordname", "Result_WepName1", "Result_WepName2" })
			GreatBattleHost.El<UILabel>(name, root);
		GreatBattleHost.El<Animation>("UIAni_Run", root);
		GameObject white = GreatBattleHost.El("Anchor_white", root);
		white.AddComponent<TweenAlpha>();
		GameHost.Add<UISprite>("White_Sprite", white);

		GreatBattleHost.ChargePrefab("Prefabs/Pops/GB_Charge2");
		GameObject reward = GameHost.Prefab("Prefabs/Pops/GB_Reward", typeof(GreatBattleRewardPop));
		GameHost.Obj("MenuOutBackGround", reward);
		GameHost.Obj("Anchor_Weapon_icon", reward);
		GameHost.Label("Center_label", reward);

		GameObject editorObj = GameHost.Obj("InventoryEditManager", root);
		editorObj.AddComponent<WeaponSlot>();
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
		Assert.Equal("10", GreatBattleHost.Text("cost_num2"));
		Assert.Equal(11, editor.myWeaponSlot.SlotSetList[0][0].wepKey);
		Assert.True(GreatBattleHost.Active("none_Weapon"));

		GreatBattleHost.Press("BT_Edit_Confirm");
		Assert.True(GameHost.Run(() => QueryDataManager.gbWeaponData.greatItemAtk == 6000));
		var sent = GameHost.Request(HttpProtocol.GreatBattle_WepBaking_Req).Data;
		Assert.Equal("1", (string)sent["ticketype"]);
		Assert.Equal("11", (string)sent["wepinfolist"][0]["wepkey"]);
		Assert.Equal("0", (string)sent["wepinfolist"][1]["wepkey"]);
		int nameIdx = QueryDataManager.gbWeaponData.greatItemNameIdx;
		Assert.Equal(nameIdx.ToString(), (string)sent["greatitemidx"]);
		string name = DataManager.GreatBattleWepNameList.Find(n => n.index == nameIdx).name;

		// The baking talk runs on the player's taps; its end shows the weapon and the reward.
		Assert.True(GameHost.Run(() =>
		{
			if (GreatBattleHost.Active("Comment_set") && editor.bDelayEnd)
				GreatBattleHost.Press("Comment_set");
			return GameObject.Find("Center_label") != null;
		}, 600));
		Assert.Equal(name, GreatBattleHost.Text("Center_label"));
		Assert.True(GreatBattleHost.Active("exist_Weapon"));
		Assert.Equal("6000", GreatBattleHost.Text("attack"));
		Assert.Equal("400", GreatBattleHost.Text("label_attribute_num"));
		Assert.Equal(name, GreatBattleHost.Text("label_swordname"));
		Assert.True(GreatBattleHost.Active("attribute_fire"));
		// The next bake waits for the gas: 10 minutes from the bake.
		Assert.Equal(600, QueryDataManager.gbWepBakingInfo.butanegastime);
		Assert.Equal("09", GreatBattleHost.Text("minute"));
	}

	[Fact]
	public void ABakeWithNoTicketLeftIsRefusedAndLeavesNoWeapon()
	{
		BakeScene(GreatBattleHost.WithReply("GreatBattleBake", HttpProtocol.GreatBattle_WepBaking_Req, "{\"status\":401,\"data\":{\"ticketype\":1}}"));
		GreatBattleHost.Press("BT_Edit_Confirm");
		Assert.True(GameHost.Run(() => GameHost.PopupTexts().Count > 0));

		Assert.Equal("Not enough crafting tickets.", GameHost.PopupTexts().Single());
		Assert.Equal(-1, QueryDataManager.gbWeaponData.greatItemNameIdx);
		Assert.True(GreatBattleHost.Active("none_Weapon"));
	}

	[Fact]
	public void WhileTheGasRefillsABakeSpendsAGasCanAndIsRefusedWhenNoneIsLeft()
	{
		// The gas refills for 5 more minutes; one gas can is held.
		BakeScene("GreatBattleBakeGas");
		GreatBattleHost.Press("BT_Edit_Confirm");
		Assert.Equal("1", GreatBattleHost.Text("remain_label_num"));
		GreatBattleHost.Press("BT_Yes");
		Assert.True(GameHost.Run(() => GameHost.PopupTexts().Count > 0));

		Assert.Equal("3", (string)GameHost.Request(HttpProtocol.GreatBattle_WepBaking_Req).Data["ticketype"]);
		Assert.Equal("Not enough gas.", GameHost.PopupTexts().Single());
		Assert.Equal(0, QueryDataManager.gbWepBakingInfo.butanegascnt);
		Assert.Equal(-1, QueryDataManager.gbWeaponData.greatItemNameIdx);
	}
}
