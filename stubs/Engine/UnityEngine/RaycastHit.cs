// Stand-in for UnityEngine's RaycastHit: where a Physics ray hit.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point;
    }
}
