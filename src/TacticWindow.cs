/*
 * Hub window whose buttons open a god tree panel, a rob fight panel and a rule box, hiding the
 * window's effect objects whenever one of them opens. On enable, it checks the tree planting time
 * stored in CAccountData. Once that time has passed, it marks the left button with HomeWindow's
 * red point.
 */
using UnityEngine;

public class TacticWindow : BaseWindow
{
    public GameObject _closeBtn;
    public GameObject _ruleBtn;
    public GameObject _leftBtn;
    public GameObject _rightBtn;

    public GameObject _fightLevel;

    public GameObject[] _effectObj;

    public GodTree _godTree;
    public FightWindow _fight;
    public EnemyBox _enemyBox;
    public FightTaskBox _fightTaskBox;
    public AwardforRobBox _awardForRobBox;
    public RuleBox _ruleBox;

    public static TacticWindow Instance;

    void Awake()
    {
        Instance = this;
        base.Awake(false);
        BtnEvent();
    }

    void OnEnable()
    {
        OnRefreshGodTree();
    }

    public void OnRefreshGodTree()
    {
        // A missing entry is seeded with 0 so the indexer read below does not throw.
        if (!Single<CAccountData>.Instance.m_TotalCountMap.ContainsKey((ushort)eActionCountType.eACT_TreePlantTime))
        {
            Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_TreePlantTime] = 0;
        }
        
        uint CD = Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_TreePlantTime];

        System.DateTime ExpireTime = GameGlobal.ConvertDateTime(CD);

        // Zero or negative remaining seconds mean the stored time has passed, which turns the red
        // point on.
        HomeWindow.Instance.ShowRedPoint((ExpireTime - GameGlobal.Now).TotalSeconds <= 0, new GameObject[] { _leftBtn });
    }

    /// <summary>
    /// Applies one state to every effect object; each button in this window passes false.
    /// </summary>
    public void SetEffect(bool active)
    {
        for (int i = 0; i < _effectObj.Length; ++i)
        {
            _effectObj[i].SetActive(active);
        }
    }

    void BtnEvent()
    {
        IConManager.Instance.ChangeSpt("return", ref _closeBtn);
        UIEventListener.Get(_closeBtn).onClick = (go) =>
        {
            gameObject.SetActive(false);
            // Closing also refreshes HomeWindow's own tree indicator.
            HomeWindow.Instance.OnRefreshGodTree();
        };
        UIEventListener.Get(_leftBtn).onClick = (go) =>
        {
            ShowTree();
        };
        UIEventListener.Get(_rightBtn).onClick = (go) =>
        {
            ShowRob();
        };
        UIEventListener.Get(_ruleBtn).onClick = (go) =>
        {
            _ruleBox.gameObject.SetActive(true);
            SetEffect(false);
        };
    }

    public void ShowRob()
    {
        _fight.gameObject.SetActive(true);
        SetEffect(false);
    }
    public void ShowTree()
    {
        _godTree.gameObject.SetActive(true);
        SetEffect(false);
    }
}
