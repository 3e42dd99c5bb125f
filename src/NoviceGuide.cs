/*
 * Reads guide definitions from XML text into GuideDic, keyed by guide id. Each guide holds a
 * GuideOperAnd tree of condition objects and a list of display steps. OnEventCheckGuide scans for
 * guides whose conditions pass and that are not yet finished. A constrained guide opens at once;
 * any other gets a hint arrow through UI_GuideWindow, and clicking that arrow opens the guide. The
 * open guide's steps are shown one at a time through UI_GuideWindow.Init, and each click calls
 * OnClickStep to advance the guide's CurrentStep. After the last step the guide is removed, saved
 * as finished and closed, and the scan runs again; CurrentGuide holds the one open guide.
 */
using System;
using System.Security;
using System.IO;
using System.Collections.Generic;
using Mono.Xml;
using UnityEngine;



public class NoviceGuide
{
    public static NoviceGuide Instance { get { return Single<NoviceGuide>.Instance; } }
    public enum eGuideType
    {
        City = 0,
        Fight = 1,
    }

    
    /// <summary>
    /// Base of every guide condition. Init reads its settings from one XML element and returns
    /// false to reject it; Execute tests the condition against current game state. The type field
    /// starts at City (0), and subclasses set Fight in Init when they must hold outside the city.
    /// GuideOperAnd uses that type to gate each child by scene.
    /// </summary>
    public abstract class GuideBase
    {
        public eGuideType type;

        public abstract bool Init(SecurityElement xmlnode);

        public abstract bool Execute();

        protected GuideBase()
        {
        }

        /// <summary>
        /// GuideOperAnd calls this on each child before Execute, to match the current scene against
        /// the child's type.
        /// </summary>
        public bool IsCity()
        {
            return Single<CSceneManager>.Instance.IsCity();
        }
    }

    /// <summary>
    /// Root condition of every parsed guide; it passes only when each child is in its matching
    /// scene and its Execute returns true.
    /// </summary>
    public class GuideOperAnd : GuideBase
    {
        public GuideOperAnd()
        {
        }

        public GuideBase Child
        {
            set
            {
                // The list is created on the first assignment. A guide with no condition nodes
                // leaves it null, and Execute then treats it as having no conditions.
                if (this.m_Children == null)
                {
                    this.m_Children = new List<GuideBase>();
                }
                if (value == null)
                {
                    Debug.LogError("GuideOperAnd Child Is null");
                    return;
                }
                this.m_Children.Add(value);
            }
        }

        public override bool Init(SecurityElement xmlnode)
        {
            return true;
        }

