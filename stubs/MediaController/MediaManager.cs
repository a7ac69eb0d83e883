// Stand-in for the media-session library's MediaManager (MediaController.dll): follows the system
// media transport controls sessions (Windows.Media.Control) and raises an event per change, named
// as its callers use them. WinRT exists on Windows only: elsewhere Start throws.
using System;
using System.Collections.Generic;
using Windows.Foundation;
using Windows.Media.Control;

namespace MediaController
{
    public class MediaManager : IDisposable
    {
        public delegate void SessionDelegate(MediaSession mediaSession);
        public delegate void PlaybackChangeDelegate(MediaSession mediaSession, GlobalSystemMediaTransportControlsSessionPlaybackInfo playbackInfo);
        public delegate void MediaPropertyDelegate(MediaSession mediaSession, GlobalSystemMediaTransportControlsSessionMediaProperties mediaProperties);
        public delegate void TimelinePropertyDelegate(MediaSession mediaSession, GlobalSystemMediaTransportControlsSessionTimelineProperties timelineProperties);

        public event SessionDelegate OnAnySessionClosed;
        public event SessionDelegate OnFocusedSessionChanged;
        public event PlaybackChangeDelegate OnAnyPlaybackStateChanged;
        public event MediaPropertyDelegate OnAnyMediaPropertyChanged;
        public event TimelinePropertyDelegate OnAnyTimelinePropertyChanged;

        private GlobalSystemMediaTransportControlsSessionManager SessionManager;
        private readonly Dictionary<string, MediaSession> Sessions = new Dictionary<string, MediaSession>();

        /// <summary>Takes the system's session manager and follows its sessions from now on.</summary>
        public void Start()
        {
            SessionManager = GlobalSystemMediaTransportControlsSessionManager.RequestAsync().GetAwaiter().GetResult();
            SessionManager.SessionsChanged += SessionManager_SessionsChanged;
            SessionManager.CurrentSessionChanged += SessionManager_CurrentSessionChanged;
            SyncSessions();
        }

        public void Dispose()
        {
            if (SessionManager != null)
            {
                SessionManager.SessionsChanged -= SessionManager_SessionsChanged;
                SessionManager.CurrentSessionChanged -= SessionManager_CurrentSessionChanged;
                SessionManager = null;
            }
            lock (Sessions)
            {
                foreach (MediaSession session in Sessions.Values)
                    session.Detach();
                Sessions.Clear();
            }
        }

        private void SessionManager_SessionsChanged(GlobalSystemMediaTransportControlsSessionManager sender, SessionsChangedEventArgs args)
        {
            SyncSessions();
        }

        private void SessionManager_CurrentSessionChanged(GlobalSystemMediaTransportControlsSessionManager sender, CurrentSessionChangedEventArgs args)
        {
            GlobalSystemMediaTransportControlsSession current = sender.GetCurrentSession();
            MediaSession session = null;
            if (current != null)
            {
                lock (Sessions)
                    Sessions.TryGetValue(current.SourceAppUserModelId, out session);
            }
            OnFocusedSessionChanged?.Invoke(session);
        }

        /// <summary>Adds the sessions that opened and drops (with OnAnySessionClosed) those that closed.</summary>
        private void SyncSessions()
        {
            GlobalSystemMediaTransportControlsSessionManager manager = SessionManager;
            if (manager == null)
                return;
            var open = new Dictionary<string, GlobalSystemMediaTransportControlsSession>();
            foreach (GlobalSystemMediaTransportControlsSession control in manager.GetSessions())
                open[control.SourceAppUserModelId] = control;
            var closed = new List<MediaSession>();
            lock (Sessions)
            {
                foreach (KeyValuePair<string, MediaSession> item in new List<KeyValuePair<string, MediaSession>>(Sessions))
                {
                    if (!open.ContainsKey(item.Key))
                    {
                        item.Value.Detach();
                        Sessions.Remove(item.Key);
                        closed.Add(item.Value);
                    }
                }
                foreach (KeyValuePair<string, GlobalSystemMediaTransportControlsSession> item in open)
                {
                    if (!Sessions.ContainsKey(item.Key))
                        Sessions[item.Key] = new MediaSession(item.Value, this);
                }
            }
            foreach (MediaSession session in closed)
                OnAnySessionClosed?.Invoke(session);
        }

        /// <summary>One media session (one player) and the events it passes on to its manager.</summary>
        public class MediaSession
        {
            public readonly GlobalSystemMediaTransportControlsSession ControlSession;
            private readonly MediaManager Manager;

            internal MediaSession(GlobalSystemMediaTransportControlsSession controlSession, MediaManager manager)
            {
                ControlSession = controlSession;
                Manager = manager;
                ControlSession.PlaybackInfoChanged += ControlSession_PlaybackInfoChanged;
                ControlSession.MediaPropertiesChanged += ControlSession_MediaPropertiesChanged;
                ControlSession.TimelinePropertiesChanged += ControlSession_TimelinePropertiesChanged;
            }

            internal void Detach()
            {
                ControlSession.PlaybackInfoChanged -= ControlSession_PlaybackInfoChanged;
                ControlSession.MediaPropertiesChanged -= ControlSession_MediaPropertiesChanged;
                ControlSession.TimelinePropertiesChanged -= ControlSession_TimelinePropertiesChanged;
            }

            private void ControlSession_PlaybackInfoChanged(GlobalSystemMediaTransportControlsSession sender, PlaybackInfoChangedEventArgs args)
            {
                Manager.OnAnyPlaybackStateChanged?.Invoke(this, sender.GetPlaybackInfo());
            }

            private void ControlSession_MediaPropertiesChanged(GlobalSystemMediaTransportControlsSession sender, MediaPropertiesChangedEventArgs args)
            {
                Manager.OnAnyMediaPropertyChanged?.Invoke(this, sender.TryGetMediaPropertiesAsync().GetAwaiter().GetResult());
            }

            private void ControlSession_TimelinePropertiesChanged(GlobalSystemMediaTransportControlsSession sender, TimelinePropertiesChangedEventArgs args)
            {
                Manager.OnAnyTimelinePropertyChanged?.Invoke(this, sender.GetTimelineProperties());
            }
        }
    }
}
