/*
 * Tests the mail box within one scene. The move loads three mails, the rows, popup prefabs and
 * labels the manager needs are built, and one engine step shows the counts. A single claim then
 * updates one mail. Two claim-all presses follow, first against full-inventory replies and then
 * against normal ones, showing the refusal and then the full take. States reads each mail's reward
 * state, and Claimed collects the mail keys of the one-item requests sent so far.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Mail box (MAIL_SCENE, MailBoxManager): the mails the move asks for, one item taken, all items
/// refused while the inventory is full and then taken, and the box item popup.
/// </summary>
public class FriendMailTests
{
	/// <summary>
	/// Results follow MailDataList order, so index 0 is mail 10 and index 2 is mail 30.
	/// </summary>
	static MailItemRewardState[] States()
	{
		return QueryDataManager.mailSceneData.MailDataList.Select(m => m.rewardState).ToArray();
	}

	/// <summary>The mail keys the claims sent since the server last (re)started.</summary>
	static string[] Claimed(int count)
	{
		// Waits until exactly count one-item requests are recorded, then lets three more frames
		// run before the keys are read and the callers' assertions follow.
		Assert.True(GameHost.Run(() => GameHost.Requests.Count(r => r.Cmd == (int)HttpProtocol.Mail_Box_One_Item_Get_Req) == count));
		EngineHost.RunFrames(3);
		return GameHost.Requests.Where(r => r.Cmd == (int)HttpProtocol.Mail_Box_One_Item_Get_Req).Select(r => (string)r.Data["datakey"]).ToArray();
	}

	/// <summary>
	/// Builds the box item popup prefab and its box-item row prefab with the named children
	/// BoxItemController and ItemStorage look for; the popup is opened later by BT_GoBoxPop.
	/// </summary>
	static void BoxPopup()
	{
		GameObject pop = GameHost.Prefab("Prefabs/Pops/BoxItemPopupWindow", typeof(BoxItemController));
		GameHost.Tagged<UILabel>("Box_HaveGold", "element", pop);
		GameHost.Tagged<UIGrid>("UIGrid_For_Box", "element", pop);
		GameHost.Tagged<UIButton>("BT_BoxOpen", "bt_element", pop);
		GameHost.Obj("Box_LargeAnchor", pop);
		foreach (string name in new[] { "Box_NameLabel", "Box_ExplainLabel", "Box_OpenPriceLabel" })
			GameHost.Label(name, pop);
		GameObject box = GameHost.Prefab("Prefabs/CommUI/UIBase_BoxItem", typeof(ItemStorage), typeof(TweenScale));
		GameHost.Obj("AnchorBoxIcon", box);
		GameHost.Label("HaveCount", box);
		GameHost.Add<UISprite>("SelectedIcon", box);
	}

	[Fact]
	public void MailsAreTakenOneAndAllWithTheFullInventoryRefusalAndTheBoxPopupOpens()
	{
		FriendHost.Begin("FriendMail");
		FriendHost.MoveInto(SCENE_INFO.MAIL_SCENE);
		MailSceneData data = QueryDataManager.mailSceneData;
		Assert.Equal(new[] { 10, 20, 30 }, data.MailDataList.Select(m => m.datakey));
		Assert.Equal(ItemTypeIdx.Weapon, data.MailDataList[1].DataItem.rewardType);
		Assert.Equal(2, data.TotalBoxItemCount);
		Assert.Equal(3, data.TotalMailCount);

		FriendHost.Tagged("bt_element", "BT_MailRecieveAll", "BT_MailRecieveAllNon", "BT_MoveBackScene", "BT_GoBoxPop");
		FriendHost.Labels("element", "Label_Have_BoxCount", "cur_wep", "max_wep", "cur_stuff", "max_stuff");
		FriendHost.Tagged("element", "Anchor_Animation_Parent");
		GameObject row = GameHost.Prefab("Prefabs/CommUI/Base_MailBox", typeof(ItemStorage), typeof(TweenScale), typeof(BoxCollider));
		foreach (string name in new[] { "ItemAnchor", "BoxAnchor", "WeaponAnchor", "SpiriteAnchor" })
			GameHost.Obj(name, row);
		foreach (string name in new[] { "Msg_Label", "Name_Label", "Num_Label", "Recieve_Label", "Recieved_Label" })
			GameHost.Label(name, row);
		GameHost.Prefab("Prefabs/WepPrefabs/WepIcon", typeof(BoxCollider));
		BoxPopup();
		FriendHost.Obj("ClippedView", typeof(UIPanel));
		MailBoxManager mail = GameHost.Add<MailBoxManager>("MailBoxManager");
		mail.grid = GameHost.Add<UIGrid>("UIGrid");
		mail.dragPanel = GameHost.Add<UIDraggablePanel>("DragPanel");
		EngineHost.Step();
		Assert.Equal("10", GameHost.Text("cur_wep"));
		Assert.Equal("1,500", GameHost.Text("cur_stuff"));
		Assert.Equal("/ 100", GameHost.Text("max_wep"));
		Assert.Equal("/100", GameHost.Text("max_stuff"));
		Assert.Equal("2", GameHost.Text("Label_Have_BoxCount"));
		Assert.Equal("Event gift", GameHost.RowText("MailItem_0", "Name_Label"));
		Assert.Equal("x3", GameHost.RowText("MailItem_0", "Num_Label"));

		// The row's reward handler is called directly with the row object. Afterwards mail 10 is
		// taken, the box count goes from 2 to 5, cur_wep goes from 10 to 11, and the row shows its
		// received label.
		mail.SendMessage("OnBtnReward", GameObject.Find("MailItem_0"));
		Assert.Equal(new[] { "10" }, Claimed(1));
		Assert.Equal(new[] { MailItemRewardState.YES_Reward, MailItemRewardState.NO_Reward, MailItemRewardState.NO_Reward }, States());
		Assert.Equal("5", GameHost.Text("Label_Have_BoxCount"));
		Assert.Equal("11", GameHost.Text("cur_wep"));
		Assert.True(GameObject.Find("MailItem_0").transform.Search("Recieved_Label").gameObject.activeSelf);

		// With full-inventory replies both remaining mails, 20 and 30, are requested. Mail 30
		// stays unclaimed, and a popup explains why.
		GameHost.SwitchReplies("FriendMailFull");
		GameHost.Press("BT_MailRecieveAll");
		Assert.Equal(new[] { "20", "30" }, Claimed(2));
		Assert.Contains("Your inventory is full. The item stays in the mail box.", GameHost.PopupTexts());
		Assert.Equal(MailItemRewardState.NO_Reward, States()[2]);

		GameHost.SwitchReplies("FriendMail");
		GameHost.Press("BT_MailRecieveAll");
		// The switch restarted the recorded requests, so the second claim-all again shows exactly
		// 20 and 30 rather than adding to the earlier ones.
		Assert.Equal(new[] { "20", "30" }, Claimed(2));
		Assert.All(States(), s => Assert.Equal(MailItemRewardState.YES_Reward, s));
		// With every mail taken, the inactive claim-all button replaces the active one.
		Assert.True(FriendHost.Ui["BT_MailRecieveAllNon"].activeSelf);
		Assert.False(FriendHost.Ui["BT_MailRecieveAll"].activeSelf);

		// The popup request sets gold to 1234, which the popup shows as 1,234G. The animation
		// anchor behind it is hidden.
		GameHost.Press("BT_GoBoxPop");
		FriendHost.Sent(HttpProtocol.Box_Item_Pop_Req);
		Assert.Equal(1234, GPlayer.Gold);
		Assert.False(FriendHost.Ui["Anchor_Animation_Parent"].activeSelf);
		Assert.Equal("1,234G", GameHost.Text("Box_HaveGold"));
		Assert.Equal("Mystery Box", GameHost.Text("Box_NameLabel"));
		Assert.Equal("x 4", GameHost.RowText("ItemBox_0", "HaveCount"));
	}
}
