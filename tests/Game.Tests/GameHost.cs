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
/// the objects a scene's script looks up, and the presses, texts and popups the tests share.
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
		EngineHost.Language = SystemLanguage.English;
		ResetStatics();
		EngineHost.SceneLoader = name => false;
		GameServerStandIn.ReceiptsPaid = false;
		SwitchReplies(job);
		SceneManager.SetCurrentScene(scene);
		Obj("UI Root");
		PopUps();
		Prefab("Prefabs/Pops/MsgPopupWindow", typeof(MsgPop)).AddComponent<UILabel>();
	}

	/// <summary>Begin, with the texts the boot scene loads (DataManager's global texts).</summary>
	public static void BeginWithTexts(string job, SCENE_INFO scene)
	{
		Begin(job, scene);
		DataManager.MakeGlobalText(DeviceUtil.GetLanguage());
	}

	/// <summary>
	/// The server answers from Replies/&lt;job&gt; from now on (it keeps its listener); the requests
	/// it got before are forgotten.
	/// </summary>
	public static void SwitchReplies(string job)
	{
		GameServerStandIn.Start(Path.Combine(AppContext.BaseDirectory, "Replies", job));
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

	/// <summary>An object named name, under parent when one is given.</summary>
	public static GameObject Obj(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>An object named name with a T component.</summary>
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

	/// <summary>The popup layers (PopUp_1 to PopUp_4) a scene holds, as after a scene load cleared them.</summary>
	public static void PopUps(GameObject parent = null)
	{
		for (int i = 1; i <= 4; i++)
			Obj("PopUp_" + i, parent);
	}

	/// <summary>
	/// A scene's root, held inactive until the scene's objects are all made (SetActive(true) then
	/// wakes them as a level load does), with its UI root and popup layers.
	/// </summary>
	public static GameObject SceneRoot(string name)
	{
		GameObject root = Obj(name);
		root.SetActive(false);
		Obj("UI Root", root);
		PopUps(root);
		return root;
	}

	/// <summary>An object named name, tagged tag (element, bt_element ...), with the given components.</summary>
	public static GameObject Tagged(string name, string tag, GameObject parent, params Type[] components)
	{
		GameObject go = Obj(name, parent);
		go.tag = tag;
		foreach (Type t in components)
			go.AddComponent(t);
		return go;
	}

	/// <summary>An object named name, tagged tag, with a T component.</summary>
	public static T Tagged<T>(string name, string tag, GameObject parent = null) where T : Component
	{
		T c = Add<T>(name, parent);
		c.gameObject.tag = tag;
		return c;
	}

	/// <summary>The active object tagged element named name.</summary>
	public static GameObject Element(string name)
	{
		return GameObject.FindGameObjectsWithTag("element").First(o => o.name == name);
	}

	/// <summary>The text of the label on the active object named name (or at a path, as GameObject.Find takes it).</summary>
	public static string Text(string name)
	{
		return GameObject.Find(name).GetComponent<UILabel>().text;
	}

	/// <summary>The text of the label named label anywhere under the active object named row.</summary>
	public static string RowText(string row, string label)
	{
		return GameObject.Find(row).transform.Search(label).GetComponent<UILabel>().text;
	}

	/// <summary>The text of the label on the element named name.</summary>
	public static string ElementText(string name)
	{
		return Element(name).GetComponent<UILabel>().text;
	}

	/// <summary>NGUI's press on go (its onPress delegates), then a frame.</summary>
	public static void Press(GameObject go)
	{
		UIEventListener.Get(go).onPress(go, true);
		EngineHost.Step();
	}

	/// <summary>NGUI's press on the active object named name, then a frame.</summary>
	public static void Press(string name)
	{
		Press(GameObject.Find(name));
	}

	/// <summary>NGUI's click on go (the OnClick message its listeners get), then a frame.</summary>
	public static void Click(GameObject go)
	{
		go.SendMessage("OnClick");
		EngineHost.Step();
	}

	/// <summary>NGUI's click on the active object named name, then a frame.</summary>
	public static void Click(string name)
	{
		Click(GameObject.Find(name));
	}

	/// <summary>The yes/no popup prefab (at path) the scripts open, with its two buttons and its text.</summary>
	public static void YesNoPrefab(string path = "Prefabs/Pops/CommYesNoMsgPop")
	{
		GameObject pop = Prefab(path, typeof(YesNoMsgPop));
		Label("YesNoMsgPop_Label_label", pop);
		Obj("YesNoMsgPop_Confirm", pop);
		Obj("YesNoMsgPop_Exit", pop);
	}

	/// <summary>Answers yes on the open yes/no popup (once its Start has hooked the buttons); its question.</summary>
	public static string AnswerYes()
	{
		EngineHost.Step();
		string question = Text("YesNoMsgPop_Label_label");
		Press("YesNoMsgPop_Confirm");
		return question;
	}

	/// <summary>The message editor popup prefab: its input (with its label), title and limit notice.</summary>
	public static void EditMessagePrefab()
	{
		GameObject pop = Prefab("Prefabs/Pops/EditMessagePopupWindow", typeof(EditMsgPopupMgr));
		Add<UIInput>("Input_EditMsg", pop).label = Label("Input_Label", pop);
		Label("Text_Limit_Notice", pop);
		Label("Title", pop);
	}

	/// <summary>
	/// An art asset the asset bundle loader hands out by name (its cache is dropped, so this test's
	/// object is the one loaded).
	/// </summary>
	public static GameObject Art(string name, params Type[] components)
	{
		AssetBundleLoader.Instance.UnLoad(name, false);
		return Prefab(name, components);
	}

	/// <summary>Nothing the scene's scripts ran threw (the engine logs what they throw; the failure shows it).</summary>
	public static void NoExceptions()
	{
		string thrown = string.Join("\n", EngineHost.Logs.FindAll(l => l.StartsWith("Exception")));
		Assert.True(thrown == "", thrown);
	}
}
