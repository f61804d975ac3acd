/*
 * Checks menu rules that rest on PlayerPrefs and GameData. The cases cover upgrade tables and
 * prices per character, defaults and saved state restored by Init, star totals, the home screen's
 * sound toggles and Escape order, map swiping limits, paid continues from a checkpoint, level
 * locks by star conditions, and character unlocks and upgrades by stars and coins. Scenes come
 * from MenuScene, and results are read from PlayerPrefs, GameData or the active scene's name.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuRuleTests : EngineTest
{
    [Fact]
    public void GameData_TablesGiveEachCharacterItsFile()
    {
        GameData.Init();
        GameData.SetIndexUpgradeItem(0, 7, 1);
        GameData.SetIndexUpgradeItem(1, 1, 3);
        GameData.SetIndexUpgradeItem(2, 0, 5);
        // Each character reads its own table, so the same item and level give different values.
        Assert.Equal(12, GameData.GetValueUpgradeItem(0, 7));
        Assert.Equal(50, GameData.GetValueUpgradeItem(1, 1));
        Assert.Equal(240, GameData.GetValueUpgradeItem(2, 0));
        Assert.Equal(14, GameData.GetValueUpgradeItem(2, 7));
        // Character 2's price table, row 3, column 4.
        Assert.Equal(500, GameData.GetNVUpgradePrice(2)[3, 4]);
    }

    [Fact]
    public void GameData_DefaultsAndSavedStateOnInit()
    {
        GameData.Init();
        Assert.True(GameData.IsSoundOn && GameData.IsMusicOn);
        // Defaults after Init: sound and music on, and map-1 enemy stats of 20 health and 4
        // damage.
        Assert.Equal((20, 4), (GameData.GetHealthEnemy(), GameData.GetDamageEnemy()));
        GameData.SaveCoin(42);
        GameData.TurnOffSound();
        GameData.TurnOffMusic();
        GameData.SetMapCurrent(4);
        // Coin and the sound flags are changed in memory only, so the second Init must restore
        // them from the saved values.
        GameData.Coin = 0;
        GameData.IsSoundOn = GameData.IsMusicOn = true;
        GameData.Init();
        Assert.Equal(42, GameData.Coin);
        Assert.False(GameData.IsSoundOn || GameData.IsMusicOn);
        // Map 4 gives 50 and 15, while map 5 gives 0 and 0.
        Assert.Equal((50, 15), (GameData.GetHealthEnemy(), GameData.GetDamageEnemy()));
        GameData.SetMapCurrent(5);
        Assert.Equal((0, 0), (GameData.GetHealthEnemy(), GameData.GetDamageEnemy()));
    }

    [Fact]
    public void GameData_StarTotalsCountSevenLevelsOfFourMaps()
    {
        GameData.SetStarLevel(1, 1, 3);
        GameData.SetStarLevel(4, 7, 2);
        // Level 8 and map 5 lie outside seven levels on four maps, so they add nothing: map 4
        // totals 2 and all maps 3 + 2 = 5.
        GameData.SetStarLevel(4, 8, 3);
        GameData.SetStarLevel(5, 1, 3);
        Assert.Equal(2, GameData.GetTotalStar(4));
        Assert.Equal(5, GameData.GetTotalStar());
        GameData.UnlockAll();
        // 4 maps × 7 levels × 3 stars = 84.
        Assert.Equal(84, GameData.GetTotalStar());
        Assert.True(GameData.IsUnlockLevel(4, 7));
    }

    [Fact]
    public void Home_SavedOffStateAndSoundToggle()
    {
        // Saved values of 1 show both as off, and clicking sound stores 0 and shows SoundOn.
        PlayerPrefs.SetInt("IsMusicOn", 1);
        PlayerPrefs.SetInt("IsSoundOn", 1);
        HomeControl home = MenuScene.Home();
        EngineHost.Frame();
        Assert.False(SoundManager.instance.GetSourceMusic().isPlaying);
        Assert.Equal("MusicOff", home.MusicImage.sprite.name);
        Assert.Equal("SoundOff", home.SoundImage.sprite.name);
        home.ButtonSoundOnClick();
        Assert.Equal(0, PlayerPrefs.GetInt("IsSoundOn"));
        Assert.Equal("SoundOn", home.SoundImage.sprite.name);
    }

    [Fact]
    public void Home_EscapeClosesSettingsFirstThenTogglesQuit()
    {
        HomeControl home = MenuScene.Home();
        EngineHost.Frame();
        home.ShowDialogSetting();
        EngineHost.Run(1f);
        Assert.True(home.DialogSetting.activeSelf);
        // The first Escape closes settings, scaling its panel to 0 without opening quit; the
        // second opens quit and the third closes it.
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Run(0.6f);
        Assert.False(home.DialogSetting.activeSelf);
        Assert.Equal(0f, home.DialogSetting.transform.GetChild(0).localScale.x);
        Assert.False(home.DialogQuit.activeSelf);
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Run(0.9f);
        Assert.True(home.DialogQuit.activeSelf);
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Run(0.6f);
        Assert.False(home.DialogQuit.activeSelf);
        NoErrors();
    }

    [Fact]
    public void Home_AchievementsSignInThenLeaderboard_ShopAndQuit()
    {
        HomeControl home = MenuScene.Home();
        EngineHost.Frame();
        Assert.False(PlayGamesPlatform.Instance.IsAuthenticated());
        // Achievements sign in first and then show the leaderboard UI with a null id.
        home.LoadAchievement();
        Assert.True(PlayGamesPlatform.Instance.IsAuthenticated());
        Assert.Equal(new string[] { null }, PlayGamesPlatform.Instance.LeaderboardUIShown);
        home.QuitGame();
        Assert.True(EngineHost.QuitRequested);
        home.LoadShop();
        EngineHost.Frame();
        Assert.Equal("Shop", MenuScene.Active);
        NoErrors();
    }

    [Fact]
    public void Map_SwipesStayWithinOneToMaxMap()
    {
        GameData.SetMapCurrent(4);
        MapControl map = MenuScene.Map();
        // Map 4 places the world map at -4200, the negative of its world position.
        Assert.Equal(-4200, map.WorldMap.anchoredPosition.x);
        EngineHost.Frame();
        // Swiping left at the last map keeps it there, and a 300-pixel drag is too short to change
        // map.
        MenuScene.Swipe(1500, 500);
        MenuScene.Swipe(500, 800);
        Assert.Equal(4, GameData.GetMapCurrent());
        MenuScene.Swipe(500, 1500);
        Assert.Equal(3, GameData.GetMapCurrent());
        // Three steps back from map 3 stop at map 1.
        map.BackMap(false);
        map.BackMap(false);
        map.BackMap(false);
        Assert.Equal(1, GameData.GetMapCurrent());
        NoErrors();
    }

    [Fact]
    public void Map_CheckpointOffersContinueAtHundredPerDeath()
    {
        // Suffix 10 is world 2, level 3 (3 + 7); three deaths price the continue at 300 coins.
        PlayerPrefs.SetInt("IndexCheckPoint10", 2);
        PlayerPrefs.SetInt("DieNumber10", 3);
        MapControl map = MenuScene.Map();
        EngineHost.Frame();
        map.ChooseLevel(2, 3, "2-3");
        Assert.True(map.PanelContinueGame.activeSelf);
        Assert.Equal("Do You Want Use 300 Coin\nTo Play Continue Level ?", map.TitlePanelContinueGame.text);
        map.PlayGameContinue();
        EngineHost.Frame();
        // The balance is 200 after paying; the continue flag is saved and the level is loaded
        // through "Loading".
        Assert.Equal(200, PlayerPrefs.GetInt("coin_data"));
        Assert.Equal(1, PlayerPrefs.GetInt("PlayGameContinue10"));
        Assert.Equal((2, 3, "2-3"), (GameData.GetMapCurrent(), GameData.GetLevelCurrent(), GameData.LevelNext));
        Assert.Equal("Loading", MenuScene.Active);
        NoErrors();
    }

    [Fact]
    public void Map_SubLevelCheckpointContinueNeedsCoins()
    {
        // A checkpoint in the sub-level with no deaths prices the continue at 100, more than the
        // 50 coins held.
        PlayerPrefs.SetInt("IsCheckPointInSubLevel10", 1);
        PlayerPrefs.SetInt("coin_data", 50);
        MapControl map = MenuScene.Map();
        EngineHost.Frame();
        map.ChooseLevel(2, 3, "2-3");
        Assert.Equal("Do You Want Use 100 Coin\nTo Play Continue Level ?", map.TitlePanelContinueGame.text);
        map.PlayGameContinue();
        // The short-of-coins message is up at 1.4 s and gone by 1.6 s; the coins and the continue
        // flag stay unchanged.
        EngineHost.Run(1.4f);
        Assert.True(map.Message.activeSelf);
        EngineHost.Run(0.2f);
        Assert.False(map.Message.activeSelf);
        Assert.Equal(50, PlayerPrefs.GetInt("coin_data"));
        Assert.Equal(0, PlayerPrefs.GetInt("PlayGameContinue10"));
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Frame();
        Assert.False(map.PanelContinueGame.activeSelf);
        // With the shop open, Escape loads no scene.
        map.Shop.SetActive(true);
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Frame();
        Assert.Equal("", MenuScene.Active);
        map.PlayGameNoContinue();
        EngineHost.Frame();
        // Declining the continue clears the sub-level checkpoint and still loads the level.
        Assert.Equal(0, PlayerPrefs.GetInt("IsCheckPointInSubLevel10"));
        Assert.Equal("Loading", MenuScene.Active);
        NoErrors();
    }

    [Fact]
    public void LevelInfo_LockedButtonsAndStarCondition()
    {
        // Map 1 holds 3 + 2 = 5 stars and map 2 holds 6, against a condition of 6 for both 2-1 and
        // 3-1.
        PlayerPrefs.SetInt("StarLevel1_1", 3);
        PlayerPrefs.SetInt("StarLevel1_2", 2);
        PlayerPrefs.SetInt("StarLevel2_1", 3);
        PlayerPrefs.SetInt("StarLevel2_2", 3);
        PlayerPrefs.SetInt("StarLevel3_1", 5);
        PlayerPrefs.SetInt("Level3_2", 1);
        MenuScene.Map();
        LevelInfo locked = MenuScene.Level(1, 2), fewStars = MenuScene.Level(2, 1, 6), enoughStars = MenuScene.Level(3, 1, 6);
        EngineHost.Frame();
        Assert.True(locked.LockImage.activeSelf);
        // Level 1-2 shows no stars while locked, though 2 are saved for it.
        Assert.All(locked.StarImg, s => Assert.False(s.activeSelf));
        Assert.True(fewStars.LockImage.activeSelf);
        Assert.False(GameData.IsUnlockLevel(2, 1));
        Assert.False(enoughStars.LockImage.activeSelf);
        Assert.True(GameData.IsUnlockLevel(3, 1));
        // Level 3-1 has 5 saved stars and shows all three star images.
        Assert.All(enoughStars.StarImg, s => Assert.True(s.activeSelf));
        Assert.False(enoughStars.GetComponent<Animator>().enabled);
        locked.LoadLevel();
        // Loading a locked level changes no scene.
        fewStars.LoadLevel();
        EngineHost.Frame();
        Assert.Equal("", MenuScene.Active);
        NoErrors();
    }

    [Fact]
    public void Select_InitUnlocksCharacterZero()
    {
        GameData.Init();
        SelectCharacterManager select = MenuScene.Select(out var c);
        select.ViewChar(0);
        Assert.True(c[0]._GroupUpgrade.activeSelf);
        // Init unlocks character 0, so viewing it shows its upgrades and no unlock popup.
        Assert.False(c[0]._PopupUnlock.activeSelf);
    }

    [Fact]
    public void Select_PopupsByStarsAndBoughtFlag()
    {
        PlayerPrefs.SetInt("StarLevel1_1", 2);
        PlayerPrefs.SetInt("UnlockCharacter2", 1);
        GameData.Init();
        SelectCharacterManager select = MenuScene.Select(out var c);
        EngineHost.Frame();
        Assert.True(c[2]._BtLock.activeSelf);
        // Character 1 needs 3 stars and 2 are held, so the lock popup shows; a third star turns it
        // into the unlock popup.
        select.ViewChar(1);
        Assert.True(c[1]._PopupLock.activeSelf);
        select.ViewChar(2);
        // The bought flag lets character 2 show its upgrades, and viewing it hides character 0's.
        Assert.True(c[2]._GroupUpgrade.activeSelf);
        Assert.False(c[0]._GroupUpgrade.activeSelf);
        GameData.SetStarLevel(1, 2, 1);
        select.ViewChar(1);
        Assert.True(c[1]._PopupUnlock.activeSelf);
        NoErrors();
    }

    [Fact]
    public void Select_CoinChecksForUnlockAndUpgrades()
    {
        PlayerPrefs.SetInt("StarLevel1_1", 3);
        PlayerPrefs.SetInt("Character0_IndexUpgradeItem3", 4);
        PlayerPrefs.SetInt("Character0_IndexUpgradeItem4", 5);
        PlayerPrefs.SetInt("coin_data", 100);
        GameData.Init();
        SelectCharacterManager select = MenuScene.Select(out var c);
        EngineHost.Frame();
        // Item 4 at index 5 is maxed: its button is hidden and its bar is full.
        Assert.False(c[0]._ButtonUpgrade[4].gameObject.activeSelf);
        Assert.Equal(1f, c[0]._ItemsBarProcess[4].fillAmount, 3);
        Assert.Equal("500", c[0]._ButtonUpgrade[3].GetComponentInChildren<Text>().text);
        // With 100 coins, both the 300-coin unlock and the 500-coin upgrade fail: the toast shows
        // and nothing changes.
        select.UnlockCharacter(1);
        select.OnButtonUpgradeClickEvent(3);
        Assert.True(select._ToaskMoney.activeSelf);
        Assert.True(c[1]._BtLock.activeSelf);
        Assert.Equal(4, GameData.GetIndexUpgradeItem(0, 3));
        EngineHost.Run(1.1f);
        Assert.False(select._ToaskMoney.activeSelf);
        GameData.SaveCoin(600);
        select.OnButtonUpgradeClickEvent(3);
        select.OnButtonUpgradeClickEvent(2);
        // 600 - 500 for item 3 - 100 for item 2 leaves 0; item 3 is now maxed at value 30.
        Assert.Equal(0, PlayerPrefs.GetInt("coin_data"));
        Assert.Equal(30, GameData.GetValueUpgradeItem(0, 3));
        Assert.False(c[0]._ButtonUpgrade[3].gameObject.activeSelf);
        // Item 2 at index 1 fills a fifth of its bar, and its next price reads 200.
        Assert.Equal(0.2f, c[0]._ItemsBarProcess[2].fillAmount, 3);
        Assert.Equal("200", c[0]._ButtonUpgrade[2].GetComponentInChildren<Text>().text);
        NoErrors();
    }
}
