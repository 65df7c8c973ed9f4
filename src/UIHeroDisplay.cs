/*
 * Popup window that shows one hero's model image and star count. Init must set the hero id before
 * the window is shown, because OnShow reads it. The confirm button hides the window through
 * UIWindowManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIHeroDisplay : UIWindow
{
    public RectTransform m_ParticalRoot;
    public GameObject m_ParticalObj;
    public GameObject[] m_Stars;
    public Image m_ModelImg;
    public Button m_Confirm;

    int m_HeroId = 0;

    public override void InitWindowOnAwake()
    {
        windowId = WindowID.WindowID_HeroDisplay;
        windowType = WindowType.Popup;

        EventTriggerListener.Get(m_Confirm.gameObject).onClick = OnConfirmClick;
    }

    public override void OnShow()
    {
        DataHero dataHero = DataCache.GetHeroById(m_HeroId);
        if (dataHero != null)
        {
            m_ModelImg.sprite = BattleResMgr.Instance.GetUISprite(dataHero.modelIcon);
            m_ModelImg.SetNativeSize();
        }

        // An unknown id leaves the model sprite unchanged and star at 0, so every star object is
        // hidden.
        int star = 0;
        if (dataHero != null)
        {
            star = dataHero.heroStar;
        }
        // 显示英雄的星级数
        for (int i = 0; i < m_Stars.Length; ++i)
        {
            // With heroStar 3 and five star objects, indices 0 to 2 are shown and 3 to 4 are
            // hidden.
            m_Stars[i].SetActive(i < star);
        }
        // Reports this window to the guide manager by its GameObject name.
        GuideManagerNew.Instance.OnUIActive(name);
    }

    public void Init(int heroId)
    {
        m_HeroId = heroId;
    }

    IEnumerator PlayParticalDelay(float time)
    {
        yield return new WaitForSeconds(time);
        m_ParticalObj.SetActive(true);
    }

    void OnConfirmClick(GameObject go)
    {
        UIWindowManager.Instance.HideUIWindow(WinId);
    }
}
