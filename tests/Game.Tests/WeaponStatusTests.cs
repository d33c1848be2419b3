/*
 * Tests the status point popup and the spirit editor. OpenStatusEdit starts a run in the explore
 * scene, builds the popup prefab's labels and buttons, seeds the division data, instantiates the
 * popup at seq_3 and feeds it those values, and records what its close event passes in two static
 * fields. Two tests spend points with the plus, minus and all buttons, then see the update sent
 * and the popup closed, or refused and the popup kept. The last opens the set edit through
 * WeaponInventoryTests, picks a spirit in the spirit window and checks its index goes out with the
 * sets.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The status point popup a level-up opens (StatusEditManager) and the spirit editor of the set
/// edit (SpritsEditController).
/// </summary>
public class WeaponStatusTests
{
	/// <summary>
	/// -1 marks that the close event has not fired; both are reset in OpenStatusEdit, since static
	/// fields keep their values from one test to the next.
	/// </summary>
	static int closedStamina, closedSoul;

	/// <summary>
	/// The popup as the explore scene opens it after a level-up: the maximums and the points the
	/// level-up reply gave.
	/// </summary>
	static GameObject OpenStatusEdit(string job)
	{
		GameHost.BeginWithTexts(job, SCENE_INFO.EXPLORE);
		GameHost.Add<TutorialManager>("TutorialManager");
		// Anchor_Explore is listed to be hidden while the popup is open; the first test sees it
		// gone on open and back after close.
		GameHost.Add<GamePopMgr>("GamePopMgr").StateusEditPopHideActiveList.Add(GameHost.Obj("Anchor_Explore"));
		GameObject prefab = GameHost.Prefab("Prefabs/Pops/StatusEditPopupWindow", typeof(StatusEditManager));
		foreach (string name in new[] { "Sta_Num", "Soul_Num", "Point_Label", "Added_Sta_Num", "Added_Soul_Num" })
			GameHost.Label(name, prefab);
		foreach (string name in new[] { "BT_StaminaPlus", "BT_StaminaMinus", "BT_StaminaAll", "BT_SoulPlus", "BT_SoulMinus", "BT_SoulAll" })
			GameHost.Obj(name, prefab);

		// Stamina 20, soul 10 and 3 points: a net one point to stamina and the other two to soul
		// give 21, 12 and 0, the values the first test expects sent.
		QueryDataManager.stateDivInfoData.SetData(20, 10, 3);
		GameObject pop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/StatusEditPopupWindow", PopUpSeq.seq_3);
		StatusEditManager edit = pop.GetComponent<StatusEditManager>();
		edit.SetCurrentStamina(QueryDataManager.stateDivInfoData.Max_Stamina);
		edit.SetCurrentSoul(QueryDataManager.stateDivInfoData.Max_Soul);
		edit.SetCurrentPoint(QueryDataManager.stateDivInfoData.state_Point);
		closedStamina = closedSoul = -1;
		// The handler receives the new maximums; the refused test checks that it never ran by
		// closedStamina still being -1.
		edit.OnEventOnClose += (stamina, soul) => { closedStamina = stamina; closedSoul = soul; };
		EngineHost.Step();
		return pop;
	}

	[Fact]
	public void ThePointsGivenToStaminaAndSoulAreSentAsTheNewMaximums()
	{
		GameObject pop = OpenStatusEdit("WeaponStatus");
		Assert.False(GameObject.Find("Anchor_Explore") != null);
		GameHost.Press("BT_StaminaPlus");
		GameHost.Press("BT_StaminaPlus");
		GameHost.Press("BT_StaminaMinus");
		GameHost.Press("BT_SoulAll");
		// BT_SoulAll spends the two points left after two pluses and one minus on stamina.
		Assert.Equal("0", GameHost.Text("Point_Label"));
		Assert.Equal("1", GameHost.Text("Added_Sta_Num"));
		Assert.Equal("2", GameHost.Text("Added_Soul_Num"));

		pop.SendMessage("msgEditConfirm");
		Assert.True(GameHost.Run(() => closedStamina != -1));
		var sent = GameHost.Request(HttpProtocol.Player_State_Div_Update_Req).Data;
		Assert.Equal(new[] { "21", "12", "0" }, new[] { (string)sent["editmaxstminacnt"], (string)sent["editmaxsoulcnt"], (string)sent["remainstatepoint"] });
		Assert.Equal((21, 12), (closedStamina, closedSoul));
		Assert.NotNull(GameObject.Find("Anchor_Explore"));
		// Point_Label is gone with the popup, so the popup closed once the reply came back.
		Assert.Null(GameObject.Find("Point_Label"));
	}

	[Fact]
	public void ARefusedDivisionKeepsThePopupOpen()
	{
		GameObject pop = OpenStatusEdit("WeaponStatusRefused");
		GameHost.Press("BT_SoulPlus");
		pop.SendMessage("msgEditConfirm");
		Assert.True(GameHost.Run(() => GameHost.PopupTexts().Count > 0));

		Assert.Contains(EtcTextManager.GetEtcText(InfoText.LABEL_STATE_DIV_ERR), GameHost.PopupTexts());
		Assert.Equal(-1, closedStamina);
		// After the refusal the label still shows 2: one of the three points went to soul and the
		// popup kept that state.
		Assert.Equal("2", GameHost.Text("Point_Label"));
	}

	[Fact]
	public void TheSpiritChosenInTheSpiritEditorIsTheOneTheSetsAreSentWith()
	{
		InventoryEditManager editor = WeaponInventoryTests.OpenInventoryEdit("WeaponInventory");
		// A resolution root and a current UI camera are added before the spirit window opens; the
		// set edit built by OpenInventoryEdit has neither.
		GameHost.Add<UpDateResolution>("UI Root (2D)");
		UICamera.currentCamera = GameHost.Add<Camera>("Camera");
		GameObject window = GameHost.Prefab("Prefabs/Pops/SpritsPopupWindow");
		foreach (string name in new[] { "FireTab_BlackBox", "thunTab_BlackBox", "windTab_BlackBox" })
			GameHost.Tagged<UISprite>(name, "element", window);
		GameHost.Tagged<UIGrid>("UIGrid_For_Spirte", "element", window);
		foreach (string name in new[] { "BT_exit", "BT_windTab" })
			GameHost.Tagged<Transform>(name, "bt_element", window);
		GameHost.Obj("SpritsEditerLargeAnchor", window);
		GameHost.Label("SpritsEditerSpritNameLabel", window);
		GameHost.Label("SpritsEditerSpritSkillLabel", window);
		GameObject item = GameHost.Prefab("Prefabs/CommUI/UIBase_Sprits", typeof(ItemStorage), typeof(TweenScale));
		GameHost.Obj("AnchorSpritsIcon", item);
		GameHost.Add<UISprite>("SelectedIcon", item);

		GameHost.Press("BT_ChangePet");
		Assert.Equal("Salamander", GameHost.Text("SpritsEditerSpritNameLabel"));
		// spirite_1 is the second spirit cell the window created; a press and release on it
		// selects it like a tap.
		GameObject second = GameObject.Find("spirite_1");
		second.SendMessage("OnPress", true);
		second.SendMessage("OnPress", false);
		Assert.Equal("Sylph", GameHost.Text("SpritsEditerSpritNameLabel"));
		GameHost.Press("BT_windTab");
		Assert.Equal(1f, GameObject.Find("windTab_BlackBox").GetComponent<UISprite>().alpha);
		GameHost.Press("BT_exit");
		// Selecting the second cell gives index 2, where the untouched set edit in the inventory
		// test sends 1.
		Assert.Equal(2, editor.playerSpirite_Idx);

		GameHost.Press("BT_Edit_Confirm");
		Assert.True(GameHost.Run(() => GameHost.Request(HttpProtocol.Inven_Edit_Update_Req) != null));
		Assert.Equal("2", (string)GameHost.Request(HttpProtocol.Inven_Edit_Update_Req).Data["equipspiriteidx"]);
	}
}
