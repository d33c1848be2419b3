using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Does the host's part for a test, as Unity would: a fresh engine loop, the game server stand-in
/// answering with the test's own reply files (tests/Game.Tests/Replies/&lt;job&gt;/&lt;cmd&gt;.json), and
/// the objects a scene's script looks up.
/// </summary>
public static class GameHost
{
	static GameHost()
	{
		EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
		EngineHost.Log = line => { };
	}

	/// <summary>
	/// A new run of one scene: the engine and the scene history are cleared, the server answers from
	/// Replies/&lt;job&gt;, and the scene under test is the current one (so its script takes the path
	/// it takes after a real move, not its stand-alone test path).
	/// </summary>
	public static void Begin(string job, SCENE_INFO scene)
	{
		EngineHost.Reset();
		EngineHost.SceneLoader = name => false;
		GameServerStandIn.ReceiptsPaid = false;
		GameServerStandIn.Start(Path.Combine(AppContext.BaseDirectory, "Replies", job));
		((List<SCENE_INFO>)typeof(SceneManager).GetField("sceneHistory", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		SceneManager.SetCurrentScene(scene);
		Obj("UI Root");
		for (int i = 1; i <= 4; i++)
			Obj("PopUp_" + i);
		Prefab("Prefabs/Pops/MsgPopupWindow", typeof(MsgPop)).AddComponent<UILabel>();
	}

	/// <summary>The requests the server got since Begin.</summary>
	public static List<GameServerRequest> Requests { get { return GameServerStandIn.Requests; } }

	/// <summary>The last request the server got for cmd, or null.</summary>
	public static GameServerRequest Request(HttpProtocol cmd)
	{
		return Requests.FindLast(r => r.Cmd == (int)cmd);
	}

	/// <summary>Runs frames until done (at most maxFrames); false when it never came true.</summary>
	public static bool Run(Func<bool> done, int maxFrames = 900)
	{
		return EngineHost.RunUntil(done, maxFrames);
	}

	public static GameObject Obj(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		return go;
	}

	public static T Add<T>(string name, GameObject parent = null) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	/// <summary>A label named name, the way NGUI scenes hold their texts.</summary>
	public static UILabel Label(string name, GameObject parent = null)
	{
		return Add<UILabel>(name, parent);
	}

	/// <summary>
	/// A prefab at a Resources path, with the given components; copies of it are what the game
	/// places in the scene.
	/// </summary>
	public static GameObject Prefab(string path, params Type[] components)
	{
		GameObject prefab = new GameObject(Path.GetFileName(path));
		EngineHost.RegisterAsset(path, prefab);
		foreach (Type t in components)
			prefab.AddComponent(t);
		return prefab;
	}

	/// <summary>The text of every message popup open now.</summary>
	public static List<string> PopupTexts()
	{
		List<string> texts = new List<string>();
		foreach (MsgPop pop in UnityEngine.Object.FindObjectsOfType(typeof(MsgPop)))
			texts.Add(pop.GetComponentInChildren<UILabel>().text);
		return texts;
	}
}
