/*
 * When ReadyGoComplete is called, it plays the next item's animation, or starts the puzzle game if
 * there is none, then hides itself.
 */
using UnityEngine;


public class ReadyGo : MonoBehaviour {

	public GameObject NextItem;

	public void Play()
	{
		GetComponent<Animation>().Play();
	}

	private void ReadyGoComplete()
	{
		if (NextItem != null)
		{
			NextItem.SetActive(true);
			NextItem.GetComponent<Animation>().Play();
		}
		else
		{
			PuzzleController.Instance.StartGame();
		}

		gameObject.SetActive(false);
	}
}
