/*
 * Lets the player pick contract cards in one of three modes held in
 * ChangeCardDataManage.ChoiceStrongCardType: a main card, material cards or cards to sell. SetInfo
 * sets the mode and rebuilds the card grid from the account's contracts, filtered by mode. It then
 * restores highlights from the shared selection dictionaries and takes copies of them so the close
 * button can put them back. Clicking a material or sell card toggles its entry in that mode's
 * dictionary, keyed by the card's position in the grid, while in main mode a click only moves the
 * highlight. The OK button either sends a sell request or publishes the chosen main card and
 * notifies the window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class ChoiceStrongPanel : MonoBehaviour
{
	public UIGrid _grid;
	public GameObject _prefab;
	public GameObject _okBtn;
	public Action<GameObject> _action;
	public GameObject _closeBtn;
    public UIScrollView ScorllList;
    /// <summary>
    /// Scroll view start position captured in Awake; SetInfo moves the list back to it on each
    /// opening.
    /// </summary>
    Vector3 ScorlListFirstPos;
	/// <summary>
	/// Card objects created by LoadAllCard. Init and CloseHiht walk this list to set highlights,
	/// and CreanItem and CreanAllItem keep it in step with the grid.
	/// </summary>
	private List<GameObject> _cardObjList = new List<GameObject>();
    private Director _director = new Director();

	void Awake()
    {
        ScorlListFirstPos = ScorllList.transform.localPosition;
		UIEventListener.Get(_okBtn).onClick = go =>
		{
            LevelMusicManager.instance.PlayMusic((int)SFXID.Click, false, MusicTag.button);

			// If any selected card is missing from the card config, an error is logged and nothing
			// is sold. If any has rarity 2 or higher, a confirmation message is shown and SellBtn
			// runs only from its callback. Otherwise the sale goes out at once. In both early
			// returns the panel stays open.
			if (ChangeCardDataManage.Instance.ChoiceStrongCardType == StrongCardType.SellCard)
			{
				foreach (KeyValuePair<byte, CContractData> info in ChangeCardDataManage.Instance._sellItemDic)
				{
					if(!Single<GameConfig>.Instance.m_changeCardDic.ContainsKey(info.Value.usCardID))
					{
						Debug.LogError("NO CARD ID !! = " + info.Value.usCardID);
						return;
					}
					ContractData contractData = Single<GameConfig>.Instance.m_changeCardDic[info.Value.usCardID];

					if (contractData.Rarity >= 2)
					{
						Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
						if (MessageWindow.Instance != null)
						{
							MessageWindow.Instance.useGem(() =>
							{
								SellBtn();
							}, Language.Get(11000));
						}
						return;
					}
				}
				SellBtn();
				return;
			}
			else
			{
				// Only the first entry of the main card dictionary becomes CardId; with an empty
				// dictionary CardId keeps its previous value.
				foreach (KeyValuePair<byte, ushort> info in ChangeCardDataManage.Instance._mainCardDic)
				{
					ChangeCardDataManage.Instance.CardId = info.Value;
					Debug.Log("item = " + info.Value);
					break;
				}

                // Sends the state name that ChangeCardWindow.NoftUI handles by refilling the
                // strengthening and left panels.
                EventManage.Instance.NotfyUI("StrongPanel");
			}
            gameObject.SetActive(false);
            ChangeCardWindow.Instance._strongAllList.SetActive(false);
		};
	}

    /// <summary>
    /// Copies of the material and main card selections taken at the end of SetInfo, after Init has
    /// added the equipped main card.
    /// </summary>
    Dictionary<byte, CContractData> _TemporaryneedItemDic = new Dictionary<byte, CContractData>();
    Dictionary<byte, ushort> _TemporarymainCardDic = new Dictionary<byte, ushort>();

    public void SetInfo(StrongCardType type)
	{
        ScorllList.ResetPosition();
        ScorllList.transform.localPosition = ScorlListFirstPos;

        CreanAllItem();
		ChangeCardDataManage.Instance.ChoiceStrongCardType = type;
		// Rebound on every SetInfo, and the click reads the mode in force when it happens.
		// Cancelling a sale clears all sell picks and returns the window to the contract view,
		// whereas material and main modes put back the copies.
		UIEventListener.Get(_closeBtn).onClick = go =>
		{
            LevelMusicManager.instance.PlayMusic((int)SFXID.Cancel, false, MusicTag.button);

			if (ChangeCardDataManage.Instance.ChoiceStrongCardType == StrongCardType.SellCard)
			{
				ChangeCardDataManage.Instance._sellItemDic.Clear();
				ChangeCardDataManage.Instance.ChanageCardUIType = ChanageCardUI.ContractUI;
			}
			else if (ChangeCardDataManage.Instance.ChoiceStrongCardType == StrongCardType.MaterialCard)
			{
                ChangeCardDataManage.Instance._needItemDic = _TemporaryneedItemDic;
			}
			else if (ChangeCardDataManage.Instance.ChoiceStrongCardType == StrongCardType.MainCard)
			{
                foreach (KeyValuePair<byte, ushort> info in _TemporarymainCardDic)
                {
                    Debug.Log("item = " + info.Value);
                }
                ChangeCardDataManage.Instance._mainCardDic = _TemporarymainCardDic;
			}
            gameObject.SetActive(false);
            ChangeCardWindow.Instance._strongAllList.SetActive(false);
		};
		BackBase back = new ChangerCardBack(new Back());
		_director.ItemStor(back);
		LoadAllCard();
        // Runs after LoadAllCard because it sets highlights on the newly built items.
        Init();
        // The close button restores the selections as they were when the chooser opened.
        _TemporaryneedItemDic = new Dictionary<byte, CContractData>(ChangeCardDataManage.Instance._needItemDic);
        _TemporarymainCardDic = new Dictionary<byte, ushort>(ChangeCardDataManage.Instance._mainCardDic);
	}
	/// <summary>
	/// 卖卡
	/// </summary>
	void SellBtn()
	{
		// Sends the unique indexes of all selected sell cards in one request, then hides the
		// chooser and returns to the contract view.
		List<UInt64> uLID = new List<UInt64>();
		UInt16 money = 0;
		foreach (KeyValuePair<byte, CContractData> info in ChangeCardDataManage.Instance._sellItemDic)
		{
			uLID.Add(info.Value.uLIndex);
		}
        LevelMusicManager.instance.PlayMusic((int)SFXID.Dragon_story_sell_card, false, MusicTag.button);
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_SELL_CONTRACT_CARD);
		msg.PushList<UInt64>(uLID);
		msg.SendMsgToServer(true, 10.0f, null);
        gameObject.SetActive(false);
        ChangeCardWindow.Instance._strongAllList.SetActive(false);
		ChangeCardDataManage.Instance.ChanageCardUIType = ChanageCardUI.ContractUI;
	}
	/// <summary>
	/// 初始化数据
	/// </summary>
	void Init()
	{
		// With an empty grid the method returns before touching any selection, so in main mode the
		// equipped card is not written into the dictionary.
		if (_cardObjList.Count <= 0)
			return;
		foreach (GameObject go in _cardObjList)
		{
			AllCardItem item = go.GetComponent<AllCardItem>();
			if (item == null)
				return;
			item._HighlightObj.SetActive(false);
		}
		foreach (GameObject go in _cardObjList)
		{
			AllCardItem item = go.GetComponent<AllCardItem>();
			if (item == null)
				return;
            if (ChangeCardDataManage.Instance.ChoiceStrongCardType == StrongCardType.MainCard)
            {
				// With no chosen card the main selection starts empty. If the current contract is
				// equipped, it replaces the whole selection under key 0, which the check below
				// compares with each item's grid position.
				if(ChangeCardDataManage.Instance.CardId == 0)
				{
					ChangeCardDataManage.Instance._mainCardDic.Clear();
				}

				CContractData curCard = ChangeCardDataManage.Instance.GetItemData(Single<CAccountData>.Instance.m_ulCurContractID);
				 if (ChangeCardDataManage.Instance.isEquip(curCard))
				 {
                     ChangeCardDataManage.Instance._mainCardDic.Clear();
					 ChangeCardDataManage.Instance._mainCardDic.Add(0, curCard.usCardID);
                     if (!_TemporarymainCardDic.ContainsKey(0))
                     {
                         _TemporarymainCardDic.Add(0, curCard.usCardID);
                     }
				 }
                if (ChangeCardDataManage.Instance._mainCardDic.ContainsKey((byte)item._index))
                {
                    item._HighlightObj.SetActive(true);
                    // Stops at the first match, so at most one item is highlighted in main mode.
                    break;
                }
            }
            else if (ChangeCardDataManage.Instance.ChoiceStrongCardType == StrongCardType.MaterialCard
                    || ChangeCardDataManage.Instance.ChoiceStrongCardType == StrongCardType.SellCard)
            {
                // Sell mode reads the sell dictionary, material mode the material one.
                bool sellMode = ChangeCardDataManage.Instance.ChoiceStrongCardType == StrongCardType.SellCard;
                if (sellMode ? ChangeCardDataManage.Instance._sellItemDic.ContainsKey((byte)item._index)
                             : ChangeCardDataManage.Instance._needItemDic.ContainsKey((byte)item._index))
                {
                    item._HighlightObj.SetActive(true);
                }
            }
		}
	}

	/// <summary>
	/// 生成全卡
	/// </summary>
	void LoadAllCard()
	{
		// Rebuilds changeCardList from scratch, and each contract that gets listed is also passed
		// to AddCardData.
		ChangeCardDataManage.Instance.changeCardList.Clear();
		int count = 0;
		foreach (KeyValuePair<UInt64, CContractData> info in Single<CAccountData>.Instance.m_ContractMap)
		{
			// Sell mode hides locked and equipped cards. Material mode also hides the current
			// contract. Main mode lists every contract.
			if (ChangeCardDataManage.Instance.ChoiceStrongCardType == StrongCardType.SellCard)
			{
				if (ChangeCardDataManage.Instance.isLock(info.Value) || ChangeCardDataManage.Instance.isEquip(info.Value))
					continue;
			}
			else if (ChangeCardDataManage.Instance.ChoiceStrongCardType == StrongCardType.MaterialCard)
			{
				if (ChangeCardDataManage.Instance.isLock(info.Value) || ChangeCardDataManage.Instance.isEquip(info.Value))
					continue;
				if (info.Value.uLIndex == Single<CAccountData>.Instance.m_ulCurContractID)
					continue;
			}
			GameObject cardItem = Instantiate(_prefab) as GameObject;
			cardItem.transform.parent = _grid.transform;
			cardItem.transform.localScale = Vector3.one;
			cardItem.transform.localPosition = Vector3.zero;
			if (ChangeCardDataManage.Instance.ChoiceStrongCardType == StrongCardType.MainCard)
			{
                // count is the position among shown cards only: in sell mode, with contracts A
                // (locked), B and C, B gets 0 and C gets 1, and the selection dictionaries use
                // that number as their key.
                cardItem.GetComponent<AllCardItem>().SetInfo(info.Value, CloseHiht, count);
			}
			else if (ChangeCardDataManage.Instance.ChoiceStrongCardType == StrongCardType.MaterialCard)
			{
				cardItem.GetComponent<AllCardItem>().SetInfo(info.Value, MaterialCard, count);
			}
			else if (ChangeCardDataManage.Instance.ChoiceStrongCardType == StrongCardType.SellCard)
			{
				cardItem.GetComponent<AllCardItem>().SetInfo(info.Value, SellCard, count);
			}
			ChangeCardDataManage.Instance.changeCardList.Add(info.Value);

            ChangeCardDataManage.Instance.AddCardData(info.Value);

			_cardObjList.Add(cardItem);
			count++;
		}
		_grid.repositionNow = true;
		_grid.Reposition();
	}
	/// <summary>
	/// Main mode click handler; it moves the single highlight to the clicked card and changes no
	/// selection dictionary.
	/// </summary>
	void CloseHiht(GameObject obj)
	{
		foreach (GameObject go in _cardObjList)
		{
			AllCardItem item = go.GetComponent<AllCardItem>();
			item._HighlightObj.SetActive(false);
		}
		obj.GetComponent<AllCardItem>()._HighlightObj.SetActive(true);
	}
	void MaterialCard(GameObject obj)
	{
		AllCardItem info = obj.GetComponent<AllCardItem>();
		// Repeats the list filters as a guard; picking the current contract as material shows a
		// message instead.
		if (info.isLock || info.isEquip)
			return;
		if (Single<CAccountData>.Instance.m_ulCurContractID == info._uLIndex)
		{
			MGUtility.Message(Language.Get((int)eLanguageType.LT_CONTRACT_MATERIAL_WRONG));
			return;
		}
		// Toggles the card: an absent entry is added with its highlight on, and a present one is
		// removed with its highlight off.
		if (!ChangeCardDataManage.Instance._needItemDic.ContainsKey((byte)info._index))
		{
			ChangeCardDataManage.Instance._needItemDic.Add((byte)info._index, ChangeCardDataManage.Instance.GetItemData(info._uLIndex));
			info._HighlightObj.SetActive(true);
		}
		else
		{
			ChangeCardDataManage.Instance._needItemDic.Remove((byte)info._index);
			info._HighlightObj.SetActive(false);
		}
		// Caps material picks at five by undoing the add that made six: with five chosen, clicking
		// a sixth adds it, sees a count of 6, removes it and clears its highlight.
		if (ChangeCardDataManage.Instance._needItemDic.Count > 5)
		{
			ChangeCardDataManage.Instance._needItemDic.Remove((byte)info._index);
			info._HighlightObj.SetActive(false);
		}
	}
	void SellCard(GameObject obj)
	{
		AllCardItem info = obj.GetComponent<AllCardItem>();
		// Same toggle as MaterialCard but on the sell dictionary, with no limit on how many cards
		// are chosen.
		if (info.isLock || info.isEquip)
			return;
		if (!ChangeCardDataManage.Instance._sellItemDic.ContainsKey((byte)info._index))
		{
			ChangeCardDataManage.Instance._sellItemDic.Add((byte)info._index, ChangeCardDataManage.Instance.GetItemData(info._uLIndex));
			info._HighlightObj.SetActive(true);
		}
		else
		{
			ChangeCardDataManage.Instance._sellItemDic.Remove((byte)info._index);
			info._HighlightObj.SetActive(false);
		}
	}
	/// <summary>
	/// 移除被卖的item
	/// </summary>
	public void CreanItem(UInt64 uId)
	{
		AllCardItem[] arrCardItem = _grid.GetComponentsInChildren<AllCardItem>(true);
		for (int i = 0; i < arrCardItem.Length; i++)
		{
			// Every grid item with the given unique index is removed. DestroyImmediate takes it
			// out of the hierarchy at once, so the Reposition that follows lays out only the
			// remaining cards.
			if (arrCardItem[i]._uLIndex == uId)
			{
				_cardObjList.Remove(arrCardItem[i].gameObject);
				DestroyImmediate(arrCardItem[i].gameObject);
				_grid.repositionNow = true;
				_grid.Reposition();
			}
		}
	}
	public void CreanAllItem()
	{
		// The true argument also collects inactive items, so hidden cards are destroyed too;
		// _cardObjList is then emptied to match.
		AllCardItem[] arrCardItem = _grid.GetComponentsInChildren<AllCardItem>(true);
		for (int i = 0; i < arrCardItem.Length; i++)
		{
			DestroyImmediate(arrCardItem[i].gameObject);
		}

		_cardObjList.Clear();
	}
}
