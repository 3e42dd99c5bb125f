/*
 * Displays one boss tower layer row whose look depends on how its index compares with the player's
 * current layer. Layers below the current one get an unlock sprite and a reward box. Their claimed
 * flag lives in the account's m_BossLayerReward, and clicking an unclaimed box asks
 * BossTowerWindow for the reward of the layer's last configured scene. The current layer and
 * higher layers get no click handler and a grey box.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Boss塔层级项
/// </summary>
public class bossTowerLayer : MonoBehaviour
{
    public UISprite sptBg;

    public UISprite sptBox;

    //层名
    public UILabel lblLayerName;

    public GameObject sptLock;

    private int m_index;

    public void InitBossTowerLayer(int index, UInt16 curLayer)
    {
        m_index = index;
        // The name comes from the first configured entry for this layer, or is empty when the
        // layer has no configuration.
        lblLayerName.text = Single<GameConfig>.Instance.m_BossTowerDicByLayer.ContainsKey((UInt16)m_index) ? StringX.GetStringX(Single<GameConfig>.Instance.m_BossTowerDicByLayer[(UInt16)m_index][0].strName) : string.Empty;
        selectCurIndex(curLayer);
    }

    public void selectCurIndex(UInt16 curLayer)
    {
        // Example with curLayer 5: index 3 gets "boss_ceng1" in color, index 5 gets "boss_ceng2",
        // and index 7 gets "boss_ceng1" greyed.
        if (curLayer > m_index)
        {
            sptBg.spriteName = "boss_ceng1";
        }
        else if (curLayer < m_index)
        {
            sptBg.spriteName = "boss_ceng1";
        }
        else
        {
            sptBg.spriteName = "boss_ceng2";
        }
        ColorEffect.changeGrey(sptBg, curLayer < m_index);
        if (curLayer > m_index)
        {
            // Layers with no record are added to the account data with 0 so that the lookup below
            // succeeds.
            if (!Single<CAccountData>.Instance.m_BossLayerReward.ContainsKey((ushort)m_index))
            {
                Single<CAccountData>.Instance.m_BossLayerReward.Add((ushort)m_index, 0);
            }
            byte btRet = Single<CAccountData>.Instance.m_BossLayerReward[(ushort)m_index];
            IConManager.Instance.ChangeSpt("ChesButton", ref sptLock);
            // A nonzero value shows the lock icon, switches to the "qrmr_bx1_kai" box sprite and
            // removes the click handler.
            sptLock.gameObject.SetActive(btRet != 0);
            if (btRet != 0)
            {
                sptBox.spriteName = "qrmr_bx1_kai";
                UIEventListener.Get(gameObject).onClick = null;
            }
            else
            {
                sptBox.spriteName = "qrmr_bx1";
                UIEventListener.Get(gameObject).onClick = delegate(GameObject go)
                {
                    // The index passes through byte, so only its low 8 bits form the key; for
                    // example, 300 becomes 44.
                    if (!Single<GameConfig>.Instance.m_BossTowerDicByLayer.ContainsKey((ushort)(byte)m_index))
                    {
                        Debug.LogError("bossDic no find key:" + m_index);
                        return;
                    }
                    List<CBossTowerInfo> temp = Single<GameConfig>.Instance.m_BossTowerDicByLayer[(ushort)(byte)m_index];
                    if (temp.Count == 0)
                    {
                        Debug.LogError("CBossTowerInfoList is none");
                        return;
                    }
                    // Uses the scene id of the last entry configured for this layer.
                    UInt16 ucId = temp[temp.Count - 1].usSceneID;
                    BossTowerWindow.Instance.initLayerReward(ucId);
                };
            }
            ColorEffect.changeGrey(sptBox, false);
        }
        else
        {
            UIEventListener.Get(gameObject).onClick = null;
            ColorEffect.changeGrey(sptBox, true);
        }
    }
}
