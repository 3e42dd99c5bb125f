/*
 * Runs the artifact reset panel. Init shows the current item with its forge stars, the item it
 * resets into, the gem cost and the return rate. It also shows one icon per material spent on the
 * artifact, scaled by that rate. The reset button then checks the player's gems before sending the
 * reset request.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArtifactReset : MonoBehaviour
{

    public AwardIcon cur;
    public Star[] curStar;
    public AwardIcon next;
    public Star[] nextStar;
    public UIGrid awardGrid;
    public UILabel lblResetGem;
    public GameObject close;
    public GameObject reset;
    public UILabel lblReturn;

    ushort usId;

    List<AwardIcon> returnAward;
    uint needGem;
    void Start()
    {
        UIEventListener.Get(close).onClick = OnClickClose;
        UIEventListener.Get(reset).onClick = OnClickReset;
    }

    void OnClickReset(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        // With fewer gems than the reset cost, the top-up screen opens and no request is sent.
        if (Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem] < needGem)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Topup;
            if (TopupWindow.Instance != null)
            {
                TopupWindow.Instance.showChild();
            }
            return;
        }
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_RESET_ARTIFACT);
        msg.PushU16(usId);
        msg.SendMsgToServer(true, 10);
    }

    void OnClickClose(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);

        ClearList();
        gameObject.SetActive(false);
    }

    internal void Init(CArtifactInfo m_Info, CArtifactData selectData)
    {
        usId = m_Info.usID;
        CArtifactForge forge = Single<GameConfig>.Instance.GetArtifactForge(selectData.usId, selectData.ucForgeLevel);
        needGem = forge.uiResetCost;
        CItem curItemInfo = Single<GameConfig>.Instance.GetItemInfo(selectData.usId);
        cur.InitICon(curItemInfo, true);
        for (int i = 0, max = curStar.Length, j = 1; i < max; i++, j++)
        {
            curStar[i].InitStar(j <= selectData.ucForgeLevel);
        }

        lblResetGem.text = forge.uiResetCost.ToString();
        CItem nextItemInfo = Single<GameConfig>.Instance.GetItemInfo(forge.usResetId);
        next.InitICon(nextItemInfo, true);

        // The rate is shown as a percentage: 0.8 becomes 80.
        lblReturn.text = string.Format(Language.Get(21064), forge.fReturnRate * 100);

        ClearList();
        GameObject temp = Resources.Load("AwardIcon") as GameObject;
        foreach (KeyValuePair<ushort, ushort> pair in selectData.costDic)
        {
            GameObject go = Instantiate(temp) as GameObject;
            AwardIcon uie = go.GetComponent<AwardIcon>();
            CItem info = Single<GameConfig>.Instance.GetItemInfo(pair.Key);
            // Returned amounts are truncated to whole units: 25 spent at 0.8 returns 20, and 7 at
            // 0.5 returns 3.
            uie.InitICon(info, false, false, (ushort)(pair.Value * forge.fReturnRate));
            TransformX.SetDefParent(uie.transform, awardGrid.transform);
            returnAward.Add(uie);
        }

        awardGrid.Reposition();
    }

    private void ClearList()
    {
        // Created lazily, so whichever of Init or close runs first still has a list to work with.
        if (returnAward == null)
        {
            returnAward = new List<AwardIcon>();
        }
        for (int i = 0, max = returnAward.Count; i < max; i++)
        {
            returnAward[i].gameObject.SetActive(false);
            // DestroyImmediate removes old icons at once rather than at the end of the frame,
            // before Init adds and lays out the new ones.
            DestroyImmediate(returnAward[i].gameObject);
        }
        returnAward.Clear();
    }
}
