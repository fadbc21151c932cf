using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static LevelRun;

// The level's grenades, crates, dynamite, barricade, pickups and boss, played through the example's level scene.
public class LevelItemsTests
{
    static int Count(string text, string part) => text.Split(part).Length - 1;

    static float Away(Component c) => Vector2.Distance(c.transform.position, PlayerAt);

    /// <summary>The pickups that crates dropped, lying on the map (zombies drop theirs among the zombies).</summary>
    static List<CollectableScript> CrateDrops => Map.GetComponentsInChildren<CollectableScript>().Where(c => c.transform.parent == Map).ToList();

    /// <summary>
    /// Knifes the nearest crate of the type (one high enough that all it drops lies on the street) from its right,
    /// where nothing it drops lands on the hero, or, if something else took the swing, from its left; returns the drops.
    /// </summary>
    static List<CollectableScript> Open(GameRun run, int type)
    {
        for (int tries = 0; tries < 6; tries++)
        {
            var lying = CrateDrops;
            MapObjectController crate = MapObjects.Where(m => m.objectType == type).OrderBy(m => m.transform.position.y < -4.2f).ThenBy(Away).First();
            run.Beside(crate, tries % 2 == 0 ? 1.8f : -1.8f, "press Space", "wait 0.4");
            if (!crate.gameObject.activeSelf)
                return CrateDrops.Except(lying).ToList();
        }
        throw new Exception("no crate of type " + type + " opened");
    }

    // Job: a grenade charged by G or the control, thrown in three bounces, blasting what is in its radius; the cooldown after each.
    [Fact]
    public void GrenadesChargeThrowBounceAndBlastAndTheControlCoolsDown()
    {
        using var run = Start(3, more: Bought());
        run.Do("hold G", "wait 0.3");
        float marker = X("marker");
        run.Do("wait 0.3");
        Assert.True(X("marker") > marker && marker > PlayerAt.x + 1);
        string printed = run.Do("release G") + run.Until(() => GameObject.Find("marker") == null && GameObject.Find("grenade(Clone)") == null, 5);
        Assert.Equal(3, Count(printed, "sound: granadeFall"));
        Assert.Contains("sound: explosion2", printed);

        // Once cooled down, the control, thrown short at the biters; the hero, back from his jump, walks under it with them behind.
        run.Until(() => Control.grenadeReady && Zombies.Any(z => Away(z) < 1), 60);
        double pressed = Engine.Now;
        run.Do("down grenade", "wait 0.1", "up grenade", "wait 1.1");
        Assert.False(Control.grenadeReady);
        Image cooldown = Control.nadeCDScript.GetComponent<Image>();
        Assert.InRange(cooldown.fillAmount, 0.02f, 0.03f);
        GrenadeScript grenade = GameObject.Find("grenade(Clone)").GetComponent<GrenadeScript>();
        run.WalkTo(() => new Vector2(grenade.transform.position.x, PlayerAt.y), seconds: 0.8);
        Dictionary<ZombieController, float> before = null;
        int hero = 0;
        string blast = "";
        for (int n = 0; n < 180 && !grenade.GetComponent<Animator>().enabled; n++)
        {
            (before, hero) = (Zombies.ToDictionary(z => z, z => z.health), Hero.health);
            blast = run.Do("wait 0.017");
        }
        var caught = grenade.zombies.ToList();
        Assert.All(Zombies.Where(z => Vector2.Distance(z.transform.position, grenade.transform.position) < 2.4f), z => Assert.Contains(z, caught));
        Assert.NotEmpty(caught);
        Assert.Same(Hero, grenade.player);
        blast += run.Do("wait 0.1");
        Assert.All(caught, z => Assert.True((before[z] - z.health) % 10 == 0 && before[z] - z.health < 250));
        blast += run.Do("wait 1.5");
        Assert.All(caught, z => Assert.Equal(250, before[z] - z.health));
        // The hero: 250, and the bites and medkits (of zombies the blast killed) meanwhile.
        Assert.Equal(250 + 14 * Count(blast, "sound: zombieBite") - 40 * Count(blast, "healthPickUp"), hero - Hero.health);

        // Cooling down, the control does nothing; 3000 steps (a frame each) after the press it works again.
        Assert.DoesNotContain("granadeThrow", run.Do("down grenade", "wait 0.5", "up grenade", "wait 0.5"));
        run.Until(() => Control.grenadeReady, 50);
        Assert.InRange(Engine.Now - pressed, 49.9, 50.1);
        Assert.Equal(2999 / 3000f, cooldown.fillAmount, 4);
        run.Do("press A", "down grenade", "wait 0.2");
        Assert.NotNull(GameObject.Find("marker"));

        // Paused just after the throw to the left, his jump back and the grenade's flight wait.
        run.Do("up grenade", "wait 0.1", "press Escape", "wait 0.1");
        Transform thrown = GameObject.Find("grenade(Clone)").transform;
        (Vector2 at, Vector2 flying) = (PlayerAt, thrown.position);
        run.Do("wait 1");
        Assert.Equal((at, flying), (PlayerAt, (Vector2)thrown.position));
    }

