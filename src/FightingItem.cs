///
///  战报UIIte，负责显示单项战报的信息
///        
/// 模块描述：战报UIIte
/// 

using UnityEngine;
using System;

/// <summary>
/// 战报项
/// </summary>
public class FightingItem : MonoBehaviour
{
    #region Public Variable

    /// <summary>
    /// The left half shows the local player and the right half the opponent; InitUI fills both from
    /// one report.
    /// </summary>
    [Header("自己")]
    // UI分块
    public UISprite playerIConSprite;                           // 玩家的默认头像
    public UISprite playerFightingStateSprite;                  // 显示胜利还是失败
    public UILabel playerNameLabel;                             // 玩家的姓名
    public UILabel playerLevelLabel;                            // 玩家的等级
    public UISprite playerRankingStateSprite;                   // 玩家上升下降的状态
    public UILabel playerRankingLabel;                          // 玩家的玩家排名
    public UISprite playerWinOrLose;                            //玩家输赢图标
    public UISprite playerBG;                                   //背景

    public UILabel playerFightingStateLabel;

    [Header("挑战者")]
    public UISprite opponentIConSprite;                         // 被挑战者的默认头像
    public UISprite opponentStateSprite;                        // 显示胜利和失败的状态
    public UILabel opponentNameLabel;                           // 被挑战者的姓名
    public UILabel opponentLevelLabel;                          // 被挑战者的等级
    public UISprite opponentRankingStateSprite;                 // 被挑战者上升下降的状态
    public UILabel opponentRankingLabel;                        // 被挑战者的排名

    public UISprite opponentWinOrLose;                          //被挑战者输赢图标
    public UISprite opponentBG;                                 //背景
    public UILabel opponentStateLabel;                          //战斗状态label

    #endregion


    #region Public Method

    /// <summary>
    /// Fills one row from an arena report. Names and ranks come from the report, but the player's
    /// level and portrait come from the current account. bIsWin values of 1 and 0 set the win or
    /// loss text and sprites; any other value leaves them as they were. A missing hero entry
    /// returns early and leaves the remaining fields untouched.
    /// </summary>
    public void InitUI(SMsgS2CArenaReportList.SArenaReport data)
    {
        playerNameLabel.text = data.PlayerName;
        playerLevelLabel.text = Single<CAccountData>.Instance.m_ucLevel.ToString();
        playerRankingLabel.text = Single<CUIManager>.Instance.localText(1260, data.uiArenaIndex.ToString());
        //玩家排名
        playerFightingStateSprite.gameObject.SetActive(false);
        opponentStateSprite.gameObject.SetActive(false);

        if (data.bIsWin == 1)
        {
            playerFightingStateLabel.text = "[ffff50]" + Language.Get(10950);
            opponentStateLabel.text = "[ffffff]" + Language.Get(10951);

            playerFightingStateSprite.spriteName = "Fightingwin";
            opponentStateSprite.spriteName = "Fightinglose";

            playerBG.spriteName = "ghjm_bg3";
            opponentBG.spriteName = "Fighting3";

            playerWinOrLose.spriteName = "shangsheng";
            opponentWinOrLose.spriteName = "xiajiang";
        }
        else if (data.bIsWin == 0)
        {
            // On a loss only the opponent's background and icon are set. The player's background
            // and icon keep whatever an earlier report left on this reused row.
            playerFightingStateLabel.text = "[ffffff]" + Language.Get(10951);
            opponentStateLabel.text = "[ffff50]" + Language.Get(10950);

            playerFightingStateSprite.spriteName = "Fightinglose";
            opponentStateSprite.spriteName = "Fightingwin";

            opponentBG.spriteName = "ghjm_bg5";

            opponentWinOrLose.spriteName = string.Empty;
        }

        CHeroInfo HeroInfo = Single<GameConfig>.Instance.GetHeroInfo(Single<CAccountData>.Instance.m_usRoleID);
        if (null == HeroInfo)
        {
            Debug.LogError(" Not find HeroInfo ID : " + Single<CAccountData>.Instance.m_usRoleID);
            return;
        }
        playerIConSprite.atlas = IConManager.Instance.UIAtlas;
        playerIConSprite.spriteName = HeroInfo.PictureName;

        HeroInfo = Single<GameConfig>.Instance.GetHeroInfo(data.usOppoHeroID);
        if (null == HeroInfo)
        {
            Debug.LogError("Not find HeroInfo ID : " + data.usOppoHeroID);
            return;
        }
        opponentIConSprite.atlas = IConManager.Instance.UIAtlas;
        opponentIConSprite.spriteName = HeroInfo.PictureName;
        // Looks up the opponent's hero again, so this level comes from the hero config, not from
        // the report.
        opponentLevelLabel.text = Single<GameConfig>.Instance.GetHeroInfo(data.usOppoHeroID).btLevel.ToString();
        opponentNameLabel.text = StringX.GetStringX(data.OpponentName);
        opponentRankingLabel.text = Single<CUIManager>.Instance.localText(1260, data.uiOpponentIndex.ToString());

    }

    #region 已废弃
    /// <summary>
    /// Fills the row from a PVP report. The player's ranking label shows text 30034 followed by
    /// uiScene, and the opponent's shows the same text followed by uiGetGem. ucResult values of 1
    /// and 0 set the result text and icons. If the opponent's hero is missing, it returns without
    /// logging.
    /// </summary>
    public void InitUI(SMsgS2CPVPReports data)
    {
        CHeroInfo HeroInfo = Single<GameConfig>.Instance.GetHeroInfo(Single<CAccountData>.Instance.m_usRoleID);
        if (null == HeroInfo)
        {
            Debug.LogError(" Not find HeroInfo ID : " + Single<CAccountData>.Instance.m_usRoleID);
            return;
        }
        playerIConSprite.atlas = IConManager.Instance.UIAtlas;
        playerIConSprite.spriteName = HeroInfo.PictureName;
        playerNameLabel.text = Single<CAccountData>.Instance.m_stNickName;
        playerLevelLabel.text = HeroInfo.btLevel.ToString();
        playerRankingLabel.text = Language.Get(30034) + data.uiScene;
        if (data.ucResult == 1)
        {
            playerFightingStateLabel.text = "[ffff50]" + Language.Get(10950);
            opponentStateLabel.text = "[ffffff]" + Language.Get(10951);
            playerWinOrLose.spriteName = "ghjm_bg3";
            opponentWinOrLose.spriteName = "Fighting3";
        }
        else if (data.ucResult == 0)
        {
            playerFightingStateLabel.text = "[ffffff]" + Language.Get(10951);
            opponentStateLabel.text = "[ffff50]" + Language.Get(10950);
            playerWinOrLose.spriteName = "Fighting3";
            opponentWinOrLose.spriteName = "ghjm_bg5";
        }


        // 对手
        CHeroInfo HeroInfo1 = Single<GameConfig>.Instance.GetHeroInfo(data.RoleTip.usHeroID);
        if (null == HeroInfo1)
        {
            return;
        }
        opponentIConSprite.atlas = IConManager.Instance.UIAtlas;
        opponentIConSprite.spriteName = HeroInfo1.PictureName;
        opponentLevelLabel.text = HeroInfo1.btLevel.ToString();
        opponentNameLabel.text = data.RoleTip.PlayerName;
        opponentRankingLabel.text = Language.Get(30034) + data.uiGetGem;
    }
    #endregion
    #endregion
}
