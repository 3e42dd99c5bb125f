/*
 * Shows another player's name, and for arena opponents also their level and combat value. It then
 * loads that player's appearance from the fashion skin built from the weapon fashion, equipment
 * and god ID; the wing ID is applied separately when loading.
 */
using UnityEngine;

/// <summary>
/// 查看其他玩家的3D模型：名字、等级、战力，按其时装、装备和神器加载外观
/// </summary>
public class PlayerModelWindow : BaseWindow
{
    public static PlayerModelWindow Instance
    {
        get;
        private set;
    }

    public UILabel lbl_name;
    public UILabel lbl_level;
    public UILabel lbl_combat;
    public GameObject btn_close;

    void Awake()
    {
        Instance = this;
        base.Awake(false);
        UIEventListener.Get(btn_close).onClick = OnCloseButtonClick;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// member 为竞技场对手时显示其等级和战力
    /// </summary>
    public void ShowModel(SMsgRankBase data, CArenaMember member = null)
    {
        lbl_name.text = data.PlayerName;
        // The level and combat labels are hidden when no member is given, so a ranking entry shows
        // only the name.
        lbl_level.gameObject.SetActive(member != null);
        lbl_combat.gameObject.SetActive(member != null);
        if (member != null)
        {
            lbl_level.text = member.ucLevel.ToString();
            lbl_combat.text = member.uiCombatValue.ToString();
        }
        CFashionSkin fashionSkin = Single<GameConfig>.Instance.GetFashionSkin(data.usFashionWeaponID, data.EquipArray, data.usGodID);
        // Without a matching fashion skin, no model is loaded.
        if (fashionSkin == null)
        {
            return;
        }
        fashionSkin.LoadAllModel(data.usFashionWingID);
    }

    private void OnCloseButtonClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
        gameObject.SetActive(false);
    }
}
