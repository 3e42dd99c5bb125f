/*
 * Lists VIP level rewards as a scrollable grid of RewardItem rows keyed by ucIndex. When isOnce is
 * set, Send either requests VIP event data (if the cache is empty) or passes the cache to
 * InitRewardActivityVIP. That method hides all rows, then reactivates or creates one per bonus.
 * Both paths end by springing the scroll panel back to its origin and repositioning the grid.
 * updateItem refreshes one row's claim button.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// VIP奖励
/// </summary>
public class RewardActivity_VIP :RewardActivityBase {

	/// <summary>
	/// 获取单例
	/// </summary>
	public static RewardActivity_VIP Instance
	{
		get;
		private set;
	}
    public UIScrollView scrollView;
    public UIGrid grid;
    public Dictionary<byte, GameObject> objDic;

    private GameObject rewardItemPre;
    public Dictionary<byte, CVIPBonus> vipBonusDic;

	void Awake()
	{
		Instance = this;
        // The prefab is loaded once from Resources, and a missing prefab is reported here.
        rewardItemPre = Resources.Load<GameObject>("rewardItem");
        objDic = new Dictionary<byte, GameObject>();
        if (rewardItemPre == null)
        {
            Debug.LogError("is none");
        }
	}
	/// <summary>
	///  发送请求
	/// </summary>
	/// <param name="type"></param>
	public override void Send(eRewardActivityType type)
	{
        base.Send(type);
        // When isOnce is false, no data is fetched or rebuilt; only the scroll position and layout
        // below are reset.
        if (isOnce)
        {
            if (Single<RewardActivityAll>.Instance.vipBonusDic.Count == 0)
            {
                CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_VIPLEVEL_EVENT);
                msg.SendMsgToServer(true, 10.0f, null);
            }
            else
            {
                InitRewardActivityVIP(Single<RewardActivityAll>.Instance.vipBonusDic);
            }
        }
        // Springing to Vector3.zero returns the panel to its origin, so a reopened list does not
        // keep its earlier scroll offset.
        SpringPanel panel = scrollView.GetComponent<SpringPanel>();
        if (panel != null)
        {
            panel.target = Vector3.zero;
            panel.enabled = true;
        }
        grid.repositionNow = true;
        scrollView.ResetPosition();
    }
    /// <summary>
    /// 刷新指定奖励
    /// </summary>
    /// <param name="index"></param>
	public void updateItem(byte index)
    {
        if (!objDic.ContainsKey(index))
        {
            Debug.LogError("no find index:"+index);
            return;
        }
        objDic[index].GetComponent<RewardItem>().setVIPBtnGetState();
    }
    /// <summary>
    /// 隐藏所有对象
    /// </summary>
    void hideDic()
    {
        foreach (var pair in objDic)
        {
            pair.Value.SetActive(false);
        }
    }
        
	/// <summary>
	/// 初始化每个item的奖励信息
	/// </summary>
	public void InitRewardActivityVIP(Dictionary<byte,CVIPBonus> dic)
	{
        if (dic == null)
        {
            Debug.LogError("dic is none" + dic);
            return;
        }
        hideDic();
        // This keeps a reference to the passed dictionary, not a copy of it.
        vipBonusDic = dic;
        foreach (var pair in vipBonusDic)
        {
            // An existing row is reactivated and reinitialised. A new row is parented to the grid
            // with zero local position and unit scale, so the grid alone decides where it sits.
            if(!objDic.ContainsKey(pair.Value.ucIndex))
            {
                GameObject item = (GameObject)Instantiate(rewardItemPre);
                item.name = pair.Value.ucIndex.ToString();
                item.transform.parent = grid.transform;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                item.GetComponent<RewardItem>().InitRewardItem(pair.Value);
                objDic.Add(pair.Value.ucIndex,item);
            }
            else
            {
                objDic[pair.Value.ucIndex].gameObject.SetActive(true);
                objDic[pair.Value.ucIndex].GetComponent<RewardItem>().InitRewardItem(pair.Value);
            }
        }
        //元素排序
        SpringPanel panel = scrollView.GetComponent<SpringPanel>();
        if (panel != null)
        {
            panel.target = Vector3.zero;
            panel.enabled = true;
        }
        grid.repositionNow = true;
        scrollView.ResetPosition();
    }
    void OnDestroy()
    {
        // The static Instance is cleared so it no longer refers to this destroyed component.
        Instance = null;
        rewardItemPre = null;
        foreach(var pair in objDic)
        {
            Destroy(pair.Value);
        }
        objDic.Clear();
        objDic = null;
    }
       
}
