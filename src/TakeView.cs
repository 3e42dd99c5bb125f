/*
 * SetInfo labels each button with its MuteTimeList value divided by 60 plus a minutes suffix; a
 * click hides the view and sends a ban request with aid, cid and that value.
 */
using UnityEngine;

public class TakeView : MonoBehaviour 
{
	public GameObject[] _btn;
	private int _index;
	
	void OnEnable()
	{
	}

	public void SetInfo(uint aid, uint cid)
	{
		if (Single<GameConfig>.Instance.m_cityData == null) {
			return;
		}

		if(Single<GameConfig>.Instance.m_cityData.MuteTimeList == null)
			return;
		for(int i = 0
			; i < _btn.Length
			; i++)
		{
			// MuteTimeList needs at least as many entries as _btn; 90 shows as 1.
			int temp = (int)Single<GameConfig>.Instance.m_cityData.MuteTimeList[i]/60;
			_btn[i].GetComponentInChildren<UILabel>().text = temp + "分钟";

			int index = i;
			UIEventListener.Get(_btn[i]).onClick = (go)=>
			{
				_index = index;
				gameObject.SetActive(false);
				Debug.Log("time = " + Single<GameConfig>.Instance.m_cityData.MuteTimeList[index] + " aid = " + aid + " cid = " + cid);
				CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_BAN_CHAT);
				msg.PushU32(aid);
				msg.PushU32(cid);
				msg.PushU32(Single<GameConfig>.Instance.m_cityData.MuteTimeList[index]);
				msg.SendMsgToServer(false, -1f, null);
			};
		}
	}
}
