using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static LevelRun;

// The level's core jobs, each played through the example's level scene with saved values.
public class LevelTests
{
    // Job: the level starts for each mission type with the saved hero, mission and difficulty.
    [Fact]
    public void EachMissionTypeStartsWithTheSavedHeroGoalAndPickups()
    {
        string[] icons = { null, "coins", "zombieHead", "zombieHead", "timer" };
        int[] armor = { 15, 5, 20, 10, 5 };
        for (int type = 0; type <= 4; type++)
        {
            using var run = Start(type, hero: type, diff: "medium");
            run.Do("wait 0.1");
            GameController c = Control;
            Assert.Same(c.characters[type], c.player);
            Assert.Equal("player", c.player.name);
            Assert.Equal(new[] { type }, Enumerable.Range(0, 5).Where(i => c.characters[i].activeSelf));
            Assert.Equal(100 * armor[type] / 10, Hero.health);
            Assert.Equal("medium", c.diff);
            Assert.Equal(type != 0, c.goalIcon.activeSelf);
            if (type != 0)
                Assert.Equal(icons[type], c.icon.sprite.name);
            Assert.Equal(type == 2, c.barricade.activeSelf);
            if (type == 2)
            {
                // The world moved so the barricade's spot is at x -10, where the hero stands.
                Assert.Empty(MapObjects);
                Assert.Equal(new Vector2(-10, -2.5f), PlayerAt);
                Assert.Equal(400, c.barricade.GetComponent<MapObjectController>().health);
                Assert.Equal(X("FarLeftBound"), X("boundsLeft"));
                continue;
            }
            // Three of each: dynamite, medkit, ammo and coin crates, on the street between the far bounds.
            Assert.Equal(new[] { 0, 0, 0, 1, 1, 1, 2, 2, 2, 3, 3, 3 }, MapObjects.Select(m => m.objectType).OrderBy(t => t));
            Assert.All(MapObjects, m => Assert.InRange(m.transform.position.x, X("FarLeftBound"), X("FarRightBound")));
            Assert.All(MapObjects, m => Assert.InRange(m.transform.position.y, -5.1f, -0.7f));
        }
    }

    // Job: walking by keys and joystick; the bounds stop the player and scroll the world, the map's ends stop both.
    [Fact]
    public void WalkingStopsAtTheBoundsScrollsTheWorldAndStopsAtTheMapsEnd()
    {
        using var run = Start(3, more: Bought());
        AudioSource steps = Control.walkingSource.GetComponent<AudioSource>();
        run.Do("hold D", "wait 1");
        Assert.InRange(PlayerAt.x, 5, 7);
        Assert.Equal(0, X("World"));
        Assert.Equal(1, steps.volume);
        run.Do("wait 2", "release D", "wait 0.1");
        Assert.InRange(PlayerAt.x, 10, 10.5f);
        Assert.True(X("World") < -5);
        Assert.Equal(0, steps.volume);
        run.Do("hold W", "wait 1", "release W");
        Assert.InRange(PlayerAt.y, 0, 0.2f);
        run.Do("hold S", "wait 1.5", "release S");
        Assert.InRange(PlayerAt.y, -5.2f, -5);

        Vector2 at = PlayerAt;
        run.Do("touch 300 300", "drag 100 500", "wait 0.5", "lift");
        Assert.True(PlayerAt.x < at.x - 2 && PlayerAt.y > at.y + 2);

        run.Do("hold A", "wait 12");
        float end = X("endOfMapLeft"), x = PlayerAt.x;
        run.Do("wait 1");
        Assert.Equal(end, X("endOfMapLeft"));
        Assert.Equal(x, PlayerAt.x);
        Assert.InRange(x, -10.5f, -10);

        // With the music off the footsteps stay silent.
        run.Do("release A", "wait 0.1", "click settings", "wait 0.6", "click music", "click resume", "hold D", "wait 0.5");
        Assert.True(PlayerAt.x > x + 2);
        Assert.Equal(0, steps.volume);
    }

