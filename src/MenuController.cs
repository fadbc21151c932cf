/*
 * Runs a game's main menu. On first launch it seeds a save in PlayerPrefs, then places five
 * mission markers on a map, and every frame redraws labels, stats, lock overlays and button states
 * from those saved values. PlayerPrefs is the shared state between all methods: hero, gun and
 * mission data are read through key strings built from 1-based numbers, while the selected hero
 * comes from the 0-based "currHero" key. Awake seeds data and registers the gun buttons, Start
 * launches the mission placement coroutine and scales the heroes to the screen shape, and Update
 * polls everything after that. The button handlers slide or fade panels with DOTween and set
 * menuState, which the Escape handling in Update reads to decide which layer to close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using DragonBones;
using TMPro;
using Random = UnityEngine.Random;

public class MenuController : MonoBehaviour {

    /// <summary>
    /// Update indexes this list directly with the 0-based "currHero" value, so element order must
    /// follow hero numbering and there must be an entry for every hero value that can be stored.
    /// Each frame every entry is parked off screen and only the selected one is moved to
    /// referencePosForHero.
    /// </summary>
    public List<GameObject> listOfHeroesMainScreen = new List<GameObject>();
    /// <summary>
    /// Indexed the same way as the main-screen list; the selected entry is placed at
    /// referencePosForHeroUpgrade and plays the same animation as its main-screen counterpart.
    /// </summary>
    public List<GameObject> listOfHeroesUpgradeScreen = new List<GameObject>();

    public int menuPhase;

    public GameObject heroUpdragePanelLeft;
    public GameObject weaponUpdragePanel;
    public GameObject heroUpdragePanelRight;

    public GameObject backButton;

    public GameObject toDoList;
    public GameObject playPanel;

    public Transform referencePosForHero;
    public Transform referencePosForHeroUpgrade;

    public GameObject upgradeWeaponButton;
    public GameObject ammoButton;

    public Image gun1Button;
    public Image gun2Button;
    public Image gun3Button;
    public Image gun4Button;
    public Image gun5Button;

    /// <summary>
    /// 1-based gun number used to build keys such as "gun1ammo". Update reads it to fill the damage
    /// and max-ammo labels and to decide whether the ammo button can be used.
    /// </summary>
    public int currGunIndex = 1;

    /// <summary>
    /// Filled in Awake in gun1 to gun5 order. Update walks it with a counter that starts at 1, so
    /// list position n-1 maps to the key "gunN".
    /// </summary>
    List<Image> gunButtons = new List<Image>();

    public Image gun1ButtonIcon;
    public Image gun2ButtonIcon;
    public Image gun3ButtonIcon;
    public Image gun4ButtonIcon;
    public Image gun5ButtonIcon;

    public TextMeshProUGUI gun1ButtonText;
    public TextMeshProUGUI gun2ButtonText;
    public TextMeshProUGUI gun3ButtonText;
    public TextMeshProUGUI gun4ButtonText;
    public TextMeshProUGUI gun5ButtonText;

    public Image damageFillBar;
    public Image maxAmmoFillBar;

    public TextMeshProUGUI upgradeText;
    public TextMeshProUGUI upgradeCost;
    public TextMeshProUGUI ammoCost;
     
    public TextMeshProUGUI coinText;

    /// <summary>
    /// Each frame one of these two sprites is put on every upgrade button. The grey one goes with a
    /// disabled Button component when the purchase is not allowed, and the yellow one goes with an
    /// enabled component otherwise.
    /// </summary>
    public Sprite greyButton;
    public Sprite yellowButton;

    System.Random rnd = new System.Random();



    //Hero Panels

    public int currHeroIndex;

    public GameObject heroPanelAttack;
    public GameObject heroPanelHealth;
    public GameObject heroPanelSpeed;
    public GameObject heroPanelArmor;
    public GameObject heroUpgrade;

    public Image heroAttackFillBar;
    public Image heroAttacKSpeedFillBar;


    public Image heroPanelAttackFillBar; 
    public Image heroPanelHealthFillBar;
    public Image heroPanelSpeedFillBar;
    public Image heroPanelArmorFillBar;

    public TextMeshProUGUI heroPanelUpgradeText;
    public TextMeshProUGUI heroPanelAttackText;
    public TextMeshProUGUI heroPanelHealthText;
    public TextMeshProUGUI heroPanelSpeedText;
    public TextMeshProUGUI heroPanelArmorText;     



    //HeroStatistics
    public TextMeshProUGUI nameOfGun;
    public TextMeshProUGUI levelOfGun;
    public TextMeshProUGUI purchaseText;
    public TextMeshProUGUI levelOfHero;

    public GameObject lockedSprite;

    /// <summary>
    /// Marker transforms whose local positions bound the random rectangle used for mission
    /// placement. Their shared parent also receives the new mission clones, so the random
    /// coordinates and the bounds are in the same local space.
    /// </summary>
    public Transform boundsLeft;
    public Transform boundsLRight;
    public Transform boundsBot;
    public Transform boundsTop;

    /// <summary>
    /// Holds the object to copy until SpawnMissions runs, which overwrites each field with its
    /// instantiated clone.
    /// </summary>
    public GameObject mission1;
    public GameObject mission2;
    public GameObject mission3;
    public GameObject mission4;
    public GameObject mission5;

    public GameObject darkBG;
    public GameObject missionBG;

    public GameObject missionIcon;
    public TextMeshProUGUI difficulty;
    public TextMeshProUGUI catchPhrase;
    public TextMeshProUGUI description;

    public Animator transitionAnim;

    public TextMeshProUGUI weaponDamageText;
    public TextMeshProUGUI weaponAmmoText;

    public TextMeshProUGUI HeroPanelText;
    public TextMeshProUGUI WeaponPanelText;

    /// <summary>
    /// Tells Escape which layer to close: 0 main menu, 1 upgrade screen, 2 mission panel, 3
    /// settings, 4 help inside settings. The Show and Hide handlers below set it.
    /// </summary>
    public int menuState;

    /// <summary>
    /// New parent for the mission markers, assigned only after their positions have been chosen and
    /// saved.
    /// </summary>
    public GameObject objectToChild;
    public RectTransform rt;

    public TextMeshProUGUI ammoText;
    public TextMeshProUGUI meleeText;
    public TextMeshProUGUI meleeSpeedText;
    public TextMeshProUGUI AttackText;
    public TextMeshProUGUI HealthText;
    public TextMeshProUGUI SpeedText;
    public TextMeshProUGUI ArmorText;

    public GameObject upgradeBG;
    /// <summary>
    /// Shown in any frame where at least one hero stat button, the hero upgrade button or the
    /// weapon upgrade button is usable.
    /// </summary>
    public GameObject exclemationMark;

    private void OnApplicationQuit()
    {
    }

    private void Awake()
    {
        // Keeps the weapon button's local position as it is when Awake runs.
        upgradeWeaponButtonPos = upgradeWeaponButton.transform.localPosition;
        Application.targetFrameRate = 60;
        // Finds the audio object by the GameObject name "AudioManager". If no object has that
        // name, Find returns null and the GetComponent call throws here, which stops the rest of
        // Awake.
        audiomanager = GameObject.Find("AudioManager").GetComponent<AudioManager>();
        //Languages
        languages.Add("German");
        languages.Add("French");
        languages.Add("Spanish");
        languages.Add("Portuguese");
        languages.Add("Italian");
        languages.Add("Russian");
        languages.Add("English");

        currGunIndex = 1;
        // Maps the saved language name to its index and flag sprite. A stored name outside these
        // cases leaves both the index and the sprite as they were.
        switch (PlayerPrefs.GetString("currLan"))
        {
            case "German":
                currLangIndex = 0;
                flag.sprite = DE;
                break;
            case "French":
                flag.sprite = FR;
                currLangIndex = 1;
                break;
            case "Spanish":
                flag.sprite = ES;
                currLangIndex = 2;
                break;
            case "Portuguese":
                flag.sprite = PT;
                currLangIndex = 3;
                break;
            case "Italian":
                flag.sprite = IT;
                currLangIndex = 4;
                break;
            case "Russian":
                flag.sprite = RU;
                currLangIndex = 5;
                break;
            case "English":
                flag.sprite = EN;
                currLangIndex = 6;
                break;
        }

        // GetInt returns 0 for a missing key, so a save without "FirstLaunch2" is wiped once.
        // DeleteAll also removes "FirstLaunch", which forces the seeding block below to run on the
        // same launch.
        if (PlayerPrefs.GetInt("FirstLaunch2") == 0)
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt("FirstLaunch2", 1);
        }

        // Seeds a fresh save. Every missionNCompleted starts at 1, so SpawnMissions rolls a random
        // position for all five markers on the first run. Only gun1 and hero1 are marked as owned;
        // gun2 to gun5 are never written and read back as 0, which Update shows as locked.
        if (PlayerPrefs.GetInt("FirstLaunch") == 0)
        {

            PlayerPrefs.SetInt("music", 1);
            PlayerPrefs.SetInt("FirstLaunch", 1);
            PlayerPrefs.SetInt("mission1Completed",1);
            PlayerPrefs.SetInt("mission2Completed",1);
            PlayerPrefs.SetInt("mission3Completed",1);
            PlayerPrefs.SetInt("mission4Completed",1);
            PlayerPrefs.SetInt("mission5Completed",1);
           


            PlayerPrefs.SetInt("coins", 0);
            PlayerPrefs.SetInt("FirstLaunch", 1);


            // Starting ammo equals max ammo for every gun. No gun therefore starts below the 30%
            // low-ammo threshold, and the ammo button starts grey because the selected gun is
            // full.
            PlayerPrefs.SetInt("gun1ammo", 20);
            PlayerPrefs.SetInt("gun2ammo", 12);
            PlayerPrefs.SetInt("gun3ammo", 30);
            PlayerPrefs.SetInt("gun4ammo", 8);
            PlayerPrefs.SetInt("gun5ammo", 108);

            PlayerPrefs.SetInt("gun1", 1);
            PlayerPrefs.SetInt("gun1damage", 25);
            PlayerPrefs.SetInt("gun2damage", 8);
            PlayerPrefs.SetInt("gun3damage", 8);
            PlayerPrefs.SetInt("gun4damage", 80);
            PlayerPrefs.SetInt("gun5damage", 4);

            PlayerPrefs.SetInt("gun1maxAmmo", 20);
            PlayerPrefs.SetInt("gun2maxAmmo", 12);
            PlayerPrefs.SetInt("gun3maxAmmo", 30);
            PlayerPrefs.SetInt("gun4maxAmmo", 8);
            PlayerPrefs.SetInt("gun5maxAmmo", 108);

            PlayerPrefs.SetInt("gun1upgrades", 0);
            PlayerPrefs.SetInt("gun2upgrades", 0);
            PlayerPrefs.SetInt("gun3upgrades", 0);
            PlayerPrefs.SetInt("gun4upgrades", 0);
            PlayerPrefs.SetInt("gun5upgrades", 0);

            PlayerPrefs.SetInt("hero1", 1);
            PlayerPrefs.SetInt("hero2", 0);
            PlayerPrefs.SetInt("hero3", 0);
            PlayerPrefs.SetInt("hero4", 0);
            PlayerPrefs.SetInt("hero5", 0);

            PlayerPrefs.SetInt("hero1attack", 15);
            PlayerPrefs.SetInt("hero2attack", 20);
            PlayerPrefs.SetInt("hero3attack", 5);
            PlayerPrefs.SetInt("hero4attack", 30);
            PlayerPrefs.SetInt("hero5attack", 15);

            // The key is spelled "healt", and Update reads the same string, so both places must
            // keep matching spellings.
            PlayerPrefs.SetInt("hero1healt", 100);
            PlayerPrefs.SetInt("hero2healt", 100);
            PlayerPrefs.SetInt("hero3healt", 100);
            PlayerPrefs.SetInt("hero4healt", 100);
            PlayerPrefs.SetInt("hero5healt", 100);

            PlayerPrefs.SetInt("hero1speed", 250);
            PlayerPrefs.SetInt("hero2speed", 300);
            PlayerPrefs.SetInt("hero3speed", 250);
            PlayerPrefs.SetInt("hero4speed", 400);
            PlayerPrefs.SetInt("hero5speed", 350);

            PlayerPrefs.SetInt("hero1armor", 15);
            PlayerPrefs.SetInt("hero2armor", 5);
            PlayerPrefs.SetInt("hero3armor", 20);
            PlayerPrefs.SetInt("hero4armor", 10);
            PlayerPrefs.SetInt("hero5armor", 5);

            PlayerPrefs.SetInt("hero1melee", 20);
            PlayerPrefs.SetInt("hero2melee", 15);
            PlayerPrefs.SetInt("hero3melee", 35);
            PlayerPrefs.SetInt("hero4melee", 30);
            PlayerPrefs.SetInt("hero5melee", 25);     

            // Every hero starts at 10, which Update turns into attack-speed level 10 / 2 - 5 = 0,
            // so each hero first shows its base swing time.
            PlayerPrefs.SetInt("hero1attackSpeed", 10);
            PlayerPrefs.SetInt("hero2attackSpeed", 10);
            PlayerPrefs.SetInt("hero3attackSpeed", 10);
            PlayerPrefs.SetInt("hero4attackSpeed", 10);
            PlayerPrefs.SetInt("hero5attackSpeed", 10);            

            PlayerPrefs.SetFloat("mission1x", 0);
            PlayerPrefs.SetFloat("mission2x", 0);
            PlayerPrefs.SetFloat("mission3x", 0);
            PlayerPrefs.SetFloat("mission4x", 0);
            PlayerPrefs.SetFloat("mission5x", 0);           
            
            PlayerPrefs.SetFloat("mission1y", 0);
            PlayerPrefs.SetFloat("mission2y", 0);
            PlayerPrefs.SetFloat("mission3y", 0);
            PlayerPrefs.SetFloat("mission4y", 0);
            PlayerPrefs.SetFloat("mission5y", 0);   

            // Per-mission counter. SpawnMissions derives the difficulty from it, and the marker
            // label shows the counter plus one as the mission number.
            PlayerPrefs.SetInt("mission1", 0);
            PlayerPrefs.SetInt("mission2", 0);
            PlayerPrefs.SetInt("mission3", 0);
            PlayerPrefs.SetInt("mission4", 0);
            PlayerPrefs.SetInt("mission5", 0);

            PlayerPrefs.SetString("mission1diff", "easy");
            PlayerPrefs.SetString("mission2diff", "easy");
            PlayerPrefs.SetString("mission3diff", "easy");
            PlayerPrefs.SetString("mission4diff", "easy");
            PlayerPrefs.SetString("mission5diff", "easy");

        }




        // This order fixes the mapping used by the low-ammo loop in Update, where the n-th button
        // is checked against the keys "gunNammo" and "gunNmaxAmmo".
        gunButtons.Add(gun1Button);
        gunButtons.Add(gun2Button);
        gunButtons.Add(gun3Button);
        gunButtons.Add(gun4Button);
        gunButtons.Add(gun5Button);
    }

    void Start()
    {

        // The coroutine waits 0.5 s before instantiating anything, so the markers appear only
        // after the first frames have run.
        StartCoroutine(SpawnMissions());
        // The cast forces float division, because int / int would truncate to 0. For a 2048x1536
        // screen the ratio is 0.75, above 9/16 = 0.5625, so heroes shrink to 0.8. For 2340x1080
        // the ratio is about 0.46, so they use scale 1. A ratio of exactly 0.5625 matches neither
        // branch and leaves the scale set in the scene.
        float _currentRatio = (float) Screen.height / Screen.width;
        Debug.Log(_currentRatio);
        //max 0.56
        if (_currentRatio > 0.5625f)
        {
            foreach (GameObject heroes in listOfHeroesMainScreen)
            {
                // A zero-duration tween makes the scale jump to its target instead of animating.
                heroes.transform.DOScale(0.8f, 0);
            }

            foreach (GameObject heroes in listOfHeroesUpgradeScreen)
            {
                heroes.transform.DOScale(0.8f, 0);
            }
        }            
        else if (_currentRatio < 0.5625f)
        {
             foreach (GameObject heroes in listOfHeroesMainScreen)
             {
                 heroes.transform.DOScale(1f, 0);
             }

             foreach (GameObject heroes in listOfHeroesUpgradeScreen)
             {
                 heroes.transform.DOScale(1f, 0);
             }
        }
    }

    /// <summary>
    /// This is a coroutine, so it must be started with StartCoroutine; calling it directly runs
    /// none of its body. It fires the animator's "Exit" trigger, waits 0.6 s of scaled game time,
    /// and then passes the scene index to LoadingScript.i.
    /// </summary>
    public IEnumerator SetScene(int index)
    {
        transitionAnim.SetTrigger("Exit");

        yield return new WaitForSeconds(0.6f);

        LoadingScript.i.LoadScene(index);
    }


    IEnumerator SpawnMissions()
    {
        // These flags record which markers received a fresh random position in this run. Only
        // those markers are moved by the spacing loops below, so restored markers stay where the
        // player last saw them.
        bool missin1Spawned = false, missin2Spawned = false, missin3Spawned = false, missin4Spawned = false, missin5Spawned = false;
        yield return new WaitForSeconds(0.5f);


        // The clone is created under boundsBot.parent so that its localPosition uses the same
        // coordinates as the bounds markers. From here on the field refers to the clone.
        mission1 = Instantiate(mission1, boundsBot.parent);
        // A completed mission gets a new random point inside the bounds rectangle. The point is
        // saved at once, and the flag is cleared to 0 so the next launch restores the point
        // instead of rolling again.
        if (PlayerPrefs.GetInt("mission1Completed") == 1)
        {
            mission1.transform.localPosition = new Vector3(Random.Range(boundsLeft.localPosition.x, boundsLRight.localPosition.x), Random.Range(boundsTop.localPosition.y, boundsBot.localPosition.y));

            PlayerPrefs.SetFloat("mission1x", mission1.transform.localPosition.x);
            PlayerPrefs.SetFloat("mission1y", mission1.transform.localPosition.y);
            PlayerPrefs.SetInt("mission1Completed", 0);
            missin1Spawned = true;
        }
        else
        {
            // Restores the saved coordinates. The Vector2 converts to a Vector3 with z set to 0.
            mission1.transform.localPosition = new Vector2(PlayerPrefs.GetFloat("mission1x"), PlayerPrefs.GetFloat("mission1y"));
        }

        mission2 = Instantiate(mission2, boundsBot.parent);
        if (PlayerPrefs.GetInt("mission2Completed") == 1)
        {
            mission2.transform.localPosition = new Vector3(Random.Range(boundsLeft.localPosition.x, boundsLRight.localPosition.x), Random.Range(boundsTop.localPosition.y, boundsBot.localPosition.y));

            PlayerPrefs.SetFloat("mission2x", mission2.transform.localPosition.x);
            PlayerPrefs.SetFloat("mission2y", mission2.transform.localPosition.y);
            PlayerPrefs.SetInt("mission2Completed", 0);
            missin2Spawned = true;
        }
        else
        {
            mission2.transform.localPosition = new Vector2(PlayerPrefs.GetFloat("mission2x"), PlayerPrefs.GetFloat("mission2y"));
        }

        mission3 = Instantiate(mission3, boundsBot.parent);
        if (PlayerPrefs.GetInt("mission3Completed") == 1)
        {
            mission3.transform.localPosition = new Vector3(Random.Range(boundsLeft.localPosition.x, boundsLRight.localPosition.x), Random.Range(boundsTop.localPosition.y, boundsBot.localPosition.y));

            PlayerPrefs.SetFloat("mission3x", mission3.transform.localPosition.x);
            PlayerPrefs.SetFloat("mission3y", mission3.transform.localPosition.y);
            PlayerPrefs.SetInt("mission3Completed", 0);
            missin3Spawned = true;
        }
        else
        {
            mission3.transform.localPosition = new Vector2(PlayerPrefs.GetFloat("mission3x"), PlayerPrefs.GetFloat("mission3y"));
        }

        mission4 = Instantiate(mission4, boundsBot.parent);
        if (PlayerPrefs.GetInt("mission4Completed") == 1)
        {
            mission4.transform.localPosition = new Vector3(Random.Range(boundsLeft.localPosition.x, boundsLRight.localPosition.x), Random.Range(boundsTop.localPosition.y, boundsBot.localPosition.y));

            PlayerPrefs.SetFloat("mission4x", mission4.transform.localPosition.x);
            PlayerPrefs.SetFloat("mission4y", mission4.transform.localPosition.y);
            PlayerPrefs.SetInt("mission4Completed", 0);
            missin4Spawned = true;
        }
        else
        {
            mission4.transform.localPosition = new Vector2(PlayerPrefs.GetFloat("mission4x"), PlayerPrefs.GetFloat("mission4y"));
        }

        mission5 = Instantiate(mission5, boundsBot.parent);
        if (PlayerPrefs.GetInt("mission5Completed") == 1)
        {
            mission5.transform.localPosition = new Vector3(Random.Range(boundsLeft.localPosition.x, boundsLRight.localPosition.x), Random.Range(boundsTop.localPosition.y, boundsBot.localPosition.y));

            PlayerPrefs.SetFloat("mission5x", mission5.transform.localPosition.x);
            PlayerPrefs.SetFloat("mission5y", mission5.transform.localPosition.y);
            PlayerPrefs.SetInt("mission5Completed", 0);
            missin5Spawned = true;
        }
        else
        {
            mission5.transform.localPosition = new Vector2(PlayerPrefs.GetFloat("mission5x"), PlayerPrefs.GetFloat("mission5y"));
        }


        //anti stack on other
        if (missin1Spawned)
        {
            // Rerolls mission1 until it is more than 2 units away from each of the other four. The
            // distance check uses world positions while the reroll writes local positions, so the
            // 2-unit gap is measured in world space. Restored markers act as fixed obstacles.
            while (Vector2.Distance(mission5.transform.position, mission1.transform.position) <= 2 ||
            Vector2.Distance(mission2.transform.position, mission1.transform.position) <= 2 ||
            Vector2.Distance(mission3.transform.position, mission1.transform.position) <= 2 ||
            Vector2.Distance(mission4.transform.position, mission1.transform.position) <= 2)
            {
                mission1.transform.localPosition = new Vector3(Random.Range(boundsLeft.localPosition.x, boundsLRight.localPosition.x), Random.Range(boundsTop.localPosition.y, boundsBot.localPosition.y));
            }

            // Overwrites the position saved before spacing with the final one.
            PlayerPrefs.SetFloat("mission1x", mission1.transform.localPosition.x);
            PlayerPrefs.SetFloat("mission1y", mission1.transform.localPosition.y);
        }

        //anti stack on other
        if (missin2Spawned)
        {
            // Runs after mission1 has settled, so mission2 is tested against mission1's final
            // position. Markers are handled in order 1 to 5, and each later one sees the results
            // of the earlier ones.
            while (Vector2.Distance(mission5.transform.position, mission2.transform.position) <= 2 ||
           Vector2.Distance(mission1.transform.position, mission2.transform.position) <= 2 ||
           Vector2.Distance(mission3.transform.position, mission2.transform.position) <= 2 ||
           Vector2.Distance(mission4.transform.position, mission2.transform.position) <= 2)
            {
                mission2.transform.localPosition = new Vector3(Random.Range(boundsLeft.localPosition.x, boundsLRight.localPosition.x), Random.Range(boundsTop.localPosition.y, boundsBot.localPosition.y));
            }

            PlayerPrefs.SetFloat("mission2x", mission2.transform.localPosition.x);
            PlayerPrefs.SetFloat("mission2y", mission2.transform.localPosition.y);
        }

        //anti stack on other
        if (missin3Spawned)
        {
            while (Vector2.Distance(mission5.transform.position, mission3.transform.position) <= 2 ||
           Vector2.Distance(mission2.transform.position, mission3.transform.position) <= 2 ||
           Vector2.Distance(mission1.transform.position, mission3.transform.position) <= 2 ||
           Vector2.Distance(mission4.transform.position, mission3.transform.position) <= 2)
            {
                mission3.transform.localPosition = new Vector3(Random.Range(boundsLeft.localPosition.x, boundsLRight.localPosition.x), Random.Range(boundsTop.localPosition.y, boundsBot.localPosition.y));
            }

            PlayerPrefs.SetFloat("mission3x", mission3.transform.localPosition.x);
            PlayerPrefs.SetFloat("mission3y", mission3.transform.localPosition.y);
        }

        //anti stack on other
        if (missin4Spawned)
        {
            while (Vector2.Distance(mission5.transform.position, mission4.transform.position) <= 2 ||
           Vector2.Distance(mission2.transform.position, mission4.transform.position) <= 2 ||
           Vector2.Distance(mission1.transform.position, mission4.transform.position) <= 2 ||
           Vector2.Distance(mission3.transform.position, mission4.transform.position) <= 2)
            {
                mission4.transform.localPosition = new Vector3(Random.Range(boundsLeft.localPosition.x, boundsLRight.localPosition.x), Random.Range(boundsTop.localPosition.y, boundsBot.localPosition.y));
            }

            PlayerPrefs.SetFloat("mission4x", mission4.transform.localPosition.x);
            PlayerPrefs.SetFloat("mission4y", mission4.transform.localPosition.y);
        }

        //anti stack on other
        if (missin5Spawned)
        {
            while (Vector2.Distance(mission4.transform.position, mission5.transform.position) <= 2 ||
           Vector2.Distance(mission2.transform.position, mission5.transform.position) <= 2 ||
           Vector2.Distance(mission1.transform.position, mission5.transform.position) <= 2 ||
           Vector2.Distance(mission3.transform.position, mission5.transform.position) <= 2)
            {
                mission5.transform.localPosition = new Vector3(Random.Range(boundsLeft.localPosition.x, boundsLRight.localPosition.x), Random.Range(boundsTop.localPosition.y, boundsBot.localPosition.y));
            }

            PlayerPrefs.SetFloat("mission5x", mission5.transform.localPosition.x);
            PlayerPrefs.SetFloat("mission5y", mission5.transform.localPosition.y);
        }


        // Reparenting happens only after every position has been saved. Assigning Transform.parent
        // keeps the world position, so the markers do not move on screen. The saved coordinates
        // stay relative to boundsBot.parent, which is where the next run instantiates the markers
        // again.
        mission1.transform.parent = objectToChild.transform;
        mission2.transform.parent = objectToChild.transform;
        mission3.transform.parent = objectToChild.transform;
        mission4.transform.parent = objectToChild.transform;
        mission5.transform.parent = objectToChild.transform;
        Debug.Log(PlayerPrefs.GetInt("mission1"));
        // Derives difficulty from the counter: 0 to 2 is easy, 3 to 5 is medium, and above 5 it
        // alternates, so 7 gives hard and 8 gives medium. The result is written back to
        // "missionNdiff" for the labels.
        for (int i = 1; i <= 5; i++)
        {
            if (PlayerPrefs.GetInt("mission" + i.ToString()) <= 2)
            {
                PlayerPrefs.SetString("mission" + i.ToString() + "diff", "easy");
            }
            else if (PlayerPrefs.GetInt("mission" + i.ToString()) <= 5)
            {
                PlayerPrefs.SetString("mission" + i.ToString() + "diff", "medium");
            }
            else if (PlayerPrefs.GetInt("mission" + i.ToString()) % 2 == 1)
            {
                PlayerPrefs.SetString("mission" + i.ToString() + "diff", "hard");
            }
            else
            {
                PlayerPrefs.SetString("mission" + i.ToString() + "diff", "medium");
            }
        }
        // Label format: the localized difficulty in upper case, a line break, then the localized
        // "Mission" text, "#" and the counter plus one. A counter of 0 therefore shows "#1".
        mission1.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationManager.i.GetText(PlayerPrefs.GetString("mission1diff")).ToUpper() + "\n" + LocalizationManager.i.GetText("Mission") + "#" + (PlayerPrefs.GetInt("mission1") + 1).ToString();
        mission2.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationManager.i.GetText(PlayerPrefs.GetString("mission2diff")).ToUpper() + "\n" + LocalizationManager.i.GetText("Mission") + "#" + (PlayerPrefs.GetInt("mission2") + 1).ToString();
        mission3.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationManager.i.GetText(PlayerPrefs.GetString("mission3diff")).ToUpper() + "\n" + LocalizationManager.i.GetText("Mission") + "#" + (PlayerPrefs.GetInt("mission3") + 1).ToString();
        mission4.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationManager.i.GetText(PlayerPrefs.GetString("mission4diff")).ToUpper() + "\n" + LocalizationManager.i.GetText("Mission") + "#" + (PlayerPrefs.GetInt("mission4") + 1).ToString();
        mission5.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationManager.i.GetText(PlayerPrefs.GetString("mission5diff")).ToUpper() + "\n" + LocalizationManager.i.GetText("Mission") + "#" + (PlayerPrefs.GetInt("mission5") + 1).ToString();

    }


    //For Runtime Programming
    void Update()
    {
        // Runs every frame and re-reads PlayerPrefs, so any handler that writes a value there
        // shows up without an explicit refresh. The key is the 0-based currHero plus one, so
        // currHero 0 reads "Hero1".
        HeroName.text = LocalizationManager.i.GetText("Hero" + (PlayerPrefs.GetInt("currHero") + 1).ToString()).ToUpper();
        // Same label format as SpawnMissions, rebuilt each frame so that changes to the counters,
        // the difficulties or the text returned by GetText appear immediately.
        mission1.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationManager.i.GetText(PlayerPrefs.GetString("mission1diff")).ToUpper() + "\n" + LocalizationManager.i.GetText("Mission") + "#" + (PlayerPrefs.GetInt("mission1") + 1).ToString();
        mission2.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationManager.i.GetText(PlayerPrefs.GetString("mission2diff")).ToUpper() + "\n" + LocalizationManager.i.GetText("Mission") + "#" + (PlayerPrefs.GetInt("mission2") + 1).ToString();
        mission3.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationManager.i.GetText(PlayerPrefs.GetString("mission3diff")).ToUpper() + "\n" + LocalizationManager.i.GetText("Mission") + "#" + (PlayerPrefs.GetInt("mission3") + 1).ToString();
        mission4.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationManager.i.GetText(PlayerPrefs.GetString("mission4diff")).ToUpper() + "\n" + LocalizationManager.i.GetText("Mission") + "#" + (PlayerPrefs.GetInt("mission4") + 1).ToString();
        mission5.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationManager.i.GetText(PlayerPrefs.GetString("mission5diff")).ToUpper() + "\n" + LocalizationManager.i.GetText("Mission") + "#" + (PlayerPrefs.GetInt("mission5") + 1).ToString();

        // Attack, defense and melee get a percent sign, while health and speed are shown as raw
        // numbers. meleeText reads the "melee" key but uses the localized "Attack" caption.
        AttackText.text = LocalizationManager.i.GetText("Attack").ToUpper() + " " + PlayerPrefs.GetInt("hero" + (PlayerPrefs.GetInt("currHero") + 1) + "attack") + "%";
        HealthText.text = LocalizationManager.i.GetText("Health").ToUpper() + " " + PlayerPrefs.GetInt("hero" + (PlayerPrefs.GetInt("currHero") + 1) + "healt");
        SpeedText.text = LocalizationManager.i.GetText("Speed").ToUpper() + " " + PlayerPrefs.GetInt("hero" + (PlayerPrefs.GetInt("currHero") + 1) + "speed");
        ArmorText.text = LocalizationManager.i.GetText("Defense").ToUpper() + " " + PlayerPrefs.GetInt("hero" + (PlayerPrefs.GetInt("currHero") + 1) + "armor") + "%";
        meleeText.text = LocalizationManager.i.GetText("Attack").ToUpper() + " " + PlayerPrefs.GetInt("hero" + (PlayerPrefs.GetInt("currHero") + 1) + "melee") + "%";


        int index = 1;
        int lowAmmoGuns = 0;
        foreach (var gun in gunButtons)
        {
            


            // The float cast matters: with integer division, any ammo below max would give 0. With
            // max 20, ammo 5 gives 0.25 and is flagged, while ammo 6 gives exactly 0.3 and is not.
            // A max of 0 gives infinity or NaN, which is never below 0.3, so that gun is not
            // flagged.
            if ((float)PlayerPrefs.GetInt("gun" + index.ToString() + "ammo") / PlayerPrefs.GetInt("gun" + index.ToString() + "maxAmmo") < 0.3f)
            {
                lowAmmoGuns++;
                // The child at index 3 is the per-button low-ammo marker, so each gun button needs
                // at least four children or GetChild throws.
                gun.transform.GetChild(3).gameObject.SetActive(true);
            }
            else
            {
                gun.transform.GetChild(3).gameObject.SetActive(false);
            }

            index++;
        }
        // The shared indicator is shown as soon as any single gun is low.
        if (lowAmmoGuns != 0)
            lowAmmoIndicator.gameObject.SetActive(true);
        else
            lowAmmoIndicator.gameObject.SetActive(false);




        // Uses integer division, so attackSpeed 14 gives 7 - 5 = 2, and 11 gives 5 - 5 = 0, the
        // same as 10.
        int attackSpeedLevel = PlayerPrefs.GetInt("hero" + (PlayerPrefs.GetInt("currHero") + 1) + "attackSpeed") / 2 - 5;


        // Each hero has its own base time, reduced by 0.02 s per level. Hero 0 at level 2 shows
        // 0.65 - 0.04 = 0.61 s. A currHero value outside 0 to 4 leaves the text unchanged.
        switch (PlayerPrefs.GetInt("currHero"))
        {           
            case 0:
                meleeSpeedText.text = LocalizationManager.i.GetText("AttackSpeed").ToUpper() + " " +  (0.65f - 0.02f * attackSpeedLevel) + "s";
                break;
            case 1:
                meleeSpeedText.text = LocalizationManager.i.GetText("AttackSpeed").ToUpper() + " " + (0.60f - 0.02f * attackSpeedLevel) + "s";
                break;
            case 2:
                meleeSpeedText.text = LocalizationManager.i.GetText("AttackSpeed").ToUpper() + " " + (0.575f - 0.02f * attackSpeedLevel) + "s";
                break;
            case 3:
                meleeSpeedText.text = LocalizationManager.i.GetText("AttackSpeed").ToUpper() + " " + (0.625f - 0.02f * attackSpeedLevel) + "s";
                break;
            case 4:
                meleeSpeedText.text = LocalizationManager.i.GetText("AttackSpeed").ToUpper() + " " + (0.625f - 0.02f * attackSpeedLevel) + "s";
                break;
        }


        // Collects whether any upgrade is usable this frame, in order to drive exclemationMark.
        // Only the stat buttons, the weapon upgrade and the hero upgrade set it; the ammo button
        // does not.
        bool heroUpgradable = false;
        // The cost labels are parsed as plain integers, so they must hold only digits or int.Parse
        // throws. Stat buttons stay grey for a hero whose "heroN" key is not 1, or whose bar is full.
        if (int.Parse(heroPanelAttackText.text) > PlayerPrefs.GetInt("coins") || PlayerPrefs.GetInt("hero" + (PlayerPrefs.GetInt("currHero") + 1).ToString()) != 1 || heroPanelAttackFillBar.fillAmount == 1)
        {
            heroPanelAttack.GetComponent<Image>().sprite = greyButton;
            heroPanelAttack.GetComponent<Button>().enabled = false;
        }
        else
        {
            heroPanelAttack.GetComponent<Image>().sprite = yellowButton;
            heroPanelAttack.GetComponent<Button>().enabled = true;
            heroUpgradable = true;
        }



        if (int.Parse(heroPanelHealthText.text) > PlayerPrefs.GetInt("coins") || PlayerPrefs.GetInt("hero" + (PlayerPrefs.GetInt("currHero") + 1).ToString()) != 1 || heroPanelHealthFillBar.fillAmount == 1)
        {
            heroPanelHealth.GetComponent<Image>().sprite = greyButton;
            heroPanelHealth.GetComponent<Button>().enabled = false;
        }
        else
        {
            heroPanelHealth.GetComponent<Image>().sprite = yellowButton;
            heroPanelHealth.GetComponent<Button>().enabled = true;
            heroUpgradable = true;
        }


        if (int.Parse(heroPanelSpeedText.text) > PlayerPrefs.GetInt("coins") || PlayerPrefs.GetInt("hero" + (PlayerPrefs.GetInt("currHero") + 1).ToString()) != 1 || heroPanelSpeedFillBar.fillAmount == 1)
        {
            heroPanelSpeed.GetComponent<Image>().sprite = greyButton;
            heroPanelSpeed.GetComponent<Button>().enabled = false;
        }
        else
        {
            heroPanelSpeed.GetComponent<Image>().sprite = yellowButton;
            heroPanelSpeed.GetComponent<Button>().enabled = true;
            heroUpgradable = true;
        }



        if (int.Parse(heroPanelArmorText.text) > PlayerPrefs.GetInt("coins") || PlayerPrefs.GetInt("hero" + (PlayerPrefs.GetInt("currHero") + 1).ToString()) != 1 || heroPanelArmorFillBar.fillAmount == 1)
        {
            heroPanelArmor.GetComponent<Image>().sprite = greyButton;
            heroPanelArmor.GetComponent<Button>().enabled = false;
        }
        else
        {
            heroPanelArmor.GetComponent<Image>().sprite = yellowButton;
            heroPanelArmor.GetComponent<Button>().enabled = true;
            heroUpgradable = true;
        }

        // The weapon upgrade is gated only by cost; ownership and fill bars are not checked.
        if (int.Parse(upgradeCost.text) > PlayerPrefs.GetInt("coins"))
        {
            upgradeWeaponButton.GetComponent<Image>().sprite = greyButton;
            upgradeWeaponButton.GetComponent<Button>().enabled = false;
        }
        else
        {
            upgradeWeaponButton.GetComponent<Image>().sprite = yellowButton;
            upgradeWeaponButton.GetComponent<Button>().enabled = true;
            heroUpgradable = true;
        }

        // Besides cost, the ammo button is greyed when the selected gun's ammo equals its max.
        // Ammo above max still counts as refillable.
        if (int.Parse(ammoCost.text) > PlayerPrefs.GetInt("coins") || PlayerPrefs.GetInt("gun" + currGunIndex.ToString() + "ammo") == PlayerPrefs.GetInt("gun" + currGunIndex.ToString() + "maxAmmo"))
        {
            ammoButton.GetComponent<Image>().sprite = greyButton;
            ammoButton.GetComponent<Button>().enabled = false;
        }
        else
        {
            ammoButton.GetComponent<Image>().sprite = yellowButton;
            ammoButton.GetComponent<Button>().enabled = true;
        }

        // The hero upgrade button is the parent object of heroPanelUpgradeText. It is gated by
        // cost and by the attack-speed bar, not by hero ownership. The bar counts as full only
        // when fillAmount is exactly 1.
        if (int.Parse(heroPanelUpgradeText.text) > PlayerPrefs.GetInt("coins") || heroAttacKSpeedFillBar.fillAmount == 1)
        {
            heroPanelUpgradeText.transform.parent.GetComponent<Image>().sprite = greyButton;
            heroPanelUpgradeText.transform.parent.GetComponent<Button>().enabled = false;
        }
        else
        {
            heroPanelUpgradeText.transform.parent.GetComponent<Image>().sprite = yellowButton;
            heroPanelUpgradeText.transform.parent.GetComponent<Button>().enabled = true;
            heroUpgradable = true;
        }

        if (heroUpgradable)
            exclemationMark.SetActive(true);
        else
            exclemationMark.SetActive(false);




        // Shows the stats of the gun selected by currGunIndex, not of the best owned gun.
        weaponDamageText.text = PlayerPrefs.GetInt("gun" + currGunIndex + "damage").ToString();
        weaponAmmoText.text = PlayerPrefs.GetInt("gun" + currGunIndex + "maxAmmo").ToString();

        coinText.text = PlayerPrefs.GetInt("coins").ToString();
        gun1ButtonText.text = PlayerPrefs.GetInt("gun1ammo").ToString();
        gun2ButtonText.text = PlayerPrefs.GetInt("gun2ammo").ToString();
        gun3ButtonText.text = PlayerPrefs.GetInt("gun3ammo").ToString();
        gun4ButtonText.text = PlayerPrefs.GetInt("gun4ammo").ToString();
        gun5ButtonText.text = PlayerPrefs.GetInt("gun5ammo").ToString();

 

        // gun1 is not checked here, so it is always drawn as unlocked. For the other guns, the
        // child at index 2 is shown while the gun is not owned, and the icon is set to half alpha
        // with a zero-duration fade.
        if (PlayerPrefs.GetInt("gun2") == 1)
        {
            gun2Button.transform.GetChild(2).gameObject.SetActive(false);
            gun2ButtonIcon.DOFade(1, 0);
        }
        else
        {
            gun2Button.transform.GetChild(2).gameObject.SetActive(true);
            gun2ButtonIcon.DOFade(0.5f, 0);
        }



        if (PlayerPrefs.GetInt("gun3") == 1)
        {
            gun3Button.transform.GetChild(2).gameObject.SetActive(false);
            gun3ButtonIcon.DOFade(1, 0);
        }
        else
        {
            gun3Button.transform.GetChild(2).gameObject.SetActive(true);
            gun3ButtonIcon.DOFade(0.5f, 0);
        }



        if (PlayerPrefs.GetInt("gun4") == 1)
        {
            gun4Button.transform.GetChild(2).gameObject.SetActive(false);
            gun4ButtonIcon.DOFade(1, 0);
        }
        else
        {
            gun4Button.transform.GetChild(2).gameObject.SetActive(true);
            gun4ButtonIcon.DOFade(0.5f, 0);
        }



        if (PlayerPrefs.GetInt("gun5") == 1)
        {
            gun5Button.transform.GetChild(2).gameObject.SetActive(false);
            gun5ButtonIcon.DOFade(1, 0);
        }
        else
        {
            gun5Button.transform.GetChild(2).gameObject.SetActive(true);
            gun5ButtonIcon.DOFade(0.5f, 0);
        }


        // Every hero is parked at world position (1000, 1000), and then only the selected one is
        // moved back, so exactly one hero per screen sits at its reference point.
        foreach (GameObject hero in listOfHeroesMainScreen)
        {
            hero.transform.position = new Vector3(1000f, 1000f);
        }

        foreach (GameObject hero in listOfHeroesUpgradeScreen)
        {
            hero.transform.position = new Vector3(1000f, 1000f);
        }

        listOfHeroesMainScreen[PlayerPrefs.GetInt("currHero")].transform.position = referencePosForHero.position;
        listOfHeroesUpgradeScreen[PlayerPrefs.GetInt("currHero")].transform.position = referencePosForHeroUpgrade.position;
        // Counts down from 5 to the highest gun whose key equals 1. On a fresh save only gun1 is
        // set, so the count stops at 1 and the clip becomes "standing_gun1".
        int bestOwnedGun = 5;
        while (PlayerPrefs.GetInt("gun" + bestOwnedGun.ToString()) != 1)
        {
            bestOwnedGun--;
        }

        if (PlayerPrefs.GetInt("gun" + bestOwnedGun.ToString()) == 1)
        {
            AnimToPlay = "standing_gun" + bestOwnedGun.ToString();
            // The clip is restarted only when its name differs from the last one played, which
            // keeps the loop from restarting every frame. Only the main-screen hero is compared;
            // the upgrade-screen hero is told to play the same clip alongside it.
            if (listOfHeroesMainScreen[PlayerPrefs.GetInt("currHero")].GetComponent<UnityArmatureComponent>().animation.lastAnimationName != AnimToPlay)
            {
                listOfHeroesMainScreen[PlayerPrefs.GetInt("currHero")].GetComponent<UnityArmatureComponent>().animation.Play("standing_gun" + bestOwnedGun.ToString(), -1);
                listOfHeroesUpgradeScreen[PlayerPrefs.GetInt("currHero")].GetComponent<UnityArmatureComponent>().animation.Play("standing_gun" + bestOwnedGun.ToString(), -1);
            }
        }
        // A panel is deactivated once its fade-out leaves alpha at exactly 0. When a later DOFade
        // raises the alpha, the next frame sees a non-zero value and reactivates the panel.
        if (settingsBG.GetComponent<Image>().color.a == 0f)
        {
            settingsBG.SetActive(false);
        }
        else
        {
            settingsBG.SetActive(true);
        }

        if (darkBG.GetComponent<Image>().color.a == 0f)
        {
            darkBG.SetActive(false);
        }
        else
        {
            darkBG.SetActive(true);
        }


        // Mirrors the stored language onto the flag every frame, so a language change elsewhere
        // updates the sprite. currLangIndex is not updated here.
        switch (PlayerPrefs.GetString("currLan"))
        {
            case "German":
                flag.sprite = DE;
                break;
            case "French":
                flag.sprite = FR;
                break;
            case "Spanish":
                flag.sprite = ES;
                break;
            case "Portuguese":
                flag.sprite = PT;
                break;
            case "Italian":
                flag.sprite = IT;
                break;
            case "Russian":
                flag.sprite = RU;
                break;
            case "English":
                flag.sprite = EN;
                break;
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
           
            // Closes the topmost layer. In state 4, HideSettings returns to the settings list
            // rather than closing settings.
            switch (menuState)
            {
                case 0:
                    Application.Quit();
                    break;
                case 1:
                    HideUpgradeScreen();
                    break;
                case 2:
                    HideMissionBG();
                    break;
                case 3:
                    HideSettings();
                    break;
                case 4:
                    HideSettings();
                    break;
            }
        }
    }

    /// <summary>
    /// Flashes the two panel titles white and then back. The colors are captured before the first
    /// wait, so the restore goes to whatever colors the titles had when the coroutine started.
    /// </summary>
    IEnumerator blink()
    {
        Color weaponPanelOriginalColor = WeaponPanelText.color;
        Color heroPanelOriginalColor = HeroPanelText.color;
        yield return new WaitForSeconds(0.5f);

        // The title of the panel at sibling index 5 flashes second. When heroUpdragePanelRight is
        // at 5 the weapon title leads; otherwise the hero title leads.
        if (heroUpdragePanelRight.transform.GetSiblingIndex() == 5)
        {
            
            WeaponPanelText.DOColor(new Color(1f, 1f, 1f), 0.4f);
            yield return new WaitForSeconds(0.2f);
            HeroPanelText.DOColor(new Color(1f, 1f, 1f), 0.3f);
            yield return new WaitForSeconds(0.2f);
            WeaponPanelText.DOColor(weaponPanelOriginalColor, 0.3f);
            yield return new WaitForSeconds(0.1f);
            HeroPanelText.DOColor(heroPanelOriginalColor, 0.3f);
        }
        else
        {
            HeroPanelText.DOColor(new Color(1f, 1f, 1f), 0.4f);
            yield return new WaitForSeconds(0.2f);
            WeaponPanelText.DOColor(new Color(1f, 1f, 1f), 0.3f);
            yield return new WaitForSeconds(0.2f);
            HeroPanelText.DOColor(heroPanelOriginalColor, 0.3f);
            yield return new WaitForSeconds(0.1f);
            WeaponPanelText.DOColor(weaponPanelOriginalColor, 0.3f);
        }
        
    }

    /// <summary>
    /// Slides the upgrade panels and the back button in, and pushes the to-do list and the play
    /// panel off screen. All moves take 0.5 s and run in parallel.
    /// </summary>
    public void ShowUpgradeScreen()
    {
        upgradeBG.SetActive(true);
        menuState = 1;
        heroUpdragePanelLeft.transform.DOLocalMove(new Vector3(-497f, heroUpdragePanelLeft.transform.localPosition.y), 0.5f);
        backButton.transform.DOLocalMove(new Vector3(-900f, backButton.transform.localPosition.y), 0.5f);
        heroUpdragePanelRight.transform.DOLocalMove(new Vector3(497f, heroUpdragePanelRight.transform.localPosition.y), 0.5f);
        // Uses heroUpdragePanelRight's y rather than its own, so both right-side panels end up on
        // the same row.
        weaponUpdragePanel.transform.DOLocalMove(new Vector3(497f, heroUpdragePanelRight.transform.localPosition.y), 0.5f);
        toDoList.transform.DOLocalMove(new Vector3(-1500f, toDoList.transform.localPosition.y), 0.5f);
        playPanel.transform.DOLocalMove(new Vector3(1500f, playPanel.transform.localPosition.y), 0.5f);
        StartCoroutine(blink());
    }

    /// <summary>
    /// Reverses ShowUpgradeScreen, sending the upgrade panels off screen and returning the to-do
    /// list and play panel to x = -768 and x = 771.
    /// </summary>
    public void HideUpgradeScreen()
    {
        upgradeBG.SetActive(false);
        menuState = 0;
        heroUpdragePanelLeft.transform.DOLocalMove(new Vector3(-1500f, heroUpdragePanelLeft.transform.localPosition.y), 0.5f);
        backButton.transform.DOLocalMove(new Vector3(-1500f, backButton.transform.localPosition.y), 0.5f);
        heroUpdragePanelRight.transform.DOLocalMove(new Vector3(2000f, heroUpdragePanelRight.transform.localPosition.y), 0.5f);
        weaponUpdragePanel.transform.DOLocalMove(new Vector3(2000f, heroUpdragePanelRight.transform.localPosition.y), 0.5f);
        toDoList.transform.DOLocalMove(new Vector3(-768f, toDoList.transform.localPosition.y), 0.5f);
        playPanel.transform.DOLocalMove(new Vector3(771f, playPanel.transform.localPosition.y), 0.5f);
    }

    /// <summary>
    /// In Unity UI, later siblings are drawn on top, so index 7 puts the weapon panel in front of
    /// the hero panel. Both indices are set so that the two panels simply swap places.
    /// </summary>
    public void ShowWeaponPanel()
    {
        heroUpdragePanelRight.transform.SetSiblingIndex(6);
        weaponUpdragePanel.transform.SetSiblingIndex(7);
    }

    public void ShowHeroPanel()
    {
        weaponUpdragePanel.transform.SetSiblingIndex(6);
        heroUpdragePanelRight.transform.SetSiblingIndex(7);
    }

    /// <summary>
    /// darkBG is inactive while its alpha is 0. The fade still raises the alpha, and Update then
    /// switches darkBG back on.
    /// </summary>
    public void ShowMissionBG()
    {
        menuState = 2;
        darkBG.GetComponent<Image>().DOFade(0.7f, 0.5f);
        missionBG.transform.DOLocalMove(new Vector2(0, 0), 0.5f);
    }

    public void HideMissionBG()
    {
        menuState = 0;
        darkBG.GetComponent<Image>().DOFade(0, 0.5f);
        missionBG.transform.DOLocalMove(new Vector2(0, -1000), 0.5f);
    }

    public GameObject settingsBG;
    public GameObject[] settingsObjects;

    public TextMeshProUGUI help;

    public GameObject logo;
    public Sprite musicOn;
    public Sprite musicOff;



    /// <summary>
    /// Remembers the state settings were opened from. For example, opening settings from the
    /// upgrade screen (state 1) means closing settings returns to 1, so the next Escape closes the
    /// upgrade screen.
    /// </summary>
    public void showSettings()
    {
        lastPhase = menuState;
        menuState = 3;
        settingsBG.SetActive(true);
        settingsBG.GetComponent<Image>().DOFade(0.7f, 0.5f);
        foreach (GameObject settingPanel in settingsObjects)
        {
            settingPanel.transform.DOScale(1, 0.5f);
        }
    }

    /// <summary>
    /// Closes one level. In help (state 4) it returns to the settings list; otherwise it closes
    /// settings and restores the remembered state.
    /// </summary>
    public void HideSettings()
    {
        if (menuState == 4)
        {
            menuState = 3;
            foreach (GameObject settingPanel in settingsObjects)
            {
                // Fades every settings object back in, including the one named "back" that
                // ShowHelp left untouched. Each object needs both a TextMeshProUGUI and an Image
                // component.
                settingPanel.GetComponent<TextMeshProUGUI>().DOFade(1, 0.5f);
                settingPanel.GetComponent<Image>().DOFade(1, 0.5f);
                // GetChild(0) throws on an object with no children. The empty catch skips those
                // objects, so the loop continues through the rest.
                try
                {
                    settingPanel.transform.GetChild(0).gameObject.SetActive(true);
                }
                catch
                {

                }
            }
            // Help and logo are deactivated at once, so the fade is not visible; it leaves their
            // alpha at 0, ready for the next fade-in in ShowHelp.
            help.gameObject.SetActive(false);
            help.DOFade(0, 0.5f);
            logo.gameObject.SetActive(false);
            logo.GetComponent<Image>().DOFade(0, 0.5f);
        }
        else
        {
            // settingsBG is not switched off here; Update deactivates it once the fade reaches
            // alpha 0. The panels shrink to scale 0, and showSettings later scales them back to 1.
            menuState = lastPhase;
            settingsBG.GetComponent<Image>().DOFade(0, 0.5f);
            foreach (GameObject settingPanel in settingsObjects)
            {


                settingPanel.transform.DOScale(0, 0.5f);
            }
        }
    }

    /// <summary>
    /// Enters help: every settings object except the one named "back" is faded out and its first
    /// child hidden, so only "back" stays usable to leave help.
    /// </summary>
    public void ShowHelp()
    {
        menuState = 4;
        foreach (GameObject settingPanel in settingsObjects)
        {
            if (settingPanel.name != "back")
            {
                settingPanel.GetComponent<TextMeshProUGUI>().DOFade(0, 0.5f);
                settingPanel.GetComponent<Image>().DOFade(0, 0.5f);
                try
                {
                    settingPanel.transform.GetChild(0).gameObject.SetActive(false);                   
                }
                catch
                {

                }
                
            }
        }

        help.gameObject.SetActive(true);
        help.DOFade(1, 0.5f);
        logo.gameObject.SetActive(true);
        logo.GetComponent<Image>().DOFade(1, 0.5f);
    }

    /// <summary>
    /// Filled in Awake; the index of each name equals the currLangIndex value the Awake switch
    /// assigns for it.
    /// </summary>
    public List<string> languages = new List<string>();
    public int currLangIndex;
    /// <summary>
    /// Receives one of the sprites below, chosen by the "currLan" string in Awake and again in
    /// every Update.
    /// </summary>
    public Image flag;
    public Sprite DE;
    public Sprite FR;
    public Sprite ES;
    public Sprite PT;
    public Sprite IT;
    public Sprite RU;
    public Sprite EN;





    public AudioManager audiomanager;

    /// <summary>
    /// Turned on by Update while any gun is below 30% of its max ammo.
    /// </summary>
    public GameObject lowAmmoIndicator;

    public Vector2 upgradeWeaponButtonPos;
    public TextMeshProUGUI HeroName;

    /// <summary>
    /// Name of the clip last requested for the selected hero, in the form "standing_gunN".
    /// </summary>
    private string AnimToPlay;
    /// <summary>
    /// State saved by showSettings and restored by HideSettings when settings close.
    /// </summary>
    private int lastPhase;
}
