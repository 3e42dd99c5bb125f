/*
 * Runs the card strengthening view: one main card, up to five material slots and a gold cost.
 * SetInfo makes sure five NeedStrongCardItem slots exist, keys them by index in _needDic, resets
 * them, then fills them in order from _needItemDic. With a card, it previews the result through
 * GetNextData on the summed material exp and shows the cost. Without one, it shows only the first
 * info item and hides the strengthen button. The strengthen button checks materials and gold, asks
 * for confirmation when a material's rarity is 2 or more, then sends the upgrade through
 * StrongCard.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CardStrongPanel : MonoBehaviour {
    /// <summary>
    /// 列表
    /// </summary>
    public UIGrid _listGrid;
    /// <summary>
    /// 预制体
    /// </summary>
    public GameObject _prefab;
    /// <summary>
    /// 卡牌信息
    /// </summary>
    public CardInfoItem[] _cardInfoItem;
    /// <summary>
    /// 关闭按钮
    /// </summary>
    public GameObject _closeBtn;
    /// <summary>
    /// 强化按钮
    /// </summary>
    public GameObject _strongBtn;
    /// <summary>
    /// 需要金币
    /// </summary>
    public UILabel _needGoldLabel;

    /// <summary>
    /// BOX数量
    /// </summary>
    private byte _maxItem = 5;
    /// <summary>
    /// 其他卡牌列表
    /// </summary>
    private Dictionary<byte, NeedStrongCardItem> _needDic = new Dictionary<byte, NeedStrongCardItem>();

    public void SetInfo(CContractData data) {
        LoadNeedStrongCardItem();
        Init();
        byte count = 0;
        foreach (KeyValuePair<byte, CContractData> item in ChangeCardDataManage.Instance._needItemDic) {
            // Slots are filled by a running counter rather than by the dictionary keys, so
            // materials take the first slots in enumeration order. A sixth entry hits a missing
            // key and stops the fill.
            if (!_needDic.ContainsKey(count)) {
                Debug.LogError("NO K " + count);
                return;
            }
            _needDic[count].SetInfo(count, item.Value);
            count++;
        }
        UIEventListener.Get(_strongBtn).onClick = delegate {
            if (ChangeCardDataManage.Instance._needItemDic.Count <= 0) {
                MGUtility.Message(Language.Get(10999));
                return;
            }
            // The cost is the current level's ContractCost times the material count, e.g. 200 per
            // card with 3 materials gives 600 gold.
            uint cost = Single<GameConfig>.Instance.m_changeCardAttributeDic[(uint)data.usCardID][data.ucLevel - 1].ContractCost * (uint)ChangeCardDataManage.Instance._needItemDic.Count;
            if (Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold] < cost) {
                MGUtility.Message(Language.Get(20200));
                return;
            }
            foreach (KeyValuePair<byte, CContractData> item in ChangeCardDataManage.Instance._needItemDic) {
                if (!Single<GameConfig>.Instance.m_changeCardDic.ContainsKey(item.Value.usCardID)) {
                    Debug.LogError("No k !! == " + data.usCardID);
                    return;
                }
                ContractData contract = Single<GameConfig>.Instance.m_changeCardDic[item.Value.usCardID];
                // The first material with rarity 2 or more ends the loop and routes the send
                // through the useGem confirmation; without a MessageWindow nothing is sent.
                if (contract.Rarity >= 2) {
                    Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
                    if (MessageWindow.Instance != null) {
                        MessageWindow.Instance.useGem(delegate {
                            StrongCard(data);
                        }, Language.Get(11000));
                    }
                    return;
                }

            }
            StrongCard(data);
        };
        UIEventListener.Get(_closeBtn).onClick = delegate {
            gameObject.SetActive(false);
            if (data == null) {
                Single<CAccountData>.Instance.m_ulCurContractID = 0;
                ChangeCardDataManage.Instance.CardId = 0;
                ChangeCardDataManage.Instance.ChanageCardUIType = ChanageCardUI.ContractUI;
            }
            else {
                // Closing keeps the card current only in the hang-up or recover states; any other
                // state also clears _mainCardDic and zeroes the current IDs.
                if (data.ucState == (int)eContractState.eContract_HangUp || data.ucState == (int)eContractState.eContract_Recover) {
                    Single<CAccountData>.Instance.m_ulCurContractID = data.uLIndex;
                    ChangeCardDataManage.Instance.CardId = data.usCardID;
                }
                else {
                    //主卡武将清空
                    ChangeCardDataManage.Instance._mainCardDic.Clear();
                    Single<CAccountData>.Instance.m_ulCurContractID = 0;
                    ChangeCardDataManage.Instance.CardId = 0;
                }
                ChangeCardDataManage.Instance.ChanageCardUIType = ChanageCardUI.ContractUI;
            }
        };

        // A null card shows only the first info item, passed null, and hides the strengthen
        // button.
        if (data == null) {
            for (int i = 0; i < _cardInfoItem.Length; i++) {
                _cardInfoItem[i].gameObject.SetActive(false);
                _strongBtn.SetActive(false);
            }
            _cardInfoItem[0].gameObject.SetActive(true);
            _cardInfoItem[0].SetInfo(data, 0);
        }
        else {
            // The button shows only while the level is below the attribute table's row count, i.e.
            // not at the cap.
            _strongBtn.SetActive(data.ucLevel < Single<GameConfig>.Instance.m_changeCardAttributeDic[data.usCardID].Count);
            _cardInfoItem[0].gameObject.SetActive(true);
            _cardInfoItem[1].gameObject.SetActive(ChangeCardDataManage.Instance._needItemDic.Count > 0);
            uint oldExp = ChangeCardDataManage.Instance.GetItemData(data.uLIndex).uiExp;
            uint allExp = ChangeCardDataManage.Instance.GetAllStrongCardExp();
            // GetNextData gets the total exp of all materials. The level used for the shown cost
            // is then read back from GetItemData, not taken from data.ucLevel.
            ChangeCardDataManage.Instance.GetNextData(allExp, data);
            _cardInfoItem[0].SetInfo(data, 0);
            _cardInfoItem[1].SetInfo(data, 1);
            byte level = ChangeCardDataManage.Instance.GetItemData(data.uLIndex).ucLevel;
            uint cost = Single<GameConfig>.Instance.m_changeCardAttributeDic[data.usCardID][level - 1].ContractCost * (uint)ChangeCardDataManage.Instance._needItemDic.Count;
            _needGoldLabel.text = cost.ToString();
        }
    }

    public void Init() {
        for (byte i = 0; i < _maxItem; i++) {
            if (!_needDic.ContainsKey(i)) {
                Debug.LogError("NO K " + i);
                return;
            }
            _needDic[i].SetInfo(i, null);
            _needDic[i]._qualityIcon.spriteName = "pet_quality_bg";
        }
    }

    /// <summary>
    /// 加载需要消耗的右侧卡牌列表
    /// </summary>
    private void LoadNeedStrongCardItem() {
        NeedStrongCardItem[] item = _listGrid.GetComponentsInChildren<NeedStrongCardItem>(true);
        // Slots are created only when the grid has none, so _needDic keeps the references made on
        // first creation.
        if (item.Length > 0) {
            return;
        }
        _listGrid.enabled = true;
        for (byte i = 0; i < _maxItem; i++) {
            GameObject go = Instantiate(_prefab) as GameObject;
            go.transform.parent = _listGrid.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.GetComponent<NeedStrongCardItem>().SetInfo(i, null);
            _needDic[i] = go.GetComponent<NeedStrongCardItem>();
        }
        _listGrid.repositionNow = true;
        _listGrid.Reposition();
    }

    public void CreanItem() {
        NeedStrongCardItem[] item = _listGrid.GetComponentsInChildren<NeedStrongCardItem>(true);
        for (int i = 0; i < item.Length; i++) {
            DestroyImmediate(item[i].gameObject);
        }
    }

    /// <summary>
    /// 强化武将
    /// </summary>
    /// <param name="data"></param>
    private void StrongCard(CContractData data) {
        List<UInt64> uLIndex = new List<ulong>();
        foreach (KeyValuePair<byte, CContractData> item in ChangeCardDataManage.Instance._needItemDic) {
            uLIndex.Add(item.Value.uLIndex);
        }
        CMsgPacket mgPacket = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_UPGRADE_CONTRACT_CARD);
        // The request carries the main card's index, followed by the material indexes gathered in
        // dictionary order.
        mgPacket.PushU64(data.uLIndex);
        mgPacket.PushList<ulong>(uLIndex);
        mgPacket.SendMsgToServer();
    }
}
