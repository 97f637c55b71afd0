// Stand-in for the Universal Video Texture plug-in (the project's copy, which reports `ended`): VideoTexture_FullScreen, UVT_PlayMode.
// A full-screen image-sequence video; nothing is loaded or drawn, Play runs the frames up to lastFrame over time.
using UnityEngine;
using StandIn;

public enum UVT_PlayMode { Once }

public class VideoTexture_FullScreen : MonoBehaviour, ITick
{
    const float FramesPerSecond = 30f;

    public string FileName;
    public string digitsFormat;
    public int lastFrame;
    public UVT_PlayMode playMode;
    public bool ended;

    bool playing;
    float frame;

    public void Play()
    {
        frame = 0f;
        ended = false;
        playing = true;
    }

    void ITick.Tick()
    {
        if (!playing) return;
        frame += Time.deltaTime * FramesPerSecond;
        if (frame < lastFrame) return;
        playing = false;
        ended = true;
    }
}
