/*
 * Shows the confirmation box for robbing one listed player: it fills award rows, shows the
 * target's name and combat value, loads the local player's fashion model, and sends the start-rob
 * request on confirm. The public _page, _levelID, _index and _awardItemList are read each time the
 * box is enabled. OnDisable empties the list and destroys the rows and cached model, so the list
 * must be filled again before the next showing.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class EnemyBox : MonoBehaviour
{
    //玩家名字
    public UILabel _playerName;
    //服务器名字
    public UILabel _serverName;
    //工会名字
    public UILabel _sociatyName;
    //战力
    public UILabel _comat;
    //扣除耐力
    public UILabel _consume;

    public GameObject _okBtn;
    public GameObject _closeBtn;

    //奖励物品列表
    public List<CItem> _awardItemList = new List<CItem>();
    public UIGrid _grid;

    /// <summary>
    /// Read in OnEnable to look up the looting data; if that lookup returns null, Init is skipped
    /// and the box stays empty.
    /// </summary>
    public ushort _levelID;
    public ushort _page;
    /// <summary>
    /// Key into PlunderDataManage.Instance.m_RobbedDic for the target's name, battle value and
    /// character ID.
    /// </summary>
    public ushort _index;

    public ushort _itemStateID;

    public GameObject cacheRoleModel;
    void Awake()
    {
        // The box starts hidden, and because Awake runs once, the button handlers are bound only
        // once rather than on every enable.
        gameObject.SetActive(false);
        BtnEvent();
    }


    void OnEnable()
    {
        _itemStateID = PlunderDataManage.Instance._itemStateID;
        Debug.Log("page = " + _page + "!!ID = " + _levelID + "!! _itemStateID = " + _itemStateID + "!! _index = " + _index);
        FightChapterData ectype = Single<GameConfig>.Instance.GetArtifactLootingData(_page, _levelID);
        if (ectype == null)
        {
            Debug.Log("data == null");
            return;
        }
        Init();
    }

    void OnDisable()
    {
        // Destroy is deferred until the end of the frame, so the child count and indices stay
        // stable while this loop walks them.
        _awardItemList.Clear();
        for (int i = 0; i < _grid.transform.childCount; i++)
        {
            Destroy(_grid.transform.GetChild(i).gameObject);
        }
        if (cacheRoleModel != null)
        {
            GameObject.Destroy(cacheRoleModel);
        }
        cacheRoleModel = null;
    }

    void BtnEvent()
    {
        IConManager.Instance.ChangeSpt("return", ref _closeBtn);
        UIEventListener.Get(_okBtn).onClick = go =>
        {
           
			LevelMusicManager.instance.PlayMusic(0,
			                                     false, MusicTag.button);
            OnStartGameButtonEvent(null);
        };
        UIEventListener.Get(_closeBtn).onClick = go =>
        {
			LevelMusicManager.instance.PlayMusic(1,
			                                     false, MusicTag.button);
			gameObject.SetActive(false);
        };
    }

    /// <summary>
    /// 开始按钮事件
    /// </summary>
    public void OnStartGameButtonEvent(GameObject go)
    {
        CMsgPacket packet = new CMsgPacket(eServerPrivate.MSG_CBMR_REQ_START_ROB_BATTLE);
        // The request carries only the character ID of the robbed entry selected by _index.
        packet.PushU32(PlunderDataManage.Instance.m_RobbedDic[_index].uiCharID);
        packet.SetMsgExtra(0);
        packet.SendMsgToServer(true, 10, null);

        FightChapterData ectype = Single<GameConfig>.Instance.GetArtifactLootingData(TacticWindow.Instance._fight.Page, PlunderDataManage.Instance._levelID);
        Single<CSceneManager>.Instance.robFightType = eRobFightType.eRob_Fight;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    void Init()
    {
        LoadRoleModel();
        // With no award items the method returns before the labels are written, so they keep
        // whatever text they held before.
        if (_awardItemList.Count <= 0)
        {
            Debug.Log("_awardItemList == null");
            return;
        }

        for (int i = 0; i < _awardItemList.Count; i++)
        {
            GameObject obj = LoadPrefab("FightAwardItem", _grid.transform);
            obj.GetComponent<FigtAwaitItem>().SetInfo(_awardItemList[i]);
			// Repositioning inside the loop re-lays the grid after each new row, so the last pass
			// leaves every row laid out.
			_grid.repositionNow = true;
			_grid.Reposition();

		}
        _playerName.text = Language.Get("20145") + PlunderDataManage.Instance.m_RobbedDic[_index].PlayerName;
        _serverName.text = string.Empty;
        _sociatyName.text = string.Empty;
        _comat.text = Language.Get("20146") + PlunderDataManage.Instance.m_RobbedDic[_index].uiBattleValue;
        _consume.text = string.Empty;
    }
    /// <summary>
    /// 加载预制体
    /// </summary>
    private GameObject LoadPrefab(string path, Transform root)
    {
        GameObject obj = null;
        if (string.IsNullOrEmpty(path))
        {
            Debug.LogError("Path is Error :" + path);
            return null;
        }
        obj = Instantiate(Resources.Load(path) as GameObject) as GameObject;
        if (obj == null)
        {
            Debug.LogError("Not Find Obj!!!");
            return null;
        }
        obj.transform.parent = root;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
        return obj;
    }

    private void LoadRoleModel()
    {
        // The skin is built from the local account's weapon, equipment and artifact, not from the
        // target's data; the wing ID is applied when its models load.
        CFashionSkin fashionSkin = Single<GameConfig>.Instance.GetFashionSkin(Single<CAccountData>.Instance.m_usFashionWeaponID, Single<CAccountData>.Instance.m_EquipArray, Single<CAccountData>.Instance.m_ArtifactId);
        if (null == fashionSkin)
        {
            return;
        }
        fashionSkin.LoadAllModel(Single<CAccountData>.Instance.m_usWingID);
    }
 
}
