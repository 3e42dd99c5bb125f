/*
 * Places one reward marker along a progress bar: SetUI finds the current scene's difficulty entry
 * for the index, labels it with that monster count, and sets x to count over the scene's total
 * monsters times the parent sprite's width.
 */
using System;
using UnityEngine;

public class PitfallAwardItem : MonoBehaviour
{
    private UILabel m_lbNum;

    private int m_TotalWidth;

    public PitfallAwardItem()
    {
    }

    private void Awake()
    {
        this.m_lbNum = MGUtility.GetCompt<UILabel>(base.gameObject, "lb_Num");
        this.m_TotalWidth = base.transform.parent.GetComponent<UISprite>().width;
    }

    public void SetUI(byte index)
    {
        foreach (sDiffuse current in Single<GameConfig>.Instance.m_PitfallInfo.DifficultList)
        {
            if (current.usSceneId == Single<CSceneManager>.Instance.m_SceneData.usID && current.MonsterCountDic.ContainsKey(index))
            {
                this.m_lbNum.text = string.Format(Language.Get("10722"), current.MonsterCountDic[index]);
                // Example: 30 of 120 monsters on a 400-wide bar gives x = 100.
                base.transform.localPosition = new Vector3((float)current.MonsterCountDic[index] / (float)Single<CSceneManager>.Instance.m_SceneData.TotalMonsterCount * (float)this.m_TotalWidth, 0f);
            }
        }
    }
}
