// Stand-in for the editor's asset database (UnityEditor.AssetDatabase), which the developers' test
// screens read: the project's assets are the ones the host registered as Resources assets.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEditor
{
	/// <summary>
	/// The project's asset paths as the editor gives them: "Assets/Resources/" + the Resources path,
	/// with ".prefab" for a GameObject and ".asset" for anything else.
	/// </summary>
	public static class AssetDatabase
	{
		public static string[] GetAllAssetPaths ()
		{
			List<string> paths = new List<string>();
			foreach (KeyValuePair<string, Object> asset in EngineHost.s_Assets)
				paths.Add("Assets/Resources/" + asset.Key + (asset.Value is GameObject ? ".prefab" : ".asset"));
			return paths.ToArray();
		}
	}
}
