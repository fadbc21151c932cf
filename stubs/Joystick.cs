// Stand-in for the on-screen joystick pack's base classes (Joystick, VariableJoystick), not the
// pack's code: written from what FixedJoystick, FloatingJoystick, DynamicJoystick, PlayerMovement
// and JoystickPlayerExample use. A finger on the background gives Horizontal and Vertical in
// -1..1: its offset from the background's centre over the background's half size, clamped to 1,
// and 0 inside the dead zone. The handle follows the finger. Positions are screen pixels.
using UnityEngine;
using UnityEngine.EventSystems;

public class Joystick : MonoBehaviour
{
    [SerializeField] protected float deadZone = 0;
    [SerializeField] protected RectTransform background = null;
    [SerializeField] protected RectTransform handle = null;

    RectTransform baseRect;
    Vector2 input = Vector2.zero;

    public float Horizontal => input.x;
    public float Vertical => input.y;

    protected virtual void Start()
    {
        baseRect = GetComponent<RectTransform>();
        handle.anchoredPosition = Vector2.zero;
    }

    public virtual void OnPointerDown(PointerEventData eventData) => OnDrag(eventData);

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 radius = background.sizeDelta / 2;
        input = (eventData.position - (Vector2)background.position) / radius;
        HandleInput(input.magnitude, input.normalized, radius, null);
        handle.anchoredPosition = input * radius;
    }

    /// <summary>Zero inside the dead zone, and at most 1 long.</summary>
    protected virtual void HandleInput(float magnitude, Vector2 normalised, Vector2 radius, Camera cam)
    {
        if (magnitude <= deadZone)
            input = Vector2.zero;
        else if (magnitude > 1)
            input = normalised;
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        input = Vector2.zero;
        handle.anchoredPosition = Vector2.zero;
    }

    /// <summary>A screen point as a position inside this joystick's own rect.</summary>
    protected Vector2 ScreenPointToAnchoredPosition(Vector2 screenPosition) => screenPosition - (Vector2)baseRect.position;
}

public class VariableJoystick : Joystick { }
