/*
 * Joystick whose base is hidden until a press, shown under the touch point, and hidden again on
 * release.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class FloatingJoystick : Joystick
{
    protected override void Start()
    {
        base.Start();
        // Hidden after base.Start so the joystick stays invisible until the first press.
        background.gameObject.SetActive(false);
    }
    

    public override void OnPointerDown(PointerEventData eventData)
    {
     
        background.anchoredPosition = ScreenPointToAnchoredPosition (eventData.position);
        background.gameObject.SetActive(true);
        base.OnPointerDown(eventData);
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        background.gameObject.SetActive(false);
        base.OnPointerUp(eventData);
    }
}
