/*
 * Runs the two language dev screens. The launcher's test button rewrites only the label texts it
 * knows. The prefab pager instantiates one listed prefab per page under PopUp_Show, shows the page
 * as "n / count", wraps from the first page to the last and stores the page in PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The language screens: AppLauncher's "test" button swaps the known Korean label texts for
/// English; TestLangTransPrefabs shows the listed prefabs one page at a time and keeps the page.
/// </summary>
public class DevScreenLangTests
{
	[Fact]
	public void LauncherTestButtonSwapsKnownLabelTexts()
	{
		GameHost.Begin("DevScreenLang", SCENE_INFO.NONE);
		UILabel hello = GameHost.Label("Hello");
		hello.text = "안녕하세요!";
		UILabel friend = GameHost.Label("Friend");
		friend.text = "친구";
		UILabel other = GameHost.Label("Other");
		other.text = "로비";
		GameHost.Add<AppLauncher>("AppLauncher");
		EngineHost.ClickButton("test");
		EngineHost.Step();
		// The third label's text is not one the launcher knows, so it stays as it was.
		Assert.Equal(new[] { "Hellow!", "Friend", "로비" }, new[] { hello.text, friend.text, other.text });
	}

	[Fact]
	public void PrefabPagesWrapAroundAndTheShownPageIsKept()
	{
		GameHost.Begin("DevScreenLang", SCENE_INFO.NONE);
		GameObject[] prefabs = { GameHost.Prefab("Prefabs/Pops/PopA"), GameHost.Prefab("Prefabs/Pops/PopB") };
		GameHost.Obj("PopUp_Show");
		foreach (string name in new[] { "pageInfo", "Show_prefabs_name" })
			GameHost.Label(name).tag = "element";
		foreach (string name in new[] { "btn_left", "btn_reflash", "btn_right" })
			GameHost.Obj(name).tag = "bt_element";
		GameHost.Add<TestLangTransPrefabs>("TestLangTransPrefabs").PrefabsList = prefabs.ToList();
		EngineHost.Step();
		Assert.Equal("0 / 2", GameHost.Text("pageInfo"));
		Assert.Equal("PopA(Clone)", GameHost.Text("Show_prefabs_name"));

		// Left from page 0 wraps to the last page, 1 of 2, and replaces PopA's clone with PopB's.
		GameHost.Press("btn_left");
		EngineHost.Step();
		Assert.Equal("1 / 2", GameHost.Text("pageInfo"));
		Assert.Equal(new[] { "PopB(Clone)" }, GameObject.Find("PopUp_Show").transform.Cast<Transform>().Select(t => t.name));
		Assert.Equal("1", PlayerPrefs.GetString("test_prefabs_page"));
	}
}
