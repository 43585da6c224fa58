using UnityEngine;

/// <summary>
/// A list shown page by page. Subclasses set TotalPage and scroll to a page in SetPage; the pager
/// moves between pages.
/// </summary>
public class ListPanelController : MonoBehaviour
{
	[SerializeField]
	protected PagerController Pager;

	public int TotalPage { get; protected set; }
	/// <summary>
	/// From 0; set by the pager before it calls SetPage.
	/// </summary>
	public int CurrentPage { get; set; }

	protected virtual void Start()
	{
		CurrentPage = 0;
		SetPage(0);
	}

	public virtual void SetPage(int page)
	{
	}
}
