// Stands in for the Unity engine (part: audio — no sound card; sources keep their state, a clip lasts its length).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip() { }
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        private float m_Time;
        private int m_StartFrame;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public float panStereo { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (clip == null) return;
            isPlaying = true;
            m_Time = 0;
            m_StartFrame = Time.frameCount;
            EngineHost.Output("[audio] " + name + ": " + clip.name);
        }

        public void Stop() { isPlaying = false; }

        internal override void EngineTick()
        {
            if (!isPlaying || loop || !enabled || m_StartFrame == Time.frameCount) return;
            // Playing time advances at one second per second whatever the pitch, unlike Unity,
            // where the pitch changes the playing speed.
            m_Time += Time.deltaTime;
            if (clip == null || m_Time >= clip.length) isPlaying = false;
        }
    }

    public class AudioReverbFilter : Behaviour
    {
        public float room { get; set; } = -1000f;
    }
}
