using System;
using System.IO;
using System.Text.RegularExpressions;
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

    // A good of the shop shown clicked and bought (its info panel's buy button), as a user does it.
    void Buy(string item)
    {
        m_Scene.m_Player.Do("click UI_ShopWindow/grid/" + item);
        m_Scene.m_Player.Wait(0.5f);
        m_Scene.m_Player.Do("click UI_ShopWindow/GameObject/UIStretch/Panel_CommonInfo/btn_Buy");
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

    // The gold shop's refresh costs its buy type's price (BuyCount.xml type 10: 20 gems, then 2000): OK sends the shop's
    // refresh (extra 1), whose buy-count reply takes the gems; the next one, dearer than the gems left, is refused.
    [Fact]
    public void ShopRefreshTakesItsPriceThenIsRefusedWhenGemsAreShort()
    {
        // logged in afresh: the role data's totals (50000 gold, 1000 gems), which the stand-in keeps and its replies go on from
        m_Scene.Home(true);
        CAccountData account = Single<CAccountData>.Instance;
        Assert.Equal(1000u, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem]);
        account.m_BuyCountMap[(byte)eBuyCountType.eBCT_GoldShopRefresh] = 0;
        account.m_ShopInfoArray[(int)eShopType.eST_GoldShop] = new CShopInfo { usCurPackageID = 1 };
        m_Scene.m_Player.Do("click UI_Home/ButtonRoot/icon_jbsd");
        m_Scene.m_Player.Wait(0.5f);
        m_Scene.m_Player.Do("click UI_ShopWindow/refreshButton");
        m_Scene.m_Player.Wait(0.3f);
        m_Scene.m_Player.Do("click UI_TopupWindow/root/btnOk");
        m_Scene.m_Player.Wait(1f);
        Assert.Equal(980u, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem]);
        Assert.Equal(1, account.m_BuyCountMap[(byte)eBuyCountType.eBCT_GoldShopRefresh]);

        m_Scene.m_Player.Do("click UI_ShopWindow/refreshButton");
        m_Scene.m_Player.Wait(0.3f);
        m_Scene.m_Player.Do("click UI_TopupWindow/root/btnOk");
        m_Scene.m_Player.Wait(0.3f);
        Assert.True(TopupWindow.Instance.childRoot.activeSelf);
        Assert.Equal("Not enough gems.", TopupWindow.Instance.lblHint.text);
        Assert.Equal(980u, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem]);
        m_Scene.m_Player.Do("click UI_TopupWindow/childRoot/btnChildCancel");
        m_Scene.m_Player.Do("click UI_ShopWindow/Close_Button");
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

    // Rows other than the first answer with their own goods and price: the gem shop's Lucky Charm (100 gems) and the
    // gold shop's Spirit Crystal (place 1, 8000 gold).
    [Fact]
    public void ShopRowsGiveTheirOwnItemForTheirPrice()
    {
        // logged in afresh: the role data's totals (50000 gold, 1000 gems), which the stand-in keeps and its replies go on from
        m_Scene.Home(true);
        CAccountData account = Single<CAccountData>.Instance;
        account.m_VipShopSoldMap.Remove(112);
        ushort crystals = account.GetItemCount(143), charms = account.GetItemCount(112);
        m_Scene.m_Player.Do("click UI_Home/ButtonRoot/icon_zssd");
        m_Scene.m_Player.Wait(0.5f);
        m_Scene.m_Player.Do("click UI_ShopWindow/grid/112");
        m_Scene.m_Player.Do("click UI_ShopWindow/GameObject/UIStretch/Panel_VipInfo/btn_Buy");
        m_Scene.Do("click UI_MessageWindow/OkButton");
        m_Scene.m_Player.Wait(1f);
        Assert.Equal(charms + 1, account.GetItemCount(112));
        Assert.Equal(900u, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem]);
        Assert.Equal(1, account.GetVipShopSoldInfo(112));
        m_Scene.m_Player.Do("click UI_ShopWindow/Close_Button");

        m_Scene.m_Player.Do("click UI_Home/ButtonRoot/icon_jbsd");
        m_Scene.m_Player.Wait(0.5f);
        Buy("143");
        m_Scene.m_Player.Wait(1f);
        Assert.Equal(crystals + 1, account.GetItemCount(143));
        Assert.Equal(42000u, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
        m_Scene.m_Player.Do("click UI_ShopWindow/Close_Button");
    }

    // The expedition's shop button opens the shop window on the expedition shop (13): its title, the role data's 300 dream
    // stones and its goods; a Refine Stone bought takes its 100 dream stones and goes to the bag; one dearer than the
    // stones left is refused.
    [Fact]
    public void ExpeditionShopButtonOpensItsShopAndABuyTakesDreamStones()
    {
        // logged in afresh: the role data's totals, which the stand-in keeps and its replies go on from
        m_Scene.Home(true);
        CAccountData account = Single<CAccountData>.Instance;
        ushort stones = account.GetItemCount(7301);
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Expedition;
        m_Scene.m_Player.Wait(0.1f);
        m_Scene.m_Player.Do("click UI_Expedition/_shopBtn");
        m_Scene.m_Player.Wait(0.5f);
        StoreWindow shop = StoreWindow.Instance;
        Assert.Equal(eShopType.eST_ExpeditionShop, shop.shopType);
        Assert.Equal("Expedition Shop", shop.lblTitle.text);
        Assert.Equal("300", shop.lblValue.text);
        Assert.Equal(new string[] { "7301", "7302" }, new string[] { shop.grid.transform.GetChild(0).name, shop.grid.transform.GetChild(1).name });
        Buy("7301");
        m_Scene.m_Player.Wait(1f);
        Assert.Equal(200u, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_DreamStone]);
        Assert.Equal("200", shop.lblValue.text);
        Assert.Equal(stones + 1, account.GetItemCount(7301));
        // a Seal Stone leaves 50 stones: the next Refine Stone is refused with the shop's own text, and its stones kept
        Buy("7302");
        m_Scene.m_Player.Wait(1f);
        Buy("7301");
        Assert.True(GameScene.Popped("Not enough dream stones."));
        Assert.Equal("50", shop.lblValue.text);
        m_Scene.m_Player.Do("click UI_ShopWindow/Close_Button");
        m_Scene.m_Player.Do("click UI_Expedition/_closeBtn");
    }

    // The doomsday battle's shop opens the courage shop (11) with its own title and the role data's 300 courage, not the
    // last shop's; a Vein Essence bought takes its 120 courage, and one dearer than the courage left is refused.
    [Fact]
    public void DoomsdayShopShowsCourageAndABuyTakesIt()
    {
        m_Scene.Home(true);
        CAccountData account = Single<CAccountData>.Instance;
        m_Scene.Do("click UI_Home/ButtonRoot/icon_mrjz");
        m_Scene.m_Player.Do("click LayoutLastDayBattle/MainWidget/Shop");
        m_Scene.m_Player.Wait(0.5f);
        StoreWindow shop = StoreWindow.Instance;
        Assert.Equal(eShopType.eST_CourageShop, shop.shopType);
        Assert.Equal("Courage Shop", shop.lblTitle.text);
        Assert.Equal("300", shop.lblValue.text);
        Buy("5001");
        m_Scene.m_Player.Wait(1f);
        Assert.Equal(180u, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_CourageShop]);
        Assert.Equal("180", shop.lblValue.text);
        // a second one leaves 60, and the third is refused with the shop's own text
        m_Scene.m_Player.Wait(1f);
        Buy("5001");
        m_Scene.m_Player.Wait(1f);
        Buy("5001");
        Assert.True(GameScene.Popped("Not enough courage points."));
        Assert.Equal("60", shop.lblValue.text);
        m_Scene.m_Player.Do("click UI_ShopWindow/Close_Button");
        m_Scene.m_Player.Do("click LayoutLastDayBattle/MainWidget/BackBtn");
    }

    // A VIP 1 role claims its tier's gift in the VIP privileges: the reply adds tier 1's own bonus (the VIP gifts' reply:
    // 2000 gold, 20 gems) and marks the tier claimed.
    [Fact]
    public void VipOneClaimsItsOwnTierGift()
    {
        if (HomeWindow.Instance == null) m_Scene.Home();
        CAccountData account = Single<CAccountData>.Instance;
        account.m_ucVIPLevel = 1;
        account.SetBonusState(eRewardActivityType.eRAT_VIP, 0);
        uint gold = account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold], gems = account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem];
        m_Scene.m_Player.Do("click UI_Home/AddGemButton");
        m_Scene.m_Player.Do("click UI_PayWindow/RechargeButton");
        m_Scene.m_Player.Do("click UI_PayWindow/m_objGetReward");
        m_Scene.m_Player.Wait(1f);
        account.m_ucVIPLevel = 0;
        Assert.Equal(gold + 2000, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
        Assert.Equal(gems + 20, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem]);
        Assert.True(account.GetBonusState(eRewardActivityType.eRAT_VIP, 1));
        Assert.False(account.GetBonusState(eRewardActivityType.eRAT_VIP, 0));
        m_Scene.m_Player.Do("click UI_PayWindow/CloseButton");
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

    // While the free draw waits, the pet soul box's draw is paid: its answer takes the box's 100 gems (ShopItem.xml
    // shop 12) from the role data's 1000 and gives its souls.
    [Fact]
    public void PaidPetSoulDrawTakesItsGems()
    {
        // logged in afresh: the role data's totals (50000 gold, 1000 gems), which the stand-in keeps and its replies go on from
        m_Scene.Home(true);
        CAccountData account = Single<CAccountData>.Instance;
        ushort souls = account.GetItemCount(131);
        GameMain.Instance.hunxiaTime.SetTime(600f);
        m_Scene.m_Player.Do("click UI_Home/ButtonRoot/icon_shangdian");
        m_Scene.m_Player.Do("click UI_StorehouseWindow/UIStretch/StorehouseView/StorehouseSubView/PetBar/PetSoulOpenOne");
        m_Scene.m_Player.Wait(1.5f);
        Assert.Equal(900u, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem]);
        Assert.Equal(souls + 5, account.GetItemCount(131));
        m_Scene.m_Player.Do("click UI_StorehouseWindow/StoreAwardSubView/StoreAwardClose_Button");
        m_Scene.m_Player.Do("click UI_StorehouseWindow/Close_Button");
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

    // The run's role data (the SELECTROLE reply of stubs/GameServer/replies.txt) with another role level: the test's own
    // reply for what a level gates.
    static CMsgPacket RoleDataAtLevel(byte level)
    {
        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "Game.slnx"))) root = Path.GetDirectoryName(root.TrimEnd('/', '\\'));
        string[] lines = File.ReadAllLines(Path.Combine(root, "stubs", "GameServer", "replies.txt"));
        int i = Array.FindIndex(lines, l => l.StartsWith("MSG_CBMD_REQ_SELECTROLE -> "));
        CMsgPacket reply = new CMsgPacket(eServerPrivate.MSG_DMBC_ACK_ROLE_DATA);
        reply.SetID(10001);
        for (i++; i < lines.Length && lines[i].Length > 0 && char.IsWhiteSpace(lines[i][0]); i++)
        {
            string line = lines[i].Contains("# m_ucLevel") ? "u8:" + level : lines[i];
            foreach (Match m in Regex.Matches(line, "(\\w+):(\"[^\"]*\"|\\S+)|#.*|\\S+"))
            {
                string type = m.Groups[1].Value, value = m.Groups[2].Value;
                byte[] kept = type.Length == 0 || char.IsLetter(value[0]) ? GameScene.Kept(m.Value) : null;
                if (kept != null) foreach (byte b in kept) reply.PushU8(b);
                else if (type == "u8") reply.PushU8(byte.Parse(value));
                else if (type == "u16") reply.PushU16(ushort.Parse(value));
                else if (type == "u32") reply.PushU32(uint.Parse(value));
                else if (type == "u64") reply.PushU64(ulong.Parse(value));
                else if (type == "f32") reply.PushFloat(float.Parse(value, System.Globalization.CultureInfo.InvariantCulture));
                else if (type == "str") reply.PushUtf8String(value.Trim('"'));
            }
        }
        return reply;
    }

    // The gem box opens at level 10 (ShopView.xml): a level-10 role's draw sends its request, and the reply gives the
    // drawn pet, which joins the role's pets, and starts the box's free-draw timer.
    [Fact]
    public void GemBoxDrawAtLevelTenGivesItsPet()
    {
        m_Scene.Home();
        CAccountData account = Single<CAccountData>.Instance;
        Reply(RoleDataAtLevel(10));
        m_Scene.m_Player.Wait(0.5f);
        Assert.Equal(10, account.m_ucLevel);
        Assert.False(account.m_PetDataDic.ContainsKey(3021));
        m_Scene.m_Player.Do("click UI_Home/ButtonRoot/icon_shangdian");
        m_Scene.m_Player.Wait(0.5f);
        m_Scene.m_Player.Do("click UI_StorehouseWindow/UIStretch/StorehouseView/StorehouseSubView/DevildomBar/DevildomOpenOnceButton");
        m_Scene.m_Player.Wait(1.5f);
        Assert.True(account.m_PetDataDic.ContainsKey(3021));
        Assert.Equal(1, account.BigGiftBox.ucTotal);
        Assert.InRange(account.BigGiftBox.fTimeup - Time.realtimeSinceStartup, 86000f, 86400f);
        m_Scene.m_Player.Do("click UI_StorehouseWindow/StoreAwardSubView/StoreAwardClose_Button");
        m_Scene.m_Player.Do("click UI_StorehouseWindow/Close_Button");
        Reply(RoleDataAtLevel(1));
        m_Scene.m_Player.Wait(0.5f);
    }

    // The gold box's preview shows its title and tip and, in its grid, the items ShopView.xml lists for the role's level.
    [Fact]
    public void GoldBoxPreviewListsTheItemsOfTheRolesLevel()
    {
        m_Scene.Home();
        m_Scene.m_Player.Do("click UI_Home/ButtonRoot/icon_shangdian");
        m_Scene.m_Player.Wait(0.5f);
        m_Scene.m_Player.Do("click UI_StorehouseWindow/UIStretch/StorehouseView/StorehouseSubView/MysticalBar/MysticalPreview");
        m_Scene.m_Player.Wait(0.2f);
        StorehouseView view = UnityEngine.Object.FindObjectOfType<StorehouseView>();
        Assert.Equal("Possible rewards", view.lblPreviewTitle.text);
        AwardIcon[] shown = System.Array.FindAll(view.GetComponentsInChildren<AwardIcon>(), icon => icon.transform.parent.name == "Grid");
        Assert.Equal(new string[] { "item_141", "item_142", "item_143" }, System.Array.ConvertAll(shown, icon => icon.AwardIconSprite.spriteName));
        m_Scene.m_Player.Do("click UI_StorehouseWindow/previewRoot/previewClose");
        m_Scene.m_Player.Do("click UI_StorehouseWindow/Close_Button");
    }
}
