/*
 * Base screen controller whose back key opens the quit prompt as a popup.
 */
using UnityEngine;

public class BaseController : SSController 
{
	public BaseController() : base()
	{
	}
	
	public override void OnShow()
	{
	}

	public override void OnKeyBack()
	{
		SSSceneManager.Instance.PopUp(SceneName.QUIT_PROMP);
	}
}
