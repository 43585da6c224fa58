/*
 * Title screen: Start runs the game's one-time setup (tweens, timers, stage data, first-run player
 * data, sound on with the title music), and Update spins the two star objects and sends the konchi
 * around a circle; the buttons open the stage, collection and shop screens.
 */
using UnityEngine;

public class TopSceneController : SSController
{
	[SerializeField]
	private GameObject m_RedStar;

	[SerializeField]
	private GameObject m_GreenStar;

	[SerializeField]
	private GameObject m_Konchi;

	[SerializeField]
	private Animation m_TitleAnime;
	
	private Vector3 m_Rotation;
	private Vector3 m_KonchiRotation;
	private Vector2 m_KonchiOffet;

	private void StartGameClick()
	{
		SoundManager.Instance.SE(SoundName.SE_SELECT);
		SSSceneManager.Instance.Screen(SceneName.STAGE);
	}

	private void CollectionClick()
	{
		SoundManager.Instance.SE(SoundName.SE_SELECT);
		SSSceneManager.Instance.Screen(SceneName.COLLECTION);
	}

	private void ShopClick()
	{
		SSSceneManager.Instance.Screen(SceneName.SHOP);
	}

	private void KonchiClick()
	{
		m_Konchi.GetComponent<Animation>().Play();
	}

	private void TitleClick()
	{
		m_TitleAnime.Play();
	}

	private void Start()
	{
		LeanTween.init(300);
		TimerManager.Init();
		StageDataManager.Load();
		PlayerDataManager.CheckFirstRun();
		SoundManager.Instance.SetUseSE(true);
		SoundManager.Instance.SetUseBGM(true);
		SoundManager.Instance.BGM(SoundName.BGM_TOP, true);

		m_Rotation = Vector3.zero;
		m_KonchiRotation = Vector3.zero;

		m_KonchiOffet = new Vector2(180, -400);
	}

	private void Update()
	{
		// Rotation advances per frame rather than per second, so the speed follows the frame rate.
		m_Rotation.z += 0.3f;
		m_RedStar.transform.eulerAngles = m_Rotation;
		m_GreenStar.transform.eulerAngles = m_Rotation;
		
		m_KonchiRotation.z += 2f;
		// The angle wraps at 360 so it stays within one lap.
		if (m_KonchiRotation.z >= 360)
			m_KonchiRotation.z = 0;

		Vector3 offset = m_Konchi.transform.localPosition;
		// The konchi orbits (180, -400) at radius 100, one lap per 180 frames; at 90 degrees it
		// sits at (180, -300), and it also turns by the same angle.
		offset.x = m_KonchiOffet.x + 100 * Mathf.Cos(m_KonchiRotation.z * Mathf.Deg2Rad);
		offset.y = m_KonchiOffet.y + 100 * Mathf.Sin(m_KonchiRotation.z * Mathf.Deg2Rad);
		m_Konchi.transform.eulerAngles = m_KonchiRotation;
		m_Konchi.transform.localPosition = offset;
	}

	public override void OnShow()
	{
		m_TitleAnime.Play();
	}

	public override void OnKeyBack()
	{
		SSSceneManager.Instance.PopUp(SceneName.QUIT_PROMP);
	}
}
