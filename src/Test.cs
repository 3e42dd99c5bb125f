/*
 * Runs test actions that pair a server request with a client-side change. TestManager builds a
 * Test for a type, sends its request and stores it under that type. When Get receives a reply
 * whose extra byte names the same type, it calls that test's Update once and drops it. Each
 * subclass sends MSG_REQ_TEST tagged with its type, sometimes with extra fields, and its Update
 * reads the reply and changes the account data. Only one test per type can be pending at a time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class TestManager{
	
	private Dictionary<eTestType,Test> testDic = new Dictionary<eTestType, Test>();
	
	public void Add(eTestType testTpye,params object[] obj)
	{
		Test test = CreateTest(testTpye,obj);
		test.SendMsg(testTpye);
		// Dictionary.Add throws if a test of this type is still pending, and by then the request
		// has already been sent.
		testDic.Add(testTpye,test);
	}
	
	public void Get(CMsg msg)
	{
		var msgType = (eTestType)msg.GetMsgExtra();
		if(!testDic.ContainsKey(msgType))
		{
			Debug.LogError("没有找到"+msgType);
			return;
		}
		
		// The test is removed after handling, so a later reply of the same type is logged and
		// ignored until another Add.
		testDic[msgType].Update(msg);
		testDic.Remove(msgType);
	}	
	
	private Test CreateTest(eTestType testTpye,params object[] obj)
	{
		switch(testTpye)
		{
		case eTestType.GuildSuppressStartGame:
			return new TestGuildSuppressStartGame(testTpye);
		case eTestType.GuildCreate:
			return new TestCreateGuild(testTpye);
		case eTestType.CityHome:
			return new HomeServer(testTpye);
		case eTestType.CityWorship:
			return new CityWorship(testTpye);
		case eTestType.CityVote:
			return new CityVote(testTpye);
		case eTestType.GuildExplorationStartGame:
			return new TestGuildExplorationStartGame(testTpye);
		case eTestType.GuildShopExploration:
			return new TestGuildShopExplore(testTpye);
		case eTestType.GuildSearch:
			return new TestGuildSearch(testTpye);
		case eTestType.GuildDef:
			return new TestGuildDef(testTpye);
		case eTestType.GuildAtk:
			return new TestGuildAtk(testTpye);
		case eTestType.EquipDress:
			// Arguments are unboxed by position and exact type. obj[0] must be a boxed ulong and
			// obj[1] a boxed ushort, or the cast throws.
			return new TestEquipDress(testTpye,(ulong)obj[0],(ushort)obj[1]);
		case eTestType.EquipIntensify:
			return new TestEquipIntensify(testTpye,(ulong)obj[0]);
		case eTestType.EquipThrough:
			return new TestEquipThrough(testTpye,(ulong)obj[0]);
		default:
			Debug.Log("没有这个类型");
			return default(Test);
		}
	}
}

public abstract class Test{
	
	public Test(eTestType testType)
	{
	}
	
	public virtual void SendMsg(eTestType testType)
	{
		var msg = new CMsgPacket(eServerPrivate.MSG_REQ_TEST);
		// The type goes in the extra byte so TestManager.Get can route the reply back to this
		// test.
		msg.SetMsgExtra((byte)testType);
		msg.SendMsgToServer(true,10f,null);
	}
	
	public abstract void Update(CMsg msg);
}

public class TestCreateGuild : Test{
	public TestCreateGuild(eTestType testType):base(testType)
	{
		
	}
	public override void Update (CMsg msg)
	{
		Single<CAccountData>.Instance.m_selfGuildInfo = new CGuildInfo();
		Single<CAccountData>.Instance.m_selfGuildInfo.ucGuildLevel = 1;
	}
}

public class TestEquipDress : Test
{
	private ushort ItemID;
	private ulong equipKey;
	public TestEquipDress(eTestType testType,ulong key,ushort ItemID):base(testType)
	{
		this.equipKey = key;
		this.ItemID = ItemID;
	}
	
	public override void SendMsg (eTestType testType)
	{
		var msg = new CMsgPacket(eServerPrivate.MSG_REQ_TEST);
		msg.SetMsgExtra((byte)testType);
		// Key first, then item id. Update pops them in the same order.
		msg.PushU64(equipKey);
		msg.PushU16(ItemID);
		msg.SendMsgToServer(true,10f,null);
	}
	
	public override void Update (CMsg msg)
	{
		var key = msg.PopU64();
		var itemID = msg.PopU16();
		
		var itemInfo = Single<GameConfig>.Instance.GetItemInfo(itemID);
		var info = Single<CAccountData>.Instance.m_EquipMap[key];
		info.ucState = 1;
		
		// The equipped slot is picked by the item's btType.
		Single<CAccountData>.Instance.m_EquipKeyArray[(int)itemInfo.btType] = key;
		Single<CAccountData>.Instance.m_EquipArray[(int)itemInfo.btType] = info;
		
		Debug.Log(itemInfo.sName+"装备穿戴成功, 手动刷新");
	}
}

public class TestEquipIntensify : Test
{	
	private ulong equipKey;
	
	public TestEquipIntensify(eTestType testType,ulong key):base(testType)
	{
		this.equipKey = key;
	}
	
	public override void SendMsg (eTestType testType)
	{
		var msg = new CMsgPacket(eServerPrivate.MSG_REQ_TEST);
		msg.SetMsgExtra((byte)testType);
		msg.PushU64(equipKey);
		msg.SendMsgToServer(true,10f,null);
	}
	
	public override void Update (CMsg msg)
	{
		var key = msg.PopU64();
		
		var info = Single<CAccountData>.Instance.m_EquipMap[key];
		// The costs below are looked up at the level reached after this increment.
		++info.ucEquipLevel;
		
		// Only the first equipped slot whose usEquipID matches receives info.
		for(int i = 0;i < Single<CAccountData>.Instance.m_EquipArray.Length;i++)
		{
			if(Single<CAccountData>.Instance.m_EquipArray[i].usEquipID == info.usEquipID)
			{
				Single<CAccountData>.Instance.m_EquipArray[i] = info;
				break;
			}
		}
		
		var needInfo = Single<GameConfig>.Instance.GetEquipLevelInfo(info.usEquipID,info.ucEquipLevel);
		
		foreach(var item in needInfo.NeedLevelItem)
			Single<CAccountData>.Instance.SubItem(item.Key,item.Value);
		foreach(var item in needInfo.NeedLevelGold)
			Single<CAccountData>.Instance.m_CoinArray[(int)item.Key] -= (item.Value);
		if(HomeWindow.Instance!=null)
			HomeWindow.Instance.RefreshPlayerInfo();
		Debug.Log("强化成功");
	}
}

public class TestEquipThrough : Test
{
	private ulong equipKey;
	public TestEquipThrough(eTestType type,ulong key):base(type)
	{
		this.equipKey = key;
	}
	
	public override void SendMsg (eTestType testType)
	{
		var msg = new CMsgPacket(eServerPrivate.MSG_REQ_TEST);
		msg.SetMsgExtra((byte)testType);
		msg.PushU64(equipKey);
		
		msg.SendMsgToServer(true,10f,null);
	}
	
	public override void Update (CMsg msg)
	{
		var key = msg.PopU64();
		var info = Single<CAccountData>.Instance.m_EquipMap[key];
		var equipInfo = Single<GameConfig>.Instance.GetEquipLevelInfo(info.usEquipID,info.ucEquipLevel);
		// An int Range(0,100) yields 0 to 99, so rate acts as a failure percentage. For example,
		// Base 20, Addition 5 and ucLoseCount 2 give a rate of 30, so rolls 0 to 29 fail.
		var random = UnityEngine.Random.Range(0,100);
		UnityEngine.Debug.Log("Random:"+random);
		var rate = (byte)(equipInfo.Base + info.ucLoseCount * equipInfo.Addition);
		
		
		if(random < rate)
		{
			// On failure, ucLoseCount is increased so the next attempt fails more often.
			info.ucLoseCount++;
			UnityEngine.Debug.Log("失败");
		}
		else
		{
			UnityEngine.Debug.Log("成功");
			info.ucThroughLv++;
			// Success raises the through level and clears the failure streak, which restores the
			// base rate.
			info.ucLoseCount = 0;
	
			for(int i = 0;i < Single<CAccountData>.Instance.m_EquipArray.Length;i++)
			{
				if(Single<CAccountData>.Instance.m_EquipArray[i].usEquipID == info.usEquipID)
				{
					Single<CAccountData>.Instance.m_EquipArray[i] = info;
					break;
				}
			}
		}
		
		// Costs are charged on both success and failure, using the level info read before the
		// roll.
		foreach(var item in equipInfo.NeedThrough)
			Single<CAccountData>.Instance.SubItem(item.Key,item.Value);
		foreach(var item in equipInfo.NeedThroughGold)
			Single<CAccountData>.Instance.m_CoinArray[(int)item.Key] -= item.Value;
		
		if(HomeWindow.Instance!=null)
			HomeWindow.Instance.RefreshPlayerInfo();
	}
}
