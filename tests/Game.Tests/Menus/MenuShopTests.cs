/*
 * Exercises ShopManager in a level, on the map and on the home screen. It covers item purchases
 * against their caps and the coin balance, in-app packs, free coins by video, and tab switching.
 * It also checks how closing or Escape leaves each kind of shop. Results are read from coin_data,
 * the hero and the shop's tip text.
 */
using OnePF;
using Rooster;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuShopTests : EngineTest
{
    [Fact]
    public void Shop_CapsAndCoinChecks()
    {
        ShopManager shop = MenuScene.LevelShop();
        // Each bullet buy adds 10 (one buy gives 20 in the menu case), so the third call meets the
        // 30 cap and is refused.
        shop.OnBtBuyItem1ClickEvent();
        shop.OnBtBuyItem1ClickEvent();
        shop.OnBtBuyItem1ClickEvent();
        Assert.Equal(30, Play.Hero.BulletNumber);
        Assert.Equal("You Have Max Bullet", MenuScene.Tip(shop));
        // At full health the heal is refused; after 80 damage the same heal brings health to 70.
        shop.OnBtBuyItem2ClickEvent();
        Assert.Equal("You Have Max Health", MenuScene.Tip(shop));
        Play.Hero.AddHealth(-80);
        shop.OnBtBuyItem2ClickEvent();
        Assert.Equal(70, Play.Hero.Health);
        shop.OnBtBuyItem3ClickEvent();
        shop.OnBtBuyItem4ClickEvent();
        Assert.True(Play.Hero._IsUseMagnet && Play.Hero._IsUseShoe);
        // Two bullet packs, one heal, the magnet and the shoe spend 110 of the 500 coins.
        Assert.Equal(390, PlayerPrefs.GetInt("coin_data"));
        // With the balance at zero, the shield and the heal report too few coins and health stays
        // 70. The bullet buy still reports the cap, so the cap check comes before the coin check.
        GameData.SaveCoin(0);
        EngineHost.Frame();
        shop.OnBtBuyItem5ClickEvent();
        Assert.Equal("You Dont Have Enough Coin", MenuScene.Tip(shop));
        shop.OnBtBuyItem2ClickEvent();
        Assert.Equal("You Dont Have Enough Coin", MenuScene.Tip(shop));
        Assert.Equal(70, Play.Hero.Health);
        shop.OnBtBuyItem1ClickEvent();
        Assert.Equal("You Have Max Bullet", MenuScene.Tip(shop));
        Assert.Equal(0, PlayerPrefs.GetInt("coin_data"));
        NoErrors();
    }

    [Fact]
    public void Shop_InappUnpaidGivesNothing_PaidAddsCoins()
    {
        ShopManager shop = MenuScene.LevelShop();
        // Pack 1 without a successful purchase leaves 500 coins and no tip. Once marked to
        // succeed, it grants 3000, shown in the tip, the saved balance and the coin label.
        shop.OnBtBuyInappClickEvent(1);
        EngineHost.Frame();
        Assert.Equal(500, GameData.GetCoin());
        Assert.Equal("", MenuScene.Tip(shop));
        OpenIAB.SucceedNextPurchase();
        shop.OnBtBuyInappClickEvent(1);
        Assert.Equal("You Received 3000 Coin", MenuScene.Tip(shop));
        Assert.Equal(3500, PlayerPrefs.GetInt("coin_data"));
        Assert.Equal("3500", Play.Ui.TextCoin.text);
        NoErrors();
    }

    [Fact]
    public void Shop_FreeCoinsByVideoOrMessage()
    {
        ShopManager shop = MenuScene.LevelShop();
        // With no AdmobManager present, the shop reports there is no video. Once one exists with
        // showType 1, the same call adds 100 coins within two frames.
        shop.GetFreeCoin();
        Assert.Equal("Not Video To Show", MenuScene.Tip(shop));
        Scene.Make<AdmobManager>("AdmobManager", a => a.admobConfig.showType = 1);
        EngineHost.Frame();
        shop.GetFreeCoin();
        EngineHost.Frames(2);
        Assert.Equal(600, PlayerPrefs.GetInt("coin_data"));
        NoErrors();
    }

    [Fact]
    public void Shop_TabsAndEscapeInLevel()
    {
        ShopManager shop = MenuScene.LevelShop();
        Assert.Equal("20", shop.TxtPriceItems[1].text);
        // Pressing tab 1 shows only panel 1, gives its button the on sprite and gives tab 0 its
        // off sprite.
        shop.BtSelectGui[1].onClick.Invoke();
        Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(shop.Guis, g => g.activeSelf));
        Assert.Equal("ItemOn", shop.BtSelectGui[1].GetComponent<Image>().sprite.name);
        Assert.Equal("InappOff", shop.BtSelectGui[0].GetComponent<Image>().sprite.name);
        // Escape in a level closes the shop without leaving the pause panel up or the game paused,
        // and spends nothing.
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Frame();
        Assert.False(Play.Ui.GuiShop.activeSelf);
        Assert.False(Play.Ui.GuiPause.activeSelf);
        Assert.False(Play.Game.IsPause);
        Assert.Equal(500, PlayerPrefs.GetInt("coin_data"));
        NoErrors();
    }

    [Fact]
    public void Shop_MapShopHidesAndHomeShopGoesHome()
    {
        // coin_data is still absent after the map shop's first frame. It only appears when the
        // close runs, which also deactivates the host.
        GameObject host = Scene.Obj("ShopMap", null, null, false);
        ShopManager map = MenuScene.Shop(host, map: true);
        host.SetActive(true);
        EngineHost.Frame();
        Assert.False(PlayerPrefs.HasKey("coin_data"));
        map.BtSelectGui[2].onClick.Invoke();
        Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(map.Guis, g => g.activeSelf));
        map.OnBtCloseShopClickEvent();
        Assert.False(host.activeSelf);
        Assert.Equal(500, PlayerPrefs.GetInt("coin_data"));
        host.SetActive(true);
        // Escape also hides the map shop, while the home shop answers Escape by loading Home.
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Frame();
        Assert.False(host.activeSelf);
        host = Scene.Obj("ShopHome", null, null, false);
        MenuScene.Shop(host, home: true);
        host.SetActive(true);
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Frame();
        Assert.Equal("Home", MenuScene.Active);
        NoErrors();
    }
}
