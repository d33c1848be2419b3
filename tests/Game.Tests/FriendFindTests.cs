/*
 * Drives the find-friend screen through one test. Moving into FINDBUDDY loads three random
 * results, and one engine step lets the manager lay out rows from the built objects. Three presses
 * then act on whatever list the previous step left: request-all, then an ID search that replaces
 * the list, then a search whose switched replies find nobody.
 */
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>
/// Find friend (FINDBUDDY, FindFriendManager): the random search the move brings, the request to
/// all of them (as many as free slots), and the search by ID, found and not found.
/// </summary>
public class FriendFindTests
{
	[Fact]
	public void RandomResultsArriveRequestAllIsCappedAndAnIdSearchFindsOneOrNone()
	{
		FriendHost.Begin("FriendFind");
		QueryDataManager.friendScendData.SetData(28, 30, false, false, false, 0);
		FriendHost.MoveInto(SCENE_INFO.FINDBUDDY);
		Assert.Equal(new[] { "Fay", "Gus", "Hal" }, FriendHost.Names());

		// The buttons and row prefabs are built before the manager is added and stepped, so they
		// exist when it first runs.
		FriendHost.Tagged("bt_element", "BT_TEMPBACK", "BT_EDIT_Confirm", "BT_Find_Buddy", "BT_Edit_List", "BT_RequestBuddyAll");
		foreach (string path in new[] { "Base_FindBuddy", "Base_EditBuddy" })
			FriendHost.Row("Prefabs/CommUI/" + path, "Friend_cur_max_Label", "LV_Label", "Msg_Label", "Name_Label");
		FindFriendManager find = GameHost.Add<FindFriendManager>("FindFriendManager");
		find.grid = GameHost.Add<UIGrid>("UIGrid");
		find.ClippedView = FriendHost.Obj("ClippedView");
		find.GridPanel = find.ClippedView.AddComponent<UIPanel>();
		find.UIEditBuddy_2D = FriendHost.Obj("UIEditBuddy_2D");
		find.UIFindBuddy_2D = FriendHost.Obj("UIFindBuddy_2D");
		find.FindInput = GameHost.Add<UIInput>("FindInput");
		EngineHost.Step();
		Assert.Equal("Lv. 21", GameHost.RowText("friend_2", "LV_Label"));
		Assert.Equal("4/30 people", GameHost.RowText("friend_0", "Friend_cur_max_Label"));

		// Three results arrived, but only keys 801 and 802 are sent, with datacnt 2. This shows
		// the request-all is capped below the result count. The button is hidden afterwards.
		GameHost.Press("BT_RequestBuddyAll");
		JsonNode sent = FriendHost.Sent(HttpProtocol.Find_Friend_AllRequest_Req);
		Assert.Equal("2", (string)sent["datacnt"]);
		Assert.Equal(new[] { "801", "802" }, sent["frirequestlist"].AsArray().Select(f => (string)f["friendkey"]));
		Assert.Contains("Friend requests were sent to everyone.", GameHost.PopupTexts());
		Assert.False(FriendHost.Ui["BT_RequestBuddyAll"].activeSelf);

		find.FindInput.text = "Ivy";
		GameHost.Press("BT_Find_Buddy");
		Assert.Equal("Ivy", (string)FriendHost.Sent(HttpProtocol.Find_Friend_ID_Req)["searchtext"]);
		Assert.Equal(new[] { "Ivy" }, FriendHost.Names());
		Assert.Equal("Ivy", GameHost.RowText("friend_0", "Name_Label"));
		Assert.True(FriendHost.Ui["BT_RequestBuddyAll"].activeSelf);

		// After the switch, the same search gets a reply with no match. The result is a popup, an
		// empty list and a hidden edit-list button.
		GameHost.SwitchReplies("FriendFindNone");
		GameHost.Press("BT_Find_Buddy");
		// Only the request going out matters here; its body is not checked.
		FriendHost.Sent(HttpProtocol.Find_Friend_ID_Req);
		Assert.Contains("No hunter was found.", GameHost.PopupTexts());
		Assert.Empty(FriendHost.Names());
		Assert.False(FriendHost.Ui["BT_Edit_List"].activeSelf);
	}
}
