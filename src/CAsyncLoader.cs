/*
 * Downloads assets through Unity's WWW in coroutines and hands each result to a callback chosen by
 * asset kind. Two static counters track progress across all loaders. A loader is set up by one
 * SetLoader overload, which sets its URL and kind and adds one to Total, and Load adds one to
 * Current when it finishes. Brothers made from a big brother start together with it, and once that
 * whole group is complete, the big brother's child starts, so loads can run in stages.
 * CreateRootLoader resets the counters for a new batch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CAsyncLoader
{
    public enum eType
    {
        eRT_Unknown,
        eRT_Scene,
        eRT_GameObject,
        eRT_Sound,
        eRT_Texture,
        eRT_File,
    }
    /// <summary>
    /// Counts SetLoader calls since the last CreateRootLoader, while Current counts finished loads,
    /// including failed ones.
    /// </summary>
    static public int Total;
    static public int Current;

    public delegate void AssetsCallBack(WWW assets, CAsyncLoader loader);
    AssetsCallBack m_AssetsCallBack;

    public delegate void SceneCallBack(CAsyncLoader loader);
    SceneCallBack m_SceneCallBack;

    public delegate void GameObjectCallBack(GameObject obj, CAsyncLoader loader);
    GameObjectCallBack m_GameObjectCallBack;

    public delegate void SoundCallBack(AudioClip clip, CAsyncLoader loader);
    SoundCallBack m_SoundCallBack;

    public delegate void TextureCallBack(Texture tex, CAsyncLoader loader);
    TextureCallBack m_TextureCallBack;

    public delegate void FileCallBack(byte[] buffer, CAsyncLoader loader);
    FileCallBack m_FileCallBack;

    public string DataName;
    public object m_Info;
    bool Complete;

    
    /// <summary>
    /// Call before setting up a batch; otherwise the progress of an earlier batch mixes into this
    /// one.
    /// </summary>
    public static CAsyncLoader CreateRootLoader()
    {
        Total = 0;
        Current = 0;
        return new CAsyncLoader();
    }
    /// <summary>
    /// Stays false while nothing is registered, so an empty batch never reads as finished.
    /// </summary>
    public static bool LoadAllComplete
    {
        get
        {
            if (Total == 0)
                return false;
            return Current == Total;
        }
    }

    /// <summary>
    /// For example, with Current 3 and Total 4, this gives 0.75.
    /// </summary>
    public static float LoadingProgress
    {
        get
        {
            if (Total == 0)
                return 0;

            return (float)Current / (float)Total;
        }
    }

    private string URLPath;
    private eType m_Type;
    private WWW assetsWWW;

    List<CAsyncLoader> BrotherList;
    CAsyncLoader BigBrother;
    CAsyncLoader Child;

    /// <summary>
    /// The brother is started by this loader's StartLoading and reports back through BigBrother
    /// when it finishes.
    /// </summary>
    public CAsyncLoader CreateBrother()
    {
        if (BrotherList == null)
            BrotherList = new List<CAsyncLoader>();

        CAsyncLoader loader = new CAsyncLoader();
        loader.BigBrother = this;
        BrotherList.Add(loader);
        return loader;
    }

    /// <summary>
    /// Only one child is kept, so a second call replaces the first. The child still needs its own
    /// SetLoader call before it can start.
    /// </summary>
    public CAsyncLoader CreateChild()
    {
        Child = new CAsyncLoader();
        return Child;
    }

    /// <summary>
    /// Checks only this loader and its direct brothers, not any children.
    /// </summary>
    bool IsAllComplete()
    {
        if (!Complete)
            return false;
        if (BrotherList == null)
            return true;
        for (int i = 0; i < BrotherList.Count; ++i)
        {
            if (!BrotherList[i].Complete)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Also stores the kind in m_Type as a side effect, and the branch in Load depends on it.
    /// Unknown gets no extension, and every other kind, sound included, gets ".unity3d".
    /// </summary>
    private string ExtraName(eType type)
    {
        m_Type = type;
        switch (type)
        {
            case eType.eRT_Unknown:
                return string.Empty;
            case eType.eRT_Sound:
                return ".unity3d";
            default:
                return ".unity3d";
        }
    }

    /// <summary>
    /// Every SetLoader call adds to Total, so configuring one loader twice counts it twice while
    /// Load still runs once.
    /// </summary>
    public CAsyncLoader SetLoader(string Name, AssetsCallBack callbk, object Info)
    {
        m_Info = Info;
        DataName = Name;
        m_AssetsCallBack = callbk;
        // A name "ui" becomes PathURL + "ui" with no extension, and the raw WWW goes to the assets
        // callback.
        URLPath = GameGlobal.PathURL + DataName + ExtraName(CAsyncLoader.eType.eRT_Unknown);
        Complete = false;
        Total++;
        return this;
    }

    public CAsyncLoader SetLoader(string Name, SceneCallBack callbk,  object Info)
    {
        m_Info = Info;
        DataName = Name;
        m_SceneCallBack = callbk;
        URLPath = GameGlobal.PathURL + DataName + ExtraName(CAsyncLoader.eType.eRT_Scene);
        Complete = false;
        Total++;
        return this;
    }

    public CAsyncLoader SetLoader(string Name, GameObjectCallBack callbk,  object Info)
    {
        m_Info = Info;
        DataName = Name;
        m_GameObjectCallBack = callbk;
        URLPath = GameGlobal.PathURL + DataName + ExtraName(CAsyncLoader.eType.eRT_GameObject);
        Complete = false;
        Total++;
        return this;
    }

    public CAsyncLoader SetLoader(string Name, SoundCallBack callbk, object Info)
    {
        m_Info = Info;
        DataName = Name;
        m_SoundCallBack = callbk;
        URLPath = GameGlobal.PathURL + DataName + ExtraName(CAsyncLoader.eType.eRT_Sound);
        Complete = false;
        Total++;
        return this;
    }

    public CAsyncLoader SetLoader(string Name, TextureCallBack callbk, object Info)
    {
        m_Info = Info;
        DataName = Name;
        m_TextureCallBack = callbk;
        URLPath = GameGlobal.PathURL + DataName + ExtraName(CAsyncLoader.eType.eRT_Texture);
        Complete = false;
        Total++;
        return this;
    }

    public CAsyncLoader SetLoader(string Name, FileCallBack callbk, object Info)
    {
        m_Info = Info;
        DataName = Name;
        m_FileCallBack = callbk;
        URLPath = GameGlobal.PathURL + DataName + ExtraName(CAsyncLoader.eType.eRT_File);
        Complete = false;
        Total++;
        return this;
    }

    /// <summary>
    /// Starts this loader and, recursively, every brother. The child is not started here; Load
    /// starts it later.
    /// </summary>
    public void StartLoading()
    {
        GameMain.Instance.StartCoroutine(Load());
        if (BrotherList == null)
            return;

        for (int i = 0; i < BrotherList.Count; ++i)
        {
            BrotherList[i].StartLoading();
        }
    }

    public IEnumerator Load()
    {
        assetsWWW = new WWW(URLPath);
        yield return assetsWWW;

        // A failed download gets no callback but still completes, so the brothers and the child
        // chain go on.
        if (assetsWWW.error != null)
        {
            Debug.LogError(" WWW Server not Conection " + assetsWWW.url);
        }
        else if (m_Type == eType.eRT_Scene)
        {
            AssetBundle data = assetsWWW.assetBundle;
            // The bundle stays loaded until the level load finishes, so the scene can be found by
            // name. Unload(false) then keeps the objects already loaded.
            yield return Application.LoadLevelAsync(DataName);
            data.Unload(false);
            m_SceneCallBack(this);
        }
        else if (m_Type == eType.eRT_GameObject)
        {
            // The main asset is instantiated before the bundle is unloaded with false, which
            // leaves the new instance intact.
            GameObject downloadGameObject = GameGlobal.InstanceGameObject(assetsWWW.assetBundle.mainAsset);
            downloadGameObject.name = DataName;
            assetsWWW.assetBundle.Unload(false);
            m_GameObjectCallBack(downloadGameObject, this);
        }
        else if (m_Type == eType.eRT_Sound)
        {

            m_SoundCallBack(assetsWWW.GetAudioClip(false), this);
        }
        else if (m_Type == eType.eRT_Texture)
        {
            m_TextureCallBack(assetsWWW.texture, this);
        }
        else if (m_Type == eType.eRT_File)
        {
            m_FileCallBack(assetsWWW.bytes,this);
        }
        else
        {
            m_AssetsCallBack(assetsWWW, this);
        }



        // Complete and Current change only after the callback, so a callback that reads
        // LoadingProgress does not yet see this load counted.
        assetsWWW.Dispose();
        assetsWWW = null;
        Complete = true;
        Current++;
        // Whichever member of a group finishes last starts the child. A brother checks its big
        // brother's group, and a loader with no big brother checks its own. Coroutines run one at
        // a time on the main thread, so only one member sees the group complete.
        if (BigBrother != null)
        {
            if (BigBrother.IsAllComplete())
            {
                if (BigBrother.Child != null)
                {
                    BigBrother.Child.StartLoading();
                }
            }
        }
        else if (Child != null && IsAllComplete())
        {
            Child.StartLoading();
        }
    }
}
