/*
 * Shows one auction lot in a list. Awake finds the widgets by path and hooks a click on the bar.
 * Init(info, index) fills the icon, quality frame, debris marker, count and name from the item
 * config and shows the price only once the lot has started. Clicking a started lot loads the
 * AuctionBid prefab, records it as TemplateAuction's selected object, passes it the lot and item,
 * and attaches it under TemplateAuction with 50 added depth.
 */
using UnityEngine;

public class AuctionItem : MonoBehaviour {
	private const string ACUTION_PATH = "Guild/AuctionBid";
	
	private GameObject m_obj;
	private GameObject m_AuctionItemBar;
	private UILabel m_PriceLabel;
	private UILabel m_ItemCount;
	private UILabel m_lb_Name;
	private UISprite m_lb_Debris;
	private UISprite m_Itemquality;
	private UISprite m_PriceIcon;
	private UISprite m_sp_Icon;
	private byte m_index;
	private CAuctionBase info;
	private CItem item;

	void Awake() {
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

	void onClickAuctionItemBar(GameObject go) {
		// Lots not yet started show a text label instead of a price and do not open a bid popup.
		if (!info.bStart)
			return;
		if (TemplateAuction.Instance == null)
			return;
		GameObject obj = Instantiate(Resources.Load(ACUTION_PATH)) as GameObject;
		TemplateAuction.Instance.selectObj = obj;
		// The cast to CAuctionInfo relies on started lots being CAuctionInfo objects; Init makes
		// the same cast for them.
		obj.GetComponent<AuctionBid>().InitData((CAuctionInfo)info, item);
		MGUtility.AddDepth(TemplateAuction.Instance.gameObject, obj, 50);
		MGUtility.Attach(TemplateAuction.Instance.gameObject, obj);
	}

	internal void Init (CAuctionBase sAuctionInfo,byte index)
	{
		m_index = index;
		info = sAuctionInfo;
		item = Single<GameConfig>.Instance.GetItemInfo(info.usItemID);
		// A missing item config leaves the widgets unfilled, although info has already been
		// stored.
		if (item == null)
		{
			Debug.LogError("Item is none " + info.usItemID);
			return;
		}
		m_sp_Icon.atlas = IConManager.Instance.ItemAtlas;
		m_sp_Icon.spriteName = item.PictureName;
		// The sprite name is "quality" plus the quality number, e.g. 3 gives "quality3".
		m_Itemquality.spriteName = "quality" + item.btQuality;
		m_PriceIcon.spriteName = "liveness";
        m_lb_Debris.gameObject.SetActive(item.btType == (byte)eEquip.eEquip_Debris);
		m_ItemCount.text = info.usItemCount.ToString();
		m_lb_Name.text = StringX.GetStringX(item.sName);     
		if(info.bStart){
			m_PriceLabel.text = ((CAuctionInfo)info).uiPrice.ToString();
		}
		else
        {
			m_PriceLabel.text = Language.Get(10194);
		}
	}
		
	private void Init()
	{
		m_obj = gameObject;
		m_AuctionItemBar = MGUtility.GetObj(m_obj, "AuctionItemBar");
		m_PriceLabel = MGUtility.GetCompt<UILabel>(m_obj, "AuctionItemBar/sp_Icon/PriceIcon/PriceLabel");
		m_ItemCount = MGUtility.GetCompt<UILabel>(m_obj, "AuctionItemBar/sp_Icon/ItemCount");
		m_lb_Name = MGUtility.GetCompt<UILabel>(m_obj, "AuctionItemBar/sp_Icon/lb_Name");
		m_lb_Debris = MGUtility.GetCompt<UISprite>(m_obj, "AuctionItemBar/sp_Icon/lb_Debris");
		m_Itemquality = MGUtility.GetCompt<UISprite>(m_obj, "AuctionItemBar/sp_Icon/Itemquality");
		m_PriceIcon = MGUtility.GetCompt<UISprite>(m_obj, "AuctionItemBar/sp_Icon/PriceIcon");
		m_sp_Icon = MGUtility.GetCompt<UISprite>(m_obj, "AuctionItemBar/sp_Icon");
		UIEventListener.Get(m_AuctionItemBar).onClick = onClickAuctionItemBar;
	}

	//这个时候，对象ComponentThis，monobehaviour已经不能使用了，这个时候可以清理gameobject的事件
	private void Clear()
	{
		UIEventListener.Remove(m_AuctionItemBar);m_AuctionItemBar = null;
	}
}
