// Stands in for DOTween (namespace DG.Tweening): path tweens on a Transform. A tween runs on the
// stand-in's driver, once a frame of the frame clock: after its duration its target is at the end
// of the path and OnComplete is called. A tween whose target is destroyed is killed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public enum Ease
    {
        InQuad,
        OutQuad,
        OutQuart,
    }

    public enum PathType
    {
        Linear,
        CatmullRom,
    }

    public enum PathMode
    {
        Full3D,
    }

    public enum LogBehaviour
    {
        Default,
    }

    public static class DOTween
    {
        internal static readonly List<Tween> sTweens = new List<Tween>();

        // Starts the runner that steps the tweens (settings are not modelled; a first tween starts it too).
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            StandInDriver.Ensure();
        }

        // Kills the target's tweens, where they are, without completion; the number killed.
        internal static int Kill(object target)
        {
            int n = 0;
            // Tweens of destroyed targets are gone, as in DOTween's safe mode.
            sTweens.RemoveAll(t => t.mTarget is UnityEngine.Object o && o == null);
            foreach (Tween t in sTweens.ToArray())
            {
                if (t.mTarget != target) continue;
                t.Kill();
                n++;
            }
            return n;
        }
    }

    public abstract class Tween
    {
        internal object mTarget;
        internal float mDuration;
        internal float mElapsed;
        internal Ease mEase = Ease.OutQuad;
        internal TweenCallback mOnComplete;
        bool mKilled;

        internal Tween(object target, float duration)
        {
            mTarget = target;
            mDuration = duration;
            DOTween.sTweens.Add(this);
            StandInDriver.Add(Step);
        }

        internal void Kill()
        {
            mKilled = true;
            DOTween.sTweens.Remove(this);
        }

        bool Step(float deltaTime)
        {
            if (mKilled) return false;
            if (mTarget is UnityEngine.Object o && o == null)
            {
                Kill();
                return false;
            }
            mElapsed += deltaTime;
            if (mElapsed < mDuration)
            {
                Goto(mElapsed);
                return true;
            }
            Goto(mDuration);
            Kill();
            if (mOnComplete != null) mOnComplete();
            return false;
        }

        // Puts the target where it is at that time of the tween.
        internal abstract void Goto(float time);

        internal float Eased(float time)
        {
            float t = mDuration > 0f ? Mathf.Clamp01(time / mDuration) : 1f;
            switch (mEase)
            {
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return t * (2f - t);
                case Ease.OutQuart: return 1f - (1f - t) * (1f - t) * (1f - t) * (1f - t);
                default: return t;
            }
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener(object target, float duration) : base(target, duration) { }
    }

    // A Transform's position along waypoints: straight lines between them at even speed (the path's
    // type and resolution only shape the curve drawn in Unity, so the end and timing are the same).
    internal class PathTweener : Tweener
    {
        readonly Transform mTransform;
        readonly Vector3[] mPoints;
        internal TweenCallback<int> mOnWaypointChange;
        int mWaypoint = -1;

        internal PathTweener(Transform transform, Vector3[] path, float duration) : base(transform, duration)
        {
            mTransform = transform;
            mPoints = new Vector3[path.Length + 1];
            mPoints[0] = transform.position;
            path.CopyTo(mPoints, 1);
        }

        internal override void Goto(float time)
        {
            float total = 0f;
            for (int i = 1; i < mPoints.Length; i++) total += Vector3.Distance(mPoints[i - 1], mPoints[i]);
            float left = Eased(time) * total;
            int reached = 0;
            Vector3 pos = mPoints[mPoints.Length - 1];
            for (int i = 1; i < mPoints.Length; i++)
            {
                float seg = Vector3.Distance(mPoints[i - 1], mPoints[i]);
                if (left < seg)
                {
                    pos = Vector3.Lerp(mPoints[i - 1], mPoints[i], left / seg);
                    break;
                }
                left -= seg;
                reached = i;
            }
            mTransform.position = pos;
            // Waypoint 0 is the start; each one passed is reported once, in order.
            while (mWaypoint < reached)
            {
                mWaypoint++;
                if (mOnWaypointChange != null) mOnWaypointChange(mWaypoint);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            return new PathTweener(target, path, duration);
        }

        public static int DOKill(this Component target)
        {
            return DOTween.Kill(target);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.mEase = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.mOnComplete = action;
            return t;
        }

        public static T OnWaypointChange<T>(this T t, TweenCallback<int> action) where T : Tween
        {
            PathTweener path = t as PathTweener;
            if (path != null) path.mOnWaypointChange = action;
            return t;
        }
    }
}
