/*
 * Panel for resolving equipment by quality in one go. OnEnable builds six ResolveSet toggles, one
 * per eResolveSet value 0 to 5, and switches the first on. The one-key button turns each selected
 * toggle into a quality byte and passes the list to CMsg_EquipOneKeyResolve. Closing destroys the
 * panel's GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class Resolve : MBase
{
    UIGrid grid;
    GameObject btnOneKeyResolve;
    GameObject btnClose;
    List<ResolveSet> list;
    List<byte> selectResolveLevelList;
    readonly string setPath = "Back/Resolve/ResolveSet";

    public Resolve()
    {
        resPath = "Back/Resolve/Resolve";
        Show();
    }

    protected override void InitUI()
    {
        grid = m_ts.Find("UIStretch/Root").GetComponent<UIGrid>();
        btnOneKeyResolve = m_ts.Find("UIStretch/Btn").gameObject;
        btnClose = m_ts.Find("UIStretch/returnMenu").gameObject;
    }

    protected override void InitBtnEvent()
    {
        UIEventListener.Get(btnOneKeyResolve).onClick = OnClickOneKeyResolve;
        UIEventListener.Get(btnClose).onClick = OnClickClose;
    }

    private void OnClickOneKeyResolve(GameObject go)
    {
        // A toggle's position in list is cast back to eResolveSet, matching the order OnEnable
        // added them in. With the first and third on, the list is {11, 31}. An empty selection
        // shows a message and returns before any CMsg_EquipOneKeyResolve is made.
        List<byte> selectList = new List<byte>();
        selectResolveLevelList = new List<byte>();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].IsSelect)
            {
                selectResolveLevelList.Add(GetRealQuality((eResolveSet)i));
                selectList.Add(GetRealQuality((eResolveSet)i));

            }
        }
        if (selectList.Count == 0)
        {
            MGUtility.Message(Language.Get(21012));
            return;
        }
        List<ulong> onekeylist = new List<ulong>();
        onekeylist.Clear();
        foreach (KeyValuePair<ulong, CEquipData> kp in Single<CAccountData>.Instance.m_EquipMap)
        {
            onekeylist.Add(kp.Key);
        }
        CMsg_EquipOneKeyResolve msgBox = new CMsg_EquipOneKeyResolve(selectList);

    }


    public void OnClickClose(GameObject go)
    {
        GameObject.Destroy(m_ts.gameObject);
    }

    public override void OnEnable()
    {
        list = new List<ResolveSet>();
        // Set i gets eResolveSet i and its localized name. Calling OnClickSelect on the fresh set
        // flips it from off to on, so the first quality starts selected.
        for (int i = 0; i < 6; i++)
        {
            GameObject go = GameGlobal.InstanceGameObject(Resources.Load(setPath));
            go.transform.SetDefParent(grid.transform);
            ResolveSet set = go.GetComponent<ResolveSet>();
            set.Init((eResolveSet)i, GetResolveSetName((eResolveSet)i));
            list.Add(set);
            if (i == 0)
                set.OnClickSelect(null);
        }
        grid.Reposition();
    }

    public byte GetRealQuality(eResolveSet value)
    {

        // Maps Quality1 to Quality6 onto 11, 21, 31, 41, 51 and 61 (Quality4 gives 41); any other
        // value gives 0.
        switch (value)
        {
            case eResolveSet.Quality1:
                return 11;
            case eResolveSet.Quality2:
                return 21;
            case eResolveSet.Quality3:
                return 31;
            case eResolveSet.Quality4:
                return 41;
            case eResolveSet.Quality5:
                return 51;
            case eResolveSet.Quality6:
                return 61;
            default:
                return 0;
        }
    }

    public string GetResolveSetName(eResolveSet value)
    {

        switch (value)
        {
            case eResolveSet.Quality1:
                return Language.Get(21005);
            case eResolveSet.Quality2:
                return Language.Get(21006);
            case eResolveSet.Quality3:
                return Language.Get(21007);
            case eResolveSet.Quality4:
                return Language.Get(21008);
            case eResolveSet.Quality5:
                return Language.Get(21009);
            case eResolveSet.Quality6:
                return Language.Get(21010);
            default:
                return string.Empty;
        }
    }
}
