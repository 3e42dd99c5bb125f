/*
 * Builds the scrolling attribute list for an equipment forge panel. SetInfo destroys rows left by
 * the previous call, resets the scroll view and arrows, and fills icon, quality and name. It then
 * picks the text, gradient colours and attribute rows by forge type. LoadAttributeLabel clones the
 * prfeab template into _grid once per attribute; the template is switched on while cloning and off
 * again at the end of SetInfo. OnClickDown runs after each drag and shows the up or bottom arrow
 * depending on where the content sits against the panel edges.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Equip的额基本信息，等级，名字，图标
/// </summary>
public class EquipInfoData : MonoBehaviour 
{
    public UISprite _icon;
    public UISprite qualityIcon;
    public UILabel _name;
    public UILabel _itemInfo;
    public UIGrid _grid;
    public GameObject prfeab;
    public UIScrollView equipView;       //Equip滚动条
    public GameObject _uiStretch;
    public GameObject _upArrow;
    public GameObject _bottomArrow;        //滚动条到底部提示图片
    public UISprite _backgroundPlane;
    public int Index;
    /// <summary>
    /// Holds the refine info passed to the most recent refine call.
    /// </summary>
    private EquipRefineInfo _equipRefine;
    //激活等级显示
    private bool activeLabel = false;

    /// <summary>
    /// 已装备相关信息
    /// </summary>
    /// <param name="data"></param>
    /// <param name="type"></param>
    /// <param name="elData"></param>
    /// <param name="erData"></param>
    /// <param name="oldData"></param>
    public void SetInfo(CItem data, EquipForgeType type, CEquipLevel elData, EquipRefineInfo erData, CEquipLevel oldData = null)
	{
        activeLabel = false;
        UILabel[] ulabel = _grid.GetComponentsInChildren<UILabel>(true);     //UILabel
	    for (int i = 0; i < ulabel.Length; i++)
	    {
            // DestroyImmediate removes the rows at once, so the grid and the new rows added below
            // never see the old ones. Destroy would keep them until the end of the frame.
            DestroyImmediate(ulabel[i].gameObject);       //删除UILabel
	        _grid.repositionNow = true;
	        _grid.Reposition();
	    }
        _itemInfo.applyGradient = true;
        equipView.ResetPosition();
        Vector3 equipPosition = equipView.transform.localPosition;
        // The anchor is re-enabled to run every frame until OnClickDown sets runOnlyOnce after the
        // first drag.
        _uiStretch.GetComponent<UIAnchor>().enabled = true;       //UIAnchor锚点
        _uiStretch.GetComponent<UIAnchor>().runOnlyOnce = false;
        equipView.onDragFinished += OnClickDown;
        _upArrow.SetActive(false);
        _bottomArrow.SetActive(false); 
        _icon.atlas = IConManager.Instance.ItemAtlas;
        _icon.spriteName = data.PictureName;
        qualityIcon.spriteName = "quality" + data.btQuality;      //品质（图片名前缀+品质）
        _name.text = StringX.GetStringX(data.sName);              //UILabel
        CEquipData show = Single<CAccountData>.Instance.m_EquipArray[data.btType];   //employ EquipArray by data.btType
        switch (type)
        {
            case EquipForgeType.ForgeLevelUp:
                equipView.transform.localPosition = new Vector3(equipPosition.x, 0, equipPosition.z);
                _itemInfo.text = Language.Get(1761) + elData.Level;      //1761 equipment level
                // Each colour channel is a byte value divided by 255 to get the 0-1 range the
                // label expects; 1 and 255/255f are both full intensity.
                _itemInfo.gradientTop = new Color(254/255f,0xfc/255f, 0xa2/255f, 255/255f);        //UILabel效果
                _itemInfo.gradientBottom = new Color(1,182/255f, 5/255f, 255/255f);
                _itemInfo.effectColor = new Color(0x4E / 255f, 0x2B / 255f, 0,255/255f);
                LoadAttributeLabel(elData.MainAttribute);       //加载属性
                break;
            case EquipForgeType.ForgeRefine:
                equipView.transform.localPosition = new Vector3(equipPosition.x, 0, equipPosition.z);
                _equipRefine = erData;
                _itemInfo.text = Language.Get(10926) + erData.RefineLevel;
                // Loads every refine level up to the item's maximum, one batch of rows per level.
                // Example: maximum 5 and current RefineLevel 2 loads levels 1 and 2 as active rows
                // and levels 3 to 5 as locked rows.
                for (int i = 1; i <= Single<GameConfig>.Instance.GetCurrentEquipMaxRefine(data.uiID); i++)
                {
                    if (i > erData.RefineLevel)
                    {
                        activeLabel = true;
                    }
                    else
                    {
                        activeLabel = false;
                    }
                    EquipRefineInfo eri = Single<GameConfig>.Instance.GetEquipRefineInfo(data.uiID, (byte)i);
                    LoadAttributeLabel(eri.ShowAttDic, i, type);
                }
                _itemInfo.gradientTop = new Color(0xEE / 255f, 0xc5 / 255f, 0xff / 255f, 255 / 255f);
                _itemInfo.gradientBottom = new Color(0xdd / 255f, 0x5b / 255f, 0xfd / 255f, 255 / 255f);
                _itemInfo.effectColor = new Color(0x60 / 255f, 0, 0x64 / 255f, 255 / 255f);
                break;
            case EquipForgeType.ForgeLevelStage:
                equipView.transform.localPosition = new Vector3(equipPosition.x, 0, equipPosition.z);
                _itemInfo.text = string.Empty;
                // The first format argument is the equipped level and the second is the item's
                // btLevel; the rows come from the level info at the equipped level.
                _itemInfo.text = string.Format(Language.Get(10916), show.ucEquipLevel, data.btLevel);
                CEquipLevel sta = Single<GameConfig>.Instance.GetEquipLevelInfo(data.uiID, show.ucEquipLevel);
                _itemInfo.gradientTop = new Color(0xFE / 255f, 0xFc / 255f, 0xA2 / 255f, 255 / 255f);
                _itemInfo.gradientBottom = new Color(0xe3 / 255f, 0, 0, 255 / 255f);
                _itemInfo.effectColor = new Color(0x4E / 255f, 0x2B / 255f, 0, 255 / 255f);
                LoadAttributeLabel(sta.MainAttribute);
                break;			
		}
        // Hides the template after LoadAttributeLabel activated it, so it does not show alongside
        // its clones.
        prfeab.SetActive(false);
	}
    /// <summary>
    /// 加载属性表值
    /// </summary>
    /// <param name="att"></param>
    /// <param name="level"></param>
    /// <param name="type"></param>
    void LoadAttributeLabel(Dictionary<eAttribute, float> att, int level = 1, EquipForgeType type = EquipForgeType.ForgeLevelUp)
    {
        List<GameObject> objList = new List<GameObject>();
        // Clones copy the template's active state, so it must be active before Instantiate.
        prfeab.SetActive(true);
        // Counts only unlocked rows, so the alternating tint restarts at each call.
        int index = 0;
        foreach (KeyValuePair<eAttribute,float> att2 in att)
        {
            GameObject tran = (GameObject)Instantiate(prfeab);
            tran.transform.parent = _grid.transform;       //位置
            tran.transform.localScale = Vector3.one;
            tran.transform.localPosition = Vector3.zero;

            UISprite sprit = tran.GetComponentInChildren<UISprite>();
            string value = MGUtility.GetAttributeStr(att2.Value, att2.Key);      //属性值
            if (activeLabel)
            {
                // With Index 0, locked rows are dropped entirely. Any other Index shows them
                // greyed, in white text, with a level suffix from Language.Get(10918).
                if (Index==0)
                {
                    DestroyImmediate(tran);
                    continue;
                }
                ColorEffect.changeGrey(sprit, true);
                tran.GetComponent<UILabel>().color = new Color(1, 1, 1, 1);
                tran.GetComponent<UILabel>().text = Single<CUIManager>.Instance.propertyTextArray[(int)att2.Key] + value +
                                                string.Format(Language.Get(10918), level); 
            }
            else
            {
                // Even unlocked rows get a light grey tint and odd rows white, giving striped
                // rows. Example: three attributes give grey, white, grey.
                if (index%2==0)
                {
                    sprit.color = new Color(0xcd / 255f, 0xcd / 255f, 0xcd / 255f, 255 / 255f);
                }
                else
                {
                    sprit.color = new Color(255f / 255f, 255 / 255, 255 / 255, 255 / 255f);
                }
                index++;
                tran.GetComponent<UILabel>().text = "[FFFFFF]" + Single<CUIManager>.Instance.propertyTextArray[(int)att2.Key] + "　[7fff00]+" + value;
            }
            _grid.repositionNow = true;
            _grid.Reposition();
            // After repositioning, a row is past the visible area when its distance below the grid
            // origin plus 19 reaches the background height, so the bottom arrow is shown. Example:
            // height 300 and a row at y -290 give 309 >= 300.
            if (Mathf.Abs(tran.transform.localPosition.y) + 19 >= _backgroundPlane.height)
            {
                _bottomArrow.SetActive(true);
            }
        }
        _grid.repositionNow = true;
        _grid.Reposition();
    }
    /// <summary>
    /// 下拉提示
    /// </summary>
    private void OnClickDown()
    {
        // From the first drag on, the anchor stops repositioning _uiStretch every frame.
        _uiStretch.GetComponent<UIAnchor>().runOnlyOnce = true;
        // CalculateConstrainOffset gives how far the given bounds must move to fit the panel's
        // clip area. Passing the min corner and the max corner separately measures the lower and
        // upper edges on their own.
        Vector3 isMin = equipView.panel.CalculateConstrainOffset(equipView.bounds.min, equipView.bounds.min);
        Vector3 isMax = equipView.panel.CalculateConstrainOffset(equipView.bounds.max, equipView.bounds.max);
        // A tolerance of 3 units treats nearly aligned edges as reached. If the lower edge is in
        // place, only the up arrow shows; if the upper edge is in place, only the bottom arrow
        // shows; anything in between shows both.
        if (isMin.y <= 3)
        {
            _upArrow.SetActive(true);
            _bottomArrow.SetActive(false); 
        }
        else if (Mathf.Abs(isMax.y) <= 3)
        {

            _upArrow.SetActive(false);
            _bottomArrow.SetActive(true); 
        }
        else
        {
            _upArrow.SetActive(true);
            _bottomArrow.SetActive(true); 
        }
    }
}
