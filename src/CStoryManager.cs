/*
 * Parses story steps into step lists keyed by story ID and plays the story held in head, one step
 * per Update once the previous step's Time has passed. Setting head to another story restarts it
 * at step 0, and clearing head stops playback. Each step drives the stroyInfo view or a fighter.
 * After the last step's time runs out, FinishStory closes the view and hands control back to
 * GameWindow and the view. ClearDic drops cached enemy models and any running story.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 剧情管理: 解析 Story.xml, 由 GameMain.Update 逐步播放 stroyInfo 打开的剧情(head).
/// Story.xml: 根下每个 Story 元素(属性 ID)一段剧情, 子元素按顺序为步骤, 元素名为步骤类型
/// (Context 对白, Camera 角色运镜/放技能, Enemy 敌人登场, HUDText 全屏文字, Move 角色移动), Time 为该步持续秒数.
/// </summary>
public class CStoryManager
{
    /// <summary>
    /// 当前播放的剧情, 由 stroyInfo.init 设定, 播完清空
    /// </summary>
    public CStoryHead head;

    /// <summary>
    /// 剧情里用到的敌人模型, 按模型ID缓存(场景加载时放入)
    /// </summary>
    public AdaptorDic<ushort, GameObject> enemyDic = new AdaptorDic<ushort, GameObject>();

    /// <summary>
    /// Story ID to parsed story; a repeated ID keeps the last one parsed.
    /// </summary>
    private Dictionary<ushort, CStoryHead> m_dicStory = new Dictionary<ushort, CStoryHead>();
    /// <summary>
    /// The last head seen by Update; comparing it with head detects a new or cleared story.
    /// </summary>
    private CStoryHead m_CurHead;
    /// <summary>
    /// Index of the next step to play.
    /// </summary>
    private int m_iStep;
    /// <summary>
    /// Time.time at which the next step may play; 0 makes the first step play at once.
    /// </summary>
    private float m_fNextTime;

    /// <summary>
    /// Null for an unknown ID.
    /// </summary>
    public CStoryBase GetStory(ushort usStoryID)
    {
        CStoryHead story;
        m_dicStory.TryGetValue(usStoryID, out story);
        return story;
    }

    public void ParseFile(string text)
    {
        CXMLReaderWrapper reader = new CXMLReaderWrapper(text, "Story.xml");
        CXMLItemChild item = null;
        while (reader.TryGetChild(out item))
        {
            CStoryHead story = new CStoryHead();
            story.usID = item.asUShort("ID");
            CXMLItemChild child = null;
            while (item.TryGetChild(out child))
            {
                // Unknown element names are logged and skipped, and the remaining steps still
                // load.
                CStory step = ReadStep(child);
                if (step == null)
                {
                    Debug.LogError("Story.xml unknown step: " + child.Tag);
                    continue;
                }
                // The step ID is its index in the list, counted after skips, so IDs stay 0, 1, 2
                // and so on even when an element was dropped.
                step.usID = (ushort)story.StepList.Count;
                // A Time of 0, or none, lets the next step run on the next Update.
                step.fTime = child.Exist("Time") ? child.asFloat("Time") : 0f;
                story.StepList.Add(step);
            }
            m_dicStory[story.usID] = story;
        }
    }

    private static CStory ReadStep(CXMLItemChild child)
    {
        switch (child.Tag)
        {
            case "Context":
                // A missing Pos means left; a Pos text that names no ePosTpye value makes
                // Enum.Parse throw.
                return new CActionText
                {
                    eType = eStoryType.eContext,
                    usModelID = child.Exist("ModelID") ? child.asUShort("ModelID") : (ushort)0,
                    fModleScale = child.Exist("Scale") ? child.asFloat("Scale") : 1f,
                    ePos = child.Exist("Pos") ? (CActionText.ePosTpye)System.Enum.Parse(typeof(CActionText.ePosTpye), child.asString("Pos")) : CActionText.ePosTpye.left,
                    Name = child.Exist("Name") ? child.asString("Name") : string.Empty,
                    strText = child.Exist("Text") ? child.asString("Text") : string.Empty,
                };
            case "Camera":
                // SkillID and Pos are required here, as are ModelID and Position for Enemy and
                // Speed and EndPosition for Move.
                return new CSkillStory
                {
                    eType = eStoryType.eCamera,
                    usSkillID = child.asUShort("SkillID"),
                    vPos = child.GetVector3("Pos"),
                };
            case "Enemy":
                return new CEnemyStory
                {
                    eType = eStoryType.eEnemy,
                    usModleID = child.asUShort("ModelID"),
                    fModleScale = child.Exist("Scale") ? child.asFloat("Scale") : 1f,
                    position = child.GetVector3("Position"),
                    rotate = child.Exist("Rotate") ? child.GetVector3("Rotate") : Vector3.zero,
                };
            case "HUDText":
                return new CHUDText
                {
                    eType = eStoryType.eHUDText,
                    fSpeed = child.Exist("Speed") ? child.asFloat("Speed") : 0f,
                    ArrayStr = child.asStringArray("Text", '|'),
                };
            case "Move":
                return new CMoveStory
                {
                    eType = eStoryType.eMove,
                    usTarger = child.Exist("Target") ? child.asUShort("Target") : (ushort)0,
                    fMoveSpeed = child.asFloat("Speed"),
                    vEndPosition = child.GetVector3("EndPosition"),
                };
        }
        // Null tells ParseFile that the tag is unknown.
        return null;
    }

    /// <summary>
    /// 清掉剧情敌人模型和正在播的剧情(剧情关卡结束时)
    /// </summary>
    public void ClearDic()
    {
        foreach (KeyValuePair<ushort, GameObject> pair in enemyDic.Dic)
        {
            if (pair.Value != null)
            {
                // Entries may already be destroyed; Unity's overloaded null test skips them.
                Object.Destroy(pair.Value);
            }
        }
        enemyDic.Clear();
        head = null;
        // m_CurHead is cleared too, so any story started afterwards counts as new.
        m_CurHead = null;
    }

    public void Update()
    {
        // Any change of head, including a switch to another story, restarts at step 0 with no
        // wait.
        if (head != m_CurHead)
        {
            m_CurHead = head;
            m_iStep = 0;
            m_fNextTime = 0f;
        }
        if (head == null)
        {
            return;
        }
        // Without the view or a player nothing can be shown, so the story is dropped, and the next
        // Update resets the playback state.
        if (stroyInfo.Instance == null || Single<CFighterManager>.Instance.Player == null)
        {
            head = null;
            return;
        }
        // For steps with Time 2, 0 and 3 started at t=10, they play at 10, at 12, on the frame
        // after 12, and the story finishes at about 15.
        if (Time.time < m_fNextTime)
        {
            return;
        }
        // The finish check comes after the wait, so the last step stays on screen for its full
        // Time.
        if (m_iStep >= head.StepList.Count)
        {
            FinishStory();
            return;
        }
        // The index moves on before the step plays, so each step plays only once.
        CStory step = head.StepList[m_iStep++];
        m_fNextTime = Time.time + step.fTime;
        PlayStep(step);
    }

    private void PlayStep(CStory step)
    {
        stroyInfo view = stroyInfo.Instance;
        CFighter player = Single<CFighterManager>.Instance.Player;
        switch (step.eType)
        {
            case eStoryType.eContext:
                {
                    CActionText text = (CActionText)step;
                    // Dialogue and full-screen text share the view; each shows its own root and
                    // hides the other.
                    view.fullRoot.SetActive(false);
                    view.lblRoot.SetActive(true);
                    view.ShowContextModel(text.usModelID, text.fModleScale, text.ePos, text.Name);
                    view.lbl_Desc.text = StringX.GetStringX(text.strText);
                }
                break;
            case eStoryType.eCamera:
                {
                    CSkillStory skill = (CSkillStory)step;
                    player.SetLookAt(skill.vPos);
                    player.DoSkill(skill.usSkillID);
                }
                break;
            case eStoryType.eEnemy:
                {
                    CEnemyStory enemy = (CEnemyStory)step;
                    // The model name is "C" plus the model ID, e.g. 12 gives "C12".
                    view.LoadEnemy("C" + enemy.usModleID, enemy.fModleScale, enemy.position, enemy.rotate);
                }
                break;
            case eStoryType.eHUDText:
                {
                    CHUDText hud = (CHUDText)step;
                    view.lblRoot.SetActive(false);
                    view.fullRoot.SetActive(true);
                    // The lines are joined with newlines into a single label text.
                    view.lbl_fullScreen.text = StringX.GetStringX(string.Join("\n", hud.ArrayStr));
                }
                break;
            case eStoryType.eMove:
                {
                    CMoveStory move = (CMoveStory)step;
                    // Target 0 means the player; any other value asks CFighterManager for that
                    // fighter.
                    CFighter fighter = move.usTarger == 0 ? player : Single<CFighterManager>.Instance.GetTarget(move.usTarger);
                    // The step is skipped for a missing fighter or a non-positive speed, which
                    // also keeps the division below from using zero.
                    if (fighter == null || fighter.gameObject == null || move.fMoveSpeed <= 0f)
                    {
                        break;
                    }
                    fighter.SetDirect(move.vEndPosition);
                    fighter.MoveSpeed = move.fMoveSpeed;
                    fighter.PlayAction("Run", 1f, -1f, true);
                    // The lock lasts distance divided by speed, e.g. 6 units at speed 3 locks
                    // movement for 2 seconds.
                    fighter.ActionLock(eActionLock.eAL_Move, GameGlobal.Distance(fighter.Position, move.vEndPosition) / move.fMoveSpeed);
                }
                break;
        }
    }

    /// <summary>
    /// 播完: 关掉剧情界面, 恢复战斗界面和计时, 触发下一个场景事件
    /// </summary>
    private void FinishStory()
    {
        // Cleared first so Update plays nothing more from this story.
        head = null;
        m_CurHead = null;
        stroyInfo view = stroyInfo.Instance;
        if (view.curGO != null)
        {
            Object.Destroy(view.curGO);
            view.curGO = null;
        }
        view.gameObject.SetActive(false);
        // Update confirmed the player exists earlier in the same call.
        Single<CFighterManager>.Instance.Player.PlayIdle();
        if (GameWindow.Instance != null)
        {
            // GameWindow may be absent, but the view's FinishStory always runs.
            GameWindow.Instance.FinishStory();
        }
        view.FinishStory();
    }
}
