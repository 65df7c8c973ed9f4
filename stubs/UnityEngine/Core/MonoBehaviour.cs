// Stands in for UnityEngine.MonoBehaviour: a game script. Its messages (Awake, OnEnable, Start, Update,
// LateUpdate, OnDisable, OnDestroy, OnLevelWasLoaded, OnApplicationQuit, SendMessage targets) are found
// by name on the script's type, private ones too, and called by the frame clock as Unity calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken, mStarted, mEnableSent;

        static readonly Dictionary<(Type, string, int), MethodInfo> sMethods = new Dictionary<(Type, string, int), MethodInfo>();

        // 名为 name、有 args 个参数的方法, 从本类型往上找到 MonoBehaviour 为止
        static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (sMethods.TryGetValue((type, name, args), out var m)) return m;
            for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == args) { m = mi; break; }
            return sMethods[(type, name, args)] = m;
        }

        // 调用消息 (带参数时也接受无参的方法); 异常像 Unity 一样记录后继续. 有接收者时返回 true
        internal bool Send(string message, object arg = null)
        {
            var m = (arg != null ? FindMethod(GetType(), message, 1) : null) ?? FindMethod(GetType(), message, 0);
            if (m == null) return false;
            try { m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        // Awake 一次, 然后启用时 OnEnable
        internal void Wake()
        {
            if (!mAwoken) { mAwoken = true; Send("Awake"); }
            if (mEnabled && !mEnableSent && !mDying && mGameObject.activeInHierarchy) { mEnableSent = true; Send("OnEnable"); }
        }

        // 物体停用: OnDisable, 协程停止
        internal void Sleep()
        {
            if (mEnableSent) { mEnableSent = false; Send("OnDisable"); }
            StopAllCoroutines();
        }

        internal override void EnabledChanged()
        {
            if (!mAwoken || !mGameObject.IsLive || !mGameObject.activeInHierarchy) return;
            if (mEnabled && !mEnableSent) { mEnableSent = true; Send("OnEnable"); }
            else if (!mEnabled && mEnableSent) { mEnableSent = false; Send("OnDisable"); }
        }

        internal override void DestroyNow()
        {
            if (mDying) return;
            mDying = true;
            Sleep();
            if (mAwoken) Send("OnDestroy");
            FrameClock.sBehaviours.Remove(this);
            FrameClock.sInvokes.RemoveAll(i => i.owner == this);
            base.DestroyNow();
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!mGameObject.IsLive || !mGameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            FrameClock.sCoroutines.Add(co);
            co.Resume();
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (var co in FrameClock.sCoroutines.ToArray())
                if (co.mOwner == this) co.Finish(false);
        }

        // time 秒 (游戏时间) 之后调用名为 methodName 的方法
        public void Invoke(string methodName, float time)
        {
            // When it comes due, a name with no matching method finds no receiver in Send and is
            // dropped without a message, where Unity logs an error.
            FrameClock.sInvokes.Add((this, methodName, Time.time + time));
        }
    }
}
