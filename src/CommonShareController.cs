/*
 * Builds the same share text for Facebook and Twitter: the localized "Share" template is formatted
 * with the saved best score (0 if none) as argument 0 and the game link as argument 1.
 */
using UnityEngine;
using System;

public class CommonShareController : ShareController
{
    protected override string MessageFb()
    {
        int score = PlayerPrefs.GetInt ("best_1", 0);

		string message = Localization.instance.Get ("Share");

		message = String.Format (message, score.ToString (),Config.GAME_LINK);
		
        return message;
    }
    
    protected override string MessageTw()
    {
        int score = PlayerPrefs.GetInt ("best_1", 0);

		string message = Localization.instance.Get ("Share");
		
		message = String.Format (message, score.ToString (),Config.GAME_LINK);
		
        return message;
    }
}
