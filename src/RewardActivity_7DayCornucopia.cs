/*
 * Shows the seven-day cornucopia activity in one of two views, chosen by the tier stored in the
 * account's eACT_7DayCornucopiaType counter. At tier 0 the three tier cards are filled from the
 * bonus table, and a countdown runs to the activation deadline. At tiers 1 to 3 the bonuses of
 * that tier are listed as rows in a grid, with a countdown measured from the recorded activation
 * time. Send either requests the table from the server or reuses the copy cached in
 * RewardActivityAll. InitRewardActivityCornucopia must supply that table before UpdateCornucopia
 * runs, because UpdateCornucopia reads both bonus dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class RewardActivity_7DayCornucopia : RewardActivityBase
{
    /// <summary>
    /// These values line up with ucType and the account tier counter: none is 0, elementary to
    /// advanced are 1 to 3, and max is 4. GetHashCode on a value yields that number.
    /// </summary>
    public enum eCornucopiaState
    {
        none,
        elementary,
        intermediate,
        advanced,
        max,
    }

    public static RewardActivity_7DayCornucopia Instance { get; private set; }


    public Dictionary<byte, CCornucopiaBonus> cornucopiaBonusDic;                                   //所有聚宝盆大礼信息
    public Dictionary<byte, List<CCornucopiaBonus>> cornucopiaBonusByTypeDic;                        //通过类型区分的聚宝盆大礼信息

    [Header("未激活")]
    public GameObject noActivateRoot;
    public UILabel lblHonoreeTime;
    public GameObject m_btnShow;

    private CCalculagraph surplusTime;//距离激活超时的时间
    private CCalculagraph surplusActivateTime;//激活后的倒计时

    private bool isCDFinish;
    private bool isActivityCDFinish;

    private void Awake()
    {
        Instance = this;
        m_Template = Resources.Load("UI/Template/CornucopiaChildItem") as GameObject;
        grid.onCustomSort = new System.Comparison<Transform>(new SortByGameObjName().Compare);
        // Opens the child detail view at tier 3 and highlights the last tier tab, the advanced
        // one.
        UIEventListener.Get(m_btnShow).onClick = delegate (GameObject go)
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            if (RewardActivityWindow.Instance != null)
            {
                SevenDaycornucopiaChildRoot.gameObject.SetActive(true);
                SevenDaycornucopiaChildRoot.InitCornucopiaChild(3);
            }
            SetTab(cornucopiaArray[cornucopiaArray.Length - 1].btnLook.gameObject);
        };

    }
    /// <summary>
    /// Sized max minus 1, which is 3: one card per tier from elementary to advanced, filled for
    /// ucType 1 to 3 at indices 0 to 2.
    /// </summary>
    public RewardActivity_7DayCornucopiaItem[] cornucopiaArray = new RewardActivity_7DayCornucopiaItem[RewardActivity_7DayCornucopia.eCornucopiaState.max.GetHashCode()-1];

    
    

    [Header("激活")]
    public GameObject ActivateRoot;
    public UILabel lblActivateTime;
    public UIGrid grid;

    private GameObject m_Template;
    public SevenDayCornucopiaChild SevenDaycornucopiaChildRoot;


    /// <summary>
    /// Rows of the activated view, keyed by their position in the tier's list; they are reused
    /// across updates rather than recreated.
    /// </summary>
    private Dictionary<int, GameObject> m_ObjDic = new Dictionary<int, GameObject>();
    private void HideDic()
    {
        foreach (var child in m_ObjDic)
        {
            child.Value.SetActive(false);
        }
    }
    
    /// <summary>
    /// The clicked tab button gets the Tab01 sprite, and every other tier tab gets Tab02.
    /// </summary>
    public void SetTab(GameObject go)
    {
        for (int i = 0; i < cornucopiaArray.Length; i++)
        {
            cornucopiaArray[i].btnLook.transform.GetComponent<UISprite>().spriteName = go == cornucopiaArray[i].btnLook.gameObject ? "Tab01" : "Tab02";
        }
    }

    public void InitCornucopiaByTypeDic()
    {
        // Rebuilt from scratch on each call by grouping cornucopiaBonusDic by ucType. Each list
        // keeps the order in which the dictionary is enumerated.
        cornucopiaBonusByTypeDic = new Dictionary<byte, List<CCornucopiaBonus>>();
        foreach (var item in cornucopiaBonusDic)
        {
            if (!cornucopiaBonusByTypeDic.ContainsKey(item.Value.ucType))
            {
                List<CCornucopiaBonus> _cornucopiaBonusList = new List<CCornucopiaBonus>();
                _cornucopiaBonusList.Add(item.Value);
                cornucopiaBonusByTypeDic.Add(item.Value.ucType, _cornucopiaBonusList);
            }
            else
            {
                cornucopiaBonusByTypeDic[item.Value.ucType].Add(item.Value);
            }
        }
    }

    public override void Send(eRewardActivityType type)
    {
        base.Send(type);
        // isOnce is inherited from RewardActivityBase, and data is loaded only while it is set.
        // The data comes from the server when the RewardActivityAll cache is empty, and from the
        // cache otherwise.
        if (isOnce)
        {
            if (Single<RewardActivityAll>.Instance.sevenDayCornucopiaDic.Count == 0)
            {
                CMsgPacket packet = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_SEVENDAY_CORNUCOPIA_INFO);
                packet.SendMsgToServer(true, 10f, null);
            }
            else
            {
                InitRewardActivityCornucopia(Single<RewardActivityAll>.Instance.sevenDayCornucopiaDic);
            }
        }
    }

    public void InitRewardActivityCornucopia(Dictionary<byte, CCornucopiaBonus> _cornuucopiaBonusDic)
    {
        if (_cornuucopiaBonusDic == null)
        {
            Debug.LogError("dic is none" + _cornuucopiaBonusDic);
            return;
        }

        cornucopiaBonusDic = _cornuucopiaBonusDic;
        InitCornucopiaByTypeDic();
        // A missing tier counter is stored as 0, the none state, so UpdateCornucopia can index it
        // without a lookup failure.
        if (!Single<CAccountData>.Instance.m_TotalCountMap.ContainsKey((ushort)eActionCountType.eACT_7DayCornucopiaType))
        {
            Single<CAccountData>.Instance.m_TotalCountMap.Add((ushort)eActionCountType.eACT_7DayCornucopiaType, 0);
        }
        UpdateCornucopia();
    }
    public void UpdateCornucopia()
    {
        uint state = Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_7DayCornucopiaType];
        if (state == eCornucopiaState.none.GetHashCode())
        {
            noActivateRoot.gameObject.SetActive(true);
            ActivateRoot.gameObject.SetActive(false);
            bool[] isAlreadyActivateArray = new bool[eCornucopiaState.max.GetHashCode() - 1];
            for (int i = 0; i < isAlreadyActivateArray.Length; i++)
            {
                isAlreadyActivateArray[i] = false;
            }
            bool isOnce = true;
            foreach (var item in cornucopiaBonusDic)
            {

                if (isOnce)
                {
                    // Only the first bonus enumerated sets the deadline: its ucActivateTime in
                    // days after first login, minus now. For example, 7 days with first login 2
                    // days ago leaves 5 days, which is 432000 seconds.
                    byte sellTime = item.Value.ucActivateTime;

                    surplusTime = new CCalculagraph();
                    DateTime linkTime = Single<CAccountData>.Instance.FirstLoginDateTime;
                    float time = (float)(linkTime.AddDays(sellTime) - GameGlobal.Now).TotalSeconds;
                    surplusTime.SetTime(time);
                    isOnce = false;
                }

                // Cards are matched by ucType 1 to 3; bonuses of any other type are not shown.
                if (item.Value.ucType == 1)
                {
                    cornucopiaArray[0].InitCornucopia(item.Value);
                }
                else if (item.Value.ucType == 2)
                {
                    cornucopiaArray[1].InitCornucopia(item.Value);
                }
                else if (item.Value.ucType == 3)
                {
                    cornucopiaArray[2].InitCornucopia(item.Value);
                }

            }




        }
        else
        {
            noActivateRoot.gameObject.SetActive(false);
            ActivateRoot.gameObject.SetActive(true);
            // The view is switched before this check, so a tier with no bonuses logs an error and
            // leaves the activated view showing its earlier rows.
            if (!cornucopiaBonusByTypeDic.ContainsKey((byte)state))
            {
                Debug.LogError("no find");
                return;
            }
            var tmp = cornucopiaBonusByTypeDic[(byte)state];

            // Stored activation time, converted by GameGlobal.ConvertDateTime; the first bonus's
            // ucBonusTime in days is added to it to get the end of the countdown.
            uint stateTime = Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_7DayCornucopiaTime];

            DateTime linkTime = GameGlobal.ConvertDateTime(stateTime);

            bool isOnce = true;
            for (int i = 0; i < tmp.Count; i++)
            {
                if (isOnce)
                {
                    byte sellTime = tmp[i].ucBonusTime;

                    surplusActivateTime = new CCalculagraph();
                    float time = (float)(linkTime.AddDays(sellTime) - GameGlobal.Now).TotalSeconds;
                    surplusActivateTime.SetTime(time);
                    isOnce = false;
                }


                // Row i shows bonus i as entry i + 1. Rows that GetBonusState marks as claimed are
                // named 90 + i (row 2 becomes 92) instead of i, and the grid sorts its rows by
                // name.
                if (m_ObjDic.ContainsKey(i))
                {
                    m_ObjDic[i].GetComponent<SevenDayCornucopiaChildItem>().btnGet.SetActive(true);
                    m_ObjDic[i].GetComponent<SevenDayCornucopiaChildItem>().InitCornucopiaChild(i + 1, tmp[i]);
                    m_ObjDic[i].name = Single<CAccountData>.Instance.GetBonusState(eRewardActivityType.eRAT_SevenDayCornucopia, tmp[i].ucIndex) ? (90 + i).ToString() : i.ToString();
                    m_ObjDic[i].SetActive(true);
                }
                else
                {
                    // The first use of a position creates a row from the CornucopiaChildItem
                    // template and caches it in m_ObjDic.
                    GameObject go = Instantiate(m_Template) as GameObject;
                    go.GetComponent<SevenDayCornucopiaChildItem>().btnGet.SetActive(true);
                    go.GetComponent<SevenDayCornucopiaChildItem>().InitCornucopiaChild(i + 1, tmp[i]);
                    go.name = Single<CAccountData>.Instance.GetBonusState(eRewardActivityType.eRAT_SevenDayCornucopia, tmp[i].ucIndex) ? (90 + i).ToString() : i.ToString();
                    MGUtility.Attach(grid.gameObject, go);
                    m_ObjDic.Add(i, go);

                }
            }

            // Repositioning is deferred to the grid's next update, after all rows have been named.
            grid.repositionNow = true;
        }

    }


    private void Update()
    {
        // While a timer runs, its label shows FormatTimeDHMS whenever the timer's Update returns
        // true. Once the timer stops, the label is cleared and the matching finish flag is set.
        if (surplusTime != null)
        {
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

    private void OnDestroy()
    {
        UIEventListener.Get(m_btnShow).onClick = null;
        Instance = null;
        Array.Clear(cornucopiaArray, 0, cornucopiaArray.Length);

        // Only the grouped lists built here are cleared. cornucopiaBonusDic may be the dictionary
        // cached in RewardActivityAll, and it is left untouched.
        if (cornucopiaBonusByTypeDic != null)
        {
            foreach (var kv in cornucopiaBonusByTypeDic)
            {
                kv.Value.Clear();
            }
        }
        cornucopiaBonusByTypeDic = null;
        surplusActivateTime = null;
    }
}
