/*
 * Checks the Fish1, Fish2, Fish3, BlueBird, Ballloon and Cayanthit enemies: how they wait until
 * the camera reaches them, how they move toward or near the hero, the contact damage they deal,
 * and what removes them. Kit.Reveal builds each enemy with the component types in Parts and runs
 * the given Init, and the case then drives time and trigger entries.
 */
using MoreMountains.CorgiEngine;
using UnityEngine;
using Xunit;

namespace PlayTests;

public class EnemyTests : EngineTest
{
    /// <summary>
    /// Components each revealed enemy is given: animator, mesh renderer, box collider, rigidbody
    /// and PoolObject.
    /// </summary>
    static readonly System.Type[] Parts = { typeof(Animator), typeof(MeshRenderer), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(PoolObject) };

    [Fact]
    public void Fish1ShowsOnCameraLungesAtHeroAndDiesOnContact()
    {
        MainCharacter hero = Kit.Open();
        Fish1 fish = Kit.Reveal<Fish1>(f => f.Init(new Vector3(4, 0, 0), 0, 1), Parts);
        fish.Mask = 1 << (hero.gameObject.layer = LayerMask.NameToLayer("Player"));
        // Before entering the camera's trigger the fish neither moves nor renders. Once it enters,
        // it shows and lunges about 1 to 1.5 units toward the hero within 0.5 s.
        EngineHost.Run(0.5f);
        Assert.Equal(4, fish.transform.position.x);
        Assert.False(fish.GetComponent<MeshRenderer>().enabled);
        Scene.Enter(fish, Kit.Cam());
        Assert.True(fish.GetComponent<MeshRenderer>().enabled);
        EngineHost.Run(0.5f);
        Assert.InRange(fish.transform.position.x, 2.5f, 3.2f);
        // Contact costs the hero 4 and stops the fish, which is gone 3.1 s later.
        Scene.Enter(fish, hero);
        Assert.Equal(96, hero.Health);
        Assert.Equal(Fish1.State.StopMove, fish.state);
        EngineHost.Run(3.1f);
        Assert.False(fish.gameObject.activeSelf);
        // With a StaticEnvironment wall at x 2, a second fish stays in Move and is only near x 3.5
        // after 0.5 s.
        Scene.Body("Wall", null, new Vector3(2, 0, 0)).gameObject.layer = LayerMask.NameToLayer("StaticEnvironment");
        fish = Kit.Reveal<Fish1>(f => f.Init(new Vector3(4, 0, 0), 0, 1), Parts);
        Scene.Enter(fish, Kit.Cam());
        EngineHost.Run(0.5f);
        Assert.Equal(Fish1.State.Move, fish.state);
        Assert.InRange(fish.transform.position.x, 3.4f, 3.6f);
        NoErrors();
    }

    [Fact]
    public void Fish2BobsAndHitsDoubleFish3Drifts()
    {
        MainCharacter hero = Kit.Open();
        // After the camera sees it, Fish2 rises about 1.5 in 2.5 s. Fish3 drifts to about x 3
        // without being revealed, and Fish2's contact costs 8, twice Fish1's.
        Fish2 fish = Kit.Reveal<Fish2>(f => f.Init(Vector3.zero, 2), Parts);
        Fish3 drift = Scene.Make<Fish3>("Fish3");
        EngineHost.Run(0.5f);
        Assert.Equal(0, fish.transform.position.y);
        Scene.Enter(fish, Kit.Cam());
        EngineHost.Run(2.5f);
        Assert.InRange(fish.transform.position.y, 1.4f, 1.6f);
        Assert.InRange(drift.transform.position.x, 2.9f, 3.1f);
        Scene.Enter(fish, hero);
        Assert.Equal(92, hero.Health);
        NoErrors();
    }

