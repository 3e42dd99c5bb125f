/*
 * Popup listing the daily rewards of one cornucopia type. The first call loads the row template
 * and hooks the exit button, which hides the popup. Each call hides all rows, then reuses or
 * creates one row per bonus in the type's list. Rows are keyed by list position and labelled with
 * day number position plus one.
 */
using UnityEngine;
using System.Collections.Generic;

public class SevenDayCornucopiaChild : MonoBehaviour {
	
    Dictionary<int, GameObject> m_ObjDic = new Dictionary<int, GameObject>();
    public UIGrid grid;
    public GameObject btnExit;
    private GameObject m_Template;
    
    public void InitCornucopiaChild(byte type)
    {
        if (m_Template == null)
        {
            m_Template = Resources.Load("UI/Template/CornucopiaChildItem") as GameObject;
            UIEventListener.Get(btnExit).onClick = delegate(GameObject go)
            {
                LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
                gameObject.SetActive(false);
            };
        }
        // When the parent panel's Instance is null, no rows are built, but the grid is still
        // repositioned.
        if (RewardActivity_7DayCornucopia.Instance !=null)
        {
            // An unknown type logs and returns before HideDic runs, so rows from the previous call
            // stay visible.
            if (!RewardActivity_7DayCornucopia.Instance.cornucopiaBonusByTypeDic.ContainsKey(type))
            {
                Debug.LogError("no find");
                return;
            }
            List<CCornucopiaBonus> listCb = RewardActivity_7DayCornucopia.Instance.cornucopiaBonusByTypeDic[type];
            HideDic();
            for (int i = 0; i < listCb.Count;i++ )
            {
                if (m_ObjDic.ContainsKey(i))
                {
                    // Row i shows day i+1, so the first bonus in the list is day 1.
                    m_ObjDic[i].GetComponent<SevenDayCornucopiaChildItem>().InitCornucopiaChild(i+1,listCb[i]);
                    m_ObjDic[i].SetActive(true);
                }
                else
                {
                    GameObject Go = Object.Instantiate(m_Template) as GameObject;
                    Go.GetComponent<SevenDayCornucopiaChildItem>().InitCornucopiaChild(i + 1, listCb[i]);
                    MGUtility.Attach(grid.gameObject, Go);
                    m_ObjDic.Add(i, Go);
                }
            }
        }
        grid.repositionNow = true;
    }
    private void HideDic() 
    {
        foreach (var pair in m_ObjDic)
        {
            pair.Value.SetActive(false);
        }
    }
    void OnDestroy()
    {
        UIEventListener.Get(btnExit).onClick = null;
        m_Template = null;
        foreach (var pair in m_ObjDic)
        {
            Object.Destroy(pair.Value.gameObject);
        }
        m_ObjDic.Clear();
    }
}
