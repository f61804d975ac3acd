/*
 * Tests checkpoints, sub-maps and loading doors inside levels that LevelScene builds, with time
 * advanced by EngineHost. Each test builds a level, runs it briefly, and triggers a zone with
 * Scene.Enter and the hero's body. It then advances time with EngineHost.Run and checks the
 * results through PlayerPrefs, the Effect pool, the camera's numeric boundaries and the hero's
 * position. The saved PlayerPrefs keys end in the level number, such as IndexCheckPoint3 for level
 * 3. Each test ends with NoErrors.
 */
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using MoreMountains.CorgiEngine;
using PathologicalGames;
using UnityEngine;
using Xunit;

public class CheckpointTests : EngineTest
{
    [Fact]
    public void CheckpointSavesItsIndexOnceAndTheEndWins()
    {
        // Level 3 is built so the saved checkpoint key below ends in 3.
        LevelScene.Build(world: 1, level: 3);
        EngineHost.Run(0.1f);
        // Index 1 is used as a middle checkpoint; index 2 is entered later and wins the level, as
        // in FinishTests.
        CheckPoint cp = LevelScene.Level._checkpoints[1];
        Scene.Enter(cp, LevelScene.HeroBody);
        Assert.Equal(1, PlayerPrefs.GetInt("IndexCheckPoint3"));
        // The disabled trigger collider is what keeps this checkpoint from saving a second time.
        Assert.False(cp.GetComponent<Collider2D>().enabled);
        // Entering slows time to 0.1 and moves the SavePointTut panel to the origin. After 3.1
        // more seconds of Run, the scale is back to 1, the panel is at y 1000 and
        // IsShowTutCheckPoint is stored as 1.
        Assert.Equal(0.1f, Time.timeScale);
        RectTransform tut = GameObject.Find("SavePointTut").GetComponent<RectTransform>();
        Assert.Equal(Vector2.zero, tut.anchoredPosition);
        // The pass effect is found among the active children of the Effect pool's transform by its
        // name prefix.
        Assert.Contains(PoolManager.Pools["Effect"].transform.Cast<Transform>(), t => t.name.StartsWith("PassCheckPoint") && t.gameObject.activeSelf);
        EngineHost.Run(3.1f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1000f, tut.anchoredPosition.y);
        Assert.Equal(1, PlayerPrefs.GetInt("IsShowTutCheckPoint"));

        Scene.Enter(LevelScene.Level._checkpoints[2], LevelScene.HeroBody);
        EngineHost.Run(1.5f);
        Assert.Equal(GameManager.GameState.Win, Play.Game.state);
        // Winning sets the level's saved checkpoint index back to 0.
        Assert.Equal(0, PlayerPrefs.GetInt("IndexCheckPoint3"));
        NoErrors();
    }

