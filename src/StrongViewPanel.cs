/*
 * Sets up the first three StrongBtnItem entries, giving each its index cast to StrongBtnType, so
 * strongBtn needs at least three elements.
 */
using UnityEngine;
using System;

public class StrongViewPanel : MonoBehaviour
{
    public GameObject[] IconBtn;
    public StrongBtnItem[] strongBtn;
    private int[] Index;

    void Awake()
    {
        
    }

	public void SetInfo() {
		for (int i = 0; i < 3; i++) {
			strongBtn[i].SetInfo((StrongBtnType)i);
		}
	}
    #region 按钮事件
    void SetBtnEvent(int id)
    {
        
    }

    #endregion
}
