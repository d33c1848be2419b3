using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The protocol test screen (TestProtocol): each OnGUI button sends its request with the settings'
/// cipher and the screen shows what it sent and the decrypted reply.
/// </summary>
public class DevScreenProtocolTests
{
	static string Shown(TestProtocol screen, string field)
	{
		return (string)typeof(TestProtocol).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
	}

	[Fact]
	public void VersionCheckButtonSendsTheRequestAndShowsTheReply()
	{
		GameHost.Begin("DevScreenProtocol", SCENE_INFO.NONE);
		TestProtocol screen = GameHost.Add<TestProtocol>("TestProtocol");
		EngineHost.ClickButton("[ 300] 버전체크");
		Assert.True(GameHost.Run(() => Shown(screen, "resultDataLog").StartsWith("받은데이타")));

		GameServerRequest sent = GameHost.Request(HttpProtocol.AppVerCheck_Req);
		Assert.Equal(Application.version, (string)sent.Data["appver"]);
		Assert.Equal(SystemInfo.deviceModel, (string)sent.Data["devicemodel"]);
		Assert.StartsWith("CMD :AppVerCheck_Req\nCMD id : 300\n", Shown(screen, "sendDataLog"));
		Assert.Contains("\"appver\":\"2.0.0\"", Shown(screen, "resultDataLog").Replace(" ", ""));
	}
}
