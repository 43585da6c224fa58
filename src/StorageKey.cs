using UnityEngine;

/// <summary>
/// Renaming these keys loses the choices already saved under them.
/// </summary>
public class StorageKey {
    /// <summary>
    /// PlayerPrefs에 담을 Key 값들
    /// </summary>
    public const string USE_BGM = "USE_BGM";
    public const string USE_SE = "USE_SE";
    public const string USE_PUSH = "USE_PUSH";
}
