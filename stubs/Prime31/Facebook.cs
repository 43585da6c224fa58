// Stand-in for Prime31's Facebook plugin (FacebookAndroid, Facebook, FacebookManager, P31Error): signs in at once and keeps the posts.
using System;
using System.Collections.Generic;
using Prime31;
using UnityEngine;

namespace Prime31
{
	public class P31Error
	{
		public string message;

		public P31Error(string message)
		{
			this.message = message;
		}

		public override string ToString()
		{
			return message;
		}
	}
}

public static class FacebookAndroid
{
	public static List<string> Posts = new List<string>();
	public static bool LoginFails;	// set by a test: the next sign-ins fail
	static bool s_Session;

	static FacebookAndroid()
	{
		Host.Resetting += () => { Posts.Clear(); LoginFails = s_Session = false; };
	}

	public static void init(bool printDebugLogs)
	{
	}

	public static bool isSessionValid()
	{
		return s_Session;
	}

	/// <summary>
	/// Answers within this call, by sessionOpenedEvent or, while LoginFails is set,
	/// loginFailedEvent; the plugin answers later, after its dialog.
	/// </summary>
	public static void loginWithPublishPermissions(string[] permissions)
	{
		if (LoginFails)
		{
			FacebookManager.RaiseLoginFailed(new P31Error("login failed"));
			return;
		}
		s_Session = true;
		FacebookManager.RaiseSessionOpened();
	}
}

public class Facebook
{
	public static readonly Facebook instance = new Facebook();

	public void postImage(byte[] image, string message, Action<string, object> completionHandler)
	{
		// The image bytes are dropped; only the message reaches Posts.
		postMessage(message, completionHandler);
	}

	public void postMessage(string message, Action<string, object> completionHandler)
	{
		FacebookAndroid.Posts.Add(message);
		if (completionHandler != null) completionHandler(null, message);
	}
}

public static class FacebookManager
{
	public static event Action sessionOpenedEvent;
	public static event Action<P31Error> loginFailedEvent;

	static FacebookManager()
	{
		Host.Resetting += () => { sessionOpenedEvent = null; loginFailedEvent = null; };
	}

	public static void RaiseSessionOpened()
	{
		if (sessionOpenedEvent != null) sessionOpenedEvent();
	}

	public static void RaiseLoginFailed(P31Error error)
	{
		if (loginFailedEvent != null) loginFailedEvent(error);
	}
}
