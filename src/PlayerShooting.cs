/*
 * Turns the player's shoot requests into hitscan attacks on enemies and keeps the weapon-bar UI in
 * step with saved ammo. Start reads PlayerPrefs to decide which of five gun icons show, closes the
 * gaps left by unowned guns, and builds a Gun (range, damage, burst) for keys 1 to 6, where key 6
 * has burst 0 and is handled as melee. Shoot, called with a 1-based gun index, counts the shot,
 * raycasts the Enemies layer and passes the hits to shootBursts or, for index 2, to eight
 * ShootShotgun pellet coroutines. These draw a brief tracer, apply damage that drops to a third
 * per target, and knock back zombies or explode map objects. Ammo lives in PlayerPrefs and is
 * spent once per shotgun shot in Shoot and once per burst in shootBursts; Update re-reads the same
 * keys every frame, so the icons show what the coroutines write.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.UI.ScrollSnaps;
using System.Linq;
using TMPro;
using System;

/// <summary>
/// Expects sibling PlayerMovement and PlayerAnimationControl components and a scene object named GM
/// carrying a GameController. The inspector must assign the five gun icons, the layout anchors,
/// referencePos, lr and at least eight shotgunRenderers.
/// </summary>
public class PlayerShooting : MonoBehaviour
{
    /// <summary>
    /// Keyed 1 to 6, matching the 1-based indexOfGun passed to Shoot. It is filled only in Start,
    /// so a Shoot call before Start would throw on the missing key.
    /// </summary>
    private Dictionary<int, Gun> guns = new Dictionary<int, Gun>();
    /// <summary>
    /// Icons in gun order 1 to 5; Update indexes this list 0-based by animControl.currGun.
    /// </summary>
    private List<Image> listofGuns = new List<Image>();

    /// <summary>
    /// Set in Start when saved ammo equals saved max ammo, and cleared by Shoot on any shot with
    /// that gun; nothing in this class sets them back to true afterwards.
    /// </summary>
    public bool gun1Full;
    public bool gun2Full;
    public bool gun3Full;
    public bool gun4Full;
    public bool gun5Full;

    /// <summary>
    /// Five slots, index 0 for gun 1. Start writes a slot only for gun 1 and for owned guns 2 to 5,
    /// so the slots of unowned guns stay 0.
    /// </summary>
    public List<int> gunsAmmoAtStart = new List<int>();
    /// <summary>
    /// Per-gun count of Shoot calls since Start, at index gun minus one; melee (index 6) is not
    /// counted.
    /// </summary>
    public List<int> gunsAmmoSpent = new List<int>();

    private PlayerMovement movement;
    public LineRenderer lr;
    public Transform referencePos;
    public DirectionalScrollSnap snap;

    public GameObject gun1;
    public GameObject gun2;
    public GameObject gun3;
    public GameObject gun4;
    public GameObject gun5;

    /// <summary>
    /// One renderer per shotgun pellet; Shoot uses entries 0 to 7.
    /// </summary>
    public List<LineRenderer> shotgunRenderers = new List<LineRenderer>();

    /// <summary>
    /// Shared generator used to pick one of four axe or grunt sounds.
    /// </summary>
    System.Random rnd = new System.Random();

    public PlayerAnimationControl animControl;

    /// <summary>
    /// Counts owned entries among the PlayerPrefs keys gun1 to gun6, so it can reach 6, a value the
    /// layout switch in Start has no case for.
    /// </summary>
    public int numOfGuns;

    /// <summary>
    /// Anchors whose x positions Start copies to GunsReference according to numOfGuns.
    /// </summary>
    public GameObject OneGun;
    public GameObject TwoGuns;
    public GameObject ThreeGuns;
    public GameObject FourGuns;
    public GameObject FiveGuns;
    public GameObject GunsReference;

    private GameController control;

    void Start()
    {
        // The five zeroed slots must exist before the index writes below and before Shoot
        // increments gunsAmmoSpent.
        for (int i = 0; i < 5; i++)
        {
            gunsAmmoAtStart.Add(0);
            gunsAmmoSpent.Add(0);
        }

        // Throws here if no object named GM exists, because GetComponent is then called on null.
        control = GameObject.Find("GM").GetComponent<GameController>();

        // PlayerPrefs.GetInt returns 0 for a missing key, so a gun with neither ammo key saved
        // also counts as full.
        if(PlayerPrefs.GetInt("gun1ammo") == PlayerPrefs.GetInt("gun1maxAmmo"))
        {
            gun1Full = true;
        }

        if (PlayerPrefs.GetInt("gun2ammo") == PlayerPrefs.GetInt("gun2maxAmmo"))
        {
            gun2Full = true;
        }

        if (PlayerPrefs.GetInt("gun3ammo") == PlayerPrefs.GetInt("gun3maxAmmo"))
        {
            gun3Full = true;
        }

        if (PlayerPrefs.GetInt("gun4ammo") == PlayerPrefs.GetInt("gun4maxAmmo"))
        {
            gun4Full = true;
        }

        if (PlayerPrefs.GetInt("gun5ammo") == PlayerPrefs.GetInt("gun5maxAmmo"))
        {
            gun5Full = true;
        }

        listofGuns.Add(gun1.GetComponent<Image>());
        listofGuns.Add(gun2.GetComponent<Image>());
        listofGuns.Add(gun3.GetComponent<Image>());
        listofGuns.Add(gun4.GetComponent<Image>());
        listofGuns.Add(gun5.GetComponent<Image>());

        // The loop covers key gun6 as well as the five icon guns.
        for (int i = 1; i <= 6; i++)
        {
            if (PlayerPrefs.GetInt("gun" + i.ToString()) == 1)
            {
                numOfGuns += 1;
            }
        }

        // Gun 1 is read with no ownership check and is never hidden, unlike guns 2 to 5.
        gunsAmmoAtStart[0] = PlayerPrefs.GetInt("gun1ammo");
        Debug.Log(numOfGuns);

        if (PlayerPrefs.GetInt("gun2") != 1)
        {
            gun2.SetActive(false);
            // Each hidden gun shifts the later icons one slot left. Moving gun5 first makes every
            // icon take its neighbour's position before that neighbour moves. Example: with gun2
            // missing, gun3 lands on gun2's spot, gun4 on gun3's old spot and gun5 on gun4's old
            // spot, and the later checks keep shifting from these new positions.
            gun5.transform.position = gun4.transform.position;
            gun4.transform.position = gun3.transform.position;
            gun3.transform.position = gun2.transform.position;
        }
        else
        {
            gunsAmmoAtStart[1] = PlayerPrefs.GetInt("gun2ammo");
        }
        

        if (PlayerPrefs.GetInt("gun3") != 1)
        {
            gun3.SetActive(false);
            gun5.transform.position = gun4.transform.position;
            gun4.transform.position = gun3.transform.position;
        }

        else
        {
            gunsAmmoAtStart[2] = PlayerPrefs.GetInt("gun3ammo");
        }

        if (PlayerPrefs.GetInt("gun4") != 1)
        {
            gun4.SetActive(false);
            gun5.transform.position = gun4.transform.position;
        }

        else
        {
            gunsAmmoAtStart[3] = PlayerPrefs.GetInt("gun4ammo");
        }

        if (PlayerPrefs.GetInt("gun5") != 1)
        {
            gun5.SetActive(false);
            
        }

        else
        {
            gunsAmmoAtStart[4] = PlayerPrefs.GetInt("gun5ammo");
        }

        // Cached here because Update reads animControl.currGun every frame; any value set in the
        // inspector is overwritten.
        movement = GetComponent<PlayerMovement>();
        animControl = GetComponent<PlayerAnimationControl>();

        // Gun arguments are range, damage, burst. Damage adds the current hero's attack as a
        // percentage, truncated: base 20 with attack 15 gives 20 + (int)(20 * 0.15) = 23. The hero
        // key is built 1-based, so currHero 0 reads hero1attack.
        for (int i = 1; i <= 6; i++)
        {
            switch (i)
            {
                //pistol
                case 1:
                    guns[i] = new Gun(10, PlayerPrefs.GetInt("gun1damage") + (int)(PlayerPrefs.GetInt("gun1damage") * (PlayerPrefs.GetInt("hero" + (PlayerPrefs.GetInt("currHero") + 1) + "attack") * 0.01f)), 1);
                    break;
                //shotgun
                case 2:
                    guns[i] = new Gun(8, PlayerPrefs.GetInt("gun2damage") + (int)(PlayerPrefs.GetInt("gun2damage") * (PlayerPrefs.GetInt("hero" + (PlayerPrefs.GetInt("currHero") + 1) + "attack") * 0.01f)), 1);
                    break;
                //rifle
                case 3:
                    guns[i] = new Gun(15, PlayerPrefs.GetInt("gun3damage") + (int)(PlayerPrefs.GetInt("gun3damage") * (PlayerPrefs.GetInt("hero" + (PlayerPrefs.GetInt("currHero") + 1) + "attack") * 0.01f)), 1);
                    break;
                //heavyMachineGun
                case 4:
                    guns[i] = new Gun(15, PlayerPrefs.GetInt("gun4damage") + (int)(PlayerPrefs.GetInt("gun4damage") * (PlayerPrefs.GetInt("hero" + (PlayerPrefs.GetInt("currHero") + 1) + "attack") * 0.01f)), 1);
                    break;
                //minigun
                case 5:
                    guns[i] = new Gun(8, PlayerPrefs.GetInt("gun5damage") + (int)(PlayerPrefs.GetInt("gun5damage") * (PlayerPrefs.GetInt("hero" + (PlayerPrefs.GetInt("currHero") + 1) + "attack") * 0.01f)), 1);
                    break;
                case 6:
                    // Key 6 has range 2 and burst 0, which shootBursts treats as melee; its damage
                    // is the hero's melee value plus 10, with no attack bonus.
                    guns[i] = new Gun(2, PlayerPrefs.GetInt("hero" + (PlayerPrefs.GetInt("currHero") + 1) + "melee") + 10, 0);
                    break;
            }
        }

        // There is no case for 0 or 6 owned guns, so GunsReference then keeps its position. Only x
        // is changed; y is kept.
        switch (numOfGuns)
        {
            case 1:
                GunsReference.transform.position = new Vector2(OneGun.transform.position.x, GunsReference.transform.position.y);
                break;
            case 2:
                GunsReference.transform.position = new Vector2(TwoGuns.transform.position.x, GunsReference.transform.position.y);
                break;
            case 3:
                GunsReference.transform.position = new Vector2(ThreeGuns.transform.position.x, GunsReference.transform.position.y);
                break;
            case 4:
                GunsReference.transform.position = new Vector2(FourGuns.transform.position.x, GunsReference.transform.position.y);
                break;
            case 5:
                GunsReference.transform.position = new Vector2(FiveGuns.transform.position.x, GunsReference.transform.position.y);
                break;
        }

        foreach (LineRenderer pelletRenderer in shotgunRenderers)
        {
            control.objectsToSort.Add(pelletRenderer.gameObject);
        }
    }

    void Update()
    {
        // Starts at 1 because the PlayerPrefs ammo keys are numbered from gun1, while listofGuns
        // is 0-based.
        int count = 1;

        foreach (Image img in listofGuns)
        {
            // DOFade with duration 0 sets the alpha at once. Every icon is dimmed to 0.6 first,
            // and the selected one is raised to 1 below.
            img.DOFade(0.6f, 0);
            img.gameObject.transform.GetChild(0).GetComponent<TextMeshProUGUI>().alpha = 0.6f;

            img.gameObject.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = PlayerPrefs.GetInt("gun" + count.ToString() + "ammo").ToString();

            // The colour is chosen from the text just written, so it turns red exactly when saved
            // ammo is 0.
            if (img.gameObject.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text == "0")
            {
                img.gameObject.transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.red;
            }
            else
            {
                img.gameObject.transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.white;
            }

            count++;
        }


        // currGun is 0-based here, while Shoot takes a 1-based index. Values outside 0 to 4 leave
        // every icon dimmed.
        switch (animControl.currGun)
        {
            case 0:
                listofGuns[0].DOFade(1, 0);
                listofGuns[0].gameObject.transform.GetChild(0).GetComponent<TextMeshProUGUI>().alpha = 1f;
                break;
            case 1:
                listofGuns[1].DOFade(1, 0);
                listofGuns[1].gameObject.transform.GetChild(0).GetComponent<TextMeshProUGUI>().alpha = 1f;
                break;
            case 2:
                listofGuns[2].DOFade(1, 0);
                listofGuns[2].gameObject.transform.GetChild(0).GetComponent<TextMeshProUGUI>().alpha = 1f;
                break;
            case 3:
                listofGuns[3].DOFade(1, 0);
                listofGuns[3].gameObject.transform.GetChild(0).GetComponent<TextMeshProUGUI>().alpha = 1f;
                break;
            case 4:
                listofGuns[4].DOFade(1, 0);
                listofGuns[4].gameObject.transform.GetChild(0).GetComponent<TextMeshProUGUI>().alpha = 1f;
                break;
        }
    }

    /// <summary>
    /// indexOfGun is 1-based and must be a key of guns (1 to 6). The shot is counted and the full
    /// flag cleared before any ammo check. The raycasts run now, so the hit list is fixed at the
    /// moment of the shot for every burst and pellet.
    /// </summary>
    public void Shoot(bool facingRight, int indexOfGun)
    {
        switch (indexOfGun)
        {
            case 1:
                gunsAmmoSpent[0] += 1;
                gun1Full = false;
                break;
            case 2:
                gunsAmmoSpent[1] += 1;
                gun2Full = false;
                break;
            case 3:
                gunsAmmoSpent[2] += 1;
                gun3Full = false;
                break;
            case 4:
                gunsAmmoSpent[3] += 1;
                gun4Full = false;
                break;
            case 5:
                gunsAmmoSpent[4] += 1;
                gun5Full = false;
                break;
        }

        Vector2 dir;
        Vector3 endpos;

        // endpos keeps y at 0 here; only the shotgun branch sets its y, per pellet.
        if (facingRight)
        {
            dir = Vector2.right;
            endpos = new Vector3(transform.position.x + (guns[indexOfGun].GetRange()), 0f);
        }

        else
        {
            dir = Vector2.left;
            endpos = new Vector3(transform.position.x + ((-1 * guns[indexOfGun].GetRange())), 0f);
        }
            
        // Rays only report colliders on the Enemies layer, so a map object must be on this layer
        // for the explode fallback to reach it.
        var zombieMask = LayerMask.GetMask("Enemies");

        // Rays start 1.3 units above the player's pivot, for single shots and for every pellet.
        Vector3 rayPos = transform.position;
        rayPos.y += 1.3f;

        // Index 2 is the shotgun; every other index, melee included, goes through shootBursts.
        if (indexOfGun != 2)
        {
            RaycastHit2D[] hitinfo = Physics2D.RaycastAll(rayPos, dir, guns[indexOfGun].GetRange(), zombieMask);
            StartCoroutine(shootBursts(guns[indexOfGun].GetBurst(), facingRight, guns[indexOfGun].GetRange(), indexOfGun, guns[indexOfGun].GetDamage(), hitinfo, dir));
        }
        else
        {
            // Pellet heights start 2 below and rise by 0.5 per pellet, giving offsets -2, -1.5 and
            // so on up to 1.5 for the eight pellets.
            Vector2 pelletOffset = new Vector2(0, -2);
            Vector3 startPos = new Vector3(transform.position.x, referencePos.position.y + 0.3f, 0);
            control.audiomanager.Play(control.audiomanager.shotgun);

            // One ammo is taken per shotgun shot, not per pellet.
            PlayerPrefs.SetInt("gun" + indexOfGun.ToString() + "ammo", PlayerPrefs.GetInt("gun" + indexOfGun.ToString() + "ammo") - 1);
            for (int i = 0; i < 8; i++)
            {
                endpos.y = referencePos.position.y + 0.3f + pelletOffset.y;
                // The direction is endpos minus startPos: the range ahead on x, the pellet's
                // height on y.
                RaycastHit2D[] hitinfo = Physics2D.RaycastAll(rayPos, endpos - startPos, guns[indexOfGun].GetRange(), zombieMask);
                // Each pellet gets its own renderer and coroutine, so all eight run at the same
                // time.
                StartCoroutine(ShootShotgun(facingRight, guns[indexOfGun].GetRange(), guns[indexOfGun].GetDamage(), hitinfo, dir, pelletOffset.y, shotgunRenderers[i]));
                pelletOffset.y += 0.5f;
            }
        }
    }

    /// <summary>
    /// Draws one pellet tracer and damages at most the first three hits in array order, cutting
    /// damage to a third each time, then collapses the line. Example: damage 30 gives 30, then
    /// (int)9.99 = 9, then (int)2.997 = 2. The tracer end sits 0.6 plus ySlope above referencePos.
    /// </summary>
    IEnumerator ShootShotgun(bool facingRight, int range, int damage, RaycastHit2D[] hitinfos, Vector2 dir, float ySlope, LineRenderer lr)
    {
        int count = 0;
        if (facingRight)
        {
            int tempDamage = damage;
            lr.SetPosition(0, new Vector3(transform.position.x + 1f, referencePos.position.y + 0.3f, 0));
            lr.SetPosition(1, new Vector3(transform.position.x + range, referencePos.position.y + 0.6f + ySlope));
            foreach (RaycastHit2D hitInfo in hitinfos)
            {
                // Caps each pellet at three targets.
                if (count == 3)
                {
                    break;
                }

                if (hitInfo)
                { 
                    try
                    {
                        // hitZombie has no yield before its subtraction, so StartCoroutine applies
                        // the damage at once and the health check below sees the new value; only
                        // survivors are knocked back.
                        StartCoroutine(hitZombie(tempDamage, hitInfo.collider.gameObject.GetComponent<ZombieController>()));
                        if (hitInfo.collider.gameObject.GetComponent<ZombieController>().health > 0)
                        {
                            hitInfo.collider.gameObject.GetComponent<ZombieController>().knockBack();
                        }
                    }
                    catch
                    {
                        // Reached when anything in the zombie path throws. It then tries a
                        // MapObjectController on the collider's parent, and any failure there is
                        // ignored.
                        try
                        {
                            StartCoroutine(hitInfo.collider.gameObject.transform.parent.GetComponent<MapObjectController>().Explode());
                        }
                        catch { }
                    }
                }

                yield return new WaitForSeconds(0.02f);
                // Here the cut comes after the wait; the left branch cuts first. Both give the
                // same damage per target.
                tempDamage = (int)(tempDamage * 0.333f);
                count++;
            }
            yield return new WaitForSeconds(0.02f);
            // Hides the tracer by putting both ends on the same fixed point.
            lr.SetPosition(0, new Vector3(2f, 0.3f, 0));
            lr.SetPosition(1, new Vector3(2f, 0.3f, 0));
            yield return new WaitForSeconds(0.01f);
        }

        else
        {
            int tempDamage = damage;
            lr.SetPosition(0, new Vector3(transform.position.x - 1f, referencePos.position.y + 0.3f, 0));
            lr.SetPosition(1, new Vector3(transform.position.x - range, referencePos.position.y + 0.6f + ySlope));
            foreach (RaycastHit2D hitInfo in hitinfos)
            {
                if (count == 3)
                {
                    break;
                }

                if (hitInfo)
                {
                    
                    try
                    {
                        StartCoroutine(hitZombie(tempDamage, hitInfo.collider.gameObject.GetComponent<ZombieController>()));
                        if (hitInfo.collider.gameObject.GetComponent<ZombieController>().health > 0)
                        {
                            hitInfo.collider.gameObject.GetComponent<ZombieController>().knockBack();
                        }
                    }
                    catch
                    {
                        try
                        {
                            StartCoroutine(hitInfo.collider.gameObject.transform.parent.GetComponent<MapObjectController>().Explode());
                        }
                        catch { }
                    }
                }

                tempDamage = (int)(tempDamage * 0.333f);
                count++;
                yield return new WaitForSeconds(0.02f);
            }
            yield return new WaitForSeconds(0.01f);
            lr.SetPosition(0, new Vector3(2f, 0.3f, 0));
            lr.SetPosition(1, new Vector3(2f, 0.3f, 0));
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// Handles melee and all non-shotgun guns. bursts 0 means melee: one sound, every hit damaged
    /// with the third-per-target falloff, no ammo used. Otherwise each burst checks and spends one
    /// saved ammo, draws the tracer on lr and hits up to three targets. exploded is shared by the
    /// whole call, so at most one map object explodes per shot.
    /// </summary>
    IEnumerator shootBursts(int bursts, bool facingRight, int range, int indexofGun, int damage, RaycastHit2D[] hitinfos, Vector2 dir)
    {
        bool exploded = false;
        int count = 0;
        // If pistol gun
        if (indexofGun == 1)
        {
            control.audiomanager.Play(control.audiomanager.pistol);
        }
        // An empty hit array gives false, so melee then plays the swoosh and guns play no grunt.
        bool zombieHit = hitinfos.ToList().Any(x => x.collider.gameObject.GetComponent<ZombieController>() != null);

        // If melee
        if (bursts == 0)
        {
            if (zombieHit)
            {
                // Next(0, 4) yields 0 to 3. Values 1 to 3 pick axe1 to axe3 and 0 falls through to
                // axe4, so each sound has one chance in four.
                int axeSound = rnd.Next(0, 4);
                if (axeSound == 1)
                {
                    control.audiomanager.Play(control.audiomanager.axe1);
                }
                else if (axeSound == 2)
                {
                    control.audiomanager.Play(control.audiomanager.axe2);
                }
                else if (axeSound == 3)
                {
                    control.audiomanager.Play(control.audiomanager.axe3);
                }
                else
                {
                    control.audiomanager.Play(control.audiomanager.axe4);
                }
            }
            else
            {
                control.audiomanager.Play(control.audiomanager.Swoosh);
            }
            int tempDamage = damage;
            // Unlike the gun paths, melee has no three-target cap and no delay between targets.
            foreach (RaycastHit2D hitInfo in hitinfos)
            {

                if (hitInfo)
                {   
                    try
                    {
                        StartCoroutine(hitZombie(tempDamage, hitInfo.collider.gameObject.GetComponent<ZombieController>()));
                        if (hitInfo.collider.gameObject.GetComponent<ZombieController>().health > 0)
                        {
                            hitInfo.collider.gameObject.GetComponent<ZombieController>().knockBack();
                        }
                        
                    }
                    catch
                    {
                        // exploded stops a second map object from exploding in the same call; a
                        // zombie hit does not set it.
                        if (!exploded)
                        {
                            try
                            {
                                StartCoroutine(hitInfo.collider.gameObject.transform.parent.gameObject.GetComponent<MapObjectController>().Explode());
                                exploded = true;

                            }
                            catch
                            {
                            }
                        }
                    }
                }
                tempDamage = (int)(tempDamage * 0.333f);
            }
            // Ends the coroutine so melee never reaches the burst loops.
            yield break;
        }

        // If other guns
        if (facingRight)
        {
            // Each burst repeats the whole sequence. Every Gun built in Start has burst 1 except
            // melee, so this loop runs once.
            for (int i = 0; i < bursts; i++)
            {
                // count is reset for each burst, so every burst gets its own three-target cap.
                count = 0;
                if (zombieHit)
                {
                    int gruntSound = rnd.Next(0, 4);
                    if (gruntSound == 1)
                    {
                        control.audiomanager.Play(control.audiomanager.zombieGrunt1);
                    }
                    else if (gruntSound == 2)
                    {
                        control.audiomanager.Play(control.audiomanager.zombieGrunt2);
                    }
                    else if (gruntSound == 3)
                    {
                        control.audiomanager.Play(control.audiomanager.zombieGrunt3);
                    }
                    else
                    {
                        control.audiomanager.Play(control.audiomanager.zombieGrunt4);
                    }
                }
                int tempDamage = damage;
                // Zero saved ammo ends the whole coroutine, skipping any remaining bursts, this
                // burst's tracer and the shot sound.
                if (PlayerPrefs.GetInt("gun" + indexofGun.ToString() + "ammo") == 0)
                {
                    
                    yield break;
                }
                PlayerPrefs.SetInt("gun" + indexofGun.ToString() + "ammo", PlayerPrefs.GetInt("gun" + indexofGun.ToString() + "ammo") - 1);

                // The pistol tracer sits 0.6 above referencePos; other guns use 0.3.
                if (indexofGun == 1)
                {

                    lr.SetPosition(0, new Vector3(transform.position.x + 1f, referencePos.position.y + 0.6f, 0));
                    lr.SetPosition(1, new Vector3(transform.position.x + range, referencePos.position.y + 0.6f, 0));
                }
                else
                {
                    lr.SetPosition(0, new Vector3(transform.position.x + 1f, referencePos.position.y + 0.3f, 0));
                    lr.SetPosition(1, new Vector3(transform.position.x + range, referencePos.position.y + 0.3f, 0));
                }
                foreach (RaycastHit2D hitInfo in hitinfos)
                {

                    if (count == 3)
                    {
                        break;
                    }

                    if (hitInfo)
                    {
                        
                        try
                        {
                            StartCoroutine(hitZombie(tempDamage, hitInfo.collider.gameObject.GetComponent<ZombieController>()));
                            if (hitInfo.collider.gameObject.GetComponent<ZombieController>().health > 0)
                            {
                                hitInfo.collider.gameObject.GetComponent<ZombieController>().knockBack();
                            }
                        }
                        catch
                        {
                            if (!exploded)
                            {
                                try
                                {
                                    StartCoroutine(hitInfo.collider.gameObject.transform.parent.GetComponent<MapObjectController>().Explode());
                                    exploded = true;
                                }
                                catch { }
                            }
                        }
                    }
                    count++;
                    tempDamage = (int)(tempDamage * 0.333f);
                    
                    // 0.02 seconds pass between targets, so the third target is damaged about 0.04
                    // seconds after the first.
                    yield return new WaitForSeconds(0.02f);
                }
                yield return new WaitForSeconds(0.01f);

                // Guns 3 and 4 share the rifleAuto sound; the pistol's sound was played once
                // before the loop.
                if (indexofGun == 3)
                {
                    control.audiomanager.Play(control.audiomanager.rifleAuto);
                }
                else if (indexofGun == 4)
                {
                    control.audiomanager.Play(control.audiomanager.rifleAuto);
                }
                else if (indexofGun == 5)
                {
                    control.audiomanager.Play(control.audiomanager.minigun);
                }
                lr.SetPosition(0, new Vector3(2f, 0.3f, 0));
                lr.SetPosition(1, new Vector3(2f, 0.3f, 0));
                yield return new WaitForSeconds(0.01f);
            }
        }

        else
        {
            // Mirrors the right-facing loop, with the x offsets subtracted.
            for (int i = 0; i < bursts; i++)
            {
                count = 0;
                if (zombieHit)
                {
                    int gruntSound = rnd.Next(0, 4);
                    if (gruntSound == 1)
                    {
                        control.audiomanager.Play(control.audiomanager.zombieGrunt1);
                    }
                    else if (gruntSound == 2)
                    {
                        control.audiomanager.Play(control.audiomanager.zombieGrunt2);
                    }
                    else if (gruntSound == 3)
                    {
                        control.audiomanager.Play(control.audiomanager.zombieGrunt3);
                    }
                    else
                    {
                        control.audiomanager.Play(control.audiomanager.zombieGrunt4);
                    }
                }
                int tempDamage = damage;
                if (PlayerPrefs.GetInt("gun" + indexofGun.ToString() + "ammo") == 0)
                {
                    
                    yield break;
                }
                PlayerPrefs.SetInt("gun" + indexofGun.ToString() + "ammo", PlayerPrefs.GetInt("gun" + indexofGun.ToString() + "ammo") - 1);

                if (indexofGun == 1)
                {
                    lr.SetPosition(0, new Vector3(transform.position.x - 1f, referencePos.position.y + 0.6f, 0));
                    lr.SetPosition(1, new Vector3(transform.position.x - range, referencePos.position.y + 0.6f, 0));
                }
                else
                {
                    lr.SetPosition(0, new Vector3(transform.position.x - 1f, referencePos.position.y + 0.3f, 0));
                    lr.SetPosition(1, new Vector3(transform.position.x - range, referencePos.position.y + 0.3f, 0));
                }
                

                foreach (RaycastHit2D hitInfo in hitinfos)
                {

                    if (count == 3)
                    {
                        break;
                    }

                    if (hitInfo)
                    {
                        try
                        {
                            StartCoroutine(hitZombie(tempDamage, hitInfo.collider.gameObject.GetComponent<ZombieController>()));
                            if (hitInfo.collider.gameObject.GetComponent<ZombieController>().health > 0)
                            {
                                hitInfo.collider.gameObject.GetComponent<ZombieController>().knockBack();
                            }
                        }
                        catch
                        {
                            if (!exploded)
                            {
                                try
                                {
                                    StartCoroutine(hitInfo.collider.gameObject.transform.parent.GetComponent<MapObjectController>().Explode());
                                    exploded = true;
                                }
                                catch { }
                            }
                        }
                    }
                    count++;
                    // Left-facing bullets, like right-facing ones, keep a third per target.
                    tempDamage = (int)(tempDamage * 0.333f);
                    yield return new WaitForSeconds(0.02f);
                }
                yield return new WaitForSeconds(0.01f);
                if (indexofGun == 3)
                {
                    control.audiomanager.Play(control.audiomanager.rifleAuto);
                }
                else if (indexofGun == 4)
                {
                    control.audiomanager.Play(control.audiomanager.rifleAuto);
                }
                else if (indexofGun == 5)
                {
                    control.audiomanager.Play(control.audiomanager.minigun);
                }
                lr.SetPosition(0, new Vector3(2f, 0.3f, 0));
                lr.SetPosition(1, new Vector3(2f, 0.3f, 0));
                yield return new WaitForSeconds(0.01f);
            }
        }
    }

    /// <summary>
    /// Returns at once for a null zombie; otherwise it lowers health with no clamp, so health can
    /// go negative.
    /// </summary>
    IEnumerator hitZombie(int damage, ZombieController zombie)
    {
        if (zombie == null)
        {
            yield break;
        }
        zombie.health -= damage;
    }
}

/// <summary>
/// Holds one weapon's stats, fixed at construction and read through the getters.
/// </summary>
class Gun
{
    int Range;
    int Burst; // 5 is shoot 5 bullets
    int Damage;

    /// <summary>
    /// Parameter order is range, damage, burst, unlike the field order, so callers pass damage
    /// second.
    /// </summary>
    public Gun(int range, int damage, int burst)
    {
        this.Range = range;
        this.Burst = burst;
        this.Damage = damage;
    }

    public int GetRange()
    {
        return this.Range;
    }

    public int GetBurst()
    {
        return this.Burst;
    }

    public int GetDamage()
    {
        return this.Damage;
    }
}
