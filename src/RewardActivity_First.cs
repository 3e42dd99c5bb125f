/*
 * Runs the first-recharge gift panel. Awake wires the close and VIP buttons, sets VIP button
 * visibility from the unlock check and requests the first-pay data once. InitRewardActivityFirst
 * fills the award icons from a CBonus in order gold, gem and then items. updateFirst, which also
 * runs on every enable, rebinds the main button as "claim" when the account has both a VIP flag
 * and VIP points, and otherwise as "recharge", which opens the pay window.
 */
using UnityEngine;
using System;

public class RewardActivity_First : RewardActivityBase
{
    public static RewardActivity_First Instance
    {
        get;
        private set;
    }

    public AwardIcon[] awardArray = new AwardIcon[5];
    public UILabel lblVIP = null;
    public GameObject btnGet = null;
    public GameObject btnVip = null;
    public GameObject btnClose = null;
    /// <summary>
    /// This is the next free award slot. It is reset only by InitRewardActivityFirst.
    /// </summary>
    private int index = 0;
    public UILabel lblBtnText = null;

    public GameObject m_Effect;

    public UISprite shouchong;
    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake()
    {
        Instance = this;

        // The shouchong sprite is passed by ref, so the icon manager can replace the reference
        // held in this field.
        IConManager.Instance.ChangeSpt("shoucong_bt", ref shouchong);

        #region System.Action<GameObject>
        UIEventListener.Get(btnClose).onClick = delegate (GameObject go)
        {
            LevelMusicManager.instance.PlayMusic(LevelMusicManager.MusicType.UI, false, MusicTag.button);
            FirstGiftWindow.Instance.gameObject.SetActive(false);
        };
        #endregion

        #region System.Action<GameObject>
        // The VIP button's visibility follows CheckLock's result for the VIP lock type at Awake
        // time only.
        btnVip.SetActive(UnlockManager.CheckLock(LockType.VIP));

        UIEventListener.Get(btnVip).onClick = delegate (GameObject go)
        {
            LevelMusicManager.instance.PlayMusic(LevelMusicManager.MusicType.EFFECT, false, MusicTag.button);
            FirstGiftWindow.Instance.gameObject.SetActive(false);
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Pay;
            if (PayWindow.Instance != null)
            {
                PayWindow.Instance.ShowVIPFunItem(Single<CAccountData>.Instance.m_ucVIPLevel);
            }
        };
        #endregion

        // This runs in Awake, so the first-pay request goes out as soon as the panel is created.
        Send(eRewardActivityType.eRAT_First);
        // The literal "!!" fills the first placeholder of localized string 1583.
        lblVIP.text = string.Format(Language.Get(1583), "!!");
    }

    public override void Send(eRewardActivityType type)
    {
        base.Send(type);
        if (isOnce)
        {
            // Clearing isOnce before sending means that later Send calls, for example from Awake
            // or the window, do not issue a second request.
            isOnce = false;
            CMsgPacket ptk = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_FIRST_PAY);
            ptk.SendMsgToServer();
        }
    }
    private void OnEnable()
    {
        updateFirst();
        // The scale is applied to the parent object on every enable, after the button state is
        // refreshed.
        GameMain.Instance.SetScale(transform.parent.gameObject);
    }

    private void updateFirst()
    {
        // Both values must be positive. For example, a VIP flag with zero points still shows the
        // recharge button.
        if (Single<CAccountData>.Instance.m_ulVIPFlag > 0 && Single<CAccountData>.Instance.m_uiVIPPoints > 0)
        {
            lblBtnText.text = Language.Get("GET");
            m_Effect.gameObject.SetActive(true);
            // Each call replaces btnGet's handler, so switching between the claim and recharge
            // states never stacks handlers.
            UIEventListener.Get(btnGet).onClick = delegate (GameObject go)
            {
                LevelMusicManager.instance.PlayMusic(LevelMusicManager.MusicType.EFFECT, false, MusicTag.button);
                CMsgPacket ptk = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_FIRST_PAY_BONUS);
                ptk.SendMsgToServer();
            };
        }
        else
        {
            lblBtnText.text = Language.Get("RECHARGE");
            m_Effect.gameObject.SetActive(false);
            UIEventListener.Get(btnGet).onClick = delegate (GameObject go)
            {
                LevelMusicManager.instance.PlayMusic(LevelMusicManager.MusicType.EFFECT, false, MusicTag.button);
                // This closes the gift window before switching the UI state to pay, so the two
                // windows are not shown together.
                FirstGiftWindow.Instance.gameObject.SetActive(false);
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Pay;
                if (PayWindow.Instance != null)
                {
                    PayWindow.Instance.LoadPayView();
                }
            };
        }
    }

    public void InitRewardActivityFirst(CBonus reward)
    {
        // All icons are hidden first, so slots left over from an earlier, larger reward set do not
        // stay visible.
        hideArray();
        index = 0;
        if (reward.uiGold != 0)
        {
            setAwardItem(GameGlobal.goldItemID, reward.uiGold);
        }

        if (reward.uiGem != 0)
        {
            setAwardItem(GameGlobal.gemItemID, reward.uiGem);
        }

        foreach (var data in reward.GetItemMap)
        {
            setAwardItem(data.Key, data.Value);
        }
        // The button state is refreshed here as well as on enable, so the new data shows the
        // correct claim or recharge mode.
        updateFirst();
    }

    private void setAwardItem(ushort itemId, uint count)
    {
        // This fills the slot at index and advances it. Calls must follow a reset of index, which
        // InitRewardActivityFirst performs.
        CItem item = Single<GameConfig>.Instance.GetItemInfo(itemId);
        awardArray[index].gameObject.SetActive(true);
        awardArray[index].InitICon(item, false, false, count);
        index++;
    }

    private void hideArray()
    {
        for (int i = 0; i < awardArray.Length; i++)
        {
            awardArray[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Handlers are detached from the close and VIP buttons before their references are dropped.
    /// </summary>
    void OnDestroy()
    {
        Instance = null;
        Array.Clear(awardArray, 0, awardArray.Length);
        awardArray = null;
        UIEventListener.Get(btnClose).onClick = null;
        UIEventListener.Get(btnVip).onClick = null;
        btnClose = null;
        btnVip = null;
    }
}
