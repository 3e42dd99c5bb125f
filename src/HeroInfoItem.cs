/*
 * Fills one hero slot of the team screen with an icon, name, power, level and background, from one
 * of three sources: an enemy CArenaMember, an invited friend's tip data or the player's own
 * account. CleanData returns a slot to its empty icon. The close button on a filled friend slot
 * calls CleanData and then tells TeamInfoWindow to drop that friend, so the slot can be filled
 * again. In Awake the add button is wired to open the invite-friend child UI under TeamInfoWindow.
 */
using UnityEngine;


/// <summary>
/// 单个好友信息显示Item
/// </summary>
public class HeroInfoItem :MonoBehaviour {
    public UISprite _heroIcon;   //Icon图标
    public UILabel  _heroName;	//name标签
    public UILabel  _heroPower;	//战斗力
    public UILabel  _heroLevel;	//等级
    public UILabel  _BattleLabel;  //战力
    public UISprite _background;   //显示背景

    public GameObject _closeBtn;   //删除好友按钮
	public GameObject _addBtn;     //添加Collider的大小

    public UIAtlas _atlas;  //加号图标

    /// <summary>
    /// Position of this slot's entry in TeamInfoWindow.m_dicInviteFriends; the close handler reads
    /// it when clicked, not when it was set.
    /// </summary>
    private uint _pos;

    void Awake()
    {
        // Slots start with no close button; only the friend overload of SetInfo can show it.
        _closeBtn.SetActive(false);

        // Assigning onClick replaces any earlier handler. The child UI is attached under
        // TeamInfoWindow with depth 50 above it, the same steps as TeamInfoWindow.ShowUI but
        // without its check on the invite count.
        UIEventListener.Get(_addBtn).onClick = delegate(GameObject go) {
        	
			LevelMusicManager.instance.PlayMusic (0, false, MusicTag.button);

			//显示邀请窗口
            GameObject go2 = Instantiate(Resources.Load("UI/Template/TemplateChildUIBase")) as GameObject;
            MGUtility.Attach(TeamInfoWindow.Instance.gameObject, go2);
			MGUtility.AddDepth(TeamInfoWindow.Instance.gameObject, go2, 50);
            TemplateChildUIBase script = go2.GetComponent<TemplateChildUIBase>();
            script.ShowGuildChildUI(ChildType.InviteFriend);
        };
    }

    /// <summary>
	/// 创建敌人字典数据信息
    /// </summary>
    public void SetInfo(CArenaMember data)
    {
        CHeroInfo cHerotab = Single<GameConfig>.Instance.GetHeroInfo(data.usHeroID);
        if (cHerotab == null)
        {
            Debug.LogError("Not find HeroInfo ID : " + data.usHeroID);
            return;
        }
        _heroIcon.atlas = IConManager.Instance.UIAtlas;
        _heroIcon.spriteName = cHerotab.PictureName;
        _heroName.text = data.PlayerName;

		//区域战斗力换算
		if (!Single<GameConfig>.Instance.GetExpeditionData().ContainsKey(TeamInfoWindow.Instance.curSceneID))
			return;
		ExpeditionData templet = Single<GameConfig> .Instance.GetExpeditionData ()[TeamInfoWindow.Instance.curSceneID];
		// The uint cast truncates the scaled power: a combat value of 1234 with battlePower 1.5
		// gives 1851.0, shown as "1851".
		_heroPower.text = "" + (uint)((float)data.uiCombatValue * templet.battlePower) ;
        _heroLevel.text = string.Empty+ cHerotab.btLevel;
        _BattleLabel.text = Language.Get(1740);
        _background.spriteName = "yz_hy_bg2";
        _closeBtn.SetActive(false);
    }

	/// <summary>
	/// 显示友军编队信息
	/// </summary>
	/// <param name="id">charID.</param>
	/// <param name="pos">List角标.</param>
    public void SetInfo(uint id,uint pos)
    {
        // Kept in the field so the close handler below uses the slot position current at click
        // time.
        _pos = pos;

        SMsgS2CFriendTip data = Single<CAccountData>.Instance.FriendTipList[id];
        _heroIcon.atlas = IConManager.Instance.UIAtlas;
        CHeroInfo cHerotab = Single<GameConfig>.Instance.GetHeroInfo(data.Tip.usHeroID);

        _heroIcon.spriteName = cHerotab.PictureName;
        _heroName.text = data.Tip.PlayerName;

        _heroPower.text = data.Tip.uiBattleValue.ToString();

        _heroLevel.text = data.Tip.ucLevel.ToString();
        _BattleLabel.text = Language.Get(1740);

        _background.spriteName = "yz_hy_bg1";

        //去除编队好友
        UIEventListener.Get(_closeBtn).onClick = delegate(GameObject go) {
			LevelMusicManager.instance.PlayMusic (0, false, MusicTag.button);
            CleanData();
            TeamInfoWindow.Instance.m_dicMyFriends.Remove(id);
            Single<TeamInfoWindow>.Instance.DeletrFriendDataInfo(_pos);

            _closeBtn.SetActive(false);
            _heroName.text = string.Empty;
            _BattleLabel.text =string.Empty;
        };

        // The close button appears only when the hero picture differs from the sprite CleanData
        // uses for an empty slot.
        if (_heroIcon.spriteName != "shangqian02")
        {
            _closeBtn.SetActive(true);
        }
    }

    /// <summary>
	/// 设置自己信息
    /// </summary>
    public void SetInfoMy()
    {
        CHeroInfo cHerotab = Single<GameConfig>.Instance.GetHeroInfo(Single<CAccountData>.Instance.m_usRoleID);
        if (cHerotab == null)
        {
            Debug.LogError("Not find HeroInfo ID : " + Single<CAccountData>.Instance.m_usRoleID);
            return;
        }

        _heroIcon.atlas = IConManager.Instance.UIAtlas;
        _heroIcon.spriteName = cHerotab.PictureName;

		// The player's own slot cannot open the invite window.
		_addBtn.GetComponent<Collider> ().enabled = false;

        _heroName.text = string.Empty+Single<CAccountData>.Instance.NickName;
        _heroPower.text = string.Empty + Single<CAccountData>.Instance.m_uiBattleValue;
        _heroLevel.text = string.Empty + Single<CAccountData>.Instance.m_ucLevel;
        _BattleLabel.text = Language.Get(1740);

        _background.spriteName = "yz_hy_bg1";
        _closeBtn.SetActive(false);

    }

    /// <summary>
	/// 取消本身编队信息
    /// </summary>
    public void CleanData()
    {
        // _BattleLabel and the close button are left alone here; the close handler clears them
        // itself.
        _heroIcon.atlas = _atlas;
        _heroIcon.spriteName = "shangqian02";
        _heroName.text = Language.Get("20115");
        _heroPower.text = string.Empty;
        _heroLevel.text = string.Empty;
    }
}
