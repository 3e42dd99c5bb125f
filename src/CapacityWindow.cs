/*
 * Drives a dungeon selection window from the shared CapacityDataManage.m_VitalInfo. On enable it
 * builds one DifficultyItem per entry and selects the first, which shows that entry's combat and
 * energy values and its reward icons. Selecting an entry stores its scene ID and combat value. The
 * start button uses these after checking remaining plays and open weekdays, and hands Enter to
 * ComparisonForce as a callback. OnDisable moves the selection marker back and destroys the
 * generated rows and icons, so each enable rebuilds from current data.
 */
using System.Collections.Generic;
using UnityEngine;

public class CapacityWindow : BaseWindow {
    public UILabel lblTitle;
    public UILabel lblDesc;

    public static CapacityWindow Instance;

    private void Awake() {
        if (lblTitle != null) {
            lblTitle.text = StringX.GetStringX(lblTitle.text);
        }
        Instance = this;
        // Calls the base window's Awake overload, then attaches button handlers once per instance;
        // content is rebuilt on every enable instead.
        Awake(false);
        BtnEvent();
    }

    private void OnEnable() {
        if (HomeWindow.Instance != null) {
            HomeWindow.Instance.InitMaskUI(-1);
        }
        Init();
    }

    private void OnDisable() {
        // The marker sits under a selected row, so it is reparented before the rows are destroyed;
        // otherwise it would be destroyed along with them.
        _selectObj.transform.parent = _viewPanel.transform;
        _selectObj.transform.localPosition = new Vector3(0, 0, 0);
        CapacityAwardIcon[] capacityAwardIcon = _awardRoot.GetComponentsInChildren<CapacityAwardIcon>(true);
        for (int i = 0; i < capacityAwardIcon.Length; i++) {
            Destroy(capacityAwardIcon[i].gameObject);
        }
        DifficultyItem[] item = _grid.GetComponentsInChildren<DifficultyItem>(true);
        for (int i = 0; i < item.Length; i++) {
            Destroy(item[i].gameObject);
        }
    }

    private void BtnEvent() {
        IConManager.Instance.ChangeSpt("return", ref _closeBtn);
        UIEventListener.Get(_closeBtn).onClick = delegate {
            gameObject.SetActive(false);
            if (HomeWindow.Instance != null) {
                HomeWindow.Instance.OpenActionLockRoot();
            }
        };
        UIEventListener.Get(_startBtn).onClick = delegate {
            // isNotTiems is set in CreatorLeve from the remaining count; when it is true, no start
            // is attempted.
            if (isNotTiems) {
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
                if (MessageWindow.Instance != null) {
                    MessageWindow.Instance.PopupMessage("没有挑战次数了！");
                }
                return;
            }
            OnStartGameButtonEvent(null);
        };
    }

    public override void OnStartGameButtonEvent(GameObject obj) {
        // A zero ID, the field's initial value before SetOnClickObj runs, blocks the start.
        if (selectSceneId == 0) {
            Debug.LogError("selectSceneId == " + selectSceneId);
            return;
        }
        CapacityData capacityData = CapacityDataManage.Instance.m_VitalInfo;
        // A null OpenDaysList means no weekday limit; otherwise the login date's DayOfWeek (Sunday
        // 0 to Saturday 6) must be listed, e.g. a Wednesday login needs 3 in the list.
        if (capacityData.OpenDaysList != null && !capacityData.OpenDaysList.Contains((byte)Single<CAccountData>.Instance.LoginDateTime.DayOfWeek)) {
            MGUtility.Message(Language.Get(20071));
            return;
        }
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        // The start message is sent only if ComparisonForce invokes the Enter callback.
        Single<GameConfig>.Instance.ComparisonForce(selectSceneId, fight, Enter);
    }

    private void Enter() {
        CMsgPacket mgPacket = new CMsgPacket(eServerPrivate.MSG_C2SV_REQ_START_CAMPAIGN);
        // The scene type travels as the message extra and the chosen scene ID as a 16-bit payload.
        mgPacket.SetMsgExtra(CapacityDataManage.Instance.m_VitalInfo.btSceneType);
        mgPacket.PushU16(selectSceneId);
        mgPacket.SendMsgToServer();
    }

