// Stand-in for the Facebook SDK (FB, FBResult and namespace Facebook): no account is signed in here
// and nothing is sent; every request calls back at once with an error.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook
{
	public delegate void FacebookDelegate(FBResult result);

	public delegate void InitDelegate();

	public enum HttpMethod
	{
		POST
	}
}

/// <summary>
/// The answer to a request: Error is null on success, else says why; Text and Texture the reply.
/// </summary>
public class FBResult
{
	public string Error;
	public string Text;
	public Texture2D Texture;

	public FBResult(string text, string error)
	{
		Text = text;
		Error = error;
	}
}

/// <summary>
/// The SDK's entry point. Init succeeds, the user is never logged in, and Login, API, AppRequest,
/// Feed and PublishInstall report "not signed in".
/// </summary>
public sealed class FB
{
	const string NotSignedIn = "Not signed in: no Facebook account on this machine";

	public static bool IsLoggedIn
	{
		get { return false; }
	}

	public static string UserId
	{
		get { return ""; }
	}

	public static void Init(Facebook.InitDelegate onInitComplete)
	{
		if (onInitComplete != null)
			onInitComplete();
	}

	public static void Login(string scope, Facebook.FacebookDelegate callback)
	{
		Fail(callback);
	}

	public static void Logout()
	{
	}

	public static void API(string query, Facebook.HttpMethod method, Facebook.FacebookDelegate callback, WWWForm formData)
	{
		Fail(callback);
	}

	public static void AppRequest(string message, string filters, string[] excludeIds, int? maxRecipients, string data, string title, Facebook.FacebookDelegate callback)
	{
		Fail(callback);
	}

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, Facebook.FacebookDelegate callback)
	{
		Fail(callback);
	}

	public static void PublishInstall(Facebook.FacebookDelegate callback)
	{
		Fail(callback);
	}

	static void Fail(Facebook.FacebookDelegate callback)
	{
		if (callback != null)
			callback(new FBResult(null, NotSignedIn));
	}
}
