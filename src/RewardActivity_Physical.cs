/*
 * Shows the Physical reward tab. Opening it calls InitPhysical on each assigned physicalItem and
 * passes the item's array position as its slot index.
 */
using UnityEngine;

public class RewardActivity_Physical : RewardActivityBase
{
    public physicalItem[] physicalItemArray;
	/// <summary>
	/// 获取单例
	/// </summary>
	public static RewardActivity_Physical Instance
	{
		get;
		private set;
	}

	public void Awake()
	{
		Instance = this;
	}
    public override void Send(eRewardActivityType type)
    {
        base.Send(type);
        Init();
    }
    public void Init()
    {
        // The array position is the slot index, so the element order decides which daily time
        // window each item uses.
        for (int i = 0; i < physicalItemArray.Length; i++)
        {
            physicalItemArray[i].InitPhysical(i);
        }
    }
    public void OnDestroy()
    {
        System.Array.Clear(physicalItemArray, 0, physicalItemArray.Length);
        physicalItemArray = null;
    }
}
