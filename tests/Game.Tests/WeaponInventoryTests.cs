using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The set edit scene (INVENTROYEDIT): the move from the lobby fetches the player's weapons and
/// sets, a weapon is equipped in the shown set, and the sets are sent back.
/// </summary>
public class WeaponInventoryTests
{
	/// <summary>
	/// The move from the lobby into the set edit (its request and reply), then the scene as the
	/// level holds it, built under an inactive root so every object exists before Awake.
	/// </summary>
	internal static InventoryEditManager OpenInventoryEdit(string job)
	{
		WeaponHost.MoveInto(job, SCENE_INFO.MAIN_LOBBY, SCENE_INFO.INVENTROYEDIT);
		GPlayer.CharTypeIdx = 20000;
		GPlayer.CurrentMaxSoul = 5;
		DataManager.MakeCharInfo();

		GameObject root = GameHost.Obj("UIInventoryEdit");
		root.SetActive(false);
		WeaponHost.PopUps(root);
		WeaponHost.WepIconPrefab();

		foreach (string name in new[] { "MarkSprite", "TypeSprite_ko", "TypeSprite_en", "ComboMark_1", "ComboMark_2" })
			WeaponHost.Tagged<UISprite>(name, "element", root);
		foreach (string name in new[] { "Rating_Anchor_Slot_01", "Rating_Anchor_Slot_02", "Rating_Anchor_Slot_03", "WepA", "WepB", "WepC",
			"Anchor_Player_Sprit", "UIInventoryEdit_2D", "2DChar_Anchor", "SelWepIconAnchor" })
			WeaponHost.Tagged<Transform>(name, "element", root);
		for (int i = 1; i <= 3; i++)
		{
			GameHost.Obj("Icon_Anchor_Slot_0" + i, root);
			WeaponHost.Tagged<UISprite>("Ace_" + i, "ace_" + i, root);
		}
		WeaponHost.Tagged<UILabel>("Cost_Weapon", "UI_Cost_Weapon_Label", root);
		foreach (string name in new[] { "Sort_Name", "Inven_Cur", "Inven_Max" })
			GameHost.Label(name, root);
		GameHost.Obj("MainLobby_Anchor", root);
		GameHost.Obj("CompareCard", root);
		WeaponHost.Tagged<Transform>("UIGrid_Inven", "UI_Inven_Grid", root);
		foreach (string name in new[] { "BT_Edit_Confirm", "BT_BackToMain", "BT_ChangePet" })
			WeaponHost.Tagged<Transform>(name, "bt_element", root);

		WeaponHost.Grid(root);
		GameHost.Add<GamePopMgr>("GamePopMgr", root);
		GameHost.Add<BtnSecenLoadManager>("BtnSecenLoadManager", root);

		GameObject editorObj = GameHost.Obj("InventoryEditManager", root);
		editorObj.AddComponent<WeaponSlot>();
		InventoryEditManager editor = editorObj.AddComponent<InventoryEditManager>();
		editor.spritsEditor = GameHost.Add<SpritsEditController>("SpritsEditController", root);
		editor.scrollweptext = GameHost.Add<ScrollWepaonExplain>("ScrollWepaonExplain", root);
		WeaponSelecterController selecter = WeaponHost.Tagged<WeaponSelecterController>("WepSelecter", "element", root);
		selecter.InvenEditerObj = editorObj;
		UISprite selecterSprite = WeaponHost.Tagged<UISprite>("WepSelecterSprite", "element", selecter.gameObject);
		selecterSprite.spriteName = "NotAble";
		selecterSprite.gameObject.AddComponent<TweenAlpha>();

		root.SetActive(true);
		EngineHost.Step();
		WeaponHost.NoExceptions();
		return editor;
	}

	[Fact]
	public void TheSetEditShowsTheWeaponsEquipsOneAndSendsTheSets()
	{
		InventoryEditManager editor = OpenInventoryEdit("WeaponInventory");
		Assert.NotNull(GameHost.Request(HttpProtocol.InvenScene_Req));
		Assert.Equal(3, editor.InvenItem.Count);
		Assert.Equal("3", GameObject.Find("Inven_Cur").GetComponent<UILabel>().text);
		WeaponSlot slot = editor.myWeaponSlot;
		Assert.Equal(11, slot.SlotSetList[0][0].wepKey);
		Assert.Equal("1", GameObject.FindWithTag("UI_Cost_Weapon_Label").GetComponent<UILabel>().text);

		// The strongest weapon is first in the grid; a tap on it opens the selecter, the selecter
		// dropped on the second slot and clicked equips it there.
		WeaponCard bow = editor.InvenItem[0].GetComponent<WeaponCard>();
		Assert.Equal(12, bow.wepKey);
		((RideGridManager)Object.FindObjectOfType(typeof(RideGridManager))).ClickInvenItemEquip(0);
		editor.WepSelecterAttachSlot(1);
		EngineHost.Step();
		editor.WepSelecterBody.SendMessage("OnClick");
		Assert.Equal(12, slot.SlotSetList[0][1].wepKey);
		Assert.Equal(CardProperty.EQUIPED, bow.isEquiped);
		Assert.Equal("4", GameObject.FindWithTag("UI_Cost_Weapon_Label").GetComponent<UILabel>().text);

		WeaponHost.Press("BT_Edit_Confirm");
		Assert.True(GameHost.Run(() => EngineHost.LoadedScenes.Contains("MAIN_LOBBY")));
		var sent = GameHost.Request(HttpProtocol.Inven_Edit_Update_Req).Data;
		Assert.Equal("1", (string)sent["activesetnum"]);
		Assert.Equal("1", (string)sent["equipspiriteidx"]);
		Assert.Equal(9, sent["wepsetlist"].AsArray().Count);
		Assert.Equal(new[] { "11", "12", "0" }, Enumerable.Range(0, 3).Select(i => (string)sent["wepsetlist"][i]["wepkey"]));
		Assert.Equal("true", (string)sent["wepsetlist"][0]["isace"]);
	}

