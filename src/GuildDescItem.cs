/*
 * Shows a block of guild text: InitData sets the label, then sizes the GuildDesc widget to the
 * label's height plus 20, e.g. a 100 high label gives 120. The click hook set in Init is removed
 * in Clear on destroy.
 */
using UnityEngine;

public class GuildDescItem : MonoBehaviour {
	private GameObject m_obj;
	private GameObject m_GuildDesc;
	private UILabel m_Label;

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

	void onClickGuildDesc(GameObject go) {

	}

	public void InitData (string context)
	{
		m_Label.text = context;
		m_GuildDesc.GetComponent<UIWidget>().height = m_Label.height + 20;
	}

	private void Init()
	{
		m_obj = gameObject;
		m_GuildDesc = MGUtility.GetObj(m_obj, "Label/GuildDesc");
		m_Label = MGUtility.GetCompt<UILabel>(m_obj, "Label");
		UIEventListener.Get(m_GuildDesc).onClick = onClickGuildDesc;
	}

	//这个时候，对象ComponentThis，monobehaviour已经不能使用了，这个时候可以清理gameobject的事件
	private void Clear()
	{
		UIEventListener.Remove(m_GuildDesc); m_GuildDesc = null;
	}
}
