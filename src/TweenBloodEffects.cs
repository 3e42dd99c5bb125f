/// <summary>
/// 血条(能量条)变化效果: 把本物体 UISprite 的 fillAmount 从 from 渐变到 to
/// </summary>
public class TweenBloodEffects : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        UIBasicSprite sprite = GetComponent<UIBasicSprite>();
        if (sprite != null)
        {
            sprite.fillAmount = from * (1f - factor) + to * factor;
        }
    }
}
