// Stand-in for UnityEngine.UI's LayoutElement: holds its layout settings (no layout is computed).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class LayoutElement : UIBehaviour
    {
        public bool ignoreLayout { get; set; }
        public float preferredHeight { get; set; } = -1f;
    }
}
