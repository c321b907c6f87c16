// Stand-in for UnityEngine.UI's GridLayoutGroup: lays children in a grid (no layout is computed).
namespace UnityEngine.UI
{
    public class GridLayoutGroup : LayoutGroup
    {
    }
}
