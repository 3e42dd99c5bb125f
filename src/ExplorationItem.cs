/*
 * Shows one exploration scene entry. Awake finds the widgets and hooks a click on the background
 * that plays a button sound and passes this item to TemplateExploration.Instance.Select. InitData
 * stores the scene data, fills the three star-condition labels, name, description and icon, and
 * makes sure the account's count and evaluation maps have an entry for the scene. It then greys
 * the background and shows the marker sprite when m_data.btCount equals the account's recorded
 * count for the scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExplorationItem : MonoBehaviour {
	/// <summary>
	/// Public so the selection handler can read the scene data of the item it is given.
	/// </summary>
	public CExplorationData m_data;
	private GameObject m_obj;
	private UISprite m_star1;
	private UISprite m_star0;
	private UISprite m_star2;
	private UISprite m_SpriteIcon;
	private UISprite m_Sprite;
	private UISprite m_SpriteBg;
	private UILabel m_LabelName;
	private UILabel m_lblStar2;
	private UILabel m_lblStar0;
	private UILabel m_lblStar1;
	private UILabel m_LabelDesc;

	private GameObject btn;
    

	void Awake() {
		Init();
		UIEventListener.Get(btn).onClick = delegate(GameObject go) 
				{
					LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
					TemplateExploration.Instance.Select(this);
				};
	}

	// Use this for initialization
	void Start () {
	
	}

	void OnEnable() {
		
	}

	void OnDestroy() {
	  Clear();
	}

	internal void InitData(CExplorationData cExplorationData)
	{
		m_data = cExplorationData;
		InitStarCondition();
		m_LabelDesc.text = StringX.GetStringX(m_data.sDescribe);
		m_LabelName.text = StringX.GetStringX(m_data.sName);
		m_SpriteIcon.spriteName = m_data.sIcon;
		// Adding 0 first lets the map lookup below succeed for a scene never entered; e.g. a new
		// scene with btCount 0 then counts as equal and is greyed.
		if (!Single<CAccountData>.Instance.m_EctypeCountMap.ContainsKey(m_data.usSceneID))
			Single<CAccountData>.Instance.m_EctypeCountMap.Add(m_data.usSceneID, 0);
		if (!Single<CAccountData>.Instance.m_EctypeEvaluateMap.ContainsKey(m_data.usSceneID))
			Single<CAccountData>.Instance.m_EctypeEvaluateMap.Add(m_data.usSceneID, 0);
		ChangeColor(m_data.btCount == Single<CAccountData>.Instance.m_EctypeCountMap[m_data.usSceneID]);
	}

	void InitStarCondition()
	{
		// Conditions come from the scene's star-condition config, converted to objects that
		// provide the label text.
		List<StarConditionBase> conList = Single<StarConditionController>.Instance.GetList(Single<GameConfig>.Instance.GetStarConditionDic(m_data.usSceneID));
		// Only logs when the count is not 3; with fewer, only the labels that have a condition
		// are filled.
		if (conList.Count != 3)
			Debug.LogError("参数少于3个");
        if (conList.Count > 0) m_lblStar0.text = conList[0].GetDesc();
        if (conList.Count > 1) m_lblStar1.text = conList[1].GetDesc();
        if (conList.Count > 2) m_lblStar2.text = conList[2].GetDesc();
    }
	public void ChangeColor(bool b)
	{
		// true greys the background and shows m_Sprite; false restores the colour and hides it.
		ColorEffect.changeGrey(m_SpriteBg, b);
		m_Sprite.gameObject.SetActive(b);
	}

	private void Init()
	{
		m_obj = gameObject;
		btn = MGUtility.GetObj(m_obj, "_Bg");
		m_LabelName = MGUtility.GetCompt<UILabel>(m_obj, "_Sprite/LabelName");
		m_lblStar2 = MGUtility.GetCompt<UILabel>(m_obj, "SceneDifficultyList/star2/lblStar2");
		m_lblStar0 = MGUtility.GetCompt<UILabel>(m_obj, "SceneDifficultyList/star0/lblStar0");
		m_lblStar1 = MGUtility.GetCompt<UILabel>(m_obj, "SceneDifficultyList/star1/lblStar1");
		m_LabelDesc = MGUtility.GetCompt<UILabel>(m_obj, "SpriteIcon/LabelDesc");
		m_star1 = MGUtility.GetCompt<UISprite>(m_obj, "SceneDifficultyList/star1");
		m_star0 = MGUtility.GetCompt<UISprite>(m_obj, "SceneDifficultyList/star0");
		m_star2 = MGUtility.GetCompt<UISprite>(m_obj, "SceneDifficultyList/star2");
		m_Sprite = MGUtility.GetCompt<UISprite>(m_obj, "Sprite");
		m_SpriteBg = MGUtility.GetCompt<UISprite>(m_obj, "_Bg");
		m_SpriteIcon = MGUtility.GetCompt<UISprite>(m_obj, "SpriteIcon");
	}

	//这个时候，对象ComponentThis，monobehaviour已经不能使用了，这个时候可以清理gameobject的事件
	private void Clear()
	{
		
	}
}
