// Stand-in for NGUI's widgets (UIWidget, UISprite, UITexture, UILabel): they keep what they would draw.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public int depth;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	/// <summary>
	/// Does nothing here, while NGUI sizes a UISprite to its atlas sprite.
	/// </summary>
	public virtual void MakePixelPerfect()
	{
	}
}

public class UISprite : UIWidget
{
	public string spriteName;
	public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;

	public override void MakePixelPerfect()
	{
		if (mainTexture != null)
		{
			width = mainTexture.width;
			height = mainTexture.height;
		}
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}
