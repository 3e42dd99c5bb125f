/*
 * Runs the story dialogue view: init hides the game HUD, stops the player and pauses the game
 * timer, and FinishStory restores the HUD and camera and fires scene trigger 1. ShowContextModel
 * swaps the speaking model under ViewRoot, either cloning the player or a cached enemy at once or
 * loading a model asynchronously, and moves ViewRoot to the left, middle or right slot. Only the
 * newest async load is kept, tracked by pendingLoader, and the weapon and wing callbacks attach
 * parts to bones of the current model.
 */
using UnityEngine;
using System;


public class stroyInfo : MonoBehaviour
{
    public GameObject ViewRoot;
    public GameObject btn_return;
    public GameObject lblRoot;
    public UILabel lbl_Desc;
    public UILabel lbl_name;
    public UILabel lbl_fullScreen;
    public GameObject fullRoot;
    public GameObject UIMask;
    public GameObject UIFullScreenMask;
    private Color RecoveryColor = new Color(0x5A / 255f, 1, 0);
    public GameObject curGO;
    private ushort storyIndex;   //剧情ID
    private ushort descIndex;
    private ushort stepIndex;    //描述ID，每个剧情中第几行描述
    private int totalIndex;       //每个剧情有几行描述
    private bool isDesc;
    private CStory m_story;
    private CActionText.ePosTpye state;//图片停靠在左，中，右
    private int HUDIndex = 0;
    private AsyncLoadGameObject pendingLoader;
    
    /// <summary>
    /// Set in Awake, so it stays null until this object has awakened.
    /// </summary>
    public static stroyInfo Instance { get; private set; }

    void Awake() 
    { 
        Instance = this;
    }

    public void init(ushort storyID)
    {
        GameWindow.Instance.ObjUI.SetActive(false);
        gameObject.SetActive(true);
        storyIndex = storyID;
        descIndex = 0;
        stepIndex = 1;

        // The player is stopped and the timer paused only when the story id is found; the HUD is
        // hidden either way.
        CStoryBase storyHead = Single<CStoryManager>.Instance.GetStory(storyID);
        if (storyHead != null)
        {
            Single<CFighterManager>.Instance.Player.JoyStop();
            Single<CFighterManager>.Instance.Player.StopAll();
            GameWindow.Instance.isPressDown = false;
            // This is a direct cast, so it throws if GetStory returns a CStoryBase that is not a
            // CStoryHead.
            Single<CStoryManager>.Instance.head = (CStoryHead)storyHead;
            if (GameWindow.Instance.gameTime != null)
                GameWindow.Instance.gameTime.Pause(true);
        }
    }

    public void FinishStory(params object[] par)
    {
        GameWindow.Instance.ObjUI.gameObject.SetActive(true);
        Single<CSceneManager>.Instance.OnSetCamera();
        GameMain.Instance.cameraState = eCameraState.eCS_Normal;
        Single<CSceneManager>.Instance.AddTrigger(1);
    }
    //更换模型
    public void ShowContextModel(UInt16 usModelID, float fModleScale, CActionText.ePosTpye posType, string Name)
    {
        // state must be set before loading because LoadRoleModel places ViewRoot from it.
        state = posType;
        LoadRoleModel(usModelID, fModleScale,Name);
    }

#region 加载模型

