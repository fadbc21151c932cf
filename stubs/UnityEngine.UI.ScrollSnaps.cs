// Stand-in for the UI scroll-snap add-on (UnityEngine.UI.ScrollSnaps), not its code: the scripts
// only hold a field of DirectionalScrollSnap and never call it.
namespace UnityEngine.UI.ScrollSnaps
{
    public class DirectionalScrollSnap : MonoBehaviour { }
}