    public GameObject _closeBtn;
    public GameObject _startBtn;
    public GameObject _selectObj;
    public GameObject _viewPanel;
    public UIGrid _grid;
    public UILabel _comatLabel;
    public UILabel _capacityLabel;
    public UILabel _timesLabel;
    public GameObject _awardItemPrefab;
    public Transform _awardRoot;

    /// <summary>
    /// 地下城ID
    /// </summary>
    private ushort selectSceneId;
    /// <summary>
    /// 战力
    /// </summary>
    private uint fight;
    /// <summary>
    /// 难易切换预制体
    /// </summary>
    private GameObject _difficultyItem;
    /// <summary>
    /// 挑战次数状态
    /// </summary>
    private bool isNotTiems;

    private void Init() {
        _difficultyItem = Resources.Load<GameObject>("DifficultyItem");
        CreatorLeve();
    }

    public void RefurbishInfo() {
    }

    public void CreatorLeve() {
        CapacityData vitalInfo = CapacityDataManage.Instance.m_VitalInfo;
        if (vitalInfo == null) {
            return;
        }
        lblDesc.text = StringX.GetStringX(vitalInfo.Desc);
        ushort count = Single<CAccountData>.Instance.GetEctypePlayCount(15100, false);
        // Remaining plays are ScenePayerCount minus the used count, computed in int. For example,
        // 3 allowed with 3 used gives 0, which flags no attempts and shows 0/3. A used count above
        // the limit gives a negative remainder that is also treated as none left.
        if (vitalInfo.ScenePayerCount - count > 0) {
            isNotTiems = false;
        }
        else {
            isNotTiems = true;
        }
        _timesLabel.text = "" + (vitalInfo.ScenePayerCount - count) + "/" + vitalInfo.ScenePayerCount;
        int i = 0;
        if (vitalInfo.NestDiffuseList == null) {
            Debug.LogError("NestDiffuseList == NULL");
            return;
        }
        foreach (sDiffuse sdiffuse in vitalInfo.NestDiffuseList) {
            GameObject go = Instantiate(_difficultyItem) as GameObject;
            go.transform.parent = _grid.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.GetComponent<DifficultyItem>().SetInfoCapacity(sdiffuse, SetOnClickObj);
            // Only the first row is selected automatically, which fills the labels, scene ID and
            // rewards before any click.
            if (i == 0) {
                SetOnClickObj(sdiffuse, go);
            }
            i++;
        }
        _grid.repositionNow = true;
        _grid.Reposition();
    }

    public void SetOnClickObj(sDiffuse data, GameObject obj) {
        CapacityAwardIcon[] capacityAwardIcon = _awardRoot.GetComponentsInChildren<CapacityAwardIcon>(true);
        for (int i = 0; i < capacityAwardIcon.Length; i++) {
            Destroy(capacityAwardIcon[i].gameObject);
        }
        _comatLabel.text = "" + data.SceneCombatVal;
        _capacityLabel.text = "" + data.SceneEnergyVal;
        CapacityData d = CapacityDataManage.Instance.m_VitalInfo;
        if (d == null) {
            return;
        }
        lblDesc.text = StringX.GetStringX(d.Desc);
        selectSceneId = data.usSceneId;
        fight = data.SceneCombatVal;
        _selectObj.transform.parent = obj.transform;
        _selectObj.transform.localPosition = new Vector3(0, 0, 0);
        _selectObj.gameObject.SetActive(true);
        Debug.Log("SceneId == " + selectSceneId);
        CreatorReaward(data.Rewards);
    }

    private void CreatorReaward(List<ushort> Rewards) {
        for (int i = 0; i < Rewards.Count; i++) {
            CItem item = Single<GameConfig>.Instance.GetItemInfo(Rewards[i]);
            if (item == null) {
                Debug.LogError("ItemID == " + Rewards[i]);
                // An unknown reward ID stops the loop, so icons for earlier IDs stay and later
                // ones are not created.
                return;
            }
            GameObject go = Instantiate(_awardItemPrefab) as GameObject;
            go.GetComponent<CapacityAwardIcon>().SetInfo(item);
            go.transform.parent = _awardRoot;
            // Icons are placed by hand instead of by a grid: x starts at 75 and steps by 100, so
            // the third reward sits at 275.
            go.transform.localPosition = new Vector3(75 + 100 * i, -45, 0);
            go.transform.localScale = Vector3.one;
        }
    }
}
