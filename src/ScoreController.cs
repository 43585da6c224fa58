/*
 * Keeps the running stage score and the shown high score, and spawns floating digit sprites for
 * each award. Every award method picks a point value and passes it to CreateScore. CreateScore
 * adds the value to the total, updates both displays, then calls ScoreAnimation, which builds a
 * row of digit sprites plus a label, clamps it horizontally inside -0.5..0.5 and tweens it upward.
 * Once SetVictoryScore has set the victory flag, later rows end in VMoveCompleted, which starts a
 * timer that opens the stage clear popup. Start must run before any award so that the stage high
 * score is loaded.
 */
using UnityEngine;
using System.Collections;
using System;

public class ScoreController : MonoBehaviour
{
    private const int SCORE_TAP_EGG = 10;

    private const int SCORE_SAME_HEAD = 100;
    private const int SCORE_SAME_BODY = 200;
    private const int SCORE_SAME_BOTH = 300;
    private const int SCORE_SAME_BOTH_GOLD = 2000;

    private const int SCORE_BREAK_EGG_SOFT = 20;
    private const int SCORE_BREAK_EGG_HARD = 40;
    private const int SCORE_BREAK_EGG_STONE = 80;

    private const int SCORE_BONUS_01 = 500;
    private const int SCORE_BONUS_02 = 1000;
    private const int SCORE_BONUS_03 = 2000;
    private const int SCORE_BONUS_04 = 5000;
    private const int SCORE_BONUS_05 = 10000;
    private const int SCORE_BONUS_06 = 20000;
    private const int SCORE_BONUS_07 = 50000;
    private const int SCORE_BONUS_08 = 100000;

    /// <summary>
    /// Widths used to estimate a row's total width for centring and clamping: one label width plus
    /// one number width per digit.
    /// </summary>
    private const float PTS_NUMBER_LEN = 0.1f;
	private const float PTS_STR_LEN = 0.17f;
    private const float COMBO_NUMBER_LEN = 0.14f;
    private const float COMBO_STR_LEN = 0.38f;

    [SerializeField]
    private GameObject m_ScorePrefab;

    [SerializeField]
    private NumberController m_PlayerScore;

    [SerializeField]
    private NumberController m_HighScore;

    /// <summary>
    /// Scale applied to every spawned digit and label sprite.
    /// </summary>
    private Vector3 m_LocalScale = new Vector3(0.0017f, 0.0017f, 1f);

    private bool m_IsVictory;
    /// <summary>
    /// Set once the running score passes the loaded high score; it is passed to the stage clear
    /// popup.
    /// </summary>
    private bool m_IsNewHiScore;


    private int m_CurrentScore;
    private int m_HiScore;

    /// <summary>
    /// The first instance to run Start becomes the shared one; later instances do not replace it.
    /// </summary>
    private static ScoreController m_Instance = null;
    public static ScoreController Instance
    {
        get
        {
            return m_Instance;
        }
    }

