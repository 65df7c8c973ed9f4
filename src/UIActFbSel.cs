/*
 * Stage selection window for one activity-dungeon type. Either InitData overload sets the type and
 * an optional target stage id before the window is shown. OnShow rebuilds the stage list from
 * DataCache, then focuses the target stage, or else the player's current step for that type, or
 * else the first entry. Focusing fills the drop grids from the stage's drop string and enables the
 * lineup button only for unlocked stages. StartFight loads the fight scene for the focused stage.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIActFbSel : UIWindow 
{
	public Sprite[] m_TitleSprite;
	public Image m_TitleIcon;
	public GameObject m_ItemRoot;
	public Button m_BuZhengBtn;
	public Text m_CountLeft;
	public GoodsGrid[] m_DropGrids;
    public Button m_CloseBtn;
	public HeroSelect m_HeroSelect;

	private List<ActFbSelItem> m_ItemList = new List<ActFbSelItem>();
	private ActFbSelItem m_CurSelItem;
	private FBType m_FbType;
    private int m_TargetId;

	public override void InitWindowOnAwake()
	{
		windowId = WindowID.WindowID_ActFbSel;
		windowType = WindowType.Normal;

		EventTriggerListener.Get(m_BuZhengBtn.gameObject).onClick = OnBuZhengClick;
        EventTriggerListener.Get(m_CloseBtn.gameObject).onClick = OnCloseClick;
	}

    void OnCloseClick(GameObject go)
    {
        AudioManager.Instance.PlayEffectAudio("close");
        // Closing goes back to the mode selection window.
        FunctionUtility.OpenUIActFbModeSel();
    }

	void OnBuZhengClick(GameObject go)
	{
		if(m_CurSelItem != null)
		{
			m_HeroSelect.gameObject.SetActive(true);
			m_HeroSelect.Display();
		}
		else
		{
            SystemTip.Instance.Display(Global.NoFbSelect);
		}
	}

	public void InitData(object data)
	{
		// Null data falls back to the Exp type with no target, so OnShow picks the player's
		// current step.
		if(data == null)
        {
            m_FbType = FBType.Exp;
            m_TargetId = 0;
            return;
        }
		
		UIActFbSelData mdata = data as UIActFbSelData;
		m_FbType = mdata.m_FbType;
        m_TargetId = mdata.m_FbId;
	}

    public void InitData(FBType type,int fbId)
    {
        m_FbType = type;
		m_TargetId = fbId;
    }

	void OnGUI()
	{
	}

	public override void OnShow()
	{
        AudioManager.Instance.PlayEffectAudio("select");
		m_HeroSelect.gameObject.SetActive(false);

		m_CurSelItem = null;
		foreach(ActFbSelItem it in m_ItemList)
		{
			DestroyImmediate(it.gameObject);
		}
		m_ItemList.Clear();

		SetTitle();
		DisplayGrid();

        // Example: a target of 0 for Gold uses the player's current Gold step; if that id is not
        // in the list either, the first entry is focused.
        if(m_TargetId <= 0)
        {
            // The resolved id is stored in m_TargetId, so a later OnShow without a new InitData
            // reuses it.
            m_TargetId = PlayerSelf.Instance.fbManager.GetFbStepByType(m_FbType);
        }
        ActFbSelItem item = m_ItemList.Find(s=>s.m_FbId == m_TargetId);
        if(item == null)
        {
            item = m_ItemList[0];
        }
		FocusItem(item);

		m_CountLeft.text = PlayerSelf.Instance.fbManager.GetCountByType(m_FbType) + "";

        GuideManagerNew.Instance.OnUIActive(name);
	}

	void DisplayGrid()
	{
		GameObject item = Resources.Load(Global.UIPrefabPath + "ActFbSelItem") as GameObject;

		List<int> allIds = DataCache.GetAllFubenIdByType(m_FbType);
		foreach(int id in allIds)
		{
			GameObject itemNew = GameObject.Instantiate(item);
			RectTransform rt = itemNew.GetComponent<RectTransform>();
			rt.SetParent(m_ItemRoot.GetComponent<RectTransform>());
			
			rt.anchoredPosition = Vector2.zero;
			rt.localScale = Vector3.one;
			rt.localEulerAngles = Vector3.zero;
			
			ActFbSelItem script = itemNew.GetComponent<ActFbSelItem>();
			m_ItemList.Add(script);
			script.SetItem(id,this.gameObject);
		}
	}

	void SetTitle()
	{
		switch(m_FbType)
		{
			case FBType.Exp:
			{
				m_TitleIcon.sprite = m_TitleSprite[0];
				break;
			}
			case FBType.Gold:
			{
				m_TitleIcon.sprite = m_TitleSprite[1];
				break;
			}
			case FBType.Equip:
			{
				m_TitleIcon.sprite = m_TitleSprite[2];
				break;
			}
		}
	}

	void FocusItem(ActFbSelItem it)
	{
		m_CurSelItem = it;

		foreach(ActFbSelItem item in m_ItemList)
		{
			item.SetFocus(item.m_FbId == it.m_FbId);
		}

		DataFuben fub = DataCache.GetFubenById(m_CurSelItem.m_FbId);

		List<Item> dropItems = new List<Item>();

		// Example: "1001,2;1002,1" gives item 1001 with count 2 and item 1002 with count 1; any
		// entry without two integer parts is skipped.
		string[] entries = fub.dropItems.Split(';');
		foreach(string s in entries)
		{
			string[] itemAndNums = s.Split(',');

			int itemId = 0;
			int itemNum = 1;

			if(itemAndNums != null && itemAndNums.Length >= 2 &&
				int.TryParse(itemAndNums[0],out itemId) && int.TryParse(itemAndNums[1],out itemNum))
			{
				DataProps prop = DataCache.GetPropsById(itemId);
				if(fub != null)
				{
					Item newItem = new Item(prop);
					newItem.Number = itemNum;
					dropItems.Add(newItem);
				}
			}
		}

		for(int i = 0;i < m_DropGrids.Length;i ++)
		{
			// Grids past the drop count are cleared before being hidden, so they keep no items
			// from a previous stage; drops past the grid count are not shown.
			if(i <= dropItems.Count - 1)
			{
				m_DropGrids[i].gameObject.SetActive(true);
				// A null owner means these grids send no click or press messages.
				m_DropGrids[i].SetItem(dropItems[i],i,null);
			}
			else
			{
                m_DropGrids[i].SetItem(null,i,null);
                m_DropGrids[i].gameObject.SetActive(false);
			}
		}

		// OnShow can focus a locked stage even though taps on locked entries are ignored, so this
		// line is what blocks the lineup button for it.
		m_BuZhengBtn.interactable = !it.m_Locked;
	}

	/// <summary>
	/// Reached from ActFbSelItem through SendMessage when an unlocked entry is tapped.
	/// </summary>
	public void ItemSelect(ActFbSelItem item)
	{
		FocusItem(item);
	}

	public void StartFight(HeroSelect script)
	{
		if(m_CurSelItem != null)
		{
			ToolUtility.ChangeScene(m_CurSelItem.m_FbId,Global.FightScene,"Loading");
		}
	}

}

public class UIActFbSelData
{
	public FBType m_FbType;
	public int m_FbId;
	
	public UIActFbSelData(FBType type,int id)
	{
		m_FbType = type;
		m_FbId = id;
	}
}
