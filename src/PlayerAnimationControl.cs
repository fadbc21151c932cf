/*
 * Plays the player's DragonBones animations and runs gunfire, knife hits and grenade throws from
 * the keys Q, F, Space and G or from the public ShootCurrGun, KnifeHit, ChargeNade and
 * StopShooting methods. Start builds a six-slot list of owned guns from PlayerPrefs, and currGun
 * indexes it to form animation names such as state_gunN. The shooting and throwingNade flags act
 * as shared gates: while either is set, Update stops driving the movement animation and blocks
 * most new actions. Shoot and jumpBack clear them when done. A throw runs chargeNade, which grows
 * the distance A while charging, then jumpBack and throwNade in parallel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DragonBones;
using UnityEngine;

public class PlayerAnimationControl : MonoBehaviour
{
    UnityArmatureComponent armatureComponent;
    PlayerMovement pMovement;
    PlayerShooting pShoot;
    /// <summary>
    /// Index i holds "gun(i+1)" when that gun is owned, otherwise "nogun"; Start always fills six
    /// entries.
    /// </summary>
    List<string> currGunList = new List<string>();
    [NonSerialized]
    public int currGun;
    String animationToPlay;
    public GameObject grenade, markerObejct;
    /// <summary>
    /// Signed horizontal throw distance from the player to the marker, negative when facing left;
    /// throwNade divides it by 3 per bounce, and each new charge resets it to ±1.
    /// </summary>
    public double A = 1;
    public ArmatureData char1, char2, char3, char4, char5;
    /// <summary>
    /// Cleared when a charge starts and set again only when the grenade explodes, on top of
    /// control.grenadeReady.
    /// </summary>
    bool nextNadeReady = true;
    /// <summary>
    /// Read by the burst loop in Shoot; StopShooting sets it and Shoot clears it when a shot ends.
    /// </summary>
    bool stopShooting;
    GameController control;
    // Start is called before the first frame update
    void Start()
    {
        control = GameObject.Find("GM").GetComponent<GameController>();
        pShoot = gameObject.GetComponent<PlayerShooting>();
        pMovement = gameObject.GetComponent<PlayerMovement>();
        armatureComponent = GetComponent<UnityArmatureComponent>();

        for (int i = 1; i <= 6; i++)
        {
            if (PlayerPrefs.GetInt("gun" + i.ToString()) == 1)
            {
                currGunList.Add("gun" + i.ToString());
            }
            else
            {
                currGunList.Add("nogun");
            }

        }
    }


    /// <summary>
    /// Sets the slot directly without skipping "nogun"; ignored while a shot or throw runs, though
    /// the index is logged either way.
    /// </summary>
    public void CycleWeapon(int indexOfGun)
    {
        if (!shooting && !throwingNade)
        {
            control.audiomanager.Play(control.audiomanager.weaponSwitch);
            currGun = indexOfGun;
        }

        Debug.Log(currGun);
    }

    /// <summary>
    /// Clears stopShooting first so a burst started here is not cut short by an earlier
    /// StopShooting call.
    /// </summary>
    public void ShootCurrGun()
    {
        if (throwingNade)
        {
            return;
        }
        stopShooting = false;
        shooting = true;
        StartCoroutine(Shoot(currGunList[currGun] + "_shot"));
    }

    public void KnifeHit()
    {
        if (shooting || throwingNade)
            return;

        shooting = true;
        StartCoroutine(Shoot("knife_hit1"));
    }

    /// <summary>
    /// Starts a charge that does not depend on holding G: isNadeCharging keeps chargeNade looping
    /// until StopNadeCharging clears it. The pose is forced to standing and its looped animation
    /// played before the throw begins.
    /// </summary>
    public void ChargeNade()
    {
        if (shooting || throwingNade )
            return;
        if (nextNadeReady && control.grenadeReady)
        {
            pMovement.state = "standing";
            armatureComponent.animation.Play(pMovement.GetState() + "_" + currGunList[currGun], -1);
            StartCoroutine(control.nadeCDScript.Cooldown());
            nextNadeReady = false;
            if (pMovement.facingRight == false)
                A = -1.0f;
            else
                A = 1.0f;
            isNadeCharging = true;

            StartCoroutine(chargeNade());

            markerObejct.SetActive(true);

            throwingNade = true;
        }
    }

    /// <summary>
    /// Waits out any pause before ending the charge, so a release during a pause throws only once
    /// play resumes.
    /// </summary>
    public IEnumerator StopNadeCharging()
    {
        while (control.gamePaused)
        {
            yield return new WaitForSeconds(0.01f);
        }

        isNadeCharging = false;
    }

    /// <summary>
    /// Busy gates: shooting is cleared at the end of Shoot, throwingNade at the end of jumpBack.
    /// </summary>
    public bool shooting, throwingNade;
    bool isNadeCharging;
    bool paused;
    
    // Update is called once per frame
    void Update()
    {
        // While paused or ended the armature is stopped and paused records it, so the resume call
        // below runs once, on the first frame after.
        if (control.gamePaused || control.gameEnded)
        {
            armatureComponent.animation.Stop();
            paused = true;
            return;
        }

        if (paused)
        {
            paused = false;
            armatureComponent.animation.Play(null, -1);
        }
        if (!shooting && pMovement.health > 0 && !throwingNade)
        {
            animationToPlay = pMovement.GetState() + "_" + currGunList[currGun];
            // Only replays the looped animation when its name changes; otherwise it would restart
            // from its first frame every frame.
            if (armatureComponent.animation.lastAnimationName != animationToPlay)
            {
                armatureComponent.animation.Play(animationToPlay, -1);
            }
        }

        // Skips every "nogun" slot, wrapping to the first gun. Not while a shot or burst runs.
        if (Input.GetKeyDown(KeyCode.Q) && !shooting)
        {
            // Example with slots [gun1, nogun, gun3, nogun, nogun, gun6]: from 2, Q steps through
            // 3 and 4 and settles on 5; from the last slot it goes straight to 0.
            if (currGun < currGunList.Count - 1)
            {
                currGun++;
                while (currGunList[currGun] == "nogun")
                {
                    if (currGun < currGunList.Count -1)
                    {
                        currGun++;
                    }
                    else
                    {
                        currGun = 0;
                    }
                }
            }

            else
            {
                currGun = 0;
            }
            Debug.Log(currGun);
        }
        if (Input.GetKeyDown(KeyCode.F) && !shooting  && !throwingNade)
        {

            shooting = true;
            StartCoroutine(Shoot(currGunList[currGun] + "_shot"));

        }

        if (Input.GetKeyDown(KeyCode.Space) && !shooting  && !throwingNade)
        {

            shooting = true;
            StartCoroutine(Shoot("knife_hit1"));

        }


        // Keyboard version of ChargeNade: here the charge lasts only while G is held, since
        // isNadeCharging is not set.
        if (Input.GetKeyDown(KeyCode.G) && !shooting  && !throwingNade)
        {
            if (nextNadeReady && control.grenadeReady)
            {
                StartCoroutine(control.nadeCDScript.Cooldown());
                nextNadeReady = false;
                if (pMovement.facingRight == false)
                    A = -1.0f;
                else
                    A = 1.0f;

                StartCoroutine(chargeNade());

                markerObejct.SetActive(true);

                throwingNade = true;


            }

        }
    }

    /// <summary>
    /// Grows A by 0.08 per tick away from the player until it passes 6.5 in magnitude: from 1 it
    /// takes 69 ticks to reach about 6.52. Each tick waits at least 0.01 s, so it advances about
    /// once per frame, and the marker follows A; paused ticks change nothing. Once the key is up
    /// and no touch charge runs, the throw sound plays, jumpBack and throwNade start together and
    /// the marker is hidden.
    /// </summary>
    IEnumerator chargeNade()
    {
        while (Input.GetKey(KeyCode.G) || isNadeCharging)
        {
            if (control.gamePaused)
            {
                yield return new WaitForSeconds(0.01f);
                continue;
            }

            if (pMovement.facingRight == false)
            {
                if (A >= -6.5)
                    A -= 0.08f;

            }
            else
            {
                if (A <= 6.5)
                    A += 0.08f;

            }
                yield return new WaitForSeconds(0.01f);
            renderImpactZone(A);

            throwingNade = true;
        }

        control.audiomanager.Play(control.audiomanager.granadeThrow);
        StartCoroutine(jumpBack());

        StartCoroutine(throwNade());

        markerObejct.SetActive(false);
    }

    /// <summary>
    /// Plays jump_back once and moves 0.05 per tick against the facing direction until it
    /// completes; at a movement constraint the world shifts the other way instead, and nothing
    /// moves at the map end. Clearing throwingNade here, not in throwNade, gives control back while
    /// the grenade is still in flight.
    /// </summary>
    IEnumerator jumpBack()
    {
        armatureComponent.animation.Reset();
        armatureComponent.animation.Play("jump_back", 1);

        while (!armatureComponent.animation.isCompleted)
        {
            if (control.gamePaused)
            {
                yield return new WaitForSeconds(0.01f);
                continue;
            }

            if (pMovement.facingRight == false)
            {
                if (!pMovement.rightConstraint) { gameObject.transform.position = new Vector3(gameObject.transform.position.x + 0.05f, gameObject.transform.position.y); }
                else if (!pMovement.endOfMapRight) { pMovement.world.transform.position = new Vector2(pMovement.world.transform.position.x - 0.05f, pMovement.world.transform.position.y); }
            }
            else
            {
                if (!pMovement.leftConstraint) { gameObject.transform.position = new Vector3(gameObject.transform.position.x - 0.05f, gameObject.transform.position.y); }
                else if (!pMovement.endOfMapLeft) { pMovement.world.transform.position = new Vector2(pMovement.world.transform.position.x + 0.05f, pMovement.world.transform.position.y); }
            }

            yield return new WaitForSeconds(0.01f);
        }

        throwingNade = false;
    }

    /// <summary>
    /// Horizontal centre of the current arc, updated for each bounce.
    /// </summary>
    public float x;
    /// <summary>
    /// Moves the grenade along three half-ellipse arcs: x = centre + a·cos α, y = start height +
    /// b·sin α. With a = |A|/2 and the centre midway between player and marker, the first arc runs
    /// from player to marker. Example facing right, player x 0, A = 4: centre 2, a 2, b 4; α = π
    /// gives x 0, π/2 gives x 2 at height +4, 0 gives x 4, in about 63 steps of 0.05. Each bounce
    /// then divides b by 4 and A and a by 3 and doubles the step, and the new centre go.x + A/2
    /// starts each arc where the last ended.
    /// </summary>
    IEnumerator throwNade()
    {
        float C = (gameObject.transform.position.x + markerObejct.transform.position.x) / 2;
        // Parented to the world so it scrolls with the level while in flight.
        var go = Instantiate(grenade, pMovement.world.transform);

        double alphaStart, alphaEnd;
        // Facing right sweeps α from π down to 0, left to right; facing left sweeps 0 up to π with
        // A negative, so the arc runs right to left.
        if (pMovement.facingRight == true)
        {
            alphaStart = Math.PI;
            alphaEnd = 0;
        }
        else
        {
            alphaStart = 0;
            alphaEnd = Math.PI;
        }

        float a = Math.Abs((float)A / 2);
        float b = 4;

        x = C;
        float y = gameObject.transform.position.y;
        float deltaAlpha = 0.05f;

        if (pMovement.facingRight == true)
        {
            for (int k = 0; k < 3; k++)
            {
                for (; alphaStart >= alphaEnd;)
                {
                    if (control.gamePaused)
                    {
                        yield return new WaitForSeconds(0.01f);
                        continue;
                    }

                    float cx = x + a * Mathf.Cos((float)alphaStart);
                    float cy = y + b * Mathf.Sin((float)alphaStart);

                    go.transform.position = new Vector3(cx, cy, 0);
                    alphaStart -= deltaAlpha;
                    yield return new WaitForSeconds(0.001f);
                    // Spins the grenade 7 degrees per step, clockwise when thrown right.
                    go.transform.rotation = Quaternion.Euler(0, 0,
           go.transform.rotation.eulerAngles.z - 7);
                }

                b /= 4;
                A /= 3;
                C = (go.transform.position.x + (go.transform.position.x + (float)A)) / 2;
                a /= 3;
                x = C;

                deltaAlpha *= 2;

                alphaStart = Math.PI;
                alphaEnd = 0;

                control.audiomanager.Play(control.audiomanager.granadeFall);
            }
        }
        else
        {
            for (int k = 0; k < 3; k++)
            {
                for (; alphaStart <= alphaEnd;)
                {
                    if (control.gamePaused)
                    {
                        yield return new WaitForSeconds(0.01f);
                        continue;
                    }

                    float cx = x + a * Mathf.Cos((float)alphaStart);
                    float cy = y + b * Mathf.Sin((float)alphaStart);

                    go.transform.position = new Vector3(cx, cy, 0);
                    alphaStart += deltaAlpha;
                    yield return new WaitForSeconds(0.001f);
                    go.transform.rotation = Quaternion.Euler(0, 0,
        go.transform.rotation.eulerAngles.z + 7);
                }

                b /= 4;
                A /= 3;
                C = (go.transform.position.x + (go.transform.position.x + (float)A)) / 2;
                a /= 3;
                x = C;

                deltaAlpha *= 2;

                alphaStart = 0;
                alphaEnd = Math.PI;

                control.audiomanager.Play(control.audiomanager.granadeFall);
            }
        }


        // After the last bounce the grenade is levelled, its Animator enabled and its
        // GrenadeScript explosion started on its own component, the next grenade is allowed and
        // the marker is moved off screen.
        yield return new WaitForSeconds(0.3f);

        control.audiomanager.Play(control.audiomanager.explosion2);
        go.transform.rotation = Quaternion.Euler(0, 0,
        0);
        go.GetComponent<Animator>().enabled = true;
        go.GetComponent<GrenadeScript>().StartCoroutine(go.GetComponent<GrenadeScript>().Explode());
        nextNadeReady = true;
        markerObejct.transform.position = new Vector3(1000, 1000, 0);

    }
    /// <summary>
    /// Places the marker A units from the player at the player's height, to the left when A is
    /// negative.
    /// </summary>
    void renderImpactZone(double A)
    {
        if (pMovement.facingRight == false)
            markerObejct.transform.position = new Vector3(gameObject.transform.position.x + (float)A, gameObject.transform.position.y, 0);
        else
            markerObejct.transform.position = new Vector3(gameObject.transform.position.x + (float)A, gameObject.transform.position.y, 0);
    }

    /// <summary>
    /// Only slots 2 and 4 fire in bursts, so only they use the stop flag.
    /// </summary>
    public void StopShooting()
    {
        if (currGun == 2 || currGun == 4)
            stopShooting = true;
    }

    /// <summary>
    /// Knife hits call pShoot.Shoot with 6 and hold the busy flag 0.35 s. Slots 2 and 4 loop their
    /// animation and fire until ammo runs out or StopShooting is called; other slots fire once per
    /// call if they have ammo and wait for the one-shot animation. Both gun paths then switch away
    /// from an empty gun, and shooting and stopShooting are cleared on every exit.
    /// </summary>
    IEnumerator Shoot(string animName)
    {
        if (animName == "knife_hit1")
        {
            shooting = true;

            pShoot.Shoot(pMovement.facingRight, 6);

            armatureComponent.animation.Reset();
            armatureComponent.animation.Play(animName, 1);

            yield return new WaitForSeconds(0.35f);
        }
        else
        {
            if (currGun == 2 || currGun == 4)
            {
                int shotsFired = 0;
                armatureComponent.animation.Reset();
                armatureComponent.animation.Play(animName, -1);
                // Slot 4 starts at 0.22 s between shots and speeds up by 0.02 while the interval
                // is at least 0.09: 0.22, 0.20 … 0.10, then about 0.08 for the rest of the burst.
                float shootingRate = 0.22f;

                while (PlayerPrefs.GetInt("gun" + (currGun + 1) + "ammo") > 0 && !stopShooting)
                {
                    pShoot.Shoot(pMovement.facingRight, currGun + 1);

                    switch (currGun)
                    {

                        case 0:
                            yield return new WaitForSeconds(0.4f);
                            break;
                        case 1:

                            yield return new WaitForSeconds(0.9f);
                            break;
                        case 2:

                            yield return new WaitForSeconds(0.1f);
                            // Shakes on shots 0, 3, 6 … for slot 2 and 0, 4, 8 … for slot 4,
                            // skipped while an earlier shake is still running.
                            if (shotsFired % 3 == 0 && control.screnShakeCor == null)
                            {
                                control.screnShakeCor = StartCoroutine(control.ScrenShake());
                            }
                            break;
                        case 3:
                            yield return new WaitForSeconds(0.5f);
                            break;
                        case 4:
                            yield return new WaitForSeconds(shootingRate);
                            if (shootingRate >= 0.09f)
                            {
                                shootingRate -= 0.02f;
                            }
                            if (shotsFired % 4 == 0 && control.screnShakeCor == null)
                            {
                                control.screnShakeCor = StartCoroutine(control.ScrenShake());
                            }
                            break;
                    }
                    shotsFired++;
                }

                // On an empty gun, steps through slots from the next one, wrapping after 5;
                // unowned slots undo the counter so only owned slots count toward numOfGuns, and
                // the first owned slot with ammo is kept. Example: from 2, with slots 3 and 4
                // unowned and 5 owned with ammo, it stops on 5.
                if (PlayerPrefs.GetInt("gun" + (currGun + 1) + "ammo") <= 0)
                {
                    for (int i = 0; i < pShoot.numOfGuns; i++)
                    {
                        currGun++;
                        if (currGun > 5)
                        {
                            currGun = 0;

                        }
                        if (PlayerPrefs.GetInt("gun" + (currGun + 1)) == 0)
                        {
                            i--;
                            continue;
                        }
                        if (PlayerPrefs.GetInt("gun" + (currGun + 1) + "ammo") > 0)
                        {
                            break;
                        }
                    }
                }

                shooting = false;
                stopShooting = false;
                yield break;
            }

            stopShooting = false;

            if (PlayerPrefs.GetInt("gun" + (currGun + 1) + "ammo") > 0)
            {
                // A single shot starts a screen shake only if none is running, then waits for the
                // one-shot animation, polling every 0.05 s.
                if (control.screnShakeCor == null)
                {
                    control.screnShakeCor = StartCoroutine(control.ScrenShake());
                }
                armatureComponent.animation.Reset();
                armatureComponent.animation.Play(animName, 1);
                pShoot.Shoot(pMovement.facingRight, currGun + 1);
                shooting = true;
                while (!armatureComponent.animation.isCompleted)
                {
                    yield return new WaitForSeconds(0.05f);
                }

                // Same empty-gun switch as the burst path.
                if (PlayerPrefs.GetInt("gun" + (currGun + 1) + "ammo") <= 0)
                {
                    for (int i = 0; i < pShoot.numOfGuns; i++)
                    {
                        currGun++;
                        if (currGun > 5)
                        {
                            currGun = 0;

                        }
                        if (PlayerPrefs.GetInt("gun" + (currGun + 1)) == 0)
                        {
                            i--;
                            continue;
                        }
                        if (PlayerPrefs.GetInt("gun" + (currGun + 1) + "ammo") > 0)
                        {
                            break;
                        }
                    }
                }
            }
        }

        stopShooting = false;

        shooting = false;
    }
}
