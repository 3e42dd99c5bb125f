/*
 * Shows one entry of the payment list and forwards its purchase to the SDK manager. SetUI fills
 * the widgets from an SPay record and sets the background through SetBgUI, which also stores the
 * pay type that OnClick reads. RefreshFirstState switches the description between the normal text
 * and the first-time text. Awake has to run before SetUI, because the background sprite is only
 * fetched there.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class PayItem : MonoBehaviour {
    public UISprite PaySprite;
    public UILabel gemLabel;
    public UILabel TitleLabel;
    public UILabel textLabel;

    UISprite m_spBG;

    public SPay m_Info;
    PayWindow.ePayType m_PayType;

    private void Awake()
    {
        m_spBG = gameObject.GetComponent<UISprite>();
    }


    public void SetUI(SPay info , PayWindow.ePayType type)
    {
        m_Info = info;
        PaySprite.spriteName = m_Info.pictureID;
        PaySprite.MakePixelPerfect();
        TitleLabel.text = m_Info.title;
        gemLabel.text = m_Info.DiamondGet.ToString();

        SetBgUI(type);
    }

    /// <summary>
    /// The diamond type gets cz_bg2 and every other type gets cz_bg3. The stored type also sets the
    /// last argument of doPay.
    /// </summary>
    public void SetBgUI(PayWindow.ePayType type)
    {
        m_PayType = type;
        m_spBG.spriteName = m_PayType == PayWindow.ePayType.diamond ? "cz_bg2" : "cz_bg3";
    }


    /// <summary>
    /// m_Info must already be set by SetUI. true shows text and false shows Text1stTime.
    /// </summary>
    public void RefreshFirstState(bool isBuy)
    {
        if (isBuy)
        {
            textLabel.text = StringX.GetStringX(m_Info.text);
        }
        else
        {
            textLabel.text = StringX.GetStringX(m_Info.Text1stTime);
        }
    }

    void OnClick()
    {
        // The index rule matches PayCard: DiamondGet of the first entry with the same btPayLevel,
        // divided by 10, or 0 when none matches.
        int index = 0;
        List<SPay> PayLis = Single<GameConfig>.Instance.m_payList;

        for (int i = 0; i < PayLis.Count; i++)
        {
            if (PayLis[i].btPayLevel == m_Info.btPayLevel)
            {
                index = PayLis[i].DiamondGet / 10;
                break;
            }
        }
        // The final byte is 0 for the diamond and card types and 2 for any other type.
        GameMain.GetSDKManager().doPay(m_Info.ID, index, true, m_PayType == PayWindow.ePayType.diamond  || m_PayType == PayWindow.ePayType.card? (byte)0 : (byte)2);
    }
}
