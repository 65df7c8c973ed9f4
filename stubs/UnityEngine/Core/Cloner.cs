// Not a Unity type: what Object.Instantiate does to a GameObject. The hierarchy is copied with its
// components; serialized fields are copied shallowly as Unity copies serialized values, references
// into the copied hierarchy pointing at the copies. Then the copy wakes (Awake, OnEnable).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        // Unity 序列化的字段: public 或 [SerializeField], 非 static/readonly/[NonSerialized]
        internal static bool Serialized(FieldInfo f)
        {
            // Unity also leaves out fields whose type it can't serialize, such as a Dictionary.
            // This test looks only at modifiers and attributes, so a public field of such a type
            // passes and is copied by reference.
            return !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
        }

        internal static GameObject Clone(GameObject src)
        {
            var map = new Dictionary<Object, Object>();
            var root = CopyTree(src, map);
            root.mName = src.mName + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            if (root.activeInHierarchy) root.Activate();
            return root;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.mName, src.mPlaceholder, false, src.mTransform.GetType());
            go.tag = src.tag;
            go.layer = src.layer;
            go.mActiveSelf = src.mActiveSelf;
            Transform s = src.mTransform, t = go.mTransform;
            t.mLocalPosition = s.mLocalPosition;
            t.mLocalRotation = s.mLocalRotation;
            t.mLocalScale = s.mLocalScale;
            if (s is RectTransform rs) ((RectTransform)t).sizeDelta = rs.sizeDelta;
            map[src] = go;
            map[s] = t;
            foreach (var c in src.mComponents)
                if (!(c is Transform)) map[c] = go.AddComponentRaw(c.GetType());
            foreach (var child in s.mChildren)
            {
                var copy = CopyTree(child.mGameObject, map);
                copy.mTransform.mParent = t;
                t.mChildren.Add(copy.mTransform);
            }
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour b) ((Behaviour)dst).mEnabled = b.mEnabled;
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool standIn = t.Assembly == typeof(Object).Assembly;
                    if (f.IsInitOnly || !(standIn || Serialized(f)) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    object v = f.GetValue(src);
                    // 替身的事件之类 (非 Object 的类) 留给新组件自己的
                    if (standIn && v != null && !(v is Object) && !(v is string) && !(v is IList) && !f.FieldType.IsValueType) continue;
                    f.SetValue(dst, Copy(v, map));
                }
        }

        static object Copy(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Array a)
            {
                var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) arr.SetValue(Copy(a.GetValue(i), map), i);
                return arr;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in list) copy.Add(Copy(e, map));
                return copy;
            }
            // Any other value, an instance of a plain [Serializable] class included, comes back as
            // the same reference, so original and copy share it. Unity gives the copy its own copy
            // of such a value.
            return v;
        }
    }
}
