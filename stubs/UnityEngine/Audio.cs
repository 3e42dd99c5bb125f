// Stand-in for the Unity engine: AudioSource and AudioClip, state only (no sound is played).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        bool m_isPlaying;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get { return m_isPlaying; } }

        public void Play() { m_isPlaying = clip != null; }
        public void Stop() { m_isPlaying = false; }
        /// <summary>No sound here: a one-shot leaves no state.</summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
}
