/*
 * Model data with a pet id and a main-role flag.
 */
using UnityEngine;

// 精灵绑定
public class CPetBundle : CBundleBase
{
    public ushort petId;
    public bool bMainRole;
}
