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