    private void Start()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
        }

        m_IsVictory = false;
        m_IsNewHiScore = false;

        // High score of the current stage, compared against the running total in CreateScore.
        m_HiScore = PlayerDataManager.LoadStageResult(GameSceneController.StageIndex).HighScore;

		m_HighScore.StaticSet(m_HiScore);

        m_CurrentScore = 0;
		m_PlayerScore.StaticSet(m_CurrentScore);
    }

	/// <summary>
	/// Changes only the value used for comparison; the high score display is not updated here.
	/// </summary>
	public void SetHighScore(int hi)
	{
		m_HiScore = hi;
	}

    /// <summary>
    /// An unlisted egg type awards 0, which still creates a score row showing 0.
    /// </summary>
    public void SetBreakEggScore(Vector3 p, BreakEggType type)
    {
        int score = 0;

        switch (type)
        {
            case BreakEggType.TAP_EGG:
                score = SCORE_TAP_EGG;
                break;
            case BreakEggType.BREAK_EGG_SOFT:
                score = SCORE_BREAK_EGG_SOFT;
                break;
            case BreakEggType.BREAK_EGG_HARD:
                score = SCORE_BREAK_EGG_HARD;
                break;
            case BreakEggType.BREAK_EGG_STONE:
                score = SCORE_BREAK_EGG_STONE;
                break;
        }

        CreateScore(score, p);
    }

    /// <summary>
    /// Points scale linearly with the combo count c: a body match at c = 3 gives 200 * 3 = 600.
    /// </summary>
    public void SetMatchingScore(Vector3 p, int c, CompareResult type)
    {
        int score = 0;

        switch (type)
        {
            case CompareResult.All:
                score = SCORE_SAME_BOTH;
                break;
            case CompareResult.Body:
                score = SCORE_SAME_BODY;
                break;
            case CompareResult.Head:
                score = SCORE_SAME_HEAD;
                break;
        }

        score *= c;

        CreateScore(score, p);

        // Combo sounds stop rising at 13, so any higher count reuses the sound for 13.
        if (c < 13)
        {
            SoundManager.Instance.SE(SoundName.Combo(c));
        }
        else
        {
            SoundManager.Instance.SE(SoundName.Combo(13));
        }

        // The combo label appears only from the second step of a chain.
        if (c > 1)
        {
            CreateCombo(c, p);
        }

    }

    /// <summary>
    /// Bonus tiers 1 to 8 map to fixed points; any other type awards 0.
    /// </summary>
    public void SetBonusScore(Vector3 p, int type)
    {
        int score = 0;

        switch (type)
        {
            case 1:
                score = SCORE_BONUS_01;
                break;
            case 2:
                score = SCORE_BONUS_02;
                break;
            case 3:
                score = SCORE_BONUS_03;
                break;
            case 4:
                score = SCORE_BONUS_04;
                break;
            case 5:
                score = SCORE_BONUS_05;
                break;
            case 6:
                score = SCORE_BONUS_06;
                break;
            case 7:
                score = SCORE_BONUS_07;
                break;
            case 8:
                score = SCORE_BONUS_08;
                break;
        }

        CreateScore(score, p);
    }

    /// <summary>
    /// Awards the gold bonus for the two matched cells and saves the stage score.
    /// </summary>
    public void SetVictoryScore(GameObject gbA, GameObject gbB)
    {
        // This must be set before the scores are created, so that their animations end in
        // VMoveCompleted.
        m_IsVictory = true;

        CellItem cell;

        // 基本スコア
        cell = gbA.GetComponent<CellItem>();
        // Each cell earns 2000 per column between its x position and GRID_COL: a cell at x = 3
        // with GRID_COL 7 gives 2000 * 4 = 8000.
        int scoreA = SCORE_SAME_BOTH_GOLD * (GridController.GRID_COL - cell.GridPosition.x);

        CreateScore(scoreA, gbA.transform.localPosition);

        cell = gbB.GetComponent<CellItem>();
        int scoreB = SCORE_SAME_BOTH_GOLD * (GridController.GRID_COL - cell.GridPosition.x);

        if (gbA.transform.localPosition.y == gbB.transform.localPosition.y)
        {
            // 同じ高さの場合、上にずらして表示する。
            Vector3 p = gbB.transform.localPosition;
            p.y += 0.2f;
            CreateScore(scoreB, p);
        }
        else
        {
            CreateScore(scoreB, gbB.transform.localPosition);
        }

        // ステージの点数を保存する。
        PlayerDataManager.SaveStageResult(m_CurrentScore);
    }

    /// <summary>
    /// Builds a row of combo digits plus a label the same way ScoreAnimation does. It uses combo
    /// sprites, a smaller lift above p and a 0.3 second tween, and it does not change the score.
    /// </summary>
    private void CreateCombo(int c, Vector3 p)
    {
        p.y += 0.01f;
        p.z = 0f;

        string score = c.ToString();

        GameObject holder = new GameObject("Combo");
        holder.transform.parent = gameObject.transform;

        Vector3 localPos = new Vector3(0f, 0f, 0f);

        // Example: a combo of 12 gives 0.38 + 0.14 * 2 = 0.66 as the width used for clamping.
        float strLen = COMBO_STR_LEN + COMBO_NUMBER_LEN * score.Length;

        for (int i = 0; i < score.Length; i++)
        {
            GameObject obj = (GameObject)Instantiate(m_ScorePrefab);
            obj.transform.parent = holder.transform;
            obj.transform.localPosition = localPos;
            obj.transform.localScale = m_LocalScale;

            UISprite s = obj.GetComponent<UISprite>();
            s.spriteName = "combo_" + score[i];

            // Each digit sits 0.09 to the right of the previous one, and the label follows the
            // last digit.
            localPos.x += 0.09f;
        }

        GameObject pts = (GameObject)Instantiate(m_ScorePrefab);
        pts.transform.parent = holder.transform;

        UISprite script = pts.GetComponent<UISprite>();
        script.spriteName = "combo";
        script.MakePixelPerfect();

        pts.transform.localScale = m_LocalScale;
        pts.transform.localPosition = localPos;


        // Centres the row on p, then clamps it between -0.5 and 0.5. Example: p.x = 0.4 with width
        // 0.66 gives 0.07, and since 0.07 + 0.66 > 0.5, x becomes 0.5 - 0.66 = -0.16.
        p.x -= strLen / 2f;

        if (p.x < -0.5f)
        {
            p.x = -0.5f;
        }
        else if (p.x + strLen > 0.5)
        {
            p.x = 0.5f - strLen;
        }

        holder.transform.localPosition = p;

        Vector3[] route = new Vector3[2];
        route[0] = p;
        // The holder rises by PTS_NUMBER_LEN from its clamped position.
        route[1] = new Vector3(p.x, p.y + PTS_NUMBER_LEN, p.z);

        // MoveCompleted destroys the holder, which removes all digit sprites parented to it.
        LeanTween.moveLocal(holder,route[1], 0.3f, iTween.Hash(
                            "ease", LeanTweenType.linear,
                            "onComplete", "MoveCompleted",
                            "onCompleteParam", holder,
                            "onCompleteTarget", gameObject));

    }

	/// <summary>
	/// Every award passes through here, so the total and both displays stay in step. The high score
	/// display follows the current score only while the score exceeds the loaded high score.
	/// </summary>
	private void CreateScore(int scr, Vector3 p)
	{
		m_CurrentScore += scr;

		m_PlayerScore.StaticSet(m_CurrentScore);

		if (m_CurrentScore > m_HiScore)
		{
			m_IsNewHiScore = true;

			m_HighScore.StaticSet(m_CurrentScore);
		}

		ScoreAnimation(scr, p);
	}

	private void ScoreAnimation(int scr, Vector3 p)
	{
		// Score rows start 0.3 above the source point, with z reset to 0.
		p.y += 0.3f;
		p.z = 0f;

		string score = scr.ToString();

		GameObject holder = new GameObject("Score");
		holder.transform.parent = gameObject.transform;

		Vector3 localPos = new Vector3(0f, 0f, 0f);

		// Example: 600 gives 0.17 + 0.1 * 3 = 0.47 as the row width used for centring.
		float strLen = PTS_STR_LEN + PTS_NUMBER_LEN * score.Length;

		for (int i = 0; i < score.Length; i++)
		{
			GameObject obj = (GameObject)Instantiate(m_ScorePrefab);
			obj.transform.parent = holder.transform;
			obj.transform.localScale = m_LocalScale;
			obj.transform.localPosition = localPos;

			UISprite s = obj.GetComponent<UISprite>();
            s.spriteName = "pts_" + score[i];

			localPos.x += 0.09f;
		}

		GameObject pts = (GameObject)Instantiate(m_ScorePrefab);
		pts.transform.parent = holder.transform;
		pts.transform.localPosition = localPos;

		UISprite script = pts.GetComponent<UISprite>();
        script.spriteName = "pts";
		script.MakePixelPerfect();

		pts.transform.localScale = m_LocalScale;
		pts.transform.localPosition = localPos;


		p.x -= strLen / 2f;

		if (p.x < -0.5f)
		{
			p.x = -0.5f;
		}
		else if (p.x + strLen > 0.5)
		{
			p.x = 0.5f - strLen;
		}

		holder.transform.localPosition = p;

		Vector3[] route = new Vector3[2];
		route[0] = p;
		route[1] = new Vector3(p.x, p.y + PTS_NUMBER_LEN, p.z);

		// After a victory, each later score row ends in VMoveCompleted, and each such row starts
		// its own timer.
		if (m_IsVictory)
		{
            LeanTween.moveLocal(holder, route[1], 0.4f, iTween.Hash(
                "ease", LeanTweenType.linear,
                "onComplete", "VMoveCompleted",
                "onCompleteParam", holder,
                "onCompleteTarget", gameObject));
		}
		else
		{
            LeanTween.moveLocal(holder, route[1], 0.4f, iTween.Hash(
                "ease", LeanTweenType.linear,
                "onComplete", "MoveCompleted",
                "onCompleteParam", holder,
                "onCompleteTarget", gameObject));
		}

	}

	/// <summary>
	/// Removes the finished holder together with its child sprites.
	/// </summary>
	private void MoveCompleted(GameObject o)
	{
		Destroy(o);
	}

	/// <summary>
	/// Leaves the holder in place and starts a timer tagged for victory score end. When the timer
	/// ticks, it clears all timers and opens the stage clear popup with the final score and the new
	/// high score flag.
	/// </summary>
	private void VMoveCompleted(GameObject o)
	{
		Timer end = new Timer(TagGenerator.Generate(Tag.VICTORY_SCORE_END), 100.0f, true) {
		TimerTick = delegate()
			{
				TimerManager.Clear();

				SSSceneManager.Instance.PopUp(SceneName.STAGE_CLEAR, new Hashtable()
				{
					{"player_score", m_CurrentScore},
					{"is_new_hiscore", m_IsNewHiScore}
				}, null, null);
			}
		};

		end.Start();
	}

}
