/*
 * Shows the rewards of a won battle and offers three exits: the lobby, the same stage again, or a
 * next stage. Display fills the diamond, exp and gold texts from a BattleStatistic and fills the
 * drop grids in order. The again and next buttons both check the remaining count for the current
 * stage's fuben type before changing scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using Object = UnityEngine.Object;
public class VictoryDialog : MonoBehaviour {
    public Text mFirstTip;
    public Text mDiamondGain;
    public Text mExpGain;
    public Text mGoldGain;
    public GoodsGrid[] mDropGrids;
    public Button mExitBtn;
    public Button mAgainBtn;
	public Button mNextBtn;

    void Awake()
    {
        EventTriggerListener.Get(mExitBtn.gameObject).onClick = OnExitClick;
        EventTriggerListener.Get(mAgainBtn.gameObject).onClick = OnAgainClick;
		EventTriggerListener.Get(mNextBtn.gameObject).onClick = OnNextClick;
    }

    public void Display(BattleStatistic stat)
    {
        // With a null stat every total stays 0 and the empty list hides all drop grids.
        int diamondGain = 0;
        int expGain = 0;
        int goldGain = 0;
        List<Item> items = new List<Item>();
        if (stat!=null)
        {
            diamondGain = stat.GetDiamondGain();
            expGain = stat.GetExpGain();
            goldGain = stat.GetGoldGain();
            items = stat.GetItemsGain();
        }

        mDiamondGain.text = diamondGain.ToString();
        // The first-clear tip is shown only when some diamonds were gained.
        mFirstTip.gameObject.SetActive(diamondGain > 0);
        mExpGain.text = expGain.ToString();
        mGoldGain.text = goldGain.ToString();

        if (items==null || items.Count<=0)
        {
            foreach (GoodsGrid item in mDropGrids)
            {
                item.gameObject.SetActive(false);
            }
            return;
        }

        // Grid i shows item i: with 5 grids and 2 items, grids 0 and 1 show and 2 to 4 are hidden;
        // items beyond the grid count are not shown.
        for (int i = 0; i < mDropGrids.Length; i++)
        {
            if (i<items.Count)
            {
                mDropGrids[i].gameObject.SetActive(true);
                mDropGrids[i].SetItem(items[i], i, this.gameObject, false, 1.0f, 0.2f);
            }
            else
            {
                mDropGrids[i].gameObject.SetActive(false);
            }
        }

        {
            BattleScene bs = ToolUtility.GetBattleScene();
            BattleMode battle = ToolUtility.GetBattleMode();
            int nextFBId = 0;

            // The next button is hidden in a ShiWan scene or when nextFBId is not positive.
            if ((bs != null && bs.ShiWan) || nextFBId<=0)
			{
				mNextBtn.gameObject.SetActive(false);
			}
        }
    }

    /// <summary>
    /// 返回主城
    /// </summary>
    /// <param name="go"></param>
    private void OnExitClick(GameObject go)
    {
		ToolUtility.ChangeScene(-1, Global.LobbyScene, "Loading");
    }

    /// <summary>
    /// 再次战斗
    /// </summary>
    /// <param name="go"></param>
    private void OnAgainClick(GameObject go)
    {
        BattleMode bm = ToolUtility.GetBattleMode();
        if (bm != null)
        {
            DataFuben fb = DataCache.GetFubenById(bm.mSceneId);
            // The count is looked up by the current stage's fuben type; at 0 or below a tip is
            // shown and the scene does not change.
            int count = PlayerSelf.Instance.fbManager.GetCountByType((FBType)fb.fbType);
            if (count > 0)
            {
                ToolUtility.ChangeScene(bm.mSceneId, Global.FightScene, "Loading");
            }
            else
            {
                SystemTip.Instance.Display("今日活动次数已用完", 2.0f);
            }        
        }
    }

    /// <summary>
    /// 进入下一关
    /// </summary>
    /// <param name="go"></param>
    private void OnNextClick(GameObject go)
    {
        int nextFBId = 0;

        BattleMode bm = ToolUtility.GetBattleMode();
        DataFuben battleFb = DataCache.GetFubenById(bm.mSceneId);
        int count = PlayerSelf.Instance.fbManager.GetCountByType((FBType)battleFb.fbType);
        if (count <= 0)
        {
            SystemTip.Instance.Display("今日活动次数已用完", 2.0f);
            return;
        }

        // A next id that is not positive, or a next stage that is still locked, sends the player
        // to the lobby instead.
        if (nextFBId <= 0)
        {
            ToolUtility.ChangeScene(-1, Global.LobbyScene, "Loading");
        }
        else
        {
            bool isUnlock = PlayerSelf.Instance.fbManager.CheckFbUnlocked(nextFBId);
            if (isUnlock)
            {
                ToolUtility.ChangeScene(nextFBId, Global.FightScene, "Loading");
            }
            else
            {
                ToolUtility.ChangeScene(-1, Global.LobbyScene, "Loading");
            }
        }
    }

    public void OnGoodsGridClick(GoodsGrid grid)
    {

    }
}
