/*
 * Starts the boot scene with the language atlases, the chat and tutorial managers and AppCI's two
 * panels in place, then runs the frame loop. It checks that AppCI shows one panel and then the
 * other, loads the movie scene, swaps the language atlas, fills the text tables and makes the
 * banner preload call to Android.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The first scene (AppCI), built as the player builds it.
/// </summary>
public class BootTests
{
	[Fact]
	public void BootBuildsTextsSwapsAtlasAndMovesToTheMovie()
	{
		GameHost.Begin("Boot", SCENE_INFO.NONE);
		foreach (string path in new[] { "_Atlas/_LangText", "_Atlas/_LangText_en_atlas" })
			GameHost.Prefab(path, typeof(UIAtlas)).GetComponent<UIAtlas>().spriteMaterial.mainTexture.name = path.Substring(7);
		GameHost.Add<ChatingManager>("Anchor_Chating");
		GameHost.Add<TutorialManager>("TutorialManager");
		AppCI appCI = GameHost.Add<AppCI>("AppCI");
		appCI.Selvonia = GameHost.Obj("Selvonia");
		appCI.CloverTableAnchor = GameHost.Obj("CloverTableAnchor");

		// After one second the first panel is up and the second hidden; 0.3 seconds later the two
		// have swapped.
		EngineHost.RunSeconds(1.0f);
		Assert.True(appCI.Selvonia.activeSelf);
		Assert.False(appCI.CloverTableAnchor.activeSelf);
		EngineHost.RunSeconds(0.3f);
		Assert.False(appCI.Selvonia.activeSelf);
		Assert.True(appCI.CloverTableAnchor.activeSelf);

		Assert.True(GameHost.Run(() => EngineHost.LoadedScenes.Count > 0));
		Assert.Equal("PLAY_MOVIE_SCENE", EngineHost.LoadedScenes.Single());
		Assert.Equal(SCENE_INFO.PLAY_MOVIE_SCENE, SceneManager.GetCurrentSceneInfo());
		Assert.Equal("_LangText_en_atlas", ((GameObject)Resources.Load("_Atlas/_LangText")).GetComponent<UIAtlas>().replacement.name);
		Assert.NotEmpty(DataManager.GlobalTextSceneList);
		Assert.NotNull(DataManager.BadWordFilterList);
		Assert.Contains(EngineHost.AndroidCalls, c => c.Contains("PreLoadYDBannerType3"));
	}
}
