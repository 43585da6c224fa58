/*
 * Whenever the stage screen is enabled, shows the player's stars and points and a maximum of three
 * stars per stage. The screen is cached, so on later enables it also updates the existing stage
 * buttons in place for each result that CheckPlayerData returns. Returning focus re-enables touch
 * input.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageSceneController : SSController {

    [SerializeField]
    private NumberController m_StarCounter;

    [SerializeField]
    private NumberController m_TotalStar;

    [SerializeField]
    private NumberController m_ScoreBoard;

    private bool _firstLoad = true;

	private void OnBack()
	{
        SoundManager.Instance.SE(SoundName.SE_BACK);
		SSSceneManager.Instance.Screen(SceneName.TOP);
	}
    public override void OnFocusBack()
    {
        TouchController.Enable = true;
    }
    public override void Awake()
    {
        IsCache = true;
    }

	public override void OnEnable()
	{
        List<PlayerStageResultData> list = PlayerDataManager.CheckPlayerData();

        m_StarCounter.StaticSet(PlayerDataManager.PlayerStars);
        m_ScoreBoard.StaticSet(PlayerDataManager.PlayerPoint);

        m_TotalStar.StaticSet(StageDataManager.NumberStage * 3);


        // The first enable skips the update loop; only later enables refresh buttons that already
        // exist.
        if (_firstLoad)
        {
            _firstLoad = false;
            return;
        }

        foreach (var item in list)
        {
            // Stage buttons are named by their id, so this lookup relies on StageGroup's naming.
            GameObject obj = GameObject.Find(item.Id.ToString());

            var rocketSprite = Ultility.GetComponentAtChild<UISprite>(obj, "Rocket");
            // An unlocked rocket sprite marks a button that was already unlocked, so only its
            // stars need refreshing.
            if (rocketSprite.spriteName.Equals("rocket"))
            {
                Ultility.GetComponentAtChild<StageStar>(obj, "Stars").Set(item.StarNumb);
            }
            else
            {
                // A newly unlocked button gets the unlocked rocket, red digits and its stars, and
                // its lock overlay is removed.
                rocketSprite.spriteName = "rocket";

                GameObject numb = Ultility.GetChild(obj, "StageNumb");

                for (int i = 0; i < numb.transform.childCount; i++)
                {
                    Ultility.GetChildAt(numb, i).GetComponent<UISprite>().color = Color.red;
                }

                // Stars are set only when above zero; otherwise the button keeps the stars it
                // already shows.
                if (item.StarNumb > 0)
                {
                    Ultility.GetComponentAtChild<StageStar>(obj, "Stars").Set(item.StarNumb);
                }
                Ultility.DeleteChild(obj, "Lock");
            }
        }


	}

    public override void OnShow()
    {
        SoundManager.Instance.BGM(SoundName.BGM_TOP, false);
    }

	public override void OnKeyBack()
	{
		SSSceneManager.Instance.Screen(SceneName.TOP);
	}
}
