/*
 * Base for loaders that run as coroutines on one host MonoBehaviour and share static state: a
 * singly linked queue built through AddLoadList, the all-done callback, and the Totle and
 * CurrentCount counters behind Percent. Init must run before StartAll, since StartLoad starts
 * coroutines on MasterInstance. The Create methods build queue-mode loaders, append them and count
 * them; StartAll clears cached objects and audio and starts the head, after which each loader
 * starts its successor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class AsynLoader
{
    public delegate void AllLoadDoneCallBack();
    protected AsynLoader Next;
    protected string SourcePath;
    protected WWW assetsWWW;
    protected bool bSingleMode;

    protected static AllLoadDoneCallBack AllDoneCallBall;
    public static int Totle;
    public static int CurrentCount;

    static AsynLoader First;
    static AsynLoader Last;

    public AsynLoader()
    {
        Next = null;
        SourcePath = string.Empty; assetsWWW = null; 
    }
    public abstract void StartLoad();
    public abstract IEnumerator Load();

    protected static MonoBehaviour MasterInstance = null;
    public void AddLoadList()
    {
        if(First == null)
        {
            First = this;Last = this;
        }
        else
        {
            AsynLoader index = First;
            while(index.Next != null) index = index.Next;
            index.Next = this;
            Last = this;
        }
    }

    /// <summary>
    /// Runs from 0 to 1 as loads finish; e.g. 3 of 4 done gives 0.75. With nothing queued it
    /// returns 0 instead of dividing by zero.
    /// </summary>
    public static float Percent
    {
        get
        {
            if(Totle == 0) return 0.0f;
            return (float)CurrentCount / (float)Totle;
        }
    }

    public static void Init (MonoBehaviour master, AllLoadDoneCallBack allcbk) 
    {
        MasterInstance = master; AllDoneCallBall = allcbk; 
    }
    /// <summary>
    /// Resets counters and forgets the queue but keeps the host and callback, unlike StopAll, and
    /// destroys nothing.
    /// </summary>
    public static void Restore ()
    {
        Totle = 0; CurrentCount = 0;
        First = null; Last = null;
    }

    public static void StartAll()
    {
        ClearAll(); if(First != null) First.StartLoad();
    }

    public static void StopAll()
    {
        MasterInstance.StopAllCoroutines(); 
        Totle = 0; CurrentCount = 0; MasterInstance = null; AllDoneCallBall = null;
        First = null; Last = null;
        ClearAll();
    }
    public static void ClearAll()
    {
        AsynGameObject.Clear();
        AsynAudio.Clear();
    }

    public static void CreateScene(string path, string scName)
    {
        AsynScene node = new AsynScene(false);
        node.Set(path, scName);
        node.AddLoadList(); Totle++;
    }
    public static AsynGameObject CreateGameObject(string path, string name, Vector3 pos, Quaternion qua, Vector3 scale,
        AsynGameObject.LoadDoneCallBack callbk, string tag = "")
    {
        AsynGameObject node = new AsynGameObject(false);
        node.Set(path, name, pos, qua, scale, callbk, tag);
        node.AddLoadList(); Totle++;
        return node;
    }

    public static void CreateAudio(string path, ushort ID)
    {
        // An ID already in the table is not queued again; an ID that is queued but not yet loaded
        // is not detected here.
        if(AsynAudio.HasID(ID)) return;

        AsynAudio node = new AsynAudio(false);
        node.Set(path, ID);
        node.AddLoadList(); Totle++;
    }

    public static void CreateTexture(string path, string txtname, AsynTexture.LoadDoneCallBack txtcbk)
    {
        AsynTexture node = new AsynTexture(false);
        node.Set(path, txtname, txtcbk);
        node.AddLoadList(); Totle++;
    }
    public static void CreateFile(string path, string filename, AsynFile.LoadDoneCallBack filecbk)
    {
        AsynFile node = new AsynFile(false);
        node.Set(path, filename, filecbk);
        node.AddLoadList(); Totle++;
    }
}
