/*
 * Drives the main menu through scripted GameRun commands ("wait", "click", "press", "focus") and
 * checks the results in PlayerPrefs and in scene objects found by name through Player.Named.
 * Launch makes a fresh run and waits 1.6 s. Relaunch resets the engine, applies a change to the
 * saved values and starts the Loading scene again, so a test can check what a later launch reads
 * back. The small helpers read text, sprite names, active state, local x, saved ints and the
 * MenuController on "GM". The language test swaps CurrentUICulture and restores it in a finally
 * block, so later tests see the culture they started with.
 */
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The menu's jobs, each driven from the loading scene with the example's commands.
public class MenuTests
{
    /// <summary>A first launch, which seeds the progress; with change, a later launch that finds the saved values so changed.</summary>
    static GameRun Launch(Action change = null, Action seed = null)
    {
        // The seed action goes to the GameRun constructor; the first test seeds 999 coins here and
        // then expects 0, so the first launch must discard it.
        var run = new GameRun(seed: seed);
        // 1.6 s is past the point where mission markers appear (the marker test finds none at 1.3
        // s but finds them at 1.6 s), so every check after Launch sees a settled menu.
        run.Do("wait 1.6");
        // With no change given, the run keeps the first launch's seeded values.
        if (change != null)
            Relaunch(run, change);
        return run;
    }

    static void Relaunch(GameRun run, Action change)
    {
        // The change runs after the reset and before the scene starts, so the new launch reads the
        // altered values during its own startup.
        Engine.Reset();
        change();
        // Restarting from the Loading scene repeats the real launch path, and the 1.6 s wait below
        // matches Launch.
        Player.Start(Scenes.Loading);
        run.Do("wait 1.6");
    }

    /// <summary>
    /// Every helper below dereferences this result directly, so a name that finds no object makes
    /// the test fail with an exception rather than a false assertion.
    /// </summary>
    static GameObject Get(string name) => Player.Named(name);

    static string Text(string name) => Get(name).GetComponent<TextMeshProUGUI>().text;
    /// <summary>
    /// Button state is told apart by sprite name, for example "grey" for a refused button and
    /// "yellow" for an available one.
    /// </summary>
    static string Sprite(string name) => Get(name).GetComponent<Image>().sprite.name;
    static bool Shown(string name) => Get(name).activeSelf;
    /// <summary>
    /// Uses localPosition (relative to the parent), which is the space the panel slide targets are
    /// checked in.
    /// </summary>
    static float X(string name) => Get(name).transform.localPosition.x;
    static int Pref(string key) => PlayerPrefs.GetInt(key);
    /// <summary>
    /// The tests read menuState as 0 for the main screen, 1 for upgrades, 3 for settings and 4 for
    /// help.
    /// </summary>
    static MenuController Menu => Get("GM").GetComponent<MenuController>();

    [Fact] // Job 1: first launch wipes what an older install left, seeds the progress, and sets the flag.
    public void FirstLaunchSeedsProgressAndSetsTheLanguageFlag()
    {
        // Saved so the finally block can restore the process culture for the tests that follow.
        CultureInfo culture = CultureInfo.CurrentUICulture;
        // A German UI culture on a first launch must select German: currLan "German", flag
        // "flagDE" and the heroes tab reading "Helden".
        CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
        try
        {
            using GameRun run = Launch(seed: () => PlayerPrefs.SetInt("coins", 999));
            // Pairs each key with its seeded value: coins are 0 despite the 999 seed, the pistol
            // and the first hero are owned, the second hero is not, and music is on.
            Assert.Equal(new[] { 0, 1, 1, 0, 20, 108, 80, 25, 20, 1 },
                new[] { "coins", "gun1", "hero1", "hero2", "gun1ammo", "gun5maxAmmo", "gun4damage", "hero5melee", "hero3armor", "music" }.Select(Pref));
            Assert.Equal("German", PlayerPrefs.GetString("currLan"));
            Assert.Equal("flagDE", Sprite("flag"));
            Assert.Equal("Helden", Text("heroesTabText"));

            // A later launch keeps the progress.
            Relaunch(run, () => PlayerPrefs.SetInt("coins", 500));
            // The coins label shows the relaunch value, so saved progress is read back rather than
            // reseeded.
            Assert.Equal("500", Text("coins"));
        }
        finally
        {
            // Restores the culture even when an assertion above throws.
            CultureInfo.CurrentUICulture = culture;
        }
    }

