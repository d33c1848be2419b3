// Stand-in for the GCM (Google Cloud Messaging) push plug-in: no push service here, so nothing is
// sent and the device never registers; a message arrives only when the host delivers one.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Registration fails at once with GCM's "SERVICE_NOT_AVAILABLE" error through the error callback;
/// the message callback is kept for the host to hand it a push payload. Registered, unregistered
/// and deleted-messages events never happen here, so their callbacks are not kept.
/// </summary>
public class GCM
{
	static Action<string> onError;
	static Action<Dictionary<string, object>> onMessage;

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
	}

	public static void SetUnregisteredCallback(Action<string> callback)
	{
	}

	public static void SetDeleteMessagesCallback(Action<int> callback)
	{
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
