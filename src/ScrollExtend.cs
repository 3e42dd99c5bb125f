/*
 * Drives an NGUI scroll list. Awake caches the panel, the scroll view and a grid at the child path
 * Stretch/Grid. Init anchors the panel to a mask and lays out the grid. Create puts items under
 * the grid and records them so ClearObjList and OnDestroy can destroy them. Reposition lays out
 * items added since the last layout.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollExtend : MonoBehaviour {
	
	private UIPanel m_panel;
	private UIScrollView m_scrollView;
	private UIGrid m_grid;
	private GameObject m_obj;
	
	private List<GameObject> m_objList;
	private UnityEngine.Object m_objPrefab;
	
	void Awake() {
		m_obj = gameObject;
		m_panel = m_obj.GetComponent<UIPanel>();
		
		m_scrollView = m_obj.GetComponent<UIScrollView>();
		m_grid = MGUtility.GetCompt<UIGrid>(m_obj, "Stretch/Grid");
	}
	
	public UIScrollView GetScroll
	{
		get{
			if(m_scrollView == null) m_scrollView = this.gameObject.GetComponent<UIScrollView>();
			return m_scrollView;
		}
	}
	
	public void ToStart()
	{
		// Springs the panel back to local position zero, adding a SpringPanel if none is there.
		SpringPanel sp = m_scrollView.GetComponent<SpringPanel>();
		if (sp == null) sp = m_scrollView.gameObject.AddComponent<SpringPanel>();
		sp.strength = 600f;
		sp.target = Vector3.zero;
		sp.enabled = true;
    }
	
	public void Init( Transform mask, int depth, 
					UIGrid.Arrangement arrangement, Vector2 cellOffset, int rowLimit, Vector2 offset, Vector2 anchorOffset) {
	
		// Resolves the same references as Awake, so Init still works if it runs before Awake.
		if(m_obj == null) m_obj = gameObject;
		if(m_panel == null) m_panel = m_obj.GetComponent<UIPanel>();
		if(m_scrollView == null) m_scrollView = m_obj.GetComponent<UIScrollView>();
		if(m_grid == null) m_grid = MGUtility.GetCompt<UIGrid>(m_obj, "Stretch/Grid");
		
		SetAnchorPoint(mask, anchorOffset);
		AddDepth(depth);
		// The grid is shifted right by offset.x plus anchorOffset.x and down by offset.y plus
		// anchorOffset.y. For example, mask (0,0), offset (10,5) and anchorOffset (2,3) give
		// (12,-8).
		m_grid.transform.localPosition = new Vector3(mask.localPosition.x + offset.x + anchorOffset.x, mask.localPosition.y - offset.y - anchorOffset.y, mask.localPosition.z);
		m_grid.arrangement = arrangement;
		m_grid.maxPerLine = rowLimit;
		
		m_scrollView.movement = (UIScrollView.Movement)arrangement;
		m_grid.cellWidth = cellOffset.x;
		m_grid.cellHeight = cellOffset.y;
		m_grid.Reposition();
	}
	
	public void AddDepth(int depth) {
		m_panel.depth += depth;
	}
	
	private void SetAnchorPoint(Transform mask, Vector2 anchorOffset) {
		// Each panel edge anchors to the mask's matching edge, inset by anchorOffset.
		m_panel.leftAnchor.Set(mask, 0f, anchorOffset.x);
		m_panel.rightAnchor.Set(mask, 1f, -anchorOffset.x);
		m_panel.bottomAnchor.Set(mask, 0f, anchorOffset.y);
		m_panel.topAnchor.Set(mask, 1f, -anchorOffset.y);
	}
	
	public GameObject Create(string path) {
		if(m_objList == null) {
			m_objList = new List<GameObject>();
		}
		
		// Only the first path is loaded. Later calls reuse that prefab whatever path they pass.
		if(m_objPrefab == null) {
			m_objPrefab = Resources.Load(path);
		}
		
		GameObject obj = Instantiate(m_objPrefab) as GameObject;
		MGUtility.Attach(m_grid.gameObject, obj);
		
		m_objList.Add(obj);
		return obj;
	}
	
	public GameObject Create(MBase c)
	{
		if(m_objList == null) {
			m_objList = new List<GameObject>();
		}
		MGUtility.Attach(m_grid.gameObject, c.CacheTransform.gameObject);
		m_objList.Add(c.CacheTransform.gameObject);
		return c.CacheTransform.gameObject;
	}
	
	public void Reposition() {
		m_grid.Reposition();
		NGUITools.SetDirty(m_grid);
	}
	
	public void ClearObjList() {
		
		if(m_objList != null) {
			for(int i = 0;i < m_objList.Count;i++) {
				
				if(m_objList[i] != null) {
					// Deactivated first because Destroy takes effect only at the end of the frame,
					// so the Reposition below already lays out without them.
					m_objList[i].gameObject.SetActive(false);
					
					Destroy(m_objList[i].gameObject);
				}
			}
			
			m_objList.Clear();
			m_objList = null;
		}
		Reposition();
	}
	
	void OnDestroy() {
		ClearObjList();
		m_objPrefab = null;
	}
}
