/*
 * Builds the world the tests run in. EngineTest resets EngineHost before each test and lets a test
 * assert that no script threw. Scene creates objects inactive, adds components, lets the caller
 * set fields and only then activates them, so start-up code sees a configured object. Play
 * assembles the level: it registers a hero prefab as a resource, then creates the camera, pools,
 * managers and UI, and creates GameManager last because it needs the rest. Play's static fields
 * keep the latest build for Kit and the tests, and each Build overwrites them.
 */
using System;
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using MoreMountains.CorgiEngine;
using PathologicalGames;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine keeps its world in static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test starts from an empty engine, as a fresh start of the game would.
/// </summary>
public abstract class EngineTest
{
    /// <summary>
    /// xUnit creates a new instance for every test, so this reset runs before each test.
    /// </summary>
    protected EngineTest()
    {
        EngineHost.Reset();
    }

    /// <summary>
    /// No script threw while the frames ran.
    /// </summary>
    protected static void NoErrors()
    {
        // EngineHost collects the errors raised while frames run.
        Assert.Empty(EngineHost.Errors);
    }
}

/// <summary>
/// Scene building as the engine does it: objects stay inactive until their fields are set.
/// </summary>
public static class Scene
{
    public static GameObject Obj(string name, Transform parent = null, string tag = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // With false, the child keeps its local position, rotation and scale rather than its
            // world ones.
            go.transform.SetParent(parent, false);
        }
        if (tag != null)
        {
            go.tag = tag;
        }
        // Activation comes after parent and tag; an object created inactive stays asleep until the
        // caller activates it.
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// An object with T whose fields are set before its Awake runs.
    /// </summary>
    public static T Make<T>(string name, Action<T> set = null, Transform parent = null, string tag = null) where T : Component
    {
        // The object starts inactive, so AddComponent does not wake T. Activating it after set has
        // run triggers Awake and OnEnable on the filled-in fields.
        GameObject go = Obj(name, parent, tag, false);
        T c = go.AddComponent<T>();
        set?.Invoke(c);
        go.SetActive(true);
        return c;
    }

    /// <summary>
    /// An inactive template, as pools and Instantiate use prefabs.
    /// </summary>
    public static GameObject Prefab(string name, string tag = null, params Type[] components)
    {
        // Components added here stay inactive, so a template never runs its own scripts.
        GameObject go = Obj(name, null, tag, false);
        foreach (Type t in components)
        {
            go.AddComponent(t);
        }
        return go;
    }

    public static T Ui<T>(string name, Transform parent = null) where T : Component
    {
        // UI objects are made active straight away, since nothing needs setting before they wake.
        return Obj(name, parent).AddComponent<T>();
    }

    public static Collider2D Body(string name, string tag, Vector3 position)
    {
        GameObject go = Obj(name, null, tag);
        go.transform.position = position;
        return go.AddComponent<BoxCollider2D>();
    }

    /// <summary>
    /// A trigger or collision message, as the physics would send it.
    /// </summary>
    public static void Send(Component target, string message, object arg = null)
    {
        // DontRequireReceiver lets a message reach an object with no handler without raising an
        // error.
        target.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
    }

    public static void Enter(Component target, Component other)
    {
        // Passes the other object's Collider2D, which is null when it has none.
        Send(target, "OnTriggerEnter2D", other.GetComponent<Collider2D>());
    }

    public static Sprite Sprite(string name)
    {
        // An 8×8 blank texture, used whole, with the pivot at its centre.
        Sprite s = UnityEngine.Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), new Vector2(0.5f, 0.5f));
        s.name = name;
        return s;
    }

    public static AudioClip Clip(float seconds = 0.1f)
    {
        // Mono at 44100 Hz, with samples equal to rate times seconds; 0.1 s gives 4410 samples.
        return AudioClip.Create("clip", (int)(44100 * seconds), 1, 44100, false);
    }

    public static SpawnPool Pool(string name, params GameObject[] prefabs)
    {
        // The object is named name plus "Pool", while poolName is the key that PoolManager.Pools
        // is read by, as Kit does with "Enemy".
        return Make<SpawnPool>(name + "Pool", p =>
        {
            p.poolName = name;
            p.prefabs = prefabs.Select(g => g.transform).ToList();
        });
    }
}

