/*
 * Tests the player's own profile and then the cheer history reached from it, in one flow. Moving
 * into USER_PROFILE fills the profile data. The labels and buttons ProfileSceneMgr reads are
 * built, with GamePopMgr and BtnSecenLoadManager beside it, and one step shows the data. Pressing
 * BT_CheerHistory loads the CHEERHISTORY scene and its list, whose rows are then built for
 * CheerHistoryManager before the delete checks.
 */
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>
/// My profile (USER_PROFILE, ProfileSceneMgr) and cheer history (CHEERHISTORY,
/// CheerHistoryManager): the profile the move asks for, the move on to the history, and deleting
/// one message and then all of them.
/// </summary>
public class FriendMyProfileTests
{
	[Fact]
	public void ProfileShowsTheReplyAndTheHistoryDeletesOneMessageThenAll()
	{
		FriendHost.Begin("FriendMyProfile");
		FriendHost.MoveInto(SCENE_INFO.USER_PROFILE);
		PlayerProfileSceneData data = QueryDataManager.playerProfileData;
		Assert.Equal(1003, data.WeaponInfo.uniq_idx);
		Assert.Equal("Salamander", data.spiriteInfo.name);
		Assert.Equal("http://vip.example/info", GPlayer.VipInfo_Url);

		foreach (string name in new[] { "Lv_", "Exp_", "Msg_Label", "Name_", "Current_Buddy_Label", "Max_Buddy_Label" })
			GameHost.Label(name);
		FriendHost.Labels("element", "attack", "label_attribute_num", "label_swordname");
		FriendHost.Tagged("element", "Sprite_Grade", "none_Weapon", "exist_Weapon", "attribute_fire", "attribute_lightning", "attribute_wind",
			"GBItem_Anchor", "StatusNotice", "vip_0", "vip_1", "vip_2");
		// Sprite_Grade needs a UISprite on top of the tagged object.
		FriendHost.Ui["Sprite_Grade"].AddComponent<UISprite>();
		FriendHost.Tagged("bt_element", "BT_Story", "BT_CheerHistory", "BT_BackToMain", "BtnCharChange", "BT_Benefits");
		foreach (string name in new[] { "2DChar_Anchor", "BT_NonStatus", "BT_Status", "Vip_Eff" })
			GameHost.Obj(name);
		GameHost.Add<GamePopMgr>("GamePopMgr");
		GameHost.Add<BtnSecenLoadManager>("BtnSecenLoadManager");
		GameHost.Add<ProfileSceneMgr>("ProfileSceneMgr");
		EngineHost.Step();
		Assert.Equal("Lv.27", GameHost.Text("Lv_"));
		Assert.Equal("Kai", GameHost.Text("Name_"));
		Assert.Equal("Hello all", GameHost.Text("Msg_Label"));
		Assert.Equal("350 EXP", GameHost.Text("Exp_"));
		Assert.Equal("12", GameHost.Text("Current_Buddy_Label"));
		Assert.True(FriendHost.Ui["StatusNotice"].activeSelf);
		// With vip_2 shown and vip_1 hidden, only one VIP mark is picked for this profile.
		Assert.True(FriendHost.Ui["vip_2"].activeSelf);
		Assert.False(FriendHost.Ui["vip_1"].activeSelf);
		Assert.Equal("Giant Spear", GameHost.Text("label_swordname"));
		Assert.True(FriendHost.Ui["attribute_wind"].activeSelf);

		GameHost.Press("BT_CheerHistory");
		// The press loads the history scene itself. Its request fills CheerHistoryList with
		// messages 901, 902 and 903.
		Assert.True(GameHost.Run(() => EngineHost.LoadedScenes.Contains("CHEERHISTORY")));
		Assert.NotNull(GameHost.Request(HttpProtocol.Profile_CheerHistory_Req));
		Assert.Equal(new[] { 901, 902, 903 }, QueryDataManager.CheerHistoryList.Select(c => c.msg_uniqe_idx));

		FriendHost.Tagged("element", "BT_MoveBackScene", "BT_EditConfirm", "BT_EditList", "BT_AllSelectEditList");
		FriendHost.Row("Prefabs/CommUI/Base_CheerHistory", "Msg_Label", "Name_Label", "Time_Label", "BT_BuddyDel", "BT_BuddyProfile");
		FriendHost.Obj("ClippedView", typeof(UIPanel));
		GameHost.Add<CheerHistoryManager>("CheerHistoryManager").grid = GameHost.Add<UIGrid>("UIGrid");
		EngineHost.Step();
		Assert.Equal("Go go", GameHost.RowText("cheerMsgCount_902", "Msg_Label"));
		Assert.Equal("12/05 08:00", GameHost.RowText("cheerMsgCount_901", "Time_Label"));

		// In edit mode, a click on row 901 takes it out of the list within half a second, before
		// any request is sent. The confirm then sends only 901 and restores the edit button.
		GameHost.Press("BT_EditList");
		GameHost.Click("cheerMsgCount_901");
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(new[] { 902, 903 }, QueryDataManager.CheerHistoryList.Select(c => c.msg_uniqe_idx));
		GameHost.Press("BT_EditConfirm");
		JsonNode sent = FriendHost.Sent(HttpProtocol.Profile_CheerHistory_Del_Req);
		Assert.Equal("901", (string)sent["cheerhistorydeletelist"][0]["cheerdatakey"]);
		Assert.True(FriendHost.Ui["BT_EditList"].activeSelf);
		Assert.Null(GameObject.Find("cheerMsgCount_901"));

		// Select-all sends the two remaining keys, 902 and 903, empties the list and hides the
		// edit button.
		GameHost.Press("BT_EditList");
		GameHost.Press("BT_AllSelectEditList");
		sent = FriendHost.Sent(HttpProtocol.Profile_CheerHistory_Del_Req);
		Assert.Equal(new[] { "902", "903" }, sent["cheerhistorydeletelist"].AsArray().Select(c => (string)c["cheerdatakey"]));
		Assert.Empty(QueryDataManager.CheerHistoryList);
		Assert.False(FriendHost.Ui["BT_EditList"].activeSelf);
	}
}
