/*
 * Fight record panel. RefreshRankList clones the _fightingItem template once for each entry in
 * GameConfig.m_PvpReports and passes each report to FightingItem.InitUI. OnDisable destroys those
 * rows and empties the report list, so the next fill starts clean. Enabling and disabling the
 * panel also toggle HomeWindow's mask UI.
 */
using UnityEngine;
public class FightInfo : MonoBehaviour
{

	public GameObject closeBtn;
    public UIGrid grid;
    public GameObject _fightingItem;

	void OnEnable ()
	{
        UIEventListener.Get(closeBtn).onClick = delegate(GameObject go)
        {
            LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
            gameObject.SetActive(false);
        };
        HomeWindow.Instance.RecoverMaskUI(false);
	}
    public void UpdateFightInfo()
    {
       
    }
    public void RefreshRankList()
    {
        GameObject prefab = _fightingItem;
        // The template is made active only while cloning, so its copies are created active; it is
        // hidden again afterwards so it never shows in the grid.
        prefab.SetActive(true);
        if (prefab != null)
        {
            for (int i = 0; i < Single<GameConfig>.Instance.m_PvpReports.Count; i++)
            {
               
                GameObject goItem = Instantiate(prefab) as GameObject;
                goItem.transform.parent = grid.transform;
                goItem.transform.localPosition = Vector3.zero;
                goItem.transform.localScale = Vector3.one;
                goItem.GetComponent<FightingItem>().InitUI(Single<GameConfig>.Instance.m_PvpReports[i]);
            }
        }
        prefab.SetActive(false);
        grid.repositionNow = true;
        grid.Reposition();
    }
    void OnDisable()
    {
        FightingItem[] items = grid.GetComponentsInChildren<FightingItem>(true);
        for (int i = 0; i < items.Length; i++)
        {
            DestroyImmediate(items[i].gameObject);
        }
        Single<GameConfig>.Instance.m_PvpReports.Clear();
        HomeWindow.Instance.RecoverMaskUI(true);
    }
}
