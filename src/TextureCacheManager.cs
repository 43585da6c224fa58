/*
 * Caches sprites loaded from Resources by path, so each path is loaded at most once. Start must
 * run before GetSprite, because it creates the shared dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextureCacheManager : MonoBehaviour {

    private static Dictionary<string, Sprite> m_Dict;
    private static TextureCacheManager m_Instance;
    public static TextureCacheManager Instance
    {
        get
        {
            return m_Instance;
        }
    }

    void Start () {
        m_Dict = new Dictionary<string, Sprite>();
        m_Instance = this;
	}
	
    public Sprite GetSprite(string path)
    {
        Sprite o;
        if (m_Dict.TryGetValue(path, out o))
        {
            return o;
        }

        o = Resources.Load<Sprite>(path);
        // The load result is cached even when it is null, so later calls return the same result.
        m_Dict.Add(path, o);

        return o;
    }

}