    [Fact]
    public void BlueBirdDivesAndBalloonBlastsNearHeroBulletsDownBoth()
    {
        MainCharacter hero = Kit.Open();
        BlueBird bird = Kit.Reveal<BlueBird>(b => b.Init(new Vector3(20, 3, 0)), Parts);
        Ballloon balloon = Kit.Reveal<Ballloon>(b => b.Init(new Vector3(10, 0, 0)), Parts);
        // At x 20 and 10 both wait. Moved to 8 and 5, the bird dives below y 3 and under x 6.5,
        // and the balloon's gravity scale rises to about 0.075.
        EngineHost.Run(0.5f);
        Assert.Equal(20, bird.transform.position.x);
        Assert.Equal(0, balloon.GetComponent<Rigidbody2D>().gravityScale);
        bird.transform.position = new Vector3(8, 3, 0);
        balloon.transform.position = new Vector3(5, 0, 0);
        EngineHost.Run(1f);
        Assert.True(bird.transform.position.x < 6.5f && bird.transform.position.y < 3);
        Assert.InRange(balloon.GetComponent<Rigidbody2D>().gravityScale, 0.07f, 0.08f);
        Scene.Enter(bird, hero);
        Assert.Equal(96, hero.Health);
        // Moved to x 2, the balloon blasts within 1.1 s for another 4, taking the hero to 92.
        balloon.transform.position = new Vector3(2, 0, 0);
        EngineHost.Run(1.1f);
        Assert.Equal(92, hero.Health);
        // A body tagged BulletPlayer: a balloon shot near the hero does no further harm, one shot
        // far away is destroyed within 4.1 s, and the shot bird ends inactive with its collider
        // still enabled.
        Collider2D shot = Scene.Body("Shot", "BulletPlayer", Vector3.zero);
        Ballloon armed = Kit.Reveal<Ballloon>(b => b.Init(new Vector3(2, 0, 0)), Parts);
        EngineHost.Run(0.5f);
        Scene.Enter(armed, shot);
        EngineHost.Run(2f);
        Assert.Equal(92, hero.Health);
        Scene.Enter(bird, shot);
        Ballloon popped = Kit.Reveal<Ballloon>(b => b.Init(new Vector3(30, 0, 0)), Parts);
        Scene.Enter(popped, shot);
        EngineHost.Run(4.1f);
        Assert.True(popped == null);
        Assert.False(bird.gameObject.activeSelf);
        Assert.True(bird.GetComponent<Collider2D>().enabled);
        NoErrors();
    }

    [Fact]
    public void CayanthitHurtsOncePerStayAndOnlyBulletsBreakIt()
    {
        MainCharacter hero = Kit.Open();
        Cayanthit cay = Scene.Make<Cayanthit>("Cayanthit");
        EngineHost.Frame();
        // Two stays in one contact hurt once (100 to 96). After 1.6 s a stay hurts again, and an
        // exit followed by a new stay hurts once more, reaching 88.
        Scene.Send(cay, "OnTriggerStay2D", Kit.Col(hero));
        Scene.Send(cay, "OnTriggerStay2D", Kit.Col(hero));
        Assert.Equal(96, hero.Health);
        EngineHost.Run(1.6f);
        Scene.Send(cay, "OnTriggerStay2D", Kit.Col(hero));
        Scene.Send(cay, "OnTriggerExit2D", Kit.Col(hero));
        Scene.Send(cay, "OnTriggerStay2D", Kit.Col(hero));
        Assert.Equal(88, hero.Health);
        // 50 damage from the hero leaves the spikes standing, while 1 from a BulletPlayer object
        // destroys them and leaves an Eff001 effect.
        cay.TakeDamage(50, Vector2.zero, hero.gameObject);
        cay.TakeDamage(1, Vector2.zero, Scene.Obj("Shot", null, "BulletPlayer"));
        EngineHost.Frame();
        Assert.True(cay == null);
        Assert.NotNull(GameObject.Find("Eff001"));
        NoErrors();
    }
}
