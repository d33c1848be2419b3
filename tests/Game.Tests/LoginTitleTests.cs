/*
 * Builds the title scene and drives it from the server checks to the next scene. TitleScene
 * creates every object under one inactive root and wires the patcher, the patch manager and
 * LoginCheck to each other and to the same two anchors. It registers the confirm and wifi popup
 * prefabs and only then activates the root; it is internal so LoginTests can reuse it. The tests
 * read the outcome of each check. A closed or developer-only server quits, and an old version
 * opens the store. Korean players must tick both terms, and an open server logs in, patches and
 * goes to the new user page.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The title scene (TitleWithDownLoad_Scene): LoginCheck's maintenance and app version checks, the
/// terms popup, the login by UUID, the game-step check, then AssetBundelPatchManager and
/// AssetBundelPatcher's patch download up to the title's touch.
/// </summary>
public class LoginTitleTests
{
	/// <summary>The title scene as LoginCheck and the patch manager look it up: the tagged buttons and
	/// elements, the title anchors, and the popups they load.</summary>
	internal static LoginCheck TitleScene(string job)
	{
		GameHost.Begin(job, SCENE_INFO.TitleWithDownLoad_Scene);
		GameObject root = GameHost.Obj("TitleRoot");
		// Kept inactive until the end, so the components wake with their fields and anchors
		// already set.
		root.SetActive(false);
		foreach (string name in new[] { "BT_GooglePlusLogin", "BT_FaceBookLogin", "BT_GameCenterLogin", "BT_TouchScreen" })
			GameHost.Obj(name, root).tag = "bt_element";
		foreach (string name in new[] { "Anchor_DownFin", "Anchor_Downloading", "Anchor_NewDataInfo" })
			GameHost.Obj(name, root).tag = "element";
		GameHost.Label("NewDataExist_Label", root).tag = "element";

		AssetBundelPatcher abp = GameHost.Add<AssetBundelPatcher>("AssetBundelPatcher", root);
		AssetBundelPatchManager manager = GameHost.Add<AssetBundelPatchManager>("AssetBundelPatchManager", root);
		LoginCheck login = GameHost.Add<LoginCheck>("LoginCheck", root);
		// The manager and LoginCheck share one patcher and the same title and weapon anchors, so
		// either one's changes to them are seen by the other.
		manager.Abp = login.abp = abp;
		login.abpManager = manager;
		manager.AnchorTitle = login.AnchorTitle = GameHost.Obj("AnchorTitle", root);
		manager.Anchor_Weapon = login.Anchor_Weapon = GameHost.Obj("Anchor_Weapon", root);

		GameObject confirm = GameHost.Prefab("Prefabs/Pops/ConfirmPop", typeof(ConfirmMsgPop));
		GameHost.Label("Msg", confirm);
		GameHost.Label("BT_Label", GameHost.Obj("BT_Confirm", confirm));
		GameObject wifi = GameHost.Prefab("Prefabs/Pops/Wifipop");
		GameHost.Obj("BT_Pop_ContinueB", wifi);
		GameHost.Label("WifiPop_label", wifi);
		root.SetActive(true);
		// No frame runs here; each test's first Run or RunFrames starts the checks.
		return login;
	}

	[Fact]
	public void OpenServerLogsInByUuidReadsTheStepPatchesAndTouchGoesToTheNewUserPage()
	{
		LoginCheck login = TitleScene("LoginTitle");
		string patched = Path.Combine(Application.persistentDataPath, "LoginPatch.bytes");
		// Removed first, so the later checks show that only this run's download wrote the file.
		File.Delete(patched);

		// The wifi popup's continue button appears once maintenance, version, login and step
		// checks have passed and the patch waits for consent.
		Assert.True(GameHost.Run(() => GameObject.Find("BT_Pop_ContinueB") != null));
		Assert.Equal("Welcome\nback", GPlayer.ServerMaintenanceInfoText);
		Assert.Equal("http://127.0.0.1/review", GPlayer.review_link);
		Assert.Equal(Application.version, (string)GameHost.Request(HttpProtocol.AppVerCheck_Req).Data["appver"]);
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, (string)GameHost.Request(HttpProtocol.Login_UUID).Data["uuid"]);
		Assert.Equal("key-608", GPlayer.LoginKey);
		Assert.Equal(77, GPlayer.UserNo);
		// A step of NONE is why the title's touch leads to the new user page further down.
		Assert.Equal(GameStartStep.NONE, GPlayer.gameStarStep);
		Assert.Equal(EtcTextManager.GetEtcText(InfoText.LABEL_NEW_DATA_EXIST), GameHost.Text("NewDataExist_Label"));
		// Nothing is written before the player continues.
		Assert.False(File.Exists(patched));

		GameHost.Press("BT_Pop_ContinueB");
		Assert.True(GameHost.Run(() => login.AnchorTitle.activeSelf));
		Assert.Equal("patched data", File.ReadAllText(patched));
		// The patch version is saved under "PatchVer_" followed by the file name: 2 for
		// LoginPatch.bytes.
		Assert.Equal(2, PlayerPrefs.GetInt("PatchVer_LoginPatch.bytes"));
		Assert.True(GameHost.Run(() => GameObject.Find("BT_TouchScreen") != null));

		GameHost.Press("BT_TouchScreen");
		Assert.True(GameHost.Run(() => EngineHost.LoadedScenes.Count > 0));
		Assert.Equal("NewUserPage_Scene", EngineHost.LoadedScenes.Single());
	}

	/// <summary>The confirm popup's text, after pressing its button.</summary>
	static string ConfirmPopup()
	{
		Assert.True(GameHost.Run(() => Object.FindObjectOfType(typeof(ConfirmMsgPop)) != null));
		// The button gets OnClick as a message, the way NGUI sends clicks.
		GameObject.Find("BT_Confirm").SendMessage("OnClick");
		return GameHost.Text("Msg");
	}

	[Theory]
	[InlineData("LoginClosed", "Closed for work")]
	[InlineData("LoginDevOnly", "Developers only")]
	public void AClosedOrRefusedDeveloperServerShowsTheNoticeAndQuits(string job, string notice)
	{
		TitleScene(job);
		Assert.Equal(notice, ConfirmPopup());
		Assert.Equal(EtcTextManager.GetEtcText(InfoText.LABE_BTN_NAME_EXIT), GameHost.Text("BT_Label"));
		// The exit button asks the engine to quit, and the version check is never sent, so a
		// closed server stops the login first.
		Assert.True(EngineHost.QuitRequested);
		Assert.Null(GameHost.Request(HttpProtocol.AppVerCheck_Req));
	}

	[Fact]
	public void AnOldAppVersionOpensTheStoreLinkInsteadOfLoggingIn()
	{
		TitleScene("LoginUpdate");
		Assert.Equal(EtcTextManager.GetEtcText(InfoText.LABEL_APP_UPDATE_NEED), ConfirmPopup());
		// The update notice opens the store link once.
		Assert.Equal("market://details?id=game", EngineHost.OpenedUrls.Single());
		EngineHost.RunFrames(10);
		// Ten more frames still send no UUID login.
		Assert.Null(GameHost.Request(HttpProtocol.Login_UUID));
	}

	[Fact]
	public void KoreanPlayersLogInOnlyOnceBothTermsAreChecked()
	{
		try
		{
			TitleScene("LoginTitle");
			// The language is set before any frame runs, so the terms check sees Korean; finally
			// puts English back.
			EngineHost.Language = SystemLanguage.Korean;
			// The terms prefab is registered after TitleScene but before the first Run, which
			// loads it.
			GameObject terms = GameHost.Prefab("Prefabs/Pops/AgreementPopup");
			foreach (string name in new[] { "Agree_LabelA", "Agree_LabelB" })
				GameHost.Label(name, terms);
			foreach (string name in new[] { "CheckmarkA", "CheckmarkB", "BT_AgreeA", "BT_AgreeB" })
				GameHost.Obj(name, terms);

			Assert.True(GameHost.Run(() => GameObject.Find("BT_AgreeA") != null));
			// Both labels open with the Korean names of the two terms.
			Assert.StartsWith("이용약관", GameHost.Text("Agree_LabelA"));
			Assert.StartsWith("개인정보", GameHost.Text("Agree_LabelB"));
			Assert.Null(GameObject.Find("CheckmarkA"));

			GameHost.Press("BT_AgreeA");
			GameHost.Press("BT_AgreeA");
			EngineHost.RunFrames(10);
			// After two presses of A its checkmark shows, yet no login is sent while B is
			// unticked.
			Assert.NotNull(GameObject.Find("CheckmarkA"));
			Assert.Null(GameHost.Request(HttpProtocol.Login_UUID));

			GameHost.Press("BT_AgreeB");
			// Ticking B completes both terms, and the UUID login follows.
			Assert.True(GameHost.Run(() => GameHost.Request(HttpProtocol.Login_UUID) != null));
			Assert.Null(GameObject.Find("BT_AgreeA"));
			// The agreement is saved under "ArgeeCheck" as "ArgeeDone".
			Assert.Equal("ArgeeDone", PlayerPrefs.GetString("ArgeeCheck"));
		}
		finally
		{
			EngineHost.Language = SystemLanguage.English;
		}
	}
}
