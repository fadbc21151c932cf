/*
 * Joystick whose base appears where the screen is pressed and is dragged along when the handle is
 * pulled beyond moveThreshold, so the handle never ends up farther out than the threshold.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class DynamicJoystick : Joystick
{
    [SerializeField] private float moveThreshold = 1f;
  
    /// <summary>
    /// The setter stores the absolute value, e.g. -0.5 becomes 0.5.
    /// </summary>
    public float MoveThreshold {get {return moveThreshold;} set {moveThreshold = Mathf.Abs(value);}}
    
    protected override void Start()
    {
        // Reassigning through the property applies Abs to the inspector value before base.Start
        // runs.
        MoveThreshold = moveThreshold;
        base.Start();
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        background.anchoredPosition = ScreenPointToAnchoredPosition (eventData.position);
        background.gameObject.SetActive(true);
        base.OnPointerDown(eventData);
    }

   

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
    }

    protected override void HandleInput(float magnitude, Vector2 normalised, Vector2 radius, Camera cam)
    {
        if (magnitude > moveThreshold)
        {
            // Example: magnitude 1.3, threshold 1, normalised (1,0), radius (100,100) gives
            // (1,0)*0.3*(100,100) = (30,0), moving the base 30 units right.
            Vector2 difference = normalised * (magnitude - moveThreshold) * radius;
            background.anchoredPosition += difference;
        }
        base.HandleInput(magnitude, normalised, radius, cam);
    }
}
