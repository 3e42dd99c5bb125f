/*
 * Wraps a Dictionary with guarded operations. Add refuses a key that is already present and logs
 * an error, while Insert and the indexer setter overwrite or add. Remove logs instead of throwing
 * when the key is missing. InDic is the shared check, and it returns false with a logged error
 * when the inner dictionary is null.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdaptorDic<TKey,TValue>
{
    private Dictionary<TKey, TValue> dic;

    public AdaptorDic()
    {
        dic = new Dictionary<TKey, TValue>();
    }
    public Dictionary<TKey,TValue> Dic 
    {
        get { return dic; }
        // A null assigned here is handled by InDic and convertToList, which log rather than throw.
        set { dic = value; }
    }
    public void Add(TKey k, TValue v) 
    {
        if (InDic(k))
        {
            Debug.LogError("key is InDic" + k);
            return;
        }
        dic.Add(k, v);
    }
    public void Insert(TKey k, TValue v)
    {
        if (InDic(k))
        {
            dic[k] = v;
        }
        else
        {
            dic.Add(k, v);
        }
    }
    public bool InDic(TKey k) 
    {
        if (dic == null)
        {
            Debug.LogError("dic is null");
            return false;
        }
        return dic.ContainsKey(k);
    }
    public void Remove(TKey k) 
    {
        if (!InDic(k))
        {
            Debug.LogError("not find key" + k);
            return;
        }
        dic.Remove(k);
    }
    public void Clear() 
    {
        dic.Clear();
    }
    public List<TValue> convertToList() 
    {
        if (dic == null)
        {
            Debug.Log("dic is null");
            return new List<TValue>();
        }
        // The values are copied into a new list in the dictionary's enumeration order, so editing
        // the list leaves the dictionary unchanged.
        List<TValue > list= new List<TValue>(dic.Values);
        return list;
    }
    public int Count
    {
        get
        {
            return dic.Count;
        }
    }
    public TValue this[TKey k]
    {
        get
        {
            // The log only reports a missing key; the lookup below still raises
            // KeyNotFoundException in that case.
            if (!InDic(k))
            {
                Debug.LogError("not find key" + k);
            }
            return dic[k];
        }
        set 
        {
            if (InDic(k))
            {
                dic[k] = value;
            }
            else
            {
                dic.Add(k, value);
            }
        }
    }
    
}