        /// <summary>
        /// Stops at the first child that fails. A City child needs IsCity() true and a Fight child
        /// needs it false, so an IsFight child inside the city fails on the scene check without its
        /// Execute running. An empty list yields true as well, since the loop never runs.
        /// </summary>
        public override bool Execute()
        {
            if (this.m_Children == null)
            {
                return true;
            }
            for (int i = 0; i < this.m_Children.Count; i++)
            {
                if (this.m_Children[i].type == eGuideType.City)
                {
                    if (!this.m_Children[i].IsCity())
                    {
                        return false;
                    }
                    if (!this.m_Children[i].Execute())
                    {
                        return false;
                    }
                }
                else if (this.m_Children[i].type == eGuideType.Fight)
                {
                    if (this.m_Children[i].IsCity())
                    {
                        return false;
                    }
                    if (!this.m_Children[i].Execute())
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        protected  List<GuideBase> m_Children;
    }

    /// <summary>
    /// Compares the account's m_ucLevel with a byte level read from the XML, using one of five
    /// operators.
    /// </summary>
    public class IsLevelValid : GuideBase
    {
        public enum eOperator
        {
            Equal,
            Greater,
            GreaterEqual,
            Less,
            LessEqual
        }

        public IsLevelValid()
        {
        }

        /// <summary>
        /// level must parse as a byte (0–255), or Parse throws out of ParseFile. The operator
        /// attribute accepts "=", "&gt;", "&gt;=" (and "1", which also maps to GreaterEqual),
        /// "&lt;" and "&lt;=". Any other value, including a missing attribute, falls to the default
        /// branch and returns false, so LoadGuild drops this condition.
        /// </summary>
        public override bool Init(SecurityElement xmlnode)
        {
            this.level = byte.Parse(xmlnode.Attribute("level"));
            string text = xmlnode.Attribute("operator");
            switch (text)
            {
                case "=":
                    this.Oper = eOperator.Equal;
                    return true;
                case ">":
                    this.Oper = eOperator.Greater;
                    return true;
                case "1":
                case ">=":
                    this.Oper = eOperator.GreaterEqual;
                    return true;
                case "<":
                    this.Oper = eOperator.Less;
                    return true;
                default:
                    if (text == "<=")
                    {
                        this.Oper = eOperator.LessEqual;
                        return true;
                    }
                    return false;
            }
        }

        /// <summary>
        /// Example: level 10 with GreaterEqual passes for an account level of 10 or more and fails
        /// at 9.
        /// </summary>
        public override bool Execute()
        {
            switch (this.Oper)
            {
                case eOperator.Equal:
                    return Single<CAccountData>.Instance.m_ucLevel == this.level;
                case eOperator.Greater:
                    return Single<CAccountData>.Instance.m_ucLevel > this.level;
                case eOperator.GreaterEqual:
                    return Single<CAccountData>.Instance.m_ucLevel >= this.level;
                case eOperator.Less:
                    return Single<CAccountData>.Instance.m_ucLevel < this.level;
                case eOperator.LessEqual:
                    return Single<CAccountData>.Instance.m_ucLevel <= this.level;
                default:
                    return false;
            }
        }


        private byte level;

        private IsLevelValid.eOperator Oper;
    }

    /// <summary>
    /// Passes when any entry in m_EquipMap has a usEquipID equal to the EquipID attribute. Both
    /// sides are widened to ulong, so this is a plain equality test; an empty map fails.
    /// </summary>
    public class IsEquipEnough : GuideBase
    {
        public IsEquipEnough()
        {
        }

        public override bool Init(SecurityElement xmlnode)
        {
            this.ItemID = ushort.Parse(xmlnode.Attribute("EquipID"));
            return true;
        }

        public override bool Execute()
        {
            foreach (CEquipData current in Single<CAccountData>.Instance.m_EquipMap.Values)
            {
                if ((ulong)current.usEquipID == (ulong)((long)((int)this.ItemID)))
                {
                    return true;
                }
            }
            return false;
        }

        private ushort ItemID;
    }

    public class IsItemEnough : GuideBase
    {
        public IsItemEnough()
        {
        }

        public override bool Init(SecurityElement xmlnode)
        {
            this.ItemID = ushort.Parse(xmlnode.Attribute("itemid"));
            this.Count = ushort.Parse(xmlnode.Attribute("count"));
            return true;
        }

        /// <summary>
        /// Example: count 3 passes when ItemCount reports 3 or more and fails at 2.
        /// </summary>
        public override bool Execute()
        {
            return (int)Single<CAccountData>.Instance.ItemCount(this.ItemID) >= (int)this.Count;
        }

        private ushort ItemID;

        private ushort Count;
    }

    /// <summary>
    /// Typed Fight, so inside GuideOperAnd it can pass only outside the city. Unlike IsLevelValid,
    /// it has no operator choice and compares with &gt;= against NeedLevel.
    /// </summary>
    public class IsFightLevel : GuideBase
    {
        public override bool Init(SecurityElement xmlnode)
        {
            this.type = eGuideType.Fight;
            this.level = byte.Parse(xmlnode.Attribute("NeedLevel"));
            return true;
        }

        public override bool Execute()
        {
            return Single<CAccountData>.Instance.m_ucLevel >= this.level;
        }

        private byte level;
    }

    public class IsContract : GuideBase
    {
        public override bool Init(SecurityElement xmlnode)
        {
            this.type = eGuideType.Fight;
            return true;
        }

        /// <summary>
        /// The &amp;&amp; chain short-circuits, so when GameWindow.Instance is null the arrays are
        /// never touched. It passes only if the transform-skill sprite's parent is not scaled to
        /// zero, that skill's skillCDTagArray entry is false, and m_ulCurContractID is non-zero.
        /// </summary>
        public override bool Execute()
        {
            return !(GameWindow.Instance == null) && !(GameWindow.Instance.UISkillSpriteArray[(int)eSkillType.eST_TRANSFORMSKILL].transform.parent.localScale == Vector3.zero) && !GameWindow.Instance.skillCDTagArray[(int)eSkillType.eST_TRANSFORMSKILL] && Single<CAccountData>.Instance.m_ulCurContractID != 0;
        }
    }

    /// <summary>
    /// Uses the same contract-id test as the last clause of IsContract, but keeps the City type and
    /// has no window checks.
    /// </summary>
    public class IsContractInCity : GuideBase
    {
        public override bool Init(SecurityElement xmlnode)
        {
            return true;
        }

        public override bool Execute()
        {
            return Single<CAccountData>.Instance.m_ulCurContractID != 0;
        }
    }

    public class IsFight : GuideBase
    {
        public override bool Init(SecurityElement xmlnode)
        {
            this.type = eGuideType.Fight;
            return true;
        }

        /// <summary>
        /// The Fight type already makes GuideOperAnd demand a non-city scene, so this Execute
        /// repeats the scene check and the two agree.
        /// </summary>
        public override bool Execute()
        {
            return !this.IsCity();
        }
    }

    public class IsWings : GuideBase
    {
        public override bool Init(SecurityElement xmlnode)
        {
            return true;
        }

        public override bool Execute()
        {
            return Single<CAccountData>.Instance.m_WingDic.Count > 0;
        }
    }

    public class IsPlotTask : GuideBase
    {
        public override bool Init(SecurityElement xmlnode)
        {
            this.taskId = ushort.Parse(xmlnode.Attribute("TaskID"));
            this.state = ushort.Parse(xmlnode.Attribute("State"));
            return true;
        }

        public override bool Execute()
        {
            return (ushort)Single<PlotTaskUtility>.Instance.GetPlotState(this.taskId) == this.state;
        }

        private ushort taskId;

        private ushort state;
    }

    public class IsGuildSuppress : GuideBase
    {
        public override bool Init(SecurityElement xmlnode)
        {
            this.needSuppress = ushort.Parse(xmlnode.Attribute("Need"));
            return true;
        }

        /// <summary>
        /// A zero entry is written when the counter key is missing, so the indexer read below
        /// cannot throw KeyNotFoundException; as a side effect, the key is added to
        /// m_GuildCountMap. The check passes only with a non-zero m_uiGuildID and a counter at or
        /// above Need: Need 100 passes at 100 and fails at 99.
        /// </summary>
        public override bool Execute()
        {
            if (!Single<CAccountData>.Instance.m_GuildCountMap.ContainsKey((ushort)CountType.COUNT_GUILD_CONTRIBUTION_FROM_LAST_WEI_REWARD))
            {
                Single<CAccountData>.Instance.m_GuildCountMap[(ushort)CountType.COUNT_GUILD_CONTRIBUTION_FROM_LAST_WEI_REWARD] = 0u;
            }
            return Single<CAccountData>.Instance.m_uiGuildID != 0u && Single<CAccountData>.Instance.m_GuildCountMap[(ushort)CountType.COUNT_GUILD_CONTRIBUTION_FROM_LAST_WEI_REWARD] >= (uint)this.needSuppress;
        }

        private ushort needSuppress;
    }
    public class IsElite : GuideBase
    {
        public override bool Init(SecurityElement xmlnode)
        {
            return true;
        }

        /// <summary>
        /// Reads the last played chapter through the out parameters. Fails when that chapter has no
        /// data, when IsChaoterStar(1) is false, or when the account level is below the chapter's
        /// usElitelevel.
        /// </summary>
        public override bool Execute()
        {
            byte curChapter, curPoint;
            Single<CAccountData>.Instance.GetLastPlayChapterPoint(out curChapter, out curPoint);
            CChapterInfo curChapterInfo = ChapterWindowDataManage.Instance.GetChapterData(curChapter);
            if (curChapterInfo == null)
            {
                return false;
            }
            if (!Single<CAccountData>.Instance.IsChaoterStar(1))
            {
                return false;
            }
            if (Single<CAccountData>.Instance.m_ucLevel < curChapterInfo.usElitelevel)
            {
                return false;
            }
            return true;
        }
    }

    public class IsArtifact : GuideBase
    {
        public override bool Init(SecurityElement xmlnode)
        {
            return true;
        }

        public override bool Execute()
        {
            return Single<CAccountData>.Instance.m_ArtifactDataDic.Count > 0;
        }
    }

    public class IsEmail : GuideBase
    {
        public override bool Init(SecurityElement xmlnode)
        {
            return true;
        }

        /// <summary>
        /// Reads the mail list held by CUIManager rather than CAccountData; any mail makes it pass.
        /// </summary>
        public override bool Execute()
        {
            return Single<CUIManager>.Instance.mailData.Count > 0;
        }
    }

    public class IsEnergy :GuideBase
    {
        public override bool Init(SecurityElement xmlnode)
        {
            return true;
        }

        /// <summary>
        /// Builds a new RewardItem_Energy on each call and returns its ShowRed result.
        /// </summary>
        public override bool Execute()
        {
            RewardItem_Energy re = new RewardItem_Energy();
            return re.ShowRed();
        }
    }

    public class IsOpenDeamActive :GuideBase
    {
        public override bool Init(SecurityElement xmlnode)
        {
            return true;
        }

        public override bool Execute()
        {
            return Single<GameConfig>.Instance.isOpenDeamActive;
        }
    }

    public class IsMoneyEnough : GuideBase
    {
        public override bool Init(SecurityElement xmlnode)
        {
            this.type = byte.Parse(xmlnode.Attribute("Type"));
            this.count = uint.Parse(xmlnode.Attribute("Count"));
            return true;
        }

        public override bool Execute()
        {
            // Type values of 9 or more return false without reading m_CoinArray.
            if (this.type >= 9)
            {
                return false;
            }
            return Single<CAccountData>.Instance.m_CoinArray[(int)this.type] >= this.count;
        }

        /// <summary>
        /// This byte field hides the inherited eGuideType type. Init writes the coin index here,
        /// and the inherited type stays City.
        /// </summary>
        private byte type;

        private uint count;
    }

    public class IsEquipPart : GuideBase
    {
        public override bool Init(SecurityElement xmlnode)
        {
            this.part = byte.Parse(xmlnode.Attribute("Part"));
            return true;
        }

        /// <summary>
        /// The bound check against GameGlobal.EquipMax runs first, so a Part at or beyond it
        /// returns false without indexing m_EquipKeyArray. Otherwise the slot's entry must be
        /// non-zero.
        /// </summary>
        public override bool Execute()
        {
            return this.part < GameGlobal.EquipMax && Single<CAccountData>.Instance.m_EquipKeyArray[(int)this.part] != 0;
        }

        private byte part;
    }

    /// <summary>
    /// Maps a condition element's tag to its class and runs Init. It returns null for an unknown
    /// tag or when Init returns false, which only IsLevelValid's Init can do. Parse errors inside
    /// Init throw instead of returning null.
    /// </summary>
    private GuideBase LoadGuild(SecurityElement node)
    {
        switch (node.Tag)
        {
            case "IsLevelValid":
                {
                    var ret = new IsLevelValid();
                    return ret.Init(node) ? ret : null;
                }
            case "IsItemEnough":
                {
                    var ret = new IsItemEnough();
                    return ret.Init(node) ? ret : null;
                }
            case "IsPlotTask":
                {
                    var ret = new IsPlotTask();
                    return ret.Init(node) ? ret : null;
                }
            case "IsGuildSuppress":
                {
                    var ret = new IsGuildSuppress();
                    return ret.Init(node) ? ret : null;
                }
            case "IsEmail":
                {
                    var ret = new IsEmail();
                    return ret.Init(node) ? ret : null;
                }
            case "IsArtifact":
                {
                    var ret = new IsArtifact();
                    return ret.Init(node) ? ret : null;
                }
            case "IsElite":
                {
                    var ret = new IsElite();
                    return ret.Init(node) ? ret : null;
                }
            case "IsEnergy":
                {
                    var ret = new IsEnergy();
                    return ret.Init(node) ? ret : null;
                }

            case "IsOpenDeamActive":
                {
                    var ret = new IsOpenDeamActive();
                    return ret.Init(node) ? ret : null;
                }
            case "IsEquipPart":
                {
                    var ret = new IsEquipPart();
                    return ret.Init(node) ? ret : null;
                }
            case "IsEquipEnough":
                {
                    var ret = new IsEquipEnough();
                    return ret.Init(node) ? ret : null;
                }
            case "IsMoneyEnough":
                {
                    var ret = new IsMoneyEnough();
                    return ret.Init(node) ? ret : null;
                }
            case "IsWings":
                {
                    var ret = new IsWings();
                    return ret.Init(node) ? ret : null;
                }
            case "IsContract":
                {
                    var ret = new IsContract();
                    return ret.Init(node) ? ret : null;
                }
            case "IsContractInCity":
                {
                    var ret = new IsContractInCity();
                    return ret.Init(node) ? ret : null;
                }
            case "IsFight":
                {
                    var ret = new IsFight();
                    return ret.Init(node) ? ret : null;
                }
            case "IsFightLevel":
                {
                    var ret = new IsFightLevel();
                    return ret.Init(node) ? ret : null;
                }
            default:
                return null;
        }
    }

    /// <summary>
    /// One parsed guide. GuildID is its dictionary key and the id saved on finish. Constrains makes
    /// OnEventCheckGuide choose between opening the guide at once and only showing a hint arrow.
    /// </summary>
    public class GuideElemet
    {
        public ushort GuildID;

        public bool Constrains;

        public List<CGuideStep> GuidePathList = new List<CGuideStep>();

        public GuideBase GuideChecker;

        /// <summary>
        /// Index into GuidePathList of the step on screen. OnEventCheckGuide sets it to 1 when it
        /// hints the guide, OnClickStep advances it, and CloseGuide resets it to 0.
        /// </summary>
        public int CurrentStep;
    }
    public bool IsOpenGuide()
    {
        if (this.CurrentGuide == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns false only when the XML yields no root. Only root children tagged Guide are read.
    /// Inside each, tags starting with Is become conditions, Step elements become steps in file
    /// order, and other tags are ignored. A missing id makes ushort.Parse throw; a repeated id,
    /// including one from an earlier call, makes Dictionary.Add throw.
    /// </summary>
    public bool ParseFile(string text)
    {
        SecurityParser securityParser = new SecurityParser();
        securityParser.LoadXml(text);
        SecurityElement rootNode = securityParser.ToXml();
        if (rootNode != null)
        {
            foreach (SecurityElement node in rootNode.Children)
            {
                if (node.Tag == "Guide")
                {
                    ushort guildID = ushort.Parse(node.Attribute("id"));
                    GuideElemet guideElemet = new GuideElemet();
                    guideElemet.GuildID = guildID;
                    // The attribute is optional; without it Constrains stays false, and the guide
                    // is only hinted.
                    if(node.Attribute("constraint")!=null)
                        guideElemet.Constrains = bool.Parse(node.Attribute("constraint"));
                    GuideOperAnd guideOperAnd = new GuideOperAnd();
                    guideElemet.GuideChecker = guideOperAnd;
                    foreach (SecurityElement tmpnode in node.Children)
                    {
                        if (tmpnode.Tag.StartsWith("Is"))
                        {
                            // Unknown Is tags and rejected conditions arrive here as null and are
                            // only logged, so the guide keeps its remaining conditions.
                            guideOperAnd.Child = this.LoadGuild(tmpnode);
                        }
                        else if (tmpnode.Tag == "Step")
                        {
                            CGuideStep item = new CGuideStep();
                            if (tmpnode.Attribute("Text") != null)
                            {
                                // Turns the two-character backslash-n sequence in the attribute
                                // into a real line break.
                                item.text = tmpnode.Attribute("Text").Replace("\\n", "\n");
                            }
                            if (tmpnode.Attribute("Path") != null)
                            {
                                item.btnName = tmpnode.Attribute("Path");
                            }
                            if (tmpnode.Attribute("shownpc") != null)
                            {
                                item.showNPC = bool.Parse(tmpnode.Attribute("shownpc"));
                            }
                            if (tmpnode.Attribute("Arrow") != null)
                            {
                                item.arrowType = (eArrowType)byte.Parse(tmpnode.Attribute("Arrow"));
                            }
                            else
                            {
                                item.arrowType = eArrowType.eAT_UP;
                            }
                            if (tmpnode.Attribute("Touch") != null)
                            {
                                item.touchType = (eTouchType)byte.Parse(tmpnode.Attribute("Touch"));
                            }
                            else
                            {
                                item.touchType = eTouchType.Click;
                            }
                            if (tmpnode.Attribute("TimeScale") != null)
                            {
                                // Parsed as a byte, so only whole values 0–255 are accepted: "2"
                                // gives 2f, while "0.5" throws.
                                item.timeScale = (float)byte.Parse(tmpnode.Attribute("TimeScale"));
                            }
                            else
                            {
                                item.timeScale = 1f;
                            }
                            if (tmpnode.Attribute("Keep") != null)
                            {
                                item.keep = bool.Parse(tmpnode.Attribute("Keep"));
                            }
                            if (tmpnode.Attribute("Stop") != null)
                            {
                                item.stop = bool.Parse(tmpnode.Attribute("Stop"));
                            }
                            guideElemet.GuidePathList.Add(item);
                        }
                    }
                    // Created lazily, so GuideDic stays null until a file with at least one Guide
                    // element is parsed; the null checks in OpenGuide, OnClickStep and
                    // OnEventCheckGuide cover that case.
                    if (this.GuideDic == null)
                    {
                        this.GuideDic = new Dictionary<ushort, GuideElemet>();
                    }
                    this.GuideDic.Add(guideElemet.GuildID, guideElemet);
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Does nothing for an unknown id. It shows the step at the guide's CurrentStep, which is 1
    /// when the guide is reached through a hint arrow (step 0 was the hinted click). The step list
    /// must therefore be long enough for that index, or the list indexer throws.
    /// </summary>
    public void OpenGuide(ushort guideID)
    {
        if (this.GuideDic == null)
        {
            return;
        }
        GuideElemet newGuide = null;
        if (this.GuideDic.TryGetValue(guideID, out newGuide))
        {
            this.CurrentGuide = newGuide;
            CGuideStep guideStep = this.CurrentGuide.GuidePathList[this.CurrentGuide.CurrentStep];
            this.RefreshGuide(guideStep, this.CurrentGuide.GuildID);
        }
    }

    /// <summary>
    /// Reports a guide's constraint flag, or false for an id not in GuideDic.
    /// </summary>
    public bool OpenWarning(byte guideID)
    {
        GuideElemet newGuide = null;
        if (this.GuideDic.TryGetValue((ushort)guideID, out newGuide))
        {
            return newGuide.Constrains;
        }
        return false;
    }

    /// <summary>
    /// Does nothing when no UI_GuideWindow is alive; otherwise the window's Init decides how the
    /// step is shown.
    /// </summary>
    public void RefreshGuide(CGuideStep step, ushort id)
    {
        if (UI_GuideWindow.Instance != null)
        {
            UI_GuideWindow.Instance.gameObject.SetActive(true);
            UI_GuideWindow.Instance.Init(step, id);
        }
    }

    /// <summary>
    /// Needs an open guide. CurrentStep is reset before CurrentGuide is cleared, so the same guide
    /// reopens from step 0.
    /// </summary>
    public void CloseGuide()
    {
        this.CurrentGuide.CurrentStep = 0;
        this.CurrentGuide = null;
        if (UI_GuideWindow.Instance != null)
        {
            UI_GuideWindow.Instance.ClearAll();
        }
    }

    /// <summary>
    /// Advances exactly as a click on the current step would.
    /// </summary>
    public void Resume()
    {
        this.OnClickStep();
    }

    public void OnClickStep()
    {
        if (this.CurrentGuide == null)
        {
            return;
        }
        GuideElemet currentGuide = this.CurrentGuide;
        // The index is advanced before the test. With 3 steps, index 1 becomes 2 and step 2 is
        // shown; index 2 becomes 3, and the guide ends.
        if (++currentGuide.CurrentStep < this.CurrentGuide.GuidePathList.Count)
        {
            CGuideStep guideStep = this.CurrentGuide.GuidePathList[this.CurrentGuide.CurrentStep];
            this.RefreshGuide(guideStep, this.CurrentGuide.GuildID);
            return;
        }
        // Removal and saving read CurrentGuide, so they must come before CloseGuide clears it.
        // Removal also keeps the following scan from choosing this guide again.
        if (this.GuideDic != null)
        {
            this.GuideDic.Remove(this.CurrentGuide.GuildID);
            Single<CAccountData>.Instance.SaveGuide(this.CurrentGuide.GuildID);
        }
        this.CloseGuide();
        this.OnEventCheckGuide();
    }

    /// <summary>
    /// Clears existing hint arrows first; while a guide is open, no scan is done.
    /// </summary>
    public void OnEventCheckGuide()
    {
        if (this.GuideDic == null)
        {
            return;
        }
        UI_GuideWindow.Instance.ClearAll();
        if (this.CurrentGuide != null)
        {
            return;
        }
        // Handles each guide whose conditions pass and which IsFinishGuide does not report as
        // finished. A constrained one clears any hints placed earlier in this loop, opens and ends
        // the scan. Any other gets CurrentStep 1 and a hint arrow on the path of its step 0, so
        // clicking that button opens the guide at step 1.
        foreach (GuideElemet current in this.GuideDic.Values)
        {
            if (current.GuideChecker.Execute())
            {
                if (!Single<CAccountData>.Instance.IsFinishGuide(current.GuildID))
                {
                    if (UI_GuideWindow.Instance != null)
                    {
                        GuideElemet dataGuide = null;
                        // This lookup finds the same element as current, since the key comes from
                        // it.
                        if (this.GuideDic.TryGetValue(current.GuildID, out dataGuide))
                        {
                            if (dataGuide.Constrains)
                            {
                                UI_GuideWindow.Instance.ClearAll();
                                this.OpenGuide(current.GuildID);
                                break;
                            }
                            dataGuide.CurrentStep = 1;
                            if (dataGuide.GuidePathList != null && dataGuide.GuidePathList.Count > 0)
                            {
                                // Only the first step's path is used for the hint; its text is not
                                // shown here.
                                UI_GuideWindow.Instance.OpenWarning(dataGuide.GuildID, dataGuide.GuidePathList[0].btnName);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The single guide on screen, or null; OpenGuide sets it and CloseGuide clears it.
    /// </summary>
    private GuideElemet CurrentGuide;

    /// <summary>
    /// Parsed guides by id. OnClickStep removes a guide once its last step is passed, and
    /// IsFinishGuide filters the others during the scan.
    /// </summary>
    public Dictionary<ushort, GuideElemet> GuideDic;
}
