using UnityEngine;

/// <summary>
/// Controller of GameScene: the stage to play, the pause button and the back key.
/// </summary>
public class GameSceneController : SSController
{
	public static int StageIndex = 1;
	/// <summary>
	/// The first egg hit of a touch plays its sound; the touch controllers allow it again on release.
	/// </summary>
	public static bool AllowHitSound = true;

	public override void Awake()
	{
		// A new game each time.
		IsCache = false;
		TouchController.Enable = true;
		AllowHitSound = true;
	}

	public override void OnShow()
	{
		SoundManager.Instance.BGM(SoundName.BGM_GAME, true);
	}

	public override void OnKeyBack()
	{
		PauseClick();
	}

	/// <summary>
	/// A popup over the game closed (pause, tutorial): play goes on.
	/// </summary>
	public override void OnFocusBack()
	{
		PuzzleController.Instance.ResumeGame();
		TouchController.Enable = true;
	}

	public void PauseClick()
	{
		PuzzleController pc = PuzzleController.Instance;
		if(pc == null || pc.IsIniting || pc.IsEndGame) {
			return;
		}

		SoundManager.Instance.SE(SoundName.SE_SELECT);
		pc.PauseGame();
		TouchController.Enable = false;
		SSSceneManager.Instance.PopUp(SceneName.GAME_PAUSE);
	}

	/// <summary>
	/// Leaving the scene (deactivated, then destroyed) saves the support items used.
	/// </summary>
	void OnDisable()
	{
		if(SupportItemController.Instance != null) {
			SupportItemController.GameEnd();
		}
	}
}