    [Fact]
    public void LoadSubMapMovesBoundsAndHeroSpawnsOnceAndOpensTheExit()
    {
        LevelScene.Build();
        EngineHost.Run(0.1f);
        Transform[] marks = Enumerable.Range(0, 5).Select(i => Scene.Obj("Mark" + i).transform).ToArray();
        // Each row is an x, y pair for Mark0 to Mark4. Mark0 and Mark1 give left 300 and right 340
        // from x, and Mark2 and Mark3 give top 20 and bottom -5 from y. Mark4 at (310, 3) is where
        // the hero must land.
        float[,] at = { { 300, 0 }, { 340, 0 }, { 0, 20 }, { 0, -5 }, { 310, 3 } };
        for (int i = 0; i < 5; i++)
        {
            marks[i].position = new Vector3(at[i, 0], at[i, 1], 0);
        }
        // The arrow must stay hidden until every enemy of the sub-map has died, and BlockExit must
        // then be hidden.
        GameObject arrow = Scene.Obj("ArrowOut", null, null, false);
        GameObject block = Scene.Obj("BlockExit");
        LoadSubMap sub = Scene.Make<LoadSubMap>("SubMap", s =>
        {
            s.BoundLeft = marks[0];
            s.BoundRight = marks[1];
            s.BoundTop = marks[2];
            s.BoundBottom = marks[3];
            s.PlayerPosNew = marks[4];
            s.ArrowOut = arrow;
            s.BlockExit = block;
            s.SubmapConfig = LevelScene.Json("[{'name':'Enemy','type':1,'pos_x':320,'pos_y':0},{'name':'Enemy','type':1,'pos_x':330,'pos_y':0}]");
        });
        // The first entry starts the fade; once it has gone after 1.5 s, the camera bounds and the
        // hero's position are checked.
        Scene.Enter(sub, LevelScene.HeroBody);
        Assert.True(LevelScene.Fade.activeSelf);
        EngineHost.Run(1.5f);
        Assert.False(LevelScene.Fade.activeSelf);
        ProCamera2DNumericBoundaries b = Play.Camera.GetComponent<ProCamera2DNumericBoundaries>();
        Assert.Equal(new[] { 300f, 340f, 20f, -5f }, new[] { b.LeftBoundary, b.RightBoundary, b.TopBoundary, b.BottomBoundary });
        Assert.Equal(marks[4].position, Play.Hero.transform.position);
        // A second entry must not spawn the enemies twice: exactly the two configured at x 320 and
        // 330 may belong to this sub-map.
        Scene.Enter(sub, LevelScene.HeroBody);
        EngineHost.Run(1.5f);
        EnemyAINew[] spawned = Object.FindObjectsOfType<EnemyAINew>().Where(e => e.SubMapParent == sub).ToArray();
        Assert.Equal(new[] { 320f, 330f }, spawned.Select(e => e.transform.position.x).OrderBy(x => x));
        // Killing one of the two enemies leaves the arrow hidden; killing the last one shows it
        // and hides the block.
        spawned[0].EnemyDie();
        Assert.False(arrow.activeSelf);
        spawned[1].EnemyDie();
        Assert.True(arrow.activeSelf);
        Assert.False(block.activeSelf);
        NoErrors();
    }

    [Fact]
    public void LoadAsynMapSwapsToTheSubLevelAndTheNextStartLoadsIt()
    {
        LevelScene.Build();
        EngineHost.Run(0.1f);
        GameObject map = LevelScene.Level.gameObject;
        // The door is made a child of the level map, so the test can see it leave that parent on
        // entry, before the map is destroyed.
        LoadAsynMap door = Scene.Make<LoadAsynMap>("Door", d => d._MapCurrent = map, map.transform);
        // A saved checkpoint for level 1 is set first so the test can see the door clear it to 0.
        PlayerPrefs.SetInt("IndexCheckPoint1", 1);
        Scene.Enter(door, LevelScene.HeroBody);
        Assert.Null(door.transform.parent);
        Assert.Equal(0, PlayerPrefs.GetInt("IndexCheckPoint1"));
        Assert.True(LevelScene.Fade.activeSelf);
        EngineHost.Run(3f);
        // The engine's overloaded == is true for destroyed objects; Assert.Null checks only the
        // reference and would fail here.
        Assert.True(map == null);
        Assert.True(door == null);
        Assert.False(LevelScene.Fade.activeSelf);
        Assert.True(LevelScene.Level.IsSubLevel);
        Assert.Equal(new Vector3(500, 2, 0), Play.Hero.transform.position);
        Assert.Equal(1, PlayerPrefs.GetInt("IsCheckPointInSubLevel1"));

        // After Restart, the sub-level and the hero's spawn at (500, 2, 0) must come back,
        // matching the stored IsCheckPointInSubLevel1 flag.
        LevelScene.Restart();
        Assert.True(LevelScene.Level.IsSubLevel);
        Assert.Equal(new Vector3(500, 2, 0), Play.Hero.transform.position);
        NoErrors();
    }
}