    // Job: waves of three from one side every 8 s, held at 15; one at a time from the right in type 2; the boss in type 0.
    [Fact]
    public void WavesComeEveryEightSecondsHoldAtFifteenComeSinglyInTypeTwoAndEndWithTheBoss()
    {
        using (var run = Start(3, more: Bought()))
        {
            run.Do("wait 0.1");
            Assert.Equal(3, Zombies.Count);
            Assert.True(Zombies.All(z => z.transform.position.x < -13) || Zombies.All(z => z.transform.position.x > 13));
            run.Do("wait 8");
            Assert.Equal(6, Zombies.Count);
            run.Do("wait 24");
            Assert.Equal(15, Control.zombiesOnScreen);
            run.Do("wait 8.5");
            Assert.Equal(15, Zombies.Count);
        }
        using (var run = Start(2, more: Bought()))
        {
            run.Do("wait 7.1");
            Assert.Equal(3, Zombies.Count);
            Assert.All(Zombies, z => Assert.True(z.onRight));
        }
        using (var run = Start(0, more: Bought()))
        {
            run.Do("wait 31.9");
            Assert.False(Control.zombieBoss.activeSelf);
            run.Do("wait 0.2");
            Assert.True(Control.zombieBoss.activeSelf);
            Assert.Equal(13, Zombies.Count);
            run.Do("wait 8.5");
            Assert.Equal(13, Zombies.Count);
        }
    }

    // Job: zombies walk to the player and bite; at 0 health he dies and the level is lost, refunding half the spent ammo.
    [Fact]
    public void ZombiesBiteThePlayerToDeathAndTheLossRefundsHalfTheSpentAmmo()
    {
        // Harmless guns, so that no zombie dies and drops ammo to pick up.
        using var run = Start(3, more: () =>
        {
            PlayerPrefs.SetInt("gun2", 1);
            PlayerPrefs.SetInt("gun1damage", 0);
            PlayerPrefs.SetInt("gun2damage", 0);
            PlayerPrefs.SetInt("gun2ammo", 1);
        });
        // The shotgun spends more than the 1 shell it started with, after a pack of 4 came in; no crate stands in its way.
        GameObject pack = UnityEngine.Object.Instantiate(MapObjects.First(m => m.objectType == 2).gun2ammo, Map);
        foreach (MapObjectController crate in MapObjects)
            crate.gameObject.SetActive(false);
        pack.transform.position = PlayerAt + new Vector2(0.5f, 0);
        run.Do("wait 0.1", "press Q", "press F", "wait 1.1", "press F", "wait 1.1", "click gun1");
        Assert.Equal(3, PlayerPrefs.GetInt("gun2ammo"));
        run.Do("press F", "wait 1.1", "press F", "wait 1.1");
        Assert.Equal(18, PlayerPrefs.GetInt("gun1ammo"));
        PlayerMovement p = Hero;
        int full = p.health;
        string printed = run.Until(() => p.health < full);
        Assert.Equal(0, (full - p.health) % 14);
        Assert.Contains("sound: playerHurt", printed);
        Assert.Contains("sound: zombieBite", printed);
        Assert.Contains(Zombies, z => Vector2.Distance(z.transform.position, PlayerAt) < 1);

        printed = run.Until(() => Control.gameEnded);
        Assert.True(p.health <= 0);
        Assert.Contains("sound: PlayerDead", printed);
        Assert.Contains("sound: resultFail", printed);
        Assert.Equal("death", p.GetComponent<DragonBones.UnityArmatureComponent>().animation.lastAnimationName);
        run.Do("wait 0.6");
        Assert.Equal("LEVEL FAILED", Control.missionStatus.text);
        Assert.Equal(new Vector2(960, 540), (Vector2)Control.missionBg.transform.position);
        Assert.Equal(19, PlayerPrefs.GetInt("gun1ammo"));
        // Half of 1 is nothing: the shotgun keeps the 3 it has left.
        Assert.Equal(3, PlayerPrefs.GetInt("gun2ammo"));
        Assert.Equal(Control.numOfCoins, PlayerPrefs.GetInt("coins"));
    }

