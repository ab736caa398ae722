// Stand-in for UnityEngine.AudioSource and AudioListener (Unity engine), written from the game's calls.
namespace UnityEngine
{
    // No sound is made: a source counts as playing from Play until Stop.
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_audioClip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private bool m_Loop;
        [System.NonSerialized] private bool playing;

        public AudioClip clip
        {
            get { return m_audioClip; }
            set { m_audioClip = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public bool isPlaying
        {
            get { return playing && m_audioClip != null; }
        }

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }

        // A one-shot mixes over the source's clip and leaves its state alone.
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }
    }

    public sealed class AudioListener : Behaviour
    {
    }
}
