/*
 * Checks what a level start does after LevelScene.Build and a short EngineHost.Run. The tests
 * cover the hero, the map, the camera bounds, the control buttons, the title and fade, and which
 * configured objects spawn at once or wait to be revealed. They also check how LevelType changes
 * movement and controls, and how PlayerPrefs progress is reset on a new run or restored once on a
 * continued run. EngineHost.Reset separates several builds inside one test.
 */
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using MoreMountains.CorgiEngine;
using UnityEngine;
using Xunit;

public class LevelStartTests : EngineTest
{
    static bool[] ControlsShown()
    {
        // Active flags of the six Control children in order, so a case can be compared as one
        // array.
        return Enumerable.Range(0, 6).Select(i => LevelScene.Controls.GetChild(i).gameObject.activeSelf).ToArray();
    }

    [Fact]
    public void LevelStartLoadsMapHeroBoundsConfigsAndTitle()
    {
        // World 2, level 3 gives index 3 + 7 = 10; hero 1 yields the clone name Hero1(Clone).
        LevelScene.Build(world: 2, level: 3, hero: 1);
        EngineHost.Run(0.1f);
        LevelManager lm = LevelScene.Level;
        Assert.Equal("Hero1(Clone)", Play.Hero.name);
        Assert.Equal("Map(Clone)", lm.name);
        Assert.Equal(10, Play.Game.IndexLevel);
        // Checkpoint 0 sits at x 0, and the hero starts 2 units above it.
        Assert.Equal(new Vector3(0, 2, 0), Play.Hero.transform.position);
        ProCamera2DNumericBoundaries b = Play.Camera.GetComponent<ProCamera2DNumericBoundaries>();
        Assert.Equal(new[] { -10f, 200f, 10f, -10f }, new[] { b.LeftBoundary, b.RightBoundary, b.TopBoundary, b.BottomBoundary });
        // A default level shows the first five controls and hides the sixth.
        Assert.Equal(new[] { true, true, true, true, true, false }, ControlsShown());
        Assert.Equal("World 2-3", LevelScene.Title.text);
        Assert.True(LevelScene.Fade.activeSelf);
        // The enemy at 5 and the coin at 12 show at once; the key enemy at 30 waits inactive in
        // listdata.
        Assert.Equal(new[] { 5f, 12f }, lm.listshow.Select(g => g.transform.position.x));
        GameObject waiting = Assert.Single(lm.listdata);
        Assert.False(waiting.activeSelf);
        Assert.True(waiting.GetComponent<EnemyAINew>().IsContainKey);
        Assert.Equal("MO1Enemy", lm.listshow[0].name.Substring(0, 8));
        // After 1.7 s in all, the fade is off and the title panel has moved up to y 1000.
        EngineHost.Run(1.6f);
        Assert.False(LevelScene.Fade.activeSelf);
        Assert.Equal(1000f, LevelScene.Title.transform.parent.GetComponent<RectTransform>().anchoredPosition.y);
        NoErrors();
    }

    [Fact]
    public void RevealDistancesAre20AheadAnd15AboveForPortrait()
    {
        // Adds enemies at 45 and 50, so listdata holds those at 30, 45 and 50, and index 2 is the
        // one at 50.
        LevelScene.Build(enemies: LevelScene.Enemies.Replace("}]", "},{'name':'Enemy','type':1,'pos_x':45,'pos_y':0,'isKey':false},{'name':'Enemy','type':1,'pos_x':50,'pos_y':0,'isKey':false}]"));
        EngineHost.Run(0.1f);
        GameObject far = LevelScene.Level.listdata[0], last = LevelScene.Level.listdata[2];
        Play.Hero.transform.position = new Vector3(9.9f, 2, 0);
        EngineHost.Frames(2);
        Assert.False(far.activeSelf);
        // 30 - 10.1 = 19.9 is within 20 ahead, while 30 - 9.9 = 20.1 was not.
        Play.Hero.transform.position = new Vector3(10.1f, 2, 0);
        EngineHost.Frame();
        Assert.True(far.activeSelf);
        Play.Hero.transform.position = new Vector3(46, 2, 0);
        EngineHost.Frames(2);
        Assert.True(last.activeSelf);

        EngineHost.Reset();
        string items = "[{'name':'CoinPool','pos_x':3,'pos_y':16},{'name':'CoinPool','pos_x':0,'pos_y':18}]";
        // With enemies null, only coins spawn; portrait mode reveals by height instead of distance
        // ahead.
        LevelScene.Build(enemies: null, items: items, set: m => m.LevelRotate = LevelRotate.Portrait);
        EngineHost.Run(0.1f);
        // From the start height 2: the coin at 16 is 14 above and shows, the one at 18 is 16 above
        // and waits.
        Assert.Equal(new[] { 16f }, LevelScene.Level.listshow.Select(g => g.transform.position.y));
        // At height 3.1 the coin at 18 is 14.9 above, within 15, so both coins are shown.
        Play.Hero.transform.position = new Vector3(0, 3.1f, 0);
        EngineHost.Frame();
        Assert.Equal(2, LevelScene.Level.listshow.Count);
        NoErrors();
    }

