/*
 * Drives the character select screen, where every playable job is shown as a 3D model with a
 * floating name label and the player either picks an existing role or names and creates a new one.
 * InitDataList merges the server's roles with a placeholder per configured job, and
 * CalculateDownload sets the expected load count. GotoGame then loads the scene, each role's
 * model, weapons, wings, effect, sound and textures asynchronously. Every finished load goes
 * through OnObjLoadDown, which drives the loading bar and, once the done count equals the total,
 * picks the first role to show. Selecting a role tweens the main camera to that role's target
 * position and plays its animation, effect and voice; Return tweens it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RoleSelectWindow : BaseWindow
{
    /// <summary>
    /// Set in Awake so other code can reach the live window; the last instance to wake wins.
    /// </summary>
    public static RoleSelectWindow Instance;
    private GameObject m_btnClose;
    private GameObject m_btnRight;
    private GameObject m_btnLeft;
    private GameObject m_btnCreate;
    private GameObject m_btnStart;
    private GameObject m_btnRandom;
    private UILabel m_lbRoleName;
    private UILabel m_lbDes;
    private GameObject m_rootHave;
    private GameObject m_rootNo;
    private UIInput m_ipName;
    private GameObject m_rootRoleItem;
    private GameObject m_btnReturn;
    private GameObject m_rootMain;
    private GameObject m_goDragMask;
    private GameObject m_goTitle;
    /// <summary>
    /// Progress counters shared by every async callback: each completion raises LoadDoneNum, and
    /// loads queued after CalculateDownload raise LoadObjTotal before they start.
    /// </summary>
    private ushort LoadDoneNum;
    private ushort LoadObjTotal;
    /// <summary>
    /// Keyed by the role's btIndex; it holds both server roles and local placeholders for jobs the
    /// account has no role in.
    /// </summary>
    private Dictionary<byte, CRoleIntroduction> m_DataDic = new Dictionary<byte, CRoleIntroduction>();
    /// <summary>
    /// Null while no role is focused (before loading ends or after Return); most handlers
    /// dereference it without checking.
    /// </summary>
    private CRoleIntroduction m_SelectInfo;
    private CRoleIntroduction m_OldInfo;
    /// <summary>
    /// Set when a create request is sent, so the following GotoGame selects the new role instead of
    /// loading the scene.
    /// </summary>
    public bool bCreateNew;
    /// <summary>
    /// Overview camera position used before any role is chosen and as the target of GoBack.
    /// </summary>
    private Vector3 m_CameraDefaultPos = new Vector3(0, 0.6f, -7);

    private void Awake()
    {
        RoleSelectWindow.Instance = this;
        base.Awake(false);

        // Finds each widget by its path under this window; the button handlers are bound right
        // after, so a wrong path fails here on first open.
        m_btnClose = MGUtility.GetObj(gameObject, "btn_Close");
        IConManager.Instance.ChangeSpt("return", ref m_btnClose);
        m_btnRight = MGUtility.GetObj(gameObject, "StretchX/btn_Right");
        m_btnLeft = MGUtility.GetObj(gameObject, "StretchX/btn_Left");
        m_btnCreate = MGUtility.GetObj(gameObject, "StretchX/root_No/btn_Create");
        m_btnStart = MGUtility.GetObj(gameObject, "StretchX/root_Have/btn_Start");
        m_btnRandom = MGUtility.GetObj(gameObject, "StretchX/root_No/btn_Random");
        m_lbRoleName = MGUtility.GetCompt<UILabel>(gameObject, "StretchX/root_Introduce/TopTitleBar/TopTitle/TopTitleNameLabel");
        m_lbDes = MGUtility.GetCompt<UILabel>(gameObject, "StretchX/root_Introduce/lb_Des");
        m_rootHave = MGUtility.GetObj(gameObject, "StretchX/root_Have");
        m_rootNo = MGUtility.GetObj(gameObject, "StretchX/root_No");
        m_ipName = MGUtility.GetCompt<UIInput>(gameObject, "StretchX/root_No/ip_Name");
        m_rootRoleItem = MGUtility.GetObj(gameObject, "StretchX_Name");
        m_btnReturn = MGUtility.GetObj(gameObject, "btn_Return");
        IConManager.Instance.ChangeSpt("return", ref m_btnReturn);
        m_rootMain = MGUtility.GetObj(gameObject, "StretchX");
        m_goDragMask = MGUtility.GetObj(gameObject, "StretchX/DragMask");
        m_goTitle = MGUtility.GetObj(gameObject, "StretchX/root_Introduce/TitleBar/Title");

        UIEventListener.Get(m_btnClose).onClick = OnBtnCloseClick;
        UIEventListener.Get(m_btnRight).onClick = OnBtnRightClick;
        UIEventListener.Get(m_btnLeft).onClick = OnBtnLeftClick;
        UIEventListener.Get(m_btnCreate).onClick = OnBtnCreateClick;
        UIEventListener.Get(m_btnStart).onClick = OnBtnStartClick;
        UIEventListener.Get(m_btnRandom).onClick = OnBtnRandomClick;
        UIEventListener.Get(m_btnReturn).onClick = OnBtnReturnClick;
        UIEventListener.Get(m_goDragMask).onDrag = OnModelDrag;

        // Stops stage audio and starts UI music only if the account's music setting is on.
        if (GameMain.Instance.GameStageAudioSourceComp.isPlaying)
        {
            GameMain.Instance.GameStageAudioSourceComp.Stop();
        }
        if (Single<CAccountData>.Instance.isSystem[(int)sysType.sysMUSIC])
        {
            GameMain.Instance.UIAudioSourceComp.Play();
        }
        Single<CUIManager>.Instance.ClearCachePopupUI();

        // Asks the server for city master data as soon as the window wakes, with a 10 second wait.
        CMsgPacket obj = new CMsgPacket(eServerPrivate.MSG_CBMR_REQ_CITYMASTER_DATA);
        obj.SendMsgToServer(true, 10f);
    }

    private void OnEnable()
    {
        // The role panel and Return button stay hidden until loading finishes and SetUI shows
        // them.
        m_rootMain.SetActive(false);
        m_btnReturn.SetActive(false);
        Camera.main.transform.eulerAngles = Vector3.zero;
    }

    private void Update()
    {
        ClickModel();
        // Pins each role's name label above its model's head by projecting through the main camera
        // to screen space and back through the UI camera. The label sits at the model position
        // raised by the CharacterController height, with z forced to 0 for the UI plane. The loop
        // stops at the first entry whose model or label is not loaded yet, so later entries wait
        // for a later frame.
        foreach (var item in m_DataDic)
        {
            if (item.Value.RoleItem == null || item.Value.ObjRoleModle == null)
            {
                break;
            }
            Vector3 screenPos = GameMain.Instance.UI_Camera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(item.Value.ObjRoleModle.transform.position + new Vector3(0, item.Value.ObjRoleModle.GetComponent<CharacterController>().height, 0)));
            item.Value.RoleItem.transform.position = new Vector3(screenPos.x, screenPos.y, 0);
        }
    }

    private void ClickModel()
    {
        // Picks a role by clicking its model, but only when NGUI reports no UI widget under the
        // cursor, so clicks on buttons never select through them.
        if (Input.GetMouseButtonDown(0))
        {
            Ray t_ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit t_hit;
            if (Physics.Raycast(t_ray, out t_hit) && UICamera.hoveredObject == null)
            {
                GameObject t_go = t_hit.collider.gameObject;
                if (t_go.layer == LayerMask.NameToLayer("Default"))
                {
                    LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
                    // Matches the hit collider's GameObject against each loaded model; a hit on
                    // anything else selects nothing.
                    foreach (KeyValuePair<byte, CRoleIntroduction> item in m_DataDic)
                    {
                        if (item.Value.ObjRoleModle == t_go)
                        {
                            SelectRole(item.Key);
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Refreshes the panel for m_SelectInfo, returning before any change if the job config is
    /// missing. A role with a nickname shows the Start group; an empty nickname shows the creation
    /// group with a fresh random name.
    /// </summary>
    private void SetUI()
    {
        CCharacterJobInfo t_jobInfo = Single<GameConfig>.Instance.GetCharacterJobInfo(m_SelectInfo.usHeroID);
        if (t_jobInfo == null)
        {
            return;
        }

        m_ipName.value = Single<GameConfig>.Instance.cname_generate.getRandomName();
        m_lbDes.text = StringX.GetStringX(t_jobInfo.Introduction);
        m_lbRoleName.text = StringX.GetStringX(t_jobInfo.Name);
        m_rootHave.SetActive(!string.IsNullOrEmpty(m_SelectInfo.NickName));
        m_rootNo.SetActive(string.IsNullOrEmpty(m_SelectInfo.NickName));
        // Edge buttons follow the job count: with 3 jobs, index 2 hides Right and index 0 hides
        // Left.
        m_btnRight.SetActive(m_SelectInfo.btIndex != Single<GameConfig>.Instance.m_CharacterJobInfoDic.Count - 1);
        m_btnLeft.SetActive(m_SelectInfo.btIndex != 0);

        m_rootMain.SetActive(true);
        m_btnClose.SetActive(false);
        m_btnReturn.SetActive(true);

        // Only the focused role's model and label stay visible while zoomed in; OnBtnReturnClick
        // shows them all again.
        foreach (KeyValuePair<byte, CRoleIntroduction> item in m_DataDic)
        {
            item.Value.ObjRoleModle.SetActive(m_SelectInfo.btIndex == item.Key);
            (item.Value.RoleItem).gameObject.SetActive(m_SelectInfo.btIndex == item.Key);
        }

        // Undoes any drag rotation from an earlier visit.
        m_SelectInfo.ObjRoleModle.transform.eulerAngles = m_SelectInfo.vRot;
    }

    /// <summary>
    /// Reselecting the current role or an index with no entry does nothing, so out-of-range indices
    /// from the arrow buttons are harmless.
    /// </summary>
    private void SelectRole(byte index)
    {
        if (m_SelectInfo != null && index == m_SelectInfo.btIndex)
        {
            return;
        }
        if (m_DataDic.ContainsKey(index) == false)
        {
            return;
        }
        m_SelectInfo = m_DataDic[index];
        SetUI();
        GoAhead();
    }

    /// <summary>
    /// Tweens the main camera to the role's target in 0.5 s. The tween calls OnSelectEffect by name
    /// on this object when it finishes, and that handler destroys the component.
    /// </summary>
    private void GoAhead()
    {
        TweenPosition t_template = Camera.main.gameObject.AddComponent<TweenPosition>();
        t_template.from = t_template.transform.position;
        t_template.to = m_SelectInfo.vTargetPos;
        t_template.duration = 0.5f;
        t_template.eventReceiver = gameObject;
        t_template.callWhenFinished = "OnSelectEffect";

    }

    /// <summary>
    /// 镜头到达目标点后回调播放动画
    /// </summary>
    private void OnSelectEffect(TweenPosition comp)
    {
        // Plays the role's showcase animation once and queues Idle to follow it.
        m_SelectInfo.ObjRoleModle.animation.Play(m_SelectInfo.strAnimationName);
        m_SelectInfo.ObjRoleModle.animation.PlayQueued("Idle");

        PlayMusic(m_SelectInfo.clip);

        // Turning the effect off and on restarts it even if it was already active.
        m_SelectInfo.goEffect.SetActive(false);
        m_SelectInfo.goEffect.SetActive(true);

        // Null when called straight from OnObjLoadDown, where the camera is snapped into place and
        // no tween exists.
        if (comp != null)
        {
            DestroyImmediate(comp);
        }
    }

    /// <summary>
    /// Plays only when the sound setting is on. It stops GameMain's audio source first so one
    /// role's voice does not overlap another.
    /// </summary>
    private void PlayMusic(AudioClip clip)
    {
        if (!Single<CAccountData>.Instance.isSystem[(int)sysType.sysSOUND])
        {
            return;
        }
        if (clip != null)
        {
            GameMain.Instance.audio.Stop();
            GameMain.Instance.audio.PlayOneShot(clip);
        }
        else
        {
            Debug.LogError("Clip is none");
        }
    }

    private void GoBackCallBack(TweenPosition comp)
    {
        DestroyImmediate(comp);
    }

    /// <summary>
    /// Same 0.5 s camera tween as GoAhead but back to the overview position, with a callback that
    /// only removes the tween.
    /// </summary>
    private void GoBack()
    {
        TweenPosition t_template = Camera.main.gameObject.AddComponent<TweenPosition>();
        t_template.from = t_template.transform.position;
        t_template.to = m_CameraDefaultPos;
        t_template.duration = 0.5f;
        t_template.eventReceiver = gameObject;
        t_template.callWhenFinished = "GoBackCallBack";
    }

    /// <summary>
    /// Remembers the last chosen role index per account in PlayerPrefs so the next visit opens on
    /// it.
    /// </summary>
    private void SetLocalData()
    {
        PlayerPrefs.SetInt(MGUtility.GetKeyForAccount(GameGlobal.LocalCharacterID), m_SelectInfo.btIndex);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Returns 0 when nothing is stored, the stored index has no entry, or that entry has no
    /// nickname (no real role). Since 0 is also a valid index, OnObjLoadDown treats 0 as "not
    /// remembered" and searches instead.
    /// </summary>
    private byte GetLocalData()
    {
        if (!PlayerPrefs.HasKey(MGUtility.GetKeyForAccount(GameGlobal.LocalCharacterID)))
        {
            return 0;
        }
        byte lastIndex = (byte)PlayerPrefs.GetInt(MGUtility.GetKeyForAccount(GameGlobal.LocalCharacterID));
        if (!m_DataDic.ContainsKey(lastIndex))
        {
            return 0;
        }
        if (string.IsNullOrEmpty(m_DataDic[lastIndex].NickName))
        {
            return 0;
        }
        return lastIndex;
    }

    /// <summary>
    /// Server roles are stored first, so a job with a real role is never overwritten by its
    /// placeholder.
    /// </summary>
    public void InitDataList(List<CRoleIntroduction> rolelist)
    {
        foreach (CRoleIntroduction item in rolelist)
        {
            m_DataDic[item.btIndex] = item;
        }

        // Builds a local placeholder from job config for each job the account has no role in. The
        // weapon id doubles as a fashion skin id whose pieces give the default weapons and armor.
        foreach (KeyValuePair<ushort, CCharacterJobInfo> item in Single<GameConfig>.Instance.m_CharacterJobInfoDic)
        {
            if (m_DataDic.ContainsKey(item.Value.btIndex))
            {
                continue;
            }

            CRoleIntroduction t_info = new CRoleIntroduction();
            t_info.btIndex = item.Value.btIndex;
            t_info.usRoleModleID = (ushort)item.Value.uiModelID;
            CFashionSkin t_fashionEquip = Single<GameConfig>.Instance.GetFashionSkin(item.Value.usWeaponId, null, 0);
            // Without that fashion skin the job gets no entry at all, so it is skipped by every
            // later loop over m_DataDic.
            if (t_fashionEquip == null)
            {
                Debug.LogError("Not find EquipID : " + item.Value.usWeaponId);
                continue;
            }
            t_info.usFashionID = item.Value.usWeaponId;
            t_info.usLWeaponID = t_fashionEquip.usFashionLWeapon;
            t_info.usRWeaponID = t_fashionEquip.usFashionRWeapon;
            t_info.usFashionArmor = t_fashionEquip.usFashionArmorID;
            t_info.heroType = item.Value.Name;
            t_info.isLocal = true;

            t_info.vPos = item.Value.vPos;
            t_info.vRot = item.Value.vRot;
            t_info.vScale = item.Value.vScale;
            t_info.vTargetPos = item.Value.vTargetPos;
            t_info.usSoundID = item.Value.usSoundID;
            t_info.strAnimationName = item.Value.strAnimationName;
            t_info.usHeroID = item.Value.usHeroID;
            m_DataDic[t_info.btIndex] = t_info;
        }
        CalculateDownload();
    }

    /// <summary>
    /// Starts the total at one unit per role and adds each role's fashion LoadCount. The loop reads
    /// keys 0..Count-1 directly, so it expects contiguous indices; a gap throws.
    /// </summary>
    private void CalculateDownload()
    {
        LoadDoneNum = 0;
        LoadObjTotal = (ushort)m_DataDic.Count;
        for (byte i = 0; i < m_DataDic.Count; i++)
        {
            CFashionSkin t_fashion = Single<GameConfig>.Instance.GetFashionSkin(m_DataDic[i].usFashionArmor, m_DataDic[i].m_EquipArray, m_DataDic[i].usGodID);
            if (t_fashion != null)
            {
                LoadObjTotal += t_fashion.LoadCount;
            }
        }
    }

    /// <summary>
    /// Runs after the server answers. A pending creation goes straight to role selection, skipping
    /// this screen's loading; otherwise the scene and models are loaded.
    /// </summary>
    public void GotoGame()
    {
        if (bCreateNew)
        {
            OnBtnStartClick(null);
            return;
        }
        StartLoadScene();
    }

    private void StartLoadScene()
    {
        GameMain.Instance.loadingWindow.OnChangeLoadProgressFloat(0, 1, false, true);
        // Counts the scene itself as one more unit of progress.
        LoadObjTotal++;
        AsyncLoadScene t_scene = new AsyncLoadScene("Scene0", OnSceneLoadDone);
        t_scene.StartLoading();
    }

    /// <summary>
    /// Models are only created after the scene exists, so they live in the loaded scene.
    /// </summary>
    private void OnSceneLoadDone(AsyncLoadScene loader)
    {
        OnObjLoadDown();
        LoadAllModel();
    }

    private void LoadAllModel()
    {
        // Starts one body model load per role, named "C" plus the armor id. A role with armor 0
        // gets no model; a missing fashion skin stops the loop for every later role.
        foreach (KeyValuePair<byte, CRoleIntroduction> item in m_DataDic)
        {
            CRoleIntroduction t_info = item.Value;
            if (t_info.usFashionArmor == 0)
            {
                continue;
            }
            CFashionSkin t_fashion = Single<GameConfig>.Instance.GetFashionSkin(t_info.usFashionArmor, t_info.m_EquipArray, t_info.usGodID);
            if (t_fashion == null)
            {
                Debug.LogError("Not find fashionSkin");
                return;
            }
            AsyncLoadModle t_model = new AsyncLoadModle("C" + t_fashion.usFashionArmorID, OnRoleModleLoadDone, item.Key, t_fashion.usTextrueArmorID);
            t_model.StartLoading();
        }
    }

    /// <summary>
    /// Places the body from the role's config, creates its floating label, then queues the role's
    /// add-ons. Progress is reported once on entry and once after queueing; an early return skips
    /// the second report.
    /// </summary>
    private void OnRoleModleLoadDone(GameObject GmObj, AsyncLoadGameObject loader)
    {
        OnObjLoadDown();
        AsyncLoadModle t_template = loader as AsyncLoadModle;

        CRoleIntroduction t_info = m_DataDic[t_template.m_btIndex];
        t_info.ObjRoleModle = GmObj;
        t_info.ObjRoleModle.transform.localScale = t_info.vScale;
        t_info.ObjRoleModle.transform.eulerAngles = t_info.vRot;
        t_info.ObjRoleModle.transform.position = t_info.vPos;

        t_info.RoleItem = (Instantiate(Resources.Load("RoleItem")) as GameObject).GetComponent<RoleItem>();
        MGUtility.Attach(m_rootRoleItem, t_info.RoleItem.gameObject);
        t_info.RoleItem.SetUI(t_info);

        CCharacterJobInfo t_jobInfo = Single<GameConfig>.Instance.GetCharacterJobInfo(t_info.usHeroID);
        if (t_jobInfo == null)
        {
            return;
        }
        // The magic circle load adjusts LoadObjTotal itself through the ref argument.
        LoadMagicArray(t_info.btMagicArrayID, t_info.ObjRoleModle);

        if (loader.usTextureID != 0)
        {
            LoadTex(GmObj.transform, FashionType.Armor, loader.usTextureID, t_template.m_btIndex);
        }

        // Left and right weapons, god models and textures do not raise LoadObjTotal here, yet each
        // completion calls OnObjLoadDown, so they must already be counted in the CalculateDownload
        // total.
        if (t_info.usLWeaponID != 0)
        {
            CFashionSkin t_fashion = Single<GameConfig>.Instance.GetFashionSkin(t_info.usFashionArmor, t_info.m_EquipArray, t_info.usGodID);
            if (t_fashion == null)
            {
                Debug.LogError("Not find fashionSkin");
                return;
            }
            AsyncLoadModle t_model = new AsyncLoadModle("W" + t_fashion.usFashionLWeapon, OnWeaponModleLoadDone, t_template.m_btIndex, t_fashion.usTextrueWeaponID);
            t_model.bIsLeft = true;
            t_model.StartLoading();
        }

        // Both weapon loads share one callback; bIsLeft tells it which hand bone to use.
        if (t_info.usRWeaponID != 0)
        {
            CFashionSkin t_fashion = Single<GameConfig>.Instance.GetFashionSkin(t_info.usFashionArmor, t_info.m_EquipArray, t_info.usGodID);
            if (t_fashion == null)
            {
                Debug.LogError("Not find fashionSkin");
                return;
            }
            AsyncLoadModle t_model = new AsyncLoadModle("W" + t_fashion.usFashionRWeapon, OnWeaponModleLoadDone, t_template.m_btIndex, t_fashion.usTextrueWeaponID);
            t_model.bIsLeft = false;
            t_model.StartLoading();
        }

        // A wing is loaded only when the wing utility maps usFashionWing to a non-zero model id,
        // and it adds its own unit to the total.
        if (Single<WingUtility>.Instance.GetModelID(t_info.usFashionWing) != 0)
        {
            CFashionSkin t_fashion = Single<GameConfig>.Instance.GetFashionSkin(t_info.usFashionArmor, t_info.m_EquipArray, t_info.usGodID);
            if (t_fashion == null)
            {
                Debug.LogError("Not find fashionSkin");
                return;
            }
            LoadObjTotal++;
            AsyncLoadModle t_model = new AsyncLoadModle("W" + Single<WingUtility>.Instance.GetModelID(t_info.usFashionWing), OnLoadDoneWings, t_template.m_btIndex, t_fashion.usTextrueWingID);
            t_model.StartLoading();
        }

        if (t_info.usGodID != 0)
        {
            ushort t_modelID = Single<GameConfig>.Instance.GetArtifactInfo(t_info.usGodID).usModelId;
            AsyncLoadModle t_model = new AsyncLoadModle("W" + t_modelID, OnLoadGod, t_template.m_btIndex, 0);
            t_model.StartLoading();
        }

        // Effect and sound each add one to LoadObjTotal before this final report, so the done
        // count cannot reach the total while they are pending.
        LoadEffect(t_jobInfo.strEffect, t_template.m_btIndex);

        LoadSound("Sound" + t_jobInfo.usSoundID + ".unity3d", t_template.m_btIndex);

        OnObjLoadDown();
    }

    /// <summary>
    /// Loads the role's voice clip; the loader carries the role index back to
    /// LoadbackgroundAudioDone.
    /// </summary>
    private void LoadSound(string name, byte index)
    {
        LoadObjTotal++;
        LoadSoundWithIndex t_template = new LoadSoundWithIndex(name, LoadbackgroundAudioDone, index);
        t_template.StartLoading();
    }

    /// <summary>
    /// Stores the clip for PlayMusic when the role is later focused.
    /// </summary>
    private void LoadbackgroundAudioDone(AudioClip clip, AsyncLoadSound loader)
    {
        LoadSoundWithIndex t_template = loader as LoadSoundWithIndex;
        CRoleIntroduction t_info = m_DataDic[t_template.m_btIndex];
        t_info.clip = clip;
        OnObjLoadDown();
    }

    private void LoadEffect(string name, byte index)
    {
        LoadObjTotal++;
        AsyncLoadModle t_model = new AsyncLoadModle(name, OnEffectLoadDone, index, 0);
        t_model.StartLoading();
    }

    /// <summary>
    /// The effect starts hidden at the role's position and is only shown by OnSelectEffect.
    /// </summary>
    private void OnEffectLoadDone(GameObject GmObj, AsyncLoadGameObject loader)
    {
        AsyncLoadModle t_template = loader as AsyncLoadModle;
        CRoleIntroduction t_info = m_DataDic[t_template.m_btIndex];

        t_info.goEffect = GmObj;
        GmObj.SetActive(false);
        GmObj.transform.position = t_info.vPos;
        GmObj.transform.eulerAngles = Vector3.zero;
        GmObj.transform.localScale = Vector3.one;
        OnObjLoadDown();
    }

    /// <summary>
    /// Attaches the god model to the "Bip01/shenbing" bone with zero local offset, rotation and
    /// unit scale.
    /// </summary>
    private void OnLoadGod(GameObject GmObj, AsyncLoadGameObject loader)
    {
        AsyncLoadModle t_template = loader as AsyncLoadModle;
        CRoleIntroduction t_info = m_DataDic[t_template.m_btIndex];

        Transform t_point = t_info.ObjRoleModle.transform.Find("Bip01/shenbing");
        GmObj.transform.parent = t_point;
        GmObj.transform.localPosition = Vector3.zero;
        GmObj.transform.localEulerAngles = Vector3.zero;
        GmObj.transform.localScale = Vector3.one;
        OnObjLoadDown();
    }

    /// <summary>
    /// Textures the wing before reparenting it to the back bone, so SetMesh searches the wing's own
    /// hierarchy.
    /// </summary>
    private void OnLoadDoneWings(GameObject GmObj, AsyncLoadGameObject loader)
    {
        AsyncLoadModle t_template = loader as AsyncLoadModle;
        CRoleIntroduction t_info = m_DataDic[t_template.m_btIndex];
        Transform t_point = t_info.ObjRoleModle.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Back");
        LoadTex(GmObj.transform, FashionType.Wings, loader.usTextureID, t_template.m_btIndex);
        GmObj.transform.parent = t_point;
        GmObj.transform.localPosition = Vector3.zero;
        GmObj.transform.localEulerAngles = Vector3.zero;
        GmObj.transform.localScale = Vector3.one;
        OnObjLoadDown();
    }

    /// <summary>
    /// Hides the model's shadow child, parents the circle to the model and names it "Magic", which
    /// OnModelDrag looks up by that name.
    /// </summary>
    private void LoadMagicArray(byte id, GameObject parent)
    {
        GameMain.Instance.LoadMagicArray(id,
            delegate(GameObject go)
            {
                if (parent.transform.Find("shadow") != null)
                {
                    parent.transform.Find("shadow").gameObject.SetActive(false);
                }
                go.transform.parent = parent.transform;
                go.transform.localPosition = Vector3.zero;
                go.name = "Magic";
                OnObjLoadDown();
            }, ref LoadObjTotal, "Default");
    }

    /// <summary>
    /// Every async load ends here. The first time the done count equals the total, the initial role
    /// is chosen: a remembered index if valid; otherwise the first index from 0 with a nickname;
    /// otherwise no role, with the camera at the overview position.
    /// </summary>
    private void OnObjLoadDown()
    {
        LoadDoneNum++;
        GameMain.Instance.loadingWindow.OnChangeLoadProgressFloat(LoadDoneNum, LoadObjTotal, true, true);

        if (LoadDoneNum == LoadObjTotal)
        {
            byte index = GetLocalData();
            // Example: stored index 2 with a nickname selects role 2; no stored index scans 0, 1,
            // 2… and picks the first existing role.
            if (index == 0)
            {
                for (byte i = 0; i < m_DataDic.Count; i++)
                {
                    if (!String.IsNullOrEmpty(m_DataDic[i].NickName))
                    {
                        m_SelectInfo = m_DataDic[i];
                        SetUI();
                        // Snaps the camera instead of tweening, so OnSelectEffect is called
                        // directly with no tween to destroy.
                        Camera.main.transform.position = m_SelectInfo.vTargetPos;
                        OnSelectEffect(null);
                        return;
                    }
                }

                Camera.main.transform.position = m_CameraDefaultPos;
                return;
            }
            if (m_DataDic.ContainsKey(index) == false)
            {
                return;
            }

            m_SelectInfo = m_DataDic[index];
            SetUI();
            Camera.main.transform.position = m_SelectInfo.vTargetPos;
            OnSelectEffect(null);
        }
    }

    /// <summary>
    /// Texture id 0 means the default texture, so nothing is loaded. The FashionType hash code is
    /// the slot in the role's mesh arrays, and index1 carries the role index to OnCreateTextrue.
    /// </summary>
    private void LoadTex(Transform ts, FashionType type, ushort textrueID, byte index)
    {
        if (textrueID == 0)
        {
            return;
        }

        SetMesh(ts, type, index);
        AsyncLoadTexture t_texture = new AsyncLoadTexture(type.GetHashCode(), "T" + textrueID + ".jpg", OnCreateTextrue);
        t_texture.index1 = index;
        t_texture.StartLoading();
    }

    /// <summary>
    /// Applies the texture to whichever renderer SetMesh recorded for that slot.
    /// </summary>
    private void OnCreateTextrue(int index, Texture2D texture, int iIndex1)
    {
        if (m_DataDic[(byte)iIndex1].mesh[index] != null)
        {
            m_DataDic[(byte)iIndex1].mesh[index].material.mainTexture = texture;
        }

        if (m_DataDic[(byte)iIndex1].skinMesh[index] != null)
        {
            m_DataDic[(byte)iIndex1].skinMesh[index].material.mainTexture = texture;
        }
        OnObjLoadDown();
    }

    /// <summary>
    /// Loads a pet model ("H" plus its model id) for the given role index and position; a missing
    /// pet config only logs.
    /// </summary>
    private void LoadPetModel(ushort petID, int index, Vector3 pos)
    {
        CPetInfo t_info = Single<GameConfig>.Instance.GetPetInfo(petID);
        if (t_info == null)
        {
            Debug.LogError("pet data is null:" + petID);
            return;
        }
        AsyncLoadPets t_pet = new AsyncLoadPets("H" + t_info.usModelID, OnLoadDonePet);
        t_pet.vPos = pos;
        t_pet.m_iIndex = index;
        t_pet.StartLoading();
    }

    private void OnLoadDonePet(GameObject GmObj, AsyncLoadGameObject loader)
    {
        // The pet is placed at the requested local position, unit scale, turned 180° around Y.
        AsyncLoadPets t_template = loader as AsyncLoadPets;
        CRoleIntroduction t_info = m_DataDic[(byte)t_template.m_iIndex];

        t_info.ObjPetModle = GmObj;
        GmObj.transform.localPosition = loader.vPos;
        GmObj.transform.localScale = Vector3.one;
        GmObj.transform.localEulerAngles = new Vector3(0f, -180f, 0f);

        OnObjLoadDown();
    }

    /// <summary>
    /// Prefers a skinned mesh anywhere under the part and falls back to a plain MeshRenderer; the
    /// one found is what OnCreateTextrue textures later.
    /// </summary>
    private void SetMesh(Transform trans, FashionType type, byte index)
    {
        int type_index = type.GetHashCode();
        SkinnedMeshRenderer t_mesh = trans.GetComponentInChildren<SkinnedMeshRenderer>();
        m_DataDic[index].skinMesh[type_index] = t_mesh;
        if (m_DataDic[index].skinMesh[type_index] == null)
        {
            MeshRenderer t_mesh2 = trans.GetComponentInChildren<MeshRenderer>();
            m_DataDic[index].mesh[type_index] = t_mesh2;
            if (m_DataDic[index].mesh[type_index] == null)
            {
                Debug.LogError("not find skinMesh and MeshRender:" + trans.name + "," + type);
                return;
            }
        }
    }

    /// <summary>
    /// Left hand uses "Bip01 Prop2" and right uses "Bip01 Prop1". The texture is bound before
    /// reparenting, so only the weapon's own renderers are searched.
    /// </summary>
    private void OnWeaponModleLoadDone(GameObject GmObj, AsyncLoadGameObject loader)
    {
        AsyncLoadModle t_template = loader as AsyncLoadModle;
        CRoleIntroduction t_info = m_DataDic[t_template.m_btIndex];
        String path;
        if (t_template.bIsLeft)
        {
            path = "Bip01/Bip01 Prop2";
        }
        else
        {
            path = "Bip01/Bip01 Prop1";
        }

        Transform t_parent = t_info.ObjRoleModle.transform.Find(path);
        LoadTex(GmObj.transform, t_template.bIsLeft ? FashionType.LWeapon : FashionType.RWeapon, loader.usTextureID, t_template.m_btIndex);

        GmObj.transform.parent = t_parent;
        GmObj.transform.localPosition = Vector3.zero;
        GmObj.transform.localScale = Vector3.one;
        GmObj.transform.localEulerAngles = Vector3.zero;

        OnObjLoadDown();

    }

    /// <summary>
    /// Turns the model around Y by -0.5° per pixel of horizontal drag, e.g. a 20 px drag turns it
    /// -10°.
    /// </summary>
    private void OnModelDrag(GameObject obj, Vector2 delta)
    {
        if (m_SelectInfo.ObjRoleModle == null)
        {
            return;
        }
        m_SelectInfo.ObjRoleModle.transform.localRotation *= Quaternion.Euler(0f, -0.5f * delta.x * 1f, 0f);
        // Resets the magic circle's world rotation after each drag so it does not turn with the
        // model.
        Transform t_magic = m_SelectInfo.ObjRoleModle.transform.Find("Magic");
        if (t_magic != null)
        {
            t_magic.rotation = Quaternion.Euler(0, 0, 0);
        }
    }

    /// <summary>
    /// Leaves the screen through GameMain and restores background music.
    /// </summary>
    private void OnBtnCloseClick(GameObject go)
    {
        GameMain.Instance.OnMessageAgainEvent(false);
        LevelMusicManager.instance.PlayBgMusic();
    }

    private void OnBtnRightClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        // Arithmetic is in byte, so 0 - 1 wraps to 255; SelectRole finds no such key and ignores
        // it.
        byte index = (byte)(m_SelectInfo.btIndex + 1);
        Single<AnimatorManager>.Instance.AnimatorPlay(m_goTitle);
        SelectRole(index);
    }

    private void OnBtnLeftClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        byte index = (byte)(m_SelectInfo.btIndex - 1);
        Single<AnimatorManager>.Instance.AnimatorPlay(m_goTitle);
        SelectRole(index);
    }

    /// <summary>
    /// Checks the name before any request: empty or containing a space shows message 2060. When
    /// SBParse returns true, message 2061 is shown and nothing is sent.
    /// </summary>
    private void OnBtnCreateClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        Single<CAccountData>.Instance.m_defaultRoleIndex = 0;
        if (m_ipName.value == string.Empty || m_ipName.value.Contains(" "))
        {
            MGUtility.Message(Single<CUIManager>.Instance.localText(2060));
            return;
        }
        String nameStr;
        if (GameMain.Instance.sb.SBParse(m_ipName.value, out nameStr))
        {
            MGUtility.Message(Single<CUIManager>.Instance.localText(2061));
            return;
        }

        // The hero id picks the job, whose weapon id is stored as the account's fashion weapon,
        // with wing and clothes reset to 0.
        CCharacterJobInfo t_info = Single<GameConfig>.Instance.GetCharacterJobInfo(m_SelectInfo.usHeroID);
        if (t_info == null)
        {
            Debug.LogError(" OnCrateRoleButtonEvent Load CharacterJobInfo Error ID:" + m_SelectInfo.usHeroID);
            return;
        }

        Single<CAccountData>.Instance.m_usFashionWeaponID = t_info.usWeaponId;
        Single<CAccountData>.Instance.m_usWingID = 0;
        Single<CAccountData>.Instance.m_usFashionClothesID = 0;
        // Set before sending, so GotoGame and OnBtnStartClick know the reply belongs to a new
        // role.
        bCreateNew = true;
        CMsgPacket obj = new CMsgPacket(eServerPrivate.MSG_CBMD_REQ_CREATEROLE);
        obj.PushU16(m_SelectInfo.usHeroID);
        obj.PushU16(t_info.usWeaponId);
        obj.PushUtf8String(nameStr);
        obj.SendMsgToServer(true, 10f);
    }

    /// <summary>
    /// For a new role the index is the last entry of CharacterIDList; otherwise it is the server
    /// index of the focused role. Either index then picks the character id that is sent.
    /// </summary>
    private void OnBtnStartClick(GameObject go)
    {
        if (bCreateNew)
        {
            Single<CAccountData>.Instance.m_defaultRoleIndex = (byte)(Single<CAccountData>.Instance.CharacterIDList.Count - 1);
        }
        else
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            Single<CAccountData>.Instance.m_defaultRoleIndex = m_SelectInfo.btSeverIndex;
        }
        // Cleared so a later Start treats the role as an existing one.
        bCreateNew = false;

        SetLocalData();
        CMsgPacket obj = new CMsgPacket(eServerPrivate.MSG_CBMD_REQ_SELECTROLE);
        obj.PushU32(Single<CAccountData>.Instance.CharacterIDList[Single<CAccountData>.Instance.m_defaultRoleIndex]);
        obj.SendMsgToServer(true, 10f);
    }

    private void OnBtnRandomClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        m_ipName.value = Single<GameConfig>.Instance.cname_generate.getRandomName();
    }

    /// <summary>
    /// Restores the model's rotation, clears the selection and tweens back. Every model and label
    /// is shown again, undoing SetUI's hiding.
    /// </summary>
    private void OnBtnReturnClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        m_SelectInfo.ObjRoleModle.transform.eulerAngles = m_SelectInfo.vRot;
        m_SelectInfo = null;
        GoBack();
        m_rootMain.SetActive(false);
        m_btnClose.SetActive(true);
        m_btnReturn.SetActive(false);
        foreach (KeyValuePair<byte, CRoleIntroduction> item in m_DataDic)
        {
            item.Value.ObjRoleModle.SetActive(true);
            (item.Value.RoleItem).gameObject.SetActive(true);
        }
    }
}
