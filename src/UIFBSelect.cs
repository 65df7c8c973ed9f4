/*
 * Chapter-paged stage picker: one chapter's stages are laid out as a grid of SelectItem cells, and
 * one cell is kept selected. Selecting a cell fills the description, drop slots and star
 * conditions, and turns the fight button on only for unlocked stages. OnShow reads the stage id
 * stored by InitData, falls back to the current progress stage, rebuilds that stage's chapter and
 * selects it. The arrows change mCurChapter, rebuild the grid and reselect. The fight button opens
 * the hero picker, which later calls StartFight to load the battle scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIFBSelect : UIWindow
{
    /// <summary>
    /// Grid cell size in pixels; ColGap and RowGap are the horizontal and vertical gaps. Cell 5 (row 1,
    /// column 1) sits at x = 278, y = -152.
    /// </summary>
    private const int ItemWidth = 248;
    private const int ItemHeight = 142;
    private const int ColGap = 30;

    private const int RowGap = 10;

    //每行数量
    private const int ColCount = 4;

    public Sprite[] mChapterSprites;     //章节图片列表

    public Image mChapterIcon;          //章节图片

    public Button mArrowLeft;

    public Button mArrowRight;

    public Sprite[] mDegreeSprites;     //星级贴图列表

    public Button mCloseBtn;

    public Button mFightBtn;        //进入战斗按钮

    public Image mFightBtnIcon;

    public ScrollRect mScrollRect; 

    public GameObject mItemRoot;    //遍历所有副本

    public GameObject mChuzhanRoot;   //所有出战武将父对象

    public Text mFubenDes;          //副本信息

    public GoodsGrid[] mDropGrids;  //副本掉落
    
    public Text mFightPointNeed;    //副本战斗力需求

    public Text mFightPointNow;     //当前拥有战斗力

    /// <summary>
    /// Cells of the chapter on screen, in layout order; a cell's position in this list matches the
    /// index handed to its SetItem. DisplayGrids rebuilds it.
    /// </summary>
    private List<SelectItem> mSelectGrids = new List<SelectItem>();

    private List<ChuzhanItemNew> mChuzhanList = new List<ChuzhanItemNew>();

    private List<ChuzhanItemNew> mSelectedList = new List<ChuzhanItemNew>();


    public HeroSelect mHeroSelect;

	public GameObject[] m_Stars;
	public Text[] m_StarConditions;
	
	/// <summary>
	/// Set in InitWindowOnAwake, so it refers to the last instance that awoke.
	/// </summary>
	public static UIFBSelect Instance
    {
        get; private set;
    }

    /// <summary>
    /// Buttons are wired through EventTriggerListener rather than Button.onClick.
    /// </summary>
    public override void InitWindowOnAwake()
    {
        Instance = this;
        windowId = WindowID.WindowID_FBSelect;
        windowType = WindowType.Normal;
        EventTriggerListener.Get(mCloseBtn.gameObject).onClick = OnCloseClick;
        EventTriggerListener.Get(mFightBtn.gameObject).onClick = OnFightClick;
        EventTriggerListener.Get(mArrowLeft.gameObject).onClick = OnArrowLeft;
        EventTriggerListener.Get(mArrowRight.gameObject).onClick = OnArrowRight;
    }

    private static int ChuzhanNumMax = 1;

    /// <summary>
    /// Null until a cell is selected, and reset by each OnShow.
    /// </summary>
    private SelectItem mCurSelectedItem;

	
	//Test开启下一关
	void OnGUI()
	{
		// Debug path, shown only when Global.OpenNextSwitch is set. It marks the current progress
		// stage as passed, then reads NormalStepId again so that it reflects whatever PassedFuben
		// changed. It then jumps to that stage's chapter and selects it.
		if (Global.OpenNextSwitch == false)
			return;
		if (GUI.Button(new Rect(10, 10, 100, 60), "开启下一关"))
		{
			GameBrain.Instance.PassedFuben (PlayerSelf.Instance.fbManager.NormalStepId);
			int normalStepId = PlayerSelf.Instance.fbManager.NormalStepId;
			mCurChapter = PlayerSelf.Instance.fbManager.GetTargetChapter (normalStepId);
			DisplayGrids(mCurChapter);
			foreach (var item in mSelectGrids) 
			{
				if(item.GetFbId() == normalStepId)
				{
					SetItemSelected(item);
					break;
				}
			}
			//刷新出站武将
			mHeroSelect.gameObject.SetActive(false);
		}
	}

    /// <summary>
    /// Only the chapter on screen is searched, so a stage from another chapter gives null.
    /// </summary>
    public GameObject GetTargetFbObj(int fbId)
    {
        foreach (var item in mSelectGrids)
        {
            if(item.GetFbId() == fbId)
            {
                return item.mTouch.gameObject;
            }
        }
        return null;
    }
	/// <summary>
	/// Stage requested through InitData; 0 means no request.
	/// </summary>
	int m_TargetFbId;
    private void OnCloseClick(GameObject go)
    {
        AudioManager.Instance.PlayEffectAudio("close");
        UIWindowManager.Instance.HideUIWindow(WindowID.WindowID_FBSelect);
    }

    //进入战斗
    private void OnFightClick(GameObject go)
    {
        // Clicks come through EventTriggerListener, so the Button's interactable flag, cleared for
        // locked stages, is checked here by hand.
        if(!mFightBtn.interactable)
        {
            return;
        }
        if (mCurSelectedItem != null)
        {
            // Only the hero picker opens here; the battle starts when the picker calls StartFight.
            mHeroSelect.gameObject.SetActive(true);
			mHeroSelect.Display();
            return;
        }
        else
        {
            SystemTip.Instance.Display(Global.NoFbSelect, 2);
        }
        
    }

    /// <summary>
    /// Gives 0 when nothing is selected.
    /// </summary>
    public int GetSelectedFbId()
    {
        if(mCurSelectedItem != null)
        {
            return mCurSelectedItem.GetFbId();
        }
        return 0;
    }

    //左箭头
    private void OnArrowLeft(GameObject go)
    {
        // Chapters count from 0.
        if(mCurChapter > 0)
        {
            mCurChapter--;
            DisplayGrids(mCurChapter);
            Select();
        }
    }


    private void OnArrowRight(GameObject go)
    {
        int maxChapter = PlayerSelf.Instance.fbManager.GetMaxChapter();
        // GetMaxChapter is an inclusive upper bound, the same bound DisplayGrids uses for the
        // right arrow.
        if (mCurChapter < maxChapter)
        {
            mCurChapter++;
            DisplayGrids(mCurChapter);
            Select();
        }
    }

    /// <summary>
    /// On the chapter holding current progress, the progress stage is selected. On any other
    /// chapter the first cell is selected, which needs at least one cell in mSelectGrids.
    /// </summary>
    private void Select()   //翻页
    {
        int latestChapter = PlayerSelf.Instance.fbManager.GetLatestChapter();
        if (mCurChapter == latestChapter)
        {
            foreach (var item in mSelectGrids)
            {
                if(item.GetFbId() == PlayerSelf.Instance.fbManager.NormalStepId)
                {
                    SetItemSelected(item);
                    break;
                }
            }
        }
        else
        {
            SetItemSelected(mSelectGrids[0]);
        }
    }

    //设置前置副本
    public void InitData(object data)
    {
		// A non-null data must be a boxed int; null clears the request.
		if(data != null)
		{
            m_TargetFbId = (int)data;
		}
		else
		{
            m_TargetFbId = 0;
		}
    }

    private int mCurChapter = 0;

    public override void OnShow()
	{
        AudioManager.Instance.PlayEffectAudio("select");

        mCurSelectedItem = null;

        int targetFbId = m_TargetFbId;
        
        // A locked or missing request falls back to the progress stage. For example, asking for a
        // locked stage selects NormalStepId instead.
        if (m_TargetFbId > 0)
        {
            FubenManagerNew.FBState state = PlayerSelf.Instance.fbManager.GetTargetState(m_TargetFbId);
            if (state == FubenManagerNew.FBState.Lock)
            {
                targetFbId = PlayerSelf.Instance.fbManager.NormalStepId;
            }
        }
        else
		{
            targetFbId = PlayerSelf.Instance.fbManager.NormalStepId;
		}
        mCurChapter = PlayerSelf.Instance.fbManager.GetTargetChapter(targetFbId);
		DisplayGrids(mCurChapter);
        // If no cell matches, no cell is selected and mCurSelectedItem stays null, so the fight
        // button only shows the no-stage tip.
        foreach (var item in mSelectGrids)
        {
            if (item.GetFbId() == targetFbId)
            {
                SetItemSelected(item);
                break;
            }
        }

		//刷新出站武将
		mHeroSelect.gameObject.SetActive(false);

		GuideManagerNew.Instance.OnUIActive(this.name);
	}

    private void SetChapter(int chapter)
    {
        // The chapter number indexes mChapterSprites directly, so it needs a sprite for every
        // chapter from 0 to the maximum.
        mChapterIcon.sprite = mChapterSprites[chapter];
        mChapterIcon.SetNativeSize();
    }

    /// <summary>
    /// Old cells are destroyed, and the prefab is loaded on every call. Cells are placed row by
    /// row, ColCount to a row: x grows right and y grows downward as negative values. For example,
    /// stage 6 falls in column 2, row 1, at x = 556, y = -152. The arrows are set from mCurChapter
    /// rather than the argument, so callers assign mCurChapter first.
    /// </summary>
    private void DisplayGrids(int targetChapter)
    {
        SetChapter(targetChapter);
        ClearAllGrids();
        GameObject gridItem = Resources.Load(Global.UIPrefabPath + "SelectItem") as GameObject;
        // If the prefab fails to load, the grid stays empty.
        if (gridItem != null)
        {
            List<int> fubenList = DataCache.GetAllFubenIdByChapter(targetChapter);
            int number = 0;
            foreach (var item in fubenList)
            {
                int col = number % ColCount;
                int row = number / ColCount;

                int x = col * (ItemWidth + ColGap);
                int y = 0 - row * (ItemHeight + RowGap);

                GameObject gridObj = GameObject.Instantiate(gridItem);
                AddChildGrid(gridObj, mItemRoot, x, y);
                SelectItem script = gridObj.GetComponent<SelectItem>();
                mSelectGrids.Add(script);
                // number is the cell's layout index, read back with GetIndex when SetItemSelected
                // works out the row.
                script.SetItem(item, number, base.gameObject);
                number++;
            }
        }
        
        mArrowLeft.gameObject.SetActive(mCurChapter > 0);
        int maxChapter = PlayerSelf.Instance.fbManager.GetMaxChapter();
        mArrowRight.gameObject.SetActive(mCurChapter < maxChapter);
    }

    //添加子对象
    private void AddChildGrid(GameObject grid, GameObject parent, int x, int y)
    {
        // SetParent with one argument keeps the world transform, so scale and rotation are reset
        // afterwards to the parent's local space.
        RectTransform gridRect = grid.GetComponent<RectTransform>();
        gridRect.SetParent(parent.GetComponent<RectTransform>());
        gridRect.anchoredPosition = new Vector2(x, y);
        gridRect.localScale = Vector3.one;
        gridRect.localEulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Sums FightPoint over GetPartnersForFight(false); a null or empty list gives 0.
    /// </summary>
    private int CalculateTotalFightPoint()
    {
        int ret = 0;
        List<PartnerInfo> parInfoList = PlayerSelf.Instance.GetPartnersForFight(false);
        if(parInfoList != null)
        {
            foreach (var par in parInfoList)
            {
                ret += par.FightPoint;
            }
        }
        return ret;
    }

    //显示副本说明
    private void DisplayDetail()
    {
        // dropItems holds "id,count" pairs separated by ';'. An entry that does not parse, or
        // whose props id is unknown, is skipped. For example, "1001,2;x;1002,1" yields two items,
        // if both ids exist.
        if(mCurSelectedItem != null)
        {
            DataFuben data = DataCache.GetFubenById(mCurSelectedItem.GetFbId());
            if (data != null)
            {
                mFubenDes.text = data.des;

                List<Item> itemList = new List<Item>();
                string[] entries = data.dropItems.Split(';');
                foreach (var entry in entries)
                {
                    string[] idAndCount = entry.Split(',');
                    int propsId = 0, count = 1;
                    if (idAndCount != null && idAndCount.Length >= 2 && int.TryParse(idAndCount[0], out propsId) && int.TryParse(idAndCount[1], out count))
                    {
                        DataProps props = DataCache.GetPropsById(propsId);
                        if (props != null)
                        {
                            Item item = new Item(props);
                            item.Number = count;
                            itemList.Add(item);
                        }
                    }
                }
                // The first itemList.Count slots are filled and shown, and the rest are cleared
                // and hidden; items beyond the slot count are not shown.
                for (int i = 0; i < mDropGrids.Length; ++i)
                {
                    if (i <= itemList.Count - 1)
                    {
                        mDropGrids[i].gameObject.SetActive(true);
                        mDropGrids[i].SetItem(itemList[i], i, null);
                    }
                    else
                    {
                        mDropGrids[i].SetItem(null, i, null);
                        mDropGrids[i].gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    private void AddChild(GameObject grid, GameObject parent)
    {
        RectTransform gridRect = grid.GetComponent<RectTransform>();
        gridRect.SetParent(parent.GetComponent<RectTransform>());
        gridRect.anchoredPosition = new Vector2(0, 0);
        gridRect.localScale = Vector3.one;
        gridRect.localEulerAngles = Vector3.zero;
    }

    private void ClearAllGrids()
    {
        foreach (var item in mSelectGrids)
        {
            // DestroyImmediate removes the cells at once instead of at the end of the frame,
            // before DisplayGrids adds the new ones.
            GameObject.DestroyImmediate(item.gameObject);
        }
        mSelectGrids.Clear();
    }

    private void ClearAllChuzhan()
    {
        foreach (var item in mChuzhanList)
        {
            GameObject.DestroyImmediate(item.gameObject);
        }
        mChuzhanList.Clear();
    }


    public override void OnHide()
    {
    }

    //设置选中状态
    private void SetItemSelected(SelectItem item)
    {
        if (item == null)
        {
            return;
        }

        if (mCurSelectedItem != null)
        {
            mCurSelectedItem.SetSelected(false);
        }
        mCurSelectedItem = item;
        mCurSelectedItem.SetSelected(true);
        int index = item.GetIndex();
        int row = index / ColCount;

        int anchoredY = row * (ItemHeight + RowGap);

        RectTransform trans = mItemRoot.GetComponent<RectTransform>();
        float top = trans.anchoredPosition.y;
        float bottom = trans.anchoredPosition.y + trans.rect.height;
        if (anchoredY + ItemHeight/2  < top)
        {
            trans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, anchoredY);
        }
        else if (anchoredY + ItemHeight / 2 > bottom)
        {
            trans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, anchoredY - trans.rect.height - ItemHeight);
        }
        
        DisplayDetail();
        int star = 0;
        FubenManagerNew.FubenItem fubenItem = PlayerSelf.Instance.GetFbManager().GetFubenItem(item.GetFbId());
        // The fight button is on only for a stage that has a progress record and is not locked;
        // either a locked stage or no record greys it out.
        if (fubenItem != null)
        {
            if (fubenItem.state == FubenManagerNew.FBState.Lock)
            {
                mFightBtn.interactable = false;
                mFightBtnIcon.color = Color.gray;
            }
            else
            {
                mFightBtn.interactable = true;
                mFightBtnIcon.color = Color.white;
            }
			star = fubenItem.stars;
		}
        else
        {
            mFightBtn.interactable = false;
            mFightBtnIcon.color = Color.gray;
        }

		//星级评定
		var fuben = DataCache.GetFubenById (item.GetFbId ());
		m_StarConditions[1].text = string.Format("通关时间不超过{0}秒", fuben.star2);
		m_StarConditions[2].text = fuben.star3 == 0 ? "无英雄死亡" : string.Format("死亡不得超过{0}次", fuben.star3);

		// A stored star count of 0 means the stage has not been cleared, so every condition shows
		// red. Otherwise star 1 is lit, and stars 2 and 3 are worked out again from the best
		// records rather than from the count. For example, timeMin 45 against star2 60 lights star
		// 2, and deadCount 1 against star3 0 leaves star 3 dark. A timeMin of 0 counts as no
		// recorded time.
		if (star == 0) 
		{
			m_Stars [0].SetActive (false);
			m_Stars [1].SetActive (false);
			m_Stars [2].SetActive (false);
			m_StarConditions [0].color = Color.red;
			m_StarConditions [1].color = Color.red;
			m_StarConditions [2].color = Color.red;
		}
		else 
		{
			m_Stars[0].SetActive(true);
			m_StarConditions[0].color = Color.green;

			bool starEarned = false;
			if (fubenItem.timeMin > 0 && fubenItem.timeMin <= fuben.star2)
			{
				starEarned = true;
			}
			m_Stars[1].SetActive(starEarned);
			m_StarConditions[1].color = starEarned ? Color.green : Color.red;

			starEarned = false;
			if (fubenItem.deadCount <= fuben.star3)
			{
				starEarned = true;
			}
			m_Stars[2].SetActive(starEarned);
			m_StarConditions[2].color = starEarned ? Color.green : Color.red;
		}
	}

    //选择回调
    private void OnSelectClick(SelectItem item)
    {
        SetItemSelected(item);
    }

    /// <summary>
    /// Loads the fight scene for the selected stage, with "Loading" in between; nothing happens
    /// when no stage is selected.
    /// </summary>
    public void StartFight(HeroSelect script)
	{
		if (mCurSelectedItem != null) {
            ToolUtility.ChangeScene(mCurSelectedItem.GetFbId(), Global.FightScene, "Loading");
			
		}
	}
}
