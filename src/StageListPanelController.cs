/*
 * Pages the stage list at nine stages per page. Each page scrolls 600 units, plus an offset that
 * depends on whether stage 7 is unlocked.
 */
using UnityEngine;

public class StageListPanelController : ListPanelController {

	private UIScrollView m_UIScroll;
    private int m_Offset;

	// Use this for initialization
	protected override void Start () {
		m_UIScroll = GetComponentInChildren<UIScrollView>();


        // The offset is 67 when stage 7 is unlocked and 75 otherwise, so page 1 scrolls to -667 or
        // -675.
        if (PlayerDataManager.LoadStageResult(7).Unlock)
        {
            m_Offset = 67;
        }
        else
        {
            m_Offset = 75;
        }

		TotalPage = Mathf.CeilToInt(StageDataManager.NumberStage / 9f);
		Pager.SetTotalPage();

		base.Start();
	}
	
	public override void SetPage(int page)
    {
        m_UIScroll.ResetPosition();
        m_UIScroll.MoveRelative(new Vector3(-600 * page - m_Offset, 0f, 0f));
	}


	private void ItemClick(GameObject obj)
	{
        SoundManager.Instance.SE(SoundName.SE_SELECT);
        SSSceneManager.Instance.PopUp(SceneName.STAGE_DETAIL, obj.name, null, null);
	}
}
