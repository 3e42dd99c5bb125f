/*
 * Downloads an asset bundle and stores its main asset as an AudioClip in a static table keyed by
 * ushort ID, which other code reads through HasID and Find. In queue mode each finished load
 * raises the shared progress count, then starts the next loader in the chain or, at the end of the
 * chain, fires the all-done callback. A failed download is logged but still counted and still
 * advances the chain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AsynAudio : AsynLoader
{
    /// <summary>
    /// Shared by all instances and kept until Clear, which AsynLoader.ClearAll calls at the start
    /// of every StartAll, so clips from an earlier run do not survive a new one.
    /// </summary>
    static Dictionary<ushort, AudioClip> AudioDic = new Dictionary<ushort, AudioClip>();

    ushort ID;
    public AsynAudio (bool Single = true) { bSingleMode = Single; }

    public static bool HasID(ushort id)
    {
        return AudioDic.ContainsKey(id);
    }

    public static AudioClip Find(ushort id)
    {
        AudioClip as0 = null; return AudioDic.TryGetValue(id, out as0) ? as0 : null;
    }

    public static void Clear()
    {
        AudioDic.Clear();
    }

    public void Set (string path, ushort ID)
    {
        SourcePath = path; this.ID = ID;
    }

    public override void StartLoad ()
    {
        MasterInstance.StartCoroutine(Load());
    }

    public override IEnumerator Load ()
    {
        assetsWWW = new WWW(SourcePath); 
        yield return assetsWWW;
        AssetBundle data = null;
        if (assetsWWW.error != null)
        {
            Debug.LogError(" WWW Server not Conection " + assetsWWW.url);
        }
        else data = assetsWWW.assetBundle;
        if(data != null)
        {
            // The indexer replaces an existing entry, e.g. when the same ID was queued twice
            // before either load finished.
            AudioDic[ID] = (AudioClip)data.mainAsset;
        }
        // Only a bundle that actually loaded is unloaded.
        if (data != null) data.Unload(false);
        assetsWWW.Dispose(); assetsWWW = null;

        if(!bSingleMode) CurrentCount++;

        if (Next == null)
        {
            if(!bSingleMode) if(AllDoneCallBall != null) AllDoneCallBall();
        }
        else
        {
            Next.StartLoad();
        }
    }
}
