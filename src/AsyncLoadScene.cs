/*
 * Downloads a scene asset bundle, then loads the level of the same name asynchronously, unloads
 * the bundle and reports to the callback.
 */
using UnityEngine;
using System.Collections;
using System;

public class AsyncLoadScene{
    public delegate void LoadDoneCallBack(AsyncLoadScene loader);
    LoadDoneCallBack CallBackFunc = null;
    string SceneName;
    public WWW assetsWWW = null;
    public AsyncOperation Asyncop = null;
    public AsyncLoadScene(string name, LoadDoneCallBack callbkFunc)
    {
        // The clear runs at construction, before StartLoading, so building a loader already
        // empties the bundle manager.
        Single<BundleManager>.Instance.Clear();
        SceneName = name;
        CallBackFunc = callbkFunc;
    }

    public void StartLoading()
    {
        GameMain.Instance.StartCoroutine(Load());
    }
    public IEnumerator Load()
    {

        string pathUrl = GameGlobal.GetFullPath(SceneName + ".unity3d", true);
        assetsWWW = new WWW(pathUrl);
        yield return assetsWWW;
        if (assetsWWW.error != null)
        {
            Debug.LogError(" WWW Server not Conection " + assetsWWW.url);
            yield break;
        }
        // Reading assetBundle loads the bundle. It is kept until LoadLevelAsync completes because
        // the level is loaded by SceneName from it.
        AssetBundle data = assetsWWW.assetBundle;
        Asyncop = Application.LoadLevelAsync(SceneName);
        

        yield return Asyncop;

        data.Unload(false);
        assetsWWW.Dispose();
        assetsWWW = null;
        if (CallBackFunc != null)
        {
            CallBackFunc(this);
        }
        Asyncop = null;
        SceneName = null;
    }
}