    [Fact] // Job 2: mission markers placed apart in the bounds after 0.5 s, saved, reused, labelled.
    public void MissionMarkersArePlacedApartSavedReusedAndLabelled()
    {
        // Builds the run directly instead of through Launch so the test can look before the 1.6 s
        // mark.
        using var run = new GameRun();
        run.Do("wait 1.3");
        Assert.Null(Player.Named("mission1(Clone)"));
        run.Do("wait 0.3");
        // A marker's label is the text on its first child.
        string Label(int i) => Get("mission" + i + "(Clone)").transform.GetChild(0).GetComponent<TextMeshProUGUI>().text;
        Vector3 area = Get("missionArea").transform.position;
        Vector3[] spots = Enumerable.Range(1, 5).Select(i => Get("mission" + i + "(Clone)").transform.position).ToArray();
        for (int i = 0; i < 5; i++)
        {
            // The offset is taken from missionArea's position, so the bounds below are ±450 in x
            // and ±250 in y around that point.
            Vector3 local = spots[i] - area;
            Assert.InRange(local.x, -450, 450);
            Assert.InRange(local.y, -250, 250);
            // The saved x and y must equal the offset within a tolerance of 0.01, which is what
            // lets a relaunch put each marker back in place.
            Assert.Equal(local.x, PlayerPrefs.GetFloat("mission" + (i + 1) + "x"), 0.01);
            Assert.Equal(local.y, PlayerPrefs.GetFloat("mission" + (i + 1) + "y"), 0.01);
            // With no plays recorded, all five markers read EASY and Mission#1.
            Assert.Equal("EASY\nMission#1", Label(i + 1));
            // Checks every pair once (j < i), 10 pairs for 5 markers, and requires more than 2
            // units between them.
            for (int j = 0; j < i; j++)
                Assert.True(Vector2.Distance(spots[i], spots[j]) > 2);
        }

        // Played 3, 6 and 7 times: medium, medium (even), hard (odd); the spots stay.
        Relaunch(run, () => { PlayerPrefs.SetInt("mission2", 3); PlayerPrefs.SetInt("mission3", 6); PlayerPrefs.SetInt("mission4", 7); });
        for (int i = 0; i < 5; i++)
            Assert.True(Vector2.Distance(spots[i], Get("mission" + (i + 1) + "(Clone)").transform.position) < 0.01f);
        // The label number is the play count plus one: 3 plays show Mission#4, 6 show #7 and 7
        // show #8. A count of 0 stays EASY.
        Assert.Equal(new[] { "EASY\nMission#1", "MEDIUM\nMission#4", "MEDIUM\nMission#7", "HARD\nMission#8" }, new[] { 1, 2, 3, 4 }.Select(Label));
    }

