/*
 * Collects the options for showing a popup scene as a chainable builder. The constructor sets the
 * defaults: half-second animation, Normal show pattern, empty scene name and panel path, and no
 * callbacks.
 */
using UnityEngine;
using System;

public class PopupParams
{
	public string sceneName;
	public float animationTime;
	public SceneShowPattern showType;
	public Action<GameObject> onLoadComplete;
	public Action<GameObject> onPopupComplete;
	public Action<GameObject> onPopdownComplete;
	public string pathToRootUIPanel;
	
	public PopupParams()
	{
		sceneName = String.Empty;
		animationTime = 0.5f;
		showType = SceneShowPattern.Normal;
		onLoadComplete = null;
		onPopupComplete = null;
		onPopdownComplete = null;
		pathToRootUIPanel = String.Empty;
	}
	
	/// <summary>
	/// Each setter changes this instance and returns it rather than a copy, so a shared PopupParams
	/// changed through one chain is changed for every holder.
	/// </summary>
	public PopupParams SceneName(string name)
	{
		sceneName = name;
		return this;
	}
	
	public PopupParams AnimationTime(float t)
	{
		animationTime = t;
		return this;
	}
	
	public PopupParams ShowType(SceneShowPattern type)
	{
		showType = type;
		return this;
	}
	
	public PopupParams OnLoadComplete(Action<GameObject> loadComplete)
	{
		onLoadComplete = loadComplete;
		return this;
	}
	
	public PopupParams OnPopupComplete(Action<GameObject> popupComplete)
	{
		onPopupComplete = popupComplete;
		return this;
	}
	
	public PopupParams OnPopdownComplete(Action<GameObject> popdownComplete)
	{
		onPopdownComplete = popdownComplete;
		return this;
	} 
	
	public PopupParams PathToRootUIPanel(string path)
	{
		pathToRootUIPanel = path;
		return this;
	}
}
