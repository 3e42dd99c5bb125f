/*
 * Model data with an id plus position, rotation and scale vectors.
 */
using UnityEngine;

public class CPosBundle : CBundleBase
{
    public ushort usId;
    public Vector3 position;
    public Vector3 rotation;
    public Vector3 scale;
}
