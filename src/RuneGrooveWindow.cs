/*
 * Builds the rune-groove screen: one slot widget per configured groove, placed from the groove's
 * coordinates. It also keeps six running elemental totals shown in the side labels. Init creates
 * the slots from the GameConfig groove list in list order, and that order is the index SetRuneItem
 * later uses to reach a slot. When a rune is put on or taken off, SetRuneItem updates the slot
 * widget, hides the sub-panel that triggered the change, and adds or subtracts the rune's
 * attribute value. Instance points to the most recently awakened window, and the slot widgets
 * reach the sub-panels through it.
 */
using UnityEngine;
using System.Collections.Generic;

public class RuneGrooveWindow : BaseWindow
{
    /// <summary>
    /// Resources path of the prefab instantiated for every groove slot.
    /// </summary>
    const string ITEM_PATH = "RuneProperty";
    /// <summary>
    /// 关闭统一按钮
    /// </summary>
    private GameObject m_objCloseBtn;

    private GameObject m_obj;
    public static RuneGrooveWindow Instance;

    /// <summary>
    /// 寒冰攻击强化
    /// </summary>
    public UILabel m_coldReinforce;
    /// <summary>
    /// 烈火攻击强化
    /// </summary>
    public UILabel m_fireReinforce;
    /// <summary>
    /// 雷电攻击强化
    /// </summary>
    public UILabel m_thunderReinforce;
    /// <summary>
    /// 寒冰抗性
    /// </summary>
    public UILabel m_coldResistance;
    /// <summary>
    /// 烈火抗性
    /// </summary>
    public UILabel m_fireResistance;
    /// <summary>
    /// 雷电抗性
    /// </summary>
    public UILabel m_thunderResistance;
    /// <summary>
    /// 符文列表
    /// </summary>
    public GameObject m_RuneList;

    /// <summary>
    /// Running sums of attribute values from inlaid runes. They start at 0 and change only through
    /// SetRightAttribute.
    /// </summary>
    private int coldReinforce;
    private int fireReinforce;
    private int thunderReinforce;
    private int coldResistance;
    private int fireResistance;
    private int thunderResistance;

    [Header("符文")]
    public PlayerEnchantRuneSubWindow playerEnchantRuneSubWindow;
    [Header("选择符文")]
    public SelectEquipWindow SelectEquipView;

    /// <summary>
    /// 符文道具
    /// </summary>
    RuneItem[] tempRuneItem = new RuneItem[0];

    void Awake()
    {
        m_obj = gameObject;
        // Awake runs Init at once, so the groove config list must already be loaded when this
        // window is created.
        base.Awake(false);
        Instance = this;
        m_objCloseBtn = MGUtility.GetObj(m_obj, "MainWidget/Close");
        IConManager.Instance.ChangeSpt("return", ref m_objCloseBtn);
        UIEventListener.Get(m_objCloseBtn).onClick = delegate(GameObject obj)
        {
            // The close button tears down the popup through the UI manager instead of just hiding
            // it.
            Single<CUIManager>.Instance.DesortyPopupUI(eUIState.eUI_RuneGroove, true);
        };
        Init();
    }

