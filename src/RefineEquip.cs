/*
 * Sets up the refine panel for one equipped item. SetInfo reads the refine info at the item's
 * ucThroughLv and shows progress as ucLoseCount over BarMax. When the bar is full, the strengthen
 * button and material bar are replaced by the refine button. It then wires the buttons and fills
 * the material bar with the required item and the owned count. _isWaitBtn is true during setup, so
 * clicks are ignored until it finishes.
 */
using UnityEngine;

/// <summary>
/// 洗练
/// </summary>
public class RefineEquip : MonoBehaviour 
{
    public GameObject _strongBtn;
    public GameObject _refineBtn;
    public GameObject[] _equipInfo;
    public ConsumeItemBar _coinItem;
    public EquipPlaceWindows _equipPlace;
    public UISprite _bar;
    public UILabel _barLabel;
    public bool _isWaitBtn;

    /// <summary>
    /// 洗练
    /// </summary>
    /// <param name="data"></param>
    /// <param name="type"></param>
    public void SetInfo(CItem data, EquipForgeType type)
    {
        _isWaitBtn = true;
        CEquipData edata = Single<CAccountData>.Instance.m_EquipArray[data.btType];
        if (edata == null)
        {
            Debug.LogError("edata == null" + data.btType);
            return;
        }
        _equipPlace.gameObject.SetActive(false);
        EquipRefineInfo equipRefineInfo = Single<GameConfig>.Instance.GetEquipRefineInfo(data.uiID, edata.ucThroughLv);
        if (equipRefineInfo == null)
        {
            Debug.LogError("equipLevelInfo == null !!" + edata.ucThroughLv);
            return;
        }
        _barLabel.gameObject.SetActive(true);
        // Example: ucLoseCount 3 and BarMax 10 give fill 0.3 and text 3/10; at 10/10 the fill
        // reaches 1 and only the refine button shows.
        _bar.fillAmount = ((float)edata.ucLoseCount / (float)equipRefineInfo.BarMax);
        _barLabel.text = edata.ucLoseCount + "/" + equipRefineInfo.BarMax;
        _strongBtn.SetActive(_bar.fillAmount < 1); 
        _coinItem.gameObject.SetActive(_bar.fillAmount < 1);
        _refineBtn.SetActive(_bar.fillAmount >= 1);

        #region 初始化按钮
        UIEventListener.Get(_strongBtn).onClick = (GameObject go) =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            if (_isWaitBtn)
            {
                return;
            }
            // An item missing from m_ItemMap counts as zero owned and gives the same message as
            // owning fewer than EachMaterials.
            if (Single<CAccountData>.Instance.m_ItemMap.ContainsKey((ushort)equipRefineInfo.needItemID))
            {
                if (Single<CAccountData>.Instance.m_ItemMap[(ushort)equipRefineInfo.needItemID] < equipRefineInfo.EachMaterials)
                {
                    MGUtility.Message(Language.Get(10925));  
                    return;
                }
            }
            else
            {
                MGUtility.Message(Language.Get(10925));  
                return;
            }
            _isWaitBtn = true;
            return;
        };
        UIEventListener.Get(_refineBtn).onClick = (GameObject go) =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            if (_isWaitBtn)
            {
                return;
            }
            _isWaitBtn = true;
            // The request carries only the slot type byte.
            CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_EQUIP_REFINE);
            msg.PushU8(data.btType);
            msg.SendMsgToServer(true, 10);
            return;
        };
        UIEventListener.Get(_coinItem.gameObject).onClick = (GameObject go) =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            // Opens the material source window for the item bound to the bar.
            _equipPlace.gameObject.SetActive(true);
            if (_coinItem.item != null)
            {
                _equipPlace.SetInof(_coinItem.item);
            }
            return;
        }; 
        #endregion
        CItem item = Single<GameConfig>.Instance.GetItemInfo((ushort)equipRefineInfo.needItemID);
        // Returning here leaves _isWaitBtn true, so the strengthen and refine buttons wired above
        // ignore clicks.
        if (item == null)
        {
            Debug.LogError("Advance Item Compose Material Error ID:" + equipRefineInfo.needItemID);
            return;
        }
        _coinItem.ConsumeItemName = StringX.GetStringX(item.sName);
        // The owned count falls back to 0 when the item is not in the map.
        if (Single<CAccountData>.Instance.m_ItemMap.ContainsKey((ushort)equipRefineInfo.needItemID))
        {
            _coinItem.InitBar(item, (uint)Single<CAccountData>.Instance.m_ItemMap[(ushort)equipRefineInfo.needItemID], equipRefineInfo.EachMaterials);
        }
        else
        {
            _coinItem.InitBar(item, 0, equipRefineInfo.EachMaterials);
        }
        _isWaitBtn = false;
    }
}
