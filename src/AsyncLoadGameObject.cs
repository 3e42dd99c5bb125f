/*
 * Loads an asset bundle named after ObjName, instantiates its main asset and passes the new object
 * with the loader to a callback. Callers fill the public fields such as position, IDs and size
 * before starting. This class never reads them, so the callback reads them back through the loader
 * it receives.
 */
using UnityEngine;
using System.Collections;
using System;

public class AsyncLoadGameObject{
    public delegate void LoadDoneCallBack(GameObject GmObj, AsyncLoadGameObject loader);
    LoadDoneCallBack CallBackFunc = null;
    public bool bCity;
    public string ObjName;
    public float size;
    public Vector3 vPos;
    public Vector3 vRotate;
    public ushort usID;
    public WWW assetsWWW = null;
    public Action action = null;
    public ushort usTextureID;
    public byte btIncreate = 1;
    public AsyncLoadGameObject(string Name, LoadDoneCallBack callbkFunc)
    {
        if (Name.CompareTo("C0") == 0)
        {
            Debug.LogError("d");
        }
        ObjName = Name;
        CallBackFunc = callbkFunc;
    }

    /// <summary>
    /// Reassigns name and callback so one instance can be reused, since Load clears both when it
    /// finishes.
    /// </summary>
    public void StartLoading(string name,LoadDoneCallBack callbkFunc)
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
        // ".unity3d" is appended, so ObjName "Tree" requests "Tree.unity3d".
        string pathUrl = GameGlobal.GetFullPath(ObjName + ".unity3d", true);

 
        assetsWWW = new WWW(pathUrl);

        yield return assetsWWW;

        if (assetsWWW.error != null)
        {
            Debug.LogError(" WWW Server not Conection " + assetsWWW.url);
            yield break;
        }

        GameObject downloadGameObject = GameGlobal.InstanceGameObject(assetsWWW.assetBundle.mainAsset);
        downloadGameObject.name = ObjName;
        // Unload(false) frees the bundle while keeping the object already instantiated from it.
        assetsWWW.assetBundle.Unload(false);
        assetsWWW.Dispose();
        assetsWWW = null;
        if (CallBackFunc != null)
        {
          
            CallBackFunc(downloadGameObject, this);
        }
        ObjName = null;
        CallBackFunc = null;
    }
}
