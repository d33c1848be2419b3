/*
 * Tests the friend-profile scene for one waiting player, key 701. MoveToProfile moves into
 * BUDDYPROFILE with a profile request built from the key and checks that it went out. Scene then
 * builds the labels, buttons and anchors FriendProfile looks up, plus the edit-message and yes/no
 * prefabs its dialogs use, and steps once. One test accepts, likes and ends the friendship in
 * turn; the other turns the request down.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Friend profile (BUDDYPROFILE, FriendProfile): the profile the move's request brings, accepting
/// a waiting friend, the like message (an empty one refused), ending the friendship, and turning a
/// waiting request down.
/// </summary>
public class FriendProfileTests
{
	static FriendProfile Scene()
	{
		FriendHost.Labels("element", "PlayerLv", "PlayerName", "SayLable", "cur_friend_cnt", "max_friend_cnt", "LastPlay", "FriendShipLabel",
			"attack", "label_attribute_num", "label_swordname");
		FriendHost.Tagged("element", "none_Weapon", "exist_Weapon", "attribute_fire", "attribute_lightning", "attribute_wind", "GBItem_Anchor",
			"BT_BACK", "BT_BuddyCancel", "BT_Like_WeAre", "BT_BuddyRequest", "BT_Like_Idle", "BT_BuddyRequestCancel", "BT_Like_Offer",
			"BT_BuddyConfirm", "BT_BuddyWaitingCancel", "Anchor_Player_Spirits", "Anchor_BT_IdleFriend", "Anchor_BT_OfferFriend",
			"Anchor_BT_WaitingFriend", "Anchor_BT_WeAreFriend", "Anchor_BuddyStatus", "FriendShipSpr");
		FriendHost.Ui["FriendShipSpr"].AddComponent<UISprite>();
		FriendHost.Ui["BT_BuddyRequest"].AddComponent<UIButton>();
		GameHost.EditMessagePrefab();
		GameHost.YesNoPrefab();
		GameHost.Obj("2DChar_Anchor");
		FriendProfile profile = GameHost.Add<FriendProfile>("FriendProfile");
		profile.char_anchor = FriendHost.Obj("char_anchor");
		profile.UI_User_Profile_01 = FriendHost.Obj("UI_User_Profile_01");
		profile.ToHide = FriendHost.Obj("ToHide");
		profile.LobbyPopupAnchor = FriendHost.Obj("LobbyPopupAnchor");
		EngineHost.Step();
		return profile;
	}

	/// <summary>
	/// The assertion checks for key 701, the key both tests pass.
	/// </summary>
	static void MoveToProfile(int friendKey)
	{
		// The request body is built as a SimpleJSON object with datakey as a string and handed to
		// MakeData with the profile protocol.
		SimpleJSON.JSONClass json = new SimpleJSON.JSONClass();
		json.Add("datakey", friendKey.ToString());
		FriendHost.MoveInto(SCENE_INFO.BUDDYPROFILE, MakeProtocol.MakeData(HttpProtocol.Firend_ProFile_Req, json));
		Assert.Equal("701", (string)GameHost.Request(HttpProtocol.Firend_ProFile_Req).Data["datakey"]);
	}

	[Fact]
	public void WaitingFriendIsAcceptedLikedAndDropped()
	{
		FriendHost.Begin("FriendProfile");
		MoveToProfile(701);
		FirendListData data = QueryDataManager.friendProfileData;
		Assert.Equal(FriendState.WAITING_FRIEND, data.friendState);
		Assert.Equal("Sylph", data.spiriteInfo.name);
		Assert.False(data.isMyFriendMax);

		FriendProfile profile = Scene();
		Assert.Equal("Eve", GameHost.Text("PlayerName"));
		Assert.Equal("Lv. 4", GameHost.Text("PlayerLv"));
		Assert.Equal("3", GameHost.Text("cur_friend_cnt"));
		Assert.True(FriendHost.Ui["Anchor_BT_WaitingFriend"].activeSelf);
		Assert.Equal("Giant Sword", GameHost.Text("label_swordname"));
		Assert.Equal("1200", GameHost.Text("attack"));
		Assert.True(FriendHost.Ui["attribute_lightning"].activeSelf);
		Assert.False(FriendHost.Ui["attribute_fire"].activeSelf);

		// Accepting raises cur_friend_cnt from 3 to 4 and swaps the waiting buttons for the friend
		// ones.
		GameHost.Press("BT_BuddyConfirm");
		Assert.Equal("701", (string)FriendHost.Sent(HttpProtocol.Friend_Waiting_Acceptance_Req)["friendkey"]);
		Assert.Contains("You are now friends.", GameHost.PopupTexts());
		Assert.Equal("4", GameHost.Text("cur_friend_cnt"));
		Assert.True(FriendHost.Ui["Anchor_BT_WeAreFriend"].activeSelf);
		Assert.Equal("Friend", GameHost.Text("FriendShipLabel"));

		// The like box hides the main profile panel while it is open. An empty message is refused
		// before Thanks is sent, and the panel returns after the reply.
		GameHost.Press("BT_Like_WeAre");
		Assert.False(profile.UI_User_Profile_01.activeSelf);
		Assert.Equal("Thanks", (string)FriendHost.RefuseEmptyThenSend(HttpProtocol.Like_Msg_Send_Req, "Thanks")["say"]);
		Assert.Contains("Cheer sent!", GameHost.PopupTexts());
		Assert.True(profile.UI_User_Profile_01.activeSelf);

		// Ending the friendship needs a yes in the dialog. The count then drops from 4 to 2, and
		// the idle buttons replace the friend ones.
		GameHost.Press("BT_BuddyCancel");
		GameHost.AnswerYes();
		Assert.Equal("701", (string)FriendHost.Sent(HttpProtocol.Firend_Cancle_Req)["friendkey"]);
		Assert.Contains("You are no longer friends.", GameHost.PopupTexts());
		Assert.Equal("2", GameHost.Text("cur_friend_cnt"));
		Assert.True(FriendHost.Ui["Anchor_BT_IdleFriend"].activeSelf);
		Assert.False(FriendHost.Ui["Anchor_BT_WeAreFriend"].activeSelf);
	}

	[Fact]
	public void TurningAWaitingRequestDownLeavesThePlayerIdle()
	{
		FriendHost.Begin("FriendProfile");
		MoveToProfile(701);
		Scene();

		// Rejecting also goes through the yes/no dialog and leaves the idle buttons showing
		// instead of the waiting ones.
		GameHost.Press("BT_BuddyWaitingCancel");
		GameHost.AnswerYes();
		Assert.Equal("701", (string)FriendHost.Sent(HttpProtocol.Friend_Waiting_Reject_Req)["friendkey"]);
		Assert.Contains("The request was turned down.", GameHost.PopupTexts());
		Assert.True(FriendHost.Ui["Anchor_BT_IdleFriend"].activeSelf);
		Assert.False(FriendHost.Ui["Anchor_BT_WaitingFriend"].activeSelf);
	}
}
