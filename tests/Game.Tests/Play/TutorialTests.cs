/*
 * Walks the hero through the tutorial by placing it at set x positions and checks which controls
 * and step panels are active after each move. The all array joins five buttons and four steps:
 * indices 0–4 are Jump, Punch, Fire, MoveLeft and MoveRight, and 5–8 are steps 0–3. The second
 * test saves a checkpoint first, and the tutorial then removes itself and puts enemies at its
 * three spots.
 */
using System.Linq;
using MoreMountains.CorgiEngine;
using UnityEngine;
using Xunit;

namespace PlayTests;

public class TutorialTests : EngineTest
{
    static Toturial Tutorial(GameObject e1, GameObject e2, GameObject e3)
    {
        return Scene.Make<Toturial>("Toturial", t =>
        {
            for (int i = 0; i < 4; i++)
            {
                // The four step children are created inactive inside Make's set, so they exist
                // before the tutorial wakes.
                Scene.Obj("Step" + i, t.transform, null, false);
            }
            t.EnemyToturial1 = e1;
            t.EnemyToturial2 = e2;
            t.EnemyToturial3 = e3;
        });
    }

    static void At(float x, float y = 0)
    {
        Play.Hero.transform.position = new Vector3(x, y, 0);
        // Two frames let the tutorial's per-frame checks see the new position.
        EngineHost.Frames(2);
    }

    static void Shown(GameObject[] all, params int[] on)
    {
        // Index i is expected active exactly when on contains it; Shown(all, 3, 4), for example,
        // expects only MoveLeft and MoveRight.
        Assert.Equal(Enumerable.Range(0, all.Length).Select(on.Contains), all.Select(g => g.activeSelf));
    }

    [Fact]
    public void TutorialWalksFourStepsAndSaves()
    {
        MainCharacter hero = Kit.Start();
        GameObject dummy = Scene.Prefab("Dummy", null, Kit.EnemyParts);
        dummy.GetComponent<Health>().IsEnemyToturial = true;
        dummy.transform.position = new Vector3(16.3f, 0, 0);
        dummy.SetActive(true);
        dummy.layer = LayerMask.NameToLayer("Enemies");
        GameObject[] bt = new[] { "Jump", "Punch", "Fire", "MoveLeft", "MoveRight" }.Select(n => Scene.Obj("Button_" + n)).ToArray();
        Transform steps = Tutorial(dummy, Scene.Obj("Dummy2"), Scene.Obj("Dummy3")).transform;
        GameObject[] all = bt.Concat(Enumerable.Range(0, 4).Select(i => steps.GetChild(i).gameObject)).ToArray();
        EngineHost.Frame();
        Shown(all, 3, 4);
        At(9.5f);
        Shown(all, 0, 4, 5);
        // Raising the hero to y 6 at nearly the same x brings back the opening state of only the
        // move buttons.
        At(9.7f, 6);
        Shown(all, 3, 4);
        At(15.3f);
        Shown(all, 1, 6);
        // The attack takes down the dummy, and after 1.3 s the tutorial is back to Jump and the
        // move buttons.
        hero.SendMessage("Attack1");
        EngineHost.Run(1.3f);
        Shown(all, 0, 3, 4);
        At(19.6f);
        Shown(all, 0, 2, 7);
        // Destroying the second enemy object is what moves the tutorial on from its step.
        Object.Destroy(GameObject.Find("Dummy2"));
        EngineHost.Frames(2);
        Shown(all, 3, 4);
        At(32);
        Shown(all, 0, 1, 8);
        Object.Destroy(GameObject.Find("Dummy3"));
        EngineHost.Frames(2);
        Shown(all, 0, 1, 2, 3, 4);
        // Finishing the tutorial saves IsShowToturial as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("IsShowToturial"));
        NoErrors();
    }

    [Fact]
    public void ReturningPlayerGetsEnemiesInsteadOfTutorial()
    {
        Kit.Start();
        // A saved checkpoint index marks a returning player.
        PlayerPrefs.SetInt("IndexCheckPoint1", 1);
        for (int i = 1; i <= 4; i++)
        {
            Kit.EnemyPrefab("MO" + i + "Enemy", i);
        }
        // Three spots, all at the origin except the second, which is moved to x 5.
        GameObject[] spots = Enumerable.Range(1, 3).Select(i => Scene.Obj("Spot")).ToArray();
        spots[1].transform.position = new Vector3(5, 0, 0);
        Toturial tut = Tutorial(spots[0], spots[1], spots[2]);
        EngineHost.Frames(2);
        // After two frames the tutorial object has destroyed itself.
        Assert.True(tut == null);
        // One enemy per spot, so the sorted x positions are 0, 0 and 5.
        Assert.Equal(new[] { 0f, 0f, 5f }, Object.FindObjectsOfType<Health>().Select(h => h.transform.position.x).OrderBy(x => x));
        NoErrors();
    }
}
