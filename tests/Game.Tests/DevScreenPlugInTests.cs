using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Plug-in pages (PlugInManager): the support and info pages open through the Android bridge with
/// the player's comma-joined fields, and the page's close comes back to the opener's handler.
/// </summary>
public class DevScreenPlugInTests
{
	const string Activity = "com.unity3d.player.UnityPlayer.currentActivity.";

	[Fact]
	public void PagesOpenThroughTheBridgeAndTheirCloseReachesTheOpener()
	{
		GameHost.Begin("DevScreenPlugIn", SCENE_INFO.OPTION);
		EngineHost.Language = SystemLanguage.Japanese;
		GPlayer.GameNickName = "Hunter";
		List<string> closed = new List<string>();
		try
		{
			PlugInManager.Instance.CallTypePage(YD_SDK_PageType.FAQ, result => closed.Add("faq:" + result));
			PlugInManager.Instance.SetWebView(WebViewType.Vip_Info, 5, result => closed.Add("vip:" + result));
		}
		finally
		{
			EngineHost.Language = SystemLanguage.English;
		}
		string cs = EngineHost.AndroidCalls.Single(c => c.StartsWith(Activity + "ShowCSCenter("));
		Assert.StartsWith(Activity + "ShowCSCenter(rh,3,", cs);
		Assert.EndsWith(",Desktop,GP,,Hunter,end)", cs);
		Assert.EndsWith(",Hunter,13,end)", EngineHost.AndroidCalls.Single(c => c.StartsWith(Activity + "WebViewInfoPage(rh,4,")));

		// The activity answers through UnitySendMessage to the object named PlugInManager.
		GameObject.Find("PlugInManager").SendMessage("OnCloseEvent", "closed");
		Assert.Equal(new[] { "vip:closed" }, closed);
	}
}
