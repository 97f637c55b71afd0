// Stand-in for Unity's UI: RectTransform, UnityEngine.UI.Image and the UnityEngine.EventSystems namespace.
// A GameObject gets a RectTransform by AddComponent<RectTransform>() or new GameObject(name, typeof(RectTransform)), as in Unity.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public float fillAmount { get; set; } = 1f;
    }
}

namespace UnityEngine.EventSystems
{
    // src imports the namespace and uses nothing from it
    static class NamespacePresence { }
}
