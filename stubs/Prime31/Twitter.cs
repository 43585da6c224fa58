// Stand-in for Prime31's Twitter plugin (TwitterAndroid, TwitterManager): signs in at once and keeps the posts.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class TwitterAndroid
{
	public static List<string> Posts = new List<string>();
	public static bool LoginFails;	// set by a test: the next sign-ins fail
	static bool s_LoggedIn;

	static TwitterAndroid()
	{
		Host.Resetting += () => { Posts.Clear(); LoginFails = s_LoggedIn = false; };
	}

	public static void init(string consumerKey, string consumerSecret)
	{
	}

	public static bool isLoggedIn()
	{
		return s_LoggedIn;
	}

	public static void showLoginDialog()
	{
		// Shows no dialog and answers within this call: failure while LoginFails is set, else a
		// sign-in as "player".
		if (LoginFails)
		{
			TwitterManager.RaiseLoginFailed("login failed");
			return;
		}
		s_LoggedIn = true;
		TwitterManager.RaiseLoginSucceeded("player");
	}

	public static void postStatusUpdate(string status)
	{
		Posts.Add(status);
		TwitterManager.RaiseRequestDidFinish(status);
	}

	public static void postStatusUpdate(string status, byte[] image)
	{
		// The image bytes are dropped; Posts keeps only the status.
		postStatusUpdate(status);
	}
}

public static class TwitterManager
{
	public static event Action<string> loginSucceededEvent;
	public static event Action<string> loginFailedEvent;
	public static event Action<object> requestDidFinishEvent;
	public static event Action<string> requestDidFailEvent;

	static TwitterManager()
	{
		Host.Resetting += () => { loginSucceededEvent = loginFailedEvent = requestDidFailEvent = null; requestDidFinishEvent = null; };
	}

	public static void RaiseLoginSucceeded(string username)
	{
		if (loginSucceededEvent != null) loginSucceededEvent(username);
	}

	public static void RaiseLoginFailed(string error)
	{
		if (loginFailedEvent != null) loginFailedEvent(error);
	}

	public static void RaiseRequestDidFinish(object result)
	{
		if (requestDidFinishEvent != null) requestDidFinishEvent(result);
	}

	public static void RaiseRequestDidFail(string error)
	{
		if (requestDidFailEvent != null) requestDidFailEvent(error);
	}
}
