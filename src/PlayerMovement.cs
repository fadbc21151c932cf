/*
 * Drives the player character each frame. It reads keyboard and on-screen joystick input, then
 * either moves the body or scrolls the world when a screen-side trigger is touched. It also tracks
 * health and the health bar, and plays the death sequence that ends the game. Trigger callbacks
 * set the constraint flags that MoveInDirection reads, so movement depends on which named bounds
 * colliders the player is currently inside. pickupEffect applies ammo, coin and medkit rewards
 * through PlayerPrefs and the GameController, then clears the matching coroutine handle for ammo
 * or medkit pickups.
 */
using System.Collections.Generic;
using System.Collections;
using TMPro;
using UnityEngine.UI;
using UnityEngine;
using DragonBones;
using DG.Tweening;
using System.Linq;

public class PlayerMovement : MonoBehaviour, ObjectSort
{
    /// <summary>
    /// Set by the triggers named boundsTop and boundsBot; while true, the matching vertical step in
    /// MoveInDirection is skipped.
    /// </summary>
    private bool topConstraint = false;
    private bool botConstraint = false;
    /// <summary>
    /// While true, horizontal input in that direction scrolls the world instead of moving the
    /// player, unless the matching endOfMap flag is also set.
    /// </summary>
    public bool leftConstraint;
    public bool rightConstraint;
    public bool endOfMapRight;
    public bool endOfMapLeft;
    public FixedJoystick joystick;
    public GameObject world;

    public GameObject zombieObject;

    /// <summary>
    /// Current hit points; any value at or below zero starts the death branch in Update.
    /// </summary>
    public int health;
    private int maxHealth;
    public GameObject healtBar;
    private UnityArmatureComponent armatureComponent;
    private PlayerAnimationControl animControl;
    public GameObject positionForHealthBar;
    private Image healthBarControl;
    private GameController control;
    /// <summary>
    /// Set true in Awake, cleared by Update once health drops below maxHealth, and set true again
    /// by a medkit that tops health up to the cap.
    /// </summary>
    public bool healthFull = false;
    private Rigidbody2D rb;
    private bool dead = false;
    public bool touchingBarricade = false;
    public bool facingRight = true;
    /// <summary>
    /// Holds either "walk" or "standing", written by Update and read through GetState.
    /// </summary>
    public string state = "standing";

    /// <summary>
    /// Reset to null by pickupEffect when the pickup finishes.
    /// </summary>
    public Coroutine currAmmoPickup;
    public Coroutine currMedkitPickup;

    private System.Random rnd = new System.Random();

    private enum Direction
    {
        Up,
        Down,
        Left,
        Right
    }

