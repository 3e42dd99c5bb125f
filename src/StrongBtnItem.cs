/*
 * Builds one row of strengthen buttons for a StrongBtnType and holds two coroutines that slide
 * buttons out and back. SetInfo records the type and calls LoadBtn. LoadBtn needs the StrongBtn
 * resource to load, then gives every BtnItemList under BtnListRoot its icon, text and column index
 * from the tables below. The slide coroutines read the button list stored for the current type in
 * BtnItemDic and flag isClick for that type while they run.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class StrongBtnItem : MonoBehaviour
{
    public GameObject ItemRoot;
    public GameObject BtnListRoot;
    public BtnItemList[] BtnListItme;
    private GameObject prefab;

    private StrongBtnType currentType;

    //一级按钮数量
    int HeroBtnItemCount = 4;
    int PetBtnItemCount = 4;
    int FashionBtnItemCount = 2;
    /// <summary>
    /// Button objects per type. AddData and ClearData change only the entry for currentType.
    /// </summary>
    Dictionary<StrongBtnType, List<GameObject>> BtnItemDic = new Dictionary<StrongBtnType, List<GameObject>>();

    /// <summary>
    /// The row is picked by the integer value of the type and the column by the button's index.
    /// Empty strings give a button no icon.
    /// </summary>
    private string[,] IconName = new string[3, 4]{
        {"micon_rw_zbqh", "micon_rw_jnsj", "micon_rw_zbsj", "micon_rw_bsxq" }, 
        {"micon_sz_sj","micon_sz_jh",string.Empty, string.Empty },
        {"micon_cw_hd","micon_cw_jnsj","micon_cw_jj","micon_cw_sx" }
    };
    /// <summary>
    /// Texts are resolved through Language.Get when the component is created, not when the buttons
    /// are set up.
    /// </summary>
    private string[,] IconText = new string[3, 4]{
        {Language.Get("20208"), Language.Get("20209"), Language.Get("20210"), Language.Get("20211") },
        {Language.Get("20212"), Language.Get("20213"), string.Empty, string.Empty },
        {Language.Get("20214"), Language.Get("20215"), Language.Get("20216"), Language.Get("20217")}
    };

    /// <summary>
    /// True for a type while one of its slide coroutines runs.
    /// </summary>
    bool[] isClick = new bool[3];

    /// <summary>
    /// Counts, per type, how many slide coroutines have finished.
    /// </summary>
    int[] Index = new int[3];

    void Awake()
    {
        for(int i = 0; i < 3; i++)
        {
            isClick[i] = false;
        }      
    }

    public void SetInfo(StrongBtnType type)
    {
        currentType = type;
        switch (currentType)
        {
            case StrongBtnType.HeroBtn:
                LoadBtn(HeroBtnItemCount);
                break;
            case StrongBtnType.FashionBtn:
                LoadBtn(FashionBtnItemCount);
                break;
            case StrongBtnType.PetBtn:
                LoadBtn(PetBtnItemCount);
                break;
        }    
    }

    /// <summary>
    /// Shows the buttons one after another. Each one eases over about 0.1 seconds from ItemRoot's
    /// current position to a point 120 units right of the last endpoint: with ItemRoot at x 0, the
    /// first stops at 120 and the second at 240. BtnItemDic needs an entry for currentType, or the
    /// lookup throws.
    /// </summary>
    IEnumerator PlayBtn()
    {
        Vector3 startPos = ItemRoot.transform.localPosition;
        Vector3 endPos = Vector3.zero;
        float moveTime = 0;
        isClick[(int)currentType] = true;
        for(int i = 0; i < BtnItemDic[currentType].Count; i++)
        {
            BtnItemDic[currentType][i].SetActive(true);
            endPos = new Vector3(startPos.x + 120, startPos.y, 0);
            while (moveTime < 0.1f)
            {
                moveTime += Time.deltaTime;
                BtnItemDic[currentType][i].transform.localPosition = Vector3.Lerp(ItemRoot.transform.localPosition, endPos, moveTime / 0.1f);
                yield return 0;
            }
            startPos = endPos;
            moveTime = 0;
        }
        Index[(int)currentType]++;
        isClick[(int)currentType] = false;
        yield return 0;
    }
    /// <summary>
    /// Works from the last button to the first. Each slides from where it is to the origin over
    /// about 0.1 seconds and is then deactivated, since moveTime is reset before the next one.
    /// </summary>
    IEnumerator Hidebtn()
    {     
        int count = BtnItemDic[currentType].Count - 1;
        Vector3 startPos = Vector3.zero;
        Vector3 endPos = Vector3.zero;
        float moveTime = 0;
        isClick[(int)currentType] = true;
        Debug.Log("Count ==" + count);
        Debug.Log("moveTime ==" + moveTime);
        for (int i = count; i >= 0; i--)
        {
            startPos  = BtnItemDic[currentType][i].transform.localPosition;
            while (moveTime < 0.1f)
            {
                moveTime += Time.deltaTime;
                BtnItemDic[currentType][i].transform.localPosition = Vector3.Lerp(startPos, endPos, moveTime / 0.1f);
                yield return 0;
            }
            BtnItemDic[currentType][i].SetActive(false);
            moveTime = 0;
        }
        Index[(int)currentType]++;
        isClick[(int)currentType] = false;
        yield return 0;
    }
    #region BtnBuilder

    private void LoadBtn(int count)
    {
        prefab = Resources.Load("StrongBtn") as GameObject;
        List<GameObject> curItem = new List<GameObject>();
        if (prefab != null)
        {
            // The true argument makes inactive children count too.
            BtnListItme = BtnListRoot.GetComponentsInChildren<BtnItemList>(true);
            for (int i = 0; i < BtnListItme.Length; i++)
            {
                // Each child takes the column equal to its order, so more than four children run
                // past the table and throw.
                BtnListItme[i].SetInfo(IconName[(int)currentType, i], IconText[(int)currentType, i], i, currentType);
            }
        }       
    }
    /// <summary>
    /// For a type that already has an entry, the list's contents are replaced in place, keeping the
    /// same list instance.
    /// </summary>
    private void AddData(List<GameObject> obj)
    {
        if (BtnItemDic.ContainsKey(currentType))
        {
            BtnItemDic[currentType].Clear();
            for(int i = 0; i < obj.Count; i++)
            {
                BtnItemDic[currentType].Add(obj[i]);
            }
        }
        else
        {
            BtnItemDic.Add(currentType, obj);
        }
    }

    private void ClearData(GameObject obj)
    {
        if (BtnItemDic.ContainsKey(currentType))
        {
            BtnItemDic[currentType].Remove(obj);
        }
    }
    #endregion
}
