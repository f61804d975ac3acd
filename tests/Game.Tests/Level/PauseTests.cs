/*
 * Checks the pause and shop panels in a built level. It covers the Escape key, the pause, continue
 * and shop calls, the order in which Escape closes panels, and that no pause opens once the level
 * is lost. Escape presses the key and then runs one frame so the game reads it.
 */
using MoreMountains.CorgiEngine;
using UnityEngine;
using Xunit;

public class PauseTests : EngineTest
{
    static void Escape()
    {
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Frame();
    }

    [Fact]
    public void EscapePausesAndContinues()
    {
        LevelScene.Build();
        EngineHost.Run(0.1f);
        Escape();
        Assert.True(Play.Ui.GuiPause.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(GameManager.GameState.Pause, Play.Game.state);
        Assert.True(Play.Game.IsPause);
        Assert.False(Play.Game.CanMove);
        Escape();
        Assert.False(Play.Ui.GuiPause.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(GameManager.GameState.Play, Play.Game.state);
        Assert.True(Play.Game.CanMove);
        NoErrors();
    }

    [Fact]
    public void PauseAndShopButtonsAndEscapeOrderShopThenPauseNeverOverAFinishPanel()
    {
        LevelScene.Build();
        EngineHost.Run(0.1f);
        Play.Game.PauseScreen(true);
        // Calling for the shop while paused does not open it.
        Play.Game.OnShowShopInMap();
        Assert.False(Play.Ui.GuiShop.activeSelf);
        Play.Game.ContinueScreen(true);
        Assert.False(Play.Ui.GuiPause.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Play.Game.OnShowShopInMap();
        // The shop stops hero movement but leaves time running.
        Assert.True(Play.Ui.GuiShop.activeSelf);
        Assert.False(Play.Game.CanMove);
        Assert.Equal(1f, Time.timeScale);
        Play.Game.PauseScreen(true);
        // With the shop and a pause both requested, Escape closes the shop and leaves the pause
        // panel shown.
        Escape();
        Assert.False(Play.Ui.GuiShop.activeSelf);
        Assert.True(Play.Ui.GuiPause.activeSelf);
        Escape();
        Assert.False(Play.Ui.GuiPause.activeSelf);
        Play.Game.OnShowShopInMap();
        Play.Game.OnCloseShopInMap(true);
        Assert.False(Play.Ui.GuiShop.activeSelf);
        Assert.True(Play.Game.CanMove);

        // After the death and 2 s, neither Escape nor PauseScreen shows the pause panel, and the
        // state stays Lose.
        Play.Hero.Kill();
        EngineHost.Run(2f);
        Escape();
        Assert.False(Play.Ui.GuiPause.activeSelf);
        Play.Game.PauseScreen(true);
        Assert.Equal(GameManager.GameState.Lose, Play.Game.state);
        // Going to Home restores the time scale to 1.
        Play.Game.OnButtonMainClick();
        EngineHost.Frame();
        Assert.Equal("Home", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
        NoErrors();
    }
}
