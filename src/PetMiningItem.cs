/*
 * Handles one row in the mining window's pet list. Awake finds the row's sprites and labels by
 * child path and loads the "star" prefab. InitUI fills them from the pet manager and hooks the
 * row's click, which hands the row and pet ID to MiningWindow.SetSelectSpt. SetStar lays out level
 * stars under the row's grid.
 */
using UnityEngine;
using System;

public class PetMiningItem : MonoBehaviour
{

    Star[] stars;
    UISprite sptIcon;
    UISprite sptCharacter;
    UISprite sptElement;
    UILabel lblName;
    UILabel lblBatter;
    UILabel lbCharacter;
    UIGrid grid;

    Star star;


    void Awake()
    {
        // These paths must match the child names in the PetMiningItem prefab.
        sptIcon = MGUtility.GetCompt<UISprite>(gameObject, "Sprite");
        sptCharacter = MGUtility.GetCompt<UISprite>(gameObject, "characterIcon");
        sptElement = MGUtility.GetCompt<UISprite>(gameObject, "PetType");
        lblName = MGUtility.GetCompt<UILabel>(gameObject, "lblPetName");
        lblBatter = MGUtility.GetCompt<UILabel>(gameObject, "Show/attackLabel");
        lbCharacter = MGUtility.GetCompt<UILabel>(gameObject, "characterLabel");
        grid = MGUtility.GetCompt<UIGrid>(gameObject, "UIGrid");

        star = Resources.Load<Star>("star");
    }

    internal void InitUI(ushort petID)
    {
        Single<CPetsManager>.Instance.SetPetIcon(petID, ref sptIcon, false);
        Single<CPetsManager>.Instance.SetPetCharacter(petID, ref lbCharacter,true);
        Single<CPetsManager>.Instance.SetPetName(petID, ref lblName);
        Single<CPetsManager>.Instance.SetPetFighting(petID, ref lblBatter);

        UIEventListener.Get(this.gameObject).onClick = (GameObject go) =>
        {
            // A pet ID of 0 only logs and does not select.
            if( petID == 0 )
            {
                LogMgr.Log("no find petID", LogType.Log);
                return;
            }

            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            if (MiningWindow.Instance != null)
                MiningWindow.Instance.SetSelectSpt(this.gameObject, petID);
        };
    }

    void SetStar(ushort petID)
    {
        CPetInfo info = Single<GameConfig>.Instance.GetPetInfo(petID);
        // The dictionary indexer throws if the pet is not owned, before the null check below is
        // reached.
        CPetData data = Single<CAccountData>.Instance.m_PetDataDic[petID];

        if (data == null || info == null)
        {
            Debug.LogError("pet is null:" + petID);
            return;
        }

        for (int i = 0; i < stars.Length; i++)
        {
            if (stars[i] == null)
            {
                Star temp = GameObject.Instantiate(star) as Star;
                temp.transform.parent = grid.transform;
                temp.transform.localPosition = Vector3.zero;
                temp.transform.localScale = Vector3.one;

                stars[i] = temp;
            }
            // A star is lit while i + 1 < btLevel: with btLevel 3, stars 0 and 1 are lit and the
            // rest are not.
            stars[i].InitStar(i + 1 < data.btLevel);
        }
        grid.Reposition();
    }
    void OnDestroy()
    {
        stars = null;
    }
}
