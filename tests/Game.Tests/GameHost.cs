using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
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
		ResetStatics();
		EngineHost.SceneLoader = name => false;
		GameServerStandIn.ReceiptsPaid = false;
		GameServerStandIn.Start(Path.Combine(AppContext.BaseDirectory, "Replies", job));
		SceneManager.SetCurrentScene(scene);
		Obj("UI Root");
		for (int i = 1; i <= 4; i++)
			Obj("PopUp_" + i);
		Prefab("Prefabs/Pops/MsgPopupWindow", typeof(MsgPop)).AddComponent<UILabel>();
	}

	static List<KeyValuePair<FieldInfo, object>> initialStatics;

	/// <summary>
	/// The game's and its plug-ins' static fields as a new launch has them, so no test sees what
	/// another left: values as they started, data objects and empty collections made anew.
	/// </summary>
	static void ResetStatics()
	{
		if (initialStatics == null)
		{
			initialStatics = new List<KeyValuePair<FieldInfo, object>>();
			foreach (Type t in typeof(GPlayer).Assembly.GetTypes().Concat(typeof(UILabel).Assembly.GetTypes()))
			{
				if (t.ContainsGenericParameters || t.Name.StartsWith("<") || t.IsDefined(typeof(CompilerGeneratedAttribute), false))
					continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsLiteral && !f.IsInitOnly && !f.IsDefined(typeof(CompilerGeneratedAttribute), false))
						initialStatics.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
				}
			}
		}
		foreach (KeyValuePair<FieldInfo, object> field in initialStatics)
			field.Key.SetValue(null, Fresh(field.Value));
	}

	static object Fresh(object value)
	{
		if (value == null || value is string || value is Delegate || value.GetType().IsValueType)
			return value;
		if (value is Array)
			return ((Array)value).Clone();
		if (value is ICollection && ((ICollection)value).Count > 0 || value.GetType().GetConstructor(Type.EmptyTypes) == null)
			return value;
		return Activator.CreateInstance(value.GetType());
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
