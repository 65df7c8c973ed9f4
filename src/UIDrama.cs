/*
 * Plays a sequence of dialogue lines one at a time, each shown with a portrait. StartDrama queues
 * the lines, and half a second later DoDrama dequeues one, picks the portrait side and types its
 * text out one character per frame. A click advances only after the typing finishes. When the
 * queue is empty, DoDrama raises DramaFinish and hides the window.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UIDrama : UIWindow
{
    public Text m_DramaText;
    public GameObject m_ClickFlag;
    public Image m_Click;

    public Image m_LeftIcon;
    public Image m_RightIcon;

    public GameObject m_Bg;

    /// <summary>
    /// Stays false while text is typing and right after a click, so extra taps cannot skip lines.
    /// </summary>
    bool m_CanClick;

    Queue<DataDrama> m_Datas = new Queue<DataDrama>();

    /// <summary>
    /// Set in OnEnable and cleared in OnDisable, so it is null while the window is inactive.
    /// </summary>
    public UIDrama Instance
    {
        get;
        private set;
    }

    public override void InitWindowOnAwake()
    {
        windowId = WindowID.WindowID_Drama;
        windowType = WindowType.Popup;

        EventTriggerListener.Get(m_Click.gameObject).onClick = OnClick;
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
    	HideAllComs();
    }

    void HideAllComs()
    {
        m_Bg.SetActive(false);
        m_DramaText.gameObject.SetActive(false);
        m_ClickFlag.SetActive(false);
        m_LeftIcon.gameObject.SetActive(false);
        m_RightIcon.gameObject.SetActive(false);
    }

    public void StartDrama(List<DataDrama> datas)
    {
        m_CanClick = false;
        // Clearing first means a new call replaces any sequence that has not finished.
        m_Datas.Clear();
        foreach (DataDrama item in datas)
        {
            m_Datas.Enqueue(item);
        }

        Invoke("DoDrama", 0.5f);
    }

    void DoDrama()
    {
    	if(m_Datas.Count > 0)
    	{
            m_ClickFlag.SetActive(false);
    		m_Bg.gameObject.SetActive(true);          
    		m_DramaText.gameObject.SetActive(true);
    		m_DramaText.text = string.Empty;
    		DataDrama data = m_Datas.Dequeue();
    		// Role 1 shows the controlled hero's dramaIcon on the left. Every other role shows the
    		// line's own pic on the right.
    		if(data.role == 1)//主角
    		{
                int HeroId = PlayerSelf.Instance.CtrlEId;
                DataHero hero= DataCache.GetHeroById(HeroId);
    			m_LeftIcon.sprite = BattleResMgr.Instance.GetUISprite(hero.dramaIcon);
                m_LeftIcon.SetNativeSize();
    			m_LeftIcon.gameObject.SetActive(true);
    			m_RightIcon.gameObject.SetActive(false);
    		}
    		else
    		{
    			m_RightIcon.sprite = BattleResMgr.Instance.GetUISprite(data.pic);
                m_RightIcon.SetNativeSize();
    			m_RightIcon.gameObject.SetActive(true);
    			m_LeftIcon.gameObject.SetActive(false);
    		}   	
            StartCoroutine(OutputText(data.content));
        }
        else
        {
            DelegateEventHandle.DramaFinish();
        	UIWindowManager.Instance.HideUIWindow(WinId);
        }	
    }


    //输出文字
    IEnumerator OutputText(string text)
    {   
        // Waits one frame before the first character is drawn.
        yield return new WaitForEndOfFrame();   

        int count = text.Length;
        int length = 1;

        // For example, "Hi!" shows "H", "Hi", then "Hi!" over three frames before TalkComplete. An
        // empty string skips the loop and completes at once.
        while (length <= count)
        {
            m_DramaText.text = text.Substring(0, length);
            length++;
            yield return new WaitForEndOfFrame();
        }
        TalkComplete();
    }

    void TalkComplete()
    {
        m_CanClick = true;
        m_ClickFlag.SetActive(true);
    }

    void OnClick(GameObject go)
    {
    	if(m_CanClick)
    	{
    		// Cleared before DoDrama so clicks are ignored until the next line finishes typing.
    		m_CanClick = false;
    		DoDrama();
    	}    	
    }
}
