using UnityEngine;

/// <summary>
/// One page of a paged list; pages count from 1.
/// </summary>
public class GroupItem : MonoBehaviour
{
	public int Page;
}
