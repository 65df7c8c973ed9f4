/*
 * Wraps one top-bar entry and toggles its flash highlight and optional tip marker. SetTip ignores
 * a missing tip object, but SetFlashVisible needs mFlash assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TopFuncEnter : MonoBehaviour
{
	public GameObject mButton;
	public GameObject mFlash;
    public GameObject m_TipObj;

    public void SetFlashVisible( bool isFlash )
	{
		mFlash.gameObject.SetActive( isFlash );
    }

    public void SetTip(bool visible)
    {
        if (m_TipObj != null)
        {
            m_TipObj.SetActive(visible);
        }
    }
}
