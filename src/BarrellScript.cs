/*
 * Trigger zone on a child object that reports to its parent's MapObjectController which zombies
 * and which player are currently inside it. Entering adds, leaving removes, and Start fetches the
 * controller, so this object needs a parent carrying that component.
 */
using System.Collections.Generic;
using UnityEngine;

public class BarrellScript : MonoBehaviour
{
    MapObjectController control;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only these five tags count as zombies; anything else entering the trigger is ignored.
        if (collision.gameObject.tag == "runner" || collision.gameObject.tag == "tank" || collision.gameObject.tag == "bruiser" || collision.gameObject.tag == "normal" || collision.gameObject.tag == "rager")
            control.zombies.Add(collision.gameObject.GetComponent<ZombieController>());

        if (collision.gameObject.tag == "Player")
        {
            control.player = collision.gameObject.GetComponent<PlayerMovement>();
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "runner" || collision.gameObject.tag == "tank" || collision.gameObject.tag == "bruiser" || collision.gameObject.tag == "normal" || collision.gameObject.tag == "rager")
            control.zombies.Remove(collision.gameObject.GetComponent<ZombieController>());

        if (collision.gameObject.tag == "Player")
        {
            // Leaving clears the reference, so the controller sees no player while the player is
            // outside.
            control.player = null;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        control = this.transform.parent.GetComponent<MapObjectController>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