    /// <summary>Runs until three zombies bite the player on one side, faces them and returns the side (1 right, -1 left).</summary>
    internal static int FaceThreeBiters(GameRun run)
    {
        int side = 0;
        run.Until(() => (side = new[] { 1, -1 }.FirstOrDefault(s => Biters(s) >= 3)) != 0);
        run.Do(side > 0 ? "press D" : "press A");
        return side;
    }

    static int Biters(int side) => Zombies.Count(z =>
    {
        Vector2 d = (Vector2)z.transform.position - PlayerAt;
        return d.x * side > 0 && Math.Abs(d.x) < 1.2f && Math.Abs(d.y) < 0.5f && z.health > 0;
    });

    // Job: five guns spend saved ammo, hit up to three zombies in line with falling damage and knockback, switch, hand over.
    [Fact]
    public void GunsSpendAmmoHitThreeInLineSwitchAndHandOverWhenEmpty()
    {
        using (var run = Start(3, more: Bought()))
        {
            int side = FaceThreeBiters(run);
            var before = Zombies.ToDictionary(z => z, z => z.health);
            Assert.Contains("sound: pistol", run.Do("press F", "wait 0.1"));
            var hit = before.Keys.Where(z => z.health < before[z]).ToList();
            // Bullets keep a third per target, facing either way: 28 is 25 plus hero1's 15 %.
            Assert.Equal(new[] { 28f, 9, 2 }, hit.Select(z => before[z] - z.health).OrderByDescending(d => d));
            Assert.All(hit, z => Assert.True(z.gotShot));
            Assert.Equal(19, PlayerPrefs.GetInt("gun1ammo"));

            // The same three set behind him; he turns and taps fire twice during one shot, which the control fires once.
            run.Do("wait 1.1", side > 0 ? "press A" : "press D");
            foreach (ZombieController z in hit)
                z.transform.position = new Vector2(2 * PlayerAt.x - z.transform.position.x, z.transform.position.y);
            before = Zombies.ToDictionary(z => z, z => z.health);
            run.Do("down fire", "up fire", "wait 0.1", "down fire", "up fire", "wait 0.1");
            Assert.Equal(new[] { 28f, 9, 2 }, before.Keys.Select(z => before[z] - z.health).OrderByDescending(d => d).Take(3));
        }
        // Harmless guns fired into three biters: no zombie dies and no crate opens, so no ammo comes back.
        using (var run = Start(3, more: () =>
        {
            Bought("gun2", "gun3", "gun4", "gun5")();
            for (int g = 1; g <= 5; g++)
                PlayerPrefs.SetInt("gun" + g + "damage", 0);
            PlayerPrefs.SetInt("gun3ammo", 3);
            PlayerPrefs.SetInt("gun4ammo", 1);
        }))
        {
            PlayerAnimationControl hands = Hero.GetComponent<PlayerAnimationControl>();
            FaceThreeBiters(run);
            run.Do("press Q");
            Assert.Equal(1, hands.currGun);
            Assert.Contains("sound: shotgun", run.Do("press F"));
            Assert.Equal(8, Control.player.GetComponent<PlayerShooting>().shotgunRenderers.Select(l => l.GetPosition(1).y).Distinct().Count());
            Assert.Equal(11, PlayerPrefs.GetInt("gun2ammo"));

            // The rifle fires until empty and hands over to the heavy gun, whose one round hands over to the minigun.
            Assert.Contains("sound: weaponSwitch", run.Do("wait 1.1", "click gun3"));
            run.Do("down fire", "wait 1", "up fire");
            Assert.Equal(0, PlayerPrefs.GetInt("gun3ammo"));
            Assert.Equal(3, hands.currGun);
            run.Do("press F", "wait 1.1");
            Assert.Equal(0, PlayerPrefs.GetInt("gun4ammo"));
            Assert.Equal(4, hands.currGun);
            run.Do("down fire", "wait 0.5", "up fire");
            int left = PlayerPrefs.GetInt("gun5ammo");
            Assert.InRange(left, 100, 106);
            run.Do("wait 0.5");
            Assert.Equal(left, PlayerPrefs.GetInt("gun5ammo"));

            run.Do("press Q");
            Assert.Equal(0, hands.currGun);
            string swing = run.Do("press Space", "wait 0.5") + run.Do("click knife");
            Assert.Equal(2, swing.Split("sound: axe").Length + swing.Split("sound: Swoosh").Length - 2);
            Assert.Equal("knife_hit1", Hero.GetComponent<DragonBones.UnityArmatureComponent>().animation.lastAnimationName);
        }
    }

