/*
 * Pause popup for the stage in GameSceneController.StageIndex: each enable shows that stage's
 * number and background, OnShow starts the child AnimationList, and the buttons lead to stage
 * select, a restarted game or back to play.
 */
using UnityEngine;

public class GamePauseWindowController : SSController
{
	[SerializeField]
	private NumberController m_StageCode;
	
	[SerializeField]
	private UITexture m_StageBackground;

	private void StageSelectClick()
	{
		SoundManager.Instance.SE(SoundName.SE_SELECT);
		SSSceneManager.Instance.Screen(SceneName.STAGE);
	}
	
	private void RetryClick()
	{
		SoundManager.Instance.SE(SoundName.SE_BACK);
		PuzzleController.Instance.ResetGame();
	}
	
	private void ResumeClick()
	{
		SoundManager.Instance.SE(SoundName.SE_BACK);
		SSSceneManager.Instance.Close(false);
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
		GetComponentInChildren<AnimationList>().StartShow();
	}
	
	public override void OnKeyBack()
	{
		// The puzzle is resumed before the base back-key handling runs.
		PuzzleController.Instance.ResumeGame();

		base.OnKeyBack();
	}
}
