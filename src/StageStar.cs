/*
 * Shows a rating of 0 to 3 stars on three sprites, filling from the first. Any other count leaves
 * the sprites unchanged.
 */
using UnityEngine;

public class StageStar : MonoBehaviour {

    public UISprite[] Stars;

    public void Set(int quantity)
    {
        switch (quantity)
        {
            case 0:
                for (int i = 0; i < 3; ++i )
                {
                    Stars[i].spriteName = "clear_star_back";
                }
                break;
            case 1:
				// Blanks indices 2 and then 1, leaving index 0 to be filled.
				for (int i = 2; i > 0; i--)
				{
                    Stars[i].spriteName = "clear_star_back";
                }
                Stars[0].spriteName = "clear_star";
                break;
            case 2:
                Stars[2].spriteName = "clear_star_back";
                Stars[0].spriteName = "clear_star";
                Stars[1].spriteName = "clear_star";
                break;
            case 3:
				for (int i = 0; i < 3; i++)
				{
                    Stars[i].spriteName = "clear_star";
                }
                break;
        }
    }
}
