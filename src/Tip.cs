/*
 * Shows a tooltip. ShowTip fills the name and description, sizes the background to the text and
 * places the tip above or below a point. It also arms a click on the background and a TimeDelayer,
 * both of which close the tip; Update must keep running to advance that timer. closeEvent removes
 * the click hook, disables the collider and moves the tip under the game stage UI before hiding
 * it.
 */
using UnityEngine;

public class Tip : MonoBehaviour {
	private UILabel m_lbDes;
	private UILabel m_lbName;
	private UISprite m_spBg;
	private UIPanel m_Panel;
	private BoxCollider boxCollider;

	public TimeDelayer tiemDelayer;
	
	public int BgHeight{
		get{
			if(m_spBg == null)
				return 0;
			return m_spBg.height;
		}
	}
	
	void Awake(){
		m_lbDes = MGUtility.GetCompt<UILabel>(this.gameObject, "Stretch/sp_bg/lb_des");
		m_lbName = MGUtility.GetCompt<UILabel>(this.gameObject, "Stretch/sp_bg/lb_name");
		m_spBg = MGUtility.GetCompt<UISprite>(this.gameObject, "Stretch/sp_bg");
		m_Panel = this.gameObject.GetComponent<UIPanel>();
		boxCollider = m_spBg.GetComponent<BoxCollider>();
		
		tiemDelayer = new TimeDelayer();
		boxCollider.enabled = false;
	}
	
	public void ShowTip(string name, string des, Vector3 pos, int depth, bool Top = true){
		m_Panel.depth = depth + 200;
		m_lbDes.text = des;
		m_lbName.text = name;
		
		// Example: a description 100 high gives a background of 148, and with Top the tip sits
		// (148 + 40) / 320 = 0.5875 above pos.y.
		m_spBg.height = m_lbDes.height + 48;
		
		if(Top){
			this.transform.position = new Vector3(pos.x, pos.y + ((m_spBg.height + 40) / 320f), 0f);
		}
		else{
			this.transform.position = new Vector3(pos.x,pos.y - 0.125f, 0f);
		}
		
		boxCollider.enabled = true;
		UIEventListener.Get(m_spBg.gameObject).onClick = delegate(GameObject go) {
			closeEvent();
		};
		
		this.gameObject.SetActive(true);
		
		tiemDelayer.Init(5f,delegate(object[] obj){
			closeEvent();
		},1,false,true);
	}
	
	private void closeEvent(){
		UIEventListener.Get(m_spBg.gameObject).onClick = null;
		boxCollider.enabled = false;
		
		MGUtility.Attach(GameMain.Instance.GameStageUIObj, this.gameObject);
		this.gameObject.SetActive(false);
		
		tiemDelayer.SetTimeUp(-1f);
	}
	
	void Update(){
		tiemDelayer.Update();
	}
}
