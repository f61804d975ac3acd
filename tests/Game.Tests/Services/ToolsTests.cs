/*
 * Covers small utilities: CSV splitting and its debug log, GameContext defaults, the object pool,
 * and the level editor's save and load cycle. The level-editor test points EngineHost.DataPath at
 * a fresh temp folder and registers prefabs as Editor resources through Asset. It places instances
 * with Place, and RoundTrip saves them and reloads them from the written text files. The finally
 * block restores DataPath and deletes the folder even when an assertion fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Rooster;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests.Services
{
    public class ToolsTests : EngineTest
    {
        [Fact]
        public void CsvGridQuotedFieldsAndDebugOutput()
        {
            // Three rows of at most three cells give a 4 by 4 grid, one spare slot in each
            // direction. The grid is indexed [column, row], quoted commas stay in the cell, and
            // doubled quotes become one.
            string[,] g = CSVReader.SplitCsvGrid("a,b,c\n1,\"x, y\",\"say \"\"hi\"\"\"\n2");
            Assert.Equal((4, 4), (g.GetLength(0), g.GetLength(1)));
            Assert.Equal(new[] { "a", "1", "2" }, new[] { g[0, 0], g[0, 1], g[0, 2] });
            Assert.Equal("x, y", g[1, 1]);
            Assert.Equal("say \"hi\"", g[2, 1]);
            // Cells past the end of a short row stay null.
            Assert.Null(g[1, 2]);

            List<string> logs = new List<string>();
            Application.LogCallback log = (m, s, t) => logs.Add(m);
            Application.logMessageReceived += log;
            CSVReader.DebugOutputGrid(g);
            Application.logMessageReceived -= log;
            // All rows go out in one log message, with a bar after every cell. Null cells print as
            // empty, and the spare column and row are not printed.
            Assert.Equal("a|b|c|\n1|x, y|say \"hi\"|\n2|||\n", logs.Single());
        }

        [Fact]
        public void GameContextDefaults()
        {
            GameContext context = GameContext.Instance;
            // By default interstitials are allowed and Google Plus is off. Without crossAdConfig,
            // both report false.
            Assert.True(context.IsShowInter());
            Assert.False(context.IsGooglePlus());
            context.crossAdConfig = null;
            Assert.False(context.IsGooglePlus());
            Assert.False(context.IsShowInter());
        }

        [Fact]
        public void PoolUtilsSpawnAndDespawn()
        {
            GameObject prefab = Scene.Prefab("Bullet", null, typeof(BoxCollider2D));
            // The prefab is registered under the shared pool key that the string-based Spawn looks
            // up.
            Scene.Pool(PoolUtils.POOL_KEY, prefab);
            BoxCollider2D b = PoolUtils.Spawn<BoxCollider2D>("Bullet", new Vector3(1, 2, 0), Quaternion.identity);
            Assert.True(b.gameObject.activeSelf);
            Assert.Equal(new Vector3(1, 2, 0), b.transform.position);
            // A second despawn of the same object is harmless, and the object stays inactive.
            PoolUtils.Despawn(b.transform);
            PoolUtils.Despawn(b.transform);
            Assert.False(b.gameObject.activeSelf);
            // Spawning by prefab reuses the despawned instance instead of creating a new one.
            Transform again = PoolUtils.Spawn(prefab.transform, Vector3.zero, Quaternion.identity);
            Assert.Same(b.transform, again);
            // Asking for a component the pooled prefab lacks returns null.
            Assert.Null(PoolUtils.Spawn<Rigidbody2D>("Bullet", Vector3.zero, Quaternion.identity));
            // A delayed despawn takes effect about one second later, so the object is still active
            // at 0.9 s and inactive by 1.1 s.
            PoolUtils.Despawn(again, 1f);
            EngineHost.Run(0.9f);
            Assert.True(again.gameObject.activeSelf);
            EngineHost.Run(0.2f);
            Assert.False(again.gameObject.activeSelf);
            NoErrors();
        }

        /// <summary>
        /// The "Editor/" path is where the level editor looks up prefabs by name when it loads.
        /// </summary>
        static GameObject Asset(string name, Type type)
        {
            GameObject g = Scene.Prefab(name, null, type);
            EngineHost.AddResource("Editor/" + name, g);
            return g;
        }

        static T Place<T>(GameObject prefab, float x, float y) where T : Component
        {
            // Clones the prefab at (x, y, 0) and returns the requested component of the clone.
            return ((GameObject)Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity)).GetComponent<T>();
        }

        // SaveFile writes both files and clears the scene; LoadFile reads them back as TextAssets.
        static List<GameObject> RoundTrip(CreatLevel c, CreatLevel.LevelType type)
        {
            // The files are named Enemy3 and Item3 because LevelConfig is "3". The enemy text goes
            // into all three enemy slots so that whichever LevelType is set reads it.
            c.type = type;
            c.SaveFile();
            string dir = Application.dataPath + "/Resources/LevelConfigs/";
            c.LevelConfigEnemyDefault = c.LevelConfigEnemySwim = c.LevelConfigEnemyFly = new TextAsset(File.ReadAllText(dir + "Enemy3.txt"));
            c.LevelConfigItem = new TextAsset(File.ReadAllText(dir + "Item3.txt"));
            c.LoadFile();
            return c.listdata;
        }

        [Fact]
        public void LevelEditorSavesAndLoadsDefaultSwimAndFly()
        {
            string dir = Path.Combine(Path.GetTempPath(), "level-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "Resources", "LevelConfigs"));
            EngineHost.DataPath = dir;
            try
            {
                GameObject enemy = Asset("Enemy", typeof(EnemyAINew)), skeleton = Asset("Skeleton", typeof(SkeletonEnemy));
                enemy.GetComponent<EnemyAINew>().type = 2;
                CreatLevel c = Scene.Make<CreatLevel>("Creator", l =>
                {
                    l.LevelConfig = "3";
                    // The arrays are sized and filled at fixed indices; the editor refers to
                    // prefabs by their index within these arrays.
                    l.enemies = new GameObject[13]; l.enemies[1] = enemy; l.enemies[12] = skeleton;
                    l.items = new GameObject[10];
                    l.items[1] = Asset("Mushroom2", typeof(ItemBonus));
                    l.items[4] = Asset("BinhBonus", typeof(BinhBonus));
                    l.enemiesSwim = new GameObject[7]; l.enemiesSwim[3] = Asset("Fish5", typeof(Fish5));
                    l.enemiesSwim[5] = Asset("TrapBullet2", typeof(TrapBullet2));
                    l.enemiesFly = new GameObject[4]; l.enemiesFly[1] = Asset("Electric", typeof(Trap_electric));
                    l.enemiesFly[2] = Asset("Pig", typeof(Pig));
                });
                EnemyAINew placed = Place<EnemyAINew>(enemy, 5, 1);
                placed.IsContainKey = true;
                Place<SkeletonEnemy>(skeleton, 2, 0);
                Place<ItemBonus>(c.items[1], 1, 1);
                Place<BinhBonus>(c.items[4], 3, 1);
                List<GameObject> level = RoundTrip(c, CreatLevel.LevelType.Default);
                // Saving destroys the placed objects, and Unity's == reports a destroyed object as
                // null.
                Assert.True(placed == null);
                // The reloaded objects come back ordered by x: 1, 2, 3, 5.
                Assert.Equal(new[] { 1f, 2f, 3f, 5f }, level.Select(g => g.transform.position.x));
                Assert.NotNull(level[0].GetComponent<ItemBonus>());
                Assert.NotNull(level[1].GetComponent<SkeletonEnemy>());
                Assert.NotNull(level[2].GetComponent<BinhBonus>());
                // The key flag set on the enemy survives the save and load.
                Assert.True(level[3].GetComponent<EnemyAINew>().IsContainKey);

                // ClearInspector removes the loaded level so it is not saved again with the next
                // set.
                c.ClearInspector();
                Fish5 fish = Place<Fish5>(c.enemiesSwim[3], 4, 2);
                fish.TargetX = 9;
                fish.transform.localScale = new Vector3(1.5f, 1.5f, 1);
                Place<TrapBullet2>(c.enemiesSwim[5], 1, 0).transform.localScale = new Vector3(1, 2, 1);
                level = RoundTrip(c, CreatLevel.LevelType.Swim);
                Assert.Equal(2, level.Count);
                fish = level.Select(g => g.GetComponent<Fish5>()).Single(f => f != null);
                // Fish target, scale and position all survive the swim round trip.
                Assert.Equal((9f, 1.5f, new Vector3(4, 2, 0)), (fish.TargetX, fish.transform.localScale.x, fish.transform.position));
                Assert.Equal(2f, level.Single(g => g.GetComponent<TrapBullet2>() != null).transform.localScale.x);

                c.ClearInspector();
                Place<Trap_electric>(c.enemiesFly[1], 3, 3).transform.rotation = Quaternion.Euler(0, 0, -90);
                Place<Pig>(c.enemiesFly[2], 1, 1);
                level = RoundTrip(c, CreatLevel.LevelType.Fly);
                // A rotation of -90 reads back as 270, because eulerAngles lie in 0 to 360, and it
                // is compared to two decimals.
                Assert.Equal(270f, level.Single(g => g.GetComponent<Trap_electric>() != null).transform.rotation.eulerAngles.z, 2);
                Assert.Equal(new Vector3(1, 1, 0), level.Single(g => g.GetComponent<Pig>() != null).transform.position);
                NoErrors();
            }
            finally
            {
                // DataPath is reset before the folder is deleted, so later tests do not write into
                // a missing directory.
                EngineHost.DataPath = null;
                Directory.Delete(dir, true);
            }
        }
    }
}
