/*
 * Drives a breakable map object: crates (types 1–3) open once and scatter pickups, metal barrels
 * (type 4) lose 30 health per hit and break at zero, and dynamite (type 0) loses 40 per hit and on
 * its third hit damages every listed zombie and the player. Awake sets starting health and, for
 * type 4 or Barrel-tagged objects, spawns a health bar parked off screen. Each Explode call is one
 * hit; it sets firstHit, after which Update keeps the bar above the object and sets its front
 * fill. healthBarAnim runs alongside and drains a lagging back fill toward the current health.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MapObjectController : MonoBehaviour, ObjectSort
{
    SpriteRenderer rend;
    /// <summary>
    /// Targets of the dynamite blast; membership in this list alone decides who is hit, using
    /// whatever it holds when the explosion happens.
    /// </summary>
    public List<ZombieController> zombies = new List<ZombieController>();
    System.Random rnd = new System.Random();
    public int objectType; //0 - dynamite, 1-medkit, 2-ammo, 3-coin, 4 - metal barrel
    public GameObject gun1ammo, gun2ammo, gun3ammo, gun4ammo, gun5ammo;
    public GameObject coin, medkit;
    /// <summary>
    /// Set on the first Explode call; for crates and exploded dynamite it makes later calls return
    /// at once.
    /// </summary>
    bool wasShot;
    public GameObject healtBar, canvas;
    /// <summary>
    /// Stays false until the first damaging hit, so the health bar stays parked off screen until
    /// then.
    /// </summary>
    bool firstHit;
    /// <summary>
    /// 100 by default, 400 for type 4, 100 for Barrel-tagged objects; Explode lowers it by 30 for
    /// barrels and 40 for dynamite.
    /// </summary>
    public int health;
    Image healthBarControl;
    GameController control;
    /// <summary>
    /// Receives 250 damage from a dynamite explosion when set.
    /// </summary>
    public PlayerMovement player;


    private void Awake()
    {
        canvas = GameObject.Find("HealthBars");
        health = 100;
        control = GameObject.Find("GM").GetComponent<GameController>();
        rend = gameObject.GetComponent<SpriteRenderer>();
        if (objectType == 4)
        {
            healtBar = Instantiate(healtBar, canvas.transform);
            // Parks the bar far off screen; Update moves it over the object only after firstHit.
            healtBar.transform.position = new Vector3(10000, 10000);
            // Front fill Image, two levels down in the bar prefab; its parent Image is the lagging
            // fill driven by healthBarAnim.
            healthBarControl = healtBar.transform.GetChild(0).GetChild(0).GetComponent<Image>();
            health = 400;
        }

        if (gameObject.tag == "Barrel")
        {
            Debug.Log("ASDSAD");
            healtBar = Instantiate(healtBar, canvas.transform);

            healtBar.transform.position = new Vector3(10000, 10000);
            healthBarControl = healtBar.transform.GetChild(0).GetChild(0).GetComponent<Image>();
            health = 100;
        }

        if (gameObject.tag == "Barrel" || objectType == 4)
            StartCoroutine(healthBarAnim());

    }

    /// <summary>
    /// Animates the back fill: max is the health at start, and currHealth steps down 3 every tick
    /// while it is above health, so the fill trails each hit. Example: a 400 barrel hit to 370
    /// drains 400, 397 … 370 over ten ticks, fill 1 to 0.925; dynamite hit from 100 to 60 stops at
    /// 58, since steps of 3 can overshoot by up to 2. The loop ends once the bar is destroyed and
    /// healthBarControl compares equal to null.
    /// </summary>
    IEnumerator healthBarAnim()
    {
        float max = health;
        float currHealth = health;
        while (true)
        {
            if (healthBarControl == null)
            {
                yield break;
            }

            healthBarControl.transform.parent.GetComponent<Image>().fillAmount = currHealth / max;
            if (health < currHealth)
            {
                currHealth -= 3;
            }
                yield return new WaitForSeconds(0.01f);
        }
    }

    //Zmiana warstwy, do której zalicza obiekt
    public int GetSortingLayer()
    {
        return rend.sortingOrder;
    }

    void Update()
    {
        if (firstHit)
        {
            if (healtBar != null)
            {
                if (gameObject.tag == "Barrel")
                {
                    // Bar offset above the pivot: 1.7 units for Barrel-tagged objects, 3.8 for the
                    // rest.
                    healtBar.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 1.7f);
                }
                else
                {
                    healtBar.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 3.8f);
                }

                // The front fill jumps straight to the new ratio, with 100 as full for type 0 and
                // 400 for everything else, while healthBarAnim's back fill catches up.
                if (objectType == 0)
                {
                    healthBarControl.fillAmount = health / 100f;
                }
                else
                {
                    healthBarControl.fillAmount = health / 400f;
                }
            }
        }
    }

    //Zmiana warstwy, do której zalicza obiekt
    public void SetSortingLayer(int layer)
    {
        rend.sortingOrder = layer;
    }

    //Wybuch/otwarcie obiektu
    public IEnumerator Explode()
    {
        // Crates ignore repeat hits, and dynamite once it has exploded; barrels take damage on
        // every call.
        if (wasShot && objectType != 4 && (objectType != 0 || health <= 0))
        {
            yield break;
        }

        wasShot = true;
        // Crates start their opening animation and fade out over 0.4 s; barrels and dynamite keep
        // their sprite until they break.
        if (objectType != 4 && objectType != 0)
        {
            gameObject.GetComponent<Animator>().enabled = true;
            gameObject.GetComponent<SpriteRenderer>().DOFade(0, 0.4f);
        }

        // The upper bound of Random.Next is exclusive, so each offset is -2, -1 or 0 and drops
        // slide down and left of the object or stay put; new offsets are drawn after every spawn.
        float x = rnd.Next(-2, 1), y = rnd.Next(-2, 1);

        GameObject go;
        // Crates and barrels play the opening sound and wait 0.2 s before spawning; dynamite goes
        // straight on.
        if (objectType != 0)
        {
            control.audiomanager.Play(control.audiomanager.crate_open);
            yield return new WaitForSeconds(0.2f);
        }

        switch (objectType)
        {
            case 1:
                go = Instantiate(medkit, gameObject.transform.parent);
                go.transform.position = gameObject.transform.position;
                go.transform.DOMove(go.transform.position + new Vector3(x, y), 0.5f);
                x = rnd.Next(-2, 1);
                y = rnd.Next(-2, 1);
                break;

            case 2:
                // Each pass offers a drop for every owned gun (PlayerPrefs gunN == 1) at one
                // chance in four (Next(0, 4) returning 3), and passes repeat until at least four
                // drops exist; a pass can overshoot, so four to eight appear.
                int i = 0;
                while (i <= 3)
                {
                    if (PlayerPrefs.GetInt("gun1") == 1 && rnd.Next(0, 4) == 3)
                    {
                        go = Instantiate(gun1ammo, gameObject.transform.parent);
                        go.transform.position = gameObject.transform.position;
                        go.transform.DOMove(go.transform.position + new Vector3(x, y), 0.5f);
                        x = rnd.Next(-2, 1);
                        y = rnd.Next(-2, 1);
                        i++;
                    }

                    if (PlayerPrefs.GetInt("gun2") == 1 && rnd.Next(0, 4) == 3)
                    {
                        go = Instantiate(gun2ammo, gameObject.transform.parent);
                        go.transform.position = gameObject.transform.position;
                        go.transform.DOMove(go.transform.position + new Vector3(x, y), 0.5f);
                        x = rnd.Next(-2, 1);
                        y = rnd.Next(-2, 1);
                        i++;
                    }

                    if (PlayerPrefs.GetInt("gun3") == 1 && rnd.Next(0, 4) == 3)
                    {
                        go = Instantiate(gun3ammo, gameObject.transform.parent);
                        go.transform.position = gameObject.transform.position;
                        go.transform.DOMove(go.transform.position + new Vector3(x, y), 0.5f);
                        x = rnd.Next(-2, 1);
                        y = rnd.Next(-2, 1);
                        i++;
                    }

                    if (PlayerPrefs.GetInt("gun4") == 1 && rnd.Next(0, 4) == 3)
                    {
                        go = Instantiate(gun4ammo, gameObject.transform.parent);
                        go.transform.position = gameObject.transform.position;
                        go.transform.DOMove(go.transform.position + new Vector3(x, y), 0.5f);
                        x = rnd.Next(-2, 1);
                        y = rnd.Next(-2, 1);
                        i++;
                    }

                    if (PlayerPrefs.GetInt("gun5") == 1 && rnd.Next(0, 4) == 3)
                    {
                        go = Instantiate(gun5ammo, gameObject.transform.parent);
                        go.transform.position = gameObject.transform.position;
                        go.transform.DOMove(go.transform.position + new Vector3(x, y), 0.5f);
                        x = rnd.Next(-2, 1);
                        y = rnd.Next(-2, 1);
                        i++;
                    }


                }
                break;
            case 3:
                // Always three coins.
                for (i = 0; i < 3; i++)//coin
                {

                    go = Instantiate(coin, gameObject.transform.parent);
                    go.transform.position = gameObject.transform.position;
                    go.transform.DOMove(go.transform.position + new Vector3(x, y), 0.5f);
                    x = rnd.Next(-2, 1);
                    y = rnd.Next(-2, 1);
                }
                break;

            case 4:
                firstHit = true;
                // At 400 health and 30 per hit, 10 remain after 13 hits and the 14th brings it to
                // -20, starting the break animation and removing the bar.
                health -= 30;
                if (health <= 0)
                {
                    gameObject.GetComponent<Animator>().enabled = true;
                    Destroy(healtBar);

                }
                break;
        }

        if (objectType != 0)
            yield return new WaitForSeconds(0.08f);
        else
        {
            firstHit = true;
            // hitSelf subtracts before its first yield, so the 40 damage is already applied when
            // the next line checks health: 100, 60, 20, then -20 on the third hit.
            StartCoroutine(hitSelf(40)); 
            // Only a hit that empties health goes on to the blast; earlier hits end here and leave
            // the dynamite active and hittable again.
            if (health <= 0)
            {
                gameObject.GetComponent<Animator>().enabled = true;
                Destroy(healtBar);

            }
            else
                yield break;

            StartCoroutine(control.ScrenShake());
            control.audiomanager.Play(control.audiomanager.explosion3);

            // Each listed zombie plays its hit animation once, is flagged gotShot and loses 250
            // health.
            foreach (var z in zombies)
            {
                z.armatureComponent.animation.Play("hit", 1);
                z.gotShot = true;
                StartCoroutine(hitZ(250, z));

            }
            if (player != null)
            {
                StartCoroutine(hitP(250, player));
            }

            // Keeps the object alive 0.7 s while the explosion animation plays before it is
            // deactivated below.
            yield return new WaitForSeconds(0.7f);

        }

        // Barrels are deactivated only at zero health; crates and exploded dynamite are
        // deactivated on every path that reaches here.
        if(health <= 0)
        gameObject.SetActive(false);


        if (objectType != 4)
            gameObject.SetActive(false);
    }

    /// <summary>
    /// The damage helpers run as coroutines but subtract before yielding, so StartCoroutine applies
    /// the damage immediately.
    /// </summary>
    IEnumerator hitP(int dmg, PlayerMovement play)
    {
        play.health -= dmg;
        yield break;
    }

    IEnumerator hitZ(int dmg, ZombieController zombie)
    {
        zombie.health -= dmg;
        yield break;
    }

    IEnumerator hitSelf(int dmg)
    {
        health -= dmg;
        yield break;
    }
}
