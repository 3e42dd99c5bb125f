using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class BattleTests
{
    // AI.xml: each AI holds one tree; node elements name the SNode_ classes, their attributes go
    // to Init, and a sequence runs its children until one fails.
    [Fact]
    public void AiTreeFromXmlRunsItsNodesOnAFighter()
    {
        CBehaviorTreeManager manager = new CBehaviorTreeManager();
        manager.ParseFile("<AIs><AI ID=\"7\"><Sequence><IsAIStatusLess Status=\"2\" Result=\"true\"/>"
            + "<SetSwitchIndex Index=\"3\"/></Sequence></AI></AIs>");
        SBehaviorTreeBase tree = manager.GetAI(7);

        CFighter calm = new CFighter();
        calm.AIStatus = 1;
        Assert.True(tree.Execute(calm));
        Assert.Equal(3, calm.NodeIndex);

        CFighter angry = new CFighter();
        angry.AIStatus = 2;
        Assert.False(tree.Execute(angry));
        Assert.Equal(0, angry.NodeIndex);
    }

    // A hit takes the attack less the armour, with the settlement row's additions; HP stops at 0.
    [Fact]
    public void DamageFromSettlementTableBringsHpToZero()
    {
        CSkillManager skills = new CSkillManager();
        string titles = string.Join("\t", System.Enum.GetNames(typeof(eCfgDmgSttleFml)));
        string[] row = new string[System.Enum.GetNames(typeof(eCfgDmgSttleFml)).Length];
        for (int i = 0; i < row.Length; i++) row[i] = "0";
        row[(int)eCfgDmgSttleFml.SettlementID] = "41";
        row[(int)eCfgDmgSttleFml.AddATK] = "20";
        row[(int)eCfgDmgSttleFml.IsDead] = "1";
        skills.LoadFormula("damage settlement\n" + titles + "\n" + string.Join("\t", row));
        CSkillConfig.CFormula formula = skills.GetFormula(41);

        CFighter attacker = new CFighter();
        attacker.SetAttribute(eAttribute.eAT_Attack, 100);
        CFighter enemy = new CFighter();
        enemy.SetAttribute(eAttribute.eAT_Armor, 30);
        enemy.HP.Max = 150;
        enemy.HP.Value = 150;
        bool bCrit;
        int hurt = (int)attacker.DamageFormula(formula, 41, enemy, out bCrit);
        Assert.Equal(90, hurt);
        Assert.Equal(60, enemy.HP.Modify(-hurt));
        Assert.Equal(0, enemy.HP.Modify(-hurt));
    }
}

[Collection("scene")]
public class CampaignTests
{
    GameScene m_Scene;

    public CampaignTests(GameScene scene)
    {
        m_Scene = scene;
    }

    // player/battle.txt in-process against the servers' stand-in: from the splash (the language,
    // version and table loads) through login and the new role to home; the battle button walks the
    // hero and opens the chapter map, whose points and stars come from MapInfo.xml and the role's
    // chapter stars; the elite stages refuse; a point shows its scene's values; its start sends
    // GT2M_REQ_MAIN_TASK, whose reply loads the stage into the battle HUD; the hero is revived once, then
    // the fight is lost.
    [Fact]
    public void BattleButtonOpensChapterMapAndStageIsFoughtAndLost()
    {
        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "Game.slnx"))) root = Path.GetDirectoryName(root.TrimEnd('/', '\\'));
        string build = Path.GetRelativePath(Path.Combine(root, "tests", "Game.Tests"), AppContext.BaseDirectory);
        string dll = Path.Combine(root, "stubs", "GameServer", build, "GameServer.dll");
        ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + dll + "\" 8180 8181");
        info.RedirectStandardOutput = true;
        info.WorkingDirectory = Path.GetDirectoryName(dll);
        Process server = Process.Start(info);
        try
        {
            Assert.StartsWith("http on", server.StandardOutput.ReadLine());
            GameGlobal.WeblocationUrl = "http://127.0.0.1:8180";
            // The windows that earlier tests left open go, as at a new start.
            foreach (eUIState state in new eUIState[] { eUIState.eUI_VersionCheck, eUIState.eUI_Languag, eUIState.eUI_Login, eUIState.eUI_CreateRole })
            {
                Single<CUIManager>.Instance.DesortyPopupUI(state, true);
            }
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Languag;
            string[] lines = File.ReadAllLines(Path.Combine(root, "player", "battle.txt"));
            string screen = string.Empty;
            foreach (string line in lines)
            {
                if (line.StartsWith("quit")) break;
                // A slow machine: a click or a typing waits (up to 20 s) for its object, as a user does.
                string[] words = line.Split(' ');
                for (int i = 0; i < 600 && words.Length > 1 && (words[0] == "click" || words[0] == "type")
                    && (m_Scene.m_Player.Find(words[1]) == null || !m_Scene.m_Player.Find(words[1]).activeInHierarchy); i++)
                {
                    m_Scene.m_Player.Wait(Player.FrameTime);
                }
                screen += m_Scene.m_Player.Do(line) + "\n";
            }

            string map = screen.Substring(screen.IndexOf("== UI_MapWindow"));
            Assert.Contains("ChapterName: \"Plains\"", map);
            Assert.Contains("_chapterObjList0/levelInfo/MapPointICon2/mapNameLabel: \"Dark Wood\"", map);
            Assert.Contains("_chapterObjList0/levelInfo/MapPointICon0/MapStarLevelArray0: [star1]", map);
            Assert.Contains("Earn every star of chapter 1 to open the elite stages.", screen);
            Assert.Contains("MapInfoGameObject/SceneCombatValLabel: \"300\"", screen);
            Assert.Contains("MapInfoGameObject/MapInfoStarIconSpriteArray1/DifficultyValLabel: \"Win within 3 minutes\"", screen);
            // The wolf walks to the hero and bites (AI.xml, Skill.xml, DmgSttleFml.txt): the HUD counts the damage and
            // the HP falls until the stage is lost; OK goes back home.
            string battle = screen.Substring(screen.IndexOf("== UI_GameWindow"));
            Assert.Contains("enimyHUDManager/HUDText: \"-184\"", battle);
            Assert.Contains("GameTimeLabel: \"02:5", battle);
            // At 0 HP the die window offers a revive for the gems of Resurrected.xml; it is asked for
            // (CBM_REQ_RESURRECTION), the hero stands up with full HP and the reply takes the gems.
            string die = battle.Substring(battle.IndexOf("Root_Die/UIStretchX/lb_Des"));
            Assert.Contains("Root_Die/UIStretchX/lb_MaterialNum: \"20\"", die);
            Assert.Contains("LabelMessage: \"Revive for 20 gems?\"", die);
            string revived = battle.Substring(battle.IndexOf("clicked UI_MessageWindow/OkButton"));
            Assert.DoesNotContain("playerHpLabel: \"0/1000\"", revived.Substring(0, revived.IndexOf("GameTimeLabel")));
            Assert.Equal(980u, Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem]);
            Assert.Contains("== UI_LoseWindow", battle);
            Assert.Contains("== UI_Home", screen.Substring(screen.LastIndexOf("clicked UI_LoseWindow/ButtonOk")));
            Assert.Null(Single<CFighterManager>.Instance.Player);
        }
        finally
        {
            server.Kill();
        }
        string log = server.StandardOutput.ReadToEnd();
        Assert.Contains("tcp request MSG_GT2M_REQ_MAIN_TASK extra 0 body 6 bytes", log);
        Assert.Contains("tcp request MSG_CBM_REQ_RESURRECTION extra 1 body 3 bytes", log);
    }
}