    [Fact] // Job 3: the upgrade screen opens and closes (IDs 0, 1); the tabs (2, 3) bring a panel to the front.
    public void UpgradeScreenOpensClosesAndSwitchesTabs()
    {
        using GameRun run = Launch();
        // The 0.6 s wait covers the panel slide before positions are read.
        run.Do("click upgrade", "wait 0.6");
        Assert.True(Shown("upgradeBG"));
        Assert.Equal(1, Menu.menuState);
        // Open layout: the hero panels sit at ±497, the weapon panel overlaps the right hero panel
        // at 497, and the to-do list and play panel are pushed out to ∓1500.
        Assert.Equal(new[] { -497f, 497, 497, -900, -1500, 1500 }, new[] { "heroPanelLeft", "heroPanelRight", "weaponPanel", "upgradeBack", "toDoList", "playPanel" }.Select(X));

        // In a Unity UI hierarchy a later sibling draws in front, so the higher index marks the
        // panel on top.
        int Index(string name) => Get(name).transform.GetSiblingIndex();
        run.Do("click weaponsTab");
        // weaponPanel and heroPanelRight share x = 497, so the tab only decides which one is in
        // front.
        Assert.True(Index("weaponPanel") > Index("heroPanelRight"));
        run.Do("click heroesTab");
        Assert.True(Index("heroPanelRight") > Index("weaponPanel"));

        run.Do("click upgradeBack", "wait 0.6");
        Assert.False(Shown("upgradeBG"));
        Assert.Equal(0, Menu.menuState);
        // Closed layout: the upgrade panels move off screen and the to-do list and play panel
        // return to -768 and 771.
        Assert.Equal(new[] { -1500f, 2000, 2000, -1500, -768, 771 }, new[] { "heroPanelLeft", "heroPanelRight", "weaponPanel", "upgradeBack", "toDoList", "playPanel" }.Select(X));
    }

    [Fact] // Job 4: heroes browse both ways with wrap-around (IDs 4, 5).
    public void HeroesBrowseBothWaysWithWrapAround()
    {
        using GameRun run = Launch();
        // Going back from hero 0 wraps to the last index, 4.
        run.Do("click upgrade", "wait 0.6", "click heroPrev", "wait 0.1");
        Assert.Equal(4, Pref("currHero"));
        // A hero who is not owned shows BUY with its price; KATE costs 11000.
        Assert.Equal(new[] { "KATE", "BUY", "11000", "ATTACK 15%", "SPEED 350" }, new[] { "heroName", "heroUpgradeText", "heroUpgradeCost", "attackText", "speedText" }.Select(Text));
        Assert.True(Shown("locked"));
        // The attack bar is half full, and a locked hero shows no preview of the next step.
        Assert.Equal(0.5f, Get("attackFill").GetComponent<Image>().fillAmount);
        Assert.Equal(0f, Get("attackPreview").GetComponent<Image>().fillAmount);
        // The selected hero's model is moved onto both display spots.
        Assert.Equal(Get("upgradeHeroSpot").transform.position, Get("upgradeHero5").transform.position);
        Assert.Equal(Get("heroSpot").transform.position, Get("hero5").transform.position);

        run.Do("click heroNext", "wait 0.1");
        // Going forward from index 4 wraps to 0.
        Assert.Equal(0, Pref("currHero"));
        Assert.Equal(new[] { "JACK", "UPGRADE", "300", "LEVEL\n1", "ATTACK 20%" }, new[] { "heroName", "heroUpgradeText", "heroUpgradeCost", "heroLevel", "meleeText" }.Select(Text));
        Assert.False(Shown("locked"));
        // An owned hero previews the bar after one more upgrade, here 0.6, compared to 3 decimal
        // places.
        Assert.Equal(0.6f, Get("attackPreview").GetComponent<Image>().fillAmount, 3);
        // Leaving hero 5 parks its upgrade-screen model at (1000, 1000).
        Assert.Equal(new Vector3(1000, 1000), Get("upgradeHero5").transform.position);

        // The next hero, ROSA, is not owned after seeding and costs 3000.
        run.Do("click heroNext", "wait 0.1");
        Assert.Equal(new[] { "ROSA", "BUY", "3000" }, new[] { "heroName", "heroUpgradeText", "heroUpgradeCost" }.Select(Text));
    }

