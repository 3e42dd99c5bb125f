/*
 * Runs the chapter map for artifact looting, with one chapter root per page. Enabling it
 * subscribes to the shared event handler, fills the current page with GodFightItem nodes and shows
 * the rob count. The next and previous buttons change _page and call NoftUI("page"), which
 * refreshes the buttons and shows only that page's root. LoadFightItem either rebinds nodes
 * already under a root or, the first time, places new ones at the anchors of a loaded position
 * prefab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FightWindow : MonoBehaviour
{
    public GameObject _closeBtn;
    public GameObject _nextBtn;
    public GameObject _lastBtn;

    /// <summary>
    /// 任务事件
    /// </summary>
    public GameObject _figtTaskBtn;
    //章节主节点
    public Transform[] _chapterRoot;

    public GameObject _chapterPrefab;

    private GameObject _chapetrDot;

    private List<Vector3> _dotPosList = new List<Vector3>();

    /// <summary>
    /// 1-based: page n uses _chapterRoot[n - 1], and only that root is active after a page change.
    /// </summary>
    private ushort _page = 1;
    private ushort _levelID = 1;

    public UILabel _RobTimes;

    public ushort Page
    {
        get { return _page; }
    }

    void Awake()
    {
        gameObject.SetActive(false);
        BtnEvent();
    }

    void OnEnable()
    {
        EventManage.Instance.EventHandler += NoftUI;
        LoadFightItem();
        // If the looting data for the current page and level is null, the mask call, the rob count
        // and the page buttons are left untouched.
        FightChapterData data = Single<GameConfig>.Instance.GetArtifactLootingData(_page, _levelID);
        if (data == null)
        {
            Debug.Log("data == NULL");
            return;
        }
        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.RecoverMaskUI(false);
        }
        // The flag picks which count GetRobCount returns; the label shows the false result before
        // the slash and the true result after it.
        ushort CurTimes = PlunderDataManage.Instance.GetRobCount(data, false);
        ushort TotalTimes = PlunderDataManage.Instance.GetRobCount(data, true);
        _RobTimes.text = Language.Get("20313") + CurTimes + "/" + TotalTimes;
        // The previous button shows from page 2 on; the next button hides once _page equals the
        // chapter count, for example on page 3 of 3.
        _lastBtn.SetActive(_page > 1);
        _nextBtn.SetActive(_page != Single<GameConfig>.Instance.m_FighChapterDic.Count);
    }

    void OnDisable()
    {
        EventManage.Instance.EventHandler -= NoftUI;
        if (HomeWindow.Instance != null)
            HomeWindow.Instance.RecoverMaskUI(true);
    }


    void BtnEvent()
    {
        IConManager.Instance.ChangeSpt("return", ref _closeBtn);
        UIEventListener.Get(_closeBtn).onClick = go =>
        {
			LevelMusicManager.instance.PlayMusic(1,
			                                     false, MusicTag.button);
            gameObject.SetActive(false);
            TacticWindow.Instance.SetEffect(true);
        };
        UIEventListener.Get(_nextBtn).onClick = go =>
        {
			LevelMusicManager.instance.PlayMusic(0,
			                                     false, MusicTag.button);
            _page++;
            NoftUI("page");
        };
        UIEventListener.Get(_lastBtn).onClick = go =>
        {
			LevelMusicManager.instance.PlayMusic(0,
			                                     false, MusicTag.button);
            _page--;
            NoftUI("page");
        };
        UIEventListener.Get(_figtTaskBtn).onClick = go =>
        {
			LevelMusicManager.instance.PlayMusic(0,
			                                     false, MusicTag.button);
            TacticWindow.Instance._fightTaskBox.gameObject.SetActive(true);
        };

    }

    public void NoftUI(params object[] args)
    {
        string str = args[0].ToString();
        switch (str)
        {
            case "page":
                Debug.Log("刷新");
                _lastBtn.SetActive(_page > 1);
				_nextBtn.SetActive(!(_page == Single<GameConfig>.Instance.m_FighChapterDic.Count));
                LoadFightItem();
                for (int i = 0; i < _chapterRoot.Length; i++)
                {
                    _chapterRoot[i].gameObject.SetActive(i == (_page - 1));
                }
                break;
        }
    }

    /// <summary>
    /// 加载章节小节点
    /// </summary>
    public void LoadFightItem()
    {
        // A root that already has children is rebound in place: its GodFightItem nodes, inactive
        // ones included, receive this page's entries in dictionary order.
        if (_chapterRoot[_page - 1].childCount > 0)
        {
            int temp = 0;
            GodFightItem[] objList = _chapterRoot[_page - 1].GetComponentsInChildren<GodFightItem>(true);
            foreach (KeyValuePair<ushort, FightChapterData> fight in Single<GameConfig>.Instance.GetArtifactLootingDic(_page))
            {
                if (!objList[temp])
                {
                    return;
                }
                objList[temp].SetInfo(fight.Value);
                temp++;
            }
            return;
        }
        // Every chapter loads the same FightPos_1 layout, whose children serve as anchors for the
        // nodes.
        _chapetrDot = LoadPrefab("UI/Position/GodFightChapter/FightPos_" + 1, _chapterRoot[_page - 1]);
        if (_chapetrDot == null)
        {
            return;
        }
        for (int i = 0; i < _chapetrDot.transform.childCount; i++)
        {
            // GetPosition skips index 0, which is the layout's own transform, so i + 1 gives the
            // i-th descendant.
            _dotPosList.Add(GetPosition(i + 1));
        }
        // Nodes are placed at _dotPosList from index 0 onward; the list is appended to here but
        // never cleared.
        int count = 0;
        foreach (KeyValuePair<ushort, FightChapterData> fight in Single<GameConfig>.Instance.GetArtifactLootingDic(_page))
        {
            GameObject obj = Instantiate(_chapterPrefab) as GameObject;
            obj.transform.parent = _chapterRoot[_page - 1];
            obj.transform.localScale = _chapterPrefab.transform.localScale;
            obj.transform.localPosition = _dotPosList[count];
            obj.GetComponent<GodFightItem>().SetInfo(fight.Value);
            count++;
        }
    }
    /// <summary>
    /// 加载预制体
    /// </summary>
    private GameObject LoadPrefab(string path, Transform root)
    {
        GameObject obj = null;
        if (string.IsNullOrEmpty(path))
        {
            Debug.LogError("Path is Error :" + path);
            return null;
        }
        obj = Instantiate(Resources.Load(path) as GameObject) as GameObject;
        if (obj == null)
        {
            Debug.LogError("Not Find Obj!!!");
            return null;
        }
        obj.transform.parent = root;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
        return obj;
    }
    /// <summary>
    /// 获取章节位置
    /// </summary>
    /// <param name="chapterID"></param>
    /// <returns></returns>
    private Vector3 GetPosition(int chapterID)
    {
        Transform[] temp = _chapetrDot.GetComponentsInChildren<Transform>();
        return temp[chapterID].localPosition;
    }
    private void Tips(string str)
    {
        // The message window is reached by switching the UI state; the popup is shown only if its
        // instance exists.
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
        if (MessageWindow.Instance != null)
            MessageWindow.Instance.PopupMessage(str);
    }
}
