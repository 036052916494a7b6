// Stands in for the Unity engine (part: video — no decoder; a video ends after its clip's length).
namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public VideoClip() { }
        public double length { get; set; }
    }

    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        private double m_Time;
        private int m_StartFrame;
        private bool m_Playing;

        public VideoClip clip { get; set; }
        public event EventHandler loopPointReached;

        public void Play()
        {
            if (clip == null) return;
            m_Playing = true;
            m_Time = 0;
            m_StartFrame = Time.frameCount;
            EngineHost.Output("[video] started " + clip.name);
        }

        public void Stop() { m_Playing = false; }

        // No decoder: there is no sound track to route to the source.
        public void SetTargetAudioSource(ushort trackIndex, AudioSource source) { }

        internal override void EngineTick()
        {
            if (!m_Playing || !enabled || m_StartFrame == Time.frameCount) return;
            m_Time += Time.deltaTime;
            if (m_Time < clip.length) return;
            m_Playing = false;
            EngineHost.Output("[video] ended " + clip.name);
            if (loopPointReached == null) return;
            foreach (EventHandler h in loopPointReached.GetInvocationList())
            {
                try { h(this); }
                catch (System.Exception e) { Messages.Report(e); }
            }
        }
    }
}
