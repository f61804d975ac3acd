/*
 * Checks trap timing by advancing EngineHost time and reading positions and rotations with small
 * tolerances. Y allows ±0.1 on height, and Z compares angles on the circle within ±3°. Between
 * checks, time is advanced in blocks, so each assertion marks a point on the trap's schedule.
 */
using PathologicalGames;
using UnityEngine;
using Xunit;

namespace PlayTests;

public class TrapTests : EngineTest
{
    static void Y(Component c, float y)
    {
        Assert.InRange(c.transform.position.y, y - 0.1f, y + 0.1f);
    }

    static void Z(Transform t, float z)
    {
        // Wraps the difference into [-180, 180) before checking it, which also absorbs C#'s
        // negative %. For example, eulerAngles.z 330 against a target of -30 gives (360 % 360 +
        // 540) % 360 - 180 = 0.
        Assert.InRange(((t.rotation.eulerAngles.z - z) % 360 + 540) % 360 - 180, -3f, 3f);
    }

    [Fact]
    public void SawRisesAndFallsBetweenWaypointsWithPauses()
    {
        // With waypoints at y 0 and 3, the checks show a pause at the bottom for the first second,
        // mid-height at 2 s, the top at 3.5 s, mid-height again at 4.5 s and the bottom at 5.6 s.
        TrapSaw saw = Scene.Make<TrapSaw>("Saw", s => s.localWaypoints = new[] { Vector3.zero, new Vector3(0, 3, 0) });
        EngineHost.Run(1f);
        Y(saw, 0);
        EngineHost.Run(1f);
        Y(saw, 1.5f);
        EngineHost.Run(1.5f);
        Y(saw, 3);
        EngineHost.Run(1f);
        Y(saw, 1.5f);
        EngineHost.Run(1.1f);
        Y(saw, 0);
        NoErrors();
    }

    [Fact]
    public void SpinSwingAndBulletTraps()
    {
        // The fixed seed makes the free saw's randomly chosen duration repeat from run to run; the
        // test accepts 2 or 3.
        Random.InitState(1);
        Kit.Start();
        TrapSaw2 spin = Scene.Make<TrapSaw2>("Saw2", s =>
        {
            s.ConstDuration = true;
            s.duration = 4;
            s.Target = Scene.Obj("Blade").transform;
        });
        TrapSaw2 free = Scene.Make<TrapSaw2>("Saw2b", s => s.Target = Scene.Obj("Blade2").transform);
        TrapLuaxoay swing = Scene.Make<TrapLuaxoay>("Swing", s =>
        {
            s.angle = 30;
            s.duration = 1;
        });
        GameObject ball = Kit.Prefab("Enemy", "Ball", null, typeof(Rigidbody2D));
        // The gun at x 3 fires copies of the pooled Ball prefab.
        Scene.Make<TrapBullet>("Gun", g => g.Bullet = ball.transform).transform.position = new Vector3(3, 0, 0);
        EngineHost.Run(1.02f);
        Z(spin.Target, 90);
        Z(swing.transform, -30);
        Assert.Contains(free.duration, new[] { 2f, 3f });
        // The first copy from the pool is named "Ball001".
        Transform shot = GameObject.Find("Ball001").transform;
        Assert.Equal(new Vector3(3, 0, 0), shot.position);
        Assert.InRange(shot.GetComponent<Rigidbody2D>().velocity.y, 11f, 12f);
        EngineHost.Run(1f);
        Z(swing.transform, 30);
        // No second ball 2.02 s in, while one exists by 5.02 s.
        Assert.Null(GameObject.Find("Ball002"));
        EngineHost.Run(3f);
        Z(spin.Target, 90);
        Z(swing.transform, -30);
        Assert.NotNull(GameObject.Find("Ball002"));
        GameObject smoke = Scene.Prefab("Smoke", null, typeof(SmokeBullet3));
        // Build creates no "Boss3Bullet" pool, so the test makes one for the smoke prefab.
        Scene.Pool("Boss3Bullet", smoke);
        Transform puff = Kit.Spawn("Boss3Bullet", "Smoke", 1);
        puff.SendMessage("DespawnSmoke");
        // DespawnSmoke both deactivates the object and returns it to the pool.
        Assert.False(puff.gameObject.activeSelf || PoolManager.Pools["Boss3Bullet"].IsSpawned(puff));
        NoErrors();
    }
}
