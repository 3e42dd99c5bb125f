/*
 * Shows one damage ranking row: the player name, the rank, a badge for the top three, and an
 * alternating row tint. It also shows the player's damage as a percentage of the world boss's max
 * health at the current demon level, looked up from the scene and monster config.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DemonHurtRankItem : MonoBehaviour {

    public UILabel _nameLabel;
    public UILabel _rankLabel;
    public UILabel _hurtLabel;
    public UISprite _firstIcon;

    public void SetInfo(SMsgS2CRobbedInfo data, int rank) {
        _nameLabel.text = data.PlayerName;
        _rankLabel.text = string.Empty + rank;
        _firstIcon.gameObject.SetActive(rank <=3);
        // The sprite name is set for every rank but is only visible for ranks 1 to 3.
        _firstIcon.spriteName = "paihang_" + rank;
        // Even ranks get a pale blue tint and odd ranks white, which stripes the list.
        if(rank % 2 == 0) {
            gameObject.GetComponent<UISprite>().color = new Color(0.85f, 0.87f, 0.96f, 1);
        }
        else {
            gameObject.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f, 1);
        }

        SetDps(data.uiBattleValue);
    }

    void SetDps(uint hurt) {
        if (Single<GameConfig>.Instance.m_worldBoss == null) {
            Debug.LogError("Single<GameConfig>.Instance.m_worldBoss == null");
            return;
        }
        uint MonsterID = Single<GameConfig>.Instance.m_worldBoss.m_worldBossID;
        CSceneData scenedata = Single<GameConfig>.Instance.GetSceneInfo(Single<GameConfig>.Instance.m_worldBoss.m_usSceneID);
        if (scenedata == null) {
            Debug.LogError("SceneData == null " + Single<GameConfig>.Instance.m_worldBoss.m_usSceneID);
            return;
        }
        // Max health comes from the monster's attribute set looked up for DemonLevel, so the
        // percentage uses the same level as the reward tiers.
        Dictionary<eAttribute, float> dicMonAtt = Single<GameConfig>.Instance.GetMonsterAttribute(Single<GameConfig>.Instance.GetMonsterInfo(MonsterID).btAttribute,LimitActivityManage.Instance.DemonLevel);
        if (dicMonAtt == null) {
            Debug.LogError("dicMonAtt == null " + MonsterID);
            return;
        }
        uint MaxHp = (uint)dicMonAtt[eAttribute.eAT_MaxHealthPoint];
        // For example, 1500 damage against 6000 max health gives 25, while 7000 gives about 116.67
        // and is capped to 100. Rounding keeps two decimals, so 33.3333 shows as 33.33%.
        float hurtPercent = (float)hurt / (float)MaxHp *100.0f;
        hurtPercent = hurtPercent > 100.0f ? 100.0f : hurtPercent;
        _hurtLabel.text = string.Empty + System.Math.Round(hurtPercent, 2) + "%";
    } 
}
