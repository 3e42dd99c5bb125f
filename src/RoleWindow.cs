/*
 * A role screen with a row of tab buttons, one for each eBtn value, that open equipment, bag,
 * blood, wing and fashion sub-windows. Awake binds each button to OnClickBtn and the close button
 * to OnClickClose. OnEnable clears the current tab and refreshes the red dots. OnClickBtn checks
 * the level requirement, hides the previous sub-window held in prev, switches the UI state and
 * updates the button sprites. Closing reloads the main role model, hides prev and the window, and
 * asks HomeWindow to refresh the equipment dot.
 */
using System;
using UnityEngine;

public class RoleWindow : BaseWindow
{
    public GameObject close;

    /// <summary>
    /// Indexed by eBtn, so the array needs at least as many entries as the tabs shown.
    /// </summary>
    public UISprite[] Btns;

    public static RoleWindow Instance { get; private set; }

    private UIPanel panel;

    private GameObject prev;


    public enum eBtn
    {
        Equip = 0,

        Back,

        Blood,

        Wing,

        Fashion,

        Max
    }
    /// <summary>
    /// The selected tab. eBtn.Max means no tab is selected.
    /// </summary>
    private eBtn curBtn;


    private void Awake()
    {
        Instance = this;
        base.Awake(false);

        for (int i = 0; i < Btns.Length; i++) 
        {
            // The copy gives each lambda its own index. Capturing i directly would make every
            // button report the final loop value.
            int value = i;
            UIEventListener.Get(Btns[i].gameObject).onClick = (go) =>
            {
                OnClickBtn((eBtn)value);
            };
        }

        IConManager.Instance.ChangeSpt("return", ref close);
        UIEventListener.Get(close).onClick = OnClickClose;

        panel = this.gameObject.GetComponent<UIPanel>();
    }

    private void OnEnable()
    {
        // Setting curBtn to Max means a later click on any tab, even the last one used, is not
        // ignored as a repeat.
        curBtn = eBtn.Max;
        for (int i = 0; i < Btns.Length; i++)
        {
            Btns[i].spriteName = "jszh_anniu1";
        }

        // The loop starts at 1, so the Equip button's red dot is not refreshed here.
        for (int i = 1; i < (int)eBtn.Max; i++)
        {
            HomeWindow.Instance.ShowRedPoint(IsMeet((RoleWindow.eBtn)i), new GameObject[] { Btns[i].gameObject });
        }
    }

    // 判断个按钮是否有红点
    private bool IsMeet(eBtn type)
    {

        switch (type)
        {
            case eBtn.Equip:
                {
                    // Equip is the only case that builds its own check. The rest ask HomeWindow,
                    // and Back never shows a dot.
                    return new EquipRed().IsMeet();
                }
            case eBtn.Back:
                {
                    return false;
                }
            case eBtn.Blood:
                {
                    return HomeWindow.Instance.RefreshBloodRed();

                }
            case eBtn.Wing:
                {
                    return HomeWindow.Instance.ShowWingRed();
                }
            case eBtn.Fashion:
                {
                    return HomeWindow.Instance.OnRefreshFashion();

                }
            default:
                Debug.Log("ERROR");
                return false;
        }
    }

    private void OnClickClose(GameObject go)
    {
        // Takes the role's current position before clearing it, so the player is reloaded in the
        // same place.
        if (Single<CCityManager>.Instance.MainRole != null)
        {
            Vector3 v3 = Single<CCityManager>.Instance.MainRole.gameObject.transform.position;
            Single<CCityManager>.Instance.MainRole.clear();
            Single<SceneManagerX>.Instance.LoadPlayer(v3);
        }

        if (prev != null)
        {
            prev.SetActive(false);
        }

        this.gameObject.SetActive(false);
        if (null != HomeWindow.Instance)
        {
            HomeWindow.Instance.OnBackEquipRedPoint();
        }
    }

    private void HideObj()
    {
        if (prev != null)
        {
            prev.SetActive(false);
        }
    }

    public void OnClickBtn(eBtn type)
    {
        // A repeated click on the selected tab returns before playing the sound.
        if (curBtn == type)
        {
            return;
        }

        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
        switch (type)
        {
            case eBtn.Equip:
                {
                    //装备培养 所需等级
                    if (Single<CAccountData>.Instance.m_ucLevel < Single<GameConfig>.Instance.GetLockLevel(87))
                    {
                        MGUtility.Message(Single<CUIManager>.Instance.localText(1423, Single<GameConfig>.Instance.GetLockLevel(87)));
                        return;
                    }
                    // The old sub-window is hidden before the UI state changes, and prev is then
                    // pointed at the window for the new tab so the next switch or close can hide
                    // it.
                    HideObj();
                    Single<CUIManager>.Instance.UIState = eUIState.eUI_Equip;
                    prev = UI_Back.Instance.gameObject;

                }
                break;
            case eBtn.Back:
                {
                    if (Single<CAccountData>.Instance.m_ucLevel < Single<GameConfig>.Instance.GetLockLevel(13))
                    {
                        MGUtility.Message(Single<CUIManager>.Instance.localText(1423, Single<GameConfig>.Instance.GetLockLevel(13)));
                        return;
                    }

                    HideObj();
                    Single<CUIManager>.Instance.UIState = eUIState.eUI_Package;
                    prev = PackageWindow.Instance.gameObject;

                }
                break;
            case eBtn.Blood:
                {
                    if (Single<CAccountData>.Instance.m_ucLevel < Single<GameConfig>.Instance.GetLockLevel(86))
                    {
                        MGUtility.Message(Single<CUIManager>.Instance.localText(1423, Single<GameConfig>.Instance.GetLockLevel(86)));
                        return;
                    }

                    HideObj();
                    Single<CUIManager>.Instance.UIState = eUIState.eUI_Blood;
                    prev = UI_TendonAndVessel.Instance.gameObject;

                }
                break;
            case eBtn.Wing:
                {
                    if (Single<CAccountData>.Instance.m_ucLevel < Single<GameConfig>.Instance.GetLockLevel(83))
                    {
                        MGUtility.Message(Single<CUIManager>.Instance.localText(1423, Single<GameConfig>.Instance.GetLockLevel(83)));
                        return;
                    }

                    HideObj();
                    Single<CUIManager>.Instance.UIState = eUIState.eUI_Wing;
                    prev = WingWindow.Instance.gameObject;

                }
                break;
            case eBtn.Fashion:
                {

                    if (Single<CAccountData>.Instance.m_ucLevel < Single<GameConfig>.Instance.GetLockLevel(39))
                    {
                        MGUtility.Message(Single<CUIManager>.Instance.localText(1423, Single<GameConfig>.Instance.GetLockLevel(39)));
                        return;
                    }

                    HideObj();
                    Single<CUIManager>.Instance.UIState = eUIState.eUI_Fashion;
                    prev = FashionWindow.Instance.gameObject;
                    FashionWindow.Instance.ShowNormal();

                }
                break;
            default:
                {
                }
                break;
        }

        // The old button's sprite is restored only when a tab was selected, because Max is not a
        // valid button index.
        if (curBtn != eBtn.Max)
        {
            Btns[(byte)curBtn].spriteName = "jszh_anniu1";
        }

        curBtn = type;
        // Opening a tab clears its red dot and highlights it. The panel depth is then taken from
        // the UI manager's current depth.
        HomeWindow.Instance.ShowRedPoint(false, new GameObject[] { Btns[(int)curBtn].gameObject });
        Btns[(byte)curBtn].spriteName = "jszh_anniu2";
        panel.depth = Single<CUIManager>.Instance.m_depth;
    }
}
