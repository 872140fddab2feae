// Stand-in for the Unity engine's audio: AudioSource and AudioListener hold their state and play
// nothing; a source is playing from Play() until Stop().
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        public float volume = 1f;
        bool playing;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }
}