    [Fact] // Job 5: buying and upgrading heroes and their stats take coins; short of coins the buttons grey and refuse.
    public void HeroPurchasesTakeCoinsAndGreyWhenShort()
    {
        using GameRun run = Launch(() => PlayerPrefs.SetInt("coins", 6600));
        // Starting from 6600 coins, the level upgrade (300 at level 1) and four stat buys leave
        // 3000.
        run.Do("click upgrade", "wait 0.6", "click heroUpgrade", "click attackUp", "click healthUp", "click speedUp", "click armorUp");
        Assert.Equal(new[] { 24, 12, 18, 130, 300, 18, 3000 },
            new[] { "hero1melee", "hero1attackSpeed", "hero1attack", "hero1healt", "hero1speed", "hero1armor", "coins" }.Select(Pref));
        Assert.Equal("LEVEL\n2", Text("heroLevel"));

        // Buying ROSA for exactly 3000 leaves 0 coins.
        run.Do("click heroNext", "wait 0.1", "click heroUpgrade", "wait 0.1");
        Assert.Equal(1, Pref("hero2"));
        Assert.Equal(0, Pref("coins"));
        // ROSA's next level costs 600, which 0 coins cannot cover, so the buttons below turn grey.
        Assert.Equal("600", Text("heroUpgradeCost"));
        Assert.Equal("grey", Sprite("heroUpgrade"));
        Assert.Equal("grey", Sprite("healthUp"));
        // Do returns the log text, and a click on a refused button is logged as disabled while the
        // saved stats stay at 15 and 100.
        string output = run.Do("click heroUpgrade", "click healthUp");
        Assert.Contains("heroUpgrade is disabled", output);
        Assert.Contains("healthUp is disabled", output);
        Assert.Equal(15, Pref("hero2melee"));
        Assert.Equal(100, Pref("hero2healt"));

        // A full bar refuses its button too, coins or not.
        Relaunch(run, () => { PlayerPrefs.SetInt("coins", 6600); PlayerPrefs.SetInt("currHero", 0); PlayerPrefs.SetInt("hero1attackSpeed", 20); PlayerPrefs.SetInt("hero1armor", 30); });
        run.Do("click upgrade", "wait 0.6");
        // With attack speed at 20 and armor at 30, the level button and armorUp are grey even
        // though 6600 coins are available, while healthUp stays yellow.
        Assert.Equal(new[] { "grey", "grey", "yellow" }, new[] { "heroUpgrade", "armorUp", "healthUp" }.Select(Sprite));
        output = run.Do("click heroUpgrade", "click armorUp");
        Assert.Contains("heroUpgrade is disabled", output);
        Assert.Contains("armorUp is disabled", output);
        // The refused clicks change neither the stats nor the coins.
        Assert.Equal(new[] { 20, 30, 6600 }, new[] { "hero1attackSpeed", "hero1armor", "coins" }.Select(Pref));
    }

