// Stand-in for the SS text input dialog (the phone's text box): stays open until the host answers OK or Cancel.
using UnityEngine;

public static class SSTextInput
{
	public static bool IsOpen;
	public static string Title;
	public static string Text;
	public static int MaxLength;
	public static bool IsFacebook;
	public static byte[] Image;

	static SSTextInput()
	{
		Host.Resetting += () => { IsOpen = false; Title = Text = null; Image = null; };
	}

	public static void ShowTextInput(string title, string text, int maxLength, string cancel, string ok, bool isFacebook, byte[] image = null)
	{
		Title = title;
		Text = text;
		MaxLength = maxLength;
		IsFacebook = isFacebook;
		Image = image;
		IsOpen = true;
	}

	// Sends OnTextInputOKClick(text) to the CustomShareManager object.
	public static void Ok(string text)
	{
		if (text != null && MaxLength > 0 && text.Length > MaxLength) text = text.Substring(0, MaxLength);
		Answer("OnTextInputOKClick", text);
	}

	public static void Cancel()
	{
		Answer("OnTextInputCancelClick", null);
	}

	static void Answer(string message, string text)
	{
		if (!IsOpen) return;
		IsOpen = false;
		GameObject go = GameObject.Find("CustomShareManager");
		if (go != null) go.SendMessage(message, text, SendMessageOptions.DontRequireReceiver);
	}
}
