// Stand-in for UnityEngine.UI's ScrollRect: holds its scroll positions (0 to 1).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public float verticalNormalizedPosition { get; set; } = 1f;
        public bool vertical { get; set; } = true;
    }
}
