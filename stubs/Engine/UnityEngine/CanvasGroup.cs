// Stand-in for UnityEngine's CanvasGroup: holds its alpha.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }
}
