/*
 * Builds the grid of source cells for a material and decides, for each source entry, whether the
 * player can follow it. CreateMatCell reuses existing grid children, instantiates more from the
 * prefab when needed and hides the leftovers. Each cell then calls CanClick, which also sets the
 * account's ectype type and reports which requirement, if any, blocks the entry.
 */
using UnityEngine;
using System;

public enum eMatOriState
{
    can, map, level, vip,
    /// <summary>
    /// none means no level-lock data exists for the UI id; such cells stay grey, and OnBtnClick has
    /// no case for them, so clicking does nothing.
    /// </summary>
    none,
};

public class MatOriUtility
{
    private GameObject m_prefab;
    public void CreateMatCell(UInt16 id, UIGrid grid, GameObject goNoProducing)
    {
        if (m_prefab == null)
            m_prefab = Resources.Load("MatOriItem") as GameObject;

        // A material with no configured sources shows the "no producing" object instead of the
        // grid.
        if (!Single<GameConfig>.Instance.m_MaterialOriginDic.ContainsKey(id))
        {
            grid.gameObject.SetActive(false);
            goNoProducing.SetActive(true);
            return;
        }
        goNoProducing.SetActive(false);
        grid.gameObject.SetActive(true);

        SMaterialOrigin mat = Single<GameConfig>.Instance.m_MaterialOriginDic[id];
        GameObject go = null;

        for (int i = 0; i < mat.picNameList.Count; ++i)
        {
            if (grid.transform.childCount <= i)
            {
                go = UnityEngine.Object.Instantiate(m_prefab) as GameObject;
                MGUtility.Attach(grid.gameObject, go);
            }
            else
                go = grid.transform.GetChild(i).gameObject;

            MatOriItem matori = go.GetComponent<MatOriItem>();
            matori.SetUI(mat, i);
            go.SetActive(true);
        }

        // For example, 2 entries with 5 existing children leave children 2 to 4 hidden.
        for (int i = mat.picNameList.Count; i < grid.transform.childCount; ++i)
            grid.transform.GetChild(i).gameObject.SetActive(false);

        grid.Reposition();
    }

    public eMatOriState CanClick(SMaterialOrigin mat, int i, ref UInt16 need)
    {
        if ((UInt16)mat.UIList[(UInt16)i] == 8)
        {
            if ((UInt16)mat.mapList.Count == 0)
            {
                Single<CAccountData>.Instance.ectypeType = EctypeType.Elite;
                return Single<CAccountData>.Instance.IsChaoterStar(1) ? eMatOriState.can : eMatOriState.map;
            }

            Single<CAccountData>.Instance.ectypeType = EctypeType.Normal;
            byte chapter, point;
            Single<CAccountData>.Instance.GetLastPlayChapterPoint(out chapter, out point);
            // An entry is reachable when the last played chapter is past x, or equal to x with a
            // point of at least y; a last play of (3,5) against a required (3,4) gives can.
            return (chapter > mat.mapList[(UInt16)i].x ||
                (chapter == mat.mapList[(UInt16)i].x && point >= mat.mapList[(UInt16)i].y))
                ? eMatOriState.can : eMatOriState.map;
        }
        if ((UInt16)mat.UIList[(UInt16)i] == 36)
            return eMatOriState.can;

        CLevelLock cl = Single<GameConfig>.Instance.GetLevelLockInfo((UInt16)mat.UIList[(UInt16)i]);
        if (cl == null)
            return eMatOriState.none;
        // Level is checked before VIP, so a player short on both sees the level requirement.
        if (Single<CAccountData>.Instance.m_ucLevel < cl.Level)
        {
            need = cl.Level;
            return eMatOriState.level;
        }
        if (Single<CAccountData>.Instance.m_ucVIPLevel < cl.btVip)
        {
            need = cl.btVip;
            return eMatOriState.vip;
        }
        return eMatOriState.can;
    }
}
