/*
 * Displays one online-time reward entry: its required time, its reward icons and a claim button.
 * SetUI must run before SetState, because the state checks and Update both read the stored gift
 * info. An entry is Opened once the account marks its bonus claimed, CanOpen once the accumulated
 * online seconds pass its required time, and Close otherwise. Update watches a closed entry and
 * switches it when the time passes.
 */
using System;
using UnityEngine;

public class OnlineGiftItem : MonoBehaviour
{
    private UILabel m_lbTime;
    private UIGrid m_gridAwardIcon;
    private GameObject m_btnGet;
    private GameObject m_goNotOpen;
    private GameObject m_preAwardIcon;
    private COnlineGiftInfo m_ItemInfo;

    private GameObject m_goAlreadyGet;
    public eChestStatus m_State;//领奖状态

    void Awake()
    {
        m_lbTime = MGUtility.GetCompt<UILabel>( this.gameObject , "lb_Time" );
        m_gridAwardIcon = MGUtility.GetCompt<UIGrid>( this.gameObject , "grid_AwardIcon" );
        m_btnGet = MGUtility.GetObj( this.gameObject , "btn_Get" );
        m_goNotOpen = MGUtility.GetObj( this.gameObject , "lb_NotOpen" );

        m_goAlreadyGet = MGUtility.GetObj( this.gameObject , "sp_AlreadyGet" );
        IConManager.Instance.ChangeSpt( "ChesButton" , ref m_goAlreadyGet );
        // Only sends the claim request; the entry shows Opened after SetState runs again and the
        // account data reports the bonus as claimed.
        UIEventListener.Get( m_btnGet ).onClick =
            ( GameObject go ) =>
            {
                LevelMusicManager.instance.PlayMusic( MusicType.Background , false , MusicTag.button );
                CMsgPacket tmpPacket = new CMsgPacket( eServerPrivate.MSG_CBM_REQ_ONLINE_GIFT_BONUS );

                tmpPacket.SendMsgToServer( true , 10.0f , null );

            };

        m_preAwardIcon = Resources.Load( "AwardIcon" ) as GameObject;
    }

    public void SetUI( COnlineGiftInfo giftInfo )
    {
        m_ItemInfo = giftInfo;
        // Integer division turns the time into whole minutes, e.g. 600 and 659 both show 10.
        m_lbTime.text = string.Format( Language.Get( "20335" ) , giftInfo.uiOnlineTime / 60 );

        //根据 COnlineGiftInfo，设置icon
        //金币
        if ( giftInfo.uiGold != 0 )
        {
            CItem item = Single<GameConfig>.Instance.GetItemInfo( GameGlobal.goldItemID );

            // A missing item definition returns from SetUI, so none of the later icons are created
            // either.
            if ( item == null )
            {
                return;
            }

            GameObject icon = Instantiate( m_preAwardIcon ) as GameObject;
            MGUtility.Attach( this.m_gridAwardIcon.gameObject, icon );
            icon.GetComponent<AwardIcon>().InitICon( item , false , false , giftInfo.uiGold );
        }

        //钻石
        if ( giftInfo.uiGem != 0 )
        {
            CItem item = Single<GameConfig>.Instance.GetItemInfo( GameGlobal.gemItemID );

            if ( item == null )
            {
                return;
            }

            GameObject icon = Instantiate( m_preAwardIcon ) as GameObject;
            MGUtility.Attach( this.m_gridAwardIcon.gameObject, icon );
            icon.GetComponent<AwardIcon>().InitICon( item , false , false , giftInfo.uiGem );
        }

        //物品
        foreach ( var kv in giftInfo.GetItemMap )
        {
            CItem item = Single<GameConfig>.Instance.GetItemInfo( kv.Key );

            if ( item == null )
            {
                return;
            }

            GameObject icon = Instantiate( m_preAwardIcon ) as GameObject;
            MGUtility.Attach( this.m_gridAwardIcon.gameObject, icon );
            icon.GetComponent<AwardIcon>().InitICon( item , false , false , (uint)kv.Value );
        }
    }

    public void SetState()
    {
        if ( Single<CAccountData>.Instance.GetBonusState( eRewardActivityType.eRAT_OnlineGift , m_ItemInfo.btIndex ) )
        {
            this.m_State = eChestStatus.eCS_Opened;
        }
        else
        {
            // Online time so far: seconds since m_OnlineGiftStartTime on the realtime clock plus
            // the stored online-time count, each truncated to int. E.g. 100 s elapsed plus 550
            // stored gives 650, which opens an entry that needs 600.
            int remindTime = (int)( Time.realtimeSinceStartup - Single<CAccountData>.Instance.m_OnlineGiftStartTime ) +
                (int)Single<CAccountData>.Instance.GetTotalCountMap( eActionCountType.eACT_OnlineTime );

            // The comparison is strict, so an entry needing 600 stays closed at exactly 600.
            this.m_State = ( ( m_ItemInfo.uiOnlineTime < remindTime ) ? eChestStatus.eCS_CanOpen : eChestStatus.eCS_Close );
        }

        SetStateUI();
    }

    void SetStateUI()
    {
        switch ( m_State )
        {
            case eChestStatus.eCS_CanOpen:
                m_goNotOpen.SetActive( false );
                m_goAlreadyGet.SetActive( false );
                m_btnGet.SetActive( true );
                this.gameObject.name = m_ItemInfo.btIndex.ToString();
                break;
            case eChestStatus.eCS_Close:
                m_goNotOpen.SetActive( true );
                m_goAlreadyGet.SetActive( false );
                m_btnGet.SetActive( false );
                this.gameObject.name = m_ItemInfo.btIndex.ToString();
                break;
            case eChestStatus.eCS_Opened:
                m_goNotOpen.SetActive( false );
                m_goAlreadyGet.SetActive( true );
                m_btnGet.SetActive( false );
                // Opened entries are named with the index plus 100, so the window's name-based
                // sort tells them apart from unclaimed ones.
                this.gameObject.name = ( m_ItemInfo.btIndex + 100 ).ToString();
                break;
        }
    }

    /// <summary>
    /// Only a closed entry is checked again each frame, and this check never sets Opened.
    /// </summary>
    void Update()
    {
        if ( m_State == eChestStatus.eCS_Close )
        {
            int remindTime = (int)( Time.realtimeSinceStartup - Single<CAccountData>.Instance.m_OnlineGiftStartTime ) +
                (int)Single<CAccountData>.Instance.GetTotalCountMap( eActionCountType.eACT_OnlineTime );

            if ( m_ItemInfo.uiOnlineTime < remindTime )
            {
                this.m_State = eChestStatus.eCS_CanOpen;
                SetStateUI();
            }
        }
    }
}
