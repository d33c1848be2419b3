// The start. Unity is the host in the real game: it loads the first scene (the one whose script is
// AppCI), creates that scene's objects and runs the loop. Here this program does the host's part
// with the engine stand-in: it builds the first scene and runs frames, printing what the game logs
// and each scene the game asks for. Engine scenes are not written, so a scene it cannot build ends
// the run.
using System;
using UnityEngine;

internal static class Program
{
	public static int Main(string[] args)
	{
		// The game logs its steps only with its developer switch on.
		DevSetting.isONDebug = true;
		EngineHost.Log = line => Console.WriteLine("[game] " + line);
		EngineHost.SceneLoader = name =>
		{
			Console.WriteLine("[player] the game asks for scene " + name + ": not built here (engine scenes are not written)");
			return false;
		};

		BuildFirstScene();
		Console.WriteLine("[player] scene CI built; running the loop");

		EngineHost.RunUntil(() => EngineHost.UnbuiltScenes.Count > 0, 600);
		if (EngineHost.UnbuiltScenes.Count == 0)
		{
			Console.WriteLine("[player] no scene was asked for within 600 frames");
			return 1;
		}
		UIAtlas atlas = (Resources.Load("_Atlas/_LangText") as GameObject).GetComponent<UIAtlas>();
		Console.WriteLine("[player] boot: language " + DeviceUtil.GetLanguage() + ", " + DataManager.GlobalTextSceneList.Count + " scene texts, "
			+ DataManager.GlobalTextPrefabsList.Count + " prefab texts, " + DataManager.BadWordFilterList.Length + " filtered words, atlas "
			+ atlas.replacement.name);
		Console.WriteLine("[player] run ends at " + EngineHost.UnbuiltScenes[0] + " after " + Time.time.ToString("0.00") + " s");
		return 0;
	}

	/// <summary>
	/// The first scene: the splash (Selvonia), the table (CloverTableAnchor), the chat anchor, the
	/// tutorial manager and the language atlases AppCI loads, with AppCI itself.
	/// </summary>
	static void BuildFirstScene()
	{
		RegisterAtlas("_Atlas/_LangText", "_LangText");
		foreach (string lang in new string[] { "en", "ko", "jp" })
			RegisterAtlas("_Atlas/_LangText_" + lang + "_atlas", "_LangText_" + lang);

		new GameObject("Anchor_Chating").AddComponent<ChatingManager>();
		new GameObject("TutorialManager").AddComponent<TutorialManager>();

		AppCI appCI = new GameObject("AppCI").AddComponent<AppCI>();
		appCI.Selvonia = new GameObject("Selvonia");
		appCI.CloverTableAnchor = new GameObject("CloverTableAnchor");
	}

	static void RegisterAtlas(string path, string textureName)
	{
		GameObject atlasObject = new GameObject(textureName);
		UIAtlas atlas = atlasObject.AddComponent<UIAtlas>();
		atlas.spriteMaterial.mainTexture.name = textureName;
		EngineHost.RegisterAsset(path, atlasObject);
	}
}
