/*
 * Keeps a list of in-app purchase orders and forwards each to the game server for checking.
 * ProvideContent splits an incoming "id_content" string and sends it at once unless the account's
 * bIsFirstInCity flag is set; in both cases it records the order. PayLostOrder later resends the
 * oldest recorded order, RemoveOrder drops it, and CancelledPay hides the loading view.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class IOSIAPCallback : MonoBehaviour
{
    public static IOSIAPCallback Instance;

    private class stOrder
    {
        public string id = string.Empty;
        public string content = string.Empty;
    }

    /// <summary>
    /// Orders waiting for confirmation, oldest first. Ids are unique because AddNewOrder checks
    /// ContainOrder before adding.
    /// </summary>
    List<stOrder> m_oLostOrder = new List<stOrder>();

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The input needs at least one underscore, or index 1 is out of range. Content is only the
    /// text between the first and second underscore, so "a_b_c" gives id "a" and content "b".
    /// </summary>
    void ProvideContent(string strIos)
    {
        // 验证
        string id = strIos.Split('_')[0];
        string content = strIos.Split('_')[1];

        if (!Single<CAccountData>.Instance.bIsFirstInCity)
        {
            LogMgr.Log("IOS充值请求 ID:" + id, LogType.Log);
            LogMgr.Log("IOS充值请求 content:" + content, LogType.Log);

            this.HandleOrder(id, content);
        }
        else
        {
            LogMgr.Log("存在丢失的订单 ID:" + id, LogType.Log);
        }

        // The order is recorded even after it is sent, so PayLostOrder can resend it until
        // RemoveOrder clears it.
        this.AddNewOrder(id, content);
    }

    void CancelledPay(string id)
    {
        GameMain.Instance.loadData.gameObject.SetActive(false);
        LogMgr.Log("Cancelled ID:" + id, LogType.Log);
    }

    public void AddNewOrder(string id, string content)
    {
        if (!this.ContainOrder(id))
        {
            stOrder order = new stOrder();
            order.id = id;
            order.content = content;

            this.m_oLostOrder.Add(order);
        }
    }

    public bool ContainOrder(string id)
    {
        for (int i = 0; i < this.m_oLostOrder.Count; ++i)
        {
            stOrder order = this.m_oLostOrder[i];

            if (order.id == id)
            {
                return true;
            }
        }

        return false;
    }

    public void RemoveOrder()
    {
        if (this.m_oLostOrder.Count > 0)
        {
            this.m_oLostOrder.RemoveAt(0);
        }
    }

    public void HandleOrder(string id, string content)
    {
        if (GameMain.Instance.IsConnected)
        {
            // Reserves four ints plus one unit per character. An id of 10 and content of 100
            // characters give 16 + 110 = 126. When not connected, nothing is sent and the order
            // stays listed.
            int buffSize = (3 + 1) * sizeof(int) + id.Length + content.Length;
            CMsgPacket packet = new CMsgPacket(eServerPrivate.MSG_CBMH_IOS_CHECK_PAY, buffSize);
            packet.PushUtf8String(id);
            packet.PushUtf8String(content);
            packet.SendMsgToServer(true, 10, null);
        }
    }

    public void PayLostOrder()
    {
        if (this.m_oLostOrder.Count < 1)
        {
            return;
        }

        LogMgr.Log("丢失订单充值处理。。。", LogType.Log);

        stOrder order = this.m_oLostOrder[0];
        // Shows the same loading view that CancelledPay hides.
        GameMain.Instance.loadData.gameObject.SetActive(true);
        this.HandleOrder(order.id, order.content);
    }

    private string DecodeBase64(System.Text.Encoding encode, string result)
    {
        string decode = string.Empty;
        // Decoding happens before the try, so malformed Base64 throws. Only a failure of the text
        // decoding falls back to returning the input unchanged.
        byte[] bytes = Convert.FromBase64String(result);
        try
        {
            decode = encode.GetString(bytes);
        }
        catch
        {
            decode = result;
        }
        return decode;
    }

    private string DecodeBase64(string result)
    {
        string decode = string.Empty;
        byte[] bytes = Convert.FromBase64String(result);
        try
        {
            decode = Encoding.UTF8.GetString(bytes);
        }
        catch
        {
            decode = result;
        }
        return decode;
    }
}
