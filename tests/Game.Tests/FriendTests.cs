using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>
/// The host's part the friend, profile, ranking and mail scenes share: sheets loaded at boot, the
/// move into a scene, tagged scene objects, list row prefabs and the message editor's use.
/// </summary>
static class FriendHost
{
	/// <summary>The scene's named objects the last build made (inactive ones too).</summary>
	public static Dictionary<string, GameObject> Ui = new Dictionary<string, GameObject>();

	/// <summary>A fresh run with the sheets the boot loads, ready to move into a scene.</summary>
	public static void Begin(string job)
	{
		GameHost.BeginWithTexts(job, SCENE_INFO.MAIN_LOBBY);
		DataManager.MakeBadWordFilterList();
		DataManager.MakeCharInfo();
		DataManager.MakeSpiriteInfo();
		DataManager.MakeItemSheetInfo();
		DataManager.MakeGreatBattleWepInfo();
		WeaponManager.Instance.SetWeaponManager();
		Ui.Clear();
	}

	/// <summary>Moves into scene as a menu button does (the scene's own request, checked sent, when
	/// form is null); the scene's objects are built after the level loads.</summary>
	public static void MoveInto(SCENE_INFO scene, WWWForm form = null)
	{
		MoveSceneCtrl.Instance.ReqSceneMove(scene, form);
		Assert.True(GameHost.Run(() => EngineHost.LoadedScenes.Contains(scene.ToString())));
		if (form == null)
			Assert.NotNull(GameHost.Request(SceneManager.GetSceneReq(scene)));
		GameHost.PopUps();
	}

	/// <summary>Objects with a tag (labels for names ending in "Label").</summary>
	public static void Tagged(string tag, params string[] names)
	{
		foreach (string name in names)
		{
			GameObject go = GameHost.Obj(name);
			go.tag = tag;
			if (name.EndsWith("Label"))
				go.AddComponent<UILabel>();
			Ui[name] = go;
		}
	}

	/// <summary>Tagged objects that are labels.</summary>
	public static void Labels(string tag, params string[] names)
	{
		foreach (string name in names)
		{
			Tagged(tag, name);
			if (Ui[name].GetComponent<UILabel>() == null)
				Ui[name].AddComponent<UILabel>();
		}
	}

	/// <summary>An object with the given components, kept in Ui.</summary>
	public static GameObject Obj(string name, params System.Type[] components)
	{
		GameObject go = GameHost.Obj(name);
		foreach (System.Type t in components)
			go.AddComponent(t);
		Ui[name] = go;
		return go;
	}

	/// <summary>A list row prefab: its keys, touch listener, tap tween and collider, with the child
	/// labels and anchors the list fills.</summary>
	public static void Row(string path, params string[] children)
	{
		GameObject row = GameHost.Prefab(path, typeof(ItemStorage), typeof(GTouchListener), typeof(TweenScale), typeof(BoxCollider));
		foreach (string child in children.Concat(new[] { "Anchor_BuddyChr", "Wep_Icon_Anchor" }))
		{
			GameObject go = GameHost.Obj(child, row);
			if (child.EndsWith("Label"))
				go.AddComponent<UILabel>();
			else if (child.StartsWith("Spr_"))
				go.AddComponent<UISprite>();
		}
	}

	/// <summary>Types text into the open editor and confirms it.</summary>
	public static void ConfirmEdit(string text)
	{
		GameObject.Find("Input_EditMsg").GetComponent<UIInput>().text = text;
		((EditMsgPopupMgr)Object.FindObjectOfType(typeof(EditMsgPopupMgr))).SendMessage("msgEditConfirm");
	}

	/// <summary>The editor refuses an empty message (nothing sent), then sends text with cmd.</summary>
	public static JsonNode RefuseEmptyThenSend(HttpProtocol cmd, string text)
	{
		ConfirmEdit("");
		Assert.Contains("Please enter a message.", GameHost.PopupTexts());
		Assert.Null(GameHost.Request(cmd));
		ConfirmEdit(text);
		return Sent(cmd);
	}

	/// <summary>Waits for the reply to cmd (the next request of it) and its handling.</summary>
	public static JsonNode Sent(HttpProtocol cmd)
	{
		Assert.True(GameHost.Run(() => GameHost.Request(cmd) != null));
		EngineHost.RunFrames(3);
		return GameHost.Request(cmd).Data;
	}

	/// <summary>The names in the friend list the last reply gave.</summary>
	public static string[] Names()
	{
		return QueryDataManager.friendScendData.FirendData.Select(f => f.player_name).ToArray();
	}
}
