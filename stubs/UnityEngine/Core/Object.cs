// Stands in for UnityEngine.Object: the base of everything the engine owns. A destroyed object
// compares equal to null and converts to false, as in Unity.
using System;

namespace UnityEngine
{
    public class Object
    {
        internal bool mDestroyed;
        internal bool mDying;
        internal string mName = "";

        public string name
        {
            get { return this is Component c && c.mGameObject != null ? c.mGameObject.mName : mName; }
            set { if (this is Component c && c.mGameObject != null) c.mGameObject.mName = value; else mName = value; }
        }

        static bool IsNull(Object o) { return o is null || o.mDestroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object exists) { return !IsNull(exists); }
        public override bool Equals(object other) { return other is null ? IsNull(this) : other is Object o && this == o; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // 克隆 GameObject 连同层级和组件; 克隆组件就克隆它的物体, 返回副本上的那个组件
        public static Object Instantiate(Object original)
        {
            if (original is Component c) return Cloner.Clone(c.mGameObject).mComponents[c.mGameObject.mComponents.IndexOf(c)];
            // For null this throws inside Cloner, and for an Object that is neither a GameObject
            // nor a Component it throws at the cast. Unity throws an ArgumentException for null
            // and copies other objects such as materials.
            return Cloner.Clone((GameObject)original);
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        // 帧末销毁 (t 秒之后)
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj)) FrameClock.sPendingDestroys.Add((obj, Time.time + t));
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            if (obj is GameObject go) go.DestroyNow();
            else if (obj is Component c) c.DestroyNow();
            else obj.mDestroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.mGameObject;
            if (go != null) go.mKeep = true;
        }
    }
}
