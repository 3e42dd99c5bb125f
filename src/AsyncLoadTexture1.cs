/*
 * Downloads a texture by numeric ID and passes it, with the skin-mesh flag and target transform,
 * to a callback.
 */
using UnityEngine;
using System.Collections;

public class AsyncLoadTexture1
{

    public delegate void LoadTextureCallBack(bool skinMesh, Transform ts, Texture2D texture);
    LoadTextureCallBack callBack;
    public WWW assetsWWW = null;
    public ushort usTextureID;
    public bool bSkinMensh;
    /// <summary>
    /// Set by the caller; the constructor leaves it null and it is read only when the download
    /// completes.
    /// </summary>
    public Transform ts;
    public AsyncLoadTexture1(bool skinMesh, ushort textureID, LoadTextureCallBack callBack)
    {
        usTextureID = textureID;
        this.callBack = callBack;
        bSkinMensh = skinMesh;
    }

    public void StartLoading()
    {

        GameMain.Instance.StartCoroutine(Load());
    }

    public IEnumerator Load()
    {

        // The ID becomes the file name, so ID 42 requests "T42.jpg".
        string pathUrl = GameGlobal.GetFullPath("T" + usTextureID + ".jpg", true);
        assetsWWW = new WWW(pathUrl);

        yield return assetsWWW;

        if (assetsWWW.error != null)
        {
            Debug.LogError(" WWW Server not Conection " + assetsWWW.url);
            yield break;
        }
        if (callBack != null)
        {
            callBack(bSkinMensh, ts, assetsWWW.texture);
        }
        assetsWWW.Dispose();
        assetsWWW = null;
        // callBack is cleared, so a second StartLoading downloads again but calls nothing.
        callBack = null;
    }

}
