/// <summary>
/// Twenty-nine fields from 0: settlement, skill and formula IDs first, then the Add-prefixed and
/// other terms, with RealDam last at 28.
/// </summary>
public enum eCfgDmgSttleFml
{
    SettlementID = 0,
    SkillID,
    FormulaID,
    AddATKR,       
    AddATK,        
    AddAR,         
    AddCRV,        
    AddTE,         
    AddIAV,
    AddBL,
    AddCRD,
    AddCR,
    AddDMR,
    AddDR,
    AddFE,
    AddIE,
    AddLE,
    AddFR,
    AddIR,
    AddLR,
    AE,
    SOE, 
    SWE, 
    STE, 
    SFE,
    IsDead,
    AddEATK,
    AddEATKR,
    RealDam,
}
