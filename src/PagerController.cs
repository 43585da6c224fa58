using UnityEngine;

/// <summary>
/// Next and previous buttons of a ListPanelController, and the "page/total" label.
/// </summary>
public class PagerController : MonoBehaviour
{
	[SerializeField]
	private ListPanelController m_List;

	[SerializeField]
	private UILabel m_Label;

	/// <summary>
	/// Shows the current page and the page count, e.g. "1/3".
	/// </summary>
	public void SetTotalPage()
	{
		m_Label.text = (m_List.CurrentPage + 1) + "/" + m_List.TotalPage;
	}

	public void NextClick()
	{
		MovePage(1);
	}

	public void PrevClick()
	{
		MovePage(-1);
	}

	void MovePage(int d)
	{
		int p = m_List.CurrentPage + d;
		if(p < 0 || p >= m_List.TotalPage) {
			return;
		}

		SoundManager.Instance.SE(SoundName.SE_SELECT);
		m_List.CurrentPage = p;
		m_List.SetPage(p);
		SetTotalPage();
	}
}
