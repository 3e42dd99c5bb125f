/*
 * Fills one row of the energy window, either as a gem-priced purchase of activity points or as a
 * usable item, and sends the matching request when its button is clicked. awake must run before
 * SetUI, because SetUI writes to the labels and sprites that awake looks up. SetUI(null) stores
 * the purchase count, the limit and the gem price that OnBtnBuyClick later checks. SetUI(item)
 * stores the item whose ID OnBtnUseClick sends. Both click handlers refuse when the activity value
 * has already reached GameGlobal.ActivityMAX.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnergyItem : MonoBehaviour
{
	private UISprite m_spIcon;
	private UISprite m_spQuality;
	private UILabel m_lbName;
	private UILabel m_lbDes;
	private UILabel m_lbRemainNum;
	private UISprite m_spBtn;
	private UILabel m_lbBtn;
	private GameObject m_goLine;
	private UILabel m_lbRemain;

	/// <summary>
	/// Purchase limit and purchases made so far at the current VIP level; only SetUI(null) sets
	/// them, and OnBtnBuyClick compares them.
	/// </summary>
	private byte totalCount;
	private byte curCount;
	/// <summary>
	/// Gem price of the next purchase, set by SetUI(null) and checked against the gem balance
	/// before a buy request is built.
	/// </summary>
	private ushort needGem;
	/// <summary>
	/// Item shown in this row, set only by the item branch of SetUI; OnBtnUseClick sends its ID.
	/// </summary>
	private CItem m_ItemInfo;

	/// <summary>
	/// The lower-case name means Unity does not call it on its own; MapEnergy.Awake calls it on
	/// each row before any SetUI.
	/// </summary>
	public void awake()
	{
		// Every path is relative to this row's GameObject, so the row prefab must contain these
		// child names.
		m_spIcon = MGUtility.GetCompt<UISprite>(gameObject, "sp_Icon");
		m_spQuality = MGUtility.GetCompt<UISprite>(gameObject, "sp_Icon/sp_Quality");
		m_lbName = MGUtility.GetCompt<UILabel>(gameObject, "lb_Name");
		m_lbDes = MGUtility.GetCompt<UILabel>(gameObject, "lb_Des");
		m_lbRemainNum = MGUtility.GetCompt<UILabel>(gameObject, "lb_RemainNum");
		m_spBtn = MGUtility.GetCompt<UISprite>(gameObject, "btn");
		m_lbBtn = MGUtility.GetCompt<UILabel>(gameObject, "btn/lb_Btn");
		m_goLine = MGUtility.GetObj(gameObject, "sp_Icon/sp_Line");
		m_lbRemain = MGUtility.GetCompt<UILabel>(gameObject, "lb_RemainNum/lb_Remain");

	}

	public void SetUI(CItem item)
	{
		if (item == null) {
			// Seeds a zero count for the activity purchase type, so the lookup below cannot throw
			// on an account with no purchases yet.
			if(!Single<CAccountData>.Instance.m_BuyCountMap.ContainsKey((byte)eBuyCountType.eBCT_Activity))
				Single<CAccountData>.Instance.m_BuyCountMap.Add((byte)eBuyCountType.eBCT_Activity, 0);
			curCount = Single<CAccountData>.Instance.m_BuyCountMap[(byte)eBuyCountType.eBCT_Activity];
			SBuyCount buyCount = Single<GameConfig>.Instance.m_buyCountList[(int)eBuyCountType.eBCT_Activity];
			// A VIP level missing from the config has no price to show.
			if (!buyCount.vipCountList.ContainsKey(Single<CAccountData>.Instance.m_ucVIPLevel))
				return;
			List<ushort> costList = buyCount.vipCountList[Single<CAccountData>.Instance.m_ucVIPLevel].costGemList;
			// The cost list is indexed by purchases already made and clamped to its last entry:
			// with costs {10, 20, 50} and curCount 5, index min(5, 2) = 2 gives 50.
			needGem = costList[Mathf.Min(curCount, costList.Count - 1)];
			totalCount = buyCount.vipCountList[Single<CAccountData>.Instance.m_ucVIPLevel].btCount;
			m_lbDes.text = Single<CUIManager>.Instance.localText(1946, needGem, GameGlobal.AddActivity);
			m_lbName.text = Language.Get("BUY_PHYSICAL");
			// Shows purchases left over the limit; a limit of 5 with 2 bought gives "3/5".
			m_lbRemainNum.text = string.Format("{0}/{1}",totalCount - curCount, totalCount);
			m_spBtn.spriteName = "anniu05";
			m_lbBtn.text = Language.Get("BUY");
			m_lbRemain.text = Language.Get("REMAIN_NUMBER");

			m_spQuality.gameObject.SetActive(false);
			// Takes the quality sprite's atlas so the fixed strength icon is drawn from it, not
			// from the item atlas the other branch uses.
			m_spIcon.atlas = m_spQuality.atlas;
			m_spIcon.spriteName = "strength";
			m_goLine.SetActive(false);
			UIEventListener.Get(m_spBtn.gameObject).onClick = OnBtnBuyClick;
		} else { 
			m_ItemInfo = item;
			m_spIcon.atlas = IConManager.Instance.ItemAtlas;
			m_spIcon.spriteName = item.PictureName;
			m_spQuality.spriteName = "quality"+item.btQuality;
			// Drops the first eight characters of the resolved name; the name must be at least
			// that long or Substring throws.
			m_lbName.text = StringX.GetStringX(item.sName).Substring(8);
			m_lbDes.text = StringX.GetStringX(item.sIntroduction);
			m_lbBtn.text = Language.Get("USE");
			// Shows the owned count from the item map, or 0 when the item is not in it.
			m_lbRemainNum.text= (Single<CAccountData>.Instance.m_ItemMap.ContainsKey(item.uiID) ? Single<CAccountData>.Instance.m_ItemMap[item.uiID]:(uint)0).ToString();
			// Decides by the label text: with none owned, the button switches sprite and loses its
			// click handler, so no use request can be sent.
			if (m_lbRemainNum.text == "0")
			{
				m_spBtn.spriteName = "anniu10";
				UIEventListener.Get(m_spBtn.gameObject).onClick = null;
			} else {
				m_spBtn.spriteName = "anniu04";
				UIEventListener.Get(m_spBtn.gameObject).onClick = OnBtnUseClick;
			}
			m_spQuality.gameObject.SetActive(true);
			m_lbRemain.text = Language.Get("REMAIN_COUNT");
			m_goLine.SetActive(true);
		}

	}

	private void OnBtnUseClick(GameObject go)
	{
		LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
		// At the activity cap, a message is shown instead of sending a request.
		if (Single<CAccountData>.Instance.m_usActivityValue >= GameGlobal.ActivityMAX)
		{
			Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
			if (MessageWindow.Instance != null)
			{
				MessageWindow.Instance.PopupMessage(Language.Get("20074"));
			}
			return;
		}
		// Asks to use one unit of the stored item: its ID followed by a quantity of 1, each
		// written as a 16-bit value.
		CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_C2SV_REQ_USE_ITEM);
		//道具ID
		msg.PushU16(m_ItemInfo.uiID);
		msg.PushU16(1);
		msg.SendMsgToServer(true, 10.0f);
	}

	private void OnBtnBuyClick(GameObject go)
	{
		LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
		if (Single<CAccountData>.Instance.m_usActivityValue >= GameGlobal.ActivityMAX)
		{
			Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
			if (MessageWindow.Instance != null)
			{
				MessageWindow.Instance.PopupMessage(Language.Get("20074"));
			}
			return;
		}

		// The gem check comes before the limit check, so a player short of gems with no purchases
		// left sees the gem hint.
		if (Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem] < needGem) {
			showHint(Single<CUIManager>.Instance.localText(1941), Single<CUIManager>.Instance.localText(1942), false);
			// Resets the cancel handler each time so that closing the hint only plays a sound and
			// hides the top-up window.
			UIEventListener.Get(TopupWindow.Instance.btnChildCancel).onClick = delegate(GameObject go1)
			{
				LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
				TopupWindow.Instance.gameObject.SetActive(false);
			};
			return;
		}
		if (totalCount <= curCount) {
			showHint(Single<CUIManager>.Instance.localText(1943), Single<CUIManager>.Instance.localText(1942), false);
			UIEventListener.Get(TopupWindow.Instance.btnChildCancel).onClick = delegate(GameObject go1)
			{
				LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
				TopupWindow.Instance.gameObject.SetActive(false);
			};
			return;
		}

		// The purchase type travels in the message's extra field, followed by a zero parameter.
		CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_BUYCOUNTS);
		msg.SetMsgExtra((byte)eBuyCountType.eBCT_Activity);
		msg.PushU16(0);/*param*/
		msg.SendMsgToServer(true, 10.0f);
	}

	/// <summary>
	/// 充值弹出提示框
	/// </summary>
	private void showHint(string str1, string str2, bool b) {
		// The UI state switches to top-up even when the top-up window does not exist; the texts
		// and flag are forwarded only when it does.
		Single<CUIManager>.Instance.UIState = eUIState.eUI_Topup;
		if (TopupWindow.Instance != null) {
			TopupWindow.Instance.showHint(str1, str2, b);

		}
	}
}
