// Stand-in for Unity's assets: Resources (registered assets, text assets read from
// EngineHost.ResourcesPath, blank placeholders for the rest), TextAsset, Texture, Texture2D,
// TextureFormat and Material.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Loads assets by path: a registered one (EngineHost.RegisterAsset), else a text asset
	/// (path + .txt/.bytes under EngineHost.ResourcesPath), else a blank placeholder named
	/// after the last part of the path (a GameObject unless another type is asked).
	/// </summary>
	public static class Resources
	{
		static readonly string[] s_TextExtensions = { ".txt", ".bytes" };
		internal static Dictionary<string, Object> s_Placeholders = new Dictionary<string, Object>();

		public static Object Load (string path) { return Load(path, typeof(GameObject)); }

		public static Object Load (string path, Type systemTypeInstance)
		{
			Object asset;
			if (EngineHost.s_Assets.TryGetValue(path, out asset)) return asset;
			string last = path.Substring(path.LastIndexOf('/') + 1);
			if (systemTypeInstance == typeof(GameObject) || systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
			{
				foreach (string ext in s_TextExtensions)
				{
					string file = Path.Combine(EngineHost.ResourcesPath, path + ext);
					if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = last };
				}
			}
			string key = systemTypeInstance.FullName + ":" + path;
			if (!s_Placeholders.TryGetValue(key, out asset))
			{
				if (systemTypeInstance == typeof(GameObject) || systemTypeInstance == typeof(Object))
					asset = new GameObject(last, false);
				else if (typeof(Component).IsAssignableFrom(systemTypeInstance))
					asset = new GameObject(last, false).AddComponent(systemTypeInstance);
				else
				{
					asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
					asset.name = last;
				}
				s_Placeholders[key] = asset;
			}
			return asset;
		}

	}

	/// <summary>
	/// A text or binary file asset.
	/// </summary>
	public class TextAsset : Object
	{
		byte[] m_Bytes;

		public TextAsset () { m_Bytes = new byte[0]; }

		public TextAsset (string text) { m_Bytes = Encoding.UTF8.GetBytes(text); }

		internal TextAsset (byte[] bytes) { m_Bytes = bytes; }

		public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
	}

	/// <summary>
	/// The base of textures.
	/// </summary>
	public class Texture : Object
	{
	}

	/// <summary>
	/// Texture pixel formats.
	/// </summary>
	public enum TextureFormat
	{
		RGB24 = 3,
	}

	/// <summary>
	/// A blank texture: the image bytes loaded into it.
	/// </summary>
	public class Texture2D : Texture
	{
		byte[] m_Image;

		Texture2D () { }

		public Texture2D (int width, int height) { }

		public Texture2D (int width, int height, TextureFormat format, bool mipmap) { }

		/// <summary>Takes the bytes of a PNG; false when they are not a PNG.</summary>
		public bool LoadImage (byte[] data)
		{
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			m_Image = data;
			return true;
		}

		public void ReadPixels (Rect source, int destX, int destY) { }
		public void Apply () { }

		/// <summary>The loaded PNG, or a blank 1x1 PNG.</summary>
		public byte[] EncodeToPNG () { return m_Image ?? Convert.FromBase64String(BlankPng); }

		const string BlankPng = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==";
	}

	/// <summary>
	/// A material: its main texture and colour.
	/// </summary>
	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
	}
}
