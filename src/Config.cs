/*
 * Holds build-wide constants and static settings, plus string tables naming scenes and sound
 * clips. The const members are fixed at compile time. The static string fields can be reassigned
 * while the game runs. Combo builds a numbered combo clip name.
 */
using UnityEngine;

public class Config : MonoBehaviour
{
	// NEND ID
	public const int NEND_SPOT_ID = 0;
	public const string NEND_API_KEY = "YOUR_NEND_API_KEY";
	
	// ad-stir given id
    public const string ADSTIR_MEDIA_ID = "YOUR_ADSTIR_MEDIA_ID";
    public const int ADSTIR_SPOT_ID = 1;
	
	// Game Link
	public const string GAME_LINK = "Game link here!";
	
	public const string GAME_VERSION = "1.0.1";
	
	/// <summary>
	/// Static rather than const, so it can be changed at run time; it starts from SceneName.TOP
	/// when the type is first used.
	/// </summary>
	public static string FIRST_LOAD_SCENE = SceneName.TOP;
	
	/// <summary>
	/// Starts empty. ImagePicker saves to its own private constant of the same name, not to this
	/// field.
	/// </summary>
	public static string AVATAR_FILE_NAME = string.Empty;
}

public class SceneName
{
	/// <summary>
	/// These are mutable static strings, not constants, so any code can retarget a scene name.
	/// </summary>
	public static string BASE = "BaseScene";
	public static string TOP = "TopScene";
	public static string STAGE = "StageScene";
	public static string STAGE_DETAIL = "StageDetailWindow";
	public static string STAGE_CLEAR = "StageClearWindow";
	public static string STAGE_OVER = "StageOverWindow";
	public static string COLLECTION = "CollectionScene";
	public static string TUTORIAL = "TutorialWindow";
	public static string SHOP = "ShopScene";
	public static string GAME = "GameScene";
	public static string GAME_PAUSE = "GamePauseWindow";
	public static string QUIT_PROMP = "QuitWindow";
}

public class SoundName
{
	public static string BGM_TOP = "bgm_top";
	public static string BGM_GAME = "bgm_game";
	
	public static string SE_SELECT 			= "select";
	public static string SE_BACK   			= "back";
	public static string SE_CANCEL 			= "cancel";
	public static string SE_COLLECTION_SELECT = "collection_select";
	public static string SE_BONUS			= "eat_bonus";
	public static string SE_GAME_OVER		= "game_over";
	public static string SE_GOLDEN_BALL		= "golden_ball";
	public static string SE_HIT_EGG			= "hit_egg";
	public static string SE_PEEL_EGG		= "peel_egg";
	public static string SE_BREAK_EGG		= "break_egg";
	public static string SE_STAGE_CLEAR		= "stage_clear";
	public static string SE_SUPER_NOVA		= "super_nova";
	
	/// <summary>
	/// Numbers below 10 get a leading zero so every name has two digits: 3 gives "combo_03", 12
	/// gives "combo_12".
	/// </summary>
	public static string Combo(int i) {
		if (i < 10) {
			return "combo_0" + i;
		} else {
			return "combo_" + i;	
		}
	}
}
