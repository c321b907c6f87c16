// Stand-in for UnityEngine's Touch: one finger's screen position and phase.
namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }
}
