// Stand-in for Prime31's EtceteraAndroidManager: the phone's photo and album chooser answers, raised by the host or a test.
using System;
using UnityEngine;

public static class EtceteraAndroidManager
{
	public static event Action<string> photoChooserSucceededEvent;
	public static event Action<string> albumChooserSucceededEvent;
	public static event Action photoChooserCancelledEvent;
	public static event Action albumChooserCancelledEvent;

	static EtceteraAndroidManager()
	{
		// Host.Reset unhooks every handler; the plugin has no such reset.
		Host.Resetting += () =>
		{
			photoChooserSucceededEvent = albumChooserSucceededEvent = null;
			photoChooserCancelledEvent = albumChooserCancelledEvent = null;
		};
	}

	public static void RaisePhotoChooserSucceeded(string path)
	{
		if (photoChooserSucceededEvent != null) photoChooserSucceededEvent(path);
	}

	public static void RaiseAlbumChooserSucceeded(string path)
	{
		if (albumChooserSucceededEvent != null) albumChooserSucceededEvent(path);
	}

	public static void RaisePhotoChooserCancelled()
	{
		if (photoChooserCancelledEvent != null) photoChooserCancelledEvent();
	}

	public static void RaiseAlbumChooserCancelled()
	{
		if (albumChooserCancelledEvent != null) albumChooserCancelledEvent();
	}
}
