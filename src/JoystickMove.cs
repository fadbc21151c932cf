/*
 * Pulls this object toward its first child with a half-second tween whenever the two are 1.8 units
 * or more apart.
 */
using UnityEngine;
using DG.Tweening;

public class JoystickMove : MonoBehaviour
{
    void Update()
    {
        if (Vector2.Distance(gameObject.transform.position, gameObject.transform.GetChild(0).transform.position) >= 1.8f)
        {
            gameObject.transform.DOMove(gameObject.transform.GetChild(0).transform.position, 0.5f);
        }
    }
}
