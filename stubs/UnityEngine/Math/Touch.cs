// Stand-in for Unity's UnityEngine.Touch: written from how the game's scripts call it.
namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }
}
