/*
 * Drives the legacy Animation components of one role on behalf of a single state: the body clip,
 * up to two effect animations and a hit-box animation. Start plays them together at one speed, and
 * Pause, Resume and StopAll handle them as a group. Each RoleStateBase owns one instance and
 * reaches the role through its FSM's target. The state's Execute calls Update every frame. Update
 * watches a non-looping body clip and calls the owning state's OnAnimationPlayEnd once when that
 * clip stops playing. Until Start is called, mPlayOver stays true, so Update does nothing.
 */
using UnityEngine;

/// <summary>
/// 处理角色的动画
/// </summary>
public class RoleAnimationControl
{
    private float mDuration;
    /// <summary>
    /// Name of the body clip last started, empty until then; Pause, Resume, Update and
    /// GetCurrentAniState all index the role's Animation with it.
    /// </summary>
    private string mAniName;
    private string mEffName1;
    private string mEffName2;
    private string mBoxAniName;

    //播放结束
    private bool mPlayOver;

    /// <summary>
    /// Set by Pause and cleared by Resume; while it is true Update skips end detection, so a frozen
    /// clip is never reported as finished.
    /// </summary>
    private bool mIsPause;

    public bool mUseCrossFade = true;

    public RoleAnimationControl(RoleStateBase owner)
    {
        mOwner = owner;
        mAniName = string.Empty;
        mDuration = 0;
        mEllapsed = 0;

        mPlayOver = true;
        mIsPause = false;
    }

    public RoleStateBase mOwner
    {
        get;
        private set;
    }

    public float mEllapsed
    {
        get;
        private set;
    }

    /// <summary>
    /// Looks the state up by the stored name, so it refers to the last clip Start played, which
    /// with queueing need not be the clip Unity is playing now.
    /// </summary>
    public AnimationState GetCurrentAniState()
    {
        Animation ani = mOwner.mOwner.mTarget.GetRoleAnimation();
        return ani[mAniName];
    }

    //暂停
    public void Pause()
    {
        // Freezes rather than stops: speed 0 holds each clip on its current frame, and the effect
        // and hit-box clips are frozen only when their components and states exist.
        Animation ani = mOwner.mOwner.mTarget.GetRoleAnimation();
        AnimationState aniClip = ani[mAniName];
        if (aniClip != null)
        {
            aniClip.speed = 0;
        }
        Animation aniEff1 = mOwner.mOwner.mTarget.GetEffectAnimation1();
        Animation aniEff2 = mOwner.mOwner.mTarget.GetEffectAnimation2();
        Animation aniBox = mOwner.mOwner.mTarget.GetHitBoxAnimation();
        if( aniEff1 != null )
        {
            AnimationState aniEffClip1 = aniEff1[mEffName1];
            if( aniEffClip1 != null )
            {
                aniEffClip1.speed = 0;
            }
        }
        if (aniEff2 != null)
        {
            AnimationState aniEffClip2 = aniEff2[mEffName2];
            if (aniEffClip2 != null)
            {
                aniEffClip2.speed = 0;
            }
        }
        if (aniBox != null)
        {
            AnimationState aniBoxClip = aniBox[mBoxAniName];
            if (aniBoxClip != null)
            {
                aniBoxClip.speed = 0;
            }
        }
        
        mIsPause = true;
    }

    //恢复
    public void Resume()
    {
        // Resumes at speed 1, which replaces any custom speed Start applied; a clip started at
        // speed 1.5 runs at 1 after a pause and resume.
        Animation ani = mOwner.mOwner.mTarget.GetRoleAnimation();
        AnimationState aniClip = ani[mAniName];
        if (aniClip != null)
        {
            aniClip.speed = 1;
        }
        Animation aniEff1 = mOwner.mOwner.mTarget.GetEffectAnimation1();
        Animation aniEff2 = mOwner.mOwner.mTarget.GetEffectAnimation2();
        Animation aniBox = mOwner.mOwner.mTarget.GetHitBoxAnimation();
        if (aniEff1 != null)
        {
            AnimationState aniEffClip1 = aniEff1[mEffName1];
            if (aniEffClip1 != null)
            {
                aniEffClip1.speed = 1;
            }
        }
        if (aniEff2 != null)
        {
            AnimationState aniEffClip2 = aniEff2[mEffName2];
            if (aniEffClip2 != null)
            {
                aniEffClip2.speed = 1;
            }
        }
        if (aniBox != null)
        {
            AnimationState aniBoxClip = aniBox[mBoxAniName];
            if (aniBoxClip != null)
            {
                aniBoxClip.speed = 1;
            }
        }
        
        mIsPause = false;
    }

