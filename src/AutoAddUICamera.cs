/*
 * Adds a component named UICamera to this object, during Awake.
 */
using UnityEngine;

public class AutoAddUICamera : MonoBehaviour
{
	void Awake()
	{
		gameObject.AddComponent("UICamera");
	}
}
