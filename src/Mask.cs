/*
 * Keeps a shared mask panel at the depth of the most recently shown requesting panel, stacking the
 * requests so the mask stays active until every requester has hidden it again.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mask : MonoBehaviour 
{
    private UIPanel m_Panel;
    private List<UIPanel> m_MaskList = new List<UIPanel>();
	// Use this for initialization
	void Awake () 
    {
        m_Panel = gameObject.GetComponent<UIPanel>();
	}
	
	public void ShowMask( UIPanel panel, bool show )
    {
        if (show)
        {
            m_MaskList.Add(panel);
            m_Panel.depth = panel.depth;
            gameObject.SetActive(true);
        }
        else
        {
            // Remove drops only the first matching entry, so a panel shown twice must also be
            // hidden twice before the mask can go away.
            m_MaskList.Remove(panel);
            if (m_MaskList.Count == 0)
            {
                gameObject.SetActive(false);
            }
            else
            {
                m_Panel.depth = m_MaskList[m_MaskList.Count - 1].depth;
            }
        }
    }

    void OnDestroy()
    {
        m_MaskList.Clear();
    }
}
