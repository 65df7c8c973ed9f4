/*
 * Window listing the activity-dungeon modes. Each OnShow destroys the previous tiles and builds
 * three new ones from the FbModeSelItem prefab, mapping loop index i to FBType i+1. Instance is
 * set only while the window is enabled. GetTargetModeItemObj finds the touch area of the tile for
 * a given mode number and returns null when no tile matches.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIActFbModeSel : UIWindow 
{
    public static UIActFbModeSel Instance { get; private set; }

	private List<ActFbModeSelItem> m_Items = new List<ActFbModeSelItem>();

	public GameObject m_ItemRoot;
    public Button m_CloseBtn;

	public override void InitWindowOnAwake()
	{
		windowId = WindowID.WindowID_ActFbModeSel;
		windowType = WindowType.Normal;

        EventTriggerListener.Get(m_CloseBtn.gameObject).onClick = OnCloseClick;
	}

    void OnCloseClick(GameObject go)
    {
        AudioManager.Instance.PlayEffectAudio("close");
        UIWindowManager.Instance.HideUIWindow(WinId);
    }

    void OnEnable()
    {
        Instance = this;
    }

    void OnDisable()
    {
        Instance = null;
    }

	public override void OnShow()
	{
		foreach(ActFbModeSelItem it in m_Items)
		{
			// DestroyImmediate removes the old tiles at once, so they do not stay alongside the
			// new ones for the rest of the frame.
			DestroyImmediate(it.gameObject);
		}
		m_Items.Clear();

		GameObject selItem = Resources.Load(Global.UIPrefabPath + "FbModeSelItem") as GameObject;

		for(int i = 0,max = 3;i < max;i ++)
		{
			GameObject newobj = GameObject.Instantiate(selItem);
			newobj.transform.SetParent(m_ItemRoot.transform);
			RectTransform rt = newobj.GetComponent<RectTransform>();

			rt.anchoredPosition = Vector2.zero;
			rt.localScale = Vector3.one;
			rt.localEulerAngles = Vector3.zero;

			ActFbModeSelItem script = newobj.GetComponent<ActFbModeSelItem>();

			m_Items.Add(script);

			// Example: i = 0, 1 and 2 give FBType values 1, 2 and 3; the tile picks an icon only
			// for Exp, Gold and Equip.
			script.SetItem((FBType)(i + 1));
		}

        GuideManagerNew.Instance.OnUIActive(name);
	}

    public GameObject GetTargetModeItemObj(int mode)
    {
        foreach(ActFbModeSelItem it in m_Items)
        {
            if((int)it.m_FbType == mode)
            {
                return it.m_Touch.gameObject;
            }
        }

        return null;
    }
}
