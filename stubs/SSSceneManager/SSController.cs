// Stand-in for the SS scene manager's SSController: the controller on a scene's root, told when it is set, shown and backed out of.
using UnityEngine;

public enum SceneShowPattern
{
	Normal,
}

public class SSController : MonoBehaviour
{
	bool m_IsCache = true;

	// Cached scenes are only deactivated when left, and shown again later.
	public bool IsCache
	{
		get { return m_IsCache; }
		set { m_IsCache = value; }
	}

	public virtual void Awake()
	{
	}

	public virtual void OnEnable()
	{
	}

	public virtual void OnSet(object data)
	{
	}

	public virtual void OnShow()
	{
	}

	public virtual void OnKeyBack()
	{
		SSSceneManager.Instance.Close(false);
	}

	public virtual void OnFocusBack()
	{
	}
}
