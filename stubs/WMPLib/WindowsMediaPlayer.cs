// Stand-in for Windows Media Player (the WMPLib interop library), which cannot run here.
// It keeps the state, the URL, the position and the file's real duration (read with NLayer),
// and ends a song when its time is up, as Windows Media Player reports it. It plays no sound.
using System;
using System.Diagnostics;

namespace WMPLib
{
    /// <summary>
    /// Only four of the player's states exist here; Windows Media Player also reports others, such
    /// as buffering, transitioning and media ended, which this stub never gives.
    /// </summary>
    public enum WMPPlayState
    {
        wmppsUndefined = 0,
        wmppsStopped = 1,
        wmppsPaused = 2,
        wmppsPlaying = 3
    }

    public class IWMPSettings
    {
        /// <summary>
        /// The volume is only stored and affects nothing, whereas in Windows Media Player it sets
        /// the output level from 0 to 100.
        /// </summary>
        public int volume { get; set; }
    }

    public class IWMPMedia
    {
        public double duration { get; internal set; }
    }

    public class IWMPControls
    {
        private readonly WindowsMediaPlayer player;

        internal IWMPControls(WindowsMediaPlayer player)
        {
            this.player = player;
        }

        public void play()
        {
            player.Play();
        }

        public void pause()
        {
            player.Pause();
        }

        public double currentPosition
        {
            get { return player.Position; }
            set { player.Seek(value); }
        }
    }

    public class WindowsMediaPlayer
    {
        private string p_URL = "";
        private WMPPlayState p_State = WMPPlayState.wmppsUndefined;
        private double p_StartPosition;
        private readonly Stopwatch p_Clock = new Stopwatch();

        public WindowsMediaPlayer()
        {
            settings = new IWMPSettings();
            controls = new IWMPControls(this);
        }

        public IWMPSettings settings { get; private set; }

        public IWMPControls controls { get; private set; }

        public IWMPMedia currentMedia { get; private set; }

        public string URL
        {
            get { return p_URL; }
            set
            {
                p_URL = value;
                currentMedia = new IWMPMedia();
                try
                {
                    using (NLayer.MpegFile file = new NLayer.MpegFile(value))
                    {
                        currentMedia.duration = file.Duration.TotalSeconds;
                    }
                }
                catch { }
                p_StartPosition = 0;
                p_Clock.Reset();
                p_State = WMPPlayState.wmppsStopped;
                // Windows Media Player starts a new URL by itself (settings.autoStart)
                Play();
            }
        }

        public WMPPlayState playState
        {
            get
            {
                CheckEnd();
                return p_State;
            }
        }

        internal double Position
        {
            get
            {
                CheckEnd();
                return p_StartPosition + p_Clock.Elapsed.TotalSeconds;
            }
        }

        internal void Play()
        {
            if (currentMedia != null)
            {
                p_State = WMPPlayState.wmppsPlaying;
                p_Clock.Start();
            }
        }

        internal void Pause()
        {
            if (p_State == WMPPlayState.wmppsPlaying)
            {
                p_Clock.Stop();
                p_State = WMPPlayState.wmppsPaused;
            }
        }

        internal void Seek(double position)
        {
            p_StartPosition = position;
            p_Clock.Reset();
            if (p_State == WMPPlayState.wmppsPlaying)
            {
                p_Clock.Start();
            }
            CheckEnd();
        }

        public void close()
        {
            p_Clock.Reset();
            p_StartPosition = 0;
            p_State = WMPPlayState.wmppsUndefined;
        }

        // A song whose time is up is stopped at position 0, as Windows Media Player reports it
        private void CheckEnd()
        {
            if (currentMedia != null && p_StartPosition + p_Clock.Elapsed.TotalSeconds >= currentMedia.duration)
            {
                p_Clock.Reset();
                p_StartPosition = 0;
                p_State = WMPPlayState.wmppsStopped;
            }
        }
    }

    public class WindowsMediaPlayerClass : WindowsMediaPlayer
    {
    }
}
