/*
 * Fills one rob-report row with two sides: slot 0 is the local player and slot 1 is the other
 * party from data.RoleTip. Which ucResult value counts as a win depends on the view: 1 in the
 * defence view, 0 in the attack view. The winning side gets "+uiPower", a normal background and
 * text 10950, and the losing side gets "-uiPower", a greyed background and text 10951. The two
 * slots always receive opposite outcomes; for example, defence view, ucResult 1, uiPower 30 gives
 * slot 0 "+30" in colour and slot 1 "-30" in grey.
 */
using UnityEngine;

public class RobInfoItem : MonoBehaviour {
	public UISprite[] _headIcon;
	public UISprite[] _bg;
	public UILabel[] _levelLabel;
	public UILabel[] _powerLabel;
	public UILabel[] _resultLabel;
	public UILabel[] _playerNameLabel;
	public UISprite[] _infoBg;

	public void SetInfo (SMsgS2CRobReports data, RobInfoType type) {
		// The atlas is assigned before the lookup, so it is set even if the method stops early.
		_headIcon [0].atlas = IConManager.Instance.UIAtlas;
		CHeroInfo info = Single<GameConfig>.Instance.GetHeroInfo (Single<CAccountData>.Instance.m_usRoleID);
		// An early return here leaves slot 1 and the colour reset untouched; the log shows the
		// report id, not the hero id.
		if (info == null) {
			Debug.LogError ("Null == " + data.uiReportID);
			return;
		}
		_headIcon [0].spriteName = info.PictureName;
		// The level comes from the hero config's btLevel, not from the account.
		_levelLabel [0].text = info.btLevel.ToString ();
		_playerNameLabel [0].text = Single<CAccountData>.Instance.m_stNickName;
		if (type == RobInfoType.RobInfo_Def) {
			//本人防守
			if (data.ucResult == 1) {
				//防守成功
				_powerLabel [0].text = Language.Get (10853) + "+" + data.uiPower;
				ColorEffect.changeGrey(_bg[0], false);
				_resultLabel [0].text = Language.Get (10950);
			} else {
				_powerLabel [0].text = Language.Get (10853) + "-" + data.uiPower;
				ColorEffect.changeGrey(_bg[0], true);
				_resultLabel [0].text = Language.Get (10951);
			}
		} else {
			//本人劫掳
			if (data.ucResult == 0) {
				//进攻成功
				_powerLabel [0].text = Language.Get (10853) + "+" + data.uiPower;
				ColorEffect.changeGrey(_bg[0], false);
				_resultLabel [0].text = Language.Get (10950);
			} else {
				_powerLabel [0].text = Language.Get (10853) + "-" + data.uiPower;
				ColorEffect.changeGrey(_bg[0], true);
				_resultLabel [0].text = Language.Get (10951);
			}
		}

		_headIcon [1].atlas = IConManager.Instance.UIAtlas;
		CHeroInfo infoRole = Single<GameConfig>.Instance.GetHeroInfo (data.RoleTip.usHeroID);
		// A missing opponent hero also skips the colour reset at the end.
		if (infoRole == null) {
			Debug.LogError ("Null == " + data.RoleTip.usHeroID);
			return;
		}
		_headIcon [1].spriteName = infoRole.PictureName;
		_levelLabel [1].text = infoRole.btLevel.ToString ();
		_playerNameLabel [1].text = data.RoleTip.PlayerName;
		if (type == RobInfoType.RobInfo_Def) {
			//其他人抢夺
			if (data.ucResult == 1) {
				//本人防守成功，则抢夺失败
				_powerLabel [1].text = Language.Get (10853) + "-" + data.uiPower;
				ColorEffect.changeGrey(_bg[1], true);
				_resultLabel [1].text = Language.Get (10951);
			} else {
				_powerLabel [1].text = Language.Get (10853) + "+" + data.uiPower;
				ColorEffect.changeGrey(_bg[1], false);
				_resultLabel [1].text = Language.Get (10950);
			}
		} else {
			//其他人防守
			if (data.ucResult == 0) {
				//本人进攻成功，则防守失败
				_powerLabel [1].text = Language.Get (10853) + "-" + data.uiPower;
				ColorEffect.changeGrey(_bg[1], true);
				_resultLabel [1].text = Language.Get (10951);
			} else {
				_powerLabel [1].text = Language.Get (10853) + "+" + data.uiPower;
				ColorEffect.changeGrey(_bg[1], false);
				_resultLabel [1].text = Language.Get (10950);
			}
		}

		// Every head icon and info background is reset to opaque white; _infoBg needs at least as
		// many entries as _headIcon, and this runs only when both hero lookups succeeded.
		for (int i = 0; i < _headIcon.Length; i++) {
			_headIcon[i].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			_infoBg[i].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
	}
}
