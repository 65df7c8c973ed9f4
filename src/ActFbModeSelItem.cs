/*
 * Shows one activity-dungeon mode tile. SetItem picks the icon for the mode and asks the player's
 * dungeon manager whether the mode is active, then shows either the lock reason or today's
 * remaining count. A tap checks the lock flag and the current remaining count again before it
 * opens the selection window for that mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActFbModeSelItem : MonoBehaviour
{
	public Sprite[] m_Sprites;
	public Image m_Icon;
    public GameObject m_Cover;
	public Text m_LockTip;
	public Text m_CountTip;
	public Image m_Touch;

	public FBType m_FbType {get;private set;}

	private int m_CountLeft;

	private bool m_Locked;

	void Awake()
	{
		EventTriggerListener.Get(m_Touch.gameObject).onClick = OnTouchClick;
	}

	void OnTouchClick(GameObject go)
	{
        if (m_Locked)
        {
            SystemTip.Instance.Display(Global.ActFbLocked);
            return;
        }

		// The count is read again on each tap rather than taken from the text that SetItem showed,
		// so a count used up since the tile was built still blocks the open.
		int curLeft = PlayerSelf.Instance.fbManager.GetCountByType(m_FbType);

		if(curLeft <= 0)
		{
            SystemTip.Instance.Display(Global.ActFbNoCount);
			return;
		}

        FunctionUtility.OpenUIActFbSel(m_FbType);
	}

	public void SetItem(FBType type)
	{
		m_FbType = type;

        // m_Sprites must hold the Exp, Gold and Equip icons at indexes 0, 1 and 2; any other type
        // keeps whatever icon was already set.
        switch(type)
        {
            case FBType.Exp:
                m_Icon.sprite = m_Sprites[0];
                break;
            case FBType.Gold:
                m_Icon.sprite = m_Sprites[1];
                break;
            case FBType.Equip:
                m_Icon.sprite = m_Sprites[2];
                break;
        }

		m_Locked = !PlayerSelf.Instance.fbManager.CheckActFbActive(m_FbType);
        m_LockTip.gameObject.SetActive(m_Locked);
        m_Cover.gameObject.SetActive(m_Locked);
        m_CountTip.gameObject.SetActive(!m_Locked);

		if(!m_Locked)
        {
            m_CountTip.text = string.Format("今日剩余{0}次",PlayerSelf.Instance.fbManager.GetCountByType(m_FbType));
		}

		if(m_Locked)
		{
            m_LockTip.text = PlayerSelf.Instance.fbManager.GetActFbOpenCondition(m_FbType);
		}
	}
}
