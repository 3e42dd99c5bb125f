/*
 * Downloads a file and hands its name and raw bytes to a callback, then advances the loader chain
 * like the other queued loaders. On error the callback is skipped but the load is still counted
 * and the chain still moves on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AsynFile : AsynLoader
{
    public delegate void LoadDoneCallBack (string filename, byte[] obj);
    string FileName;
    LoadDoneCallBack CallBack;
    public AsynFile (bool Single = true) { bSingleMode = Single; }

    public void Set (string path, string filename, LoadDoneCallBack filecbk)
    {
        // The URL is path and filename joined with no separator, e.g. "data/" and "a.bin" give
        // "data/a.bin", so path must end with one.
        SourcePath = path + filename; FileName = filename; CallBack = filecbk;
    }

    public override void StartLoad ()
    {
        MasterInstance.StartCoroutine(Load());
    }

    public override IEnumerator Load ()
    {
        assetsWWW = new WWW(SourcePath); yield return assetsWWW;
        if(assetsWWW.error != null)
        {
            Debug.LogError(" assetsWWW Server not Conection " + assetsWWW.url);
        }
        else if(CallBack != null) CallBack(FileName, assetsWWW.bytes);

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
