/*
 * Lazily created single instance that plays interface sounds. Clips are grouped by MusicTag and
 * loaded from Resources on first use, then cached per group. PlayMusic plays a clip once, or loops
 * it on the UI audio source; PlayBgMusic restarts the stage music if its setting allows. Both need
 * GameMain.Instance to exist.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 界面音效管理: 按 MusicTag 分组, 每组一列音效, PlayMusic 用组内序号播放.
/// 音效开关(isOpen)取自 CAccountData 存在 PlayerPrefs 里的 sysSOUND, 背景音乐开关取自 sysMUSIC.
/// </summary>
public class LevelMusicManager
{
    /// <summary>
    /// 按钮音效序号(旧的叫法)
    /// </summary>
    public static class music
    {
        public const int music_button = 0;
        public const int music_fight = 8;
    }

    /// <summary>
    /// 界面音效序号(活动界面的叫法)
    /// </summary>
    public static class MusicType
    {
        public const int UI = 0;
        public const int EFFECT = 2;
    }

    private static LevelMusicManager m_Instance;

    /// <summary>
    /// Created on first access; the constructor reads the saved sound setting at that moment.
    /// </summary>
    public static LevelMusicManager instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new LevelMusicManager();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// 音效开关, 登录后由 CAccountData.getSystemInfo 按设置改写
    /// </summary>
    public bool isOpen;

    /// <summary>
    /// 每个 MusicTag 一组已加载的音效, 键为组内序号
    /// </summary>
    private Dictionary<int, AudioClip>[] m_dicClipArray = new Dictionary<int, AudioClip>[(int)MusicTag.birth + 1];

    public LevelMusicManager()
    {
        // 未存过的设置默认打开, 与 CAccountData.setSystem 一致
        isOpen = PlayerPrefs.GetInt(sysType.sysSOUND.ToString(), 1) == 1;
        // Every group gets an empty dictionary now, so GetClip never meets a null slot.
        for (int i = 0; i < m_dicClipArray.Length; i++)
        {
            m_dicClipArray[i] = new Dictionary<int, AudioClip>();
        }
    }

    /// <summary>
    /// 播放 tag 组里序号为 id 的音效. loop 为真时作为界面循环音乐放在 UIAudioSourceComp 上.
    /// </summary>
    public void PlayMusic(int id, bool loop = false, MusicTag tag = MusicTag.button)
    {
        // With sound off, nothing is loaded or played, looping clips included.
        if (!isOpen || GameMain.Instance == null)
        {
            return;
        }
        AudioClip clip = GetClip(id, tag);
        if (clip == null)
        {
            Debug.LogError("Music clip is none: " + tag + " " + id);
            return;
        }
        if (loop)
        {
            // A looping clip replaces whatever the UI source was playing.
            AudioSource source = GameMain.Instance.UIAudioSourceComp;
            source.clip = clip;
            source.loop = true;
            source.Play();
        }
        else if (GameMain.Instance.audio != null)
        {
            // PlayOneShot lets several button sounds overlap on the same source.
            GameMain.Instance.audio.PlayOneShot(clip);
        }
    }

    /// <summary>
    /// 重新播放场景背景音乐(背景音乐开关打开时)
    /// </summary>
    public void PlayBgMusic()
    {
        if (GameMain.Instance == null)
        {
            return;
        }
        // A missing setting counts as on (1).
        if (PlayerPrefs.GetInt(sysType.sysMUSIC.ToString(), 1) != 1)
        {
            return;
        }
        AudioSource source = GameMain.Instance.GameStageAudioSourceComp;
        // Only resumes a clip already assigned to the stage source; it never loads one and does
        // not restart music that is still playing.
        if (source.clip != null && !source.isPlaying)
        {
            source.loop = true;
            source.Play();
        }
    }

    private AudioClip GetClip(int id, MusicTag tag)
    {
        Dictionary<int, AudioClip> dic = m_dicClipArray[(int)tag];
        AudioClip clip;
        // A cached null counts as missing, so a clip that failed to load is tried again on the
        // next call.
        if (!dic.TryGetValue(id, out clip) || clip == null)
        {
            // For tag button and id 0 the path is Sound/button/0.
            clip = Resources.Load("Sound/" + tag.ToString() + "/" + id, typeof(AudioClip)) as AudioClip;
            dic[id] = clip;
        }
        return clip;
    }
}
