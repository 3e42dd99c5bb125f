/*
 * Static helpers shared by the game's NGUI screens: they tint and enable widgets, look up child
 * objects by path, swap sprite atlases loaded from Resources, measure and wrap text in which
 * characters above code 255 count double, score combat power from attribute tables, and build
 * tooltip and counter strings. Many methods read the Single<T>.Instance, GameMain and GameGlobal
 * singletons instead of taking parameters, so those must be ready before the calls. The
 * ChangeAtlas overloads form one chain from an object name down to the private setter. Popups are
 * opened by setting CUIManager's UIState before the window instance is touched. Two comparer
 * classes at the end order Transforms by the numbers in their names.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class MGUtility
{

	/// <summary>
	/// Resources folder prefix for atlas prefabs; an atlas name of "Common" is loaded from
	/// "Atlas/Common".
	/// </summary>
	private const string ATLAS_PATH = "Atlas/";

	public MGUtility()
	{
	}
	#region Color
	/// <summary>
	/// These are public static fields, not constants, so assigning one changes the color for every
	/// later caller.
	/// </summary>
	public static Color sWhiteColor = Color.white;
	/// <summary>
	/// The SetUI*Enable helpers use this as the disabled tint and sWhiteColor as the enabled tint.
	/// </summary>
	public static Color sGrayColor = new Color(0,0,0,1);
	//UI Label描边颜色
	public static Color sLightEffectColor = new Color32(54,33,16,255);		//亮色描边
	public static Color sDeepEffectColor = new Color32(226, 226, 226, 255);	//暗色描边
	//UI Label颜色
	public static Color sLabWhiteColor = new Color32(227,223,196,255);
	public static Color sLabBrownColor = new Color32(71,50,23,255);
	public static Color sLabRedColor = new Color32(233,0,0,255);
	public static Color sLabForceAdd = new Color32(23, 252, 255, 255);
	public static Color sSkillTypeGrayColor = new Color32(54,46,43,255);	//则阐功技能类型不可用灰色
	public static Color sEquipCurrColor = new Color32(54, 46, 43, 255);     //当前装备属性
	public static Color sEquipNextColor = new Color32(129, 170, 172, 255);  //成长之后属性
	/// <summary>
	/// 推荐使用下面5个颜色
	/// </summary>
	public static Color sLabEquipCurrColor = new Color32(34, 172, 56, 255); // 当前装备属性
	public static Color sLabEquipNextColor = new Color32(129, 170, 172, 255); // 成长之后属性
	public static Color sLabNormalLVColor = new Color32(255, 204, 68, 255); // 普通等级英雄颜色
	public static Color sLabEliteLVColor = new Color32(207, 100, 246, 255); // 精英等级英雄颜色
    /// 签到
    public static Color sLabSignedColor = new Color32(226, 226, 226, 255); // 已经签到颜色
    public static Color sLabNotSignColor = new Color32(129, 170, 172, 255); // 未签到的颜色

	public static Color sLabLadderWin   = new Color32(54,46,43,255); //天梯赛胜利的颜色
	public static Color sLabLadderLose   = new Color32(129, 170, 172, 255); // 天梯赛失败的颜色

	#endregion

	#region 是否达到绽放条件
	/// <summary>
	/// True only when the current config id is 100, 101 or 102.
	/// </summary>
	public static bool IsDNY()
	{
		// The current config id is compared against fixed values offset by 100. IsShowIcon is true
		// for every id except the ones matched by IsJTZH, IsJTEN and IsBrilaren.
		return Single<FenleVexConfig>.Instance.GetCurConfig().m_iId == (0 + 100) ||
			Single<FenleVexConfig>.Instance.GetCurConfig().m_iId == (1 + 100) ||
			Single<FenleVexConfig>.Instance.GetCurConfig().m_iId == (2 + 100);
	}
    public static bool IsBrilaren()
	{
		return Single<FenleVexConfig>.Instance.GetCurConfig().m_iId == (7 + 100);
	}
	public static bool IsJTEN()
	{
		return Single<FenleVexConfig>.Instance.GetCurConfig().m_iId == (6 + 100);
	}
	public static bool IsJTZH()
	{
		return Single<FenleVexConfig>.Instance.GetCurConfig().m_iId == (5 + 100);
	}

	public static bool IsShowIcon()
	{
		return !(Single<FenleVexConfig>.Instance.GetCurConfig().m_iId == (5 + 100)) &&
            !(Single<FenleVexConfig>.Instance.GetCurConfig().m_iId == (6 + 100)) &&
            !(Single<FenleVexConfig>.Instance.GetCurConfig().m_iId == (7 + 100));
	}
	#endregion

	#region ui控件功能
	/// <summary>
	/// The object itself must carry a Collider, a UIButton and a UIWidget; there is no null check
	/// on any of the three GetComponent results. Turning off the collider stops clicks, and turning
	/// off the UIButton stops its hover and press effects.
	/// </summary>
	public static void SetUIButtonEnable(GameObject obj, bool enable)
	{
		obj.GetComponent<Collider>().enabled = enable;
		obj.GetComponent<UIButton>().enabled = enable;
		obj.GetComponent<UIWidget>().color = enable ? sWhiteColor : sGrayColor;
	}

	/// <summary>
	/// Only the root collider is toggled, but the tint reaches every UIWidget below it, inactive
	/// ones included because of the true argument.
	/// </summary>
	public static void SetUIClickEnable(GameObject obj, bool enable)
	{		
		obj.GetComponent<Collider>().enabled = enable;
		UIWidget[] uiWlist = obj.GetComponentsInChildren<UIWidget>(true);
		foreach (var uiW in uiWlist)
		{
			uiW.color = enable ? sWhiteColor : sGrayColor;
		}
	}

	public static void SetUISpriteEnable(UISprite sprite, bool enable)
	{
		sprite.color = enable ? sWhiteColor : sGrayColor;
	}

	/// <summary>
	/// Enabled labels get sLabWhiteColor with an outline effect. Disabled labels get sLabRedColor
	/// with no effect.
	/// </summary>
	public static void SetUILabelEnable(UILabel label, bool enable)
	{
		label.color = enable ? sLabWhiteColor : sLabRedColor;
		label.effectStyle = enable ? UILabel.Effect.Outline : UILabel.Effect.None;
	}

	/// <summary>
	/// Only the color changes here; the label's effect style is left as it was.
	/// </summary>
	public static void SetUILabelEnable(UILabel label, bool enable, Color col1, Color col2)
	{
		label.color = enable ? col1 : col2;
	}
	#endregion

	#region 获得object相关内容
	//查找子物体赋值时,对子物体名字做检查
	public static GameObject GetSubObj(GameObject parentObj, string subname)
	{
		// The child must exist: Find returns null for a missing path, and reading .gameObject from
		// it throws.
		GameObject subObj = parentObj.transform.Find(subname).gameObject;
		return subObj;
	}

	/// <summary>
	/// Builds the hierarchy path by recursing up through the parents, so Button under Panel under
	/// Root gives "Root/Panel/Button". A null object gives an empty string.
	/// </summary>
	public static string GetFullName(GameObject obj)
	{
		if (obj == null)
		{
			return string.Empty;
		}
		if (obj.transform.parent != null)
		{
			return GetFullName(obj.transform.parent.gameObject) + "/" + obj.name;
		}
		return obj.name;
	}

	/// <summary>
	/// With a parent, the name is resolved as a path relative to the parent's transform. Without
	/// one, GameObject.Find searches the whole scene. An empty name is logged; a missing object or
	/// a missing component returns null.
	/// </summary>
	public static T GetCompt<T>(GameObject objParent, string strObjName)
		where T : Component
	{
		T t = null;
		if (string.IsNullOrEmpty(strObjName))
		{
	        Debug.LogError("string.IsNullOrEmpty " + strObjName);
			return t;
		}

		GameObject obj = null;
		if (objParent != null && objParent.transform != null)
		{
			Transform trans = objParent.transform.Find(strObjName);
			if (trans != null)
			{
				obj = trans.gameObject;
			}
		}
		else
		{
			obj = GameObject.Find(strObjName);
		}
		if (obj == null)
		{
			return t;
		}

		t = obj.GetComponent<T>();
		return t;
	}

	//父对象可以是空,
	public static GameObject GetObj(GameObject objParent, string strObjName)
	{
		// Unlike GetCompt, an empty name returns null here without logging.
		if (string.IsNullOrEmpty(strObjName))
		{
			return null;
		}

		GameObject obj = null;
        if (objParent != null && objParent.transform != null)
        {
			if(objParent.transform.Find(strObjName) != null)
			{
				obj = objParent.transform.Find(strObjName).gameObject;
			}
		}
		else
		{
			obj = GameObject.Find(strObjName);
		}

		return obj;
	}

	#endregion

	#region 改变图集
	/// <summary>
	/// Entry point of the ChangeAtlas chain, which goes name, then GameObject, then UISprite, then
	/// atlas name, then loaded prefab, then ChangeAtlasCallBack. A missing object is logged and
	/// nothing changes.
	/// </summary>
	public static void ChangeAtlas(string objname, string atlasname, string spritename)
	{
		GameObject gobj = GameObject.Find(objname);
		if(gobj == null)
		{
			Debug.LogError("Change Atlas obj [" + objname + "] is null!!!");
			return;
		}

		ChangeAtlas(gobj, atlasname, spritename);
	}

	public static void ChangeAtlas(GameObject obj, string atlasname, string spritename)
	{
		if (obj == null)
		{
			return;
		}

		UISprite sprite = obj.GetComponent<UISprite>();
		ChangeAtlas(sprite, atlasname, spritename);
	}
	
	/// <summary>
	/// Same as the four-argument overload with snap false, so the sprite keeps its current size.
	/// </summary>
	public static void ChangeAtlas(UISprite sprite, string atlasname, string spritename)
	{
		if (sprite == null)
		{
			return;
		}

		// An empty atlas name clears the sprite's atlas instead of leaving the old one in place.
		if (string.IsNullOrEmpty(atlasname))
		{
			sprite.atlas = null;
			LogMgr.Log("Atlas is null", LogType.Log);
			return;
		}
		ChangeAtlas(sprite, atlasname, spritename, false);
	}

	public static void ChangeAtlas(UISprite sprite, string atlasname, string spritename, bool snap)
	{
		if (sprite == null)
		{
			return;
		}

		if (string.IsNullOrEmpty(atlasname))
		{
			sprite.atlas = null;
			LogMgr.Log("Atlas is null", LogType.Log);
			return;
		}
		// A failed load yields null, and the next overload treats that by clearing the atlas.
		GameObject objAtlas = Resources.Load(ATLAS_PATH + atlasname) as GameObject;
		ChangeAtlas(sprite, objAtlas, spritename, snap);
	}

	public static void ChangeAtlas(UISprite sprite, GameObject objAtlas, string spritename, bool snap)
	{
		if (sprite == null)
		{
			return;
		}
		if (objAtlas == null)
		{
			sprite.atlas = null;
			LogMgr.Log("Atlas is null", LogType.Log);
			return;
		}
		// The prefab must have a UIAtlas component; otherwise a null atlas is assigned along with
		// the sprite name.
		UIAtlas atlas = objAtlas.GetComponent<UIAtlas>();
		ChangeAtlasCallBack(sprite, atlas, spritename, snap);
	}

	private static void ChangeAtlasCallBack(UISprite sprite, UIAtlas atlas, string spriteName, bool snap)
	{
		// The atlas is assigned before the sprite name so that the name is looked up in the new
		// atlas. MakePixelPerfect then resizes the widget to the new sprite's native size.
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		if (snap)
		{
			sprite.MakePixelPerfect();
		}
	}
	#endregion

	#region Button回调
	/// <summary>
	/// Does nothing when the object is null or has no UIButton.
	/// </summary>
	public static void AddButtonNotify(GameObject obj, EventDelegate.Callback callback)
	{
		if (obj == null)
		{
			return;
		}
		UIButton btn = obj.GetComponent<UIButton>();
		if (btn == null)
		{
			return;
		}
		AddButtonNotify(btn, callback);
	}

	public static void AddButtonNotify(UIButton btn, EventDelegate.Callback callback)
	{
		if (btn == null)
		{
			return;
		}
		// Each call appends a new delegate to onClick instead of replacing the existing ones, so
		// registering twice fires the callback twice.
		btn.onClick.Add(new EventDelegate(callback));
	}
	#endregion

	#region 滑动界面琐碎功能
	/// <summary>
	/// True only when the content length is strictly greater than the panel's view height
	/// (vertical) or view width (horizontal). Equal lengths return false.
	/// </summary>
	public static bool IsSupportDrag(float curLength, UIScrollView targetScrollView, bool isYPos = true)
	{
		if (isYPos) // 如果是竖直滚动不使用
		{
			if (curLength > targetScrollView.panel.GetViewSize().y)
			{
				return true;
			}
		}
		else//如果是水平滚动不使用
		{
			if (curLength > targetScrollView.panel.GetViewSize().x)
			{
				return true;
			}
		}
		return false;
	}
	#endregion

	#region 字符串和换行
	//截取指定长度字符串
	public static string GetString(string str, int len)
	{
		// Cuts the string at a display width of len, where characters above code 255 count 2 and
		// the rest count 1. With len 5, "ab中文c" runs 1, 2, 4, 6; 6 passes 5 at index 3, so the
		// result is "ab中". A character that lands exactly on len is kept.
		string result = string.Empty;
		int strlen = StrToCharLength(str);
		int leng = str.Length;

		int currlen = 0;
		int tagtIndex = 0;
		if (strlen > len)
		{
			for (int i = 0; i < leng; i++)
			{
				if (Convert.ToInt32(str.ToCharArray()[i]) > 255)
				{
					currlen += 2;
				}
				else
				{
					currlen++;
				}
				if (currlen > len)
				{
					tagtIndex = i;
					break;
				}
				else if (currlen == len)
				{
					tagtIndex = i + 1;
					break;
				}
			}
			if (tagtIndex >= 0)
			{
				result = str.Substring(0, tagtIndex);
			}

		}
		else
		{
			result = str;
		}
		return result;
	}

	/// <summary>
	/// Recursively splits the string into pieces no wider than len using GetString, joining them
	/// with targetChar. With len 4, "ab中文c" (width 7) gives "ab中", and the rest "文c" (width 3)
	/// fits, so the result is "ab中\n文c".
	/// </summary>
	public static string GetNewlineString(string str, int len, string targetChar = "\n")
	{
		string result = string.Empty;
		int strlen = StrToCharLength(str);
		if (strlen > len)
		{
			result = GetString(str, len);
			string newstr = str.Remove(0, result.Length);
			result = result + targetChar + GetNewlineString(newstr, len, targetChar);
		}
		else
		{
			result = str;
		}
		return result;
	}

	/// <summary>
	/// Display width of the string: "a中" gives 1 + 2 = 3. It is used by GetString and
	/// GetNewlineString to decide whether cutting is needed.
	/// </summary>
	public static int StrToCharLength(string str)
	{
		int strlen = 0;
		int leng = str.Length;
		for(int i = 0; i < leng; i++)
		{
			if (Convert.ToInt32(str.ToCharArray()[i]) > 255)
			{
				strlen += 2;
			}
			else
			{
				strlen++;
			}
		}
		return strlen;
	}
	#endregion

	#region 挂载相关
	/// <summary>
	/// The child is reparented under parentObj, placed at local origin with unit scale, and
	/// activated. Only parentObj is null-checked.
	/// </summary>
	public static void Attach(GameObject parentObj, GameObject targObj)
	{
        if (parentObj == null)
        {
            LogMgr.Log("Attach Obj is null!!!", LogType.Log);
            return;
        }
		targObj.transform.parent = parentObj.transform;
		targObj.transform.localPosition = new Vector3(0f, 0f, 0f);
		targObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		targObj.SetActive(true);
    }

	//自动根据父对象的深度来调整子对象的深度
	public static void AddDepth(GameObject parentObj, GameObject targObj, int depth = 50)
	{
		// Each UIPanel in targObj, targObj itself included, is raised by the parent panel's depth
		// plus the offset. A child at depth 2 under a parent at 10 with the default 50 ends at 62.
		// The depths are added to, not set, so a second call raises them again.
		UIPanel parentPanel = parentObj.GetComponent<UIPanel>();
		UIPanel[] targObjPanel = targObj.GetComponentsInChildren<UIPanel>();
		if (parentPanel != null && targObjPanel.Length != 0)
		{
			for (int i = 0; i < targObjPanel.Length; i++)
			{
				targObjPanel[i].depth = targObjPanel[i].depth + parentPanel.depth + depth;
			}
		}
	}


    #endregion
	public static bool IsHaveShieldWorld(string strMsg)
	{
	    // An empty message or one containing any space is rejected with text 2060. Otherwise
	    // SBParse decides, and a hit is rejected with text 2061. Both rejections set the message
	    // UI state and return true.
	    if (strMsg == string.Empty || strMsg.Contains(" "))
	    {
	        Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
			if (MessageWindow.Instance != null)
			{
				MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(2060));
			}
	        return true;
	    }

	    if (GameMain.Instance.sb.SBParse(strMsg, out strMsg))
	    {
	        Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
			if (MessageWindow.Instance != null)
			{
				MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(2061));
			}
			return true;
	    }
		return false;
	}


	/// <summary>
	/// Appends the character ID to the key, so "Guide" with ID 1001 becomes "Guide1001", which
	/// keeps stored values separate per character.
	/// </summary>
	public static string GetPlayerPrefsKey(string key)
	{
		return key + Single<CAccountData>.Instance.m_uiCharID;
	}

	/// <summary>
	/// Same as GetPlayerPrefsKey, but keyed by account ID so the value is shared by all characters
	/// of the account.
	/// </summary>
	public static string GetKeyForAccount(string key)
	{
		return key + Single<CAccountData>.Instance.m_uiAccountID;
	}

	/// <summary>
	/// The IsJTEN and IsJTZH configs force English or Chinese and ignore the argument. The chosen
	/// language is saved to PlayerPrefs as its enum name before the SDK manager is told.
	/// </summary>
	public static void SetLanguage(LanguageCode type)
	{
		if (IsJTEN())
		{
			GameGlobal.lc = LanguageCode.EN;
		}
		else if (IsJTZH())
		{
			GameGlobal.lc = LanguageCode.ZH;
		}
		else
		{
			GameGlobal.lc = type;
		}
		PlayerPrefs.SetString(GameGlobal.LanguagKey, GameGlobal.lc.ToString());
		GameMain.GetSDKManager().SetLanguage();
	}

	/// <summary>
	/// 读秒
	/// </summary>
	/// <param name="startTime">开始时间</param>
	/// <param name="lastDay">持续时间(天)</param>
	/// <param name="clock">仪表</param>
	public static void SetCountdown(uint startTime, byte lastDay, ref CCalculagraph clock)
	{
		// A null clock is created through the ref parameter, so the caller's variable is filled
		// in.
		if (clock == null)
		{
			clock = new CCalculagraph(false);
		}
		DateTime start = GameGlobal.ConvertDateTime(startTime);
		// The remaining seconds are start plus lastDay days minus now. The value goes negative
		// once that moment has passed and is passed to SetTime as it is.
		float time = (float)(start.AddDays(lastDay) - GameGlobal.Now).TotalSeconds;
		clock.SetTime(time);
	}
	
	/// <summary>
	/// 扫荡用的倒计时
	/// </summary>
	/// <param name="startTime"></param>
	/// <param name="lastSecond"></param>
	/// <param name="clock"></param>
	public static void SetCountdown(DateTime startTime, uint lastSecond, ref CCalculagraph clock)
	{
		if (clock == null)
		{
			clock = new CCalculagraph(false);
		}
		// Same as the day-based overload, but the start is already a DateTime and the duration is
		// in seconds.
		float time = (float)(startTime.AddSeconds(lastSecond) - GameGlobal.Now).TotalSeconds;
		clock.SetTime(time);
	}

    public static RenderTexture SetCameraTexturn(ref Camera camera, ref UITexture texturn)
    {
        // The render texture matches the UITexture's pixel size and is shared by the camera and
        // the widget. It is returned so the caller can release it later.
        RenderTexture texture = new RenderTexture(texturn.width, texturn.height, 10);
        camera.targetTexture = texture;
        texturn.mainTexture = texture;
		return texture;
    }

	public static uint GetFightAbility(Dictionary<eAttribute, float> dic)
	{
		float fightAbility = 0f;
		// Each listed attribute is weighted and summed: health counts 0.1, crit damage and crit
		// resist count 1, the other listed ones count 2, and unlisted keys are ignored. Health
		// 1000 and attack 50 give 100 + 100 = 200. The cast to uint drops the fraction.
		foreach (KeyValuePair<eAttribute, float> variable in dic)
		{
			switch (variable.Key)
			{
				case eAttribute.eAT_MaxHealthPoint:
					fightAbility += 0.1f * variable.Value;
					break;
				case eAttribute.eAT_Attack:
					fightAbility += 2 * variable.Value;
					break;
				case eAttribute.eAT_Armor:
					fightAbility += 2 * variable.Value;
					break;
				case eAttribute.eAT_CritValue:
					fightAbility += 2 * variable.Value;
					break;
				case eAttribute.eAT_Tenacity:
					fightAbility += 2 * variable.Value;
					break;
				case eAttribute.eAT_IgnoreArmorValue:
					fightAbility += 2 * variable.Value;
					break;
				case eAttribute.eAT_Block:
					fightAbility += 2 * variable.Value;
					break;
				case eAttribute.eAT_CritDamage:
					fightAbility += 1 * variable.Value;
					break;
				case eAttribute.eAT_CritResist:
					fightAbility += 1 * variable.Value;
					break;
				case eAttribute.eAT_DamageRate:
					fightAbility += 2 * variable.Value;
					break;
				case eAttribute.eAT_DamageReduction:
					fightAbility += 2 * variable.Value;
					break;
			}
		}
		return (uint)fightAbility;
	}

	public static uint GetFightAbilityByFormula(Dictionary<eAttribute, float[]> dic, uint x, Dictionary<eAttribute, float> attDic)
	{
		// Every per-attribute formula is evaluated at x, and the flat attDic values are added on
		// top, either to matching keys or as new ones. The merged table is then scored by
		// GetFightAbility.
		Dictionary<eAttribute, float> temp = new Dictionary<eAttribute, float>();
		foreach (KeyValuePair<eAttribute, float[]> variable in dic)
		{
			temp.Add(variable.Key, GetFormulaResult(variable.Value, x));
		}
		foreach (KeyValuePair<eAttribute, float> variable in attDic)
		{
			if (temp.ContainsKey(variable.Key))
			{
				temp[variable.Key] += variable.Value;
			}
			else
			{
				temp.Add(variable.Key, variable.Value);
			}
		}
		return GetFightAbility(temp);
	}

	public static float GetFormulaResult(float[] formula, uint x)
	{
		// The formula is the cubic f0*x³ + f1*x² + f2*x + f3. [1, 0, 2, 5] at x = 3 gives 27 + 0 +
		// 6 + 5 = 38. Any other array length is logged and yields 0.
		if (formula.Length != 4)
		{
			Debug.LogError("公式不对");
			return 0;
		}
		return formula[0] * Mathf.Pow(x, 3) + formula[1] * Mathf.Pow(x, 2) + formula[2] * x + formula[3];
	}

	/// <summary>
	/// 弹出提示消息
	/// </summary>
	public static void Message(string str)
	{
		// The UI state is set even when no MessageWindow instance exists, in which case the text
		// is not shown.
		Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
		if (MessageWindow.Instance != null)
		{
			MessageWindow.Instance.PopupMessage(str);
		}
	}

	public static void BuyTips(uint num, MessageWindow.OnOkButton del)
	{
		Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
		MessageWindow.Instance.Show(Language.Get(20011), string.Format(Language.Get(20343), num), eMessageButtonType.eOKCancelButton);
		// The gem balance is checked when OK is pressed, not when the dialog opens. Too few gems
		// opens the top-up window and skips del. Assigning OnOkEvent replaces any earlier handler.
		MessageWindow.Instance.OnOkEvent = delegate
		{
			if (Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem] < num)
			{
				Single<CUIManager>.Instance.UIState = eUIState.eUI_Topup;
				if (TopupWindow.Instance != null)
				{
					TopupWindow.Instance.showChild();
				}
			}
			else
			{
				if (del != null)
				{
					del();
				}
			}
		};
	}
	/// <summary>
	/// 获取奖励领取状态
	/// </summary>
	/// <param name="info"></param>
	/// <param name="haveNum"></param>
	/// <param name="needNum"></param>
	/// <param name="type"></param>
	/// <param name="index"></param>
	/// <returns></returns>
	public static eTaskState GetBonusState(CTaskBase info, ref uint haveNum, ref uint needNum, eRewardActivityType type, ushort index)
	{
		// The checks run in order: month-card lottery already drawn, then bonus already recorded,
		// then task progress. haveNum and needNum are filled only when the last check is reached.
		if (type == eRewardActivityType.eBET_MonthCardLottery && Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_DailyMonthCardLottery) != 0)
		{//月卡福利如果已经抽过一次，就代表领取过了
			return eTaskState.AlreadyGet;
		}
		if (Single<CAccountData>.Instance.GetBonusState(type, index))
		{
			return eTaskState.AlreadyGet;
		}
		return Single<TaskUtility>.Instance.TaskComplete(info, ref haveNum, ref needNum) ? eTaskState.CanGet : eTaskState.CanDo;
	}

	public static DateTime ZeroOclock(DateTime time)
	{
		// Keeps the date and drops the time of day. The new DateTime has Kind Unspecified,
		// whatever the input's Kind was.
		return new DateTime(time.Year, time.Month, time.Day, 0, 0, 0);
	}

	public static string GetItemNumWithColor(ushort itemID, ushort needNum, bool red = true)
	{
		if (red)
		{
			// The count takes the first tag when the player holds fewer than needed and the second
			// tag otherwise; the slash and the need use the second tag. Holding 3 of 5 gives
			// "[FE551A]3[9EFD00]/5". Without red the result is just "3/5".
			return string.Format("{0}{1}[9EFD00]/{2}", Single<CAccountData>.Instance.GetItemCount(itemID) < needNum ? "[FE551A]" : "[9EFD00]"
				, Single<CAccountData>.Instance.GetItemCount(itemID), needNum);
		}
		return string.Format("{0}/{1}", Single<CAccountData>.Instance.GetItemCount(itemID), needNum);
	}

	public static string GetCoinNumWithColor(CAccountData.eCoinType type, uint needNum, bool red)
	{
		if (red)
		{
			// Same layout as GetItemNumWithColor, using the coin balance indexed by the coin type.
			return string.Format("{0}{1}[9EFD00]/{2}", Single<CAccountData>.Instance.m_CoinArray[(byte)type] < needNum ? "[FE551A]" : "[9EFD00]"
				, Single<CAccountData>.Instance.m_CoinArray[(byte)type], needNum);
		}
		return string.Format("{0}/{1}", Single<CAccountData>.Instance.m_CoinArray[(byte)type], needNum);
	}

	public static bool GetMaterialInfo(ushort itemID, ref ushort have, ref ushort need, ref ushort matID)
	{
		CItem item = Single<GameConfig>.Instance.GetItemInfo(itemID);
		if (item == null)
		{
			return false;
		}
		if (item.ComposeMaterialMap == null)
		{
			return false;
		}
		// The ref values are overwritten for each material in turn, and the method returns true at
		// the first one the player has enough of. If none qualify, they hold the last material's
		// values. If the map is empty, they are left untouched.
		foreach(var matInfo in item.ComposeMaterialMap)
		{
			have = Single<CAccountData>.Instance.GetItemCount(matInfo.Key);
			need = matInfo.Value;
			matID = matInfo.Key;
			if (have >= need)
			{
				return true;
			}
		}
		return false;
	}

	public static string GetDebrisName(eEquip type)
	{
		// Types not listed return a single space.
		string result = " ";
		switch(type)
		{
			case eEquip.eEquip_Debris:
				result = "debris";
				break;
			case eEquip.eEquip_Chips:
			case eEquip.eItem_ArtifactChips:
				result = "piece";
				break;
			case eEquip.eEquip_FashionStoun:
				result = "no3_s";
				break;
		}
		return result;
	}

	public static string GetAttributeStr(float value, eAttribute Attribute)
	{
		if (Attribute == eAttribute.eAT_DamageRate || Attribute == eAttribute.eAT_DamageReduction)
		{
			// Damage rate and reduction are stored in hundredths of a percent: 1250.7 truncates to
			// 1250 and shows as "12.5%". Other attributes show as truncated integers.
			return (int)value / 100.0f + "%";
		}
		return ((int)value).ToString();
	}

	public static void CloseConnected()
	{
		// The socket is closed before the network state is cleaned. Time.timeScale goes back to 1
		// so that a paused or sped-up game runs normally afterwards.
		Single<CNetwork>.Instance.CloseSocket();
		Single<CNetwork>.Instance.Clean();
		GameMain.Instance.IsConnected = false;
		Time.timeScale = 1;
	}

	public static string GetItemTips(CItem ItemInfo, CEquipData ed = null)
	{
		string result = string.Empty;
		string baseStr = StringX.GetStringX(ItemInfo.sIntroduction);
		// Material-like types show only the introduction text.
		if (ItemInfo.btType == (byte)eEquip.eItem_Type_Material || ItemInfo.btType == (byte)eEquip.eItem_Type_SpRelic
			|| ItemInfo.btType == (byte)eEquip.eItem_Type_ArtifactMaterial || ItemInfo.btType == (byte)eEquip.eItem_Type_LegendMaterial)
		{
			result = baseStr;
		}
		else if(ItemInfo.btType == (byte)eEquip.eEquip_Diamond)
		{
			// Gems show the owned count, then one line per gem attribute, then the introduction.
			result = string.Format(Language.Get("1782"), Single<CAccountData>.Instance.GetItemCount(ItemInfo.uiID));
			if (Single<GameConfig>.Instance.GetGemAttributeDic(ItemInfo.uiID) != null)
			{
				foreach (KeyValuePair<eAttribute, float> variable in Single<GameConfig>.Instance.GetGemAttributeDic(ItemInfo.uiID))
				{
					result += "\n" + Single<CUIManager>.Instance.propertyTextArray[(byte)variable.Key] + "+" + GetAttributeStr(variable.Value, variable.Key);
				}
			}
			result += "\n" + baseStr;
		}
		else if(ItemInfo.btType >= (byte)eEquip.eEquip_Armet && ItemInfo.btType <= (byte)eEquip.eEquip_Weapon)
		{
			result = baseStr;
			result += "\n" + Single<EquipUtility>.Instance.GetBaseAttDes(ItemInfo.uiID);
			if (ed != null)
			{
				bool needAddLine = false;
				for (int i = 0; i < ed.GemArray.Length; i++)
				{
					// One blank line is added before the first nonzero gem slot only.
					if (ed.GemArray[i] != 0 && !needAddLine)
					{
						result += "\n";
						needAddLine = true;
					}
					foreach (var variable in BackFactory.diamond.GetGemAttr(ed.GemArray[i]))
					{
						result += "\n" + BackFactory.diamond.GetNameByID(ed.GemArray[i]) + " " + BackFactory.selectEquip.GetAttrDesc(variable.Key, variable.Value);
					}
				}
				result += "\n";
				result += "\n" + Language.Get(21042);
				// Random attributes are listed with the configured min to max range after each
				// rolled value.
				CEquipRandAttInfo raInfo = Single<GameConfig>.Instance.m_EquipRandAttDic[ed.usEquipID];
				foreach (var variable in ed.RandomAttribute)
				{
					CEquipRandAtt raAtt = null;
					if (raInfo.AttDic.TryGetValue(variable.Key, out raAtt))
					{						
						float min = raAtt.fMin;
						float max = raAtt.fMax;
						result += "\n" + BackFactory.selectEquip.GetAttrDesc(variable.Key, variable.Value) + " (" + GetAttributeStr(min, variable.Key) + "～" + GetAttributeStr(max, variable.Key) + ")";
					}
				}
				CEquipLevel eqLev = Single<GameConfig>.Instance.GetEquipLevelInfo(ed.usEquipID, ed.ucEquipLevel);
				if (eqLev.Suit != 0)
				{
					result += "\n";
					result += "\n" + Language.Get(21020);
					if(Single<GameConfig>.Instance.m_equipSuitItemDic.ContainsKey(eqLev.Suit))
					{
						List<ushort> suitItemList = Single<GameConfig>.Instance.m_equipSuitItemDic[eqLev.Suit];
						for (int i = 0; i < suitItemList.Count; i++)
						{
							CItem item = Single<GameConfig>.Instance.GetItemInfo(suitItemList[i]);
							// The first 8 characters of each suit item's sName are dropped before
							// the name is converted.
							result += "\n[3e0000]" + StringX.GetStringX(item.sName.Remove(0, 8));
						}
					}
					// Each suit bonus line starts with the piece-count key, followed by the
					// attribute description.
					foreach(var variable in Single<GameConfig>.Instance.GetSuitDic(eqLev.Suit))
					{
						foreach (var diction in variable.Value)
						{
							result += "\n" + variable.Key + Language.Get(21011) + BackFactory.selectEquip.GetAttrDesc(diction.Key, diction.Value);
						}
					}
				}
			}
		}
		else
		{
			// All other types show the owned count followed by the introduction.
			result = string.Format(Language.Get("1782"), Single<CAccountData>.Instance.GetItemCount(ItemInfo.uiID)) + "\n" + baseStr;
		}
		return result;
	}

	/// <summary>
	///显示材料合成途径
	/// </summary>
	public static void ShowMaterialOrigin(ushort matID)
	{
		// The UI state is set first; the window is filled only if an instance exists after that.
		Single<CUIManager>.Instance.UIState = eUIState.eUI_MaterialOrigin;
		if (MaterialOriginWindow.Instance != null)
		{
			MaterialOriginWindow.Instance.SetUI(matID);
		}
	}

	public static CAccountData.eCoinType ChangeShopTypeToCoinType(eShopType type)
	{
		switch(type)
		{
			case eShopType.eST_GuildShop:			//公会商店
				return CAccountData.eCoinType.eCT_GuildActivity;
			case eShopType.eST_CourageShop:			//勇气商店
				return CAccountData.eCoinType.eCT_CourageShop;
			case eShopType.eST_ArenaPointShop:		//竞技场商店
				return CAccountData.eCoinType.eCT_ArenaPoints;
			case eShopType.eST_ExpeditionShop:		//梦境商店
				return CAccountData.eCoinType.eCT_DreamStone;
			case eShopType.eST_CrystalShop:			//水晶商店
				return CAccountData.eCoinType.eCT_Crystal;
			case eShopType.eST_Feather:
				return CAccountData.eCoinType.eCT_Feather;
			// Unknown shop types are logged and fall back to gold.
			default:
				Debug.LogError("没有这个类型");
				return CAccountData.eCoinType.eCT_Gold;
		}
	}

	public static void GetCoinTip(CAccountData.eCoinType type, out string name, out string des)
	{
		// Only arena points, guild activity, crystal and feather fill name and des. Every other
		// type leaves both null, so callers must handle null.
		name = null;
		des = null;
		switch (type)
		{
			case CAccountData.eCoinType.eCT_Gold:			//金币
				break;
			case CAccountData.eCoinType.eCT_Gem:			//宝石
				break;
			case CAccountData.eCoinType.eCT_ArenaPoints:	//竞技点
				name = Language.Get(30029);
				des = string.Format(Language.Get(30030), Single<CAccountData>.Instance.m_CoinArray[(byte)type]);
				break;
			case CAccountData.eCoinType.eCT_GuildActivity:	//公会点
				name = Language.Get(30031);
				des = string.Format(Language.Get(30032), Single<CAccountData>.Instance.m_CoinArray[(byte)type]);
				break;
			case CAccountData.eCoinType.eCT_CourageShop:	//勇气币
				break;
			case CAccountData.eCoinType.eCT_DreamStone:		//梦境之石
				break;
			case CAccountData.eCoinType.eCT_Crystal:		//水晶
				name = Language.Get(30037);
				des = string.Format(Language.Get(30038), Single<CAccountData>.Instance.m_CoinArray[(byte)type]);
				break;
			case CAccountData.eCoinType.eCT_Feather:		//阵灵
				name = Language.Get(30039);
				des = string.Format(Language.Get(30040), Single<CAccountData>.Instance.m_CoinArray[(byte)type]);
				break;
			default:
				Debug.LogError("没有这个类型");
				break;
		}
	}
}

public class SortByGameObjName
{
	/// <summary>
	/// Orders by the numeric value of the names, so "10" sorts after "9". Every name must parse as
	/// a uint or uint.Parse throws. The method matches Comparison&lt;Transform&gt;, so it can be
	/// passed as list.Sort(new SortByGameObjName().Compare).
	/// </summary>
	public int Compare(Transform a, Transform b)
	{
		uint result1 = uint.Parse(a.name);
		uint result2 = uint.Parse(b.name);
		if (result1 > result2)
		{
			return 1;
		}
		if (result1 < result2)
		{
			return -1;
		}
		else
		{
			return 0;
		}
	}

	/// <summary>
	/// Compares the first child's name parsed as a ulong, so each Transform needs at least one
	/// child with a numeric name.
	/// </summary>
	public static int CompareU64(Transform a, Transform b)
	{
		ulong result1 = ulong.Parse(a.GetChild(0).name);
		ulong result2 = ulong.Parse(b.GetChild(0).name);
		if (result1 > result2)
		{
			return 1;
		}
		if (result1 < result2)
		{
			return -1;
		}
		else
		{
			return 0;
		}
	}
}

public class SortByGameObjNameReverse
{
	/// <summary>
	/// Descending counterpart of SortByGameObjName.Compare, with the same rule that names must
	/// parse as uint.
	/// </summary>
	public int Compare(Transform a, Transform b)
	{
		uint result1 = uint.Parse(a.name);
		uint result2 = uint.Parse(b.name);
		if (result1 > result2)
		{
			return -1;
		}
		if (result1 < result2)
		{
			return 1;
		}
		else
		{
			return 0;
		}
	}
}
