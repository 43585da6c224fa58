using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's progress, kept in PlayerPrefs: unlock_N, best_N, star_N for stage N,
/// head_K and body_K for konchi K, item_Fan ... item_Bomber, first_run.
/// </summary>
public static class PlayerDataManager
{
	private const string KEY_FIRST_RUN = "first_run";
	private const int FIRST_ITEM_QUANTITY = 3;

	private static readonly SupportItemCode[] ITEMS = {
		SupportItemCode.Fan, SupportItemCode.Hammer, SupportItemCode.StopWatch, SupportItemCode.Candy, SupportItemCode.Bomber
	};

	private static int m_TotalKonchiType;

	public static int TotalKonchiType
	{
		get
		{
			if(m_TotalKonchiType == 0) {
				m_TotalKonchiType = KonchiDetailData.Load().Length;
			}
			return m_TotalKonchiType;
		}
	}

	public static int PlayerStars { get { return Sum("star_"); } }

	public static int PlayerPoint { get { return Sum("best_"); } }

	/// <summary>
	/// On the first run only: stage 1 and the stages without a lock open, a few of each support item.
	/// </summary>
	public static void CheckFirstRun()
	{
		if(PlayerPrefs.HasKey(KEY_FIRST_RUN)) {
			return;
		}

		for(int i = 1; i <= StageDataManager.NumberStage; i++) {
			bool open = i == 1 || StageDataManager.GetStageDescription(i).LockType == 0;
			PlayerPrefs.SetInt("unlock_" + i, open ? 1 : 0);
		}
		foreach(SupportItemCode code in ITEMS) {
			PlayerPrefs.SetInt("item_" + code, FIRST_ITEM_QUANTITY);
		}

		PlayerPrefs.SetInt(KEY_FIRST_RUN, 1);
		PlayerPrefs.Save();
	}

	public static PlayerStageResultData LoadStageResult(int id)
	{
		return new PlayerStageResultData() {
			Id = id,
			Unlock = PlayerPrefs.GetInt("unlock_" + id, 0) == 1,
			HighScore = PlayerPrefs.GetInt("best_" + id, 0),
			StarNumb = PlayerPrefs.GetInt("star_" + id, 0),
		};
	}

	/// <summary>
	/// Saves a clear of the current stage: the higher score and star count stay, and the stages
	/// waiting for this clear open.
	/// </summary>
	public static void SaveStageResult(int score)
	{
		int id = GameSceneController.StageIndex;
		StageContentGeneralData general = StageDataManager.GetStageContentGeneral(id);

		// Counted as StageClearWindowController.DynamicSetCompleted counts them.
		int stars = 3;
		if(score < general.Star2ScoreReq) {
			stars = 1;
		} else if(score < general.Star3ScoreReq) {
			stars = 2;
		}

		if(score > PlayerPrefs.GetInt("best_" + id, 0)) {
			PlayerPrefs.SetInt("best_" + id, score);
		}
		if(stars > PlayerPrefs.GetInt("star_" + id, 0)) {
			PlayerPrefs.SetInt("star_" + id, stars);
		}

		for(int i = 1; i <= StageDataManager.NumberStage; i++) {
			StageDescriptionData sd = StageDataManager.GetStageDescription(i);
			if(sd.LockType == 1 && sd.Unlock[0] == id) {
				PlayerPrefs.SetInt("unlock_" + i, 1);
			}
		}

		PlayerPrefs.Save();
	}

	/// <summary>
	/// Opens the stages whose konchi (lock type 2) are all collected; returns the open stages only.
	/// </summary>
	public static List<PlayerStageResultData> CheckPlayerData()
	{
		List<PlayerStageResultData> list = new List<PlayerStageResultData>();

		for(int i = 1; i <= StageDataManager.NumberStage; i++) {
			PlayerStageResultData data = LoadStageResult(i);
			StageDescriptionData sd = StageDataManager.GetStageDescription(i);

			if(!data.Unlock && sd.LockType == 2) {
				bool all = true;
				for(int k = 0; k < 4; k++) {
					if(sd.Unlock[k] != 0 && !IsCollected(sd.Unlock[k])) {
						all = false;
					}
				}
				if(all) {
					PlayerPrefs.SetInt("unlock_" + i, 1);
					data.Unlock = true;
				}
			}

			if(data.Unlock) {
				list.Add(data);
			}
		}

		PlayerPrefs.Save();
		return list;
	}

	/// <summary>
	/// Konchi with both head and body collected.
	/// </summary>
	public static int CountKonchiUnlock()
	{
		int count = 0;
		for(int k = 1; k <= TotalKonchiType; k++) {
			if(IsCollected(k)) {
				count++;
			}
		}
		return count;
	}

	public static KonchiCollectionData GetKonchiById(int id)
	{
		return new KonchiCollectionData() {
			HeadAvaiable = PlayerPrefs.GetInt("head_" + id, 0) == 1,
			BodyAvaiable = PlayerPrefs.GetInt("body_" + id, 0) == 1,
		};
	}

	public static void UpdateKonchiCollection(int[] heads, int[] bodies)
	{
		foreach(int h in heads) {
			PlayerPrefs.SetInt("head_" + h, 1);
		}
		foreach(int b in bodies) {
			PlayerPrefs.SetInt("body_" + b, 1);
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Five entries, Fan to Bomber.
	/// </summary>
	public static List<PlayerSupportItemData> LoadSupportItemData()
	{
		List<PlayerSupportItemData> list = new List<PlayerSupportItemData>();
		foreach(SupportItemCode code in ITEMS) {
			list.Add(new PlayerSupportItemData() {
				Type = code,
				Quantity = PlayerPrefs.GetInt("item_" + code, 0),
			});
		}
		return list;
	}

	public static void SaveSupportItemData(List<PlayerSupportItemData> list)
	{
		foreach(PlayerSupportItemData item in list) {
			PlayerPrefs.SetInt("item_" + item.Type, item.Quantity);
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The saved values of every stage under key + stage id, added up.
	/// </summary>
	private static int Sum(string key)
	{
		int sum = 0;
		for(int i = 1; i <= StageDataManager.NumberStage; i++) {
			sum += PlayerPrefs.GetInt(key + i, 0);
		}
		return sum;
	}

	private static bool IsCollected(int id)
	{
		KonchiCollectionData data = GetKonchiById(id);
		return data.HeadAvaiable && data.BodyAvaiable;
	}
}
