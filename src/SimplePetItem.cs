/*
 * One row in the star-up list for a pet. InitUI checks pet config, the account's pet record and
 * item config in turn, and logs and returns on the first one missing. It then fills the icon,
 * level, name and stars, and picks the label text by item type. The second RefreshUI updates level
 * and experience without touching config. A click is forwarded to PetStarUpWindow only when that
 * window exists and is active.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SimplePetItem : MonoBehaviour
{
	public UISprite petIcon;

	public UISprite sptPetElement;

	public UILabel lblName;

	public UILabel petNameLabel;

	public UILabel petLevel;

	public UILabel petValue;

	public UISlider petExpSlider;

	public UILabel petExpLabel;

	public GameObject levelUpEffects;

	public GameObject selectObj;

	public ushort petId;

	public ElementType petType;

	public GameObject[] petStarArray = new GameObject[5];

    public void InitUI(ushort petId, byte type)
    {
        this.petId = petId;

        CPetInfo petInfo = Single<GameConfig>.Instance.GetPetInfo(petId);
        if (petInfo == null)
        {
            UnityEngine.Debug.LogError("  loadPetData Error  Pet Data not find Id: " + petId);
            return;
        }

        CPetData data;
        if (!Single<CAccountData>.Instance.m_PetDataDic.TryGetValue(petId, out data))
        {
            UnityEngine.Debug.LogError("PetID is not found in PetMap: " + petId);
            return;
        }

        CItem item = Single<GameConfig>.Instance.GetItemInfo(petId);
        if (item == null)
        {
            UnityEngine.Debug.LogError("the Item nott  find " + petId);
            return;
        }

        petIcon.atlas = IConManager.Instance.ItemAtlas;
        petIcon.spriteName = item.PictureName;
        petLevel.text = "Lv ." + Single<CAccountData>.Instance.m_PetDataDic[petId].btLevel;
        petNameLabel.text = petInfo.strPetName;
        this.initPetStar(petInfo.btQuality);

        float exp = 0f;
        // Type 16 labels the row with the EXP text and type 22 with BURST_TIME; any other type
        // leaves lblName unchanged.
        if (type == 16)
        {
            uint needExp = Single<CPetsManager>.Instance.GetLevelUpNeedExp(petId);
            if (needExp != 0u)
            {
            }
            lblName.text = Language.Get("EXP");
        }
        if (type == 22)
        {
            lblName.text = Language.Get("BURST_TIME");
            Dictionary<eAttribute, float> dic = Single<PetDataManage>.Instance.GetPetAttribute(petId);
        }
    }

    public void ActiveLevelUpEffects(bool flag)
    {
        // Switching the effect off first means a repeat call re-enables it, rather than leaving an
        // already active object alone. It turns itself off again after 0.7 seconds.
        if (flag)
        {
            levelUpEffects.SetActive(false);
        }
        levelUpEffects.SetActive(flag);
        if (flag)
        {
			LevelMusicManager.instance.PlayMusic(4, false, MusicTag.button);
			this.Invoke("OnLevelUpEffectsFinished", 0.7f);
        }
    }

    void OnLevelUpEffectsFinished()
    {
        levelUpEffects.SetActive(false);
    }

    public void SelectItem(bool flag)
    {
        selectObj.SetActive(flag);
    }

    public void RefreshUI(ushort petId, byte type)
    {
        InitUI(petId, type);
    }

    public void RefreshUI(byte level, uint uiExp, uint levelUpNeedExp, bool isXp)
    {
        petLevel.text = "Lv ." + level;

        // Progress is a plain ratio, so 30 of 120 gives 0.25. A levelUpNeedExp of 0 is a float
        // division by zero, which yields infinity or NaN rather than an exception.
        float ex = (float)uiExp / (float)levelUpNeedExp;
        petExpSlider.value = ex;

        if (isXp)
        {
            petExpLabel.text = uiExp + "/" + levelUpNeedExp + Language.Get("20236");
        }
        else
        {
            petExpLabel.text = uiExp + "/" + levelUpNeedExp;
        }
    }

	private void initPetStar(byte starVal)
	{
		int i = 0;
		for (i = 0; i < this.petStarArray.Length; i++)
		{
			this.petStarArray[i].gameObject.SetActive(false);
		}
		// All stars are hidden first, then the first starVal are shown, so 3 shows three; starVal
		// must not exceed the array length.
		for (i = 0; i < (int)starVal; i++)
		{
			this.petStarArray[i].gameObject.SetActive(true);
		}
	}

    /// <summary>
    /// NGUI sends OnClick to this component when its collider is clicked.
    /// </summary>
    private void OnClick()
    {
		LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);

        if ((PetStarUpWindow.Instance != null) && (PetStarUpWindow.Instance.gameObject.activeSelf == true))
        {
            PetStarUpWindow.Instance.OnSelectSimplePetItemEvent(this, this.petId);
        }
    }

	private void OnDestroy()
	{
		Array.Clear(this.petStarArray, 0, this.petStarArray.Length);
		this.petStarArray = null;
	}
}
