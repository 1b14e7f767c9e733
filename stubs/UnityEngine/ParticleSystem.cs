// Stand-in for the Unity engine: ParticleSystem. It keeps whether it plays; no particles are made.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        /// <summary>Play, Stop and Pause act on the child systems too, as Unity's default does.</summary>
        public void Play() { foreach (ParticleSystem p in Tree()) p.isPlaying = true; }
        public void Stop() { foreach (ParticleSystem p in Tree()) p.isPlaying = false; }
        public void Pause() { foreach (ParticleSystem p in Tree()) p.isPlaying = false; }

        private ParticleSystem[] Tree() => GetComponentsInChildren<ParticleSystem>(true);
    }
}
