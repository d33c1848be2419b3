// Stand-in for the GCM (Google Cloud Messaging) push plug-in: no push service here, so nothing is
// sent, the device never registers and no message ever arrives.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Registration fails at once with GCM's "SERVICE_NOT_AVAILABLE" error through the error callback;
/// the other callbacks are kept by nobody, since their events never happen.
/// </summary>
public class GCM
{
	static Action<string> onError;

	public static void Initialize()
	{
	}

	public static void SetErrorCallback(Action<string> callback)
	{
		onError = callback;
	}

	public static void SetMessageCallback(Action<Dictionary<string, object>> callback)
	{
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
