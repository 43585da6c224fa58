/*
 * Shows particle effects at the pointer. A press spawns a bigStar clone at the press point and
 * turns on the touchEffect emitter. That emitter follows the pointer every frame until release.
 */
using UnityEngine;

public class TouchEffectController : MonoBehaviour
{
	public GameObject touchEffect;
	public GameObject bigStar;
	
	private bool _isClicking = false;
	
	void Update()
	{
		
		if (Input.GetMouseButtonDown(0))
		{
			_isClicking = true;
			
			touchEffect.particleEmitter.emit = true;
			
			// This object's camera converts the screen point; the z is then replaced with this
			// object's z so effects sit in its plane.
			Vector3 mousePosition = camera.ScreenToWorldPoint (Input.mousePosition);
			
			GameObject bigStarClone = Instantiate (bigStar) as GameObject;
			bigStarClone.transform.parent = this.transform;
			bigStarClone.transform.position = new Vector3 (mousePosition.x, mousePosition.y, this.transform.position.z);
			
			bigStarClone.particleEmitter.emit = true;
			
			
			
		}
		
		if (Input.GetMouseButtonUp(0))
		{
			_isClicking = false;
			touchEffect.particleEmitter.emit = false;
		}
		
		// This runs in the press frame too, so the trail starts at the press point immediately.
		if (_isClicking)
		{
			Vector3 mousePosition = camera.ScreenToWorldPoint (Input.mousePosition);
			
			touchEffect.transform.position = new Vector3 (mousePosition.x, mousePosition.y, this.transform.position.z);
		}
	}
}
