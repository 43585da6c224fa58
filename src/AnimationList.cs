/*
 * Plays its items' animations in steps: items that share an Id start together, and the next step
 * begins once every item of the current step has reported back through UpdateCompleted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnimationList : MonoBehaviour
{
	[SerializeField]
	private List<AnimationListItem> m_List;

	private bool m_IsRun;
	private int m_CurrentStep;
	private int m_CurrentActiveItem;
	private int m_StartItem;

	private void Start()
	{
		m_IsRun = false;
		m_List.Sort((im1, im2) =>
		{
			if (im1.Id < im2.Id)
			{
				return -1;
			}

			return 1;
		});

		// At least one item is needed, since the first is read directly; its Id is kept and
		// becomes the first step.
		m_List[0].SetParent(this);
		int lastId = m_List[0].Id;

		for (int i=1; i<m_List.Count; i++)
		{
			// Gaps in Ids are closed so that each step number follows on from the one before, and
			// equal Ids stay equal; for example, Ids 0, 3, 3 become 0, 1, 1.
			int id = m_List[i].Id;
			m_List[i].Id = m_List[i-1].Id + (id == lastId ? 0 : 1);
			lastId = id;

			m_List[i].SetParent(this);
		}

		m_CurrentActiveItem = 0;
		m_StartItem = 0;
		m_CurrentStep = m_List[0].Id;
	}

	private void Update()
	{
		if (m_IsRun && m_CurrentActiveItem == 0)
		{
			StartShow();    
		}
	}

	public void StartShow()
	{
		m_IsRun = true;

		// Sorted, gap-free Ids keep each step's items side by side; for Ids 0, 1, 1 the second
		// step plays items 1 and 2 and moves m_StartItem to 3.
		for (int i=m_StartItem;i<m_List.Count;i++)
		{
			if (m_List[i].Id == m_CurrentStep)
			{
				m_CurrentActiveItem++;
				m_List[i].PlayAnim();
			}
		}

		if (m_CurrentActiveItem > 0)
		{
			m_StartItem += m_CurrentActiveItem;
			m_CurrentStep++;
		}
		else
		{
			// No item carries this step's Id, so the show ends.
			m_IsRun = false;
		}
	}

	public void UpdateCompleted(AnimationListItem item)
	{
		m_CurrentActiveItem--;
	}
}
