// Not a Unity type: the stand-in's placeholders for the scenes and prefabs that are not written
// (DESIGN.md, "Placeholders"). A prefab placeholder is named after its path's last segment and carries
// the game's script of that name; a component added to a placeholder gets its serialized references
// as the editor leaves a wired prefab. Layout holds what a prefab holds beyond that (the host fills
// it, keyed "Type.field"): an array's or list's length ("3") or its elements' paths ("a,b"), the path
// of the object a field points at ("BuffBtn"; from the object up, the nearest that the prefab already
// holds, or holds the path's first part; ".." for the parent), a value by object name
// ("Box1=1,Box2=2") or for all, and for a field that the code fills itself, the children it reads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Placeholders
    {
        public static readonly Dictionary<string, string> Layout = new Dictionary<string, string>();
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
                    Type ft = f.FieldType;
                    if (Layout.TryGetValue(t.Name + "." + f.Name, out var layout)) { Apply(c, f, layout); continue; }
                    if (!Cloner.Serialized(f) || f.GetValue(c) != null) continue;
                    if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                    else if (ft == typeof(GameObject)) f.SetValue(c, c.transform.Find(f.Name).mGameObject);
                    else if (ft == typeof(Transform) || ft == typeof(RectTransform)) f.SetValue(c, c.transform.Find(f.Name));
                    else if (CanAdd(ft)) f.SetValue(c, (ft.Assembly != typeof(Object).Assembly ? Ancestor(c.mGameObject, ft) : null) ?? c.transform.Find(f.Name).mGameObject.GetComponent(ft));
                }
        }

        // 布局表的一项: 数组或列表的长度或元素路径, 引用的路径, 按物体名的值; 代码自己填的字段只建出它读的子物体
        static void Apply(Component c, FieldInfo f, string layout)
        {
            Type ft = f.FieldType, et = ft.IsArray ? ft.GetElementType() : ft.IsGenericType ? ft.GetGenericArguments()[ft.GetGenericArguments().Length - 1] : ft;
            bool many = ft.IsArray || typeof(IList).IsAssignableFrom(ft) || typeof(IDictionary).IsAssignableFrom(ft);
            if (!many && !typeof(Object).IsAssignableFrom(ft))
            {
                foreach (string pair in layout.Split(','))
                {
                    string[] kv = pair.Split('=');
                    if (kv.Length == 1 || kv[0] == c.mGameObject.mName)
                        f.SetValue(c, ft.IsEnum ? Enum.Parse(ft, kv[kv.Length - 1]) : Convert.ChangeType(kv[kv.Length - 1], ft));
                }
                return;
            }
            string[] paths = int.TryParse(layout, out int n) ? new string[n] : layout.Split(',');
            var items = new List<object>();
            for (int i = 0; i < paths.Length; i++)
            {
                string path = paths[i] ?? f.Name + i;
                if (!typeof(Component).IsAssignableFrom(et) && et != typeof(GameObject)) { items.Add(Activator.CreateInstance(et)); continue; }
                GameObject go = path == ".." ? c.transform.parent.mGameObject : (many ? c.transform.Find(path) : Held(c.transform, path)).mGameObject;
                items.Add(et == typeof(GameObject) ? go : (object)go.GetComponent(et));
            }
            if (!Cloner.Serialized(f)) return;
            if (!many) f.SetValue(c, items[0]);
            else if (ft.IsArray) { var arr = Array.CreateInstance(et, items.Count); for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i); f.SetValue(c, arr); }
            else { var list = (IList)Activator.CreateInstance(ft); foreach (var item in items) list.Add(item); f.SetValue(c, list); }
        }

        // 引用预设里别处已有的部分: 从自己往上, 第一个已有路径首段的 (后段尚未接好时在那里补上); 都没有就是自己下面的空白子物体
        static Transform Held(Transform from, string path)
        {
            string first = path.Split('/')[0];
            for (Transform t = from; t != null; t = t.mParent)
                if (t.mChildren.Exists(ch => ch.mGameObject.mName == first)) return t.Find(path);
            return from.Find(path);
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
