/*
 * Drives one slot in the list of cards to strengthen. SetInfo records the slot index and card ID,
 * binds the add button, then shows either the bare add button or the card's icon, rarity frame and
 * level label. The add button's handler checks that a main card is selected and not at its level
 * cap before opening ChangeCardWindow's choice panel for material cards.
 */
using UnityEngine;

//需要强化卡牌列表的
public class NeedStrongCardItem : MonoBehaviour {
    public GameObject _addItemBtn;
    public UISprite _cardItem;
    public UILabel _levelLabel;
    public GameObject _choiceCardPanel; 
    public UISprite _qualityIcon;
    public byte _index;
    public ushort _cardID;

    public void SetInfo(byte id, CContractData data) {
        _index = id;
        // Null data becomes card ID 0, which still goes through the dictionary lookup below.
        if (data == null) _cardID = 0; else _cardID = data.usCardID;
        // The handler is bound before the branch, so it is wired whether the slot is empty or
        // filled.
        BtnEvent(data);
        if (!Single<GameConfig>.Instance.m_changeCardDic.ContainsKey(_cardID))
        {
            _addItemBtn.SetActive(true);
            _cardItem.gameObject.SetActive(false);
        }
        else
        {         
           _cardItem.atlas =   IConManager.Instance.ItemAtlas;
           _cardItem.spriteName = Single<GameConfig>.Instance.m_changeCardDic[_cardID].IconName;
           // Rarity is offset by one for the sprite name, e.g. rarity 0 gives "pet_quality1".
           _qualityIcon.spriteName = "pet_quality" + (Single<GameConfig>.Instance.m_changeCardDic[_cardID].Rarity + 1);
           // Current level comes from the manager's item looked up by uLIndex, and the cap comes
           // from the card config.
           _levelLabel.text = string.Format(Language.Get(10997), ChangeCardDataManage.Instance.GetItemData(data.uLIndex).ucLevel, Single<GameConfig>.Instance.m_changeCardDic[_cardID].LevelCap);
           _cardItem.gameObject.SetActive(true);
        }

    }
    private void BtnEvent(CContractData data) {

        // Assigning onClick replaces any earlier handler. The handler checks the account's
        // currently selected contract card, not this slot's data.
        UIEventListener.Get(_addItemBtn).onClick = (GameObject go) => {
            if (ChangeCardDataManage.Instance.CardId == 0)
            {
                MGUtility.Message(Language.Get(21025));
                return;
            }
            ushort CardId=ChangeCardDataManage.Instance.GetItemData(Single<CAccountData>.Instance.m_ulCurContractID).usCardID;
            // A level at or above the number of attribute entries counts as maxed, e.g. 10 entries
            // and level 10 is blocked with a message.
            if (ChangeCardDataManage.Instance.GetItemData(Single<CAccountData>.Instance.m_ulCurContractID).ucLevel >= Single<GameConfig>.Instance.m_changeCardAttributeDic[CardId].Count)
            {
                MGUtility.Message(Language.Get(21026));
                return;
            }
            LevelMusicManager.instance.PlayMusic(0,false,MusicTag.button);
            ChangeCardWindow.Instance._choiceCardPanel.gameObject.SetActive(true);
            ChangeCardWindow.Instance._strongAllList.gameObject.SetActive(true);
            ChangeCardWindow.Instance._choiceCardPanel.SetInfo(StrongCardType.MaterialCard);
        };
    }
}
