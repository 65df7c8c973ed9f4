// Not a Unity type: Unity has no such call. The frame clock plays the engine's main loop for the host
// and the tests only: Step runs one frame of the given length (a pending scene load, Start, Update,
// Invoke, coroutines, LateUpdate, end-of-frame coroutines, destroys). The game's code never calls it.
// Scenes: Scenes is the build list (a scene's index is its place in it); SceneLoaded(name, index) is
// raised when a scene loads, after the old scene's objects are gone and before OnLevelWasLoaded, so
// the host can put that scene's own scripts on placeholder objects (GameObject.Find(name) makes one).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class FrameClock
    {
        public static readonly List<string> Scenes = new List<string>();
        public static event Action<string, int> SceneLoaded;

        internal static readonly List<GameObject> sObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, float due)> sInvokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(Object obj, float due)> sPendingDestroys = new List<(Object, float)>();
        internal static readonly Dictionary<string, GameObject> sFound = new Dictionary<string, GameObject>();
        internal static int sFrame;
        internal static bool sEndOfFrame;
        internal static (int index, AsyncOperation op)? sPendingLoad;

        static bool Runs(MonoBehaviour mb) { return !mb.mDying && mb.mEnabled && mb.mGameObject.activeInHierarchy; }

        // 运行一帧, 长 seconds 秒 (真实时间; 游戏时间乘 Time.timeScale)
        public static void Step(float seconds)
        {
            sFrame++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += seconds;
            if (sPendingLoad is var (index, op) && op.allowSceneActivation)
            {
                sPendingLoad = null;
                LoadNow(index);
                op.mDone = true;
            }
            bool started;
            do
            {
                started = false;
                foreach (var mb in sBehaviours.ToArray())
                    if (!mb.mStarted && mb.mAwoken && Runs(mb)) { mb.mStarted = started = true; mb.Send("Start"); }
            } while (started);
            foreach (var mb in sBehaviours.ToArray())
                if (mb.mStarted && Runs(mb)) mb.Send("Update");
            foreach (var inv in sInvokes.ToArray())
                if (inv.due <= Time.time && sInvokes.Remove(inv)) inv.owner.Send(inv.method);
            foreach (var co in sCoroutines.ToArray())
                if (co.CanResume(false)) co.Resume();
            foreach (var mb in sBehaviours.ToArray())
                if (mb.mStarted && Runs(mb)) mb.Send("LateUpdate");
            sEndOfFrame = true;
            foreach (var co in sCoroutines.ToArray())
                if (co.CanResume(true)) co.Resume();
            sEndOfFrame = false;
            foreach (var d in sPendingDestroys.ToArray())
                if (d.due <= Time.time && sPendingDestroys.Remove(d)) Object.DestroyImmediate(d.obj);
        }

        internal static void RequestLoad(string name, AsyncOperation op)
        {
            int index = Scenes.IndexOf(name);
            if (index < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            else sPendingLoad = (index, op);
        }

        // 换场景: 不保留的物体销毁, 通知宿主, 然后 OnLevelWasLoaded
        static void LoadNow(int index)
        {
            foreach (var go in sObjects.ToArray())
                if (go.mTransform.mParent == null && !go.mKeep) go.DestroyNow();
            sFound.Clear();
            SceneLoaded?.Invoke(Scenes[index], index);
            foreach (var mb in sBehaviours.ToArray())
                if (!mb.mDying && mb.mGameObject.activeInHierarchy) mb.Send("OnLevelWasLoaded", index);
        }

        // 退出, 像 Unity 一样给所有活着的脚本发 OnApplicationQuit
        public static void Quit()
        {
            foreach (var mb in sBehaviours.ToArray())
                if (!mb.mDying) mb.Send("OnApplicationQuit");
        }

        // 测试用: 销毁一切, 清掉场景状态, 时间归零
        public static void Reset()
        {
            foreach (var go in sObjects.ToArray())
                if (go.mTransform.mParent == null) go.DestroyNow();
            sObjects.Clear();
            sBehaviours.Clear();
            sCoroutines.Clear();
            sInvokes.Clear();
            sPendingDestroys.Clear();
            sFound.Clear();
            Scenes.Clear();
            SceneLoaded = null;
            sPendingLoad = null;
            sFrame = 0;
            Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0f;
            Time.timeScale = 1f;
            Resources.sCache.Clear();
        }
    }
}
