/*
 * Fills a card detail block with a level progress bar, level and max-level labels, and one
 * PetAttributeInfo row per attribute. Index 0 shows the card's own level and experience; any other
 * index shows the preview level and experience held in ChangeCardDataManage (_nextLevel,
 * _nextExp), so GetNextData must run before a preview is drawn. Attributes come from
 * GetCurrentAttribute, which reads the manager's CardId rather than the card passed in.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardInfoItem : MonoBehaviour
{
    public UISprite _bar;
    public GameObject _prefab;
    public UIGrid _grid; 
    public UILabel _maxLevelLabel;
    public UILabel _currentLevelLabel;

    public void SetInfo(CContractData data ,int index)
    {
      
        // Old rows are removed with DestroyImmediate so that the grid's Reposition, in this same
        // call, does not still count them.
        PetAttributeInfo[] _items = _grid.GetComponentsInChildren<PetAttributeInfo>(true);
        ushort skillID = ChangeCardDataManage.Instance.CardId;
        for (int i = 0; i < _items.Length; ++i)
        {
            Object.DestroyImmediate(_items[i].gameObject);
        }

        if (data == null)
        {
            _bar.fillAmount = 0;
            _currentLevelLabel.text = "0";
            _maxLevelLabel.text = string.Format(Language.Get(11005), 0);

            return;
        }       
        if(index==0)
        {
            // The row count of the level table is the max level; at or above it the bar is full.
            // Otherwise the bar is exp over the LevelUpExp of row level-1: for example, level 3
            // with 50 exp and row 2 needing 200 gives 0.25.
            if (data.ucLevel>= Single<GameConfig>.Instance.m_changeCardAttributeDic[skillID].Count)
            {
                _bar.fillAmount = 1;
            }
            else
            {
                _bar.fillAmount=(float)data.uiExp/(float)Single<GameConfig>.Instance.m_changeCardAttributeDic[skillID][data.ucLevel - 1].LevelUpExp;
            }
            _currentLevelLabel.text = data.ucLevel.ToString();
        }
        else
        {
            if (ChangeCardDataManage.Instance._nextLevel >= Single<GameConfig>.Instance.m_changeCardAttributeDic[skillID].Count)
            {
                _bar.fillAmount = 1;
            }
            else
            {
                _bar.fillAmount = (float)ChangeCardDataManage.Instance._nextExp / (float)Single<GameConfig>.Instance.m_changeCardAttributeDic[skillID][ChangeCardDataManage.Instance._nextLevel - 1].LevelUpExp;
            }
            _currentLevelLabel.text = ChangeCardDataManage.Instance._nextLevel.ToString();
        }

        _maxLevelLabel.text = Single<GameConfig>.Instance.m_changeCardAttributeDic[skillID].Count.ToString();
        _maxLevelLabel.text = string.Format(Language.Get(11005), Single<GameConfig>.Instance.m_changeCardAttributeDic[skillID].Count.ToString());
  
        LoadCurrentCardData(data, index);
    }

    public void LoadCurrentCardData(CContractData data, int index)
    {
        // The level is clamped to the row count and then made zero-based; with 10 rows, level 12
        // becomes 10 and then row index 9.
        byte cLevel = (index == 0 ? data.ucLevel : ChangeCardDataManage.Instance._nextLevel);
        if (cLevel >= Single<GameConfig>.Instance.m_changeCardAttributeDic[ChangeCardDataManage.Instance.CardId].Count)
        {
            cLevel = (byte)Single<GameConfig>.Instance.m_changeCardAttributeDic[ChangeCardDataManage.Instance.CardId].Count;
        }
        cLevel--;
        Dictionary<byte, ushort> currentAttributeDic = ChangeCardDataManage.Instance.GetCurrentAttribute(cLevel);
        var enumerator = currentAttributeDic.GetEnumerator();
        while (enumerator.MoveNext())
        {
            GameObject obj = Instantiate(_prefab) as GameObject;
            obj.transform.parent = _grid.transform;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            obj.GetComponent<PetAttributeInfo>().Init((eAttribute)enumerator.Current.Key, enumerator.Current.Value, false, false, false);
        }
        _grid.repositionNow = true;
        _grid.Reposition();
    }
}
