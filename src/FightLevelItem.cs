/*
 * Shows one plunder opponent row: the hero portrait, name, battle value, level and a scaled energy
 * figure taken from a PlunderData. Tapping the portrait records the row index and asks the server
 * for that player's role data. Tapping the fight button asks the server to start a plunder battle
 * against the same character id and marks the scene's fight type as a plunder.
 */
using UnityEngine;

public class FightLevelItem : MonoBehaviour
{
    public UISprite _icon;
    public UILabel _name;
    public UILabel _comat;
    public UILabel _level;
    public UILabel _tips;
    public GameObject _fightBtn;
    public UILabel _powerLabel;



    /// <summary>
    /// Handlers are assigned with "=", so calling SetInfo again replaces the previous closures, and
    /// the clicks then use the new data and index.
    /// </summary>
    public void SetInfo(PlunderData data, ushort index) {
        _icon.atlas = IConManager.Instance.UIAtlas;
        _icon.spriteName = "" + Single<GameConfig>.Instance.GetHeroInfo(data.usHeroID).PictureName;

        this._name.text = "" + data.PlayerName;
        this._comat.text = Language.Get("20146") + data.uiBattleValue;
        this._level.text = data.ucLevel.ToString();
        // The energy figure is uiProw times EnergyRatio, raised to at least 1 and then truncated.
        // For example, 3 × 0.2 = 0.6 shows "1", and 50 × 0.2 shows "10".
        float curProw = (float)data.uiProw * Single<GameConfig>.Instance.RobFightData.EnergyRatio;
        if (curProw < 1)
        {
            curProw = 1;
        }
        this._powerLabel.text = "" + (uint)curProw;
        this._tips.gameObject.SetActive(false);


        UIEventListener.Get( _icon.gameObject ).onClick = delegate (GameObject go) {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            TacticWindow.Instance._enemyBox._index = index;
            PlunderDataManage.Instance._playerIdex = index;
            CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBMR_REQ_CHECK_ROLEDATA);
            msg.PushU32(data.uiCharID);
            msg.SendMsgToServer();
        };

        // Extra value 0 together with eRob_Fight marks this as a plunder. The revenge button in
        // FightTaskItem sends 1 and eRevenge_Fight instead.
        UIEventListener.Get( _fightBtn ).onClick = delegate (GameObject go) {
            CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBMR_REQ_START_ROB_BATTLE);
            msg.PushU32(data.uiCharID);
            msg.SetMsgExtra(0);
            msg.SendMsgToServer();
            Single<CSceneManager>.Instance.robFightType = eRobFightType.eRob_Fight;
        };
    }

    private void SetNoPlayer()
    {
        this._tips.gameObject.SetActive(true);
    }
}
