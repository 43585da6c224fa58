/*
 * One element of an AnimationList: it starts hidden, with alpha or fill set to 0, then PlayAnim
 * tweens that value from 0 to 1 over m_Time seconds and reports the finish to the list given by
 * SetParent.
 */
using System;
using UnityEngine;

public class AnimationListItem : MonoBehaviour
{
	public int Id;

	public AnimationListType Type;

	[SerializeField]
	private float m_Time;
	
	private UIWidget m_Sprite;

	private AnimationList m_parent;
	
	private void Start()
	{
		if (Type == AnimationListType.Fill)
		{
			m_Sprite = GetComponent<UISprite>();
			((UISprite) m_Sprite).fillAmount = 0;
		}
		else
		{
			m_Sprite = GetComponent<UIWidget>();
			m_Sprite.alpha = 0;
		}
	}

	public void SetParent(AnimationList list)
	{
		m_parent = list;
	}

	public void PlayAnim()
	{
		// Only Alpha and Fill start a tween; any other Type never reports completion to the list.
		switch (Type)
		{
				case AnimationListType.Alpha:
				LeanTween.value(gameObject, "AlphaUpdate", 0, 1, m_Time, iTween.Hash("onComplete","AnimCompleted"));
				break;

				case AnimationListType.Fill:
				LeanTween.value(gameObject, "FillUpdate", 0, 1, m_Time, iTween.Hash("onComplete","AnimCompleted"));
				break;
		}
	}

	private void AnimCompleted()
	{
		m_parent.UpdateCompleted(this);
	}

	private void AlphaUpdate(float value)
	{
		m_Sprite.alpha = value;
	}

	private void FillUpdate(float value)
	{
		((UISprite) m_Sprite).fillAmount = value;
	}
}
