/*
 * Runs one level. Awake reads the saved hero and level type from PlayerPrefs, lays out the map,
 * and starts two coroutines: Timer counts seconds of unpaused play, and SpawningCycle creates
 * zombies until gameEnded is set. Each frame, Update handles the Escape pause menu, the edge
 * indicators and scrollers, and rebuilds the goal bar from numOfCoins, zombiesKilled or seconds.
 * It also re-sorts objectsToSort by height to set the draw order. Other scripts use its public
 * state: GrenadeScript starts ScrenShake and GrenadeCooldown toggles grenadeReady. A full goal bar
 * calls EndGame, which runs its body once and saves coins, mission progress and ammo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;
using System.Linq;
using UnityEngine.SceneManagement;
using System;

public class GameController : MonoBehaviour
{
    public GameObject zombieObject;
    public GameObject LeftConstraintsUp;
    public GameObject LeftConstraintsDown;
    public GameObject LeftConstraintsLeft;
    public GameObject LeftConstraintsRight;
    public GameObject RightConstraintsUp;
    public GameObject RightConstraintsDown;
    public GameObject RightConstraintsLeft;
    public GameObject RightConstraintsRight;
    public GameObject Barrel;
    public GameObject Medkit;
    public GameObject Ammo;
    public GameObject Toilet;
    /// <summary>
    /// Coins picked up this level. They drive the goal bar in coin levels and are added to the
    /// saved coin total in EndGame.
    /// </summary>
    public int numOfCoins;
    public GameObject FarRightBound;
    public GameObject FarLeftBound;
    public Animator transitionAnim;
    public GameObject player;
    public Image fillBar;
    public TextMeshProUGUI objective;
    public Image icon;
    public Sprite zombieHead;
    public Sprite timer;
    public Sprite coins;
    /// <summary>
    /// Set by EndGame. It stops Timer counting and ends the SpawningCycle loop.
    /// </summary>
    public bool gameEnded = false;
    public List<GameObject> zombiePrefabs = new List<GameObject>();
    /// <summary>
    /// characters is indexed by the saved currHero value, and zombiePrefabs by a random index that
    /// is copied into typeofZombie, so the order of both lists matters.
    /// </summary>
    public List<GameObject> characters = new List<GameObject>();
    public int seconds;
    public int zombiesKilled;
    /// <summary>
    /// Pause state read by the Escape handler: 0 is playing, 1 is the pause screen shown, and 2 is
    /// left by scaling the description, back button and logo down and the pause screen back up.
    /// </summary>
    public int gameUiPhase;
    public Image bgFade;
    public GameObject missionBg;
    public TextMeshProUGUI zombiesKilledText;
    public TextMeshProUGUI coinCollectedText;
    public TextMeshProUGUI missionStatus;
    public GameObject pauseScreen;
    public GameObject baricadeRefercnePos;
    public GameObject world;
    public GameObject boundsLeft;
    public GameObject barricade;
    public bool gamePaused = false;
    public GameObject zombieBoss;
    public GameObject goalIcon;
    string mission;
    public GameObject gunsObject;
    public Sprite musicOn;
    public Sprite musicOff;
    public AudioManager audiomanager;
    public GameObject walkingSource;
    public string diff;
    /// <summary>
    /// Every object whose draw order Update manages. Each entry needs an ObjectSort component,
    /// because the ordering loop calls it without checking for null.
    /// </summary>
    public List<GameObject> objectsToSort = new List<GameObject>();
    public TextMeshProUGUI levelCLearedText;
    /// <summary>
    /// Zombies counted as spawned here. SpawningCycle holds off new spawns while this is 15 or
    /// more.
    /// </summary>
    public int zombiesOnScreen = 0;

    public GameObject endOfMapRight;
    public GameObject endOfMapLeft;

    public GameObject rightScroller;
    public GameObject leftScroller;

    public GameObject exclemationLeft;
    public GameObject exclemationRight;
    /// <summary>
    /// Counters rather than flags: each side's warning icon stays on while its count is above zero
    /// and goes off only when the count returns to zero.
    /// </summary>
    public int exclemationLeftTurnedOn = 0;
    public int exclemationRightTurnedOn = 0;

    public GameObject referenceRight;
    public GameObject refrenceLeft;

    public GameObject pauseBackButton;
    public GameObject pauseLogo;
    public GameObject pauseDesc;

    public int zombieDieAnim = 1;

    public bool grenadeReady = true;
    public GrenadeCooldown nadeCDScript;

    /// <summary>
    /// Used for integer picks, where the upper bound is exclusive, so rnd.Next(2) gives 0 or 1.
    /// </summary>
    System.Random rnd = new System.Random();

    /// <summary>
    /// ScrenShake clears this when it finishes.
    /// </summary>
    public Coroutine screnShakeCor;

    /// <summary>
    /// Sideways distance, in world units, that ScrenShake moves the world and the player.
    /// </summary>
    public float magnitude;

    /// <summary>
    /// Order matters here: the hero must be chosen and renamed to player before the level-type
    /// setup moves it and before GameObject.Find looks it up further down.
    /// </summary>
    void Awake()
    {
        Application.targetFrameRate = 60;

        // On the first run the system language is stored as currLan; later runs reuse the stored
        // value.
        if (!(PlayerPrefs.HasKey("FirstStart")))
        {
            PlayerPrefs.SetString("currLan", LocalizationManager.GetApplicationSystemLanguage().ToString());

            PlayerPrefs.SetInt("FirstStart", 1);
        }
        else
        {
            LocalizationManager.i.init(PlayerPrefs.GetString("currLan"));
        }
        LocalizationManager.i.init(PlayerPrefs.GetString("currLan"));

        audiomanager = GameObject.Find("AudioManager").GetComponent<AudioManager>();

        // currHero must be a valid index into characters, or this throws.
        player = characters[PlayerPrefs.GetInt("currHero")];

        characters[PlayerPrefs.GetInt("currHero")].SetActive(true);
        characters[PlayerPrefs.GetInt("currHero")].name = "player";

        characters[PlayerPrefs.GetInt("currHero")].transform.position = new Vector2(0, 0);

        StartCoroutine(Timer());
        // levelType picks the mission name whose PlayerPrefs keys hold difficulty and progress.
        // Types 0, 1, 3 and 4 empty objectsToSort, while type 2 keeps what it already held. Any
        // other value leaves mission null, so the difficulty key read below becomes just diff.
        switch (PlayerPrefs.GetInt("levelType"))
        {
            case 0:
                goalIcon.SetActive(false);
                objectsToSort.Clear();
                mission = "mission1";
                break;
            case 1:
                objectsToSort.Clear();

                mission = "mission2";
                icon.sprite = coins;
                break;
            case 2:
                mission = "mission3";
                icon.sprite = timer;

                // Shifts the world left by the reference's x plus 10 units. For example, with the
                // world at x 0 and the reference at x 30, the world moves to x -40.
                world.transform.position = new Vector2(world.transform.position.x - baricadeRefercnePos.transform.position.x - 10, world.transform.position.y);

                player.transform.position = baricadeRefercnePos.transform.position;

                barricade.gameObject.SetActive(true);

                // The far left bound moves 9 units further left, and the left edge object and the
                // right scroller are placed on it.
                FarLeftBound.transform.position = new Vector2(FarLeftBound.transform.position.x - 9, FarLeftBound.transform.position.y);

                boundsLeft.transform.position = FarLeftBound.transform.position;

                rightScroller.transform.position = FarLeftBound.transform.position;

                break;
            case 3:
                objectsToSort.Clear();

                mission = "mission4";
                icon.sprite = zombieHead;
                break;
            case 4:
                mission = "mission5";
                objectsToSort.Clear();

                icon.sprite = timer;
                break;
            default:
                break;
        }
        // Difficulty is stored per mission, for example under the key mission2diff. Update and
        // EndGame compare it with easy, medium and hard.
        diff = PlayerPrefs.GetString(mission + "diff");
        player = characters[PlayerPrefs.GetInt("currHero")];
        // Found by the name given to the chosen hero above, so the hero is sorted along with the
        // other objects.
        objectsToSort.Add(GameObject.Find("player"));
        StartCoroutine(SpawningCycle());
        // Outside level type 2, three each of barrel, medkit, ammo and toilet are scattered,
        // twelve in all, with objectType 0 to 3 in that order.
        if (PlayerPrefs.GetInt("levelType") != 2)
        {
            for (int i = 0; i < 3; i++)
            {
                GameObject barrel = Instantiate(Barrel, zombieObject.transform.parent);
                barrel.GetComponent<MapObjectController>().objectType = 0;
                // x is an integer from the left bound's local x up to, but not including, the
                // right bound's, and y runs from 150 to 699. Next throws if the left value exceeds
                // the right one.
                barrel.transform.localPosition = new Vector3(rnd.Next((int)FarLeftBound.transform.localPosition.x, (int)FarRightBound.transform.localPosition.x), rnd.Next(150, 700));

                objectsToSort.Add(barrel);

                GameObject medkit = Instantiate(Medkit, zombieObject.transform.parent);
                medkit.GetComponent<MapObjectController>().objectType = 1;
                medkit.transform.localPosition = new Vector3(rnd.Next((int)FarLeftBound.transform.localPosition.x, (int)FarRightBound.transform.localPosition.x), rnd.Next(150, 700));

                objectsToSort.Add(medkit);

                GameObject ammo = Instantiate(Ammo, zombieObject.transform.parent);
                ammo.GetComponent<MapObjectController>().objectType = 2;
                ammo.transform.localPosition = new Vector3(rnd.Next((int)FarLeftBound.transform.localPosition.x, (int)FarRightBound.transform.localPosition.x), rnd.Next(150, 700));

                objectsToSort.Add(ammo);

                GameObject toilet = Instantiate(Toilet, zombieObject.transform.parent);
                toilet.GetComponent<MapObjectController>().objectType = 3;
                toilet.transform.localPosition = new Vector3(rnd.Next((int)FarLeftBound.transform.localPosition.x, (int)FarRightBound.transform.localPosition.x), rnd.Next(150, 700));

                objectsToSort.Add(toilet);
            }
        }
    }
    /// <summary>
    /// Tweens the world and the player sideways in steps 0.02 s apart while each tween lasts 0.2 s,
    /// so later tweens start before earlier ones end. The last step sends both back to the
    /// positions saved at the start.
    /// </summary>
    public IEnumerator ScrenShake()
    {
        var startWorldPos = world.transform.position;
        var startPlayerPos = player.transform.position;

        world.transform.DOMove(new Vector2(world.transform.position.x + magnitude, world.transform.position.y), 0.2f, false);
        player.transform.DOMove(new Vector2(player.transform.position.x + magnitude, player.transform.position.y), 0.2f, false);

        yield return new WaitForSeconds(0.02f);

        world.transform.DOMove(new Vector2(world.transform.position.x - (magnitude * 2), world.transform.position.y), 0.2f, false);
        player.transform.DOMove(new Vector2(player.transform.position.x - (magnitude * 2), player.transform.position.y), 0.2f, false);

        yield return new WaitForSeconds(0.02f);

        world.transform.DOMove(new Vector2(world.transform.position.x + (magnitude * 2), world.transform.position.y), 0.2f, false);
        player.transform.DOMove(new Vector2(player.transform.position.x + magnitude, player.transform.position.y), 0.2f, false);

        yield return new WaitForSeconds(0.02f);

        world.transform.DOMove(new Vector2(world.transform.position.x - (magnitude * 2), world.transform.position.y), 0.2f, false);
        player.transform.DOMove(new Vector2(player.transform.position.x - (magnitude * 2), player.transform.position.y), 0.2f, false);


        yield return new WaitForSeconds(0.02f);

        world.transform.DOMove(startWorldPos, 0.2f, false);
        player.transform.DOMove(startPlayerPos, 0.2f, false);

        yield return new WaitForSeconds(0.02f);

        // Clearing the stored handle marks the shake as over for any code that keeps it in
        // screnShakeCor.
        screnShakeCor = null;
    }

    void Start()
    {
    }

    /// <summary>
    /// Fires the Exit trigger on transitionAnim and waits 0.6 s for the transition before handing
    /// the index to LoadingScript.
    /// </summary>
    public IEnumerator SetScene(int index)
    {
        transitionAnim.SetTrigger("Exit");
        yield return new WaitForSeconds(0.6f);
        LoadingScript.i.LoadScene(index);
    }

    /// <summary>
    /// Adds one to seconds after each 1 s wait, but only when the check finds the game neither
    /// paused nor ended. A second whose check falls in a pause is lost, not carried over.
    /// </summary>
    IEnumerator Timer()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            if (!gamePaused)
            {
                if (!(gameEnded))
                {
                    seconds++;
                }
            }
        }
    }

    void Update()
    {
        #region  pause screen
        // In Unity, Escape also reports the Android back button, so both drive the pause menu.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            switch (gameUiPhase)
            {
                // Closing: the pause screen shrinks and the fade clears over 0.5 s, and play
                // resumes at once.
                case 1:
                    pauseScreen.transform.DOScale(0, 0.5f);
                    bgFade.DOFade(0, 0.5f);
                    gamePaused = false;
                    gameUiPhase = 0;
                    break;

                // Goes from a sub-screen back to the main pause screen; the game stays paused.
                case 2:
                    gameUiPhase = 1;
                    pauseScreen.transform.DOScale(1, 0.5f);
                    pauseDesc.transform.DOScale(0, 0.5f);
                    pauseBackButton.transform.DOScale(0, 0.5f);
                    pauseLogo.transform.DOScale(0, 0.5f);
                    break;

                // Opening: the same steps as OnApplicationPause.
                case 0:
                    gameUiPhase = 1;
                    pauseScreen.transform.DOScale(1, 0.5f);
                    bgFade.DOFade(0.7f, 0.5f);
                    gamePaused = true;
                    break;
                default:
                    break;
            }
        }
        #endregion

        if (exclemationLeftTurnedOn > 0)
        {
            exclemationLeft.SetActive(true);
        }
        else
        {
            exclemationLeft.SetActive(false);
        }

        if (exclemationRightTurnedOn > 0)
        {
            exclemationRight.SetActive(true);
        }
        else
        {
            exclemationRight.SetActive(false);
        }
        #region scroller visibility
        // When the map's left end is within 6.5 units of the left scroller, the scroller hides and
        // the player's left constraint is lifted. For example, a scroller at 10 and an end at 4
        // gives 4 > 3.5, so it hides.
        if (endOfMapLeft.transform.position.x > (leftScroller.transform.position.x - 6.5))
        {
            leftScroller.SetActive(false);
            player.GetComponent<PlayerMovement>().leftConstraint = false;
        }
        else
        {
            leftScroller.SetActive(true);
        }

        // Mirror of the left case: the right end closer than 6.5 units past the scroller hides the
        // right scroller.
        if (endOfMapRight.transform.position.x < (rightScroller.transform.position.x + 6.5))
        {
            player.GetComponent<PlayerMovement>().rightConstraint = false;
            rightScroller.SetActive(false);
        }
        else
        {
            rightScroller.SetActive(true);
        }
        #endregion

        // A fully clear fade stops catching taps so the UI under it stays usable; any visible
        // alpha blocks them.
        if (bgFade.color.a == 0)
        {
            bgFade.raycastTarget = false;
        }
        else
        {
            bgFade.raycastTarget = true;
        }

        #region level goals
        // Checks the value set on the previous frame, so a level is won one frame after its bar
        // fills. While the bar stays full this call repeats every frame, and the once flag in
        // EndGame stops the repeats from doing anything further.
        if (fillBar.fillAmount == 1)
        {
            EndGame(true);
        }

        // Level type 0 has no case here, so its bar changes only if other code sets it. Targets
        // depend on diff, and any value other than easy or medium uses the largest target.
        switch (PlayerPrefs.GetInt("levelType"))
        {
            case 1:
                icon.sprite = coins;
                if (diff == "easy")
                {
                    // Float division keeps fractions, so 250 coins on easy gives 0.5. Image clamps
                    // fillAmount to the range 0 to 1, so extra coins still show a full bar.
                    fillBar.fillAmount = numOfCoins / 500f;
                    objective.text = numOfCoins.ToString() + "/500";
                }
                else if (diff == "medium")
                {
                    fillBar.fillAmount = numOfCoins / 1000f;
                    objective.text = numOfCoins.ToString() + "/1000";
                }
                else
                {
                    fillBar.fillAmount = numOfCoins / 1500f;
                    objective.text = numOfCoins.ToString() + "/1500";
                }
                break;

            case 2:
                icon.sprite = zombieHead;
                if (diff == "easy")
                {
                    // Kill targets are 20, 40 and 60, the same as level type 3 below.
                    fillBar.fillAmount = zombiesKilled / 20f;
                    objective.text = zombiesKilled.ToString() + "/20";
                }
                else if (diff == "medium")
                {
                    fillBar.fillAmount = zombiesKilled / 40f;
                    objective.text = zombiesKilled.ToString() + "/40";
                }
                else
                {
                    fillBar.fillAmount = zombiesKilled / 60f;
                    objective.text = zombiesKilled.ToString() + "/60";
                }
                break;

            case 3:
                if (diff == "easy")
                {
                    fillBar.fillAmount = zombiesKilled / 20f;
                    objective.text = zombiesKilled.ToString() + "/20";
                }
                else if (diff == "medium")
                {
                    fillBar.fillAmount = zombiesKilled / 40f;
                    objective.text = zombiesKilled.ToString() + "/40";
                }
                else
                {
                    fillBar.fillAmount = zombiesKilled / 60f;
                    objective.text = zombiesKilled.ToString() + "/60";
                }
                break;

            case 4:
                icon.sprite = timer;
                if (diff == "easy")
                {
                    // The bar fills as time passes while the text counts down. For example, 45
                    // seconds on easy gives a bar of 0.75 and the text 00:15.
                    fillBar.fillAmount = seconds / 60f;
                    TimeSpan ts = TimeSpan.FromSeconds(60 - seconds);
                    objective.text = ts.ToString(@"mm\:ss");
                }
                else if (diff == "medium")
                {
                    fillBar.fillAmount = seconds / 90f;
                    TimeSpan ts = TimeSpan.FromSeconds(90 - seconds);
                    objective.text = ts.ToString(@"mm\:ss");
                }
                else
                {
                    fillBar.fillAmount = seconds / 130f;
                    TimeSpan ts = TimeSpan.FromSeconds(130 - seconds);
                    objective.text = ts.ToString(@"mm\:ss");
                }
                break;
        }
        #endregion

        #region ordering
        // The first object after sorting gets the highest order. Sorting is by ascending y, so the
        // lowest object on screen is drawn in front.
        int index = 150;

        // The sort key is y plus a per-tag offset: props count as standing lower and line
        // renderers higher. For example, a barrel at y 2 keys at 1.3 and sorts before a player at
        // 1.5, so the barrel gets 150 and the player 149, and the barrel draws in front.
        objectsToSort = objectsToSort.OrderBy(x => x.gameObject.tag == "mapEnviroment" ? x.transform.position.y - 0.6f
            : x.gameObject.tag == "Barrel" ? x.transform.position.y - 0.7f
            : x.gameObject.tag == "Toilet" ? x.transform.position.y - 1.1f
            : x.gameObject.tag == "Barricade" ? x.transform.position.y - 1.1f
            : (x.gameObject.GetComponent<LineRenderer>() != null) ? x.transform.position.y + 1.1f
            : x.transform.position.y).ToList();

        // Each later object gets one lower order; past 150 objects the orders go to zero and
        // below.
        foreach (var c in objectsToSort)
        {
            c.GetComponent<ObjectSort>().SetSortingLayer(index);
            index--;
        }
        #endregion
    }

    /// <summary>
    /// Loops until gameEnded, which is checked again after each wait.
    /// </summary>
    IEnumerator SpawningCycle()
    {
        int counter = 0;
        while (!gameEnded)
        {
            // Polls every 0.1 s while 15 or more zombies are counted or the game is paused. A wave
            // adds three without rechecking, so the count can reach 17.
            if (zombiesOnScreen >= 15 || gamePaused)
            {
                yield return new WaitForSeconds(0.1f);
            }
            else
            {
                // counter grows by 3 per wave, so the check sees 0, 3, 6, 9 and then 12. The boss
                // therefore comes out after the fourth wave, and break ends the coroutine.
                if (PlayerPrefs.GetInt("levelType") == 0 && counter >= 10)
                {
                    zombieBoss.SetActive(true);
                    zombieBoss.transform.position = new Vector2(rnd.Next((int)RightConstraintsLeft.transform.position.x, (int)RightConstraintsRight.transform.position.x), rnd.Next((int)RightConstraintsDown.transform.position.y, (int)RightConstraintsUp.transform.position.y));
                    objectsToSort.Add(zombieBoss);
                    break;
                }

                else if (PlayerPrefs.GetInt("levelType") != 2)
                {
                    // One side per wave: 1 puts all three zombies in the left spawn box, and 0
                    // puts them in the right one.
                    var spawnpoint = rnd.Next(2);
                    for (int i = 0; i < 3; i++)
                    {
                        var type = rnd.Next(zombiePrefabs.Count);

                        GameObject zombie = Instantiate(zombiePrefabs[type], zombieObject.transform);
                        zombie.GetComponent<ZombieController>().typeofZombie = type;

                        if (spawnpoint == 1)
                        {
                            zombie.transform.position = new Vector2(UnityEngine.Random.Range(LeftConstraintsLeft.transform.position.x, LeftConstraintsRight.transform.position.x), UnityEngine.Random.Range(LeftConstraintsDown.transform.position.y, LeftConstraintsUp.transform.position.y));
                        }
                        else
                        {
                            zombie.transform.position = new Vector2(UnityEngine.Random.Range(RightConstraintsLeft.transform.position.x, RightConstraintsRight.transform.position.x), UnityEngine.Random.Range(RightConstraintsDown.transform.position.y, RightConstraintsUp.transform.position.y));
                        }

                        zombie.SetActive(true);
                        objectsToSort.Add(zombie);

                        counter++;
                        zombiesOnScreen++;
                    }
                    // Waves are at least 8 s apart, plus any time spent held at the limit check.
                    yield return new WaitForSeconds(8f);
                }
                else
                {
                    // Level type 2 sends single zombies from the right box only, one every 3.5 s.
                    var type = rnd.Next(zombiePrefabs.Count);
                    rnd.Next(2);

                    GameObject zombie = Instantiate(zombiePrefabs[type], zombieObject.transform);
                    zombie.GetComponent<ZombieController>().typeofZombie = type;

                    zombie.transform.position = new Vector2(UnityEngine.Random.Range(RightConstraintsLeft.transform.position.x, RightConstraintsRight.transform.position.x), UnityEngine.Random.Range(RightConstraintsDown.transform.position.y, RightConstraintsUp.transform.position.y));

                    zombie.SetActive(true);
                    objectsToSort.Add(zombie);

                    counter++;
                    zombiesOnScreen++;
                    yield return new WaitForSeconds(3.5f);
                }
            }
        }
    }

    /// <summary>
    /// Unity calls this with true when the app is paused, for example when it goes to the
    /// background. A game that has not ended and is not already paused opens the pause screen, just
    /// as Escape does from phase 0.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause && !(gameEnded) && gamePaused == false)
        {
            gameUiPhase = 1;
            pauseScreen.transform.DOScale(1, 0.5f);
            bgFade.DOFade(0.7f, 0.5f);
            gamePaused = true;
        }
    }

    /// <summary>
    /// Guards EndGame so rewards and saves happen once per level.
    /// </summary>
    bool once;

    public void EndGame(bool won)
    {
        // This runs before the guard, so the coin text stays current on every call.
        coinCollectedText.text = numOfCoins.ToString();
        if (once)
        {
            return;
        }
        once = true;
        gameEnded = true;
        bgFade.DOFade(0.7f, 0.5f);
        missionBg.transform.DOLocalMove(new Vector2(0, 0), 0.5f);
        zombiesKilledText.text = zombiesKilled.ToString();
        // Collected coins are kept whether the level is won or lost.
        PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") + numOfCoins);
        if (won)
        {
            audiomanager.Play(audiomanager.resultWin);
            PlayerPrefs.SetInt(mission + "Completed", 1);
            // The mission key counts wins, separately from the Completed flag, which is only ever
            // set to 1.
            PlayerPrefs.SetInt(mission, PlayerPrefs.GetInt(mission) + 1);
            missionStatus.text = LocalizationManager.i.GetText("levelCleared").ToUpper(); 

            // A diff other than easy, medium or hard gives no bonus and leaves the bonus texts
            // unchanged.
            switch (diff)
            {
                case "easy":
                    levelCLearedText.text = LocalizationManager.i.GetText("levelCleared").ToUpper();
                    levelCLearedText.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "+" + 300.ToString();
                    PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") + 300);
                    break;

                case "medium":
                    levelCLearedText.text = LocalizationManager.i.GetText("levelCleared").ToUpper();
                    levelCLearedText.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "+" + 600.ToString();
                    PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") + 600);
                    break;

                case "hard":
                    levelCLearedText.text = LocalizationManager.i.GetText("levelCleared").ToUpper();
                    levelCLearedText.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "+" + 900.ToString();
                    PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") + 900);
                    break;
            }
        }

        else
        {
            // On a loss, guns 1 to 5 each get half their spent ammo added to the saved gunNammo
            // key, or half the starting ammo when more was spent than started. For example, start
            // 40 and spent 10 adds 5, and integer division drops the odd half.
            for (int i = 1; i <= 5; i++)
            {
                if (player.GetComponent<PlayerShooting>().gunsAmmoAtStart[i - 1] - player.GetComponent<PlayerShooting>().gunsAmmoSpent[i - 1] >= 0)
                {
                    PlayerPrefs.SetInt("gun" + i.ToString() + "ammo", PlayerPrefs.GetInt("gun" + i.ToString() + "ammo") + player.GetComponent<PlayerShooting>().gunsAmmoSpent[i - 1] / 2);
                }
                else
                {
                    PlayerPrefs.SetInt("gun" + i.ToString() + "ammo", PlayerPrefs.GetInt("gun" + i.ToString() + "ammo") + player.GetComponent<PlayerShooting>().gunsAmmoAtStart[i - 1] / 2);
                }
            }

            audiomanager.Play(audiomanager.resultFail);
            missionStatus.text = "MISSION FAILED";
            missionStatus.text = LocalizationManager.i.GetText("levelFailed").ToUpper(); 
            levelCLearedText.text = "";
            levelCLearedText.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "";
        }
    }
}
