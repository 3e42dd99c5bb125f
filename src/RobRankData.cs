/*
 * Plain holder pairing a server rob entry with a rank, a power value and an index; GetRobRankData
 * fills all four fields in one call.
 */
using UnityEngine;

public class RobRankData {
	public SMsgS2CRobbedInfo rdata;
	public uint myRank;
	public uint power;
	public uint index;

	public static RobRankData GetRobRankData (SMsgS2CRobbedInfo info, uint rank, uint m_power, uint m_index)
	{
		return new RobRankData (){
			rdata = info,
			myRank = rank,
			power = m_power,
			index = m_index
		};
	}
}
