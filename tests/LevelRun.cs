// Starts the level with the values a past run of the menu saved (its first-launch defaults, then
// the mission, difficulty and hero picked), and walks and looks around in it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

static class LevelRun
{
    /// <summary>The level of type levelType with hero (0-based) at diff; more saves further values.</summary>
    public static GameRun Start(int levelType, int hero = 0, string diff = "easy", Action more = null) =>
        new GameRun(Scenes.Level, () => { Seed(levelType, hero, diff); more?.Invoke(); });

    /// <summary>The keys of MenuController.Awake's first-launch block that the level reads, and the picks.</summary>
    public static void Seed(int levelType, int hero, string diff)
    {
        foreach (string key in new[] { "FirstLaunch", "FirstLaunch2", "music", "gun1" })
            PlayerPrefs.SetInt(key, 1);
        PlayerPrefs.SetInt("coins", 0);
        int[] ammo = { 20, 12, 30, 8, 108 }, damage = { 25, 8, 8, 80, 4 };
        int[] attack = { 15, 20, 5, 30, 15 }, armor = { 15, 5, 20, 10, 5 }, speed = { 250, 300, 250, 400, 350 }, melee = { 20, 15, 35, 30, 25 };
        for (int i = 1; i <= 5; i++)
        {
            PlayerPrefs.SetInt("gun" + i + "ammo", ammo[i - 1]);
            PlayerPrefs.SetInt("gun" + i + "maxAmmo", ammo[i - 1]);
            PlayerPrefs.SetInt("gun" + i + "damage", damage[i - 1]);
            PlayerPrefs.SetInt("hero" + i + "healt", 100);
            PlayerPrefs.SetInt("hero" + i + "attack", attack[i - 1]);
            PlayerPrefs.SetInt("hero" + i + "armor", armor[i - 1]);
            PlayerPrefs.SetInt("hero" + i + "speed", speed[i - 1]);
            PlayerPrefs.SetInt("hero" + i + "melee", melee[i - 1]);
            PlayerPrefs.SetInt("mission" + i, 0);
            PlayerPrefs.SetString("mission" + i + "diff", "easy");
        }
        PlayerPrefs.SetInt("levelType", levelType);
        PlayerPrefs.SetInt("currHero", hero);
        PlayerPrefs.SetString("mission" + (levelType + 1) + "diff", diff);
    }

    /// <summary>Saves these keys at 1 (guns bought, say) and gives hero1 health enough to outlast the bites.</summary>
    public static Action Bought(params string[] keys) => () =>
    {
        foreach (string key in keys)
            PlayerPrefs.SetInt(key, 1);
        PlayerPrefs.SetInt("hero1healt", 100000);
    };

    /// <summary>Goes on from the loading scene to the level as the menu's Play does, through LoadingScript.</summary>
    public static void EnterLevel()
    {
        while (Engine.ActiveScene != Scenes.Menu)
            Engine.Frame();
        LoadingScript.i.LoadScene(Scenes.Level);
        while (Engine.ActiveScene != Scenes.Level)
            Engine.Frame();
    }

    public static GameController Control => GameObject.Find("GM").GetComponent<GameController>();
    public static PlayerMovement Hero => Control.player.GetComponent<PlayerMovement>();
    public static Vector2 PlayerAt => Hero.transform.position;
    public static float X(string name) => GameObject.Find(name).transform.position.x;

    /// <summary>The zombies on the map now, the boss too once it came.</summary>
    public static List<ZombieController> Zombies => Control.zombieObject.GetComponentsInChildren<ZombieController>().ToList();

    /// <summary>The crates and barrels still standing.</summary>
    public static List<MapObjectController> MapObjects => Map.GetComponentsInChildren<MapObjectController>().ToList();

    /// <summary>The map the crates, zombies and pickups stand on.</summary>
    public static Transform Map => Control.zombieObject.transform.parent;

    /// <summary>Runs frames until done() holds (or seconds pass) and returns what they printed.</summary>
    public static string Until(this GameRun run, Func<bool> done, double seconds = 30)
    {
        string printed = "";
        for (int n = 0; n < seconds * 60 && !done(); n++)
            printed += run.Do("wait 0.017");
        return printed;
    }

    /// <summary>Holds the keys that walk the player to spot() frame by frame, until there or stuck for 0.5 s; onFrame sees each frame's print.</summary>
    public static void WalkTo(this GameRun run, Func<Vector2> spot, Action<string> onFrame = null, double seconds = 12)
    {
        string[] keys = { "D", "A", "W", "S" };
        Vector2 last = Vector2.zero;
        for (int n = 0, stuck = 0; n < seconds * 60 && stuck < 30; n++)
        {
            Vector2 d = spot() - PlayerAt;
            bool[] go = { d.x > 0.06f, d.x < -0.06f, d.y > 0.06f, d.y < -0.06f };
            if (!go.Contains(true))
                break;
            stuck = d == last ? stuck + 1 : 0;
            last = d;
            for (int k = 0; k < 4; k++)
                run.Do((go[k] ? "hold " : "release ") + keys[k]);
            string printed = run.Do("wait 0.017");
            onFrame?.Invoke(printed);
        }
        foreach (string k in keys)
            run.Do("release " + k);
    }

    /// <summary>Walks level with a map object, side (1.5 or -1.5) beside it, faces it and runs the commands.</summary>
    public static string Beside(this GameRun run, MapObjectController target, float side, params string[] commands)
    {
        run.WalkTo(() => (Vector2)target.transform.position + new Vector2(side, 0));
        return run.Do(side < 0 ? "press D" : "press A") + run.Do(commands);
    }
}
