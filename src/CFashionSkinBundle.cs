/*
 * Skin data that can put a texture on a piece of a model: LoadTex starts an asynchronous texture
 * load, and OnCreateTextrue applies the result to a renderer under the given transform.
 */
using UnityEngine;

// 时装皮肤
public class CFashionSkinBundle : CBundleBase
{
    public ushort usGodId;
    public ushort usSuitID;
    public byte btSkinId;
    public ushort usTextrueWeaponID;
    public ushort usTextrueArmorID;

    public void LoadTex(bool bSkinMesh, Transform ts, ushort textrueID)
    {
        // A null transform or texture id 0 loads nothing.
        if (ts == null || textrueID == 0)
        {
            return;
        }

        AsyncLoadTexture1 loader = new AsyncLoadTexture1(bSkinMesh, textrueID, OnCreateTextrue);
        loader.ts = ts;
        loader.StartLoading();
    }

    private void OnCreateTextrue(bool bSkinMesh, Transform ts, Texture2D texture)
    {
        if (bSkinMesh)
        {
            SkinnedMeshRenderer[] skinMeshes = ts.GetComponentsInChildren<SkinnedMeshRenderer>();
            if (skinMeshes != null && skinMeshes.Length > 0)
            {
                // The last skinned renderer found in the hierarchy gets the texture; reading
                // material gives that renderer its own material copy.
                skinMeshes[skinMeshes.Length - 1].material.mainTexture = texture;
            }
            else
            {
                // With no renderer to take it, the texture is destroyed.
                Debug.Log("empty");
                GameObject.Destroy(texture);
            }
        }
        else
        {
            MeshRenderer meshRender = ts.GetComponentInChildren<MeshRenderer>();
            if (meshRender == null)
            {
                GameObject.Destroy(texture);
                return;
            }
            meshRender.material.mainTexture = texture;
        }
    }
}