/// <summary>
/// The in-level scene GameManager needs: the hero prefab under Resources, the camera, the pools,
/// the HUD and panels, and the services the win and lose paths report to.
/// </summary>
public static class Play
{
    public static GameManager Game;
    public static UIManager Ui;
    public static GameObject Camera;
    public static FishLevelPopup Popup;

    public static MainCharacter Hero
    {
        // Reads the component afresh on each call; Game and its Player must already exist.
        get { return Game.Player.GetComponent<MainCharacter>(); }
    }

    /// <summary>
    /// The hero prefab GameManager loads as "Character/NV" + index.
    /// </summary>
    public static GameObject HeroPrefab(int index = 0)
    {
        // The player's bullet is tagged BulletPlayer and marked for the Item pool.
        GameObject bullet = Scene.Prefab("Bullet", "BulletPlayer", typeof(BoxCollider2D), typeof(Projectile));
        bullet.AddComponent<PoolObject>()._name = PoolObject.PoolName.Item;
        GameObject weapon = Scene.Prefab("Weapon");
        Weapon w = weapon.AddComponent<Weapon>();
        w.Projectile = bullet.GetComponent<Projectile>();
        w.ProjectileFireLocation = Scene.Obj("FireLocation", weapon.transform).transform;

        // The hero template is tagged "Player".
        GameObject hero = Scene.Prefab("Hero" + index, "Player", typeof(BoxCollider2D), typeof(Animator), typeof(SkeletonAnimator), typeof(CorgiController), typeof(CharacterJetpack));
        MainCharacter mc = hero.AddComponent<MainCharacter>();
        mc.IndexCharacter = index;
        mc.ShieldEff = Scene.Obj("Shield", hero.transform, null, false);
        mc.HealthEff = Scene.Obj("HealthEff", hero.transform, null, false);
        // Chained assignment: the three normal configs share one asset with speed 6, and the three
        // fast ones share another with speed 10.
        mc._MovementDefaultConfig = mc._MovementSwimConfig = mc._MovementFlyConfig = Config(6);
        mc._MovementFastConfig = mc._MovementSwimFastConfig = mc._MovementFlyFastConfig = Config(10);
        CharacterMelee melee = hero.AddComponent<CharacterMelee>();
        melee.IndexCharacter = index;
        // A one-bit mask, so melee hits only the Enemies layer.
        melee.CollisionMask = 1 << LayerMask.NameToLayer("Enemies");
        melee.JumpKickPoint = Scene.Obj("JumpKickPoint", hero.transform).transform;
        hero.AddComponent<CharacterShoot>().InitialWeapon = w;
        hero.AddComponent<CharacterKeyManager>().Key = Scene.Obj("Key", hero.transform, null, false);
        EngineHost.AddResource("Character/NV" + index, hero);
        return hero;
    }

    static PlayerConfig Config(float speed)
    {
        PlayerConfig c = ScriptableObject.CreateInstance<PlayerConfig>();
        c.speedMove = speed;
        c.gravity = -30;
        c.jumpHeight = 3;
        // Jumping and melee attack are both enabled on every config built here.
        c.jumpEnable = c.meeattackEnable = true;
        return c;
    }

