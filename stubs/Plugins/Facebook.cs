// Stand-in for the Prime31 Facebook Android plugin (FacebookAndroid, FacebookManager, Facebook.instance): sign-in succeeds for the user id of a setting, "me" answers that id, posts are logged.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every call completes before returning: login raises the FacebookManager success or failure event
/// at once, and both graphRequest methods answer synchronously. The session flag is set only by a
/// successful login and cleared by logout. isSessionValid also needs a non-empty UserId, so
/// emptying UserId after login ends the session for later calls.
/// </summary>
public static class FacebookAndroid
{
	/// <summary>The user id that sign-in answers (the host sets it from --facebook); empty: sign-in fails.</summary>
	public static string UserId = "1000";

	static bool s_bSession;

	public static void init(string appId)
	{
	}

	public static bool isSessionValid()
	{
		return s_bSession && !string.IsNullOrEmpty(UserId);
	}

	public static void logout()
	{
		s_bSession = false;
	}

	public static void loginWithRequestedPermissions(string[] permissions)
	{
		if(string.IsNullOrEmpty(UserId))
		{
			s_bSession = false;
			FacebookManager.RaiseLoginFailed("Facebook login failed: no user");
			return;
		}
		s_bSession = true;
		FacebookManager.RaiseLoginSucceeded();
	}

	public static string getAccessToken()
	{
		return isSessionValid() ? "access-token-" + UserId : string.Empty;
	}

	public static void graphRequest(string graphPath, string httpMethod, Dictionary<string, string> parameters)
	{
		if(isSessionValid() && IsMe(graphPath))
		{
			Hashtable result = new Hashtable();
			result["id"] = UserId;
			FacebookManager.RaiseCustomRequestReceived(result);
		}
		else
			FacebookManager.RaiseCustomRequestFailed(isSessionValid() ? "Unsupported graph path " + graphPath : "No valid Facebook session");
	}

	public static void showPostMessageDialogWithOptions(string link, string name, string picture, string caption)
	{
		Debug.Log("FacebookAndroid.showPostMessageDialogWithOptions link=" + link + " name=" + name + " picture=" + picture + " caption=" + caption);
	}

	internal static bool IsMe(string graphPath)
	{
		return graphPath == "me" || graphPath == "/me";
	}
}

public static class FacebookManager
{
	public static event Action loginSucceededEvent;
	public static event Action<string> loginFailedEvent;
	public static event Action<object> customRequestReceivedEvent;
	public static event Action<string> customRequestFailedEvent;

	internal static void RaiseLoginSucceeded() { Action h = loginSucceededEvent; if(h != null) h(); }
	internal static void RaiseLoginFailed(string error) { Action<string> h = loginFailedEvent; if(h != null) h(error); }
	internal static void RaiseCustomRequestReceived(object result) { Action<object> h = customRequestReceivedEvent; if(h != null) h(result); }
	internal static void RaiseCustomRequestFailed(string error) { Action<string> h = customRequestFailedEvent; if(h != null) h(error); }
}

public sealed class Facebook
{
	public static readonly Facebook instance = new Facebook();

	Facebook()
	{
	}

	/// <summary>"me" and "/me" answer handler(user id, null) while the session is valid; anything else handler(null, error text).</summary>
	public void graphRequest(string graphPath, Action<string, object> completionHandler)
	{
		if(completionHandler == null)
			return;
		if(FacebookAndroid.isSessionValid() && FacebookAndroid.IsMe(graphPath))
			completionHandler(FacebookAndroid.UserId, null);
		else
			completionHandler(null, FacebookAndroid.isSessionValid() ? "Unsupported graph path " + graphPath : "No valid Facebook session");
	}
}