    private void LoadRoleModel(ushort modelID, float scale, string Name)
    {
        if (curGO != null)
        {
            // Destroyed at once so the old model never shows beside the new one; an async load
            // that is still pending is discarded when it arrives.
            UnityEngine.Object.DestroyImmediate(curGO);
            curGO = null;
        }
        // Clearing pendingLoader means any earlier async load is destroyed when it arrives, even
        // when the new model is a synchronous clone.
        pendingLoader = null;
        // Model id 0 clones the player's live object and labels it with the account nickname.
        if (modelID == 0)
        {
            if (Single<CFighterManager>.Instance.Player != null)
            {
                if (Single<CFighterManager>.Instance.Player.gameObject != null)
                {
                    GameObject newGO = GameGlobal.InstanceGameObject(Single<CFighterManager>.Instance.Player.gameObject);
                    GameMain.Instance.OnChangeModelLayer(newGO, "UIPlayer");
                    curGO = newGO;
                    newGO.transform.parent = ViewRoot.transform;
                    newGO.transform.localPosition = new Vector3(0, 0, 1000);
                    newGO.transform.localRotation = new Quaternion(0, -180, 0, 1);
                    newGO.transform.localScale = Vector3.one * scale;
                }
                lbl_name.text = Single<CAccountData>.Instance.NickName;
                
            }
        }
        else
        {
            // Enemies cached by the story manager are cloned at once; any other model is loaded by
            // "C" plus the id, so id 105 loads "C105".
            if (Single<CStoryManager>.Instance.enemyDic.InDic(modelID))
            {
                GameObject newGO = GameGlobal.InstanceGameObject(Single<CStoryManager>.Instance.enemyDic[modelID]);
                GameMain.Instance.OnChangeModelLayer(newGO, "UIPlayer");
                curGO = newGO;
                newGO.transform.parent = ViewRoot.transform;
                newGO.transform.localPosition = new Vector3(0, 0, 1000);
                newGO.transform.localRotation = new Quaternion(0, -180, 0, 1);
                newGO.transform.localScale = Vector3.one * scale;
                curGO.gameObject.SetActive(true);
            }
            else
            {
                AsyncLoadGameObject async = new AsyncLoadGameObject("C" + modelID, OnRoleModleLoadDone);
                pendingLoader = async;
                async.size = scale;
                async.vPos = new Vector3(0, 0, 1000);
                async.vRotate = new Vector3(0, -180, 0);
                async.StartLoading();
            } 
            lbl_name.text = StringX.GetStringX(Name);
            
        }
        // ViewRoot moves to x -400, 0 or 400 at y 160; any other state keeps its previous
        // position.
        switch (state)
        {
            case CActionText.ePosTpye.left:
                ViewRoot.transform.localPosition = new Vector3(-400, 160, 0);
                break;
            case CActionText.ePosTpye.right:
                ViewRoot.transform.localPosition = new Vector3(400, 160, 0);
                break;
            case CActionText.ePosTpye.mid:
                ViewRoot.transform.localPosition = new Vector3(0, 160, 0);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Unlike LoadRoleModel, this leaves curGO in place and only replaces it once the load
    /// completes.
    /// </summary>
    public void LoadEnemy(string name, float scale,Vector3 pos,Vector3 rotate)
    {
         AsyncLoadGameObject async = new AsyncLoadGameObject(name, OnRoleModleLoadDone);
         pendingLoader = async;
         async.size = scale;
         async.vPos = pos;
         async.vRotate = rotate;
         async.StartLoading();
    }

    void OnRoleModleLoadDone(GameObject GmObj, AsyncLoadGameObject loader)
    {
        // A result from any loader other than the latest one is destroyed, so a slow earlier load
        // cannot replace a newer model.
        if (loader != pendingLoader)
        {
            UnityEngine.Object.Destroy(GmObj);
            return;
        }
        curGO = GmObj;
        GmObj.transform.parent = ViewRoot.transform;
        GmObj.transform.localPosition = loader.vPos;
        GmObj.transform.localEulerAngles = loader.vRotate;
        GmObj.transform.localScale = Vector3.one * loader.size;
        GameMain.Instance.OnChangeModelLayer(curGO, "UIPlayer");
        curGO.gameObject.SetActive(true);
    }

    public void OnLoadDonePlayerRightWeapon(GameObject GmObj, AsyncLoadGameObject loader)
    {
        // The weapon and wing callbacks attach to bones of curGO, so curGO must already be set and
        // must have the Bip01 hierarchy; if a bone is missing, Find returns null and the part ends
        // up parented to the scene root.
        GameMain.Instance.OnChangeModelLayer(curGO, "UIPlayer");
        Transform tfRightHand = curGO.transform.Find("Bip01/Bip01 Prop1");
        GmObj.transform.parent = tfRightHand;
        GmObj.transform.localPosition = Vector3.zero;
        GmObj.transform.localScale = Vector3.one;
        GmObj.transform.localEulerAngles = Vector3.zero;
    }

    public void OnLoadDonePlayerLeftWeapon(GameObject GmObj, AsyncLoadGameObject loader)
    {
        GameMain.Instance.OnChangeModelLayer(curGO, "UIPlayer");
        Transform tfLeftHand = curGO.transform.Find("Bip01/Bip01 Prop2");
        GmObj.transform.parent = tfLeftHand;
        GmObj.transform.localPosition = Vector3.zero;
        GmObj.transform.localScale = Vector3.one;
        GmObj.transform.localEulerAngles = Vector3.zero;
    }

    public void OnLoadDoneWings(GameObject GmObj, AsyncLoadGameObject loader)
    {
        GameMain.Instance.OnChangeModelLayer(curGO, "UIPlayer");
        // Wings hang from the Back bone at the end of the spine chain.
        Transform tfFaZhen = curGO.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Back");
        GmObj.transform.parent = tfFaZhen;
        GmObj.transform.localPosition = Vector3.zero;
        GmObj.transform.localScale = Vector3.one;
        GmObj.transform.localEulerAngles = Vector3.zero;
    }
    #endregion
}