    [Fact]
    public void LevelTypeSetsMovementControlsAndConfigFormat()
    {
        (LevelType type, string enemies, bool[] shown, string spawned)[] cases =
        {
            (LevelType.Swim, LevelScene.Swim, new[] { true, true, true, false, false, true }, "CoinPool Fish1"),
            (LevelType.Fly, LevelScene.Fly, new[] { true, true, true, false, false, true }, "Balloon CoinPool"),
            (LevelType.AutoRun, LevelScene.Enemies, new[] { false, false, false, false, true, false }, "CoinPool"),
        };
        foreach (var c in cases)
        {
            EngineHost.Reset();
            LevelScene.Build(c.type, c.enemies);
            // The slow config gives swim and fly a speed of 3, to set against AutoRun's 6.
            PlayerConfig slow = ScriptableObject.CreateInstance<PlayerConfig>();
            slow.speedMove = 3;
            Play.Hero._MovementSwimConfig = Play.Hero._MovementFlyConfig = slow;
            EngineHost.Run(0.1f);
            MainCharacter hero = Play.Hero;
            Assert.Equal(c.shown, ControlsShown());
            Assert.Equal(c.type == LevelType.Swim, hero.BehaviorState.Swimming);
            Assert.Equal(c.type == LevelType.Fly, hero.BehaviorState.Flying);
            Assert.Equal(c.type == LevelType.AutoRun ? 6 : 3, hero.BehaviorParameters.MovementSpeed);
            Assert.Equal(c.type == LevelType.AutoRun, hero.GetComponent<CharacterMelee>().enabled);
            // Spawned and waiting objects together; each name loses its last three characters
            // before sorting. AutoRun spawns no enemy even with the default enemy config.
            Assert.Equal(c.spawned, string.Join(" ", LevelScene.Level.listshow.Concat(LevelScene.Level.listdata).Select(g => g.name.Substring(0, g.name.Length - 3)).OrderBy(n => n)));
        }
        // The loop ends on the AutoRun case, whose hero has not moved before the countdown.
        Assert.Equal(0, Play.Hero.transform.position.x);
        EngineHost.Run(0.5f);
        // After a first 0.5 s, the title steps through these texts every 0.5 s; after one more
        // second the hero has run past x 2.
        string[] countdown = { "3", "2", "1", "Run..." };
        foreach (string s in countdown)
        {
            EngineHost.Run(0.5f);
            Assert.Equal(s, LevelScene.Title.text);
        }
        EngineHost.Run(1f);
        Assert.True(Play.Hero.transform.position.x > 2);
        NoErrors();
    }

    [Fact]
    public void NewRunResetsCheckpointAndStarsContinuedRunKeepsThemOnce()
    {
        // The suffix 1 is the level index for world 1, level 1.
        PlayerPrefs.SetInt("IndexCheckPoint1", 1);
        PlayerPrefs.SetInt("StarCurrent1", 2);
        PlayerPrefs.SetInt("DieNumber1", 3);
        LevelScene.Build();
        EngineHost.Run(0.1f);
        // Without the continue flag, the saved checkpoint, stars and deaths are all cleared to 0.
        Assert.Equal(new Vector3(0, 2, 0), Play.Hero.transform.position);
        Assert.Equal(new[] { 0, 0, 0 }, new[] { "IndexCheckPoint1", "StarCurrent1", "DieNumber1" }.Select(k => PlayerPrefs.GetInt(k)));
        Assert.Equal(0, Play.Game.starCount);

        PlayerPrefs.SetInt("IndexCheckPoint1", 1);
        PlayerPrefs.SetInt("StarCurrent1", 1);
        // The continue flag makes the next start resume from the saved checkpoint and stars.
        PlayerPrefs.SetInt("PlayGameContinue1", 1);
        LevelScene.Restart();
        // Checkpoint 1 is at x 40; the star key at 10 is gone, and the left bound moves to 40 - 3
        // = 37 both on the camera and on the BoundLeft object.
        Assert.Equal(new Vector3(40, 2, 0), Play.Hero.transform.position);
        Assert.Equal(1, Play.Game.starCount);
        Assert.Equal(new[] { 20f, 30f }, Object.FindObjectsOfType<StarKey>().Select(s => s.transform.position.x).OrderBy(x => x));
        Assert.Equal(37f, Play.Camera.GetComponent<ProCamera2DNumericBoundaries>().LeftBoundary);
        Assert.Equal(37f, GameObject.Find("BoundLeft").transform.position.x);
        // Every configured enemy and item lies behind x 40, so nothing spawns or waits.
        Assert.Empty(LevelScene.Level.listdata);
        Assert.Empty(LevelScene.Level.listshow);
        // The flag is cleared once used, so the following restart starts fresh again.
        Assert.Equal(0, PlayerPrefs.GetInt("PlayGameContinue1"));

        LevelScene.Restart();
        Assert.Equal(new Vector3(0, 2, 0), Play.Hero.transform.position);
        Assert.Equal(0, Play.Game.starCount);
        NoErrors();
    }
}
