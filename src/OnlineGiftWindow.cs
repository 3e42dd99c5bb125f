/*
 * Builds and refreshes the online-gift reward list. Awake creates one OnlineGiftItem per entry in
 * the account's gift dictionary and makes the grid sort its children by object name. Each Send
 * call refreshes every item's state, which also renames the items, then repositions the grid. When
 * every entry is claimed, the grid is hidden and the all-claimed label is shown instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OnlineGiftWindow : RewardActivityBase
{
    public static OnlineGiftWindow Instance;
    private GameObject m_btnClose;
    private UIScrollView m_svItem;
    private UIGrid m_gridItem;

    private GameObject m_preOnlineGiftItem;

    private GameObject m_goAllGet;

    void Awake()
    {
        Instance = this;
        m_btnClose = MGUtility.GetObj( this.gameObject , "Stretch/btn_Close" );
        m_gridItem = MGUtility.GetCompt<UIGrid>( this.gameObject , "ScrollView_Item/UIStretchX/Grid_Item" );
        m_svItem = MGUtility.GetCompt<UIScrollView>( this.gameObject , "ScrollView_Item" );
        m_preOnlineGiftItem = Resources.Load( "OnlineGiftItem" ) as GameObject;
        m_goAllGet = MGUtility.GetObj( this.gameObject , "Stretch/lb_AllGet" );

        UIEventListener.Get( m_btnClose ).onClick = OnBtnCloseClick;

        foreach ( KeyValuePair<byte , COnlineGiftInfo> kv in Single<CAccountData>.Instance.m_onlineGiftInfoDic )
        {
            GameObject tmpGo = Instantiate( m_preOnlineGiftItem ) as GameObject;
            MGUtility.Attach( this.m_gridItem.gameObject, tmpGo );
            tmpGo.GetComponent<OnlineGiftItem>().SetUI( kv.Value );
            // The dictionary key names the item until its SetStateUI renames it from its own
            // index.
            tmpGo.name = kv.Key.ToString();
        }

        m_gridItem.onCustomSort = ( new SortByGameObjName() ).Compare;
    }

    public override void Send( eRewardActivityType type )
    {
        base.Send( type );

        SetUI();
    }

    void OnBtnCloseClick( GameObject go )
    {
        LevelMusicManager.instance.PlayMusic( MusicType.Effect , false , MusicTag.button );
        this.gameObject.SetActive( false );
    }

    void SetUI()
    {
        List<Transform> tmpList = m_gridItem.GetChildList();
        bool allGeted = true;
        foreach ( var tmpTs in tmpList )
        {
            OnlineGiftItem thisItem = tmpTs.GetComponent<OnlineGiftItem>();

            thisItem.SetState();

            if ( thisItem.m_State != eChestStatus.eCS_Opened )
            {
                allGeted = false;
            }
        }

        m_goAllGet.SetActive( allGeted );
        // Repositioning runs after the states are set, so the new names decide the order.
        m_gridItem.Reposition();
        m_gridItem.gameObject.SetActive( !allGeted );
        m_svItem.ResetPosition();
        // Resetting the scroll view and its position shows the list from the start after each
        // refresh.
        m_svItem.transform.localPosition = Vector3.zero;
    }

    void OnDestroy()
    {
        // Clearing the static reference keeps Instance from pointing at a destroyed window.
        Instance = null;
        UIEventListener.Get( m_btnClose ).onClick = null;
    }
}