    // Job: crates shot or hit open once and drop a medkit, four ammo packs of owned guns, or three coins.
    [Fact]
    public void ShotCratesOpenOnceAndDropAMedkitFourAmmoPacksOrThreeCoins()
    {
        using var run = Start(3, more: Bought("gun3"));
        string[][] kinds = { null, new[] { "medkit" }, new[] { "ammo1", "ammo3" }, new[] { "coin" } };
        int[] drops = { 0, 1, 4, 3 };
        var opened = new List<int>();
        foreach (int type in new[] { 1, 2, 3 })
            for (int tries = 0; tries < 4 && !opened.Contains(type); tries++)
            {
                var standing = MapObjects;
                var lying = CrateDrops;
                MapObjectController crate = standing.Where(m => m.objectType == type).OrderBy(Away).First();
                // Three rifle shots in 0.2 s all reach a crate while it opens; three biters in the way would take them, the
                // knife not. From 1.8 to the right, nothing dropped lands on the hero, shaken or not.
                string printed = run.Beside(crate, 1.8f, "click gun3", "down fire", "wait 0.25", "up fire", "wait 0.4");
                if (!printed.Contains("crate_open"))
                    printed += run.Do("press Space", "wait 0.4");
                var fresh = CrateDrops.Except(lying).Select(c => c.name.Replace("(Clone)", "")).ToList();
                var open = standing.Where(m => !m.gameObject.activeSelf && m.objectType != 0).ToList();
                Assert.Equal(open.Count, Count(printed, "sound: crate_open"));
                Assert.True(open.Count <= 1);
                // Another crate in the way may open instead, under the hero's feet, who picks up what it drops.
                foreach (MapObjectController m in open.Where(m => m == crate))
                {
                    // The ammo crate rolls the owned guns in turn until four packs are out, so two guns may make five.
                    Assert.InRange(fresh.Count, drops[m.objectType], m.objectType == 2 ? 5 : drops[m.objectType]);
                    Assert.All(fresh, name => Assert.Contains(name, kinds[m.objectType]));
                    opened.Add(m.objectType);
                }
            }
        Assert.Equal(new[] { 1, 2, 3 }, opened.Distinct().OrderBy(t => t));
    }

    // Job: dynamite shows its bar after the first hit, explodes on the third, shakes the screen and hits what is near with 250.
    [Fact]
    public void DynamiteShowsItsBarAndExplodesOnTheThirdHitHurtingWhatIsNear()
    {
        using var run = Start(3, more: Bought());
        // One barrel stands just right of the hero, with no other crate in the knife's reach.
        MapObjectController barrel = MapObjects.First(m => m.objectType == 0);
        foreach (MapObjectController other in MapObjects.Where(m => m != barrel))
            other.gameObject.SetActive(false);
        barrel.transform.position = PlayerAt + new Vector2(1.5f, 0);
        run.Do("press D", "press Space", "wait 0.4");
        Assert.Equal(60, barrel.health);
        Image fill = barrel.healtBar.transform.GetChild(0).GetChild(0).GetComponent<Image>();
        Assert.Equal(0.6f, fill.fillAmount, 3);
        Assert.Equal((Vector2)barrel.transform.position + new Vector2(0, 1.7f), (Vector2)barrel.healtBar.transform.position);
        run.Do("press Space", "wait 0.4");
        Assert.Equal(20, barrel.health);

        run.Until(() => barrel.zombies.Count > 0);
        Assert.Same(Hero, barrel.player);
        var near = barrel.zombies.ToDictionary(z => z, z => z.health);
        int hero = Hero.health;
        string printed = run.Do("press Space");
        Assert.Contains("sound: explosion3", printed);
        var shake = new List<float>();
        printed += run.Until(() => { shake.Add(X("World")); return shake.Count > 10; });
        Assert.Contains(shake, x => x != 0);
        Assert.All(near, z => Assert.True(z.Value - z.Key.health >= 250));
        // Hit again while it goes, it does not explode again.
        printed += run.Do("wait 0.25", "press Space");
        Assert.Equal(1, Count(printed, "sound: explosion3"));
        Assert.Equal(250 + 14 * Count(printed, "sound: zombieBite") - 40 * Count(printed, "healthPickUp"), hero - Hero.health);
        run.Do("wait 0.8");
        Assert.False(barrel.gameObject.activeSelf);
        Assert.True(barrel.healtBar == null);
    }

