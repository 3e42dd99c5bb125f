/*
 * Hosts the pet screen. Start attaches a PetBack view under this window. ShowSelectPetInfo
 * replaces it with a PetInfo view, which is created on first use and afterwards only given the new
 * pet id.
 */
using UnityEngine;

public class UI_PetWindow : BaseWindow
{
    public static UI_PetWindow Instance
    {
        get;
        private set;
    }

    void Awake()
    {
        Instance = this;
        base.Awake(false);
    }

    public PetBack pb;
    public PetInfo pi;

    void Start()
    {
        pb = new PetBack();
        TransformX.SetDefParent(pb.CacheTransform, base.transform);
        MGUtility.AddDepth(gameObject, pb.CacheTransform.gameObject, 0);
    }

	internal void ShowSelectPetInfo(ushort petId)
    {
        if (pb != null)
        {
            // The back view is destroyed and cleared once, so later calls skip this step.
            Destroy(pb.CacheTransform.gameObject);
            pb = null;
        }
        if (pi == null)
        {
            pi = new PetInfo(petId);
            TransformX.SetDefParent(pi.CacheTransform, base.transform);
            MGUtility.AddDepth(gameObject, pi.CacheTransform.gameObject, 0);
        }
        else
        {
            pi.PetId = petId;
        }
    }
}
