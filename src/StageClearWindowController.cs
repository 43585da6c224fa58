/*
 * Stage clear popup: OnSet reads a Hashtable holding "is_new_hiscore" (bool) and "player_score"
 * (int), then sets up the next-stage button, record title, stage number and background. OnShow
 * plays the clear sound and counts the score up, and DynamicSetCompleted then lights the stars.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StageClearWindowController : SSController
{
	[SerializeField]
	private NumberController m_PlayerScore;

	[SerializeField]
	private NumberController m_StageCode;

	[SerializeField]
	private UITexture m_StageBackground;

	public List<GameObject> ParticleStars;

	public List<GameObject> Stars;
	
	private Hashtable _data;

	private void StageSelectClick()
	{
		SoundManager.Instance.SE(SoundName.SE_SELECT);
		SSSceneManager.Instance.Screen(SceneName.STAGE);
	}
	
	private void RetryClick()
	{
		SoundManager.Instance.SE(SoundName.SE_SELECT);
		SSSceneManager.Instance.Close(false);
		PuzzleController.Instance.ResetGame();
	}
	
	private void NextStageClick()
	{
		SoundManager.Instance.SE(SoundName.SE_SELECT);
		PuzzleController.Instance.NextStage();
	}
	
	public override void Awake()
	{
		IsCache = false;
	}
	
	public override void OnSet(object data)
	{
		_data = (Hashtable) data;

		// A smaller index means a further stage exists; otherwise this is the last stage and the
		// next button is dimmed and made inert.
		if (GameSceneController.StageIndex < StageDataManager.NumberStage)
		{
			PlayerStageResultData nextStageData = PlayerDataManager.LoadStageResult(GameSceneController.StageIndex+1);
			// A locked next stage gets a faded button with its texture hidden and its FrameButton
			// removed.
			if (!nextStageData.Unlock)
			{
				// GameObject.Find only returns active objects, so NextStageButton and RecordTitle
				// must be active when OnSet runs.
				GameObject lockObject = GameObject.Find("NextStageButton");
				lockObject.GetComponentInChildren<UISprite>().alpha = 0.7f;
				lockObject.GetComponentInChildren<UITexture>().enabled = false;
				Destroy(lockObject.GetComponentInChildren<FrameButton>());
			}
		}
		else
		{
			GameObject lockObject = GameObject.Find("NextStageButton");
			lockObject.GetComponentInChildren<UISprite>().color = new Color(1,1,1,0.7f);
			Destroy(lockObject.GetComponentInChildren<FrameButton>());
		}
		if ((bool)_data["is_new_hiscore"])
		{
			// The record title is switched on every stage, the last one too.
			GameObject.Find("RecordTitle").SetActive(true);
		}
		else
		{
			GameObject.Find("RecordTitle").SetActive(false);
		}

		m_StageCode.StaticSet(GameSceneController.StageIndex);
		int bgId = StageDataManager.GetStageDescription(GameSceneController.StageIndex).BGId;
		m_StageBackground.mainTexture = Resources.Load<Texture>("Background/" + bgId);
	}
	
	public override void OnShow()
	{
		SoundManager.Instance.StopBGM();
		SoundManager.Instance.SE(SoundName.SE_STAGE_CLEAR);
		
		// Unboxing needs "player_score" to hold an int; the third argument is a twentieth of the
		// score, for example 50 for 1000.
		m_PlayerScore.DynamicSet(0,(int) _data["player_score"],(int) _data["player_score"]/20, 0.05f, DynamicSetCompleted);
	}

	public override void OnKeyBack()
	{
		SSSceneManager.Instance.Screen(SceneName.STAGE);
	}

	private void DynamicSetCompleted()
	{
		StageContentGeneralData stageGeneralData = StageDataManager.GetStageContentGeneral(GameSceneController.StageIndex);
		int playerScore = (int) _data["player_score"];
		int numberStar;
		// Scores below Star2ScoreReq earn 1 star, below Star3ScoreReq 2, and otherwise 3; with
		// requirements of 1000 and 2000, a score of 1500 earns 2.
		if (playerScore < stageGeneralData.Star2ScoreReq)
			numberStar = 1;
		else if (playerScore < stageGeneralData.Star3ScoreReq)
			numberStar = 2;
		else
			numberStar = 3;

		// ParticleStars and Stars each need at least three entries; the first numberStar entries
		// of both are lit.
		for (int i=0;i<numberStar;i++)
		{
			ParticleStars[i].SetActive(true);
			Stars[i].GetComponent<UISprite>().spriteName = "star_on";
		}
	}

	private void ActiveStar(GameObject obj)
	{
		obj.GetComponent<UISprite>().spriteName = "star_on";
	}
}
