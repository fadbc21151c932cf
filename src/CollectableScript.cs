/*
 * A pickup for one of five ammo types, a medkit or a coin that the player collects by overlapping
 * it. On contact it is skipped if the matching gun or health is already full; otherwise it tweens
 * toward the player and starts the player's pickupEffect coroutine. The player keeps one ammo slot
 * and one medkit slot, so only one such effect per kind is registered at a time, while cor keeps
 * this pickup from starting more than one. In level type 2 the pickup starts its effect in its
 * first Update without contact, and independently fadeAway blinks and hides it if it lingers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class CollectableScript : MonoBehaviour
{
    /// <summary>
    /// Decides which full-check applies and which player slot the pickup effect is stored in.
    /// </summary>
    public TypeOfCollectable typeOfCollectable;

    GameController control;

    PlayerMovement player;

    /// <summary>
    /// Once non-null, this pickup starts no further effect, however many later trigger frames
    /// occur.
    /// </summary>
    Coroutine cor = null;

    /// <summary>
    /// Makes the level-type-2 auto-collect block run at most once per pickup.
    /// </summary>
    bool started;

    private void OnTriggerStay2D(Collider2D collision)
    {
        // Runs every physics frame while overlapping; the match is by object name "player", and
        // the 0.2 distance check stops work once the pickup is that close to the player's
        // position.
        if (collision.gameObject.name == "player" && Vector2.Distance(gameObject.transform.position, collision.gameObject.transform.position) > 0.2f)
        {
            // A return leaves the whole method, so a pickup for a full gun or full health stays
            // put and is re-checked every stay frame until there is room; coins always go on.
            switch (typeOfCollectable)
            {
                case TypeOfCollectable.ammo1:
                    {
                        if (control.player.GetComponent<PlayerShooting>().gun1Full) // dont pickup ammo if full
                            return;
                        break;
                    }
                case TypeOfCollectable.ammo2:
                    {
                        if (control.player.GetComponent<PlayerShooting>().gun2Full) // dont pickup ammo if full
                            return;
                        break;
                    }
                case TypeOfCollectable.ammo3:
                    {
                        if (control.player.GetComponent<PlayerShooting>().gun3Full) // dont pickup ammo if full
                            return;
                        break;
                    }
                case TypeOfCollectable.ammo4:
                    {
                        if (control.player.GetComponent<PlayerShooting>().gun4Full) // dont pickup ammo if full
                            return;
                        break;
                    }
                case TypeOfCollectable.ammo5:
                    {
                        if (control.player.GetComponent<PlayerShooting>().gun5Full) // dont pickup ammo if full
                            return;
                        break;
                    }
                case TypeOfCollectable.medkit:
                    {
                        if (control.player.GetComponent<PlayerMovement>().healthFull)
                            return;
                        break;
                    }
                case TypeOfCollectable.coin:
                    {
                        break;
                    }
            }

            // Each stay frame starts a fresh 0.6 s tween to the player's current position, so the
            // pickup follows a moving player.
            gameObject.transform.DOMove(collision.gameObject.transform.position, 0.6f);

            //Pickup effect anim
            if(cor == null)
            {
                // Ammo takes the player's ammo slot only when it is free and a medkit only when
                // the medkit slot is free; when the slot is busy, and always for coins, the else
                // branch starts an effect that no player slot records.
                if(player.currAmmoPickup == null && typeOfCollectable != TypeOfCollectable.medkit && typeOfCollectable != TypeOfCollectable.coin)
                {
                    // StartCoroutine is called on this component, so the coroutine belongs to this
                    // pickup and stops if its GameObject is deactivated.
                    player.currAmmoPickup = StartCoroutine(player.pickupEffect(collision.gameObject, this.gameObject, typeOfCollectable));
                    cor = player.currAmmoPickup;
                }
                else if(player.currMedkitPickup == null && typeOfCollectable == TypeOfCollectable.medkit)
                {
                    player.currMedkitPickup = StartCoroutine(player.pickupEffect(collision.gameObject, this.gameObject, typeOfCollectable));
                    cor = player.currMedkitPickup;
                }
                else
                {
                    cor = StartCoroutine(player.pickupEffect(collision.gameObject, this.gameObject, typeOfCollectable));
                }
            }
                
        }
    }

    /// <summary>
    /// Timeline: 8 s wait, five blinks of 0.5 s out and 0.5 s in, then a final fade with a 0.7 s
    /// wait, so an uncollected pickup hides about 13.7 s after Awake; it needs an Image on the same
    /// object.
    /// </summary>
    IEnumerator fadeAway()
    {
        yield return new WaitForSeconds(8f);
        for (int i = 0; i < 5; i++)
        {
            this.gameObject.GetComponent<Image>().DOFade(0, 0.5f);
            yield return new WaitForSeconds(0.5f);
            this.gameObject.GetComponent<Image>().DOFade(1, 0.5f);
            yield return new WaitForSeconds(0.5f);
        }
        this.gameObject.GetComponent<Image>().DOFade(0, 0.5f);
        yield return new WaitForSeconds(0.7f);
        // Deactivating also stops this object's coroutines, including a pickup effect started
        // here.
        this.gameObject.SetActive(false);
    }

    void Update()
    {
        // After the game ends, every live pickup clears both player slots each frame, so the slots
        // do not keep holding effects.
        if (control.gameEnded)
        {
            player.currAmmoPickup = null;
            player.currMedkitPickup = null;
        }
            
        // started is set before the switch, so a pickup skipped here because its gun or health is
        // full is not retried by this block.
        if (PlayerPrefs.GetInt("levelType") == 2 && !started)
        {
            started = true;
            switch (typeOfCollectable)
            {
                case TypeOfCollectable.ammo1:
                    {
                        if (!control.player.GetComponent<PlayerShooting>().gun1Full && player.currAmmoPickup == null)
                        {
                            // The chained assignment stores the same Coroutine in the player slot
                            // and in cor, so the trigger path later sees cor set and starts
                            // nothing more; unlike that path, this one starts no DOMove and has no
                            // fallback when the slot is busy.
                            cor = player.currAmmoPickup = StartCoroutine(player.pickupEffect(control.player.gameObject, this.gameObject, typeOfCollectable));
                        }
                        break;
                    }
                case TypeOfCollectable.ammo2:
                    {
                        if (!control.player.GetComponent<PlayerShooting>().gun2Full && player.currAmmoPickup == null)
                        {
                            cor = player.currAmmoPickup = StartCoroutine(player.pickupEffect(control.player.gameObject, this.gameObject, typeOfCollectable));
                        }
                        break;
                    }
                case TypeOfCollectable.ammo3:
                    {
                        if (!control.player.GetComponent<PlayerShooting>().gun3Full && player.currAmmoPickup == null)
                        {
                            cor = player.currAmmoPickup = StartCoroutine(player.pickupEffect(control.player.gameObject, this.gameObject, typeOfCollectable));
                        }
                        break;
                    }
                case TypeOfCollectable.ammo4:
                    {
                        if (!control.player.GetComponent<PlayerShooting>().gun4Full && player.currAmmoPickup == null)
                        {
                            cor = player.currAmmoPickup = StartCoroutine(player.pickupEffect(control.player.gameObject, this.gameObject, typeOfCollectable));
                        }
                        break;
                    }
                case TypeOfCollectable.ammo5:
                    {
                        if (!control.player.GetComponent<PlayerShooting>().gun5Full && player.currAmmoPickup == null)
                        {
                            cor = player.currAmmoPickup = StartCoroutine(player.pickupEffect(control.player.gameObject, this.gameObject, typeOfCollectable));
                        }
                        break;
                    }
                case TypeOfCollectable.medkit:
                    {
                        if (!control.player.GetComponent<PlayerMovement>().healthFull && player.currMedkitPickup == null)
                        {
                            cor = player.currMedkitPickup = StartCoroutine(player.pickupEffect(control.player.gameObject, this.gameObject, typeOfCollectable));
                        }
                        break;
                    }
                case TypeOfCollectable.coin:
                    {
                        // Coins skip the slot check and track no player slot.
                        cor = StartCoroutine(player.pickupEffect(control.player.gameObject, this.gameObject, typeOfCollectable));
                        break;
                    }
            }
        }
    }

    void Awake()
    {
        // Needs a scene object named "GM" carrying a GameController; the player component is
        // cached from it once.
        control = GameObject.Find("GM").GetComponent<GameController>();
        player = control.player.GetComponent<PlayerMovement>();

        // The fade timer starts when the pickup awakes, not when the player first comes near.
        StartCoroutine(fadeAway());
    }
}
