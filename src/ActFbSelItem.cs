/*
 * One stage entry in the activity-dungeon list. SetItem loads the stage's data by id, shows its
 * icon, difficulty, lock state and passed mark, and remembers the parent window. Taps on an
 * unlocked entry are forwarded to that parent with SendMessage("ItemSelect"), which UIActFbSel
 * handles by focusing the entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActFbSelItem : MonoBehaviour
{
	public Image m_Icon;
	public Text m_LockTip;
	public Text m_Degree;
    public GameObject m_LockGo;
	public GameObject m_FocusFrame;
	public GameObject m_Passed;
	public Image m_Touch;

	public int m_FbId {get;private set;}

	public bool m_Locked {get; private set;}

	private GameObject m_Parent;

	void Awake()
	{
		EventTriggerListener.Get(m_Touch.gameObject).onClick = OnTouchClick;
	}

	void OnTouchClick(GameObject go)
	{
		if(m_Locked)
			return;

		if(m_Parent != null)
		{
			// SendMessage uses the default options here, so a parent without an ItemSelect method
			// logs an error.
			m_Parent.SendMessage("ItemSelect",this);
		}
	}

	public void SetItem(int id,GameObject parent)
	{
		m_Parent = parent;

		m_FbId = id;

		DataFuben fb = DataCache.GetFubenById(id);
		// With no data for the id, the id and parent are still stored, but the icon, lock state
		// and marks keep their previous values.
		if(fb == null)
			return;

        m_Icon.sprite = BattleResMgr.Instance.GetUISprite(fb.icon);
        m_Icon.SetNativeSize();

		m_Degree.text = "难度" + fb.difficulty + "";

		m_Locked = !PlayerSelf.Instance.fbManager.CheckFbUnlocked(id);

        m_LockGo.SetActive(m_Locked);
        m_LockTip.gameObject.SetActive(m_Locked);

        if(m_Locked)
        {
            m_LockTip.text = fb.unlockDes;
        }

        FubenManagerNew.FubenItem item = PlayerSelf.Instance.GetFbManager().GetFubenItem(id);
        if(item != null)
        {
            m_Passed.SetActive(item.state == FubenManagerNew.FBState.Passed);
        }
        else
        {
            m_Passed.SetActive(false);
        }
	}

	public void SetFocus(bool focus)
	{
		m_FocusFrame.gameObject.SetActive(focus);
	}
}