    public void StopAll()
    {
        Animation ani = mOwner.mOwner.mTarget.GetRoleAnimation();
        Animation aniEff1 = mOwner.mOwner.mTarget.GetEffectAnimation1();
        Animation aniEff2 = mOwner.mOwner.mTarget.GetEffectAnimation2();
        Animation aniBox = mOwner.mOwner.mTarget.GetHitBoxAnimation();
        // Unlike Pause this ends playback: every clip on each component stops, and the child
        // objects under the effect and hit-box animations are deactivated so nothing from the last
        // clip stays visible.
        if (ani != null)
        {
            ani.Stop();
        }
        if (aniEff1 != null)
        {
            aniEff1.Stop();
            for (int i = 0; i < aniEff1.transform.childCount; i++)
            {
                aniEff1.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        if (aniEff2 != null)
        {
            aniEff2.Stop();
            for (int i = 0; i < aniEff2.transform.childCount; i++)
            {
                aniEff2.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        if (aniBox != null)
        {
            aniBox.Stop();
            for (int i = 0; i < aniBox.transform.childCount; i++)
            {
                aniBox.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        
        // Also ends the role's root-motion handling through its ApplyRootMotion component.
        RoleControl control = mOwner.mOwner.mTarget.mRoleControl;
        if (control != null)
        {
            control.GetComponent<ApplyRootMotion>().Finish();
        }
    }

    /// <summary>
    /// Returns 0 for an empty name, speed times length when a time other than 1 is given, and 1
    /// otherwise. Effect and hit-box names shorter than two characters are treated as absent.
    /// </summary>
    public float Start(string clipName, bool isLoop = false, bool refresh = false, string eff1 = "", string eff2 = "", string boxAni = "", bool queue = false, float time = 1, float speed = 1)
    {

        Animation ani = mOwner.mOwner.mTarget.GetRoleAnimation();
        Animation aniEff1 = mOwner.mOwner.mTarget.GetEffectAnimation1();
        Animation aniEff2 = mOwner.mOwner.mTarget.GetEffectAnimation2();
        Animation aniBox = mOwner.mOwner.mTarget.GetHitBoxAnimation();

        // An empty name plays nothing and reports an end at once with an empty name, so a state
        // that finishes on OnAnimationPlayEnd finishes immediately.
        if (clipName == null || clipName.Length <= 0)
        {
            mAniName = string.Empty;
            mPlayOver = true;
            mOwner.OnAnimationPlayEnd(string.Empty);
            return 0f;
        }

        // Asking again for the clip already stored, without refresh, leaves playback untouched;
        // mPlayOver is still cleared below, so end detection resumes for that clip.
        if( (mAniName == clipName) && !refresh )
        {

        }
        else
        {
            mUseCrossFade = false;
            if( mUseCrossFade )
            {
                ani.CrossFade(clipName);
            }
            else if (queue)
            {
                // Queued clips keep their default speed; the speed argument is applied only on the
                // Play path.
                ani.PlayQueued(clipName);
            }
            else
            {
                ani.Play(clipName);
                ani[clipName].speed = speed;
            }

            if (eff1 != null && eff1.Length > 1)
            {
                aniEff1.Play(eff1);
                aniEff1[eff1].speed = speed;
            }
            if (eff2 != null && eff2.Length > 1)
            {
                aniEff2.Play(eff2);
                aniEff2[eff2].speed = speed;
            }
            if (boxAni != null && boxAni.Length > 1)
            {
                aniBox.Play(boxAni);
                aniBox[boxAni].speed = speed;
            }

            

            // Names are stored after playing so that Pause, Resume and Update act on this new set
            // of clips.
            mAniName = clipName;
            mEffName1 = eff1;
            mEffName2 = eff2;
            mBoxAniName = boxAni;
            ani.wrapMode = isLoop ? WrapMode.Loop : WrapMode.Once;
            // The speed becomes length / time, capped at 1, so the clip is stretched to last time
            // seconds but never sped up. The return is speed times length. For example, length 2
            // and time 4 give speed 0.5 and return 1, while length 1 and time 0.5 give 2, which is
            // capped to 1 and returns 1.
            if (!Mathf.Approximately(time, 1))
            {
                AnimationState clip = GetCurrentAniState();
                //修改播放速度
                clip.speed = clip.length / time > 1 ? 1 : clip.length / time;
                mPlayOver = false;
                return clip.speed * clip.length;
            }
        }
        mPlayOver = false;

        return 1;
    }

    //播放结束，兼容被打断通知
    public void Update(float deltaTime)
    {
        // Checking mPlayOver first makes the end callback fire once per Start.
        if (mPlayOver || mIsPause)
        {
            return;
        }

        Animation ani = mOwner.mOwner.mTarget.GetRoleAnimation();
        AnimationState aniClip = ani[mAniName];
        // Only a clip whose state wrap mode is Once is watched, so a looping clip never reports an
        // end here.
        if (aniClip != null && aniClip.wrapMode == WrapMode.Once)
        {
            if (!ani.IsPlaying(mAniName))
            {
                // mPlayOver is set before the callback, so a callback that calls Start again
                // re-arms detection for the new clip instead of having it marked over afterwards.
                mPlayOver = true;
                mOwner.OnAnimationPlayEnd(mAniName);
            }
        }
    }
}
