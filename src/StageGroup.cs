/*
 * Fills one page of the stage list with up to nine stage buttons, numbered from 9 * (Page - 1) +
 * 1. Each button is named by its stage id, so that clicks sent to the ListPanel object carry the
 * id. A button gets a lock overlay when its stage is not unlocked, red or gray digit sprites, and
 * its star count. The loop stops early once the id passes the stage count, and the grid is then
 * repositioned.
 */
using UnityEngine;

public class StageGroup : GroupItem {

	[SerializeField]
	private GameObject m_ItemPrefab;
	[SerializeField]
	private GameObject m_NumberPrefab;

    [SerializeField]
    private GameObject m_LockPrefab;

	void Start () {

		GameObject parent = GameObject.Find("ListPanel");
		Transform grid = gameObject.transform.FindChild("Grid");

		// Example: page 2 starts at stage 10 and covers stages up to 18.
		int id = 9 * (Page - 1) + 1;

		for (int i = 0; i < 9; i++)
		{
			GameObject stage = Ultility.Instantiate(m_ItemPrefab);
			stage.transform.parent = grid;
			stage.name = id.ToString();
			stage.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            stage.GetComponent<UIButtonMessage>().target = parent;
			
			// 各ステージにアクセスしてクリア情報を取得する。
			PlayerStageResultData data = PlayerDataManager.LoadStageResult(id);
            StageDescriptionData sdes = StageDataManager.GetStageDescription(id);

            if (!data.Unlock)
			{
                // ステージの色の変更
                Ultility.GetComponentAtChild<UISprite>(stage, "Rocket").spriteName = "rocket_off";

                // LOCKの追加
                GameObject lock_obj = Ultility.Instantiate(m_LockPrefab);
                lock_obj.transform.parent = stage.transform;
                lock_obj.name = "Lock";
                lock_obj.transform.localScale = Vector3.one;

                // LOCKの位置を変更する
                if (sdes.LockType == 2)
                {
                    lock_obj.transform.localPosition = new Vector3(0, -35f, 0);

                    // スプライトの差し替えとピクセル単位へ
                    UISprite spr = lock_obj.GetComponent<UISprite>();
                    spr.spriteName = "lock_2";
                    spr.MakePixelPerfect();
                }
                else
                {
                    lock_obj.transform.localPosition = new Vector3(0, -38f, 0);
                }
			}

			Transform p = stage.transform.FindChild("StageNumb");

			string num = id.ToString();

			for (int j = 0; j < num.Length; j++)
			{
                GameObject number = Ultility.Instantiate(m_NumberPrefab);
                UISprite n = number.GetComponent<UISprite>();

				n.spriteName = "num_" + num[j];

                // The digit colour marks the state: red for an unlocked stage, gray for a locked
                // one.
                if (data.Unlock)
                {
                    n.color = Color.red;
                }
                else
                {
                    n.color = Color.gray;
                }

                number.transform.parent = p.transform;
                n.MakePixelPerfect();
                
			}

			// Numberの位置をずらして中央にくるようにする。
			UIGrid ug = p.GetComponent<UIGrid>();
            Vector3 vec = p.transform.localPosition;
            // Shifts the digit row left by half its spread, counting 0.15 of the cell width per
            // extra digit: stage 12 gives -(cellWidth * 0.15) / 2.
            vec.x = -(ug.cellWidth * 0.15f * (num.Length - 1)) / 2f;
            p.transform.localPosition = vec;
			
			// Star数表示
			stage.transform.FindChild("Stars").GetComponent<StageStar>().Set(data.StarNumb);

			id += 1;

			// Stops once the total stage count is passed, so the last page may hold fewer than
			// nine buttons.
			if (id > StageDataManager.NumberStage)
			{
				break;
			}
		}

		// Lays out all the added buttons at once.
		grid.gameObject.GetComponent<UIGrid>().repositionNow = true;

	}
	
}
