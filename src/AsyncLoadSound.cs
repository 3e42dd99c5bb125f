/*
 * Downloads an asset bundle whose main asset is an AudioClip and hands the clip with the loader to
 * a callback, then releases the bundle. StartLoading(name, callback) reassigns both, so a finished
 * loader can be reused.
 */
using UnityEngine;
using System.Collections;

public class AsyncLoadSound{
    
    public delegate void LoadDoneCallBack(AudioClip clip,AsyncLoadSound loader);
    LoadDoneCallBack CallBackFunc = null;
    public string ObjName;
    public WWW assetsWWW = null;

    public AsyncLoadSound(string Name, LoadDoneCallBack callbkFunc)
    {
        ObjName = Name;
        CallBackFunc = callbkFunc;
    }

    public void StartLoading(string name, LoadDoneCallBack callbkFunc)
    {
        ObjName = name;
        CallBackFunc = callbkFunc;
        assetsWWW = null;
        GameMain.Instance.StartCoroutine(Load());
    }

    public void StartLoading()
    {
        GameMain.Instance.StartCoroutine(Load());

    }

    public IEnumerator Load()
    {
        // Unlike the object loader, ObjName is passed as it is, so it must already carry its
        // extension.
        string pathUrl = GameGlobal.GetFullPath(ObjName, true);

        assetsWWW = new WWW(pathUrl);

        // Wait for download to complete 
        yield return assetsWWW;

        if (assetsWWW.error != null)
        {
            Debug.LogError(" WWW Server not Conection " + assetsWWW.url);
            yield break;
        }
        AssetBundle data = assetsWWW.assetBundle;

        // A null bundle skips the callback, and a main asset that is not an AudioClip makes the
        // cast throw.
        if (CallBackFunc != null && data != null)
        {
            CallBackFunc((AudioClip)data.mainAsset, this);
        }
        assetsWWW.assetBundle.Unload(false);
        assetsWWW.Dispose();
        assetsWWW = null;
        ObjName = null;
        CallBackFunc = null;
    }


   
}
