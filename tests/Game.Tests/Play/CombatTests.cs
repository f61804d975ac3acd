/*
 * Checks the hero's combat: melee and jump-kick hits from animation events and controller state,
 * bullets from the Item pool with a fire-rate gap and a limited lifetime, and enemy death with a
 * coin drop and a return to the Enemy pool. Kit places the hero and enemies at given x offsets.
 * The asserted health values show reach, facing and upgrade damage.
 */
using MoreMountains.CorgiEngine;
using PathologicalGames;
using UnityEngine;
using Xunit;

namespace PlayTests;

public class CombatTests : EngineTest
{
    [Fact]
    public void MeleeAnimationEventsHitEnemiesInReachWithUpgradeDamages()
    {
        // With these saved values each enemy starts at 40; Attack1 then takes 14 (40 to 26) and
        // Attack2 takes 12 (26 to 14).
        PlayerPrefs.SetInt("Character0_IndexUpgradeItem2", 2);
        PlayerPrefs.SetInt("MapCurrent", 3);
        MainCharacter hero = Kit.Start();
        // Enemies sit at x 1, 3 and -1, and only the one at 1 is both ahead and in reach.
        Health near = Kit.Enemy(1), far = Kit.Enemy(3), behind = Kit.Enemy(-1);
        EngineHost.Frame();
        CharacterMelee melee = hero.GetComponent<CharacterMelee>();
        melee.Melee();
        Assert.True(hero.BehaviorState.Attacking);
        hero.SendMessage("Attack1");
        Assert.Equal(new[] { 26, 40, 40 }, new[] { near.CurrentHealth, far.CurrentHealth, behind.CurrentHealth });
        EngineHost.Run(0.4f);
        melee.Melee();
        hero.SendMessage("Attack2");
        Assert.Equal(14, near.CurrentHealth);
        // A scale of -1 turns the hero around, so Attack2 now hits the enemy behind (40 to 28) and
        // the far one stays at 40.
        hero.transform.localScale = new Vector3(-1, 1, 1);
        hero.SendMessage("Attack2");
        Assert.Equal(28, behind.CurrentHealth);
        Assert.Equal(40, far.CurrentHealth);
        NoErrors();
    }

    [Fact]
    public void JumpKickHitsBelowWhileFallingAndRebounds()
    {
        MainCharacter hero = Kit.Start();
        Health foe = Kit.Enemy(0.5f, -0.5f);
        EngineHost.Frame();
        CorgiController ctrl = hero.GetComponent<CorgiController>();
        // Airborne with a downward force, Melee becomes a jump kick. The foe below and ahead is
        // hit on the next frame, and the hero rebounds at (-2, 7) with controller updates stopped
        // until it lands and 0.3 s pass.
        ctrl.State.IsGrounded = false;
        ctrl.SetForce(new Vector2(0, -1));
        hero.GetComponent<CharacterMelee>().Melee();
        Assert.True(hero.BehaviorState.IsJumpKick);
        EngineHost.Frame();
        Assert.Equal(5, foe.CurrentHealth);
        Assert.Equal(new Vector2(-2, 7), ctrl.Speed);
        Assert.True(ctrl.IsStopUpdate);
        ctrl.State.IsGrounded = true;
        EngineHost.Run(0.3f);
        Assert.False(hero.BehaviorState.IsJumpKick || ctrl.IsStopUpdate);
        NoErrors();
    }

    [Fact]
    public void OtherHeroesJumpKickHitsAheadOnLanding()
    {
        // Character 1's jump kick lands its hit on the enemy ahead only once grounded, not while
        // falling.
        MainCharacter hero = Kit.Start(1);
        Health foe = Kit.Enemy(1);
        EngineHost.Frame();
        CorgiController ctrl = hero.GetComponent<CorgiController>();
        ctrl.State.IsGrounded = false;
        hero.GetComponent<CharacterMelee>().Melee();
        Assert.True(hero.BehaviorState.IsJumpKick);
        ctrl.State.IsGrounded = true;
        EngineHost.Frame();
        Assert.Equal(2, foe.CurrentHealth);
        NoErrors();
    }

    [Fact]
    public void ShotBulletFromItemPoolDamagesTarget()
    {
        MainCharacter hero = Kit.Start();
        Health foe = Kit.Enemy(3);
        CharacterShoot gun = hero.GetComponent<CharacterShoot>();
        // Two back-to-back calls leave 9 bullets. After 0.2 s the pooled bullet is between x 2 and
        // 3.5, and hitting the foe drops it to 19 and deactivates the bullet.
        gun.ShootOnce();
        gun.ShootOnce();
        Assert.Equal(9, hero.BulletNumber);
        EngineHost.Run(0.2f);
        Projectile bullet = Object.FindObjectOfType<Projectile>();
        Assert.True(PoolManager.Pools["Item"].IsSpawned(bullet.transform));
        Assert.InRange(bullet.transform.position.x, 2f, 3.5f);
        Scene.Enter(bullet, foe);
        Assert.Equal(19, foe.CurrentHealth);
        Assert.False(bullet.gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void FireRateBulletCountAndBulletLifetime()
    {
        MainCharacter hero = Kit.Start();
        CharacterShoot gun = hero.GetComponent<CharacterShoot>();
        gun.ShootOnce();
        EngineHost.Run(0.2f);
        // The call at 0.2 s leaves the count at 9 and the one 0.1 s later spends a bullet to 8, so
        // the gap between shots falls between 0.2 and 0.3 s.
        gun.ShootOnce();
        Assert.Equal(9, hero.BulletNumber);
        EngineHost.Run(0.1f);
        gun.ShootOnce();
        Assert.Equal(8, hero.BulletNumber);
        // After 2.1 s no projectile remains. With bullets emptied by AddBullet(-100), neither a
        // single shot nor 30 frames of held fire produce one.
        EngineHost.Run(2.1f);
        Assert.Empty(Object.FindObjectsOfType<Projectile>());
        hero.AddBullet(-100);
        gun.ShootOnce();
        for (int i = 0; i < 30; i++)
        {
            gun.ShootStart();
            EngineHost.Frame();
        }
        EngineHost.Run(0.1f);
        Assert.Empty(Object.FindObjectsOfType<Projectile>());
        NoErrors();
    }

    [Fact]
    public void EnemyDiesFromGroundHitsDropsCoinsAndReturnsToPool()
    {
        MainCharacter hero = Kit.Start();
        Health foe = Kit.Enemy(1);
        EngineHost.Frame();
        // A hit while the foe is airborne leaves 20 health; two more with it grounded reach 0, and
        // its layer is reset to 0.
        foe.GetComponent<CorgiController>().State.IsGrounded = false;
        hero.SendMessage("Attack1");
        Assert.Equal(20, foe.CurrentHealth);
        foe.GetComponent<CorgiController>().State.IsGrounded = true;
        hero.SendMessage("Attack1");
        hero.SendMessage("Attack1");
        Assert.Equal(0, foe.CurrentHealth);
        Assert.Equal(0, foe.gameObject.layer);
        // The coin appears between 1 s and 1.3 s after death, by which time the foe is inactive
        // and no longer spawned in the Enemy pool.
        EngineHost.Run(1f);
        Assert.Empty(Object.FindObjectsOfType<Coin>());
        EngineHost.Run(0.3f);
        Assert.Single(Object.FindObjectsOfType<Coin>());
        Assert.False(foe.gameObject.activeSelf || PoolManager.Pools["Enemy"].IsSpawned(foe.transform));
        NoErrors();
    }
}
