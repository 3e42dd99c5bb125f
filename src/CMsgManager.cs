/*
 * Sends the role-info request carrying the device's unique identifier, then submits an offline
 * report through the SDK manager.
 */
using UnityEngine;

public class CMsgManager
{
	public CMsgManager()
	{
	}

	public void returnRoleInfo()
	{
		string text = SystemInfo.deviceUniqueIdentifier;
		CMsgPacket cMsgPacket = new CMsgPacket(eServerPrivate.MSG_CBMD_REQ_ROLEINFO);
		cMsgPacket.SetMsgExtra(0);
		cMsgPacket.PushUtf8String(text);
		cMsgPacket.SendMsgToServer(true, 10f, null);
		GameMain.GetSDKManager().SubmitDate("Offline", "0", "0");
	}
}
