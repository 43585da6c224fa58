using UnityEngine;

public static class Ultility
{
	public static GameObject Instantiate(GameObject original)
	{
		return (GameObject)Object.Instantiate(original);
	}

	/// <summary>
	/// The component T on the direct child of that name.
	/// </summary>
	public static T GetComponentAtChild<T>(GameObject parent, string childName) where T : Component
	{
		return parent.transform.Find(childName).GetComponent<T>();
	}

	public static GameObject GetChildAt(GameObject parent, int index)
	{
		return parent.transform.GetChild(index).gameObject;
	}

	public static GameObject GetChild(GameObject parent, string childName)
	{
		return parent.transform.Find(childName).gameObject;
	}

	public static void DeleteChild(GameObject parent, string childName)
	{
		Transform child = parent.transform.Find(childName);
		if(child != null) {
			Object.Destroy(child.gameObject);
		}
	}

	/// <summary>
	/// Texture name of a konchi's head or body: the id in three digits, e.g. 7 gives "007".
	/// </summary>
	public static string GetSpriteName(int id)
	{
		return id.ToString("000");
	}
}
