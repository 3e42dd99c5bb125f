/*
 * Downloads a file with WWW from path plus file name and hands its raw bytes to a callback,
 * running the download as a coroutine on GameMain.Instance.
 */
using UnityEngine;
using System.Collections;

public class AsyncLoadFile{
    
    public delegate void LoadDoneCallBack(byte[] bytes);
    LoadDoneCallBack CallBackFunc = null;
    public string fileName;
    public string path;
    public WWW www=null;
    public AsyncLoadFile(string path,string name, LoadDoneCallBack callbkFunc)
    {
        this.path=path;
        this.fileName=name;
        CallBackFunc = callbkFunc;
    }

    public void StartLoading()
    {

        GameMain.Instance.StartCoroutine(Load());
    }

    public IEnumerator Load()
    {
        // Path and name are joined with no separator, so "data/" and "a.bin" give "data/a.bin".
        www = new WWW (path+fileName);
        yield return www;
        
        if (www.error != null)
        {
            Debug.LogError(" WWW Server not Conection " + www.url);
            // On error the callback is not called and no fields are cleared.
            yield break;
        }
        if (CallBackFunc != null)
        {
            CallBackFunc(www.bytes);
        }
        www.Dispose();
        www = null;
        CallBackFunc = null;
        fileName = null;
        path = null;
    }

    
    
}
