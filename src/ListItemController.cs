/*
 * Handles NGUI input for one list item and forwards drag start, drag end and taps to the owning
 * ListController. The SetData overloads are empty virtual hooks that subclasses fill with the
 * item's data.
 */
using UnityEngine;
using System;
using System.Collections;

public class ListItemController : MonoBehaviour
{
	protected ListController _listController;
	public ListController ListController{
		set{_listController = value;}
		get{return _listController;}
	}
	
	protected int _index;
	
	public int Index{
		set{_index = value;}
		get{return _index;}
	}
	
	private Vector2 _delta;
	private bool _isDrag;

	protected virtual void Awake()
	{
	}
	
	protected virtual void Start()
	{
	}
	
	protected virtual void OnDrag(Vector2 delta)
	{
		// onDragStart fires once per drag, on the first OnDrag after a press.
		if(!_isDrag){
			if(ListController.onDragStart != null)
				ListController.onDragStart(_index);
		}
		_isDrag = true;
		_delta += delta;
	}
	
	protected virtual void OnPress(bool pressed)
	{
		// Each press clears the accumulated movement, so only the current gesture decides the
		// direction.
		if(pressed) _delta = Vector2.zero;
		if(!pressed)
		{
			if(_isDrag){
				if(ListController.onDragEnd != null)
					ListController.onDragEnd(_index);
				_isDrag = false;
				// The accumulated delta picks the direction: negative x when horizontal, or
				// positive y when vertical, counts as up/left. ListController must already be set,
				// as CreateItem does.
				ListController.SetDisable(_index, ((ListController.direction == ListDirection.Horizontal && _delta.x < 0) || (ListController.direction == ListDirection.Vertical && _delta.y > 0)));
			}
		}
	}
	
	protected virtual void OnClick()
	{
		if(ListController.onItemTap != null)
			ListController.onItemTap(_index, gameObject);
	}
	
	public virtual void SetData()
	{
	}
	
	public virtual void SetData<T>(T param)
	{
	}
	
	public virtual void SetData(Hashtable hash)
	{
	}
}
