// Stand-in for Unity's player loop (the host side of the engine): the scene's objects, the
// messages (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy),
// Invoke, coroutines, deferred destroys, Instantiate and level loads. EngineHost is not a Unity
// name: it is how the player and the tests drive the frames, feed input and hand scenes to the game.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The base of what a coroutine may yield.
	/// </summary>
	public class YieldInstruction
	{
	}

	/// <summary>
	/// Resumes a coroutine once that much game time has passed.
	/// </summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds (float seconds) { m_Seconds = seconds; }
	}

	/// <summary>
	/// Resumes a coroutine at the end of the frame.
	/// </summary>
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>
	/// A running coroutine; yielding it waits until it ends.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal bool m_Done;
		internal object m_Wait;
		internal int m_Frame;
		internal float m_ResumeAt;
	}

	/// <summary>
	/// Drives the stand-in engine: frames, time, input, scenes and assets for the host.
	/// </summary>
	public static class EngineHost
	{
		class InvokeCall
		{
			public MonoBehaviour owner;
			public string name;
			public float time;
		}

		static List<GameObject> s_Objects = new List<GameObject>();
		static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();
		static List<InvokeCall> s_Invokes = new List<InvokeCall>();
		static List<Coroutine> s_Coroutines = new List<Coroutine>();
		static List<Object> s_Destroys = new List<Object>();
		static Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
		internal static Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();
		internal static HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
		internal static string s_PendingClick;
		internal static string s_Click;
		internal static List<WWW> s_Requests = new List<WWW>();
		static string s_PendingLevel;
		static bool s_EndOfFrame;
		static string s_PersistentDataPath;

		/// <summary>Game time a frame advances (seconds).</summary>
		public static float FrameTime = 1f / 30f;

		/// <summary>The seed of UnityEngine.Random (taken at Reset and first use).</summary>
		public static int Seed = 12345;

		/// <summary>What Application.platform reports.</summary>
		public static RuntimePlatform Platform = RuntimePlatform.WindowsEditor;

		/// <summary>What Application.systemLanguage reports.</summary>
		public static SystemLanguage Language = SystemLanguage.English;

		/// <summary>What Application.version reports.</summary>
		public static string Version = "1.0.0";

		/// <summary>Builds the named scene's objects; false when the host cannot.</summary>
		public static Func<string, bool> SceneLoader;

		/// <summary>Receives every Debug line (default: the console).</summary>
		public static Action<string> Log = Console.WriteLine;

		public static List<string> Logs = new List<string>();
		public static List<string> LoadedScenes = new List<string>();
		public static List<string> UnbuiltScenes = new List<string>();
		public static List<string> OpenedUrls = new List<string>();
		public static List<string> AndroidCalls = new List<string>();
		public static bool QuitRequested;

		/// <summary>Where Resources.Load looks for text assets.</summary>
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>True while a frame runs.</summary>
		public static bool InFrame { get; private set; }

		/// <summary>Application.persistentDataPath: a folder under the temp dir unless set.</summary>
		public static string PersistentDataPath
		{
			get
			{
				if (s_PersistentDataPath == null) s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "engine-stand-in", "persistent");
				Directory.CreateDirectory(s_PersistentDataPath);
				return s_PersistentDataPath;
			}
			set { s_PersistentDataPath = value; }
		}

		/// <summary>Makes `asset` what Resources.Load(path) returns. A GameObject leaves the scene with its
		/// children (a prefab: no messages, not found by Find); objects parented to it later leave too.</summary>
		public static void RegisterAsset (string path, Object asset)
		{
			if (asset is GameObject) MakeAsset((GameObject)asset);
			s_Assets[path] = asset;
		}

		internal static void MakeAsset (GameObject go)
		{
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
			{
				t.gameObject.m_Asset = true;
				s_Objects.Remove(t.gameObject);
				foreach (Component c in t.gameObject.m_Components)
				{
					s_Behaviours.Remove(c as MonoBehaviour);
					s_StartQueue.Remove(c as MonoBehaviour);
				}
			}
		}

		/// <summary>Input.GetKeyUp and GetMouseButtonDown report the key during the next frame.</summary>
		public static void PressKey (KeyCode key) { s_PendingKeys.Add(key); }

		/// <summary>The next OnGUI pass's GUILayout.Button with that label returns true once.</summary>
		public static void ClickButton (string text) { s_PendingClick = text; }

		// ---- frames ----

		/// <summary>Runs one frame, then advances Time by FrameTime.</summary>
		public static void Step ()
		{
			WWW.WaitForRequests();
			InFrame = true;
			Time.s_FrameCount++;
			s_Keys = s_PendingKeys;
			s_PendingKeys = new HashSet<KeyCode>();
			try
			{
				RunStarts();
				// One fixed step a frame (the frame time is near Unity's fixed time step).
				foreach (MonoBehaviour b in s_Behaviours.ToArray())
					if (Ready(b)) Message(b, "FixedUpdate");
				foreach (MonoBehaviour b in s_Behaviours.ToArray())
					if (Ready(b)) Message(b, "Update");
				RunInvokes();
				RunCoroutines(false);
				foreach (MonoBehaviour b in s_Behaviours.ToArray())
					if (Ready(b)) Message(b, "LateUpdate");
				s_Click = s_PendingClick;
				s_PendingClick = null;
				foreach (MonoBehaviour b in s_Behaviours.ToArray())
					if (Ready(b)) Message(b, "OnGUI");
				s_Click = null;
				s_EndOfFrame = true;
				RunCoroutines(true);
				RunDestroys();
				s_EndOfFrame = false;
				if (s_PendingLevel != null)
				{
					string level = s_PendingLevel;
					s_PendingLevel = null;
					LoadLevelNow(level);
				}
			}
			finally
			{
				InFrame = false;
				s_EndOfFrame = false;
				s_Keys = new HashSet<KeyCode>();
			}
			Time.Advance(FrameTime);
		}

		public static void RunFrames (int n)
		{
			for (int i = 0; i < n; i++) Step();
		}

		/// <summary>Steps frames until done() is true (checked before each frame); false if it never was.</summary>
		public static bool RunUntil (Func<bool> done, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (done()) return true;
				Step();
			}
			return done();
		}

		public static void RunSeconds (float s)
		{
			float end = Time.time + s;
			while (Time.time < end) Step();
		}

		/// <summary>Destroys every object and clears the queues, registered assets, records (scenes, logs, URLs,
		/// Android calls, quit) and PlayerPrefs in memory; resets Time and Random. Settings stay.</summary>
		public static void Reset ()
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (go.transform.parent == null) DestroyNow(go);
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_StartQueue.Clear();
			s_Invokes.Clear();
			s_Coroutines.Clear();
			s_Destroys.Clear();
			s_Assets.Clear();
			Resources.s_Placeholders.Clear();
			s_PendingKeys.Clear();
			s_Keys.Clear();
			s_PendingClick = null;
			s_Click = null;
			s_PendingLevel = null;
			s_Requests.Clear();
			LoadedScenes.Clear();
			UnbuiltScenes.Clear();
			OpenedUrls.Clear();
			AndroidCalls.Clear();
			Logs.Clear();
			QuitRequested = false;
			Time.Reset();
			Random.Reseed();
			PlayerPrefs.Clear();
		}

		// ---- scene objects ----

		internal static void Register (GameObject go) { s_Objects.Add(go); }

		internal static List<GameObject> SceneObjects () { return new List<GameObject>(s_Objects); }

		static bool Ready (MonoBehaviour b)
		{
			return b.m_Started && !b.m_Destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		/// <summary>A component was added: Awake and OnEnable at once on an active scene object, Start before its first Update.</summary>
		internal static void Added (Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || c.gameObject.m_Asset) return;
			s_Behaviours.Add(b);
			s_StartQueue.Add(b);
			if (c.gameObject.activeInHierarchy) Wake(b);
		}

		static void Wake (Behaviour b)
		{
			if (!b.m_Awoken)
			{
				b.m_Awoken = true;
				Message(b, "Awake");
			}
			if (b.enabled && !b.m_Destroyed && b.gameObject.activeInHierarchy) Message(b, "OnEnable");
		}

		/// <summary>The object went active or inactive in the hierarchy: its tree gets Awake/OnEnable or OnDisable.</summary>
		internal static void ActiveChanged (GameObject go, bool active)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b == null || go.m_Asset) continue;
				if (active) Wake(b);
				else
				{
					if (b is MonoBehaviour) StopCoroutines((MonoBehaviour)b);
					if (b.m_Awoken && b.enabled) Message(b, "OnDisable");
				}
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
				if (child.gameObject.m_Active) ActiveChanged(child.gameObject, active);
		}

		static void RunStarts ()
		{
			while (true)
			{
				MonoBehaviour next = null;
				foreach (MonoBehaviour b in s_StartQueue)
					if (b.m_Destroyed || (b.enabled && b.gameObject.activeInHierarchy)) { next = b; break; }
				if ((object)next == null) return;
				s_StartQueue.Remove(next);
				if (next.m_Destroyed) continue;
				next.m_Started = true;
				IEnumerator routine = Message(next, "Start") as IEnumerator;
				if (routine != null) StartCoroutine(next, routine);
			}
		}

		// ---- messages ----

		static MethodInfo FindMethod (Type type, string name, int args)
		{
			string key = type.FullName + ":" + name + ":" + args;
			MethodInfo found;
			if (s_Methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == args) { found = m; break; }
			}
			s_Methods[key] = found;
			return found;
		}

		/// <summary>Calls a parameterless message if the component has it; exceptions are logged as Unity does.</summary>
		internal static object Message (Component c, string name)
		{
			MethodInfo m = FindMethod(c.GetType(), name, 0);
			return m == null ? null : Invoke(c, m, null);
		}

		static object Invoke (Component c, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		/// <summary>SendMessage on one object: true if some MonoBehaviour had the method.</summary>
		internal static bool Send (GameObject go, string name, object value)
		{
			bool any = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!(c is MonoBehaviour)) continue;
				MethodInfo m = FindMethod(c.GetType(), name, 1);
				if (m != null) Invoke(c, m, new object[] { value });
				else if ((m = FindMethod(c.GetType(), name, 0)) != null) Invoke(c, m, null);
				any |= m != null;
			}
			return any;
		}

		// ---- invoke ----

		internal static void AddInvoke (MonoBehaviour owner, string name, float time)
		{
			s_Invokes.Add(new InvokeCall { owner = owner, name = name, time = Time.time + time });
		}

		internal static void CancelInvoke (MonoBehaviour owner, string name)
		{
			s_Invokes.RemoveAll(i => i.owner == owner && i.name == name);
		}

		static void RunInvokes ()
		{
			foreach (InvokeCall i in s_Invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToList())
			{
				if (!s_Invokes.Remove(i) || i.owner.m_Destroyed) continue;
				Message(i.owner, i.name);
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine };
			s_Coroutines.Add(co);
			Resume(co);
			return co;
		}

		internal static void StopCoroutines (MonoBehaviour owner)
		{
			foreach (Coroutine co in s_Coroutines)
				if (co.m_Owner == (object)owner) co.m_Done = true;
		}

		static void Resume (Coroutine co)
		{
			bool more;
			try
			{
				more = co.m_Routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more) { co.m_Done = true; return; }
			object y = co.m_Routine.Current;
			co.m_Frame = Time.frameCount;
			if (y is IEnumerator) y = StartCoroutine(co.m_Owner, (IEnumerator)y);
			if (y is WaitForSeconds) co.m_ResumeAt = Time.time + ((WaitForSeconds)y).m_Seconds;
			if (y is WaitForEndOfFrame && InFrame && !s_EndOfFrame) co.m_Frame--;
			co.m_Wait = y;
		}

		static bool Due (Coroutine co, bool endOfFrame)
		{
			object y = co.m_Wait;
			if ((y is WaitForEndOfFrame) != endOfFrame || Time.frameCount <= co.m_Frame) return false;
			if (y is WaitForSeconds) return Time.time >= co.m_ResumeAt;
			if (y is WWW) return ((WWW)y).isDone;
			if (y is Coroutine) return ((Coroutine)y).m_Done;
			return true;
		}

		static void RunCoroutines (bool endOfFrame)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Owner.m_Destroyed || !co.m_Owner.gameObject.activeInHierarchy) co.m_Done = true;
				if (!co.m_Done && Due(co, endOfFrame)) Resume(co);
			}
			s_Coroutines.RemoveAll(co => co.m_Done);
		}

		// ---- destroy ----

		internal static void ScheduleDestroy (Object obj)
		{
			if ((object)obj != null) s_Destroys.Add(obj);
		}

		static void RunDestroys ()
		{
			List<Object> due = s_Destroys;
			s_Destroys = new List<Object>();
			foreach (Object d in due) DestroyNow(d);
		}

		/// <summary>Destroys at once: OnDisable and OnDestroy, then the object and its children compare equal to null.</summary>
		internal static void DestroyNow (Object obj)
		{
			if ((object)obj == null || obj.m_Destroyed) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
			{
				if (go.activeInHierarchy) ActiveChanged(go, false);
				Transform[] tree = go.GetComponentsInChildren<Transform>(true);
				foreach (Transform t in tree)
					foreach (Component c in t.gameObject.m_Components.ToArray())
						if (c is Behaviour && ((Behaviour)c).m_Awoken) Message(c, "OnDestroy");
				if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
				go.transform.m_Parent = null;
				foreach (Transform t in tree)
				{
					t.gameObject.m_Destroyed = true;
					s_Objects.Remove(t.gameObject);
					foreach (Component c in t.gameObject.m_Components)
					{
						c.m_Destroyed = true;
						if (c is MonoBehaviour) s_Behaviours.Remove((MonoBehaviour)c);
					}
				}
			}
			else if (comp is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + comp.name + "'.");
			}
			else if (comp != null)
			{
				Behaviour b = comp as Behaviour;
				if (b != null && b.m_Awoken)
				{
					if (b.enabled && comp.gameObject.activeInHierarchy) Message(b, "OnDisable");
					Message(b, "OnDestroy");
				}
				comp.gameObject.m_Components.Remove(comp);
				comp.m_Destroyed = true;
				if (comp is MonoBehaviour) s_Behaviours.Remove((MonoBehaviour)comp);
			}
			else obj.m_Destroyed = true;
		}

		// ---- instantiate ----

		/// <summary>A copy of the object. A GameObject (or a component's GameObject) is copied with its
		/// children and components; references inside the copied tree point at the copies.</summary>
		internal static Object Clone (Object original)
		{
			GameObject go = original as GameObject;
			if (go == null && original is Component) go = ((Component)original).gameObject;
			if (go == null)
			{
				Object copy = original.CloneRaw();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyTree(go, null, map);
			root.name = go.name + "(Clone)";
			root.transform.localPosition = go.transform.position;
			root.transform.localRotation = go.transform.rotation;
			foreach (object c in new List<object>(map.Values))
				if (c is Component && !(c is Transform)) RePoint(c, map);
			foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
			{
				Register(t.gameObject);
				foreach (Component c in t.gameObject.m_Components.ToArray())
				{
					if (!(c is MonoBehaviour)) continue;
					s_Behaviours.Add((MonoBehaviour)c);
					s_StartQueue.Add((MonoBehaviour)c);
				}
			}
			if (root.activeInHierarchy) ActiveChanged(root, true);
			return original is Component ? (Object)map[original] : root;
		}

		static GameObject CopyTree (GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject dst = new GameObject(src.name, false);
			dst.m_Asset = false;
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.m_Active = src.m_Active;
			Transform st = src.transform, dt = dst.transform;
			dt.localPosition = st.localPosition;
			dt.localRotation = st.localRotation;
			dt.localScale = st.localScale;
			dt.m_Parent = parent;
			if (parent != null) parent.m_Children.Add(dt);
			map[src] = dst;
			map[st] = dt;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform) continue;
				Component copy = (Component)c.CloneRaw();
				copy.m_GameObject = dst;
				if (copy is Behaviour) ((Behaviour)copy).m_Awoken = false;
				if (copy is MonoBehaviour) ((MonoBehaviour)copy).m_Started = false;
				copy.Cloned();
				dst.m_Components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in st.m_Children) CopyTree(child.gameObject, dt, map);
			return dst;
		}

		/// <summary>Gives the copy its own arrays and lists, and points its references into the copied tree.</summary>
		static void RePoint (object obj, Dictionary<object, object> map)
		{
			object fresh = null;
			for (Type t = obj.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(obj);
					// Unity copies no delegates: a copy starts with no handlers.
					if (v is Delegate) { f.SetValue(obj, null); continue; }
					if (v == null || v is string || f.FieldType.IsPrimitive || f.FieldType.IsEnum) continue;
					object n;
					if (map.TryGetValue(v, out n)) f.SetValue(obj, n);
					// Unity does not copy an object of a class it cannot serialize (a plain timer, say):
					// the copy holds what its own field initializer made.
					else if (!f.FieldType.IsValueType && !(v is Object) && !(v is IEnumerable) && !v.GetType().IsSerializable)
						f.SetValue(obj, f.GetValue(fresh ?? (fresh = Activator.CreateInstance(obj.GetType(), true))));
					else if (v is Array)
					{
						Array a = (Array)((Array)v).Clone();
						if (a.Rank == 1)
							for (int i = 0; i < a.Length; i++)
							{
								object e = a.GetValue(i);
								if (e != null && map.TryGetValue(e, out n)) a.SetValue(n, i);
							}
						f.SetValue(obj, a);
					}
					else if (v is IList && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
					{
						IList l = (IList)Activator.CreateInstance(v.GetType(), v);
						for (int i = 0; i < l.Count; i++)
							if (l[i] != null && map.TryGetValue(l[i], out n)) l[i] = n;
						f.SetValue(obj, l);
					}
					else if (v is IDictionary && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(Dictionary<,>))
					{
						IDictionary d = (IDictionary)Activator.CreateInstance(v.GetType(), v);
						foreach (object k in new ArrayList(d.Keys))
							if (d[k] != null && map.TryGetValue(d[k], out n)) d[k] = n;
						f.SetValue(obj, d);
					}
				}
			}
		}

		// ---- levels ----

		internal static void LoadLevel (string name)
		{
			if (InFrame) s_PendingLevel = name;
			else LoadLevelNow(name);
		}

		static void LoadLevelNow (string name)
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (go.transform.parent == null && !go.m_Keep) DestroyNow(go);
			LoadedScenes.Add(name);
			if (SceneLoader == null || !SceneLoader(name))
			{
				UnbuiltScenes.Add(name);
				Debug.LogWarning("Scene '" + name + "' is not built by the host; it stays empty.");
			}
		}
	}
}
