/*
 * A picker that lists every material unit the player holds, one grid per single unit, from which
 * up to five can be selected. OnEnable rebuilds the grids and clears the selection each time the
 * dialog opens, and SetSelItems can then mark grids matching items already placed in CailiaoGrid
 * slots. Clicks on grids that hold an item toggle their selection through SelectGrid.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CailiaoSelectDlg : MonoBehaviour {

	public TabPanel mBelongTo;
	public Button mCloseBtn;
	public Button mConfirmBnt;
	public GameObject mGridsRoot;

	List<GoodsGrid> mGoodsGrids = new List<GoodsGrid>();

	List<GoodsGrid> mSelGoodsGrids = new List<GoodsGrid>();

	/// <summary>
	/// SelectNumMax caps the selected grids; GridsNumMin is the least number of grids laid out,
	/// empty ones included.
	/// </summary>
	static int SelectNumMax = 5;
	static int GridsNumMin = 25;

	void Awake()
	{
        EventTriggerListener.Get(mCloseBtn.gameObject).onClick = OnCloseClick;
        EventTriggerListener.Get(mConfirmBnt.gameObject).onClick = OnConfirmClick;
	}

	/// <summary>
	/// Each slot claims the first matching grid not yet selected, so two slots holding the same
	/// material select two separate grids. This needs the grids OnEnable has built.
	/// </summary>
	public void SetSelItems(CailiaoGrid[] grids)
	{
		if (grids != null) {
			foreach(var p in grids) {
				if (p != null && p.GetItem() != null) {
					GoodsGrid gg = GetTargetGridByItem(p.GetItem());
					if (gg != null) {
						SelectGrid(gg);
					}
				}
			}
		}
	}

	void SelectGrid(GoodsGrid grid)
	{
		if (grid != null) {
			bool select = !grid.mSelected;
			if (select) {
				//由于原来选满了还会遍历效果灰掉的，所以现在对选满了做个特殊处理
				if (mSelGoodsGrids.Count < SelectNumMax) {
					grid.SetSelected(select);
					mSelGoodsGrids.Add(grid);
				}
			}
			else {
				grid.SetSelected(select);
				mSelGoodsGrids.Remove(grid);
			}
		}
	}

	GoodsGrid GetTargetGridByItem(Item item)
	{
		for (int i = 0; i < mGoodsGrids.Count; i++) {
			Item temp = mGoodsGrids[i].GetItem();
			if (temp != null && temp.EditId == item.EditId && !mGoodsGrids[i].mSelected) {
				return mGoodsGrids[i];
			}
		}
		return null;
	}

	void OnEnable()
	{
		mSelGoodsGrids.Clear();

		ClearAllGrids();
		List<Item> propsList = ToolUtility.GetAllPropsByType(ItemBigType.Cailiao, 1);
		List<Item> units = new List<Item>();
		foreach (var p in propsList) {
			DataProps dp = DataCache.GetPropsById(p.EditId);
			// Each stack is split into Number single-unit items, e.g. stacks of 4 and 3 give 7
			// units.
			for (int i = 0; i < p.Number; i++) {
				Item unit = new Item(dp);
				units.Add(unit);
			}
		}

		int unitCount = units.Count;
		int gridsCount = mGoodsGrids.Count;
		// At least 25 grids, more if there are more units; e.g. 7 units give 7 filled grids and 18
		// empty ones.
		int instCount = Mathf.Max(Mathf.Max(GridsNumMin, unitCount), gridsCount);
		GameObject gridPrefab = null;
		if (instCount > gridsCount) {
			gridPrefab = Resources.Load(Global.UIPrefabPath + "GoodsGrid") as GameObject;
		}
		for (int i = 0; i < instCount; i++) {
			if (i >= gridsCount) {
				if (gridPrefab != null) {
					GameObject newGrid = GameObject.Instantiate(gridPrefab);
					AddChild(newGrid);
					GoodsGrid grid = newGrid.GetComponent<GoodsGrid>();
					mGoodsGrids.Add(grid);
					if (i < unitCount) {
						grid.SetItem(units[i], i, gameObject, false, 1.0f, 0.2f);
					}
					else {
						grid.SetItem(null, i, gameObject, false, 1.0f, 0.2f);
					}
				}
			}
			else {
				if (i < unitCount) {
					mGoodsGrids[i].SetItem(units[i], i, gameObject, false, 1.0f, 0.2f);
				}
				else {
					mGoodsGrids[i].SetItem(null, i, gameObject, false, 1.0f, 0.2f);
				}
			}
		}
	}

	void ClearAllGrids()
	{
		foreach (var p in mGoodsGrids) {
			// DestroyImmediate removes the grids at once, before new ones are added under the same
			// root.
			GameObject.DestroyImmediate(p.gameObject);
		}
		mGoodsGrids.Clear();
	}

	void AddChild(GameObject grid)
	{
		RectTransform rt = grid.GetComponent<RectTransform>();
		rt.SetParent(mGridsRoot.GetComponent<RectTransform>());
		rt.anchoredPosition = new Vector2(0f, 0f);
		rt.localScale = Vector3.one;
		rt.localEulerAngles = Vector3.zero;
	}

	public void OnGoodsGridClick(GoodsGrid grid)
	{
		if (grid.GetItem() != null) {
			SelectGrid(grid);
		}
	}

	void OnConfirmClick(GameObject go)
	{
		// Closes only when an owner is set; nothing else happens on confirm.
		if (mBelongTo != null) {
			gameObject.SetActive(false);
		}
	}

	void OnCloseClick(GameObject go)
	{
        gameObject.SetActive(false);
	}
}
