/*
 * Downloads a scene bundle, loads the named scene asynchronously while the bundle is still held,
 * and unloads the bundle only after the scene load ends. On a download error the coroutine stops
 * without counting progress or starting Next, so later queued loaders and the all-done callback
 * are not reached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AsynScene : AsynLoader
{
    string SceneName;
    AsyncOperation Asyncop;
    public AsynScene (bool Single = true) { bSingleMode = Single; }

    public void Set (string path, string scName)
    {
        SourcePath = path; SceneName = scName;
    }

    public override void StartLoad ()
    {
        MasterInstance.StartCoroutine(Load());
    }

    public override IEnumerator Load ()
    {
        assetsWWW = new WWW(SourcePath); 
        yield return assetsWWW;
        if (assetsWWW.error != null)
        {
            Debug.LogError(" WWW Server not Conection " + assetsWWW.url); yield break;
        }
        AssetBundle data = assetsWWW.assetBundle;

        Asyncop = Application.LoadLevelAsync(SceneName);
        yield return Asyncop;

        data.Unload(false);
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
