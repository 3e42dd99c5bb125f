/*
 * Keeps the pet table parsed by LoadPetInfo, keyed by pet ID, along with helpers that fill UI
 * labels and sprites from GameConfig item and pet records. It computes level-up experience from a
 * cubic formula and combat value from PetDataManage attributes. The file also defines Pets, a
 * component that follows a master transform, keeps a name label over its head, and destroys itself
 * whenever it is disabled.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class CPetsManager
{
    public static CPetsManager Instance { get { return Single<CPetsManager>.Instance; } }
    /// <summary>
    /// Filled only by LoadPetInfo. Dictionary.Add throws if the table repeats a pet ID.
    /// </summary>
    public Dictionary<ushort, CPetsInfo> m_PetsPropDic  = new Dictionary<ushort,CPetsInfo>();
    void PrintError(ushort ID, string StringTag)
    {
        UnityEngine.Debug.LogError("PetsErrorID:"+ID+"   Tag:"+StringTag);
    }
    /// <summary>
    /// Passes the account level as the pet level. GetPetAttribute looks attributes up by pet ID
    /// alone.
    /// </summary>
    public void SetPetFighting(ushort usPetID, ref UILabel lblname)
    {
        lblname.text = GetPetCambatValue(usPetID, Single<CAccountData>.Instance.m_ucLevel).ToString();
    }
    public void SetPetName(ushort usPetID, ref UILabel lblname)
    {
        CItem item = Single<GameConfig>.Instance.GetItemInfo(usPetID);
        if (item == null)
        {
            Debug.LogError("item id is none" + usPetID);
            return;
        }
        lblname.text = item.sName.GetStringX();
    }
    /// <summary>
    /// The label is set only for qualities 1 to 7, as the number followed by localized text 20265.
    /// For other values, or with no pet info, the text is left as it was, though MakePixelPerfect
    /// still runs.
    /// </summary>
    public void SetPetCharacter(ushort usPetID, ref UILabel sptIcon, bool bPerfect=true)
    {
        CPetInfo itemInfo = Single<GameConfig>.Instance.GetPetInfo(usPetID);
        if (itemInfo != null)
        {
            int quality = itemInfo.btQuality;
            if (quality > 0 && quality < 8)
                sptIcon.text = quality + Language.Get(20265);
        }
        if(bPerfect)
            sptIcon.MakePixelPerfect();
    }

    public void SetPetIcon(ushort usPetID, ref UISprite sptIcon, bool bPerfect = true)
    {
        CItem item = Single<GameConfig>.Instance.GetItemInfo(usPetID);
        if (item == null)
        {
            Debug.LogError("item id is none" + usPetID);
            return;
        }
        sptIcon.atlas = IConManager.Instance.ItemAtlas;
        sptIcon.spriteName = item.PictureName;
        if(bPerfect)
            sptIcon.MakePixelPerfect();
    }
    /// <summary>
    /// Uses the owned pet's level from account data. A pet that is not owned counts as level 0,
    /// which returns 0. For example, with coefficients 1, 2, 3, 4 and level 2, the result is 8 + 8
    /// + 6 + 4 = 26. The uint cast drops any fraction.
    /// </summary>
    public uint GetLevelUpNeedExp(ushort usPetID)
    {
        CPetInfo petInfo = Single<GameConfig>.Instance.GetPetInfo(usPetID);
        if (petInfo == null)
        {
            UnityEngine.Debug.LogError("PetsProperties is null ,PetID:" + usPetID);
            return 0;
        }

        CPetData petdata;
        byte petlevel = 0;
        if (Single<CAccountData>.Instance.m_PetDataDic.TryGetValue(usPetID, out petdata))
        {
            petlevel = petdata.btLevel;
        }

        //!!!特别注意：修改时请和后台那边的执行测试“计算结果与文档核对”
        //说明 ：  petInfo.fExpArray[0]*level^3+petInfo.fExpArray[1]*level^2+petInfo.fExpArray[2]*level+petInfo.fExpArray[3]
        //!!!特别注意：修改时请和后台那边的执行测试“计算结果与文档核对”

        if (petlevel == 0)
        {
            return 0;
        }

        uint allExp = (uint)(petInfo.fExpArray[0] * Mathf.Pow(petlevel, 3) + petInfo.fExpArray[1] * Mathf.Pow(petlevel, 2) + petInfo.fExpArray[2] * petlevel + petInfo.fExpArray[3]);
        return allExp;
    }
    //计算升级
    public byte GetPetLevel(CPetsData petdata, ushort usPetID)
    {
        while (true)
        {
            uint levelupExp = GetLevelUpNeedExp(usPetID);
            if (petdata.btPetLv > Single<CAccountData>.Instance.m_ucLevel)
            {
                return petdata.btPetLv;
            }

            petdata.btPetLv++;

            if (PetStarUpWindow.Instance != null)
            {
                PetStarUpWindow.Instance.ActiveLevelUpEffects(usPetID, true);
            }
        }
    }

	//取得宠物属性
	public Dictionary<eAttribute, float> GetPetAttribute(ushort usPetID, byte ucPetLv)
	{
        return Single<PetDataManage>.Instance.GetPetAttribute(usPetID);    //获取宠物属性
    }

    /// <summary>
    /// Turns the pet's attribute dictionary into a single number through MGUtility.GetFightAbility.
    /// </summary>
    public uint GetPetCambatValue(ushort usPetID, byte ucPetLv)
    {
        Dictionary<eAttribute, float> dic = GetPetAttribute(usPetID, ucPetLv);
        uint point = MGUtility.GetFightAbility(dic);
        return point;
    }

	//装载宠物Property表
	public void LoadPetInfo(string text)
	{
        // Columns are tab separated and read by fixed index. Each row becomes one CPetsInfo stored
        // under its ID.
        CSVReader rd = new CSVReader(text, '\t', 2);
        while (rd.Next)
        {
            CPetsInfo _Pets = new CPetsInfo();
            _Pets.usPetsID = rd[0].asUShort();
            _Pets.PetName = rd[1].asString();
            _Pets.usModelID = rd[7].asUShort();
            _Pets.type = rd[8].asByte();
			_Pets.btQuality = rd[2].asByte();
			_Pets.bDeadAnimaFlag = rd[9].asByte() == 1;
			_Pets.usDeadParticle = rd[10].asUShort();
			_Pets.fDeadParticleLifeTime = rd[11].asFloat();

            _Pets.usAIID = rd[16].asUShort();
            _Pets.fHeight = rd[15].asFloat();
            _Pets.fFloatingTime = rd[14].asFloat();

            _Pets.usMonsterID = rd[17].asUShort();
            _Pets.usNameHeight = rd[38].asFloat();
            _Pets.usTransXPValue = rd[73].asUShort();

            string str = rd[12].asString();
            if (str != "0" && str != "NULL")
                _Pets.HurtSoundDic = rd[12].asByte_UShortDic('|', '=');
            _Pets.DeathSound = rd[13].asUShort();
            _Pets.SkillVec = rd[18].asUShort_ByteDic('|', '=');
            _Pets.NeedItemID = rd[21].asUShort();

            _Pets.usPreview = rd[74].asUShort();

            // Both item-count and gold lists need at least four pipe-separated numbers. Fewer
            // entries, or text that is not a number, make the load throw.
            str = rd[22].asString();
            string[] strArray = str.Split('|');
            for (int i = 0; i < 4; i++)
                _Pets.NeedItemNum[i] = uint.Parse(strArray[i]);

            str = rd[23].asString();
            strArray = str.Split('|');
            for (int i = 0; i < 4; i++)
                _Pets.NeedGold[i] = uint.Parse(strArray[i]);
            _Pets.StarCap = rd[24].asByte();
			
            _Pets.PlayerEndTransActionName = rd[29].asString();
            _Pets.PetTransActionName = rd[28].asString();
            _Pets.PetEndActionName = rd[30].asString();

            _Pets.PictureID = rd[5].asString();

            _Pets.fUISize = rd[32].asFloat();
            _Pets.fModelSize = rd[31].asFloat();
			
            // Position and rotation columns are comma-separated x, y, z triples. Each needs three
            // numeric parts.
            str = rd[33].asString();
            strArray = str.Split(',');
            _Pets.pos = new Vector3(float.Parse(strArray[0]), float.Parse(strArray[1]), float.Parse(strArray[2]));

            _Pets.fTransSize = rd[35].asFloat();

            str = rd[34].asString();
            strArray = str.Split(',');
            _Pets.UIRotation = new Vector3(float.Parse(strArray[0]), float.Parse(strArray[1]), float.Parse(strArray[2]));
            str = rd[37].asString();
            strArray = str.Split(',');
            _Pets.TransUIRotation = new Vector3(float.Parse(strArray[0]), float.Parse(strArray[1]), float.Parse(strArray[2]));
            str = rd[36].asString();
            strArray = str.Split(',');
            _Pets.transPos = new Vector3(float.Parse(strArray[0]), float.Parse(strArray[1]), float.Parse(strArray[2]));

            Array.Clear(strArray, 0, strArray.Length);
            strArray = null;
            str = null;

            // A column reading 0 or NULL leaves SkillChain empty. Otherwise each pipe-separated
            // value is added in order.
            str = rd[6].asString();
            if (str != "0" && str != "NULL")
            {
                strArray = str.Split('|');
                for (int i = 0; i < strArray.Length; i++)
                    _Pets.SkillChain.Add(ushort.Parse(strArray[i]));

                Array.Clear(strArray, 0, strArray.Length);
                strArray = null;
            }

            str = rd[39].asString();
			strArray = str.Split('|');
			for(int i = 0; i < 4; i++)                                //取得4个经验值的变化参数
			{
				_Pets.ExpFormula[i] = float.Parse(strArray[i]);
			}
			
            _Pets.btSkillNum = rd[19].asByte();
            _Pets.usCostItemID = rd[20].asUShort();
	
			string[] TempStringArray;
            // Each attribute is read from the column named after its enum member. The cell must
            // hold four pipe-separated numbers.
            for (int i = 0; i < (int)eAttribute.eAT_Max; i++)
			{
				eAttribute type = (eAttribute)i;
                string key = type.ToString();
                str = rd[key].asString();

				TempStringArray = str.Split('|');
				for(int j = 0; j < 4; j++)
				{
					_Pets.m_Attribute[i, j] = float.Parse(TempStringArray[j]);
				}
			}

            _Pets.LevelLock = rd[75].asByte();

            m_PetsPropDic.Add(_Pets.usPetsID, _Pets);
        }
	}
}

public class Pets : MonoBehaviour
{
	public ushort[] m_skillVec = new ushort[10];
	public byte btPetLevel = 1;
	
	public uint uiPetExp;
	private CharacterController controller;
	private Vector3 offset = new Vector3(0.5f, 0.0f, 0.5f);
	private float moveSpeed = 2.0f;
	private float fMoveTime = 0.0f;
	
	public CPetsInfo m_PetInfo;
	public CItem m_PetItem;
	
	public Transform m_master;
	public bool isStop;

	public GameObject nameLabel = null;
	public bool isMainRolePet = false;

	/// <summary>
	/// Turns off the CharacterController's collider so the pet does not collide while it follows
	/// its master.
	/// </summary>
	void Start () 
	{
		controller = gameObject.GetComponent<CharacterController>();
		controller.collider.enabled = false;
	}

    /// <summary>
    /// A negative flocktime is replaced by clip length divided by speed. For example, a length of 2
    /// at speed 0.5 gives 4. Any action other than Idle has Idle queued after it.
    /// </summary>
    public float PlayAction(string ActionName, float fspeed, float flocktime)
    {
        AnimationState t_AnimaState = transform.animation[ActionName];
        if (t_AnimaState != null)
        {
            t_AnimaState.speed = fspeed;
        }

        transform.animation.Play(ActionName);

        if (flocktime < 0)
        {
            flocktime = t_AnimaState.length / fspeed;
        }

        if (ActionName != "Idle")
        {
            transform.animation.PlayQueued("Idle");
        }

        return flocktime;
    }

	/// <summary>
	/// Stores an absolute deadline in real time, which is not affected by Time.timeScale.
	/// </summary>
	public void SetTransformActionTime(float fTime)
	{
		fMoveTime = Time.realtimeSinceStartup + fTime;
	}

	//初始化宠物属性
    public void InitPets(ushort PetID, Transform master, bool isMainRole)
    {
        m_master = master;
        isMainRolePet = isMainRole;

        this.gameObject.transform.parent = m_master.parent;
        this.gameObject.transform.rotation = m_master.rotation;
        this.gameObject.transform.position = m_master.position + m_master.rotation * Vector3.back*0.5f;
        this.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);

    }
	
	/// <summary>
	/// While isStop is set, the pet neither moves nor updates its label. Losing the master
	/// deactivates the pet, which in turn destroys it through OnDisable.
	/// </summary>
	void Update () 
	{    
        if (isStop)
            return;

		if (m_master != null)
		{
			PetNamePosUpdate();

            if (GameGlobal.Distance(transform.position, m_master.position) > 0.5f)
			{
				// Each frame covers a fraction of the remaining gap, Time.deltaTime times
				// moveSpeed, so the pet slows as it closes in. For example, a gap of 2 at 60
				// frames per second moves about 0.067.
				gameObject.transform.position += (m_master.position - transform.position)*Time.deltaTime*moveSpeed;
                gameObject.transform.rotation = Quaternion.Slerp(gameObject.transform.rotation, m_master.rotation, Time.deltaTime * moveSpeed);
				gameObject.animation.CrossFade("Run");
			}
			else
			{
				gameObject.animation.CrossFade("Idle");
			}
			
		}
		else
		{ 
			gameObject.SetActive(false);
		}
	}

    public void PetNamePosUpdate()
    {
		if (gameObject == null || gameObject.activeSelf == false)
		{
			return;
		}

        if (nameLabel == null)
        {
            return;
        }
        else
        {
            // Projects a point usNameHeight above the pet. A positive z means the point is in
            // front of the camera, so the label is shown and placed through the UI camera.
            // Otherwise the label is hidden.
            GameGlobal.TempVector = Camera.main.WorldToScreenPoint(gameObject.transform.position + GameGlobal.VectorY(m_PetInfo.usNameHeight));
            if (GameGlobal.TempVector.z > 0)
            {
                nameLabel.gameObject.SetActive(true);
                nameLabel.transform.position = GameMain.Instance.UI_Camera.ScreenToWorldPoint(GameGlobal.ModifyZ(0));
            }
            else
            {
                nameLabel.gameObject.SetActive(false);
            }
        }
    }
	
	/// <summary>
	/// Any deactivation, including a parent being hidden, clears the references and destroys the
	/// pet, so a disabled pet cannot be shown again.
	/// </summary>
	private void OnDisable()
	{
        clear();
		Destroy(gameObject);
	}

	public void clear()
	{
		controller= null;
		m_PetInfo = null;
		m_PetItem = null;
	}
}
