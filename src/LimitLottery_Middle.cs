/*
 * Runs the middle section of the limited lottery window. It shows the featured pet's name, star
 * rating, draw prices and a free-draw countdown. It also shows the pet's 3D model, which a
 * dedicated camera renders into a RenderTexture displayed on a UI texture. awake() must run before
 * SetUI, because it resolves the child widgets, creates the render texture and wires the click
 * handlers. SetUI reads the lottery info from account data, restarts the countdown and starts an
 * asynchronous model load whose callback stores the pet object. Update polls the countdown each
 * frame and writes the free flag on LimitLotteryWindow, which OnBtnOneClick then reads to pick the
 * draw argument.
 */
using UnityEngine;
using System;

public class LimitLottery_Middle : MonoBehaviour
{
    private UILabel m_lbPetName;
    private GameObject m_btnOne;
    private GameObject m_btnTen;
    private UILabel m_lbFreeCountdown;
    private UILabel m_lbDiamond;
    private UILabel m_lbGold;
    private GameObject m_btnShow;
    /// <summary>
    /// Star sprites under the pet-name label, in hierarchy order, so SetUI can light the first ones
    /// by index.
    /// </summary>
    private UISprite[] m_spStar;
    private UILabel m_lbBtnOne;
    private RenderTexture m_petTexture;
    private Camera m_Camera;
    private Transform m_trCameraView;
    private GameObject m_PetObj;
    private CCalculagraph m_cdFreeTime;
    Vector3 DEFAULT_RENDERTEXTURE_SIZE = new Vector3(350, 250, 0);
    private bool m_bLoadPetFinish;
    #region [MonoBehaviour]
    public void awake()
    {
        m_lbPetName = MGUtility.GetCompt<UILabel>(gameObject, "UIStretchX/Middle/lb_PetName");
        m_btnOne = MGUtility.GetObj(gameObject, "UIStretchX/Middle/btn_One");
        m_btnTen = MGUtility.GetObj(gameObject, "UIStretchX/Middle/btn_Ten");
        m_lbFreeCountdown = MGUtility.GetCompt<UILabel>(gameObject, "UIStretchX/Middle/lb_FreeCountdown");
        m_lbDiamond = MGUtility.GetCompt<UILabel>(gameObject, "UIStretchX/Middle/lb_Diamond");
        m_lbGold = MGUtility.GetCompt<UILabel>(gameObject, "UIStretchX/Middle/lb_Gold");
        m_btnShow = MGUtility.GetObj(gameObject, "UIStretchX/Middle/btn_Show");
        // Passing true also collects inactive children, so stars that are hidden at this point are
        // still included.
        m_spStar = m_lbPetName.transform.GetComponentsInChildren<UISprite>(true);

        m_lbBtnOne = MGUtility.GetCompt<UILabel>(gameObject, "UIStretchX/Middle/btn_One/lb_One");
        m_Camera = MGUtility.GetCompt<Camera>(gameObject, "UIStretchX/Middle/Camera");
        m_trCameraView = MGUtility.GetCompt<Transform>(gameObject, "UIStretchX/Middle/CameraView");
        UITexture tex = m_trCameraView.GetComponent<UITexture>();
        // The render texture takes the UITexture widget's width and height so the pet image fills
        // the widget at its own size.
        m_petTexture = new RenderTexture(tex.width, tex.height, 10);
        // The camera's output and the widget's texture must be the same object, or the model would
        // render somewhere not shown.
        m_Camera.targetTexture = m_petTexture;
        tex.mainTexture = m_petTexture;

        UIEventListener.Get(m_btnOne).onClick = OnBtnOneClick;
        UIEventListener.Get(m_btnTen).onClick = OnBtnTenClick;
        UIEventListener.Get(m_btnShow).onClick = OnBtnShowClick;
        UIEventListener.Get(m_trCameraView.gameObject).onClick = OnPetClick;
        // Stays false until LoadDoneCallBack stores a loaded model.
        m_bLoadPetFinish = false;
    }

    int m_Count = 0;
    void Update()
    {
        // Nothing happens until RefreshFreeTime has created the countdown through SetCountdown.
        if (m_cdFreeTime != null)
        {
            if (m_cdFreeTime.RUN)
            {
                // The label and the paid state are refreshed only on frames where the countdown's
                // Update returns true, and the free flag is cleared.
                if (m_cdFreeTime.Update())
                {
                    m_lbFreeCountdown.text = m_cdFreeTime.FormatTimeDHMS();
                    m_lbBtnOne.text = Language.Get("OPEN_ONCE");
                    LimitLotteryWindow.Instance.m_bFree = false;
                    m_lbFreeCountdown.gameObject.SetActive(true);
                }
            }
            else
            {
                // Once the countdown stops running, the free draw is offered: the label is hidden
                // and the flag is set, and this repeats every frame while stopped.
                m_lbFreeCountdown.text = string.Empty;
                m_lbBtnOne.text = Language.Get("FREE_ONCE");
                LimitLotteryWindow.Instance.m_bFree = true;
                m_lbFreeCountdown.gameObject.SetActive(false);
            }
        }
    }
    void OnDisable()
    {
        // Disabling the panel drops the model, so the next SetUI loads a fresh one.
        if (m_PetObj != null)
            GameObject.DestroyImmediate(m_PetObj);
    }
    #endregion [MonoBehaviour]

