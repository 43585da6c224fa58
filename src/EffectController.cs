using UnityEngine;
using System.Collections;

/// <summary>
/// The screen flash of the in-game and support items.
/// </summary>
public class EffectController : MonoBehaviour
{
	private const float FLASH_TIME = 0.2f;

	[SerializeField]
	private UISprite m_Flash;

	private int m_Flashing;		// flashes still showing

	private static EffectController m_Instance;
	public static EffectController Instance { get { return m_Instance; } }

	void Awake()
	{
		m_Instance = this;
	}

	public void StartFlash()
	{
		StartCoroutine(Flash());
	}

	IEnumerator Flash()
	{
		m_Flashing++;
		m_Flash.gameObject.SetActive(true);
		yield return new WaitForSeconds(FLASH_TIME);
		// An overlapping flash keeps it on until the last one ends.
		if(--m_Flashing == 0) {
			m_Flash.gameObject.SetActive(false);
		}
	}
}
