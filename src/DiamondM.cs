/*
 * Shows one gem socket's tiny icon from the DiamondIcon prefab. The constructor and the GemId
 * setter both call Show, and OnEnable uses the shared IDiamond to turn gemId into a sprite name.
 */
using UnityEngine;

public class DiamondM : MBase
{
    private UISprite sptIcon;
    private IDiamond diamond;
    private ushort gemId;

    public DiamondM(ushort gemId)
    {
        diamond = BackFactory.diamond;
        this.gemId = gemId;
        resPath = "Back/Diamond/DiamondIcon";
        Show();
    }

    public ushort GemId
    {
        set
        {
            gemId = value;
            Show();
        }
    }

    protected override void InitUI()
    {
        sptIcon = m_ts.Find("Icon").GetComponent<UISprite>();
    }

    public override void OnEnable()
    {
        sptIcon.spriteName = diamond.GetTinyIconName(gemId);
    }
}
