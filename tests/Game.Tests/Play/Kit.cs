/*
 * Helpers shared by the play tests. Start and Open bring the level up through Play.Build, so every
 * other helper needs one of them to have run first: PoolManager.Pools, Play.Camera and Play.Hero
 * only exist after that. Prefab registers a template on a named pool, and Spawn takes copies of it
 * by name. Enemy and Reveal register their template only when the pool has no prefab of that name
 * yet, so repeated calls in one test reuse it. Post and Kill raise events and damage as the game's
 * own code would.
 */
using System;
using System.Linq;
using MoreMountains.CorgiEngine;
using PathologicalGames;
using Spine.Unity;
using UnityEngine;

namespace PlayTests;

/// <summary>
/// The in-level scene of Play.Build with pooled prefabs added as the level's pools hold them.
/// </summary>
static class Kit
{
    public static MainCharacter Start(int heroIndex = 0)
    {
        Play.Build(true, heroIndex);
        // One frame lets the freshly built objects run their start-up before Hero reads
        // Game.Player.
        EngineHost.Frame();
        return Play.Hero;
    }

    /// <summary>
    /// Past the 3 s spawn shield.
    /// </summary>
    public static MainCharacter Open()
    {
        MainCharacter h = Start();
        // The extra 0.1 s is a margin so the shield timer has surely expired under frame stepping.
        EngineHost.Run(3.1f);
        return h;
    }

    public static Collider2D Col(Component c)
    {
        return c.GetComponent<Collider2D>();
    }

    public static Collider2D Cam()
    {
        // A BoxCollider2D is added only when GetComponent finds none, so repeated calls hand back
        // the same collider for trigger messages.
        return Play.Camera.GetComponent<Collider2D>() ?? Play.Camera.AddComponent<BoxCollider2D>();
    }

    public static void Post(EventID id, object p = null)
    {
        // The sender argument is null; p travels as the event's payload.
        EventDispatcher.Instance.PostEvent(id, null, p);
    }

    public static GameObject Prefab(string pool, string name, Action<GameObject> set, params Type[] types)
    {
        GameObject go = Scene.Prefab(name, null, types);
        PoolObject po = go.GetComponent<PoolObject>();
        if (po != null)
        {
            // Runs only when the template has a PoolObject, and the pool name must also be a
            // PoolObject.PoolName member, such as "Enemy" or "Item". Enum.Parse throws for any
            // other name.
            po._name = (PoolObject.PoolName)Enum.Parse(typeof(PoolObject.PoolName), pool);
        }
        // set runs before the template joins the pool, so every later spawn copies the fields it
        // filled in.
        set?.Invoke(go);
        // The pool must already exist; Play.Build creates "Item", "Enemy" and "Effect".
        PoolManager.Pools[pool].prefabs.Add(go.transform);
        return go;
    }

    public static Transform Spawn(string pool, string name, float x, float y = 0)
    {
        // Looks up the prefab by name and places the copy at (x, y, 0) with no rotation.
        return PoolManager.Pools[pool].Spawn(name, new Vector3(x, y, 0), Quaternion.identity);
    }

    /// <summary>
    /// The component set of a ground enemy, reused by the tutorial test for its dummy.
    /// </summary>
    public static readonly Type[] EnemyParts = { typeof(BoxCollider2D), typeof(CorgiController), typeof(SkeletonAnimator), typeof(Animator), typeof(EnemyAINew), typeof(PoolObject), typeof(Health) };

    public static void EnemyPrefab(string name, int type = 1)
    {
        Prefab("Enemy", name, g =>
        {
            g.GetComponent<EnemyAINew>().type = type;
            g.GetComponent<Health>().MaxCoinBonus = 2;
        }, EnemyParts);
    }

    /// <summary>
    /// A pooled ground enemy; Health puts it on layer 12, the game's "Enemies" layer, named here.
    /// </summary>
    public static Health Enemy(float x, float y = 0)
    {
        // The prefab is registered on the first call only, so later enemies in the same test come
        // from the same template.
        if (!PoolManager.Pools["Enemy"].prefabs.Exists(p => p.name == "MO1Enemy"))
        {
            EnemyPrefab("MO1Enemy");
        }
        Transform t = Spawn("Enemy", "MO1Enemy", x, y);
        t.gameObject.layer = LayerMask.NameToLayer("Enemies");
        return t.GetComponent<Health>();
    }

    public static void Kill(Health h)
    {
        // Damage equal to the current health, credited to the hero, so one call brings health to
        // zero.
        h.TakeDamage(h.CurrentHealth, Vector2.zero, Play.Hero.gameObject);
    }

    /// <summary>
    /// As LevelManager reveals a configured enemy: spawned, Init, hidden, then shown near the hero.
    /// </summary>
    public static T Reveal<T>(Action<T> init, params Type[] types) where T : Component
    {
        // Each component type T gets one prefab named after the type, which later calls reuse.
        string name = typeof(T).Name;
        if (!PoolManager.Pools["Enemy"].prefabs.Exists(p => p.name == name))
        {
            // The extra component types are added first and T itself last.
            Prefab("Enemy", name, null, types.Append(typeof(T)).ToArray());
        }
        T c = Spawn("Enemy", name, 0).GetComponent<T>();
        init(c);
        // The off-and-on toggle runs after init has set the fields, so the disable and enable
        // handlers see the configured object.
        c.gameObject.SetActive(false);
        c.gameObject.SetActive(true);
        return c;
    }
}
