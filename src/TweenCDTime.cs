using UnityEngine;

/// <summary>
/// 冷却遮罩: 把本物体 UISprite 的 fillAmount 从 from 变到 to, labelComp 显示剩余整秒(结束时清空);
/// intParamVal 供结束回调识别是哪个格子.
/// </summary>
public class TweenCDTime : UITweener
{
    public float from = 1f;
    public float to = 0f;
    public UILabel labelComp;
    public int intParamVal;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        UIBasicSprite sprite = GetComponent<UIBasicSprite>();
        if (sprite != null)
        {
            sprite.fillAmount = from * (1f - factor) + to * factor;
        }
        if (labelComp != null)
        {
            int iSecond = Mathf.CeilToInt(duration * (1f - factor));
            labelComp.text = isFinished || iSecond <= 0 ? string.Empty : iSecond.ToString();
        }
    }
}
