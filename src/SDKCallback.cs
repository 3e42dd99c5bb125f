/*
 * Receives login, logout, payment and quit messages as strings on a Unity component and parses
 * login data with LitJson. The resulting account credentials are kept in static fields, which
 * other code reads through the static properties. Login handling branches on the SDK manager's
 * m_eSDKType. Some types pass the user id and token straight to LoginWindow.Login; others first
 * MD5-sign the token and verify it over HTTP in the ValidUser coroutine, which logs in only on
 * success. A "Y" change flag or a logout clears the user id and returns the login window to
 * account selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using UnityEngine;

public class SDKCallback : MonoBehaviour
{
	/// <summary>
	/// Empty means no logged-in account; ResetId, ResetLogin and OnLogoutCallback reset it to
	/// empty, and successful logins set it to "userId@channelCode".
	/// </summary>
	private static string m_userId = string.Empty;

	private static string m_channelUserId;

	private static int m_channelID;

	private static string m_channelCode;

	private static string m_token;

	/// <summary>
	/// Only the value "Y" is ever tested; ResetId and ResetLogin set it to "N".
	/// </summary>
	private static string m_isChange;

	private static string m_openId;

	private static string m_openkey;

	private static string m_payToken;

	private static string m_pf;

	private static string m_pfKey;

	private static int m_loginType;

	public static string UserId
	{
		get
		{
			return SDKCallback.m_userId;
		}
		set
		{
			SDKCallback.m_userId = value;
		}
	}

	public static string ChannelUserId
	{
		get
		{
			return SDKCallback.m_channelUserId;
		}
		set
		{
			SDKCallback.m_channelUserId = value;
		}
	}

	public static int ChannelID
	{
		get
		{
			return SDKCallback.m_channelID;
		}
		set
		{
			SDKCallback.m_channelID = value;
		}
	}

	public static string ChannelCode
	{
		get
		{
			return SDKCallback.m_channelCode;
		}
		set
		{
			SDKCallback.m_channelCode = value;
		}
	}

	public static string Token
	{
		get
		{
			return SDKCallback.m_token;
		}
		set
		{
			SDKCallback.m_token = value;
		}
	}

	public static string OpenId
	{
		get
		{
			return SDKCallback.m_openId;
		}
		set
		{
			SDKCallback.m_openId = value;
		}
	}

	public static string Openkey
	{
		get
		{
			return SDKCallback.m_openkey;
		}
		set
		{
			SDKCallback.m_openkey = value;
		}
	}

	public static string PayToken
	{
		get
		{
			return SDKCallback.m_payToken;
		}
		set
		{
			SDKCallback.m_payToken = value;
		}
	}

	public static string Pf
	{
		get
		{
			return SDKCallback.m_pf;
		}
		set
		{
			SDKCallback.m_pf = value;
		}
	}

	public static string PfKey
	{
		get
		{
			return SDKCallback.m_pfKey;
		}
		set
		{
			SDKCallback.m_pfKey = value;
		}
	}

	public static int LoginType
	{
		get
		{
			return SDKCallback.m_loginType;
		}
		set
		{
			SDKCallback.m_loginType = value;
		}
	}

	/// <summary>
	/// Clears the user id and closes the connection before OnMessageAgainEvent runs; when no
	/// LoginWindow exists it stops there without calling ChangeAccount.
	/// </summary>
	public void OnLogoutCallback(string change)
	{
		SDKCallback.m_userId = string.Empty;
		SDKCallback.m_isChange = change;
		MGUtility.CloseConnected();
		GameMain.Instance.OnMessageAgainEvent(true);
		if (LoginWindow.Instance == null)
		{
			return;
		}
		LoginWindow.Instance.ChangeAccount();
	}

	public static void ResetId()
	{
		SDKCallback.m_userId = string.Empty;
		SDKCallback.m_isChange = "N";
	}

	/// <summary>
	/// Each case reads fixed key names from the message and casts them explicitly, so the fields a
	/// case reads must be present with matching JSON types.
	/// </summary>
	public void OnLoginCallback(string jsonstr)
	{
		JsonData jsonData = JsonMapper.ToObject(jsonstr);
		string text = string.Empty;
		switch (GameMain.GetSDKManager().m_eSDKType)
		{
		case ESDKType.ESDK_1SDK:
			SDKCallback.m_isChange = (string)jsonData["IsChange"];
			SDKCallback.m_channelCode = (string)jsonData["ChannelCode"];
			text = (string)jsonData["UserId"];
			// Example: UserId "1001" with ChannelCode "ch" gives "1001@ch". The raw id stays in
			// text for the emptiness test below, because the formatted id always contains "@" and
			// is never empty.
			SDKCallback.m_userId = string.Format("{0}@{1}", text, SDKCallback.m_channelCode);
			SDKCallback.m_token = (string)jsonData["Token"];
			// A switch flag skips logging in and resets the login state instead.
			if (SDKCallback.m_isChange == "Y")
			{
				this.ResetLogin();
			}
			else
			{
				if (LoginWindow.Instance == null)
				{
					return;
				}
				// An empty raw id closes the loading indicator and shows message "10844" instead
				// of logging in.
				if (!string.IsNullOrEmpty(text))
				{
					LoginWindow.Instance.Login(SDKCallback.m_userId, SDKCallback.m_token);
				}
				else
				{
					this.CloseWait();
					Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
					if (MessageWindow.Instance != null)
					{
						MessageWindow.Instance.PopupMessage(Language.Get("10844"));
					}
				}
			}
			break;
		// Same flow as ESDK_1SDK, but the raw id is also stored in CAccountData.m_strDnyUserID.
		case ESDKType.ESDK_ALLSDK:
			SDKCallback.m_isChange = (string)jsonData["IsChange"];
			SDKCallback.m_channelCode = (string)jsonData["ChannelCode"];
			SDKCallback.m_userId = string.Format("{0}@{1}", (string)jsonData["UserId"], SDKCallback.m_channelCode);
			text = (string)jsonData["UserId"];
			Single<CAccountData>.Instance.m_strDnyUserID = text;
			SDKCallback.m_token = (string)jsonData["Token"];
			if (SDKCallback.m_isChange == "Y")
			{
				this.ResetLogin();
			}
			else
			{
				if (LoginWindow.Instance == null)
				{
					return;
				}
				if (!string.IsNullOrEmpty(text))
				{
					LoginWindow.Instance.Login(SDKCallback.m_userId, SDKCallback.m_token);
				}
				else
				{
					this.CloseWait();
					Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
					if (MessageWindow.Instance != null)
					{
						MessageWindow.Instance.PopupMessage(Language.Get("10844"));
					}
				}
			}
			break;
		// Only the channel code is stored here; m_userId and m_token are left unchanged, and the
		// raw id goes to UCGameSdk.GetUCId.
		case ESDKType.ESDK_UCSDK:
		{
			string msg = string.Format("{0}", (string)jsonData["UserId"]);
			SDKCallback.m_channelCode = (string)jsonData["ChannelCode"];
			UCGameSdk.GetUCId(msg);
			break;
		}
		// Also stores OpenId, Openkey, PayToken, Pf, PfKey and LoginType; LoginType is read as an
		// int.
		case ESDKType.ESDK_TMSDK:
			SDKCallback.m_isChange = (string)jsonData["IsChange"];
			SDKCallback.m_channelCode = (string)jsonData["ChannelCode"];
			SDKCallback.m_userId = string.Format("{0}@{1}", (string)jsonData["UserId"], SDKCallback.ChannelCode);
			text = (string)jsonData["UserId"];
			SDKCallback.m_token = (string)jsonData["Token"];
			SDKCallback.m_openId = (string)jsonData["OpenId"];
			SDKCallback.m_openkey = (string)jsonData["Openkey"];
			SDKCallback.m_payToken = (string)jsonData["PayToken"];
			SDKCallback.m_pf = (string)jsonData["Pf"];
			SDKCallback.m_pfKey = (string)jsonData["PfKey"];
			SDKCallback.m_loginType = (int)jsonData["LoginType"];
			if (SDKCallback.m_isChange == "Y")
			{
				this.ResetLogin();
			}
			else
			{
				if (LoginWindow.Instance == null)
				{
					return;
				}
				if (!string.IsNullOrEmpty(text))
				{
					// The literal "wx" is passed in place of the token.
					LoginWindow.Instance.Login(SDKCallback.m_userId, "wx");
				}
				else
				{
					this.CloseWait();
					Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
					if (MessageWindow.Instance != null)
					{
						MessageWindow.Instance.PopupMessage(Language.Get("10844"));
					}
				}
			}
			break;
		// The request is signed with the uppercase hex MD5 of "sid=" + token + key. BitConverter
		// yields "AB-CD-..." and Replace removes the dashes. The body is assembled by hand as
		// JSON.
		case ESDKType.ESDK_PPSDK:
		{
			int gameId = 0;
			string key = "PP_APP_KEY_PLACEHOLDER";
			SDKCallback.m_token = (string)jsonData["Token"];
			SDKCallback.m_channelCode = (string)jsonData["ChannelCode"];
			MD5CryptoServiceProvider mD5CryptoServiceProvider = new MD5CryptoServiceProvider();
			string input = BitConverter.ToString(mD5CryptoServiceProvider.ComputeHash(Encoding.Default.GetBytes("sid=" + SDKCallback.m_token + key)));
			string text2 = input.Replace("-", string.Empty);
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append("{");
			stringBuilder.Append("\"id\":" + DateTime.Now.ToString("yyMMddHHmmssssss") + ",");
			stringBuilder.Append("\"service\":\"account.verifySession\",");
			stringBuilder.Append("\"data\":{\"sid\":\"" + SDKCallback.m_token + "\"},");
			stringBuilder.Append("\"game\":{\"gameId\":" + gameId + "},");
			stringBuilder.Append("\"encrypt\":\"md5\",");
			stringBuilder.Append("\"sign\":\"" + text2 + "\"");
			stringBuilder.Append("}");
			string jsonList = stringBuilder.ToString();
			string text3 = "http://passport_i.25pp.com:8080/account?tunnel-command=2852126760";
			// The login result arrives later, in ValidUser.
			base.StartCoroutine(this.ValidUser(jsonList, text3));
			break;
		}
		// Signs with the lowercase hex MD5 of key + token and sends encodeToken and the sign as
		// query parameters.
		case ESDKType.ESDK_KYSDK:
		{
			string key = "KY_APP_KEY_PLACEHOLDER";
			SDKCallback.m_token = (string)jsonData["Token"];
			string text4 = (string)jsonData["encodeToken"];
			SDKCallback.m_channelCode = (string)jsonData["ChannelCode"];
			MD5CryptoServiceProvider mD5CryptoServiceProvider2 = new MD5CryptoServiceProvider();
			string input2 = BitConverter.ToString(mD5CryptoServiceProvider2.ComputeHash(Encoding.Default.GetBytes(key + SDKCallback.m_token)));
			string text5 = input2.Replace("-", string.Empty).ToLower();
			string text6 = "http://f_signin.bppstore.com/loginCheck.php?tokenKey=" + text4 + "&sign=" + text5;
			// The empty body makes ValidUser send no data.
			base.StartCoroutine(this.ValidUser(string.Empty, text6));
			break;
		}
		// Other SDK types leave the login state unchanged.
		default:
			break;
		}
	}

	/// <summary>
	/// The argument is ignored; the server receives a query-style string built from G_appExt and
	/// G_Price.
	/// </summary>
	public void PaySuccess(string str)
	{
		CMsgPacket cMsgPacket = new CMsgPacket(eServerPrivate.MSG_CBMH_TECENT_PAY);
		cMsgPacket.PushUtf8String(string.Concat(new string[]
		{
			"&actionType=paySuccess&appExt=",
			GameMain.GetSDKManager().G_appExt,
			"&amt=",
			GameMain.GetSDKManager().G_Price.ToString()
		}));
		cMsgPacket.SendMsgToServer(false, -1f, null);
	}

	/// <summary>
	/// Sends jsonList as a JSON body when it is non-empty, otherwise sends no data, and waits for
	/// the reply. A transport error or any exception while parsing shows VALID_ERROR. PP succeeds
	/// when state.code is 1 and uses data.accountId; KY succeeds when code is 0 and uses data.guid.
	/// On other codes the code is appended to the message.
	/// </summary>
	private IEnumerator ValidUser(string jsonList, string url)
	{
		Hashtable headers = new Hashtable();
		headers.Add("Content-Type", "application/json");
		byte[] pData = null;
		if (jsonList != string.Empty)
		{
			pData = Encoding.ASCII.GetBytes(jsonList.ToCharArray());
		}
		WWW www = new WWW(url, pData, headers);
		yield return www;
		if (www.error != null)
		{
			Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
			MessageWindow.Instance.PopupMessage(Language.Get("VALID_ERROR"));
		}
		else
		{
			try
			{
				string text = www.text;
				JsonData jsonData = JsonMapper.ToObject(text);
				ESDKType eSDKType = GameMain.GetSDKManager().m_eSDKType;
				if (eSDKType != ESDKType.ESDK_PPSDK)
				{
					if (eSDKType == ESDKType.ESDK_KYSDK)
					{
						int num = (int)jsonData["code"];
						Debug.Log("code:" + num);
						if (num == 0)
						{
							// Serializing and reparsing turns the nested "data" object into its
							// own JsonData.
							JsonData jsonData2 = JsonMapper.ToObject(JsonMapper.ToJson(jsonData["data"]).ToString());
							SDKCallback.m_userId = string.Format("{0}@{1}", (string)jsonData2["guid"], SDKCallback.ChannelCode);
							if (LoginWindow.Instance != null)
							{
								LoginWindow.Instance.Login(SDKCallback.m_userId, "ky");
							}
						}
						else
						{
							Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
							MessageWindow.Instance.PopupMessage(Language.Get("VALID_ERROR") + num);
						}
					}
				}
				else
				{
					// PP nests the result code under "state".
					JsonData jsonData3 = JsonMapper.ToObject(JsonMapper.ToJson(jsonData["state"]).ToString());
					int num2 = (int)jsonData3["code"];
					Debug.Log("code:" + num2);
					if (num2 == 1)
					{
						JsonData jsonData4 = JsonMapper.ToObject(JsonMapper.ToJson(jsonData["data"]).ToString());
						SDKCallback.m_userId = string.Format("{0}@{1}", (string)jsonData4["accountId"], SDKCallback.ChannelCode);
						if (LoginWindow.Instance != null)
						{
							LoginWindow.Instance.Login(SDKCallback.m_userId, "pp");
						}
					}
					else
					{
						Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
						MessageWindow.Instance.PopupMessage(Language.Get("VALID_ERROR") + num2);
					}
				}
			}
			catch
			{
				Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
				MessageWindow.Instance.PopupMessage(Language.Get("VALID_ERROR"));
			}
		}
		yield break;
	}

	/// <summary>
	/// Hides GameMain's loadData object, the indicator shown while login is pending.
	/// </summary>
	public void CloseWait()
	{
		GameMain.Instance.loadData.SetActive(false);
	}

	/// <summary>
	/// The argument is unused; the confirm dialog's OK and Cancel buttons are wired to
	/// OnMessageQuitEvent and OnMessageCancelEvent.
	/// </summary>
	public void QuitGame(string str)
	{
		Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
		if (MessageWindow.Instance != null)
		{
			MessageWindow.Instance.Show(Language.Get("WARNING"), Language.Get("CONFIRM_QUIT_GAME"), eMessageButtonType.eOKCancelButton);
			MessageWindow.Instance.OnOkEvent = new MessageWindow.OnOkButton(this.OnMessageQuitEvent);
			MessageWindow.Instance.OnCancelEvent = new MessageWindow.OnCancelButton(this.OnMessageCancelEvent);
		}
	}

	/// <summary>
	/// Quits even when no MessageWindow exists.
	/// </summary>
	public void OnMessageQuitEvent()
	{
		Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
		if (MessageWindow.Instance != null)
		{
			MessageWindow.Instance.gameObject.GetComponent<UIPanel>().depth = 999999;
			MessageWindow.Instance.Hide();
		}
		Application.Quit();
	}

	public void OnMessageCancelEvent()
	{
		Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
		if (MessageWindow.Instance != null)
		{
			MessageWindow.Instance.Hide();
		}
	}

	/// <summary>
	/// Same reset as ResetId, followed by OnMessageAgainEvent and ChangeAccount; unlike
	/// OnLogoutCallback it does not close the connection.
	/// </summary>
	public void ResetLogin()
	{
		SDKCallback.m_userId = string.Empty;
		SDKCallback.m_isChange = "N";
		GameMain.Instance.OnMessageAgainEvent(true);
		if (LoginWindow.Instance == null)
		{
			return;
		}
		LoginWindow.Instance.ChangeAccount();
	}
}
