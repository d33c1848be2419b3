/*
 * Drives the mail scene's box window through the game host. OpenBoxWindow starts a run in the mail
 * scene, sets the player's gold and box count, builds every label, button, grid and prefab the
 * controller looks up by name or tag, hands it a one-entry box list and steps one frame. The first
 * test opens the box with enough gold and checks the request, the gold arithmetic, the labels and
 * the stored count. The second starts below the price and checks that only a popup text appears,
 * with no confirm dialog and no request.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The box window of the mail scene (BoxItemController): the box list the mail scene read, and
/// opening a box.
/// </summary>
public class WeaponBoxTests
{
	/// <summary>
	/// gold and haveCnt seed both the player state and the single list entry, so the window and
	/// QueryDataManager start from the same box count.
	/// </summary>
	static BoxItemController OpenBoxWindow(int gold, int haveCnt)
	{
		GameHost.BeginWithTexts("WeaponBox", SCENE_INFO.MAIL_SCENE);
		DataManager.MakeItemSheetInfo();
		GPlayer.Gold = gold;
		QueryDataManager.mailSceneData.TotalBoxItemCount = haveCnt;
		foreach (string name in new[] { "BT_BoxBACK", "BT_BoxOpen" })
			GameHost.Tagged<UIButton>(name, "bt_element");
		GameHost.Tagged<UILabel>("Box_HaveGold", "element");
		GameHost.Tagged<UIGrid>("UIGrid_For_Box", "element").cellWidth = 120;
		GameHost.Obj("Box_LargeAnchor");
		foreach (string name in new[] { "Box_NameLabel", "Box_ExplainLabel", "Box_OpenPriceLabel" })
			GameHost.Label(name);
		// The box cell prefab, with the HaveCount label and SelectedIcon sprite under it; the
		// tests read HaveCount for the shown count.
		GameObject cell = GameHost.Prefab("Prefabs/CommUI/UIBase_BoxItem", typeof(ItemStorage), typeof(TweenScale));
		GameHost.Obj("AnchorBoxIcon", cell);
		GameHost.Label("HaveCount", cell);
		GameHost.Add<UISprite>("SelectedIcon", cell);
		GameHost.YesNoPrefab();
		GameHost.Label("Center_label", GameHost.Prefab("Prefabs/Pops/RewardPopUpB", typeof(MsgPop)));

		BoxItemController box = GameHost.Add<BoxItemController>("BoxItemPopupWindow");
		// The mail scene's reply reader makes the list: box idx, how many the player has, the price.
		box.MakePop(new List<BoxItemPopData> { new BoxItemPopData(9000, haveCnt, 100) }, null);
		// One step lets the window run its frame code, so the name, price and count labels are set
		// before they are read.
		EngineHost.Step();
		return box;
	}

	[Fact]
	public void OpeningABoxPaysItsPriceAddsTheGoldRewardAndCountsTheBoxDown()
	{
		OpenBoxWindow(1000, 2);
		Assert.Equal("Mystery Box", GameHost.Text("Box_NameLabel"));
		Assert.Equal("100G", GameHost.Text("Box_OpenPriceLabel"));
		Assert.Equal("x 2", GameHost.Text("HaveCount"));

		GameHost.Press("BT_BoxOpen");
		GameHost.AnswerYes();
		// Run polls frames until the open request exists and the gold has moved off 1000, so the
		// reply has been applied before the checks below.
		Assert.True(GameHost.Run(() => GameHost.Request(HttpProtocol.BOx_Item_Open_Req) != null && GPlayer.Gold != 1000));

		Assert.Equal("9000", (string)GameHost.Request(HttpProtocol.BOx_Item_Open_Req).Data["boxidx"]);
		// Worked through: 1000 gold, minus the 100 price, plus the 50 gold reward gives 950, which
		// Box_HaveGold shows as 950G.
		Assert.Equal(1000 - 100 + 50, GPlayer.Gold);
		Assert.Equal("950G", GameHost.Text("Box_HaveGold"));
		Assert.Equal("x 1", GameHost.Text("HaveCount"));
		Assert.Equal(1, QueryDataManager.mailSceneData.TotalBoxItemCount);
		Assert.Equal("Gold x 50", GameHost.Text("Center_label"));
	}

	[Fact]
	public void ABoxThePlayerCannotPayForIsNotOpened()
	{
		// 50 gold is below the 100 price of the single box entry.
		OpenBoxWindow(50, 1);
		GameHost.Press("BT_BoxOpen");
		EngineHost.RunFrames(5);

		Assert.Contains(EtcTextManager.GetEtcText(InfoText.NOT_ENOUGH_GOLD), GameHost.PopupTexts());
		Assert.Null(GameObject.Find("YesNoMsgPop_Confirm"));
		// No request at all: the refusal comes before the yes/no dialog and before anything is
		// sent.
		Assert.Empty(GameHost.Requests);
	}
}
