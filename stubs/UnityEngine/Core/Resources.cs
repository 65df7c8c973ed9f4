// Stands in for UnityEngine.Resources: a text file under Assets/Resources (.txt, .json, .bytes) loads
// as a TextAsset; anything else is a blank placeholder of the asked type, a GameObject when untyped
// (a prefab placeholder, DESIGN.md "Placeholders"). The same path gives the same asset again.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> sCache = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        static Object Load(string path, Type type)
        {
            string file = null;
            foreach (string ext in new[] { ".txt", ".json", ".bytes" })
                if (File.Exists(Path.Combine(Application.dataPath, "Resources", path + ext))) file = Path.Combine(Application.dataPath, "Resources", path + ext);
            bool text = type.IsAssignableFrom(typeof(TextAsset)) && (file != null || type == typeof(TextAsset));
            bool prefab = !text && (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type));
            string key = (prefab ? "prefab" : type.FullName) + ":" + path;
            if (!sCache.TryGetValue(key, out var asset) || !asset)
            {
                if (text) asset = file != null ? new TextAsset(File.ReadAllBytes(file)) : new TextAsset();
                else if (prefab) asset = Placeholders.Prefab(path);
                else asset = (Object)Activator.CreateInstance(type);
                asset.name = path.Substring(path.LastIndexOf('/') + 1);
                sCache[key] = asset;
            }
            return typeof(Component).IsAssignableFrom(type) ? ((GameObject)asset).GetComponent(type) : asset;
        }
    }
}
