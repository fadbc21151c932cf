/*
 * Runs the grenade cooldown: it clears grenadeReady on the controller found on GM, fills this
 * object's Image over 3000 waits of at least 0.01 s, then sets the flag back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GrenadeCooldown : MonoBehaviour
{
    GameController control;
    public IEnumerator Cooldown()
    {
        control.grenadeReady = false;

        for (int i = 0; i != 3000; i++)
        {
            gameObject.GetComponent<Image>().fillAmount = i / 3000f;
            gameObject.transform.GetChild(0).GetComponent<Image>().fillAmount = (i % 3000);
            yield return new WaitForSeconds(0.01f);
        }

        control.grenadeReady = true;
    }

    private void Awake()
    {
        control = GameObject.Find("GM").GetComponent<GameController>();
    }
}
