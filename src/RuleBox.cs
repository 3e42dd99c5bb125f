/*
 * Rule panel that starts hidden, shows localized rule text 2240 on each enable, and on close hides
 * itself and calls TacticWindow.SetEffect(true).
 */
using System;
using UnityEngine;

public class RuleBox : MonoBehaviour
{
    //关闭按钮
    public GameObject _closeBtn;
    //文本
    public UILabel _tipsLabel;


    void Awake()
    {
        gameObject.SetActive(false);
    }
    void OnEnable()
    {
        IConManager.Instance.ChangeSpt("return", ref _closeBtn);
        _tipsLabel.text = Single<CUIManager>.Instance.localText(2240);
        UIEventListener.Get(_closeBtn).onClick = go =>
        {
            gameObject.SetActive(false);
            TacticWindow.Instance.SetEffect(true);
        };
    }
}
