/*
 * Shows the summon result for a pet. InitUI stores the pet id, caches the pet's UI position from
 * config and sets the star row from its quality. LoadPetModel loads a model asynchronously, and
 * the callback places it at that cached position, so InitUI has to run first. Both the OK and exit
 * buttons close the window.
 */
using System;
using UnityEngine;

public class PetSummonWindow : BaseWindow
{
	public UISprite[] petStarArray = new UISprite[5];

	public GameObject exitButton;

	public GameObject loadLabel;

	public GameObject okButton;

    public static PetSummonWindow Instance
    {
        get;
        private set;
    }

	private Vector3 cachePetPos;

	private GameObject cachePetModelObj;

	private bool isFinishLoadPet;

	private ushort petId;

	private void Awake()
	{
        Instance = this;
		base.Awake(false);
        IConManager.Instance.ChangeSpt("return", ref exitButton);
        UIEventListener.Get(okButton).onClick = OnClosePetInfoEvent;
        UIEventListener.Get(exitButton).onClick = OnClosePetInfoEvent;
	}

	private void OnEnable()
	{
		LevelMusicManager.instance.PlayMusic(2, false, MusicTag.button);
	}

	public void InitUI(ushort petId)
	{
		this.loadLabel.SetActive(false);
		this.petId = petId;
		CPetInfo petInfo = Single<GameConfig>.Instance.GetPetInfo(petId);
		if (petInfo == null)
		{
			UnityEngine.Debug.LogError("  loadPetData Error  Pet Data not find Id: " + petId);
			return;
		}
		this.cachePetPos = petInfo.vecUIPos;
		// The pet's quality doubles as its star count.
		this.initPetStar(petInfo.btQuality);
	}

	private void LoadPetModel(CPetsInfo petTmp)
	{
		this.isFinishLoadPet = false;
		// The loader's size field carries fUISize to the callback, which scales the model by it.
		new AsyncLoadGameObject("H" + petTmp.usModelID, new AsyncLoadGameObject.LoadDoneCallBack(this.LoadDoneCallBack))
		{
			size = petTmp.fUISize
		}.StartLoading();
	}

    private void LoadDoneCallBack(GameObject GmObj, AsyncLoadGameObject loader)
	{
		// isFinishLoadPet stays false from the start of loading until this callback runs.
		GameMain.Instance.OnChangeModelLayer(GmObj, "UIPlayer");
		GmObj.transform.position = this.cachePetPos;
		GmObj.transform.localEulerAngles = new Vector3(18f, 180f, -0.2f);
		GmObj.transform.localScale = Vector3.one * loader.size;
		this.cachePetModelObj = GmObj;
		this.cachePetModelObj.name = GmObj.name;
		this.loadLabel.SetActive(false);
		this.isFinishLoadPet = true;
	}

	private void initPetStar(byte starVal)
	{
		for (int i = 0; i < this.petStarArray.Length; i++)
		{
			// Stars below the count get "star0" and the rest get "star1", so a value of 3 gives
			// three star0 followed by two star1.
			this.petStarArray[i].spriteName = i < starVal ? "star0" : "star1";
		}
	}

	private void OnClosePetInfoEvent(GameObject obj)
	{
		LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
		base.gameObject.SetActive(false);
	}

    void OnDisable()
    {
	}

	private void ClearEvent()
	{
		UIEventListener.Get(this.okButton).onClick = null;
		UIEventListener.Get(this.exitButton).onClick = null;
	}

	private void ClearReference()
	{
		this.okButton = null;
		this.exitButton = null;
		PetSummonWindow.Instance = null;
	}

	private void OnDestroy()
	{
		this.ClearEvent();
		this.ClearReference();
	}
}
