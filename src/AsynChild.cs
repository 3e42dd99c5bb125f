/*
 * Downloads a bundle, instantiates its main asset at the origin, optionally renames and retags it,
 * and parents it under a named descendant of an existing GameObject with zero local position and
 * rotation. It touches neither the Next chain nor the progress counters, so it runs on its own
 * once StartLoad is called, which needs AsynLoader.Init to have set the host first. On a download
 * error, or when FatherPartPath is not found under Father, the coroutine stops without calling
 * CallBack; in the second case the new instance stays unparented.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AsynChild : AsynLoader
{
    public delegate void LoadDoneCallBack (GameObject obj);

    public string TagName;
    public string ObjName;
    public LoadDoneCallBack CallBack;
    public GameObject Father;
    public GameObject CurrentObject;
    public string FatherPartPath = string.Empty;

    public AsynChild(GameObject father, string Url, string Partpath, LoadDoneCallBack childcb = null, string name = "", string tag = "")
    {
        SourcePath = Url;
        Father = father;
        FatherPartPath = Partpath;
        ObjName = name;
        TagName = tag;
        CallBack = childcb;
    }

    public override void StartLoad ()
    {
        MasterInstance.StartCoroutine(Load());
    }

    public override IEnumerator Load ()
    {
        assetsWWW = new WWW(SourcePath); yield return assetsWWW;
        if (assetsWWW.error != null)
        { Debug.LogError(" WWW Server not Conection " + assetsWWW.url); yield break; }

        CurrentObject = MonoBehaviour.Instantiate(assetsWWW.assetBundle.mainAsset, 
            Vector3.zero, Quaternion.identity) as GameObject;
        if(!string.IsNullOrEmpty(TagName)) CurrentObject.tag = TagName;
        if(!string.IsNullOrEmpty(ObjName)) CurrentObject.name = ObjName;

        assetsWWW.assetBundle.Unload(false);
        assetsWWW.Dispose();
        assetsWWW = null;

        Transform fatherTrans = Father.transform.Find(FatherPartPath);
        if (fatherTrans == null)
        {
            Debug.LogError("Not Find " + FatherPartPath); yield break;
        }
        CurrentObject.transform.parent = fatherTrans;
        CurrentObject.transform.localPosition = Vector3.zero;
        CurrentObject.transform.localEulerAngles = Vector3.zero;
        if (CallBack != null) CallBack(CurrentObject);
    }
}
