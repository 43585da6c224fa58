/*
 * Turns pointer input into PuzzleController calls using 3D raycasts. Tap and drag both cast up to
 * 15 units from the camera through the pointer, and every hit whose object name contains "Cell" is
 * forwarded, so overlapping cells each receive the call.
 */
using UnityEngine;

/// <summary>
/// Class that control touches for Grid
/// タッチ判定を処理するクラス
/// </summary>
public class GridTouchController : TouchController 
{
	/// <summary>
	/// シングルタップ判定法
	/// </summary>
	protected override void CheckTap() 
	{
		Vector3 screenPosition = Input.mousePosition;	// Screen座標の取得
		Ray ray = cam.ScreenPointToRay(screenPosition);
		RaycastHit[] hit = Physics.RaycastAll(ray, 15.0f);

		if(hit.Length != 0) {
			// Any hit sets _isHit, even one that is not a cell.
			_isHit = true;
			// PuzzleController経由でセルを操作する
			foreach(var r in hit) {
				if(r.collider.gameObject.name.Contains("Cell")) {
					PuzzleController.Instance.OnTap(r.collider.gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Drag判定法
	/// </summary>
	protected override void CheckDrag()
	{
		Vector3 screenPosition = Input.mousePosition;	// Screen座標の取得
		Ray ray = cam.ScreenPointToRay(screenPosition);
		RaycastHit[] hit = Physics.RaycastAll(ray, 15.0f);

		if(hit.Length != 0) {
			_isHit = true;
			// PuzzleController経由でセルを操作する
			foreach(var r in hit) {
				if(r.collider.gameObject.name.Contains("Cell")) {
					PuzzleController.Instance.OnDrag(r.collider.gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Upイベントの処理
	/// </summary>
	protected override void OnUp()
	{
		// Releasing the pointer allows the hit sound again.
		GameSceneController.AllowHitSound = true;
	}
}
