/*
 * Tracks the characters in the main city and drives them every frame. Other players arrive through
 * CreateCityCharacter, which replaces any earlier entry with the same account ID and starts an
 * async model load. Lookups check MainRole first and then the dictionary. Update runs per frame,
 * and Clear tears everything down when the player leaves the city.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 主城里的角色: 自己(MainRole), 其他玩家, NPC 和城主, 按 uiID 存放; 每帧更新移动, 镜头, 名字和气泡.
/// </summary>
public class CCityManager
{
    public static CCityManager Instance { get { return Single<CCityManager>.Instance; } }

    public CCityCharacter MainRole;

    public Dictionary<uint, CCityCharacter> CityDictionary = new Dictionary<uint, CCityCharacter>();

    public void PushCityCharacter(CCityCharacter character)
    {
        // The indexer overwrites an existing entry with the same uiID instead of throwing.
        CityDictionary[character.uiID] = character;
    }

    public CCityCharacter GetCityCharacter(uint uiID)
    {
        // MainRole is checked first because it need not be stored in CityDictionary.
        if (MainRole != null && MainRole.uiID == uiID)
        {
            return MainRole;
        }
        CCityCharacter character;
        CityDictionary.TryGetValue(uiID, out character);
        return character;
    }

    /// <summary>
    /// 其他玩家进入视野: 建角色并加载模型(契约卡变身时为英雄模型)
    /// </summary>
    public void CreateCityCharacter(SMsgS2CEnterEyeshort info)
    {
        // The local player is already MainRole, so their own enter message is ignored.
        if (MainRole != null && info.m_uiAccountID == MainRole.uiID)
        {
            return;
        }
        CCityCharacter old;
        if (CityDictionary.TryGetValue(info.m_uiAccountID, out old))
        {
            // When the same account arrives again, its old model is cleared before the new object
            // replaces the entry.
            old.clear();
        }
        CCityCharacter character = new CCityCharacter();
        character.uiID = info.m_uiAccountID;
        character.uiCharID = info.m_uiCharID;
        character.m_stNickName = info.m_stNickName;
        character.usHeroID = info.m_usHeroID;
        character.btLevel = info.m_ucLevel;
        character.ucTitle = info.m_ucTitle;
        character.usWeaponID = info.m_usWeaponID;
        character.usWingID = info.m_usWingID;
        character.usArmorID = info.m_usFashionArmorID;
        character.StartPosition = GameGlobal.VectorXZ(info.m_fPosX, info.m_fPosY);
        character.TargetPosition = character.StartPosition;
        character.bDownloading = true;
        PushCityCharacter(character);

        // The model path is C plus the armor ID; a contract card with a config entry switches it
        // to H plus the card's model, so card model 12 gives H12.
        string path = "C" + info.m_usFashionArmorID;
        if (info.m_usContractCardID != 0)
        {
            ContractData contract = Single<GameConfig>.Instance.GetContractInfo(info.m_usContractCardID);
            if (contract != null)
            {
                path = "H" + contract.Model;
            }
        }
        CHeroInfo hero = Single<GameConfig>.Instance.GetHeroInfo(info.m_usHeroID);
        AsyncLoadGameCharacter loader = new AsyncLoadGameCharacter(path, character.LoadDoneCallBack);
        // Falls back to size 1 when the hero ID has no table entry.
        loader.size = hero != null ? hero.fSize : 1f;
        loader.Info = info;
        loader.Position = character.StartPosition;
        loader.bActive = true;
        loader.btIncreate = 0;
        loader.StartLoading();
    }

    public void Update()
    {
        if (MainRole != null)
        {
            MainRole.CameraUpdate();
            MainRole.Pathing();
            MainRole.NameUpdate();
            MainRole.BubbleUpdate();
        }
        // A foreach over a Dictionary throws if entries are added or removed during the loop, so
        // these per-character updates must not call PushCityCharacter.
        foreach (KeyValuePair<uint, CCityCharacter> pair in CityDictionary)
        {
            CCityCharacter character = pair.Value;
            // MainRole was already updated above with its own camera and pathing steps.
            if (character == MainRole)
            {
                continue;
            }
            character.MoveUpdate();
            character.NameUpdate();
            character.PlotChatUpdate();
            character.BubbleUpdate();
        }
    }

    /// <summary>
    /// 离开主城: 清掉所有角色(包括自己)的模型, 名字和宠物
    /// </summary>
    public void Clear()
    {
        foreach (KeyValuePair<uint, CCityCharacter> pair in CityDictionary)
        {
            pair.Value.clear();
        }
        CityDictionary.Clear();
        if (MainRole != null)
        {
            MainRole.clear();
            MainRole = null;
        }
    }
}
