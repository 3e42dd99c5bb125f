/*
 * Shows one fashion suit as an icon with a status label. Awake looks up the child widgets by name.
 * InitFashionData stores the suit ID, loads the suit's config in SetUI and asks FashionWindow for
 * its state in SetState, which SetLblDesc turns into colours and labels. An object named "mid" is
 * treated as the selected centre slot: it gets the select marker and, when owned or equipped, a
 * white icon.
 */
using System;
using UnityEngine;

public class FashionItem : MonoBehaviour
{
    private UISprite sptIcon;
    private UILabel lblDesc;
    private GameObject m_goEffect;
    private GameObject m_goSelect;
    private UILabel m_lbNum;
    private ushort m_SuitId;
    private eFashionState State;

    private CFashionSuit SuitInfo;

    void Awake()
    {
        sptIcon = MGUtility.GetCompt<UISprite>(this.gameObject, "sp_Icon");
        m_goEffect = MGUtility.GetObj(this.gameObject, "Effect");
        lblDesc = MGUtility.GetCompt<UILabel>(gameObject, "lblDesc");
        this.m_goSelect = MGUtility.GetObj(this.gameObject, "sp_Select");
        m_lbNum = MGUtility.GetCompt<UILabel>(this.gameObject, "lb_Num");
    }

    public void InitFashionData(ushort FashionID)
    {
        this.m_goSelect.SetActive(this.gameObject.name == "mid");
        m_SuitId = FashionID;
        this.SetUI();
        this.SetState();
    }

    void SetUI()
    {
        // The local shadows the field, which is assigned only when the config exists. A missing
        // suit therefore leaves SuitInfo at its previous value, and SetState returns early while
        // that value is null.
        CFashionSuit SuitInfo = Single<GameConfig>.Instance.GetFashionSuitInfo(m_SuitId);
        if (SuitInfo == null)
        {
            Debug.LogError("item id is none" + m_SuitId);
            return;
        }
        this.SuitInfo = SuitInfo;
        this.sptIcon.atlas = IConManager.Instance.UIAtlas;

        sptIcon.spriteName = SuitInfo.sPicName;
    }

    public void SetState()
    {
        if (this.SuitInfo == null)
        {
            return;
        }
        State = FashionWindow.Instance.GetSuitState(m_SuitId);
        SetLblDesc();
    }

    void SetLblDesc()
    {
        this.m_goEffect.SetActive(false);
        switch (State)
        {
            case eFashionState.eCanActivate:
            {
                m_lbNum.text = Language.Get("CAN_ACTIVATE");
                m_lbNum.gameObject.SetActive(false);
                lblDesc.gameObject.SetActive(false);
                ColorEffect.changeGrey(sptIcon, true);
            }
            break;
            case eFashionState.eHasBeenEquip:
            {
                lblDesc.text = "[fff200]" + Language.Get("ALREADY_EQUIP");
                m_lbNum.gameObject.SetActive(false);
                lblDesc.gameObject.SetActive(true);
                ColorEffect.changeGrey(sptIcon, false);
                // Equipped and owned suits are not greyed, but they are tinted: white in the "mid"
                // slot and grey elsewhere.
                sptIcon.color = this.gameObject.name == "mid" ? Color.white : Color.gray;
            }
            break;
            case eFashionState.eHasBeenActivate:
            {
                m_lbNum.gameObject.SetActive(false);
                lblDesc.gameObject.SetActive(true);
                ColorEffect.changeGrey(sptIcon, false);
                sptIcon.color = this.gameObject.name == "mid" ? Color.white : Color.gray;
                lblDesc.text = Language.Get("ALREADY_HAVE");
            }
            break;
            case eFashionState.eNotActivate:
            {
                UInt16 needMetiralID = 0;
                UInt16 needMetiralNum = 0;
                // Quality 0 is used for the material count, and the text reads owned/needed, for
                // example "3/10"; the label itself stays hidden here.
                UInt16 CurNum = Single<FashionUtility>.Instance.GetMetiralInfo(SuitInfo.usSuitID, 0, ref needMetiralID, ref needMetiralNum);
                this.m_lbNum.text = string.Format("{0}/{1}", CurNum, needMetiralNum);
                this.m_lbNum.gameObject.SetActive(false);
                this.lblDesc.gameObject.SetActive(false);
                ColorEffect.changeGrey(this.sptIcon, true);
            }
            break;
        }
    }
}
