/*
 * Each time the screen is enabled, shows how many konchi types are unlocked, that count as a whole
 * percent of all types, and the total. Back input returns to the top screen.
 */
using UnityEngine;

public class CollectionSceneController : SSController 
{

    [SerializeField]
    private NumberController m_current;

    [SerializeField]
    private NumberController m_currentPercent;

    [SerializeField]
    private NumberController m_total;

	private void OnBack()
	{
        SoundManager.Instance.SE(SoundName.SE_BACK);
		SSSceneManager.Instance.Screen(SceneName.TOP);
	}

    public override void OnEnable()
    {
        int current = PlayerDataManager.CountKonchiUnlock();

        m_current.StaticSet(current);
        // The int cast truncates: 7 of 30 unlocked gives 23.33, shown as 23.
        m_currentPercent.StaticSet((int)(current * 100f / PlayerDataManager.TotalKonchiType));
        m_total.StaticSet(PlayerDataManager.TotalKonchiType);
    }

    public override void Awake()
    {
        IsCache = false;
    }

	public override void OnKeyBack()
	{
		SSSceneManager.Instance.Screen(SceneName.TOP);
	}
}
