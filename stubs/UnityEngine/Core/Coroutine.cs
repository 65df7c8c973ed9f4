// Stands in for Unity's coroutine types: Coroutine, YieldInstruction, WaitForSeconds (game time),
// WaitForEndOfFrame and AsyncOperation (a scene loading). A coroutine is an IEnumerator that the frame
// clock resumes once a frame, after Update, or at the end of the frame for WaitForEndOfFrame.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float mSeconds;
        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal bool mDone;
        // 不允许激活时停在 0.9, 像 Unity 一样
        public float progress { get { return mDone ? 1f : 0.9f; } }
        /// <summary>
        /// Before the load runs, progress here is always 0.9, whether or not activation is allowed,
        /// where Unity's progress rises from 0 while loading.
        /// </summary>
        public bool allowSceneActivation = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour mOwner;
        readonly IEnumerator mRoutine;
        internal bool mDone;
        object mWait;
        int mResumeFrame;
        float mUntil;
        Coroutine mWaiter;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { mOwner = owner; mRoutine = routine; }

        internal bool CanResume(bool endOfFrame)
        {
            if (mDone || FrameClock.sFrame < mResumeFrame) return false;
            if (mWait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (mWait is Coroutine co) return co.mDone;
            if (mWait is AsyncOperation op) return op.mDone;
            return Time.time >= mUntil;
        }

        // 运行到下一个 yield
        internal void Resume()
        {
            bool more;
            try { more = mRoutine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (mDone) return;
            if (!more) { Finish(true); return; }
            object y = mRoutine.Current;
            if (y is IEnumerator nested) y = mOwner.StartCoroutine(nested);
            if (y is Coroutine child && !child.mDone) child.mWaiter = this;
            mWait = y;
            mUntil = y is WaitForSeconds w ? Time.time + w.mSeconds : 0f;
            mResumeFrame = y is WaitForEndOfFrame && !FrameClock.sEndOfFrame ? FrameClock.sFrame : FrameClock.sFrame + 1;
        }

        internal void Finish(bool resumeWaiter)
        {
            mDone = true;
            FrameClock.sCoroutines.Remove(this);
            if (resumeWaiter && mWaiter != null && !mWaiter.mDone) mWaiter.Resume();
        }
    }
}
