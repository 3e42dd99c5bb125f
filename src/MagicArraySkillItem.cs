/*
 * Shows one magic-array skill as a clickable icon and decides whether skills and the array itself
 * can be upgraded. MagicArraySkillItem caches its child widgets in Awake. SetUI fills them from a
 * CMagicArraySkillInfo and the account data, and clicks pass the skill to MagicArrayWindow, which
 * blocks clicks while its m_bCanClick flag is false. MagicArrayUtility turns account data and
 * GameConfig tables into eMagicState results, which drive both the item glow and the window's
 * button handlers. CMagicArrayInfo and CMagicArraySkillInfo hold the configured tier and skill
 * records.
 */
using System.Collections.Generic;
using UnityEngine;
public class MagicArraySkillItem : MonoBehaviour
{
		//属性
		private		UILabel				m_lbName;
		private		UILabel				m_lbLevel;
		private		UISprite			m_spIcon;
		
		private		GameObject			m_effectCanLvUp;
		private		GameObject			m_effectLvUp;
		/// <summary>
		/// Set by SetUI. A click hands this same object to the window, so SetUI must run before the
		/// icon can be clicked.
		/// </summary>
		private		CMagicArraySkillInfo	m_Info;
		//初始化
		private	void	Awake()
		{
				m_lbName		=	MGUtility.GetCompt	<	UILabel		>(gameObject,	"lb_Name");
				m_lbLevel		=	MGUtility.GetCompt	<	UILabel		>(gameObject,	"lb_Level");			
				m_spIcon		=	MGUtility.GetCompt	<	UISprite	>(gameObject,	"sp_Icon");
				m_effectCanLvUp	=	MGUtility.GetObj	(gameObject,		"effect_LevelUp");
				m_effectLvUp	=	MGUtility.GetObj	(gameObject,		"Fire_UI_shengjichenggong");
								// Only the icon sprite takes clicks, so the children must be found
								// before this line or it throws on a null widget.
								UIEventListener.Get(m_spIcon.gameObject).onClick	=	OnBtnClick;
		}
		private void OnBtnClick(GameObject go)
		{				
				// The window clears this flag while a level-up effect plays, so item clicks are
				// ignored for that time.
				if ( ! MagicArrayWindow.Instance.m_bCanClick )
						return;
				LevelMusicManager.instance.PlayMusic( 0 , false , MusicTag.button );
				MagicArrayWindow.Instance.SetSkillUI(m_Info);
		}
		
		public void SetUI(CMagicArraySkillInfo	info)
		{
				m_Info			=	info;
				m_lbName.text	=	StringX.GetStringX(info.strName);
				m_spIcon.atlas		=	IConManager.Instance.UIAtlas;
				m_spIcon.spriteName			=	info.strIcon;
				// The level shown comes from account data, not from info, so the same info object
				// can be passed again after the level changes.
				m_lbLevel.text	=	Single<CAccountData>.Instance.GetMagicArraySkillLevel(info.btID).ToString();
				// The "can level up" effect shows only for eMagicState.Can. Every other state,
				// including Metiral and Level, hides it.
				m_effectCanLvUp.SetActive( Single<MagicArrayUtility>.Instance.SkillCanAdvance(info) == eMagicState.Can );
				// The icon is greyed when the skill id is missing from the account's skill
				// dictionary, that is, when the skill has not been learned.
				ColorEffect.changeGrey(m_spIcon , ! Single<CAccountData>.Instance.m_MagicArraySkillDic.ContainsKey(info.btID));
		}
		public	void	RefreshLvUp(CMagicArraySkillInfo info)
		{
				m_effectLvUp.SetActive(true);
				// Blocks input on the whole window, which also stops other skill items, until the
				// delayed callback sets the flag back after 0.5 seconds.
				MagicArrayWindow.Instance.m_bCanClick	=	false;
				Single<CTimeDelayerManager>.Instance.SetTimeDelayer(0.5f, delegate(object[] par)
				{
						MagicArrayWindow.Instance.m_bCanClick	=	true;
						m_effectLvUp.SetActive(false);
				},1, false, true, new object[0]);
				SetUI(info);
		}
		public	void	SetTempUI()
		{
				// Removes the grey tint whatever the learned state is. A later SetUI call sets it
				// again.
				ColorEffect.changeGrey(m_spIcon , false  );
		}
}
public class MagicArrayUtility
{
		/// <summary>
		/// Wraps Single&lt;MagicArrayUtility&gt;, so both ways of getting the utility return the
		/// same object.
		/// </summary>
		public static MagicArrayUtility Instance { get { return Single<MagicArrayUtility>.Instance; } }
		
