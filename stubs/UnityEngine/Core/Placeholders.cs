// Not a Unity type: the stand-in's placeholders for the scenes and prefabs that are not written
// (DESIGN.md, "Placeholders"). A prefab placeholder is named after its path's last segment and carries
// the game's script of that name; a component added to a placeholder gets its serialized references
// as the editor leaves a wired prefab.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Placeholders
    {
        static readonly Dictionary<string, Type> sScripts = new Dictionary<string, Type>();

        // 可以当场加上的组件类型
        internal static bool CanAdd(Type type)
        {
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Component)
                && type != typeof(Behaviour) && type != typeof(MonoBehaviour) && !typeof(Transform).IsAssignableFrom(type);
        }

        // 游戏里同名的 MonoBehaviour (全局命名空间), 没有则 null
        static Type ScriptType(string name)
        {
            if (sScripts.TryGetValue(name, out var type)) return type;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                var t = asm.GetType(name);
                if (t != null && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract) { type = t; break; }
            }
            return sScripts[name] = type;
        }

        // 预设占位: 不在场景里, 实例化之后才收到消息
        internal static GameObject Prefab(string path)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            var go = new GameObject(name, true, true, typeof(RectTransform));
            var script = ScriptType(name);
            if (script != null) go.AddComponent(script);
            return go;
        }

        // 序列化引用: GameObject / 组件字段给一个以字段命名的空白子物体, 数组和列表为空, 字符串为空
        internal static void Wire(Component c)
        {
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Cloner.Serialized(f) || f.GetValue(c) != null) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                    else if (ft == typeof(GameObject)) f.SetValue(c, c.transform.Find(f.Name).mGameObject);
                    else if (ft == typeof(Transform) || ft == typeof(RectTransform)) f.SetValue(c, c.transform.Find(f.Name));
                    else if (CanAdd(ft)) f.SetValue(c, (ft.Assembly != typeof(Object).Assembly ? Ancestor(c.mGameObject, ft) : null) ?? c.transform.Find(f.Name).mGameObject.GetComponent(ft));
                }
        }

        // 自己或上层已有这种游戏脚本时引用它 (预设里子物体指回它的主人), 也挡住循环
        static Component Ancestor(GameObject go, Type type)
        {
            for (Transform t = go.mTransform; t != null; t = t.mParent)
                foreach (var c in t.mGameObject.mComponents)
                    if (c.GetType() == type) return c;
            return null;
        }
    }
}