    void OnEnable()
    {
        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.InitMaskUI();
        }
    }

    void OnDisable()
    {
        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.RefreshPlayerInfo();
        }
    }

    public void Init()
    {
        List<RuneGroove> existingRuneGrooveList = Single<GameConfig>.Instance.m_CSRuneGroove;
        float x = 0;
        float y = 0;
        tempRuneItem = new RuneItem[existingRuneGrooveList.Count];
        for (int i = 0; i < existingRuneGrooveList.Count; i++)
        {
            int id = 0;
            // Coordinate is read as "x|y", for example "120|-40" places the slot at (120, -40).
            // With fewer than two parts, x and y keep the previous slot's values. A non-numeric
            // part makes int.Parse throw.
            string[] loc = existingRuneGrooveList[i].Coordinate.Split('|');
            if (loc.Length > 1)
            {
                x = int.Parse(loc[0]);
                y = int.Parse(loc[1]);
            }
            GameObject go = Instantiate(Resources.Load(ITEM_PATH)) as GameObject;
            tempRuneItem[i] = go.GetComponent<RuneItem>();
            tempRuneItem[i].UpdateInfo(existingRuneGrooveList[i].Type,
                existingRuneGrooveList[i].Index,
                existingRuneGrooveList[i].UnlockLevel);
            // The slot is attached under the rune list first, so the local position set next is
            // relative to that list.
            MGUtility.Attach(m_RuneList, go);
            go.transform.localPosition = new Vector3(x, y, 0);

            // Slots of the two damage add/subtract types are drawn 1.4 times larger than the rest.
            if (existingRuneGrooveList[i].Type == (uint)RuneType.eHURTADD ||
                existingRuneGrooveList[i].Type == (uint)RuneType.eHURTSUBTRACTING)
            {
                go.transform.localScale = new Vector3(1.4f, 1.4f, 1);
            }
            // Raises the slot's widget depth by 50 relative to this window so it draws above the
            // background.
            MGUtility.AddDepth(gameObject, go, 50);

            SetRightAttribute(id, true);
        }
    }

    //设置右侧信息
    public void SetRightAttribute(int itemId,bool bPutOn)
    {
        // Item id 0 means no rune, and nothing changes.
        if (itemId == 0)
        {
            return;
        }
        CItem itemInfo = Single<GameConfig>.Instance.GetItemInfo((ushort)itemId);
        string[] typeAndValue=null;
        List<RuneAttribute> runeAttribute = Single<GameConfig>.Instance.m_CSRuneAttribute;
        for (int i =0;i < runeAttribute.Count; i++)
        {
            if (runeAttribute[i].ItemID == itemId)
            {
                // Attribute is "type=value", e.g. "12=30" adds 30 to the property whose eAttribute
                // value is 12; the first matching ItemID row wins.
                typeAndValue = runeAttribute[i].Attribute.Split('=');
                break;
            }
        }
        // The totals change only when a rune attribute row with this ItemID exists and its
        // Attribute text contains an '='. Both parts must be integers, or int.Parse throws.
        if (typeAndValue != null && typeAndValue.Length > 1)
        {
            int type = int.Parse(typeAndValue[0]);
            int value = int.Parse(typeAndValue[1]);
            switch (type)
            {
                // Putting a rune on adds its value and taking it off subtracts the same value. An
                // on/off pair for one item therefore leaves the total unchanged; for example, 30
                // in and 30 out returns a total of 50 to 50.
                case (int)eAttribute.eAT_IceEnhancement:
                    if (bPutOn)
                    {
                        coldReinforce += value;
                    }
                    else
                    {
                        coldReinforce -= value;
                    }
                    break;
                case (int)eAttribute.eAT_IceResist:
                    if (bPutOn)
                        {
                            coldResistance += value;
                        }
                    else
                    {
                        coldResistance -= value;
                    }
                    break;
                case (int)eAttribute.eAT_FireEnhancement:
                    if (bPutOn)
                    { 
                        fireReinforce += value;
                    }
                    else
                    {
                        fireReinforce -= value;
                    }
                    break;
                case (int)eAttribute.eAT_FireResist:
                    if (bPutOn)
                    {
                        fireResistance += value;
                    }
                    else
                    {
                        fireResistance -= value;
                    }
                    break;
                case (int)eAttribute.eAT_LightEnhancement:
                    if (bPutOn)
                    {
                        thunderReinforce += value;
                    }
                    else
                    {
                        thunderReinforce -= value;
                    }
                    break;
                case (int)eAttribute.eAT_LightResist:
                    if (bPutOn)
                    {
                        thunderResistance += value;
                    }
                    else
                    {
                        thunderResistance -= value;
                    }
                    break;
                // Strength and max XP rows change no total, but the labels below are still
                // rewritten.
                case (int)eAttribute.eAT_Strength:
                    break;
                case (int)eAttribute.eAT_MaxXPoint:
                    break;
            }
            // All six labels are refreshed from the totals whenever a matching attribute row was
            // found.
            m_coldReinforce.text = coldReinforce.ToString();
            m_coldResistance.text = coldResistance.ToString();
            m_fireReinforce.text = fireReinforce.ToString();
            m_fireResistance.text = fireResistance.ToString();
            m_thunderReinforce.text = thunderReinforce.ToString();
            m_thunderResistance.text = thunderResistance.ToString();
        }
    }

   /// <summary>
   /// Index must be a valid position in the slot array built by Init. Taking off hides the
   /// select-equip view, while putting on hides the inlay sub-panel, each with its own click sound.
   /// </summary>
   public void SetRuneItem(int index,int itemId,bool bPutOn)
    {
        if (!bPutOn)
        {
            LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
            if (Instance.SelectEquipView != null)
            {
                Instance.SelectEquipView.gameObject.SetActive(false);
            }
        }
        else
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            if (Instance.playerEnchantRuneSubWindow != null)
            {
                Instance.playerEnchantRuneSubWindow.gameObject.SetActive(false);
            }
        }
        // The slot widget is updated before the totals, using the same item id and direction.
        tempRuneItem[index].UpdateByIndex(itemId, bPutOn);
        SetRightAttribute(itemId, bPutOn);
    }
}
