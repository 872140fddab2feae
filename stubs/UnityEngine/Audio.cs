// Stand-in for the Unity engine's audio: AudioSource and AudioListener hold their state and play
// nothing; a source is playing from Play() until Stop().
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool playOnAwake = true;
        bool playing;

        public bool isPlaying
        {
            get { return playing; }
        }

        void Awake()
        {
            if (playOnAwake && clip != null)
                playing = true;
        }

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }

        public void Pause()
        {
            playing = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }
}
