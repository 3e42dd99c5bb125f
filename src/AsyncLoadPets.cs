/*
 * Two loader subclasses that only add fields for the caller to fill and read back. The callback
 * receives them as the base AsyncLoadGameObject, so a handler casts back to reach these fields.
 */
using UnityEngine;

public class AsyncLoadGameCharacter:AsyncLoadGameObject
{
    public bool bActive = false;
    public bool bCity;
    public eResourceType ResourceType = eResourceType.eRT_Character;
    public object Info;
    public Vector3 Position;
    public ushort usWaveID;
    public float fAngle = 0;
    public bool isFashionShop;
    public byte btType = 0;
    public AsyncLoadGameCharacter(string Name, AsyncLoadGameObject.LoadDoneCallBack callbkFunc)
        : base(Name, callbkFunc)
    {
        
    }
}

public class AsyncLoadPets : AsyncLoadGameObject
{
    public eResourceType ResourceType = eResourceType.eRT_Character;
    public object Info;
    public Vector3 Position;
    public bool bActive = false;
    /// <summary>
    /// Defaults to 0 and is not read here.
    /// </summary>
    public int m_iIndex = 0;
    public AsyncLoadPets(string Name, AsyncLoadGameObject.LoadDoneCallBack callbkFunc)
        : base(Name, callbkFunc)
    {
    }
}
