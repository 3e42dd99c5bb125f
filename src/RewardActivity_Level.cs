/*
 * Runs the level rewards list. Rows are instantiated from the "rewardItem" resource, once for each
 * bonus ucIndex, and cached in objDic so later inits reuse them. InitRewardActivityLevel hides all
 * cached rows, creates or refreshes one row per bonus and resets to tab 0. Tab clicks then show
 * only the rows in the current data whose RewardItem.levelBonusType equals the tab number. Row
 * names encode the claim state for the grid's name-based sort.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RewardActivity_Level : RewardActivityBase
{
    /// <summary>
    /// This is the current data set. inLevelBonusDic searches it to decide whether a cached row
    /// belongs to the data shown now.
    /// </summary>
    public Dictionary<byte, CLevelBonus> levelBonusDic = null;
    /// <summary>
    /// Instance
    /// </summary>
    public static RewardActivity_Level Instance
    {
        get;
        private set;
    }

    public UISprite[] buttonBar = new UISprite[2];

    public UIScrollView scrollView = null;

    public UIGrid grid = null;


    /// <summary>
    /// Cached rows are keyed by bonus ucIndex and survive across inits. They are destroyed only in
    /// OnDestroy.
    /// </summary>
    public Dictionary<byte, GameObject> objDic = null;

    private GameObject rewardItemPre;

    /// <summary>
    /// This is the currently highlighted tab. It is updated by both OnSelectButtonBarEvent and
    /// ChangeTabState.
    /// </summary>
    public byte buttonBarSelectIndex = 0;

    private void Awake()
    {
        Instance = this;
        // The prefab is loaded once here. A missing resource is only logged, and any later
        // Instantiate would receive null.
        rewardItemPre = Resources.Load("rewardItem") as GameObject;
        objDic = new Dictionary<byte, GameObject>();
        if (rewardItemPre == null)
        {
            Debug.LogError("is none");
        }
        for (int i = 0; i < buttonBar.Length; i++)
        {
            // Every tab shares one handler, which reads the tab number from the clicked object's
            // name.
            UIEventListener.Get(buttonBar[i].gameObject).onClick = OnSelectButtonBarEvent;
        }
        grid.onCustomSort = new Comparison<Transform>(new SortByGameObjName().Compare);
    }

    public override void Send(eRewardActivityType type)
    {
        base.Send(type);
        if (isOnce)
        {
            // An empty shared cache triggers a server request; otherwise the cached data is
            // rendered directly.
            if (Single<RewardActivityAll>.Instance.levelBonusDic.Count == 0)
            {
                CMsgPacket ptk = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_LEVEL_EVENT);
                ptk.SendMsgToServer();
            }
            else
            {
                InitRewardActivityLevel(Single<RewardActivityAll>.Instance.levelBonusDic);
            }
        }
    }

    /// <summary>
    /// Refreshes one row's get button, for example after a claim reply. Unknown indices are logged
    /// and ignored.
    /// </summary>
    public void updateItem(byte index)
    {
        if (!objDic.ContainsKey(index))
        {
            Debug.LogError("no find index:" + index);
            return;
        }

        RewardItem item = objDic[index].GetComponent<RewardItem>();
        item.SetLevelBtnGetState();
    }

    private void hideDic()
    {
        foreach (var data in objDic)
        {
            data.Value.SetActive(false);
        }
    }

    public void InitRewardActivityLevel(Dictionary<byte, CLevelBonus> dic)
    {
        if (dic == null)
        {
            Debug.LogError("dic is none" + dic);
            return;
        }

        // Hiding every cached row first ensures that rows whose ucIndex is absent from the new
        // data stay hidden.
        hideDic();

        levelBonusDic = dic;
        foreach (var data in levelBonusDic)
        {
            if (!objDic.ContainsKey(data.Value.ucIndex))
            {
                GameObject go = UnityEngine.Object.Instantiate(rewardItemPre) as GameObject;
                // The name is set to the index first, then replaced below once the row's claim
                // state is known.
                go.name = data.Value.ucIndex.ToString();
                go.transform.parent = grid.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;

                go.GetComponent<RewardItem>().InitRewardItem(data.Value);

                // The row is initialized before its levelBonusIndex is read for the claim check. A
                // claimed index of 4 is named "94", and an unclaimed one is named "4".
                go.name = Single<CAccountData>.Instance.GetBonusState(eRewardActivityType.eRAT_Level, go.GetComponent<RewardItem>().levelBonusIndex) ? (90 + data.Value.ucIndex).ToString() : data.Value.ucIndex.ToString();
                objDic.Add(data.Value.ucIndex, go);
            }
            else
            {
                GameObject go = objDic[data.Value.ucIndex].gameObject;
                // For a reused row, the claim check reads levelBonusIndex as left by its previous
                // InitRewardItem, because the re-init comes two lines later.
                go.name = Single<CAccountData>.Instance.GetBonusState(eRewardActivityType.eRAT_Level, objDic[data.Value.ucIndex].gameObject.GetComponent<RewardItem>().levelBonusIndex) ? (90 + data.Value.ucIndex).ToString() : data.Value.ucIndex.ToString();
                objDic[data.Value.ucIndex].gameObject.SetActive(true);
                objDic[data.Value.ucIndex].GetComponent<RewardItem>().InitRewardItem(data.Value);
            }
        }

        // Every init returns to tab 0. This also rewrites the visibility just set by the loop.
        OnChangeButtonBarEvent(0);

        // Unlike the deferred repositionNow used on tab changes, Reposition lays out the grid
        // immediately, so the scroll reset and spring target start from the new layout.
        grid.Reposition();
        scrollView.ResetPosition();
        SpringPanel sp = scrollView.GetComponent<SpringPanel>();
        if (sp != null)
        {
            sp.target = Vector3.zero;
            sp.enabled = true;
        }

    }

    private void OnSelectButtonBarEvent(GameObject obj)
    {
        LevelMusicManager.instance.PlayMusic(LevelMusicManager.MusicType.EFFECT, false, MusicTag.button);
        // A tab named "Tab1" yields 1. A name whose remainder is not a number from 0 to 255 makes
        // byte.Parse throw.
        byte index = byte.Parse(obj.name.Replace("Tab", string.Empty));
        // Clicking the tab that is already selected does nothing.
        if (index != buttonBarSelectIndex)
        {
            buttonBarSelectIndex = index;
            OnChangeButtonBarEvent(index);
        }
    }

    public void OnChangeButtonBarEvent(byte index)
    {
        ChangeTabState(index);
        selectButtonBar(index);
    }

    private void selectButtonBar(byte index)
    {
        SpringPanel sp = scrollView.GetComponent<SpringPanel>();
        if (sp != null)
        {
            // The scroll panel springs back to the origin on each tab change.
            sp.target = Vector3.zero;
            sp.enabled = true;
        }

        foreach (var data in objDic)
        {
            // Shows only rows in the current data whose levelBonusType equals the tab index, and
            // this overrides the visibility set during init.
            if (inLevelBonusDic(data.Key) && data.Value.GetComponent<RewardItem>().levelBonusType == index)
            {
                data.Value.gameObject.SetActive(true);
            }
            else
            {
                data.Value.gameObject.SetActive(false);
            }
        }

        grid.repositionNow = true;
        scrollView.ResetPosition();
    }

    /// <summary>
    /// This searches the values' ucIndex rather than the keys, so it is a linear scan per call.
    /// When no data has been set, it returns false and every row is hidden.
    /// </summary>
    private bool inLevelBonusDic(byte ucIndex)
    {
        if (levelBonusDic == null)
        {
            return false;
        }
        foreach (var data in levelBonusDic)
        {
            if (data.Value.ucIndex == ucIndex)
            {
                return true;
            }
        }
        return false;
    }

    private void ChangeTabState(byte index)
    {
        for (int i = 0; i < buttonBar.Length; i++)
        {
            // Only an index matching a button position also records the selection. An index
            // outside 0 to 1 marks every tab "Tab02" and leaves buttonBarSelectIndex unchanged.
            if (index == i)
            {
                buttonBar[i].spriteName = "Tab01";
                buttonBarSelectIndex = index;
            }
            else
            {
                buttonBar[i].spriteName = "Tab02";
            }
        }
    }

    void OnDestroy()
    {
        Instance = null;

        rewardItemPre = null;
        // This destroys every instantiated row, so the grid holds no rows that outlive this
        // component.
        foreach (var data in objDic)
        {
            UnityEngine.Object.Destroy(data.Value);
        }
        objDic.Clear();
        objDic = null;
        for (int i = 0; i < buttonBar.Length; i++)
        {
            UIEventListener.Get(buttonBar[i].gameObject).onClick = null;
            buttonBar[i] = null;
        }

        Array.Clear(buttonBar, 0, buttonBar.Length);
    }
}