    [Fact] // Job 6: the five guns' panels, ammo purchase, low-ammo marks, unlock and upgrade (IDs 6 to 12).
    public void GunsShowStatsBuyAmmoUnlockAndUpgrade()
    {
        using GameRun run = Launch(() => { PlayerPrefs.SetInt("coins", 13200); PlayerPrefs.SetInt("gun1ammo", 5); });
        run.Do("click upgrade", "wait 0.6", "click weaponsTab");
        string[] gun = { "pistol", "shotgun", "rifle", "semiAuto", "minigun" };
        string[] name = { "PISTOL", "SHOTGUN", "ASSAULT RIFLE", "SEMI-AUTO RIFLE", "MINIGUN" };
        // Level-1 values for each gun, in the same order as the gun array.
        string[] cost = { "750", "3000", "6000", "9000", "13000" }, damage = { "25", "8", "8", "80", "4" }, ammo = { "20", "12", "30", "8", "108" };
        for (int i = 0; i < 5; i++)
        {
            run.Do("click " + gun[i], "wait 0.1");
            // Only the pistol is owned, so it alone shows UPGRADE; the other four show UNLOCK.
            Assert.Equal(new[] { name[i], "LEVEL 1", cost[i], damage[i], ammo[i], i == 0 ? "UPGRADE" : "UNLOCK" },
                new[] { "gunName", "gunLevel", "upgradeGunCost", "damage", "maxAmmo", "upgradeGunText" }.Select(Text));
            // Ammo can be bought only for an owned gun, and every locked gun shows its lock icon.
            Assert.Equal(i == 0, Shown("buyAmmo"));
            Assert.Equal(i != 0, Shown(gun[i] + "Lock"));
        }

        // 5 of 20 rounds is under 30%; a magazine of 4 for 200 lifts it out.
        Assert.True(Shown("pistolLowAmmo") && Shown("lowAmmo"));
        // After 4 rounds for 200 coins, 9 of 20 rounds is 45%, so both low-ammo marks clear and
        // coins drop from 13200 to 13000.
        run.Do("click pistol", "click buyAmmo", "wait 0.1");
        Assert.Equal(9, Pref("gun1ammo"));
        Assert.Equal(13000, Pref("coins"));
        Assert.False(Shown("pistolLowAmmo") || Shown("lowAmmo"));

        // The semi-auto: unlocking only owns it; an upgrade raises damage and max ammo and refills.
        run.Do("click semiAuto", "click upgradeGun", "wait 0.1");
        Assert.Equal(new[] { 1, 80, 4000 }, new[] { "gun4", "gun4damage", "coins" }.Select(Pref));
        Assert.Equal("standing_gun4", Get("hero1").GetComponent<DragonBones.UnityArmatureComponent>().animation.lastAnimationName);
        // Once owned, the semi-auto offers an upgrade for 4000 and ammo for 400.
        Assert.Equal(new[] { "UPGRADE", "4000", "400" }, new[] { "upgradeGunText", "upgradeGunCost", "buyAmmoCost" }.Select(Text));
        run.Do("click upgradeGun", "wait 0.1");
        // The 4000 upgrade empties the coins: damage goes from 80 to 87 (+7), max ammo from 8 to
        // 10 (+2), ammo refills to 10 and the upgrade count reaches 1.
        Assert.Equal(new[] { 87, 10, 10, 1, 0 }, new[] { "gun4damage", "gun4maxAmmo", "gun4ammo", "gun4upgrades", "coins" }.Select(Pref));
        Assert.Equal(new[] { "LEVEL 2", "87", "10" }, new[] { "gunLevel", "damage", "maxAmmo" }.Select(Text));

        // A locked gun shown after one at its last level still offers its unlock.
        Relaunch(run, () => PlayerPrefs.SetInt("gun1upgrades", 4));
        // With the pistol at upgrade count 4, choosing the locked rifle afterwards must still show
        // the upgrade button with UNLOCK.
        run.Do("click upgrade", "wait 0.6", "click weaponsTab", "click rifle", "wait 0.1");
        Assert.True(Shown("upgradeGun"));
        Assert.Equal("UNLOCK", Text("upgradeGunText"));
    }

    [Fact] // Rule under job 6: a magazine that would pass the max tops the reserve up for free.
    public void AmmoPastTheMaxTopsUpForFree()
    {
        using GameRun run = Launch(() => { PlayerPrefs.SetInt("coins", 200); PlayerPrefs.SetInt("gun1ammo", 18); });
        run.Do("click upgrade", "wait 0.6", "click weaponsTab", "click buyAmmo");
        // 18 + 4 would be 22, past the maximum of 20, so the reserve is set to 20 and the 200
        // coins are left untouched.
        Assert.Equal(20, Pref("gun1ammo"));
        Assert.Equal(200, Pref("coins"));
    }

