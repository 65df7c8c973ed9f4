// Stands in for UnityEngine.GameObject: name, tag, layer, activity, components, Find, SendMessage.
// A placeholder object (mPlaceholder) stands for part of a scene or prefab that isn't written: it is
// blank-on-demand (see DESIGN.md, "Placeholders"). An asset object (mAsset, a loaded prefab) lives in no
// scene: it gets no messages until it is instantiated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal Transform mTransform;
        internal bool mActiveSelf = true;
        internal bool mPlaceholder;
        internal bool mAsset;
        internal bool mKeep;

        /// <summary>
        /// Any string is accepted here, where Unity throws for a tag that is not defined in the
        /// project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) : this(name, false, false, typeof(Transform)) { }

        internal GameObject(string name, bool placeholder, bool asset, Type transformType)
        {
            mName = name;
            mPlaceholder = placeholder;
            mAsset = asset;
            mTransform = (Transform)AddComponentRaw(transformType);
            if (!asset) FrameClock.sObjects.Add(this);
        }

        internal bool IsLive { get { return !mAsset && !mDestroyed; } }
        public Transform transform { get { return mTransform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return mActiveSelf; } }
        public bool activeInHierarchy { get { return mActiveSelf && (mTransform.mParent == null || mTransform.mParent.mGameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value) return;
            bool was = activeInHierarchy;
            mActiveSelf = value;
            ActivityChanged(was);
        }

        // 层级中的激活状态变化: 唤醒/启用 或 停用
        internal void ActivityChanged(bool was)
        {
            bool now = activeInHierarchy;
            if (!IsLive || was == now) return;
            if (now) Activate(); else Deactivate();
        }

        internal void Activate()
        {
            foreach (var c in mComponents.ToArray())
                if (c is MonoBehaviour mb && activeInHierarchy) mb.Wake();
            foreach (var t in mTransform.mChildren.ToArray())
                if (t.mGameObject.activeInHierarchy) t.mGameObject.Activate();
        }

        void Deactivate()
        {
            foreach (var c in mComponents.ToArray())
                if (c is MonoBehaviour mb) mb.Sleep();
            foreach (var t in mTransform.mChildren.ToArray())
                if (t.mGameObject.mActiveSelf) t.mGameObject.Deactivate();
        }

        internal Component AddComponentRaw(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.mGameObject = this;
            mComponents.Add(c);
            if (c is MonoBehaviour mb && !mAsset) FrameClock.sBehaviours.Add(mb);
            return c;
        }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponentRaw(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = AddComponentRaw(componentType);
            if (mPlaceholder) Placeholders.Wire(c);
            if (IsLive && activeInHierarchy && c is MonoBehaviour mb) mb.Wake();
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component GetComponentRaw(Type type)
        {
            foreach (var c in mComponents) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        // 占位物体: 没有就当场加一个空白组件
        internal Component OnDemand(Type type)
        {
            return mPlaceholder && Placeholders.CanAdd(type) ? AddComponent(type) : null;
        }

        /// <summary>
        /// On a placeholder object, a missing type that Placeholders.CanAdd allows is added blank,
        /// through AddComponent and its waking, and returned. Unity returns null there.
        /// </summary>
        public Component GetComponent(Type type) { return GetComponentRaw(type) ?? OnDemand(type); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public T GetComponentInChildren<T>()
        {
            var list = new List<T>();
            Collect(list, false);
            // When nothing matches, a placeholder object adds the component on itself through
            // OnDemand, where Unity returns null.
            return list.Count > 0 ? list[0] : (T)(object)OnDemand(typeof(T));
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in mComponents) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            Collect(list, false);
            return list.ToArray();
        }

        internal void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (var c in mComponents) if (c is T t) list.Add(t);
            foreach (var child in mTransform.mChildren) child.mGameObject.Collect(list, includeInactive);
        }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var c in mComponents.ToArray())
                if (c is MonoBehaviour mb && mb.Send(methodName, value)) received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // 场景里激活的同名物体; 没有就在当前场景里造一个占位物体 (每个名字一次)
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (var go in FrameClock.sObjects.ToArray())
            {
                if (go.mTransform.mParent != null && parts.Length > 1) continue;
                if (go.mName != parts[0] || !go.activeInHierarchy) continue;
                if (parts.Length == 1) return go;
                var t = go.mTransform.Find(name.TrimStart('/').Substring(parts[0].Length + 1));
                if (t != null && t.mGameObject.activeInHierarchy) return t.mGameObject;
            }
            // Unity returns null when no active object matches. This stub instead makes a
            // placeholder root and remembers it per name in FrameClock.sFound; for a path, the
            // object that the root's transform finds under it is returned. While that remembered
            // object still exists but was not matched above (for example it is inactive), the same
            // name gives null. Once it is destroyed, or a scene load clears sFound, a new one is
            // made.
            if (FrameClock.sFound.TryGetValue(name, out var made) && made) return null;
            var root = new GameObject(parts[0], true, false, typeof(RectTransform));
            var found = parts.Length == 1 ? root : root.mTransform.Find(name.TrimStart('/').Substring(parts[0].Length + 1)).mGameObject;
            FrameClock.sFound[name] = found;
            return found;
        }

        // 占位物体的空白子物体
        internal GameObject BlankChild(string childName)
        {
            var go = new GameObject(childName, true, mAsset, typeof(RectTransform));
            go.mTransform.SetParent(mTransform, false);
            return go;
        }

        // 立即销毁: 子物体一起, OnDisable / OnDestroy
        internal void DestroyNow()
        {
            if (mDying) return;
            mDying = true;
            foreach (var t in mTransform.mChildren.ToArray()) t.mGameObject.DestroyNow();
            foreach (var c in mComponents.ToArray()) c.DestroyNow();
            mTransform.mParent?.mChildren.Remove(mTransform);
            mDestroyed = true;
            FrameClock.sObjects.Remove(this);
        }
    }
}
