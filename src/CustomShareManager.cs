/*
 * Keeps a single scene instance that passes text-input OK and cancel callbacks on to event
 * subscribers, and adds a CommonShareController at start.
 */
using UnityEngine;
using System;

public class CustomShareManager : MonoBehaviour {
	
	public event Action<string> onTextInputOKClick;
	public event Action onTextInputCancelClick;
	
	private static CustomShareManager instance;
	public static CustomShareManager Instance {
		get {
			return instance;
		}
	}
	
	
	void Awake() {
		// Each Awake replaces the instance; Instance stays null until one runs.
		instance = this;
	}

	// Use this for initialization
	void Start () {
		gameObject.AddComponent<CommonShareController>();
	}

	void OnTextInputOKClick(string s) {
		if (onTextInputOKClick != null) {
			onTextInputOKClick(s);
		}
	}
	void OnTextInputCancelClick(string s) {
		if (onTextInputCancelClick != null) {
			// The string is dropped, so cancel subscribers receive nothing.
			onTextInputCancelClick();
		}
	}

}
