// The start: does the engine's part for the splash and home scenes, then prints the home scene's state.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static void Main()
    {
        // Progress is kept in a file beside the program, so it lasts between runs.
        EngineHost.PlayerPrefsFile = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        // The handler is attached before any scene loads, so it sees the load of Home that the
        // splash leads to; other scenes pass through untouched, and BuildHome fills the freshly
        // loaded Home scene.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "Home")
            {
                BuildHome();
            }
        };

        // Creating Intro starts the splash; the loop then runs frames until the active scene is
        // Home, stopping after 1000 frames at most, so the scene printed below may still be
        // another one.
        new GameObject("Intro").AddComponent<Intro>();
        for (int i = 0; i < 1000 && SceneManager.GetActiveScene().name != "Home"; i++)
        {
            EngineHost.Frame();
        }
        // One more frame runs HomeControl.Start, which initialises GameData.
        EngineHost.Frame();

        Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
        Console.WriteLine("Music: " + (GameData.IsMusicOn ? "on" : "off") + ", playing: " + SoundManager.instance.GetSourceMusic().isPlaying);
        Console.WriteLine("Sound: " + (GameData.IsSoundOn ? "on" : "off"));
        Console.WriteLine("Coins: " + GameData.Coin);
    }

    static void BuildHome()
    {
        GameObject sound = new GameObject("SoundManager");
        // The object stays inactive while components are added and wired, because Unity defers
        // Awake on an inactive object until SetActive(true), so SoundManager wakes with its clips
        // already set.
        sound.SetActive(false);
        sound.AddComponent<AudioSource>();
        SoundManager soundManager = sound.AddComponent<SoundManager>();
        // Length is in samples: 4410 at 44100 Hz gives a 0.1 s click, and 441000 a 10 s home
        // track.
        soundManager.SoundClick = AudioClip.Create("Click", 4410, 1, 44100, false);
        soundManager.MusicBGHome = AudioClip.Create("BGHome", 441000, 1, 44100, false);
        sound.SetActive(true);

        GameObject home = new GameObject("HomeControl");
        // Same order as the sound object: HomeControl's Awake waits until its dialogs, images and
        // sprites are all assigned.
        home.SetActive(false);
        HomeControl control = home.AddComponent<HomeControl>();
        control.DialogQuit = Dialog("DialogQuit");
        control.DialogSetting = Dialog("DialogSetting");
        control.MusicImage = new GameObject("Music").AddComponent<Image>();
        control.SoundImage = new GameObject("Sound").AddComponent<Image>();
        // Index 0 is the on icon and index 1 the off icon; the images below start on the on icons.
        control.MusicState = new[] { Icon("MusicOn"), Icon("MusicOff") };
        control.SoundState = new[] { Icon("SoundOn"), Icon("SoundOff") };
        control.MusicImage.sprite = control.MusicState[0];
        control.SoundImage.sprite = control.SoundState[0];
        home.SetActive(true);
    }

    static GameObject Dialog(string name)
    {
        GameObject dialog = new GameObject(name);
        // Each dialog gets one child named Panel and is returned hidden.
        new GameObject("Panel").transform.parent = dialog.transform;
        dialog.SetActive(false);
        return dialog;
    }

    static Sprite Icon(string name)
    {
        // A blank 64 by 64 texture, cut as one full-size sprite with its pivot at the centre.
        Sprite sprite = Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }
}
