/*
 * Shows the player level-up window. OnPlayLevelup refreshes the home UI, the new level and attack,
 * armor and health items, then lists features unlocked at this level on up to five buttons.
 * Closing the window hides the buttons and, when GameConfig calls for a return home, either
 * refreshes the city UI and guide or leaves for home.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerLeveUpWindow : BaseWindow
{
	/// <summary>
	/// Set in Awake, so it stays null until the window object has woken.
	/// </summary>
	public static PlayerLeveUpWindow Instance {private set; get;}
	
	public UILabel  curLevel;
	
	public GameObject btnClose;
	
   	public BtnItem[] btnItems = new BtnItem[5];
	
	/// <summary>
	/// Only the first three entries are filled in UpLevel.
	/// </summary>
	public AttributeItemInfo[] attItems = new AttributeItemInfo[4];
	
   	private void Awake()
    {
        base.Awake(false);
		
		Instance = this;
		
		UIEventListener.Get(btnClose).onClick = OnlevelUpEffectObjButtonEvent;
    }

    public void OnPlayLevelup()
    {
		LevelMusicManager.instance.PlayMusic(2,false,MusicTag.button);
		
        // Buttons from an earlier level-up are hidden before aaa shows this level's unlocks.
        HideBtnItem();

        UpLevel();
		
		GameMain.GetSDKManager().SubmitDate("levelUp","0","0");
		
    }
	
	private void UpLevel()
	{
		
		if(Single<GameConfig>.Instance.IsPlayerLevelUpToHome() == true )
		{
			// Clearing this dictionary resets the recorded open state of the home root buttons.
			GameMain.Instance.BtnRootIsOpenDic.Clear();
		}
		
		if(HomeWindow.Instance!=null)
		{
        	HomeWindow.Instance.ActionLevel();

			// 用于技能按钮上的小红点，如果升级后有小红点，就表示 这个升级了
			HomeWindow.Instance.OnRefreshSkillCanLevelUp();
		}

        curLevel.text = Single<CAccountData>.Instance.m_ucLevel.ToString();
		
		attItems[0].InitAttributeItem(eAttribute.eAT_Attack);
		attItems[1].InitAttributeItem(eAttribute.eAT_Armor);
		attItems[2].InitAttributeItem(eAttribute.eAT_MaxHealthPoint);

        // The pending level-up flag is reset once the window has shown the new level.
        Single<CAccountData>.Instance.bIsLevelup = false;

        //检查解锁
        aaa();

        if (GameMain.Instance.m_Listener != null)
            GameMain.Instance.m_Listener(eTaskCompleteType.eCT_LevelUP);
	}
	

    public void aaa()
    {
        int unlockIndex = 0;
        bool isSkill = false;
        foreach (KeyValuePair<byte, CIconInfo> kvp in Single<GameConfig>.Instance.m_IconInfoDic)
        {
            // Icon group ID 4 is treated as the skill group. Its unlocks get buttons but are not
            // added to UnLock.
            isSkill = kvp.Value.btId == (byte)4;
            foreach (KeyValuePair<ushort, CLevelLock> kvp2 in kvp.Value.IconDic)
            {
                // Only locks whose Level equals the current level match, so unlocks from levels
                // skipped in one jump are not listed.
                if (kvp2.Value.Level == Single<CAccountData>.Instance.m_ucLevel)
                {
                    //这个特殊处理
                    if (kvp2.Value.btGroup == 255)
                        continue;
                    if (isSkill == false)
                        Single<CUIManager>.Instance.UnLock.Add(kvp2.Value.Pictrue, kvp2.Value);
                    // Matches beyond the fifth are still added to UnLock above but get no button,
                    // because btnItems holds five.
                    if (unlockIndex >= 5)
                        continue;
                    
                    btnItems[unlockIndex].gameObject.SetActive(true);
					btnItems[unlockIndex].InitBtnItem(kvp2.Value,null,false,false);
                    unlockIndex++;
                }
            }
        }
    }

	
    private void OnlevelUpEffectObjButtonEvent(GameObject go)
    {
		LevelMusicManager.instance.PlayMusic(0,false,MusicTag.button);
			
        HideBtnItem();
		
		if(HomeWindow.Instance!=null)
        	HomeWindow.Instance.isOpenBtn =true;

        // The window hides itself before any scene change or guide check below.
        gameObject.SetActive(false);
		
        if (Single<GameConfig>.Instance.IsPlayerLevelUpToHome() == true)
        {
            // In the city the home UI is refreshed in place; anywhere else the player is sent
            // home.
            if (Single<CSceneManager>.Instance.IsCity())
            {
				// 这行需要, 是因为升级后, 需要刷新到此界面下的区域图
				if(UI_GuideWindow.Instance!=null)				
					UI_GuideWindow.Instance.Reset();
                Single<CUIManager>.Instance.refreshClosePlayLevelUp();
                HomeWindow.Instance.ResetRootBtn();
                //检查引导
                Single<NoviceGuide>.Instance.OnEventCheckGuide();
            }
            else
            {
				if(UI_GuideWindow.Instance!=null) 
					UI_GuideWindow.Instance.Reset();
                Single<CSceneManager>.Instance.GoHome();
            }
        }
    }

    private void HideBtnItem()
    {
        for (int i = 0; i < btnItems.Length; ++i)
        {
            btnItems[i].gameObject.SetActive(false);
        }
    }

    private void OnDestroy()
    {
		// The click handler set in Awake is removed when the window is destroyed.
		UIEventListener.Get(btnClose).onClick = null; 
    }
}