	[Fact]
	public void ASetOverThePlayersCostIsNotSent()
	{
		InventoryEditManager editor = OpenInventoryEdit("WeaponInventory");
		GPlayer.CurrentMaxSoul = 3;
		((RideGridManager)Object.FindObjectOfType(typeof(RideGridManager))).ClickInvenItemEquip(0);
		editor.WepSelecterAttachSlot(1);
		EngineHost.Step();
		editor.WepSelecterBody.SendMessage("OnClick");

		WeaponHost.Press("BT_Edit_Confirm");
		Assert.Contains("1" + EtcTextManager.GetEtcText(InfoText.LABEL_259) + "\n" + EtcTextManager.GetEtcText(InfoText.COST_OVER), GameHost.PopupTexts());
		Assert.Null(GameHost.Request(HttpProtocol.Inven_Edit_Update_Req));
	}
}

/// <summary>
/// The host's part the weapon scenes share: tagged NGUI objects, presses on buttons, the yes/no
/// popup prefab.
/// </summary>
static class WeaponHost
{
	/// <summary>GameHost.Begin, with the texts the boot scene loads.</summary>
	public static void Begin(string job, SCENE_INFO scene)
	{
		GameHost.Begin(job, scene);
		DataManager.MakeGlobalText(DeviceUtil.GetLanguage());
	}

	/// <summary>An object named name, tagged tag, with a T component.</summary>
	public static T Tagged<T>(string name, string tag, GameObject parent = null) where T : Component
	{
		T c = GameHost.Add<T>(name, parent);
		c.gameObject.tag = tag;
		return c;
	}

	/// <summary>NGUI's press on the active object named name (its onPress delegates), then a frame.</summary>
	public static void Press(string name)
	{
		GameObject go = GameObject.Find(name);
		UIEventListener.Get(go).onPress(go, true);
		EngineHost.Step();
	}

	/// <summary>The yes/no popup prefab the scripts open, with its two buttons and its text.</summary>
	public static void YesNoPrefab()
	{
		GameObject pop = GameHost.Prefab("Prefabs/Pops/CommYesNoMsgPop", typeof(YesNoMsgPop));
		foreach (string name in new[] { "YesNoMsgPop_Confirm", "YesNoMsgPop_Exit" })
			GameHost.Obj(name, pop);
		GameHost.Label("YesNoMsgPop_Label_label", pop);
	}

	/// <summary>
	/// A run that starts in from and moves into scene the way the game does (the scene's own
	/// request and reply), up to the frame the new level is in place.
	/// </summary>
	public static void MoveInto(string job, SCENE_INFO from, SCENE_INFO scene)
	{
		Begin(job, from);
		MoveSceneCtrl.Instance.ReqSceneMove(scene);
		Assert.True(GameHost.Run(() => EngineHost.LoadedScenes.Contains(scene.ToString())));
		EngineHost.Step();
	}

	/// <summary>Nothing the scene's scripts ran threw (the engine logs what they throw).</summary>
	public static void NoExceptions()
	{
		string thrown = string.Join("\n", EngineHost.Logs.FindAll(l => l.StartsWith("Exception")));
		Assert.True(thrown == "", thrown);
	}

	/// <summary>The popup layers of a scene, after a scene load cleared them.</summary>
	public static void PopUps(GameObject parent = null)
	{
		for (int i = 1; i <= 4; i++)
			GameHost.Obj("PopUp_" + i, parent);
	}

	/// <summary>The weapon icon prefab cards are drawn with: its equip mark, stats and picture anchor.</summary>
	public static void WepIconPrefab()
	{
		GameObject icon = GameHost.Prefab("Prefabs/WepPrefabs/WepIcon", typeof(BoxCollider));
		GameHost.Add<UISprite>("wep_Choice", icon);
		GameHost.Obj("wepStatus", icon);
		GameHost.Obj("Picture", GameHost.Obj("WepIconAnchor", icon));
		foreach (string name in new[] { "Atk", "HP", "LV" })
			GameHost.Label(name, icon);
		GameHost.Prefab("Prefabs/UI/wep_info_limit", typeof(UILabel));
		GameHost.Prefab("Prefabs/UI/Scroll_Label_base_inventroy", typeof(UILabel));
	}

	/// <summary>The sliding card grid (RideGridManager) with its panel, drag panel, grid, title and scroll bar.</summary>
	public static RideGridManager Grid(GameObject parent = null)
	{
		RideGridManager grid = GameHost.Add<RideGridManager>("Grid", parent);
		grid.gameObject.AddComponent<BoxCollider>();
		grid.ClipedView = grid.gameObject.AddComponent<UIPanel>();
		grid.dragPanel = grid.gameObject.AddComponent<UIDraggablePanel>();
		grid.myGrid = grid.gameObject.AddComponent<UIGrid>();
		grid.titleLabel = GameHost.Label("Title", grid.gameObject);
		GameHost.Add<UIScrollBar>("UIScrollBar_For_Grid", parent);
		return grid;
	}
}
