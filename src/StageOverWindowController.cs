/*
 * Game over popup: each enable shows the current stage's number and background, OnShow stops the
 * music and plays the game over sound, and the sad konchi sprite's fill then animates in a loop.
 */
using UnityEngine;

public class StageOverWindowController : SSController
{
	[SerializeField]
	private NumberController m_StageCode;
	
	[SerializeField]
	private UITexture m_StageBackground;

	[SerializeField]
	private UISprite m_KonchiSad;

	private void StageSelectClick()
	{
		SoundManager.Instance.SE(SoundName.SE_SELECT);
		SSSceneManager.Instance.Close(false);
		SSSceneManager.Instance.Screen(SceneName.STAGE);
	}

	private void RetryClick()
	{
		SoundManager.Instance.SE(SoundName.SE_SELECT);
		PuzzleController.Instance.ResetGame();
	}
	
	public override void Awake()
	{
		IsCache = false;
	}
	
	public override void OnEnable()
	{
		m_StageCode.StaticSet(GameSceneController.StageIndex);
		int bgId = StageDataManager.GetStageDescription(GameSceneController.StageIndex).BGId;
		m_StageBackground.mainTexture = Resources.Load<Texture>("Background/" + bgId);
	}
	
	public override void OnShow()
	{
		SoundManager.Instance.StopBGM();
		SoundManager.Instance.SE(SoundName.SE_GAME_OVER);
		LeanTween.value(gameObject, "FillUpdate", 0, 1.5f, 1);
	}
	
	public override void OnKeyBack()
	{
		SSSceneManager.Instance.Screen(SceneName.STAGE);
	}

	private void FillUpdate(float value)
	{
		m_KonchiSad.fillAmount = value;
		// When the tween reaches its end value of 1.5, the fill resets to 0 and a new one-second
		// tween starts, so the loop restarts itself each time.
		if (value >= 1.5f)
		{
			m_KonchiSad.fillAmount = 0;
			LeanTween.value(gameObject, "FillUpdate", 0, 1.5f, 1);
		}
	}
}
