// Stands in for UnityEngine.WWW, for local files only: a plain path or a file:// URL is read at once,
// so it is done when made; a failed read is logged, gives no bytes and sets error. Dispose has
// nothing to release here.
using System;
using System.IO;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        readonly byte[] mBytes = new byte[0];
        readonly string mError;

        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
            try { mBytes = File.ReadAllBytes(path); }
            catch (Exception e) { mError = e.Message; Debug.LogError("WWW " + url + ": " + e.Message); }
        }

        public byte[] bytes { get { return mBytes; } }
        public bool isDone { get { return true; } }
        public string error { get { return mError; } }
        public void Dispose() { }
    }
}
