using System;
using System.IO;
using UnityEngine;
using Xunit;

[Collection("scene")]
public class ShopTests
{
    GameScene m_Scene;

    public ShopTests(GameScene scene)
    {
        m_Scene = scene;
        GameConfig config = Single<GameConfig>.Instance;
        if (config.GetItemInfo(141) == null) config.LoadItemInfo(Table("Item.txt"));
        if (config.m_ShopItemInfoDic.Count == 0) config.LoadShopItemInfo(Table("ShopItem.xml"));
        if (config.m_VipShopItemDic.Count == 0) config.LoadVipShopInfo(Table("VIPShopItem.txt"));
    }

    static string Table(string name)
    {
        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "Game.slnx"))) root = Path.GetDirectoryName(root.TrimEnd('/', '\\'));
        return File.ReadAllText(Path.Combine(root, "data", "Android", name));
    }

    // A reply as the network hands it on: the dispatcher reads it on the next fixed update.
    void Reply(CMsgPacket reply)
    {
        CMsg msg = new CMsg(reply.m_Buffer, (int)reply.GetLength(), 0);
        msg.SetOffset(12);
        Single<CNetwork>.Instance.DebugLocalMessage(msg);
        m_Scene.m_Player.Wait(0.1f);
    }

    // The gold shop's menu puts its package in the account; buying place 0 takes the coins the reply names,
    // puts the goods in the bag and marks the place bought.
    [Fact]
    public void ShopMenuAndPurchaseChangeCoinsBagAndBoughtFlags()
    {
        CAccountData account = Single<CAccountData>.Instance;
        account.m_ShopInfoArray[(int)eShopType.eST_GoldShop] = new CShopInfo();
        account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold] = 50000;
        ushort before = account.GetItemCount(141);

        CMsgPacket menu = new CMsgPacket(eServerPrivate.MSG_SV2C_ACK_OPEN_SHOPMENU);
        menu.PushU16(8); menu.PushU16(1); menu.PushU32(0);
        menu.PushU16(1); menu.PushU8(6);
        menu.PushU16(1); menu.PushU16(141); menu.PushU16(0);
        Reply(menu);
        Assert.Equal(1, account.m_ShopInfoArray[(int)eShopType.eST_GoldShop].usCurPackageID);
        Assert.Equal(0u, account.m_ShopBuyStateDic[8]);

        CMsgPacket buy = new CMsgPacket(eServerPrivate.MSG_SV2C_ACK_BUY_ITEM);
        buy.PushU16(8); buy.PushU32(1); buy.PushU8(0); buy.PushU32(2000); buy.PushU16(141); buy.PushU16(5);
        Reply(buy);
        Assert.Equal(48000u, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
        Assert.Equal(before + 5, account.GetItemCount(141));
        Assert.Equal(1u, account.m_ShopBuyStateDic[8]);
    }

    // A guild explore shop purchase spends guild activity and fills the bag.
    [Fact]
    public void ExploreShopPurchaseSpendsGuildActivity()
    {
        CAccountData account = Single<CAccountData>.Instance;
        account.m_CoinArray[(int)CAccountData.eCoinType.eCT_GuildActivity] = 500;
        ushort before = account.GetItemCount(106);

        CMsgPacket buy = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_BUY_EXPLORE_SHOP);
        buy.PushU16(106); buy.PushU16(1); buy.PushU16(2); buy.PushU32(200);
        Reply(buy);
        Assert.Equal(300u, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_GuildActivity]);
        Assert.Equal(before + 1, account.GetItemCount(106));
    }

    // A VIP shop purchase counts today's purchases of the item (its price tier) and spends the gems.
    [Fact]
    public void VipShopPurchaseCountsTodaysBuysAndSpendsGems()
    {
        CAccountData account = Single<CAccountData>.Instance;
        account.m_VipShopSoldMap.Remove(111);
        account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem] = 1000;

        CMsgPacket buy = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_VIPSHOP_BUY);
        buy.PushU16(111); buy.PushU16(1); buy.PushU32(20); buy.PushU16(1);
        Reply(buy);
        Assert.Equal(1, account.GetVipShopSoldInfo(111));
        Assert.Equal(980u, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem]);
    }

    // The VIP tier gift adds its bonus to the account and marks the tier's key claimed.
    [Fact]
    public void VipLevelBonusAddsGemsAndMarksTheTierClaimed()
    {
        CAccountData account = Single<CAccountData>.Instance;
        account.SetBonusState(eRewardActivityType.eRAT_VIP, 0);
        account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem] = 1000;

        CMsgPacket bonus = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_VIPLEVEL_BONUS);
        bonus.PushU8(1); bonus.PushU32(0); bonus.PushU32(100); bonus.PushU16(0); bonus.PushU32(2);
        Reply(bonus);
        Assert.Equal(1100u, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem]);
        Assert.True(account.GetBonusState(eRewardActivityType.eRAT_VIP, 1));
        Assert.False(account.GetBonusState(eRewardActivityType.eRAT_VIP, 2));
    }

    // A pet soul box draw puts the drawn souls in the bag and starts the box's free-draw timer.
    [Fact]
    public void PetSoulBoxDrawFillsBagAndStartsFreeDrawTimer()
    {
        CAccountData account = Single<CAccountData>.Instance;
        ushort before = account.GetItemCount(131);

        CMsgPacket draw = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_PET_SOULBOX);
        draw.PushU8(0); draw.PushU8(1); draw.PushU32(600);
        draw.PushU16(1); draw.PushU16(131); draw.PushU16(5);
        Reply(draw);
        Assert.Equal(before + 5, account.GetItemCount(131));
        Assert.Equal(1, account.HunxiaBox.ucTotal);
        Assert.InRange(account.HunxiaBox.fTimeup - Time.realtimeSinceStartup, 590f, 600f);
    }

    // A recharge pack goes to the SDK's doPay with its id and price (gems / 10); billing has no device, so
    // the purchase stays unpaid and no gems are credited.
    [Fact]
    public void RechargePackGoesToDoPayAndCreditsNothing()
    {
        GameConfig config = Single<GameConfig>.Instance;
        // Pay.txt's first pack as GameConfig.LoadPayInfo keeps it (its loader is internal to the game).
        SPay pack = new SPay { ID = 1, btPayLevel = 1, usChannelID = 2, MoneyCost = 600, DiamondGet = 60, pictureID = "pay_1" };
        if (config.m_payList.Count == 0) config.m_payList.Add(pack);
        CAccountData account = Single<CAccountData>.Instance;
        account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem] = 1000;

        GameObject go = new GameObject("pack");
        go.AddComponent<UISprite>();
        go.AddComponent<PayItem>().m_Info = pack;
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        m_Scene.m_Player.Wait(0.1f);
        UnityEngine.Object.Destroy(go);

        SDKManager sdk = GameMain.GetSDKManager();
        Assert.Equal(1, sdk.G_indexID);
        Assert.Equal(6, sdk.G_Price);
        Assert.StartsWith("1_", sdk.G_appExt);
        Assert.Equal(1000u, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem]);
    }
}
