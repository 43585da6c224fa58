using UnityEngine;

/// <summary>
/// Base of the board's touch controllers: hands press, hold and release on to the subclass.
/// </summary>
public abstract class TouchController : MonoBehaviour
{
	/// <summary>
	/// Off while the game is paused or an in-game item is at work.
	/// </summary>
	public static bool Enable = true;

	[SerializeField]
	protected Camera cam;

	protected bool _isHit;	// the current touch hit a collider

	protected abstract void CheckTap();
	protected abstract void CheckDrag();
	protected abstract void OnUp();

	void Update()
	{
		if(!Enable) {
			return;
		}

		// The press frame is a tap only, so an egg is not hit twice by one press.
		if(Input.GetMouseButtonDown(0)) {
			_isHit = false;
			CheckTap();
		} else if(Input.GetMouseButton(0)) {
			CheckDrag();
		}

		if(Input.GetMouseButtonUp(0)) {
			OnUp();
		}
	}
}
