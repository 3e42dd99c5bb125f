/*
 * Loads models from asset bundles and keeps one loaded bundle per name, counting live instances so
 * a bundle is unloaded when its last instance is destroyed. A model is a PartObject, a main body
 * plus parts. CreateObject(PartObject) queues it, and Update starts one model at a time, waiting
 * for IsLoadComplete before starting the next. Downloads run as coroutines on
 * MonoBehaviourInstance, which must be set before the first download. Every instance is named
 * after its bundle, and DestoryObject finds the bundle's counter by that name.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BundleManager
{
    public MonoBehaviour MonoBehaviourInstance;

    /// <summary>
    /// One queued model. LoadDone tells the main body's callback from a part's by whether
    /// Parent.m_Obj is null, so Parent must start with no object.
    /// </summary>
    public class PartObject
    {
        internal string Path = string.Empty;
        internal string Name = string.Empty;

        internal CBundleBase Parent;

        /// <summary>
        /// Key is the part's bundle name and Value the node path under the main body to hang it on;
        /// null or empty hangs it on the root.
        /// </summary>
        private List<KeyValuePair<String, String>> PartList = new List<KeyValuePair<String, String>>();

        /// <summary>
        /// Index of the next part to request; it equals PartList.Count once every part has been
        /// handled.
        /// </summary>
        internal int LoadComplete;

        /// <summary>
        /// Set together with bundleManager by BundleManager.CreateObject(PartObject), which
        /// LoadDone relies on before it runs.
        /// </summary>
        internal Action<GameObject, CBundleBase> Callback;

        internal BundleManager bundleManager;

        internal bool IsLoadComplete;

        public PartObject()
        {
            Parent = new CBundleBase();
        }

        public PartObject(CBundleBase bundleBase)
        {
            Parent = bundleBase;
        }

        public void StartLoading(Action<GameObject, CBundleBase> Callback)
        {
            Single<BundleManager>.Instance.CreateObject(this, Callback);
        }

        /// <summary>
        /// The first callback is the main body and becomes the root; each later one is a part hung
        /// on its node, then the next part is requested, so parts load strictly in list order. A
        /// main body that failed to download (no object) ends the model with nothing built; a
        /// part that failed is left out.
        /// </summary>
        internal void LoadDone(GameObject obj, CBundleBase bundleBase)
        {
            if (Parent.m_Obj == null)
            {
                if (obj == null)
                {
                    IsLoadComplete = true;
                    return;
                }
                Parent.m_Obj = obj;

                if (PartList.Count == 0)
                {
                    IsLoadComplete = true;

                    Callback(Parent.m_Obj, bundleBase);
                }
                else
                {
                    bundleManager.CreateObject(Path, PartList[LoadComplete].Key, Parent, LoadDone);
                }
            }
            else
            {
                if (obj != null)
                {
                    obj.name = PartList[LoadComplete].Key;
                    if (!string.IsNullOrEmpty(PartList[LoadComplete].Value))
                    {
                        // If the node path is not found, Find returns null and the part is left at
                        // the scene root.
                        obj.transform.parent = Parent.m_Obj.transform.Find(PartList[LoadComplete].Value);
                    }
                    else
                    {
                        obj.transform.parent = Parent.m_Obj.transform;
                    }
                    // Reset so the part sits on its node's origin with the node's orientation.
                    obj.transform.localRotation = Quaternion.identity;
                    obj.transform.localPosition = Vector3.zero;
                }

                // With two parts, the first arrival makes this 1 and requests part two; the second
                // makes it 2, equal to Count, so the model finishes.
                if (++LoadComplete == PartList.Count)
                {

                    IsLoadComplete = true;

                    Callback(Parent.m_Obj, bundleBase);
                }
                else
                {
                    bundleManager.CreateObject(Path, PartList[LoadComplete].Key, Parent, LoadDone);
                }
            }
        }

        public void AddMain(string name)
        {
            Name = name;
        }

        public void AddPart(string name, string partnode = null)
        {
            PartList.Add(new KeyValuePair<String, String>(name, partnode));
        }
    }

    /// <summary>
    /// Node paths under the main body, passed to Transform.Find when hanging parts, so they must
    /// match the model's hierarchy.
    /// </summary>
    public static readonly string LeftRoot = "Bip01/Bip01 Prop2";
    public static readonly string RightRoot = "Bip01/Bip01 Prop1";
    public static readonly string WingRoot = "Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Back";
    public static readonly string GodRoot = "Bip01/shenbing";

    private Dictionary<string, BundleCounter> m_BundleDic = new Dictionary<string, BundleCounter>();

    /// <summary>
    /// 挂载数量
    /// </summary>
    public class BundleCounter
    {
        public AssetBundle assetBundle;
        /// <summary>
        /// Live instances: the first load sets it to 1, each reuse in CreateObject adds 1 and each
        /// DestoryObject subtracts 1; at 0 the bundle is unloaded.
        /// </summary>
        public UInt16 RefCount;
    }

    /// <summary>
    /// 创建物体
    /// </summary>
    /// <param name="path">加载路径</param>
    /// <param name="name">名称</param>
    /// <param name="Callback">回调函数</param>
    /// <returns></returns>
    public bool CreateObject(string path, string name, CBundleBase bundleBase, Action<GameObject, CBundleBase> Callback)
    {
        BundleCounter bundleRefCounter = null;
        // A recorded entry whose bundle is still null is still loading; returning false lets
        // Update requeue the request.
        if (m_BundleDic.TryGetValue(name, out bundleRefCounter))
        {
            if (bundleRefCounter.assetBundle == null)
                return false;
            bundleRefCounter.RefCount++;

            GameObject NewObject = GameObject.Instantiate(bundleRefCounter.assetBundle.mainAsset, Vector3.zero, Quaternion.identity) as GameObject;
            NewObject.name = name;

            Callback(NewObject, bundleBase);
            NewObject = null;
        }
        else
        {
            // Added before the download starts, so later requests for the same name see it and
            // wait.
            bundleRefCounter = new BundleCounter();
            m_BundleDic.Add(name, bundleRefCounter);

            MonoBehaviourInstance.StartCoroutine(Load(path, name, bundleBase, bundleRefCounter, Callback));
        }
        return true;
    }

    private IEnumerator Load(string path, string name, CBundleBase bundleBase, BundleCounter bundleCounter, Action<GameObject, CBundleBase> Callback)
    {
        // The file comes from the name alone: name C5 requests C5.unity3d.
        string fullpath = GameGlobal.GetFullPath(name + ".unity3d", true);

        WWW assetsWWW = new WWW(fullpath);
        yield return assetsWWW;

        // On error the entry is dropped, so a later request for this name downloads it again, and
        // the model is told with no object, so it finishes without it.
        if (assetsWWW.error != null)
        {
            Debug.LogError(" WWW Server not Conection " + assetsWWW.url);
            m_BundleDic.Remove(name);
            Callback(null, bundleBase);
            yield break;
        }

        // Kept in the shared entry for reuse; the WWW is disposed after instantiating, while the
        // bundle stays loaded until its count reaches zero.
        bundleCounter.assetBundle = assetsWWW.assetBundle;
        bundleCounter.RefCount = 1;

        GameObject NewObject = GameObject.Instantiate(assetsWWW.assetBundle.mainAsset, Vector3.zero, Quaternion.identity) as GameObject;
        NewObject.name = name;
        assetsWWW.Dispose();
        assetsWWW = null;
        Callback(NewObject, bundleBase);
        NewObject = null;
    }

    /// <summary>
    /// 销毁物体
    /// </summary>
    /// <param name="gameobject"></param>
    public void DestoryObject(GameObject gameobject)
    {
        // Children go first, from the last index down, so removing one does not shift the indices
        // still to visit.
        int v = gameobject.transform.childCount;
        for (int i = v - 1; i >= 0; --i)
        {
            DestoryObject(gameobject.transform.GetChild(i).gameObject);
        }

        BundleCounter bundleRefCounter = null;
        // Only objects whose name matches a bundle entry are destroyed and counted; other objects
        // stay, though tracked children inside them are still removed.
        if (m_BundleDic.TryGetValue(gameobject.name, out bundleRefCounter))
        {
            gameobject.transform.parent = null;
            string name = gameobject.name;
            GameObject.DestroyImmediate(gameobject);
            gameobject = null;
            if ((--bundleRefCounter.RefCount)==0)
            {
                m_BundleDic.Remove(name);
                // Unload(true) also destroys assets loaded from the bundle, so it runs only after
                // the last instance is gone.
                bundleRefCounter.assetBundle.Unload(true);
                bundleRefCounter = null;
            }
        }
    }

    public int Count
    {
        get
        {
            return m_BundleDic.Count;
        }
    }

    // Show Log
    public void ShowLog()
    {
        Debug.LogWarning("+++++++++++++++ : " + m_BundleDic.Count);
        foreach (KeyValuePair<string, BundleCounter> kv in m_BundleDic)
        {
            Debug.Log(string.Format("name:{0},Count:{1}", kv.Key, kv.Value.RefCount));
        }
        Debug.LogWarning("---------------------------------");
    }

    public void Clear()
    {
        m_CreateQueue.Clear();
        m_WaitingQueue.Clear();

        foreach (KeyValuePair<string, BundleCounter> kv in m_BundleDic)
        {
            // Entries still downloading have no bundle yet; stopping the coroutines below ends
            // those downloads without a callback.
            if (kv.Value.assetBundle != null)
                kv.Value.assetBundle.Unload(true);
        }
        m_BundleDic.Clear();

        StopAllCoroutines();
    }

    public Dictionary<string, BundleCounter> BundleDic
    {
        get
        {
            return m_BundleDic;
        }
    }

    /// <summary>
    /// Models not yet started, and the model being built; Update keeps the waiting queue at one
    /// model at most.
    /// </summary>
    private Queue<PartObject> m_CreateQueue = new Queue<PartObject>();
    private Queue<PartObject> m_WaitingQueue = new Queue<PartObject>();

    public void CreateObject(PartObject partObject, Action<GameObject, CBundleBase> Callback)
    {
        partObject.Callback = Callback;
        partObject.bundleManager = this;
        m_CreateQueue.Enqueue(partObject);
    }

    public void Update()
    {
        // Holds up all new work until the model in progress finishes, so models are built one
        // after another.
        if (m_WaitingQueue.Count > 0)
        {
            PartObject partObject = m_WaitingQueue.Peek();
            if (partObject.IsLoadComplete)
            {
                m_WaitingQueue.Dequeue();
            }
            else
            {
                return;
            }
        }
        if (m_CreateQueue.Count > 0)
        {
            PartObject partObject = m_CreateQueue.Dequeue();
            if (CreateObject(partObject.Path, partObject.Name, partObject.Parent, partObject.LoadDone))
            {
                m_WaitingQueue.Enqueue(partObject);
            }
            else
            {
                // False means a bundle of that name is still downloading; the model goes to the
                // back of the queue to retry on a later call.
                m_CreateQueue.Enqueue(partObject);
            }
        }
    }

    public void StopAllCoroutines()
    {
        MonoBehaviourInstance.StopAllCoroutines();
    }
}
