using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Shows a number as the text of the UILabel on this object, at once or counting up.
/// </summary>
public class NumberController : MonoBehaviour
{
	public void StaticSet(int n)
	{
		GetComponent<UILabel>().text = n.ToString();
	}

	/// <summary>
	/// Counts from from up by step every interval seconds, ends on to, then calls onComplete.
	/// A step of 0 or less shows to at once.
	/// </summary>
	public void DynamicSet(int from, int to, int step, float interval, Action onComplete)
	{
		StartCoroutine(CountUp(from, to, step, interval, onComplete));
	}

	IEnumerator CountUp(int from, int to, int step, float interval, Action onComplete)
	{
		int n = from;
		StaticSet(n);
		while(step > 0 && n < to) {
			yield return new WaitForSeconds(interval);
			n = Mathf.Min(n + step, to);
			StaticSet(n);
		}

		StaticSet(to);
		if(onComplete != null) {
			onComplete();
		}
	}
}
