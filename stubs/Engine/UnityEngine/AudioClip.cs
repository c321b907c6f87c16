// Stand-in for UnityEngine's AudioClip: a sound asset with a length in seconds.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }
}
