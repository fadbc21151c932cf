/*
 * Tracks which zombies are inside the grenade's trigger and whether the player is, then on Explode
 * damages all of them over time and destroys the grenade. The enter and exit handlers keep the
 * zombies list and the player field current only until exploding is set, after which the set no
 * longer changes. Explode starts the controller's screen shake, hits each tracked zombie with a
 * 0.02 s gap between them, then the player, and removes the grenade after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GrenadeScript : MonoBehaviour
{
    public List<ZombieController> zombies = new List<ZombieController>();

    public PlayerMovement player;

    public GameController control;

    bool exploding = false;

    private void Awake()
    {
        control = GameObject.Find("GM").GetComponent<GameController>();
    }

    /// <summary>
    /// Zombies destroyed after entering are skipped by the null check. Each hit runs as a coroutine
    /// on this object, and 250 damage takes 25 steps of at least 0.02 s, about 0.5 s, so the
    /// one-second wait lets them finish before Destroy stops them.
    /// </summary>
    public IEnumerator Explode()
    {
        exploding = true;

        StartCoroutine(control.ScrenShake());

        foreach (ZombieController zombie in zombies)
        {
            if (zombie != null)
            {
                zombie.armatureComponent.animation.Play("hit", 1);
                zombie.gotShot = true;
                StartCoroutine(hitZ(250, zombie));
                yield return new WaitForSeconds(0.02f);
            }
        }

        if (player != null)
        {
            StartCoroutine(hitP(250, player));
        }
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }

    /// <summary>
    /// Only objects tagged with one of the five zombie kinds, or Player, are tracked.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (exploding == false)
        {
            Debug.Log(collision.gameObject.name);
            if (collision.gameObject.tag == "runner" || collision.gameObject.tag == "tank" || collision.gameObject.tag == "bruiser" || collision.gameObject.tag == "normal" || collision.gameObject.tag == "rager")
            {
                zombies.Add(collision.gameObject.GetComponent<ZombieController>());
            }

            if (collision.gameObject.tag == "Player")
            {
                player = collision.gameObject.GetComponent<PlayerMovement>();
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (exploding == false)
        {
            if (collision.gameObject.tag == "runner" || collision.gameObject.tag == "tank" || collision.gameObject.tag == "bruiser" || collision.gameObject.tag == "normal" || collision.gameObject.tag == "rager")
            {
                zombies.Remove(collision.gameObject.GetComponent<ZombieController>());
            }

            if (collision.gameObject.tag == "Player")
            {
                player = null;
            }
        }
    }

    /// <summary>
    /// Deals damage in 10-point chunks, one per 0.02 s wait, so 250 gives 25 chunks. A value that
    /// is not a multiple of 10 rounds up: 25 gives three chunks, 30 points in all.
    /// </summary>
    IEnumerator hitP(int dmg, PlayerMovement play)
    {
        while (dmg > 0)
        {
            play.health -= 10;
            yield return new WaitForSeconds(0.02f);
            dmg -= 10;
        }
    }

    IEnumerator hitZ(int dmg, ZombieController zombie)
    {
        while (dmg > 0)
        {
            zombie.health -= 10;
            yield return new WaitForSeconds(0.02f);
            dmg -= 10;
        }
    }
}
