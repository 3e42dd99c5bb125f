/*
 * Drives the artifact forge and promotion panel. Init takes the artifact's config info and the
 * player's data for it, then looks up the forge entry for the current forge level. From that it
 * fills the current and next columns: stars, icons, fight values and attribute rows. It also fills
 * the first required material, the luck bar, and which of the forge or promote roots is visible.
 * The forge and promote buttons check locally and then send a request carrying the artifact id.
 * The preview button loads a model for prevId into the preview root asynchronously; closing the
 * panel or the preview destroys that model.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArtifacFunc : MonoBehaviour
{
    /// <summary>
    /// 当前
    /// </summary>
    public AwardIcon cur;
    /// <summary>
    /// 下一个
    /// </summary>
    public AwardIcon next;
    /// <summary>
    /// 当前战斗力
    /// </summary>
    public UILabel curFight;
    /// <summary>
    /// 下一个战斗力
    /// </summary>
    public UILabel nextFight;
    /// <summary>
    /// 当前星星数量
    /// </summary>
    public Star[] curStar;
    /// <summary>
    /// 当前属性
    /// </summary>
    public UIGrid curAtt;
    /// <summary>
    /// 下一个星星数量
    /// </summary>
    public Star[] nextStar;
    /// <summary>
    /// 下一个属性
    /// </summary>
    public UIGrid nextAtt;
    /// <summary>
    /// 好感度进度
    /// </summary>
    public UISprite luck;
    /// <summary>
    /// 好感度提示按钮
    /// </summary>
    public GameObject tips;
    /// <summary>
    /// 关闭按钮
    /// </summary>
    public GameObject close;
    /// <summary>
    /// 好感度文本
    /// </summary>
    public UILabel lblLuck;
    /// <summary>
    /// 进阶
    /// </summary>
    public GameObject adav;
    /// <summary>
    /// 打造
    /// </summary>
    public GameObject forge;
    /// <summary>
    /// 打造或者进阶预览
    /// </summary>
    public GameObject preview;
    /// <summary>
    /// 打造材料现实
    /// </summary>
    public AwardIcon award;
    /// <summary>
    /// 界面名称
    /// </summary>
    public UILabel lblTitle;
    /// <summary>
    /// 进阶界面
    /// </summary>
    public GameObject adavRoot;
    /// <summary>
    /// 打造界面
    /// </summary>
    public GameObject forgeRoot;
    /// <summary>
    /// 预览界面
    /// </summary>
    public GameObject previewRoot;
    /// <summary>
    /// 关闭预览
    /// </summary>
    public GameObject previewClose;
    /// <summary>
    /// 当前物品的属性
    /// </summary>
    List<PetAttributeInfo> curAttrList;
    /// <summary>
    /// 下一个物品的属性
    /// </summary>
    List<PetAttributeInfo> nextAttrList;
    /// <summary>
    /// 战神物品的id
    /// </summary>
    ushort prevId = 0;

    /// <summary>
    /// Placement for the preview model, taken from the artifact info in Init and read back in
    /// LoadGodCallBack.
    /// </summary>
    CPosBundle pos;

    /// <summary>
    /// The single preview model currently loaded; it is destroyed before a new load and on either
    /// close.
    /// </summary>
    GameObject m_goModel = null;

    CArtifactInfo info;

    CArtifactData data;

    GameObject previewModel = null;
    void Start()
    {
        UIEventListener.Get(close).onClick = OnClickClose;
        UIEventListener.Get(tips).onClick = OnClickTips;
        UIEventListener.Get(adav).onClick = OnClickAdav;
        UIEventListener.Get(forge).onClick = OnClickForge;
        UIEventListener.Get(preview).onClick = OnClickPreview;
        UIEventListener.Get(previewClose).onClick = OnClickPreviewClose;
        // The preview starts hidden; LoadGodCallBack uses this state to throw away models that
        // finish loading while the preview is closed.
        previewRoot.gameObject.SetActive(false);
    }

    void OnClickPreviewClose(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
        previewRoot.gameObject.SetActive(false);
        if (m_goModel != null)
        {
            Single<BundleManager>.Instance.DestoryObject(m_goModel);
            m_goModel = null;
        }
    }

    void OnClickPreview(GameObject go)
    {
        // A forge entry without a preview id shows a message instead of opening the preview.
        if (prevId == 0)
        {
            MGUtility.Message(Language.Get(21057));
            return;
        }
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        previewRoot.gameObject.SetActive(true);
        ShowModel();
    }

    void OnClickForge(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        bool isAllow = IsAllowForge();
        if (isAllow)
        {
            CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_FORGE_ARTIFACT);
            msg.PushU16(info.usID);
            msg.SendMsgToServer(true, 10);
        }
        else
        {
            MGUtility.Message(Language.Get("20205"));
        }
    }

    private bool IsAllowForge()
    {
        // Every required item must be in the account's item map with at least the needed count; an
        // empty requirement list allows forging.
        CArtifactForge forge = Single<GameConfig>.Instance.GetArtifactForge(data.usId, data.ucForgeLevel);
        foreach (KeyValuePair<ushort, ushort> pair in forge.NeedItem)
        {
            if (!Single<CAccountData>.Instance.m_ItemMap.ContainsKey(pair.Key))
            {
                return false;
            }
            if (Single<CAccountData>.Instance.m_ItemMap[pair.Key] < pair.Value)
            {
                return false;
            }
        }
        return true;
    }

    void OnClickAdav(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        Debug.Log("Adav");
        bool isAllow = IsAllowAdva();
        if (isAllow)
        {
            CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_PROMOTE_ARTIFACT);
            msg.PushU16(info.usID);
            msg.SendMsgToServer(true, 10);
        }
        else
        {
            MGUtility.Message(Language.Get(21058));
            return;
        }
    }

    private bool IsAllowAdva()
    {
        CArtifactForge forge = Single<GameConfig>.Instance.GetArtifactForge(data.usId, data.ucForgeLevel);
        // Promotion is allowed only when the current forge entry names a next artifact; materials
        // are not checked here.
        return forge.usNextId != 0;
    }

    void OnClickTips(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        GameMain.Instance.ShowTip(Language.Get(21049), Language.Get(21050), go.transform.position, gameObject.GetComponentInParent<UIPanel>().depth, true);
    }

   

    void OnClickClose(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
        if (m_goModel != null)
        {
            Single<BundleManager>.Instance.DestoryObject(m_goModel);
            m_goModel = null;
        }
       
        // ClearAttrList expects both lists to exist, which Init ensures, so Init has to have run
        // before this close.
        ClearAttrList();
        gameObject.SetActive(false);
    }

    void ShowForge()
    {

        adavRoot.SetActive(false);
        forgeRoot.SetActive(true);
    }

    void ShowAdav()
    {
        adavRoot.SetActive(true);
        forgeRoot.SetActive(false);
    }

    internal void Init(CArtifactInfo m_Info, CArtifactData selectData)
    {
        info = m_Info;
        data = selectData;

        // Rebuilt on each Init, so the preview uses this artifact's position and rotation at unit
        // scale.
        pos = new CPosBundle();
        pos.usId = m_Info.usID;
        pos.position = m_Info.Pos;
        pos.rotation = m_Info.Rot;
        pos.scale = Vector3.one;
        CArtifactForge forge = Single<GameConfig>.Instance.GetArtifactForge(selectData.usId, selectData.ucForgeLevel);

        // Used by the preview button and ShowModel, where 0 means there is nothing to preview.
        prevId = forge.usPreviewId;
        // The lists are made once and reused; ClearAttrList then destroys the rows left by any
        // earlier Init.
        if (curAttrList == null)
        {
            curAttrList = new List<PetAttributeInfo>();
        }
        if (nextAttrList == null)
        {
            nextAttrList = new List<PetAttributeInfo>();
        }

        ClearAttrList();

        // Star i is lit when i + 1 is within the forge level: with forge level 2 and five stars,
        // the first two are lit.
        for (int i = 0, max = curStar.Length, j = 1; i < max; i++, j++)
        {
            curStar[i].InitStar(j <= selectData.ucForgeLevel);
        }

        CItem curItemInfo = Single<GameConfig>.Instance.GetItemInfo(selectData.usId);

        cur.InitICon(curItemInfo, true);
        // The fight value combines the artifact's base attributes, the player's level and the
        // attributes granted at the current forge level.
        curFight.text = MGUtility.GetFightAbilityByFormula(m_Info.AttDic, selectData.ucLevel, forge.AttDic).ToString();
        GameObject temp = Resources.Load<GameObject>("PetAttribute");




        foreach (KeyValuePair<eAttribute, float> pair in forge.AttDic)
        {
            GameObject go = Instantiate(temp) as GameObject;
            TransformX.SetDefParent(go.transform, curAtt.transform);
            PetAttributeInfo uie = go.GetComponent<PetAttributeInfo>();
            uie.Init(pair.Key, pair.Value);
            curAttrList.Add(uie);
        }
        curAtt.Reposition();
        byte maxLv = Single<GameConfig>.Instance.GetMaxArtifactForgeLevel(selectData.usId);
        // At the top forge level with a next artifact, the next column previews that artifact at
        // forge level 0 with no stars lit.
        CArtifactForge nextForge = null;
        //极品预览，
        if (maxLv == selectData.ucForgeLevel && forge.usNextId != 0)
        {
            for (int i = 0; i < nextStar.Length; i++)
            {
                nextStar[i].InitStar(false);
            }
            nextForge = Single<GameConfig>.Instance.GetArtifactForge(forge.usNextId, 0);
        }
        else
        {
            // Otherwise the next column shows one level up, capped at the maximum. With maxLv 5,
            // level 3 previews 4, while level 5 without a next artifact previews 5 again.
            byte index = (byte)Mathf.Min(maxLv, selectData.ucForgeLevel + 1);
            for (int i = 0, max = nextStar.Length, j = 1; i < max; i++, j++)
            {
                nextStar[i].InitStar(j <= index);
            }

            nextForge = Single<GameConfig>.Instance.GetArtifactForge(selectData.usId, index);
        }
        foreach (KeyValuePair<eAttribute, float> pair in nextForge.AttDic)
        {
            GameObject go = Instantiate(temp) as GameObject;
            TransformX.SetDefParent(go.transform, nextAtt.transform);
            PetAttributeInfo uie = go.GetComponent<PetAttributeInfo>();
            uie.Init(pair.Key, pair.Value);
            nextAttrList.Add(uie);
        }

        nextAtt.Reposition();
        CItem nextItemInfo = Single<GameConfig>.Instance.GetItemInfo(nextForge.usId);
        next.InitICon(nextItemInfo, true);
        CArtifactInfo nextInfo = Single<GameConfig>.Instance.GetArtifactInfo(nextForge.usId);

        // The next fight value keeps the player's current level but uses the next artifact's base
        // attributes and forge bonus.
        nextFight.text = MGUtility.GetFightAbilityByFormula(nextInfo.AttDic, selectData.ucLevel, nextForge.AttDic).ToString();
        // Only the first required material is shown, since the single award icon is filled once
        // before the loop breaks; IsAllowForge still checks all of them.
        foreach (KeyValuePair<ushort, ushort> pair in forge.NeedItem)
        {
            CItem item = Single<GameConfig>.Instance.GetItemInfo(pair.Key);
            ushort selfHas = Single<CAccountData>.Instance.GetItemCount(pair.Key);
            award.InitICon(item, false, false, pair.Value, selfHas + "/" + pair.Value);
            award.canItem = true;
            UIEventListener.Get(award.gameObject).onClick = (GameObject go) =>
            {
                MGUtility.ShowMaterialOrigin(go.GetComponent<AwardIcon>().m_ItemInfo.uiID);
                // Raises the material origin window 50 depth above the artifact window so it draws
                // on top.
                MaterialOriginWindow.Instance.gameObject.GetComponent<UIPanel>().depth = ArtifactWindow.Instance.gameObject.GetComponent<UIPanel>().depth + 50;
            };
            break;
        }


        // The bar fills as a fraction of the forge's maximum luck: 30 luck of 100 gives 0.3.
        luck.fillAmount = (float)selectData.ucLuck / forge.fMaxLuck;

        lblLuck.text = Language.Get(21051) + selectData.ucLuck + "/" + forge.fMaxLuck;

        // Below the top forge level only the forge root shows; at the top level only the promote
        // root shows.
        forgeRoot.gameObject.SetActive(maxLv > selectData.ucForgeLevel);
        adavRoot.gameObject.SetActive(maxLv == selectData.ucForgeLevel);
    }

    private void ClearAttrList()
    {
        for (int i = 0; i < curAttrList.Count; i++)
        {
            curAttrList[i].gameObject.SetActive(false);
            Destroy(curAttrList[i].gameObject);
        }
        curAttrList.Clear();
        for (int i = 0; i < nextAttrList.Count; i++)
        {
            nextAttrList[i].gameObject.SetActive(false);
            Destroy(nextAttrList[i].gameObject);
        }
        nextAttrList.Clear();
    }

    private void ShowModel()
    {
        if (prevId == 0)
        {
            return;
        }

        // Removes the previous model first, so repeated clicks leave only one.
        if (m_goModel != null)
        {
            Single<BundleManager>.Instance.DestoryObject(m_goModel);
            m_goModel = null;
        }
        CArtifactInfo temp = Single<GameConfig>.Instance.GetArtifactInfo(prevId);
        BundleManager.PartObject partObjct = new BundleManager.PartObject(pos);
        // Loads the bundle named "W" followed by the artifact's model id, carrying the placement
        // stored in pos.
        partObjct.AddMain("W" + temp.usModelId);
        partObjct.StartLoading(LoadGodCallBack);
    }

    void LoadGodCallBack(GameObject go, CBundleBase bundleBase)
    {
        // Loading is asynchronous; if the preview was closed in the meantime, the model is
        // destroyed instead of kept.
        if (!previewRoot.gameObject.activeSelf)
        {
            Single<BundleManager>.Instance.DestoryObject(go);
            return;
        }
        m_goModel = go;

        // The bundle passed back is the CPosBundle given in ShowModel, so its stored scale,
        // position and rotation place the model on the UI model layer.
        CPosBundle temp = bundleBase as CPosBundle;
        GameMain.Instance.OnChangeModelLayer(m_goModel, "UIPlayer");
        m_goModel.transform.localScale = temp.scale;
        m_goModel.transform.localPosition = temp.position;
        m_goModel.transform.localEulerAngles = temp.rotation;
    }
}
