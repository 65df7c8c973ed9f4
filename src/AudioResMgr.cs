/*
 * Loads audio clips by name from the Resources Audio folder and keeps each one in a dictionary, so
 * later requests skip Resources.Load; AudioManager gets its clips from here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 音频资源: 按名字从 Resources/Audio 加载并缓存
/// </summary>
public class AudioResMgr
{
    const string AudioPath = "Audio/";

    private static AudioResMgr instance;
    public static AudioResMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AudioResMgr();
            }
            return instance;
        }
    }

    private Dictionary<string, AudioClip> mClips = new Dictionary<string, AudioClip>();

    public IEnumerator PreLoad(string name)
    {
        GetAudio(name);
        yield return null;
    }

    public AudioClip GetAudio(string name)
    {
        AudioClip clip;
        if (!mClips.TryGetValue(name, out clip))
        {
            clip = Resources.Load<AudioClip>(AudioPath + name);
            if (clip != null)
            {
                // Only clips that were found are cached, so a missing name is looked up again on
                // every call and returns null.
                mClips[name] = clip;
            }
        }
        return clip;
    }
}
