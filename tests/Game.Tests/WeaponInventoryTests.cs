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
		InventoryEditManager editor = BuildInventoryEdit();
		EngineHost.Step();
		GameHost.NoExceptions();
		return editor;
	}

	/// <summary>The set edit scene's objects, then its Awake.</summary>
	internal static InventoryEditManager BuildInventoryEdit()
	{
		GameObject root = GameHost.Obj("UIInventoryEdit");
		root.SetActive(false);
		GameHost.PopUps(root);
		WeaponHost.WepIconPrefab();

		foreach (string name in new[] { "MarkSprite", "TypeSprite_ko", "TypeSprite_en", "ComboMark_1", "ComboMark_2" })
			GameHost.Tagged<UISprite>(name, "element", root);
		foreach (string name in new[] { "Rating_Anchor_Slot_01", "Rating_Anchor_Slot_02", "Rating_Anchor_Slot_03", "WepA", "WepB", "WepC",
			"Anchor_Player_Sprit", "UIInventoryEdit_2D", "2DChar_Anchor", "SelWepIconAnchor" })
			GameHost.Tagged<Transform>(name, "element", root);
		for (int i = 1; i <= 3; i++)
		{
			GameHost.Obj("Icon_Anchor_Slot_0" + i, root);
			GameHost.Tagged<UISprite>("Ace_" + i, "ace_" + i, root);
		}
		GameHost.Tagged<UILabel>("Cost_Weapon", "UI_Cost_Weapon_Label", root);
		foreach (string name in new[] { "Sort_Name", "Inven_Cur", "Inven_Max" })
			GameHost.Label(name, root);
		GameHost.Obj("MainLobby_Anchor", root);
		GameHost.Obj("CompareCard", root);
		GameHost.Tagged<Transform>("UIGrid_Inven", "UI_Inven_Grid", root);
		foreach (string name in new[] { "BT_Edit_Confirm", "BT_BackToMain", "BT_ChangePet" })
			GameHost.Tagged<Transform>(name, "bt_element", root);

		WeaponHost.Grid(root);
		GameHost.Add<GamePopMgr>("GamePopMgr", root);
		GameHost.Add<BtnSecenLoadManager>("BtnSecenLoadManager", root);

		GameObject editorObj = GameHost.Obj("InventoryEditManager", root);
		editorObj.AddComponent<WeaponSlot>();
		InventoryEditManager editor = editorObj.AddComponent<InventoryEditManager>();
		editor.spritsEditor = GameHost.Add<SpritsEditController>("SpritsEditController", root);
		editor.scrollweptext = GameHost.Add<ScrollWepaonExplain>("ScrollWepaonExplain", root);
		WeaponSelecterController selecter = GameHost.Tagged<WeaponSelecterController>("WepSelecter", "element", root);
		selecter.InvenEditerObj = editorObj;
		UISprite selecterSprite = GameHost.Tagged<UISprite>("WepSelecterSprite", "element", selecter.gameObject);
		selecterSprite.spriteName = "NotAble";
		selecterSprite.gameObject.AddComponent<TweenAlpha>();

		root.SetActive(true);
		return editor;
	}

	[Fact]
	public void TheSetEditShowsTheWeaponsEquipsOneAndSendsTheSets()
	{
		InventoryEditManager editor = OpenInventoryEdit("WeaponInventory");
		Assert.NotNull(GameHost.Request(HttpProtocol.InvenScene_Req));
		Assert.Equal(3, editor.InvenItem.Count);
		Assert.Equal("3", GameHost.Text("Inven_Cur"));
		Assert.Equal("100", GameHost.Text("Inven_Max"));
		WeaponSlot slot = editor.myWeaponSlot;
		Assert.Equal(11, slot.SlotSetList[0][0].wepKey);
		Assert.Equal("1", GameObject.FindWithTag("UI_Cost_Weapon_Label").GetComponent<UILabel>().text);
		Assert.Empty(slot.AdjustComboList);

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
		// Two weapons in the set make the pair combo; one rare weapon is not the two the rare
		// combo wants.
		Assert.Equal(new[] { "Pair Attack" }, slot.AdjustComboList.Select(c => c.name));
		Assert.Equal(1f, GameObject.Find("ComboMark_1").GetComponent<UISprite>().alpha);

		GameHost.Press("BT_Edit_Confirm");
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

		GameHost.Press("BT_Edit_Confirm");
		Assert.Contains("1 (set) \nThe total cost is over the limit.", GameHost.PopupTexts());
		Assert.Null(GameHost.Request(HttpProtocol.Inven_Edit_Update_Req));
	}
}

/// <summary>
/// The host's part the weapon scenes share: the move into a scene, the weapon icon prefab and the
/// sliding card grid.
/// </summary>
static class WeaponHost
{
	/// <summary>
	/// A run that starts in from and moves into scene the way the game does (the scene's own
	/// request and reply), up to the frame the new level is in place.
	/// </summary>
	public static void MoveInto(string job, SCENE_INFO from, SCENE_INFO scene)
	{
		GameHost.BeginWithTexts(job, from);
		MoveSceneCtrl.Instance.ReqSceneMove(scene);
		Assert.True(GameHost.Run(() => EngineHost.LoadedScenes.Contains(scene.ToString())));
		EngineHost.Step();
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

	/// <summary>
	/// NGUI's tap on a card of the sliding grid: a press and release on the grid at the card's
	/// collider, seen from the UI camera.
	/// </summary>
	public static void Tap(RideGridManager grid, WeaponCard card)
	{
		TouchAt(card.CardIcon);
		grid.SendMessage("OnPress", true);
		grid.SendMessage("OnPress", false);
		EngineHost.Step();
	}

	/// <summary>The next touch is at the middle of the box collider of icon.</summary>
	public static void TouchAt(GameObject icon)
	{
		BoxCollider box = icon.GetComponent<BoxCollider>();
		Vector3 at = box.transform.TransformPoint(box.center);
		UICamera.lastTouchPosition = new Vector2(at.x, at.y);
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
