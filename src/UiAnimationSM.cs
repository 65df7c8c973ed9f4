/*
 * Animator state behaviour that plays a named UI animation through m_UiScript's animator and
 * reports its end once. PlayAnimation records the name and whether it is an opening animation.
 * OnStateUpdate invokes OnUiAnimationComplete with that flag when the named state's normalized
 * time passes 1, for example at 1.02.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UiAnimationSM : StateMachineBehaviour {
    public UIBase m_UiScript;
    private string m_CurAniName;
    private bool m_IsOpenAni;
    private bool UpdateOnce;

    public Action<bool> OnUiAnimationComplete;

    public void PlayAnimation(string name,bool isOpen,bool isLoop = false)
    {
        m_CurAniName = name;
        m_IsOpenAni = isOpen;
        m_UiScript.m_Animator.Play(name);
    }

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Reset on every state entry so each new run can report completion again.
        UpdateOnce = false;
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateInfo.IsName(m_CurAniName) && (stateInfo.normalizedTime > 1) && !UpdateOnce)
        {
            if (OnUiAnimationComplete != null)
            {
                OnUiAnimationComplete(m_IsOpenAni);
            }
            // Set after reporting so later updates of the same state, such as a looping one, do
            // not report again.
            UpdateOnce = true;
        }
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
