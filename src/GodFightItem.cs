/*
 * Fills one artifact-plunder level entry. It looks up the level id of the given chapter data in
 * the current page's looting table, shows the equipped artifact's icon, and shows the remaining
 * and total daily plunder counts.
 */
using System.Collections.Generic;
using UnityEngine;

public class GodFightItem : MonoBehaviour
{
    public UISprite _icon;
    public UILabel _name;
    public UILabel _tips;

    public void SetInfo(FightChapterData data )
    {
        ushort usLevelID = 0;
        // Scans the looting table for the fight window's current page for the entry equal to data.
        // If none matches, usLevelID stays 0; if several match, the last one wins.
        foreach (KeyValuePair<ushort, FightChapterData> kv in Single<GameConfig>.Instance.GetArtifactLootingDic(TacticWindow.Instance._fight.Page))
        {
            if (kv.Value == data)
            {
                usLevelID = kv.Key;
            }
        }
        // 图标为使用中的神器, 名字为关卡, 提示为剩余掠夺次数; 点击打开该关卡的对手 (FightLevel)
        CArtifactInfo artifactInfo = Single<GameConfig>.Instance.GetArtifactInfo(Single<CAccountData>.Instance.m_ArtifactId);
        if (artifactInfo != null)
        {
            _icon.spriteName = artifactInfo.strIcon;
        }
        _name.text = string.Format(Language.Get("15002"), usLevelID);
        // Uses GetRobCount for both numbers, so a total of 5 with 2 plunders already used shows
        // "3/5".
        _tips.text = Language.Get("20313") + PlunderDataManage.Instance.GetRobCount(data, false) + "/" + PlunderDataManage.Instance.GetRobCount(data, true);
        UIEventListener.Get(_icon.gameObject).onClick = go =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            PlunderDataManage.Instance.OpenRobItem(usLevelID, Single<CAccountData>.Instance.m_ArtifactId);
        };
    }
}
