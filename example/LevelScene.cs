// Scene 2: the level. World units: the camera (fixed at 0 0) shows x -12.8..12.8 and y -7.2..7.2;
// the heroes walk the street between y -5.2 and 0.2, kept there by the bound triggers, which stay
// on screen while the world scrolls under them. The map (crates, zombies, pickups) is a
// world-space canvas of 128 units a world unit, as GameController places the crates in its local
// units (y 150 to 699). The HUD is in screen pixels (1920 x 1080).
using System;
using System.Collections.Generic;
using System.Linq;
using DragonBones;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Map units a world unit.</summary>
    const float Px = 128;

    /// <summary>
    /// Builds every level object first and wires them all into GameController in one setup call at
    /// the end, so each local that GameController needs must already exist by then. The pickups,
    /// crates and zombie kinds are made as prefabs, while the boss, barricade, heroes and HUD stay
    /// in the scene.
    /// </summary>
    static void BuildLevel()
    {
        GameObject gm = Make.Object("GM");
        BuildAudioManager();
        GameObject footsteps = Make.Object("footsteps").With<AudioSource>(s => s.volume = 0).gameObject;
        // A 1 x 1 UI root at the origin: it parents each hero's health bar (built in the hero
        // loop) and is handed to every zombie as its canvas.
        GameObject healthBars = Make.Ui("HealthBars", null, 0, 0, 1, 1);
        // The bar is built without a parent and turned into a prefab, so map objects and zombies
        // get a template to instantiate rather than a scene object.
        GameObject barPrefab = Make.Prefab(Bar("healthBar", null));

        // The world scrolls; the map inside it is the world-space canvas.
        GameObject world = Make.Object("World");
        // Sized 100 x 10 world units in map units. Because children are placed relative to this
        // rect's centre at world y -6.2, a crate at local y 150 lands at about -6.2 + 150/128 =
        // -5.03, and one at 699 lands at about -0.74.
        GameObject map = Make.Ui("Map", world.transform, 0, -6.2f, 100 * Px, 10 * Px);
        map.transform.localScale = new Vector3(1 / Px, 1 / Px, 1 / Px);
        GameObject zombies = Make.Object("Zombies", map.transform);
        // ±25 × 128 = ±3200 map units, which the map's 1/128 scale turns into ±25 world units from
        // the map's centre; as children of the world, they move with it.
        GameObject farLeft = Make.Object("FarLeftBound", map.transform, -25 * Px);
        GameObject farRight = Make.Object("FarRightBound", map.transform, 25 * Px);
        // Under the world, so these 20 x 40 boxes scroll away with it; at x ±46 their inner edges
        // sit at ±36.
        GameObject endLeft = Trigger(Make.Object("endOfMapLeft", world.transform, -46, -2.5f), 20, 40);
        GameObject endRight = Trigger(Make.Object("endOfMapRight", world.transform, 46, -2.5f), 20, 40);
        GameObject barricadeRef = Make.Object("barricadeRef", world.transform, -33, -2.5f);
        // The boss's two effect objects start hidden and are handed to the boss as bossEffect and
        // bossEffect2.
        GameObject rollMark = Make.Object("bossRoll", world.transform);
        GameObject leapMark = Make.Object("bossLeap", world.transform);
        rollMark.SetActive(false);
        leapMark.SetActive(false);

        // Fixed on screen: the bounds, the scrollers, the edge marks, the spawn boxes, the grenade marker.
        GameObject screen = Make.Object("Screen");
        // Only the left bound is kept, for GameController. With width 1 at x ±11, the side boxes'
        // inner edges are at ±10.5; the top box's lower edge is at 0.5 and the bottom box's upper
        // edge at -5.5.
        GameObject boundsLeft = Trigger(Make.Object("boundsLeft", screen.transform, -11, -2.5f), 1, 30);
        Trigger(Make.Object("boundsRight", screen.transform, 11, -2.5f), 1, 30);
        Trigger(Make.Object("boundsTop", screen.transform, 0, 1.5f), 40, 2);
        Trigger(Make.Object("boundsBot", screen.transform, 0, -6.5f), 40, 2);
        // At x ±12, just inside the screen edges at ±12.8 where referenceLeft and referenceRight
        // sit.
        GameObject leftScroller = Make.Object("leftScroller", screen.transform, -12, -2.5f);
        GameObject rightScroller = Make.Object("rightScroller", screen.transform, 12, -2.5f);
        GameObject markLeft = Make.Object("exclamationLeft", screen.transform, -12, 2);
        GameObject markRight = Make.Object("exclamationRight", screen.transform, 12, 2);
        markLeft.SetActive(false);
        markRight.SetActive(false);
        GameObject refLeft = Make.Object("referenceLeft", screen.transform, -12.8f);
        GameObject refRight = Make.Object("referenceRight", screen.transform, 12.8f);
        Transform spawnLeft = Make.Object("spawnLeft", screen.transform).transform;
        Transform spawnRight = Make.Object("spawnRight", screen.transform).transform;
        // Each spawn box's four children must be made in the order top, bottom, left, right,
        // because GameController's setup reads them back by child index 0 to 3. The left box spans
        // x -16..-14 and y -5..0, off screen, and the right box mirrors it.
        foreach (Transform box in new[] { spawnLeft, spawnRight })
        {
            // -1 for the left box and 1 for the right, used to mirror the x positions.
            float side = box == spawnLeft ? -1 : 1;
            Make.Object("top", box, 15 * side, 0);
            Make.Object("bottom", box, 15 * side, -5);
            Make.Object("left", box, side < 0 ? -16 : 14, -2.5f);
            Make.Object("right", box, side < 0 ? -14 : 16, -2.5f);
        }
        // Hidden until needed; every hero's PlayerAnimationControl gets this one marker as
        // markerObejct.
        GameObject marker = Make.Object("marker", screen.transform);
        marker.With<SpriteRenderer>(r => r.sprite = Make.Sprite("marker"));
        marker.SetActive(false);

        // Shot tracers: one for the guns, eight for the shotgun's pellets.
        Transform tracers = Make.Object("Tracers").transform;
        // One tracer and one list of pellet lines serve all five heroes, since the hero loop
        // assigns these same objects to each PlayerShooting.
        LineRenderer tracer = Tracer("tracer", tracers);
        var pellets = Enumerable.Range(1, 8).Select(i => Tracer("pellet" + i, tracers)).ToList();

        // Pickups and map objects.
        GameObject coin = Pickup("coin", TypeOfCollectable.coin);
        GameObject medkit = Pickup("medkit", TypeOfCollectable.medkit);
        // ammo1 + i - 1 gives ammo1 + 0 through ammo1 + 4 in turn, so the third pickup, ammo3, has
        // the type ammo1 + 2.
        GameObject[] ammo = Enumerable.Range(1, 5).Select(i => Pickup("ammo" + i, TypeOfCollectable.ammo1 + i - 1)).ToArray();
        // One setup shared by every crate and barrel: each drops the same pickup prefabs and
        // builds its bar from the same bar prefab.
        Action<MapObjectController> loot = m =>
        {
            m.coin = coin;
            m.medkit = medkit;
            (m.gun1ammo, m.gun2ammo, m.gun3ammo, m.gun4ammo, m.gun5ammo) = (ammo[0], ammo[1], ammo[2], ammo[3], ammo[4]);
            m.healtBar = barPrefab;
        };
        GameObject dynamite = MapObject("dynamite", 0, "Barrel", loot);
        // The blast child is added before Make.Prefab below. Its radius of 3 × 128 map units comes
        // to 3 world units once it is under the map.
        Make.Object("blast", dynamite.transform).With<CircleCollider2D>(c => { c.isTrigger = true; c.radius = 3 * Px; }).gameObject.With<BarrellScript>();
        Make.Prefab(dynamite);
        // Types 0 to 3 follow the MapObject calls: dynamite 0, medkit crate 1, ammo crate 2,
        // toilet 3. The medkit and ammo crates pass no tag, so Make.Object leaves their tags
        // unset.
        GameObject medkitCrate = Make.Prefab(MapObject("medkitCrate", 1, null, loot));
        GameObject ammoCrate = Make.Prefab(MapObject("ammoCrate", 2, null, loot));
        GameObject coinCrate = Make.Prefab(MapObject("toilet", 3, "Toilet", loot));
        // Built under the world, not the map, so its position and its 1 x 6 trigger are in world
        // units.
        GameObject barricade = Make.Object("barricade", world.transform, -31, -2.5f, "Barricade", 8);
        barricade.With<SpriteRenderer>(r => r.sprite = Make.Sprite("barricade"));
        barricade.With<Animator>(a => a.enabled = false);
        Trigger(barricade, 1, 6);
        // Type 4, the barricade, gets only its bar; its drop fields are left unset.
        barricade.With<MapObjectController>(m => { m.objectType = 4; m.healtBar = barPrefab; });
        barricade.SetActive(false);

        // Zombies: five kinds, and the boss waiting in the scene.
        Action<ZombieController> drops = z =>
        {
            z.canvas = healthBars;
            z.healtBar = barPrefab;
            z.coin = coin;
            z.medkit = medkit;
            (z.gun1ammo, z.gun2ammo, z.gun3ammo, z.gun4ammo, z.gun5ammo) = (ammo[0], ammo[1], ammo[2], ammo[3], ammo[4]);
        };
        // The prefab list index follows this order: runner 0, tank 1, bruiser 2, normal 3, rager
        // 4. Each kind is tagged with its own name.
        var zombiePrefabs = new[] { "runner", "tank", "bruiser", "normal", "rager" }.Select(t => Make.Prefab(Zombie(t, null, t, drops))).ToList();
        // Unlike the prefabs, the boss sits in the scene under Zombies, so it uses map units. The
        // drops are applied first, then the boss fields.
        GameObject boss = Zombie("boss", zombies.transform, "Untagged", z =>
        {
            drops(z);
            z.boss = true;
            z.bossEffect = rollMark;
            z.bossEffect2 = leapMark;
        });
        boss.SetActive(false);

        // Built at the root, so its 2.5 radius is in world units. The heroes get this scene
        // object; what Make.Prefab returns is not kept.
        GameObject grenade = Make.Object("grenade");
        grenade.With<SpriteRenderer>(r => r.sprite = Make.Sprite("grenade"));
        grenade.With<Animator>(a => a.enabled = false);
        grenade.With<CircleCollider2D>(c => { c.isTrigger = true; c.radius = 2.5f; });
        grenade.With<GrenadeScript>();
        Make.Prefab(grenade);

        // The HUD.
        Transform hud = Make.Ui("Canvas", null, 960, 540, 1920, 1080).transform;
        // The HUD rect is centred, so y 460 puts the goal bar near the top edge at 540.
        GameObject goal = Make.Ui("goal", hud, 0, 460, 600, 60);
        Image fillBar = Make.Image("goalBar", goal.transform, "goalBar", 0, 0, true);
        fillBar.fillAmount = 0;
        Image icon = Make.Image("icon", goal.transform, "zombieHead", -340, 0);
        TextMeshProUGUI objective = Make.Text("objective", goal.transform);
        GameObject gunBar = Make.Ui("GunsReference", hud, 0, -440, 800, 120);
        // Id -1 with an action means OnClick is not wired. Each lambda keeps its own i, so the
        // button gun1 calls CycleWeapon(0), and the buttons sit at x 0, 160, ..., 640.
        GameButtons[] guns = Enumerable.Range(1, 5).Select(i => Tap("gun" + i, gunBar.transform, -1, 160 * (i - 1), 0, b => b.CycleWeapon(i - 1))).ToArray();
        foreach (GameButtons gun in guns)
            Make.Text("ammo", gun.transform, "", 0, -50);
        // Named "1Guns" to "5Guns", each 80 pixels further left: x 0, -80, ..., -320.
        GameObject[] barPlaces = Enumerable.Range(1, 5).Select(n => Make.Ui(n + "Guns", hud, -80 * (n - 1), -440, 10, 10)).ToArray();
        // Fire needs to act on hold, not on tap, so it uses Press instead of Tap: shooting starts
        // on press and stops on release.
        GameButtons fire = Make.Image("fire", hud, "fire", 790, -340).gameObject.With<GameButtons>(b => b.ID = -1);
        Make.Press(fire.gameObject, fire.ShootCurrGun, fire.StopShooting);
        Tap("knife", hud, -1, 590, -390, b => b.KnifeHit());
        // Holding the button charges a grenade and releasing stops the charge. Its cooldown ring
        // and inner fill start empty, at fillAmount 0.
        GameButtons throwControl = Make.Image("grenade", hud, "grenade", 790, -120).gameObject.With<GameButtons>(b => b.ID = -1);
        Make.Press(throwControl.gameObject, throwControl.ChargeNade, throwControl.StopNadeCharging);
        Image cooldownImage = Make.Image("grenadeCooldown", throwControl.transform, "cooldown", 0, 0, true);
        cooldownImage.fillAmount = 0;
        Make.Image("cooldownFill", cooldownImage.transform, "cooldownFill", 0, 0, true).fillAmount = 0;
        var cooldown = cooldownImage.gameObject.With<GrenadeCooldown>();
        var joystick = Joystick<FixedJoystick>("joystick", hud, -660, -240, 400, 400, 400);
        // Tap with no action, so the tap runs GameButtons.OnClick with ID 1.
        Tap("settings", hud, 1, 880, 460);

        Image fade = Make.Image("fade", hud, "fade");
        ((RectTransform)fade.transform).sizeDelta = new Vector2(1920, 1080);
        // Full-screen black at alpha 0, so the fade starts invisible.
        fade.color = new Color(0, 0, 0, 0);
        GameObject pause = Make.Ui("pause", hud, 0, 0, 800, 700);
        Make.Text("pauseTitle", pause.transform, "", 0, 280).gameObject.With<SetLocalizedText>(s => s.StringID = LString.PAUSE);
        Tap("resume", pause.transform, 2, 0, 150);
        Tap("mission", pause.transform, 7, 0, 50);
        Make.Image("musicIcon", Tap("music", pause.transform, 6, 0, -50).transform, "music");
        Tap("restart", pause.transform, 3, 0, -150);
        Tap("menu", pause.transform, 4, 0, -250);
        GameObject pauseLogo = Make.Text("pauseLogo", hud, "", 0, 300).gameObject.With<SetLocalizedText>(s => s.StringID = LString.DESC).gameObject;
        GameObject pauseDesc = Make.Image("pauseDesc", hud, "missionDescription").gameObject;
        GameObject back = Tap("back", hud, 8, 0, -300).gameObject;
        // These four are hidden by zero scale rather than SetActive, so they stay active in the
        // hierarchy.
        foreach (GameObject scaled in new[] { pause, pauseLogo, pauseDesc, back })
            scaled.transform.localScale = Vector3.zero;

        // At y 1080 the result panel starts a full screen above the centre, outside the visible
        // range of ±540.
        GameObject result = Make.Ui("result", hud, 0, 1080, 900, 700);
        TextMeshProUGUI status = Make.Text("status", result.transform, "", 0, 250);
        TextMeshProUGUI kills = Make.Text("kills", result.transform, "", 0, 100);
        TextMeshProUGUI coinsText = Make.Text("coins", result.transform, "", 0, 0);
        TextMeshProUGUI cleared = Make.Text("cleared", result.transform, "", 0, -100);
        Make.Text("bonus", cleared.transform, "", 200, 0);
        Make.Text("label", Tap("continue", result.transform, 0, 0, -250).transform).gameObject.With<SetLocalizedText>(s => s.StringID = LString.CONTINUE);
        var transition = Make.Ui("transition", hud).With<Animator>();

        // The five heroes, waiting for GameController to pick one.
        var heroes = new List<GameObject>();
        // Each hero has its own health bar, bar point 3 units up and muzzle, but shares the
        // joystick, world, tracers, gun buttons and grenade marker with the others.
        for (int n = 1; n <= 5; n++)
        {
            GameObject hero = Make.Object("hero" + n, null, 0, 0, "Player");
            hero.With<UnityArmatureComponent>();
            hero.With<Rigidbody2D>();
            hero.With<CircleCollider2D>(c => c.radius = 0.4f);
            GameObject barPoint = Make.Object("barPoint", hero.transform, 0, 3);
            Transform muzzle = Make.Object("muzzle", hero.transform, 1, 0.7f).transform;
            GameObject bar = Bar("hero" + n + "Bar", healthBars.transform);
            hero.With<PlayerMovement>(m => (m.joystick, m.world, m.healtBar, m.positionForHealthBar) = (joystick, world, bar, barPoint));
            hero.With<PlayerShooting>(s =>
            {
                (s.lr, s.referencePos, s.shotgunRenderers) = (tracer, muzzle, pellets);
                (s.gun1, s.gun2, s.gun3, s.gun4, s.gun5) = (guns[0].gameObject, guns[1].gameObject, guns[2].gameObject, guns[3].gameObject, guns[4].gameObject);
                (s.OneGun, s.TwoGuns, s.ThreeGuns, s.FourGuns, s.FiveGuns) = (barPlaces[0], barPlaces[1], barPlaces[2], barPlaces[3], barPlaces[4]);
                s.GunsReference = gunBar;
            });
            hero.With<PlayerAnimationControl>(a => (a.grenade, a.markerObejct) = (grenade, marker));
            hero.SetActive(false);
            heroes.Add(hero);
        }

        // Added last, since its setup reads nearly every local built above as soon as the
        // component is added.
        gm.With<GameController>(c =>
        {
            c.zombieObject = zombies;
            // Index 0 to 3 matches the spawn boxes' creation order, so Up, Down, Left and Right
            // map to top, bottom, left and right.
            GameObject Point(Transform box, int i) => box.GetChild(i).gameObject;
            (c.LeftConstraintsUp, c.LeftConstraintsDown, c.LeftConstraintsLeft, c.LeftConstraintsRight) = (Point(spawnLeft, 0), Point(spawnLeft, 1), Point(spawnLeft, 2), Point(spawnLeft, 3));
            (c.RightConstraintsUp, c.RightConstraintsDown, c.RightConstraintsLeft, c.RightConstraintsRight) = (Point(spawnRight, 0), Point(spawnRight, 1), Point(spawnRight, 2), Point(spawnRight, 3));
            (c.Barrel, c.Medkit, c.Ammo, c.Toilet) = (dynamite, medkitCrate, ammoCrate, coinCrate);
            (c.FarLeftBound, c.FarRightBound) = (farLeft, farRight);
            c.transitionAnim = transition;
            (c.fillBar, c.objective, c.icon, c.goalIcon) = (fillBar, objective, icon, goal);
            (c.zombieHead, c.timer, c.coins) = (Make.Sprite("zombieHead"), Make.Sprite("timer"), Make.Sprite("coins"));
            (c.musicOn, c.musicOff) = (Make.Sprite("musicOn"), Make.Sprite("musicOff"));
            c.zombiePrefabs = zombiePrefabs;
            c.characters = heroes;
            (c.bgFade, c.pauseScreen, c.pauseLogo, c.pauseDesc, c.pauseBackButton) = (fade, pause, pauseLogo, pauseDesc, back);
            (c.missionBg, c.missionStatus, c.zombiesKilledText, c.coinCollectedText, c.levelCLearedText) = (result, status, kills, coinsText, cleared);
            (c.baricadeRefercnePos, c.barricade, c.world, c.boundsLeft) = (barricadeRef, barricade, world, boundsLeft);
            c.zombieBoss = boss;
            c.walkingSource = footsteps;
            // Sorted in the barricade level, the one level type that keeps this list.
            c.objectsToSort = new List<GameObject> { barricade };
            (c.endOfMapLeft, c.endOfMapRight, c.leftScroller, c.rightScroller) = (endLeft, endRight, leftScroller, rightScroller);
            (c.exclemationLeft, c.exclemationRight, c.refrenceLeft, c.referenceRight) = (markLeft, markRight, refLeft, refRight);
            c.nadeCDScript = cooldown;
            c.magnitude = 0.15f;
        });
    }

    /// <summary>A trigger box of the given size in world units on go.</summary>
    static GameObject Trigger(GameObject go, float width, float height)
    {
        // The size is in go's own local units. Every caller here passes an object that is not
        // under the scaled map, so the sizes come out as world units.
        go.With<BoxCollider2D>(b => { b.isTrigger = true; b.size = new Vector2(width, height); });
        return go;
    }

    /// <summary>A health bar: the trailing bar (child 0) and its fill (child 0 of that).</summary>
    static GameObject Bar(string name, Transform parent)
    {
        GameObject bar = Make.Ui(name, parent, 0, 0, 1.6f, 0.25f);
        Image trail = Make.Image("trail", bar.transform, "barTrail", 0, 0, true);
        Make.Image("fill", trail.transform, "barFill", 0, 0, true);
        return bar;
    }

    /// <summary>
    /// The line gets a LineRendererSort on the same object.
    /// </summary>
    static LineRenderer Tracer(string name, Transform parent)
    {
        GameObject go = Make.Object(name, parent);
        LineRenderer line = go.With<LineRenderer>();
        go.With<LineRendererSort>();
        return line;
    }

    /// <summary>A pickup on the map: an image that a touch of its trigger collects.</summary>
    static GameObject Pickup(string name, TypeOfCollectable type)
    {
        GameObject go = Make.Image(name, null, name).gameObject;
        // 0.8 × 128 map units, which comes to 0.8 world units once the pickup is placed in the
        // map.
        go.With<CircleCollider2D>(c => { c.isTrigger = true; c.radius = 0.8f * Px; });
        go.With<CollectableScript>(c => c.typeOfCollectable = type);
        return Make.Prefab(go);
    }

    /// <summary>A crate or barrel on the map; shots hit its child "hit" on the Enemies layer.</summary>
    static GameObject MapObject(string name, int type, string tag, Action<MapObjectController> loot)
    {
        GameObject go = Make.Object(name, null, 0, 0, tag);
        go.With<SpriteRenderer>(r => r.sprite = Make.Sprite(name));
        go.With<Animator>(a => a.enabled = false);
        // Shots hit this child, placed 1.3 units up with a 1.2-unit square box (in map units via
        // Px). The root keeps its sprite and its tag.
        Make.Object("hit", go.transform, 0, 1.3f * Px, null, 9).With<BoxCollider2D>(b => b.size = new Vector2(1.2f, 1.2f) * Px);
        // The type is set before loot runs, so the loot setup sees the final objectType.
        go.With<MapObjectController>(m => { m.objectType = type; loot(m); });
        return go;
    }

    /// <summary>A zombie on the map, on the Enemies layer, with its body as a trigger box.</summary>
    static GameObject Zombie(string name, Transform parent, string tag, Action<ZombieController> set)
    {
        GameObject go = Make.Object(name, parent, 0, 0, tag, 9);
        go.With<UnityArmatureComponent>();
        go.With<MeshRenderer>();
        go.With<Rigidbody2D>();
        // With an offset of half the 2.6-unit height, the box runs from the zombie's pivot up to
        // 2.6 units. The rage mark at 3 units sits above the box.
        go.With<BoxCollider2D>(b => { b.isTrigger = true; b.size = new Vector2(1, 2.6f) * Px; b.offset = new Vector2(0, 1.3f) * Px; });
        Animator animator = go.With<Animator>();
        GameObject rage = Make.Object("rage", go.transform, 0, 3 * Px);
        rage.SetActive(false);
        // The animator and rage object are assigned before set runs, so a caller's setup (such as
        // the boss's) can rely on both.
        go.With<ZombieController>(z =>
        {
            (z.animator, z.rage) = (animator, rage);
            set(z);
        });
        return go;
    }

    /// <summary>A button with GameButtons: a tap runs its OnClick, or act.</summary>
    static GameButtons Tap(string name, Transform parent, int id, float x, float y, Action<GameButtons> act = null)
    {
        // No click is passed to Make.Button, so the listener below is the button's only one.
        Button button = Make.Button(name, parent, null, x, y);
        var buttons = button.gameObject.With<GameButtons>(b => b.ID = id);
        // The cast gives both branches of the conditional the type UnityAction. Without act, the
        // tap calls OnClick with the id given here; with act, it runs act on this GameButtons.
        button.onClick.AddListener(act == null ? (UnityAction)buttons.OnClick : () => act(buttons));
        return buttons;
    }
}
