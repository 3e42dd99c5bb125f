/*
 * Sends typed request packets and runs one shared timeout while a reply is awaited.
 * SendMsgToServer shows the loading indicator, arms a static deadline with a callback that
 * defaults to BreakLine, and queues the packet on the network. LockTimeUpdate, polled repeatedly,
 * fires the callback once after the deadline passes, and LockTimeStop disarms it and hides the
 * indicator.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CMsgPacket : CMsg
{
    const float defaultWaitTime = 10f;
    static SendTimeupCallBack CallBack;
    public CMsgPacket(eServerPrivate protocol) : base((ushort)protocol)
    {
    }
    public CMsgPacket(eServerPrivate protocol, int length)
        : base((ushort)protocol, length)
    {
    }

    /// <summary>
    /// -1 means no deadline is armed; any other value is a Time.realtimeSinceStartup time. It is
    /// static, so each send replaces the previous deadline and callback.
    /// </summary>
    static float LockTimeup = -1;

    public static void LockTimeStop()
    {
        LockTimeup = -1;
        CallBack = null;
        GameMain.Instance.loadData.SetActive(false);

    }
    public static void LockTimeUpdate()
    {
        if (LockTimeup < 0)
        {
            return;
        }
        if (LockTimeup < Time.realtimeSinceStartup)
        {
            if (CallBack != null)
            {
                
                CallBack();
                CallBack = null;
            }
            LockTimeup = -1;
        }
    }
    public void SendMsgToServer(bool isShowLoad = true,float flocktime = defaultWaitTime, SendTimeupCallBack lockcallback=null)
    {
        // A flocktime of 0 or less clears the deadline, so no timeout fires for this send.
        if (flocktime > 0)
        {
            LockTimeup = Time.realtimeSinceStartup + flocktime;
            if (lockcallback == null)
            {
                CallBack = new SendTimeupCallBack(this.BreakLine);
            }
            else
            {
                CallBack = lockcallback;
            }
        }
        else
        {
            LockTimeup = -1;
            CallBack = null;

        }
        
        GameMain.Instance.loadData.SetActive(isShowLoad);
        // Starting a campaign flags a scene change and stops GameMain's coroutines before the
        // packet is queued.
        if (this.GetMsgType() == (ushort)eServerPrivate.MSG_C2SV_REQ_START_CAMPAIGN)
        {
            Single<CMsgFactory>.Instance.m_bIsChangingScene = true;
            GameMain.Instance.StopAllCoroutines();
        }
        Single<CNetwork>.Instance.PushMsg(this);
    }
    void BreakLine()
    {

        // Default timeout handler: shows a confirm dialog whose confirm button closes the
        // connection and calls OnMessageAgainEvent(true).
        GameMain.Instance.loadData.SetActive(false);
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;

        if (MessageWindow.Instance != null)
        {
            MessageWindow.Instance.Show(Language.Get("20011"), Language.Get("20012"),eMessageButtonType.eConfirmButton);
            MessageWindow.Instance.OnConfirmEvent = () =>
            {
                MessageWindow.Instance.maskUI.gameObject.SetActive(false);
                MessageWindow.Instance.Hide();

                MGUtility.CloseConnected();
                GameMain.Instance.OnMessageAgainEvent(true);
            };
        }
        

    }

}
