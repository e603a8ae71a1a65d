// Stand-in for UnityEngine.Video's VideoPlayer and VideoClip (plain engine stand-in): decodes nothing; the clock advances
// by unscaled frame time after LateUpdate. Play (or play-on-awake when enabled) prepares first: prepareCompleted fires on
// the next frame that has a clip, then playback starts at time 0; frameReady fires when a new video frame is shown (at
// most once per engine frame) while sendFrameReadyEvents is set; loopPointReached fires when time reaches the length,
// then it wraps (isLooping) or stops.
using System;

namespace UnityEngine.Video
{
    public sealed class VideoClip : Object
    {
        public VideoClip(string name, double length, double frameRate = 30d) { this.name = name; this.length = length; this.frameRate = frameRate; }
        public double length { get; }
        public double frameRate { get; }
    }

    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void FrameReadyEventHandler(VideoPlayer source, long frameIdx);

        public event EventHandler prepareCompleted;
        public event EventHandler loopPointReached;
        public event FrameReadyEventHandler frameReady;

        public VideoClip clip { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isLooping { get; set; }
        public bool sendFrameReadyEvents { get; set; }
        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }
        public double time { get; set; }
        public double length => clip != null ? clip.length : 0d;

        bool _preparing, _playWhenPrepared, _shown;
        long _lastFrame = -1;

        public void Prepare() { if (!isPrepared) _preparing = true; }

        public void Play()
        {
            if (isPrepared) isPlaying = true;
            else { _playWhenPrepared = true; Prepare(); }
        }

        public void Stop()
        {
            isPlaying = isPrepared = _preparing = _playWhenPrepared = _shown = false;
            time = 0d;
            _lastFrame = -1;
        }

        internal override void EngineEnable() { if (playOnAwake) Play(); }
        internal override void EngineDisable() => Stop();

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook() => EngineLoop.AfterLateUpdate += () =>
        {
            foreach (var v in Object.FindObjectsOfType<VideoPlayer>()) if (v.enabled) v.Tick();
        };

        void Tick()
        {
            if (_preparing && clip != null)
            {
                _preparing = false;
                isPrepared = true;
                prepareCompleted?.Invoke(this);
                if (_playWhenPrepared) { _playWhenPrepared = false; isPlaying = true; }
            }
            if (!isPlaying) return;
            if (_shown) time += Time.unscaledDeltaTime;
            _shown = true;
            if (time >= length - 1e-6)
            {
                loopPointReached?.Invoke(this);
                if (!isLooping || !isPlaying) { Stop(); return; }
                time = length > 0d ? Math.Max(0d, time - length) : 0d;
                _lastFrame = -1;
            }
            var frame = (long)(time * clip.frameRate + 1e-6);
            if (frame == _lastFrame) return;
            _lastFrame = frame;
            if (sendFrameReadyEvents) frameReady?.Invoke(this, frame);
        }
    }
}
