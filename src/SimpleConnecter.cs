using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Sends a request to the game server with WWW and hands the reply text to the caller's handler.
/// A form is posted to the server's address; a null form is a download of "&lt;cmd&gt;.txt" from
/// the same address. The address, passphrase and salt come from Resources "ServerSetting", one
/// key=value a line. isConnecting stays raised while a request is out.
/// </summary>
public class SimpleConnecter : MonoBehaviour
{
	public delegate void EventHandler(string wwwText);
	public delegate void ErrorEventHandler();

	public bool isConnecting = false;

	private static SimpleConnecter _instance = null;
	public static SimpleConnecter Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject obj = new GameObject("SimpleConnecter");
				DontDestroyOnLoad(obj);
				_instance = obj.AddComponent<SimpleConnecter>();
			}
			return _instance;
		}
	}

	private static Dictionary<string, string> setting = null;
	public static string GetSetting(string key)
	{
		if (setting == null)
		{
			setting = new Dictionary<string, string>();
			TextAsset asset = Resources.Load("ServerSetting") as TextAsset;
			foreach (string line in asset.text.Split('\n'))
			{
				int idx = line.IndexOf('=');
				if (idx > 0)
					setting[line.Substring(0, idx).Trim()] = line.Substring(idx + 1).Trim();
			}
		}
		return setting[key];
	}

	/// <summary>
	/// isDestory lowers isConnecting when the reply comes, before the handler runs; false leaves it
	/// raised until DestoryConnecting. On a failed connection the handler is not called: the
	/// connect-error popup shows (unless isShowErrPop is false) and onError runs.
	/// </summary>
	public void ReqSeverMsg(HttpProtocol protocol, EventHandler handler, WWWForm form, bool isDestory = true, bool isShowErrPop = true)
	{
		StartCoroutine(Send(protocol, handler, null, form, isDestory, isShowErrPop, false));
	}

	public void ReqSeverMsg(HttpProtocol protocol, EventHandler handler, ErrorEventHandler onError, WWWForm form)
	{
		StartCoroutine(Send(protocol, handler, onError, form, true, true, false));
	}

	/// <summary>
	/// As ReqSeverMsg, but a failed connection shows the connect-error popup and sends the same
	/// request again when the popup closes.
	/// </summary>
	public void ReqSeverMsgTryReConnect(HttpProtocol protocol, EventHandler handler, WWWForm form, bool isDestory = true)
	{
		StartCoroutine(Send(protocol, handler, null, form, isDestory, true, true));
	}

	public void DestoryConnecting()
	{
		isConnecting = false;
	}

	private IEnumerator Send(HttpProtocol protocol, EventHandler handler, ErrorEventHandler onError, WWWForm form, bool isDestory, bool isShowErrPop, bool isTryReConnect)
	{
		isConnecting = true;
		string url = GetSetting("server");
		WWW www = (form == null) ? new WWW(url + (int)protocol + ".txt") : new WWW(url, form);
		yield return www;

		if (DevSetting.isONDebug)
			Debug.Log(protocol + " www = " + (www.error ?? www.text));

		if (www.error != null)
		{
			isConnecting = false;
			if (isTryReConnect)
			{
				Extensions.SetPopToSetMessage(InfoText.CONNECT_ERROR, MSG_POP_TYPE.error, () => StartCoroutine(Send(protocol, handler, onError, form, isDestory, isShowErrPop, isTryReConnect)));
			}
			else
			{
				if (isShowErrPop)
					Extensions.SetPopToSetMessage(InfoText.CONNECT_ERROR, MSG_POP_TYPE.error);
				if (onError != null)
					onError();
			}
			yield break;
		}

		if (isDestory)
			isConnecting = false;
		handler(www.text);
	}
}
