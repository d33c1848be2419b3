using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The box window of the mail scene (BoxItemController): the box list the mail scene read, and
/// opening a box.
/// </summary>
public class WeaponBoxTests
{
	static BoxItemController OpenBoxWindow(int gold, int haveCnt)
	{
		WeaponHost.Begin("WeaponBox", SCENE_INFO.MAIL_SCENE);
		DataManager.MakeItemSheetInfo();
		GPlayer.Gold = gold;
		QueryDataManager.mailSceneData.TotalBoxItemCount = haveCnt;
		foreach (string name in new[] { "BT_BoxBACK", "BT_BoxOpen" })
			WeaponHost.Tagged<UIButton>(name, "bt_element");
		WeaponHost.Tagged<UILabel>("Box_HaveGold", "element");
		WeaponHost.Tagged<UIGrid>("UIGrid_For_Box", "element").cellWidth = 120;
		GameHost.Obj("Box_LargeAnchor");
		foreach (string name in new[] { "Box_NameLabel", "Box_ExplainLabel", "Box_OpenPriceLabel" })
			GameHost.Label(name);
		GameObject cell = GameHost.Prefab("Prefabs/CommUI/UIBase_BoxItem", typeof(ItemStorage), typeof(TweenScale));
		GameHost.Obj("AnchorBoxIcon", cell);
		GameHost.Label("HaveCount", cell);
		GameHost.Add<UISprite>("SelectedIcon", cell);
		WeaponHost.YesNoPrefab();
		GameHost.Label("Center_label", GameHost.Prefab("Prefabs/Pops/RewardPopUpB", typeof(MsgPop)));

		BoxItemController box = GameHost.Add<BoxItemController>("BoxItemPopupWindow");
		// The mail scene's reply reader makes the list: box idx, how many the player has, the price.
		box.MakePop(new List<BoxItemPopData> { new BoxItemPopData(9000, haveCnt, 100) }, null);
		EngineHost.Step();
		return box;
	}

	[Fact]
	public void OpeningABoxPaysItsPriceAddsTheGoldRewardAndCountsTheBoxDown()
	{
		OpenBoxWindow(1000, 2);
		Assert.Equal("Mystery Box", GameObject.Find("Box_NameLabel").GetComponent<UILabel>().text);
		Assert.Equal("100G", GameObject.Find("Box_OpenPriceLabel").GetComponent<UILabel>().text);
		Assert.Equal("x 2", GameObject.Find("HaveCount").GetComponent<UILabel>().text);

		WeaponHost.Press("BT_BoxOpen");
		WeaponHost.Press("YesNoMsgPop_Confirm");
		Assert.True(GameHost.Run(() => GameHost.Request(HttpProtocol.BOx_Item_Open_Req) != null && GPlayer.Gold != 1000));

		Assert.Equal("9000", (string)GameHost.Request(HttpProtocol.BOx_Item_Open_Req).Data["boxidx"]);
		Assert.Equal(1000 - 100 + 50, GPlayer.Gold);
		Assert.Equal("950G", GameObject.Find("Box_HaveGold").GetComponent<UILabel>().text);
		Assert.Equal("x 1", GameObject.Find("HaveCount").GetComponent<UILabel>().text);
		Assert.Equal(1, QueryDataManager.mailSceneData.TotalBoxItemCount);
		Assert.Equal("Gold x 50", GameObject.Find("Center_label").GetComponent<UILabel>().text);
	}

	[Fact]
	public void ABoxThePlayerCannotPayForIsNotOpened()
	{
		OpenBoxWindow(50, 1);
		WeaponHost.Press("BT_BoxOpen");
		EngineHost.RunFrames(5);

		Assert.Contains(EtcTextManager.GetEtcText(InfoText.NOT_ENOUGH_GOLD), GameHost.PopupTexts());
		Assert.Null(GameObject.Find("YesNoMsgPop_Confirm"));
		Assert.Empty(GameHost.Requests);
	}
}
