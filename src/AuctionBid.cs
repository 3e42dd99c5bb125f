/*
 * Drives a bid popup for one auction lot. Awake finds the child widgets by path and wires the
 * buttons and the input, and InitData fills the icon, description and current price and resets the
 * bid to 0. The bid lives in result and is kept between 0 and the player's guild activity coin
 * balance by both the +/- buttons and typed input. The buy handler turns down a bid above that
 * balance or not above the current price. OnDestroy unhooks the listeners.
 */
using UnityEngine;

public class AuctionBid : MonoBehaviour {
	private byte m_index;
	private CAuctionInfo m_info;
	private CItem m_item;
	/// <summary>
	/// Current bid amount; the label and the input are both rewritten from it whenever it changes.
	/// </summary>
	private int result;
    #region 页面控件
	private GameObject m_obj;
	private GameObject m_btn_Add;
	private GameObject m_btn_Sub;
	private GameObject m_btn_Close;
	private AwardIcon m_AwardIcon;
	private GameObject m_btn_Buy;
	private UISprite m_AwardItemQuality;
	private UISprite m_debrisObj;
	private UILabel m_lb_BuyNum;
	private UILabel m_Label;
	private UILabel m_AwardName;
	private UILabel m_ItemCount;
	private UILabel m_lb_Des;
	private UILabel m_lb_Price;
	private UIInput m_UIInput;
    #endregion

	void Awake() {
		//页面初始化
		Init();
	}

	// Use this for initialization
	void Start () {
	
	}

	void OnEnable() {
		
	}

	void OnDestroy() {
		Clear();
	}

	void onClickbtn_Buy(GameObject go) {
		// Checks the balance before the price check; result is already clamped by ChangeValue and
		// onChangeUIInput, so this mainly guards the order in which handlers ran.
		if (result >  Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_GuildActivity]) {
			Debug.LogError("货币不足");
			return;
		}
		// A bid must be strictly greater than the current price; e.g. price 100 needs at least
		// 101.
		if (result <= m_info.uiPrice)
			return;
		MsgGuildBid msg = new MsgGuildBid(m_info,(uint)result);
	}

	void onClickbtn_Sub(GameObject go){
		ChangeValue (-1);
	}
	void onClickbtn_Add(GameObject go){
		ChangeValue(1);
	}

	/// <summary>
	/// Re-reads the typed text first so +/- step from what the user typed and not from a stale
	/// result; e.g. input 5 with a balance of 3 gives 5 + 1 = 6, clamped to 3.
	/// </summary>
	void ChangeValue(int value){
		if (!string.IsNullOrEmpty (m_UIInput.value))
			result = int.Parse (m_UIInput.value);
		result += value;
		if(result <= 0)
			result = 0;
		else if(result >= Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_GuildActivity])
			result = (int)Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_GuildActivity];
		m_UIInput.value = result.ToString ();
		m_lb_BuyNum.text = result.ToString();
	}
	void onClickbtn_Close(GameObject go){
		DestroyImmediate(gameObject);
	}
	void onChangeUIInput()
	{
		// Empty text leaves result unchanged; otherwise the value is clamped to 0..balance and
		// written back before result is parsed from it.
		if (string.IsNullOrEmpty(m_UIInput.value))
			return;
		if(int.Parse(m_UIInput.value) >= Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_GuildActivity])
			m_UIInput.value = Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_GuildActivity].ToString();
		else if(int.Parse(m_UIInput.value) <= 0)
            m_UIInput.value = "0";
		result = int.Parse(m_UIInput.value);
		m_lb_BuyNum.text = result.ToString();
	}

	internal void InitData (CAuctionInfo info, CItem item)
	{
		m_info = info;
		m_item = item;
		m_AwardIcon.InitICon(m_item, true, false, info.usItemCount, null);
		m_lb_Des.text = m_item.sIntroduction;
		m_lb_Price.text = info.uiPrice.ToString ();
		// Resetting the bid, label and input together keeps the three in step from the first +/-
		// click on.
		result = 0;
		m_lb_BuyNum.text = result.ToString();
		m_UIInput.value = result.ToString ();
	}

	private void Init()
	{
		m_obj = gameObject;
		m_btn_Add = MGUtility.GetObj(m_obj, "GameObject/btn_Add");
		m_btn_Sub = MGUtility.GetObj(m_obj, "GameObject/btn_Sub");
		m_btn_Close = MGUtility.GetObj(m_obj, "GameObject/btn_Close");
		m_AwardIcon = MGUtility.GetCompt<AwardIcon>(m_obj, "GameObject/AwardIcon");
		m_btn_Buy = MGUtility.GetObj(m_obj, "GameObject/btn_Buy");
		m_lb_BuyNum = MGUtility.GetCompt<UILabel>(m_obj, "GameObject/UIInput/lb_BuyNum");
		m_Label = MGUtility.GetCompt<UILabel>(m_obj, "GameObject/btn_Buy/Label");
		m_AwardName = MGUtility.GetCompt<UILabel>(m_obj, "GameObject/AwardIcon/AwardName");
		m_ItemCount = MGUtility.GetCompt<UILabel>(m_obj, "GameObject/AwardIcon/ItemCount");
		m_lb_Des = MGUtility.GetCompt<UILabel>(m_obj, "GameObject/lb_Des");
		m_lb_Price = MGUtility.GetCompt<UILabel>(m_obj, "GameObject/lb_Price");
		m_AwardItemQuality = MGUtility.GetCompt<UISprite>(m_obj, "GameObject/AwardIcon/AwardItemQuality");
		m_debrisObj = MGUtility.GetCompt<UISprite>(m_obj, "GameObject/AwardIcon/debrisObj");
		m_UIInput = MGUtility.GetCompt<UIInput>(m_obj, "GameObject/UIInput");
		UIEventListener.Get(m_btn_Add).onClick = onClickbtn_Add;
		UIEventListener.Get(m_btn_Sub).onClick = onClickbtn_Sub;
		UIEventListener.Get(m_btn_Close).onClick = onClickbtn_Close;
		UIEventListener.Get(m_btn_Buy).onClick = onClickbtn_Buy;
		EventDelegate.Add(m_UIInput.onChange, onChangeUIInput);
	}

	//这个时候，对象ComponentThis，monobehaviour已经不能使用了，这个时候可以清理gameobject的事件
	private void Clear()
	{
		UIEventListener.Remove(m_btn_Add);
		m_btn_Add = null;
		UIEventListener.Remove(m_btn_Sub);
		m_btn_Sub = null;
		UIEventListener.Remove(m_btn_Close);
		m_btn_Close = null;
		UIEventListener.Remove(m_btn_Buy);
		m_btn_Buy = null;
		// The onChange hook is removed before m_UIInput is cleared, since the reference is needed
		// to reach the delegate list.
		EventDelegate.Remove(m_UIInput.onChange, onChangeUIInput);
		m_UIInput = null;
	}
}
