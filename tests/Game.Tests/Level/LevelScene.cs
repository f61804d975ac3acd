/*
 * Builds a playable level scene for tests. Build sets up the hero through Play, sets GameData's
 * current world and level, and adds the UI objects that the tests read back through Controls, Fade
 * and Title. It then adds three enemy prefabs to the "Enemy" pool and registers two map prefabs as
 * the resources "Map/Test" and "Map/Test-Sub". Map lays out one map at an x offset, and Json turns
 * the single-quoted config strings into TextAssets. Restart reloads scene "Main" and calls Build
 * again, which reassigns the static fields.
 */
using System;
using System.Linq;
using MoreMountains.CorgiEngine;
using PathologicalGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The full level on Play's scene: what LevelManager finds by name, the enemy prefabs the configs
/// name, and the map prefab "Map/Test" (checkpoints at x 0, 40 and the end at 80, star keys at 10,
/// 20, 30) with its sub-level "Map/Test-Sub" (the same, from x 500).
/// </summary>
public static class LevelScene
{
    /// <summary>
    /// Two enemies at x 5 and 30; only the second is a key holder, and the start test expects it to
    /// wait unspawned while the one at 5 shows at once.
    /// </summary>
    public const string Enemies = "[{'name':'Enemy','type':1,'pos_x':5,'pos_y':0,'isKey':false},{'name':'Enemy','type':1,'pos_x':30,'pos_y':0,'isKey':true}]";
    public const string Items = "[{'name':'CoinPool','pos_x':12,'pos_y':1}]";
    /// <summary>
    /// The Swim and Fly configs name Fish1 and Balloon, which match the pool prefabs Build adds.
    /// </summary>
    public const string Swim = "[{'name':'Fish1','scalesize':1,'pos_x':10,'pos_y':0,'targetmove':20}]";
    public const string Fly = "[{'name':'Balloon','pos_x':10,'pos_y':0,'rotate_z':0}]";

    /// <summary>
    /// Build assigns these, and every later Build replaces them with the new scene's objects.
    /// </summary>
    public static Transform Controls;
    public static GameObject Fade;
    public static Text Title;

    public static LevelManager Level
    {
        get { return LevelManager.Instance; }
    }

    public static Collider2D HeroBody
    {
        // Looked up on the current hero at each read, so it follows a rebuilt hero.
        get { return Play.Hero.GetComponent<Collider2D>(); }
    }

    /// <summary>
    /// Builds the scene for level world-level (IndexLevel level + (world - 1) * 7); the map loads
    /// when GameManager starts, on the first frame.
    /// </summary>
    public static GameManager Build(LevelType type = LevelType.Default, string enemies = Enemies, string items = Items, int world = 1, int level = 1, Action<LevelManager> set = null, int hero = 0)
    {
        Play.Build(false, hero);
        GameData.SetMapCurrent(world);
        GameData.SetLevelCurrent(level);
        // Matches the "Map/Test" resource registered at the end of Build.
        GameData.LevelNext = "Test";
        Controls = Scene.Obj("Controls", Scene.Obj("Canvas").transform).transform;
        // Exactly six children, because the tests read their active state by index 0 to 5.
        for (int i = 0; i < 6; i++)
        {
            Scene.Obj("Control" + i, Controls);
        }
        Fade = Scene.Ui<Image>("Fade", Scene.Obj("Canvas3").transform).gameObject;
        Title = Scene.Ui<Text>("Text", Scene.Ui<RectTransform>("LevelCurentText").transform);
        Scene.Ui<RectTransform>("SavePointTut");
        PoolManager.Pools["Enemy"].prefabs.AddRange(new[]
        {
            Enemy("MO1Enemy", typeof(CorgiController), typeof(EnemyAINew)),
            Enemy("Fish1", typeof(MeshRenderer), typeof(Rigidbody2D), typeof(Fish1)),
            Enemy("Balloon", typeof(Rigidbody2D), typeof(Ballloon)),
        });
        // For example world 2, level 3 gives 3 + 7 = 10, the IndexLevel the start test expects.
        int index = level + (world - 1) * 7;
        // The sub-level is built first so the main map's setter can point at it; it has no enemy
        // or item config (Json gives null) and starts at x 500.
        GameObject sub = Map(type, null, null, index, 500, m => m.IsSubLevel = true);
        EngineHost.AddResource("Map/Test-Sub", sub);
        EngineHost.AddResource("Map/Test", Map(type, enemies, items, index, 0, m =>
        {
            m.SubLevelPrefab = sub;
            // The caller's setter runs after SubLevelPrefab is set, so it sees the finished map
            // and can override any field.
            set?.Invoke(m);
        }));
        return Play.Game;
    }

    /// <summary>
    /// The next start of the level: a scene load, then the scene built again; progress is kept.
    /// </summary>
    public static void Restart(int world = 1, int level = 1)
    {
        // LoadScene takes effect on the next frame, so one frame runs before the scene is rebuilt.
        SceneManager.LoadScene("Main");
        EngineHost.Frame();
        Build(world: world, level: level);
        EngineHost.Run(0.1f);
    }

    public static TextAsset Json(string text)
    {
        // Null passes through as null; swapping single quotes for double quotes lets the configs
        // be written as C# literals without escapes.
        return text == null ? null : new TextAsset(text.Replace('\'', '"'));
    }

    static Transform Enemy(string name, params Type[] types)
    {
        // Every enemy prefab gets a BoxCollider2D, Animator and PoolObject, followed by the given
        // types.
        GameObject go = Scene.Prefab(name, null, new[] { typeof(BoxCollider2D), typeof(Animator), typeof(PoolObject) }.Concat(types).ToArray());
        go.GetComponent<PoolObject>()._name = PoolObject.PoolName.Enemy;
        return go.transform;
    }

    static GameObject Map(LevelType type, string enemies, string items, int index, float x, Action<LevelManager> set)
    {
        // Made inactive, as a prefab that the level start instantiates.
        GameObject map = Scene.Obj("Map", null, null, false);
        LevelManager m = map.AddComponent<LevelManager>();
        m.LevelType = type;
        m.IndexLevel = index;
        m.LevelNext = "Next";
        m.LevelConfigEnemy = Json(enemies);
        m.LevelConfigItem = Json(items);
        string[] bounds = { "BoundLeft", "BoundRight", "BoundTop", "BoundBottom" };
        // With x 0: left -10, right 200, top y 10, bottom y -10, the camera boundaries the start
        // test expects.
        float[,] at = { { x - 10, 0 }, { x + 200, 0 }, { x, 10 }, { x, -10 } };
        for (int i = 0; i < 4; i++)
        {
            Scene.Obj(bounds[i], map.transform).transform.position = new Vector3(at[i, 0], at[i, 1], 0);
        }
        // Checkpoints land at x, x+40 and x+80, and the third ends the map; star keys land at
        // x+10, x+20 and x+30, at y 1.
        for (int i = 0; i < 3; i++)
        {
            GameObject cp = Scene.Obj("CheckPoint" + i, map.transform);
            cp.transform.position = new Vector3(x + 40 * i, 0, 0);
            cp.AddComponent<BoxCollider2D>();
            CheckPoint c = cp.AddComponent<CheckPoint>();
            c.IndexCheckPoint = i;
            c.EndMap = i == 2;
            GameObject star = Scene.Obj("StarKey" + i, map.transform);
            star.transform.position = new Vector3(x + 10 + 10 * i, 1, 0);
            star.AddComponent<BoxCollider2D>();
            star.AddComponent<StarKey>();
        }
        set(m);
        // The setter runs last, so its changes are never overwritten by the defaults above.
        return map;
    }
}
