/*
 * Lazily gives one instance of T. It checks a cache keyed by the type name, then searches the
 * scene, then creates a new GameObject kept across scene loads, and caches the result. Exceptions
 * are logged, and whatever was found so far is returned. Static fields exist once per closed
 * generic type, so each T has its own table.
 */
using UnityEngine;
using System.Collections;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static Hashtable _instances = new Hashtable();

	public static T Instance {
		get {
            T ret = null;

            try
            {
			    ret = (T)_instances[typeof(T).Name];
			    // The comparison uses Unity's equality, so a cached object that has been destroyed
			    // counts as null and is looked up again.
			    if (ret != null)
			    {
				    return ret;
			    }
			
			    ret = (T)FindObjectOfType(typeof(T));
			
			    if (ret == null)
			    {
				    GameObject GO = new GameObject(typeof(T).Name);
				    ret = GO.AddComponent<T>();
				    DontDestroyOnLoad(GO);
			    }
			
			    if (ret != null)
			    {
				    _instances[typeof(T).Name] = ret;
			    }
            }
            catch (System.Exception e)
            {
                Debug.Log(e.ToString());
            }
			
			return ret;
		}
	}
}
