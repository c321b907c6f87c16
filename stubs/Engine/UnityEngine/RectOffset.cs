// Stand-in for UnityEngine's RectOffset: its left padding (the one the game reads).
namespace UnityEngine
{
    [System.Serializable]
    public class RectOffset
    {
        public int left;
    }
}
