/*
 * Stage detail popup: OnSet gets the stage number as a string, and SetStage fills the window from
 * that stage's description and the player's saved result. An unlocked stage shows its high score
 * and start button; a locked one shows what unlocks it, either a stage to clear or a set of up to
 * four konchi. StartGame hands the index to the game scene through GameSceneController.StageIndex.
 */
using UnityEngine;

public class StageDetailController : SSController {
	[SerializeField]
	private GameObject m_StartButton;

	[SerializeField]
	private GameObject m_Unlock;
	
	[SerializeField]
	private GameObject m_HighScore;

	[SerializeField] 
	private UITexture m_Background;

	[SerializeField]
	private UITexture m_WindowBackground;

	[SerializeField] 
	private UILabel m_StageName;

	[SerializeField] 
	private UILabel m_StageDescription;
	
	[SerializeField] 
	private NumberController m_StageCode;

	[SerializeField]
	private GameObject m_CollectKonchi;
	
	private int _stageIndex;
	
	private void OnClose()
	{
		SoundManager.Instance.SE(SoundName.SE_BACK);
		SSSceneManager.Instance.Close(false);
	}

	private void SetStage(int index)
	{
		_stageIndex = index;

		StageDescriptionData stageDescription = StageDataManager.GetStageDescription(index);

		PlayerStageResultData stageResultData = PlayerDataManager.LoadStageResult(index);
		m_Background.mainTexture = Resources.Load<Texture2D>("Background/" + stageDescription.BGId);

		//get stage description
		m_StageName.text = stageDescription.StageNameEN;
		// Descriptions store line breaks as the two characters backslash and n, which are turned
		// into real newlines.
		m_StageDescription.text = stageDescription.StageCommentEN.Replace("\\n", "\n");
		m_StageName.text = stageDescription.StageNameJP;
		m_StageDescription.text = stageDescription.StageCommentJP.Replace("\\n", "\n");



		m_StageCode.StaticSet(index);

		if (stageResultData.Unlock)
		{
			m_WindowBackground.mainTexture = Resources.Load<Texture2D>("window_back_2");

			// MakePixelPerfect resizes the widget to the newly loaded texture.
			m_WindowBackground.MakePixelPerfect();

			m_Unlock.SetActive(false);
			m_StartButton.SetActive(true);
			m_HighScore.SetActive(true);

			m_HighScore.GetComponentInChildren<NumberController>().StaticSet(stageResultData.HighScore);
		}
		else
		{
			m_WindowBackground.mainTexture = Resources.Load<Texture2D>("window_back");
			m_WindowBackground.MakePixelPerfect();
			m_Unlock.SetActive(true);
			m_HighScore.SetActive(false);

			// Any other LockType shows the lock panel with its label and list left as they were.
			if (stageDescription.LockType == 1)
			{
				//selcet stage to unclock this

				Ultility.GetChildAt(m_Unlock, 1).SetActive(false);
				// Unlock[0] holds the stage that must be cleared.
				m_Unlock.transform.GetComponentInChildren<UILabel>().text = "STAGE " + stageDescription.Unlock[0] + " をクリアする ";
			}
			else if (stageDescription.LockType == 2)
			{
				//select the specified konchi
				GameObject listKonchi = Ultility.GetChildAt(m_Unlock, 1);
				
				// Exactly four slots are read, so Unlock needs at least four entries; a 0 hides
				// its slot.
				for (int i=0;i<4;i++)
				{
					GameObject item = Ultility.GetChildAt(listKonchi, i);
					
					if (stageDescription.Unlock[i] == 0)
					{
						item.SetActive(false);
					}
					else
					{
						//konchi to unlock
						
						string path = Ultility.GetSpriteName(stageDescription.Unlock[i]);
						
						UITexture head = Ultility.GetComponentAtChild<UITexture>(item, "Head");
						UITexture body = Ultility.GetComponentAtChild<UITexture>(item, "Body");
						
						head.mainTexture = Resources.Load<Texture2D>("Konchi/Head/" + path);
						body.mainTexture = Resources.Load<Texture2D>("Konchi/Body/" + path);
						
						KonchiCollectionData konchi = PlayerDataManager.GetKonchiById(stageDescription.Unlock[i]);
						
						item.SetActive(true);
						
						// Only a konchi with both head and body collected is shown in full colour;
						// otherwise it gets the off back and a fixed tint.
						if (konchi.BodyAvaiable && konchi.HeadAvaiable)
						{
							Ultility.GetComponentAtChild<UISprite>(item, "Back").spriteName = "key_konchi_on";
							head.color = Color.white;
							body.color = Color.white;
						}
						else
						{
							Ultility.GetComponentAtChild<UISprite>(item, "Back").spriteName = "key_konchi_off";
							head.color = new Color32(93, 183, 208, 255); ;
							body.color = new Color32(93, 183, 208, 255); ;
						}
						
					}
				}
				// The grid is repositioned after slots are shown or hidden, so its layout follows
				// the current set.
				listKonchi.GetComponent<UIGrid>().Reposition();
				listKonchi.SetActive(true);
				
				m_Unlock.transform.GetComponentInChildren<UILabel>().text = "以下のコンチをすべて集める";
			}
			
			m_StartButton.SetActive(false);
		}
	}

	private void StartGame()
	{
		SoundManager.Instance.SE(SoundName.SE_SELECT);

		// Set before the scene switch so that the game scene and its popups read this stage.
		GameSceneController.StageIndex = _stageIndex;

		SSSceneManager.Instance.Close(false);
		SSSceneManager.Instance.Screen(SceneName.GAME);
	}

	public override void OnSet(object data)
	{
		// The data must be a string holding an integer; int.Parse throws otherwise.
		SetStage(int.Parse((string) data));
	}

	public override void OnKeyBack()
	{
		base.OnKeyBack();
	}
}