    // Rule under shooting: each gun hits with its own saved damage plus the hero's attack percent, truncated
    // (80 + 15 % of 80, which in floats is 11.99, so 91).
    [Fact]
    public void EachGunHitsWithItsOwnSavedDamage()
    {
        using var run = Start(3, more: Bought("gun2", "gun4"));
        FaceThreeBiters(run);
        run.Do("click gun4");
        var before = Zombies.ToDictionary(z => z, z => z.health);
        run.Do("press F", "wait 0.1");
        Assert.Equal(91f, Zombies.Max(z => before[z] - z.health));

        // The shotgun's pellets fly ahead of him wherever he stands, here past its range of 8 from the middle.
        run.Do("wait 1.1", "click gun2", "hold D", "wait 3", "release D");
        Assert.True(PlayerAt.x > 8);
        Zombies.First(z => z.health > 0).transform.position = PlayerAt + new Vector2(2, 0);
        before = Zombies.Where(z => z.transform.position.x > PlayerAt.x + 0.5f).ToDictionary(z => z, z => z.health);
        run.Do("press F", "wait 0.1");
        Assert.Contains(before.Keys, z => z.health < before[z]);
    }

    // Job: a zombie at 0 health dies: kill count, coins and drops, death clip, fade.
    [Fact]
    public void AZombieShotDeadCountsDropsCoinsPlaysItsDeathAndFades()
    {
        using var run = Start(3, more: () => { Bought()(); PlayerPrefs.SetInt("gun1damage", 10000); });
        int side = FaceThreeBiters(run);
        var z = Zombies.Where(z => (z.transform.position.x - PlayerAt.x) * side > 0).OrderBy(z => Math.Abs(z.transform.position.x - PlayerAt.x)).First();
        run.Do("press F", "wait 0.1");
        int dead = Zombies.Count(z => z.health <= 0);
        Assert.True(z.health <= 0);
        Assert.Equal(dead, Control.zombiesKilled);
        Assert.Equal(Zombies.Count - dead, Control.zombiesOnScreen);
        Assert.Equal(dead + "/20", Control.objective.text);
        Assert.True(Control.zombieObject.GetComponentsInChildren<CollectableScript>().Count(c => c.typeOfCollectable == TypeOfCollectable.coin) >= dead);
        Assert.StartsWith("dieing", z.armatureComponent.animation.lastAnimationName);
        Assert.True(z.healtBar == null);
        run.Do("wait 1.5");
        Assert.False(z.gameObject.activeSelf);
    }

