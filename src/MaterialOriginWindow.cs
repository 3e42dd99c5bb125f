/*
 * Popup showing where a material comes from: SetUI resolves the item, builds the source list
 * through MaterialOrigin, and shows the item icon with the owned count, while the close button
 * just deactivates the window.
 */
using UnityEngine;
using System;

public class MaterialOriginWindow : BaseWindow
{
    public MaterialOrigin m_MaterialOrigin;
    public GameObject m_btnClose;
    public AwardIcon m_AwardIcon;

    void Awake()
    {
        base.Awake(true);

        UIEventListener.Get(m_btnClose).onClick = delegate(GameObject go)
        {
            //音乐
            LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
            gameObject.SetActive(false);
        };
        Instance = this;
    }

    public static MaterialOriginWindow Instance;
    #region api
    public void SetUI(UInt16 MatID)
    {
        //音乐
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);

        CItem item = Single<GameConfig>.Instance.GetItemInfo(MatID);
        if (item == null)
            return;
        // An item of type 12 displays the item named by usRWeapon instead, but the source list and
        // the count still use the original MatID.
        if (item.btType == (byte)12)
        {
            item = Single<GameConfig>.Instance.GetItemInfo(item.usRWeapon);
            if (item == null)
                return;
        }

        m_MaterialOrigin.SetUI(MatID);
        m_AwardIcon.InitICon(item, true, false, 0, Single<CAccountData>.Instance.GetItemCount(MatID) + "/9999");
    }
    #endregion
}
