/*
 * Handles input the same way as GridTouchController but in 2D: the pointer is converted to a world
 * point and only the single collider from OverlapPoint is checked, so at most one cell gets each
 * tap or drag.
 */
using UnityEngine;

/// <summary>
/// Class that control touches for Grid
/// </summary>
public class GridTouchController2D : TouchController 
{
	/// <summary>
	/// シングルタップ判定法
	/// </summary>
	protected override void CheckTap() 
	{
		Vector3 screenPosition = cam.ScreenToWorldPoint(Input.mousePosition);
		Collider2D hit = Physics2D.OverlapPoint(screenPosition);
		if(hit) {
			// Any collider sets _isHit, cell or not.
			_isHit = true;
			if(hit.gameObject.name.Contains("Cell")) {
				PuzzleController.Instance.OnTap(hit.gameObject);
			}
		}
	}

	/// <summary>
	/// Drag判定
	/// </summary>
	protected override void CheckDrag()
	{
		Vector3 screenPosition = cam.ScreenToWorldPoint(Input.mousePosition);
		Collider2D hit = Physics2D.OverlapPoint(screenPosition);
		if(hit) {
			_isHit = true;
			if(hit.gameObject.name.Contains("Cell")) {
				PuzzleController.Instance.OnDrag(hit.gameObject);
			}
		}
	}

	protected override void OnUp()
	{
		GameSceneController.AllowHitSound = true;
	}
}
