/*
 * Fills one row of the plunder report list from an SMsgS2CRobReports. ucResult picks the layout: 0
 * shows the revenge button and the lost-item panel, while 2 and 3 switch the title and use the
 * Fightingwin or Fightinglose sprite. Each call also stores its report in
 * PlunderDataManage._fightTaskData, so the row filled last is the one kept there. BtnEvent then
 * binds three buttons that only send requests keyed by the report's character id or report id.
 */
using UnityEngine;

public class FightTaskItem : MonoBehaviour
{
    public GameObject _revengeBtn;
    public GameObject _enemyInfoBtn;
    public GameObject _fightTaskAwardBtn;
    public GameObject _loseItemObj;
    public UISprite _icon;
    public UISprite _itemIcon;
    public UISprite _quality;
    public UILabel _name;
    public UILabel _itemCount;
    public UILabel _titleLabel;
    public UILabel _infoLabel;

    public void SetInfo( SMsgS2CRobReports data ) {
        // ucResult 0 takes the white-tagged text 10951 and any other value takes the yellow-tagged
        // text 10950. The same string goes to both the icon's sprite name and the info label.
        string str = data.ucResult == 0 ? "[ffffff]" + Language.Get(10951) : "[ffff50]" + Language.Get(10950);
        this._icon.spriteName = str;
        this._icon.gameObject.SetActive(false);
        this._infoLabel.text = str;
        this._revengeBtn.SetActive( data.ucResult == 0 );
        this._fightTaskAwardBtn.SetActive( data.ucResult == 1 );
        _loseItemObj.SetActive( data.ucResult == 0 );
        this._name.text = data.RoleTip.PlayerName;

        this._itemCount.text = Language.Get(10743) + data.uiPower;

        PlunderDataManage.Instance._fightTaskData = data;
        // This later write decides the award button: it is visible exactly when uiGetGem is
        // non-zero, whatever ucResult set earlier.
        _fightTaskAwardBtn.SetActive(data.uiGetGem != 0);
        _titleLabel.text = Single<CUIManager>.Instance.localText(2242);

        // Results 2 and 3 override the title and icon set above and hide the lost-item panel, even
        // when that panel was shown for result 0.
        if (data.ucResult == 2 || data.ucResult == 3)
        {
            _titleLabel.text = Single<CUIManager>.Instance.localText(2241);
            str = data.ucResult == 2 ? "Fightingwin" : "Fightinglose";
            this._icon.spriteName = str;
            this._loseItemObj.SetActive(false);
        }
        this.BtnEvent(data);
    }

    private void BtnEvent(SMsgS2CRobReports data) {
        // The fight type and _fightTaskID are recorded before sending, so they are in place when
        // the battle reply arrives. Extra value 1 distinguishes a revenge from an ordinary
        // plunder, which sends 0.
        UIEventListener.Get( _revengeBtn ).onClick = delegate( GameObject go ) {
            CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBMR_REQ_START_ROB_BATTLE);
            msg.SetMsgExtra(1);
            Debug.Log("charID = " + data.RoleTip.uiCharID);
            msg.PushU32(data.RoleTip.uiCharID);
            Single<CSceneManager>.Instance.robFightType = eRobFightType.eRevenge_Fight;
            PlunderDataManage.Instance._fightTaskID = data.uiReportID;
            msg.SendMsgToServer();
        };

        UIEventListener.Get(_enemyInfoBtn).onClick = delegate(GameObject go) {
            CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBMR_REQ_CHECK_ROLEDATA);
            msg.PushU32(data.RoleTip.uiCharID);
            msg.SendMsgToServer();
        };

        // Claims the defence reward for this report, identified by uiReportID rather than by a
        // character id.
        UIEventListener.Get(_fightTaskAwardBtn).onClick = delegate(GameObject go) {
            CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBMR_REQ_ROB_DEFEND_REWARD);
            msg.PushU32(data.uiReportID);
            msg.SendMsgToServer();
        };
    }
}
