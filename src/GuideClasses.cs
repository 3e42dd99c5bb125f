/*
 * Models a tutorial as assembles of events, where each event is a list of steps, and walks through
 * them. CGuideAssemble keeps two cursors: curIdx for the event reached and executeIdx for the
 * event being run. Its DoEvent catches up from executeIdx to curIdx by replaying Repeat events and
 * then runs the current event, while ResumeKeep later moves past a Keep event that DoEvent stopped
 * at. CGuideEvent.DoEvent shows one step per call through UI_GuideWindow and reports true once its
 * steps are used up.
 */
using UnityEngine;
using System.Collections.Generic;

public class CGuideAssemble
{
    public byte needLevel;
    public ushort AssembleIdx;

    public List<CGuideEvent> guideEventList;

    public int curIdx;
    public int executeIdx;

    public void AddEvent(CGuideEvent guideEvent)
    {
        if (guideEventList == null)
        {
            guideEventList = new List<CGuideEvent>();
        }
        guideEventList.Add(guideEvent);
    }

    /// <summary>
    /// Rewinds every event's step counter. guideEventList is only created by AddEvent, so an
    /// assemble that never received an event has a null list here.
    /// </summary>
    public void ResetStep()
    {
        for (int i = 0; i < guideEventList.Count; ++i)
        {
            guideEventList[i].stepIdx = 0;
        }
    }

    #region advance logic
    /// <summary>
    /// Expects executeIdx to sit on a Keep event. It steps past that event and runs the next one;
    /// if that one has finished, it moves on and starts the following event unless it is another
    /// Keep. It returns true only when it runs past the last event.
    /// </summary>
    public bool ResumeKeep()
    {
        if (IsEventOverstep())
        {
            Debug.LogError("current index error");
            return false;
        }
        if (IsExecuteOverstep())
        {
            Debug.LogError("execute index error");
            return false;
        }

        if (!guideEventList[executeIdx].IsKeep())
        {
            return false;
        }

        executeIdx++;
        if (IsExecuteOverstep())
        {
            Debug.LogError("execute index error");
            return false;
        }

        if (!guideEventList[executeIdx].DoEvent())
        {
            return false;
        }

        executeIdx++;
        if (executeIdx >= guideEventList.Count)
        {
            executeIdx = 0;
            return true;
        }

        if (guideEventList[executeIdx].IsKeep())
        {
            return false;
        }
        guideEventList[executeIdx].DoEvent();
        return false;
    }
    #endregion

    #region check function
    bool IsExecuteOverstep()
    {
        return executeIdx >= guideEventList.Count;
    }

    bool IsEventOverstep()
    {
        return curIdx >= guideEventList.Count;
    }
    #endregion

    public bool DoEvent()
    {
        if (IsEventOverstep())
        {
            Debug.LogError("current index error");
            return false;
        }
        if (IsExecuteOverstep())
        {
            Debug.LogError("execute index error");
            return false;
        }

        // step 1
        int oldExecuteIdx = executeIdx;
        // Runs only when execution starts at 0, and leaves executeIdx one past the last Continue
        // event at or before curIdx. Example: event types Normal, Continue, Repeat with curIdx 2
        // give executeIdx 2.
        for (int i = executeIdx; oldExecuteIdx == 0 && i <= curIdx; i++)
        {
            if (guideEventList[i].IsContinue())
            {
                executeIdx = i + 1;
            }
        }
        if (executeIdx != oldExecuteIdx)
        {
            // Replays every Repeat event from there to the end of the list, returning as soon as
            // one shows a step, then puts executeIdx back to its starting value.
            while (!IsExecuteOverstep())
            {
                if (guideEventList[executeIdx].IsRepeat())
                {
                    if (!guideEventList[executeIdx].DoEvent())
                    {
                        return false;
                    }
                }
                executeIdx++;
            }
            executeIdx = oldExecuteIdx;
        }

        // step 2
        bool isNeedExcute = false;
        // Catches up to curIdx, running only Repeat events on the way and returning while one of
        // them still has steps to show.
        while (executeIdx < curIdx)
        {
            isNeedExcute = true;
            if (guideEventList[executeIdx].IsRepeat())
            {
                if (!guideEventList[executeIdx].DoEvent())
                {
                    return false;
                }
            }
            executeIdx++;
        }

        if (isNeedExcute)
        {
            // After a catch-up, a Keep event directly after executeIdx is handed to ResumeKeep.
            if (executeIdx + 1 < guideEventList.Count && guideEventList[executeIdx + 1].IsKeep())
            {
                executeIdx++;
                return ResumeKeep();
            }
        }

        
        // A Keep event waits here until ResumeKeep is called.
        if (guideEventList[executeIdx].IsKeep())
        {
            return false;
        }

        if (!guideEventList[executeIdx].DoEvent())
        {
            return false;
        }

        // The event has finished, so the cursor moves on; past the end, the assemble is complete
        // and the cursor returns to 0.
        executeIdx++;
        if (executeIdx >= guideEventList.Count)
        {
            executeIdx = 0;
            return true;
        }

        if (guideEventList[executeIdx].IsKeep())
        {
            return false;
        }
        guideEventList[executeIdx].DoEvent();
        return false;
    }
}

public class CGuideEvent
{
    public ushort eventIdx;
    public ushort stepIdx;
    public eGuideEventType eventType;

    public List<CGuideStep> stepList;

    #region event type
    public bool IsRepeat()
    {
        return eventType == eGuideEventType.Repeat;
    }
    public bool IsKeep()
    {
        return eventType == eGuideEventType.Keep;
    }
    public bool IsContinue()
    {
        return eventType == eGuideEventType.Continue;
    }
    public bool IsDispark()
    {
        return eventType == eGuideEventType.Dispark;
    }
    #endregion

    private bool IsNext()
    {
        return stepIdx < stepList.Count;
    }

    /// <summary>
    /// Each call shows the next step and returns false, and the counter only advances when
    /// UI_GuideWindow exists. With two steps, calls one and two show steps 0 and 1, and call three
    /// resets stepIdx to 0 and returns true.
    /// </summary>
    public bool DoEvent()
    {
        if (IsNext())
        {
            if (UI_GuideWindow.Instance != null)
            {
                UI_GuideWindow.Instance.gameObject.SetActive(true);
                UI_GuideWindow.Instance.Init(stepList[stepIdx++], 0);
            }
            return false;
        }
        else
        {
            stepIdx = 0;
        }
        return true;
    }
}

public class CGuideStep
{
    public string btnName;

    public string text;

    public eStepType stepType;
    public eArrowType arrowType;
    public eTouchType touchType;
    public float timeScale;

    public bool showNPC;
    public bool keep;
    public bool stop;
}
