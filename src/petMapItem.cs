/*
 * One clickable point on the pet map. Init shows the player's stars for the scene, then either
 * greys out and disables the point when the player is below the required level, or shows the
 * remaining plays. Clicking opens the shared detail panel and passes it this point's map data,
 * scene id and index.
 */
using UnityEngine;
using System;


// 副本控件
public class petMapItem : MonoBehaviour
{
	public UISprite playerIcon;
	public UILabel lblDesc;
	public UISprite iconBg;
	BoxCollider box;
	ushort sceneID;
	private SPetMap m_petMap;
    private UnityEngine.Vector3 StarLevelIconPos;
	UInt16 m_index;
	public UISprite[] MapStarLevelArray;

	public void UpdateCount()
	{
        lblDesc.text = Single<CUIManager>.Instance.localText((ushort)ECommonUIText.ECTYPE_N_COUNT, m_petMap.usPlayCount - (Single<CAccountData>.Instance.GetEctypePlayCount(SceneTypeDef.PetMap, false)), (int)m_petMap.usPlayCount);
	}

	public void InitMapPointIConBar()
	{
		// The middle star sits half the icon height plus 8 above centre, and the other two sit 25
		// to each side; an icon height of 100 gives y = 58.
		StarLevelIconPos = new Vector3(0, iconBg.height / 2+8, 0);

		MapStarLevelArray[1].transform.localPosition = StarLevelIconPos;
		MapStarLevelArray[0].transform.localPosition = new Vector3(-25,StarLevelIconPos.y,0);
        MapStarLevelArray[2].transform.localPosition = new Vector3(25, StarLevelIconPos.y, 0);
	}

	public void Init(SPetMap info, UInt16 index)
	{
		m_index = index;
		m_petMap = info;

		sceneID = info.usSceneID;

		InitMapPointIConBar();
		for (byte i = 0; i < CreatDataDefine.EVALUATE_COUNT; i++)
		{
			// Stars below the stored evaluation get star0; an evaluation of 2 out of 3 gives
			// star0, star0, star1.
			if (i < Single<CAccountData>.Instance.GetEctypeEvaluateMap(info.usSceneID))
			{
				MapStarLevelArray[i].spriteName = "star0";
			}
			else
			{
				MapStarLevelArray[i].spriteName = "star1";
			}
		}
		box = GetComponent<BoxCollider>();
		if (Single<CAccountData>.Instance.m_ucLevel >= info.usNeedLevel)
		{
			box.enabled = true;
			ColorEffect.changeGrey(iconBg, false);
			UpdateCount();
		}
		else
		{
			// With the collider disabled, the locked point does not receive clicks.
			box.enabled = false;
			ColorEffect.changeGrey(iconBg, true);
			lblDesc.text = Single<CUIManager>.Instance.localText((ushort)ECommonUIText.ECTYPE_LEVEL_UNLOCK, info.usNeedLevel.ToString());
		}
		playerIcon.atlas = IConManager.Instance.ItemAtlas;
		playerIcon.spriteName = info.mapIcon;
	}

	void OnClick()
	{
        if (petMapWindow.Instance != null)
        {
            LevelMusicManager.instance.PlayMusic((int)MusicID.recruit_button, false, MusicTag.button);

            petMapWindow.Instance.petMapInfoRoot.SetActive(true);
            petMapWindow.Instance.petMapInfoRoot.GetComponent<petMapInfoWindow>().init(m_petMap, sceneID, m_index);
        }
	}
}
