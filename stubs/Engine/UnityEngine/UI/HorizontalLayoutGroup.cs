// Stand-in for UnityEngine.UI's HorizontalLayoutGroup: lays children in a row (no layout is computed).
namespace UnityEngine.UI
{
    public class HorizontalLayoutGroup : LayoutGroup
    {
    }
}
