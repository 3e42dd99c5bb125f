/*
 * Runs the contract card window. On enabling it resets the selected card, subscribes NoftUI to the
 * shared event hub and shows the contract view. On disabling it unsubscribes and clears the card
 * panels and cached models. NoftUI picks the visible sub-panels from
 * ChangeCardDataManage.ChanageCardUIType and the panels to refill from the state string it gets,
 * and it always refills the left panel with the current contract. The close button falls back to
 * the contract view from other views, and it hides the window only when that view is already
 * showing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class ChangeCardWindow : BaseWindow
{
	public GameObject _closeBtn;
	public LeftPanel _leftPanel;
	public AllCardPanel _allCardPanel;
	public CardStrongPanel _cardStoringPanel;
	public ChoiceStrongPanel _choiceCardPanel;
	public CardInfoPanel _cardInfoPanel;

	public GameObject _allCardList;
	public GameObject _cardStrongList;
	public GameObject _strongCardList;
	public GameObject _strongAllList;

	/// <summary>
	/// Contract card ID at the moment the window opened; OnDisable compares it with the account's
	/// current ID and reloads the player model only when the two differ.
	/// </summary>
	private ushort curId;

	/// <summary>
	/// Set in Awake so ChoiceStrongPanel can reach _strongAllList through it.
	/// </summary>
	public static ChangeCardWindow Instance = null;
	void Awake()
	{
		Instance = this;
		base.Awake(false);
	}
	void OnEnable()
	{
		curId = Single<CAccountData>.Instance.m_usContractCardID;
		if (HomeWindow.Instance != null)
		{
			HomeWindow.Instance.InitMaskUI(-1);
		}
		IConManager.Instance.ChangeSpt("return", ref _closeBtn);
		// Paired with the removal in OnDisable so repeated open and close cycles do not stack
		// handlers.
		EventManage.Instance.EventHandler += NoftUI;
		ChangeCardDataManage.Instance.CardId = 0;
		_leftPanel.gameObject.SetActive(true);
		_allCardPanel.gameObject.SetActive(false);
		_allCardList.gameObject.SetActive(false);
		_cardStoringPanel.gameObject.SetActive(false);
		_cardStrongList.gameObject.SetActive(false);
		_cardStoringPanel.gameObject.SetActive(false);
		_cardInfoPanel.gameObject.SetActive(false);
		// Init passes "ContractPanel", so the contract list and left panel are filled on every
		// opening.
		Init();
		UIEventListener.Get(_closeBtn).onClick = go =>
		{
			// Outside the contract view, closing only falls back to it through CloseEvent and the
			// window stays open. In the contract view it also clears the card, updates the card
			// timer and red point, and hides the window, which runs OnDisable.
			if (ChangeCardDataManage.Instance.ChanageCardUIType != ChanageCardUI.ContractUI)
			{
				CloseEvent();
			}
			else
			{
				CloseEvent();
				ChangeCardDataManage.Instance.CardId = 0;
				GameMain.Instance.SetCardTime();
				if (HomeWindow.Instance != null)
				{
					HomeWindow.Instance.OnCardRedPoint();
				}
				gameObject.SetActive(false);
			}
		};
	}
	/// <summary>
	/// Drops pending material picks and makes the first equipped contract in m_ContractMap the
	/// current one. Each card seen before it resets the current contract ID and CardId to 0, so
	/// with no equipped card both end at 0, while an empty map leaves them unchanged. The view type
	/// ends as ContractUI in every case.
	/// </summary>
	void CloseEvent()
	{
        ChangeCardDataManage.Instance._needItemDic.Clear();
        foreach (KeyValuePair<UInt64, CContractData> info in Single<CAccountData>.Instance.m_ContractMap)
        {
            if (ChangeCardDataManage.Instance.isEquip(info.Value))
            {
                Single<CAccountData>.Instance.m_ulCurContractID = info.Value.uLIndex;
                ChangeCardDataManage.Instance.CardId = info.Value.usCardID;
                ChangeCardDataManage.Instance.ChanageCardUIType = ChanageCardUI.ContractUI;
                break;
            }
            else
            {
                Single<CAccountData>.Instance.m_ulCurContractID = 0;
                ChangeCardDataManage.Instance.CardId = 0;
            }
        }
        ChangeCardDataManage.Instance.ChanageCardUIType = ChanageCardUI.ContractUI;
	}
	private void Init()
	{
		NoftUI("ContractPanel");
	}
	public void NoftUI(params object[] args)
	{
		// args needs at least one element; its string form selects which panels get refilled.
		string state = args[0].ToString();

		// Visibility follows the current UI type, not the state string: type StrongUI with state
		// "LeftPanel" shows the strengthening panel but refills only the left panel.
		_allCardPanel.gameObject.SetActive(ChangeCardDataManage.Instance.ChanageCardUIType == ChanageCardUI.ContractUI);
		_allCardList.gameObject.SetActive(ChangeCardDataManage.Instance.ChanageCardUIType == ChanageCardUI.ContractUI);
		_cardStoringPanel.gameObject.SetActive(ChangeCardDataManage.Instance.ChanageCardUIType == ChanageCardUI.StrongUI);
		_cardStrongList.gameObject.SetActive(ChangeCardDataManage.Instance.ChanageCardUIType == ChanageCardUI.StrongUI);
		_cardInfoPanel.gameObject.SetActive(ChangeCardDataManage.Instance.ChanageCardUIType == ChanageCardUI.CardInfo);
		switch (state)
		{
			case "LeftPanel":
				_leftPanel.SetInfo(ChangeCardDataManage.Instance.GetItemData(Single<CAccountData>.Instance.m_ulCurContractID));
				break;
			case "ContractPanel":
				_allCardPanel.SetInfo();
				_leftPanel.SetInfo(ChangeCardDataManage.Instance.GetItemData(Single<CAccountData>.Instance.m_ulCurContractID));
				break;
			case "StrongPanel":
				_cardStoringPanel.SetInfo(ChangeCardDataManage.Instance.GetItemData(Single<CAccountData>.Instance.m_ulCurContractID));
				_leftPanel.SetInfo(ChangeCardDataManage.Instance.GetItemData(Single<CAccountData>.Instance.m_ulCurContractID));
				break;
			case "CardInfoPanel":
				// Turns the info panel on even when the type is not CardInfo, overriding the
				// visibility set above.
				_cardInfoPanel.gameObject.SetActive(true);
				_cardInfoPanel.SetInfo(ChangeCardDataManage.Instance.GetItemData(Single<CAccountData>.Instance.m_ulCurContractID));
				_leftPanel.SetInfo(ChangeCardDataManage.Instance.GetItemData(Single<CAccountData>.Instance.m_ulCurContractID));
				break;
		}
	}
	void OnDisable()
	{
		EventManage.Instance.EventHandler -= NoftUI;

		_allCardPanel.CleanData();
		_choiceCardPanel.CreanAllItem();
		Single<ChangeCardDataManage>.Instance.DestroyCacheModel();

		// Rebuilds the main role at its current position only when the contract card changed while
		// the window was open and a main role exists.
		if(curId != Single<CAccountData>.Instance.m_usContractCardID && Single<CCityManager>.Instance.MainRole != null)
		{
			Vector3 curPos = Single<CCityManager>.Instance.MainRole.gameObject.transform.position;
			Single<CCityManager>.Instance.MainRole.clear();
			Single<SceneManagerX>.Instance.LoadPlayer(curPos);
        }
	}
}
