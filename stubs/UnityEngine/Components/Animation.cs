// Stands in for UnityEngine.Animation (legacy): keeps which clips play and their time, moves nothing.
// Clips are blank: a state is made for any clip name asked (the placeholder holds every clip), with
// the clip's length (0 for a blank one); a once-clip stops playing when its time reaches its length.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8,
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> mStates = new Dictionary<string, AnimationState>();
        AnimationClip mClip;
        string mQueued;

        // The default clip, played by Play().
        public AnimationClip clip { get { return mClip ?? (mClip = new AnimationClip()); } }

        // Used by every state whose own wrap mode is Default.
        public WrapMode wrapMode { get; set; }

        public AnimationState this[string name] { get { return State(name, null); } }

        AnimationState State(string name, AnimationClip c)
        {
            AnimationState state;
            if (!mStates.TryGetValue(name, out state))
            {
                state = new AnimationState(this, c ?? new AnimationClip { name = name });
                mStates.Add(name, state);
            }
            return state;
        }

        public bool Play() { return Play(State(clip.name, clip)); }

        public bool Play(string name) { return Play(State(name, null)); }

        bool Play(AnimationState state)
        {
            // A clip already playing goes on from where it is, as in Unity.
            if (!state.playing) state.time = 0f;
            state.fresh = true;
            foreach (AnimationState s in mStates.Values) s.enabled = s == state;
            StandInDriver.Add(Advance);
            return true;
        }

        public void CrossFade(string name) { Play(name); }

        // Plays the clip once the playing ones have ended.
        public void PlayQueued(string name)
        {
            if (isPlaying) mQueued = name;
            else Play(name);
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in mStates.Values) if (s.playing) return true;
                return false;
            }
        }

        public void Stop()
        {
            foreach (AnimationState s in mStates.Values) s.enabled = false;
            mQueued = null;
        }

        public void Rewind()
        {
            foreach (AnimationState s in mStates.Values) s.time = 0f;
        }

        public bool IsPlaying(string name)
        {
            AnimationState state;
            return mStates.TryGetValue(name, out state) && state.playing;
        }

        // Runs once a frame on the stand-in's driver; false once nothing plays.
        bool Advance(float deltaTime)
        {
            if (this == null) return false;
            foreach (AnimationState s in mStates.Values)
            {
                if (s.playing) s.time += deltaTime * s.speed;
                s.fresh = false;
            }
            if (!isPlaying && mQueued != null)
            {
                string next = mQueued;
                mQueued = null;
                Play(next);
            }
            return isPlaying;
        }
    }

    public class AnimationState
    {
        readonly Animation mOwner;
        WrapMode mWrapMode;

        internal AnimationState(Animation owner, AnimationClip clip)
        {
            mOwner = owner;
            this.clip = clip;
            speed = 1f;
        }

        readonly AnimationClip clip;
        public string name { get { return clip.name; } }
        public float speed { get; set; }
        public float time { get; set; }
        public float length { get { return clip.length; } }
        // A clip of length 0 is at its end from the start.
        public float normalizedTime { get { return length > 0f ? time / length : 1f; } }
        internal bool enabled;
        // Just played and not yet advanced: playing, as in Unity right after Play, even at length 0.
        internal bool fresh;

        public WrapMode wrapMode
        {
            get { return mWrapMode != WrapMode.Default ? mWrapMode : clip.wrapMode != WrapMode.Default ? clip.wrapMode : mOwner.wrapMode; }
            set { mWrapMode = value; }
        }

        // A once (or default) clip stops at its end; the other modes play on until stopped.
        internal bool playing
        {
            get
            {
                if (!enabled) return false;
                WrapMode mode = wrapMode;
                return mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever || time < length || fresh;
            }
        }
    }
}
