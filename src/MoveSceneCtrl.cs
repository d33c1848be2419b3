using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Scene moves. A move first sends the caller's request (if any) and waits for the reply: the
/// caller's handler gets the reply text, and only status 100 goes on. Then the exit animations play
/// to their end, the reply is handed to SceneManager, and the scene's level loads. A
/// failed connection ends the move (or, for the retrying moves, sends the request again). Lives
/// across scenes.
/// </summary>
public class MoveSceneCtrl : MonoBehaviour
{
	public delegate void AddEventHandler(string wwwText);

	private static MoveSceneCtrl instance = null;
	public static MoveSceneCtrl Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(MoveSceneCtrl)) as MoveSceneCtrl;
				if (instance == null)
				{
					instance = new GameObject("MoveSceneCtrl").AddComponent<MoveSceneCtrl>();
				}
			}
			return instance;
		}
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void MoveDirectScene(SCENE_INFO scene)
	{
		StartCoroutine(SceneManager.MoveSceneFromName(scene));
	}

	public void ReqSceneMove(SCENE_INFO scene, WWWForm form = null, bool isRetry = false)
	{
		StartCoroutine(MoveScene(scene, null, form, null, isRetry));
	}

	public void ReqSceneMove(SCENE_INFO scene, AddEventHandler handler)
	{
		StartCoroutine(MoveScene(scene, null, null, handler, false));
	}

	public void ReqSceneMove(SCENE_INFO scene, AddEventHandler handler, WWWForm form, string data = null, bool isRetry = false)
	{
		StartCoroutine(MoveScene(scene, null, form, handler, isRetry));
	}

	public void ReqSceneMoveOutAni(SCENE_INFO scene, List<Animation> outAni, WWWForm form = null, AddEventHandler handler = null, string data = null)
	{
		StartCoroutine(MoveScene(scene, outAni, form, handler, false));
	}

	/// <summary>
	/// As ReqSceneMoveOutAni, but a failed connection sends the request again.
	/// </summary>
	public void ReqSceneMoveOutAniRetry(SCENE_INFO scene, List<Animation> outAni, WWWForm form = null, AddEventHandler handler = null, string data = null)
	{
		StartCoroutine(MoveScene(scene, outAni, form, handler, true));
	}

	private IEnumerator MoveScene(SCENE_INFO scene, List<Animation> outAni, WWWForm form, AddEventHandler handler, bool isRetry)
	{
		string wwwText = null;
		if (form == null && SceneManager.GetSceneReq(scene) != HttpProtocol.None)
			form = MakeProtocol.MakeData(SceneManager.GetSceneReq(scene));
		if (form != null)
		{
			bool isRev = false;
			bool isFail = false;
			SimpleConnecter.EventHandler onRev = delegate(string text) { wwwText = text; isRev = true; };
			if (isRetry)
				SimpleConnecter.Instance.ReqSeverMsgTryReConnect(HttpProtocol.None, onRev, form);
			else
				SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.None, onRev, () => isFail = true, form);

			while (!isRev && !isFail)
				yield return null;
			if (isFail)
				yield break;
		}

		if (handler != null)
			handler(wwwText);

		if (form != null && wwwText.GetJSJONData().GetRevStatus() != 100)
			yield break;

		if (outAni != null)
		{
			outAni.ForEach(ani => ani.Play());
			while (outAni.Exists(ani => ani.isPlaying))
				yield return null;
		}

		SceneManager.SetData(scene, wwwText);
		yield return StartCoroutine(SceneManager.MoveSceneFromName(scene));
	}
}