    /// <summary>
    /// Runs forever from Start and drives a trailing bar on the parent Image of healthBarControl.
    /// max is captured once; since Start runs after Awake, it equals maxHealth. Healing snaps the
    /// trail at once, while damage makes it shrink 3 points per step. For example, 100 falling to
    /// 70 takes ten steps, each waiting at least 0.01 s.
    /// </summary>
    IEnumerator healthBarAnim()
    {
        float max = health;
        float currHealth = health;

        while (true)
        {
            healthBarControl.transform.parent.GetComponent<Image>().fillAmount = currHealth / max;
            // A step can dip up to 3 below health, for example 100 to 97 when health is 98. The
            // else branch then snaps it back to 98 on the next pass.
            if(health < currHealth)
            {
                currHealth -= 3f;
            }
            else
                currHealth = health;
            yield return new WaitForSeconds(0.01f);
        }
    }

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        healthFull = true;
        control = GameObject.Find("GM").GetComponent<GameController>();
        // Hero keys are one-based, so currHero is offset by 1. Max health is the stored health
        // times armor, scaled by 0.1 and truncated; for example, 100 and 5 give 50.
        maxHealth = (int)(PlayerPrefs.GetInt("hero" + (PlayerPrefs.GetInt("currHero") + 1).ToString() + "healt", 0) * PlayerPrefs.GetInt("hero" + (PlayerPrefs.GetInt("currHero") + 1) + "armor", 0)*0.1f);
        health = maxHealth;
    }

    void Start()
    {
        // The bar image is a grandchild of healtBar; its parent's Image is the one the trail
        // coroutine fills.
        healthBarControl = healtBar.transform.GetChild(0).GetChild(0).GetComponent<Image>();
        animControl = GetComponent<PlayerAnimationControl>();
        armatureComponent = GetComponent<UnityArmatureComponent>();
        StartCoroutine(healthBarAnim());
    }

    void Update()
    {
        // Stopped on every paused frame, so the animation cannot resume until play continues.
        if (control.gamePaused)
            armatureComponent.animation.Stop();
        if (health < maxHealth)
            healthFull = false;

        // Past this point, nothing runs while paused or ended: no bar update, no movement and no
        // death handling.
        if (control.gamePaused || control.gameEnded)
            return;
        healthBarControl.fillAmount = (float)health / maxHealth;
        healtBar.transform.position = positionForHealthBar.transform.position;

        List<Direction> input = new List<Direction>();

        // Input is ignored while shooting, throwing a grenade or at zero health, but the death
        // branch below still runs.
        if (!animControl.shooting && health > 0 && !animControl.throwingNade)
        {
            // The joystick uses a 0.2 dead zone, and keys and stick are combined. Directions are
            // added in the order Right, Left, Up, Down. So if both sides are held, Left is
            // processed last and wins both dx and the facing.
            if (Input.GetKey(KeyCode.D) || joystick.Horizontal > 0.2f)
            {
                input.Add(Direction.Right);
                state = "walk";
            }

            if (Input.GetKey(KeyCode.A) || joystick.Horizontal < -0.2f)
            {
                input.Add(Direction.Left);
                state = "walk";
            }

            if (Input.GetKey(KeyCode.W) || joystick.Vertical > 0.2f)
            {
                input.Add(Direction.Up);
                state = "walk";
            }

            if (Input.GetKey(KeyCode.S) || joystick.Vertical < -0.2f)
            {
                input.Add(Direction.Down);
                state = "walk";
            }

            // These negated tests match the four checks above, so this branch runs exactly when
            // the input list is empty; walking audio is then muted.
            if ((!Input.GetKey(KeyCode.W) && !(joystick.Vertical > 0.2f) && !Input.GetKey(KeyCode.A) && !(joystick.Horizontal < -0.2f) && !Input.GetKey(KeyCode.S) && !(joystick.Vertical < -0.2f) && !Input.GetKey(KeyCode.D) && !(joystick.Horizontal > 0.2f)))
            {
                state = "standing";
                control.walkingSource.GetComponent<AudioSource>().volume = 0;
            }
            else
            {
                MoveInDirection(input.ToArray());
                // The walking sound is only raised when the "music" preference is nonzero.
                if (PlayerPrefs.GetInt("music", 0) != 0)
                    control.walkingSource.GetComponent<AudioSource>().volume = 1;
            }
        }
        if (health <= 0)
        {
            healthBarControl.fillAmount = 0;
            if (!dead)
            {
                // Next(0, 4) yields 0 to 3. Values 1 to 3 pick the matching death sound, and 0
                // picks the fourth.
                int killSound = rnd.Next(0, 4);
                if (killSound == 1)
                {
                    control.audiomanager.Play(control.audiomanager.PlayerDead1);
                }
                else if (killSound == 2)
                {
                    control.audiomanager.Play(control.audiomanager.PlayerDead2);
                }
                else if (killSound == 3)
                {
                    control.audiomanager.Play(control.audiomanager.PlayerDead3);
                }
                else
                    control.audiomanager.Play(control.audiomanager.PlayerDead4);
                // The dead flag makes the collider shutdown, the sound and the death animation
                // happen only once. Later frames only poll for the animation's completion.
                gameObject.GetComponent<CircleCollider2D>().enabled = false;
                // The animation plays one time, and EndGame(false) is called once isCompleted
                // reports it has finished.
                armatureComponent.animation.Play("death", 1);
                dead = true;
            }
            if (armatureComponent.animation.isCompleted)
            {
                control.EndGame(false);
            }
        }

    }

    public string GetState()
    {
        return state;
    }

    /// <summary>
    /// Moves one fixed step per Update call. Speed is 0.85 plus the hero's stored speed divided by
    /// 1800; a stored speed of 180 gives 0.95, so each active axis moves 0.095 units. Diagonal
    /// input moves both axes at once.
    /// </summary>
    void MoveInDirection(Direction[] directions)
    {
        if (directions == null)
            return;

        float dx = 0;
        float dy = 0;
        float constSpeed = 0.85f;
        float speed = constSpeed + PlayerPrefs.GetInt("hero" + (PlayerPrefs.GetInt("currHero") + 1).ToString() + "speed") / 1800f;

        // A continue inside the switch skips to the next direction, leaving dx or dy at zero for a
        // blocked axis.
        foreach (Direction direction in directions)
        {
            switch (direction)
            {
                case Direction.Down:
                    if (botConstraint)
                    {
                        continue;
                    }
                    dy = -0.1f;
                    break;
                case Direction.Up:
                    if (topConstraint)
                    {
                        continue;
                    }
                    dy = 0.1f;
                    break;
                case Direction.Left:
                    // Facing flips even when the player is blocked or the world cannot scroll.
                    armatureComponent.armature.flipX = true;
                    facingRight = false;
                    if (!leftConstraint)
                    {
                        dx = -0.1f;
                    }
                    else
                    {
                        // At the left screen bound, the world shifts right by the same step the
                        // player would have moved. animControl.x is shifted in step. At the map's
                        // end, neither moves.
                        if (!endOfMapLeft)
                        {
                            world.transform.position = new Vector2(world.transform.position.x + 0.1f * speed, world.transform.position.y);
                            animControl.x = animControl.x + 0.1f * speed;
                        }
                    }
                    break;
                case Direction.Right:
                    armatureComponent.armature.flipX = false;
                    facingRight = true;
                    if (!rightConstraint)
                    {
                        dx = 0.1f;
                    }
                    else
                    {
                        if (!endOfMapRight)
                        {
                            // Mirror of the left case: the world moves left so the player appears
                            // to advance right.
                            world.transform.position = new Vector2(world.transform.position.x - 0.1f * speed, world.transform.position.y);
                            animControl.x = animControl.x - 0.1f * speed;
                        }
                    }
                    break;
            }
        }
        // Starts from the current transform position; when every requested axis is blocked, dx and
        // dy stay zero and the body stays put.
        rb.MovePosition(new Vector2(gameObject.transform.position.x + dx*speed, gameObject.transform.position.y + dy*speed));
        
    }

    public bool FacingRight()
    {
        return facingRight;
    }

    /// <summary>
    /// Stays true while any Barricade-tagged trigger overlaps and is cleared in OnTriggerExit2D.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Barricade")
        {
            touchingBarricade = true;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Bounds are matched by object name, not tag. Each flag set here is cleared by the same
        // name in OnTriggerExit2D.
        switch (collision.gameObject.name)
        {
            case "boundsRight":
                rightConstraint = true;
                break;
            case "boundsLeft":
                leftConstraint = true;
                break;
            case "boundsBot":
                botConstraint = true;
                break;
            case "boundsTop":
                topConstraint = true;
                break;
            case "endOfMapLeft":
                endOfMapLeft = true;
                break;
            case "endOfMapRight":
                endOfMapRight = true;
                break;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Barricade")
        {
            touchingBarricade = false;
        }
        switch (collision.gameObject.name)
        {
            case "boundsRight":
                rightConstraint = false;
                break;
            case "boundsLeft":
                leftConstraint = false;
                break;
            case "boundsBot":
                botConstraint = false;
                break;
            case "boundsTop":
                topConstraint = false;
                break;
            case "endOfMapLeft":
                endOfMapLeft = false;
                break;
            case "endOfMapRight":
                endOfMapRight = false;
                break;
        }
    }

    /// <summary>
    /// Polls every 0.1 s while the pickup is within 0.1 units of the player. It then fades the
    /// pickup over 0.3 s, applies the reward, and destroys the pickup once the fade time has
    /// passed.
    /// </summary>
    public IEnumerator pickupEffect(GameObject player, GameObject pickup, TypeOfCollectable typeOfCollectable)
    {
        while (Vector2.Distance(pickup.transform.position, player.transform.position) < 0.1f)
        {
            yield return new WaitForSeconds(0.1f);
        }
        pickup.GetComponent<Image>().DOFade(0, 0.3f);
        switch (typeOfCollectable)
        {
            case TypeOfCollectable.ammo1:

                if (!control.gameEnded)
                {
                    control.audiomanager.Play(control.audiomanager.AmmoPickUp);
                }
                // Gun 1 gains 5 rounds, capped at its stored maximum, and is flagged full at the
                // cap. For example, 8 rounds with a maximum of 12 gives 13, which is at least 12,
                // so ammo is set to 12. The other guns follow the same pattern with 4, 10, 2 and
                // 18 rounds.
                if(PlayerPrefs.GetInt("gun1ammo", 0) + 5 >= PlayerPrefs.GetInt("gun1maxAmmo", 0))
                {
                    PlayerPrefs.SetInt("gun1ammo", PlayerPrefs.GetInt("gun1maxAmmo"));
                    control.player.GetComponent<PlayerShooting>().gun1Full = true;
                }
                else
                    PlayerPrefs.SetInt("gun1ammo", PlayerPrefs.GetInt("gun1ammo", 0) + 5);
                break;

            case TypeOfCollectable.ammo2:

                if (!control.gameEnded)
                {
                    control.audiomanager.Play(control.audiomanager.AmmoPickUp);
                }
                if (PlayerPrefs.GetInt("gun2ammo", 0) + 4 >= PlayerPrefs.GetInt("gun2maxAmmo", 0))
                {
                    PlayerPrefs.SetInt("gun2ammo", PlayerPrefs.GetInt("gun2maxAmmo"));
                    control.player.GetComponent<PlayerShooting>().gun2Full = true;
                }
                else
                    PlayerPrefs.SetInt("gun2ammo", PlayerPrefs.GetInt("gun2ammo", 0) + 4);
                break;

            case TypeOfCollectable.ammo3:

                if (!control.gameEnded)
                {
                    control.audiomanager.Play(control.audiomanager.AmmoPickUp);
                }
                if (PlayerPrefs.GetInt("gun3ammo", 0) + 10 >= PlayerPrefs.GetInt("gun3maxAmmo", 0))
                {
                    PlayerPrefs.SetInt("gun3ammo", PlayerPrefs.GetInt("gun3maxAmmo"));
                    control.player.GetComponent<PlayerShooting>().gun3Full = true;
                }
                else
                    PlayerPrefs.SetInt("gun3ammo", PlayerPrefs.GetInt("gun3ammo", 0) + 10);
                break;

            case TypeOfCollectable.ammo4:

                if (!control.gameEnded)
                {
                    control.audiomanager.Play(control.audiomanager.AmmoPickUp);
                }
                if (PlayerPrefs.GetInt("gun4ammo", 0) + 2 >= PlayerPrefs.GetInt("gun4maxAmmo", 0))
                {
                    PlayerPrefs.SetInt("gun4ammo", PlayerPrefs.GetInt("gun4maxAmmo"));
                    control.player.GetComponent<PlayerShooting>().gun4Full = true;
                }
                else
                    PlayerPrefs.SetInt("gun4ammo", PlayerPrefs.GetInt("gun4ammo", 0) + 2);
                break;

            case TypeOfCollectable.ammo5:

                if (!control.gameEnded)
                {
                    control.audiomanager.Play(control.audiomanager.AmmoPickUp);
                }
                if (PlayerPrefs.GetInt("gun5ammo", 0) + 18 >= PlayerPrefs.GetInt("gun5maxAmmo", 0))
                {
                    PlayerPrefs.SetInt("gun5ammo", PlayerPrefs.GetInt("gun5maxAmmo"));
                    control.player.GetComponent<PlayerShooting>().gun5Full = true;
                }
                else
                    PlayerPrefs.SetInt("gun5ammo", PlayerPrefs.GetInt("gun5ammo", 0) + 18);
                break;

            case TypeOfCollectable.coin:

                if (!control.gameEnded)
                {
                    control.audiomanager.Play(control.audiomanager.coin);
                }
                // Coins only add 10 to the controller's count, and no pickup handle is cleared for
                // them.
                control.numOfCoins += 10;
                break;

            case TypeOfCollectable.medkit:
                if (!control.gameEnded)
                {
                    control.audiomanager.Play(control.audiomanager.healthPickUp);
                }
                // The cap is recomputed from PlayerPrefs exactly as in Awake. For example, a cap
                // of 50 and health of 20 gives 60, so health becomes 50 and healthFull is set.
                if(player.gameObject.GetComponent<PlayerMovement>().health+40 >= (int)(PlayerPrefs.GetInt("hero" + (PlayerPrefs.GetInt("currHero") + 1).ToString() + "healt", 0) * PlayerPrefs.GetInt("hero" + (PlayerPrefs.GetInt("currHero") + 1) + "armor", 0) * 0.1f))
                {
                    player.gameObject.GetComponent<PlayerMovement>().health = (int)(PlayerPrefs.GetInt("hero" + (PlayerPrefs.GetInt("currHero") + 1).ToString() + "healt", 0) * PlayerPrefs.GetInt("hero" + (PlayerPrefs.GetInt("currHero") + 1) + "armor", 0) * 0.1f);
                    control.player.GetComponent<PlayerMovement>().healthFull = true;
                }
                else
                    player.gameObject.GetComponent<PlayerMovement>().health += 40;
                break;
        }
        yield return new WaitForSeconds(0.3f);
        Destroy(pickup);
        // All five ammo types release currAmmoPickup, and only the medkit releases
        // currMedkitPickup.
        if(typeOfCollectable != TypeOfCollectable.medkit && typeOfCollectable != TypeOfCollectable.coin)
        {
            currAmmoPickup = null;
        }
        else if(typeOfCollectable == TypeOfCollectable.medkit)
        {
            currMedkitPickup = null;
        }
    }
    /// <summary>
    /// The armature's sortingOrder serves as this object's sorting layer for the ObjectSort
    /// interface.
    /// </summary>
    public int GetSortingLayer()
    {
        return armatureComponent.sortingOrder;
    }

    public void SetSortingLayer(int layer)
    {
        armatureComponent.sortingOrder = layer;
    }

}
