/*
 * Plain data for one chapter of the map: its chest rewards by star count for normal and elite
 * mode, and its ordered map points. Each map point holds one stage per difficulty in sceneInfo.
 * Points and stages share COpenCondition for their unlock rule. The list fields start empty rather
 * than null.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 章节 (MapInfo.xml 一行): 由 GameConfig.LoadConfigMapInfo 读入, 章节ID是文件中的顺序号.
/// </summary>
public class CChapterInfo
{
    /// <summary>
    /// 地图点: 每个点按副本难度 (EctypeType) 各有一个关卡
    /// </summary>
    public class CMapPoint
    {
        /// <summary>
        /// 开启条件: 某章节达到某星数
        /// </summary>
        public class COpenCondition
        {
            /// <summary>
            /// Chapter whose star count is checked against btStarIndex.
            /// </summary>
            public byte btChapterID;
            public byte btStarIndex;
        }

        /// <summary>
        /// 关卡
        /// </summary>
        public class CScene
        {
            public ushort usID;
            public Color uSceneColor;
            public ushort usActivity;
            public uint uiForce;
            public byte btCount;
            public byte btLevel;
            public EctypeType SceneType;
            public ushort usGiftID;
            public COpenCondition OpenCondition;
            /// <summary>
            /// Both reward lists are created empty, so code can add to them without a null check.
            /// </summary>
            public List<SItemCountInfo> Rewards = new List<SItemCountInfo>();
            public List<SItemCountInfo> SweepRewards = new List<SItemCountInfo>();
            public ushort usClientRand;
            public uint uiGetGold;
        }

        public ushort usID;
        public bool bSpecial;
        public Vector2 VectorPos;
        /// <summary>
        /// Nullable, so a point can lack a next or a third position.
        /// </summary>
        public Vector2? nextPos;
        public Vector2? thirdPos;
        /// <summary>
        /// -1 表示不显示关卡序号
        /// </summary>
        public int Index;
        public string mapIcon;
        public byte btLevel;
        public COpenCondition OpenCondition;
        public string Name;
        public string ScenePictureID;
        public string SceneText;
        /// <summary>
        /// Keyed by difficulty, so a point has at most one stage per EctypeType.
        /// </summary>
        public Dictionary<EctypeType, CScene> sceneInfo;
        public string usBossModelId;
        public float PlaySpeed;
        public Vector2 Rakns;
        public Vector3 BossPos;
    }

    public ushort usId;
    public string PictureName;
    public string ElitePictureName;
    public string name;
    public ushort uslevel;
    public ushort usElitelevel;
    /// <summary>
    /// 宝箱: 星数=物品ID
    /// </summary>
    public Dictionary<byte, ushort> ChestDic;
    /// <summary>
    /// Elite counterpart of ChestDic, with the same star-to-item layout.
    /// </summary>
    public Dictionary<byte, ushort> eliteChestDic;
    public byte StarTotal;
    /// <summary>
    /// 宝箱列表: usCount 是所需星数, usItemId 是宝箱物品
    /// </summary>
    public List<SItemCountInfo> ChestList = new List<SItemCountInfo>();
    /// <summary>
    /// Elite counterpart of ChestList, with the same layout.
    /// </summary>
    public List<SItemCountInfo> eliteChestList = new List<SItemCountInfo>();
    public List<CMapPoint> listMap = new List<CMapPoint>();
}