    // Job: the goal bar and text by mission type and difficulty; reaching the goal wins and pays out.
    [Fact]
    public void TheGoalShowsCoinsKillsOrTimeLeftAndReachingItPaysTheBonus()
    {
        foreach (var (type, diff, text) in new[] { (1, "medium", "0/1000"), (2, "hard", "0/60"), (4, "medium", "01:30") })
        {
            using var run = Start(type, diff: diff);
            run.Do("wait 0.1");
            Assert.Equal(text, Control.objective.text);
            Assert.Equal(0, Control.fillBar.fillAmount);
        }
        using var win = Start(4, more: Bought());
        win.Do("wait 30.1");
        Assert.Equal("00:30", Control.objective.text);
        Assert.Equal(0.5f, Control.fillBar.fillAmount, 3);
        Assert.Contains("sound: resultWin", win.Do("wait 30.1"));
        win.Do("wait 0.6");
        Assert.Equal("LEVEL CLEARED", Control.missionStatus.text);
        Assert.Equal("+300", Control.levelCLearedText.transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.Equal(Control.numOfCoins + 300, PlayerPrefs.GetInt("coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("mission5"));
        Assert.Equal(new Vector2(960, 540), (Vector2)Control.missionBg.transform.position);
    }

    // Job: pause by Escape or settings, the mission description and back, music, losing focus, restart and leaving.
    [Fact]
    public void PauseShowsTheMissionTogglesMusicAndLeavesThroughTheLoadingScene()
    {
        using var run = new GameRun(Scenes.Loading, () => Seed(4, 0, "easy"));
        EnterLevel();
        GameController c = Control;
        run.Do("wait 2.1", "press Escape", "wait 0.6");
        Assert.True(c.gamePaused);
        Assert.Equal(1, c.pauseScreen.transform.localScale.x);
        Assert.Equal(0.7f, c.bgFade.color.a, 3);
        Vector2 zombie = Zombies[0].transform.position;
        run.Do("wait 2");
        Assert.Equal(2, c.seconds);
        Assert.Equal(zombie, (Vector2)Zombies[0].transform.position);

        run.Do("click mission", "wait 0.6");
        Assert.Equal((2, 0f, 1f), (c.gameUiPhase, c.pauseScreen.transform.localScale.x, c.pauseDesc.transform.localScale.x));
        run.Do("click back", "wait 0.6");
        Assert.Equal((1, 1f, 0f), (c.gameUiPhase, c.pauseScreen.transform.localScale.x, c.pauseDesc.transform.localScale.x));
        run.Do("press Escape", "wait 0.6");
        Assert.False(c.gamePaused);
        Assert.Equal((0, 0f, 0f), (c.gameUiPhase, c.pauseScreen.transform.localScale.x, c.bgFade.color.a));

        run.Do("click settings", "wait 0.6", "click music", "wait 0.1");
        Assert.Equal((0, "musicOff"), (PlayerPrefs.GetInt("music"), GameObject.Find("musicIcon").GetComponent<UnityEngine.UI.Image>().sprite.name));
        Assert.DoesNotContain("sound:", run.Do("click resume", "wait 1"));
        Assert.False(c.gamePaused);
        run.Do("focus off");
        Assert.True(c.gamePaused);
        // Back in focus the pause holds, and Escape steps out of it.
        run.Do("focus on", "wait 0.6", "press Escape", "wait 0.6");
        Assert.False(c.gamePaused);
        run.Do("focus off");

        Assert.Equal("scene 0 loaded\nscene 2 loaded\n", string.Join("", run.Do("wait 0.6", "click restart", "wait 1.8").Split('\n').Where(l => l.StartsWith("scene")).Select(l => l + "\n")));
        Assert.Contains("scene 1 loaded", run.Do("press Escape", "wait 0.6", "click menu", "wait 1.8"));
        // Once the level is over, the result panel's continue leaves for the menu.
        EnterLevel();
        Hero.health = 0;
        Assert.Contains("scene 1 loaded", run.Do("wait 1.8", "click continue", "wait 1.8"));
    }

    // Job: draw order follows height every frame through ObjectSort; shots shake the screen.
    [Fact]
    public void DrawOrderFollowsHeightEveryFrameAndShotsShakeTheScreen()
    {
        using var run = Start(3, more: Bought());
        run.Do("wait 0.1");
        AssertSorted();
        int high = Hero.GetSortingLayer();
        run.Do("hold S", "wait 2", "release S", "wait 0.1");
        AssertSorted();
        Assert.True(Hero.GetSortingLayer() > high);

        float[] shake = Enumerable.Range(0, 10).Select(i => { run.Do(i == 0 ? "press F" : "wait 0.017"); return X("World"); }).ToArray();
        Assert.Contains(shake, x => x != 0);
        run.Do("wait 0.5");
        Assert.Equal(0, X("World"));
    }

    static void AssertSorted()
    {
        var list = Control.objectsToSort;
        float Key(GameObject o) => o.transform.position.y + (o.tag == "Barrel" ? -0.7f : o.tag == "Toilet" ? -1.1f : o.GetComponent<LineRenderer>() != null ? 1.1f : 0);
        for (int i = 0; i < list.Count; i++)
        {
            Assert.Equal(150 - i, list[i].GetComponent<ObjectSort>().GetSortingLayer());
            Assert.True(i == 0 || Key(list[i - 1]) <= Key(list[i]) + 0.1f);
        }
    }
}
