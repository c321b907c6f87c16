// Stand-in for UnityEngine's RectOffset: left, right, top and bottom paddings.
namespace UnityEngine
{
    [System.Serializable]
    public class RectOffset
    {
        public int left;
        public int right;
        public int top;
        public int bottom;
    }
}
