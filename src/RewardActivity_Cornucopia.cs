/*
 * Drives the cornucopia reward panel, which has two views. While the account's cornucopia counter
 * is 0, it shows the three tier cards with a countdown to the offer's end. Once a tier is active,
 * it shows that tier's reward rows with their own countdown. Send either requests the bonus data
 * from the server or renders the cached shared copy. InitRewardActivityCornucopia stores the data,
 * groups it by ucType and calls UpdateCornucopia, which picks the view. Update ticks whichever
 * CCalculagraph timers UpdateCornucopia has created and writes them to the labels.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RewardActivity_Cornucopia : RewardActivityBase
{
    /// <summary>
    /// Values 1 to 3 match the ucType values that UpdateCornucopia routes to cornucopiaArray slots
    /// 0 to 2. The account counter is compared with none (0) and otherwise cast to byte as the
    /// ucType key of the active tier.
    /// </summary>
    public enum eCornucopiaState
    {
        none            = 0,
        elementary,
        intermediate,
        advanced,
        max,
    }

    /// <summary>
    /// Holds the same dictionary instance passed to InitRewardActivityCornucopia, assigned by
    /// reference, so the shared cache and this panel see one object.
    /// </summary>
    public Dictionary<byte, CCornucopiaBonus> cornucopiaBonusDic = null;
    /// <summary>
    /// Groups every bonus by ucType. It is rebuilt by InitCornucopiaByTypeDic and read by
    /// UpdateCornucopia to get the rows of the active tier.
    /// </summary>
    public Dictionary<byte, List<CCornucopiaBonus>> cornucopiaBonusByTypeDic = null;

    [Header("未激活")]
    public GameObject noActivateRoot = null;
    public UILabel lblHonoreeTime = null;
    /// <summary>
    /// Counts down to the end of the offer while no tier is active. It is created afresh on each
    /// not-activated UpdateCornucopia and ticked in Update.
    /// </summary>
    private CCalculagraph surplusTime = null;
    private bool isCDFinish = false;
    public GameObject m_btnShow = null;

    /// <summary>
    /// Counts down the active tier's bonus period. It is created afresh on each activated
    /// UpdateCornucopia.
    /// </summary>
    private CCalculagraph surplusActivateTime = null;
    private bool isActivityCDFinish = false;

    [Header("激活")]
    public GameObject ActivateRoot = null;
    public UILabel lblActivateTime = null;
    public UIGrid grid = null;
    public CornucopiaChild cornucopiaChildRoot = null;

    public static RewardActivity_Cornucopia Instance
    {
        get;
        private set;
    }

    private void Awake()
    {
        Instance = this;
        // The grid orders its children through this name comparer, so the names UpdateCornucopia
        // assigns to the rows decide their layout order.
        grid.onCustomSort = new Comparison<Transform>(new SortByGameObjName().Compare);
        #region System.Action<GameObject>
        UIEventListener.Get(m_btnShow).onClick = delegate(GameObject go)
        {
            LevelMusicManager.instance.PlayMusic(LevelMusicManager.MusicType.EFFECT, false, MusicTag.button);
            if (RewardActivityWindow.Instance != null)
            {
                cornucopiaChildRoot.gameObject.SetActive(true);
                cornucopiaChildRoot.InitCornucopiaChild(3);
            }
            // This runs whether or not the window instance exists. It highlights the last card's
            // look button, which is slot 2 with the default array length of 3.
            SetTab(cornucopiaArray[cornucopiaArray.Length - 1].btnLook.gameObject);
        };
        #endregion
    }

    public RewardActivity_CornucopiaItem[] cornucopiaArray = new RewardActivity_CornucopiaItem[3];

    public void SetTab(GameObject go)
    {
        for (int i = 0; i < cornucopiaArray.Length; i++)
        {
            // Matching is by GameObject identity: the clicked button gets "Tab01" and every other
            // card's button gets "Tab02".
            cornucopiaArray[i].btnLook.transform.GetComponent<UISprite>().spriteName = go == cornucopiaArray[i].btnLook.gameObject ? "Tab01" : "Tab02";
        }
    }


    public void InitCornucopiaByTypeDic()
    {
        // A new dictionary is built on each call, so groups from an earlier data set do not
        // survive. Inside each list, entries keep the enumeration order of cornucopiaBonusDic.
        cornucopiaBonusByTypeDic = new Dictionary<byte, List<CCornucopiaBonus>>();
        foreach (var data in cornucopiaBonusDic)
        {
            if (!cornucopiaBonusByTypeDic.ContainsKey(data.Value.ucType))
            {
                List<CCornucopiaBonus> cornucopicList = new List<CCornucopiaBonus>();
                cornucopicList.Add(data.Value);
                cornucopiaBonusByTypeDic.Add(data.Value.ucType, cornucopicList);
            }
            else
            {
                cornucopiaBonusByTypeDic[data.Value.ucType].Add(data.Value);
            }
        }
    }

    public override void Send(eRewardActivityType type)
    {
        base.Send(type);
        // isOnce comes from the base class, and this override leaves it unchanged. Every call made
        // while it is set repeats the check below.
        if (isOnce)
        {
            // An empty shared cache triggers a server request. Otherwise the cached data is
            // rendered immediately through InitRewardActivityCornucopia.
            if (Single<RewardActivityAll>.Instance.cornucopiaBonusDic.Count == 0)
            {
                CMsgPacket ptk = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_CORNUCOPIA_INFO);
                ptk.SendMsgToServer();
            }
            else
            {
                InitRewardActivityCornucopia(Single<RewardActivityAll>.Instance.cornucopiaBonusDic);
            }
        }
    }

    public void InitRewardActivityCornucopia(Dictionary<byte, CCornucopiaBonus> _cornuucopiaBonusDic)
    {
        // A null argument is logged and ignored, so the previous data and view stay as they were.
        if (_cornuucopiaBonusDic == null)
        {
            Debug.LogError("dic is none" + _cornuucopiaBonusDic);
            return;
        }

        cornucopiaBonusDic = _cornuucopiaBonusDic;

        InitCornucopiaByTypeDic();

        // Seeding the counter with 0 keeps the indexer in UpdateCornucopia from throwing and
        // starts the panel in the not-activated view when the account map has no entry yet.
        if (!Single<CAccountData>.Instance.m_TotalCountMap.ContainsKey((ushort)eActionCountType.eACT_CornucopiaType))
        {
            Single<CAccountData>.Instance.m_TotalCountMap.Add((ushort)eActionCountType.eACT_CornucopiaType, 0);
        }

        UpdateCornucopia();
    }

    public void UpdateCornucopia()
    {
        uint curState = Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_CornucopiaType];
        if (curState == (uint)eCornucopiaState.none)
        {
            noActivateRoot.gameObject.SetActive(true);
            ActivateRoot.gameObject.SetActive(false);

            bool isFirst = true;

            // Only the first enumerated bonus sets the offer countdown. Each entry with ucType 1,
            // 2 or 3 fills the matching card, other types are skipped, and a later entry of the
            // same type overwrites an earlier one.
            foreach (var data in cornucopiaBonusDic)
            {
                if (isFirst)
                {
                    byte time = data.Value.ucActivateTime;
                    surplusTime = new CCalculagraph();
                    DateTime dateFormat = GameGlobal.ConvertDateTime(data.Value.OpenTime);
                    // Example: if OpenTime converts to day D at 00:00, ucActivateTime is 3 and now
                    // is D+1 at 12:00, then the remainder is 1.5 days, or 129600 seconds.
                    float total = (float)(dateFormat.AddDays(time) - GameGlobal.Now).TotalSeconds;
                    surplusTime.SetTime(total);

                    isFirst = false;
                }

                if (data.Value.ucType == 1)
                {
                    cornucopiaArray[0].InitCornucopia(data.Value);
                }
                else if (data.Value.ucType == 2)
                {
                    cornucopiaArray[1].InitCornucopia(data.Value);
                }
                else if (data.Value.ucType == 3)
                {
                    cornucopiaArray[2].InitCornucopia(data.Value);
                }
            }
        }
        else
        {
            noActivateRoot.gameObject.SetActive(false);
            ActivateRoot.gameObject.SetActive(true);

            // Passing true includes inactive children. The rows are pre-placed under the grid
            // rather than instantiated here, so their count must match the tier's list.
            CornucopiaChildItem[] items = grid.GetComponentsInChildren<CornucopiaChildItem>(true);

            if (!cornucopiaBonusByTypeDic.ContainsKey((byte)curState))
            {
                Debug.LogError("no find");
                return;
            }

            List<CCornucopiaBonus> tempList = cornucopiaBonusByTypeDic[(byte)curState];
            // Both failure paths return before the activation timer and the row names are touched,
            // which leaves the grid as it was.
            if (tempList.Count != items.Length)
            {
                Debug.LogError("长度不一样?" + tempList.Count);
                return;
            }

            // The activation time is the timestamp stored under the eACT_Cornucopia counter. The
            // period is the first list entry's ucBonusTime in days, computed the same way as the
            // offer countdown above.
            uint time = Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_Cornucopia];
            DateTime timeFormat = GameGlobal.ConvertDateTime(time);
            bool isFirst = true;
            for (int i = 0; i < items.Length; i++)
            {
                if (isFirst)
                {
                    byte time1 = tempList[i].ucBonusTime;
                    surplusActivateTime = new CCalculagraph();
                    float total = (float)(timeFormat.AddDays(time1) - GameGlobal.Now).TotalSeconds;
                    surplusActivateTime.SetTime(total);
                    isFirst = false;
                }

                // Row numbers passed to the child are 1-based, while the array and list indices
                // are 0-based.
                items[i].InitCornucopiaChild(i + 1, tempList[i]);

                // Claimed rows are renamed from i to 90 + i. For example, the third row becomes
                // "92" instead of "2", so the name comparer set in Awake can separate claimed rows
                // from unclaimed ones.
                items[i].gameObject.name = Single<CAccountData>.Instance.GetBonusState(eRewardActivityType.eRAT_Cornucopia, tempList[i].ucIndex) ? (90 + i).ToString() : i.ToString();
            }

            // repositionNow requests a grid re-layout rather than performing it inline, so the new
            // names take effect in that pass.
            grid.repositionNow = true;
        }
    }

    void Update()
    {
        if (surplusTime != null)
        {
            // The label is rewritten only on frames where Update returns true. Once the timer
            // stops running, the label is blanked and the finish flag is set on every later frame.
            if (surplusTime.RUN)
            {
                if (surplusTime.Update())
                {
                    isCDFinish = false;
                    lblHonoreeTime.text = surplusTime.FormatTimeDHMS();
                }
            }
            else
            {
                isCDFinish = true;
                lblHonoreeTime.text = string.Empty;
            }
        }

        // The activation countdown is handled independently, so both timers can exist at once when
        // the view switches between states.
        if (surplusActivateTime != null)
        {
            if (surplusActivateTime.RUN)
            {
                if (surplusActivateTime.Update())
                {
                    isActivityCDFinish = false;
                    lblActivateTime.text = surplusActivateTime.FormatTimeDHMS();
                }
            }
            else
            {
                isActivityCDFinish = true;
                lblActivateTime.text = string.Empty;
            }
        }
    }

    void OnDestroy()
    {
        UIEventListener.Get(m_btnShow).onClick = null;
        Instance = null;
        // Only the array slots are cleared; the card components themselves are not destroyed.
        Array.Clear(cornucopiaArray, 0, cornucopiaArray.Length);
        if (cornucopiaBonusByTypeDic != null)
        {
            // Each grouped list is emptied before the dictionary reference is dropped. The
            // dictionaries in cornucopiaBonusDic, which may be shared with the cache, are left
            // untouched.
            foreach (var data in cornucopiaBonusByTypeDic)
            {
                data.Value.Clear();
            }
        }
        cornucopiaBonusByTypeDic = null;
        surplusActivateTime = null;
    }
}