    // Job: the barricade of level type 2 loses 30 a bite, shows its bar, and breaks at 0.
    [Fact]
    public void ZombiesBiteTheBarricadeThirtyAtATimeUntilItBreaks()
    {
        using var run = Start(2, more: Bought());
        MapObjectController barricade = Control.barricade.GetComponent<MapObjectController>();
        Assert.Equal(8, barricade.gameObject.layer);
        run.Until(() => barricade.health < 400);
        Assert.Equal(10, barricade.health % 30);
        Assert.All(Zombies, z => Assert.True(z.transform.position.x > barricade.transform.position.x));
        run.Do("wait 0.1");
        Assert.Equal(barricade.health / 400f, barricade.healtBar.transform.GetChild(0).GetChild(0).GetComponent<Image>().fillAmount, 3);
        Assert.Equal((Vector2)barricade.transform.position + new Vector2(0, 3.8f), (Vector2)barricade.healtBar.transform.position);
        run.Until(() => !barricade.gameObject.activeSelf, 40);
        Assert.True(barricade.health <= 0);
        Assert.True(barricade.healtBar == null);
        int health = Hero.health;
        run.Until(() => Hero.health < health, 10);
        Assert.True(Hero.health < health);
    }

    // Job: pickups fly in on touch and apply, capped; a full gun or full health leaves them; they blink out; type 2 takes them at once.
    [Fact]
    public void PickupsFlyInOnTouchApplyCappedBlinkOutAndComeByThemselvesInTypeTwo()
    {
        using (var run = Start(3, more: () => { Bought()(); PlayerPrefs.SetInt("gun1ammo", 12); }))
        {
            // At full health a medkit is left lying.
            var medkit = Open(run, 1).Single();
            run.WalkTo(() => medkit.transform.position);
            if (Hero.healthFull && Away(medkit) < 1.1f)
                Assert.True(medkit.gameObject.activeSelf);

            // Ammo: +5 a pack up to the pistol's 20; a full pistol leaves the packs lying.
            int heard = run.Output.Length, ammo = PlayerPrefs.GetInt("gun1ammo");
            var packs = Open(run, 2);
            double dropped = Engine.Now - 0.2;
            Assert.Equal(4, packs.Count(p => p.typeOfCollectable == TypeOfCollectable.ammo1));
            foreach (CollectableScript pack in packs.OrderBy(Away))
            {
                bool full = Hero.GetComponent<PlayerShooting>().gun1Full;
                run.WalkTo(() => pack.transform.position);
                if (full && Away(pack) < 1.1f)
                    Assert.True(pack.gameObject.activeSelf);
            }
            int packsTaken = Count(run.Output.Substring(heard), "sound: AmmoPickUp");
            Assert.True(packsTaken >= Math.Min(2, (24 - ammo) / 5));
            Assert.Equal(Math.Min(ammo + 5 * packsTaken, 20), PlayerPrefs.GetInt("gun1ammo"));

            // A pack left lying blinks from 8 s on and is gone 13.7 s after it dropped.
            run.Do("wait 0.4");
            CollectableScript left = packs.First(p => p != null && p.gameObject.activeSelf);
            var seen = new List<(double, float)>();
            run.Until(() => { seen.Add((Engine.Now - dropped, left.GetComponent<Image>().color.a)); return !left.gameObject.activeSelf; }, 14);
            Assert.All(seen.Where(s => s.Item1 < 7.95), s => Assert.Equal(1, s.Item2));
            Assert.Contains(seen, s => s.Item2 < 0.5f);
            Assert.InRange(Engine.Now - dropped, 13.6, 13.9);

            // Bitten, the hero takes a medkit (that one, if still lying): +40 up to his maximum, less the bites of that same frame.
            run.Until(() => !Hero.healthFull);
            heard = run.Output.Length;
            medkit = CrateDrops.FirstOrDefault(c => c.typeOfCollectable == TypeOfCollectable.medkit && c.transform.position.y > -6.2f) ?? Open(run, 1).Single();
            run.Do("wait 0.4");
            bool reach = medkit.transform.position.y > -6.2f;
            int last = Hero.health;
            run.WalkTo(() => medkit.transform.position, frame =>
            {
                if (frame.Contains("healthPickUp"))
                    Assert.Equal(Math.Min(last + 40, 150000) - 14 * Count(frame, "sound: zombieBite"), Hero.health);
                last = Hero.health;
            });
            if (reach)
                Assert.Contains("sound: healthPickUp", run.Output.Substring(heard));

            if (!CrateDrops.Any(c => c.typeOfCollectable == TypeOfCollectable.coin))
                Open(run, 3);
            foreach (CollectableScript coin in CrateDrops.Where(c => c.typeOfCollectable == TypeOfCollectable.coin).ToList())
                run.WalkTo(() => coin.transform.position);
            Assert.True(Control.numOfCoins >= 10);
            Assert.Equal(10 * Count(run.Output, "sound: coin"), Control.numOfCoins);
        }
        using (var run = Start(2, more: () => { Bought()(); PlayerPrefs.SetInt("gun1damage", 10000); PlayerPrefs.SetInt("gun1ammo", 5); }))
        {
            run.Until(() => Zombies.Any(z => z.transform.position.x < PlayerAt.x + 9));
            string printed = run.Do("press F", "wait 0.1");
            int coins = Control.zombieObject.GetComponentsInChildren<CollectableScript>().Count(c => c.typeOfCollectable == TypeOfCollectable.coin);
            Assert.True(coins >= 1);
            printed += run.Do("wait 0.5");
            Assert.DoesNotContain(Control.zombieObject.GetComponentsInChildren<CollectableScript>(), c => c.typeOfCollectable == TypeOfCollectable.coin);
            Assert.True(Control.numOfCoins >= 10 * coins);
            Assert.Equal(10 * Count(printed, "sound: coin"), Control.numOfCoins);

            // A pack taken at once and then landing on the hero counts once.
            int ammo = PlayerPrefs.GetInt("gun1ammo");
            GameObject pack = UnityEngine.Object.Instantiate(Zombies[0].gun1ammo, Map);
            pack.transform.position = PlayerAt + new Vector2(3, 0);
            printed = run.Do("wait 0.017");
            pack.transform.DOMove(PlayerAt + new Vector2(0.5f, 0), 0.1f);
            printed += run.Do("wait 0.5");
            Assert.Equal(1, Count(printed, "sound: AmmoPickUp"));
            Assert.Equal(ammo + 5, PlayerPrefs.GetInt("gun1ammo"));
        }
    }

