/*
 * Checks FightQuest arenas. Once the hero is far enough in, the bounds become walls and the camera
 * is clamped to them, and enemies spawn in waves at free slots under caps on count and on
 * shooters. When the last one dies, the Go image shows and the right side opens again. Arena
 * builds one fight with a fixed random seed, and Foes lists live enemies from left to right.
 */
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace PlayTests;

public class FightTests : EngineTest
{
    FightQuest fight;
    ProCamera2DNumericBoundaries bounds;
    GameObject go;

    /// <summary>
    /// Arena between the wall markers at x 0 and 20, two enemy slots at x 5 and 15; LevelManager
    /// (kept from starting: no map here) only hands enemy deaths on to the fight.
    /// </summary>
    void Arena(params int[] types)
    {
        // The fixed seed makes any random choice in the fight repeat from run to run.
        Random.InitState(7);
        Kit.Start();
        for (int i = 1; i <= 6; i++)
        {
            // Enemy types 1 to 6 are registered as MO1Enemy to MO6Enemy, matching the type numbers
            // used in Enemies.
            Kit.EnemyPrefab("MO" + i + "Enemy", i);
        }
        bounds = Play.Camera.GetComponent<ProCamera2DNumericBoundaries>();
        // Wide limits of -50 and 50 make it visible when the fight narrows them to the arena's 0
        // and 20.
        bounds.LeftBoundary = -50;
        bounds.RightBoundary = 50;
        Transform left = Scene.Obj("BoundLeft").transform, right = Scene.Obj("BoundRight").transform;
        right.position = new Vector3(20, 0, 0);
        GameObject gr = Scene.Obj("FightQuestImageGr");
        // Go starts inactive; it turning active is what marks the fight's end here.
        new GameObject("Fight", typeof(RectTransform)).AddComponent<Image>().transform.SetParent(gr.transform);
        go = new GameObject("Go", typeof(RectTransform));
        go.transform.SetParent(gr.transform);
        go.SetActive(false);
        fight = Scene.Make<FightQuest>("FightQuest", f =>
        {
            f.BoundLeft = left;
            f.BoundRight = right;
            f.PositionClones = new[] { Slot(5), Slot(15) };
            f.Enemies = types.Select(t => new EnemyConfig { type = t }).ToList();
            // Waves of 2 to 4 enemies, with at most one shooter on screen.
            f.MinEnemyShow = 2;
            f.MaxEnemyShow = 4;
            f.MaxEnemyShootInScreen = 1;
        });
        Scene.Make<LevelManager>("LevelManager", l =>
        {
            l.enabled = false;
            l.fightquest = fight;
        });
    }

    static PositionClone Slot(float x)
    {
        Transform t = Scene.Obj("Slot").transform;
        t.position = new Vector3(x, 0, 0);
        return new PositionClone { T = t };
    }

    static Health[] Foes()
    {
        // Sorting by x puts the slot at 5 first and the slot at 15 second.
        return Object.FindObjectsOfType<Health>().OrderBy(h => h.transform.position.x).ToArray();
    }

