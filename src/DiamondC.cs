/*
 * Looks up gem display data in GameConfig by gem ID: the full icon name, the tiny icon name, the
 * localized name and the attribute map. ID 0 is treated as an empty socket.
 */
using System.Collections.Generic;

public class DiamondC : IDiamond
{

    public string GetIconName(ushort GemId)
    {
        string name = string.Empty;
        // ID 0 is an empty socket and gets the socket background sprite. An ID missing from the
        // item table returns the still-empty name.
        if (GemId == 0)
        {
            name = "baoshi_bg";
        }
        else
        {
            CItem item = Single<GameConfig>.Instance.GetItemInfo(GemId);
            if (item == null)
            {
                return name;
            }
            name = item.PictureName;
        }
        return name;
    }

    public string GetNameByID(ushort GemId)
    {
        string name = string.Empty;
        // Both checks guard the indexer, which throws for an ID absent from m_inlayGemMap. If
        // either check fails, the result stays an empty string.
        if (GemId != 0 && Single<GameConfig>.Instance.m_inlayGemMap.ContainsKey(GemId))
        {
            name = StringX.GetStringX(Single<GameConfig>.Instance.m_inlayGemMap[GemId].IconName);
        }
        return name;
    }

    public Dictionary<eAttribute, float> GetGemAttr(ushort GemId)
    {
        Dictionary<eAttribute, float> dic = new Dictionary<eAttribute, float>();
        if (GemId != 0 && Single<GameConfig>.Instance.m_inlayGemMap.ContainsKey(GemId))
        {
            // This hands back the config's own dictionary reference, so a caller that edits it
            // edits the shared gem config. Unknown IDs get a fresh empty dictionary.
            dic = Single<GameConfig>.Instance.m_inlayGemMap[GemId].AttributesMap;
        }
        return dic;
    }

    public string GetTinyIconName(ushort GemId)
    {
        string name = string.Empty;
        if (GemId == 0)
        {
            name = "baoshi_bg";
        }
        else if (Single<GameConfig>.Instance.m_inlayGemMap.ContainsKey(GemId))
        {
            name = Single<GameConfig>.Instance.m_inlayGemMap[GemId].strTinyIcons;
        }
        return name;
    }
}
