/*
 * Drives every button of a shop-style menu: one script class sits on many buttons, and its integer
 * ID picks what a press does. Presses read and write PlayerPrefs keys for coins, hero ownership
 * and stats, gun ownership, upgrades and ammo, music and language. They then redraw the panels
 * held by the MenuController found on the "GM" object. SwapHeroes redraws the hero panel for the
 * hero index stored in "currHero", and the gun cases 6 to 10 redraw the weapon panel for one gun
 * and store its number in control.currGunIndex. Purchase cases read their price back from text
 * that those redraws wrote, then call the redraws again so bars, prices and button states match
 * the newly saved values.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each instance builds its own copy of the stat tables in its own Start, so any button can redraw
/// either panel without reading another instance's data.
/// </summary>
public class MenuButtons : MonoBehaviour
{
    /// <summary>
    /// Chooses the behaviour. 0 and 1 show and hide the upgrade screen, 2 and 3 switch to the hero
    /// and weapon panels, and 4 and 5 cycle heroes. 6 to 10 show guns 1 to 5, 11 and 12 buy gun
    /// upgrades or ammo, and 13 to 17 buy hero purchases. 18 to 22 drive other screens, 23 toggles
    /// music, and 24 and 25 cycle languages. OnClick briefly overwrites this value to re-run
    /// another case and then restores it.
    /// </summary>
    public int ID;
    /// <summary>
    /// Per-hero stat ceilings, indexed by hero 0 to 4, the value kept in "currHero". SwapHeroes
    /// divides the saved stat by these to get the bar fill. The pairing is: Attack with the "melee"
    /// key, AttackSpeed with "attackSpeed", Damage with "attack", Health with "healt", Speed with
    /// "speed" and Armor with "armor".
    /// </summary>
    List<int> heroMaxAttack = new List<int>();
    List<int> heroMaxAttackSpeed = new List<int>();
    List<int> heroMaxDamage = new List<int>();
    List<int> heroMaxHealth = new List<int>();
    List<int> heroMaxSpeed = new List<int>();
    List<int> heroMaxArmor = new List<int>();

    /// <summary>
    /// Amount one purchase adds to the matching hero stat, with the same hero indexing and key
    /// pairing as the ceilings. SwapHeroes also adds one step to draw the preview bar. For example,
    /// hero 2 gains 60 health against a ceiling of 400, so each purchase moves its bar by 0.15.
    /// </summary>
    List<int> heroAttackIncrements = new List<int>();
    List<int> heroAttackSpeedIncrements = new List<int>();
    List<int> heroDamageIncrements = new List<int>();
    List<int> heroHealthIncrements = new List<int>();
    List<int> heroSpeedIncrements = new List<int>();
    List<int> heroArmorIncrements = new List<int>();



    /// <summary>
    /// Ammo added by one ammo purchase in case 12, indexed by currGunIndex - 1. The gun cases also
    /// print this size on the ammo button. For example, gun 5 gains 36 per purchase.
    /// </summary>
    List<int> gunMagSizes = new List<int>();

    /// <summary>
    /// Added to the "gunNdamage" key by one gun upgrade in case 11, and used to draw the damage
    /// preview bar; indexed by currGunIndex - 1.
    /// </summary>
    List<int> gunDamageInrements = new List<int>();
    /// <summary>
    /// Added to the "gunNmaxAmmo" key by one gun upgrade and used for the capacity preview bar,
    /// with the same indexing. For example, gun 3 gains 10 capacity per upgrade, a one-seventh step
    /// on its bar of 70.
    /// </summary>
    List<int> gunAmmoInrements = new List<int>();

    /// <summary>
    /// Menu controller holding every panel element, sprite and helper this script touches. Start
    /// sets it by finding the object named "GM", and every other method dereferences it, so none of
    /// them can work before Start has assigned it.
    /// </summary>
    private MenuController control;
    

    /// <summary>
    /// Fills the lookup tables with one entry per hero or gun in index order, then finds the
    /// controller and applies per-ID startup state. The tables are appended to with Add, so they
    /// hold exactly five entries because Start runs once per instance.
    /// </summary>
    void Start()
    {
        #region herostats
        // Entry i belongs to hero index i. The five Add calls in each block must stay in hero
        // order 0 to 4, because every reader looks entries up by position.
        heroAttackIncrements.Add(4);
        heroAttackIncrements.Add(3);
        heroAttackIncrements.Add(7);
        heroAttackIncrements.Add(6);
        heroAttackIncrements.Add(5);

        heroAttackSpeedIncrements.Add(2);
        heroAttackSpeedIncrements.Add(2);
        heroAttackSpeedIncrements.Add(2);
        heroAttackSpeedIncrements.Add(2);
        heroAttackSpeedIncrements.Add(2);

        heroDamageIncrements.Add(3);
        heroDamageIncrements.Add(4);
        heroDamageIncrements.Add(2);
        heroDamageIncrements.Add(4);
        heroDamageIncrements.Add(3);

        heroHealthIncrements.Add(30);
        heroHealthIncrements.Add(30);
        heroHealthIncrements.Add(60);
        heroHealthIncrements.Add(20);
        heroHealthIncrements.Add(30);

        heroSpeedIncrements.Add(50);
        heroSpeedIncrements.Add(50);
        heroSpeedIncrements.Add(50);
        heroSpeedIncrements.Add(50);
        heroSpeedIncrements.Add(50);              

        heroArmorIncrements.Add(3);
        heroArmorIncrements.Add(3);
        heroArmorIncrements.Add(6);
        heroArmorIncrements.Add(2);
        heroArmorIncrements.Add(2);
        #endregion

        #region herostatsMax

        // Ceilings line up with the increments above by index. For example, hero 0 has an attack
        // step of 4 and a ceiling of 40, so ten steps span the whole bar.
        heroMaxAttack.Add(40);
        heroMaxAttack.Add(30);
        heroMaxAttack.Add(70);
        heroMaxAttack.Add(60);
        heroMaxAttack.Add(50);

        heroMaxAttackSpeed.Add(20);
        heroMaxAttackSpeed.Add(20);
        heroMaxAttackSpeed.Add(20);
        heroMaxAttackSpeed.Add(20);
        heroMaxAttackSpeed.Add(20);
        heroMaxDamage.Add(30);
        heroMaxDamage.Add(40);
        heroMaxDamage.Add(15);
        heroMaxDamage.Add(50);
        heroMaxDamage.Add(30);

        heroMaxHealth.Add(250);
        heroMaxHealth.Add(250);
        heroMaxHealth.Add(400);
        heroMaxHealth.Add(200);
        heroMaxHealth.Add(250);

        // Speed steps are 50 for every hero while the ceilings differ, so hero 3 (ceiling 650)
        // needs more purchases to fill the bar than hero 0 (ceiling 500).
        heroMaxSpeed.Add(500);
        heroMaxSpeed.Add(550);
        heroMaxSpeed.Add(500);
        heroMaxSpeed.Add(650);
        heroMaxSpeed.Add(600);

        heroMaxArmor.Add(30);
        heroMaxArmor.Add(20);
        heroMaxArmor.Add(50);
        heroMaxArmor.Add(20);
        heroMaxArmor.Add(15);
        #endregion

        #region gunMagSzies
        // Indexed by gun number minus one: entry 0 is gun 1, drawn by case 6, and entry 4 is gun
        // 5, drawn by case 10.
        gunMagSizes.Add(4);
        gunMagSizes.Add(4);
        gunMagSizes.Add(10);
        gunMagSizes.Add(6);
        gunMagSizes.Add(36);

        #endregion

        #region gunDamageIncrements
        // Gun damage steps. Together with the damage bar divisors used in the gun cases (53, 16,
        // 16, 108 and 8), they set how far one upgrade moves the bar, for example 7/53 for gun 1.
        gunDamageInrements.Add(7);
        gunDamageInrements.Add(2);
        gunDamageInrements.Add(2);
        gunDamageInrements.Add(7);
        gunDamageInrements.Add(1);
        #endregion

        #region gunAmmoIncrements
        // Capacity steps, paired with the capacity divisors 40, 28, 70, 16 and 180 in the gun
        // cases. For example, gun 5 adds 18 of 180, one tenth of its bar.
        gunAmmoInrements.Add(5);
        gunAmmoInrements.Add(4);
        gunAmmoInrements.Add(10);
        gunAmmoInrements.Add(2);
        gunAmmoInrements.Add(18);
        #endregion

        // This must come before the ID checks below, which use the controller's sprites and
        // panels. GameObject.Find returns null when no active object has that name, and the
        // GetComponent call would then throw.
        control = GameObject.Find("GM").GetComponent<MenuController>();

        // The gun 1 button draws the starting weapon panel by running its own click, which also
        // sets currGunIndex to 1 and plays the click sound. It then draws the hero panel for the
        // saved current hero.
        if (ID == 6)
        {
            this.OnClick();
            SwapHeroes(PlayerPrefs.GetInt("currHero"));
        }

        // The music toggle shows the icon matching the saved "music" flag. A value of 1 shows the
        // on sprite; any other value, including an unset key (which reads as 0), shows the off
        // sprite.
        if (ID == 23)
        {
            if (PlayerPrefs.GetInt("music") == 1)
                gameObject.transform.GetChild(0).GetComponent<Image>().sprite = control.musicOn;
            else
                gameObject.transform.GetChild(0).GetComponent<Image>().sprite = control.musicOff;
        }
    }

    /// <summary>
    /// Redraws the hero panel for hero index 0 to 4 from saved PlayerPrefs values and changes no
    /// saved data. Keys are built as "hero" + (index + 1) + stat, so index 0 reads "hero1melee",
    /// while the tables are read at index itself. Start, OnClick and Update call it after anything
    /// that may change what it shows. An index outside 0 to 4 throws from the list lookups.
    /// </summary>
    void SwapHeroes(int index)
    {
        // Each fill bar's parent holds a preview image as child 0, showing the value after one
        // more purchase. Zeroing all six first means a locked hero, or a stat that is already
        // full, shows no preview left over from the previous hero.
        control.heroPanelAttackFillBar.transform.parent.GetChild(0).GetComponent<Image>().fillAmount = 0;
        control.heroPanelHealthFillBar.transform.parent.GetChild(0).GetComponent<Image>().fillAmount = 0;
        control.heroPanelSpeedFillBar.transform.parent.GetChild(0).GetComponent<Image>().fillAmount = 0;
        control.heroPanelArmorFillBar.transform.parent.GetChild(0).GetComponent<Image>().fillAmount = 0;

        control.heroAttackFillBar.transform.parent.GetChild(0).GetComponent<Image>().fillAmount = 0;
        control.heroAttacKSpeedFillBar.transform.parent.GetChild(0).GetComponent<Image>().fillAmount = 0;


        // Each main bar is the saved stat divided by its ceiling, cast to float so the result is
        // fractional. For example, "hero3healt" of 340 over hero 2's ceiling of 400 gives 0.85.
        // Unity's Image clamps fillAmount to 0..1, so a stat at or above its ceiling reads exactly
        // 1, which the full-bar checks below rely on.
        control.heroAttackFillBar.fillAmount = (float)PlayerPrefs.GetInt("hero" + (index + 1) + "melee") / heroMaxAttack[index];
        control.heroAttacKSpeedFillBar.fillAmount = (float)PlayerPrefs.GetInt("hero" + (index + 1) + "attackSpeed") / heroMaxAttackSpeed[index];
        control.heroPanelAttackFillBar.fillAmount = (float)PlayerPrefs.GetInt("hero" + (index + 1) + "attack") / heroMaxDamage[index];
        control.heroPanelHealthFillBar.fillAmount = (float)PlayerPrefs.GetInt("hero" + (index + 1) + "healt") / heroMaxHealth[index];
        control.heroPanelSpeedFillBar.fillAmount = (float)PlayerPrefs.GetInt("hero" + (index + 1) + "speed") / heroMaxSpeed[index];
        control.heroPanelArmorFillBar.fillAmount = (float)PlayerPrefs.GetInt("hero" + (index + 1) + "armor") / heroMaxArmor[index];
        // The level comes from attack speed using integer division. An attackSpeed of 10 gives
        // 10/2 - 4 = 1, and each purchase adds 2, so the level rises by one per purchase. The
        // ceiling of 20 shows level 6.
        control.levelOfHero.text = LocalizationManager.i.GetText("Level").ToUpper() + "\n" + (((PlayerPrefs.GetInt("hero" + (index + 1) + "attackSpeed"))/2)-4).ToString();

        // The lock overlay is switched on first and turned off only in the owned branch, so an
        // unowned hero ends this method with it visible.
        control.lockedSprite.SetActive(true);
        // A saved "heroN" value of 1 marks the hero as owned. Any other value, including an unset
        // key, takes the buy branch.
        if (PlayerPrefs.GetInt("hero" + (index + 1)) == 1)
        {
            // Owned hero: the main button reads as an upgrade, and all five buttons turn yellow
            // and clickable. Their max-level markers are set after both branches.
            control.purchaseText.text = LocalizationManager.i.GetText("Upgrade").ToUpper();
            control.lockedSprite.SetActive(false);
            control.heroUpgrade.GetComponent<Image>().sprite = control.yellowButton;
            control.heroPanelAttack.GetComponent<Image>().sprite = control.yellowButton;
            control.heroPanelHealth.GetComponent<Image>().sprite = control.yellowButton;
            control.heroPanelSpeed.GetComponent<Image>().sprite = control.yellowButton;
            control.heroPanelArmor.GetComponent<Image>().sprite = control.yellowButton;
            control.heroUpgrade.GetComponent<Button>().enabled = true;
            control.heroPanelAttack.GetComponent<Button>().enabled = true;
            control.heroPanelHealth.GetComponent<Button>().enabled = true;
            control.heroPanelSpeed.GetComponent<Button>().enabled = true;
            control.heroPanelArmor.GetComponent<Button>().enabled = true;

            // Hero upgrade price by index. Case 13 charges coins by parsing this text back with
            // int.Parse, so it must stay a plain integer string.
            switch (index)
            {
                case 0:
                    control.heroPanelUpgradeText.text = (300).ToString();
                    break;
                case 1:
                    control.heroPanelUpgradeText.text = (600).ToString();
                    break;
                case 2:
                    control.heroPanelUpgradeText.text = (1000).ToString();
                    break;
                case 3:
                    control.heroPanelUpgradeText.text = (1400).ToString();
                    break;
                case 4:
                    control.heroPanelUpgradeText.text = (2200).ToString();
                    break;


            }

            // Preview bars show the stat after one more purchase and are drawn only while the main
            // bar is not full. For example, health of 340 + 60 over 400 gives a full preview while
            // the main bar shows 0.85.
            if(control.heroPanelAttackFillBar.fillAmount != 1) control.heroPanelAttackFillBar.transform.parent.GetChild(0).GetComponent<Image>().fillAmount = (PlayerPrefs.GetInt("hero" + (index + 1) + "attack") + heroDamageIncrements[index]) / (float)heroMaxDamage[index];
            if (control.heroPanelHealthFillBar.fillAmount != 1) control.heroPanelHealthFillBar.transform.parent.GetChild(0).GetComponent<Image>().fillAmount = (PlayerPrefs.GetInt("hero" + (index + 1) + "healt") + heroHealthIncrements[index]) / (float)heroMaxHealth[index];
            if (control.heroPanelSpeedFillBar.fillAmount != 1) control.heroPanelSpeedFillBar.transform.parent.GetChild(0).GetComponent<Image>().fillAmount = (PlayerPrefs.GetInt("hero" + (index + 1) + "speed") + heroSpeedIncrements[index]) / (float)heroMaxSpeed[index];
            if (control.heroPanelArmorFillBar.fillAmount != 1) control.heroPanelArmorFillBar.transform.parent.GetChild(0).GetComponent<Image>().fillAmount = (PlayerPrefs.GetInt("hero" + (index + 1) + "armor") + heroArmorIncrements[index]) / (float)heroMaxArmor[index];


            if (control.heroAttackFillBar.fillAmount != 1) control.heroAttackFillBar.transform.parent.GetChild(0).GetComponent<Image>().fillAmount = (PlayerPrefs.GetInt("hero" + (index + 1) + "melee") +  heroAttackIncrements[index]) / (float)heroMaxAttack[index];
            if (control.heroAttacKSpeedFillBar.fillAmount != 1)  control.heroAttacKSpeedFillBar.transform.parent.GetChild(0).GetComponent<Image>().fillAmount = (PlayerPrefs.GetInt("hero" + (index + 1) + "attackSpeed") + heroAttackSpeedIncrements[index]) / (float)heroMaxAttackSpeed[index];


        }
        else
        {
            // Unowned hero: the four stat buttons are greyed and disabled, and the main button's
            // state is not changed here. Case 13 charges the price written below.
            control.purchaseText.text = LocalizationManager.i.GetText("Buy").ToUpper();

            control.heroPanelAttack.GetComponent<Image>().sprite = control.greyButton;
            control.heroPanelHealth.GetComponent<Image>().sprite = control.greyButton;
            control.heroPanelSpeed.GetComponent<Image>().sprite = control.greyButton;
            control.heroPanelArmor.GetComponent<Image>().sprite = control.greyButton;
            control.heroPanelAttack.GetComponent<Button>().enabled = false;
            control.heroPanelHealth.GetComponent<Button>().enabled =false;
            control.heroPanelSpeed.GetComponent<Button>().enabled = false;
            control.heroPanelArmor.GetComponent<Button>().enabled = false;

            // Buy price by hero index. As with the upgrade price, case 13 parses it back, so each
            // value must fit in an int.
            switch (index)
            {
                case 0:
                    control.heroPanelUpgradeText.text = (516156156).ToString();
                    break;
                case 1:
                    control.heroPanelUpgradeText.text = (3000).ToString();
                    break;
                case 2:
                    control.heroPanelUpgradeText.text = (5000).ToString();
                    break;
                case 3:
                    control.heroPanelUpgradeText.text = (7000).ToString();
                    break;
                case 4:
                    control.heroPanelUpgradeText.text = (11000).ToString();
                    break;

            }
        }

        // Child 2 of each button is a marker shown when its main bar is full, meaning fillAmount
        // is exactly 1 after clamping. The main upgrade button follows the attack speed bar, the
        // same stat the level is derived from.
        if (control.heroAttacKSpeedFillBar.fillAmount == 1)
        {
            control.heroUpgrade.transform.GetChild(2).gameObject.SetActive(true);
        }
        else
        {
            control.heroUpgrade.transform.GetChild(2).gameObject.SetActive(false);
        }

        if (control.heroPanelAttackFillBar.fillAmount == 1)
        {
            control.heroPanelAttack.transform.GetChild(2).gameObject.SetActive(true);
        }
        else
        {
            control.heroPanelAttack.transform.GetChild(2).gameObject.SetActive(false);
        }

        if (control.heroPanelHealthFillBar.fillAmount == 1)
        {
            control.heroPanelHealth.transform.GetChild(2).gameObject.SetActive(true);
        }
        else
        {
            control.heroPanelHealth.transform.GetChild(2).gameObject.SetActive(false);
        }

        if (control.heroPanelSpeedFillBar.fillAmount == 1)
        {
            control.heroPanelSpeed.transform.GetChild(2).gameObject.SetActive(true);
        }
        else
        {
            control.heroPanelSpeed.transform.GetChild(2).gameObject.SetActive(false);
        }

        if (control.heroPanelArmorFillBar.fillAmount == 1)
        {
            control.heroPanelArmor.transform.GetChild(2).gameObject.SetActive(true);
        }
        else
        {
            control.heroPanelArmor.transform.GetChild(2).gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// On quit, the ID 1 button runs its own click. That hides the upgrade screen and steps
    /// "currHero" down until it points at a hero whose ownership flag is 1.
    /// </summary>
    private void OnApplicationQuit()
    {
        if (ID == 1)
            OnClick();
        
    }

    /// <summary>
    /// Same as on quit, but only when the app is being paused (pause is true), not when it resumes.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (ID == 1 && pause)
            OnClick();
    }

    /// <summary>
    /// Escape on the ID 1 button steps back to an owned hero and redraws, like case 1, but without
    /// hiding the upgrade screen or playing a sound.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && ID == 1)
        {
     
            // Moves "currHero" down one step at a time until "hero" + (currHero + 1) reads 1. For
            // example, currHero 3 with hero4 unowned and hero3 owned ends at 2. The loop only
            // moves downward and does not wrap to 4.
            while (PlayerPrefs.GetInt("hero" + (PlayerPrefs.GetInt("currHero")+1))!=1)
            {
                PlayerPrefs.SetInt("currHero", PlayerPrefs.GetInt("currHero") - 1);
            }

            SwapHeroes(PlayerPrefs.GetInt("currHero"));

        }
    }

    /// <summary>
    /// Runs the action chosen by ID and always plays the click sound first; cases that re-enter
    /// OnClick play it again for the nested call. Purchase cases take coins by parsing prices from
    /// panel text, so the matching panel must already have been drawn by SwapHeroes or a gun case.
    /// </summary>
    public void OnClick()
    {
        control.audiomanager.Play(control.audiomanager.buttonClick);
        switch (ID)
        {
            // Shows the upgrade screen and redraws the hero panel for the saved hero, which may be
            // unowned.
            case 0:
                control.ShowUpgradeScreen();
                SwapHeroes(PlayerPrefs.GetInt("currHero"));
                break;
            // Hides the upgrade screen and walks "currHero" back to an owned hero, as in Update,
            // so browsing onto an unowned hero does not leave it selected.
            case 1:
                control.HideUpgradeScreen();
                while (PlayerPrefs.GetInt("hero" + (PlayerPrefs.GetInt("currHero") + 1)) != 1)
                {
                    PlayerPrefs.SetInt("currHero", PlayerPrefs.GetInt("currHero") - 1);
                }

                SwapHeroes(PlayerPrefs.GetInt("currHero"));
                break;
            // Cases 2 and 3 only switch which panel is visible; they redraw no saved data.
            case 2:
                control.ShowHeroPanel();
                break;
            case 3:
                control.ShowWeaponPanel();
                break;
            // Previous hero, wrapping from 0 to 4; the next case wraps from 4 to 0. The new hero
            // may be unowned, and SwapHeroes then draws it as locked.
            case 4:
                if (PlayerPrefs.GetInt("currHero") != 0)
                {
                    PlayerPrefs.SetInt("currHero", PlayerPrefs.GetInt("currHero") - 1);
                }
                else
                {
                    PlayerPrefs.SetInt("currHero", 4);
                }
                SwapHeroes(PlayerPrefs.GetInt("currHero"));

                break;
            case 5:
                if (PlayerPrefs.GetInt("currHero") != 4)
                {
                    PlayerPrefs.SetInt("currHero", PlayerPrefs.GetInt("currHero") + 1);
                }
                else
                {
                    PlayerPrefs.SetInt("currHero", 0);
                }
                SwapHeroes(PlayerPrefs.GetInt("currHero"));

                break;

            // Draws the weapon panel for gun 1, which has no ownership check and is treated as
            // owned. Gun cases 7 to 10 follow the same steps with their own keys, prices and
            // divisors.
            case 6:
                {
                    // Puts the upgrade button back in its normal slot, because the locked branch
                    // of the other gun cases moves it onto the ammo button.
                    control.upgradeWeaponButton.transform.localPosition = control.upgradeWeaponButtonPos;

                    // Preview bars are cleared so a full bar keeps no preview from the previously
                    // shown gun.
                    control.damageFillBar.transform.parent.GetChild(0).GetComponent<Image>().fillAmount = 0;
                    control.maxAmmoFillBar.transform.parent.GetChild(0).GetComponent<Image>().fillAmount = 0;

                    // Stored on the controller so cases 11 and 12 know which "gun" + currGunIndex
                    // keys and which table entry (currGunIndex - 1) to use.
                    control.currGunIndex = 1;

                    control.upgradeWeaponButton.GetComponent<Button>().enabled = true;
                    control.ammoButton.GetComponent<Button>().enabled = true;
                    control.upgradeWeaponButton.transform.GetChild(2).gameObject.SetActive(false);

                    // The upgrade count starts at 0, so the label shows count + 1: zero upgrades
                    // reads as level 1.
                    control.levelOfGun.text = LocalizationManager.i.GetText("Level").ToUpper() + " " + (PlayerPrefs.GetInt("gun1upgrades") + 1);
                    control.nameOfGun.text =  LocalizationManager.i.GetText("Pistol").ToUpper();
                    control.upgradeCost.text = (750).ToString();

                    // Buttons are greyed and disabled when coins are below the shown price. The
                    // enable calls above undo this each time the panel is drawn.
                    if (750 > PlayerPrefs.GetInt("coins"))
                    {
                        control.upgradeWeaponButton.GetComponent<Image>().sprite = control.greyButton;
                        control.upgradeWeaponButton.GetComponent<Button>().enabled = false;
                    }
                    else control.upgradeWeaponButton.GetComponent<Image>().sprite = control.yellowButton;

                    // The ammo label shows one magazine's size, which is exactly what case 12
                    // adds.
                    control.ammoText.text = (gunMagSizes[0]).ToString() + " " + LocalizationManager.i.GetText("Ammo").ToUpper();
                    control.ammoCost.text = (200).ToString();

                    // Ammo also cannot be bought when current ammo already equals capacity.
                    if (200 > PlayerPrefs.GetInt("coins") || PlayerPrefs.GetInt("gun1ammo") == PlayerPrefs.GetInt("gun1maxAmmo"))
                    {
                        control.ammoButton.GetComponent<Image>().sprite = control.greyButton;
                        control.ammoButton.GetComponent<Button>().enabled = false;
                    }
                    else control.ammoButton.GetComponent<Image>().sprite = control.yellowButton;

                    // Shows the ammo price group, which the locked branch of the other gun cases
                    // hides.
                    control.ammoCost.gameObject.transform.parent.gameObject.SetActive(true);
                    control.levelOfGun.color = Color.white;
                    control.upgradeWeaponButton.SetActive(true);
                    // Four upgrades is the cap: the upgrade button is hidden and disabled, and the
                    // level becomes a red max-level label. The colour and visibility set just
                    // above restore the normal state for guns below the cap.
                    if (PlayerPrefs.GetInt("gun1upgrades") == 4)
                    {
                        control.upgradeWeaponButton.SetActive(false);
                        control.levelOfGun.text = LocalizationManager.i.GetText("MaxLevel").ToUpper();
                        control.levelOfGun.color = Color.red;
                        control.upgradeWeaponButton.transform.GetChild(2).gameObject.SetActive(true);
                        control.upgradeWeaponButton.GetComponent<Button>().enabled = false;
                    }
                        
                    // Resets the label that the locked branch of other gun cases changes to
                    // Unlock.
                    control.upgradeText.text = LocalizationManager.i.GetText("Upgrade").ToUpper();


                    // Divisor 53 fills gun 1's damage bar, and dividing the integer key by a float
                    // keeps the fill fractional. For example, damage 25 gives about 0.47, and the
                    // preview with +7 gives about 0.60.
                    control.damageFillBar.fillAmount = PlayerPrefs.GetInt("gun1damage") / 53f;
                    if(control.damageFillBar.fillAmount != 1) control.damageFillBar.transform.parent.GetChild(0).GetComponent<Image>().fillAmount = (PlayerPrefs.GetInt("gun1damage") + gunDamageInrements[control.currGunIndex - 1])/ 53f;

                    control.maxAmmoFillBar.fillAmount = PlayerPrefs.GetInt("gun1maxAmmo") / 40f;
                    if(control.maxAmmoFillBar.fillAmount != 1) control.maxAmmoFillBar.transform.parent.GetChild(0).GetComponent<Image>().fillAmount = (PlayerPrefs.GetInt("gun1maxAmmo") + gunAmmoInrements[control.currGunIndex - 1])/ 40f;

                    // DOFade with duration 0 sets alpha at once: the shown gun's button is opaque
                    // and the rest are half transparent.
                    control.gun1Button.DOFade(1, 0);


                    control.gun2Button.DOFade(0.5f, 0);
                    control.gun3Button.DOFade(0.5f, 0);
                    control.gun4Button.DOFade(0.5f, 0);
                    control.gun5Button.DOFade(0.5f, 0);
                }
                break;

            // Shotgun panel, gun 2. The main bars are drawn before the ownership check, so a
            // locked gun still shows its saved stats but no preview.
            case 7:
                { 


                    control.damageFillBar.transform.parent.GetChild(0).GetComponent<Image>().fillAmount = 0;
                    control.maxAmmoFillBar.transform.parent.GetChild(0).GetComponent<Image>().fillAmount = 0;

                    control.upgradeWeaponButton.transform.localPosition = control.upgradeWeaponButtonPos;

                    control.upgradeWeaponButton.GetComponent<Button>().enabled = true;
                    control.ammoButton.GetComponent<Button>().enabled = true;

                    control.upgradeWeaponButton.transform.GetChild(2).gameObject.SetActive(false);
                    control.levelOfGun.text = LocalizationManager.i.GetText("Level").ToUpper() + " " + (PlayerPrefs.GetInt("gun2upgrades") + 1);
                    control.nameOfGun.text =  LocalizationManager.i.GetText("Shotgun").ToUpper();
                    control.currGunIndex = 2;
                    control.damageFillBar.fillAmount = PlayerPrefs.GetInt("gun2damage") / 16f;
                    control.maxAmmoFillBar.fillAmount = PlayerPrefs.GetInt("gun2maxAmmo") / 28f;



                    // Owned: upgrade for 1200 coins, ammo for 400, plus preview bars. The
                    // localPosition reset here repeats the one above.
                    if (PlayerPrefs.GetInt("gun2") == 1)
                    {
                        control.upgradeWeaponButton.transform.localPosition = control.upgradeWeaponButtonPos;
                        control.upgradeCost.text = (1200).ToString();

                        if (1200 > PlayerPrefs.GetInt("coins"))
                        {
                            control.upgradeWeaponButton.GetComponent<Image>().sprite = control.greyButton;
                            control.upgradeWeaponButton.GetComponent<Button>().enabled = false;
                        }
                        else control.upgradeWeaponButton.GetComponent<Image>().sprite = control.yellowButton;

                        control.ammoCost.text = (400).ToString();
                        control.ammoText.text = (gunMagSizes[1]).ToString() + " " + LocalizationManager.i.GetText("Ammo").ToUpper();
                        control.levelOfGun.color = Color.white;
                        control.upgradeWeaponButton.SetActive(true);
                        if (PlayerPrefs.GetInt("gun2upgrades") == 4)
                        {
                            control.upgradeWeaponButton.SetActive(false);
                            control.levelOfGun.text = LocalizationManager.i.GetText("MaxLevel").ToUpper();
                            control.levelOfGun.color = Color.red;
                            control.upgradeWeaponButton.transform.GetChild(2).gameObject.SetActive(true);
                            control.upgradeWeaponButton.GetComponent<Button>().enabled = false;
                        }


                        if (400 > PlayerPrefs.GetInt("coins") || PlayerPrefs.GetInt("gun2ammo") == PlayerPrefs.GetInt("gun2maxAmmo"))
                        {
                            control.ammoButton.GetComponent<Image>().sprite = control.greyButton;
                            control.ammoButton.GetComponent<Button>().enabled = false;
                        }
                        else control.ammoButton.GetComponent<Image>().sprite = control.yellowButton;

                        control.ammoCost.gameObject.transform.parent.gameObject.SetActive(true);
                        control.upgradeText.text = LocalizationManager.i.GetText("Upgrade").ToUpper();
                        if (control.damageFillBar.fillAmount != 1) control.damageFillBar.transform.parent.GetChild(0).GetComponent<Image>().fillAmount = (PlayerPrefs.GetInt("gun2damage") + gunDamageInrements[control.currGunIndex - 1])/ 16f;
                        if (control.maxAmmoFillBar.fillAmount != 1) control.maxAmmoFillBar.transform.parent.GetChild(0).GetComponent<Image>().fillAmount = (PlayerPrefs.GetInt("gun2maxAmmo") + gunAmmoInrements[control.currGunIndex - 1])/ 28f;
                    }
                    else
                    {
                        // Locked: the ammo price group is hidden, and the upgrade button moves to
                        // the ammo button's world position, relabelled Unlock, so it is the only
                        // purchase offered. Case 11 then sees the unowned flag and unlocks instead
                        // of upgrading.
                        control.ammoCost.gameObject.transform.parent.gameObject.SetActive(false);
                        control.upgradeWeaponButton.transform.position = control.ammoButton.transform.position;
                        control.upgradeWeaponButton.SetActive(true);
                        control.upgradeText.text = LocalizationManager.i.GetText("Unlock").ToUpper();
                        control.upgradeCost.text = (3000).ToString();

                        if (3000 > PlayerPrefs.GetInt("coins"))
                        {
                            control.upgradeWeaponButton.GetComponent<Image>().sprite = control.greyButton;
                            control.upgradeWeaponButton.GetComponent<Button>().enabled = false;
                        }
                        else control.upgradeWeaponButton.GetComponent<Image>().sprite = control.yellowButton;
                    }

                    control.gun1Button.DOFade(0.5f, 0);
                    control.gun2Button.DOFade(1, 0);


                    control.gun3Button.DOFade(0.5f, 0);
                    control.gun4Button.DOFade(0.5f, 0);
                    control.gun5Button.DOFade(0.5f, 0);
                }
                break;

            // Assault rifle panel, gun 3: upgrade 3000, ammo 500, unlock 6000, with bar divisors
            // 16 for damage and 70 for capacity.
            case 8:
                {
                    control.damageFillBar.transform.parent.GetChild(0).GetComponent<Image>().fillAmount = 0;
                    control.maxAmmoFillBar.transform.parent.GetChild(0).GetComponent<Image>().fillAmount = 0;

                    control.upgradeWeaponButton.transform.localPosition = control.upgradeWeaponButtonPos;

                    control.upgradeWeaponButton.GetComponent<Button>().enabled = true;
                    control.ammoButton.GetComponent<Button>().enabled = true;
                    control.upgradeWeaponButton.transform.GetChild(2).gameObject.SetActive(false);

                    control.levelOfGun.text = LocalizationManager.i.GetText("Level").ToUpper()+ " " + (PlayerPrefs.GetInt("gun3upgrades") + 1);
                    control.nameOfGun.text =  LocalizationManager.i.GetText("AssaultRifle").ToUpper();
                    control.currGunIndex = 3;
                    control.damageFillBar.fillAmount = PlayerPrefs.GetInt("gun3damage") / 16f;
                    control.maxAmmoFillBar.fillAmount = PlayerPrefs.GetInt("gun3maxAmmo") / 70f;


                    if (PlayerPrefs.GetInt("gun3") == 1)
                    {

                        control.upgradeWeaponButton.transform.localPosition = control.upgradeWeaponButtonPos;
                        control.upgradeCost.text = (3000).ToString();

                        if (3000 > PlayerPrefs.GetInt("coins"))
                        {
                            control.upgradeWeaponButton.GetComponent<Image>().sprite = control.greyButton;
                            control.upgradeWeaponButton.GetComponent<Button>().enabled = false;
                        }
                        else control.upgradeWeaponButton.GetComponent<Image>().sprite = control.yellowButton;
                        control.levelOfGun.color = Color.white;
                        control.upgradeWeaponButton.SetActive(true);
                        if (PlayerPrefs.GetInt("gun3upgrades") == 4)
                        {
                            control.upgradeWeaponButton.SetActive(false);
                            control.levelOfGun.text = LocalizationManager.i.GetText("MaxLevel").ToUpper();
                            control.levelOfGun.color = Color.red;
                            control.upgradeWeaponButton.transform.GetChild(2).gameObject.SetActive(true);
                            control.upgradeWeaponButton.GetComponent<Button>().enabled = false;
                        }


                        control.ammoCost.text = (500).ToString();
                        control.ammoText.text = (gunMagSizes[2]).ToString() + " " + LocalizationManager.i.GetText("Ammo").ToUpper();

                        if (500 > PlayerPrefs.GetInt("coins") || PlayerPrefs.GetInt("gun3ammo") == PlayerPrefs.GetInt("gun3maxAmmo"))
                        {
                            control.ammoButton.GetComponent<Image>().sprite = control.greyButton;
                            control.ammoButton.GetComponent<Button>().enabled = false;
                        }
                        else control.ammoButton.GetComponent<Image>().sprite = control.yellowButton;
                        control.ammoCost.gameObject.transform.parent.gameObject.SetActive(true);
                        control.upgradeText.text = LocalizationManager.i.GetText("Upgrade").ToUpper();
                        if (control.damageFillBar.fillAmount != 1) control.damageFillBar.transform.parent.GetChild(0).GetComponent<Image>().fillAmount = (PlayerPrefs.GetInt("gun3damage") + gunDamageInrements[control.currGunIndex - 1])/ 16f;
                        if (control.maxAmmoFillBar.fillAmount != 1) control.maxAmmoFillBar.transform.parent.GetChild(0).GetComponent<Image>().fillAmount = (PlayerPrefs.GetInt("gun3maxAmmo") + gunAmmoInrements[control.currGunIndex - 1])/ 70f;
                    }
                    else
                    {
                        control.upgradeWeaponButton.transform.position = control.ammoButton.transform.position;
                        control.ammoCost.gameObject.transform.parent.gameObject.SetActive(false);
                        control.upgradeWeaponButton.SetActive(true);
                        control.upgradeText.text = LocalizationManager.i.GetText("Unlock").ToUpper();
                        control.upgradeCost.text = (6000).ToString();
                        if (6000 > PlayerPrefs.GetInt("coins"))
                        {
                            control.upgradeWeaponButton.GetComponent<Image>().sprite = control.greyButton;
                            control.upgradeWeaponButton.GetComponent<Button>().enabled = false;
                        }
                        else control.upgradeWeaponButton.GetComponent<Image>().sprite = control.yellowButton;
                    }

                    control.gun1Button.DOFade(0.5f, 0);
                    control.gun2Button.DOFade(0.5f, 0);
                    control.gun3Button.DOFade(1, 0);


                    control.gun4Button.DOFade(0.5f, 0);
                    control.gun5Button.DOFade(0.5f, 0);
                }
                break;

            // Semi-auto panel, gun 4: upgrade 4000, ammo 400, unlock 9000, with divisors 108 and
            // 16. The position reset comes after the labels here, and the locked branch still
            // moves the button afterwards.
            case 9:
                {
                    control.damageFillBar.transform.parent.GetChild(0).GetComponent<Image>().fillAmount = 0;
                    control.maxAmmoFillBar.transform.parent.GetChild(0).GetComponent<Image>().fillAmount = 0;


                    control.upgradeWeaponButton.GetComponent<Button>().enabled = true;
                    control.ammoButton.GetComponent<Button>().enabled = true;
                    control.upgradeWeaponButton.transform.GetChild(2).gameObject.SetActive(false);

                    control.levelOfGun.text = LocalizationManager.i.GetText("Level").ToUpper() + " " + (PlayerPrefs.GetInt("gun4upgrades") + 1);
                    control.nameOfGun.text =  LocalizationManager.i.GetText("SemiAuto").ToUpper();
                    control.currGunIndex = 4;
                    control.upgradeWeaponButton.transform.localPosition = control.upgradeWeaponButtonPos;

                    control.damageFillBar.fillAmount = PlayerPrefs.GetInt("gun4damage") / 108f;
                    control.maxAmmoFillBar.fillAmount = PlayerPrefs.GetInt("gun4maxAmmo") / 16f;


                    if (PlayerPrefs.GetInt("gun4") == 1)
                    {
                        control.upgradeCost.text = (4000).ToString();

                        if (4000 > PlayerPrefs.GetInt("coins"))
                        {
                            control.upgradeWeaponButton.GetComponent<Image>().sprite = control.greyButton;
                            control.upgradeWeaponButton.GetComponent<Button>().enabled = false;
                        }
                        else control.upgradeWeaponButton.GetComponent<Image>().sprite = control.yellowButton;

                        control.levelOfGun.color = Color.white;
                        control.upgradeWeaponButton.SetActive(true);
                        if (PlayerPrefs.GetInt("gun4upgrades") == 4)
                        {
                            control.upgradeWeaponButton.SetActive(false);
                            control.levelOfGun.text = LocalizationManager.i.GetText("MaxLevel").ToUpper();
                            control.levelOfGun.color = Color.red;
                            control.upgradeWeaponButton.transform.GetChild(2).gameObject.SetActive(true);
                            control.upgradeWeaponButton.GetComponent<Button>().enabled = false;
                        }

                        control.ammoCost.text = (400).ToString();
                        control.ammoText.text = (gunMagSizes[3]).ToString() + " " + LocalizationManager.i.GetText("Ammo").ToUpper();

                        if (400 > PlayerPrefs.GetInt("coins") || PlayerPrefs.GetInt("gun4ammo") == PlayerPrefs.GetInt("gun4maxAmmo"))
                        {
                            control.ammoButton.GetComponent<Image>().sprite = control.greyButton;
                            control.ammoButton.GetComponent<Button>().enabled = false;
                        }
                        else control.ammoButton.GetComponent<Image>().sprite = control.yellowButton;
                        control.ammoCost.gameObject.transform.parent.gameObject.SetActive(true);
                        control.upgradeText.text = LocalizationManager.i.GetText("Upgrade").ToUpper();
                        if (control.damageFillBar.fillAmount != 1) control.damageFillBar.transform.parent.GetChild(0).GetComponent<Image>().fillAmount = (PlayerPrefs.GetInt("gun4damage") + gunDamageInrements[control.currGunIndex - 1])/ 108f;
                        if (control.maxAmmoFillBar.fillAmount != 1) control.maxAmmoFillBar.transform.parent.GetChild(0).GetComponent<Image>().fillAmount = (PlayerPrefs.GetInt("gun4maxAmmo") + gunAmmoInrements[control.currGunIndex - 1])/ 16f;
                    }
                    else
                    {
                        control.upgradeWeaponButton.transform.position = control.ammoButton.transform.position;
                        control.ammoCost.gameObject.transform.parent.gameObject.SetActive(false);
                        control.upgradeWeaponButton.SetActive(true);
                        control.upgradeText.text = LocalizationManager.i.GetText("Unlock").ToUpper();
                        control.upgradeCost.text = (9000).ToString();
                        if (9000 > PlayerPrefs.GetInt("coins"))
                        {
                            control.upgradeWeaponButton.GetComponent<Image>().sprite = control.greyButton;
                            control.upgradeWeaponButton.GetComponent<Button>().enabled = false;
                        }
                        else control.upgradeWeaponButton.GetComponent<Image>().sprite = control.yellowButton;
                    }

                    control.gun1Button.DOFade(0.5f, 0);
                    control.gun2Button.DOFade(0.5f, 0);
                    control.gun3Button.DOFade(0.5f, 0);
                    control.gun4Button.DOFade(1, 0);
                    control.gun5Button.DOFade(0.5f, 0);
                }
                break;

            // Minigun panel, gun 5: upgrade 7500, ammo 1200, unlock 13000, with divisors 8 and
            // 180.
            case 10:
                {
                    control.damageFillBar.transform.parent.GetChild(0).GetComponent<Image>().fillAmount = 0;
                    control.maxAmmoFillBar.transform.parent.GetChild(0).GetComponent<Image>().fillAmount = 0;


                    control.upgradeWeaponButton.GetComponent<Button>().enabled = true;
                    control.ammoButton.GetComponent<Button>().enabled = true;


                    control.upgradeWeaponButton.transform.GetChild(2).gameObject.SetActive(false);

                    control.levelOfGun.text =LocalizationManager.i.GetText("Level").ToUpper() + " " + (PlayerPrefs.GetInt("gun5upgrades") + 1);
                    control.nameOfGun.text = LocalizationManager.i.GetText("Minigun").ToUpper();
                    control.currGunIndex = 5;
                    control.upgradeWeaponButton.transform.localPosition = control.upgradeWeaponButtonPos;

                    control.damageFillBar.fillAmount = PlayerPrefs.GetInt("gun5damage") / 8f;
                    control.maxAmmoFillBar.fillAmount = PlayerPrefs.GetInt("gun5maxAmmo") / 180f;



                    if (PlayerPrefs.GetInt("gun5") == 1)
                    {
                        control.upgradeCost.text = (7500).ToString();

                        if (7500 > PlayerPrefs.GetInt("coins"))
                        {
                            control.upgradeWeaponButton.GetComponent<Image>().sprite = control.greyButton;
                            control.upgradeWeaponButton.GetComponent<Button>().enabled = false;
                        }
                        else control.upgradeWeaponButton.GetComponent<Image>().sprite = control.yellowButton;

                        control.levelOfGun.color = Color.white;

                        control.upgradeWeaponButton.SetActive(true);
                        if (PlayerPrefs.GetInt("gun5upgrades") == 4)
                        {
                            control.upgradeWeaponButton.SetActive(false);
                            control.levelOfGun.text = LocalizationManager.i.GetText("MaxLevel").ToUpper();
                            control.levelOfGun.color = Color.red;
                            control.upgradeWeaponButton.transform.GetChild(2).gameObject.SetActive(true);
                            control.upgradeWeaponButton.GetComponent<Button>().enabled = false;
                        }

                        control.ammoCost.text = (1200).ToString();
                        control.ammoText.text = (gunMagSizes[4]).ToString() + " " + LocalizationManager.i.GetText("Ammo").ToUpper();

                        if (1200 > PlayerPrefs.GetInt("coins") || PlayerPrefs.GetInt("gun5ammo") == PlayerPrefs.GetInt("gun5maxAmmo"))
                        {
                            control.ammoButton.GetComponent<Image>().sprite = control.greyButton;
                            control.ammoButton.GetComponent<Button>().enabled = false;
                        }
                        else control.ammoButton.GetComponent<Image>().sprite = control.yellowButton;
                        control.ammoCost.gameObject.transform.parent.gameObject.SetActive(true);
                        control.upgradeText.text = LocalizationManager.i.GetText("Upgrade").ToUpper();
                        if (control.damageFillBar.fillAmount != 1) control.damageFillBar.transform.parent.GetChild(0).GetComponent<Image>().fillAmount = (PlayerPrefs.GetInt("gun5damage") + gunDamageInrements[control.currGunIndex - 1])/ 8f;
                        if (control.maxAmmoFillBar.fillAmount != 1) control.maxAmmoFillBar.transform.parent.GetChild(0).GetComponent<Image>().fillAmount = (PlayerPrefs.GetInt("gun5maxAmmo") + gunAmmoInrements[control.currGunIndex - 1])/ 180f;
                    }
                    else
                    {
                        control.upgradeWeaponButton.transform.position = control.ammoButton.transform.position;
                        control.ammoCost.gameObject.transform.parent.gameObject.SetActive(false);
                        control.upgradeWeaponButton.SetActive(true);
                        control.upgradeText.text = LocalizationManager.i.GetText("Unlock").ToUpper();
                        control.upgradeCost.text = (13000).ToString();
                        if (13000 > PlayerPrefs.GetInt("coins"))
                        {
                            control.upgradeWeaponButton.GetComponent<Image>().sprite = control.greyButton;
                            control.upgradeWeaponButton.GetComponent<Button>().enabled = false;
                        }
                        else control.upgradeWeaponButton.GetComponent<Image>().sprite = control.yellowButton;
                    }
                    control.gun1Button.DOFade(0.5f, 0);
                    control.gun2Button.DOFade(0.5f, 0);
                    control.gun3Button.DOFade(0.5f, 0);
                    control.gun4Button.DOFade(0.5f, 0);
                    control.gun5Button.DOFade(1, 0);
                }
                break;


            // Upgrades or unlocks the gun in currGunIndex, paying whatever upgradeCost.text holds.
            // That text is written by the gun case drawn last, so the price matches the gun on
            // screen. The affordability check lives in that gun case, which disables this button
            // when coins are short.
            case 11:

                    control.audiomanager.Play(control.audiomanager.purchase);

                    // Owned: pay, add one damage step and one capacity step, and count the
                    // upgrade.
                    if(PlayerPrefs.GetInt("gun" + control.currGunIndex)==1)
                    {

                        PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - int.Parse(control.upgradeCost.text));
                        PlayerPrefs.SetInt("gun" + control.currGunIndex + "damage", PlayerPrefs.GetInt("gun" + control.currGunIndex + "damage")+ gunDamageInrements[control.currGunIndex - 1]);
                        PlayerPrefs.SetInt("gun" + control.currGunIndex + "maxAmmo", PlayerPrefs.GetInt("gun" + control.currGunIndex + "maxAmmo") + gunAmmoInrements[control.currGunIndex - 1]);


                        PlayerPrefs.SetInt("gun" + control.currGunIndex + "upgrades", PlayerPrefs.GetInt("gun" + control.currGunIndex + "upgrades") + 1);

                    // Refills ammo to the new capacity, so the gun starts full after an upgrade.
                    PlayerPrefs.SetInt("gun" + control.currGunIndex + "ammo", PlayerPrefs.GetInt("gun" + control.currGunIndex + "maxAmmo"));

                    // Redraws the gun panel by running the case for this gun: currGunIndex 1 to 5
                    // maps to ID 6 to 10, so gun 3 runs case 8. ID is restored afterwards so this
                    // button keeps acting as the upgrade button.
                    int upgradeButtonID = ID;
                    ID = control.currGunIndex + 5;
                    this.OnClick();
                    ID = upgradeButtonID;
                }
                    else
                    {

                        // Unowned: pay the unlock price and set the ownership flag; stats and
                        // upgrade count stay as saved.
                        PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - int.Parse(control.upgradeCost.text));
                        PlayerPrefs.SetInt("gun" + control.currGunIndex, 1);

                        int upgradeButtonID = ID;
                        ID = control.currGunIndex + 5;
                        this.OnClick();
                        ID = upgradeButtonID;
                    }
                    
                    SwapHeroes(PlayerPrefs.GetInt("currHero"));

                    break;
            // Buys one magazine for the current gun at the price in ammoCost.text. For gun 1, with
            // a magazine of 4 and capacity 20, ammo 14 becomes 18. From 18, adding 4 would exceed
            // 20, so ammo is set to exactly 20.
            case 12:

                    control.audiomanager.Play(control.audiomanager.purchase);

                    if (PlayerPrefs.GetInt("gun" + control.currGunIndex + "ammo")+ gunMagSizes[control.currGunIndex-1] > PlayerPrefs.GetInt("gun" + control.currGunIndex + "maxAmmo"))
                    {
                        PlayerPrefs.SetInt("gun" + control.currGunIndex + "ammo", PlayerPrefs.GetInt("gun" + control.currGunIndex + "maxAmmo"));
                    }
                    else
                    {
                        PlayerPrefs.SetInt("gun" + control.currGunIndex + "ammo", PlayerPrefs.GetInt("gun" + control.currGunIndex + "ammo") + gunMagSizes[control.currGunIndex - 1]);
                        PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - int.Parse(control.ammoCost.text));
                    }

                    // Redraws the gun panel through its gun case, as in case 11, so the ammo
                    // button greys out once ammo reaches capacity.
                    int ammoButtonID = ID;
                    ID = control.currGunIndex + 5;
                    this.OnClick();
                    ID = ammoButtonID;

                    SwapHeroes(PlayerPrefs.GetInt("currHero"));

                    break;
            // Main hero button. It pays the price parsed from heroPanelUpgradeText, which
            // SwapHeroes set for this hero. It then either raises melee and attack speed together
            // (owned) or sets the ownership flag (unowned); both branches share the one charge.
            case 13:
                control.audiomanager.Play(control.audiomanager.purchase);

                PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - int.Parse(control.heroPanelUpgradeText.text));
                if (PlayerPrefs.GetInt("hero" + (PlayerPrefs.GetInt("currHero") + 1)) == 1)
                {
                    // currHero selects the step while the keys use currHero + 1. For example,
                    // currHero 0 adds 4 to "hero1melee" and 2 to "hero1attackSpeed", which raises
                    // the shown level by one.
                    PlayerPrefs.SetInt("hero" + (PlayerPrefs.GetInt("currHero")+1) + "melee", PlayerPrefs.GetInt("hero" + (PlayerPrefs.GetInt("currHero")+1) + "melee") + heroAttackIncrements[PlayerPrefs.GetInt("currHero")]);
                    PlayerPrefs.SetInt("hero" + (PlayerPrefs.GetInt("currHero")+1) + "attackSpeed", PlayerPrefs.GetInt("hero" + (PlayerPrefs.GetInt("currHero")+1) + "attackSpeed") + heroAttackSpeedIncrements[PlayerPrefs.GetInt("currHero")]);
                }
                else
                {
                    PlayerPrefs.SetInt("hero" + (PlayerPrefs.GetInt("currHero")+1), 1);
                }

                SwapHeroes(PlayerPrefs.GetInt("currHero"));
                break;
            // Stat purchases 14 to 17 charge fixed prices (1200, 500, 900 and 700) rather than
            // reading the panel. Each adds one step to the "attack", "healt", "speed" or "armor"
            // key and redraws. SwapHeroes greys these buttons for unowned heroes.
            case 14:
                control.audiomanager.Play(control.audiomanager.purchase);

                PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - 1200);
                PlayerPrefs.SetInt("hero"+ (PlayerPrefs.GetInt("currHero") + 1) + "attack", PlayerPrefs.GetInt("hero" + (PlayerPrefs.GetInt("currHero") + 1) + "attack") + heroDamageIncrements[PlayerPrefs.GetInt("currHero")]);
                SwapHeroes(PlayerPrefs.GetInt("currHero"));
                break;
            case 15:
                control.audiomanager.Play(control.audiomanager.purchase);

                PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - 500);
                PlayerPrefs.SetInt("hero" + (PlayerPrefs.GetInt("currHero") + 1) + "healt", PlayerPrefs.GetInt("hero" + (PlayerPrefs.GetInt("currHero") + 1) + "healt") + heroHealthIncrements[PlayerPrefs.GetInt("currHero")]);
                SwapHeroes(PlayerPrefs.GetInt("currHero"));
                break;
            case 16:
                control.audiomanager.Play(control.audiomanager.purchase);

                PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - 900);
                PlayerPrefs.SetInt("hero" + (PlayerPrefs.GetInt("currHero") + 1) + "speed", PlayerPrefs.GetInt("hero" + (PlayerPrefs.GetInt("currHero") + 1) + "speed") + heroSpeedIncrements[PlayerPrefs.GetInt("currHero")]);
                SwapHeroes(PlayerPrefs.GetInt("currHero"));
                break;
            case 17:
                control.audiomanager.Play(control.audiomanager.purchase);

                PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - 700);
                PlayerPrefs.SetInt("hero" + (PlayerPrefs.GetInt("currHero") + 1) + "armor", PlayerPrefs.GetInt("hero" + (PlayerPrefs.GetInt("currHero") + 1) + "armor") + heroArmorIncrements[PlayerPrefs.GetInt("currHero")]);
                SwapHeroes(PlayerPrefs.GetInt("currHero"));
                break;
            // Cases 18 to 22 hand off to the controller. Case 19 runs SetScene(2) as a coroutine
            // on this component, so it stops if this object is deactivated or destroyed.
            case 18:
                control.HideMissionBG();

                break;
            case 19:
                StartCoroutine(control.SetScene(2));
                break;
            case 20:
                control.showSettings();
                break;
            case 21:
                control.HideSettings();
                break;
            case 22:
                control.ShowHelp();
                break;
            // Flips the saved "music" flag between 1 and 0 and swaps this button's icon to match,
            // using the same mapping as Start.
            case 23:
                if(PlayerPrefs.GetInt("music")==1)
                {
                    PlayerPrefs.SetInt("music", 0);
                    gameObject.transform.GetChild(0).GetComponent<Image>().sprite = control.musicOff;

                }
                else
                {
                    PlayerPrefs.SetInt("music", 1);
                    gameObject.transform.GetChild(0).GetComponent<Image>().sprite = control.musicOn;
                }
                break;

            // Previous language: control.languages is read at indices 0 to 6 and wraps from 0 to
            // 6. The chosen entry is saved to "currLan" and the localization is reloaded from it.
            case 24:

                if (control.currLangIndex - 1 >= 0)
                {
                    PlayerPrefs.SetString("currLan", control.languages[control.currLangIndex - 1]);
                    control.currLangIndex--;
                }
                else
                {
                    PlayerPrefs.SetString("currLan", control.languages[6]);
                    control.currLangIndex = 6;
                }

                // After reloading, the hero panel and the gun 1 panel are redrawn so their labels
                // use the new language. Redrawing through ID 6 also switches the weapon panel to
                // gun 1 and sets currGunIndex to 1.
                LocalizationManager.i.init(PlayerPrefs.GetString("currLan"));
                SwapHeroes(PlayerPrefs.GetInt("currHero"));
                int previousLanguageButtonID = ID;
                ID = 6;
                this.OnClick();
                ID = previousLanguageButtonID;
                break;
            // Next language, wrapping from 6 to 0; otherwise the same as case 24.
            case 25:

                if (control.currLangIndex + 1 <= 6)
                {
                    PlayerPrefs.SetString("currLan", control.languages[control.currLangIndex + 1]);
                    control.currLangIndex++;
                }
                else
                {
                    PlayerPrefs.SetString("currLan", control.languages[0]);
                    control.currLangIndex = 0;
                }

                LocalizationManager.i.init(PlayerPrefs.GetString("currLan"));
                SwapHeroes(PlayerPrefs.GetInt("currHero"));
                int nextLanguageButtonID = ID;
                ID = 6;
                this.OnClick();
                ID = nextLanguageButtonID;
                break;
        }
    }
}
