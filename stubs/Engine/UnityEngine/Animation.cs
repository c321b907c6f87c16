// Stand-in for UnityEngine's (legacy) Animation: remembers that it was played (no clips run).
namespace UnityEngine
{
    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        public bool Play()
        {
            isPlaying = true;
            return true;
        }
    }
}
