/*
 * Runs the pet star-up window. Awake sorts config items of type 16 into petExp and type 22 into
 * petSoul. LoadSimplePetItem rebuilds one row per owned pet for the chosen type and shows as many
 * item buttons as that list has, up to the number of buttons. Rows are named by pet id, which is
 * how later selection and refresh calls find them. Selection is ignored while any item button is
 * pressed. OnDestroy removes the close listener and drops every reference, including the static
 * Instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PetStarUpWindow : BaseWindow
{
	public UILabel lblTitleName;

	public PetExpBar[] petExpItemArray = new PetExpBar[5];

	public UIPanel petItemViewPanel;

	public UITable petItemTable;

	public SimplePetItem SimplePetItemPrefab;

	public GameObject petViewClose;

	public ushort selectPetId;

	public bool isSelectPetExpItem;

	public bool isMask;

	public byte ItemType;

	private List<ushort> petExp;

	private List<ushort> petSoul;

    public static PetStarUpWindow Instance
    {
        get;
        private set;
    }

    void Awake()
    {
        Instance = this;
        base.Awake(true);
        UIEventListener.Get(petViewClose).onClick = OnCloseButtonEvent;
        petExp = new List<ushort>();
        petSoul = new List<ushort>();
        // Each config item is checked once; types other than 16 and 22 are skipped.
        foreach (KeyValuePair<ushort, CItem> current in Single<GameConfig>.Instance.m_CItemDic)
        {
            if (current.Value.btType == 16)
            {
                petExp.Add(current.Key);
            }
            else
            {
                if (current.Value.btType == 22)
                {
                    petSoul.Add(current.Key);
                }
            }
        }
    }

    public void SetType(byte ItemType)
    {
        this.ItemType = ItemType;
    }

	private void HideItemArray()
	{
		for (int i = 0; i < this.petExpItemArray.Length; i++)
		{
			this.petExpItemArray[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Activates one button per id in order, and ids beyond the button array are ignored. The first
	/// id without config logs an error and stops the loop, leaving later buttons hidden.
	/// </summary>
	private void ShowItem(List<ushort> dic)
	{
		for (int i = 0; i < dic.Count; i++)
		{
			if (i >= this.petExpItemArray.Length)
			{
				return;
			}
			CItem itemInfo = Single<GameConfig>.Instance.GetItemInfo(dic[i]);
			if (itemInfo == null)
			{
				UnityEngine.Debug.LogError("the Item Coun't  Compose.Item ID " + dic[i]);
				return;
			}
			this.petExpItemArray[i].gameObject.SetActive(true);
		}
	}

	public void LoadSimplePetItem(byte ItemType)
	{
        this.ItemType = ItemType;

        HideItemArray();

        this.ClearSimplePetItemCache();

        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.InitMaskUI(-1);
        }

        // Any other type is logged, but the method carries on, so the buttons stay hidden and rows
        // are still built with that type.
        if (ItemType != 16 && ItemType != 22)
        {
            UnityEngine.Debug.LogError("ItemType is error" + ItemType);
        }

        petItemViewPanel.UpdateAnchors();

        if (ItemType == 16)
        {
            this.ShowItem(this.petExp);
        }
        else if (ItemType == 22)
        {
            ShowItem(this.petSoul);
        }

        // One row is added per entry in the account's pet dictionary, so only owned pets appear.
        foreach (KeyValuePair<ushort, CPetData> current in Single<CAccountData>.Instance.m_PetDataDic)
        {
            this.AddSimplePetItem(current.Key, ItemType);
        }

        // Asks the table to lay out the new rows again.
        petItemTable.repositionNow = true;
	}

	private void AddSimplePetItem(ushort petId, byte type)
	{
		SimplePetItem simplePetItem = UnityEngine.Object.Instantiate(this.SimplePetItemPrefab) as SimplePetItem;
		simplePetItem.transform.parent = this.petItemTable.transform;
		simplePetItem.transform.localPosition = Vector3.zero;
		simplePetItem.transform.localScale = Vector3.one;
		simplePetItem.name = petId.ToString();
		simplePetItem.InitUI(petId, type);
	}

    public void OnSelectSimplePetItemEvent(SimplePetItem petItem, ushort petId)
    {
        // While any item button is held down, the selection change is dropped entirely.
        for (int i = 0; i < petExpItemArray.Length; i++)
        {
            if (petExpItemArray[i].isPress)
                return;
        }

        SimplePetItem[] items = petItemTable.GetComponentsInChildren<SimplePetItem>();
        for (int i = 0; i < items.Length; i++)
        {
            // Rows are compared by object name, which AddSimplePetItem set to the pet id, so only
            // the row of that pet is highlighted.
            items[i].SelectItem(petItem.gameObject.name == items[i].gameObject.name);
        }
        selectPetId = petId;
    }

	public void OnRefreshSimplePetItem(ushort petId, byte type)
	{
		CItem itemInfo = Single<GameConfig>.Instance.GetItemInfo(petId);
		// Rows are looked up by name, so petId must be the id used when the row was added; a
		// missing row is only logged.
		Transform transform = this.petItemTable.transform.Find(petId.ToString());
		if (transform != null)
		{
			SimplePetItem component = transform.GetComponent<SimplePetItem>();
			component.RefreshUI(petId, type);
		}
		else
		{
            UnityEngine.Debug.LogError(" refresh Item Error ");
		}
	}

	public void ActiveLevelUpEffects(ushort petId, bool isLevelUp)
	{
		Transform transform = this.petItemTable.transform.Find(petId.ToString());
		if (transform != null)
		{
			SimplePetItem component = transform.GetComponent<SimplePetItem>();
			component.ActiveLevelUpEffects(isLevelUp);
		}
		else
		{
			UnityEngine.Debug.LogError(" refresh Item Error ");
		}
	}

    /// <summary>
    /// Pushes level and experience values straight into a row without reloading config.
    /// </summary>
    public void OnRefreshSimplePetItem(ushort petIdVal, byte level, uint uiExp, uint levelUpNeedExp, bool isXP)
    {
        Transform petTransform = this.petItemTable.transform.Find(petIdVal.ToString());
        if (petTransform != null)
        {
            SimplePetItem petItem = petTransform.GetComponent<SimplePetItem>();
			petItem.RefreshUI (level, uiExp, levelUpNeedExp, isXP);
        }
        else
        {
            UnityEngine.Debug.LogError(" refresh Item Error ");
        }
    }

	private void ClearSimplePetItemCache()
	{
		// Destroy takes effect at the end of the frame, so childCount does not shrink inside this
		// loop and every child is reached by index.
		for (int i = 0; i < this.petItemTable.transform.childCount; i++)
		{
			UnityEngine.Object.Destroy(this.petItemTable.transform.GetChild(i).gameObject);
		}
	}

	public void OnCloseButtonEvent(GameObject obj)
	{
		LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
		base.gameObject.SetActive(false);
	}

	private void ClearEvent()
	{
        UIEventListener.Get(this.petViewClose).onClick = null;
	}

	private void ClearReference()
	{
		this.petViewClose = null;
		this.SimplePetItemPrefab = null;
		PetStarUpWindow.Instance = null;
		this.petExp.Clear();
		this.petExp = null;
		this.petSoul.Clear();
		this.petSoul = null;
		Array.Clear(this.petExpItemArray, 0, this.petExpItemArray.Length);
		this.petExpItemArray = null;
	}

	private void OnDestroy()
	{
		this.ClearEvent();
		this.ClearReference();
	}
}
