/*
 * Drives one expandable menu button. InitBtnItem styles it as unlocked and InitBtnLock styles it
 * as locked, and each assigns its click handler. ResetTween records the closed and open positions
 * and snaps to one of them; Move then tweens between those stored points, so ResetTween must run
 * first. The GameObject is active only when m_show (external filtering) and m_bOpen (menu
 * expanded) are both true, except while a Move tween is running.
 */
using UnityEngine;

public class BtnItem : MonoBehaviour
{
    public UILabel m_lbName;
    public UISprite m_spIcon;
    public UILabel m_lbVipLimit;
    public UISprite m_spLock;
    public GameObject m_goEffect;
    public UILabel m_lbCountDown;
    public GameObject m_goCanGet;
    public CLevelLock m_levelInfo;
    /// <summary>
    /// External visibility filter; RePosition skips items with this false when laying out a group.
    /// </summary>
    public bool m_show = true;

    /// <summary>
    /// Closed (group origin) and open (spread-out) local positions set by ResetTween and read by
    /// Move.
    /// </summary>
    private Vector3 m_StartPos;
    private Vector3 m_EndPos;
    private float m_fDuring;
    /// <summary>
    /// Whether the parent menu is expanded; combined with m_show to decide activation.
    /// </summary>
    private bool m_bOpen;

    /// <summary>
    /// Looks up children by name; missing children leave the fields null, which later code checks
    /// only for m_spLock and m_goEffect.
    /// </summary>
    void Awake()
    {
        m_lbName = MGUtility.GetCompt<UILabel>(this.gameObject, "lb_Name");
        m_spIcon = this.gameObject.GetComponent<UISprite>();
        m_lbVipLimit = MGUtility.GetCompt<UILabel>(this.gameObject, "lb_VipLimit");
        m_spLock = MGUtility.GetCompt<UISprite>(this.gameObject, "sp_Lock");
        m_lbCountDown = MGUtility.GetCompt<UILabel>(this.gameObject, "lb_Countdown");
        m_goCanGet = MGUtility.GetObj(this.gameObject, "lb_CanGet");
    }

    public void ShowBtn(bool show)
    {
        m_show = show;
        // Only becomes visible if the menu is also open, so showing a button in a collapsed menu
        // keeps it hidden.
        this.gameObject.SetActive(m_show && m_bOpen);
    }

