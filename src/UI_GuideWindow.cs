/*
 * Unity component that draws the guide steps NoviceGuide passes in, plus the hint arrows that
 * start unconstrained guides. Init chooses per step: keep or stop flags reset the display (stop
 * also saves and closes the guide), and a step with neither path nor text advances at once. A
 * text-only step shows the full-screen panel, while a step with a path lifts that button into an
 * overlay with an arrow and a text box. Clicking through calls StepEvent, which restores the
 * button with Reset and asks NoviceGuide for the next step. Hint arrows are tracked in
 * warningList, eventDic and nameDic until clicked or cleared by ClearAll.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


public class UI_GuideWindow : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so callers must null-check it.
    /// </summary>
    public static UI_GuideWindow Instance
    {
        get;
        private set;
    }

    /// <summary>
    /// Caches child objects found by fixed paths under this object; the later methods expect every
    /// path to resolve.
    /// </summary>
    private void Awake()
    {
        UI_GuideWindow.Instance = this;
        this.obj = base.gameObject;
        this.mask = MGUtility.GetObj(this.obj, "Vacant/UIStretch/MaskUI");
        this.fullBg = MGUtility.GetObj(this.obj, "full/UIStretch/Bg");
        this.fullRoot = MGUtility.GetObj(this.obj, "full");
        this.vacantBg = MGUtility.GetObj(this.obj, "Vacant");
        this.vacantRoot = MGUtility.GetObj(this.obj, "Vacant/UIStretch/go");
        this.setPar = MGUtility.GetCompt<Transform>(this.obj, "Vacant/UIStretch");
        this.arrow = MGUtility.GetCompt<Transform>(this.obj, "Vacant/UIStretch/go/Arrow");
        this.lblFull = MGUtility.GetCompt<UILabel>(this.obj, "full/UIStretch/Bg/Label");
        this.sptBg = MGUtility.GetCompt<UISprite>(this.obj, "Vacant/UIStretch/go/TestBg");
        this.lblVacant = MGUtility.GetCompt<UILabel>(this.obj, "Vacant/UIStretch/go/TestBg/Label");
    }

    private void OnDestroy()
    {
        UI_GuideWindow.Instance = null;
    }

    /// <summary>
    /// Order matters: keep and stop are tested before content. Stop saves and closes the guide from
    /// here, without going through OnClickStep. A step with neither path nor text goes straight to
    /// StepEvent, which asks NoviceGuide for the next step and so re-enters Init; a run of such
    /// steps is passed in one call.
    /// </summary>
    internal void Init(CGuideStep cGuideStep, ushort guideId)
    {
        this.guideStep = cGuideStep;
        if (this.guideStep.keep)
        {
            this.Reset();
            return;
        }
        if (this.guideStep.stop)
        {
            this.Reset();
            Single<CAccountData>.Instance.SaveGuide(guideId);
            Single<NoviceGuide>.Instance.CloseGuide();
            return;
        }
        if (string.IsNullOrEmpty(cGuideStep.btnName) && string.IsNullOrEmpty(cGuideStep.text))
        {
            this.StepEvent();
            return;
        }
        this.Reset();
        if (string.IsNullOrEmpty(cGuideStep.btnName))
        {
            this.Full();
            return;
        }
        this.Vacant();
    }

    /// <summary>
    /// Line breaks are turned back into the two-character backslash-n form before
    /// StringX.GetStringX and restored afterwards. The background's onClick is assigned, not added,
    /// inside a callback scheduled through CTimeDelayerManager. A click therefore cannot advance
    /// the step before that callback runs, and repeated steps do not stack handlers.
    /// </summary>
    private void Full()
    {
        this.fullRoot.gameObject.SetActive(true);
        this.lblFull.text = StringX.GetStringX(this.guideStep.text.Replace("\n", "\\n")).Replace("\\n", "\n");
        Time.timeScale = this.guideStep.timeScale;
        Single<CTimeDelayerManager>.Instance.SetTimeDelayer(0.8f, delegate (object[] obj)
        {
            UIEventListener.Get(this.fullBg).onClick = new UIEventListener.VoidDelegate(this.OnClickNext);
        }, 1, false, true, new object[0]);
    }

    private void Vacant()
    {
        this.tempObj1 = null;
        this.vacantRoot.gameObject.SetActive(false);
        // When the path does not resolve, only an error is logged: nothing is shown, no handler is
        // attached, and this window does not advance the step.
        this.tempObj = GameObject.Find(this.guideStep.btnName);
        if (this.tempObj == null)
        {
            Debug.LogError("Not find :" + this.guideStep.btnName);
            return;
        }
        // If the target sits in a UIGrid, a copy is placed at its sibling index, so the grid keeps
        // the slot filled while the original is moved into the overlay. idx keeps that index for
        // Reset.
        UIGrid component = this.tempObj.transform.parent.GetComponent<UIGrid>();
        if (component != null)
        {
            this.tempObj1 = (UnityEngine.Object.Instantiate(this.tempObj) as GameObject);
            this.idx = component.GetIndex(this.tempObj.transform);
            this.tempObj1.transform.parent = component.transform;
            this.tempObj1.transform.localPosition = this.tempObj.transform.localPosition;
            this.tempObj1.transform.localScale = this.tempObj.transform.localScale;
            this.tempObj1.transform.SetSiblingIndex(this.idx);
        }
        Time.timeScale = this.guideStep.timeScale;
        this.lblVacant.text = StringX.GetStringX(this.guideStep.text);
        this.sptBg.height = this.lblVacant.height + 40;
        // The original parent, position and scale are saved here so Reset can put the target back.
        this.oldTargetPar = this.tempObj.transform.parent;
        this.oldPos = this.tempObj.transform.localPosition;
        this.oldScale = this.tempObj.transform.localScale;
        this.tempObj.transform.parent = this.vacantRoot.transform;
        this.tempObj.transform.localScale = Vector3.one;
        this.arrow.transform.SetParent(this.tempObj.transform);
        this.sptBg.transform.SetParent(this.tempObj.transform);
        this.arrow.localScale = Vector3.one;
        this.arrow.localPosition = Vector3.zero;
        if (component != null)
        {
            component.Reposition();
        }
        // Click adds an onClick handler, which Reset removes; Press adds an onPress handler, which
        // OnPressNext removes on the first press. Other touch types attach nothing.
        eTouchType eTouchType = this.guideStep.touchType;
        switch (eTouchType)
        {
            case eTouchType.Click:
                UIEventListener.Get(this.tempObj).onClick += new UIEventListener.VoidDelegate(this.OnClickNext);
                break;
            case eTouchType.Press:
                UIEventListener.Get(this.tempObj).onPress += new UIEventListener.BoolDelegate(this.OnPressNext);
                break;
        }
        this.vacantRoot.gameObject.SetActive(true);
        // Places the overlay panel one depth above this window's own panel.
        this.vacantBg.GetComponent<UIPanel>().depth = this.obj.GetComponent<UIPanel>().depth + 1;
        vacantBg.GetComponent<UIPanel>().sortingOrder = 1;
        // The text box is offset from the target by 135 above or below, or 225 left or right; an
        // unlisted arrow type leaves its position unchanged.
        eArrowType eArrowType = guideStep.arrowType;
        switch (eArrowType)
        {
            case eArrowType.eAT_UP:
                this.sptBg.transform.localPosition = new Vector3(0f, 135f, 0f);
                break;
            case eArrowType.eAT_Down:
                this.sptBg.transform.localPosition = new Vector3(0f, -135f, 0f);
                break;
            case eArrowType.eAT_Left:
                this.sptBg.transform.localPosition = new Vector3(-225f, 0f, 0f);
                break;
            case eArrowType.eAT_Right:
                this.sptBg.transform.localPosition = new Vector3(225f, 0f, 0f);
                break;
        }
        this.sptBg.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Unlike Reset, this destroys the lifted target instead of returning it to its old parent, and
    /// it leaves the target's handlers alone.
    /// </summary>
    public void DestoryObj()
    {
        if (this.tempObj != null)
        {
            this.vacantRoot.transform.SetParent(this.setPar.transform);
            this.arrow.transform.SetParent(this.vacantRoot.transform);
            this.sptBg.transform.SetParent(this.vacantRoot.transform);
            this.vacantRoot.gameObject.SetActive(false);
            this.fullRoot.gameObject.SetActive(false);
            UnityEngine.Object.Destroy(this.tempObj);
            this.tempObj = null;
        }
        if (this.tempObj1 != null)
        {
            UnityEngine.Object.Destroy(this.tempObj1);
            this.tempObj1 = null;
        }
        this.idx = -1;
    }

    /// <summary>
    /// Undoes Vacant. The overlay pieces go back under setPar and the copy is destroyed. The target
    /// returns to its parent, its sibling index (followed by a grid reposition), its position and
    /// scale, and it loses its OnClickNext handler. With nothing lifted, it only hides both roots.
    /// </summary>
    public void Reset()
    {
        base.gameObject.SetActive(true);
        this.vacantRoot.transform.SetParent(this.setPar.transform);
        this.arrow.transform.SetParent(this.vacantRoot.transform);
        this.sptBg.transform.SetParent(this.vacantRoot.transform);
        this.vacantRoot.gameObject.SetActive(false);
        this.fullRoot.gameObject.SetActive(false);
        if (this.tempObj1 != null)
        {
            this.tempObj1.gameObject.SetActive(false);
            UnityEngine.Object.Destroy(this.tempObj1);
            this.tempObj1 = null;
        }
        if (this.tempObj != null)
        {
            this.tempObj.transform.SetParent(this.oldTargetPar);
            if (this.idx != -1)
            {
                this.tempObj.transform.SetSiblingIndex(this.idx);
                this.idx = -1;
                this.oldTargetPar.GetComponent<UIGrid>().Reposition();
            }
            this.tempObj.transform.localPosition = this.oldPos;
            this.tempObj.transform.localScale = this.oldScale;
            UIEventListener.Get(this.tempObj).onClick -= new UIEventListener.VoidDelegate(this.OnClickNext);
            this.tempObj = null;
        }
        NGUITools.SetDirty(this.obj);
        NGUITools.SetDirty(this.tempObj);
    }
    public void OnClickNext(GameObject go)
    {
        this.StepEvent();
    }
    /// <summary>
    /// Only the press-down event (b true) advances the step.
    /// </summary>
    public void OnPressNext(GameObject go, bool b)
    {
        if (b)
        {
            UIEventListener.Get(go).onPress -= new UIEventListener.BoolDelegate(this.OnPressNext);
            this.StepEvent();
        }
    }

    /// <summary>
    /// Reset runs before NoviceGuide advances, so the next step's Init starts from a restored
    /// layout; the time scale goes back to 1 between steps.
    /// </summary>
    private void StepEvent()
    {
        this.Reset();
        Time.timeScale = 1f;
        Single<NoviceGuide>.Instance.OnClickStep();
    }

    /// <summary>
    /// Destroys all hint arrows, reactivates each hinted object and removes its OnClickNewGuide
    /// handler. Both maps are then emptied, so the same paths can be hinted again.
    /// </summary>
    public void ClearAll()
    {
        this.ClearWarningList();
        foreach (KeyValuePair<GameObject, ushort> current in this.eventDic)
        {
            if (current.Key != null)
            {
                current.Key.gameObject.SetActive(true);
                UIEventListener.Get(current.Key).onClick -= new UIEventListener.VoidDelegate(this.OnClickNewGuide);
            }
        }
        this.nameDic.Clear();
        this.eventDic.Clear();
    }

    /// <summary>
    /// A path already hinted is skipped. Every hinted object gets a click handler, but only the
    /// first arrow in warningList stays visible; later clones are hidden.
    /// </summary>
    public void OpenWarning(ushort guildID, string path)
    {
        if (this.nameDic.ContainsKey(path))
        {
            return;
        }
        GameObject gameObject = GameObject.Find(path);
        if (gameObject == null)
        {
            Debug.Log("path error" + path);
            return;
        }
        // OnClickNewGuide finds this nameDic entry by resolving each stored path to its object.
        this.nameDic.Add(path, guildID);
        if (!this.eventDic.ContainsKey(gameObject))
        {
            this.eventDic.Add(gameObject, guildID);
        }
        UIEventListener.Get(gameObject).onClick += new UIEventListener.VoidDelegate(this.OnClickNewGuide);
        GameObject gameObject2 = UnityEngine.Object.Instantiate(this.arrow.gameObject) as GameObject;
        if (this.warningList.Count >= 1)
        {
            gameObject2.gameObject.SetActive(false);
        }
        TransformX.SetDefParent(gameObject2.transform, gameObject.transform);
        this.warningList.Add(gameObject2);
    }

    /// <summary>
    /// Destroys each arrow clone still alive, then empties the list; entries whose objects are
    /// already gone are just dropped.
    /// </summary>
    public void ClearWarningList()
    {
        for (int i = 0; i < this.warningList.Count; i++)
        {
            if (this.warningList[i].gameObject != null)
            {
                this.warningList[i].gameObject.SetActive(true);
                UnityEngine.Object.Destroy(this.warningList[i].gameObject);
            }
        }
        this.warningList.Clear();
    }

    /// <summary>
    /// Takes the guide id from eventDic, then removes the handler and both map entries and clears
    /// every arrow. NoviceGuide then opens the guide at its stored CurrentStep.
    /// </summary>
    public void OnClickNewGuide(GameObject go)
    {
        ushort guideID = this.eventDic[go];
        UIEventListener.Get(go).onClick -= new UIEventListener.VoidDelegate(this.OnClickNewGuide);
        string pathKey = null;
        foreach (KeyValuePair<string, ushort> current in this.nameDic)
        {
            if (GameObject.Find(current.Key) == go)
            {
                pathKey = current.Key;
                break;
            }
        }
        if (pathKey != null)
        {
            this.nameDic.Remove(pathKey);
        }
        this.eventDic.Remove(go);
        if (this.warningList.Count > 0)
        {
            this.ClearWarningList();
        }
        Single<NoviceGuide>.Instance.OpenGuide(guideID);
    }

    private GameObject obj;

    private GameObject mask;


    private UILabel lblFull;

    private GameObject fullBg;

    private GameObject fullRoot;

    private GameObject vacantBg;

    private GameObject vacantRoot;

    private CGuideStep guideStep;

    /// <summary>
    /// Sibling index of the lifted target in its UIGrid, or -1 when no grid copy was made.
    /// </summary>
    private int idx = -1;

    private Transform setPar;

    private Transform arrow;

    private Transform oldTargetPar;

    private Vector3 oldPos;

    private Vector3 oldScale;

    /// <summary>
    /// The button currently lifted into the overlay, or null when none is.
    /// </summary>
    private GameObject tempObj;

    /// <summary>
    /// Copy left in the grid while tempObj is lifted.
    /// </summary>
    private GameObject tempObj1;

    private UISprite sptBg;

    private UILabel lblVacant;

    private bool isEnd;
    private List<GameObject> warningList = new List<GameObject>();
    /// <summary>
    /// Maps each hinted object to its guide id, for OnClickNewGuide.
    /// </summary>
    private Dictionary<GameObject, ushort> eventDic = new Dictionary<GameObject, ushort>();
    /// <summary>
    /// Maps each hinted path to its guide id, so OpenWarning can skip paths already hinted.
    /// </summary>
    private Dictionary<string, ushort> nameDic = new Dictionary<string, ushort>();
}
