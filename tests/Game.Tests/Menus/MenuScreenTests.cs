/*
 * Drives the menu scenes (intro, loading, home, world map, level buttons, character select and the
 * shops) and checks what each leaves in PlayerPrefs, GameData and the active scene name. Each case
 * builds its components with the Scene and MenuScene helpers, then advances frames or seconds
 * through EngineHost. It asserts on the resulting state and finishes with NoErrors.
 */
using System.Linq;
using OnePF;
using Rooster;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuScreenTests : EngineTest
{
    [Fact]
    public void IntroLoadsHomeAfterTwoSeconds()
    {
        Scene.Make<Intro>("Intro");
        // 1.9 s stops just short of the two-second intro delay, so no scene is active yet; the
        // further 0.2 s carries it past the delay and Home becomes active.
        EngineHost.Run(1.9f);
        Assert.Equal("", MenuScene.Active);
        EngineHost.Run(0.2f);
        Assert.Equal("Home", MenuScene.Active);
        NoErrors();
    }

    [Fact]
    public void LoadingShowsItsMessageWhileMainLoads()
    {
        Text text = Scene.Ui<Text>("Process");
        // The text field is handed over before the first frame, because the loading message is in
        // it once that frame has run.
        Scene.Make<Loading>("Loading", l => l.txtprocess = text);
        EngineHost.Frame();
        Assert.Equal("Game is loading.Please wait...", text.text);
        Assert.Equal("Main", MenuScene.Active);
        // Two more frames run after Main starts loading, so NoErrors also covers them.
        EngineHost.Frames(2);
        NoErrors();
    }

    [Fact]
    public void SetCharLoadingShowsTheSavedCharacter()
    {
        // A saved index of 2 selects the third avatar; after the first frame only that one is
        // active.
        PlayerPrefs.SetInt("IndexCharacterCurrent", 2);
        GameObject[] avatars = { Scene.Obj("A0"), Scene.Obj("A1"), Scene.Obj("A2") };
        Scene.Make<SetCharLoading>("Avatars", s => s._avatar = avatars);
        EngineHost.Frame();
        Assert.Equal(new[] { false, false, true }, avatars.Select(a => a.activeSelf));
        NoErrors();
    }

    [Fact]
    public void HomeStartsTheProgressStore()
    {
        // A fresh Home start seeds the store with 500 coins, level 1-1 open and 1-2 locked, and
        // first upgrade values of 100, 120 and 140 for characters 0 to 2.
        MenuScene.Home();
        EngineHost.Frame();
        Assert.Equal(500, GameData.Coin);
        Assert.True(GameData.IsUnlockLevel(1, 1));
        Assert.False(GameData.IsUnlockLevel(1, 2));
        Assert.Equal(new[] { 100, 120, 140 }, Enumerable.Range(0, 3).Select(c => GameData.GetValueUpgradeItem(c, 0)));
        NoErrors();
    }

    [Fact]
    public void HomeTogglesMusicAndPlays()
    {
        HomeControl home = MenuScene.Home();
        EngineHost.Frame();
        // The music source is read after the first frame, by which time Home has it playing.
        AudioSource music = SoundManager.instance.GetSourceMusic();
        Assert.True(music.isPlaying);
        // The first click stops the music and shows the MusicOff sprite; the second click restarts
        // it and shows MusicOn.
        home.ButtonMusicOnClick();
        Assert.False(music.isPlaying);
        Assert.Equal(1, PlayerPrefs.GetInt("IsMusicOn"));
        Assert.Equal("MusicOff", home.MusicImage.sprite.name);
        home.ButtonMusicOnClick();
        Assert.True(music.isPlaying);
        Assert.Equal("MusicOn", home.MusicImage.sprite.name);
        home.LoadSelectLevel();
        EngineHost.Frame();
        Assert.Equal("SelectMap", MenuScene.Active);
        NoErrors();
    }

    [Fact]
    public void WorldMapSwipesAndEscapesHome()
    {
        MapControl map = MenuScene.Map();
        EngineHost.Frame();
        // A swipe from x 1500 to 500 moves one map forward: map 2 is current at once, and after
        // the 1.1 s slide the world map sits at -1400.
        MenuScene.Swipe(1500, 500);
        Assert.Equal(2, GameData.GetMapCurrent());
        EngineHost.Run(1.1f);
        Assert.Equal(-1400, map.WorldMap.anchoredPosition.x);
        // The reverse swipe returns to map 1 and position 0, so each map step is 1400 units.
        MenuScene.Swipe(500, 1500);
        EngineHost.Run(1.1f);
        Assert.Equal(1, GameData.GetMapCurrent());
        Assert.Equal(0, map.WorldMap.anchoredPosition.x);
        // Escape on the map returns to Home after one frame.
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Frame();
        Assert.Equal("Home", MenuScene.Active);
        NoErrors();
    }

    [Fact]
    public void LevelButtonShowsStarsAndStartsTheLevelFresh()
    {
        // With two saved stars on 1-1, the button shows all three shadows but only two stars. The
        // two recorded deaths on map 1 are cleared when the level starts.
        PlayerPrefs.SetInt("StarLevel1_1", 2);
        PlayerPrefs.SetInt("DieNumber1", 2);
        MenuScene.Map();
        LevelInfo level = MenuScene.Level(1, 1);
        EngineHost.Frame();
        Assert.False(level.LockImage.activeSelf);
        Assert.All(level.ShadowStarImg, s => Assert.True(s.activeSelf));
        Assert.Equal(new[] { true, true, false }, level.StarImg.Select(s => s.activeSelf));
        Assert.True(level.GetComponent<Animator>().enabled);
        level.LoadLevel();
        EngineHost.Frame();
        Assert.Equal("Loading", MenuScene.Active);
        // The next level is stored as a "map-level" string, here "1-1".
        Assert.Equal("1-1", GameData.LevelNext);
        Assert.Equal(0, PlayerPrefs.GetInt("DieNumber1"));
        Assert.Equal((1, 1), (GameData.GetMapCurrent(), GameData.GetLevelCurrent()));
        NoErrors();
    }

    [Fact]
    public void TotalStarInMapShowsTheMapsStars()
    {
        PlayerPrefs.SetInt("StarLevel2_1", 3);
        PlayerPrefs.SetInt("StarLevel2_2", 3);
        PlayerPrefs.SetInt("StarLevel2_7", 2);
        PlayerPrefs.SetInt("StarLevel2_8", 3);
        // The 8 in "8/21" is 3+3+2+3 from the saved map-2 stars; the 21 is computed by the
        // component itself.
        TotalStarInMap total = Scene.Make<TotalStarInMap>("Total", t =>
        {
            // The Text is added inside the setup, before the component's first frame writes the
            // count into it.
            t.gameObject.AddComponent<Text>();
            t.Map = 2;
        });
        EngineHost.Frame();
        Assert.Equal("8/21", total.GetComponent<Text>().text);
        NoErrors();
    }

    [Fact]
    public void CharacterUnlockedWithCoinsIsSelectedToPlay()
    {
        // A star on 1-1 is saved and GameData re-read before the character screen is built;
        // character 1 starts locked.
        PlayerPrefs.SetInt("StarLevel1_1", 3);
        GameData.Init();
        SelectCharacterManager select = MenuScene.Select(out var c);
        ButtonSelectPlayer button = Scene.Make<ButtonSelectPlayer>("ButtonSelectPlayer", b =>
        {
            b._renderButton = Scene.Ui<Image>("Icon");
            b._imgIcon = MenuScene.Sprites("Icon0", "Icon1", "Icon2");
        });
        EngineHost.Frame();
        Assert.True(c[1]._BtLock.activeSelf);
        // Viewing a locked character opens its unlock popup. Unlocking takes coin_data from 500 to
        // 200, so it costs 300, and the unlocked avatar replaces character 0's.
        select.ViewChar(1);
        Assert.True(c[1]._PopupUnlock.activeSelf);
        select.UnlockCharacter(1);
        EngineHost.Frame();
        Assert.Equal(200, PlayerPrefs.GetInt("coin_data"));
        Assert.False(c[1]._PopupUnlock.activeSelf);
        Assert.False(c[1]._BtLock.activeSelf);
        Assert.True(c[1]._Avatar.activeSelf);
        Assert.False(c[0]._Avatar.activeSelf);
        // Selecting to play saves index 1, swaps the InUse and Free markers, and switches the play
        // button to the second icon.
        select.SelectCharToPlay();
        EngineHost.Frame();
        Assert.Equal(1, PlayerPrefs.GetInt("IndexCharacterCurrent"));
        Assert.Equal("InUse", c[1]._RenderStateUsing.sprite.name);
        Assert.Equal("Free", c[0]._RenderStateUsing.sprite.name);
        Assert.Equal("Icon1", button._renderButton.sprite.name);
        NoErrors();
    }

    [Fact]
    public void InLevelShopSellsBulletsAndShield()
    {
        ShopManager shop = MenuScene.LevelShop();
        // Bullets (item 1) and shield (item 5) together cost 60 of the 500 coins. Closing hides
        // the shop and unpauses, and the coin label catches up on the next frame.
        shop.OnBtBuyItem1ClickEvent();
        shop.OnBtBuyItem5ClickEvent();
        Assert.Equal(20, Play.Hero.BulletNumber);
        Assert.True(Play.Hero.IsGodMode);
        Assert.True(Play.Hero.ShieldEff.activeSelf);
        Assert.Equal(440, PlayerPrefs.GetInt("coin_data"));
        shop.OnBtCloseShopClickEvent();
        Assert.False(Play.Ui.GuiShop.activeSelf);
        Assert.False(Play.Game.IsPause);
        EngineHost.Frame();
        Assert.Equal("440", Play.Ui.TextCoin.text);
        NoErrors();
    }

    [Fact]
    public void HomeShopSavesVideoAndInappCoins()
    {
        // This handler is registered before the intro runs, so the Home scene it loads gets its
        // HomeControl from MenuScene.Home.
        SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "Home") MenuScene.Home(); };
        Scene.Make<Intro>("Intro");
        // 2.1 s passes the intro delay, so Home is loaded and a HomeControl exists to open the
        // shop.
        EngineHost.Run(2.1f);
        Object.FindObjectOfType<HomeControl>().LoadShop();
        EngineHost.Frame();
        // The host starts inactive so the shop can be set up before it enables; one on/off cycle
        // is enough for coin_data to read 500.
        GameObject host = Scene.Obj("Shop", null, null, false);
        ShopManager shop = MenuScene.Shop(host, home: true);
        host.SetActive(true);
        host.SetActive(false);
        Assert.Equal(500, PlayerPrefs.GetInt("coin_data"));
        host.SetActive(true);
        // With an AdmobManager on showType 1, a free-coin video adds 100 within three frames,
        // taking 500 to 600 in both GameData and the shop label.
        Scene.Make<AdmobManager>("AdmobManager", a => a.admobConfig.showType = 1);
        EngineHost.Frame();
        shop.GetFreeCoin();
        EngineHost.Frames(3);
        Assert.Equal(600, GameData.GetCoin());
        Assert.Equal("600", shop.TxtTotalCoin.text);
        // An in-app buy that is not marked to succeed adds nothing. After SucceedNextPurchase,
        // pack 0 adds 1000, taking 600 to 1600.
        shop.OnBtBuyInappClickEvent(0);
        EngineHost.Frame();
        Assert.Equal(600, PlayerPrefs.GetInt("coin_data"));
        OpenIAB.SucceedNextPurchase();
        shop.OnBtBuyInappClickEvent(0);
        EngineHost.Frame();
        Assert.Equal(1600, PlayerPrefs.GetInt("coin_data"));
        NoErrors();
    }
}
