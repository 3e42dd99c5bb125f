/*
 * Maps a coin type to an icon sprite name and a localized name and description, fetched through
 * CUIManager text ids. The equipment screens build one of these for each coin cost row.
 */
using UnityEngine;
public class CoinDesc
{
	public string iconName;

	public string name;

	public string desc;

	public CoinDesc(CAccountData.eCoinType ct)
	{
		switch (ct)
		{
		case CAccountData.eCoinType.eCT_Gold:
			iconName = "gold";
			name = Single<CUIManager>.Instance.localText(1402);
			desc = Single<CUIManager>.Instance.localText(1403);
			break;
		case CAccountData.eCoinType.eCT_Gem:
			iconName = "gem";
			name = Single<CUIManager>.Instance.localText(1404);
			desc = Single<CUIManager>.Instance.localText(1405);
			break;
		case CAccountData.eCoinType.eCT_ArenaPoints:
			iconName = "jifen";
			name = Single<CUIManager>.Instance.localText(1406);
			desc = Single<CUIManager>.Instance.localText(1407);
			break;
		case CAccountData.eCoinType.eCT_GuildActivity:
			iconName = "liveness";
			name = Single<CUIManager>.Instance.localText(10905);
			desc = Single<CUIManager>.Instance.localText(10908);
			break;
		// Any other coin type, including eCT_CoinTypeMax, leaves all three fields null and only
		// logs the type.
		default:
			Debug.Log("Not find type" + ct);
			break;
		}
	}
}
