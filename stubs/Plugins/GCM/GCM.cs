// Stand-in for the GCM (Google Cloud Messaging) push plug-in: no push service here, so nothing is
// sent and the device never registers; a message arrives only when the host delivers one.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Registration fails at once with GCM's "SERVICE_NOT_AVAILABLE" error through the error callback;
/// the other callbacks the game sets are kept, and the host hands a push payload to the message one.
/// </summary>
public class GCM
{
	static Action<string> onError;
	static Action<Dictionary<string, object>> onMessage;
	static Action<string> onRegistered;
	static Action<string> onUnregistered;
	static Action<int> onDeleteMessages;

	public static void Initialize()
	{
	}

	public static void SetErrorCallback(Action<string> callback)
	{
		onError = callback;
	}

	public static void SetMessageCallback(Action<Dictionary<string, object>> callback)
	{
		onMessage = callback;
	}

	public static void SetRegisteredCallback(Action<string> callback)
	{
		onRegistered = callback;
	}

	public static void SetUnregisteredCallback(Action<string> callback)
	{
		onUnregistered = callback;
	}

	public static void SetDeleteMessagesCallback(Action<int> callback)
	{
		onDeleteMessages = callback;
	}

	/// <summary>Host side: a push message's payload, as the push service sends it, goes to the
	/// message callback the game set.</summary>
	public static void Deliver(Dictionary<string, object> payload)
	{
		if (onMessage != null)
			onMessage(payload);
	}

	public static bool IsRegistered()
	{
		return false;
	}

	public static void Register(params string[] senderIds)
	{
		if (onError != null)
			onError("SERVICE_NOT_AVAILABLE");
	}

	/// <summary>The toast's text goes to the log.</summary>
	public static void ShowToast(string message)
	{
		Debug.Log("Toast: " + message);
	}
}
