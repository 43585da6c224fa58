using UnityEngine;
using System;

public class PlayerPrefsData : MonoBehaviour {

    /// <summary>
    /// PlayerPrefs에서 BGM 사용여부 추출
    /// </summary>
    /// <returns>BGM 사용 ? True : False</returns>
    public static string GetUseBGM()
    {
        // Returns the raw string; callers compare it themselves.
        return PlayerPrefs.GetString(StorageKey.USE_BGM, "true");
    }

    /// <summary>
    /// PlayerPrefs에 BGM 사용여부 설정
    /// </summary>
    public static void SetUseBGM(bool isPlay)
    {
        // Saved as bool.ToString(), which gives "True" or "False".
        PlayerPrefs.SetString(StorageKey.USE_BGM, isPlay.ToString());
    }

    /// <summary>
    /// PlayerPrefs에서 SE 사용여부 추출
    /// </summary>
    /// <returns>SE 사용 ? True : False</returns>
    public static string GetUseSE()
    {
        return PlayerPrefs.GetString(StorageKey.USE_SE, "true");
    }
    /// <summary>
    /// PlayerPrefs에 SE 사용여부 설정
    /// </summary>
    public static void SetUseSE(bool isPlay)
    {
        PlayerPrefs.SetString(StorageKey.USE_SE, isPlay.ToString());
    }

    /// <summary>
    /// Push사용 여부 설정
    /// </summary>
    public static bool GetUsePush()
    {
        string isVal = PlayerPrefs.GetString(StorageKey.USE_PUSH, "false");
        // Convert.ToBoolean ignores case but throws FormatException if the saved text is not a
        // boolean.
        return Convert.ToBoolean(isVal);
    }
    public static void setUsePush(bool isPush)
    {
        PlayerPrefs.SetString(StorageKey.USE_PUSH, isPush.ToString());
    }
}
