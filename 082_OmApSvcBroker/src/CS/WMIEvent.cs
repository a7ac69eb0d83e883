using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;

namespace OmApSvcBroker.CS
{
    /// <summary>
    /// The firmware's WMI events and device settings. Settings are read and written through the
    /// foundation service's text requests on \\.\pipe\simple ("root\WMI:Q:class:property:index"
    /// reads, "root\WMI:S:class:property:index:value" writes; 049), as the base module does.
    /// </summary>
    public static class WMIEvent
    {
        /// <summary>
        /// The event codes in the low byte of the firmware event. The numbers are those the suite's
        /// other event handlers (008, 058) give for the same events; the codes no part numbers
        /// follow from 0xC0, above every known code.
        /// </summary>
        public enum WMIEventCode
        {
            TurnOnCameraAP = 0x03,
            Webcam_lock = 0x0F,
            MediaPlayer = 0x17,
            MicrophoneMute = 0x19,
            OnlineBrocasting = 0x2C,
            Graphics_switch = 0x35,
            ScreenRotate = 0x39,
            DeviceKey = 0x46,
            MonitorOff_New = 0x4B,
            Webcam = 0x57,
            UserDefine = 0x6F,
            CallBTSetting = 0x78,
            Bluetooth = 0xC0,
            Wifi,
            FnLock,
            PD_on,
            TabletMode_recover,
            TabletMode_off,
            MonitorOff_ModernStandby,
            FnKeyPress,
            BerserkMode_On,
            TabletMode,
            LaptopMode,
            SlateMode,
            Touchpad_OSD_On,
            Touchpad_OSD_Off
        }

        /// <summary>
        /// The on-screen display images, by the names of their elements in the OSD windows.
        /// </summary>
        public enum Type_OSD
        {
            OSD_Touchpad_on,
            OSD_Touchpad_off,
            OSD_Microphone_on,
            OSD_Microphone_off,
            OSD_Webcam_on,
            OSD_Webcam_off,
            OSD_fnlock_on,
            OSD_fnlock_off,
            OSD_PD_on,
            OSD_Webcam_lock,
            OSD_Fnkey,
            OSD_Bluetooth_off,
            OSD_Bluetooth_on,
            OSD_mic_vol_0,
            OSD_mic_vol_30,
            OSD_mic_vol_60,
            OSD_mic_vol_100,
            OSD_NumLock_on,
            OSD_NumLock_off,
            OSD_CapsLock_on,
            OSD_CapsLock_off,
            OSD_TableMode
        }

        /// <summary>
        /// The settings the broker reports to the firmware; each is one instance (index) of the
        /// device class. WLAN, BlueTooth and SCM_Install take the base module's numbers (008
        /// SCM.ControlType); the others follow its last one.
        /// </summary>
        public enum ControlType
        {
            WLAN = 3,
            BlueTooth = 4,
            SCM_Install = 6,
            VolumeMute = 12,
            Microphone,
            WinFn,
            Tile,
            MonitorOff_ModernStandby
        }

        private const string PipeName = @"\\.\pipe\simple";
        private const string DeviceClass = "MSI_Device";
        private const int ReplySize = 360;

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CallNamedPipe(string lpNamedPipeName, IntPtr lpInBuffer, uint nInBufferSize, IntPtr lpOutBuffer, uint nOutBufferSize, out uint lpBytesRead, uint nTimeOut);

        /// <summary>
        /// One setting of a firmware class ("X_Device" is read as property "Device"); -1 when the
        /// service does not answer or the answer is not a number. A refused request is tried again
        /// six times, half a second apart.
        /// </summary>
        public static int LoadWMIValue(string WMIClass, int index)
        {
            string property = WMIClass.Substring(WMIClass.IndexOf('_') + 1);
            string reply = null;
            for (int i = 0; reply == null && i < 7; i++)
            {
                if (i > 0)
                {
                    Thread.Sleep(500);
                }
                reply = Transact("root\\WMI:Q:" + WMIClass + ":" + property + ":" + index.ToString(CultureInfo.InvariantCulture));
            }
            int value;
            return reply != null && int.TryParse(reply, out value) ? value : -1;
        }

        /// <summary>
        /// Reports a setting to the firmware: the given value, or 1/0 for on/off when no value is
        /// given.
        /// </summary>
        public static void SetWMIValue(ControlType controlType, bool onOff, int value = 0)
        {
            int setting = value != 0 ? value : (onOff ? 1 : 0);
            string reply = Transact("root\\WMI:S:" + DeviceClass + ":Device:" + ((int)controlType).ToString(CultureInfo.InvariantCulture) + ":" + setting.ToString(CultureInfo.InvariantCulture));
            if (reply != "1")
            {
                Cfunction.Log("SetWMIValue " + controlType + " = " + setting + " fail");
            }
        }

        /// <summary>
        /// One request and its ANSI reply; null when the pipe call fails.
        /// </summary>
        private static string Transact(string request)
        {
            IntPtr input = Marshal.StringToHGlobalAnsi(request);
            IntPtr output = Marshal.AllocHGlobal(ReplySize);
            try
            {
                uint bytesRead;
                if (!CallNamedPipe(PipeName, input, (uint)(request.Length + 1), output, ReplySize, out bytesRead, 0))
                {
                    return null;
                }
                return Marshal.PtrToStringAnsi(output, (int)bytesRead).TrimEnd('\0');
            }
            catch (Exception ex)
            {
                Cfunction.Log("WMIEvent request fail: " + ex.Message);
                return null;
            }
            finally
            {
                Marshal.FreeHGlobal(input);
                Marshal.FreeHGlobal(output);
            }
        }
    }
}
