using UnityEngine;

/// <summary>
/// The golden-ball meter.
/// </summary>
public class CounterController : MonoBehaviour
{
	[SerializeField]
	private UISprite m_FillBar;

	private static CounterController m_Instance;
	public static CounterController Instance { get { return m_Instance; } }

	void Awake()
	{
		m_Instance = this;
	}

	/// <summary>
	/// Fill from 0 to 1 (pairs over the stage's target, which can pass 1).
	/// </summary>
	public void Set(float f)
	{
		m_FillBar.fillAmount = Mathf.Clamp01(f);
	}

	public void FillBarOff()
	{
		m_FillBar.fillAmount = 0.0f;
	}
}
