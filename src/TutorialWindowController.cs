/*
 * Tutorial popup: OnSet needs a boxed int id and loads the image "Tutorial/tutorial_<id>_ja";
 * leaving by OK or by the back key plays the puzzle's ready animation.
 */
using UnityEngine;

public class TutorialWindowController : SSController
{
	[SerializeField]
	private UITexture m_Texture;
	
	private void OkClick()
	{
		SoundManager.Instance.SE(SoundName.SE_SELECT);
		SSSceneManager.Instance.Close(false);
		PuzzleController.Instance.PlayReadyAnimation();
	}
	
	public override void OnSet(object data)
	{
		int tutorialId = (int) data;
		
		m_Texture.mainTexture = Resources.Load<Texture>("Tutorial/tutorial_" + tutorialId + "_ja");
	}

	public override void OnKeyBack()
	{
		base.OnKeyBack();
		
		PuzzleController.Instance.PlayReadyAnimation();
	}
}
