/*
 * One row of sweep results: a round counter, experience and coin labels, a title object and award
 * icons that InitUI reveals one at a time on timers. Each revealed award is also added to
 * SweepingWindow.Instance.itemDic, which the window's total row reads. That window must therefore
 * exist while the timers run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SweepingItem : MonoBehaviour {

	public List<AwardIcon> awardList;

	public UILabel lbl_fightCount;
	public UILabel lbl_exp;
	public UILabel lbl_coin;

	public GameObject lbl_title;




	// Use this for initialization
	void Start () {
		// While the expedition window is active, this row hides its coin and experience labels.
		if (ExpeditionWindow.Instance != null && ExpeditionWindow.Instance.gameObject.activeSelf) {
			lbl_coin.gameObject.SetActive (false);
			lbl_exp.gameObject.SetActive (false);
		}
	}


	public void InitItem( uint p1,uint p2,int leng){
		// The total row multiplies the per-round exp by the round count and shows the coin total as
		// given; the title shows only when that count is zero.
		lbl_exp.text = string.Format("{0}", p1 * leng);
		lbl_coin.text = string.Format("{0}", p2);
		lbl_title.SetActive (leng == 0);
	}

	/// <summary>
	/// The round label shows i + 1, so round index 0 reads as the first round.
	/// </summary>
	internal void InitItem(uint p1,uint p2,int i,bool isShowTitle){
		lbl_fightCount.text = Single<CUIManager>.Instance.localText(1900, i + 1);
		lbl_exp.text = string.Format("{0}", p1);
		lbl_coin.text = string.Format("{0}", p2);
		lbl_title.SetActive(isShowTitle);

	}

	public void hideList() {
		for (int i = 0; i < awardList.Count; i++) {
			awardList [i].gameObject.SetActive (false);
		}
	}

	public IEnumerator delayInvoke(float time){
		yield return new WaitForSeconds (0.2f);
	}

	private int tmpIndex;
	private List<SItemCountInfo> tmpList;
	public void InitUI(uint p1,uint p2 , int index , List<SItemCountInfo> List){
		hideList ();
		int iCount 	= List.Count;
		tmpList = List;

		// The title shows only when the award list is empty.
		InitItem (p1,p2,index , iCount >0 ? false :true);
		tmpIndex = 0;
		for(int i = 0 ; i< iCount ; i ++){
			// Schedules one reveal per award at 0.1 s, 0.35 s, 0.6 s and so on; each call reveals
			// the next index in turn.
			Invoke("OnDelayShowAward",0.1f+0.25f*i);
		}

	}

	private void OnDelayShowAward(){
		// At most five awards are filled; any later call returns without effect.
		if(tmpIndex >= 5){
			return;
		}
		SItemCountInfo iItem = tmpList [tmpIndex];
		ushort id = iItem.usItemId;
		CItem item = Single<GameConfig>.Instance.GetItemInfo(id);
		if(item == null){
			Debug.LogError("item error:"+item);
		}
		awardList [tmpIndex].InitICon (item , false , false ,tmpList [tmpIndex].usCount);
		awardList [tmpIndex].gameObject.SetActive (true);
		// Adds each revealed award's count into the window's per-item total.
		if (!SweepingWindow.Instance.itemDic.ContainsKey (item.uiID)) {
			SweepingWindow.Instance.itemDic.Add (item.uiID, tmpList [tmpIndex].usCount);
		} else {
			SweepingWindow.Instance.itemDic [item.uiID] = SweepingWindow.Instance.itemDic [item.uiID] + tmpList [tmpIndex].usCount;
		}
		tmpIndex++;
	}

	private void OnDestroy(){
		awardList.Clear ();
		awardList = null;
	}

}
