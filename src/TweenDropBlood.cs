/// <summary>
/// 无双状态条的流失: 把本物体 UISlider 的值从 from 降到 to; 暂停时关掉(enabled = false)即停住
/// </summary>
public class TweenDropBlood : UITweener
{
    public float from = 1f;
    public float to = 0f;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        UISlider slider = GetComponent<UISlider>();
        if (slider != null)
        {
            slider.value = from * (1f - factor) + to * factor;
        }
    }
}
