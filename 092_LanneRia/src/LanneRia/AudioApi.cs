using System;
using CoreAudioApi;

namespace LanneRia
{
    /// <summary>
    /// The default speaker's and microphone's volume and the microphone's mute, through Windows
    /// Core Audio. Levels are percent; Channels 255 means every channel the panel sets (both
    /// speaker channels, the microphone's first).
    /// </summary>
    internal static class AudioApi
    {
        private static AudioEndpointVolume Endpoint(EDataFlow Flow)
        {
            return new MMDeviceEnumerator().GetDefaultAudioEndpoint(Flow, ERole.eMultimedia).AudioEndpointVolume;
        }

        private static float Scalar(int Level)
        {
            return Math.Max(0, Math.Min(100, Level)) / 100f;
        }

        internal static void SetSpeakerVolume(int Level, int Channels)
        {
            AudioEndpointVolume speaker = Endpoint(EDataFlow.eRender);
            speaker.LeftChannelVolumeLevelScalar = Scalar(Level);
            speaker.RightChannelVolumeLevelScalar = Scalar(Level);
        }

        internal static void SetMicVolume(int Level, int Channels)
        {
            Endpoint(EDataFlow.eCapture).LeftChannelVolumeLevelScalar = Scalar(Level);
        }

        internal static void SetMicVolume_Up(int Step)
        {
            AudioEndpointVolume mic = Endpoint(EDataFlow.eCapture);
            mic.LeftChannelVolumeLevelScalar = Scalar((int)Math.Round(mic.LeftChannelVolumeLevelScalar * 100) + Step);
        }

        internal static void SetMicVolume_Down(int Step)
        {
            AudioEndpointVolume mic = Endpoint(EDataFlow.eCapture);
            mic.LeftChannelVolumeLevelScalar = Scalar((int)Math.Round(mic.LeftChannelVolumeLevelScalar * 100) - Step);
        }

        internal static void SwitchMicMute(int Channels)
        {
            AudioEndpointVolume mic = Endpoint(EDataFlow.eCapture);
            mic.Mute = !mic.Mute;
        }
    }
}
