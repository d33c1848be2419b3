/*
 * Reuses the title scene built by LoginTitleTests under other jobs. The login then goes on past
 * the title checks into registration, a refused registration, account recovery, or a platform
 * sign-in. Each test checks the requests sent, the player's key and number, the popups, and the
 * scene loaded.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// LoginCheck's login after the title's checks: a new user's registration, account recovery, and the
/// platform sign-in through LoginMoudle (not signed in here).
/// </summary>
public class LoginTests
{
	[Fact]
	public void AnUnknownDeviceRegistersKeepsItsKeyAndLogsInAgain()
	{
		LoginTitleTests.TitleScene("LoginNewUser");
		// Two UUID logins are awaited: the first, and the one sent again after the registration.
		Assert.True(GameHost.Run(() => GameHost.Requests.Count(r => r.Cmd == (int)HttpProtocol.Login_UUID) == 2));
		GameServerRequest regist = GameHost.Request(HttpProtocol.Login_New_User_Regist_Req);
		// The recommender field carries the text "null", not a missing value.
		Assert.Equal("null", (string)regist.Data["recommid"]);
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, (string)regist.Data["uuid"]);
		Assert.Equal("key-603", GPlayer.LoginKey);
		// The key and user number come from the second login's reply.
		Assert.Equal(88, GPlayer.UserNo);
	}

	[Fact]
	public void ARefusedRegistrationSaysTheIdIsTaken()
	{
		LoginTitleTests.TitleScene("LoginIdTaken");
		Assert.True(GameHost.Run(() => GameHost.PopupTexts().Count > 0));
		Assert.Equal(EtcTextManager.GetEtcText(InfoText.LABEL_SAME_ID_EXIST), GameHost.PopupTexts().Single());
		// Ten more frames pass and only one UUID login was ever sent, so a refused registration
		// does not log in again.
		EngineHost.RunFrames(10);
		Assert.Single(GameHost.Requests, r => r.Cmd == (int)HttpProtocol.Login_UUID);
	}

	[Fact]
	public void AMissingUserIsAskedToRecoverAndTheGameStartsAgain()
	{
		LoginTitleTests.TitleScene("LoginRecover");
		GameHost.YesNoPrefab();

		Assert.True(GameHost.Run(() => GameObject.Find("YesNoMsgPop_Confirm") != null));
		// AnswerYes returns the question it answered, here the recovery prompt.
		Assert.Equal(EtcTextManager.GetEtcText(InfoText.LABEL_RECOVER_ACCOUNT), GameHost.AnswerYes());

		Assert.True(GameHost.Run(() => GameHost.PopupTexts().Count > 0));
		Assert.Equal(EtcTextManager.GetEtcText(InfoText.LABEL_RECOVER_DONE), GameHost.PopupTexts().Single());
		Assert.Null(GameObject.Find("YesNoMsgPop_Confirm"));
		Assert.NotNull(GameHost.Request(HttpProtocol.Recover_Account_Req).Data["platformuserid"]);
		Assert.True(GameHost.Run(() => EngineHost.LoadedScenes.Count > 0));
		// After the recovery popup, the game starts again from the CI scene.
		Assert.Equal("CI", EngineHost.LoadedScenes.Single());
	}

	[Fact]
	public void OnAndroidAFailedPlatformSignInShowsTheSignInButtonAgain()
	{
		EngineHost.Platform = RuntimePlatform.Android;
		// The platform is put back in finally, so the tests that follow run on the editor platform
		// even if this one fails.
		try
		{
			LoginTitleTests.TitleScene("LoginPlatform");
			// Saves FACE_BOOK as text under this key; ten frames later the module reports
			// FACE_BOOK and no connection is under way.
			PlayerPrefs.SetString("LzLopzt", LoginModuleType.FACE_BOOK.ToString());
			EngineHost.RunFrames(10);
			Assert.Null(GameObject.Find("BT_FaceBookLogin"));
			Assert.Equal(LoginModuleType.FACE_BOOK, LoginMoudle.Instance.getLoginMoudleType());
			Assert.False(SimpleConnecter.Instance.isConnecting);

			DevSetting.isONDebug = true;
			GameHost.Press("BT_GooglePlusLogin");
			EngineHost.RunFrames(10);
			// Pressing the Google button switches the module type before the sign-in fails.
			Assert.Equal(LoginModuleType.GOOGLE_PLUS, LoginMoudle.Instance.getLoginMoudleType());
			// The sign-in's failure comes back to the title, which shows the button again.
			Assert.Contains("LOGIN SIGN_IN_FAIL", EngineHost.Logs);
			Assert.NotNull(GameObject.Find("BT_GooglePlusLogin"));
			// A failed sign-in sends no UUID login.
			Assert.Null(GameHost.Request(HttpProtocol.Login_UUID));
		}
		finally
		{
			EngineHost.Platform = RuntimePlatform.WindowsEditor;
		}
	}
}
