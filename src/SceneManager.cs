using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using SimpleJSON;

/// <summary>
/// Which scene the game is in, where "back" leads, and the move itself. Each scene set as current
/// joins a history; coming back to a scene of the history drops the scenes after it, so the back
/// scene is always the one the player came from. A scene's level name is its SCENE_INFO name.
/// </summary>
public static class SceneManager
{
	public delegate void MoveDoneEventHandler();

	/// <summary>
	/// Raised once a move has loaded the new scene.
	/// </summary>
	public static event MoveDoneEventHandler onMoveDoneEvent;

	public static SCENE_INFO old_scene_info = SCENE_INFO.NONE;

	private static SCENE_INFO cur_scene_info = SCENE_INFO.NONE;
	private static List<SCENE_INFO> sceneHistory = new List<SCENE_INFO>();

	// What the move into the current scene brought: the server's reply and the caller's extra data
	// (an area index, a view to open ...).
	private static string sceneRevText;
	private static string sceneData;

	public static SCENE_INFO GetCurrentSceneInfo()
	{
		return cur_scene_info;
	}

	public static void SetCurrentScene(SCENE_INFO info, string data = null)
	{
		old_scene_info = cur_scene_info;
		cur_scene_info = info;

		int idx = sceneHistory.IndexOf(info);
		if (idx >= 0)
			sceneHistory.RemoveRange(idx + 1, sceneHistory.Count - idx - 1);
		else
			sceneHistory.Add(info);

		if (data != null)
			sceneData = data;
	}

	/// <summary>
	/// The scene before the current one, or NONE. With isMainLobbyAndExplore, the last main lobby
	/// or explore scene on the way here instead.
	/// </summary>
	public static SCENE_INFO GetBackScene(bool isMainLobbyAndExplore = false)
	{
		for (int i = sceneHistory.Count - 2; i >= 0; i--)
		{
			if (!isMainLobbyAndExplore || sceneHistory[i] == SCENE_INFO.MAIN_LOBBY || sceneHistory[i] == SCENE_INFO.EXPLORE)
				return sceneHistory[i];
		}
		return SCENE_INFO.NONE;
	}

	/// <summary>
	/// The scene a sheet names, by its SCENE_INFO name (or number).
	/// </summary>
	public static SCENE_INFO GetSceneName(string sceneName)
	{
		return (SCENE_INFO)Enum.Parse(typeof(SCENE_INFO), sceneName.Trim());
	}

	/// <summary>
	/// Keeps what the move into info brought (the reply text of its request and the extra data)
	/// and reads the reply's data into QueryDataManager for the scene.
	/// </summary>
	public static void SetData(SCENE_INFO info, string wwwText, string data = null)
	{
		sceneRevText = wwwText;
		if (data != null)
			sceneData = data;
		if (wwwText == null)
			return;

		JSONNode json = wwwText.GetJSJONData()["data"];
		switch (info)
		{
		// ---- title, login, character select ----
		// ---- lobby, menus, options, tutorial ----
		// ---- weapons: inventory, upgrade, gacha, boxes ----
		// ---- shops ----
		// ---- friends, profiles, ranking, mail ----
		// ---- explore, monsters, battle, scenario, collection, quest ----
		// ---- great battle ----
		// ---- push, test screens ----
		}
	}

	/// <summary>
	/// The request a move into info sends when its caller passes none (None: the scene asks for
	/// its own data, or needs none).
	/// </summary>
	public static HttpProtocol GetSceneReq(SCENE_INFO info)
	{
		switch (info)
		{
		// ---- title, login, character select ----
		// ---- lobby, menus, options, tutorial ----
		// ---- weapons: inventory, upgrade, gacha, boxes ----
		// ---- shops ----
		// ---- friends, profiles, ranking, mail ----
		// ---- explore, monsters, battle, scenario, collection, quest ----
		// ---- great battle ----
		// ---- push, test screens ----
		default:
			return HttpProtocol.None;
		}
	}

	/// <summary>
	/// Makes info the current scene and loads its level; the level is in place one frame later,
	/// when onMoveDoneEvent is raised.
	/// </summary>
	public static IEnumerator MoveSceneFromName(SCENE_INFO info, string data = null)
	{
		SetCurrentScene(info, data);
		Application.LoadLevel(info.ToString());
		yield return null;

		if (onMoveDoneEvent != null)
			onMoveDoneEvent();
	}

	// ---- readers of the scenes' replies (one region a group, in the order above) ----
}
