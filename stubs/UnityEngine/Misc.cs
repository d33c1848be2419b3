// Stand-in for Unity's services: Time, Debug, Application, Screen, Input, PlayerPrefs,
// SystemInfo, GUILayout/GUIStyle, the script attributes, the Android bridge (AndroidJavaClass,
// AndroidJavaObject) and Social. Settings and records of what the game asked for live in EngineHost.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	/// <summary>
	/// Game time: advanced by a fixed step each frame (EngineHost.FrameTime), so runs repeat.
	/// </summary>
	public static class Time
	{
		static float s_Time;
		static float s_RealTime;
		static float s_DeltaTime = EngineHost.FrameTime;
		internal static int s_FrameCount;

		public static float time { get { return s_Time; } }
		public static float deltaTime { get { return s_DeltaTime; } }
		public static float realtimeSinceStartup { get { return s_RealTime; } }
		public static int frameCount { get { return s_FrameCount; } }
		public static float timeScale { get; set; } = 1f;

		internal static void Advance (float step)
		{
			s_DeltaTime = step * timeScale;
			s_Time += s_DeltaTime;
			s_RealTime += step;
		}

		internal static void Reset ()
		{
			s_Time = s_RealTime = 0f;
			s_DeltaTime = EngineHost.FrameTime;
			s_FrameCount = 0;
			timeScale = 1f;
		}
	}

	/// <summary>
	/// Logging: every line goes to EngineHost.Log and EngineHost.Logs.
	/// </summary>
	public static class Debug
	{
		static void Write (string line)
		{
			EngineHost.Logs.Add(line);
			if (EngineHost.Log != null) EngineHost.Log(line);
		}

		static string Text (object message) { return message == null ? "Null" : message.ToString(); }

		public static void Log (object message) { Write(Text(message)); }
		public static void LogWarning (object message) { Write("Warning: " + Text(message)); }
		public static void LogError (object message) { Write("Error: " + Text(message)); }
		public static void LogException (Exception exception) { Write("Exception: " + exception); }
	}

	/// <summary>
	/// The platforms the scripts tell apart.
	/// </summary>
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
	}

	/// <summary>
	/// The device's language.
	/// </summary>
	public enum SystemLanguage
	{
		English = 10,
		Japanese = 22,
		Korean = 23,
	}

	/// <summary>
	/// The running application: platform, paths, levels, URLs and quitting.
	/// </summary>
	public static class Application
	{
		public static RuntimePlatform platform { get { return EngineHost.Platform; } }
		public static SystemLanguage systemLanguage { get { return EngineHost.Language; } }
		public static string version { get { return EngineHost.Version; } }
		public static string persistentDataPath { get { return EngineHost.PersistentDataPath; } }

		/// <summary>Loads the level at the end of this frame (at once outside a frame).</summary>
		public static void LoadLevel (string name) { EngineHost.LoadLevel(name); }

		public static void OpenURL (string url) { EngineHost.OpenedUrls.Add(url); }
		public static void Quit () { EngineHost.QuitRequested = true; }
	}

	/// <summary>
	/// The screen size (settable by the host; 1280x720 unless set).
	/// </summary>
	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	/// <summary>
	/// Key codes.
	/// </summary>
	public enum KeyCode
	{
		Escape = 27,
		Mouse0 = 323,
	}

	/// <summary>
	/// Input: keys the host pressed with EngineHost.PressKey (for one frame); a mouse button is its
	/// key (KeyCode.Mouse0 for button 0); no touch.
	/// </summary>
	public static class Input
	{
		public static bool GetKeyUp (KeyCode key) { return EngineHost.s_Keys.Contains(key); }
		public static bool GetMouseButtonDown (int button) { return EngineHost.s_Keys.Contains(KeyCode.Mouse0 + button); }
	}

	/// <summary>
	/// Saved settings: kept in memory for the run, written to a file under persistentDataPath on Save
	/// and read from it at first use.
	/// </summary>
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}

		static Store s_Store;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Store Data
		{
			get
			{
				if (s_Store == null)
					s_Store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
				return s_Store;
			}
		}

		internal static void Clear () { s_Store = new Store(); }

		public static int GetInt (string key) { return GetInt(key, 0); }
		public static int GetInt (string key, int defaultValue) { int v; return Data.Ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static string GetString (string key) { return GetString(key, ""); }
		public static string GetString (string key, string defaultValue) { string v; return Data.Strings.TryGetValue(key, out v) ? v : defaultValue; }

		public static void SetInt (string key, int value) { DeleteKey(key); Data.Ints[key] = value; }
		public static void SetString (string key, string value) { DeleteKey(key); Data.Strings[key] = value; }

		public static bool HasKey (string key) { return Data.Ints.ContainsKey(key) || Data.Strings.ContainsKey(key); }

		public static void DeleteKey (string key)
		{
			Data.Ints.Remove(key);
			Data.Strings.Remove(key);
		}

		public static void Save () { File.WriteAllText(FilePath, JsonSerializer.Serialize(Data)); }
	}

	/// <summary>
	/// The device: an id made once and kept in PlayerPrefs, a model and an OS name.
	/// </summary>
	public static class SystemInfo
	{
		const string IdKey = "SystemInfo.deviceUniqueIdentifier";
		static string s_Id;

		/// <summary>32 hex digits: the one kept in PlayerPrefs, else the run's own (made once).</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (!PlayerPrefs.HasKey(IdKey)) PlayerPrefs.SetString(IdKey, s_Id ?? Guid.NewGuid().ToString("N"));
				s_Id = PlayerPrefs.GetString(IdKey);
				return s_Id;
			}
		}

		public static string deviceModel { get { return "Desktop"; } }
		public static string operatingSystem { get { return Environment.OSVersion.VersionString; } }
	}

	/// <summary>
	/// A layout option (width or height) for GUILayout.
	/// </summary>
	public sealed class GUILayoutOption
	{
	}

	/// <summary>
	/// A GUI style; nothing is drawn.
	/// </summary>
	public class GUIStyle
	{
	}

	/// <summary>
	/// Immediate-mode GUI: draws nothing; a button returns true once when the host clicked its label
	/// (EngineHost.ClickButton).
	/// </summary>
	public static class GUILayout
	{
		public static bool Button (string text, params GUILayoutOption[] options) { return Click(text); }
		public static bool Button (string text, GUIStyle style, params GUILayoutOption[] options) { return Click(text); }

		static bool Click (string text)
		{
			if (EngineHost.s_Click == null || EngineHost.s_Click != text) return false;
			EngineHost.s_Click = null;
			return true;
		}

		public static void Box (string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static void BeginArea (Rect screenRect) { }
		public static void EndArea () { }
		public static Vector2 BeginScrollView (Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView () { }
		public static GUILayoutOption Width (float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height (float height) { return new GUILayoutOption(); }
	}

	/// <summary>Marks a private field as saved with the object (and so copied by Instantiate).</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	/// <summary>Hides a field from the editor.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	/// <summary>Lets a script run in the editor.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	/// <summary>Names the editor menu of a script.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu (string menuName) { }
	}

	/// <summary>A component the script needs: AddComponent adds it first when missing.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type m_Type0;

		public RequireComponent (Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	/// <summary>
	/// An object of the Android Java side: no Java here; each call is recorded in EngineHost.AndroidCalls
	/// and answers default(T).
	/// </summary>
	public class AndroidJavaObject : IDisposable
	{
		internal string m_ClassName;

		internal AndroidJavaObject (string className) { m_ClassName = className; }

		internal void Record (string member, object[] args)
		{
			EngineHost.AndroidCalls.Add(m_ClassName + "." + member + "(" + string.Join(", ", args ?? new object[0]) + ")");
		}

		public void Call (string methodName, params object[] args) { Record(methodName, args); }
		public T Call<T> (string methodName, params object[] args) { Record(methodName, args); return default(T); }

		/// <summary>A static field; a Java object field answers an object of the field's name, so calls on it are recorded too.</summary>
		public T GetStatic<T> (string fieldName)
		{
			Record(fieldName, null);
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(m_ClassName + "." + fieldName);
			return default(T);
		}

		public void Dispose () { }
	}

	/// <summary>
	/// A Java class of the Android side (see AndroidJavaObject).
	/// </summary>
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string className) : base(className) { }
	}

	/// <summary>
	/// The platform's social service: nobody is signed in; every report answers false.
	/// </summary>
	public static class Social
	{
		static readonly LocalUser s_LocalUser = new LocalUser();

		public static ILocalUser localUser { get { return s_LocalUser; } }

		public static void ReportProgress (string achievementID, double progress, Action<bool> callback) { callback?.Invoke(false); }
		public static void ShowAchievementsUI () { }
		public static void ShowLeaderboardUI () { }

		class LocalUser : ILocalUser
		{
			public void Authenticate (Action<bool> callback) { callback?.Invoke(false); }
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	/// <summary>
	/// The signed-in player of the social service.
	/// </summary>
	public interface ILocalUser
	{
		void Authenticate (Action<bool> callback);
	}

	/// <summary>
	/// One achievement.
	/// </summary>
	public interface IAchievement
	{
		string id { get; set; }
	}
}
