/*
 * Plays background music and sound effects through two AudioSources on one object, which the
 * Instance getter creates on first use and keeps across scene loads. Clips come from AudioResMgr
 * by name, and background music only starts or resumes while Global.BGMSwitch is on.
 */
using UnityEngine;

/// <summary>
/// 声音播放: 背景音乐(循环, 受 Global.BGMSwitch 控制)与音效; 首次访问时创建自己的物体, 跨场景保留
/// </summary>
public class AudioManager : MonoBehaviour
{
    private static AudioManager instance;
    public static AudioManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("AudioManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<AudioManager>();
            }
            return instance;
        }
    }

    private AudioSource mBgmSource;
    private AudioSource mEffectSource;

    void Awake()
    {
        mBgmSource = gameObject.AddComponent<AudioSource>();
        mBgmSource.loop = true;
        mEffectSource = gameObject.AddComponent<AudioSource>();
    }

    public void PlayBgMusic(string name)
    {
        // The clip is set even while the switch is off; only the playback waits on the switch.
        mBgmSource.clip = AudioResMgr.Instance.GetAudio(name);
        if (Global.BGMSwitch)
        {
            mBgmSource.Play();
        }
    }

    public void PauseBGM()
    {
        mBgmSource.Pause();
    }

    public void ResumeBGM()
    {
        if (Global.BGMSwitch)
        {
            mBgmSource.UnPause();
        }
    }

    // 名字为空时不播放
    public void PlayEffectAudio(string name, float volume = 1f)
    {
        if (string.IsNullOrEmpty(name))
        {
            return;
        }
        // PlayOneShot lets several effects overlap on the one source instead of cutting each other
        // off.
        mEffectSource.PlayOneShot(AudioResMgr.Instance.GetAudio(name), volume);
    }
}
