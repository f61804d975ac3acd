/*
 * Tests trigger-driven level pieces by sending the physics messages by hand through Scene.Enter
 * and Scene.Send. PoolEnemy spots spawn their configured pooled object when the camera collider
 * arrives, keep it while the camera stays, and hide it when the camera leaves. Ladder, LadderTop,
 * Grip and Jumper triggers drive the hero's behaviour state and controller. The shop icon opens
 * only while the hero stands on it, and the level restarter reacts to the hero alone. Each test
 * calls Kit.Start first, so the pools, camera and hero are in place.
 */
using MoreMountains.CorgiEngine;
using PathologicalGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace PlayTests;

public class PieceTests : EngineTest
{
    [Fact]
    public void PoolEnemySpawnsOnCameraAndHidesOnExit()
    {
        Kit.Start();
        // The MO2 spot type spawns from this "MO2Enemy" prefab, which has AI type 2 and sits in
        // the Enemy pool.
        Kit.EnemyPrefab("MO2Enemy", 2);
        // The Gift spot type spawns from this prefab in the Item pool.
        Kit.Prefab("Item", "Gift", null, typeof(PoolObject), typeof(Gift));
        PoolEnemy spot = Scene.Make<PoolEnemy>("Spot", p =>
        {
            p.type = PoolEnemy.EnemyPoolType.MO2;
            p.transform.position = new Vector3(5, 1, 0);
        });
        Collider2D cam = Kit.Cam();
        Scene.Enter(spot, cam);
        Transform foe = spot.ObjectPoolingCurrent;
        Assert.Equal(new Vector3(5, 1, 0), foe.position);
        Assert.True(foe.name.StartsWith("MO2Enemy") && foe.gameObject.activeSelf);
        Scene.Send(spot, "OnTriggerStay2D", cam);
        // A stay while the spawned enemy is still active keeps the same instance instead of
        // spawning another.
        Assert.Same(foe, spot.ObjectPoolingCurrent);
        Scene.Send(spot, "OnTriggerExit2D", cam);
        Assert.False(foe.gameObject.activeSelf);
        // Runs the pool object's disable hook directly. The next stay then shows the same enemy
        // again rather than taking a new one.
        foe.GetComponent<PoolObject>()._OnDisable();
        Scene.Send(spot, "OnTriggerStay2D", cam);
        Assert.True(foe == spot.ObjectPoolingCurrent && foe.gameObject.activeSelf);
        PoolEnemy gift = Scene.Make<PoolEnemy>("GiftSpot", p => p.type = PoolEnemy.EnemyPoolType.Gift);
        Scene.Enter(gift, cam);
        Assert.True(PoolManager.Pools["Item"].IsSpawned(gift.ObjectPoolingCurrent));
        // A spot flagged IsKill spawns nothing on enter.
        PoolEnemy dead = Scene.Make<PoolEnemy>("DeadSpot", p => p.IsKill = true);
        Scene.Enter(dead, cam);
        Assert.Null(dead.ObjectPoolingCurrent);
        NoErrors();
    }

    [Fact]
    public void LadderGripAndJumperSetHeroStates()
    {
        MainCharacter hero = Kit.Start();
        CorgiController ctrl = hero.GetComponent<CorgiController>();
        CharacterBehaviorState st = hero.BehaviorState;
        Collider2D me = Kit.Col(hero);
        GameObject top = Scene.Obj("Top");
        top.transform.position = new Vector3(0, 3, 0);
        Ladder ladder = Scene.Make<Ladder>("Ladder", l => l.ladderPlatform = top);
        ladder.transform.position = new Vector3(0.4f, 0, 0);
        Scene.Enter(ladder, me);
        Assert.True(st.LadderColliding);
        // Climbing and collisions-off are set by hand, as if the hero had already started up the
        // ladder.
        st.LadderClimbing = true;
        ctrl.CollisionsOff();
        Scene.Send(ladder, "OnTriggerStay2D", me);
        // A stay while climbing snaps the hero's x to the ladder's x of 0.4.
        Assert.Equal(0.4f, hero.transform.position.x);
        Assert.True(st.LadderClimbing);
        // y 4 lies above the ladderPlatform at y 3. The next stay ends the climb and turns
        // collisions back on.
        hero.transform.position = new Vector3(0.4f, 4, 0);
        Scene.Send(ladder, "OnTriggerStay2D", me);
        Assert.True(!st.LadderClimbing && ctrl.CollisionsEnabled);
        Scene.Send(ladder, "OnTriggerExit2D", me);
        Assert.False(st.LadderColliding);
        LadderTop ladderTop = Scene.Make<LadderTop>("LadderTop");
        Scene.Send(ladderTop, "OnTriggerStay2D", me);
        Assert.True(st.LadderTopColliding);
        Scene.Send(ladderTop, "OnTriggerExit2D", me);
        Assert.False(st.LadderTopColliding);
        Grip grip = Scene.Make<Grip>("Grip");
        // After the grip's stay, the hero takes on this 30° rotation.
        grip.transform.rotation = Quaternion.Euler(0, 0, 30);
        Scene.Enter(grip, me);
        Scene.Send(grip, "OnTriggerStay2D", me);
        Assert.True(st.Gripping && hero.transform.rotation == grip.transform.rotation);
        Scene.Send(grip, "OnTriggerExit2D", me);
        Assert.False(st.Gripping);
        Scene.Send(Scene.Make<Jumper>("Jumper"), "OnTriggerStay2D", me);
        // The test expects an upward speed of √2400, about 48.990, checked to three decimals.
        Assert.Equal(Mathf.Sqrt(2400), ctrl.Speed.y, 3);
        NoErrors();
    }

    [Fact]
    public void ShopIconOpensOnlyWithHeroOnItAndRestarterReloads()
    {
        // "Main" is loaded first so the restarter's reload can be checked by the active scene's
        // name.
        SceneManager.LoadScene("Main");
        EngineHost.Frame();
        MainCharacter hero = Kit.Start();
        ShopIconInMap icon = Scene.Make<ShopIconInMap>("ShopIcon");
        // A click before the hero has entered the icon's trigger leaves the shop closed.
        icon.SendMessage("OnMouseDown");
        Assert.False(Play.Ui.GuiShop.activeSelf);
        Scene.Enter(icon, hero);
        icon.SendMessage("OnMouseDown");
        Assert.True(Play.Ui.GuiShop.activeSelf && Play.Game.IsPause);
        // The shop is closed before the exit, so the next click checks that leaving disables the
        // icon.
        Play.Game.OnCloseShopInMap(false);
        Scene.Send(icon, "OnTriggerExit2D", Kit.Col(hero));
        icon.SendMessage("OnMouseDown");
        Assert.False(Play.Ui.GuiShop.activeSelf);
        LevelRestarter restarter = Scene.Make<LevelRestarter>("Restarter");
        // A collider that is not the hero's, here one added to the icon, does not restart the
        // level; Game still exists a frame later.
        Scene.Enter(restarter, icon.gameObject.AddComponent<BoxCollider2D>());
        EngineHost.Frame();
        Assert.True(Play.Game != null);
        Scene.Enter(restarter, hero);
        EngineHost.Frame();
        // Once the hero enters, Game's object is gone a frame later and "Main" is the active
        // scene.
        Assert.True(Play.Game == null);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        NoErrors();
    }
}
