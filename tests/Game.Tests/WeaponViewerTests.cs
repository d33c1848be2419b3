using UnityEngine;
using Xunit;

/// <summary>
/// The weapon viewer of the lobby's weapon slots (WeaponViewer with WeaponSlot): a slot's weapon
/// is opened, made the set's ace, and the ace is sent on leaving.
/// </summary>
public class WeaponViewerTests
{
	[Fact]
	public void AWeaponMadeAceInTheViewerIsSentAsTheSetsAce()
	{
		WeaponHost.MoveInto("WeaponViewer", SCENE_INFO.INVENTROYEDIT, SCENE_INFO.MAIN_LOBBY);

		// The lobby's slots and the viewer's prefabs: the popup with its buttons, and the blocker.
		GameHost.PopUps();
		WeaponHost.WepIconPrefab();
		for (int i = 1; i <= 3; i++)
		{
			GameHost.Obj("Icon_Anchor_Slot_0" + i);
			GameHost.Tagged<UISprite>("Ace_" + i, "ace_" + i);
		}
		GameHost.Obj("CenterAnchor");
		GameObject window = GameHost.Prefab("Prefabs/temp/Wep_View_Cam");
		GameHost.Add<Camera>("WepViewerCam", window);
		foreach (string name in new[] { "BT_ExitTo", "BT_SetAce", "Spr_Ace_Mark", "Ace_Notice_Label" })
			GameHost.Obj(name, window);
		foreach (string name in new[] { "BT_Increase", "BT_Decrease" })
			GameHost.Add<UIButton>(name, window);
		GameHost.Add<UISprite>("TransSprite", GameHost.Obj("BT_Trans", window));
		GameHost.Prefab("Prefabs/temp/ViewerBlocker");
		WeaponViewer viewer = GameHost.Add<WeaponViewer>("WeaponViewer");
		viewer.ViewerAnchor = GameHost.Obj("ViewerAnchor");
		viewer.ViewerBlockerAnchor = GameHost.Obj("ViewerBlockerAnchor");
		WeaponSlot slot = GameHost.Add<WeaponSlot>("WeaponSlot");
		slot.wep_viewer = viewer;
		GPlayer.LoadPlayerBasicInfoValue();
		slot.MakeSlotSet(SCENE_INFO.MAIN_LOBBY, false, false, false);
		slot.RegistSlotBtn();
		EngineHost.Step();

		GameHost.Press("Icon_Anchor_Slot_02");
		Assert.True(viewer.isShow);
		Assert.NotNull(GameObject.Find("BT_SetAce"));
		Assert.Null(GameObject.Find("Spr_Ace_Mark"));

		GameHost.Press("BT_SetAce");
		Assert.Equal(CardProperty.ACE_CARD, slot.getCard(1).Ace);
		Assert.Equal(CardProperty.NOT_ACE_CARD, slot.getCard(0).Ace);
		Assert.Equal(1f, GameObject.FindWithTag("ace_2").GetComponent<UISprite>().alpha);
		Assert.NotNull(GameObject.Find("Spr_Ace_Mark"));

		GameHost.Press("BT_ExitTo");
		Assert.True(GameHost.Run(() => !viewer.isShow));
		var sent = GameHost.Request(HttpProtocol.LobbyAceAndSetChange).Data;
		Assert.Equal(new[] { "1", "14" }, new[] { (string)sent["activesetnum"], (string)sent["acewepkey"] });
		Assert.Null(GameObject.Find("BT_ExitTo"));
	}
}
