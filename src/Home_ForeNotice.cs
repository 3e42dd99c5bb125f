/*
 * Shows the next locked feature the account will reach. SetUI picks the first GameConfig
 * fore-notice entry, in the dictionary's enumeration order, whose level key is above the account
 * level. It fills the name, level and icon from that feature's lock info, and runs each time the
 * object is enabled.
 */
using UnityEngine;

public class Home_ForeNotice : MonoBehaviour
{
    public static Home_ForeNotice Instance;
    public UILabel m_lbName;
    public UILabel m_lbLevel;
    public UISprite m_spIcon;

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        SetUI();
    }

    public void SetUI()
    {
        CForeNoticeInfo v = null;
        foreach (var item in Single<GameConfig>.Instance.m_ForeNoticeDic)
        {
            if (item.Key > Single<CAccountData>.Instance.m_ucLevel)
            {
                v = item.Value;
                break;
            }
        }
        // If no entry is above the account level, the whole notice is hidden.
        if (v == null)
        {
            gameObject.SetActive(false);
            return;
        }
        CLevelLock levelLock = Single<GameConfig>.Instance.GetLevelLockInfo(v.usUIID);
        // When the lock info is missing, the labels keep whatever they showed before and the
        // object stays active.
        if (levelLock == null)
            return;
        m_lbName.text = StringX.GetStringX(levelLock.Desc);
        m_lbLevel.text = string.Format(Language.Get("20195"), v.btLevel);

        m_spIcon.spriteName = levelLock.Pictrue;
    }
}

public class CForeNoticeInfo
{
    public byte btLevel;
    public ushort usUIID;
}
