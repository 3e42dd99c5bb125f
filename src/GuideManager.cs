/*
 * Holds the loaded tutorial assembles and drives the active one. LoadGuideInfo builds the list
 * from Guide.xml, and StartGuide sends a newbie-info request when guides are enabled. Get picks
 * the assemble and event saved in CAccountData, clears old progress and runs DoGuide, while Resume
 * continues past a Keep event. DoGuide and Resume act only when IsMeet passes, and a true result
 * from the assemble clears curAssemble through FinishGuide.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuideManager
{
    public static GuideManager Instance { get { return Single<GuideManager>.Instance; } }
    public GuideState guideState;
    /// <summary>
    /// 当前进行的引导过程
    /// </summary>
    public CGuideAssemble curAssemble;
    /// <summary>
    /// 引导步骤列表
    /// </summary>
    public List<CGuideAssemble> guideAssembleList;

    public GuideManager()
    {

    }

    public void StartGuide()
    {
        if (!GameGlobal.IsOpenGuide)
        {
            return;
        }

        CMsgPacket msgPacket = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_NEWBIEINFO);
        msgPacket.SendMsgToServer(true, 10f, null);
    }

    public void Get()
    {
        ushort assembleValue = Single<CAccountData>.Instance.usAssembleIdx;
        ushort eventValue = Single<CAccountData>.Instance.usEventIdx;

        // ushort.MaxValue marks that no guide is pending, and IsMeet checks the same value.
        if (assembleValue == ushort.MaxValue)
        {
            return;
        }
        if (assembleValue >= guideAssembleList.Count)
        {
            return;
        }
        // An assemble above the player's level is not started, and nothing changes.
        if (guideAssembleList[assembleValue].needLevel > Single<CAccountData>.Instance.m_ucLevel)
        {
            return;
        }

        // Clears executeIdx and step counters in every assemble so progress left from an earlier
        // run does not carry over.
        ResetAssemble();
        curAssemble = guideAssembleList[assembleValue];
        curAssemble.executeIdx = 0;
        // The saved event index becomes curIdx, so DoEvent first catches up from event 0 to it.
        curAssemble.curIdx = eventValue;
        DoGuide();
    }

    public void Resume()
    {
        if (IsMeet())
        {
            // ResumeKeep returns true only when the assemble has run past its last event, which
            // ends the guide.
            if (curAssemble.ResumeKeep())
            {
                FinishGuide();
                return;
            }
        }
    }

    public void DoGuide()
    {
        if (IsMeet())
        {
            if (curAssemble.DoEvent())
            {
                FinishGuide();
                return;
            }
        }
    }

    /// <summary>
    /// Every condition must hold: a pending guide, a state other than Close, an active assemble,
    /// enough player level, and a UI_GuideWindow that exists and is already active.
    /// </summary>
    bool IsMeet()
    {
        if (Single<CAccountData>.Instance.usAssembleIdx == ushort.MaxValue)
        {
            return false;
        }
        if (guideState == GuideState.Close)
        {
            return false;
        }
        if (curAssemble == null)
        {
            return false;
        }
        if (curAssemble.needLevel > Single<CAccountData>.Instance.m_ucLevel)
        {
            return false;
        }
        if (UI_GuideWindow.Instance == null)
        {
            return false;
        }
        if (!UI_GuideWindow.Instance.gameObject.activeSelf)
        {
            return false;
        }
        return true;
    }

    void FinishGuide()
    {
        if (UI_GuideWindow.Instance != null)
        {
            UI_GuideWindow.Instance.Reset();
        }
        // With curAssemble null, IsMeet fails, so later DoGuide and Resume calls do nothing until
        // Get selects an assemble again.
        curAssemble = null;
    }

    void AddGuideAssemble(CGuideAssemble guideAssemble)
    {
        if (guideAssembleList == null)
        {
            guideAssembleList = new List<CGuideAssemble>();
        }
        guideAssembleList.Add(guideAssemble);
    }

    public void ResetAssemble()
    {
        for (int i = 0; i < guideAssembleList.Count; ++i)
        {
            guideAssembleList[i].executeIdx = 0;
            guideAssembleList[i].ResetStep();
        }
    }

    public void LoadGuideInfo(string text)
    {
        CXMLReaderWrapper xml = new CXMLReaderWrapper(text, "Guide.xml");
        CXMLItemChild tableChild = null;
        // Indices are assigned in document order from 0, so AssembleIdx equals the position in
        // guideAssembleList; Get relies on this when it indexes the list with the saved value.
        ushort assembleIdx = 0;
        // The XML has three levels of nesting: each top child is an assemble, its children are
        // events, and their children are steps.
        while (xml.TryGetChild(out tableChild))
        {
            CGuideAssemble guideAssemble = new CGuideAssemble();
            guideAssemble.needLevel = tableChild.asByte("PlayerLevel");
            guideAssemble.AssembleIdx = assembleIdx++;

            CXMLItemChild eventChild = null;
            ushort eventIdx = 0;

            while (tableChild.TryGetChild(out eventChild))
            {
                CGuideEvent guideEvent = new CGuideEvent();
                guideEvent.stepList = new List<CGuideStep>();

                guideEvent.eventType = (eGuideEventType)eventChild.asByte("Type");
                guideEvent.eventIdx = eventIdx++;

                CXMLItemChild stepChild = null;
                while (eventChild.TryGetChild(out stepChild))
                {
                    CGuideStep guideStep = new CGuideStep();
                    if (stepChild.Exist("Text"))
                    {
                        // The literal two-character sequence backslash-n in the XML becomes a real
                        // line break.
                        guideStep.text = stepChild.asString("Text").Replace("\\n", "\n");
                    }
                    if (stepChild.Exist("UIName"))
                    {
                        guideStep.btnName = stepChild.asString("UIName");
                    }
                    // Missing attributes fall back to defaults: normal state, up arrow, click
                    // touch and time scale 1.
                    if (stepChild.Exist("State"))
                    {
                        guideStep.stepType = (eStepType)stepChild.asByte("State");
                    }
                    else
                    {
                        guideStep.stepType = eStepType.normal;
                    }
                    if (stepChild.Exist("Arrow"))
                    {
                        guideStep.arrowType = (eArrowType)stepChild.asByte("Arrow");
                    }
                    else
                    {
                        guideStep.arrowType = eArrowType.eAT_UP;
                    }
                    if (stepChild.Exist("Touch"))
                    {
                        guideStep.touchType = (eTouchType)stepChild.asByte("Touch");
                    }
                    else
                    {
                        guideStep.touchType = eTouchType.Click;
                    }
                    if (stepChild.Exist("TimeScale"))
                    {
                        guideStep.timeScale = stepChild.asFloat("TimeScale");
                    }
                    else
                    {
                        guideStep.timeScale = 1.0f;
                    }
                    guideEvent.stepList.Add(guideStep);
                }

                guideAssemble.AddEvent(guideEvent);
            }
            // The list is only appended to, so a second load adds every assemble again after the
            // first set.
            AddGuideAssemble(guideAssemble);
        }
    }
}
