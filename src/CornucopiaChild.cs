/*
 * Fills a grid of day rows with the bonuses for one cornucopia type, and wires the exit button to
 * hide the panel. Rows are matched to bonus entries by position, with day numbers counting from 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class CornucopiaChild : MonoBehaviour
{
    public UIGrid grid;
    public GameObject btnExit;

    public void InitCornucopiaChild(byte type)
    {
        IConManager.Instance.ChangeSpt("wkq", ref btnExit);

        UIEventListener.Get(btnExit).onClick =
            (GameObject go) =>
            {
                LevelMusicManager.instance.PlayMusic(SoundTable.iClose, false, MusicTag.button);
                gameObject.SetActive(false);
            };

        // Inactive rows are included, so the count compared below covers every row in the grid.
        CornucopiaChildItem[] items = grid.GetComponentsInChildren<CornucopiaChildItem>(true);
        if (RewardActivity_Cornucopia.Instance != null)
        {
            if (!RewardActivity_Cornucopia.Instance.cornucopiaBonusByTypeDic.ContainsKey(type))
            {
                Debug.LogError("no find");
                return;
            }
            List<CCornucopiaBonus> cbList = RewardActivity_Cornucopia.Instance.cornucopiaBonusByTypeDic[type];
            // Rows and bonuses must match one to one; on a mismatch nothing is filled and the grid
            // is not repositioned.
            if (cbList.Count != items.Length)
            {
                Debug.LogError("长度不一样?" + cbList.Count);
                return;
            }
            for (int i = 0; i < items.Length; i++)
            {
                items[i].InitCornucopiaChild(i + 1, cbList[i]);
            }
        }
        grid.repositionNow = true;
    }

}
