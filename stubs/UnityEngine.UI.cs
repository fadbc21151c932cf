// Stand-in for Unity's UI package (UnityEngine.UI) and its event types (UnityEngine.EventSystems),
// not Unity's code: the graphics, images and buttons the scripts read and set. Nothing is drawn;
// the example program routes taps and pointer events to them in the EventSystem's place.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>A drawable UI element: its colour and whether it catches taps.</summary>
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
    }

    public class Image : Graphic
    {
        public enum Type
        {
            Simple,
            Filled
        }

        float _fillAmount = 1;

        public Sprite sprite { get; set; }
        public Type type { get; set; }

        /// <summary>Clamped to 0..1.</summary>
        public float fillAmount
        {
            get => _fillAmount;
            set => _fillAmount = value < 0 ? 0 : value > 1 ? 1 : value;
        }
    }

    /// <summary>A tap runs onClick, unless the Button or its object is disabled.</summary>
    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>A pointer event: where the finger is, in screen pixels.</summary>
    public class PointerEventData
    {
        public Vector2 position { get; set; }
    }
}
