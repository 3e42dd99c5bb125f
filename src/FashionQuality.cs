/*
 * Shows one quality tier of a fashion skin as a clickable icon. Awake finds the child widgets by
 * path and binds the icon click. The click passes the skin and quality stored by
 * InitFashionQuality to FashionWindow.OnClickFashionSkin, so those fields should be set before the
 * first click. InitFashionQuality draws a locked placeholder for a null skin, or the weapon part's
 * picture for a real one. SetState then asks FashionWindow for the tier's state and sets the grey
 * tint, label and material count.
 */
using System;
using UnityEngine;

public class FashionQuality : MonoBehaviour
{
    private UISprite sptIcon;
    private UILabel lblQuality;

    private UISprite m_spBg;
    private GameObject m_goNotOpen;
    private GameObject m_goEffect;
    private GameObject m_goSelect;
    private UISprite m_spMetiral;
    private UILabel m_lbMetiralNum;

    /// <summary>
    /// Quality tier shown by this slot; it is sent with the click and used to look up the state and
    /// materials.
    /// </summary>
    private byte btQuality;
    private CFashionSkin fashionSkin;
    private eFashionState m_State;
    void Awake()
    {
        lblQuality = MGUtility.GetCompt<UILabel>(this.gameObject, "lblQuality");
        sptIcon = MGUtility.GetCompt<UISprite>(this.gameObject, "sp_Icon");
        m_spBg = MGUtility.GetCompt<UISprite>(this.gameObject, "sp_BG");
        m_goNotOpen = MGUtility.GetObj(this.gameObject, "lb_NotOpen");
        m_goEffect = MGUtility.GetObj(this.gameObject, "Effect");
        this.m_goSelect = MGUtility.GetObj(this.gameObject, "sp_Select");
        m_spMetiral = MGUtility.GetCompt<UISprite>(this.gameObject, "lb_Num/sp_Metiral");
        m_lbMetiralNum = MGUtility.GetCompt<UILabel>(this.gameObject, "lb_Num");
        UIEventListener.Get(sptIcon.gameObject).onClick = (GameObject go) =>
        {
            LevelMusicManager.instance.PlayMusic(33, false, MusicTag.button);
            // The window may be absent when the click arrives, and then only the sound plays.
            if (FashionWindow.Instance != null)
            {
                FashionWindow.Instance.OnClickFashionSkin(this.fashionSkin, btQuality, false);
            }
        };
    }

    public void SetSelectEffect(bool show)
    {
        this.m_goSelect.SetActive(show);
    }

    public void InitFashionQuality(byte quality, CFashionSkin fashionSkin)
    {
        // A null skin marks a tier that is not open. The fields are still stored, so a click
        // passes null. The icon becomes the "black" sprite from the background atlas, and the
        // frame is "mj_txk" plus the quality; quality 2 gives "mj_txk2".
        if (fashionSkin == null)
        {
            this.btQuality = quality;
            this.fashionSkin = fashionSkin;
            sptIcon.atlas = m_spBg.atlas;
            sptIcon.spriteName = "black";
            m_spBg.spriteName = "mj_txk" + quality;
            m_spBg.MakePixelPerfect();
            m_goNotOpen.SetActive(true);
            m_goEffect.SetActive(false);
            return;
        }
        else
        {
            m_spMetiral.spriteName = "no3_s";
            m_goNotOpen.SetActive(false);
        }
        this.btQuality = quality;
        this.fashionSkin = fashionSkin;
        // The fields are stored before the config lookup. If the weapon part has no CFashion
        // entry, the click still works, but the icon keeps its old sprite and SetState is not
        // called.
        this.sptIcon.atlas = IConManager.Instance.ItemAtlas;
        CFashion CurFashion = Single<GameConfig>.Instance.GetFashionInfo(fashionSkin.usWeaponId);
        if (CurFashion == null)
        {
            return;
        }
        sptIcon.spriteName = CurFashion.strSkinPic;
        // The frame depends only on btStyle: 0 gives "mj_txk1" and any other style gives
        // "mj_txk3".
        m_spBg.spriteName = "mj_txk" + (fashionSkin.btStyle == 0 ? "1" : "3");
        m_spBg.MakePixelPerfect();
        SetState();
    }

    public void SetState()
    {
        if (fashionSkin == null)
        {
            return;
        }
        CFashion CurFashion = Single<GameConfig>.Instance.GetFashionInfo((ushort)fashionSkin.usWeaponId);
        if (CurFashion == null)
        {
            return;
        }
        m_State = FashionWindow.Instance.GetSkinState(CurFashion.usSuitId, this.btQuality);
        m_goEffect.SetActive(false);
        switch (m_State)
        {
            case eFashionState.eCanActivate:
                {
                    ColorEffect.changeGrey(sptIcon, true);
                    lblQuality.text = Language.Get("CAN_ACTIVATE");
                    lblQuality.gameObject.SetActive(true);
                    m_lbMetiralNum.gameObject.SetActive(false);
                }
                break;
            case eFashionState.eNotActivate:
                {
                    ColorEffect.changeGrey(sptIcon, true);
                    UInt16 needMetiralID = 0, needMetiralNum = 0;
                    UInt16 CurNum = Single<FashionUtility>.Instance.GetMetiralInfo(CurFashion.usSuitId, this.btQuality, ref needMetiralID, ref needMetiralNum);
                    // Owned and needed counts are wrapped in NGUI colour tags, for example 2 of 5;
                    // the label stays hidden here.
                    this.m_lbMetiralNum.text = string.Format("[4FFD3D]{0}[FEED3C]/{1}", CurNum, needMetiralNum);
                    lblQuality.gameObject.SetActive(false);
                    m_lbMetiralNum.gameObject.SetActive(false);
                }
                break;
            case eFashionState.eHasBeenEquip:
                ColorEffect.changeGrey(sptIcon, false);
                lblQuality.text = Language.Get("ALREADY_USE");
                lblQuality.gameObject.SetActive(true);
                m_lbMetiralNum.gameObject.SetActive(false);
                break;
            // Any other state, including eHasBeenActivate, shows the owned label with a
            // full-colour icon.
            default:
                ColorEffect.changeGrey(sptIcon, false);
                lblQuality.text = Language.Get("ALREADY_HAVE");
                lblQuality.gameObject.SetActive(true);
                m_lbMetiralNum.gameObject.SetActive(false);
                break;
        }
    }
}
