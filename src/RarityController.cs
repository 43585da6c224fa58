using UnityEngine;

/// <summary>
/// Shows a konchi's rarity with the sprite "rarity_N" of the UISprite on this object.
/// </summary>
public class RarityController : MonoBehaviour
{
	public void SetRarity(int r)
	{
		GetComponent<UISprite>().spriteName = "rarity_" + r;
	}
}