    /// <summary>
    /// Builds the level scene; with isTest GameManager loads no map, so the hero stands alone.
    /// extraPools are added to the "Enemy", "Item" and "Effect" pools by name prefix.
    /// </summary>
    public static GameManager Build(bool isTest = true, int heroIndex = 0)
    {
        GameData.Init();
        // The saved current-character index matches the hero prefab registered on the next line.
        PlayerPrefs.SetInt("IndexCharacterCurrent", heroIndex);
        HeroPrefab(heroIndex);
        Camera = Scene.Obj("Main Camera", null, "MainCamera");
        Camera.AddComponent<UnityEngine.Camera>();
        Camera.AddComponent<ProCamera2D>();
        Camera.AddComponent<ProCamera2DShake>();
        Camera.AddComponent<ProCamera2DNumericBoundaries>();
        Scene.Obj("Lau-dai").transform.position = new Vector3(100, 0, 0);

        GameObject coin = Scene.Prefab("CoinPool", "ItemBonus_Coin", typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Animator), typeof(Coin));
        coin.AddComponent<PoolObject>()._name = PoolObject.PoolName.Item;
        // The Item pool starts with the coin prefab; the Enemy pool starts empty, and Kit adds
        // enemies to it.
        Scene.Pool("Item", coin);
        Scene.Pool("Enemy");
        Scene.Pool("Effect", Scene.Prefab("DamageEffect"), Scene.Prefab("PassCheckPoint"));
        // CoinEff and ExplodeEff share one template.
        Scene.Make<EffManager>("EffManager", e => e.CoinEff = e.ExplodeEff = Scene.Prefab("Eff"));
        Scene.Make<GPSManager>("GPSManager", g =>
        {
            g.IsActive = true;
            g.LeaderBoards = new System.Collections.Generic.List<string> { "level", "star", "coin" };
        });
        // The UI is made before GameManager, whose start-up runs as soon as Make activates it.
        Ui = Scene.Make<UIManager>("UIManager", BuildUi);
        Game = Scene.Make<GameManager>("GameManager", g =>
        {
            g.isTest = isTest;
            g._Camera = Camera;
        });
        // Added to an already active object, so InputManager wakes after GameManager.
        Game.gameObject.AddComponent<InputManager>();
        return Game;
    }

    static void BuildUi(UIManager ui)
    {
        Transform t = ui.transform;
        ui.TextBullet = Scene.Ui<Text>("TextBullet", t);
        ui.TextCoin = Scene.Ui<Text>("TextCoin", t);
        ui.HealthBar = Scene.Ui<Image>("HealthBar", t);
        ui.Stars = new[] { Scene.Obj("Star1", t), Scene.Obj("Star2", t), Scene.Obj("Star3", t) };
        // The panels start hidden; tests check GuiShop's activeSelf to see whether the shop
        // opened.
        ui.GuiShop = Scene.Obj("GuiShop", t, null, false);
        ui.GuiPause = Scene.Obj("GuiPause", t, null, false);
        ui.PopupRate = Scene.Obj("PopupRate", t, null, false);
        ui.DialogQuit = Scene.Obj("DialogQuit", t, null, false);
        ui.GuiFinishLevel = Scene.Obj("GuiFinishLevel", t, null, false);
        Transform finish = ui.GuiFinishLevel.transform;
        // One notification object is shared by the win and lose groups.
        GameObject notice = Scene.Obj("PopupNotification", finish, null, false);
        notice.AddComponent<PopupNotification>().mess = Scene.Ui<Text>("Mess", notice.transform);
        GrButtonWin win = Scene.Obj("GrBtWin", finish, null, false).AddComponent<GrButtonWin>();
        win.LeveCurrent = Scene.Ui<Text>("Level", win.transform);
        win.TextEarnCoinWin = Scene.Ui<Text>("EarnCoin", win.transform);
        win.TextEarnCoinMission = Scene.Ui<Text>("Bonus", win.transform);
        win.BtDoubleCoin = Scene.Obj("BtDoubleCoin", win.transform);
        win.PopupNotification = notice;
        GrButtonLose lose = Scene.Obj("GrBtLose", finish, null, false).AddComponent<GrButtonLose>();
        lose.LeveCurrent = Scene.Ui<Text>("Level", lose.transform);
        lose.TextEarnCoinLose = Scene.Ui<Text>("EarnCoin", lose.transform);
        lose.TextRelifeGold = Scene.Ui<Text>("RelifeGold", lose.transform);
        lose.BtPlayAgain = Scene.Ui<RectTransform>("BtPlayAgain", lose.transform);
        lose.BtRelifeVideo = Scene.Ui<RectTransform>("BtRelifeVideo", lose.transform);
        lose.BtRelifeGold = Scene.Ui<RectTransform>("BtRelifeGold", lose.transform);
        lose.BtMain = Scene.Ui<RectTransform>("BtMain", lose.transform);
        lose.PopupNotification = notice;
        // The popup sits on GuiFinishLevel itself and refers to both button groups.
        Popup = finish.gameObject.AddComponent<FishLevelPopup>();
        Popup.anim = Scene.Ui<SkeletonGraphic>("Anim", finish);
        Popup.GrBtWin = win.gameObject;
        Popup.GrBtLose = lose.gameObject;
        Popup.Lose = "lose";
        Popup.Win1 = "win1";
        Popup.Win2 = "win2";
        Popup.Win3 = "win3";
    }
}
