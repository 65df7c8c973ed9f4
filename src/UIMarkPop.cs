/*
 * A popup that previews the reward for one first-week sign-in day. Display fills the title, icon
 * and coloured texts from the first-week table. It then shows the confirm button, or a trial
 * button when the reward's hero is found in the hero table; the trial button loads the fight scene
 * with that hero. Both the block and the confirm button close the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMarkPop : UIWindow
{
    public Image m_Title;
    public Image m_Icon;
    public Text m_NameTex;
    public Text m_PriceTex;
    public Text m_NumTex;
    public Image m_Block;
    public Button m_ConfirmBtn;
    public Button m_ShiwanBtn;
    public Sprite[] m_TitleSprites;

    int m_HeroId;

    public override void InitWindowOnAwake()
    {
        windowId = WindowID.WindowID_MarkGain;
        windowType = WindowType.Popup;

        EventTriggerListener.Get(m_Block.gameObject).onClick = OnConfirmClick;
        EventTriggerListener.Get(m_ConfirmBtn.gameObject).onClick = OnConfirmClick;
        EventTriggerListener.Get(m_ShiwanBtn.gameObject).onClick = OnShiwanClick;
    }

    public override void OnShow()
    {
        
    }

    public void Display(int day)
    {
        // The day is one-based, so day 1 uses the first title sprite.
        m_Title.sprite = m_TitleSprites[day - 1];
        // Cleared first so that a missing reward leaves no hero id from an earlier call for the
        // trial click to use.
        m_HeroId = 0;
        DataSign item = DataCache.Get7DayItemById(day, true);    
        if (item != null)
        {
            m_Icon.sprite = BattleResMgr.Instance.GetUISprite(item.icon);
            m_PriceTex.text = item.rewardValue;
            m_NameTex.text = item.rewardName;

            Color Orangec = new Color(255f / 255f, 180f / 255f, 0f);
            Color purple = new Color(255f / 255f, 0f, 255f / 255f);

            if (item.gainGold > 0 || item.gainDiamond > 0 || item.gainHero > 0)
            {
                m_NameTex.color = Orangec;
            }
            else
            {
                m_NameTex.color = purple;
            }

            m_NumTex.text = item.rewardNum;
            if (item.gainGold > 0 || item.gainDiamond > 0 || item.gainHero > 0)
            {
                m_NumTex.color = Orangec;
            }
            else
            {
                m_NumTex.color = purple;
            }

            m_HeroId = item.gainHero;
        }

        DataHero dh = DataCache.GetHeroById(m_HeroId);
        m_ConfirmBtn.gameObject.SetActive(dh == null);
        m_ShiwanBtn.gameObject.SetActive(dh != null);

        GuideManagerNew.Instance.OnUIActive(this.name);
    }
    void OnConfirmClick(GameObject go)
    {
        UIWindowManager.Instance.HideUIWindow(WinId);
    }

    void OnShiwanClick(GameObject go)
    {
        // Skips the trial when the id is 0, which Display leaves when there is no reward or the
        // reward gives no hero.
        if (m_HeroId > 0)
		{
			// Resets the trial source and marks the hero for trial before the scene change starts.
			GameSystem.Instance.mClient.LastShiWanFrom = ShiWanFromType.None;
            PlayerSelf.Instance.SetPartnerForShiWan(m_HeroId);            
            ToolUtility.ChangeScene(30001, Global.FightScene, "Loading");
        }
    }
}
