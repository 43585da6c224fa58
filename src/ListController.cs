/*
 * Runs an NGUI scrolling list: it clones an item prefab itemNum times into a UITable under a
 * clipped UIPanel with a UIScrollView. In DisableUpAndDown mode it keeps active only a window of
 * items around the visible area. An Init overload picks the data source. StartInit then measures
 * the prefab through TableManager's static state, computes offsets, sets clipping and starts
 * CreateItem, which places items one per delay. Each ListItemController reports the end of a drag
 * through SetDisable. MoveUpLeft and MoveDownright spring the panel by moveOffset and recompute
 * the window. TableManager's values belong to whichever list last called Init.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ListController : MonoBehaviour
{
	public GameObject topLeft;
	public GameObject bottomRight;
	public GameObject item;
	
	public UIDrawCall.Clipping clipping;
	public Vector2 clipSoftness;
	public int columns;
	public int rows;
	public int itemNum;
	public Vector2 itemPadding;
	public float delayCreateTime;
	/// <summary>
	/// Must carry a Camera component; Awake reads it unconditionally.
	/// </summary>
	public GameObject camera;
	
	public ListType listType;
	
	public Action<int> onDragStart;
	public Action<int> onDragEnd;
	public Action onAllItemCreated;
	public Action<GameObject> onOneItemCreated;
	public Action<int, GameObject> onItemTap;
	
	public ListDirection direction;
	/// <summary>
	/// Distance in local units for each MoveUpLeft or MoveDownright step.
	/// </summary>
	public float moveOffset;
	
	private UIPanel _uiPanel;
	private Transform _trans;
	private UIScrollView _draggablePanel;
	private UITable _uiTable;
	private Transform _tableTrans;
	private Camera _camera;
	
	private int _firstActiveItem;
	/// <summary>
	/// Bounds of the range of table children currently active. Disable toggles only children that
	/// enter or leave this range.
	/// </summary>
	private int _lastActiveItem;
	private int _rowOffset;
	private int _colOffset;
	/// <summary>
	/// Size of the active window in items, computed in StartInit; see the example there.
	/// </summary>
	private int _offset;
	private int _createdNum;
	/// <summary>
	/// Base position for MoveUpdate, which adds its offset to this value rather than to the current
	/// position.
	/// </summary>
	private Vector3 _beforeMovePos;
	
	private Transform _topLeftTrans;
	private Transform _bottomRightTrans;
	
	/// <summary>
	/// Scroll distance past which MoveUpLeft stops. It is the item step times the whole number of
	/// columns (or rows); for example, itemNum 10 with rows 3 counts 3 columns.
	/// </summary>
	private float _listLength;
	
	public enum DataType
	{
		None = 0, List, Hash
	}
	
	private DataType _dataType;
	
	private Hashtable _hashData;
	
	/// <summary>
	/// camera, topLeft and bottomRight must be assigned in the inspector, or Awake throws.
	/// </summary>
	protected virtual void Awake()
	{
		_camera = camera.GetComponent<Camera>();
		_trans = transform;
		_topLeftTrans = topLeft.transform;
		_bottomRightTrans = bottomRight.transform;
		
		_hashData = new Hashtable();
	}
	
	public virtual void Init(int itemCount)
	{
		_dataType = DataType.None;
		// No-data mode: each item later gets SetData() with no argument.
		StartInit<object>(null);
	}
	
	public virtual void Init<T>(int itemCount, List<T> data = null)
	{
		_dataType = DataType.List;
		// List mode: item i gets data[i] only while the list is long enough; later items get no
		// SetData call.
		StartInit(data);
	}
	
	public virtual void Init(int itemCount, Hashtable data)
	{
		_dataType = DataType.Hash;
		// Hash mode: every item receives this same Hashtable.
		_hashData = data;
		StartInit<object>(null);
	}
	
	protected virtual void StartInit<T>(List<T> data = null)
	{
		// Without the prefab and both corner markers, nothing is built and no creation coroutine
		// starts.
		if(item != null && topLeft != null && bottomRight != null)
		{
			_uiPanel = GetComponent<UIPanel>();
			if(_uiPanel == null){
				_uiPanel = gameObject.AddComponent<UIPanel>();
			}
			
			// A temporary clone is measured and destroyed; TableManager keeps the bounds it
			// measured.
			GameObject i = Instantiate(item) as GameObject;
			TableManager.Init(i, columns, rows, itemNum, _trans, _uiPanel);
			Destroy(i);
			
			_rowOffset = TableManager.GetRowOffset(itemPadding.y, topLeft.transform.localPosition, bottomRight.transform.localPosition);
			_colOffset = TableManager.GetColOffset(itemPadding.x, topLeft.transform.localPosition, bottomRight.transform.localPosition);
			
			// Counts two screens' worth of items along the scroll axis. Example: width 960, item
			// max.x 100 and padding 20 give 960/240 = 4 columns; with rows 2, _offset = 4*2*2 =
			// 16.
			_offset = ((direction == ListDirection.Horizontal) ? _colOffset : _rowOffset)*2*((direction == ListDirection.Horizontal) ? rows : columns);

			if(direction == ListDirection.Horizontal){
				_listLength = (TableManager.GetItemBounds().max.x+itemPadding.x)*2*((itemNum/rows));
			}else{
				_listLength = (TableManager.GetItemBounds().max.y+itemPadding.y)*2*((itemNum/columns));
			}
			
			_draggablePanel = GetComponent<UIScrollView>();
			if(_draggablePanel == null){
				_draggablePanel = gameObject.AddComponent<UIScrollView>();
			}
			
			GameObject tableObj = new GameObject("Table");
			_uiTable = tableObj.AddComponent<UITable>();
			tableObj.transform.parent = _trans;
			tableObj.transform.localScale = Vector3.one;
			_tableTrans = tableObj.transform;

			_uiPanel.depth = 100;
			_uiPanel.clipping = clipping;
			
			Vector3 topLeftPos = topLeft.transform.localPosition;
			Vector3 bottomRightPos = bottomRight.transform.localPosition;
			// Centre is the midpoint of the corners and size is their distance: topLeft (-200,150)
			// and bottomRight (200,-150) give (0,0,400,300).
			_uiPanel.clipRange = new Vector4((topLeftPos.x+bottomRightPos.x)/2, (topLeftPos.y+bottomRightPos.y)/2, Mathf.Abs(topLeftPos.x-bottomRightPos.x) , Mathf.Abs(topLeftPos.y-bottomRightPos.y));
			if(_uiPanel.clipping == UIDrawCall.Clipping.SoftClip)
			{
				_uiPanel.clipSoftness = clipSoftness;
			}
			
			_uiTable.columns = columns;
			tableObj.transform.localPosition = topLeft.transform.localPosition;
			_uiTable.padding = itemPadding;
			
			StartCoroutine(CreateItem<T>(data));
		}
	}
	
	protected virtual IEnumerator CreateItem<T>(List<T> data = null)
	{
		// Waits for the end of the frame so layout set up in StartInit is in place before the
		// first item is positioned.
		yield return new WaitForEndOfFrame();
		for(int i=0; i<itemNum; i++)
		{
			GameObject itemClone = Instantiate(item) as GameObject;
			
			// Items start invisible at scale zero until the per-item step below shows them.
			itemClone.transform.localScale = Vector3.zero;
			itemClone.name = "Item" + i;
			itemClone.transform.parent = _tableTrans;
			itemClone.transform.localPosition = TableManager.GetItemPos(item, i, itemPadding, _uiTable.direction, direction);
			
			ListItemController itemController = itemClone.GetComponent<ListItemController>();
			if(itemController == null){
				itemController = itemClone.AddComponent<ListItemController>();
			}
			
			itemController.Index = i;
			itemController.ListController = this;
			
			if(_dataType == DataType.None)
			{
				itemController.SetData();
			}
			else if(_dataType == DataType.List)
			{
				if(data != null && data.Count > i)
				{
					itemController.SetData(data[i]);
				}
			}
			else if(_dataType == DataType.Hash)
			{
				itemController.SetData(_hashData);
			}
			
			yield return new WaitForSeconds(delayCreateTime);
			
			// When onOneItemCreated is set, it decides how the item appears; the item stays at
			// scale zero unless that callback changes it.
			if(onOneItemCreated != null){
				onOneItemCreated(itemClone);
			}else{
				itemClone.transform.localScale = Vector3.one;
			}
			
			// Example with _offset 16: items 0 to 16 stay active and 17 onward start inactive.
			// _firstActiveItem keeps its default of 0.
			if(listType == ListType.DisableUpAndDown && i > _offset){
				itemClone.SetActive(false);
			}
			else if(_lastActiveItem < i){
				_lastActiveItem = i;
			}
			
			// Holds the last created index, not a count; after the loop it equals itemNum-1.
			// SetDisable uses it as its upper clamp.
			_createdNum = i;
		}
		
		if(onAllItemCreated != null){
			onAllItemCreated();
		}
	}
	
	/// <summary>
	/// Builds an uneven window, 2*_offset items ahead in the drag direction and _offset behind,
	/// clamped to 0.._createdNum. Example: index 20, _offset 16, dragUpLeft gives top 4 and bot 52,
	/// which becomes 29 when _createdNum is 29.
	/// </summary>
	public virtual void SetDisable(int index, bool dragUpLeft)
	{
		if(listType == ListType.DisableUpAndDown)
		{
			int top,bot;
			if(dragUpLeft)
			{
				top = index - _offset;
				if(top < 0) top = 0;
				
				bot = index + _offset*2;
				if(bot >= _createdNum) bot = _createdNum;
			}
			else
			{
				top = index - _offset*2;
				if(top < 0) top = 0;
				
				
				bot = index + _offset;
				if(bot >= _createdNum) bot = _createdNum;
			}
			
			Disable(top, bot);
		}
	}
	
	public virtual void SetDisable(bool dragUpLeft)
	{
		if(listType == ListType.DisableUpAndDown)
		{
			if(direction == ListDirection.Horizontal){
				// Converts the panel offset plus half the view width into a column count, then
				// into that column's first item index. Example: x -480, half width 200, step 240
				// give (680/240) = 2, and with rows 2 the index is 4.
				int c = (int)((Math.Abs(_trans.localPosition.x)+Math.Abs((_topLeftTrans.localPosition.x-_bottomRightTrans.localPosition.x)/2))/((TableManager.GetItemBounds().max.x+itemPadding.x)*2))*rows;
				if(c >= itemNum) c = itemNum-1;
				SetDisable(c, dragUpLeft);
			}else{
				int r = (int)((Math.Abs(_trans.localPosition.y) + Math.Abs((_topLeftTrans.localPosition.y-_bottomRightTrans.localPosition.y)/2)) /((TableManager.GetItemBounds().max.y+itemPadding.y)*2))*columns;
				if(r >= itemNum) r = itemNum-1;
				SetDisable(r, dragUpLeft);
			}
		}
	}
	
	/// <summary>
	/// Child order matches item index because CreateItem parents items in order, so GetChild(i) is
	/// item i. bot must stay below the child count.
	/// </summary>
	public virtual void Disable(int top, int bot)
	{
		if(top > _firstActiveItem)
		{
			for(int i=_firstActiveItem; i<top; i++)
			{
				_tableTrans.GetChild(i).gameObject.SetActive(false);
			}
			_firstActiveItem = top;
		}
		else if(top < _firstActiveItem)
		{
			for(int i=top; i<_firstActiveItem; i++)
			{
				_tableTrans.GetChild(i).gameObject.SetActive(true);
			}
			_firstActiveItem = top;
		}
		
		if(bot > _lastActiveItem)
		{
			for(int i=_lastActiveItem+1; i<=bot; i++)
			{
				_tableTrans.GetChild(i).gameObject.SetActive(true);
			}
			_lastActiveItem = bot;
		}
		else if(bot < _lastActiveItem)
		{
			for(int i=bot+1; i<=_lastActiveItem; i++)
			{
				_tableTrans.GetChild(i).gameObject.SetActive(false);
			}
			_lastActiveItem = bot;
		}
	}
	
	public void MoveUpLeft()
	{
		// The panel's x goes negative when scrolling left and its y positive when scrolling up, so
		// these checks stop movement past the list end.
		if((direction == ListDirection.Horizontal && -_trans.localPosition.x > _listLength) || (direction == ListDirection.Vertical && _trans.localPosition.y > _listLength))
		{
			return;
		}
		
		// The window is widened toward the move before the spring starts, so items coming into
		// view are already active.
		SetDisable(true);
		
		Vector3 moveVec;
		if(direction == ListDirection.Horizontal){
			moveVec = new Vector3(-moveOffset,0,0);
		}else{
			moveVec = new Vector3(0,moveOffset,0);
		}
		
		SpringPanel result = SpringPanel.Begin(this.gameObject, transform.localPosition+moveVec, 13f);
		// After the spring settles, the panel is pulled back inside its bounds and the window is
		// recomputed as for a down/right drag.
		result.onFinished = () => { _draggablePanel.RestrictWithinBounds(false); SetDisable(false); };
	}
	
	public void MoveDownright()
	{
		// Stops at the start of the list: x above 0, or y below minus the vertical padding.
		if((direction == ListDirection.Horizontal && _trans.localPosition.x > 0) || (direction == ListDirection.Vertical && _trans.localPosition.y < -itemPadding.y))
		{
			return;
		}
		
		SetDisable(false);
		
		Vector3 moveVec;
		if(direction == ListDirection.Horizontal){
			moveVec = new Vector3(moveOffset,0,0);
		}else{
			moveVec = new Vector3(0,-moveOffset,0);
		}
		
		SpringPanel result = SpringPanel.Begin(this.gameObject, transform.localPosition+moveVec, 13f);
		result.onFinished = () => { _draggablePanel.RestrictWithinBounds(false); SetDisable(false); };
	}
	
	/// <summary>
	/// The sign is chosen so that a positive val moves the same way as MoveUpLeft.
	/// </summary>
	public void MoveUpdate(float val)
	{
		Vector3 result;
		if(direction == ListDirection.Horizontal){
			result = new Vector3(-val,0,0);
		}else{
			result = new Vector3(0,val,0);
		}
		_trans.localPosition = _beforeMovePos+result;
	}
}