    // Job: the boss's stats by difficulty, its roll and leap on their cooldowns hurting the player near, and its death winning.
    [Fact]
    public void TheBossRollsAndLeapsHurtingThePlayerNearAndItsDeathWinsTheLevel()
    {
        using var run = Start(0, diff: "medium", more: () => { Bought()(); PlayerPrefs.SetInt("gun1damage", 100000); });
        ZombieController boss = Control.zombieBoss.GetComponent<ZombieController>();
        run.Do("wait 32.1");
        Assert.Equal((2000f, 2f), (boss.healthMax, boss.speed));
        // Its damage on medium is 40: a roll or leap that reaches the player takes 80, its bite 60, a zombie's 14.
        int Taken(string printed) => 60 * Count(printed, "sound: bossAtack") + 14 * Count(printed, "sound: zombieBite");

        int health = Hero.health;
        string printed = run.Until(() => GameObject.Find("bossRoll") != null, 6);
        Assert.InRange(Engine.Now, 37, 37.3);
        float nearest = Away(boss), from = boss.transform.position.x;
        printed += run.Until(() => { nearest = Math.Min(nearest, Away(boss)); return GameObject.Find("bossRoll") == null; }, 3);
        Assert.Contains("sound: bossRoll", printed);
        Assert.True(Math.Abs(boss.transform.position.x - from) > 3);
        Assert.Equal((nearest <= 1.7f ? 80 : 0) + Taken(printed), health - Hero.health);

        string frame = "";
        for (int n = 0; n < 60 * 45 && !frame.Contains("sound: explosion1"); n++)
        {
            health = Hero.health;
            frame = run.Do("wait 0.017");
        }
        Assert.Contains("sound: explosion1", frame);
        Assert.Equal((Vector2)boss.bossEffect2.transform.position, (Vector2)boss.transform.position);
        Assert.Equal((Away(boss) <= 1.7f ? 80 : 0) + Taken(frame), health - Hero.health);

        run.Do("wait 0.1");
        for (int shot = 0; shot < 6 && boss.health > 0; shot++)
            run.Do(boss.transform.position.x > PlayerAt.x ? "press D" : "press A", "press F", "wait 1.1");
        Assert.True(boss.health <= 0);
        run.Until(() => Control.gameEnded, 3);
        Assert.Equal("LEVEL CLEARED", Control.missionStatus.text);
        Assert.Equal(Control.numOfCoins + 600, PlayerPrefs.GetInt("coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("mission1"));
    }
}
