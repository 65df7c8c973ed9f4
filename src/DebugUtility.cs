/*
 * Wraps Unity's Debug logging, putting an optional tag in brackets before the message.
 */
using UnityEngine;

/// <summary>
/// 带分类标签的日志
/// </summary>
public class DebugUtility
{
    public static void Log(string msg, string tag = "")
    {
        Debug.Log(Format(msg, tag));
    }

    public static void LogError(string msg, string tag = "")
    {
        Debug.LogError(Format(msg, tag));
    }

    static string Format(string msg, string tag)
    {
        // "loaded" with tag "Net" becomes "[Net] loaded"; a null or empty tag adds nothing.
        return string.IsNullOrEmpty(tag) ? msg : "[" + tag + "] " + msg;
    }
}
