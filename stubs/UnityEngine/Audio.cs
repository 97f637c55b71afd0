// Stand-in for Unity's audio: AudioSource, AudioListener, AudioRolloffMode.
// Nothing is heard. A source plays its clip for the clip's length (in real time, as Unity's audio ignores
// Time.timeScale), then stops unless it loops; it plays on enable when playOnAwake is set and it has a clip.
using StandIn;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1 }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour, ITick, ILive
    {
        bool playing, paused;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; } = AudioRolloffMode.Logarithmic;
        public float time { get; set; }
        public bool isPlaying { get { return playing && !paused; } }

        // a source without a clip, or one that is disabled or inactive, doesn't play; a paused one resumes
        public void Play()
        {
            if (clip == null || !isActiveAndEnabled) return;
            if (!paused) time = 0f;
            playing = true;
            paused = false;
        }

        public void Pause() { if (playing) paused = true; }

        public void Stop()
        {
            playing = paused = false;
            time = 0f;
        }

        void ITick.Tick()
        {
            if (!isPlaying) return;
            if (clip == null) { Stop(); return; }
            time += PlayerLoop.FrameStep * pitch;
            if (time < clip.length - 1e-5f) return;
            if (loop && clip.length > 0f) time -= clip.length;
            else Stop();
        }

        void ILive.LiveChanged(bool live)
        {
            if (!live) Stop();
            else if (playOnAwake && clip != null) Play();
        }
    }
}
