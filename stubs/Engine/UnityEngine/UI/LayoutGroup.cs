// Stand-in for UnityEngine.UI's LayoutGroup: holds its padding (no layout is computed).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class LayoutGroup : UIBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
    }
}
