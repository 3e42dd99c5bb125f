/*
 * Rank row showing position, name, combat value and power; its find button asks the server for
 * that player's role data by character id.
 */
using UnityEngine;

public class RobRankItem : MonoBehaviour {

	public UILabel RankLabel;
	public UILabel NameLabel;
	public UILabel CombatLabel;
	public UILabel PowerLabel;
	public GameObject FindBtn;
	public UISprite RankUI;

	public void SetInfo(RobRankData data, int index){
		// Only positions up to 3 show the badge, named by appending the position: 2 gives
		// "paihang_2".
		RankUI.gameObject.SetActive(index <= 3);
		if(index <= 3){
			RankUI.spriteName = "paihang_" + index;
		}
		RankLabel.text = index.ToString();
		NameLabel.text = data.rdata.PlayerName;
		CombatLabel.text = data.rdata.uiBattleValue.ToString();
		PowerLabel.text = data.power.ToString();
		// The handler is replaced on each SetInfo and captures this row's data.
		UIEventListener.Get (FindBtn).onClick = delegate(GameObject go) {
			//查找战斗信息
			CMsgPacket checkRole = new CMsgPacket(eServerPrivate.MSG_CBMR_REQ_CHECK_ROLEDATA);
			checkRole.PushU32(data.rdata.uiCharID);
			checkRole.SendMsgToServer(true, 10f, null);
		};
	}
}
