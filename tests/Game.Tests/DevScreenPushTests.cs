/*
 * Each test builds the push popup's objects by hand, then drives a push manager or the test screen
 * and reads the popup's labels and sprites back; how the push body splits on commas decides which
 * label the popup fills.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Push: GCMMannager and iOSPushManager turn a push message into the push popup; TestPush
/// (Push_TestScene) asks the server for a test push.
/// </summary>
public class DevScreenPushTests
{
	/// <summary>The push popup the managers look up: its anchor with the appear (0) and disappear
	/// (100) tweens, the four labels, the face and monster-type anchors and the three type sprites.</summary>
	static void PushPopup()
	{
		GameObject anchor = GameHost.Obj("PushPopup_Anchor");
		// Both tweens sit on the one anchor, so only their group number tells the appear tween
		// from the disappear one.
		anchor.AddComponent<TweenPosition>().tweenGroup = 0;
		anchor.AddComponent<TweenPosition>().tweenGroup = 100;
		foreach (string name in new[] { "PushPopup_IDLabel", "PushPopup_Cheerup_Label", "PushPopup_MonFind_Label", "PushPopup_Normal_Label" })
			GameHost.Label(name, anchor);
		GameHost.Obj("PushPopup_FaceAnchor", anchor);
		GameHost.Obj("PushPopup_MonTypeAnchor", anchor);
		// The sprites are numbered 1 to 3; a monster-find push ending in 2 lights Alarm_Mon_type_2
		// alone.
		for (int i = 1; i <= 3; i++)
			GameHost.Add<UISprite>("Alarm_Mon_type_" + i, anchor);
	}

	[Fact]
	public void GcmRegistersAndACheerUpPushShowsTheSenderAndFaceAndAPlainPushItsText()
	{
		GameHost.BeginWithTexts("DevScreenPush", SCENE_INFO.MAIN_LOBBY);
		PushPopup();
		GameHost.Add<GCMMannager>("GCMMannager");
		// Debug logging is on for the first frame only, so GCM's failed registration is written to
		// the logs the next assert reads.
		DevSetting.isONDebug = true;
		try
		{
			EngineHost.Step();
		}
		finally
		{
			DevSetting.isONDebug = false;
		}
		Assert.Contains("Error!!! SERVICE_NOT_AVAILABLE", EngineHost.Logs);

		// A body with commas is read as fields: the sender Kim fills the ID label and the face
		// sprite becomes chr_02, while a body without a comma goes to the normal label whole.
		GCM.Deliver(new Dictionary<string, object> { { "content_text", "100,30000,Kim" } });
		Assert.Equal("Kim", GameHost.Text("PushPopup_IDLabel"));
		Assert.Equal(EtcTextManager.GetEtcText(InfoText.LABEL_PUSH_MSG_FIX_CHEERUP), GameHost.Text("PushPopup_Cheerup_Label"));
		Assert.Equal("chr_02", GameObject.Find("PushPopup_FaceAnchor").GetComponentInChildren<UISprite>().spriteName);

		GCM.Deliver(new Dictionary<string, object> { { "content_text", "Welcome back!" } });
		Assert.Equal("Welcome back!", GameHost.Text("PushPopup_Normal_Label"));
	}

	[Fact]
	public void IosMonsterFindPushLightsItsMonsterTypeAndAPlainPushWithACommaShowsItsText()
	{
		GameHost.Begin("DevScreenPush", SCENE_INFO.MAIN_LOBBY);
		PushPopup();
		iOSPushManager ios = GameHost.Add<iOSPushManager>("iOSPushManager");
		EngineHost.Step();

		ios.OnMessage("200,20000,Lee,2");
		Assert.Equal("Lee", GameHost.Text("PushPopup_IDLabel"));
		Assert.Equal(EtcTextManager.GetEtcText(InfoText.LABEL_PUSH_MSG_FIX_FIND_MON), GameHost.Text("PushPopup_MonFind_Label"));
		Assert.Equal(new[] { 0f, 1f, 0f }, Enumerable.Range(1, 3).Select(i => GameObject.Find("Alarm_Mon_type_" + i).GetComponent<UISprite>().alpha));

		ios.OnMessage("Good hunting, Lee");
		// A plain iOS body with a comma keeps only the text before it, so "Good hunting, Lee"
		// shows "Good hunting".
		Assert.Equal("Good hunting", GameHost.Text("PushPopup_Normal_Label"));
	}

	[Fact]
	public void TestPushButtonSendsThePushTestRequest()
	{
		GameHost.Begin("DevScreenPush", SCENE_INFO.Push_TestScene);
		GameObject button = GameHost.Obj("PushButton");
		GameHost.Add<TestPush>("TestPush");
		EngineHost.Step();

		GameHost.Click(button);
		// Frames run until the server's reply opens its popup, which must be the only one open.
		Assert.True(GameHost.Run(() => GameHost.PopupTexts().Count > 0));
		Assert.NotNull(GameHost.Request(HttpProtocol.push_test_req));
		Assert.Equal("발송 성공!", GameHost.PopupTexts().Single());
	}
}
