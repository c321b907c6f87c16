// Stand-in for UnityEngine's ParticleSystem: remembers whether it plays and its start colour (no particles).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public Color startColor { get; set; } = Color.white;
        public float startSpeed { get; set; } = 5f;

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
