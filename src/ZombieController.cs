/*
 * Drives one zombie or boss in a 2D scene. Start looks up the "GM" GameController and the "player"
 * object, spawns a health bar under the canvas, and sets health, speed and knockback from
 * control.diff and the object's tag. Update freezes the armature while the game is paused or
 * ended, moves shared off-screen counters as the zombie crosses the edge reference points, and
 * chases the player. Once health reaches zero, Update runs the death handling one time: it drops
 * items and plays a die animation, then fades the zombie. Trigger callbacks start bite loops
 * against barricades or the player through a single currentAttack slot. A boss also runs
 * BossBehavior, which picks between a charge and a leap, each on its own cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DragonBones;
using UnityEngine.UI;

public class ZombieController : MonoBehaviour, ObjectSort
{
    System.Random rnd = new System.Random();

    GameObject player;
    public GameObject canvas;
    public UnityArmatureComponent armatureComponent;
    GameController control;

    // ======================
    // Health, Damage, Speed
    // ======================
    public float health;
    public float healthMax;
    /// <summary>
    /// Holds the prefab until Start replaces it with the spawned instance. The instance is
    /// destroyed on death, so Update checks it for null.
    /// </summary>
    public GameObject healtBar;
    /// <summary>
    /// The inner bar image is set to the exact health ratio. Its parent image trails behind it
    /// through healthBarAnim.
    /// </summary>
    Image healthBarControl;
    string walkingAnim;
    /// <summary>
    /// True while a hit reaction plays. It keeps new attacks from starting and ends running ones.
    /// ResetGotShot clears it, and so does Update when a non-boss animation completes.
    /// </summary>
    public bool gotShot;

    /// <summary>
    /// Set at the end of the death handling so that drops and counter changes happen only once.
    /// </summary>
    bool dead;
    bool touchingPlayer;
    public GameObject coin;
    public float speed;

    /// <summary>
    /// Non-boss zombies keep this value for every tag and difficulty. Bosses override it per
    /// difficulty.
    /// </summary>
    int damage = 20;
    public bool boss;
    bool attacking;

    public Animator animator;

    public int typeofZombie;
    public GameObject bossEffect;
    public GameObject bossEffect2;
    public bool bossMechanic;
    public GameObject gun1ammo;
    public GameObject gun2ammo;
    public GameObject gun3ammo;
    public GameObject gun4ammo;
    public GameObject gun5ammo;
    public GameObject medkit;
    public GameObject rage;

    /// <summary>
    /// Horizontal distance of one knockback. Tanks and bosses get 0, which skips the move entirely.
    /// </summary>
    float konckBackAmmount;
    /// <summary>
    /// Picks which edge reference Update compares this zombie against.
    /// </summary>
    public bool onRight;
    Rigidbody2D rb;
    /// <summary>
    /// True while the zombie is on the inner side of its reference. Flipping it on each crossing
    /// makes each crossing change the shared counter exactly once in each direction.
    /// </summary>
    bool crossed = true;

    public bool attackOneOnCooldown;
    public bool attackTwoOnCooldown;
    bool touchingBarrciade;
    /// <summary>
    /// The one running melee coroutine, or null. Each attack coroutine clears it when its loop
    /// ends, so a later trigger can start a new one.
    /// </summary>
    Coroutine currentAttack;
    bool paused;
    string lastAnimPlayed;
    /// <summary>
    /// The pending ResetGotShot timer. It is non-null while one is running.
    /// </summary>
    Coroutine resetGotShot;
    /// <summary>
    /// Drains the parent bar image toward current health by 3 points every 10 ms. A drop from 100
    /// to 70 takes about ten ticks to catch up, and the last step can land up to 3 below health.
    /// The loop ends once the inner image is destroyed with the bar. max is captured when the
    /// coroutine starts.
    /// </summary>
    IEnumerator healthBarAnim()
    {
        float max = healthMax;
        float currHealth = health;
        while (true)
        {
            if(healthBarControl == null)
            {
                yield break;
            }
            healthBarControl.transform.parent.GetComponent<Image>().fillAmount = currHealth / max;
            if(health < currHealth)
            {
                currHealth -= 3;
            }
            yield return new WaitForSeconds(0.01f);
        }
    }

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        konckBackAmmount = 0.4f;
        bossMechanic = false;
        control = GameObject.Find("GM").GetComponent<GameController>();
        gotShot = false;
        healtBar = Instantiate(healtBar, canvas.transform);
        player = GameObject.Find("player");
        armatureComponent = GetComponent<UnityArmatureComponent>();
        // Random.Next excludes its upper bound, so this always yields "walking1". Bosses overwrite
        // it below.
        walkingAnim = "walking" + rnd.Next(1, 2).ToString();
        if (boss)
        {
            walkingAnim = "walking";
            // A boss starts with both attacks locked. The charge unlocks after 5 s and the leap
            // after 3 s.
            attackOneOnCooldown = true;
            attackTwoOnCooldown = true;
            StartCoroutine(coolDownForAttack(1));
            StartCoroutine(coolDownForAttack(2));
        }
        onRight = false;
        // A zombie at or to the right of referenceRight's x counts as on the right side. Otherwise
        // it is tracked against the left reference.
        if (control.referenceRight.transform.position.x > gameObject.transform.position.x)
        {
            onRight = false;
        }
        else
        {
            onRight = true;
        }

        

        // ===============================
        // VYTVORENIE ZOMBIE BEZ IDLE
        // ===============================
        armatureComponent.animation.Play(walkingAnim);


        // Assumes the bar prefab keeps its fill image two levels down.
        healthBarControl = healtBar.transform.GetChild(0).GetChild(0).GetComponent<Image>();
        // Any difficulty other than "easy" or "medium" gets the hardest boss values.
        if (boss)
        {
            if (control.diff == "easy")
            {
                damage = 20;
                healthMax = 1000f;
                health = healthMax;
                speed = 1.75f;
                konckBackAmmount = 0f;
            }
            else if (control.diff == "medium")
            {
                damage = 40;
                healthMax = 2000f;
                health = healthMax;
                speed = 2f;
                konckBackAmmount = 0f;
            }
            else
            {
                damage = 60;
                healthMax = 4000f;
                health = healthMax;
                speed = 2.25f;
                konckBackAmmount = 0f;
            }
        }
        else
        {
            // A tag not listed in a switch keeps whatever health and speed the prefab was set up
            // with.
            if (control.diff == "easy")
            {
                switch (gameObject.tag)
                {
                    case "tank":
                        healthMax = 250f;
                        health = 250f;
                        speed = 1f;
                        konckBackAmmount = 0f;
                        break;
                    case "runner":
                        healthMax = 50f;
                        health = 50f;
                        speed = 3f;
                        break;
                    case "bruiser":
                        healthMax = 75f;
                        health = 75f;
                        speed = 2.3f;
                        break;
                    case "normal":
                        healthMax = 100f;
                        health = 100f;
                        speed = 2f;
                        break;
                    case "rager":
                        healthMax = 150f;
                        health = 150f;
                        speed = 2.1f;
                        break;
                }
            }
            else if (control.diff == "medium")
            {
                switch (gameObject.tag)
                {
                    case "tank":
                        healthMax = 625f;
                        health = 625f;
                        speed = 1f;
                        konckBackAmmount = 0f;
                        break;
                    case "runner":
                        healthMax = 100f;
                        health = 100f;
                        speed = 3f;
                        break;
                    case "bruiser":
                        healthMax = 115f;
                        health = 115f;
                        speed = 2f;
                        break;
                    case "normal":
                        healthMax = 150f;
                        health = 150f;
                        speed = 2f;
                        break;
                    case "rager":
                        healthMax = 225f;
                        health = 225f;
                        speed = 2f;
                        break;
                }
            }
            else
            {
                switch (gameObject.tag)
                {
                    case "tank":
                        healthMax = 1000f;
                        health = 1000f;
                        speed = 1f;
                        konckBackAmmount = 0f;
                        break;
                    case "runner":
                        healthMax = 150f;
                        health = 150f;
                        speed = 3f;
                        break;
                    case "bruiser":
                        healthMax = 150f;
                        health = 150f;
                        speed = 2f;
                        break;
                    case "normal":
                        healthMax = 200f;
                        health = 200f;
                        speed = 2f;
                        break;
                    case "rager":
                        healthMax = 300f;
                        health = 300f;
                        speed = 2f;
                        break;
                }
            }
        }

        // A 1-in-10 roll (value 5 out of 0–9) shows the rage object on a non-boss zombie.
        if(rnd.Next(10) == 5 && !boss)
        {
            rage.SetActive(true);
        }

        if (boss)
        {
            StartCoroutine(BossBehavior());
        }
        // Started last, so it captures the difficulty-adjusted healthMax and health.
        StartCoroutine(healthBarAnim());
    }
    IEnumerator coolDownForAttack(int attack)
    {
        // Attack 1, the charge, has a 5 s cooldown. Any other value means the leap, with 3 s.
        if (attack == 1)
        {
            yield return new WaitForSeconds(5);
            attackOneOnCooldown = false;
        }
        else
        {
            yield return new WaitForSeconds(3);
            attackTwoOnCooldown = false;
        }
    }
    /// <summary>
    /// Waits 5 s, then keeps attacking while the boss is alive, the game has not ended and the
    /// player has health left. A paused game only polls every 0.1 s.
    /// </summary>
    IEnumerator BossBehavior()
    {
        yield return new WaitForSeconds(5);
        int attackRoll = rnd.Next(0, 6);
        while (dead == false && control.gameEnded==false && control.player.GetComponent<PlayerMovement>().health>0)
        {
            if (control.gamePaused)
            {
                yield return new WaitForSeconds(0.1f);
            }
            else
            {
                // attackRoll is 0 or 1. rnd.Next(attackRoll) is always 0 for both, so the charge
                // runs whenever it is off cooldown, and the leap only when attackRoll is 1 and the
                // charge is on cooldown.
                attackRoll = rnd.Next(0, 2);
                if (rnd.Next(attackRoll) == 0 && !attackOneOnCooldown)
                {

                    // The charge effect starts at the boss and faces its armature direction. An
                    // unflipped boss rolls left at 0.16 units per tick, a flipped one rolls right.
                    bossEffect.transform.position = transform.position;
                    bossMechanic = true;
                    attacking = true;
                    bossEffect.SetActive(true);
                    armatureComponent.animation.Play("attack2", 1);
                    float direction = 0;
                    if (armatureComponent.armature.flipX == false)
                    {
                        bossEffect.transform.rotation = Quaternion.Euler(0, 0, 0);
                        direction = -0.16f;
                    }
                    else
                    {
                        bossEffect.transform.rotation = Quaternion.Euler(0, 180, 0);
                        direction = 0.16f;
                    }
                    bool hit = false;
                    control.audiomanager.Play(control.audiomanager.bossRollMark);
                    // The mark sound gives a 0.6 s warning before the roll starts moving.
                    yield return new WaitForSeconds(0.6f);
                    control.audiomanager.Play(control.audiomanager.bossRoll);
                    int i = 0;
                    // Rolls every 10 ms until the one-shot attack2 animation completes. The player
                    // is hit at most once per charge, for double damage, when within 1.7 units.
                    // The roll sound repeats every 20 ticks.
                    while (!armatureComponent.animation.isCompleted)
                    {
                        if (control.gamePaused || control.gameEnded)
                        {
                            yield return new WaitForSeconds(0.01f);
                        }
                        else
                        {
                            if (Vector2.Distance(gameObject.transform.position, control.player.transform.position) <= 1.7f && !hit)
                            {
                                StartCoroutine(hitPlayer(damage * 2, control.player.GetComponent<PlayerMovement>()));
                                hit = true;
                            }
                            gameObject.transform.position = new Vector3(transform.position.x + direction, transform.position.y);
                            if (i % 20 == 0)
                            {
                                control.audiomanager.Play(control.audiomanager.bossRoll);
                            }
                            i++;
                            yield return new WaitForSeconds(0.01f);
                        }
                    }
                    armatureComponent.animation.Play("standing", 2);
                    bossEffect.SetActive(false);
                    // Stands for 2 s, then walks again unless dead. Clearing attacking lets Update
                    // resume the chase.
                    yield return new WaitForSeconds(2);
                    if(dead == false)
                    {
                        armatureComponent.animation.Play(walkingAnim, -1);
                    }
                    attacking = false;
                    attackOneOnCooldown = true;
                    StartCoroutine(coolDownForAttack(1));

                }
                else if (attackRoll == 1 && !attackTwoOnCooldown)
                {
                    bossMechanic = true;
                    // The leap needs the player within 14 units. Otherwise the boss waits 2 s and
                    // rerolls, and the leap's cooldown does not start.
                    if (Vector2.Distance(gameObject.transform.position, control.player.transform.position) <= 14)
                    {
                        attacking = true;
                        // The landing spot is fixed at the player's position when the leap starts,
                        // so a player who moves away can dodge it.
                        bossEffect2.transform.position = control.player.transform.position;
                        bossEffect2.SetActive(true);
                        armatureComponent.animation.Play("attack1", 1);
                        control.audiomanager.Play(control.audiomanager.bossRollMark);
                        yield return new WaitForSeconds(0.5f);
                        // MoveTowards returns the target itself once it is within 0.5 units, which
                        // ends this loop.
                        while (gameObject.transform.position != bossEffect2.transform.position)
                        {
                            if (control.gamePaused || control.gameEnded)
                            {
                                yield return new WaitForSeconds(0.01f);
                            }
                            else
                            {
                                gameObject.transform.position = Vector2.MoveTowards(gameObject.transform.position, bossEffect2.transform.position, 0.5f);
                                yield return new WaitForSeconds(0.01f);
                            }
                        }
                        control.audiomanager.Play(control.audiomanager.explosion1);
                        // Damage lands only if the player is still within 1.7 units of the landing
                        // point.
                        if (Vector2.Distance(gameObject.transform.position, control.player.transform.position) <= 1.7f)
                        {
                            StartCoroutine(hitPlayer(damage * 2, control.player.GetComponent<PlayerMovement>()));
                        }
                        bossEffect2.SetActive(false);
                        armatureComponent.animation.Play("standing", 2);
                        yield return new WaitForSeconds(2);
                        if (dead == false)
                        {
                            armatureComponent.animation.Play(walkingAnim, -1);
                        }
                        attacking = false;
                        attackTwoOnCooldown = true;
                        StartCoroutine(coolDownForAttack(2));
                    }
                    else
                    {
                        bossMechanic = false;
                        yield return new WaitForSeconds(2f);
                    }
                }
                else
                {
                    // Neither attack is ready, so the boss waits 2 s before rolling again.
                    bossMechanic = false;
                    yield return new WaitForSeconds(2f);
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        
    }
    /// <summary>
    /// Starts a barricade attack only for a barricade on layer 8 that is to the zombie's left and
    /// within 1 unit vertically. Starts a player attack only within 0.5 units vertically and
    /// outside a boss mechanic. Neither starts while currentAttack is taken.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.gameObject.layer ==8 && collision.gameObject.tag== "Barricade" && !touchingBarrciade
            && transform.position.y-collision.gameObject.transform.position.y<1 && transform.position.y-collision.gameObject.transform.position.y>-1 && !gotShot
            && transform.position.x> collision.transform.position.x && !control.gamePaused && !control.gameEnded)
        {
            touchingBarrciade = true;
            if (currentAttack == null)
            {
                currentAttack = StartCoroutine(zombieHitBarricade(collision.gameObject.GetComponent<MapObjectController>()));
            }
        }
        if(collision.gameObject.name == "player" && !touchingPlayer && transform.position.y - player.transform.position.y < 0.5f
            && transform.position.y - player.transform.position.y > -0.5f && !gotShot && !bossMechanic && !dead && !control.gamePaused && !control.gameEnded)
        {
            touchingPlayer = true;
            if (currentAttack == null)
            {
                currentAttack = StartCoroutine(zombieHit(collision.gameObject.GetComponent<PlayerMovement>()));
            }
        }
        else if(gotShot == true)
        {
            touchingPlayer = false;
        }
    }
    
    /// <summary>
    /// Every 0.5 s plays a bite and starts the barricade's Explode coroutine. This goes on while
    /// the zombie still touches the barricade, the barricade has health, and the zombie is not
    /// shot, not dead and not paused.
    /// </summary>
    IEnumerator zombieHitBarricade(MapObjectController oControl)
    {
        
        while (touchingBarrciade && oControl.health>0 && transform.position.y - oControl.gameObject.transform.position.y < 1 &&
            transform.position.y - oControl.gameObject.transform.position.y > -1 && gotShot == false && dead == false && !control.gamePaused && !control.gameEnded)
        {

            armatureComponent.animation.Play("bite", 1);
            StartCoroutine(oControl.Explode());
            yield return new WaitForSeconds(0.5f);
        }
        // Freeing the slot and the flag lets a later OnTriggerStay2D start a new attack.
        currentAttack = null;
        touchingBarrciade = false;
        yield return new WaitForSeconds(0.5f);
    }

    IEnumerator zombieHit(PlayerMovement pMovement)
    {
        // attacking stops Update from moving the zombie while it bites.
        attacking = true;
        while (touchingPlayer && transform.position.y - player.transform.position.y < 0.5f
            && transform.position.y - player.transform.position.y > -0.5f && gotShot == false && dead == false && !control.gamePaused && !control.gameEnded)
        {

            // Values 1 to 3 pick hurt sounds 1 to 3. A 0 falls to the else branch and plays hurt
            // sound 4.
            int hurtSound = rnd.Next(0, 4);
            if (hurtSound == 1)
            {
                control.audiomanager.Play(control.audiomanager.playerHurt1);
            }
            else if (hurtSound == 2)
            {
                control.audiomanager.Play(control.audiomanager.playerHurt2);
            }
            else if (hurtSound == 3)
            {
                control.audiomanager.Play(control.audiomanager.playerHurt3);
            }
            else
            {
                control.audiomanager.Play(control.audiomanager.playerHurt4);
            }
            if (boss)
            {
                control.audiomanager.Play(control.audiomanager.bossAtack);
                // A boss hits for 1.5 times its damage every 1.5 s: 20 becomes 30 on easy, 40
                // becomes 60 on medium, 60 becomes 90 on hard.
                StartCoroutine(hitPlayer((int)(damage * 1.5f), control.player.GetComponent<PlayerMovement>()));
                armatureComponent.animation.Play("attack1", 1);
                yield return new WaitForSeconds(1.5f);
            }
            else
            {
                if (rnd.Next(0, 2) == 1)
                {
                    control.audiomanager.Play(control.audiomanager.zombieBite1);
                }
                else
                {
                    control.audiomanager.Play(control.audiomanager.zombieBite2);
                }
                if (dead == false)
                {
                    armatureComponent.animation.Play("bite", 1);
                }
                // A normal zombie hits for 70% of damage, truncated to an int, every 0.5 s.
                StartCoroutine(hitPlayer((int)(damage * 0.7f), control.player.GetComponent<PlayerMovement>()));
                yield return new WaitForSeconds(0.5f);
                if (dead == false)
                {
                    armatureComponent.animation.Play("standing", 1);
                }
            }
        }
        // Clearing these lets Update resume the chase and lets a new contact start a fresh loop.
        currentAttack = null;
        attacking = false;
        touchingPlayer = false;
        if (boss)
        {
            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Leaving contact ends the bite loop at its next condition check.
        if (collision.gameObject.name == "player")
        {
            touchingPlayer = false;
        }
    }

    void Update()
    {
        // While paused or ended, the armature stops and Update returns early. The first unpaused
        // frame resumes the animation.
        if (control.gamePaused || control.gameEnded)
        {
            lastAnimPlayed = armatureComponent.animation.lastAnimationName;
            armatureComponent.animation.Stop();
            paused = true;
            return;
        }
        if (paused)
        {
            paused = false;
            armatureComponent.animation.Play();
        }

        // Moving past its edge reference raises the shared counter for that side, and coming back
        // lowers it. Because crossed starts true, a zombie that spawns already past its reference
        // counts on its first frame.
        if (onRight)
        {
            if (control.referenceRight.transform.position.x < transform.position.x && crossed == true)
            {
                crossed = false;
                control.exclemationRightTurnedOn++;
            }
            else if (control.referenceRight.transform.position.x > transform.position.x && crossed == false)
            {
                crossed = true;
                control.exclemationRightTurnedOn -= 1;
            }
        }
        else
        {
            if (control.refrenceLeft.transform.position.x > transform.position.x && crossed == true)
            {
                crossed = false;
                control.exclemationLeftTurnedOn++;
            }
            else if (control.refrenceLeft.transform.position.x < transform.position.x && crossed == false)
            {
                crossed = true;
                control.exclemationLeftTurnedOn -= 1;
            }
        }
        

            // The bar hides at full health and stays 3.8 units above the zombie once damaged.
            if (healtBar != null)
        {
            if (health == healthMax)
            {
                healtBar.SetActive(false);
            }
            else
            {
                healtBar.SetActive(true);
            }
           
        }
        if(healtBar != null)
        {
            healtBar.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 3.8f);
        }
        if (control.gamePaused || control.gameEnded)
        {
            return;
        }

        if(health > 0)
        {
            healthBarControl.fillAmount = health / healthMax;
            // Chases only when not touching the player or a barricade and not attacking.
            if (touchingPlayer == false && touchingBarrciade == false && attacking==false)
            {
                if (armatureComponent.animation.lastAnimationName == "standing")
                {
                    armatureComponent.animation.Play(walkingAnim,-1);
                }
                // When a one-shot animation such as hit or bite finishes, walking resumes and
                // gotShot clears. During a boss mechanic the attack coroutine restores walking
                // instead.
                if (armatureComponent.animation.isCompleted)
                {
                    if (!bossMechanic)
                    {
                        armatureComponent.animation.Play(walkingAnim, -1);
                        gotShot = false;
                    }
                    
                }
                // A 0.05-unit dead zone keeps the facing from flickering when the zombie is
                // straight above or below the player.
                if (transform.position.x - player.transform.position.x > 0.05f)
                {
                    armatureComponent.armature.flipX = false;
                }
                else if (transform.position.x - player.transform.position.x < -0.05f)
                {
                    armatureComponent.armature.flipX = true;
                }
                // The step is per frame, not scaled by frame time. At speed 2 the zombie moves
                // 0.04 units each frame.
                transform.position = Vector2.MoveTowards(transform.position, player.transform.position, 0.02f * speed);
            }

        }
        else
        {
            healthBarControl.fillAmount = 0;
            // After the death handling has run, waits for the die animation to finish, then fades
            // the zombie. A boss also ends the game with true.
            if (armatureComponent.animation.isCompleted && dead)
            {
                StartCoroutine(fadeDeadZombie());
                if (boss)
                {
                    control.EndGame(true);
                }
            }
            else
            {
                if (dead == false)
                {
                    // A zombie that dies past an edge reference removes its share from that side's
                    // counter.
                    if (control.referenceRight.transform.position.x < transform.position.x)
                    {
                        control.exclemationRightTurnedOn -= 1;
                    }
                    else if (control.refrenceLeft.transform.position.x > transform.position.x)
                    {
                        control.exclemationLeftTurnedOn -= 1;

                    }

                    control.zombiesOnScreen--;
                    GameObject drop;
                    // coinsToSpawn, from 0 to 3, is the total budget for extra coins plus pickups.
                    // Offsets lie in -2..0 on each axis because the upper bound is excluded.
                    int coinsSpawned = 0;
                    int coinsToSpawn = rnd.Next(0, 4);
                    int xOffset = rnd.Next(-2, 1);
                    int yOffset = rnd.Next(-2, 1);
                    // The bound is drawn again at every check, so the loop stops at the first draw
                    // that is not above i.
                    for (int i = 0; i < rnd.Next(0, 4); i++)
                    {
                        drop = Instantiate(coin, gameObject.transform.parent);
                        drop.transform.position = gameObject.transform.position;
                        drop.transform.DOScale(1, 0);
                        drop.transform.DOMove(drop.transform.position + new Vector3(xOffset, yOffset), 0.5f);
                        xOffset = rnd.Next(-2, 1);
                        yOffset = rnd.Next(-2, 1);
                        coinsSpawned++;
                    }

                    // This coin is always dropped and does not count against the budget.
                    drop = Instantiate(coin, gameObject.transform.parent);
                    drop.transform.position = gameObject.transform.position;
                    drop.transform.DOScale(1, 0);
                    drop.transform.DOMove(drop.transform.position + new Vector3(xOffset, yOffset), 0.5f);
                    xOffset = rnd.Next(-2, 1);
                    yOffset = rnd.Next(-2, 1);

                    control.zombiesKilled++;
                    // Each pass rolls 0–4. Rolls 1–3 try every owned gun's ammo (gun1 at 1/2, the
                    // others at 1/3), 4 drops a medkit, and 0 drops nothing. One pass can drop
                    // several ammo items and go past the budget. With coinsToSpawn 3 and one extra
                    // coin, two budget slots remain.
                    while (coinsSpawned < coinsToSpawn)
                    {
                        int dropRoll = rnd.Next(5);
                        if (dropRoll == 1 || dropRoll == 2 || dropRoll == 3)
                        {
                            if (PlayerPrefs.GetInt("gun1") == 1 && rnd.Next(0, 2) == 1)
                            {
                                drop = Instantiate(gun1ammo, gameObject.transform.parent);
                                drop.transform.position = gameObject.transform.position;
                                drop.transform.DOMove(drop.transform.position + new Vector3(xOffset, yOffset), 0.5f);
                                drop.transform.DOScale(1, 0);
                                xOffset = rnd.Next(-2, 1);
                                yOffset = rnd.Next(-2, 1);
                                coinsSpawned++;
                            }
                            if (PlayerPrefs.GetInt("gun2") == 1 && rnd.Next(0, 3) == 2)
                            {

                                drop = Instantiate(gun2ammo, gameObject.transform.parent);
                                drop.transform.position = gameObject.transform.position;
                                drop.transform.DOMove(drop.transform.position + new Vector3(xOffset, yOffset), 0.5f);
                                drop.transform.DOScale(1, 0);
                                xOffset = rnd.Next(-2, 1);
                                yOffset = rnd.Next(-2, 1);
                                coinsSpawned++;
                            }
                            if (PlayerPrefs.GetInt("gun3") == 1 && rnd.Next(0, 3) == 2)
                            {
                                drop = Instantiate(gun3ammo, gameObject.transform.parent);
                                drop.transform.position = gameObject.transform.position;
                                drop.transform.DOMove(drop.transform.position + new Vector3(xOffset, yOffset), 0.5f);
                                drop.transform.DOScale(1, 0);
                                xOffset = rnd.Next(-2, 1);
                                yOffset = rnd.Next(-2, 1);
                                coinsSpawned++;
                            }
                            if (PlayerPrefs.GetInt("gun4") == 1 && rnd.Next(0, 3) == 2)
                            {
                                drop = Instantiate(gun4ammo, gameObject.transform.parent);
                                drop.transform.position = gameObject.transform.position;
                                drop.transform.DOMove(drop.transform.position + new Vector3(xOffset, yOffset), 0.5f);
                                drop.transform.DOScale(1, 0);
                                xOffset = rnd.Next(-2, 1);
                                yOffset = rnd.Next(-2, 1);
                                coinsSpawned++;
                            }
                            if (PlayerPrefs.GetInt("gun5") == 1 && rnd.Next(0, 3) == 2)
                            {
                                drop = Instantiate(gun5ammo, gameObject.transform.parent);
                                drop.transform.position = gameObject.transform.position;
                                drop.transform.DOMove(drop.transform.position + new Vector3(xOffset, yOffset), 0.5f);
                                drop.transform.DOScale(1, 0);
                                xOffset = rnd.Next(-2, 1);
                                yOffset = rnd.Next(-2, 1);
                                coinsSpawned++;
                            }
                        }
                        else if (dropRoll == 4)
                        {
                            drop = Instantiate(medkit, gameObject.transform.parent);
                            drop.transform.position = gameObject.transform.position;
                            drop.transform.DOMove(drop.transform.position + new Vector3(xOffset, yOffset), 0.5f);
                            drop.transform.DOScale(1, 0);
                            xOffset = rnd.Next(-2, 1);
                            yOffset = rnd.Next(-2, 1);
                            coinsSpawned++;
                        }

                    }
                    // Destroying the bar also ends healthBarAnim, and the disabled collider stops
                    // further trigger contacts.
                    Destroy(healtBar);
                    gameObject.GetComponent<BoxCollider2D>().enabled = false;
                    StopCoroutine("zombieHit");
                    if (boss == true)
                    {
                        armatureComponent.animation.Reset();
                        armatureComponent.animation.Play("dieing", 1);
                        
                        
                        
                    }
                    else
                    {
                        // The die animation cycles dieing1 to dieing3 through a counter shared on
                        // the controller. At 3 it plays dieing3 and becomes 4, and the next death
                        // resets it to 1.
                        if(control.zombieDieAnim==4)
                        {
                            control.zombieDieAnim = 1;
                        }
                        armatureComponent.animation.Reset();
                        armatureComponent.animation.Play("dieing" + control.zombieDieAnim, 1);
                        control.zombieDieAnim++;
                    }
                    dead = true;
                }
            }
        }


    }

    /// <summary>
    /// Fades every child mesh material over 0.5 s and deactivates the object after 0.4 s.
    /// </summary>
    IEnumerator fadeDeadZombie()
    {
        foreach (MeshRenderer item in gameObject.transform.GetComponentsInChildren<MeshRenderer>())
        {
            item.material.DOFade(0, 0.5f);
        }
        yield return new WaitForSeconds(0.4f);
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Ends the hit reaction 0.2 s after the first hit of a burst. Hits that land while the timer
    /// runs do not extend it.
    /// </summary>
    IEnumerator ResetGotShot()
    {
        yield return new WaitForSeconds(0.2f);
        gotShot = false;
        resetGotShot = null;
    }
    /// <summary>
    /// An unflipped zombie, which faces left toward a player on its left, is pushed right. A
    /// flipped one is pushed left, so the push goes away from the facing direction. During a boss
    /// mechanic no hit animation plays and gotShot stays false, so the attack continues.
    /// </summary>
    public void knockBack()
    {
        animator.SetTrigger("hit");
        int KnockBackMultiplier = 1;
        if (armatureComponent.armature.flipX)
        {
            KnockBackMultiplier = -1;
        }
        Vector3 knockBack = new Vector3(gameObject.transform.position.x + konckBackAmmount * KnockBackMultiplier, gameObject.transform.position.y);
        if (bossMechanic == false)
        {
            armatureComponent.animation.Play("hit", 1);
            gotShot = true;
        }
        if (konckBackAmmount != 0)
        {
            gameObject.transform.DOMove(knockBack, 0.4f);
        }

        if (resetGotShot == null)
        {
            resetGotShot = StartCoroutine(ResetGotShot());
        }
    }
    /// <summary>
    /// Lowers the player's health at once. The coroutine runs to its end within the StartCoroutine
    /// call.
    /// </summary>
    IEnumerator hitPlayer(int damage, PlayerMovement player)
    {
        player.health -= damage;
        yield break;
    }

    /// <summary>
    /// Exposes the armature's sorting order through ObjectSort, so outside code can layer zombies.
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