    [Fact] // Job 7: a marker opens its mission (close: 18); Play (19) goes through the loading scene to scene 2.
    public void MissionPanelShowsTheMissionAndPlayLoadsTheLevel()
    {
        using GameRun run = Launch();
        // Marker 3 opens its own icon and text and saves levelType 2; marker 5 saves 4, one less
        // than the marker number.
        run.Do("click mission3(Clone)", "wait 0.6");
        Assert.Equal(new[] { "Protect the street!", "Hold the barricade against the zombies coming from the right and kill them.", "Difficulty: EASY\nMission#1" },
            new[] { "catchPhrase", "description", "difficulty" }.Select(Text));
        Assert.Equal("missionIcon3", Sprite("missionIcon"));
        Assert.Equal(2, Pref("levelType"));
        Assert.True(Shown("darkBG"));
        // The panel slides to local (0, 0) when opened and back down to y = -1000 when closed.
        Assert.Equal(new Vector3(0, 0), Get("missionBG").transform.localPosition);

        run.Do("click closeMission", "wait 0.6");
        Assert.False(Shown("darkBG"));
        Assert.Equal(-1000, Get("missionBG").transform.localPosition.y);

        run.Do("click mission5(Clone)", "wait 0.6");
        Assert.Equal(4, Pref("levelType"));
        // No scene loads in the first 0.5 s after Play. The loading scene (0) has loaded by 0.7 s
        // and scene 2 by 1.8 s, with scene 1 never loaded on the way.
        Assert.DoesNotContain("scene", run.Do("click play", "wait 0.5"));
        Assert.Contains("scene 0 loaded", run.Do("wait 0.2"));
        string output = run.Do("wait 1.1");
        Assert.Contains("scene 2 loaded", output);
        Assert.DoesNotContain("scene 1", output);
    }

    [Fact] // Job 8: settings (20, 21), help and back (22), music (23), language (24, 25).
    public void SettingsHelpMusicAndLanguage()
    {
        using GameRun run = Launch();
        run.Do("click settings", "wait 0.6");
        Assert.Equal(3, Menu.menuState);
        // The music button is scaled to 1 on the settings screen and back to 0 on the main screen.
        Assert.Equal(Vector3.one, Get("music").transform.localScale);
        run.Do("click help", "wait 0.6");
        Assert.Equal(4, Menu.menuState);
        Assert.True(Shown("helpText") && Shown("logo"));
        Assert.False(Shown("musicIcon"));
        // In help, the help label is faded out and the back label is faded in.
        Assert.Equal(0, Get("help").GetComponent<TextMeshProUGUI>().alpha);
        Assert.Equal(1, Get("back").GetComponent<TextMeshProUGUI>().alpha);
        run.Do("click back", "wait 0.6");
        Assert.Equal(3, Menu.menuState);
        Assert.False(Shown("helpText"));
        Assert.True(Shown("musicIcon"));

        // Toggling music saves 0, swaps the icon and mutes the AudioManager source.
        run.Do("click music", "wait 0.1");
        Assert.Equal(0, Pref("music"));
        Assert.Equal("musicOff", Sprite("musicIcon"));
        Assert.Equal(0, Get("AudioManager").GetComponent<AudioSource>().volume);
        // With music off, a language click logs no click sound.
        Assert.DoesNotContain("sound:", run.Do("click langNext", "wait 0.1"));
        Assert.Equal("German", PlayerPrefs.GetString("currLan"));
        // Switching language retranslates every screen at once, including gun, hero and mission
        // labels ("LEICHT" in place of "EASY").
        Assert.Equal(new[] { "Einstellungen", "PISTOLE", "VERBESSERN", "ANGRIFF 15%", "LEICHT\nMission#1" },
            new[] { "settingsTitle", "gunName", "heroUpgradeText", "attackText", "label" }.Select(Text));
        Assert.Equal("flagDE", Sprite("flag"));

        run.Do("click langPrev", "click music", "wait 0.1");
        Assert.Equal(new[] { "Settings", "PISTOL", "UPGRADE" }, new[] { "settingsTitle", "gunName", "heroUpgradeText" }.Select(Text));
        Assert.Equal("flagEN", Sprite("flag"));
        Assert.Equal("musicOn", Sprite("musicIcon"));
        Assert.Equal(1, Get("AudioManager").GetComponent<AudioSource>().volume);
        // With music back on, the back click logs its button sound again.
        Assert.Contains("sound: buttonClick", run.Do("click back", "wait 0.6"));
        Assert.Equal(0, Menu.menuState);
        Assert.False(Shown("settingsBG"));
        Assert.Equal(Vector3.zero, Get("music").transform.localScale);
    }

