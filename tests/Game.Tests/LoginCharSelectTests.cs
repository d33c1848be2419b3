/*
 * Drives the character select scene from start to finish. CharSelectScene opens it from the lobby
 * popup, which makes the move fetch the scene's data. It then builds the objects that
 * CharSelectManager looks up, and the tests page with the right arrow and press confirm or buy.
 * The root stays inactive until every child and every manager field is set, so the manager starts
 * on a finished tree. Results are read from the sent requests, the loaded scenes, the labels, and
 * which objects GameObject.Find still sees.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Character select (CHAR_SELECT: CharSelectManager), entered from the lobby's character popup
/// (CharSpriteChangePop): change the character, buy one.
/// </summary>
public class LoginCharSelectTests
{
	/// <summary>
	/// Presses the lobby popup's character button, lets the move fetch the scene's data, then builds
	/// the scene as CharSelectManager looks it up. The server lists Kai (bought), Mio (not bought) and
	/// Lea (equipped): the screen opens on Lea, then Mio, then Kai.
	/// </summary>
	static CharSelectManager CharSelectScene(string job)
	{
		GameHost.BeginWithTexts(job, SCENE_INFO.MAIN_LOBBY);
		// Stops the lobby's sounds, so the later voice check sees only what the select scene
		// starts.
		AudioController.StopAll();
		CharSpriteChangePop pop = GameHost.Add<CharSpriteChangePop>("PopCharSpirite");
		GameHost.Obj("BtnCharChange", pop.gameObject);
		pop.SetPop(null, default(SpiritType), null);
		GameHost.Press("BtnCharChange");
		// Waits until the move has loaded a scene; the next line demands exactly one, the select
		// scene.
		Assert.True(GameHost.Run(() => EngineHost.LoadedScenes.Count > 0));
		Assert.Equal("CHAR_SELECT", EngineHost.LoadedScenes.Single());

		GameHost.Art("Chr03_Sel", typeof(UISprite));
		GameHost.YesNoPrefab();

		GameObject root = GameHost.Obj("CharSelectRoot");
		// Unity holds back Awake and OnEnable on an inactive tree, so the components added below
		// wake only after the root is switched on at the end.
		root.SetActive(false);
		foreach (string name in new[] { "BT_Left", "BT_Right" })
		{
			GameObject arrow = GameHost.Obj(name, root);
			arrow.AddComponent<BoxCollider>();
			GameHost.Add<UISprite>("Arrow", arrow);
		}
		foreach (string name in new[] { "BT_BackProfile", "BT_Confirm", "BT_BuyChr", "Locked_Chr", "Selected_Chr", "Anchor_BotScroll", "Anchor_Char", "Anchor_BG" })
			GameHost.Obj(name, root);
		GameHost.Add<SpringPosition>("Price_Value", root);
		foreach (string name in new[] { "Price_Value_Label", "Chr_Name", "Chr_Msg_Label2", "Chr_Msg_Label3", "Able_Level_Label" })
			GameHost.Label(name, root);
		// Only direct children of the root get the scene tag. The arrow sprites and the objects
		// added after this loop stay untagged.
		foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
			if (t.parent == root.transform)
				t.gameObject.tag = "char_select_scene";

		CharSelectManager manager = GameHost.Add<CharSelectManager>("CharSelectManager", root);
		manager.PriceValueLocalPosition = root.transform.Find("Price_Value");
		manager.touch_listener = GameHost.Add<GTouchListener>("TouchListener", root);
		manager.PlayerChar2D = GameHost.Add<SpringPosition>("PlayerChar2D", root);
		manager.PlayerChar2D.eventReceiver = manager.gameObject;
		// The spring sends this method name to the manager when it comes to rest. It starts
		// disabled, so it moves only when the manager sets it off.
		manager.PlayerChar2D.callWhenFinished = "OncompleteTweenChar";
		manager.PlayerChar2D.enabled = false;
		manager.PlayerCharBG = GameHost.Add<SpringPosition>("PlayerCharBG", root);
		GameHost.Add<BtnSecenLoadManager>("BtnSecenLoadManager", root);
		root.SetActive(true);
		// One frame, so the manager's Start runs before the tests read the screen.
		EngineHost.Step();
		return manager;
	}

	/// <summary>Presses the right arrow and waits for the page to settle on the named character.</summary>
	static void NextChar(string name)
	{
		GameHost.Press("BT_Right");
		// Waits frames until the name label shows the page the arrow led to.
		Assert.True(GameHost.Run(() => GameHost.Text("Chr_Name") == name));
	}

	[Fact]
	public void OpensOnTheEquippedCharacterAndEquipsABoughtOne()
	{
		CharSelectScene("LoginCharSelect");
		// The list keeps the server's order: Lea 20000, Mio 40000, Kai 30000. The right arrow
		// pages in this order, from Lea to Mio to Kai.
		Assert.Equal(new[] { 20000, 40000, 30000 }, QueryDataManager.charSelectScendData.CharDataList.Select(c => c.charinfo.index));
		Assert.Equal("Lea", GameHost.Text("Chr_Name"));
		Assert.NotNull(GameObject.Find("Selected_Chr"));
		// GameObject.Find sees only active objects, so the equipped character shows the selected
		// mark and hides confirm.
		Assert.Null(GameObject.Find("BT_Confirm"));
		Assert.True(AudioController.IsPlaying("voice_chr01_sel"));

		NextChar("Mio");
		NextChar("Kai");
		// Kai is bought but not equipped, so the mark hides and confirm can be pressed.
		Assert.Null(GameObject.Find("Selected_Chr"));
		GameHost.Press("BT_Confirm");

		Assert.True(GameHost.Run(() => EngineHost.LoadedScenes.Count > 1));
		// Kai's index, 30000, is sent as text.
		Assert.Equal("30000", (string)GameHost.Request(HttpProtocol.CharSelect_Change_Req).Data["selectchartypeidx"]);
		Assert.Equal("MAIN_LOBBY", EngineHost.LoadedScenes.Last());
	}

	[Theory]
	[InlineData("LoginCharSelect", true)]
	[InlineData("LoginCharNoCoin", false)]
	public void BuyingALockedCharacterUnlocksItOnlyWhenTheCoinsSuffice(string job, bool bought)
	{
		CharSelectScene(job);
		NextChar("Mio");
		Assert.NotNull(GameObject.Find("Locked_Chr"));
		// Mio, the locked character, shows a price of 200.
		Assert.Equal("200", GameHost.Text("Price_Value_Label"));

		GameHost.Press("BT_BuyChr");
		Assert.Equal("Buy Mio for 200 hunter coins?\nGets more gold.", GameHost.AnswerYes());
		Assert.True(GameHost.Run(() => GameObject.Find("YesNoMsgPop_Confirm") == null));

		Assert.Equal("40000", (string)GameHost.Request(HttpProtocol.CharSelect_BuyReq).Data["selectchartypeidx"]);
		// With coins, the lock hides and confirm shows; without coins, both stay as they were and
		// the refusal popup appears.
		Assert.Equal(bought, GameObject.Find("Locked_Chr") == null);
		Assert.Equal(bought, GameObject.Find("BT_Confirm") != null);
		if (!bought)
			Assert.Equal(EtcTextManager.GetEtcText(InfoText.LABEL_CHAR_BUY_ERR_NOT_ENOUGH_HUNTER_COIN), GameHost.PopupTexts().Single());
	}
}
