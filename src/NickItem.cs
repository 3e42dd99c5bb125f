/*
 * Displays one title entry. InitUI fills the name, icon and label position from a CTitleinfo and
 * greys the icon when the player does not own the title, but only when all titles are shown.
 * Clicking the entry reports it to NickNameWindow and shows one PetAttributeInfo row per non-zero
 * attribute. For time-limited titles it also shows either a countdown or the duration in days.
 * Update then ticks the countdown and rewrites the label while the countdown runs.
 */
using UnityEngine;
using System;

/// <summary>
/// 称号的条目
/// </summary>

public class NickItem : MonoBehaviour {
    public UISprite nickItemBgSprite;
    public UISprite nickItemIConSprite;
    public UISprite nickItemNew;
    public UILabel nickNameLabel;
    public CTitleinfo m_TitleInfo;
    public int m_index;
    public GameObject _bgObj;
    public UILabel lb_titleTime;

    /// <summary>
    /// The countdown for the remaining time of an owned limited title. OnClick sets it and Update
    /// ticks it.
    /// </summary>
    private CCalculagraph surplusTime = new CCalculagraph();

    public void InitUI(CTitleinfo data, int index, bool bShowNew,bool bShowAll)
    {
        _bgObj.SetActive(false);
        nickItemNew.gameObject.SetActive(bShowNew);
        m_TitleInfo = data;
        m_index = index;
        nickNameLabel.text = StringX.GetStringX(m_TitleInfo.titleName);
        nickNameLabel.transform.localPosition = m_TitleInfo.Pos;
        nickItemIConSprite.atlas = IConManager.Instance.UIAtlas;
        nickItemIConSprite.spriteName = m_TitleInfo.pictureID;
        nickItemIConSprite.MakePixelPerfect();
        if (bShowAll)
        {
            SetState();
        }
        else
        {
            // When not all titles are shown, the icon is set to colour without checking ownership.
            ColorEffect.changeGrey(nickItemIConSprite, false);
        }
    }
    public void SetState()
    {
        // The icon is greyed when the title ID is absent from the player's owned-title map.
        ColorEffect.changeGrey(nickItemIConSprite, !CAccountData.Instance.m_NickMap.ContainsKey(m_TitleInfo.ucID));
    }
    void OnClick()
    {
        if (NickNameWindow.Instance != null)
        {
            // Passing true includes inactive rows, so every attribute row is found and hidden
            // before the selected title's rows are enabled.
            PetAttributeInfo[] infos = _bgObj.GetComponentsInChildren<PetAttributeInfo>(true);
            for (int i = 0; i < infos.Length; i++)
            {
                infos[i].gameObject.SetActive(false);
            }
            _bgObj.SetActive(true);
            nickItemNew.gameObject.SetActive(false);
            NickNameWindow.Instance.OnSelectNickNameItemEvent(this);
            NickNameWindow.Instance.spt_SelectShow.gameObject.SetActive(false);
            int index = 0;
            // index advances for every attribute, whether zero or not, so each row matches its
            // attribute's position in AttributeDic.
            foreach (var item in m_TitleInfo.AttributeDic)
            {
                if (item.Value == 0)
                {
                    infos[index].gameObject.SetActive(false);
                    index++;
                    if (m_TitleInfo.timeType == CTitleinfo.TimeType.limit)
                    {
                        lb_titleTime.gameObject.SetActive(true);
                        if (CAccountData.Instance.m_NickMap.ContainsKey(m_TitleInfo.ucID))
                        {
                            DateTime t2 = GameGlobal.ConvertDateTime(CAccountData.Instance.m_NickMap[m_TitleInfo.ucID]);
                            // Remaining seconds equal the owned timestamp plus uiTime hours, minus
                            // now. For example, a title obtained 10 hours ago with uiTime 24
                            // leaves 14 hours, which is 50400 seconds.
                            float time = (float)(t2.AddHours(m_TitleInfo.uiTime) - GameGlobal.Now).TotalSeconds;
                            surplusTime.SetTime(time);
                            lb_titleTime.text ="[84FF00]"+ surplusTime.FormatTime();
                        }
                        else
                        {
                            // For an unowned title the timer is set to -1 and the label shows
                            // whole days by integer division. For example, uiTime 72 shows 3, and
                            // uiTime 30 shows 1.
                            surplusTime.SetTime(-1);
                            lb_titleTime.text = string.Format(Language.Get("10851"), m_TitleInfo.uiTime / 24);
                        }
                    }
                        
                }
                else
                {
                    infos[index].gameObject.SetActive(true);
                    infos[index].Init(item.Key, item.Value);
                    index++;
                }
            }
        }
    }
    private void Update()
    {
        if (surplusTime == null)
            return;
        // Only a running timer is ticked, and the label is rewritten only when Update returns
        // true.
        if (surplusTime.RUN)
        {
            if (surplusTime.Update())
            {
                lb_titleTime.text = "[84FF00]"+surplusTime.FormatTime();
            }
        }
    }

}
