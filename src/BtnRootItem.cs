/*
 * Owns a radial menu root button and its child BtnItems. awake builds the children from a
 * CIconInfo. UnLock styles each child as unlocked or locked and then calls RePosition, which lays
 * the children out along their group's direction. Clicking the root tweens all children and the
 * icon between open and closed. The open flag is mirrored into GameMain.Instance.BtnRootIsOpenDic
 * by btId, so a rebuilt root restores its last state, defaulting to open.
 */
using UnityEngine;
using System.Collections.Generic;

public class BtnRootItem : MonoBehaviour
{
    /// <summary>
    /// Child buttons keyed by the same keys as m_IconInfo.IconDic, filled in awake.
    /// </summary>
    public Dictionary<ushort, BtnItem> m_BtnItemDic = new Dictionary<ushort, BtnItem>();

    private UISprite m_spIcon;

    private CIconInfo m_IconInfo;

    private bool m_bOpen;

    /// <summary>
    /// Runs before awake(info), which relies on m_spIcon being found here.
    /// </summary>
    void Awake()
    {
        m_spIcon = MGUtility.GetCompt<UISprite>(this.gameObject, "sp_Icon");
        UIEventListener.Get(m_spIcon.gameObject).onClick = OnBtnClick;
    }

    private void OnBtnClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false , MusicTag.button);

        //展开其他按钮
        foreach (var item in m_BtnItemDic)
        {
            // Every child tweens toward the opposite of the current state before m_bOpen is
            // flipped at the end.
            item.Value.Move(!m_bOpen);
        }

        //按钮本身旋转
        TweenRotation tr = m_spIcon.GetComponent<TweenRotation>();
        tr.enabled = true;
        tr.tweenFactor = 0;
        // Rotation goes from the current state's angle to the other's, over the same time the
        // children move.
        tr.from = m_bOpen ? m_IconInfo.OpenRotation : m_IconInfo.CloseRotation;
        tr.to = m_bOpen ? m_IconInfo.CloseRotation : m_IconInfo.OpenRotation;
        tr.method = UITweener.Method.Linear;
        tr.duration = m_IconInfo.fMoveTime;

        this.SetOpenState(!m_bOpen);
    }

    public void SetOpenState(bool open)
    {
        m_bOpen = open;
        // Persists the state so a later RePosition or awake restores it.
        GameMain.Instance.BtnRootIsOpenDic[m_IconInfo.btId] = m_bOpen;
    }

    public void RePosition()
    {
        SetOpenState(GameMain.Instance.BtnRootIsOpenDic.ContainsKey(m_IconInfo.btId) ? GameMain.Instance.BtnRootIsOpenDic[m_IconInfo.btId] : true);

        m_spIcon.transform.localRotation = Quaternion.Euler(m_bOpen ? m_IconInfo.OpenRotation : m_IconInfo.CloseRotation);
        // Per-group count of shown buttons placed so far, used to step each next button further
        // out.
        byte[] pos_num = new byte[m_IconInfo.Pos.Length];
        foreach (var item in m_BtnItemDic)
        {

            if (!item.Value.m_show)
                continue;
            byte gbtGroup = item.Value.m_levelInfo.btGroup;
            Vector3 groupPos = m_IconInfo.Pos[gbtGroup];
            // For example, radius 100 and offset 80 place a group's first shown button 100 away,
            // the second 180 and the third 260.
            float distance = m_IconInfo.fRadius[gbtGroup] + m_IconInfo.fOffset[gbtGroup] * pos_num[gbtGroup];
            
            pos_num[gbtGroup]++;

            // The start angle picks the direction: 0 is +y, 90 is +x, 180 is -y, 270 is -x. Any
            // other value calls no ResetTween, so that button keeps its earlier position and
            // state.
            switch (m_IconInfo.iStartAngle[gbtGroup])
            {
                case 0:
                    item.Value.ResetTween(m_IconInfo.Pos[gbtGroup], new Vector3(groupPos.x, groupPos.y + distance, groupPos.z), m_IconInfo.fMoveTime, m_bOpen, 0);
                    break;
                case 90:
                    item.Value.ResetTween(m_IconInfo.Pos[gbtGroup], new Vector3(groupPos.x + distance, groupPos.y, groupPos.z), m_IconInfo.fMoveTime, m_bOpen);
                    break;
                case 180:
                    item.Value.ResetTween(m_IconInfo.Pos[gbtGroup], new Vector3(groupPos.x, groupPos.y - distance, groupPos.z), m_IconInfo.fMoveTime, m_bOpen);
                    break;
                case 270:
                    item.Value.ResetTween(m_IconInfo.Pos[gbtGroup], new Vector3(groupPos.x - distance, groupPos.y, groupPos.z), m_IconInfo.fMoveTime, m_bOpen);
                    break;
            }
        }
    }

    public void UnLock()
    {
        foreach (var item in m_BtnItemDic)
        {
            CLevelLock l = item.Value.m_levelInfo;
            // The popup event is registered even for already-open buttons, before the isOpen skip.
            if (l.bPopup && Single<CAccountData>.Instance.m_ucLevel >= l.Level)
            {
                HomeWindow.Instance.popupBtnEvent = HomeWindow.Instance.setDeleget(l.Pictrue, item.Value.gameObject);
            }
            // Already-initialised buttons are skipped; InitBtnItem sets isOpen, and OnDestroy
            // clears it.
            if (l.isOpen) 
            { 
                continue; 
            }
            BtnItem btnItem = item.Value;
            if (Single<CAccountData>.Instance.m_ucLevel >= l.Level && Single<CAccountData>.Instance.m_ucVIPLevel >= l.btVip)
            {
                // This icon also needs the gem shop's VIP demand; below it, the button is shown
                // locked with the shop hint.
                if ("icon_zssd" == l.Pictrue)
                {
                    CShopItemInfo shopTmp = Single<GameConfig>.Instance.m_ShopItemInfoDic[GameGlobal.gemShopID];
                    if (shopTmp == null)
                    {
                        Debug.LogError("shopTmp is none");
                        // Leaves the whole method, so the remaining buttons and RePosition are not
                        // processed.
                        return;
                    }
                    if (Single<CAccountData>.Instance.m_ucVIPLevel < shopTmp.btVipDemand)
                    {
                        //模拟锁起来
                        btnItem.InitBtnLock(l, true);
						HomeWindow.Instance.gemShopButton = item.Value.gameObject;
                    }
                    else
                    {
                        btnItem.InitBtnItem(l, HomeWindow.Instance.setDeleget(l.Pictrue, item.Value.gameObject));
                    }
                }
                else
                {
                    btnItem.InitBtnItem(l, HomeWindow.Instance.setDeleget(l.Pictrue, item.Value.gameObject));
                }
            }
            else
            {
                btnItem.InitBtnLock(l);
                HomeWindow.Instance.setDeleget(l.Pictrue, item.Value.gameObject);
            }

        }

        // Layout runs after styling so that positions reflect the current open state.
        RePosition();
    }

    /// <summary>
    /// Builds the root from config. It must follow Awake and precede UnLock, which needs
    /// m_BtnItemDic and m_IconInfo.
    /// </summary>
    public void awake(CIconInfo info)
    {
        m_IconInfo = info;

        name = info.strIcon;
        SetOpenState(GameMain.Instance.BtnRootIsOpenDic.ContainsKey(m_IconInfo.btId) ? GameMain.Instance.BtnRootIsOpenDic[m_IconInfo.btId] : true);
        // A root with no lines is hidden but still builds its children.
        if (m_IconInfo.btLineNum == 0) gameObject.SetActive(false);

        //挂载点
        GameObject parent = HomeWindow.Instance.transform.Find(m_IconInfo.strParent).gameObject;

        //设置RootBtn图标
        m_spIcon.spriteName = m_IconInfo.strIcon;
        m_spIcon.MakePixelPerfect();

        //RootBtn位置为次级按钮平均数
        Vector3 RootPos = Vector3.zero;
        foreach (Vector3 pos in m_IconInfo.Pos)
        {
            RootPos += pos;
        }
        // For example, group positions (0,0,0) and (100,0,0) put the root at (50,0,0).
        this.transform.localPosition = RootPos / m_IconInfo.Pos.Length;

        //设置旋转
        m_spIcon.transform.localRotation = Quaternion.Euler(m_bOpen ? m_IconInfo.OpenRotation : m_IconInfo.CloseRotation);
        GameObject[] objPrefabList = new GameObject[m_IconInfo.strPrefabArr.Length];
        for (int i = 0; i < m_IconInfo.strPrefabArr.Length; i++)
        {
            objPrefabList[i] = Resources.Load(m_IconInfo.strPrefabArr[i]) as GameObject;
        }

        //生成对应按钮
        foreach (var item in m_IconInfo.IconDic)
        {
            // Items above the player's level are not created, except in the root whose btId is 4.
            if (m_IconInfo.btId != 4 && item.Value.Level > Single<CAccountData>.Instance.m_ucLevel)
                continue;

            // Group 255 means no button. Other groups index both strPrefabArr and the Pos and
            // angle arrays.
            if (item.Value.btGroup == 255)
                continue;
            GameObject obj = (GameObject)GameObject.Instantiate(objPrefabList[item.Value.btGroup]);
            MGUtility.Attach(parent, obj);
            obj.name = item.Value.Pictrue;
            obj.GetComponent<BtnItem>().m_levelInfo = item.Value;
            m_BtnItemDic.Add(item.Key, obj.GetComponent<BtnItem>());

        }
    }

    public void ShowRedPoint()
    {
        // Clears the root's red point, then sets it again if any child's red-point object is
        // active.
        HomeWindow.Instance.ShowRedPoint(false , gameObject);

        foreach (var item in m_BtnItemDic)
        {
            if (item.Value.transform.Find("RedPoint(Clone)").gameObject.activeSelf)
            {
                HomeWindow.Instance.ShowRedPoint(true, gameObject);
                break;
            }
        }
    }

    void OnDestroy()
    {
        //重置按钮开启状态
        foreach (var item in m_BtnItemDic)
        {
            // Clearing isOpen on the shared CLevelLock entries makes the next root's UnLock
            // initialise them again.
            item.Value.m_levelInfo.isOpen = false;
        }
    }
}
