/*
 * A window for three blood types (titan, demon and gods), each a chain of points laid out from
 * config. Awake finds widgets through Init and builds the attribute cells. Each enable runs
 * Refresh, which sets tab red points, totals attributes over every owned blood entry and rebuilds
 * the current tab. SelectBloodBar destroys the previous point nodes and clones one per configured
 * point, joined by line sprites, and marks the account's current point with the selection effect,
 * its material, progress and count. The upgrade button checks that point and the owned materials
 * before building a CMsg_Blood.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class UI_TendonAndVessel : BaseWindow
{
    private const string Path = "UI/Template/HeroTendonItem";
    /// <summary>
    /// Set in Awake to the latest instance.
    /// </summary>
    public static UI_TendonAndVessel Instance;
    public EquipPlaceWindows equip;
    /// <summary>
    /// Tab being shown; SelectBloodBar does nothing when asked for this same value.
    /// </summary>
    public eBloodType currentBlood;

    // 动态生成的物体,把它赋给stretch,保存再数组中，卸载时候会
    private List<GameObject> m_objList;
    /// <summary>
    /// Loaded by the first Create call and reused afterwards.
    /// </summary>
    private UnityEngine.Object m_objPrefab; // cache
    private GameObject stretch;
    /// <summary>
    /// Parent of the point nodes; each PointPos is applied as a local position in it.
    /// </summary>
    private GameObject root;
    /// <summary>
    /// Moved under the current point node while shown, and back under stretch before the nodes are
    /// destroyed.
    /// </summary>
    private GameObject selectEffect;
    /// <summary>
    /// Template cloned once for each line between points.
    /// </summary>
    private UISprite mapLineSprite;
    /// <summary>
    /// Config entry of the current point at the account's level; null until a tab is built, and
    /// null again while a rebuild runs.
    /// </summary>
    private CBlood m_curBlood;
    private UIGrid m_gridAllAttribute;
    private UILabel lbl;

    // 自己生成的物体需要卸载
    private GameObject m_obj;
    private UISprite m_btn1;
    private UISprite m_btn2;
    private UISprite m_btn3;
    private GameObject m_sptCombat;
    private GameObject m_returnMenu;
    private UISprite m_Bar;
    private UISprite m_Quality;
    private UISprite m_ItemIcon;
    private UILabel m_LabelDesc;
    private UILabel m_lblAllBattle;
    private UILabel m_lblAllAttr;
    private UILabel m_lblCount;
    private GameObject TopTitleObj;

    /// <summary>
    /// One cell per attribute, filled by CreateAttributeCell and updated by GetAllAttr.
    /// </summary>
    private Dictionary<eAttribute, PetAttributeInfo> m_AllAttObjDic = new Dictionary<eAttribute, PetAttributeInfo>();

    void Awake()
    {
        base.Awake(false);
        Instance = this;
        // Init must run first, because it sets m_obj, which the lookups below search in.
        Init();
        stretch = MGUtility.GetObj(m_obj, "UIStretch");
        root = MGUtility.GetObj(m_obj, "GameObject/UIStretch");
        mapLineSprite = MGUtility.GetCompt<UISprite>(m_obj, "Line");
        selectEffect = MGUtility.GetObj(m_obj, "UIStretch/Keep_UI_xuanze02");
        currentBlood = eBloodType.titan;
        m_gridAllAttribute = MGUtility.GetCompt<UIGrid>(this.gameObject, "UIStretch/Grid_AllAttribute");

        CreateAttribute();
        // Opens the equip panel with the material item of the point last built by SelectBloodBar.
        UIEventListener.Get(m_Quality.gameObject).onClick = (GameObject go) =>
        {
            CItem item = Single<GameConfig>.Instance.GetItemInfo(m_curBlood.MaterialsID);
            equip.gameObject.SetActive(true);
            equip.SetInof(item);
            return;
        };

        lbl = MGUtility.GetCompt<UILabel>(this.gameObject, "UIStretch/sptCombat/_PartyLabel");
        lbl.text = Language.Get(10934);
    }

    void OnEnable()
    {
        HomeWindow.Instance.InitMaskUI();
        // The equip panel starts hidden on every open.
        equip.gameObject.SetActive(false);
        Refresh();
    }

    /// <summary>
    /// 创建玩家属性
    /// </summary>
    private void CreateAttribute()
    {
		AttributeUtility.CreateAttributeCell(m_gridAllAttribute, true, ref m_AllAttObjDic);        
    }

    /// <summary>
    /// 设置特效
    /// </summary>
    /// <param name="ts"></param>
    private void SetEffect(Transform ts)
    {
        selectEffect.transform.parent = ts;
        selectEffect.transform.localPosition = Vector3.zero;
        selectEffect.gameObject.SetActive(true);
    }

    private void ResetEffect()
    {
        selectEffect.transform.parent = stretch.transform;
        selectEffect.gameObject.SetActive(false);
    }

    public void GetAllAttr()
    {
        Dictionary<eAttribute, float> attrMap = new Dictionary<eAttribute, float>();
        // Sums each attribute over every owned blood entry at that entry's own index and level; an
        // attribute giving 10 in one entry and 5 in another totals 15.
        foreach (KeyValuePair<byte, CBloodData> blood in Single<CAccountData>.Instance.m_BloodDic)
        {
            CBlood curBlood = Single<GameConfig>.Instance.GetBlood(blood.Value.ucType, blood.Value.ucIndex, blood.Value.ucLevel);
            foreach (var key in curBlood.PointAttribute)
            {
                if (!attrMap.ContainsKey((eAttribute)key.Key))
                {
                    attrMap.Add((eAttribute)key.Key, key.Value);
                }
                else
                {
                    attrMap[(eAttribute)key.Key] += key.Value;
                }
            }
        }

        AttributeUtility.SetAttributeUI(m_AllAttObjDic, attrMap, false);
        m_gridAllAttribute.Reposition();
        m_lblAllAttr.text = GetAttrDesc(attrMap);
        m_lblAllBattle.text = MGUtility.GetFightAbility(attrMap).ToString();
    }

    /// <summary>
    /// 获取单个精灵属性文字
    /// </summary>
    /// <param name="attrMap"></param>
    /// <returns></returns>
    private string GetAttrDesc(Dictionary<eAttribute, float> attrMap)
    {
        return Single<GameConfig>.Instance.getBaseAttribute(attrMap, false);
    }

    void OnDestroy()
    {
        Clear();
    }

    /// <summary>
    /// 按钮状态选择
    /// </summary>
    private void SelectBar()
    {
        // The selected tab uses Tab01 and the other two use Tab02.
        m_btn1.spriteName = (currentBlood == eBloodType.titan) ? "Tab01" : "Tab02";
        m_btn2.spriteName = (currentBlood == eBloodType.demon) ? "Tab01" : "Tab02";
        m_btn3.spriteName = (currentBlood == eBloodType.gods) ? "Tab01" : "Tab02";
    }
    /// <summary>
    /// 经脉选择
    /// </summary>
    /// <param name="type"></param>
    private void SelectBloodBar(eBloodType type)
    {
        if (currentBlood == type)
        {
            return;
        }
        // Toggled off and on so its components run their disable and enable handlers again.
        TopTitleObj.SetActive(false);
        TopTitleObj.SetActive(true);
        currentBlood = type;
        SelectBar();
        if (!Single<GameConfig>.Instance.m_Blood.ContainsKey((byte)currentBlood))
        {
            Debug.LogError("not find key" + currentBlood);
            return;
        }
        CBloodData accountBlood;
        // With no entry for this type, the first point is current at level 0.
        if (!Single<CAccountData>.Instance.m_BloodDic.ContainsKey((byte)currentBlood))
        {
            accountBlood = new CBloodData();
            accountBlood.ucIndex = 1;
            accountBlood.ucType = (byte)currentBlood;
        }
        else
        {
            accountBlood = Single<CAccountData>.Instance.m_BloodDic[(byte)currentBlood];
        }

        // Must come before ClearObjList: the effect may be parented to a point node, and
        // destroying that node would destroy the effect too.
        ResetEffect();

        ClearObjList();
        m_curBlood = null;
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);

        for (byte i = 1; i <= Single<GameConfig>.Instance.m_Blood[(byte)currentBlood].Count; i++)
        {
            CBlood blood = Single<GameConfig>.Instance.GetBlood((byte)currentBlood, i, 0);
            if (blood == null)
            {
                Debug.LogError("Error");
                return;
            }

            GameObject obj = Create(Path);
            obj.transform.SetParent(root.transform);
            obj.transform.localPosition = blood.PointPos;
            byte lv = blood.MaxLevel;
            // Points before the current index are at max level, the current one is at the account
            // level and later ones are at 0; with index 3, level 2 and max 5 for all, points 1 to
            // 5 get 5, 5, 2, 0, 0.
            byte level = i < accountBlood.ucIndex ? lv : i == accountBlood.ucIndex ? accountBlood.ucLevel : (byte)0;
            if (i == accountBlood.ucIndex)
            {
                CBlood tempBlood = Single<GameConfig>.Instance.GetBlood((byte)currentBlood, i, level);
                m_curBlood = tempBlood;
                CItem itemInfo = Single<GameConfig>.Instance.GetItemInfo(tempBlood.MaterialsID);
                m_Quality.spriteName = "quality" + itemInfo.btQuality;
                m_ItemIcon.atlas = IConManager.Instance.ItemAtlas;
                m_ItemIcon.spriteName = itemInfo.PictureName;
                m_LabelDesc.text = StringX.GetStringX(tempBlood.PointName) + "\n" + StringX.GetStringX(tempBlood.PointDesc);
                // The float cast avoids integer division, so level 2 of max 5 fills 0.4.
                m_Bar.fillAmount = (float)accountBlood.ucLevel / lv;
                // Owned over required, with 0 owned when the item is absent, e.g. 3/10.
                m_lblCount.text = Single<CAccountData>.Instance.m_ItemMap.ContainsKey(m_curBlood.MaterialsID) ?
                   Single<CAccountData>.Instance.m_ItemMap[m_curBlood.MaterialsID] + "/" + m_curBlood.MaterialsNum : 0 + "/" + m_curBlood.MaterialsNum;
                SetEffect(obj.transform);
            }
            // Each point draws the line to the next point; the last point draws none.
            if (i + 1 <= Single<GameConfig>.Instance.m_Blood[(byte)currentBlood].Count)
            {
                setMapLine(obj.transform, Single<GameConfig>.Instance.GetBlood((byte)currentBlood, (byte)(i + 1), 0).PointPos);
            }

            DotPoin dotPoin = obj.GetComponent<DotPoin>();
            // The node shows the config entry at its computed level, while positions come from the
            // level 0 entries.
            dotPoin.Init(level, lv, Single<GameConfig>.Instance.GetBlood((byte)currentBlood, i, level), currentBlood);
        }
    }

    private void setMapLine(Transform startPos, Vector3 endPos)
    {
        UISprite obj = (UISprite)UnityEngine.Object.Instantiate(mapLineSprite);
        obj.transform.parent = startPos;
        // The right pivot fixes the sprite's right end at the start point, so the sprite grows
        // away from there as its width is set.
        obj.pivot = UIWidget.Pivot.Right;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;

        // Vector2.Angle gives only 0 to 180 degrees between start minus end and the x axis.
        Vector3 v3 = startPos.localPosition - endPos;
        float angle = Vector2.Angle(v3, Vector2.right);

        obj.width = (int)Vector2.Distance(startPos.localPosition, endPos);
        obj.gameObject.SetActive(true);
        // When the end is above the start, the angle becomes 360 minus it; with start (0,0) and
        // end (0,100), 90 becomes 270, which turns the right-pivoted sprite of width 100 to reach
        // up to the end.
        if (startPos.localPosition.y < endPos.y)
        {
            angle = 360 - Mathf.Abs(angle);
        }
        obj.transform.eulerAngles = new Vector3(0, 0, angle);
    }

    /// <summary>
    /// 动态克隆物体，记得卸载它
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public GameObject Create(string path)
    {
        if (m_objList == null)
        {
            m_objList = new List<GameObject>();
        }

        // Later calls reuse this prefab whatever path they pass.
        if (m_objPrefab == null)
        {
            m_objPrefab = Resources.Load(path);
        }
        GameObject go = Instantiate(m_objPrefab) as GameObject;
        // Attached under stretch first; callers reparent it afterwards.
        MGUtility.Attach(stretch, go);
        m_objList.Add(go);
        return go;
    }

    /// <summary>
    /// 卸载掉动态生成的物体
    /// </summary>
    public void ClearObjList()
    {
        if (m_objList != null)
        {
            // Line clones are children of these nodes and are destroyed with them.
            for (int i = 0; i < m_objList.Count; ++i)
            {
                DestroyImmediate(m_objList[i]);
            }

            m_objList.Clear();
            // Nulled so the next Create starts a new list.
            m_objList = null;
        }
    }

    void onClickbtn1(GameObject go)
    {
        SelectBloodBar(eBloodType.titan);
    }
    void onClickbtn2(GameObject go)
    {
        SelectBloodBar(eBloodType.demon);
    }
    void onClickbtn3(GameObject go)
    {
        SelectBloodBar(eBloodType.gods);
    }

    /// <summary>
    /// 提高经脉
    /// </summary>
    /// <param name="go"></param>
    void onClicksptCombat(GameObject go)
    {
        // Checks run in order: there is a current point, it is not the last point, the material is
        // owned, and there is enough of it; only then is a CMsg_Blood built for the current type.
        if (m_curBlood == null)
        {
            Debug.LogError("blood is none");
            return;
        }
        if (m_curBlood.IsLastPoint == 1)
        {
            MGUtility.Message(Language.Get(10900));        // 已激活最高级经脉！
            return;
        }
        if (!Single<CAccountData>.Instance.m_ItemMap.ContainsKey(m_curBlood.MaterialsID))
        {
            MGUtility.Message(Language.Get(20205));         // 材料不足
            return;
        }
        if (Single<CAccountData>.Instance.m_ItemMap[m_curBlood.MaterialsID] < m_curBlood.MaterialsNum)
        {
            MGUtility.Message(Language.Get(20205));         // 材料不足
            return;
        }
        CMsg_Blood cmd = new CMsg_Blood((byte)currentBlood);
    }

    void onClickreturnMenu(GameObject go)
    {
        // m_obj is this window's object, so hiding it also triggers OnDisable.
        m_obj.SetActive(false);
        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.OnBackEquipRedPoint();
        }
    }

    public void Refresh()
    {
        // Each tab button gets a red point when BloodRed.IsMeet holds for its type.
        HomeWindow.Instance.ShowRedPoint(new BloodRed().IsMeet(eBloodType.titan), m_btn1.gameObject);
        HomeWindow.Instance.ShowRedPoint(new BloodRed().IsMeet(eBloodType.demon), m_btn2.gameObject);
        HomeWindow.Instance.ShowRedPoint(new BloodRed().IsMeet(eBloodType.gods), m_btn3.gameObject);
        // Setting none first makes SelectBloodBar rebuild the saved tab instead of returning early
        // on the unchanged type.
        eBloodType temp = currentBlood;
        currentBlood = eBloodType.none;
        GetAllAttr();
        SelectBloodBar(temp);
    }

    void OnDisable()
    {
        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.OnBackEquipRedPoint();
        }
    }

    /// <summary>
    /// 监听事件
    /// </summary>
    private void Init()
    {
        m_obj = this.gameObject;
        m_btn1 = MGUtility.GetCompt<UISprite>(m_obj, "UIStretch/btn1");
        m_btn2 = MGUtility.GetCompt<UISprite>(m_obj, "UIStretch/btn2");
        m_btn3 = MGUtility.GetCompt<UISprite>(m_obj, "UIStretch/btn3");
        m_sptCombat = MGUtility.GetObj(m_obj, "UIStretch/sptCombat");
        m_returnMenu = MGUtility.GetObj(m_obj, "returnMenu");
        m_LabelDesc = MGUtility.GetCompt<UILabel>(m_obj, "UIStretch/LabelDesc");
        m_lblAllBattle = MGUtility.GetCompt<UILabel>(m_obj, "UIStretch/_lblAllBattleDesc/lblAllBattle");
        m_lblAllAttr = MGUtility.GetCompt<UILabel>(m_obj, "UIStretch/_lblAllPetAttrDesc/lblAllAttr");
        m_Bar = MGUtility.GetCompt<UISprite>(m_obj, "GameObject/UIStretch/_Bg/Bar");
        m_Quality = MGUtility.GetCompt<UISprite>(m_obj, "UIStretch/_Sprite/Quality");
        m_ItemIcon = MGUtility.GetCompt<UISprite>(m_obj, "UIStretch/_Sprite/ItemIcon");
        m_lblCount = MGUtility.GetCompt<UILabel>(m_obj, "UIStretch/_Sprite/Label");
        TopTitleObj = MGUtility.GetObj(m_obj, "UIStretch/TopTitleBar");

        UIEventListener.Get(m_btn1.gameObject).onClick = onClickbtn1;
        UIEventListener.Get(m_btn2.gameObject).onClick = onClickbtn2;
        UIEventListener.Get(m_btn3.gameObject).onClick = onClickbtn3;
        UIEventListener.Get(m_sptCombat).onClick = onClicksptCombat;
  
        // The click binding comes after ChangeSpt, since that call takes m_returnMenu by ref and
        // may replace it.
        IConManager.Instance.ChangeSpt("return", ref m_returnMenu);
        UIEventListener.Get(m_returnMenu).onClick = onClickreturnMenu;
        m_returnMenu.SetActive(false);
    }
    /// <summary>
    /// 卸载事件
    /// </summary>
    private void Clear()
    {
        // Removes the listeners Init bound and drops the references; runs from OnDestroy.
        UIEventListener.Remove(m_btn1.gameObject);
        m_btn1 = null;
        UIEventListener.Remove(m_btn2.gameObject);
        m_btn2 = null;
        UIEventListener.Remove(m_btn3.gameObject);
        m_btn3 = null;
        UIEventListener.Remove(m_sptCombat);
        m_sptCombat = null;
        UIEventListener.Remove(m_returnMenu);
        m_returnMenu = null;
    }
}
