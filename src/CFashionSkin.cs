/*
 * Describes one suit's look at one quality and loads that look onto the account. CFashionSuit
 * fills in the IDs, and InitLoadData sets the artifact model before use. LoadCount tells how many
 * resources a load involves. LoadAllModel starts one async load per present part, and each
 * callback stores its object on CAccountData through Replace.
 */
using UnityEngine;

/// <summary>
/// 一个套装某一品级（颜色）的外观：武器、衣服、翅膀三件时装的ID，以及加载模型所用的模型ID和贴图ID。
/// 由 CFashionSuit.SetFashionSuit 按时装表逐件填入；GameConfig.GetFashionSkin 取用前以 InitLoadData 设定神兵。
/// </summary>
public class CFashionSkin
{
    public ushort usSuitID;
    public byte btSkinId;               //品级（时装颜色类型）
    public byte btStyle;                //时装风格
    public ushort usWeaponId;           //武器时装ID
    public ushort usClothId;            //衣服时装ID
    public ushort usWingId;             //翅膀时装ID
    public ushort usFashionArmorID;     //衣服模型ID（C+ID）
    public ushort usFashionRWeapon;     //右手武器模型ID（W+ID），0 为无
    public ushort usFashionLWeapon;     //左手武器模型ID（W+ID），0 为无
    public ushort usTextrueArmorID;     //衣服贴图ID（T+ID），0 为无
    public ushort usTextrueWeaponID;    //武器贴图ID
    public ushort usTextrueWingID;      //翅膀贴图ID
    /// <summary>
    /// 神兵模型ID（W+ID），0 为无；由 InitLoadData 按神器设定。
    /// </summary>
    public ushort usGodID;

    /// <summary>
    /// 这身外观要加载的资源数：衣服模型与贴图、每把武器的模型与贴图、神兵模型。翅膀由调用方另计。
    /// </summary>
    public ushort LoadCount
    {
        get
        {
            // The armor model is always counted; for example, an armor texture, a right weapon
            // with a weapon texture, no left weapon and a god model give 1+1+2+1 = 5.
            ushort count = 1;
            if (usTextrueArmorID != 0)
            {
                count++;
            }
            if (usFashionRWeapon != 0)
            {
                // Each present weapon counts its model, plus the shared weapon texture when one is
                // set.
                count += (ushort)(usTextrueWeaponID != 0 ? 2 : 1);
            }
            if (usFashionLWeapon != 0)
            {
                count += (ushort)(usTextrueWeaponID != 0 ? 2 : 1);
            }
            if (usGodID != 0)
            {
                count++;
            }
            return count;
        }
    }

    /// <summary>
    /// 按穿戴者设定本次加载的数据：godID 为神器ID，0 为无神兵。装备不改变外观。
    /// </summary>
    public void InitLoadData(CEquipData[] equipData, ushort godID)
    {
        // Reset first, so a skin reused for a wearer without an artifact drops the previous god
        // model.
        usGodID = 0;
        if (godID != 0)
        {
            // A nonzero godID must have an artifact entry, since the result is dereferenced
            // directly.
            usGodID = Single<GameConfig>.Instance.GetArtifactInfo(godID).usModelId;
        }
    }

    /// <summary>
    /// 加载这身外观的衣服、武器和翅膀模型，放在 CAccountData 的 Clothes、RightHand、LeftHand、FashionWings 上备用。
    /// </summary>
    public void LoadAllModel(ushort wingID)
    {
        CAccountData account = Single<CAccountData>.Instance;
        // Each callback writes only its own CAccountData slot, so the order in which loads finish
        // does not matter.
        new AsyncLoadGameObject("C" + usFashionArmorID, delegate(GameObject GmObj, AsyncLoadGameObject loader)
        {
            Replace(ref account.Clothes, GmObj);
        }) { usTextureID = usTextrueArmorID }.StartLoading();
        if (usFashionRWeapon != 0)
        {
            new AsyncLoadGameObject("W" + usFashionRWeapon, delegate(GameObject GmObj, AsyncLoadGameObject loader)
            {
                Replace(ref account.RightHand, GmObj);
            }) { usTextureID = usTextrueWeaponID }.StartLoading();
        }
        if (usFashionLWeapon != 0)
        {
            new AsyncLoadGameObject("W" + usFashionLWeapon, delegate(GameObject GmObj, AsyncLoadGameObject loader)
            {
                Replace(ref account.LeftHand, GmObj);
            }) { usTextureID = usTextrueWeaponID }.StartLoading();
        }
        // The wing model comes from WingUtility by wingID, not from this skin; a model ID of 0
        // loads nothing.
        ushort wingModelID = Single<WingUtility>.Instance.GetModelID(wingID);
        if (wingModelID != 0)
        {
            new AsyncLoadGameObject("W" + wingModelID, delegate(GameObject GmObj, AsyncLoadGameObject loader)
            {
                Replace(ref account.FashionWings, GmObj);
            }) { usTextureID = usTextrueWingID }.StartLoading();
        }
    }

    private static void Replace(ref GameObject holder, GameObject GmObj)
    {
        // Destroys the object already held, so repeated loads do not leave old models in the
        // scene.
        if (holder != null)
        {
            Object.Destroy(holder);
        }
        // Through ref, this writes directly into the CAccountData field.
        holder = GmObj;
    }
}
