// Stand-in for the CoreAudioApi wrapper's MMDevice, AudioEndpointVolume and AudioMeterInformation: one
// audio endpoint, its volume and mute, and its peak meter.
using System;

namespace CoreAudioApi
{
    public class MMDevice
    {
        private const int CLSCTX_ALL = 23;
        private static Guid IID_IAudioEndpointVolume = typeof(IAudioEndpointVolume).GUID;
        private static Guid IID_IAudioMeterInformation = typeof(IAudioMeterInformation).GUID;

        private readonly IMMDevice _realDevice;
        private AudioEndpointVolume _audioEndpointVolume;
        private AudioMeterInformation _audioMeterInformation;

        internal MMDevice(IMMDevice realDevice)
        {
            _realDevice = realDevice;
        }

        public AudioEndpointVolume AudioEndpointVolume
        {
            get
            {
                if (_audioEndpointVolume == null)
                {
                    object result;
                    _realDevice.Activate(ref IID_IAudioEndpointVolume, CLSCTX_ALL, IntPtr.Zero, out result);
                    _audioEndpointVolume = new AudioEndpointVolume((IAudioEndpointVolume)result);
                }
                return _audioEndpointVolume;
            }
        }

        public AudioMeterInformation AudioMeterInformation
        {
            get
            {
                if (_audioMeterInformation == null)
                {
                    object result;
                    _realDevice.Activate(ref IID_IAudioMeterInformation, CLSCTX_ALL, IntPtr.Zero, out result);
                    _audioMeterInformation = new AudioMeterInformation((IAudioMeterInformation)result);
                }
                return _audioMeterInformation;
            }
        }
    }

    public class AudioEndpointVolume
    {
        private readonly IAudioEndpointVolume _audioEndPointVolume;

        internal AudioEndpointVolume(IAudioEndpointVolume realEndpointVolume)
        {
            _audioEndPointVolume = realEndpointVolume;
        }

        public float MasterVolumeLevelScalar
        {
            get
            {
                float result;
                _audioEndPointVolume.GetMasterVolumeLevelScalar(out result);
                return result;
            }
        }

        /// <summary>Channel 0, the left speaker.</summary>
        public float LeftChannelVolumeLevelScalar
        {
            get { return GetChannel(0); }
            set { SetChannel(0, value); }
        }

        /// <summary>Channel 1, the right speaker.</summary>
        public float RightChannelVolumeLevelScalar
        {
            get { return GetChannel(1); }
            set { SetChannel(1, value); }
        }

        public bool Mute
        {
            get
            {
                bool result;
                _audioEndPointVolume.GetMute(out result);
                return result;
            }
            set
            {
                Guid context = Guid.Empty;
                _audioEndPointVolume.SetMute(value, ref context);
            }
        }

        private float GetChannel(uint channel)
        {
            float result;
            _audioEndPointVolume.GetChannelVolumeLevelScalar(channel, out result);
            return result;
        }

        private void SetChannel(uint channel, float level)
        {
            Guid context = Guid.Empty;
            _audioEndPointVolume.SetChannelVolumeLevelScalar(channel, level, ref context);
        }
    }

    public class AudioMeterInformation
    {
        private readonly IAudioMeterInformation _audioMeterInformation;

        internal AudioMeterInformation(IAudioMeterInformation realInterface)
        {
            _audioMeterInformation = realInterface;
        }

        public float MasterPeakValue
        {
            get
            {
                float result;
                _audioMeterInformation.GetPeakValue(out result);
                return result;
            }
        }
    }
}
