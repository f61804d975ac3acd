/*
 * Builds the menu scenes for tests: home, world map, level buttons, character select and shop.
 * Each builder creates the objects a component needs and assigns them inside Scene.Make's setup
 * callback. Objects the menus show or hide start inactive, so a test can read their state
 * afterwards. Active reports the active scene's name, which tests use to see which scene a button
 * loaded.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The menu scenes (home, world map, character select, shop) as their jobs need them.
public static class MenuScene
{
    public static string Active => SceneManager.GetActiveScene().name;

    public static void Sound()
    {
        // Home and Map both need a SoundManager with an AudioSource; the home music clip takes the
        // argument 10.
        Scene.Make<SoundManager>("SoundManager", s =>
        {
            s.gameObject.AddComponent<AudioSource>();
            s.SoundClick = Scene.Clip();
            s.MusicBGHome = Scene.Clip(10);
        });
    }

    // An inactive dialog whose first child is its panel.
    public static GameObject Dialog(string name, Transform parent = null)
    {
        GameObject d = Scene.Obj(name, parent, null, false);
        Scene.Ui<RectTransform>("Panel", d.transform);
        return d;
    }

    public static Sprite[] Sprites(params string[] names) => names.Select(Scene.Sprite).ToArray();

    /// <summary>
    /// Three inactive objects named name0 to name2, used for star and shadow images.
    /// </summary>
    static GameObject[] Objs(string name, Transform parent) => Enumerable.Range(0, 3).Select(i => Scene.Obj(name + i, parent, null, false)).ToArray();

    public static HomeControl Home()
    {
        Sound();
        Scene.Make<GPSManager>("GPSManager", g => g.IsActive = true);
        return Scene.Make<HomeControl>("HomeControl", h =>
        {
            h.DialogQuit = Dialog("DialogQuit");
            h.DialogSetting = Dialog("DialogSetting");
            h.MusicState = Sprites("MusicOn", "MusicOff");
            h.SoundState = Sprites("SoundOn", "SoundOff");
            h.MusicImage = Scene.Ui<Image>("Music");
            h.SoundImage = Scene.Ui<Image>("Sound");
            // Both images start on the "on" sprite; the home test sees them switch to "off" after
            // a frame when saved state says so.
            h.MusicImage.sprite = h.MusicState[0];
            h.SoundImage.sprite = h.SoundState[0];
        });
    }

    public static MapControl Map()
    {
        Sound();
        Scene.Obj("Main Camera", null, "MainCamera").AddComponent<Camera>();
        return Scene.Make<MapControl>("MapControl", m =>
        {
            m.PanelContinueGame = Scene.Obj("PanelContinueGame", null, null, false);
            m.Shop = Scene.Obj("Shop", null, null, false);
            m.Message = Scene.Obj("Message", null, null, false);
            m.TitlePanelContinueGame = Scene.Ui<Text>("Title");
            m.WorldMap = Scene.Ui<RectTransform>("WorldMap");
            // Four maps with one world position each; map n puts WorldMap at -worldPos[n - 1], for
            // example -4200 for map 4.
            m.MaxMap = 4;
            m.worldPos = new[] { 0, 1400, 2800, 4200 };
        });
    }

    // A swipe on a 1920x1080 screen: 108 pixels to a world unit.
    public static void Swipe(float fromX, float toX)
    {
        // Press and release each get their own frame; for example 1500 to 500 pixels is 1000 / 108
        // ≈ 9.3 world units.
        EngineHost.MouseDown(0, new Vector3(fromX, 540, 0));
        EngineHost.Frame();
        EngineHost.MouseUp(0, new Vector3(toX, 540, 0));
        EngineHost.Frame();
    }

    public static LevelInfo Level(int map, int level, int starCondition = -1)
    {
        return Scene.Make<LevelInfo>("Level" + map + "-" + level, l =>
        {
            l.gameObject.AddComponent<Animator>().enabled = false;
            l.MapIndex = map;
            l.Level = level;
            l.CurrentMap = map + "-" + level;
            l.LockImage = Scene.Obj("Lock", l.transform);
            l.ShadowStarImg = Objs("Shadow", l.transform);
            l.StarImg = Objs("Star", l.transform);
            // The default -1 means no star condition; the private _TotalStarCondition is set
            // through reflection.
            l._IsStarCondition = starCondition >= 0;
            typeof(LevelInfo).GetField("_TotalStarCondition", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(l, starCondition);
        });
    }

    // Character 0 is free; character 1 needs 3 stars and 300 coins, character 2 6 stars and 1000.
    public static SelectCharacterManager Select(out SelectCharacterManager.CharacterElement[] c)
    {
        // An out parameter cannot be captured in a lambda, so the array is also held in a local
        // for the callback.
        var chars = c = new[] { Character(0, 0, 0), Character(1, 3, 300), Character(2, 6, 1000) };
        return Scene.Make<SelectCharacterManager>("SelectCharacter", s =>
        {
            s._ToaskMoney = Scene.Obj("Toast", s.transform, null, false);
            s._CharacterElements = chars;
        });
    }

    static SelectCharacterManager.CharacterElement Character(int index, int stars, int coins)
    {
        // Each character has its own top-level object holding its inactive lock, avatar, upgrade
        // group and popups.
        Transform t = Scene.Obj("Character" + index).transform;
        return new SelectCharacterManager.CharacterElement
        {
            _Index = index,
            _TotalStarUnlockRequire = stars,
            _TotalCoinUnlockRequire = coins,
            _BtLock = Scene.Obj("Lock", t, null, false),
            _Avatar = Scene.Obj("Avatar", t, null, false),
            _GroupUpgrade = Scene.Obj("GroupUpgrade", t, null, false),
            _PopupLock = Dialog("PopupLock", t),
            _PopupUnlock = Dialog("PopupUnlock", t),
            _ImageButtonSelect = Scene.Ui<Image>("Button", t),
            _ImageStateButtonChar = Sprites("Viewed", "NotViewed"),
            _RenderStateUsing = Scene.Ui<Image>("Using", t),
            _ImageStateUsing = Sprites("Free", "InUse"),
            _ItemsBarProcess = Enumerable.Range(0, 8).Select(i => Scene.Ui<Image>("Bar" + i, t)).ToArray(),
            _ButtonUpgrade = Enumerable.Range(0, 8).Select(i =>
            {
                // Each of the eight upgrade buttons gets a Price text, which the select test reads
                // for the next price.
                Button b = Scene.Ui<Button>("Upgrade" + i, t);
                Scene.Ui<Text>("Price", b.transform);
                return b;
            }).ToArray(),
        };
    }

    // A ShopManager on the inactive host: tabs inapp, item, upgrade; item prices 10..50.
    public static ShopManager Shop(GameObject host, bool home = false, bool map = false)
    {
        Transform t = host.transform;
        ShopManager s = host.AddComponent<ShopManager>();
        s.IsShopHome = home;
        s.IsShopMap = map;
        // Only the first tab's GUI starts active.
        s.Guis = new[] { Scene.Obj("GuiInapp", t), Scene.Obj("GuiItem", t, null, false), Scene.Obj("GuiUpgrade", t, null, false) };
        s.BtSelectGui = new[] { "TabInapp", "TabItem", "TabUpgrade" }.Select(n => Scene.Ui<Image>(n, t).gameObject.AddComponent<Button>()).ToArray();
        s.StateBtGuiInapp = Sprites("InappOn", "InappOff");
        s.StateBtGuiItem = Sprites("ItemOn", "ItemOff");
        s.StateBtGuiUpgrade = Sprites("UpgradeOn", "UpgradeOff");
        s.PriceItems = new[] { 10, 20, 30, 40, 50 };
        s.TxtPriceItems = Enumerable.Range(0, 5).Select(i => Scene.Ui<Text>("Price" + i, t)).ToArray();
        s.CoinInapps = new[] { 1000, 3000, 7000, 40000 };
        s.TxtTotalCoin = Scene.Ui<Text>("TotalCoin", t);
        s.PanelTip = Scene.Ui<RectTransform>("PanelTip", t).gameObject;
        Scene.Ui<Text>("Tip", s.PanelTip.transform);
        s.TouchSfx = s.BuySfx = Scene.Clip();
        return s;
    }

    /// <summary>
    /// Reads the first Text under PanelTip, the Tip text made by Shop.
    /// </summary>
    public static string Tip(ShopManager s) => s.PanelTip.GetComponentInChildren<Text>().text;

    // The level scene with its shop open, the spawn shield over; with no map, the default
    // movement is set as LevelManager does for a default level.
    public static ShopManager LevelShop()
    {
        Play.Build();
        ShopManager s = Shop(Play.Ui.GuiShop);
        // 3.5 s lets the spawn shield end; with no map, the default movement config is then loaded
        // by hand before the shop opens.
        EngineHost.Run(3.5f);
        Play.Hero.LoadMovementDefaultConfig();
        Play.Game.OnShowShopInMap();
        EngineHost.Frame();
        return s;
    }
}
