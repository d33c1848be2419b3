/*
 * Each test starts a signed-out lobby run and calls the SDK-facing managers directly, checking the
 * statuses, follow-up counts and debug logs they leave, and that no request reaches the game
 * server.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Facebook (FaceBookManager, and LoginMoudle's Facebook sign-in the options' link button uses) and
/// leaderboards and achievements (LeadBoardWithAchievements), through the SDK stand-ins: nobody is
/// signed in there.
/// </summary>
public class FriendFacebookTests
{
	[Fact]
	public void SignedOutLinkInviteAndPostsFailAtTheSignInAndHandTheirFollowUpOn()
	{
		GameHost.Begin("FriendFacebook", SCENE_INFO.MAIN_LOBBY);
		List<LoginStatus> statuses = new List<LoginStatus>();
		// Both calls report into one list in order: the init succeeds, then the sign-in fails.
		FaceBookManager.Instance.InitWithPublishInstall(statuses.Add);
		LoginMoudle.Instance.LoginFaceBook(statuses.Add);
		Assert.Equal(new[] { LoginStatus.INIT_SUCCESS, LoginStatus.SIGN_IN_FAIL }, statuses);
		Assert.True(FaceBookManager.isInit);

		int followUps = 0;
		// The follow-up runs once for the friend selector and once for the lobby post; the
		// collected-story post leaves the count at 2.
		FaceBookManager.Instance.SetNextProc(() => followUps++);
		FaceBookManager.Instance.CallFriendSelector();
		FaceBookManager.Instance.PostingMainLobbyItem();
		Assert.Equal(2, followUps);
		FaceBookManager.Instance.PostingCollectedStory(new CollectionSheetData());
		Assert.Equal(2, followUps);
		// No connection is left open, and five more frames bring no request to the server.
		Assert.False(SimpleConnecter.Instance.isConnecting);
		EngineHost.RunFrames(5);
		Assert.Empty(GameHost.Requests);
	}

	[Fact]
	public void SignedOutScoresIncrementsAndScreensStopAtTheSignInCheck()
	{
		GameHost.Begin("FriendFacebook", SCENE_INFO.MAIN_LOBBY);
		LeadBoardWithAchievements board = LeadBoardWithAchievements.Instance;
		board.InitAchievement();
		board.LoadAchievements();
		// Debug logging puts the "Need Login!!!" refusals and SDK errors into EngineHost.Logs; the
		// finally turns it off and restores the platform.
		DevSetting.isONDebug = true;
		try
		{
			board.ReportScoreBoard(LeadBoardType.personal, 900);
			board.ShowLeaderboardUI(LeadBoardType.Cooperation);
			// The score report and the leaderboard screen are refused once each.
			Assert.Equal(2, EngineHost.Logs.Count(l => l == "Need Login!!!"));
			Assert.False(board.AddAchievementProgress(AchienmentsType.Use_SoulItem_10_inc, 1));
			Assert.Contains("getAchievementKeyString : " + LeadBoardWithAchievements.AchienmentsList[AchienmentsType.Use_SoulItem_10_inc], EngineHost.Logs);
			Assert.Contains("ERROR: user not authenticated", EngineHost.Logs);
			// Under Android the achievements screen also stops at the sign-in check, the third
			// refusal.
			EngineHost.Platform = RuntimePlatform.Android;
			board.ShowAchievementsUI();
			Assert.Equal(3, EngineHost.Logs.Count(l => l == "Need Login!!!"));
			// The Game Center sign-in the iOS screens start reports its failure.
			List<LoginStatus> statuses = new List<LoginStatus>();
			LoginMoudle.Instance.LoginGameCenter(statuses.Add);
			Assert.Equal(new[] { LoginStatus.SIGN_IN_FAIL }, statuses);
		}
		finally
		{
			DevSetting.isONDebug = false;
			EngineHost.Platform = RuntimePlatform.WindowsEditor;
		}
	}
}
