/*
 * Shows a reward summary whose content arrives through mCallbackData as a four-part tuple: item
 * list, gold, diamonds, and a flag that shows either the gained title or the preview title.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 奖励弹窗：窗口数据为 (道具, 金币, 钻石, 是否已获得)；未获得时只是预览
/// </summary>
public class UIGainPopDlg : UIWindow
{
    public Text mGoldText;
    public Text mDiamondText;
    public Text mGoodsText;
    public GameObject mGainedTitle;
    public GameObject mPreviewTitle;
    public Button mCloseBtn;

    public override void InitWindowOnAwake()
    {
        windowId = WindowID.WindowID_GainPop;
        windowType = WindowType.Popup;

        EventTriggerListener.Get(mCloseBtn.gameObject).onClick = OnCloseClick;
    }

    public override void OnShow()
    {
        // The cast needs exactly Tuple<List<Item>, int, int, bool>; any other type throws, and
        // null data fails at the first Item access.
        Tuple<List<Item>, int, int, bool> data = (Tuple<List<Item>, int, int, bool>)mCallbackData;
        mGoodsText.text = ItemsText(data.Item1);
        mGoldText.text = data.Item2.ToString();
        mDiamondText.text = data.Item3.ToString();
        mGainedTitle.SetActive(data.Item4);
        mPreviewTitle.SetActive(!data.Item4);
    }

    // 道具列表的文字，如 "经验药水x2 强化石x3 "
    public static string ItemsText(List<Item> items)
    {
        // A null list gives an empty string; each item adds a trailing space.
        string str = string.Empty;
        if (items != null)
        {
            foreach (Item item in items)
            {
                str += string.Format("{0}x{1} ", item.Name, item.Number);
            }
        }
        return str;
    }

    void OnCloseClick(GameObject go)
    {
        UIWindowManager.Instance.HideUIWindow(WinId);
    }
}