    /// <summary>
    /// Styles the button as available. bOpen marks the shared CLevelLock as opened, so
    /// BtnRootItem.UnLock skips re-initialising it.
    /// </summary>
    public void InitBtnItem(CLevelLock info, UIEventListener.VoidDelegate d, bool bOpen = true, bool adapt = true)
    {
        m_levelInfo = info;
        if (bOpen)
            info.isOpen = true;
        m_lbName.text = StringX.GetStringX(info.Desc);
        m_spIcon.spriteName = info.Pictrue;
        if (adapt) m_spIcon.MakePixelPerfect();
        // A lock sprite marks the full-styled prefab variant; only then are the label gradient and
        // child sprite tints restored from the locked look.
        if (m_spLock != null)
        {
            m_spLock.gameObject.SetActive(false);
            m_lbName.gameObject.SetActive(true);
            m_lbName.applyGradient = true;
            UISprite[] sps = m_lbName.GetComponentsInChildren<UISprite>(true);
            for (int i = 0; i < sps.Length; i++)
            {
                sps[i].color = Color.white;
            }
        }

        // Effect is created at most once per instance, then re-enabled here.
        LoadEffect();
        if(m_goEffect != null)
            m_goEffect.gameObject.SetActive(true);

        m_spIcon.color = Color.white;
        UIEventListener.Get(this.gameObject).onClick = d;

        if(info.ucUIState == (byte)eUIState.eUI_Artifact)
        {
            // Only the first artifact entry is examined, because both paths through the body end
            // with break.
            foreach (var pair in Single<GameConfig>.Instance.m_ArtifactDic)
            {
                //显示当前未领取奖励的奇物
                CTaskInfo taskInfo = Single<GameConfig>.Instance.GetTaskInfo(pair.Value.usPartId);
                if (taskInfo == null)
                    break;
                if(taskInfo.usCompleteType == (ushort)eTaskCompleteType.eCT_PassEctype)
                {
                    uint temp = 0;
                    uint target = 0;
                    // Shows the required chapter only while that pass-stage task is still
                    // incomplete; temp and target receive progress values that are not used here.
                    if (!Single<TaskUtility>.Instance.TaskComplete(Single<TaskUtility>.Instance.TaskToTask(taskInfo), ref temp,ref target))
                    {
                        //是奇物 显示奇物关数 由于星际通关语言包与key与PASS_CHAPTER相同
                        m_lbVipLimit.gameObject.SetActive(true);
                        m_lbVipLimit.text = string.Format(Language.Get("PASS_CHAPTER"), pair.Value.uiParam1);
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// Styles the button as locked and greys it out; the click handler explains the reason instead
    /// of opening anything.
    /// </summary>
    public void InitBtnLock(CLevelLock l, bool bshop = false, bool adapt = true)
    {
        m_levelInfo = l;
        m_lbName.text = l.Desc;
        m_spIcon.spriteName = l.Pictrue;
        if(adapt) m_spIcon.MakePixelPerfect();
        // Lock-sprite prefabs swap to a generic locked icon and label, and tint child sprites
        // black.
        if(m_spLock != null)
        {
            m_spIcon.spriteName = "iconsl_wkq";
            m_lbName.text = Language.Get(10480);
            m_lbName.applyGradient = false;
            m_lbName.color = new Color(125f/255, 125f/255, 125f/255, 1);
            UISprite[] sps = m_lbName.GetComponentsInChildren<UISprite>(true);
            for(int i = 0; i < sps.Length; i++)
            {
                sps[i].color = Color.black;
            }
            m_spLock.gameObject.SetActive(false);
        }
        LoadEffect();
        if (m_goEffect != null)
            m_goEffect.gameObject.SetActive(false);

        // RGB 140/255 greys the icon, while InitBtnItem restores it to white.
        m_spIcon.color = new Color(140f/255, 140f/255, 140f/255);
        // The VIP hint label is shown only for the shop case.
        m_lbVipLimit.gameObject.SetActive(bshop);

        //越狱宝箱
        CShopItemInfo shopTmp = Single<GameConfig>.Instance.m_ShopItemInfoDic[GameGlobal.gemShopID];
        m_lbVipLimit.text = string.Format(Language.Get("20052"), shopTmp.btVipDemand);
        // Message priority on click: shop VIP demand first, then the level's VIP demand if the
        // player's VIP is too low, otherwise the required level.
        UIEventListener.Get(this.gameObject).onClick = delegate(GameObject go)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                string str = "";
                if (bshop) 
                {
                    str = string.Format(Language.Get("20052"), shopTmp.btVipDemand);
                }
                else if (Single<CAccountData>.Instance.m_ucVIPLevel < m_levelInfo.btVip) 
                {
                    str = string.Format(Language.Get("20052"), m_levelInfo.btVip);
                }
                else 
                {
                    str = string.Format(Language.Get("20053"), m_levelInfo.Level);
                }
                MessageWindow.Instance.PopupMessage(str);
            }
        };
    }

    private void LoadEffect()
    {
        // Needs m_levelInfo already set; a null effect path means no effect object is ever made.
        if (m_goEffect == null && m_levelInfo.strEffect != null)
        {
            GameObject loadObj1 = GameObject.Instantiate(Resources.Load(m_levelInfo.strEffect) as GameObject) as GameObject;
            MGUtility.Attach(this.gameObject, loadObj1);
            m_goEffect = loadObj1;
        }
    }

    /// <summary>
    /// 设置特效显示状态
    /// </summary>
    public void ShowEffect(bool show)
    {
        if (m_goEffect == null)
            return;
        m_goEffect.SetActive(show);
    }

    /// <summary>
    /// Snaps without animating: open puts the button at EndPos, closed at StartPos. The index
    /// parameter is unused.
    /// </summary>
    public void ResetTween(Vector3 StartPos, Vector3 EndPos, float During, bool open, int index = 0)
    {
        m_bOpen = open;
        m_StartPos = StartPos;
        m_EndPos = EndPos;
        m_fDuring = During;

        this.transform.localPosition = m_bOpen ? m_EndPos : m_StartPos;
        this.gameObject.SetActive(m_bOpen && m_show);

        // Publishes this button's world position to the matching unlock entry, keyed by sprite
        // name, as its target.
        if (Single<CUIManager>.Instance.UnLock.ContainsKey(m_levelInfo.Pictrue))
            Single<CUIManager>.Instance.UnLock[m_levelInfo.Pictrue].MoveToPos = this.transform.position;
    }

    public void Move(bool open)
    {
        m_bOpen = open;

        // Activated for the tween even when closing, so the button is seen sliding back;
        // onMoveFinish hides it afterwards.
        this.gameObject.SetActive(m_show);
        TweenPosition tp = this.gameObject.GetComponent<TweenPosition>();
        tp.enabled = true;
        tp.tweenFactor = 0;
        tp.from = m_bOpen ? m_StartPos : m_EndPos;
        tp.to = m_bOpen ? m_EndPos : m_StartPos;
        tp.method = UITweener.Method.Linear;
        tp.duration = m_fDuring;
        tp.eventReceiver = this.gameObject;
        // TweenPosition calls onMoveFinish by name through eventReceiver when the tween ends.
        tp.callWhenFinished = "onMoveFinish";
    }

    /// <summary>
    /// Applies the final visibility once the tween ends: closed, or filtered out, means hidden.
    /// </summary>
    void onMoveFinish()
    {
        this.gameObject.SetActive(m_bOpen && m_show);
    }
}
