// Stand-in for the Unity engine: AudioSource, a player of one clip. It keeps its state (clip,
// volume, loop, playing) and makes no sound. The clips are blank, so a sound that does not loop
// has ended by the next frame.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private bool playing;
        private int startFrame;

        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        public bool isPlaying => playing && (loop || Time.frameCount == startFrame);

        public void Play() { playing = true; startFrame = Time.frameCount; }
        public void Stop() { playing = false; }

        /// <summary>Goes on after a pause; nothing here pauses a source.</summary>
        public void UnPause() { }
    }
}
