/*
 * Tracks the player, a list of allied fighters and a linked list of monsters, and drives their
 * per-frame updates and queries. Update first runs the player, then walks allies and monsters: any
 * whose LifeTimeup has passed is retired by destroying or deactivating its GameObject, and the
 * rest get FriendUpdate or MonsterUpdate. The query methods walk the same collections and skip
 * entries with a null gameObject, and most also skip zero HP or inactive objects. They return the
 * first match by btType, m_eType and MonsterInfo, or the nearest one. CheckAnyEnemyOutOfSight
 * writes bIsOutOfSight on each monster, and the two in-sight and out-of-sight nearest queries read
 * that flag, so they depend on a prior call to it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CFighterManager
{
	public static CFighterManager Instance { get { return Single<CFighterManager>.Instance; } }
	public List<CFighter> AllianceList;		//友方数组

	/// <summary>
	/// A linked list lets Update unlink an expired node while it walks. During an expedition,
	/// expired nodes stay in the list with a null gameObject, which is why every query checks
	/// gameObject first.
	/// </summary>
	public LinkedList<CFighter> MonsterList;	//敌方数组

	public CFighter Player;					//玩家

	/// <summary>
	/// These two flags are cleared and set again by each CheckAnyEnemyOutOfSight call, so they
	/// describe only the most recent check.
	/// </summary>
	public bool IsAnyMonsterInSight = false;
	public bool IsAnyMonsterOutOfSight = false;

    public Texture iceTexture;
    public Texture fossilTexture;

    public CFighterManager()
	{
		AllianceList = new List<CFighter>();
		MonsterList = new LinkedList<CFighter>();
	}

	public void PushMonster(CFighter Monster)
	{
		MonsterList.AddLast(Monster);
	}

	public void PushFriend(CFighter Friend)
	{
		AllianceList.Add(Friend);
	}

	/// <summary>
	/// Destroys every monster's GameObject at once and then empties the list. Nulling each
	/// reference first means any code still holding a CFighter sees it as removed.
	/// </summary>
	public void DestoryMonster()
	{
		for (LinkedListNode<CFighter> t_Node = MonsterList.First; t_Node != null; t_Node = t_Node.Next)
		{
			GameObject.DestroyImmediate(t_Node.Value.gameObject);
			t_Node.Value.gameObject = null;
		}

		MonsterList.Clear();
	}

	/// <summary>
	/// Despite the name, passing true activates every ally's GameObject and passing false hides
	/// them.
	/// </summary>
	public void HideAlliance(bool bShow)
	{
		for (int i = 0; i < AllianceList.Count; i++)
		{
			AllianceList[i].gameObject.SetActive(bShow);
		}
	}

	/// <summary>
	/// Works the same way as DestoryMonster, but for allies: objects are destroyed immediately,
	/// references are nulled, and then the list is cleared.
	/// </summary>
	public void DestoryAlliance()
	{
		for (int i = 0; i < AllianceList.Count; i++)
		{
            GameObject.DestroyImmediate(AllianceList[i].gameObject);
		    AllianceList[i].gameObject = null;
		}

		AllianceList.Clear();
	}

	/// <summary>
	/// Starts the death sequence for every monster that is still active and has HP left. Monsters
	/// already inactive or at zero HP are left alone, so they are not given a second death.
	/// </summary>
	public void SetAllMonsterDead()
	{
		for (LinkedListNode<CFighter> t_Node = MonsterList.First; t_Node != null; t_Node = t_Node.Next)
		{
			if (t_Node.Value.gameObject.activeSelf == false)
				{
					continue;
				}
				
				if (t_Node.Value.HP.Value == 0)
				{
					continue;
				}
				if (t_Node.Value.btType == (byte)eMonsterType.eMT_Normal)
                {
                    // When the monster's info allows a death animation, the value passed is the
                    // length returned by PlayAction plus 99. For example, a returned length of 1.2
                    // gives 100.2. Without that flag, the value is 0.
                    t_Node.Value.SetDeadTime(t_Node.Value.MonsterInfo.bDeadAnimaFlag ? t_Node.Value.PlayAction("Dead", 1.0f,-1.0f, true) + 99 : 0);
                }
				else
				{
                    // Non-normal monsters get only 0.5 added to the animation length. For example,
                    // a length of 1.2 gives 1.7.
                    t_Node.Value.SetDeadTime(t_Node.Value.MonsterInfo.bDeadAnimaFlag ? t_Node.Value.PlayAction("Dead", 1.0f, -1.0f, true) + 0.5f: 0);
				}
				// Locks AI input for 999 so the monster's AI cannot act during the death sequence.
				t_Node.Value.ActionLock(eActionLock.eAL_AI_Input, 999);
		}
	}

    public void StopAllMonster()
    {
        for (LinkedListNode<CFighter> t_Node = MonsterList.First; t_Node != null; t_Node = t_Node.Next)
        {
           t_Node.Value.StopAll();
        }
    }
    public void StopAllAlliance()
    {
        for (int i = 0; i < AllianceList.Count; i++)
        {
            AllianceList[i].StopAll();
        }
    }
    /// <summary>
    /// Called once per frame. The player updates before any ally or monster, so allies and monsters
    /// see the player's state from this frame.
    /// </summary>
    public void Update()
	{
		if (Player != null)
		{
			Player.PlayerUpdate();
		}
        for (int i = 0; i < AllianceList.Count; i++)
        {
            if (AllianceList[i].gameObject == null)
            {
                continue;
            }

            if (AllianceList[i].gameObject.activeSelf == false)
            {
                continue;
            }
            // An ally past its LifeTimeup is retired this frame and does not get FriendUpdate.
            if (Time.time > AllianceList[i].LifeTimeup)
            {
                 // Fighters that are neither totems nor pets are fully destroyed. Their particle
                 // scripts are stopped first, and their life bars are destroyed along with them.
                 if (AllianceList[i].m_eType != eFighterType.eFT_Totem && AllianceList[i].m_eType != eFighterType.eFT_Pet)
                {
                    ParticleScript[] ParticleScriptArray;
                    ParticleScriptArray = AllianceList[i].gameObject.GetComponentsInChildren<ParticleScript>();
                    for (int j = 0; j < ParticleScriptArray.Length; j++)
                    {
                        ParticleScriptArray[j].Stop();
                    }

                    if (AllianceList[i].m_lifeBar != null)
                    {
                        GameObject.DestroyImmediate(AllianceList[i].m_lifeBar);
                    }

                    GameObject.DestroyImmediate(AllianceList[i].gameObject);

                    AllianceList[i].gameObject = null;
                }
                else
                {
                    // Totems and pets are not destroyed. Their AI is cleared, their life bar is
                    // destroyed, and their GameObject is only deactivated.
                    AllianceList[i].SetAI(null);

                    if (AllianceList[i].m_lifeBar != null)
                    {
                        GameObject.DestroyImmediate(AllianceList[i].m_lifeBar.gameObject);
                    }

                    AllianceList[i].gameObject.SetActive(false);
                }

                // Remove finds the first list entry equal to this fighter. The index is then
                // stepped back so the element that shifts into slot i is still visited. For
                // example, removing index 2 of 5 makes the old index 3 the new index 2.
                AllianceList.Remove(AllianceList[i]);
                i--;
			}
			else
			{
			    if (AllianceList[i].gameObject.activeSelf == false)
			    {
                    continue;
			    }

				AllianceList[i].FriendUpdate();
			}
		}
		
		// t_Next is read before the body runs because MonsterList.Remove(t_Node) detaches the
		// node, and after that its Next is null and the walk would stop. Unlike the ally loop,
		// inactive monsters are not skipped here, so they still reach MonsterUpdate.
		for (LinkedListNode<CFighter> t_Node = MonsterList.First, t_Next = null; t_Node != null; t_Node = t_Next)
		{
		    t_Next = t_Node.Next;

		    if (t_Node.Value.gameObject == null)
			{
			    continue;   
			}
            
            if (Time.time > t_Node.Value.LifeTimeup)
			{
				if (t_Node.Value.m_eType == eFighterType.eFT_Totem)
				{
					// When a totem that is not the main role expires, the player's target is
					// cleared. Its GameObject is deactivated but the reference is kept.
					if (t_Node.Value.bIsMainRole == false)
					{
						Player.Target = null;
					}

                    t_Node.Value.SetAI(null);

					if (t_Node.Value.m_lifeBar != null)
					{
						t_Node.Value.m_lifeBar.gameObject.SetActive(false);
						t_Node.Value.m_lifeBar = null;
					}

					t_Node.Value.gameObject.SetActive(false);
                }
                else
                {
                    ParticleScript[] ParticleScriptArray;
                    ParticleScriptArray = t_Node.Value.gameObject.GetComponentsInChildren<ParticleScript>();
                    for (int j = 0; j < ParticleScriptArray.Length; j++)
                    {
                        ParticleScriptArray[j].Stop();
                    }

                    if (t_Node.Value.m_lifeBar != null)
                    {
                        t_Node.Value.m_lifeBar.gameObject.SetActive(false);
                        t_Node.Value.m_lifeBar = null;
                    }

                    t_Node.Value.gameObject.SetActive(false);
                    t_Node.Value.gameObject = null;
                    // A non-totem monster's gameObject is nulled here. If its node stays in the
                    // list during an expedition, later frames skip it at the null check above.
                    Player.Target = null;
                }

                if (!Single<CSceneManager>.Instance.IsExpedition())
                {
                    //从怪物队列中清除已死亡目标，免得累积起来
                    //在远征中会延迟清除，boss死掉后可以看到途中死掉的怪物，所以不在这里清楚
                    MonsterList.Remove(t_Node);
                }
			}
			else
			{
				t_Node.Value.MonsterUpdate();
			}
		}
	}

    /// <summary>
    /// Despite the name, this returns a count: the number of monsters with HP left and an active
    /// GameObject whose m_eType equals the given byte cast to eFighterType. The count is 0 for an
    /// empty list.
    /// </summary>
    public ushort GetMonsterType(byte monsterType)
    {
        ushort num = 0;

        for (LinkedListNode<CFighter> t_Node = MonsterList.First; t_Node != null; t_Node = t_Node.Next)
        {
            if (t_Node.Value.gameObject == null)
            {
                continue;
            }

            if (t_Node.Value.HP.Value == 0 || t_Node.Value.gameObject.activeSelf == false || t_Node.Value.m_eType != (eFighterType)monsterType)
            {
               continue;
            }

            num ++;
        }

        return num;
    }

    /// <summary>
    /// Returns the first monster with HP left and an active GameObject that is a boss both by its
    /// own btType and by its MonsterInfo, and whose m_eType is base. Returns null if none matches.
    /// </summary>
    public CFighter GetBase()
    {
        for (LinkedListNode<CFighter> t_Node = MonsterList.First; t_Node != null; t_Node = t_Node.Next)
        {
            if (t_Node.Value.gameObject == null)
            {
                continue;
            }

            if (t_Node.Value.HP.Value == 0 || t_Node.Value.gameObject.activeSelf == false || t_Node.Value.btType != (byte)eMonsterType.eMT_Boss)
            {
                continue;
            }

            if (t_Node.Value.m_eType != eFighterType.eFT_Base)
            {
                continue;
            }

            if (t_Node.Value.MonsterInfo == null)
            {
                continue;
            }

            if (t_Node.Value.MonsterInfo.btType == (byte)eMonsterType.eMT_Boss)
            {
                return t_Node.Value;
            }
        }

        return null;
    }

    //全域BOSS
    public CFighter GetMumBoss()
    {
        for (LinkedListNode<CFighter> t_Node = MonsterList.First; t_Node != null; t_Node = t_Node.Next)
        {
            if (t_Node.Value.gameObject == null)
            {
                continue;
            }

            if (t_Node.Value.HP.Value == 0 || t_Node.Value.gameObject.activeSelf == false || t_Node.Value.btType != (byte)eMonsterType.eMT_Mum_Boss)
            {
                continue;
            }

            if (t_Node.Value.m_eType != eFighterType.eFT_Enemy)
            {
                continue;
            }

            if (t_Node.Value.MonsterInfo == null)
            {
                continue;
            }

            if (t_Node.Value.MonsterInfo.btType == (byte)eMonsterType.eMT_Mum_Boss)
            {
                return t_Node.Value;
            }
        }

        return null;
    }

    //全域BOSS
    public CFighter GetMum()
    {
        for (LinkedListNode<CFighter> t_Node = MonsterList.First; t_Node != null; t_Node = t_Node.Next)
        {
            if (t_Node.Value.gameObject == null)
            {
                continue;
            }

            // Accepts both the Mum boss and Mum soldier types here. The final test then treats the
            // two differently.
            if (t_Node.Value.HP.Value == 0 || t_Node.Value.gameObject.activeSelf == false || (t_Node.Value.btType != (byte)eMonsterType.eMT_Mum_Boss && t_Node.Value.btType != (byte)eMonsterType.eMT_Mum_Soldier))
            {
                continue;
            }

            if (t_Node.Value.m_eType != eFighterType.eFT_Enemy)
            {
                continue;
            }

            if (t_Node.Value.MonsterInfo == null)
            {
                continue;
            }

            // A Mum soldier passes whatever its MonsterInfo says, because the second half of this
            // test checks the fighter's own btType. A boss must also be marked Mum boss in its
            // MonsterInfo.
            if (t_Node.Value.MonsterInfo.btType == (byte)eMonsterType.eMT_Mum_Boss || t_Node.Value.btType == (byte)eMonsterType.eMT_Mum_Soldier)
            {
                return t_Node.Value;
            }
        }

        return null;
    }

    /// <summary>
    /// Builds a new list on every call, possibly empty. It has no HP or active check, so dead or
    /// hidden normal monsters are included as long as their gameObject reference remains.
    /// </summary>
    public List<CFighter> GetExpeditionEnemy()
    {
        List<CFighter> ret = new List<CFighter>();

        for (LinkedListNode<CFighter> t_Node = MonsterList.First; t_Node != null; t_Node = t_Node.Next)
        {
            if (t_Node.Value.gameObject == null)
            {
                continue;
            }

            if (t_Node.Value.btType != (byte)eMonsterType.eMT_Normal)
            {
                continue;
            }

            if (t_Node.Value.MonsterInfo == null)
            {
                continue;
            }

            if (t_Node.Value.MonsterInfo.btType == (byte)eMonsterType.eMT_Normal)
            {
                ret.Add(t_Node.Value);
            }
        }

        return ret;
    }

    /// <summary>
    /// Collects the allies whose type is friend, whatever their HP or active state.
    /// </summary>
    public List<CFighter> GetExpeditionFriend()
    {
        List<CFighter> ret = new List<CFighter>();

        for (int i = 0; i < AllianceList.Count; i++)
        {
            if (AllianceList[i].m_eType == eFighterType.eFT_Friend)
            {
                ret.Add(AllianceList[i]);
            }
        }

        return ret;
    }

    /// <summary>
    /// Returns the first normal, non-totem monster with HP left and an active GameObject whose
    /// MonsterInfo is also normal, or null.
    /// </summary>
    public CFighter GetBoos()
    {
        for (LinkedListNode<CFighter> t_Node = MonsterList.First; t_Node != null; t_Node = t_Node.Next)
        {
            if (t_Node.Value.gameObject == null)
            {
                continue;
            }

            if (t_Node.Value.HP.Value == 0 || t_Node.Value.gameObject.activeSelf == false || t_Node.Value.btType != (byte)eMonsterType.eMT_Normal)
            {
                continue;
            }

            if (t_Node.Value.m_eType == eFighterType.eFT_Totem)
            {
                continue;
            }

            if (t_Node.Value.MonsterInfo == null)
            {
                continue;
            }

            if (t_Node.Value.MonsterInfo.btType == (byte)eMonsterType.eMT_Normal)
            {
                return t_Node.Value;
            }
        }

        return null;
    }
	
	/// <summary>
	/// Matches by model rather than by ID: the first normal, non-totem monster with HP left whose
	/// MonsterInfo has the same usModelID as the config entry for targetID. This check does not
	/// require an active GameObject.
	/// </summary>
	public CFighter GetTarget(ushort targetID)
	{
	    for (LinkedListNode<CFighter> t_Node = MonsterList.First; t_Node != null; t_Node = t_Node.Next)
		{
		    if (t_Node.Value.gameObject == null)
			{
			    continue;
			}

            if (t_Node.Value.HP.Value == 0 || t_Node.Value.btType != (byte)eMonsterType.eMT_Normal)
            {
                continue;
            }

            if (t_Node.Value.m_eType == eFighterType.eFT_Totem)
			{
				continue;
			}

            if (t_Node.Value.MonsterInfo == null)
            {
                continue;
            }

            // The config lookup uses only targetID, so it gives the same entry on every pass of
            // the loop.
            CMonsterInfo monsterInfo = Single<GameConfig>.Instance.GetMonsterInfo(targetID);

            if (t_Node.Value.MonsterInfo.usModelID == monsterInfo.usModelID)
            {
                return t_Node.Value;
            }
		}

        return null;
	}

	/// <summary>
	/// Returns the first elite, non-totem monster with HP left and an active GameObject whose
	/// MonsterInfo is also elite, or null.
	/// </summary>
	public CFighter GetElite()
	{
	    for (LinkedListNode<CFighter> t_Node = MonsterList.First; t_Node != null; t_Node = t_Node.Next)
		{
		    if (t_Node.Value.gameObject == null)
			{
			    continue;
			}

            if (t_Node.Value.HP.Value == 0 || t_Node.Value.gameObject.activeSelf == false || t_Node.Value.btType != (byte)eMonsterType.eMT_Elite)
            {
				continue;
			}

			if (t_Node.Value.m_eType == eFighterType.eFT_Totem)
			{
				continue;
			}

            if (t_Node.Value.MonsterInfo == null)
            {
                continue;
            }

            if (t_Node.Value.MonsterInfo.btType == (byte)eMonsterType.eMT_Elite)
            {
                return t_Node.Value;
            }

		}

		return null;
	}

    /// <summary>
    /// Measures distance from the given fighter. Monsters are excluded if they have no HP, have the
    /// None type, are the main role, are inactive, or are hiding.
    /// </summary>
    public CFighter GetNearestTarget(CFighter fighter)
    {
        CFighter ret = null;

        for (LinkedListNode<CFighter> t_Node = MonsterList.First; t_Node != null; t_Node = t_Node.Next)
		{
		    if (t_Node.Value.gameObject == null)
			{
			    continue;
			}

            if (t_Node.Value.HP.Value == 0)
            {
                continue;
            }

            if (t_Node.Value.btType == (byte)eMonsterType.eMT_None || t_Node.Value.bIsMainRole == true)
			{
				continue;
			}

            if (t_Node.Value.gameObject.activeSelf == false)
            {
                continue;
            }

            if (t_Node.Value.IsActionLock(eActionLock.eAL_HidingState))
            {
                continue;
            }

            if (ret == null)
            {
                ret = t_Node.Value;
            }
            else if (Vector3.Distance(fighter.Position, ret.Position) > Vector3.Distance(fighter.Position, t_Node.Value.Position))
            {
                ret = t_Node.Value;
            }
		}

        return ret;
    }

    /// <summary>
    /// This is the ally version of GetNearestTarget, with the same filters except that it does not
    /// exclude the main role.
    /// </summary>
    public CFighter GetNearestAlliance(CFighter fighter)
    {
        CFighter ret = null;

        for (int i = 0; i < AllianceList.Count; i++)
        {
            if (AllianceList[i].gameObject == null)
            {
                continue;
            }

            if (AllianceList[i].HP.Value == 0)
            {
                continue;
            }

            if (AllianceList[i].btType == (byte)eMonsterType.eMT_None)
            {
                continue;
            }

            if (AllianceList[i].gameObject.activeSelf == false)
            {
                continue;
            }

            if (AllianceList[i].IsActionLock(eActionLock.eAL_HidingState))
            {
                continue;
            }

			if (ret == null)
			{
                ret = AllianceList[i];
			}
            else if (Vector3.Distance(fighter.Position, ret.Position) > Vector3.Distance(fighter.Position, AllianceList[i].Position))
			{
                ret = AllianceList[i];
			}
		}

		return ret;
	}

	/// <summary>
	/// Distance is measured from Player, not from any given fighter. The result depends on the
	/// bIsOutOfSight values left by the last CheckAnyEnemyOutOfSight call.
	/// </summary>
	public CFighter GetNearestOutOfSightEnemy()
	{
		CFighter ret = null;

		for (LinkedListNode<CFighter> t_Node = MonsterList.First; t_Node != null; t_Node = t_Node.Next)
		{
		    if (t_Node.Value.gameObject == null)
			{
			    continue;
			}

            if (t_Node.Value.HP.Value == 0)
            {
                continue;
            }

            if (t_Node.Value.btType == (byte)eMonsterType.eMT_None || t_Node.Value.bIsMainRole == true)
            {
                continue;
            }

            if (t_Node.Value.gameObject.activeSelf == false)
            {
                continue;
            }

            if (t_Node.Value.IsActionLock(eActionLock.eAL_HidingState))
            {
                continue;
            }

			// Only out-of-sight enemies are taken, so the result is null when none is out of sight.
			if (t_Node.Value.bIsOutOfSight && ret == null)
			{
                ret = t_Node.Value;
			}
            else if (t_Node.Value.bIsOutOfSight && Vector3.Distance(Player.Position, ret.Position) > Vector3.Distance(Player.Position, t_Node.Value.Position))
			{
                ret = t_Node.Value;
			}
		}

		return ret;
	}

    /// <summary>
    /// This mirrors GetNearestOutOfSightEnemy, but keeps only monsters whose bIsOutOfSight is
    /// false, measured from Player.
    /// </summary>
    public CFighter GetNearestInSightEnemy()
    {
        CFighter ret = null;

        for (LinkedListNode<CFighter> t_Node = MonsterList.First; t_Node != null; t_Node = t_Node.Next)
		{
		    if (t_Node.Value.gameObject == null)
			{
			    continue;
			}

            if (t_Node.Value.HP.Value == 0)
            {
                continue;
            }
            
            if (t_Node.Value.btType == (byte)eMonsterType.eMT_None || t_Node.Value.bIsMainRole == true)
            {
                continue;
            }

            if (t_Node.Value.gameObject.activeSelf == false)
            {
                continue;
            }

            if (t_Node.Value.IsActionLock(eActionLock.eAL_HidingState))
            {
                continue;
            }

            if (t_Node.Value.bIsOutOfSight == false && ret == null)
            {
                ret = t_Node.Value;
            }
            else if (t_Node.Value.bIsOutOfSight == false && Vector3.Distance(Player.Position, ret.Position) > Vector3.Distance(Player.Position, t_Node.Value.Position))
            {
                ret = t_Node.Value;
            }
        }

        return ret;
    }

	/// <summary>
	/// Projects each live, active, non-totem monster through Camera.main. A screen position outside
	/// 0 to Screen.width or 0 to Screen.height marks that monster as out of sight. Totems keep
	/// whatever flag they had before.
	/// </summary>
	public bool CheckAnyEnemyOutOfSight()
	{
	    IsAnyMonsterInSight = false;
	    IsAnyMonsterOutOfSight = false;
	    
		float fMin = 100.0f;

        // The list is reached through the singleton. When the method is called through Instance,
        // this is the same list as MonsterList.
        for (LinkedListNode<CFighter> t_Node = Single<CFighterManager>.Instance.MonsterList.First; t_Node != null; t_Node = t_Node.Next)
		{
		    if (t_Node.Value.gameObject == null)
			{
			    continue;
			}

            if (t_Node.Value.HP.Value == 0 || t_Node.Value.gameObject.activeSelf == false || t_Node.Value.m_eType == eFighterType.eFT_Totem)
			{
				continue;
			}
            
			Vector3 vScreenPos = Camera.main.WorldToScreenPoint(t_Node.Value.Position);
			if (vScreenPos.x < 0 || vScreenPos.x > Screen.width || vScreenPos.y < 0 || vScreenPos.y > Screen.height)
			{
				IsAnyMonsterOutOfSight = true;
                t_Node.Value.bIsOutOfSight = true;
               
				if (t_Node.Value.Controller == null)
				{
					continue;
				}
				
				if (Player.Controller == null)
				{
					continue;
				}

				if (Vector3.Distance(t_Node.Value.Position, Player.Position) < fMin)
				{
					fMin = Vector3.Distance(t_Node.Value.Position, Player.Position);
				}
                // The walk goes on past an off-screen enemy, so bIsOutOfSight and IsAnyMonsterInSight
                // are updated for every monster in the list.
                continue;
			}
			else
			{
				IsAnyMonsterInSight = true;
                t_Node.Value.bIsOutOfSight = false;
			}
		}

        //出界返回true，否则返回false
		return IsAnyMonsterOutOfSight;
	}
}