    [Fact] // Job 9: the back key steps back from help, settings, the mission panel and the upgrade screen, then quits.
    public void BackKeyStepsBackAndQuitsAtTheMainScreen()
    {
        using GameRun run = Launch();
        // Losing focus saves as the upgrade screen's back button does; getting it back does nothing.
        Assert.Contains("sound: buttonClick", run.Do("focus off"));
        // Regaining focus plays no sound, which shows that nothing is saved or clicked.
        Assert.DoesNotContain("sound:", run.Do("focus on"));
        // Escape leaves the upgrade screen in two presses: the first keeps state 1, and the second
        // returns to 0 with currHero back at 0 even though heroNext had moved it to 1.
        run.Do("click upgrade", "wait 0.6", "click heroNext", "click settings", "press Escape");
        Assert.Equal(1, Menu.menuState);
        run.Do("press Escape");
        Assert.Equal(0, Menu.menuState);
        Assert.Equal(0, Pref("currHero"));
        Assert.False(Shown("upgradeBG"));

        // Escape from help lands on settings (3), the next Escape goes to the main screen, and an
        // open mission panel is closed by Escape.
        run.Do("click settings", "wait 0.6", "click help", "press Escape");
        Assert.Equal(3, Menu.menuState);
        run.Do("press Escape", "click mission1(Clone)", "press Escape");
        Assert.Equal(0, Menu.menuState);
        // Escape on the main screen, after the panel has finished closing, quits the game.
        Assert.Contains("the game quit", run.Do("wait 0.6", "press Escape"));
    }

    [Fact] // Job 10: enabled, unlocked buttons pulse off the main screen; edge labels follow the fill and show one upgrade's step.
    public void ButtonsPulseAndEdgeLabelsShowOneUpgrade()
    {
        using GameRun run = Launch(() => { PlayerPrefs.SetInt("coins", 1000); PlayerPrefs.SetInt("hero1healt", 250); });
        float Scale(string name) => Get(name).transform.localScale.x;
        // No button pulses on the main screen, so armorUp stays at scale 1.
        run.Do("wait 2.2");
        Assert.Equal(1, Scale("armorUp"));
        run.Do("click upgrade", "wait 2.2");
        // On the upgrade screen armorUp has pulsed to 1.2 by 2.2 s, while attackUp and healthUp
        // keep scale 1.
        Assert.Equal(1.2f, Scale("armorUp"), 3);
        Assert.Equal(1, Scale("attackUp"));
        Assert.Equal(1, Scale("healthUp"));

        Assert.Equal(new[] { "+30", "+3" }, new[] { "healthPlus", "armorPlus" }.Select(Text));
        // The edge labels sit where the bars end: health 250 puts its label at 295.
        Assert.Equal(295, X("healthPlus"), 2);
        Assert.Equal(145, X("armorPlus"), 2);
        run.Do("click armorUp", "wait 0.1");
        Assert.Equal(18, Pref("hero1armor"));
        // One armor upgrade (15 to 18, +3) moves the label from 145 to 175, which is 30 units for
        // the 3-point step.
        Assert.Equal(175, X("armorPlus"), 2);

        // Each gun's labels show what its upgrade (case 11) adds to damage and max ammo.
        string[] damage = { "+7", "+2", "+2", "+7", "+1" }, ammo = { "+5", "+4", "+10", "+2", "+18" };
        run.Do("click weaponsTab");
        for (int i = 0; i < 5; i++)
        {
            run.Do("click " + new[] { "pistol", "shotgun", "rifle", "semiAuto", "minigun" }[i], "wait 0.1");
            // The semi-auto's +7 and +2 match the 80 to 87 and 8 to 10 rise in the gun test.
            Assert.Equal(new[] { damage[i], ammo[i] }, new[] { "damagePlus", "maxAmmoPlus" }.Select(Text));
        }
    }
}
