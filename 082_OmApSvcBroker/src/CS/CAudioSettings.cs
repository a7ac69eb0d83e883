using NAudio.CoreAudioApi;
using NAudio.CoreAudioApi.Interfaces;
using System;

namespace OmApSvcBroker.CS
{
    /// <summary>
    /// The default playback (render) or recording (capture) device: its mute state, its volume
    /// notifications, and a notification when another device becomes the default (the device is
    /// then followed).
    /// </summary>
    public class CAudioSettings : IDisposable, IMMNotificationClient
    {
        public delegate void VolumeNotificationHandler(AudioVolumeNotificationData data);

        public delegate void DeviceNotificationHandler(string data);

        /// <summary>
        /// The volume or mute of the device changed.
        /// </summary>
        public event VolumeNotificationHandler OnVolumeNotification;

        /// <summary>
        /// Another playback device became the default (its id is passed).
        /// </summary>
        public event DeviceNotificationHandler OnChangeVolumeNotification;

        /// <summary>
        /// Another recording device became the default (its id is passed).
        /// </summary>
        public event DeviceNotificationHandler OnMicChangeVolumeNotification;

        /// <summary>
        /// True once a default device was found; cleared by the owner before it lets go.
        /// </summary>
        public bool IsinitSucess;

        private readonly bool isRender;
        private readonly object deviceLock = new object();
        private MMDeviceEnumerator enumerator;
        private MMDevice device;

        /// <param name="isRender">true: the playback device; false: the recording device.</param>
        public CAudioSettings(bool isRender)
        {
            this.isRender = isRender;
            try
            {
                enumerator = new MMDeviceEnumerator();
                enumerator.RegisterEndpointNotificationCallback(this);
                IsinitSucess = OpenDefaultDevice();
            }
            catch (Exception ex)
            {
                Cfunction.Log("CAudioSettings init fail: " + ex.Message);
                IsinitSucess = false;
            }
        }

        public bool Mute
        {
            get
            {
                lock (deviceLock)
                {
                    return device != null && device.AudioEndpointVolume.Mute;
                }
            }
            set
            {
                lock (deviceLock)
                {
                    if (device != null)
                    {
                        device.AudioEndpointVolume.Mute = value;
                    }
                }
            }
        }

        private bool OpenDefaultDevice()
        {
            lock (deviceLock)
            {
                CloseDevice();
                DataFlow flow = isRender ? DataFlow.Render : DataFlow.Capture;
                if (!enumerator.HasDefaultAudioEndpoint(flow, Role.Multimedia))
                {
                    return false;
                }
                device = enumerator.GetDefaultAudioEndpoint(flow, Role.Multimedia);
                device.AudioEndpointVolume.OnVolumeNotification += AudioEndpointVolume_OnVolumeNotification;
                return true;
            }
        }

        private void CloseDevice()
        {
            if (device != null)
            {
                device.AudioEndpointVolume.OnVolumeNotification -= AudioEndpointVolume_OnVolumeNotification;
                device.Dispose();
                device = null;
            }
        }

        private void AudioEndpointVolume_OnVolumeNotification(AudioVolumeNotificationData data)
        {
            OnVolumeNotification?.Invoke(data);
        }

        public void OnDefaultDeviceChanged(DataFlow flow, Role role, string defaultDeviceId)
        {
            if (role != Role.Multimedia || flow != (isRender ? DataFlow.Render : DataFlow.Capture))
            {
                return;
            }
            OpenDefaultDevice();
            if (isRender)
            {
                OnChangeVolumeNotification?.Invoke(defaultDeviceId);
            }
            else
            {
                OnMicChangeVolumeNotification?.Invoke(defaultDeviceId);
            }
        }

        public void OnDeviceStateChanged(string deviceId, DeviceState newState)
        {
        }

        public void OnDeviceAdded(string pwstrDeviceId)
        {
        }

        public void OnDeviceRemoved(string deviceId)
        {
        }

        public void OnPropertyValueChanged(string pwstrDeviceId, PropertyKey key)
        {
        }

        public void Dispose()
        {
            lock (deviceLock)
            {
                if (enumerator != null)
                {
                    enumerator.UnregisterEndpointNotificationCallback(this);
                    enumerator.Dispose();
                    enumerator = null;
                }
                CloseDevice();
            }
        }
    }
}
