/*
 * Shows one row of a ranking list: the rank, the player's name, and a value label holding battle
 * value or level. Ranks 1 to 3 show as a medal sprite and higher ranks as a number. InitUI fills a
 * row from server data, and InitPlayerUI fills the row for the local account from CAccountData.
 * The view button relies on the type and record that InitUI stored. Arena rows open the local
 * model window with the stored record. Other rows ask the server for the role data of uiCharID.
 */
using UnityEngine;

public class RankingItem : MonoBehaviour
{
    public UISprite itemBgSprite;                   //背景
    public UISprite rankingIconSprite;              //名次牌
    public UILabel playerNameLable;                 //玩家姓名
    public UILabel rankLable;                       //名次
    public UILabel tmpLabel;                        //战功&等级

    public GameObject showButton;//查看

    public uint uiCharID;

    /// <summary>
    /// Holds the arena record passed to InitUI, so the view button can show that player's model
    /// without another request.
    /// </summary>
    private SMsgRankBase m_arenaRank = new SMsgRankBase();
    private eRankType rankType;
    public UILabel lblLevel;   //50级名字

    private void Awake()
    {
        UIEventListener.Get(showButton).onClick = OnShowButtonEvent;
    }

    /// <summary>
    /// 显示角色
    /// </summary>
    private void OnShowButtonEvent(GameObject obj)
    {
        // rankType is only set by InitUI, so a row filled only through InitPlayerUI keeps the
        // enum's default here. That row's button is hidden anyway.
        if (rankType == eRankType.RankType_Arena)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_PlayerModel;
            if (PlayerModelWindow.Instance != null)
                PlayerModelWindow.Instance.ShowModel(m_arenaRank);
        }
        else
        {
            // A zero character id sends no request.
            if (uiCharID == 0)
                return;

            CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBMR_REQ_CHECK_ROLEDATA);
            msg.PushU32(uiCharID);
            msg.SendMsgToServer();
        }
    }
    /// <summary>
    /// 角色的UI
    /// </summary>
    public void InitPlayerUI(eRankType type, uint lIndex, uint cIndex, uint aIndex)
    {
        // The local player's row always hides the view button and starts with lblLevel hidden. For
        // each type, a zero index shows the literal text "50" and lblLevel instead of a medal or
        // number. Any other index goes through setIndex.
        this.playerNameLable.text = Single<CAccountData>.Instance.NickName;
        showButton.gameObject.SetActive(false);
        lblLevel.gameObject.SetActive(false);
        switch (type)
        {
            default:
                break;
            case eRankType.RankType_None:
                break;
            case eRankType.RankType_Arena:
                if (aIndex == 0)
                {
                    rankingIconSprite.gameObject.SetActive(false);
                    rankLable.gameObject.SetActive(true);
                    rankLable.text = "50";
                    lblLevel.gameObject.SetActive(true);
                }
                else
                {
                    setIndex(aIndex);
                }
                // The arena row prefixes a localized label to the battle value. The battle-value
                // row shows only the number.
                tmpLabel.text = Language.Get("20173") + Single<CAccountData>.Instance.m_uiBattleValue.ToString();
                break;
            case eRankType.RankType_BattleValue:
                if (cIndex == 0)
                {
                    rankingIconSprite.gameObject.SetActive(false);
                    rankLable.gameObject.SetActive(true);
                    rankLable.text = "50";
                    lblLevel.gameObject.SetActive(true);
                }
                else
                {
                    setIndex(cIndex);
                }
                tmpLabel.text = Single<CAccountData>.Instance.m_uiBattleValue.ToString();
                break;
            case eRankType.RankType_Level:
                if (lIndex == 0)
                {
                    rankingIconSprite.gameObject.SetActive(false);
                    rankLable.gameObject.SetActive(true);
                    rankLable.text = "50";
                    lblLevel.gameObject.SetActive(true);
                }
                else
                {
                    setIndex(lIndex);
                }
                tmpLabel.text = Single<CAccountData>.Instance.m_ucLevel.ToString();
                break;

        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void InitUI(uint charID, uint rankIndex, eRankType rankType, string PlayerName, uint battleValue, byte level, SMsgRankBase arenaRank = new SMsgRankBase())
    {
        // The type and arena record are kept for OnShowButtonEvent. uiCharID is the id sent when a
        // non-arena row's button is pressed.
        this.rankType = rankType;
        m_arenaRank = arenaRank;
        uiCharID = charID;
        setIndex(rankIndex);
        playerNameLable.text = StringX.GetStringX(PlayerName);
        switch (rankType)
        {
            case eRankType.RankType_Arena:
                tmpLabel.text = battleValue.ToString();
                break;
            case eRankType.RankType_BattleValue:
                tmpLabel.text = battleValue.ToString();
                break;
            case eRankType.RankType_Level:
                tmpLabel.text = level.ToString();
                break;
            default:
                // For an unknown type, the error is logged and tmpLabel keeps its previous text.
                Debug.LogError("type error:" + rankType);
                break;
        }
    }

    private void setIndex(uint index)
    {
        // Indexes up to 3 pick a medal sprite by appending the index, for example 2 gives
        // "paihang_2". InitPlayerUI deals with a zero index itself before calling here.
        if (index <= 3)
        {
            this.rankLable.gameObject.SetActive(false);
            this.rankingIconSprite.gameObject.SetActive(true);
            this.rankingIconSprite.spriteName = "paihang_" + index;
        }
        else
        {
            this.rankingIconSprite.gameObject.SetActive(false);
            this.rankLable.gameObject.SetActive(true);
            this.rankLable.text = index.ToString();
        }
    }

    private void OnDestroy()
    {
        // Removing the click handler stops the listener from calling back into a destroyed row.
        UIEventListener.Get(showButton).onClick = null;
        showButton = null;
    }

}
