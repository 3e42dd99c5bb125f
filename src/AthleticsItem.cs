/*
 * One row of the arena challenge list, filled either with the local player (InitPlayer) or with an
 * opponent (InitUI). The fight button first copies this row's rankIndex into
 * AthleticsWindow.Instance, then either opens the top-up hint when no attempts are left or starts
 * the match through AthleticsWindow. The show button builds a model request from the opponent
 * stored by InitUI. The pet border is looked up in OnEnable, so InitUI relies on the object having
 * been enabled first. OnDestroy detaches both button handlers and then drops the button
 * references.
 */
using UnityEngine;

public class AthleticsItem : MonoBehaviour
{
    public UISprite playIconSprite;

    public UILabel playName;

    public UILabel playLevel;

    public UILabel plyaerAttackLabel;

    public UILabel rankingLabel;

    public GameObject showButton;

    public GameObject combatButton;

    public UILabel refreshCDLabel;

    /// <summary>
    /// Found by path in OnEnable; InitUI hides it.
    /// </summary>
    private GameObject petRoot;

    private UILabel lblPetLevel;
    private UISprite sptPetIcon;
    private UISprite sptPetElement;
    private UISprite[] stars;

    /// <summary>
    /// Set by InitPlayer or InitUI and handed to AthleticsWindow on each fight click.
    /// </summary>
    private uint rankIndex;

    /// <summary>
    /// Set only by InitUI; OnShowModelEvent reads its appearance fields.
    /// </summary>
    private CArenaMember arenaMember;

    private ushort petID;
    private ElementType petType;

    void Awake()
    {
        UIEventListener.Get(combatButton).onClick = delegate(GameObject go)
        {
			// Written before the attempt check, so even a blocked click leaves the window pointing
			// at this row.
			AthleticsWindow.Instance.rankIndex = rankIndex;
            if (Single<CAccountData>.Instance.m_btArenaPlayCount == 0)
            {
                // With zero attempts the UI state is switched to top-up and the hint shown; the
                // return below keeps the match from starting.
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Topup;
                if (TopupWindow.Instance != null)
                {
                    TopupWindow.Instance.showHint(Language.Get("20327"), Single<CUIManager>.Instance.localText(1944), true);
                    // The shared cancel button's handler is replaced on each such click by one
                    // that only plays a sound and closes the top-up window.
                    UIEventListener.Get(TopupWindow.Instance.btnChildCancel).onClick = delegate (GameObject go1)
                    {
                        LevelMusicManager.instance.PlayMusic(LevelMusicManager.music.music_button, false, MusicTag.button);
                        TopupWindow.Instance.gameObject.SetActive(false);
                    };
                }
                return;
            }
            LevelMusicManager.instance.PlayMusic(LevelMusicManager.music.music_fight, false, MusicTag.button);
            AthleticsWindow.Instance.OnStartGameButtonEvent(null);
        };

        UIEventListener.Get(showButton).onClick = OnShowModelEvent;
    }

    void OnEnable()
    {
        // The path is relative to this row and is looked up again on every enable.
        petRoot = MGUtility.GetObj(gameObject, "IconFight/Sprite/PetBorder");
        sptPetIcon = MGUtility.GetCompt<UISprite>(petRoot, "PetIcon");
    }

    public void InitPlayer(uint index)
    {
        // The local player's own row never offers a fight button.
        combatButton.SetActive(false);
        rankIndex = index;
        playName.text = Single<CAccountData>.Instance.NickName;
        playLevel.text = "Lv. " + Single<CAccountData>.Instance.m_ucLevel;
        // "f0" rounds to a whole number, so 1234.6 shows as "1235".
        plyaerAttackLabel.text = Single<CAccountData>.Instance.GetCombatValue().ToString("f0");
        rankingLabel.text = index.ToString();

        CHeroInfo info = Single<GameConfig>.Instance.GetHeroInfo(Single<CAccountData>.Instance.m_usRoleID);
        // On a missing hero entry the labels are already set; only the icon stays unchanged.
        if (info == null)
        {
            Debug.LogError("Not find HeroInfo ID : " + Single<CAccountData>.Instance.m_usRoleID);
            return;
        }
        playIconSprite.atlas = IConManager.Instance.UIAtlas;
        playIconSprite.spriteName = info.PictureName;
    }

    public void InitUI(CArenaMember data)
    {
        arenaMember = data;
        rankIndex = data.index;
        // The opponent's raw name is converted with StringX and then passed through resetName
        // together with the equipment array.
        playName.text = Single<CAccountData>.Instance.resetName(data.m_EquipArray, StringX.GetStringX(data.PlayerName), false);
        plyaerAttackLabel.text = data.uiCombatValue.ToString();
        rankingLabel.text = rankIndex.ToString();
        // Unlike InitPlayer, the level is shown without the "Lv. " prefix.
        playLevel.text = data.ucLevel.ToString();

        CHeroInfo info = Single<GameConfig>.Instance.GetHeroInfo(data.usHeroID);
        if (info == null)
        {
            Debug.LogError(" HeroInfo not find Hero Id " + data.usHeroID);
        }
        else
        {
            playIconSprite.atlas = IConManager.Instance.UIAtlas;
            playIconSprite.spriteName = info.PictureName;
            // The pet border is hidden and petID reset only when the hero entry was found.
            petRoot.SetActive(false);
            petID = 0;
        }
    }

    private void OnShowModelEvent(GameObject obj)
    {
        LevelMusicManager.instance.PlayMusic(LevelMusicManager.music.music_fight, false, MusicTag.button);
        SMsgRankBase data;
        data = new SMsgRankBase();
        data.usHeroID = arenaMember.usHeroID;
        data.usFashionWeaponID = arenaMember.usWeaponID;
        data.usFashionArmorID = arenaMember.usFashionID;
        data.usFashionWingID = arenaMember.usWingsID;
        data.EquipArray = arenaMember.m_EquipArray;
        data.PlayerName = arenaMember.PlayerName;
        data.usGodID = arenaMember.usGodID;
        // The UI state changes even when PlayerModelWindow.Instance is null, in which case no
        // model is shown.
        Single<CUIManager>.Instance.UIState = eUIState.eUI_PlayerModel;
        if (PlayerModelWindow.Instance != null)
        {
            PlayerModelWindow.Instance.ShowModel(data, arenaMember);
        }
    }

    private void ClearEvent()
    {
        UIEventListener.Get(combatButton).onClick = null;
        UIEventListener.Get(showButton).onClick = null;
    }

    private void ClearReference()
    {
        combatButton = null;
        showButton = null;
    }

    void OnDestroy()
    {
        // Handlers are cleared before the references are nulled, because ClearEvent needs the
        // buttons to reach their listeners.
        ClearEvent();
        ClearReference();
    }
}
