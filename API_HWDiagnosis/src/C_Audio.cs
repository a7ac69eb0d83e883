using System;
using System.Linq;
using NAudio.CoreAudioApi;

namespace API_HW_Diagnosis
{
    /// <summary>
    /// The audio checks, through Windows Core Audio: the default microphone's kind and whether a
    /// display (HDMI or DisplayPort) takes sound.
    /// </summary>
    internal static class C_Audio
    {
        // EndpointFormFactor values.
        private const uint LineLevel = 2;
        private const uint Headphones = 3;
        private const uint Microphone = 4;
        private const uint Headset = 5;
        private const uint Handset = 6;
        private const uint DigitalAudioDisplayDevice = 9;

        /// <summary>"Internal" for a built-in microphone, "External" for one plugged in, else "".</summary>
        internal static string MicrophoneType()
        {
            try
            {
                using (var enumerator = new MMDeviceEnumerator())
                {
                    uint formFactor = FormFactor(enumerator.GetDefaultAudioEndpoint(DataFlow.Capture, Role.Multimedia));
                    if (formFactor == Microphone)
                        return "Internal";
                    if (formFactor == Headset || formFactor == Headphones || formFactor == Handset || formFactor == LineLevel)
                        return "External";
                }
            }
            catch (Exception)
            {
                // No capture device, or no Core Audio.
            }
            return "";
        }

        /// <summary>"Pass" while an active output is a display's audio (HDMI/DisplayPort), else "Failed".</summary>
        internal static string Hdmi()
        {
            try
            {
                using (var enumerator = new MMDeviceEnumerator())
                {
                    if (enumerator.EnumerateAudioEndPoints(DataFlow.Render, DeviceState.Active).Any(d => FormFactor(d) == DigitalAudioDisplayDevice))
                        return "Pass";
                }
            }
            catch (Exception)
            {
            }
            return "Failed";
        }

        private static uint FormFactor(MMDevice Device)
        {
            object value = Device.Properties[PropertyKeys.PKEY_AudioEndpoint_FormFactor]?.Value;
            return value == null ? uint.MaxValue : Convert.ToUInt32(value);
        }
    }
}
