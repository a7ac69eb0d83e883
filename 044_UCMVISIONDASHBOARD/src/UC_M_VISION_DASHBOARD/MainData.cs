using System;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using CS_CommonAPI;
using Microsoft.Win32;

namespace UC_M_VISION_DASHBOARD
{
    /// <summary>
    /// The panel instances and the commands to the LCD device, which the component's SDK plug-in
    /// (API_MVISIONDASHBOARD) carries out. Each command is its header followed by the UTF-8 text of
    /// its values, sent to this component's ID, the way 036's dashboard reaches its own device.
    /// </summary>
    public static class MainData
    {
        public static UC_Panel_OLED3 Panel_OLED3 = null;
        public static UC_Panel_HWCustomize Panel_HWCustomize = null;

        private static readonly byte[] CMD_UI_Set_RegKey = { 0x02, 0x01 };
        private static readonly byte[] CMD_SetShowSHWMonitor = { 0x04, 0x04, 0x08, 0x03, 0x05, 0x00 };
        private static readonly byte[] CMD_SetOLEDSBrightness = { 0x04, 0x04, 0x08, 0x03, 0x05, 0x02 };
        private static readonly byte[] CMD_SetOLEDSDirection = { 0x04, 0x04, 0x08, 0x03, 0x05, 0x04 };
        private static readonly byte[] CMD_SetShowSDefImg = { 0x04, 0x04, 0x08, 0x03, 0x05, 0x05 };
        private static readonly byte[] CMD_SUploadImg = { 0x04, 0x04, 0x08, 0x03, 0x05, 0x07 };
        private static readonly byte[] CMD_SUploadBanner = { 0x04, 0x04, 0x08, 0x03, 0x05, 0x08 };
        private static readonly byte[] CMD_SetSClockStyle = { 0x04, 0x04, 0x08, 0x03, 0x05, 0x09 };
        private static readonly byte[] CMD_SetSWeather = { 0x04, 0x04, 0x08, 0x03, 0x05, 0x0B };
        private static readonly byte[] CMD_SetOLEDSSoundEffectMute = { 0x04, 0x04, 0x08, 0x03, 0x05, 0x0C };
        private static readonly byte[] CMD_SetUploadPCM = { 0x04, 0x04, 0x08, 0x03, 0x05, 0x0D };
        private static readonly byte[] CMD_SetSAppShortcut = { 0x04, 0x04, 0x08, 0x03, 0x05, 0x0E };

        /// <summary>Sends the command header followed by the UTF-8 bytes of Text.</summary>
        private static void Send(byte[] Header, string Text)
        {
            byte[] data = Encoding.UTF8.GetBytes(Text);
            byte[] command = new byte[Header.Length + data.Length];
            Buffer.BlockCopy(Header, 0, command, 0, Header.Length);
            Buffer.BlockCopy(data, 0, command, Header.Length, data.Length);
            C_Client.SendData(DataCenter.ComponentID, command);
        }

        /// <summary>
        /// Sends the command on a worker thread while the panel shows its loading mask; the mask is
        /// taken down through the dispatcher once the device has answered.
        /// </summary>
        private static void SendWithMask(byte[] Header, string Text)
        {
            WaitForControl_Start();
            Task.Factory.StartNew(() =>
            {
                Send(Header, Text);
                WaitForControl_Stop();
            });
        }

        /// <summary>"path;name;value" for the SDK plug-in to write; Kind is not sent.</summary>
        public static void SetRegKey(string KeyPath, string KeyName, object KeyValue, RegistryValueKind Kind)
        {
            Send(CMD_UI_Set_RegKey, KeyPath + ";" + KeyName + ";" + KeyValue.ToString());
        }

        /// <summary>
        /// The LCD's settings and the device state sit under the lighting component's key, beside
        /// its 4483 values, as the panel's folders sit in its folder (BasePath).
        /// </summary>
        public static string GetRegKey(string KeyPath, string KeyName)
        {
            return C_Registry.GetKeyValue(@"Component\Mystic Light\" + KeyPath, KeyName);
        }

        public static void SetSBrightness(string bright) { Send(CMD_SetOLEDSBrightness, bright); }

        public static void SetSDirection(string direction) { Send(CMD_SetOLEDSDirection, direction); }

        public static void SetSSoundEffectMute(string mute) { Send(CMD_SetOLEDSSoundEffectMute, mute); }

        public static void SUploadCPM(string list) { Send(CMD_SetUploadPCM, list); }

        public static void SetSClockStyle(int index, string style) { Send(CMD_SetSClockStyle, index + "," + style); }

        public static void SetSWeather(bool bCheck) { Send(CMD_SetSWeather, bCheck.ToString()); }

        public static void SetSAppShortcut() { C_Client.SendData(DataCenter.ComponentID, CMD_SetSAppShortcut); }

        public static void SetSImageDefault(int index) { SendWithMask(CMD_SetShowSDefImg, index.ToString()); }

        public static void SUploadProfile(string type, string filename) { SendWithMask(CMD_SUploadImg, type + ";" + filename); }

        public static void SUploadBanner(string style, string lines, string speed, string filename)
        {
            SendWithMask(CMD_SUploadBanner, style + ";" + lines + ";" + speed + ";" + filename);
        }

        public static void SetShowSHWMonitor(string list, string style) { SendWithMask(CMD_SetShowSHWMonitor, list + ";" + style); }

        /// <summary>Shows the panel's loading mask and asks the host to mask its window; from any thread.</summary>
        public static void WaitForControl_Start()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (Panel_OLED3 != null)
                {
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                    Panel_OLED3.Canvas_Loading.Visibility = Visibility.Visible;
                    Panel_OLED3.story.Begin();
                }
                else
                {
                    DataCenter.IsWaitProcessRunning = false;
                }
            }));
        }

        public static void WaitForControl_Stop()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (Panel_OLED3 != null)
                {
                    Panel_OLED3.story.Stop();
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    Panel_OLED3.Canvas_Loading.Visibility = Visibility.Hidden;
                }
            }));
        }
    }
}
