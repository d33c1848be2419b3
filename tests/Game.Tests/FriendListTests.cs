/*
 * Tests the friend-list scene through its tabs. Each test resets the static state to the friend
 * list and moves into BUDDYLIST. Scene then builds the labels, buttons, row prefabs and panels the
 * manager is wired to, and steps the engine once so it draws. The first test walks the request and
 * waiting tabs, deleting one row in each through DeleteFirstRow. The second opens the cheer-all
 * message box.
 */
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>
/// Friend list (BUDDYLIST, FriendListManager): the list the move brings, the request and waiting
/// tabs with their edit confirms, and the cheer to every friend.
/// </summary>
public class FriendListTests
{
	/// <summary>
	/// Returns the manager after one engine step, so labels such as CurFriendMinMax already show
	/// the loaded list when callers assert on them.
	/// </summary>
	static FriendListManager Scene()
	{
		FriendHost.Labels("element", "CurFriendMinMax");
		FriendHost.Tagged("element", "_IconBuddy", "_IconWait", "RequestListTab", "WaitListTab", "FriendListTab",
			"FriendList_Selected", "Request_Selected", "Waiting_Selected", "CheerRewardNotice", "CheerRewardNoticeLabel");
		FriendHost.Tagged("bt_element", "BT_Edit_Msg", "BT_FindFriend", "BT_RequestEditList", "BT_RequestEditConfirm", "BT_WaitingEditList",
			"BT_WaitingEdit_Confirm", "BT_BuddyRequest", "BT_MyBuddy", "BT_WaitingBuddy", "BT_MoveBackScene");
		foreach (string path in new[] { "Base_BuddyList", "Base_RequestBuddy", "Base_EditBuddy" })
			FriendHost.Row("Prefabs/CommUI/" + path, "Spr_Friend_point", "Friend_cur_max_Label", "LV_Label", "Msg_Label", "Name_Label", "Time_Label");
		GameHost.EditMessagePrefab();
		FriendListManager list = GameHost.Add<FriendListManager>("FriendListManager");
		list.grid = GameHost.Add<UIGrid>("UIGrid");
		list.ClippedView = FriendHost.Obj("ClippedView");
		list.GridPanel = list.ClippedView.AddComponent<UIPanel>();
		list.BuddyBadge = FriendHost.Obj("BuddyBadge", typeof(TweenScale));
		list.BuddyWait = FriendHost.Obj("BuddyWait", typeof(TweenScale));
		list.PannelWindow = FriendHost.Obj("PannelWindow");
		list.UI_BuddyList = FriendHost.Obj("UI_BuddyList");
		list.LobbyPopupAnchor = FriendHost.Obj("LobbyPopupAnchor");
		EngineHost.Step();
		return list;
	}

	/// <summary>Marks the first row in edit mode, waits for it to slide out, and confirms.</summary>
	static void DeleteFirstRow(string editButton, string confirmButton)
	{
		GameHost.Press(editButton);
		GameHost.Click("friend_0");
		EngineHost.RunSeconds(0.5f);
		GameHost.Press(confirmButton);
	}

	[Fact]
	public void ListArrivesWithTheMoveAndEditedTabsDropWhatTheServerTookOrKeepItOnARefusal()
	{
		FriendHost.Begin("FriendList");
		// The state is a static field, so it keeps its value between tests in the same process and
		// is set here before every move.
		FriendListManager.state = FriendListState.FirendList;
		FriendHost.MoveInto(SCENE_INFO.BUDDYLIST);
		Assert.Equal(new[] { "Ann", "Bob" }, FriendHost.Names());
		Assert.Equal(2, GPlayer.CurrentFriendCnt);

		Scene();
		// The count label reflects the two loaded friends, Ann and Bob. With this state the wait
		// icon shows and the friend icon does not.
		Assert.Equal("2 / 30", GameHost.Text("CurFriendMinMax"));
		Assert.Equal("Bob", GameHost.RowText("friend_1", "Name_Label"));
		Assert.Equal("today", GameHost.RowText("friend_0", "Time_Label"));
		Assert.Equal("You got 50 battle points.", GameHost.Text("CheerRewardNoticeLabel"));
		Assert.True(FriendHost.Ui["_IconWait"].activeSelf);
		Assert.False(FriendHost.Ui["_IconBuddy"].activeSelf);

		GameHost.Press("BT_MyBuddy");
		FriendHost.Sent(HttpProtocol.Friend_Request_Scene_Req);
		Assert.Equal(new[] { "Cid", "Dan" }, FriendHost.Names());
		// Deleting Cid sends one entry, key 601. The tab keeps only Dan, and the state returns to
		// the request view.
		DeleteFirstRow("BT_RequestEditList", "BT_RequestEditConfirm");
		JsonNode sent = FriendHost.Sent(HttpProtocol.Friend_Request_Edit_Confirm_Req);
		Assert.Equal("1", (string)sent["datacnt"]);
		Assert.Equal("601", (string)sent["requestdellist"][0]["friendkey"]);
		Assert.Equal(new[] { "Dan" }, FriendHost.Names());
		Assert.Equal("Dan", GameHost.RowText("friend_0", "Name_Label"));
		Assert.Equal(FriendListState.FriendRequestList_View, FriendListManager.state);

		GameHost.Press("BT_WaitingBuddy");
		FriendHost.Sent(HttpProtocol.Friend_Waiting_Scene_Req);
		Assert.Equal(new[] { "Eve" }, FriendHost.Names());
		// This waiting delete gets a refusing reply: the error popup shows, Eve stays in the list,
		// and the state remains in waiting-list edit.
		DeleteFirstRow("BT_WaitingEditList", "BT_WaitingEdit_Confirm");
		Assert.Equal("701", (string)FriendHost.Sent(HttpProtocol.Friend_Waiting_Edit_Confirm_Req)["requestdellist"][0]["friendkey"]);
		Assert.Contains("Something went wrong. Please try again.", GameHost.PopupTexts());
		Assert.Equal(new[] { "Eve" }, FriendHost.Names());
		Assert.Equal(FriendListState.FriendWaitingList_Edit, FriendListManager.state);
	}

	[Fact]
	public void CheerAllRefusesAnEmptyMessageThenSendsItToEveryFriend()
	{
		FriendHost.Begin("FriendList");
		FriendListManager.state = FriendListState.FirendList;
		FriendHost.MoveInto(SCENE_INFO.BUDDYLIST);
		FriendListManager list = Scene();

		// Opening the message box hides the list panel. RefuseEmptyThenSend covers an empty submit
		// before sending Go team, and the request carries both friend keys, 501 and 502.
		GameHost.Press("BT_Edit_Msg");
		Assert.False(list.UI_BuddyList.activeSelf);
		JsonNode sent = FriendHost.RefuseEmptyThenSend(HttpProtocol.All_Cheer_Msg_Send_Req, "Go team");
		Assert.Equal("Go team", (string)sent["say"]);
		Assert.Equal(new[] { "501", "502" }, sent["frirequestlist"].AsArray().Select(f => (string)f["friendkey"]));
		Assert.Contains("Cheer sent! You got 20 stuff points.", GameHost.PopupTexts());
		// The list panel is visible again once the cheer reply's popup has shown.
		Assert.True(list.UI_BuddyList.activeSelf);
	}
}
