/*
 * Drives one tab button in the task window for a single task type. awake must be called with the
 * type before anything else, because the click handler and ShowRed both rely on the stored m_Type.
 */
using System;
using UnityEngine;

public class TabItem : MonoBehaviour
{
	public void awake(eTaskType type)
	{
		this.m_Type = type;
		this.m_lbName = MGUtility.GetCompt<UILabel>(base.gameObject, "lb_Name");
		this.m_spBG = base.gameObject.GetComponent<UISprite>();
		UIEventListener.Get(base.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnBtnClick);
		CTaskConfigInfo taskConfig = Single<GameConfig>.Instance.GetTaskConfig(type);
		// With no config the tab keeps its listener but has no name text.
		if (taskConfig == null)
		{
			return;
		}
		this.m_lbName.text = StringX.GetStringX(taskConfig.strName);
		// The object name is set to the configured sort value.
		base.gameObject.name = taskConfig.btSort.ToString();
	}

	/// <summary>
	/// Plays the button sound, then reports this tab's type to TaskWindow as the selection.
	/// </summary>
	private void OnBtnClick(GameObject go)
	{
		LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
		TaskWindow.Instance.OnSelece(this.m_Type);
	}

	public void ShowRed()
	{
		// The red point shows when TaskUtility reports a claimable reward for this tab's type.
		HomeWindow.Instance.ShowRedPoint(Single<TaskUtility>.Instance.CanGetReward(this.m_Type), new GameObject[]
		{
			base.gameObject
		});
	}

	public void RefreshSelect(bool select)
	{
		this.m_spBG.spriteName = ((!select) ? "renwu_anniu1" : "renwu_anniu2");
	}

	private UILabel m_lbName;

	private UISprite m_spBG;

	public eTaskType m_Type;
}
