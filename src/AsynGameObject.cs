/*
 * Downloads a bundle, instantiates its main asset with a given pose and scale, and can hang a tree
 * of further objects off it, each parented under a named descendant of its father. Roots are
 * chained through Next like the other loaders, while children are started by their father once the
 * father exists. Each child reports back through ChildFinished, so the father's successor in the
 * queue starts only when the whole subtree is done. Every created instance goes into the static
 * objList, which Clear destroys, and CreateChild raises Totle in queue mode so Percent covers
 * children too.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AsynGameObject : AsynLoader
{
    public delegate void LoadDoneCallBack (GameObject obj);
    string TagName;
    string ObjName;
    LoadDoneCallBack CallBack;
    AsynGameObject Father;
    GameObject CurrentObject;
    int ChildCompleteCount;
    List<AsynGameObject> ChildrenList;

    Vector3 InitPos;
    Quaternion InitQua;
    Vector3 InitScale;

    string FatherPartPath = string.Empty;
    public AsynGameObject (bool Single = true) { bSingleMode = Single; }

    /// <summary>
    /// Shared across all instances and created on the first successful load; Clear destroys each
    /// object with DestroyImmediate and then drops the list.
    /// </summary>
    public static List<GameObject> objList = null;
    public static void Clear ()
    {
        if(objList != null)
        {
            for(int i = 0; i < objList.Count; i++)
            {
                MonoBehaviour.DestroyImmediate(objList[i]);
            }
            objList.Clear();
            objList = null;
        }
    }

    public void Set (string path, string name, Vector3 pos, Quaternion qua, Vector3 scale, LoadDoneCallBack callbk, string tag = "")
    {
        // The bundle URL is path + name + ".unity3d", e.g. "res/" and "Tree" give
        // "res/Tree.unity3d"; name also becomes the instance's name.
        SourcePath = path + name + ".unity3d";
        CallBack = callbk;
        InitPos = pos; InitQua = qua; InitScale = scale;
        ObjName = name; TagName = tag;
    }

    /// <summary>
    /// Children inherit this node's mode and are never added to the queue; they load only when this
    /// node's Load starts them. fatherNode is a Transform.Find path relative to this node's
    /// instance.
    /// </summary>
    public AsynGameObject CreateChild(string path, string name, string fatherNode, Vector3 pos, Quaternion qua, Vector3 scale, LoadDoneCallBack callbk = null)
    {
        AsynGameObject node = new AsynGameObject(bSingleMode);
        node.ObjName = name; node.FatherPartPath = fatherNode;
        node.SourcePath = path + name + ".unity3d";
        node.Father = this; node.CallBack = callbk;
        node.InitPos = pos; node.InitQua = qua; node.InitScale = scale;

        if (ChildrenList == null) ChildrenList = new List<AsynGameObject>();
        if (!bSingleMode) Totle++;
        ChildrenList.Add(node);

        return node;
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
            Debug.LogError(" WWW Server not Conection " + assetsWWW.url);
            // A failed object is counted and skipped with its children, so the queue goes on.
            if (!bSingleMode) CurrentCount++;
            if (Father != null) Father.ChildFinished();
            else if (Next != null) Next.StartLoad();
            else if (!bSingleMode && AllDoneCallBall != null) AllDoneCallBall();
            yield break;
        }
        // Placed with InitPos and InitQua in world space; a child gets the same values again as
        // local ones after it is parented.
        CurrentObject = MonoBehaviour.Instantiate(assetsWWW.assetBundle.mainAsset,
            InitPos, InitQua) as GameObject;
        CurrentObject.transform.localScale = InitScale;

        if(!string.IsNullOrEmpty(TagName)) CurrentObject.tag = TagName;
        if(!string.IsNullOrEmpty(ObjName)) CurrentObject.name = ObjName;

        assetsWWW.assetBundle.Unload(false);
        assetsWWW.Dispose(); assetsWWW = null;

        if (objList == null) objList = new List<GameObject>();
        objList.Add(CurrentObject);

        if (!bSingleMode) CurrentCount++;

        // Leaf case: a root leaf fires its callback and advances the queue itself, while a child
        // leaf is parented and reports to its father.
        if (ChildrenList == null)
        {
            if (Father == null)
            {
                if (CallBack != null) CallBack(CurrentObject);
                if (Next == null)
                {
                    if (!bSingleMode) if (AllDoneCallBall != null) AllDoneCallBall();
                }
                else
                {
                    Next.StartLoad();
                }
            }
            else
            {
                Transform fatherTrans = Father.CurrentObject.transform.Find(FatherPartPath);
                if (fatherTrans == null)
                {
                    Debug.LogError("Not Find " + FatherPartPath); yield break;
                }
                CurrentObject.transform.parent = fatherTrans;
                CurrentObject.transform.localPosition = InitPos;
                CurrentObject.transform.localRotation = InitQua;
                CurrentObject.transform.localScale = InitScale;

                if (CallBack != null) CallBack(CurrentObject);

                // The last child to finish advances the father's Next, so the queue waits for all
                // the siblings. A child that fails to download counts as finished.
                Father.ChildFinished();
            }
        }
        else
        {
            // Before each child is started, a child node re-applies its parenting and calls
            // CallBack, whereas a root calls CallBack only on the first pass because it then nulls
            // it. All children are started in the same frame, so they download concurrently and
            // may finish in any order.
            for(int i = 0; i < ChildrenList.Count; i++)
            {
                if(Father != null)
                {
                    Transform fatherTrans = Father.CurrentObject.transform.Find(FatherPartPath);
                    if (fatherTrans == null)
                    {
                        Debug.LogError("Not Find " + FatherPartPath); yield break;
                    }
                    CurrentObject.transform.parent = fatherTrans;
                    CurrentObject.transform.localPosition = InitPos;
                    CurrentObject.transform.localRotation = InitQua;
                    CurrentObject.transform.localScale = InitScale;

                    if (CallBack != null) CallBack(CurrentObject);
                }
                else
                {
                    if (CallBack != null) { CallBack(CurrentObject); CallBack = null; }
                }
                ChildrenList[i].StartLoad();
            }
        }
    }

    private void ChildFinished ()
    {
        // The pre-increment counts this report before comparing; e.g. with 3 children the first
        // two calls return and the third goes on. The counter is never reset.
        if (ChildrenList.Count != ++ChildCompleteCount) return;
        // A completed subtree under a child passes completion upward, so only the root advances
        // the queue.
        if (Father != null) { Father.ChildFinished(); return; }
        if (Next == null)
        {
            if (!bSingleMode) if (AllDoneCallBall != null) AllDoneCallBall();
        }
        else
        {
            Next.StartLoad();
        }
    }
}
