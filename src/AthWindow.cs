/*
 * Hub window offering two level-gated modes, each opened as a child panel, plus a back button.
 * Awake registers the static Instance, wires the three buttons, fills both attempt labels through
 * Init and then swaps the back button's sprite. A mode button reads its unlock level from
 * GameConfig, checks it through OpenLevel, and on success shows its panel and hides all three hub
 * buttons with SetBtnType(false). Nothing in this class shows them again, so SetBtnType(true) has
 * to be called from outside to restore them.
 */
using UnityEngine;

public class AthWindow : BaseWindow {
	public static AthWindow Instance = null;

	public GameObject _athBtn;
	public GameObject _pvpBtn;
	public GameObject _backBtn;
	public UILabel _athTimes;
	public UILabel _pvpTimes;
	public AthleticsWindow _athObj;
	public AbattoirWindow _pvpObj;
	public int _pvpRank;

	public void Awake () {
		Instance = this;
		base.Awake (false);
		UIEventListener.Get (_athBtn).onClick = delegate(GameObject go) {
			CArenaChallenge athInfo = Single<GameConfig>.Instance.arenaChallenge;
			// A missing config entry makes the click do nothing, with no message.
			if(athInfo == null)
				return;
			if(OpenLevel(athInfo.LevelLock)){
				_athObj.gameObject.SetActive(true);
				SetBtnType(false);
			}
		};

		UIEventListener.Get(_pvpBtn).onClick = delegate(GameObject go) {
			CAbattoirInfoData pvpInfo = Single<GameConfig>.Instance.m_CAbattoirInfoData;
			if(pvpInfo == null)
				return;
			if(OpenLevel(pvpInfo.LevelLock)){
				_pvpObj.gameObject.SetActive(true);
				SetBtnType(false);
			}
		};

		UIEventListener.Get (_backBtn).onClick = delegate(GameObject go) {
			LevelMusicManager.instance.PlayMusic (LevelMusicManager.music.music_button, false, MusicTag.button);
			// Back only hides this window; an open child panel is left as it is.
			gameObject.SetActive(false);
		};

		// Init runs only here, so the labels keep their values across later re-enables unless Init
		// is called again.
		Init ();

		IConManager.Instance.ChangeSpt ("return", ref _backBtn);
		if (HomeWindow.Instance != null)
				HomeWindow.Instance.InitMaskUI (-1);
	}

	public void SetBtnType (bool isActive) {
		_athBtn.SetActive(isActive);
		_pvpBtn.SetActive(isActive);
		_backBtn.SetActive(isActive);
	}

	public void Init() {
		//count
		_athTimes.text = string.Format ("{0}/{1}", Single<CAccountData>.Instance.m_btArenaPlayCount, GameGlobal.ArenaCount);
		CSceneData sceneInfo = Single<GameConfig>.Instance.GetSceneInfo (15900);
		// If the scene or the abattoir config is missing, _pvpTimes keeps whatever text it had.
		if (sceneInfo == null) {
			return;
		}
		CAbattoirInfoData pvpInfo = Single<GameConfig>.Instance.m_CAbattoirInfoData;
		if (pvpInfo == null) {
			return;
		}
		// With no entry for this scene in m_EctypeCountMap, nothing counts as used: Count 5 gives
		// "5/5", and a map value of 2 gives "3/5".
		byte pvpPC = 0;
		if(Single<CAccountData>.Instance.m_EctypeCountMap.ContainsKey(sceneInfo.usID))
			pvpPC = Single<CAccountData>.Instance.m_EctypeCountMap[sceneInfo.usID];
		_pvpTimes.text = string.Format ("{0}/{1}", pvpInfo.Count - pvpPC, pvpInfo.Count);
	}

	/// <summary>
	/// Passes when the player level is at least openLevel; level 20 against 25 shows text 1423
	/// formatted with 25 and returns false.
	/// </summary>
	private bool OpenLevel(byte openLevel){
		if (Single<CAccountData>.Instance.m_ucLevel < openLevel) {
			MGUtility.Message(Single<CUIManager>.Instance.localText((ushort)1423, openLevel));
			return false;
		}
		return true;
	}
}
