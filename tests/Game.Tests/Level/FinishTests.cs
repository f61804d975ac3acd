/*
 * Tests what happens when a level ends: a win by reaching the last checkpoint, a loss by killing
 * the hero, and the buttons of the win and lose panels. Finish builds a level, enters checkpoint
 * index 2 and runs 1.5 s before a test reads the result. Coins, stars and unlocks are read back
 * through GameData, and posted scores through PlayGamesPlatform.Instance.Scores. Loaded steps one
 * frame and returns the active scene's name, and a test calls it after each button that should
 * change the scene.
 */
using System;
using GooglePlayGames;
using MoreMountains.CorgiEngine;
using Rooster;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class FinishTests : EngineTest
{
    /// <summary>
    /// Looked up on each read, so after Finish rebuilds the scene these return the new popup's
    /// components.
    /// </summary>
    static GrButtonWin Win
    {
        get { return Play.Popup.GrBtWin.GetComponent<GrButtonWin>(); }
    }

    static GrButtonLose Lose
    {
        get { return Play.Popup.GrBtLose.GetComponent<GrButtonLose>(); }
    }

    /// <summary>
    /// set changes the LevelManager during the build, as with ShowRateGame below; world and level
    /// pick which level is finished.
    /// </summary>
    static void Finish(int world = 1, int level = 1, Action<LevelManager> set = null)
    {
        LevelScene.Build(world: world, level: level, set: set);
        EngineHost.Run(0.1f);
        Scene.Enter(LevelScene.Level._checkpoints[2], LevelScene.HeroBody);
        EngineHost.Run(1.5f);
    }

    static string Loaded()
    {
        EngineHost.Frame();
        return SceneManager.GetActiveScene().name;
    }

    [Fact]
    public void DestroyedGameManagerNoLongerAnswersFinishEvents()
    {
        // The GameManager is destroyed, with a frame between, before the win and lose events are
        // posted; any error logged while they are posted fails the test.
        Play.Build();
        EngineHost.Frame();
        UnityEngine.Object.Destroy(Play.Game);
        EngineHost.Frame();
        int errors = 0;
        Application.LogCallback seen = (c, s, t) => errors += t == LogType.Error ? 1 : 0;
        Application.logMessageReceived += seen;
        EventDispatcher.Instance.PostEvent(EventID.OnLevelWin, null, null);
        EventDispatcher.Instance.PostEvent(EventID.OnLevelLose, null, null);
        // The handler is removed before asserting so that it does not count logs in later tests.
        Application.logMessageReceived -= seen;
        Assert.Equal(0, errors);
        NoErrors();
    }

    [Fact]
    public void WinningUnlocksPaysBonusKeepsStarsShowsPanelAndPostsScores()
    {
        // The local user is authenticated before the level ends; level and star scores of 1 are
        // then expected in PlayGamesPlatform.Instance.Scores.
        PlayGamesPlatform.Instance.localUser.Authenticate(null);
        Finish();
        Assert.True(GameData.IsUnlockLevel(1, 2));
        Assert.Equal(600, GameData.GetCoin());
        Assert.Equal(1, GameData.GetStarLevel(1, 1));
        Assert.True(Play.Ui.GuiFinishLevel.activeSelf);
        Assert.True(Play.Popup.GrBtWin.activeSelf);
        Assert.False(Play.Popup.GrBtLose.activeSelf);
        Assert.Equal("win1", Play.Popup.anim.AnimationState.GetCurrent(0).animation.name);
        Assert.Equal(new[] { "1/7", "0", "100" }, new[] { Win.LeveCurrent.text, Win.TextEarnCoinWin.text, Win.TextEarnCoinMission.text });
        Assert.Equal(new long[] { 1, 1 }, new[] { PlayGamesPlatform.Instance.Scores["level"], PlayGamesPlatform.Instance.Scores["star"] });
        NoErrors();
    }

    [Fact]
    public void RepeatWinPaysATenthKeepsBestStarsAndLevel7UnlocksNextWorld()
    {
        // FirstWinLevel7 and a stored best of 3 stars make this a repeat win. Only two star keys
        // are collected, so StarCurrent7 is 2 and the stored 3 must stay.
        PlayerPrefs.SetInt("FirstWinLevel7", 1);
        GameData.SetStarLevel(1, 7, 3);
        LevelScene.Build(level: 7);
        EngineHost.Run(0.1f);
        Scene.Enter(GameObject.Find("StarKey0").GetComponent<StarKey>(), LevelScene.HeroBody);
        Scene.Enter(GameObject.Find("StarKey1").GetComponent<StarKey>(), LevelScene.HeroBody);
        Assert.Equal(2, PlayerPrefs.GetInt("StarCurrent7"));
        Scene.Enter(LevelScene.Level._checkpoints[2], LevelScene.HeroBody);
        EngineHost.Run(1.5f);
        Assert.Equal(516, GameData.GetCoin());
        Assert.Equal(3, GameData.GetStarLevel(1, 7));
        // Finishing level 7 of world 1 must unlock level 1 of world 2, and the panel plays win2
        // instead of win1.
        Assert.True(GameData.IsUnlockLevel(2, 1));
        Assert.Equal("win2", Play.Popup.anim.AnimationState.GetCurrent(0).animation.name);
        NoErrors();
    }

    [Fact]
    public void DoubleCoinsByVideoOnlyWhenOneIsReady()
    {
        Finish();
        // With no video ready, DoubleCoin only shows a notice, and the coins stay at 600.
        Win.DoubleCoin();
        Assert.Equal("Not Video To Show", Win.PopupNotification.GetComponent<PopupNotification>().mess.text);
        Assert.Equal(600, GameData.GetCoin());
        // Once a video has been requested, the doubling lands after one frame: coins go from 600
        // to 700, the mission text from 100 to 200, and the button is hidden.
        AdmobManager.Instance.RequestVideo();
        Win.DoubleCoin();
        EngineHost.Frame();
        Assert.Equal(700, GameData.GetCoin());
        Assert.Equal("200", Win.TextEarnCoinMission.text);
        Assert.False(Win.BtDoubleCoin.activeSelf);
        Win.BackMap();
        Assert.Equal("SelectMap", Loaded());
        NoErrors();
    }

    [Fact]
    public void NextLevelShowsRatePopupOnceThenGoesToNextLevelWorldOrMapSelect()
    {
        // With ShowRateGame set, the first NextLevel opens the rate popup in place of the finish
        // panel. Escape then closes it and loads Loading, with level 2 and LevelNext set to Next.
        Finish(set: m => m.ShowRateGame = true);
        Win.NextLevel();
        Assert.True(Play.Ui.PopupRate.activeSelf);
        Assert.False(Play.Ui.GuiFinishLevel.activeSelf);
        GameObject popup = Play.Ui.PopupRate;
        EngineHost.PressKey(KeyCode.Escape);
        Assert.Equal("Loading", Loaded());
        Assert.False(popup.activeSelf);
        Assert.Equal(2, GameData.GetLevelCurrent());
        Assert.Equal("Next", GameData.LevelNext);

        // With the same setting a second time, NextLevel goes straight to Loading, so the popup is
        // shown only once.
        Finish(set: m => m.ShowRateGame = true);
        Win.NextLevel();
        Assert.Equal("Loading", Loaded());
        Assert.Equal(2, GameData.GetLevelCurrent());

        // Level 7 of world 1 leads to map 2, level 1; level 7 of world 4 returns to SelectMap.
        Finish(1, 7);
        Win.NextLevel();
        Assert.Equal("Loading", Loaded());
        Assert.Equal(new[] { 2, 1 }, new[] { GameData.GetMapCurrent(), GameData.GetLevelCurrent() });

        Finish(4, 7);
        Win.NextLevel();
        Assert.Equal("SelectMap", Loaded());
        NoErrors();
    }

    [Fact]
    public void LosingCountsTheDeathShowsThePanelAndRevivesWithGold()
    {
        LevelScene.Build();
        EngineHost.Run(0.1f);
        // A saved checkpoint index of 1 is set before the death, and reviving must then put the
        // hero at (40, 2, 0).
        PlayerPrefs.SetInt("IndexCheckPoint1", 1);
        Play.Hero.Kill();
        EngineHost.Run(2f);
        Assert.Equal(1, PlayerPrefs.GetInt("DieNumber1"));
        Assert.Equal(GameManager.GameState.Lose, Play.Game.state);
        Assert.True(Play.Popup.GrBtLose.activeSelf);
        Assert.False(Play.Popup.GrBtWin.activeSelf);
        Assert.Equal("lose", Play.Popup.anim.AnimationState.GetCurrent(0).animation.name);
        // On a first death both revive options show: the video button at (-65, -310) and a gold
        // price of 100.
        Assert.True(Lose.BtRelifeVideo.gameObject.activeSelf);
        Assert.Equal("100", Lose.TextRelifeGold.text);
        Assert.Equal(new Vector2(-65, -310), Lose.BtRelifeVideo.anchoredPosition);
        // The 100-coin revive leaves 400 coins and closes the panel. It returns to Play with the
        // hero alive at 50 health.
        Lose.RelifeGold();
        Assert.Equal(400, GameData.GetCoin());
        Assert.False(Play.Ui.GuiFinishLevel.activeSelf);
        Assert.Equal(GameManager.GameState.Play, Play.Game.state);
        Assert.Equal(new Vector3(40, 2, 0), Play.Hero.transform.position);
        Assert.Equal(50, Play.Hero.Health);
        Assert.False(Play.Hero.BehaviorState.IsDead);
        NoErrors();
    }

    [Fact]
    public void RevivePriceIs100PerDeathVideoReviveWaitsForAnAdAndReplayResets()
    {
        LevelScene.Build();
        EngineHost.Run(0.1f);
        // Presetting DieNumber1 to 1 makes this the second death, so the gold price reads 200. The
        // video button is hidden and the gold button is centred at x 0.
        PlayerPrefs.SetInt("DieNumber1", 1);
        GameData.SaveCoin(150);
        Play.Hero.Kill();
        EngineHost.Run(2f);
        Assert.False(Lose.BtRelifeVideo.gameObject.activeSelf);
        Assert.Equal("200", Lose.TextRelifeGold.text);
        Assert.Equal(new Vector2(0, -310), Lose.BtRelifeGold.anchoredPosition);
        // 150 coins are fewer than the 200 needed, so the revive is refused with a notice and the
        // coins are unchanged.
        Lose.RelifeGold();
        Assert.Equal("Not Enough Coin", Lose.PopupNotification.GetComponent<PopupNotification>().mess.text);
        Assert.Equal(150, GameData.GetCoin());
        // The first video revive shows a connection notice and stays in Lose; the second returns
        // to Play after one frame.
        Lose.RelifeVideo();
        Assert.Equal("Please Check Your Connection.", Lose.PopupNotification.GetComponent<PopupNotification>().mess.text);
        Assert.Equal(GameManager.GameState.Lose, Play.Game.state);
        Lose.RelifeVideo();
        EngineHost.Frame();
        Assert.Equal(GameManager.GameState.Play, Play.Game.state);

        // Replay loads Loading and sets level 1's saved checkpoint index and current stars back to
        // 0.
        PlayerPrefs.SetInt("IndexCheckPoint1", 1);
        PlayerPrefs.SetInt("StarCurrent1", 2);
        Play.Hero.Kill();
        EngineHost.Run(2f);
        Lose.Replay();
        Assert.Equal("Loading", Loaded());
        Assert.Equal(new[] { 0, 0 }, new[] { PlayerPrefs.GetInt("IndexCheckPoint1"), PlayerPrefs.GetInt("StarCurrent1") });
        NoErrors();
    }
}
