/*
 * Checks pickups and effects in play: coins pulled by the magnet and paid on contact; health,
 * shield, star and key pickups; a key carried by an enemy; a gift that drops five items only when
 * a video is ready; and EffManager keeping one instance and showing bonus text. Items come from
 * the Item pool through Kit.Prefab and Kit.Spawn, and pickups fire through Scene.Enter.
 */
using System.Linq;
using MoreMountains.CorgiEngine;
using PathologicalGames;
using Rooster;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace PlayTests;

public class ItemTests : EngineTest
{
    [Fact]
    public void MagnetPullsNearCoinsAndPickupPays()
    {
        MainCharacter hero = Kit.Start();
        foreach (float x in new[] { 5f, 8f })
        {
            // Each coin is created and then moved, one to x 5 and one to x 8.
            Play.Game.CreatCoins(1, Scene.Obj("Drop").transform);
            Object.FindObjectsOfType<Coin>().Last().transform.position = new Vector3(x, 0, 0);
        }
        Coin[] coins = Object.FindObjectsOfType<Coin>().OrderBy(c => c.transform.position.x).ToArray();
        EngineHost.Run(0.5f);
        Assert.Equal(5, coins[0].transform.position.x);
        // Without the magnet the coin at 5 stays put. With it, that coin reaches about x 1 in 0.5
        // s, while the one at 8 does not move.
        Kit.Post(EventID.OnPlayerBuyItem3);
        EngineHost.Run(0.5f);
        Assert.InRange(coins[0].transform.position.x, 0.5f, 1.5f);
        Assert.Equal(8, coins[1].transform.position.x);
        // Picking up the coin takes 500 to 501, updates the label, returns the coin to the Item
        // pool and leaves an Eff001 effect.
        Scene.Enter(coins[0], hero);
        Assert.Equal(501, GameData.Coin);
        Assert.Equal("501", Play.Ui.TextCoin.text);
        Assert.False(PoolManager.Pools["Item"].IsSpawned(coins[0].transform));
        Assert.NotNull(GameObject.Find("Eff001"));
        NoErrors();
    }

    [Fact]
    public void HealthShieldStarAndKeyPickups()
    {
        MainCharacter hero = Kit.Open();
        CharacterKeyManager keys = hero.GetComponent<CharacterKeyManager>();
        Kit.Prefab("Item", "HealthItem", g => g.GetComponent<HealthItem>().Health = 30, typeof(PoolObject), typeof(HealthItem));
        Kit.Prefab("Item", "ShieldItem", null, typeof(PoolObject), typeof(ShieldItem));
        // From 50 health the 30-point item gives 80, both pickups deactivate, and the shield then
        // blocks a 10-point hit.
        hero.AddHealth(-50);
        Transform hp = Kit.Spawn("Item", "HealthItem", 1), shield = Kit.Spawn("Item", "ShieldItem", 2);
        Scene.Enter(hp, hero);
        Scene.Enter(shield, hero);
        Assert.Equal(80, hero.Health);
        Assert.False(hp.gameObject.activeSelf || shield.gameObject.activeSelf);
        hero.TakeDamage(10, Vector2.zero, hp.gameObject);
        Assert.Equal(80, hero.Health);
        // The star saves 1 under StarCurrent0 and lights the first of three HUD stars. Touching a
        // Key body then leaves the star object gone and the manager's key set to that body.
        StarKey star = Scene.Make<StarKey>("Star");
        Scene.Enter(star, hero);
        Assert.Equal(1, PlayerPrefs.GetInt("StarCurrent0"));
        Assert.Equal(new[] { true, false, false }, Play.Ui.Stars.Select(s => s.activeSelf));
        Scene.Enter(hero, Scene.Body("Key", "Key", Vector3.zero));
        EngineHost.Frame();
        Assert.True(star == null && GameObject.Find("Key") == keys.Key);
        // After the key is used, an enemy flagged IsContainKey gives it back on death, and the
        // manager holds an active key again.
        keys.UseKeyToOpen();
        Health carrier = Kit.Enemy(1);
        carrier.GetComponent<EnemyAINew>().IsContainKey = true;
        EngineHost.Frame();
        Kit.Kill(carrier);
        Assert.True(keys.IsContainKey && keys.Key.activeSelf);
        NoErrors();
    }

    [Fact]
    public void GiftDropsFiveOnlyWithVideo()
    {
        Kit.Start();
        Kit.Prefab("Item", "Gift", null, typeof(PoolObject), typeof(Gift));
        for (int i = 1; i <= 4; i++)
        {
            Kit.Prefab("Item", "Mushroom" + i, null, typeof(Rigidbody2D));
        }
        Transform gift = Kit.Spawn("Item", "Gift", 3);
        EngineHost.Frame();
        // A click with no video requested drops nothing. After RequestVideo, a click drops five
        // rigidbody mushrooms at once, and the gift deactivates on the next frame.
        gift.SendMessage("OnMouseDown");
        EngineHost.Frame();
        Assert.Empty(Object.FindObjectsOfType<Rigidbody2D>());
        AdmobManager.Instance.RequestVideo();
        gift.SendMessage("OnMouseDown");
        Assert.Equal(5, Object.FindObjectsOfType<Rigidbody2D>().Length);
        EngineHost.Frame();
        Assert.False(gift.gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void EffManagerKeepsFirstAndTextShowsValue()
    {
        Kit.Start();
        EffManager eff = EffManager.instance;
        GameObject text = Scene.Prefab("TextEff", null, typeof(BonusEff));
        text.GetComponent<BonusEff>().TextValue = Scene.Ui<Text>("Value", text.transform);
        // The second EffManager is destroyed by its first frame, and the instance stays the first
        // one.
        EffManager second = Scene.Make<EffManager>("EffManager2", e => e.TextEff = text);
        EngineHost.Frame();
        Assert.True(second == null && EffManager.instance == eff);
        eff.TextEff = text;
        // A value of 5 shows as "+5" on the spawned text.
        eff.CreatTextEff(true, 5, Vector3.zero, Quaternion.identity);
        Assert.Equal("+5", GameObject.Find("TextEff001").GetComponent<BonusEff>().TextValue.text);
        NoErrors();
    }
}
