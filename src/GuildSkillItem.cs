/*
 * Shows one guild skill entry: Awake caches its child widgets, SetUI fills icon, name and level
 * from the given data, and a tap on the background plays the button sound and passes this item to
 * TemplateSkill's OnSelect.
 */
using UnityEngine;
public class GuildSkillItem : MonoBehaviour {
	public GuildSkillData m_Data;
	GameObject m_obj;
	GameObject m_SpriteBgBtn;
	UISprite m_SpriteIcon;
	UILabel m_LabelName;
	UILabel m_LabelLevel;
	void Awake() {
		Init();
	}
	void Start () {
	}
	void OnEnable()
	{
	}
	void OnDestroy()
	{
		Clear();
	}
	/// <summary>
	/// Writes into widgets cached by Init, so it must follow Awake.
	/// </summary>
	public void SetUI(GuildSkillData data) {
		m_Data = data;
		m_SpriteIcon.atlas = IConManager.Instance.UIAtlas;
		m_SpriteIcon.spriteName = m_Data.strSkillIcon;
		m_LabelName.text = StringX.GetStringX(m_Data.strSkillName);
		m_LabelLevel.text = m_Data.usSkillLevel.ToString();
	}
	void onClickSpriteBgBtn(GameObject go) {
		LevelMusicManager.instance.PlayMusic(0,false,MusicTag.button);
		TemplateSkill.Instance.OnSelect(this);
	}
	void Init()
	{
		m_obj = gameObject;
		m_SpriteBgBtn = MGUtility.GetObj(m_obj, "SpriteBgBtn");
		m_LabelName = MGUtility.GetCompt<UILabel>(m_obj, "_Sprite/LabelName");
		m_LabelLevel = MGUtility.GetCompt<UILabel>(m_obj, "_Sprite/LabelLevel");
		m_SpriteIcon =  MGUtility.GetCompt<UISprite>(m_obj, "SpriteIcon");
		UIEventListener.Get(m_SpriteBgBtn).onClick = onClickSpriteBgBtn;
	}
	/// <summary>
	/// Runs on destroy and removes the background button's listener before dropping its reference.
	/// </summary>
	void Clear() {
		UIEventListener.Remove(m_SpriteBgBtn);
		m_SpriteBgBtn = null;
	}
}
