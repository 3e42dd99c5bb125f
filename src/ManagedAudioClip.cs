/*
 * Pairs an audio clip with a tag, a priority and a compression flag.
 */
using UnityEngine;

public class ManagedAudioClip : Component{
    public AudioClip audioClip;
    public string audioTag;
    public float priority;
    public bool compressed = true; //是否是已经压缩过的

    public ManagedAudioClip ()
	{
	}

    public ManagedAudioClip(AudioClip c, string t, int p)
    {
        audioClip = c;
        audioTag = t;
        // Non-positive priorities become 1, so 0 or -3 gives 1.0 and 5 gives 5.0.
        priority = p > 0 ? p : 1.0f;
    }
};
