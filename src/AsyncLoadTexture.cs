/*
 * Downloads an image file by name and passes it as a Texture2D to a callback together with two
 * caller-chosen integers, letting one handler tell several loads apart.
 */
using UnityEngine;
using System.Collections;

public class AsyncLoadTexture{

    public delegate void LoadDoneCallBack(int index, Texture2D texture, int index1);
    LoadDoneCallBack CallBackFunc = null;
    public string ObjName;
    public int index;
    /// <summary>
    /// Not set by the constructor; stays 0 unless assigned before the download completes.
    /// </summary>
    public int index1;
    public WWW assetsWWW = null;
    public Transform ts;
	public AsyncLoadTexture(int index, string Name, LoadDoneCallBack callbkFunc)
    {
        this.index = index;
        ObjName = Name;
        CallBackFunc = callbkFunc;
    }

    public void StartLoading()
    {

        GameMain.Instance.StartCoroutine(Load());
    }

    public IEnumerator Load()
    {

        string pathUrl = GameGlobal.GetFullPath(ObjName, true);
        assetsWWW = new WWW(pathUrl);

        yield return assetsWWW;

        if (assetsWWW.error != null)
        {
            Debug.LogError(" WWW Server not Conection " + assetsWWW.url);
            yield break;
        }
        if (CallBackFunc != null)
        {
            // Index values are read when the download finishes, not when it starts.
            CallBackFunc(index, assetsWWW.texture, index1);
        }
        assetsWWW.Dispose();
        assetsWWW = null;
        ObjName = null;
        CallBackFunc = null;
    }
}
