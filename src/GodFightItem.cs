using UnityEngine;

/// <summary>
/// List row with icon, name and tips for a raid chapter.
/// </summary>
public class GodFightItem : MonoBehaviour
{
    public UISprite _icon;
    public UILabel _name;
    public UILabel _tips;

    public void SetInfo(FightChapterData data )
    {
    }
}