		public ushort			GetSkillMetiralNum(CMagicArraySkillInfo	info)
		{
				// Evaluates the material formula at the current skill level. The float result is
				// cast to ushort, which drops any fraction, so 12.7 becomes 12.
				return (ushort)MGUtility.GetFormulaResult(info.fMetFormulaArray,Single<CAccountData>.Instance.GetMagicArraySkillLevel(info.btID));
		}
		public	float			GetSkillEnhanceNum(CMagicArraySkillInfo	info)
		{
				return MGUtility.GetFormulaResult(info.fAttFormulaArray,Single<CAccountData>.Instance.GetMagicArraySkillLevel(info.btID));

		}
		/// <summary>
		/// The checks run in a fixed order and the first match wins: no array or skill not learned
		/// gives None, reaching the skill's own btMaxLevel gives MaxLevel, reaching the current
		/// tier's cap gives Level, missing config gives None, and too little material gives
		/// Metiral. For example, skill level 3 with btMaxLevel 10 and a tier cap of 3 returns
		/// Level.
		/// </summary>
		public eMagicState	SkillCanAdvance(CMagicArraySkillInfo info)
		{												
				if (Single<CAccountData>.Instance.m_MagicArrayLevel	== 0)		return	eMagicState.None;								
				if (!Single<CAccountData>.Instance.m_MagicArraySkillDic.ContainsKey(info.btID))		return eMagicState.None;
				if (Single<CAccountData>.Instance.GetMagicArraySkillLevel(info.btID)>=	info.btMaxLevel)		return	eMagicState.MaxLevel;						
				
				CMagicArrayInfo	maInfo					=	Single<GameConfig>.Instance.GetMagicArrayInfo(Single<CAccountData>.Instance.m_MagicArrayLevel);	
				if(maInfo  == null)	return	eMagicState.None;
				if ( ! maInfo.MaxSkillLvDic.ContainsKey(info.btID)	)		return	eMagicState.None;		
				// A skill with no entry in the tier's MaxSkillLvDic already returned None above,
				// so the lookup here cannot miss.
				if (Single<CAccountData>.Instance.GetMagicArraySkillLevel(info.btID)>=	maInfo.MaxSkillLvDic[info.btID])		return	eMagicState.Level;						
				
				CItem		item				=	Single<GameConfig>.Instance.GetItemInfo(info.usMetiralID);		
				if(item == null)	return	eMagicState.None;				
				if ( Single<CAccountData>.Instance.GetItemCount(info.usMetiralID) < GetSkillMetiralNum(info) )	return	eMagicState.Metiral;
				return	eMagicState.Can;
		}
		public	eMagicState		ArrayCanIntensify(CMagicArrayInfo info,int use = 0)
		{
				if (Single<CAccountData>.Instance.m_MagicArrayLevel			== 0)	return	eMagicState.None;				
				// Material check: reports Metiral when the count left after `use` is below the
				// material number configured for this level.
				if (Single<CAccountData>.Instance.GetItemCount(info.usMaterialID)	 - use < info.usMaterialNum)	return	eMagicState.Metiral;
				// The top tier is detected by comparing its level with the number of configured
				// tiers, which assumes levels run 1..N. The material check comes first, so a top
				// tier with too little material reports Metiral.
				if (info.btLevel								== Single<GameConfig>.Instance.m_MagicArrayDic.Count)	return	eMagicState.MaxLevel;
				return eMagicState.Can;
		}
		/// <summary>
		/// True as soon as any learned skill with a config record would return Can. Learned ids
		/// with no config record are skipped.
		/// </summary>
		public	bool	AllSkillCanAdvance()
		{
				foreach(var k in Single<CAccountData>.Instance.m_MagicArraySkillDic)
				{
						CMagicArraySkillInfo		info	=	Single<GameConfig>.Instance.GetMagicArraySkillInfo(k.Key);		
						if(info == null)		continue;
						if (SkillCanAdvance(info) == eMagicState.Can)		return	true;
				}						
				
				return	false;
		}
	    //判断是否有可激活的阵法
        public bool AllCanActivate()
        {
            // Returns true only when the array is not yet activated and the home window's array
            // button reports its level info as open.
            if (Single<CAccountData>.Instance.m_MagicArrayLevel != 0)
                return false;
            if (HomeWindow.Instance != null)
            {
                return HomeWindow.Instance.MagicArrayButton.GetComponent<BtnItem>().m_levelInfo.isOpen;
            }
            return false;
        }
		public	bool	AllCanIntensify()
		{
				// Checks only the account's current tier, with use 0, so it gives true just when
				// ArrayCanIntensify returns Can.
				if (Single<CAccountData>.Instance.m_MagicArrayLevel			== 0)	return	false;				
				CMagicArrayInfo		info	=	Single<GameConfig>.Instance.GetMagicArrayInfo(Single<CAccountData>.Instance.m_MagicArrayLevel);
				if(info == null)		return	false;
				return	ArrayCanIntensify(info)	== eMagicState.Can;
		}
		//判断是否会影响阵法或技能
		public	bool			AddItemIsNeedMaterial(CItem AddItem)
		{
				foreach(var item in Single<GameConfig>.Instance.m_MagicArraySkillDic)
				{
						if(item.Value.usMetiralID == AddItem.uiID)	return	true;
				}
				foreach(var item in Single<GameConfig>.Instance.m_MagicArrayDic)
				{
						if(item.Value.usMaterialID == AddItem.uiID)	return	true;
						break;
				}				
				return	false;
		}
}


