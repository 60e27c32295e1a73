/*
 * Plays background music and one-shot sound effects through two AudioSource components. Both sit
 * on one object that is created on first use and kept across scene loads. Each call first reads
 * its on/off switch from PlayerPrefs, then fetches the clip by name through ResourceManager.
 */
using UnityEngine;

// 音乐和音效。设置界面的开关存在 PlayerPrefs 的 "music" 和 "sound"（1 开，0 关，默认开）。
public class AudioTools
{
    private static AudioSource music;
    private static AudioSource sound;

    // 音乐关着时停掉当前音乐，不播放
    public static void PlayMusic(string name, float volume, bool loop)
    {
        Init();
        // Init runs before this check, so even with music off the sources exist and any music
        // already playing is stopped.
        if (PlayerPrefs.GetInt("music", 1) == 0)
        {
            music.Stop();
            return;
        }
        music.clip = GetClip(name);
        music.volume = volume;
        music.loop = loop;
        music.Play();
    }

    public static void PlaySound(string name, float volume = 1, float pitch = 1)
    {
        // Sound off returns before Init, so muted effects never create the audio object.
        if (PlayerPrefs.GetInt("sound", 1) == 0)
        {
            return;
        }
        Init();
        sound.pitch = pitch;
        sound.PlayOneShot(GetClip(name), volume);
    }

    private static void Init()
    {
        // Both sources are created together, so checking music alone tells whether Init has
        // already run.
        if (music != null)
        {
            return;
        }
        GameObject go = new GameObject("AudioTools");
        Object.DontDestroyOnLoad(go);
        music = go.AddComponent<AudioSource>();
        sound = go.AddComponent<AudioSource>();
    }

    private static AudioClip GetClip(string name)
    {
        Singleton<ResourceManager>.Instance.CreateResource(name, null);
        return Singleton<ResourceManager>.Instance.GetResource(name) as AudioClip;
    }
}
