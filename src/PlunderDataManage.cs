/*
 * Holds shared plunder state in a lazily created singleton: opponents, reports, the selected
 * level, page and player index, and the current report. OpenRobItem resolves which looting page
 * holds a level, records the level and item state, then shows the fight window's level view.
 * OpenRobPlane sets the UI state and reopens the level view or the report box. GetRobCount gives
 * remaining or total daily plunders for a level.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlunderDataManage
{
    public List<PlunderData> PlunderDataList = new List<PlunderData>();
    public Dictionary<ushort, SMsgS2CRobbedInfo> m_RobbedDic = new Dictionary<ushort, SMsgS2CRobbedInfo>();
    public List<SMsgS2CRobReports> _fightTaskLis = new List<SMsgS2CRobReports>();
    public SMsgS2CRoleEquipInfo _roledataInfo;
    public SMsgS2CRobReports _fightTaskData;
    public ushort _itemStateID;
    public ushort _page;
    public ushort _levelID;
    /// <summary>
    /// Set by FightLevelItem when an opponent's portrait is tapped.
    /// </summary>
    public ushort _playerIdex;
    public byte _result;
    public ushort _robItemID = 0;
    public ushort _ItmeCount = 0;
    public ushort _robTimes;
    public ushort _itemRobTimes;
	public float _isRefurbishTime;
	public ushort _RefurbishTimeCount;

    /// <summary>
    /// Set to the report id when a revenge battle is started from FightTaskItem.
    /// </summary>
    public uint _fightTaskID;
    public ushort _reports;

    private static PlunderDataManage instance = null;

    public static PlunderDataManage Instance
    {
        get {
            if (instance == null)
            {
                instance = new PlunderDataManage();
            }

            return instance;
        }
    }

    /// <summary>
    /// Null level data yields 0. usedCount sums every entry in the account's rob-count map, not
    /// just this level's.
    /// </summary>
    public ushort GetRobCount( FightChapterData levelData, bool isAll ) {
        if ( levelData == null ) {
            Debug.Log(" levelData = NULL !! ");
            return 0;
        }
        byte vip = Single<CAccountData>.Instance.m_ucVIPLevel;
        // 今天已掠夺的次数; isAll 取每天的总次数 (ArtifactLooting.txt PlunderNumber), 否则取剩余次数
        uint usedCount = 0;
        foreach( var kv in Single<CAccountData>.Instance.m_RobCountMap)
	{
            usedCount += kv.Value;
	}
        if (isAll)
        {
            return (ushort)levelData.PlunderNumber;
        }
        // Remaining is PlunderNumber − used, floored at 0: a total of 5 with counts of 2 and 1
        // gives 2, and 6 used gives 0.
        return (ushort)(usedCount < levelData.PlunderNumber ? levelData.PlunderNumber - usedCount : 0);
    }

    /// <summary>
    /// Both flags may be true, in which case both views are opened. Without a TacticWindow only the
    /// UI state changes.
    /// </summary>
    public void OpenRobPlane( bool level, bool zhanbao ) {
		Single<CUIManager>.Instance.UIState = eUIState.eUI_GodLocality;
        if (TacticWindow.Instance != null) {
            // Back from a plunder: its level's opponents again; back from a revenge: the reports.
            if (level) {
                OpenRobItem(_levelID, _robItemID);
            }
            if (zhanbao) {
                TacticWindow.Instance._fight.gameObject.SetActive(true);
                TacticWindow.Instance._fightTaskBox.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// _levelID and _itemStateID are set before _fightLevel is activated, so they are already in
    /// place when it becomes active.
    /// </summary>
    public void OpenRobItem(ushort id, ushort itemid )
    {
		Single<CUIManager>.Instance.UIState = eUIState.eUI_GodLocality;
        if (TacticWindow.Instance != null) {
            TacticWindow.Instance._fight.gameObject.SetActive(true);
            FightChapterData data = GetRobItemData(id);
            instance._levelID = id;
            Instance._itemStateID = GetRobItemIndex(data, itemid);

            Debug.Log("_levelID == " + instance._levelID + " itemid == " + itemid + "stateID = " + Instance._itemStateID);
            TacticWindow.Instance._fightLevel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Tries pages 1 and 2 in order and records the first page that has the level in _page. If
    /// neither has it, it returns null and leaves _page unchanged.
    /// </summary>
    public FightChapterData GetRobItemData( ushort id ) {
        FightChapterData data = null;
        for (ushort i = 1; i < 3; i++ ) {
            data = Single<GameConfig>.Instance.GetArtifactLootingData( i, id );
            if ( data != null ) {
                Instance._page = i;
                break;
            }
        }
        return data;
    }

    private ushort GetRobItemIndex( FightChapterData data, ushort itemid ) {
        return 0;
    }


}


/// <summary>
/// Flat copy of one plunder opponent, as displayed by FightLevelItem.
/// </summary>
public class PlunderData
{
    public byte ucLevel;
    public ushort usHeroID;
    public uint uiCharID;
    public uint uiBattleValue;
    public string PlayerName;
	public uint uiProw;

    /// <summary>
    /// Copies the opponent fields from the robbed info and takes uiProw separately; FightLevelItem
    /// later scales uiProw by EnergyRatio.
    /// </summary>
    public static PlunderData SetVoteData(SMsgS2CRobbedInfo data, uint uiProw)
    {
        PlunderData info = new PlunderData
        {
            ucLevel = data.ucLevel,
            usHeroID = data.usHeroID,
            uiCharID = data.uiCharID,
            uiBattleValue = data.uiBattleValue,
            PlayerName = data.PlayerName,
            uiProw = uiProw
        };
        return info;
    }
}
