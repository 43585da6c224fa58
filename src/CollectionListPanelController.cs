/*
 * Sets the page count from the konchi type count at eight per page. Moving to a page resets the
 * scroll view, then offsets it 230 units per page.
 */
using UnityEngine;

public class CollectionListPanelController : ListPanelController {

	private UIScrollView m_UIScroll;

    protected override void Start()
    {
        m_UIScroll = GetComponentInChildren<UIScrollView>();

		// Example: 20 types give CeilToInt(2.5) = 3 pages.
		TotalPage = Mathf.CeilToInt(PlayerDataManager.TotalKonchiType / 8f);
		Pager.SetTotalPage();

        base.Start();
    }

	public override void SetPage(int page)
	{
        m_UIScroll.ResetPosition();
        m_UIScroll.MoveRelative(new Vector3(-230 * page - 19, 0f, 0f));
	}
}
