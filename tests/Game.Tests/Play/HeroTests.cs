/*
 * Checks the hero's health, bullets, timed power-ups, shield rules and death. Traps and bound hits
 * take health, and values clamp to limits set by upgrade slots. Magnet, shoe and shield run on
 * timers that halt while the map shop is open, and death leads to the Lose state and the finish
 * panel. Kit.Post raises the events a purchase or revival would send.
 */
using MoreMountains.CorgiEngine;
using UnityEngine;
using Xunit;

namespace PlayTests;

public class HeroTests : EngineTest
{
    [Fact]
    public void TrapHitsHeroAndDeathRaisesTheLoss()
    {
        MainCharacter hero = Kit.Open();
        // A TrapSaw hit costs 4 and the health bar reads 0.96.
        Scene.Enter(hero, Scene.Body("Saw", "TrapSaw", Vector3.zero));
        Assert.Equal(96, hero.Health);
        Assert.Equal(0.96f, Play.Ui.HealthBar.fillAmount, 3);
        // At 1 health a Traplua hit kills. Within 2 s the game is in Lose, the finish panel is up
        // and DieNumber0 holds 1.
        hero.AddHealth(-95);
        Scene.Enter(hero, Scene.Body("Lua", "Traplua", Vector3.zero));
        EngineHost.Run(2f);
        Assert.True(hero.BehaviorState.IsDead);
        Assert.Equal(GameManager.GameState.Lose, Play.Game.state);
        Assert.True(Play.Ui.GuiFinishLevel.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("DieNumber0"));
        NoErrors();
    }

    [Fact]
    public void HealthAndBulletsClampToUpgradeSlots()
    {
        // Upgrade index 1 on slot 0 gives 120 health, so a 50 heal at full changes nothing. Index
        // 2 on slot 1 caps bullets, so buying 100 ends at 40. Large negatives stop at 0 without
        // marking the hero dead.
        PlayerPrefs.SetInt("Character0_IndexUpgradeItem0", 1);
        PlayerPrefs.SetInt("Character0_IndexUpgradeItem1", 2);
        MainCharacter hero = Kit.Start();
        Assert.Equal(120, hero.Health);
        Kit.Post(EventID.OnPlayerBuyItem2, 50);
        Assert.Equal(120, hero.Health);
        hero.AddHealth(-200);
        Assert.Equal(0, GameData.CurrentPlayerHP);
        Assert.False(hero.BehaviorState.IsDead);
        Kit.Post(EventID.OnPlayerBuyItem1, 100);
        Assert.Equal(40, hero.BulletNumber);
        Assert.Equal("40", Play.Ui.TextBullet.text);
        hero.AddBullet(-100);
        Assert.Equal(0, PlayerPrefs.GetInt("AmountBulletCurrent"));
        NoErrors();
    }

    [Fact]
    public void MagnetShoeAndShieldTimersStopWhilePaused()
    {
        // With index 5 on upgrade slot 4, the hero starts shielded, and the shield is gone by 3.1
        // s.
        PlayerPrefs.SetInt("Character0_IndexUpgradeItem4", 5);
        MainCharacter hero = Kit.Start();
        hero.LoadMovementDefaultConfig();
        Assert.True(hero.IsGodMode && hero.ShieldEff.activeSelf);
        EngineHost.Run(3.1f);
        Assert.False(hero.IsGodMode || hero.ShieldEff.activeSelf);
        // Magnet, shoe and shield bought together: the shoe raises movement speed from 6 to 10,
        // and shoe and shield end between 9.9 and 10.1 s.
        Kit.Post(EventID.OnPlayerBuyItem3);
        Kit.Post(EventID.OnPlayerBuyItem4);
        Kit.Post(EventID.OnPlayerBuyItem5);
        Assert.Equal(10, hero.BehaviorParameters.MovementSpeed);
        EngineHost.Run(9.9f);
        Assert.True(hero.IsGodMode && hero._IsUseShoe);
        EngineHost.Run(0.2f);
        Assert.False(hero.IsGodMode || hero._IsUseShoe);
        Assert.Equal(6, hero.BehaviorParameters.MovementSpeed);
        // The 15 s with the map shop open do not count: the magnet bought 10.1 s earlier still
        // runs 9.7 s after closing and stops 0.2 s later, 20 s of running time in all.
        Play.Game.OnShowShopInMap();
        EngineHost.Run(15f);
        Play.Game.OnCloseShopInMap(false);
        EngineHost.Run(9.7f);
        Assert.True(hero._IsUseMagnet);
        EngineHost.Run(0.2f);
        Assert.False(hero._IsUseMagnet);
        NoErrors();
    }

    [Fact]
    public void ShieldSidesBottomCocgoAndRevive()
    {
        MainCharacter hero = Kit.Start();
        CorgiController ctrl = hero.GetComponent<CorgiController>();
        // The first fall onto BoundBottom costs nothing and bounces the hero up at speed 12; after
        // 3.1 s the same fall costs 12.
        Collider2D bottom = Scene.Body("Bottom", "BoundBottom", Vector3.zero);
        Scene.Enter(hero, bottom);
        Assert.Equal(100, hero.Health);
        Assert.Equal(12, ctrl.Speed.y);
        EngineHost.Run(3.1f);
        Scene.Enter(hero, bottom);
        Assert.Equal(88, hero.Health);
        GameObject foe = Scene.Obj("Foe");
        // While attacking, a hit from the foe at scale 1 is blocked, and once the foe's scale is
        // flipped the 5 damage lands.
        hero.BehaviorState.Attacking = true;
        hero.TakeDamage2(5, Vector2.zero, foe);
        Assert.Equal(88, hero.Health);
        foe.transform.localScale = new Vector3(-1, 1, 1);
        hero.TakeDamage2(5, Vector2.zero, foe);
        Assert.Equal(83, hero.Health);
        // Cocgo spikes hurt 4 at most once per short interval: two quick entries cost 4, and
        // another after 0.52 s costs 4 more.
        Collider2D cocgo = Scene.Body("Spikes", "Cocgo", Vector3.zero);
        Scene.Enter(hero, cocgo);
        Scene.Enter(hero, cocgo);
        Assert.Equal(79, hero.Health);
        EngineHost.Run(0.52f);
        Scene.Enter(hero, cocgo);
        Assert.Equal(75, hero.Health);
        // Revival after death sets health to 50, and the next 10 damage is ignored.
        hero.TakeDamage(100, Vector2.zero, foe);
        Assert.True(hero.BehaviorState.IsDead);
        Kit.Post(EventID.OnPlayerRelife);
        Assert.Equal(50, hero.Health);
        hero.TakeDamage(10, Vector2.zero, foe);
        Assert.Equal(50, hero.Health);
        Assert.False(hero.BehaviorState.IsDead);
        NoErrors();
    }
}
