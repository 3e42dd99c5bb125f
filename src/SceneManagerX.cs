/*
 * Switches to a city scene in stages and reports loading progress. An empty scene loads first so
 * unused assets can be released, then the city scene. After that, background audio, map textures,
 * the player, every NPC and, when a city is held, its lord are all requested at once. Each
 * completion callback adds one to a shared counter. When the counter equals the total from
 * GetResourceCount, the held packet is sent, the message factory's scene-changing flag is cleared
 * and garbage is collected. m_SceneData must be assigned before StartLoadingCity.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneManagerX
{
	public CSceneData m_SceneData;
    // 更换场景后是否自动发送此消息
    private CMsgPacket MsgPacket = null;
    //加载资源数量
    private ushort usResourceTotal = 0;
    //当前加载数量
    private ushort usCurrentResource = 0;
	private Dictionary<ushort, AudioClip> AudioPool = new Dictionary<ushort, AudioClip>();

    private ComponentPool<ushort, CityParticle> CityParticlePool = new ComponentPool<ushort, CityParticle>();
	
	/// <summary>
	/// Resets both counters so progress from an earlier load is not carried over. msg may be null,
	/// in which case nothing is sent on completion.
	/// </summary>
	public void StartLoadingCity(CMsgPacket msg)
    {
        MsgPacket = msg;
		m_SceneData.type = 1;

        usResourceTotal = 0;
        usCurrentResource = 0;

		AsyncLoadScene LoadingTask = new AsyncLoadScene("Scene999", LoadEmptySceneDone);
		LoadingTask.StartLoading();
    }

    void ClearAll()
    {
    }

    /// <summary>
    /// 资源卸载后加载
    /// </summary>
    void LoadEmptySceneDone(AsyncLoadScene loader)
    {
        ClearAll();
		
		//一定要调用内置函数，卸载所有无用资源
		Resources.UnloadUnusedAssets();
		// Runs while only the empty scene is loaded, before any asset of the target scene arrives.
		System.GC.Collect();

		// The scene name is Scene plus the model id, so id 12 loads Scene12.
		AsyncLoadScene LoadingTask = new AsyncLoadScene("Scene"+m_SceneData.usModelId, LoadSceneDone);
		LoadingTask.StartLoading();
    }

	void LoadSceneDone(AsyncLoadScene loader)
    {
        // The total must be final before any request starts, because a callback that finishes
        // early compares the counter against it.
        GetResourceCount();

        LoadBGAudio();
		
        LoadMapTexture();

        LoadPlayer(m_SceneData.vRstartPoint);
		
         LoadNpc();

        // GetResourceCount checks the same flag, so the lord is counted only when it is actually
        // loaded.
        if (CityDataManage.Instance.IsHaveCity)
        {
            LoadCastellan();
        }
		
    }

    #region --加载资源数量统计
    void GetResourceCount()
    {
        usResourceTotal += 1; //加载banckgroundAdio

        // Completion needs the counter to equal this total exactly. GetCityResultCount therefore
        // has to cover the map textures, the player and every NPC, since each of their callbacks
        // adds one alongside the audio and the lord.
        usResourceTotal += (ushort)m_SceneData.GetCityResultCount();
        if (CityDataManage.Instance.IsHaveCity)
        {
            usResourceTotal += 1; //加载 Castellan
        }
		
    }

    #endregion

    #region --BackgroundAudio
    void LoadBGAudio()
    {
        if (GameMain.Instance.GameStageAudioSourceComp.clip != null)
        {
            // DestroyImmediate with true destroys the old clip asset itself before the source
            // drops its reference.
            Object.DestroyImmediate(GameMain.Instance.GameStageAudioSourceComp.clip, true);
            GameMain.Instance.GameStageAudioSourceComp.clip = null;
        }
        string name = m_SceneData.soundName+".unity3d";
        AsyncLoadSound task = new AsyncLoadSound(name, LoadbackgroundAudioDone);
        task.StartLoading();
    }
    void LoadbackgroundAudioDone(AudioClip clip, AsyncLoadSound loader)
    {
        GameMain.Instance.GameStageAudioSourceComp.clip = clip;
		
        AddCurrentResource(1);
    }
    #endregion

    #region -- Map图加载 和 显示
    void LoadMapTexture()
    {
        // A null list requests nothing and adds nothing to the counter.
        if(m_SceneData.EctypeMapNameList!=null)
        {
            for(int i=0;i<m_SceneData.EctypeMapNameList.Count;i++)
            {
                OnLoadMapBackgroundImage(i, m_SceneData.EctypeMapNameList[i]);
            }
        }       
    }
    void OnLoadMapBackgroundImage(int index, string val)
    {
        AsyncLoadTexture loader = new AsyncLoadTexture(index, val, OnMapBackgroundImageDone);
        loader.StartLoading();
    }
    /// <summary>
    /// The first index selects the slot in MapTexture. The third argument is ignored.
    /// </summary>
    void OnMapBackgroundImageDone(int index, Texture2D texture, int index1)
    {
        IConManager.Instance.MapTexture[index] = texture;
        AddCurrentResource(1);
    }
    #endregion


    #region --Player

    public void LoadPlayer(Vector3 pos)
    {
        CRoleDataBundle roleDataBundle = new CRoleDataBundle();
		
		CFashionSkin FashionSkin =  Single<GameConfig>.Instance.GetFashionSkin(Single<CAccountData>.Instance.m_usFashionClothesID, Single<CAccountData>.Instance.m_EquipArray ,Single<CAccountData>.Instance.m_ArtifactId);
        CHeroInfo HeroInfo = Single<GameConfig>.Instance.GetHeroInfo(Single<CAccountData>.Instance.m_usRoleID);

        // A contract card replaces the whole look: only its model and the contract hero's size are
        // used, and no fashion-skin field is copied.
        if (Single<CAccountData>.Instance.m_usContractCardID != 0)
        {
            ContractData contracData = Single<GameConfig>.Instance.GetContractInfo(Single<CAccountData>.Instance.m_usContractCardID);
            CHeroInfo contractHeroInfo = Single<GameConfig>.Instance.GetHeroInfo(contracData.HeroID);
            roleDataBundle.usContractCardId = Single<CAccountData>.Instance.m_usContractCardID;
            roleDataBundle.usBodyId = (ushort)contracData.Model;
            roleDataBundle.scale = Vector3.one * contractHeroInfo.fSize;
        }
        else
        {
            // The skin is required only on this branch. Without it, the player is not created.
            if (FashionSkin == null)
            {
                Debug.LogError("Not find FashionSkin, FashionID : " + Single<CAccountData>.Instance.m_usFashionClothesID);
                return;
            }
            roleDataBundle.usBodyId = FashionSkin.usFashionArmorID;
            roleDataBundle.usTexBodyId = FashionSkin.usTextrueArmorID;
			
            roleDataBundle.usLWeaponId = FashionSkin.usFashionLWeapon;
            roleDataBundle.usRWeaponId = FashionSkin.usFashionRWeapon;


            roleDataBundle.usTexWeaponId = FashionSkin.usTextrueWeaponID;
            roleDataBundle.usGodId = FashionSkin.usGodID;

            roleDataBundle.usWingId = Single<WingUtility>.Instance.GetModelID(Single<CAccountData>.Instance.m_usWingID);
            roleDataBundle.usPetId = Single<CAccountData>.Instance.currentPetID;
            if (Single<CAccountData>.Instance.m_MagicArrayLevel != 0)
            {
                CMagicArrayInfo MagicArrayInfo = Single<GameConfig>.Instance.GetMagicArrayInfo(Single<CAccountData>.Instance.m_MagicArrayLevel);
                // strEffectName must hold a number, because ushort.Parse throws on anything else.
                // The parsed id later selects the child named P plus that number.
                roleDataBundle.usMagicId = ushort.Parse(MagicArrayInfo.strEffectName);
            }
            roleDataBundle.scale = Vector3.one * HeroInfo.fSize; 
        }

		roleDataBundle.position = pos;
        // LoadPlayerDoneCallBack receives this same bundle back and reads its ids, position and
        // scale from it.
        roleDataBundle.Create(LoadPlayerDoneCallBack);
    }

	void LoadPlayerDoneCallBack(GameObject go, CBundleBase bundleBase)
    {
		// The count is added before any other work, so an exception further down still leaves
		// progress advanced.
		AddCurrentResource(1);
		
        CRoleDataBundle roleDataBundle = bundleBase as CRoleDataBundle;

        CCityCharacter tempCharacter = new CCityCharacter();
        tempCharacter.uiID = Single<CAccountData>.Instance.m_uiAccountID;
        tempCharacter.m_stNickName = Single<CAccountData>.Instance.m_stNickName;

        tempCharacter.characterControllert = go.GetComponent<CharacterController>();
        tempCharacter.gameObject = go;

        go.transform.position = roleDataBundle.position;
		go.transform.localScale = roleDataBundle.scale;

        if (roleDataBundle.usContractCardId == 0)
        {
			if (roleDataBundle.usMagicId != 0)
            {
                //美工角色加载
                tempCharacter.m_goMagicArray = go.transform.Find("P" + roleDataBundle.usMagicId).gameObject;
                // After reparenting to the player's parent, the magic array stays at the spawn
                // point instead of moving with the player.
                tempCharacter.m_goMagicArray.transform.parent = go.transform.parent;
                tempCharacter.m_goMagicArray.transform.position = GameGlobal.VectorXZ(roleDataBundle.position.x, roleDataBundle.position.z);
				if(tempCharacter.m_goMagicArray.transform.Find("shadow")!=null)
					tempCharacter.m_goMagicArray.transform.Find("shadow").gameObject.SetActive(false);
                tempCharacter.m_goMagicArray.SetActive(true);
            }
		}

        tempCharacter.gameObject.layer = LayerMask.NameToLayer("Player");
        tempCharacter.NavMeshAgentController = go.AddComponent<NavMeshAgent>();
		tempCharacter.NavMeshAgentController.radius = 0.25f;
		tempCharacter.NavMeshAgentController.height = 1.0f;
		tempCharacter.NavMeshAgentController.speed = GameGlobal.MoveSpeed;
        tempCharacter.NavMeshAgentController.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
        // The agent starts disabled, with its radius, height and speed already set.
        tempCharacter.NavMeshAgentController.enabled = false;
        
        tempCharacter.gameObject.animation.Play("Idle");

        Single<CCityManager>.Instance.MainRole = tempCharacter;
        // When called from LoadSceneDone, the target equals the spawn position, so the role starts
        // idle in place.
        Single<CCityManager>.Instance.MainRole.TargetPosition = m_SceneData.vRstartPoint;

        //加载身体贴图
		if (roleDataBundle.usTexBodyId != 0)
            LoadTex(true, go.transform, roleDataBundle.usTexBodyId);
		
        //加载武器贴图
		if (roleDataBundle.usTexWeaponId != 0)
        {
            // Both hands share one weapon texture. LoadTex skips a root that is not found.
            Transform lWeapon = go.transform.Find(BundleManager.LeftRoot);
            Transform rWeapon = go.transform.Find(BundleManager.RightRoot);
            LoadTex(false, lWeapon, roleDataBundle.usTexWeaponId);
            LoadTex(false, rWeapon, roleDataBundle.usTexWeaponId);
        }
	}

	void LoadTex(bool bSkinMesh, Transform ts, ushort textrueID)
    {
        // A missing transform or a zero id requests nothing.
        if ( ts == null || textrueID == 0)
            return;

        AsyncLoadTexture1 asyncLoadTexture = new AsyncLoadTexture1(bSkinMesh, textrueID, OnCreateTextrue);
        asyncLoadTexture.ts = ts;
        asyncLoadTexture.StartLoading();
    }

    private void OnCreateTextrue(bool bSkinMesh, Transform ts, Texture2D texture)
    {
        if (bSkinMesh)
        {
			SkinnedMeshRenderer[] skinMesh = ts.GetComponentsInChildren<SkinnedMeshRenderer>();
            if (skinMesh != null && skinMesh.Length > 0)
            {
				// The last skinned renderer found in the hierarchy gets the texture. If no
				// renderer can take it, the texture is destroyed at once.
				skinMesh[skinMesh.Length - 1].material.mainTexture = texture;
            }
            else
            {
                Debug.Log("empty");
                Object.Destroy(texture);
                return;
            }
        }
        else
        {
            MeshRenderer meshRender = ts.GetComponentInChildren<MeshRenderer>();
            if (meshRender == null)
            {
                Object.Destroy(texture);
                return;
            }
            meshRender.material.mainTexture = texture;
        }
    }
    #endregion
    #region Castellan

    /// <summary>
    /// Builds the lord's look from the city arena data. It uses a main body named C plus the armor
    /// id, and weapon parts named W under the left and right roots. A wing goes under the wing root
    /// after mapping through WingUtility, then come the god item and a magic array effect named P
    /// plus its effect name.
    /// </summary>
    void LoadCastellan()
    {
        //加载城主
        CFashionSkin fashionSKin = Single<GameConfig>.Instance.GetFashionSkin(CityDataManage.Instance.CityArena.usWeaponID, CityDataManage.Instance.CityArena.m_EquipArray, CityDataManage.Instance.CityArena.usGodID);
        CHeroInfo HeroInfo = Single<GameConfig>.Instance.GetHeroInfo(CityDataManage.Instance.CityArena.usHeroID);

        // The bundle carries only the two texture ids, which LoadCastellanDoneCallBack reads back.
        BundleManager.PartObject partObj = new BundleManager.PartObject(new CFashionSkinBundle()
        {
            usTextrueArmorID = fashionSKin.usTextrueArmorID,
            usTextrueWeaponID = fashionSKin.usTextrueWeaponID
        });

        partObj.AddMain("C" + fashionSKin.usFashionArmorID);
        if (fashionSKin.usFashionLWeapon != 0)
            partObj.AddPart("W" + fashionSKin.usFashionLWeapon, BundleManager.LeftRoot);
        if (fashionSKin.usFashionRWeapon != 0)
            partObj.AddPart("W" + fashionSKin.usFashionRWeapon, BundleManager.RightRoot);
        if (CityDataManage.Instance.CityArena.usWingsID != 0)
        {
            ushort wingID = Single<WingUtility>.Instance.GetModelID(CityDataManage.Instance.CityArena.usWingsID);
            // The mapped wing id can be zero even when the arena wing is set. In that case no wing
            // part is added.
            if (wingID != 0)
                partObj.AddPart("W" + wingID, BundleManager.WingRoot);
        }

        if (fashionSKin.usGodID != 0)
            partObj.AddPart("W" + fashionSKin.usGodID, BundleManager.GodRoot);
        
        byte btMagicArrayID = CityDataManage.Instance.CityArena.btMagicArrayID;// 使用当前服务器设置的魔法阵ID
        if (btMagicArrayID != 0)
        {
            CMagicArrayInfo MagicArrayInfo = Single<GameConfig>.Instance.GetMagicArrayInfo(btMagicArrayID);
            partObj.AddPart("P" + MagicArrayInfo.strEffectName);
        }
		
        Single<BundleManager>.Instance.CreateObject(partObj, LoadCastellanDoneCallBack);
    }
	
	
    void LoadCastellanDoneCallBack(GameObject go, CBundleBase bundleBase)
    {
        CFashionSkinBundle fashionBundle = bundleBase as CFashionSkinBundle;
        GameMain.Instance.OnChangeModelLayer(go, "Door");
        // The scale is uniform, taken from the x component of LordScale only.
        go.transform.localScale = Single<GameConfig>.Instance.m_cityData.LordScale.x * Vector3.one;
        go.transform.localPosition = Single<GameConfig>.Instance.m_cityData.LordPosition;
        AddCurrentResource(1);
        //加载贴图
        if (fashionBundle.usTextrueArmorID != 0)
            fashionBundle.LoadTex(true, go.transform, fashionBundle.usTextrueArmorID);

        //加载武器贴图
        if (fashionBundle.usTextrueWeaponID != 0)
        {
			Transform lWeapon = go.transform.Find(BundleManager.LeftRoot);
			Transform rWeapon = go.transform.Find(BundleManager.RightRoot);
			fashionBundle.LoadTex(false, lWeapon, fashionBundle.usTextrueWeaponID);
			fashionBundle.LoadTex(false, rWeapon, fashionBundle.usTextrueWeaponID);
        }

        // Fills the same slot that a city NPC takes in LoadNpcDoneCallBack. LoadNpc skips that NPC
        // when a city is held.
        CityDataManage.Instance.CityMast = go;
    }
    #endregion

    #region --NPC
    void LoadNpc()
    {
        uint id = 1;
		
        foreach (KeyValuePair<uint, CNPC> kvp in m_SceneData.NPCList)
        {
            CNPC npc = kvp.Value;

            // When a city is held, the lord replaces this NPC. It still counts as loaded so the
            // total can be reached.
            if (npc.isCity && CityDataManage.Instance.IsHaveCity)
            {
                AddCurrentResource(1);
                continue;
            }
             
            // id starts at 1 and is incremented first, so the first created NPC gets NPCIDStart +
            // 2 and the next gets + 3. Skipped city NPCs use no id.
            npc.uiID = GameGlobal.NPCIDStart + ++id;

            BundleManager.PartObject partObj = new BundleManager.PartObject(npc);
            partObj.AddMain("C" + npc.usModelID);
            if (npc.usPetID != 0)
            {
                CPetInfo PetInfo = Single<GameConfig>.Instance.GetPetInfo(npc.usPetID);
                partObj.AddPart("H" + PetInfo.usModelID);
            }
			
            Single<BundleManager>.Instance.CreateObject(partObj, LoadNpcDoneCallBack);
        }
    }
    void LoadNpcDoneCallBack(GameObject go, CBundleBase bundleBase)
    {
        AddCurrentResource(1);

        // The bundle passed back is the CNPC given to PartObject in LoadNpc.
        CNPC npc = bundleBase as CNPC;

        CCityCharacter tempCharacter = new CCityCharacter();
        tempCharacter.characterControllert = go.GetComponent<CharacterController>();
        tempCharacter.m_stNickName = npc.Name;
        tempCharacter.NpcInfo = npc;
        tempCharacter.uiID = npc.uiID;
        tempCharacter.StartPosition = npc.vPos;
        tempCharacter.TargetPosition = npc.vPos;
		tempCharacter.gameObject = go;
        go.transform.localEulerAngles = GameGlobal.VectorY(npc.fFace);
        go.transform.localScale = GameGlobal.VectorXYZ(npc.size, npc.size, npc.size);
        go.transform.localPosition = npc.vPos;
		
        if (npc.isCity)
        {
            GameMain.Instance.OnChangeModelLayer(go, "Door");
            CityDataManage.Instance.CityMast = go;
        }
        else
			GameMain.Instance.OnChangeModelLayer(go, "NPC");
		
        if (npc.usPetID != 0)
        {
            CPetInfo PetInfo = Single<GameConfig>.Instance.GetPetInfo(npc.usPetID);
			
            // LoadNpc attached the pet as the child named H plus its model id.
            GameObject obj = go.transform.Find("H" + PetInfo.usModelID).gameObject;

            Pets pet = obj.AddComponent<Pets>();
			pet.InitPets(npc.usPetID, go.transform, false);
            obj.gameObject.layer = LayerMask.NameToLayer("Pet");

            obj.gameObject.SetActive(true);

            // The pet is keyed by the pet info's own id.
            tempCharacter.m_Pet.Add(PetInfo.usPetID,pet);
			
        }
		
        Single<CCityManager>.Instance.PushCityCharacter(tempCharacter);
    }
    #endregion


    #region --资源加载数量
     /// <summary>
     /// Called once per finished resource. Every call updates the loading window, and the
     /// completion work runs on the call that makes the counts equal.
     /// </summary>
     void AddCurrentResource(ushort num)
    {
        usCurrentResource += num;
        GameMain.Instance.loadingWindow.OnChangeLoadProgress(usCurrentResource, usResourceTotal, false);
		
        if (IsComplate())
        {            
            if (MsgPacket != null)
            {
                MsgPacket.SendMsgToServer(true, 10.0f);
                // Cleared so the packet is sent only once.
                MsgPacket = null;
            }
			
			Single<CMsgFactory>.Instance.m_bIsChangingScene = false;

			System.GC.Collect();
		}
    }

    /// <summary>
    /// Uses exact equality, so a counter that passes the total without landing on it never reports
    /// completion.
    /// </summary>
    bool IsComplate()
    {
        if (usCurrentResource == usResourceTotal)
            return true;
		
        return false;
    }
	#endregion
}
