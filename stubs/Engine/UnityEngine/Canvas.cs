// Stand-in for UnityEngine's Canvas: the root of a UI tree (nothing is drawn).
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
    }
}
