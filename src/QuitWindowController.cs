/*
 * Quit confirmation popup: each enable writes the notice in Japanese or English by system
 * language; OK exits the application, and Close dismisses the popup.
 */
using UnityEngine;

public class QuitWindowController : SSController
{
	[SerializeField]
	private UILabel m_Notice;

	public override void OnEnable()
	{
		if 	(Application.systemLanguage == SystemLanguage.Japanese)
		{
			m_Notice.text = "アプリを終了します。\nよろしいですか？";
		}
		else
		{
			m_Notice.text = "Do you want to quit?";
		}
	}

	private void OkClick()
	{
		Application.Quit();
	}

	private void CloseClick()
	{
		SoundManager.Instance.SE(SoundName.SE_BACK);
		SSSceneManager.Instance.Close(false);
	}
}
