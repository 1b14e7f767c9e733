// Stand-in for the Unity engine: AudioSource, a player of one clip. It keeps its state (clip,
// volume, loop, playing or paused) and makes no sound. The clips are blank, so a sound that does
// not loop has ended by the next frame.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private bool playing;
        private bool paused;
        private int startFrame;

        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool mute;

        public bool isPlaying => playing && !paused && (loop || Time.frameCount == startFrame);

        public void Play() { playing = true; paused = false; startFrame = Time.frameCount; }
        public void Stop() { playing = false; paused = false; }
        public void Pause() { paused = true; }
        public void UnPause() { paused = false; }
    }
}
