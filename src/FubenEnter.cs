/*
 * Two entry buttons each start a coroutine on click that waits the given delay and then opens a
 * selection UI through FunctionUtility. The m_ActFb path also calls
 * NewActivityAbout.ShowSpecialGift after opening. Listeners are bound in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FubenEnter : MonoBehaviour
{
    public Button mNormalFb;
    public Image m_ActFb;

    void Awake()
    {
        EventTriggerListener.Get(mNormalFb.gameObject).onClick = OnNormalFbClick;
        EventTriggerListener.Get(m_ActFb.gameObject).onClick = OnActFbClick;
    }

    public void Init()
    {

    }

    void OnActFbClick(GameObject go)
    {
        // Even a 0-second wait yields once, so the UI opens on a later frame rather than inside
        // the click callback.
        StartCoroutine(OpenActFbSelectDelay(0.0f));
    }

    void OnNormalFbClick(GameObject go)
    {
        StartCoroutine(OpenFubenSelectDelay(0.0f));
    }

    IEnumerator OpenActFbSelectDelay(float time)
    {
        yield return new WaitForSeconds(time);
        FunctionUtility.OpenUIActFbModeSel();
        NewActivityAbout.ShowSpecialGift();
    }

    IEnumerator OpenFubenSelectDelay(float time)
    {
        yield return new WaitForSeconds(time);
        FunctionUtility.OpenUIFubenSelect();
    }
}