/// <summary>
/// One array tier record. MaxSkillLvDic maps a skill id to the highest level that skill may reach
/// at this tier, and AttributeDic gives the stats used for the fight-ability number and the
/// attribute grid.
/// </summary>
public	class	CMagicArrayInfo
{
		public	byte				btLevel;
		public	string				strName;
		public	ushort				usMaterialID;
		public	uint				uiExp;
		public	string				strEffectName;		
		public	byte				btSkillID;		
		public	string				strDes;		
		public	ushort				usMaterialNum;	
		public	string				strTitle;		
		public	Dictionary<byte , byte >	MaxSkillLvDic	=	new	Dictionary<byte, byte>();					
		public	Dictionary<eAttribute , float>				AttributeDic	=	new	Dictionary<eAttribute, float>();							
}

/// <summary>
/// One skill record. fAttFormulaArray and fMetFormulaArray are evaluated at the player's skill
/// level, and btEnhanceIndex is matched against CSkillInfo.btIndex to pick the player skill that
/// this one boosts.
/// </summary>
public	class	CMagicArraySkillInfo
{
		public	byte			btID;				
		public	eAttribute		Attribute;			
		public	float[]		    fAttFormulaArray;			
		public	byte			btEnhanceIndex;
		public	ushort			usMetiralID;		
		public	float[]			fMetFormulaArray;			
		public	string			strName;			
		public	string			strIcon;			
		public	string			strDes;				
		public	byte			btMaxLevel;
		/// <summary>
		/// The window shows a different tip when this is 0 than when it holds a level.
		/// </summary>
		public	byte			btUnlockLevel;		
}
