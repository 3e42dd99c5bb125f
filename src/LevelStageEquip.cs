/*
 * Drives the level-stage panel. SetInfo looks up the equipped item in the slot given by
 * data.btType and its level info, then fills the first info panel and the required-level text. It
 * then wires the buttons through BtnEvent. _isWaitBtn stays true while SetInfo runs and after any
 * failed lookup, and the promote button ignores clicks while it is set.
 */
using UnityEngine;

/// <summary>
/// 升级界面右角相应部分
/// </summary>
public class LevelStageEquip : MonoBehaviour {
    public GameObject _levelUpStageBtn;
    public GameObject[] _equipInfo;
    public ConsumeItemBar[] _coinItem;
    public EquipPlaceWindows _equipPlace;
    public UILabel _playerLevel;
    public bool _isWaitBtn;
	public GameObject EffectObj;    

    /// <summary>
    /// 信息设定
    /// </summary>
    /// <param name="data"></param>
    /// <param name="type"></param>
    public void SetInfo(CItem data, EquipForgeType type)
    {
        _isWaitBtn = true;
        _equipPlace.gameObject.SetActive(false);
        // m_EquipArray is indexed by item type, so btType also serves as the equip slot.
        CEquipData show = Single<CAccountData>.Instance.m_EquipArray[data.btType];
        if (show == null)
        {
            Debug.LogError("edata == null" + data.btType);
            return;
        }
        CEquipLevel elData = Single<GameConfig>.Instance.GetEquipLevelInfo(data.uiID, show.ucEquipLevel);
        if (elData == null)    //if null,it's empty
        {
            Debug.LogError("equipLevelInfo == null !!" + show.ucEquipLevel);
            return;
        }
        // Both level arguments get the same level info; the level-stage branch of EquipInfoData
        // looks up its own level info anyway.
        _equipInfo[0].GetComponent<EquipInfoData>().SetInfo(data, type, elData, null, elData);
        _playerLevel.text = string.Format(Language.Get(1842), data.btComposeLevel);    //1842 显示的文本内容不包含1842
        _isWaitBtn = false;
        BtnEvent(data);
    }
    /// <summary>
    /// 升级部分对应 右侧
    /// </summary>
    /// <param name="data"></param>
    private void BtnEvent(CItem data)
    {
        // Assigning onClick replaces any earlier handler, so repeated SetInfo calls do not stack
        // handlers.
        UIEventListener.Get(_levelUpStageBtn).onClick = (GameObject go) =>
        {
            LevelMusicManager.instance.PlayMusic(0,false,MusicTag.button);
            if (_isWaitBtn)
            {
                return;
            }
            // Materials are checked in order: the first one that is short produces a message
            // naming that material, and nothing is sent.
            if (_coinItem[0].numberLack)
            {
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
                if (MessageWindow.Instance != null)
                {
                    MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(1383, _coinItem[0].ConsumeItemName)); 
                }
                return;
            }
            if (_coinItem[1].numberLack)
            {
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
                if (MessageWindow.Instance != null)
                {
                    MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(1383, _coinItem[1].ConsumeItemName)); 
                }
                return;
            }
            _isWaitBtn = true;
            // The player level must reach btComposeLevel; the server request carries only the slot
            // type byte.
            if (data.btComposeLevel > Single<CAccountData>.Instance.m_ucLevel)
            {
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
                if (MessageWindow.Instance != null)
                {
                    MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(1381,data.btComposeLevel.ToString())); 
                }
                return;
            }
            CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_C2SV_REQ_EQUIP_PROMOTE);	
            msg.PushU8(data.btType);
            msg.SendMsgToServer(true, 10);
            return;			
		};
        for (int i = 0; i < _coinItem.Length; i++)
        {
            // Copies the loop variable so each closure keeps its own index; capturing i directly
            // would read its final value, one past the end of the array.
            int index = i;
            UIEventListener.Get(_coinItem[i].gameObject).onClick = (GameObject go) =>
            {
                LevelMusicManager.instance.PlayMusic(0,false,MusicTag.button);
                _equipPlace.gameObject.SetActive(true);
                if (_coinItem[index].item != null)
                {
                    _equipPlace.SetInof(_coinItem[index].item);
                }
                return;
            }; 
        }
    }
}
