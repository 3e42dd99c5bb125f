/*
 * Fills a read-only card detail view from a CContractData and the card tables in GameConfig, then
 * counts down its summon cooldown. SetInfo takes the cooldown end time from the contract's own
 * uiCD, or from the account-wide contract CD when the card's PublicCD is nonzero, and loads the
 * remaining seconds into the CCalculagraph. It then sets the icon, name, quality, level and
 * experience bar before building attribute rows and skill items. Update refreshes the cooldown
 * label while the timer runs and clears it otherwise.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CardInfoPanel : MonoBehaviour {
    /// <summary>
    /// 卡牌头像
    /// </summary>
    public UISprite _cardIcon;
    /// <summary>
    /// 经验条
    /// </summary>
    public UISprite _bar;
    /// <summary>
    /// 品质
    /// </summary>
    public UISprite _quality;
    /// <summary>
    /// 名字
    /// </summary>
    public UILabel _cardNameLabel;
    /// <summary>
    /// 等级
    /// </summary>
    public UILabel _levelLabel;
    /// <summary>
    /// 召唤冷却时间
    /// </summary>
    public UILabel _timeCDLabel;
    /// <summary>
    /// 卡牌属性预制体
    /// </summary>
    public GameObject _prefab;
    /// <summary>
    /// 关闭按钮
    /// </summary>
    public GameObject _closeBtn;
    /// <summary>
    /// 属性列表
    /// </summary>
    public UIGrid _attributeGrid;
    /// <summary>
    /// 卡牌技能
    /// </summary>
    public CardSkillItem[] _cardSkillItem;
    /// <summary>
    /// 统帅技能列表
    /// </summary>
    public UIGrid _skillGrid;
    /// <summary>
    /// 卡牌召唤倒计时
    /// </summary>
    private CCalculagraph _canTimeCD = new CCalculagraph(false);

    public void SetInfo(CContractData data) {
        // The close button is hidden first and gets its handler near the end, so a card ID missing
        // from m_changeCardDic leaves the panel unfilled with the button hidden.
        _closeBtn.SetActive(false);
        if (!Single<GameConfig>.Instance.m_changeCardDic.ContainsKey(data.usCardID)) {
            Debug.LogError("data.usCardID = NULL !!" + data.usCardID);
            return;
        }
        _timeCDLabel.text = string.Empty;
        DateTime now;
        if (Single<GameConfig>.Instance.m_changeCardDic[data.usCardID].PublicCD == 0) {
            now = GameGlobal.ConvertDateTime(data.uiCD);
        }
        else {
            now = GameGlobal.ConvertDateTime(Single<CAccountData>.Instance.m_uiContractCommCD);
        }
        double seconds = (now - GameGlobal.Now).TotalSeconds;
        // A cooldown already past gives negative seconds, which are clamped to 0 before the timer
        // is set.
        uint time = seconds > 0 ? (uint)seconds : 0;
        _canTimeCD.SetTime(time);

        _cardIcon.atlas = IConManager.Instance.ItemAtlas;
        _cardIcon.spriteName = Single<GameConfig>.Instance.m_changeCardDic[data.usCardID].IconName;
        _cardNameLabel.text = StringX.GetStringX(Single<GameConfig>.Instance.m_changeCardDic[data.usCardID].Name);
        // Rarity is zero-based but the sprite names are not, so rarity 2 selects "pet_quality3".
        _quality.spriteName = "pet_quality" + (Single<GameConfig>.Instance.m_changeCardDic[data.usCardID].Rarity + 1);
        byte level = Single<GameConfig>.Instance.m_changeCardDic[data.usCardID].LevelCap;
        // A level at or beyond the attribute table's row count fills the bar. Otherwise the bar is
        // uiExp over LevelUpExp of row ucLevel-1, e.g. 150 of 300 gives 0.5.
        if (data.ucLevel >= Single<GameConfig>.Instance.m_changeCardAttributeDic[data.usCardID].Count) {
            _bar.fillAmount = 1;
        }
        else {
            _bar.fillAmount = (float)data.uiExp / Single<GameConfig>.Instance.m_changeCardAttributeDic[data.usCardID][data.ucLevel - 1].LevelUpExp;
        }
        _levelLabel.text = string.Format(Language.Get(10997), data.ucLevel, level);
        LoadCardAttribute(data);
        for (int i = 0; i < _cardSkillItem.Length; i++) {
            _cardSkillItem[i].SetInfo(data, i);
        }
        UIEventListener.Get(_closeBtn).onClick = delegate {
            gameObject.SetActive(false);
            // The close handler looks for an equipped contract and makes it current in both the
            // account and ChangeCardDataManage, stopping at the first match. Each non-equipped
            // entry seen before that zeroes both IDs. The UI type is set to the contract view
            // either way.
            foreach (KeyValuePair<UInt64, CContractData> item in Single<CAccountData>.Instance.m_ContractMap) {
                if (ChangeCardDataManage.Instance.isEquip(item.Value)) {
                    Single<CAccountData>.Instance.m_ulCurContractID = item.Value.uLIndex;
                    ChangeCardDataManage.Instance.CardId = item.Value.usCardID;
                    ChangeCardDataManage.Instance.ChanageCardUIType = ChanageCardUI.ContractUI;
                    return;
                }
                else {
                    Single<CAccountData>.Instance.m_ulCurContractID = 0;
                    ChangeCardDataManage.Instance.CardId = 0;
                }
            }
            ChangeCardDataManage.Instance.ChanageCardUIType = ChanageCardUI.ContractUI;
        };
    }

    /// <summary>
    /// 加载卡牌属性列表
    /// </summary>
    private void LoadCardAttribute(CContractData data) {
        byte level = data.ucLevel;
        PetAttributeInfo[] petAttributeInfo = _attributeGrid.GetComponentsInChildren<PetAttributeInfo>(true);
        for (int i = 0; i < petAttributeInfo.Length; i++) {
            DestroyImmediate(petAttributeInfo[i].gameObject);
        }
        // The level is capped at the row count, then decremented to a zero-based row for
        // GetCardAttribute, e.g. level 12 on a 10-row table reads row 9.
        if (level >= Single<GameConfig>.Instance.m_changeCardAttributeDic[data.usCardID].Count) {
            level = (byte)Single<GameConfig>.Instance.m_changeCardAttributeDic[data.usCardID].Count;
        }
        level--;
        // The values come from the same card's table as the clamp above.
        foreach (KeyValuePair<byte, ushort> item in ChangeCardDataManage.Instance.GetCardAttribute(data.usCardID, level)) {
            GameObject go = Instantiate(_prefab) as GameObject;
            go.transform.parent = _attributeGrid.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.GetComponent<PetAttributeInfo>().Init((eAttribute)item.Key, item.Value, false, false, false);
        }
        _attributeGrid.repositionNow = true;
        _attributeGrid.Reposition();
    }

    public void Update() {
        if (_canTimeCD != null) {
            if (_canTimeCD.RUN) {
                if (_canTimeCD.Update()) {
                    // The label is rewritten only on ticks where CCalculagraph.Update returns
                    // true, with an NGUI colour prefix.
                    _timeCDLabel.text = "[b2fe00]" + _canTimeCD.FormatTimeMS() + Language.Get(10998);
                }
            }
            else {
                _timeCDLabel.text = string.Empty;
            }
        }
    }
}
