// Stands in for UnityEngine.WWW, for local files only: a plain path or a file:// URL is read at once,
// so it is done when made; a failed read is logged and gives no bytes.
using System;
using System.IO;

namespace UnityEngine
{
    public class WWW
    {
        readonly byte[] mBytes = new byte[0];

        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
            try { mBytes = File.ReadAllBytes(path); }
            catch (Exception e) { Debug.LogError("WWW " + url + ": " + e.Message); }
        }

        public byte[] bytes { get { return mBytes; } }
        public bool isDone { get { return true; } }
    }
}
