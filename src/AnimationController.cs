/*
 * Wraps the GameObject's legacy Animation to play one clip at a time and report m_IsComplete. Play
 * sets the clip's speed and wrap mode and clears the flag. Update sets the flag again once a
 * non-looping clip stops, so looping clips never complete on their own. Pause and Resume set the
 * current clip's speed to 0 or 1.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour {

    //动作是否完成
    public bool m_IsComplete
    {
        get;
        private set;
    }
    bool m_IsPaused = false;
    Animation m_TargetAni;
    string m_ClipName;
    private void Awake()
    {
        m_TargetAni = GetComponent<Animation>();
        // Nothing has played yet, so there is nothing to wait on before Play.
        m_IsComplete = true;
    }

    public void Play(string clipName, bool isLoop = false, float speed = 1)
    {
        m_ClipName = clipName;
        if (string.IsNullOrEmpty(clipName) || m_TargetAni == null)
        {
            m_IsComplete = true;
            return;
        }

        m_TargetAni.Play(clipName);
        //动画加速接口
        m_TargetAni[clipName].speed = speed;
        m_TargetAni[clipName].wrapMode = isLoop ? WrapMode.Loop : WrapMode.Once;
        m_IsComplete = false;
    }

    //暂停播放
    public void Pause()
    {
        if (m_TargetAni != null)
        {
            m_TargetAni[m_ClipName].speed = 0;
        }
    }

    //恢复播放
    public void Resume()
    {
        if (m_TargetAni != null)
        {
            // Resume always restores speed 1, not the speed that was passed to Play.
            m_TargetAni[m_ClipName].speed = 1;
        }
    }

    private void Update()
    {
        if (m_IsComplete || m_IsPaused)
        {
            return;
        }

        AnimationState curState = m_TargetAni[m_ClipName];
        if (curState != null)
        {
            if (curState.wrapMode == WrapMode.Once && !m_TargetAni.IsPlaying(m_ClipName))
            {
                m_IsComplete = true;
            }
        }
    }
}
