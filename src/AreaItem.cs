/*
 * Each entry in the server-selection lists is one clickable server area. setAreaItemInfo stores
 * the area, picks a state icon, shows a marker when a saved bit flag is set for the area's index,
 * and wires the click handler. On click, the entry compares the area with the last saved one and
 * then updates LoginWindow for account entry.
 */
using UnityEngine;

public class AreaItem : MonoBehaviour {

	/// <summary>
	/// 区域名字
	/// </summary>
	public UILabel lbl_areaName;
		
	/// <summary>
	/// 区域状态
	/// </summary>
	public UILabel lbl_areaState;
	
	/// <summary>
	/// 是否有玩家
	/// </summary>
	public UISprite spt_havePlayer;
	
	public CAreaServer m_area;

	public UISprite _areaStateIcon;

	public AreaItem()
	{
		
	}

	/// <summary>
	/// Uses = on onClick, so repeated calls replace the handler rather than adding more.
	/// </summary>
	private void AreaEvent()
	{
		UIEventListener.Get(gameObject).onClick = delegate(GameObject go)
		{
			LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);//按下按钮的声音
			if(LoginWindow.Instance != null)
			{
				// The saved value is split on '|', and its second field is compared with this
				// area's ip. On a mismatch the connection is closed and the code falls through to
				// the general path below. On a match the window is set up and the method returns
				// early.
				if(PlayerPrefs.HasKey(GameGlobal.AreaKey))
				{
					string m_area_data = PlayerPrefs.GetString(GameGlobal.AreaKey);
					string[] str = m_area_data.Split('|');
					if(m_area.ip != str[1])
					{
						MGUtility.CloseConnected();
					}
					else
					{
						LoginWindow.Instance.SelectArea(m_area);
						LoginWindow.Instance.AreaRoot.gameObject.SetActive(false);
						LoginWindow.Instance.btn_selectArea.SetActive(true);
                        LoginWindow.Instance.childRoot.gameObject.SetActive(false);
						LoginWindow.Instance.ChangeAccount();
						return ;
					}
					
				}
				
				LoginWindow.Instance.SelectArea(m_area);
				LoginWindow.Instance.AreaRoot.gameObject.SetActive(false);
				// The change-account button is shown only while the register button is hidden.
				LoginWindow.Instance.btn_changeAccount.gameObject.SetActive(!LoginWindow.Instance.btn_register.gameObject.activeSelf);
				Single<CAccountData>.Instance.m_selectAreaIndex =  m_area.index;
				LoginWindow.Instance.ChangeAccount();
			}
		};

	}
	
	/// <summary>
	/// 设置区域服务器信息
	/// </summary>
	public void setAreaServer(CAreaServer area)
	{
		// Only stores the area and does not refresh the labels or attach the click handler;
		// setAreaItemInfo does both.
		m_area = area;
	}
	
	/// <summary>
	/// 设置区域信息
	/// </summary>
	public void setAreaItemInfo(CAreaServer area)
	{
		m_area = area;
        lbl_areaName.text = m_area.name;
        switch (m_area.areaState)
        {
            case CAreaServer.eAreaState.CLOSE:
                _areaStateIcon.spriteName = "xuanqu_fm";
                    break;
            case CAreaServer.eAreaState.FULL:
                    _areaStateIcon.spriteName = "xuanqu_bm";
                    break;
            case CAreaServer.eAreaState.NEW:
                     _areaStateIcon.spriteName = "xuanqu_lc";
                    break;
            case CAreaServer.eAreaState.MAINTAIN:
                    _areaStateIcon.spriteName = "xuanqu_wh";
                    break;
            // AUDIT leaves the icon as it is. Only the default case hides it, and no case turns it
            // back on.
            case CAreaServer.eAreaState.AUDIT:
                break;
            default:
                    _areaStateIcon.gameObject.SetActive(false);
                    break;
        }

		// The marker is hidden first so a reused entry never keeps an earlier area's marker.
		spt_havePlayer.gameObject.SetActive(false);

		if (PlayerPrefs.HasKey(GameGlobal.AreaPlayer))
		{
			// The area index is cut to a byte before the bit test, so index 260 tests position 4.
			if(GameGlobal.BitIsOn((uint)PlayerPrefs.GetInt(GameGlobal.AreaPlayer), (ushort)(byte)m_area.index))
				spt_havePlayer.gameObject.SetActive(true);

		}
		AreaEvent();
	}

}