    [Fact]
    public void FightLocksWhenHeroInsideWavesAtFreeSlotsGoWhenAllDie()
    {
        Arena(1, 1, 1);
        // At x 1 no fight starts in 4 s. At x 10 it puts the left bound on StaticEnvironment and
        // clamps the camera to 0..20 within 0.1 s.
        Play.Hero.transform.position = new Vector3(1, 0, 0);
        EngineHost.Run(4f);
        Assert.Empty(Foes());
        Assert.Equal(-50, bounds.LeftBoundary);
        Play.Hero.transform.position = new Vector3(10, 0, 0);
        EngineHost.Run(0.1f);
        Assert.Equal(LayerMask.NameToLayer("StaticEnvironment"), fight.BoundLeft.gameObject.layer);
        Assert.Equal(new[] { 0f, 20f }, new[] { bounds.LeftBoundary, bounds.RightBoundary });
        // Three type-1 configs and two slots: the first wave fills both slots, and a kill frees a
        // slot that the next enemy fills within 1.3 s.
        EngineHost.Run(3.5f);
        Health[] foes = Foes();
        Assert.Equal(new[] { 5f, 15f }, foes.Select(h => h.transform.position.x));
        Kit.Kill(foes[1]);
        EngineHost.Run(1.3f);
        foes = Foes();
        Assert.Equal(new[] { 5f, 15f }, foes.Select(h => h.transform.position.x));
        Kit.Kill(foes[0]);
        Kit.Kill(foes[1]);
        // When the last two die, Go shows, the right bound returns to layer 0 and the camera's
        // right limit moves past 20.
        EngineHost.Run(1.3f);
        Assert.Empty(Foes());
        Assert.True(go.activeSelf);
        Assert.Equal(0, fight.BoundRight.gameObject.layer);
        Assert.True(bounds.RightBoundary > 20);
        NoErrors();
    }

    [Fact]
    public void ShooterCapHoldsUntilLastConfigAndFallCountsWithoutCoins()
    {
        // With configs 5, 5, 1 and a shooter cap of 1, the first wave is one MO5 plus the MO1.
        // Killing MO1 brings in the last config, the second MO5, even though that makes the
        // shooter count 2.
        Arena(5, 5, 1);
        Play.Hero.transform.position = new Vector3(10, 0, 0);
        EngineHost.Run(4f);
        Assert.Equal(new[] { "MO1Enemy", "MO5Enemy" }, Foes().Select(h => h.name.Substring(0, 8)).OrderBy(n => n));
        Assert.Equal(1, fight.CurrentEnemyShootInScreen);
        Kit.Kill(Foes().First(h => h.name.StartsWith("MO1")));
        EngineHost.Run(1.3f);
        Assert.Equal(2, fight.CurrentEnemyShootInScreen);
        int coins = Object.FindObjectsOfType<Coin>().Length;
        // Enemies touching BoundBottom drop out and count as dead for the fight and the shooter
        // count, with no coins dropped; the fight ends on the next frame.
        foreach (Health h in Foes())
        {
            Scene.Enter(h, Scene.Body("Bottom", "BoundBottom", Vector3.zero));
        }
        Assert.Empty(Foes());
        Assert.Equal(coins, Object.FindObjectsOfType<Coin>().Length);
        Assert.Equal(0, fight.CurrentEnemyShootInScreen);
        EngineHost.Frame();
        Assert.True(go.activeSelf);
        NoErrors();
    }

    // A wave larger than the configs left, than the two slots, or than the shooter cap of one
    // spawns what it can; each kill brings one more until the fight is over.
    [Theory]
    [InlineData(new[] { 1 }, 2, 1)]
    [InlineData(new[] { 1, 1, 1 }, 3, 2)]
    [InlineData(new[] { 5, 5, 5 }, 2, 1)]
    public void WaveStopsAtConfigsSlotsAndShooterCapAndKillsBringTheRest(int[] types, int wave, int shown)
    {
        // Rows: {1} with a wave of 2 shows 1 because only one config exists; {1,1,1} with 3 shows
        // 2, the slot count; {5,5,5} with 2 shows 1, the shooter cap.
        Arena(types);
        fight.MinEnemyShow = wave;
        fight.MaxEnemyShow = wave + 2;
        Play.Hero.transform.position = new Vector3(10, 0, 0);
        EngineHost.Run(4f);
        Assert.Equal(shown, Foes().Length);
        // One kill per config, each followed by 1.3 s for a replacement, clears every enemy the
        // fight holds.
        foreach (int _ in types)
        {
            Kit.Kill(Foes()[0]);
            EngineHost.Run(1.3f);
        }
        Assert.Empty(Foes());
        Assert.True(go.activeSelf);
        NoErrors();
    }
}
