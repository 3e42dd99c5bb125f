/// <summary>
/// Explicit values 1 to 11, then eET_Invincible at 20; eET_Max is 21, one past it.
/// </summary>
public enum eEffectType
{
    eET_Hurt = 1, 
    eET_Stop = 2, 
    eET_KeepFloat = 3, 
    eET_HitFloat = 4, 
    eET_Flied = 5, 
    eET_Taunt = 6, 
    eET_Ice = 7, 
    eET_Poison = 8, 	
    eET_Fossil = 9, 
    eET_Firing = 10, 
    eET_Killself = 11, 

    eET_Invincible = 20, 

    eET_Max = 21, 
}
