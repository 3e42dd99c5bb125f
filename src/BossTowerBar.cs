/*
 * Drives one entry in the boss tower list: it shows the stage description and remaining plays, and
 * it makes itself the selection in the shared BossTowerWindow. Init and clicks both go through
 * setSelectInfo. That method registers this bar and updates the window's info and tip. It then
 * fills the count through SetLableCount and moves the window's single selection marker under this
 * bar. unLock and Lock set the grey look and whether the collider takes clicks, and both need the
 * child lookups in awake to have run first.
 */
using UnityEngine;

public class BossTowerBar : MonoBehaviour
{
    private UILabel m_lbName;
    public UILabel lblCount;
    public UILabel lbl_desc;
    /// <summary>
    /// Shown when no plays remain, that is, when the configured count minus the plays already used
    /// is zero or less.
    /// </summary>
    private GameObject m_goUnavailabel;

    public UISprite spt_bg;

    public ushort m_sceneId;

    private CBossTowerInfo.eBossTowerType bossTowerState;

    private int m_idx;

    public void awake()
    {
        m_lbName = MGUtility.GetCompt<UILabel>(this.gameObject, "lb_Name");
        m_goUnavailabel = MGUtility.GetObj(this.gameObject, "sp_Unavailable");
    }

    /// <summary>
    /// Selecting at once makes this bar the window's selection, so when several bars are set up in
    /// turn, the last one stays selected.
    /// </summary>
    public void Init(ushort sceneID, CBossTowerInfo tmpData,int idx)
    {
        m_idx = idx;
        m_sceneId = sceneID;

        lbl_desc.text = tmpData.BossDepict;

        setSelectInfo();

        ColorEffect.changeGrey(spt_bg, false);
        this.gameObject.GetComponent<UnityEngine.BoxCollider>().enabled = true;
    }

    /// <summary>
    /// 客户端设定每个副本的显示状态
    /// </summary>
    public void SetLableCount(ushort sceneId)
    {
        CBossTowerInfo tmp = Single<GameConfig>.Instance.GetBossTowerInfo(sceneId);
        if (tmp != null)
        {
            //service通知得到副本信息
            byte starAccount = Single<CAccountData>.Instance.GetEctypeEvaluateMap(sceneId);
            //设置显示副本剩余次数
            BossTowerWindow.Instance.LoadBossReward(tmp, starAccount);
            byte count = Single<CAccountData>.Instance.GetEctypePlayCount(tmp.usSceneID,false);
            // The byte operands widen to int before the subtraction, so overuse gives a negative
            // number instead of wrapping. For example, btPlayCount 3 with 1 play used gives 2 and
            // hides the marker, while 3 used gives 0 and shows it.
            m_goUnavailabel.SetActive(tmp.btPlayCount - count <= 0 ? true : false);
            if (lblCount != null)
            {
                lblCount.text = (tmp.btPlayCount - count).ToString();
                // The remaining count is written, but the label stays hidden.
                lblCount.gameObject.SetActive(false);
            }
            bossTowerState = tmp.eBossType;
        }
    }

    public void setSelectInfo()
    {
        BossTowerWindow.Instance.selectBar = this;

        // If the scene has no config entry, the window keeps its earlier selected info and tip
        // state.
        if (Single<GameConfig>.Instance.m_BossTowerDic.ContainsKey(m_sceneId))
        {
            CBossTowerInfo tmp = Single<GameConfig>.Instance.m_BossTowerDic[m_sceneId];
            BossTowerWindow.Instance.selectBossTowerInfo = tmp;
            if (tmp.eBossType == CBossTowerInfo.eBossTowerType.Normal)
            {
                BossTowerWindow.Instance.m_goTip.SetActive(false);
            }
            else
            {
                BossTowerWindow.Instance.m_goTip.SetActive(true);
            }
        }
        SetLableCount(m_sceneId);

        BossTowerWindow.Instance.selectObj.gameObject.SetActive(true);
        BossTowerWindow.Instance.selectObj.transform.parent = this.transform;
        BossTowerWindow.Instance.selectObj.transform.localPosition = Vector3.zero;
        BossTowerWindow.Instance.selectObj.transform.localEulerAngles = Vector3.zero;
        // Even indices get scale 90 and odd ones 140; for example, idx 3 gives 140.
        BossTowerWindow.Instance.selectObj.transform.localScale = Vector3.one * (m_idx % 2 == 0 ? 90 : 140);
    }
    //按钮的点击事件
    void OnClick()
    {
        setSelectInfo();
    }

    void OnDestroy()
    {
    }

    internal void unLock(CBossTowerInfo tmpData,int idx)
    {
        m_idx = idx;
        ColorEffect.changeGrey(spt_bg, false);
        m_sceneId = tmpData.usSceneID;

        byte count = Single<CAccountData>.Instance.GetEctypePlayCount(tmpData.usSceneID,false);

        // Unlocked Normal stages never take clicks. Elite and Boss stages take clicks only while
        // plays remain, so 2 allowed with 2 used turns the collider off. Any other type leaves the
        // collider as it was.
        switch (tmpData.eBossType)
        {
            case CBossTowerInfo.eBossTowerType.Normal:
                GetComponent<BoxCollider>().enabled = false;
                break;
            case CBossTowerInfo.eBossTowerType.Elite:
                GetComponent<BoxCollider>().enabled = tmpData.btPlayCount - count > 0;
                break;
            case CBossTowerInfo.eBossTowerType.Boss:
                GetComponent<BoxCollider>().enabled = tmpData.btPlayCount - count > 0;
                break;
            default:
                break;
        }
        if (lblCount != null)
        {
            lblCount.text = (tmpData.btPlayCount - count).ToString();
            lblCount.gameObject.SetActive(false);
        }
        m_goUnavailabel.SetActive(tmpData.btPlayCount - count <= 0 ? true : false);
    }

    /// <summary>
    /// Greys the bar, blocks clicks and hides both the count and the no-plays marker, whatever
    /// plays remain.
    /// </summary>
    internal void Lock(CBossTowerInfo tmpData, int idx)
    {
        m_idx = idx;
        ColorEffect.changeGrey(spt_bg, true);
        m_sceneId = tmpData.usSceneID;
        GetComponent<BoxCollider>().enabled = false;
        if (lblCount != null)
        {
            lblCount.gameObject.SetActive(false);
        }
        m_goUnavailabel.SetActive(false);
    }
}
