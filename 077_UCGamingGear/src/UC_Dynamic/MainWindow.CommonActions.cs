/*
 * Holds shared actions for the main control: sending an action string to the SDK component,
 * opening the touch-panel popup page, the device-type enums, and writing the daily log.
 * SendActionToSDK checks the SDK version stored in the registry, then builds the payload in the
 * shared DataCenter command buffer before sending it. The popup click hides the popup, launches
 * the URI, sends a reset command and then a version query, and checks firmware. It then either
 * starts an update or mounts the HMI page on the canvas.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using CS_CommonAPI;
using CS_CommonAPI.UIComponent;
using Windows.System;
using System.Management;
using System.Windows.Media.Effects;
using System.Diagnostics.Eventing.Reader;
using System.Collections.Concurrent;
using Microsoft.Win32;
using System.IO.Compression;

namespace UC_Dynamic
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        private static Guid GUID_CONSOLE_DISPLAY_STATE = new Guid(0x6fe69556, 0x704a, 0x47a0, 0x8f, 0x24, 0xc2, 0x8d, 0x93, 0x6f, 0xda, 0x47);
        /// <summary>
        /// 5242880 is 5 × 1024 × 1024 bytes; once the day's log passes this size, WriteLog deletes
        /// it and starts a fresh file.
        /// </summary>
        private static int Log_MaxSize = 5242880;//單檔最大5M
        /// <summary>
        /// Power-setting notification layout: a setting GUID, the payload length, and only the
        /// first payload byte.
        /// </summary>
        struct POWERBROADCAST_SETTING
        {
            public Guid PowerSetting;
            public Int32 DataLength;
            public Byte Data;
        }
        #region 公用動作
        /// <summary>
        /// Returns true only when the registry SDK version meets the minimum and the reply is
        /// exactly one byte equal to 1; an older SDK returns false without sending.
        /// </summary>
        public bool SendActionToSDK(string ActionString)
        {
            // The Version constructor throws on a null or malformed registry value, so this can
            // throw instead of returning false.
            System.Version _ReturnVersion = new Version(C_Registry.GetKeyValue(@"Component\SDK", "Version"));
            if (_ReturnVersion >= System.Version.Parse("3.2021.0502.01"))
            {
                byte[] _Data = Encoding.UTF8.GetBytes("Gaming Gear_" + ActionString);
                // Array.Resize keeps the buffer's existing first 8 bytes and the payload is copied
                // after them; a 5-byte payload gives a 13-byte buffer, stored back in the shared
                // DataCenter field.
                Array.Resize(ref DataCenter.CMD_ActionData, 8 + _Data.Length);
                Array.Copy(_Data, 0, DataCenter.CMD_ActionData, 8, _Data.Length);
                byte[] _Temp = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
                if (_Temp.Length == 1 && _Temp[0] == 1) return true;
                else return false;
            }
            else
                return false;
        }
        #endregion

        private class USBDeviceInfo
        {
            public USBDeviceInfo(string deviceID)
            {
                this.DeviceID = deviceID;
            }
            public string DeviceID { get; private set; }
        }

        #region 類別
        /// <summary>
        /// Every enum here starts with Error = 0, so an unassigned field of these types reads as
        /// Error.
        /// </summary>
        public enum EnumDeviceType
        {
            Error = 0, Headset, Mouse, Keyboard, B905D, KC013, MEG381, G_Key, B922,
        }
        public enum EnumHeadsetType
        {
            Error = 0, GH50, GH70, GH61, GH40ENC, GH50W
        }
        public enum EnumKeyboardType
        {
            Error = 0, GK50, GK50_LP, GK50_LPTKL, GK71_Sonic, GK50_Elite, GK70, GK80, GK41
        }
        public enum EnumMouseType
        {
            /// <summary>
            /// Members after Error take consecutive values in declaration order, so inserting one
            /// renumbers all later members.
            /// </summary>
            Error = 0, GM08, DM07, GM11, GM20, GM30,
            GM31, GM31W_Mouse, GM31W_Dongle,
            GM50, GM60, GM70_ND, GM70_TI, GM70_NDWL, GM70_TIWL, GM20Elite,
            GM41, GM41Wired, GM41Wireless,
            GM51, GM51W_Mouse, GM51W_Dongle
        }
        public enum EnumB905DType
        {
            Error = 0, B905D
        }
        public enum EnumKC013Type
        {
            Error = 0, KC013
        }
        public enum EnumMEG381Type
        {
            Error = 0, MEG381
        }
        public enum Enum_G_Key_Type
        {
            Error = 0, G_Key
        }
        public enum EnumB922Type
        {
            Error = 0, B922
        }
        #endregion

        #region Popwindow
        private async void Button_Gear_Info_Click(object sender, RoutedEventArgs e)
        {
            if (grid_pop_window.Visibility == Visibility.Visible) grid_pop_window.Visibility = System.Windows.Visibility.Hidden;
            await Windows.System.Launcher.LaunchUriAsync(new Uri("pelravel-mc:gaming-gear"));
            // The reset is sent first, then a 10 ms pause, before the version query.
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_ResetB922TouchPanel);
            Thread.Sleep(10);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GetVersionB922);

            if (this.Device_TouchPanel_B922 == null) this.Device_TouchPanel_B922 = new Class_TouchPanel_B922();
            this.Grid_Gear_Description.Visibility = System.Windows.Visibility.Hidden;
            bShow = true;
            DeviceType = EnumDeviceType.B922;
            // Resets the count used by GetB922FWVersion so each click starts from zero.
            GetB922FWVersion_Count = 0;
            GetB922FWVersion();
            DevectNewVersion_B922("B922", B922_Language);

            // When no update is needed, the HMI page is created once in DataCenter and reused on
            // later clicks, and the current type is remembered.
            if (this.NeedUpdate)
                FWUpdate(B922_Type.ToString());
            else
            { if (DataCenter._MEG_HMI == null) DataCenter._MEG_HMI = new UC_MEG_HMI(); this.UserControl_DevicePage = DataCenter._MEG_HMI; B922_Type_Temp = B922_Type; }

            // bShow was set true above; the page is shown only if it is still true after the
            // version and update steps.
            if (bShow)
            {
                this.Canvas_Main.Children.Clear();//添加UserControl前先Clear,避免殘影
                // A WPF element with another parent cannot be added here, and the Clear above
                // detaches it from this canvas first.
                this.Canvas_Main.Children.Add(this.UserControl_DevicePage);
                this.grid_pop_window.Visibility = System.Windows.Visibility.Visible;
            }
        }
        #endregion

        #region Log相關
        /// <summary>
        /// Null or empty messages are ignored; otherwise one file per day, each line stamped as
        /// "MM-dd-yyyy HH:mm:ss | [ UC ]" followed directly by the message.
        /// </summary>
        public void WriteLog(string LogMessage)//一般Log
        {
            if (!Directory.Exists(LOG_Location))
                Directory.CreateDirectory(LOG_Location);

            if (!string.IsNullOrEmpty(LogMessage))
            {
                string strPath = @"C:\ProgramData\PELRAVEL\PELRAVEL Center\Gaming Gear\" + "Gaming Gear" + "_" + System.DateTime.Now.ToString("yyyy_MM_dd") + ".txt";
                if (!File.Exists(strPath))
                {
                    // File.Create returns an open stream; disposing it releases the handle so the
                    // size check and append can open the file.
                    File.Create(strPath).Dispose();
                }

                // Only failures inside this block are swallowed; directory and file creation above
                // can still throw to the caller.
                try
                {
                    System.IO.FileInfo fileInfo = new System.IO.FileInfo(strPath);
                    if (fileInfo.Exists && fileInfo.Length > Log_MaxSize) fileInfo.Delete();//檢查檔案大小，超過時刪除

                    // AppendText recreates a file deleted by the size check, so an oversized log
                    // is dropped, not rotated.
                    System.IO.TextWriter tw = System.IO.TextWriter.Synchronized(File.AppendText(strPath));
                    tw.WriteLine(string.Format("{0} | [ UC ]{1}", System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss"), LogMessage));
                    tw.Flush();
                    tw.Dispose();
                    tw.Close();
                }
                catch (Exception ex)
                {

                }
            }
        }
        #endregion

    }


}
