/*
 * Sound toggle button: one stored setting, read back as bool text, switches both music and sound
 * effects together and picks the on or off sprite.
 */
using UnityEngine;

public class SoundButton : MonoBehaviour
{

	private UISprite _soundSprite;

	private void Awake()
	{
		_soundSprite = transform.FindChild("NormalBack").GetComponent<UISprite>();
	}

	private void Start()
	{
		// bool.Parse throws unless the stored text is a bool such as "True" or "False".
		bool useSound = bool.Parse(PlayerPrefsData.GetUseBGM());
		
		SetButton(useSound);
	}

	private void OnClick()
	{
		bool useSound = bool.Parse(PlayerPrefsData.GetUseBGM());

		useSound = !useSound;
		
		SoundManager.Instance.SetUseBGM(useSound);
		SoundManager.Instance.SetUseSE(useSound);
		SetButton(useSound);
		
		if (useSound)
		{
			SoundManager.Instance.BGM(SoundName.BGM_TOP, true);
		}
	}
	
	private void SetButton(bool useSound)
	{
		if (useSound)
		{
			_soundSprite.spriteName = "sound_on";
		}
		else
		{
			_soundSprite.spriteName = "sound_off";
		}
	}
}
