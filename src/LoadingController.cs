using UnityEngine;

public class LoadingController : MonoBehaviour {
	private GameObject _loopObject;
	private Vector3 _loopAngle;

	// Use this for initialization
	void Start () 
	{
		// Needs a child named "Loop"; without it this throws when the spinner starts.
		_loopObject = gameObject.transform.FindChild("Loop").gameObject;
		_loopAngle = new Vector3(0,0,0);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Turns one degree clockwise per frame, so the speed follows the frame rate.
		_loopAngle.z--;
		_loopObject.transform.localEulerAngles = _loopAngle;
	}
}
