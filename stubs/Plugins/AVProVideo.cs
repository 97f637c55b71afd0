// Stand-in for the AVPro Video plug-in (RenderHeads.Media.AVProVideo): MediaPlayer, its events and control, ApplyToMaterial.
// Nothing is decoded or drawn. A video opened from a file that exists plays for the duration in its MP4
// header (in real time), raising Started when it starts and FinishedPlaying at its end; a missing file
// raises Error.
using System;
using System.Collections.Generic;
using System.IO;
using StandIn;
using UnityEngine;
using Object = UnityEngine.Object;

namespace RenderHeads.Media.AVProVideo
{
    public enum ErrorCode { None = 0, LoadFailed = 100 }

    public class MediaPlayerEvent
    {
        public enum EventType { Started, FinishedPlaying, Error }

        readonly List<Action<MediaPlayer, EventType, ErrorCode>> listeners = new List<Action<MediaPlayer, EventType, ErrorCode>>();

        public void AddListener(Action<MediaPlayer, EventType, ErrorCode> call) { listeners.Add(call); }

        internal void Invoke(MediaPlayer player, EventType type, ErrorCode code)
        {
            foreach (Action<MediaPlayer, EventType, ErrorCode> call in listeners.ToArray()) call(player, type, code);
        }

        // for a cloned player: listeners on components of the original hierarchy go to their clones
        internal MediaPlayerEvent Clone(Dictionary<Object, Object> map)
        {
            MediaPlayerEvent copy = new MediaPlayerEvent();
            foreach (Action<MediaPlayer, EventType, ErrorCode> call in listeners)
                copy.listeners.Add(call.Target is Object o && map.TryGetValue(o, out Object clone)
                    ? (Action<MediaPlayer, EventType, ErrorCode>)Delegate.CreateDelegate(call.GetType(), clone, call.Method)
                    : call);
            return copy;
        }
    }

    public interface IMediaControl
    {
        bool IsPaused();
        bool IsPlaying();
    }

    public class MediaPlayer : MonoBehaviour, IMediaControl, ITick, ICloned
    {
        public enum FileLocation { RelativeToStreamingAssetsFolder }

        public string m_VideoPath;

        MediaPlayerEvent events = new MediaPlayerEvent();
        bool opened, playing, paused, started, failed;
        float time, duration;

        public MediaPlayerEvent Events { get { return events; } }
        public IMediaControl Control { get { return this; } }

        public bool OpenVideoFromFile(FileLocation location, string path, bool autoPlay = true)
        {
            CloseVideo();
            m_VideoPath = path;
            string file = Path.Combine(Application.streamingAssetsPath, path);
            failed = !File.Exists(file);
            if (failed) return false;
            duration = Mp4Duration(File.ReadAllBytes(file));
            opened = true;
            playing = autoPlay;
            return true;
        }

        public void Play()
        {
            if (!opened) return;
            playing = true;
            paused = false;
        }

        public void Pause()
        {
            if (!opened) return;
            playing = false;
            paused = true;
        }

        public void CloseVideo()
        {
            opened = playing = paused = started = failed = false;
            time = duration = 0f;
        }

        bool IMediaControl.IsPaused() { return paused; }
        bool IMediaControl.IsPlaying() { return playing; }

        // the events come in the frame after the call that causes them, as the plug-in raises them in its update
        void ITick.Tick()
        {
            if (failed)
            {
                failed = false;
                events.Invoke(this, MediaPlayerEvent.EventType.Error, ErrorCode.LoadFailed);
                return;
            }
            if (!playing) return;
            if (!started)
            {
                started = true;
                events.Invoke(this, MediaPlayerEvent.EventType.Started, ErrorCode.None);
                if (!playing) return;
            }
            time += PlayerLoop.FrameStep;
            if (time < duration - 1e-5f) return;
            playing = false;
            events.Invoke(this, MediaPlayerEvent.EventType.FinishedPlaying, ErrorCode.None);
        }

        void ICloned.Cloned(Dictionary<Object, Object> map) { events = events.Clone(map); }

        // the duration in seconds from the movie header ('moov'/'mvhd', version 0 or 1); 0 if there is none
        static float Mp4Duration(byte[] data)
        {
            int moov = FindBox(data, 0, data.Length, "moov", out int moovEnd);
            if (moov < 0) return 0f;
            int mvhd = FindBox(data, moov, moovEnd, "mvhd", out int mvhdEnd);
            if (mvhd < 0 || mvhd + 4 > mvhdEnd) return 0f;
            bool v1 = data[mvhd] == 1;
            int at = mvhd + 4 + (v1 ? 16 : 8);
            if (at + (v1 ? 12 : 8) > mvhdEnd) return 0f;
            ulong timescale = BigEndian(data, at, 4);
            ulong length = BigEndian(data, at + 4, v1 ? 8 : 4);
            return timescale == 0 ? 0f : (float)((double)length / timescale);
        }

        // finds a box among the boxes in [from, to): returns where its content starts, and where it ends
        static int FindBox(byte[] data, int from, int to, string type, out int end)
        {
            for (int at = from; at + 8 <= to;)
            {
                long size = (long)BigEndian(data, at, 4);
                int header = 8;
                if (size == 1 && at + 16 <= to) { size = (long)BigEndian(data, at + 8, 8); header = 16; }
                else if (size == 0) size = to - at;
                if (size < header || at + size > to) break;
                if (System.Text.Encoding.ASCII.GetString(data, at + 4, 4) == type) { end = (int)(at + size); return at + header; }
                at += (int)size;
            }
            end = -1;
            return -1;
        }

        static ulong BigEndian(byte[] data, int at, int count)
        {
            ulong v = 0;
            for (int i = 0; i < count; i++) v = (v << 8) | data[at + i];
            return v;
        }
    }

    public class ApplyToMaterial : MonoBehaviour
    {
        public Material _material;
    }
}
