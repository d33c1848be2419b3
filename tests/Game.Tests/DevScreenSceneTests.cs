/*
 * Runs each developer scene in its own test against the host's engine. The stepper moves
 * SceneManager's current scene and labels it. The popup coroutine waits at set counter values
 * until a popup closes. The sound loader places a single AudioController, and the weapon viewer
 * arms a character and starts its camera. The animation-event scripts load scenes, spawn effects,
 * chain clips and move the main camera.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The developers' small test scenes: the scene stepper (TestScript), the popup run (testScene),
/// the sound loader (testmainScene), the weapon viewer (weptestmgr), and the temp* scripts that
/// animation events drive.
/// </summary>
public class DevScreenSceneTests
{
	[Fact]
	public void SceneStepperStepsTheCurrentSceneAndShowsIt()
	{
		GameHost.Begin("DevScreenScene", SCENE_INFO.MAIN_LOBBY);
		foreach (string name in new[] { "Test_Back", "Test_front", "NextScene", "BackScene" })
			GameHost.Obj(name);
		TestScript stepper = GameHost.Add<TestScript>("TestScript");
		stepper.sceneLabel = GameHost.Label("SceneLabel");
		EngineHost.Step();

		GameHost.Press("NextScene");
		// From MAIN_LOBBY, one step forward lands on MON_BATTLE_PLAY and two steps back on
		// CHAR_SELECT, whose enum name the label then shows.
		Assert.Equal(SCENE_INFO.MON_BATTLE_PLAY, SceneManager.GetCurrentSceneInfo());
		GameHost.Press("BackScene");
		GameHost.Press("BackScene");
		Assert.Equal(SCENE_INFO.CHAR_SELECT, SceneManager.GetCurrentSceneInfo());
		Assert.Equal("CHAR_SELECT", stepper.sceneLabel.text);
	}

	[Fact]
	public void PopupRunWaitsForEachPopupAndEndsAtNine()
	{
		GameHost.Begin("DevScreenScene", SCENE_INFO.NONE);
		GameHost.YesNoPrefab();
		GameHost.Add<testScene>("testScene");

		EngineHost.RunFrames(3);
		Assert.Equal("이것은 i가 3일때 멈춥니다.", GameHost.Text("YesNoMsgPop_Label_label"));
		// The counter is not logged while the popup waits, so the loop is held at 3 until Confirm
		// closes it.
		Assert.DoesNotContain("i = 3", EngineHost.Logs);
		GameHost.Press("YesNoMsgPop_Confirm");
		Assert.True(GameHost.Run(() => GameHost.PopupTexts().Count > 0));
		// The popup at 6 closes by itself and the log still lacks "i = 6" while it is up; the run
		// then waits for the next yes/no popup.
		Assert.Equal("아이가 6입니다! 자동으로 넘어감.!", GameHost.PopupTexts().Single());
		Assert.DoesNotContain("i = 6", EngineHost.Logs);
		Assert.True(GameHost.Run(() => GameObject.Find("YesNoMsgPop_Label_label") != null));
		EngineHost.Step();
		Assert.Equal("이것은 i가 8일때 멈춥니다.", GameHost.Text("YesNoMsgPop_Label_label"));
		GameHost.Press("YesNoMsgPop_Exit");
		// Exit closes the last popup, after which the loop logs 9 and the popup's clone is gone.
		Assert.True(GameHost.Run(() => EngineHost.Logs.Contains("i = 9")));
		Assert.Null(GameObject.Find("CommYesNoMsgPop(Clone)"));
	}

	[Fact]
	public void SoundLoaderPlacesOneAudioController()
	{
		GameHost.Begin("DevScreenScene", SCENE_INFO.NONE);
		GameHost.Prefab("SndPrefabs/AudioController", typeof(AudioController));
		GameHost.Add<testmainScene>("testmainScene");
		// A second loader on another object must not place a second controller.
		GameHost.Add<testmainScene>("testmainScene");
		EngineHost.Step();
		Assert.Single(Object.FindObjectsOfType(typeof(AudioController)));
		Assert.NotNull(GameObject.Find("AudioController").GetComponent<AudioController>());
	}

	[Fact]
	public void WeaponViewerHangsBothModelsOnTheCharactersAnchors()
	{
		GameHost.BeginWithTexts("DevScreenScene", SCENE_INFO.NONE);
		GameObject character = GameHost.Prefab("Chr02_3D", typeof(Animation));
		GameHost.Obj("wep_R_Hand", character);
		GameHost.Obj("wep_L_Hand", character);
		foreach (string asset in new[] { "Chr02_3D", "Wep_1007", "Wep_1007_twin" })
			AssetBundleLoader.Instance.UnLoad(asset, true);
		GameHost.Prefab("Wep_1007");
		GameHost.Prefab("Wep_1007_twin");
		GameHost.Prefab("Prefabs/BattleUI/BattleCam/BattleCam", typeof(CamPosChangeToMainCam));
		GameHost.Obj("PlayerChar");
		GameHost.Obj("PlayerCamAnchor");
		weptestmgr viewer = GameHost.Add<weptestmgr>("weptestmgr");
		// 30000 and 1007 select the character and first weapon whose prefabs are registered above;
		// the twin prefab becomes the left-hand model.
		viewer.SelectChar = 30000;
		viewer.FirstWep = 1007;
		EngineHost.Step();

		GameObject player = GameObject.Find("Chr02_3D(Clone)");
		Assert.Equal("Wep_1007(Clone)", player.transform.Search("wep_R_Hand").GetChild(0).name);
		Assert.Equal("Wep_1007_twin(Clone)", player.transform.Search("wep_L_Hand").GetChild(0).name);
		Assert.True(player.animation.IsPlaying("6"));
		Assert.True(viewer.Player_Cam.GetComponent<CamPosChangeToMainCam>().isNormalCamPlay);
	}

	[Fact]
	public void AnimationEventsLoadTheBattleAndGoBackToTheLobby()
	{
		GameHost.Begin("DevScreenScene", SCENE_INFO.MON_BATTLE_PLAY);
		GameHost.Add<bttobattle>("EventHost").SendMessage("battleLoad");
		// battleLoad loads its scene at once, while the return to the lobby takes frames, so that
		// one is polled.
		Assert.Equal(new[] { "Battle_Scene" }, EngineHost.LoadedScenes);
		GameHost.Add<tempBACKTOMAIN>("EventHost").SendMessage("loadMainScene");
		Assert.True(GameHost.Run(() => EngineHost.LoadedScenes.Count == 2));
		Assert.Equal("MAIN_LOBBY", EngineHost.LoadedScenes[1]);
		Assert.Equal(SCENE_INFO.MAIN_LOBBY, SceneManager.GetCurrentSceneInfo());
	}

	[Fact]
	public void TempScriptsPlayTheirEffectsAndSwitchCameras()
	{
		GameHost.Begin("DevScreenScene", SCENE_INFO.NONE);
		GameHost.Prefab("Prefabs/etcEff/MsgBoxEff");
		GameHost.Prefab("DownLoadContent/WepEffects/Eff_Fire");
		Animation reward = GameHost.Add<Animation>("RewardBG");
		reward.AddClip(new AnimationClip { length = 0.5f }, "rewardbgeff01");
		reward.AddClip(new AnimationClip { length = 1f }, "rewardbgeff02");
		reward.Play("rewardbgeff01");
		reward.gameObject.AddComponent<tempEff_Ctrl>();
		Animation item = GameHost.Add<Animation>("Item");
		item.AddClip(new AnimationClip { length = 1f }, "idle");
		item.gameObject.AddComponent<tempItemCtrl>().SpeedRatio = 2f;
		GameObject mainCam = GameHost.Add<Camera>("MainCamera").gameObject;
		mainCam.tag = "MainCamera";
		GameHost.Obj("UIcam");
		foreach (string name in new[] { "one1", "one1t", "one2", "one2t", "one3", "one3t" })
			GameHost.Obj(name);
		GameObject events = GameHost.Obj("EventHost");
		events.AddComponent<tempchrScript>();
		events.AddComponent<tempCraftingRewardEff>();
		EngineHost.Step();

		// UIcam is gone after a single step, removed when the temp scripts start.
		Assert.Null(GameObject.Find("UIcam"));
		Assert.Equal(2f, item["idle"].speed);
		events.SendMessage("tempEff01");
		Assert.NotNull(GameObject.Find("MsgBoxEff(Clone)"));
		events.SendMessage("desEff");
		item.SendMessage("wepEffA", "/Eff_Fire");
		events.SendMessage("camAction02");
		Assert.Equal(GameObject.Find("one2").transform, mainCam.transform.parent);
		Assert.Equal(50f, Camera.main.fieldOfView);
		EngineHost.RunSeconds(0.6f);
		// By 0.6 seconds the message effect has been removed, the fire effect sent through wepEffA
		// is present, and the 0.5-second first reward clip has handed over to the second.
		Assert.Null(GameObject.Find("MsgBoxEff(Clone)"));
		Assert.NotNull(GameObject.Find("Eff_Fire(Clone)"));
		Assert.True(reward.IsPlaying("rewardbgeff02"));
	}
}
