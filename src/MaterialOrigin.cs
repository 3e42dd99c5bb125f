/*
 * Looks up its grid and "no producing" child on the first SetUI, then passes them with the
 * material id to MatOriUtility.CreateMatCell to build the source list.
 */
using UnityEngine;
using System;

public class MaterialOrigin : MonoBehaviour
{
    UIGrid m_grid;
    GameObject m_goNoProducing;

    public void SetUI(UInt16 id)
    {
        if (m_grid == null)
        {
            m_grid = MGUtility.GetCompt<UIGrid>(gameObject, "Grid");
            m_goNoProducing = MGUtility.GetObj(gameObject, "lb_NoProducing");
        }
        Single<MatOriUtility>.Instance.CreateMatCell(id, m_grid, m_goNoProducing);
    }
}
