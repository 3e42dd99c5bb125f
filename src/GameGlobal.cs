/*
 * Holds the game's shared settings as mutable static fields, plus stateless helpers for
 * instantiating objects, xz-plane geometry, bit operations, time conversion and resource paths.
 * Any code can write a field and every reader sees the change at once. The Vector helpers all
 * share TempVector, so each call overwrites the previous one's values. Now needs login data
 * recorded on CAccountData first, and Since1970 and ConvertDateTime both start from the same
 * local-zone 1970 base. GetFullPath picks between the packaged asset path and the persistent-data
 * path only after AllUpdateResourceList has been assigned.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// 游戏专用Helper与全局变量类
/// </summary>
public static class GameGlobal
{
    
    /// <summary>
    /// URL form of the persistent data directory. GetFullPath returns it as the base for names
    /// found in AllUpdateResourceList, and WritePlatformPath below is the same directory as a plain
    /// path without the scheme.
    /// </summary>
    public static readonly string ReadPlatformPath = "file:///" + Application.persistentDataPath + "/";
    public static readonly string WritePlatformPath = Application.persistentDataPath + "/";
    /// <summary>
    /// Jar URL into the packaged assets folder. GetFullPath uses it whenever no update list is set
    /// or the name is not in that list.
    /// </summary>
    public static readonly string PathURL = "jar:file://" + Application.dataPath + "!/assets/";


    public static string WeblocationUrl = "http://webinterface.example:91";
    


    public static LanguageCode lc;

    public static string weblocationUrlDny = "http://dny.example:82";
    #region 全局数据区

    /// <summary>
    /// 最大背包数
    /// </summary>
    public static ushort usEquipBackMaxNum = 100;

    public static uint Version = 811;

    public static byte EquipThroughMax = 0;
    public static string ServerIP;
    public static ushort RefineLockMatID = 100;

    public static string WebAssetsBundleRootURL;
    #region 黄与功能 Star
    public static bool IsOpenGuide = false;

    public static bool IsFirstStory = false;

    public static bool IsItemGuide = false;

    public static ushort ItemGuide = 110;

    public static bool IsOpenStory = false;
    //排行榜显示数量
    public static int RankCount = 10;

    public static bool IsShowPet = true;
    //专武装备开启等级
    public static int EquipMax = eEquip.eEquip_EnchantBead.GetHashCode();
    //显示货币的描述数
    public static int GoldDescCount = 2;
    //道具背包显示的最大数量
    public static ushort itemMaxCount = 9999;
    //元宝id
    public static ushort gemItemID = 8;
    //金币id
    public static ushort goldItemID = 7;

    public static ushort PetLockItemID = 114;
    //梦想kuangID
    public static ushort DreamItemID = 20;

    //喇叭道具ID
    public static ushort HornItemID = 107;
    //角色名字显示长度
    public static int NickNameLength = 32;
     //游戏实时时间记录
    public static float GameTime = 0.0F;
    

    public static byte gemShopID = 15;

    public static int AITimerMax = 5;//由于lua可能卡死游戏，暂时限制lua每帧的时间
    #endregion

    public static bool LoadFromLocal = false;
    #endregion


    #region 游戏操作系统主数据区
    public static float FrameTime = 0.0F;
    /// <summary>
    /// 进入战斗状态的基础时间，目前是2秒
    /// </summary>
    public static float CombatTime = 2f;

    //timeScale恢复正常的时间
    public static float fScaleTimeup = 0.0f;

    /// <summary>
    /// NPC编号开始标记
    /// </summary>
    public static uint NPCIDStart = 0xFF000000;
    public static uint CastellanId = 0xFFFF0000;
    /// <summary>
    /// 采矿玩家可以持续的时间
    /// </summary>
    public static uint uiMiningTime = 2;

    /// <summary>
    /// 移动速度(免得激光片源有问题,暂时在这边控制)
    /// </summary>
    public static float MoveSpeed = 2.5f;
    public static ushort DropsID = 0;

    /// <summary>
    /// 防击倒判断的角度
    /// </summary>
    public static float BackHitAngle = 75;

    /// <summary>
    /// 最大等级限制
    /// </summary>
    public static int LEVELMAX = 61;


    /// <summary>
    /// 增加活力数值
    /// </summary>
    public static ushort AddActivity = 120;  
    /// <summary>
    /// 活力上限
    /// </summary>
    public static ushort ActivityMAX = 9999;

    /// <summary>
    /// 据点结界的等级，在此级别下不消耗荧石
    /// </summary>
    public static byte MaterialLevelLock = 12;
    /// <summary>
    /// 等级>8自动战斗加成不增加
    /// </summary>
    public static int NeedLevel = 8;
    //神魔试炼扫荡需要的V1
    public static int AutoNeedVip = 1;
    //好友推荐8人
    public static int FriendRecommend = 8;
    //活力增加时间间隔
    public static int iActivityAddSeconds = 360;
    //排名刷新时间
    public static int rankRefreshTime = 3600;
    //竞技场显示10个
    public static int ArenaCount = 10;
    //语言类型保存的key
    public static string LanguagKey = "LanguagKey";

    /// <summary>
    /// 可同时使用的道具数
    /// </summary>
    public static ushort usUseItemMax = 50;

    /// <summary>
    /// 英雄等级上限.项目需要进行设定。
    /// </summary>
    public static byte btHeroLevelMax = 0;

    //区服保存的key
    public static string AreaKey = "areaKey";
    //锁id保存的key
    public static string LockIdKey = "LockIdKey";
    //区服上个玩家的key
    public static string AreaPlayer = "areaPlayer";
    //本地保存账号信息
    public static string LocalAccount = "localAccount";
    //本地保存密码信息
    public static string LocalPassword = "localPassword";
    //本地保存改账号角色权限信息
    public static string LocalCharacterID = "localCharacterID";

    public static string GuildName = string.Empty;
    //Vip功能开放等级
    public static int Heard = 3;//vip 3级
    //自动战斗vip 开放等级
    public static int AutoCombatLevel = 7;//vip 7级
    //半自动战斗vip开放等级
    public static int SemiautoCombatLevel = 8;
    //喇叭道具发送的频率
    public static int HornInChatNum = 3;
    //自动挑战100次开启vip等级
    public static int SweepManyVIPLv = 2;
    //一键三星挑战vip开启等级
    public static int SweepOneStarVIPLv = 5;
    //皮肤解锁限制
    public static int SkinNum = 4;
    //制作服装解锁等级
    public static int FashionNum = 2;
    //图标长按间隔
    public static float LongPressTime = 0.3f;
    //使用经验药间隔
    public static float UseExpPillInterval = 0.03f;

    public static ushort BattleRoomID = 0;
    //是否正式服务器
    public static bool IsRealFighter = false;
    public static float ReconnectTime = 10f;
    /// <summary>
    /// While this is null, GetFullPath skips the lookup and always uses PathURL. Once assigned, any
    /// name it contains is read from ReadPlatformPath instead.
    /// </summary>
    public static 

        HashSet<string> AllUpdateResourceList = null;
    #endregion
    #region 全局方法
   

    /// <summary>
    /// 创建约定路径的GameObject
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static GameObject InstanceGameObject(UnityEngine.Object obj)
    {
        // The clone is placed at the origin with no rotation. The "as" cast returns null when obj
        // is not a GameObject, for example when a component is passed.
        return UnityEngine.Object.Instantiate(obj, Vector3.zero, Quaternion.identity) as GameObject;
    }
    /// <summary>
    /// 创建约定路径的GameObject
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static GameObject InstanceGameObject(UnityEngine.Object obj, Vector3 Position)
    {
        // Same as the overload above, but placed at Position with no rotation.
        return UnityEngine.Object.Instantiate(obj, Position, Quaternion.identity) as GameObject;
    }


    public static GameObject InstanceGameObject(UnityEngine.Object obj, Vector3 Position, Quaternion rotation)
    {
        // Clones at the given position and rotation. The result is null when obj is not a
        // GameObject.
        return UnityEngine.Object.Instantiate(obj, Position, rotation) as GameObject;
    }
    /// <summary>
    /// 计算两坐标xz平面的距离
    /// </summary>
    /// <param name="f"></param>
    /// <param name="s"></param>
    /// <returns></returns>
    public static float Distance(Vector3 f, Vector3 s)
    {
        // Height is ignored. For example, (0,5,0) and (3,-2,4) give sqrt(9+16) = 5.
        float x = f.x - s.x;
        float y = f.z - s.z;
        return Mathf.Sqrt(x * x + y * y);
    }
    /// <summary>
    /// 猛兽 使用相对速度进行判断 击中
    /// </summary>
    /// <param name="vStart"></param>
    /// <param name="vEnd"></param>
    /// <param name="vTarget"></param>
    /// <param name="fDistance"></param>
    /// <returns></returns>
    public static bool IsInRect(Vector3 vStart, Vector3 vEnd, Vector3 vTarget, float fDistance)
    {
        // Tests whether the target lies within fDistance of the segment from vStart to vEnd,
        // measured on the xz plane. Example: start (0,0,0), end (10,0,0), target (4,0,3),
        // fDistance 3. Then dot = 40, the projection is (4,0,0), the perpendicular length is 3,
        // and the result is true. A target at (12,0,0) gives dot 120 > 100, so the result is
        // false.
        Vector3 side1 = vEnd - vStart;
        Vector3 side2 = vTarget - vStart;
        // Flattening both vectors before the dot product keeps height differences out of the test.
        side1.y = side2.y = 0;
        float dot = Vector3.Dot(side1, side2);
        // This projects side2 onto side1. If vStart equals vEnd, it divides zero by zero and every
        // component becomes NaN. The distance comparison is then false, so the method returns
        // false.
        Vector3 dirWeight = (side1 * dot) / (Vector3.Magnitude(side1) * Vector3.Magnitude(side1));
        Vector3 dirVertical = dirWeight - side2;
        float distance = Vector3.Magnitude(dirVertical);

        // The target's foot on the line must lie between the start and the end point.
        return distance <= fDistance && dot >= 0 && dot <= Vector3.Dot(side1, side1);
    }

    /// <summary>
    /// 判断一点是否在矩形范围里
    /// </summary>
    /// <param name="Pt"></param>
    /// <param name="center"></param>
    /// <param name="XAxis"></param>
    /// <param name="ZAxis"></param>
    /// <returns></returns>
    public static bool PointInRect(Vector3 Pt,Vector3 center,float XAxis,float ZAxis)
    {
        // XAxis and ZAxis are full widths, halved around center. Edges count as inside. For center
        // (0,0,0) and XAxis 4, x may range from -2 to 2. The y value is not checked.
        if (Pt.x < center.x - (XAxis * 0.5f) || Pt.x > center.x + (XAxis * 0.5f) || Pt.z < center.z - (ZAxis * 0.5f) || Pt.z > center.z + (ZAxis * 0.5f))
            return false;
        return true;
    }

    /// <summary>
    /// 获取一个点在圆上的映射点
    /// </summary>
    /// <param name="point">原始点</param>
    /// <param name="r">半径</param>
    /// <returns>圆上某点</returns>
    public static Vector3 PointOnCircle(Vector3 point, float r)
    {
        // Points strictly inside radius r come back unchanged. Other points are pulled in along
        // their direction from the origin to length r, keeping y in that direction. For example,
        // (6,0,8) with r 5 becomes (3,0,4).
        if (Vector3.Distance(point, Vector3.zero) < r)
        {
            return point;
        }
        return Quaternion.LookRotation(point - Vector3.zero) * Vector3.forward * (r);
    }

    //设置timeScale
    public static void ScaleTimeup(float fScale,float fTime = 0f)
    {
        // The scale applies at once. The deadline uses realtimeSinceStartup, so the new scale does
        // not stretch it. This method does not restore the scale; it only stores the deadline in
        // fScaleTimeup.
        UnityEngine.Time.timeScale = fScale;
        fScaleTimeup = Time.realtimeSinceStartup + fTime;
    }

    //创建阴影
    public static GameObject Debug_Cube(Vector3 pt1, Vector3 pt2, Vector3 pt3, Quaternion rot, Color col, float flifetime)
    {
        // Builds a flat 0.1-high box. Its x size is |pt2 - pt1| and its z size is |pt3 - pt1|, it
        // is centred on the midpoint of pt1 and pt3, and it is turned by rot.
        GameObject bloodPoly = GameObject.CreatePrimitive(PrimitiveType.Cube);
        if (bloodPoly != null)
        {
            bloodPoly.transform.localScale = new Vector3(Vector3.Magnitude(pt2 - pt1), 0.1f, Vector3.Magnitude(pt3 - pt1));
            bloodPoly.transform.position = (pt1 + pt3) / 2;
            bloodPoly.transform.rotation = rot;
            bloodPoly.renderer.material.color = col;
            // Removing the collider keeps the marker out of physics. The second Destroy removes
            // the whole object after flifetime seconds.
            UnityEngine.Object.Destroy(bloodPoly.collider);
            UnityEngine.Object.Destroy(bloodPoly, flifetime); 
        }
        return bloodPoly;
    }

	public static bool BitIsOn(ulong v, ushort Index)
	{
		// In C# a ulong shift uses only the low six bits of the count, so Index 64 tests bit 0.
		// For v = 10 (binary 1010), Index 1 is on and Index 2 is off.
		return !((v & ((ulong)1) << Index) == 0);
	}

	public static bool BitIsOn(uint v, ushort Index)
	{
		// A uint shift uses only the low five bits of the count, so Index 32 tests bit 0.
		return !((v & ((uint)1) << Index) == 0);
	}

    public static void GetHigh16AndLow16(uint original, out uint high16, out uint low16)
    {
        // Splits a word into its two halves. For example, 0x00030002 gives high16 = 3 and low16 =
        // 2.
        high16 = (original & 0xFFFF0000) >> 16;
        low16 = original & 0x0000FFFF;
    }

    public static uint GetHighLowTotal(uint high16, uint low16)
    {
        // Reverses GetHigh16AndLow16 when low16 fits in 16 bits. A larger low16 carries into the
        // high half, and bits of high16 above 16 are shifted out.
        return (high16 << 16) + low16;
    }

	public static uint SetBit(uint v, byte Index, bool turnOn)
	{
		// Masking maps the index into 0..31, so 33 acts like 1. The int shift is widened with the
		// uint to long, and the cast keeps the low 32 bits, so index 31 still sets or clears the
		// top bit.
		Index = (byte)(Index & 31);
		if (turnOn==true)
			v = (uint)(v | (1<<Index));
		else
			v = (uint)(v & ~(1<<Index));
		return v;
	}
	public static ulong SetBit(ulong v, byte Index, bool turnOn)
	{
		// Masking maps the index into 0..63. Here the shift is already done in ulong.
		Index = (byte)(Index & 63);
		if (turnOn==true)
			v = v |((ulong)1<<Index);
		else
			v = v & ~((ulong)1<<Index);
		return v;
	}
	/// <summary>
	/// Tests all 32 positions one at a time. For example, 0xF0 gives 4.
	/// </summary>
	public static uint BitOnCount(uint v)
	{
        uint ResultCnt = 0;
		for (byte i=0;i<32;i++)
		{
			if (BitIsOn(v,i)==true)
				ResultCnt++;
		}
		return ResultCnt;
	}
	/// <summary>
	/// 取得为true的最低位置
	/// </summary>
	/// <param name="v"></param>
	/// <returns>返回值为-1时表示未找到，肯定是没有值为0的情况。</returns>
	public static int BitOnIndex(int v)
	{
        // Returns the lowest set bit. A negative v is read through its two's-complement bits, so
        // -8 gives 3, and 0 gives -1.
        for (byte i = 0; i < 32; i++)
        {
			if (BitIsOn((uint)v,i)==true)
				return i;
        }
		return -1;
	}

    /// <summary>
    /// 取得随机数 minNum意 >= 范围
    /// </summary>
    /// <param name="minNum"></param>
    /// <param name="maxNum"></param>
    /// <returns></returns>
    public static uint GetRandomNum(uint minNum, uint maxNum)
    {
        uint num = 0;
        // uint converts implicitly to float but not to int, so the float overload of Range runs.
        // Its inclusive result is then truncated by the cast. The value falls in [minNum, maxNum],
        // and maxNum appears only when Range returns exactly maxNum.
        num = (uint)UnityEngine.Random.Range(minNum, maxNum);
        return num;
    }

    public static Vector3 GetRangePosition(Vector3 SrcVec, Vector3 DstVec, float fOffset)
    {
        // Gives the point fOffset short of DstVec on the line from SrcVec, or SrcVec itself when
        // the two are already closer than fOffset. For example, Src (0,0,0), Dst (10,0,0) and
        // offset 2 give t = 0.8 and the point (8,0,0).
        float dist = Vector3.Distance(SrcVec,DstVec);
        if (dist < fOffset) return SrcVec;
        return  Vector3.Lerp(SrcVec, DstVec, 1 - fOffset / dist);
    }

    /// <summary>
    /// Shared scratch vector for the helpers below. Each helper returns a struct copy, but the next
    /// helper call starts from the values left in this field.
    /// </summary>
    public static Vector3 TempVector = Vector3.zero;
    public static Vector3 VectorXYZ(float x,float y,float z)
	{
		TempVector.x = x;
		TempVector.y = y;
		TempVector.z = z;
		return TempVector;
	}
    public static Vector3 VectorXZ(float x, float z)
    {
        TempVector.x = x;
        TempVector.y = 0f;
        TempVector.z = z;
        return TempVector;
    }
    public static Vector3 VectorXY(float x, float y)
    {
        TempVector.x = x;
        TempVector.y = y;
        TempVector.z = 0f;
        return TempVector;
    }
    public static Vector3 VectorX(float x)
    {
        TempVector.x = x;
        TempVector.y = 0f;
        TempVector.z = 0f;
        return TempVector;
    }
    public static Vector3 VectorY(float y)
    {
        TempVector.x = 0f;
        TempVector.y = y;
        TempVector.z = 0f;
        return TempVector;
    }
    public static Vector3 VectorZ(float z)
    {
        TempVector.x = 0f;
        TempVector.y = 0f;
        TempVector.z = z;
        return TempVector;
    }
    /// <summary>
    /// ModifyX, ModifyY and ModifyZ change one component and keep the other two from whichever
    /// helper ran last.
    /// </summary>
    public static Vector3 ModifyX(float x)
    {
        TempVector.x = x;
        return TempVector;
    }
    public static Vector3 ModifyY(float y)
    {
        TempVector.y = y;
        return TempVector;
    }
    public static Vector3 ModifyZ(float z)
    {
        TempVector.z = z;
        return TempVector;
    }
    /// <summary>
    /// 当前的日期时间,比系统时间准确
    /// </summary>
    public static DateTime Now
    {
        get
        {
            // Adds the real seconds elapsed since the recorded login to the login clock. For
            // example, m_LoginTime 100 and realtimeSinceStartup 160 give LoginDateTime plus 60
            // seconds.
            DateTime now = Single<CAccountData>.Instance.LoginDateTime.AddSeconds(Time.realtimeSinceStartup - Single<CAccountData>.Instance.m_LoginTime);
            return now;
        }
    }
    /// <summary>
    /// 将服务器时间转化为客户端DataTime时间
    /// </summary>
    /// <param name="t">TimeHandler 中Now获取的秒数</param>
    /// <returns></returns>
    public static DateTime ConvertDateTime(uint t)
    {
        // TimeZone.ToLocalTime treats the unspecified-kind epoch as UTC, so t counts seconds from
        // the UTC epoch and the result is in local time.
        System.DateTime start = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        DateTime date = DateTime.MinValue;
        date = start.AddSeconds(t);
        return date;
    }
    /// <summary>
    /// 从1970年起至今的时间，单位为秒
    /// </summary>
    public static uint Since1970
    {
        get
        {
            DateTime d = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            // Subtracts the local-zone 1970 epoch from the local-zone Now, so the result cancels
            // the offset that ConvertDateTime applies.
            uint s = (uint)(GameGlobal.Now - d).TotalSeconds;
            return s;
        }
    }


    /// <summary>
    /// 将格式为"a,b,c"的字符串转为Vector3
    /// </summary>
    /// <param name="Tag"></param>
    /// <param name="separator"></param>
    /// <returns></returns>
    public static Vector3 asVector3(string Tag, char separator = ',')
    {
        // A null Tag throws. An empty Tag splits into one element and returns Vector3.zero.
        string[] Temp = Tag.Split(separator);
        if (Temp.Length != 3)
            return Vector3.zero;
        // float.Parse uses the invariant culture and throws on malformed parts. A count other than
        // three yields Vector3.zero.
        return new Vector3(float.Parse(Temp[0], CultureInfo.InvariantCulture), float.Parse(Temp[1], CultureInfo.InvariantCulture), float.Parse(Temp[2], CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// url加上随机种子避免缓存
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    public static string UrlWithRandomSeed(string url)
    {
        // Null or empty input returns null. The seed joins the real time with a value from 0 to 99
        // without a separator, and "?t=" is appended whatever the url already holds.
        if (string.IsNullOrEmpty(url))
            return null;
        string randomSeed = string.Format("{0}{1}", Time.realtimeSinceStartup, UnityEngine.Random.Range(0, 100));
        string splitString = string.Format("{0}?t={1}", url, randomSeed);
        return splitString;
    }

    /// <summary>
    /// 得到受击震动需要的数值，数组中同一位置的数不一定是同一数据
    /// </summary>
    /// <param name="Array"></param>
    /// <param name="par"></param>
    /// <returns></returns>
    public static uint GetValue(uint[] Array, byte par)
    {
        // Evaluates the cubic a*par^3 + b*par^2 + c*par + d with Array[0..3] as a..d, so Array
        // needs at least four entries. Array {1,2,3,4} with par 2 gives 8 + 8 + 6 + 4 = 26.
        return (uint)(Array[0] * Mathf.Pow(par, 3) + Array[1] * Mathf.Pow(par, 2) + Array[2] * par + Array[3]);
    }

    public static string GetFullPath(string objName,bool isFullPath = true)
    {
        string fPath = GameGlobal.PathURL;
        // With isFullPath false, only the base is returned. Once the list is set, that base still
        // depends on whether objName is in it.
        if (AllUpdateResourceList == null)
        {
            if (isFullPath)
            {
                return fPath + objName;
            }
            else
            {
                return fPath;
            }
        }
        if (GameGlobal.AllUpdateResourceList.Contains(objName))
        {
            fPath = GameGlobal.ReadPlatformPath;
        }
        if (isFullPath)
        {
            return fPath + objName;
        }
        return fPath;
    }
    #endregion

}
