// Stands in for UnityEngine.Animator, AnimatorStateInfo, AnimatorUpdateMode and StateMachineBehaviour:
// keeps the state last played and its time, and calls the controller's behaviours as Unity does
// (OnStateEnter on Play, OnStateUpdate each frame after, OnStateExit on leaving). Nothing moves.
// Controllers are not written: the behaviour asked for is made on first ask, and a state has no
// motion, so it lasts one second, as an empty state does in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode
    {
        Normal = 0,
        UnscaledTime = 2,
    }

    public struct AnimatorStateInfo
    {
        readonly string mName;

        internal AnimatorStateInfo(string name, float time, float length)
        {
            mName = name;
            normalizedTime = time / length;
        }

        // Whole part: times played through; fraction: progress in the current loop.
        public float normalizedTime { get; private set; }

        public bool IsName(string name) { return mName == name; }
    }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        const float StateLength = 1f;

        readonly List<StateMachineBehaviour> mBehaviours = new List<StateMachineBehaviour>();
        string mState;
        float mTime;

        public AnimatorUpdateMode updateMode { get; set; }

        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            foreach (StateMachineBehaviour b in mBehaviours)
            {
                if (b is T) return (T)b;
            }
            T made = Activator.CreateInstance<T>();
            mBehaviours.Add(made);
            return made;
        }

        public void Play(string stateName)
        {
            if (mState != null)
            {
                foreach (StateMachineBehaviour b in mBehaviours.ToArray()) b.OnStateExit(this, Info(), 0);
            }
            mState = stateName;
            mTime = 0f;
            foreach (StateMachineBehaviour b in mBehaviours.ToArray()) b.OnStateEnter(this, Info(), 0);
            StandInDriver.Add(Advance);
        }

        AnimatorStateInfo Info() { return new AnimatorStateInfo(mState, mTime, StateLength); }

        // Runs once a frame on the stand-in's driver while the animator lives; an inactive one waits.
        bool Advance(float deltaTime)
        {
            if (this == null) return false;
            if (!enabled || !gameObject.activeInHierarchy) return true;
            mTime += updateMode == AnimatorUpdateMode.UnscaledTime && Time.timeScale > 0f ? deltaTime / Time.timeScale : deltaTime;
            foreach (StateMachineBehaviour b in mBehaviours.ToArray()) b.OnStateUpdate(this, Info(), 0);
            return true;
        }
    }
}
