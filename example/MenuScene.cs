// Scene 1: the menu. GM is built first, so MenuController.Awake (which wipes the saved values once
// per install and seeds them) runs before the labels' SetLocalizedText.Awake stores the language.
using DragonBones;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static readonly string[] menuGunNames = { "pistol", "shotgun", "rifle", "semiAuto", "minigun" };

    /// <summary>Scene 1: the main screen with the mission map, the upgrade screen, the mission panel and the settings.</summary>
    static void BuildMenu()
    {
        MenuController gm = Make.Object("GM").With<MenuController>();
        BuildAudioManager();

        gm.greyButton = Make.Sprite("grey");
        gm.yellowButton = Make.Sprite("yellow");
        gm.musicOn = Make.Sprite("musicOn");
        gm.musicOff = Make.Sprite("musicOff");
        foreach (string lang in new[] { "DE", "FR", "ES", "PT", "IT", "RU", "EN" })
            gm.Set(lang, Make.Sprite("flag" + lang));
        gm.currLangIndex = 6;

        // The canvas's children: the upgrade screen's right panels sit at 4 and 5 (hero panel in
        // front) of more than eight, as the tabs' SetSiblingIndex(6 and 7) and blink expect.
        Transform canvas = Make.Ui("Canvas", null, 960, 540, 1920, 1080).transform;

        // Main screen: the map the mission markers are placed on, within the four bounds. They
        // are then moved under toDoList, which slides away with the main screen.
        Transform area = Make.Ui("missionArea", canvas, 0, 0, 1000, 600).transform;
        gm.boundsLeft = Make.Ui("boundsLeft", area, -450, 0).transform;
        gm.boundsLRight = Make.Ui("boundsRight", area, 450, 0).transform;
        gm.boundsTop = Make.Ui("boundsTop", area, 0, 250).transform;
        gm.boundsBot = Make.Ui("boundsBot", area, 0, -250).transform;
        for (int i = 1; i <= 5; i++)
        {
            Button marker = Make.Button("mission" + i, null, null);
            marker.GetComponent<Image>().sprite = Make.Sprite("missionIcon" + i);
            MissionButtons mission = marker.gameObject.With<MissionButtons>(m => m.ID = i - 1);
            marker.onClick.AddListener(mission.onClick);
            Make.Text("label", marker.transform);
            gm.Set("mission" + i, Make.Prefab(marker.gameObject));
        }

        gm.toDoList = gm.objectToChild = Make.Ui("toDoList", canvas, -768, 0).gameObject;
        GameObject upgrade = MenuButton("upgrade", gm.toDoList.transform, 0, 0, -400);
        MenuLabel("upgradeLabel", upgrade.transform, LString.UPGRADE);
        gm.exclemationMark = Make.Image("exclamation", upgrade.transform, "exclamation", 50, 50).gameObject;
        gm.lowAmmoIndicator = Make.Image("lowAmmo", upgrade.transform, "lowAmmo", -50, 50).gameObject;

        gm.playPanel = Make.Ui("playPanel", canvas, 771, 0).gameObject;
        gm.referencePosForHero = Make.Ui("heroSpot", gm.playPanel.transform, 0, -100).transform;
        for (int i = 1; i <= 5; i++)
            gm.listOfHeroesMainScreen.Add(Make.Object("hero" + i, gm.playPanel.transform).With<UnityArmatureComponent>().gameObject);

        gm.upgradeBG = Make.Image("upgradeBG", canvas, "upgradeBackground").gameObject;
        gm.upgradeBG.SetActive(false);

        // Weapon panel: the five guns (icon, ammo left, lock, low-ammo mark), the selected gun's
        // level, name, bars, upgrade or unlock and ammo buttons.
        gm.weaponUpdragePanel = Make.Ui("weaponPanel", canvas, 2000, 0).gameObject;
        Transform weapons = gm.weaponUpdragePanel.transform;
        gm.WeaponPanelText = MenuLabel("weaponsTabText", MenuButton("weaponsTab", weapons, 3, 150, 420).transform, LString.WEAPONS);
        for (int i = 1; i <= 5; i++)
        {
            string gun = menuGunNames[i - 1];
            GameObject button = MenuButton(gun, weapons, i + 5, -450 + 150 * i, 250);
            gm.Set("gun" + i + "Button", button.GetComponent<Image>());
            gm.Set("gun" + i + "ButtonIcon", Make.Image(gun + "Icon", button.transform, gun));
            gm.Set("gun" + i + "ButtonText", Make.Text(gun + "Ammo", button.transform, "", 0, -40));
            Make.Image(gun + "Lock", button.transform, "lock").gameObject.SetActive(false);
            Make.Image(gun + "LowAmmo", button.transform, "lowAmmo", 40, 40);
        }
        gm.nameOfGun = Make.Text("gunName", weapons, "", 0, 150);
        gm.levelOfGun = Make.Text("gunLevel", weapons, "", 0, 100);
        MenuLabel("damageLabel", weapons, LString.DAMAGE, -250, 30);
        gm.damageFillBar = MenuBar("damage", weapons, 6, 50, 30);
        gm.weaponDamageText = Make.Text("damage", weapons, "", 250, 30);
        MenuLabel("maxAmmoLabel", weapons, LString.MAXAMMO, -250, -50);
        gm.maxAmmoFillBar = MenuBar("maxAmmo", weapons, 7, 50, -50);
        gm.weaponAmmoText = Make.Text("maxAmmo", weapons, "", 250, -50);
        gm.upgradeWeaponButton = MenuPriceButton("upgradeGun", weapons, 11, -150, -300);
        gm.upgradeText = MenuChild<TextMeshProUGUI>(gm.upgradeWeaponButton, 0);
        gm.upgradeCost = MenuChild<TextMeshProUGUI>(gm.upgradeWeaponButton, 1);
        gm.ammoButton = MenuButton("buyAmmo", weapons, 12, 150, -300);
        gm.ammoText = Make.Text("buyAmmoText", gm.ammoButton.transform);
        gm.ammoCost = Make.Text("buyAmmoCost", gm.ammoButton.transform, "", 0, -30);

        // Hero stats panel: attack, health, speed and defense, each with its text, bar and
        // upgrade button (price labels as plain numbers, as cases 14 to 17 charge).
        gm.heroUpdragePanelRight = Make.Ui("heroPanelRight", canvas, 2000, 0).gameObject;
        Transform stats = gm.heroUpdragePanelRight.transform;
        gm.HeroPanelText = MenuLabel("heroesTabText", MenuButton("heroesTab", stats, 2, -150, 420).transform, LString.HEROES);
        string[] stat = { "attack", "health", "speed", "armor" };
        string[] price = { "1200", "500", "900", "700" };
        string[] field = { "Attack", "Health", "Speed", "Armor" };
        for (int i = 0; i < 4; i++)
        {
            float y = 250 - 150 * i;
            gm.Set(field[i] + "Text", Make.Text(stat[i] + "Text", stats, "", -250, y));
            gm.Set("heroPanel" + field[i] + "FillBar", MenuBar(stat[i], stats, i + 2, 0, y));
            GameObject button = MenuPriceButton(stat[i] + "Up", stats, 14 + i, 250, y, LString.UPGRADE);
            gm.Set("heroPanel" + field[i], button);
            gm.Set("heroPanel" + field[i] + "Text", MenuChild<TextMeshProUGUI>(button, 1));
            MenuChild<TextMeshProUGUI>(button, 1).text = price[i];
        }

        // Hero panel: the hero shown, browsed with heroPrev and heroNext, its name, level, lock,
        // melee bars and the buy or upgrade button.
        gm.heroUpdragePanelLeft = Make.Ui("heroPanelLeft", canvas, -1500, 0).gameObject;
        Transform hero = gm.heroUpdragePanelLeft.transform;
        gm.referencePosForHeroUpgrade = Make.Ui("upgradeHeroSpot", hero, 0, 100).transform;
        for (int i = 1; i <= 5; i++)
            gm.listOfHeroesUpgradeScreen.Add(Make.Object("upgradeHero" + i, hero).With<UnityArmatureComponent>().gameObject);
        gm.HeroName = Make.Text("heroName", hero, "", 0, 400);
        gm.levelOfHero = Make.Text("heroLevel", hero, "", 0, 330);
        gm.lockedSprite = Make.Image("locked", hero, "lock", 0, 100).gameObject;
        MenuButton("heroPrev", hero, 4, -250, 100);
        MenuButton("heroNext", hero, 5, 250, 100);
        gm.meleeText = Make.Text("meleeText", hero, "", -250, -150);
        gm.heroAttackFillBar = MenuBar("melee", hero, 0, 50, -150);
        gm.meleeSpeedText = Make.Text("meleeSpeedText", hero, "", -250, -220);
        gm.heroAttacKSpeedFillBar = MenuBar("meleeSpeed", hero, 1, 50, -220);
        gm.heroUpgrade = MenuPriceButton("heroUpgrade", hero, 13, 0, -350);
        gm.purchaseText = MenuChild<TextMeshProUGUI>(gm.heroUpgrade, 0);
        gm.heroPanelUpgradeText = MenuChild<TextMeshProUGUI>(gm.heroUpgrade, 1);

        gm.backButton = MenuButton("upgradeBack", canvas, 1, -1500, 450);
        gm.coinText = Make.Text("coins", canvas, "", 700, 480);
        MenuButton("settings", canvas, 20, 880, 480);

        // Mission panel, under the dark background that the controller shows while it is faded in.
        gm.darkBG = Make.Image("darkBG", canvas, "dark").gameObject;
        MenuFade(gm.darkBG.GetComponent<Image>());
        gm.missionBG = Make.Image("missionBG", gm.darkBG.transform, "missionPanel", 0, -1000).gameObject;
        Transform panel = gm.missionBG.transform;
        MenuLabel("gameModeLabel", panel, LString.GAMEMODE, 0, 300);
        gm.missionIcon = Make.Image("missionIcon", panel, null, -300, 150).gameObject;
        gm.catchPhrase = Make.Text("catchPhrase", panel, "", 100, 200);
        gm.difficulty = Make.Text("difficulty", panel, "", 100, 100);
        gm.description = Make.Text("description", panel, "", 0, -50);
        MenuButton("closeMission", panel, 18, 400, 300);
        MenuLabel("playText", MenuButton("play", panel, 19, 0, -250).transform, LString.PLAY);

        // Settings: the items scale in from 0; each carries a text and an image, and child 0 (if
        // any) hides while help shows. The "back" item stays to close help.
        gm.settingsBG = Make.Image("settingsBG", canvas, "dark").gameObject;
        MenuFade(gm.settingsBG.GetComponent<Image>());
        Transform settings = gm.settingsBG.transform;
        MenuLabel("settingsTitle", settings, LString.SETTINGS, 0, 350);
        GameObject music = MenuSettingsItem("music", settings, 23, 200, "MUSIC");
        Make.Image("musicIcon", music.transform, "musicOn", 200, 0);
        GameObject row = Make.Ui("languageRow", MenuSettingsItem("language", settings, -1, 80, "LANGUAGE").transform).gameObject;
        MenuButton("langPrev", row.transform, 24, 120, 0);
        gm.flag = Make.Image("flag", row.transform, "flagEN", 220, 0);
        MenuButton("langNext", row.transform, 25, 320, 0);
        GameObject help = MenuSettingsItem("help", settings, 22, -40, "HELP");
        GameObject back = MenuSettingsItem("back", settings, 21, -160, "BACK");
        gm.settingsObjects = new[] { music, row.transform.parent.gameObject, help, back };
        gm.help = Make.Text("helpText", settings, "Tap a mission on the map, then Play. Heroes and guns are bought and upgraded with coins.", 0, 100);
        gm.logo = Make.Image("logo", settings, "logo", 0, 300).gameObject;
        foreach (Graphic g in new Graphic[] { gm.help, gm.logo.GetComponent<Image>() })
        {
            MenuFade(g);
            g.gameObject.SetActive(false);
        }

        gm.transitionAnim = Make.Ui("transition", canvas).With<Animator>();
    }

    /// <summary>A button whose tap runs MenuButtons.OnClick with the given ID.</summary>
    static GameObject MenuButton(string name, Transform parent, int id, float x = 0, float y = 0)
    {
        Button button = Make.Button(name, parent, null, x, y);
        MenuButtons menu = button.gameObject.With<MenuButtons>(m => m.ID = id);
        button.onClick.AddListener(menu.OnClick);
        return button.gameObject;
    }

    /// <summary>A pulsing price button: child 0 its caption, child 1 the price, child 2 the max-level mark.</summary>
    static GameObject MenuPriceButton(string name, Transform parent, int id, float x, float y, string caption = null)
    {
        GameObject button = MenuButton(name, parent, id, x, y);
        button.With<ButtonsPop>();
        if (caption == null)
            Make.Text(name + "Text", button.transform);
        else
            MenuLabel(name + "Text", button.transform, caption);
        Make.Text(name + "Cost", button.transform, "", 0, -30);
        Make.Image(name + "Max", button.transform, "maxLevel").gameObject.SetActive(false);
        return button;
    }

    /// <summary>A bar: child 0 previews one more upgrade, child 1 is the fill, whose TextEdgeMove label shows the step.</summary>
    static Image MenuBar(string name, Transform parent, int edgeId, float x, float y)
    {
        Transform bar = Make.Image(name + "Bar", parent, "barBack", x, y).transform;
        Image preview = Make.Image(name + "Preview", bar, "barPreview", 0, 0, true);
        Image fill = Make.Image(name + "Fill", bar, "barFill", 0, 0, true);
        foreach (Image i in new[] { bar.GetComponent<Image>(), preview, fill })
            ((RectTransform)i.transform).sizeDelta = new Vector2(300, 30);
        Make.Text(name + "Plus", fill.transform).gameObject.With<TextEdgeMove>(t => t.ID = edgeId);
        return fill;
    }

    /// <summary>A settings item: a text and an image on one object, scaled to 0 until settings open; a button when id is not -1.</summary>
    static GameObject MenuSettingsItem(string name, Transform parent, int id, float y, string text)
    {
        GameObject item = id < 0 ? Make.Image(name, parent, "item", 0, y).gameObject : MenuButton(name, parent, id, 0, y);
        item.With<TextMeshProUGUI>(t => t.text = text);
        item.transform.localScale = Vector3.zero;
        return item;
    }

    static TextMeshProUGUI MenuLabel(string name, Transform parent, string id, float x = 0, float y = 0)
    {
        TextMeshProUGUI text = Make.Text(name, parent, "", x, y);
        text.gameObject.With<SetLocalizedText>(s => s.StringID = id);
        return text;
    }

    static T MenuChild<T>(GameObject go, int index) => go.transform.GetChild(index).GetComponent<T>();

    static void MenuFade(Graphic g) => g.color = new Color(g.color.r, g.color.g, g.color.b, 0);
}
