/*
 * Requests an audio asset named Sound plus the id, with the unity3d extension, as soon as it is
 * constructed. It keeps only the id.
 */
using UnityEngine;

/// <summary>
/// 音频模型
/// </summary>
public class CSoundModel
{
    private ushort m_usSoundID;

    public CSoundModel(ushort soundID)
    {
        m_usSoundID = soundID;
        StartLoad();
    }
    private void StartLoad()
    {
        string path = GameGlobal.GetFullPath(eLoadType.Sound.ToString()+ m_usSoundID + ".unity3d",true);
        AsynLoader.CreateAudio(path, m_usSoundID);
    }
}
