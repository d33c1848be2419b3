/*
 * Builds the first character select page and its prologue popup, then checks the page's three ways
 * on: making a character with a nickname, skipping the prologue, and watching it. NewUserPage tags
 * each object bt_element or element before adding FirstCharSelect. It gives the page its four
 * alpha tweens and registers the prologue prefab with its continue and skip buttons. One Step then
 * lets the page start.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The first character select (NewUserPage_Scene: FirstCharSelect) and the prologue popup it opens
/// (PrologueViewPop).
/// </summary>
public class LoginNewCharTests
{
	/// <summary>The new-user page as FirstCharSelect looks it up, and the prologue popup prefab.</summary>
	static FirstCharSelect NewUserPage()
	{
		GameHost.Begin("LoginNewChar", SCENE_INFO.NewUserPage_Scene);
		DataManager.MakeBadWordFilterList();
		foreach (string name in new[] { "ChrA", "ChrB", "BT_Next", "BT_Confirm" })
			GameHost.Obj(name).tag = "bt_element";
		foreach (string name in new[] { "Anchor_ChrSelect", "Anchor_ReqID", "Sprit_Label", "AnchorNext", "s_Nico", "s_Civa",
			"A_selectedSprite", "B_selectedSprite", "Anchor_sprit", "AChrSprite", "AChrSprite2", "AChar_explain", "BChar_explain",
			"BChrSprite", "BChrSprite2" })
			GameHost.Obj(name).tag = "element";
		GameHost.Label("Chrname_Label").tag = "element";
		GameHost.Add<UIInput>("InputUserName").tag = "element";

		// The page is added only after every tagged object exists, and its tweens are set before
		// the Step that starts it.
		FirstCharSelect page = GameHost.Add<FirstCharSelect>("FirstCharSelect");
		page.tweenA = GameHost.Add<TweenAlpha>("tweenA");
		page.tweenB = GameHost.Add<TweenAlpha>("tweenB");
		page.tweenABig = GameHost.Add<TweenAlpha>("tweenABig");
		page.tweenBBig = GameHost.Add<TweenAlpha>("tweenBBig");

		GameObject prologue = GameHost.Prefab("Prefabs/UI/PrologueIsViewPop", typeof(PrologueViewPop));
		GameHost.Add<UIButton>("BT_PrologueIsViewPop_Continue", prologue);
		GameHost.Add<UIButton>("BT_PrologueIsViewPop_Skip", prologue);
		EngineHost.Step();
		return page;
	}

	[Fact]
	public void ChoosingACharacterAndANicknameMakesThemOnTheServer()
	{
		NewUserPage();
		GameHost.Press("ChrA");
		// Pressing ChrA shows A's selected mark and hides B's.
		Assert.NotNull(GameObject.Find("A_selectedSprite"));
		Assert.Null(GameObject.Find("B_selectedSprite"));

		GameHost.Press("BT_Confirm");
		// A confirm with no nickname is refused with the empty-nickname popup.
		Assert.Equal(EtcTextManager.GetEtcText(InfoText.LABE_EMPTY_NICK_INPUT), GameHost.PopupTexts().Single());

		GameObject.Find("InputUserName").GetComponent<UIInput>().text = "Hunter";
		GameHost.Press("BT_Confirm");
		// AnchorNext showing means the make request was answered and the page moved on.
		Assert.True(GameHost.Run(() => GameObject.Find("AnchorNext") != null));
		GameServerRequest make = GameHost.Request(HttpProtocol.Login_Nick_Char_Sel_Make_Req);
		Assert.Equal("Hunter", (string)make.Data["nickname"]);
		// Choosing ChrA sends character index 60000 along with the typed nickname.
		Assert.Equal("60000", (string)make.Data["selectcharidx"]);
		// The name label shows the nickname with "~!!" after it.
		Assert.Equal("Hunter~!!", GameHost.Text("Chrname_Label"));
		Assert.Null(GameObject.Find("Anchor_ReqID"));
	}

	[Fact]
	public void SkippingThePrologueMarksTheStepAndGoesToTheLobby()
	{
		NewUserPage();
		GameHost.Press("BT_Next");
		GameHost.Press("BT_PrologueIsViewPop_Skip");
		// The skip button is disabled as soon as it is pressed, before the move to the lobby
		// finishes.
		Assert.False(GameObject.Find("BT_PrologueIsViewPop_Skip").GetComponent<UIButton>().isEnabled);

		Assert.True(GameHost.Run(() => EngineHost.LoadedScenes.Count > 0));
		// The step update sends "2", and the player's step becomes Prologue_Done.
		Assert.Equal("2", (string)GameHost.Request(HttpProtocol.GameStepUpdate_Req).Data["gamestep"]);
		Assert.Equal(GameStartStep.Prologue_Done, GPlayer.gameStarStep);
		Assert.Equal("MAIN_LOBBY", EngineHost.LoadedScenes.Single());
	}

	[Fact]
	public void WatchingThePrologueRunsItsScenario()
	{
		NewUserPage();
		GameHost.Press("BT_Next");
		GameHost.Press("BT_PrologueIsViewPop_Continue");

		Assert.True(GameHost.Run(() => EngineHost.LoadedScenes.Count > 0));
		Assert.Equal("SCENARIO_PLAY_SCENE", EngineHost.LoadedScenes.Single());
		Assert.Equal(ScenearioRunType.First_Prologue, ScenarioManager.runType);
		// Continuing runs the first prologue as scenario 100 in the scenario scene.
		Assert.Equal(100, QueryDataManager.scanrioPlayData.PlaySceanrioIdx);
	}
}