    public void RefreshFreeTime()
    {
        // Adding the key first keeps the indexer read below from throwing KeyNotFoundException
        // when no timed free count was ever stored.
        if (!Single<CAccountData>.Instance.m_TotalCountMap.ContainsKey((ushort)eActionCountType.eACT_TimedLotteryFree))
        {
            Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_TimedLotteryFree] = 0;
        }
        // The stored count, cast to uint, seeds the countdown, which is passed by ref so it can be
        // created or replaced.
        MGUtility.SetCountdown((uint)Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_TimedLotteryFree], 1, ref m_cdFreeTime);
    }

    public void SetUI()
    {
        CPetInfo info = Single<GameConfig>.Instance.GetPetInfo(Single<CAccountData>.Instance.m_LimitLotteryInfo.PetId);
        // For an unknown pet id, the whole previous display stays, including the countdown and the
        // model.
        if (info == null) return;
        m_lbPetName.text = info.strPetName;
        RefreshFreeTime();
        // The diamond label shows the ten-draw price and the gold label the single-draw price.
        m_lbDiamond.text = Single<CAccountData>.Instance.m_LimitLotteryInfo.uiTenPrice.ToString();
        m_lbGold.text = Single<CAccountData>.Instance.m_LimitLotteryInfo.uiOnePrice.ToString();

        for (int i = 0; i < m_spStar.Length; ++i)
        {
            // With btQuality 3 and five star sprites, indexes 0 to 2 get "star0" and indexes 3 and
            // 4 get "star1".
            m_spStar[i].spriteName = i < info.btQuality ? "star0" : "star1";
        }
        LoadPetModel(info);
    }

    private void LoadPetModel(CPetInfo pet)
    {
        m_bLoadPetFinish = false;
        // The previous model is destroyed before the new load starts, so only one pet is ever
        // under the camera.
        if (m_PetObj != null)
            GameObject.DestroyImmediate(m_PetObj);
        // The asset name is "H" followed by the model id, so model 1023 loads "H1023"; the size
        // rides on the loader for the callback to use.
        AsyncLoadGameObject loader = new AsyncLoadGameObject("H" + pet.usModelID.ToString(), LoadDoneCallBack);
        loader.size = pet.fUISize;
        loader.StartLoading();
    }

    private void LoadDoneCallBack(GameObject GmObj, AsyncLoadGameObject loader)
    {
        // The model goes onto the UIPlayer layer, then gets the origin, a fixed rotation and a
        // uniform scale taken from the loader.
        GameMain.Instance.OnChangeModelLayer(GmObj, "UIPlayer");
        GmObj.transform.position = Vector3.zero;
        GmObj.transform.localEulerAngles = new Vector3(18, 180, -0.2f);
        GmObj.transform.localScale = Vector3.one * loader.size;
        m_PetObj = GmObj;
        m_PetObj.name = GmObj.name;
        m_bLoadPetFinish = true;
    }

    private void OnPetClick(GameObject go)
    {
        // Clicks that arrive before the model has loaded are ignored.
        if (m_PetObj == null)
            return;
        m_PetObj.animation.Play("Attack1");
        // Idle is queued after Attack1, so the pet returns to idle once the attack clip ends.
        m_PetObj.animation.PlayQueued("Idle");
    }

    private void OnBtnOneClick(GameObject go)
    {
        // Passes 0 while Update reports the free draw as available and 1 otherwise; the ten button
        // passes 10.
        if (LimitLotteryWindow.Instance.m_bFree)
            LimitLotteryWindow.Instance.OnLotteryClick(0);
        else
            LimitLotteryWindow.Instance.OnLotteryClick(1);
    }

    private void OnBtnTenClick(GameObject go)
    {
        LimitLotteryWindow.Instance.OnLotteryClick(10);
    }

    private void OnBtnShowClick(GameObject go)
    {
        // The show panel is activated before SetUI fills its grid.
        LimitLotteryWindow.Instance.m_panelShow.gameObject.SetActive(true);
        LimitLotteryWindow.Instance.m_panelShow.SetUI();
    }

    private void OnDestroy()
    {
        UIEventListener.Get(m_btnOne).onClick = null;
        UIEventListener.Get(m_btnTen).onClick = null;
        UIEventListener.Get(m_btnShow).onClick = null;
        if (m_PetObj != null)
            GameObject.DestroyImmediate(m_PetObj);
        // The render texture created in awake is destroyed here, together with the model.
        m_cdFreeTime = null;
        Array.Clear(m_spStar, 0, m_spStar.Length);
        GameObject.DestroyImmediate(m_petTexture);
    }
}
