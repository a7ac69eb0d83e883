/*
 * Holds the UI's shared static state and wraps the requests it sends to a background component
 * through C_Client.SendData. Most setters copy a fixed command-prefix byte array to the front of a
 * new buffer, append a UTF-8 text payload and send it, some of them on a background task; getters
 * read the reply as plain text, JSON or comma-separated fields. Part settings move in both
 * directions between List_PartItem and DataCenter.List_Struct_PartItem. SaveData and
 * SetSubSyncStatus convert the list under lock_PartItem and send it, GetPartItemByID converts a
 * reply back, and LoadData restores values from a registry string. CheckAmbientLinkList and
 * CheckAmbientLinkSupportDevice ask the component first. If it gives no usable answer, they fall
 * back to platform text, chipset tables and encrypted data files.
 */
using CS_CommonAPI;
using CS_CommonAPI.Manager;
using Microsoft.Win32;
using MS_Common;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using Windows.UI.Notifications;

namespace UC_Dynamic
{
    /// <summary>
    /// Every member is static and so shared by the whole process; the only synchronisation in the
    /// class is lock_PartItem around the part-item conversion.
    /// </summary>
    public static class MainData
    {
        public static MainWindow main_window = null;
        public static UC_Mystic_Light main_entry;
        public static UC_Panel_OLED Panel_OLED = null;
        public static UC_Panel_OLED2 Panel_OLED2 = null;
        /// <summary>
        /// SetSImageDefault, SUploadProfile, SUploadBanner and SetShowSHWMonitor dereference this
        /// panel without a null check, so it must be assigned before any of them runs.
        /// </summary>
        public static UC_Panel_OLED3 Panel_OLED3 = null;
        public static UC_Panel_VGA_Persistence Panel_VGA_Persistence = null;
        public static UC_Panel_VGA_OLED Panel_VGA_OLED = null;
        public static UC_Panel_SmartRGB Panel_SmartRGB = null;
        public static UC_Panel_Settings Panel_Settings = null;
        public static UC_Panel_MixEffect Panel_MixEffect = null;
        public static UC_Panel_JARGB_V2 Panel_JARGB_V2 = null;
        public static AmbiWindow ambi_window = null;
        public static UC_MB_FW_Reminder mb_fw_reminder = null;
        public static UC_MB_Message_Style1 mb_message_style1 = null;
        public static UC_Mouse_PowerSave_Message Mouse_PowerSave_Message = null;
        public static UC_Login_Style1 login_Style1 = null;

        public static Class_F24 class_F24 = new Class_F24();

        internal static string CurrentWorkPath = AppDomain.CurrentDomain.BaseDirectory;

        public static CultureInfo CultureInfoUS = new CultureInfo("en-US");
        public static PELRAVEL_MLC Device_PELRAVEL_MLC = new PELRAVEL_MLC();
        public static List<PartItem> List_PartItem;
        public static Class_LogMessage LogMessage = null;

        /// <summary>
        /// Three separate lists, one per array slot; the backup array is built the same way with
        /// its own list objects, so changes to one array never show in the other.
        /// </summary>
        public static List<LED_Setting>[] Led_Settings = new List<LED_Setting>[3] { new List<LED_Setting>(), new List<LED_Setting>(), new List<LED_Setting>() };
        public static List<LED_Setting>[] Led_Settings_backup = new List<LED_Setting>[3] { new List<LED_Setting>(), new List<LED_Setting>(), new List<LED_Setting>() };

        /// <summary>
        /// A 3 by 240 grid that is only allocated here; no constructor runs for its cells, so they
        /// must be filled before they are read as objects.
        /// </summary>
        public static Custom_LED_Setting[,] Custom_Led_Setting = new Custom_LED_Setting[3, 240];

        public static int iJargbV2_Speed = 3;
        public static int iJargbV2_Brightness = 5;
        public static int iJargbV2_CurrentSelectedLight = 1;
        public static bool bJargbV2_BasicChecked = true;

        public static bool bSupportJargbV2 = false;
        public static List<string> JargbV2_Gen2_Basic_Style = new List<string>();
        public static List<int> JargbV2_Gen2_Basic_Speed = new List<int>();
        public static List<int> JargbV2_Gen2_Basic_Brightness = new List<int>();

        public static int iEnterCallBackIndex = -1;
        public static int iLeaveCallBackIndex = -1;
        public static int iCheckedCallBackIndex = -1;

        public static int iApacerIndex = 161;
        public static int iPartItemType = 1;
        public static string ApacerPart = "";
        /// <summary>
        /// Built from the first three characters of WINDIR, that is, the drive root; with WINDIR
        /// set to C:\Windows the folder becomes C:\ followed by the fixed profile path. A WINDIR
        /// shorter than three characters would make Substring throw.
        /// </summary>
        public static string DirPath = Environment.GetEnvironmentVariable("WINDIR").Substring(0, 3) + "PELRAVEL\\PELRAVEL Center\\Mystic Light\\Profile\\";

        #region //獨發Command
        /// <summary>
        /// Each array in this region is a command prefix. Request builders copy it to the start of
        /// a new buffer and put the payload right after it, so the prefixes are only read, except
        /// CMD_SetGameData.
        /// </summary>
        private static Byte[] CMD_UI_Send_List_PartItem = new byte[] { 0x01, 0x02 };
        private static Byte[] CMD_UI_Get_PartItem = new byte[] { 0x01, 0x03 };
        private static Byte[] CMD_UI_Get_GM6070_Current = new byte[] { 0x01, 0x04 };
        private static Byte[] CMD_UI_Get_NB_AmbientLink_Support = new byte[] { 0x01, 0x05 };
        private static Byte[] CMD_UI_Get_Verify_Support_Flag = new byte[] { 0x01, 0x06 };
        private static Byte[] CMD_UI_Get_DeviceIndex_AmbientLink_Support = new byte[] { 0x01, 0x07 };
        private static Byte[] CMD_UI_Set_RegKey = new byte[] { 0x02, 0x01 };
        private static Byte[] CMD_UI_Set_External_RegKey = new byte[] { 0x02, 0x02 };
        private static Byte[] CMD_UI_Set_External_RegKey_DWORD = new byte[] { 0x02, 0x07 };
        private static Byte[] CMD_UI_Set_Module_SaveData = new byte[] { 0x02, 0x03 };
        private static Byte[] CMD_UI_Set_Module_SetSubSyncStatus = new byte[] { 0x02, 0x04 };
        private static Byte[] CMD_UI_Set_Module_VerifySupportDevice = new byte[] { 0x02, 0x05 };
        private static Byte[] CMD_UI_Set_Module_CheckSupportDevice = new byte[] { 0x02, 0x06 };
        private static Byte[] CMD_UI_Set_APEX = new byte[] { 0x03, 0x01 };
        private static Byte[] CMD_UI_Run_Keeper = new byte[] { 0x04, 0x01 };
        /// <summary>
        /// The internal prefixes are six or eight bytes long and can be used by other classes in
        /// the assembly; the private ones in this region are all two bytes long.
        /// </summary>
        internal static Byte[] CMD_SetShowSHWMonitor = new byte[] { 0x04, 0x04, 0x08, 0x03, 0x05, 0x00 };
        internal static Byte[] CMD_SetOLEDSBrightness = new byte[] { 0x04, 0x04, 0x08, 0x03, 0x05, 0x02 };
        internal static Byte[] CMD_SetOLEDSDirection = new byte[] { 0x04, 0x04, 0x08, 0x03, 0x05, 0x04 };
        internal static Byte[] CMD_SetShowSDefImg = new byte[] { 0x04, 0x04, 0x08, 0x03, 0x05, 0x05 };
        internal static Byte[] CMD_SUploadImg = new byte[] { 0x04, 0x04, 0x08, 0x03, 0x05, 0x07 };
        internal static Byte[] CMD_SUploadBanner = new byte[] { 0x04, 0x04, 0x08, 0x03, 0x05, 0x08 };
        internal static Byte[] CMD_SetSClockStyle = new byte[] { 0x04, 0x04, 0x08, 0x03, 0x05, 0x09 };

        internal static Byte[] CMD_SetSWeather = new byte[] { 0x04, 0x04, 0x08, 0x03, 0x05, 0x0B };
        internal static Byte[] CMD_SetOLEDSSoundEffectMute = new byte[] { 0x04, 0x04, 0x08, 0x03, 0x05, 0x0C };
        internal static Byte[] CMD_SetUploadPCM = new byte[] { 0x04, 0x04, 0x08, 0x03, 0x05, 0x0D };
        internal static Byte[] CMD_SetSAppShortcut = new byte[] { 0x04, 0x04, 0x08, 0x03, 0x05, 0x0E };

        private static Byte[] CMD_UI_Send_CollectInfo = new byte[] { 0x08, 0x01 };

        private static Byte[] CMD_GetGameData = new Byte[] { 0x00, 0x01 };
        /// <summary>
        /// SetGameData_GameMode resizes this array in place, so after the first call it holds the
        /// two prefix bytes followed by the most recently sent JSON.
        /// </summary>
        private static Byte[] CMD_SetGameData = new Byte[] { 0x00, 0x02 };
        /// <summary>
        /// Game-data requests go to this component ID instead of DataCenter.ComponentID.
        /// </summary>
        public static int GameDataID = 1001;
        internal static byte[] CMD_UPDATE_UI_SHOW = new Byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x05 };
        internal static byte[] CMD_UPDATE_UI_HIDE = new Byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x02 };
        internal static byte[] CMD_USB_CreationEvent = new Byte[] { 0x05, 0x03, 0x01, 0x08, 0x09, 0x09, 0x00, 0x01 };
        internal static byte[] CMD_USB_DeletionEvent = new Byte[] { 0x05, 0x03, 0x01, 0x08, 0x09, 0x09, 0x00, 0x02 };
        internal static byte[] CMD_DCv2_Hide = new Byte[] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x08 };
        internal static byte[] CMD_DCv2_Show = new Byte[] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x09 };
        #endregion

        /// <summary>
        /// Created on the first SetLogErr call and reused afterwards.
        /// </summary>
        private static Class_INI log_err = null;
        #region //window info
        public static int WindowState = 0;
        public static string ShowPage = "";  //IntroPage, HWMonitor ,Setting
        #endregion
        public static List<LightObjEx> lightobjEx_list = null;     //animation loader

        public static Dictionary<string, string> loader = null;  //loader 1.2

        public static Dictionary<string, string> all_switch = null;


        public static string System_Product = "";

        public static bool bMonitor_MAG = false;

        public static bool bRazerDevice = false;

        public static bool bX299 = false;

        public static bool SupportMixEffect = false;

        #region //SendMessage function
        /// <summary>
        /// Appends one entry to the "Log" section of the INI-style error file. The key is the
        /// timestamp with milliseconds, four spaces and the message, and the value is always "1".
        /// Because the key carries the time, two messages in the same millisecond with the same
        /// text share one key.
        /// </summary>
        public static void SetLogErr(string Value)
        {
            if (log_err == null)
            {
                log_err = new Class_INI("Log_err.txt");
            }
            DateTime now = DateTime.Now;
            // In a custom DateTime format, "/" becomes the current culture's date separator, so
            // the key text can vary with the user's locale.
            log_err.IniWriteValue("Log", now.ToString("yyyy/MM/dd HH:mm:ss.fff") + "    " + Value, "1");
        }
        #endregion
        /// <summary>
        /// Counts Plug and Play entities whose PNPDeviceID contains the vendor token, and
        /// separately those that also carry the one product token. The flag is set when the first
        /// count is larger, meaning at least one matching entity has some other product ID.
        /// </summary>
        public static void CheckRazerByWMI()
        {
            List<Struct_WMIData> struct_WMIDatas = new List<Struct_WMIData>();
            List<Struct_WMIData> struct_WMIDatas_1532 = new List<Struct_WMIData>();
            List<Struct_WMIData> struct_WMIDatas_1532_0306 = new List<Struct_WMIData>();
            struct_WMIDatas_1532 = EX_WMI.QueryCIMV2("SELECT * FROM Win32_PnPEntity WHERE PNPDeviceID LIKE '%" + ("VID_" + ("1532").ToString()) + "%'");
            struct_WMIDatas_1532_0306 = EX_WMI.QueryCIMV2("SELECT * FROM Win32_PnPEntity WHERE PNPDeviceID LIKE '%" + ("VID_" + ("1532").ToString()) + "&PID_" + ("0306").ToString() + "%'");
            // Example: three matches for the vendor and one for the excluded product give 3 - 1 =
            // 2 > 0, so the flag is true; one and one give 0 and the flag is false.
            MainData.bRazerDevice = (struct_WMIDatas_1532.Count - struct_WMIDatas_1532_0306.Count) > 0;
        }

        /// <summary>
        /// Fire-and-forget: the request runs on a thread-pool task, so the caller neither waits for
        /// it nor sees its reply or any exception.
        /// </summary>
        public static void SetAPEX(bool state)
        {
            Task.Factory.StartNew(() =>
            {
                string value = "";

                // The state travels as the single character "1" or "0".
                value = state ? "1" : "0";
                byte[] value_to_macth = Encoding.UTF8.GetBytes(value);
                byte[] send_bytes = new byte[CMD_UI_Set_APEX.Length + value_to_macth.Length];
                Buffer.BlockCopy(CMD_UI_Set_APEX, 0, send_bytes, 0, CMD_UI_Set_APEX.Length);
                Buffer.BlockCopy(value_to_macth, 0, send_bytes, CMD_UI_Set_APEX.Length, value_to_macth.Length);

                //for every item
                C_Client.SendData(DataCenter.ComponentID, send_bytes);
            });
        }

        /// <summary>
        /// Sends the bare prefix with no payload on a background task, so the caller returns at
        /// once.
        /// </summary>
        public static void RunKeeper()
        {
            Task.Factory.StartNew(() =>
            {
                C_Client.SendData(DataCenter.ComponentID, CMD_UI_Run_Keeper);
            });
        }

        /// <summary>
        /// Unlike SetAPEX, this sends on the caller's thread and blocks until SendData returns; the
        /// reply is ignored.
        /// </summary>
        public static void Send_CollectInfo(string data)
        {
            string value = data;
            byte[] value_to_macth = Encoding.UTF8.GetBytes(value);
            byte[] send_bytes = new byte[CMD_UI_Send_CollectInfo.Length + value_to_macth.Length];
            Buffer.BlockCopy(CMD_UI_Send_CollectInfo, 0, send_bytes, 0, CMD_UI_Send_CollectInfo.Length);
            Buffer.BlockCopy(value_to_macth, 0, send_bytes, CMD_UI_Send_CollectInfo.Length, value_to_macth.Length);

            C_Client.SendData(DataCenter.ComponentID, send_bytes);
        }

        /// <summary>
        /// Filled by GetGameData_GameMode and serialised back by SetGameData_GameMode, so the set
        /// call depends on an earlier successful get.
        /// </summary>
        internal static Online_GameDataV2 GameData;
        /// <summary>
        /// Position of the fixed-title option within GameData.List_Option; -1 when the list has no
        /// such title, 3 when the reply had no option list.
        /// </summary>
        public static int iGameOptionIndex = 0;
        /// <summary>
        /// 開機跟顯卡索引一起拿.座標+2
        /// </summary>
        public static void GetGameData_GameMode()
        {
            // The request goes to GameDataID, not to DataCenter.ComponentID.
            byte[] re = C_Client.SendData(GameDataID, CMD_GetGameData);
            // A reply of zero or one byte counts as no data, and GameData and iGameOptionIndex
            // keep their previous values.
            if (re.Length > 1)
            {
                GameData = EX_JSON.JSONDeSerializer<Online_GameDataV2>(Encoding.UTF8.GetString(re));
                // When deserialising gives null or the option list is missing, the index falls
                // back to 3.
                if (GameData != null && GameData.List_Option != null)
                {
                    // FindIndex uses an exact, case-sensitive Title comparison and returns -1 if
                    // no option matches.
                    iGameOptionIndex = GameData.List_Option.FindIndex(x => x.Title == "Mystic Light");
                    
                }
                else
                    iGameOptionIndex = 3;
            }
        }

        public static void SetGameData_GameMode()
        {
            // Serialises whatever GameData holds at that moment, including changes made by other
            // code after GetGameData_GameMode.
            string setting_data = EX_JSON.JSONSerializer<Online_GameDataV2>(GameData);
            byte[] matchByte = Encoding.UTF8.GetBytes(setting_data);
            // Array.Resize keeps the leading elements, so the two prefix bytes survive and the
            // JSON is copied in right after them; the array grows or shrinks to fit the new
            // payload.
            Array.Resize(ref CMD_SetGameData, 2 + matchByte.Length);
            Array.Copy(matchByte, 0, CMD_SetGameData, 2, matchByte.Length);
            C_Client.SendData(GameDataID, CMD_SetGameData);
        }

        /// <summary>
        /// Sends the brightness text as given, with no range check, on the caller's thread.
        /// </summary>
        public static void SetSBrightness(string bright)
        {
            string value = "";

            value = bright;
            byte[] value_to_macth = Encoding.UTF8.GetBytes(value);
            byte[] send_bytes = new byte[CMD_SetOLEDSBrightness.Length + value_to_macth.Length];
            Buffer.BlockCopy(CMD_SetOLEDSBrightness, 0, send_bytes, 0, CMD_SetOLEDSBrightness.Length);
            Buffer.BlockCopy(value_to_macth, 0, send_bytes, CMD_SetOLEDSBrightness.Length, value_to_macth.Length);

            //for every item
            C_Client.SendData(DataCenter.ComponentID, send_bytes);
        }
        /// <summary>
        /// Same pattern as SetSBrightness with a different prefix; the direction text is passed
        /// through unchanged.
        /// </summary>
        public static void SetSDirection(string direction)
        {
            string value = "";

            value = direction;
            byte[] value_to_macth = Encoding.UTF8.GetBytes(value);
            byte[] send_bytes = new byte[CMD_SetOLEDSDirection.Length + value_to_macth.Length];
            Buffer.BlockCopy(CMD_SetOLEDSDirection, 0, send_bytes, 0, CMD_SetOLEDSDirection.Length);
            Buffer.BlockCopy(value_to_macth, 0, send_bytes, CMD_SetOLEDSDirection.Length, value_to_macth.Length);

            //for every item
            C_Client.SendData(DataCenter.ComponentID, send_bytes);
        }
        /// <summary>
        /// Same pattern again; the mute argument is sent as raw text, so the caller decides its
        /// format.
        /// </summary>
        public static void SetSSoundEffectMute(string mute)
        {
            string value = "";

            value = mute;
            byte[] value_to_macth = Encoding.UTF8.GetBytes(value);
            byte[] send_bytes = new byte[CMD_SetOLEDSSoundEffectMute.Length + value_to_macth.Length];
            Buffer.BlockCopy(CMD_SetOLEDSSoundEffectMute, 0, send_bytes, 0, CMD_SetOLEDSSoundEffectMute.Length);
            Buffer.BlockCopy(value_to_macth, 0, send_bytes, CMD_SetOLEDSSoundEffectMute.Length, value_to_macth.Length);

            //for every item
            C_Client.SendData(DataCenter.ComponentID, send_bytes);
        }
        /// <summary>
        /// Builds its request on the CMD_SetUploadPCM prefix and sends the list text unchanged on
        /// the caller's thread.
        /// </summary>
        public static void SUploadCPM(string list)
        {
            string value = "";

            value = list;
            byte[] value_to_macth = Encoding.UTF8.GetBytes(value);
            byte[] send_bytes = new byte[CMD_SetUploadPCM.Length + value_to_macth.Length];
            Buffer.BlockCopy(CMD_SetUploadPCM, 0, send_bytes, 0, CMD_SetUploadPCM.Length);
            Buffer.BlockCopy(value_to_macth, 0, send_bytes, CMD_SetUploadPCM.Length, value_to_macth.Length);

            //for every item
            C_Client.SendData(DataCenter.ComponentID, send_bytes);
        }
        /// <summary>
        /// 設定預設的影像
        /// </summary>
        public static void SetSImageDefault(int index)
        {
            // Must run on the UI thread, because it changes the panel's visibility and starts its
            // storyboard before handing the send to a background task.
            Panel_OLED3.Canvas_Loading.Visibility = Visibility.Visible;
            Panel_OLED3.story.Begin();
            Task.Factory.StartNew(() =>
            {
                string value = "";

                // The index goes out as its decimal text, for example 2 becomes "2".
                value = index.ToString();
                byte[] value_to_macth = Encoding.UTF8.GetBytes(value);
                byte[] send_bytes = new byte[CMD_SetShowSDefImg.Length + value_to_macth.Length];
                Buffer.BlockCopy(CMD_SetShowSDefImg, 0, send_bytes, 0, CMD_SetShowSDefImg.Length);
                Buffer.BlockCopy(value_to_macth, 0, send_bytes, CMD_SetShowSDefImg.Length, value_to_macth.Length);

                //for every item
                C_Client.SendData(DataCenter.ComponentID, send_bytes);
                // The send finishes on a pool thread, so hiding the overlay is posted back to the
                // UI dispatcher; Hidden keeps the overlay's layout space, unlike Collapsed.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Panel_OLED3.story.Stop();
                    Panel_OLED3.Canvas_Loading.Visibility = Visibility.Hidden;
                }));
            });
        }
        /// <summary>
        /// 上傳profile
        /// </summary>
        /// <param name="type"></param>
        /// <param name="filename"></param>
        public static void SUploadProfile(string type, string filename)
        {
            // Uses the same loading-overlay sequence as SetSImageDefault: show and animate on the
            // UI thread, send in the background, then stop and hide through the dispatcher.
            Panel_OLED3.Canvas_Loading.Visibility = Visibility.Visible;
            Panel_OLED3.story.Begin();
            Task.Factory.StartNew(() =>
            {
                string value = "";

                // The payload is "type;filename"; the fields are joined with a semicolon and
                // nothing else is added.
                value = type + ";" + filename;
                byte[] value_to_macth = Encoding.UTF8.GetBytes(value);
                byte[] send_bytes = new byte[CMD_SUploadImg.Length + value_to_macth.Length];
                Buffer.BlockCopy(CMD_SUploadImg, 0, send_bytes, 0, CMD_SUploadImg.Length);
                Buffer.BlockCopy(value_to_macth, 0, send_bytes, CMD_SUploadImg.Length, value_to_macth.Length);

                //for every item
                C_Client.SendData(DataCenter.ComponentID, send_bytes);
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Panel_OLED3.story.Stop();
                    Panel_OLED3.Canvas_Loading.Visibility = Visibility.Hidden;
                }));
            });
        }
        /// <summary>
        /// 這是banner
        /// </summary>
        /// <param name="style"></param>
        /// <param name="lines"></param>
        /// <param name="speed"></param>
        /// <param name="filename"></param>
        public static void SUploadBanner(string style, string lines, string speed, string filename)
        {
            // Same overlay and background-send sequence as SUploadProfile, with a four-field
            // payload.
            Panel_OLED3.Canvas_Loading.Visibility = Visibility.Visible;
            Panel_OLED3.story.Begin();
            Task.Factory.StartNew(() =>
            {
                string value = "";

                // Example: style "1", lines "2", speed "3" and filename "a.gif" give
                // "1;2;3;a.gif".
                value = style + ";" + lines + ";" + speed + ";" + filename;
                byte[] value_to_macth = Encoding.UTF8.GetBytes(value);
                byte[] send_bytes = new byte[CMD_SUploadBanner.Length + value_to_macth.Length];
                Buffer.BlockCopy(CMD_SUploadBanner, 0, send_bytes, 0, CMD_SUploadBanner.Length);
                Buffer.BlockCopy(value_to_macth, 0, send_bytes, CMD_SUploadBanner.Length, value_to_macth.Length);

                //for every item
                C_Client.SendData(DataCenter.ComponentID, send_bytes);
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Panel_OLED3.story.Stop();
                    Panel_OLED3.Canvas_Loading.Visibility = Visibility.Hidden;
                }));
            });
        }
        /// <summary>
        /// 設定時鐘style-共用
        /// </summary>
        /// <param name="index"></param>
        /// <param name="style"></param>
        public static void SetSClockStyle(int index, string style)
        {
            // Sends synchronously, without the loading overlay.
            string value = "";
            // This payload separates its fields with a comma, not the semicolon the other OLED
            // requests use; index 0 with style "A" gives "0,A".
            value = index.ToString() + "," + style;
            byte[] value_to_macth = Encoding.UTF8.GetBytes(value);
            byte[] send_bytes = new byte[CMD_SetSClockStyle.Length + value_to_macth.Length];
            Buffer.BlockCopy(CMD_SetSClockStyle, 0, send_bytes, 0, CMD_SetSClockStyle.Length);
            Buffer.BlockCopy(value_to_macth, 0, send_bytes, CMD_SetSClockStyle.Length, value_to_macth.Length);

            //for every item
            C_Client.SendData(DataCenter.ComponentID, send_bytes);
        }
        public static void SetSWeather(bool bCheck)
        {
            string value = "";

            // bool.ToString yields "True" or "False" with a capital first letter, and that exact
            // text is sent.
            value = bCheck.ToString();
            byte[] value_to_macth = Encoding.UTF8.GetBytes(value);
            byte[] send_bytes = new byte[CMD_SetSWeather.Length + value_to_macth.Length];
            Buffer.BlockCopy(CMD_SetSWeather, 0, send_bytes, 0, CMD_SetSWeather.Length);
            Buffer.BlockCopy(value_to_macth, 0, send_bytes, CMD_SetSWeather.Length, value_to_macth.Length);

            //for every item
            C_Client.SendData(DataCenter.ComponentID, send_bytes);
        }

        //設定HWMonitor APP
        public static void SetShowSHWMonitor(string list, string style)
        {
            // Same overlay and background-send sequence; the payload is "list;style".
            Panel_OLED3.Canvas_Loading.Visibility = Visibility.Visible;
            Panel_OLED3.story.Begin();
            Task.Factory.StartNew(() =>
            {
                string value = "";

                value = list + ";" + style;
                byte[] value_to_macth = Encoding.UTF8.GetBytes(value);
                byte[] send_bytes = new byte[CMD_SetShowSHWMonitor.Length + value_to_macth.Length];
                Buffer.BlockCopy(CMD_SetShowSHWMonitor, 0, send_bytes, 0, CMD_SetShowSHWMonitor.Length);
                Buffer.BlockCopy(value_to_macth, 0, send_bytes, CMD_SetShowSHWMonitor.Length, value_to_macth.Length);

                //for every item
                C_Client.SendData(DataCenter.ComponentID, send_bytes);
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Panel_OLED3.story.Stop();
                    Panel_OLED3.Canvas_Loading.Visibility = Visibility.Hidden;
                }));
            });
        }
        /// <summary>
        /// Sends only the prefix, with no payload, and blocks until SendData returns.
        /// </summary>
        public static void SetSAppShortcut()
        {
            C_Client.SendData(DataCenter.ComponentID, CMD_SetSAppShortcut);
        }

        /// <summary>
        /// Reads the whole file and decrypts it. It then replaces DataCenter.List_FileUI_Define
        /// with the lines between the first line containing "[UI_Image]" and the next line
        /// containing "[Motherboard]". If the decrypted text is blank, the previous list is left
        /// untouched.
        /// </summary>
        public static void GetUIDefine(string _FilePath)
        {
            string line = "";
            bool bFlag = false;
            StringBuilder vContent = new StringBuilder();
            string DeKey;

            using (StreamReader reader = new StreamReader(_FilePath))
            {
                while ((line = reader.ReadLine()) != null)
                {
                    // AppendLine writes Environment.NewLine after each line, so the rebuilt text
                    // uses CRLF endings whatever endings the file had.
                    vContent.AppendLine(line);
                }
            }

            // The decryption key is the constant's uppercase hexadecimal text; GetOnlineDataTime
            // and IsSupportMixEffect build the same key.
            DeKey = (0x0DD94FFF).ToString("X");
            // The first seven characters of the file content are skipped before decryption;
            // content shorter than seven characters makes StringBuilder.ToString throw.
            line = C_Encrypt.DecryptBase64(vContent.ToString(7, vContent.Length - 7), DeKey);
            if (!string.IsNullOrWhiteSpace(line))
            {
                List<string> lsASN = new List<string>();
                string[] vAR = new string[] { "\r\n" };
                // The list is replaced only after decryption succeeded, so a blank result keeps
                // the old definitions.
                DataCenter.List_FileUI_Define = new List<string>();

                // Splitting keeps empty entries, so blank lines inside the section are added to
                // the list as empty strings.
                lsASN = new List<string>(line.Split(vAR, System.StringSplitOptions.None).ToList());
                foreach (string ls in lsASN)
                {
                    // IndexOf matches the marker anywhere in a line, not only a whole line; a
                    // repeated marker line is skipped and does not end the section.
                    if (ls.IndexOf("[UI_Image]") > -1)
                    {
                        bFlag = true;
                        continue;
                    }
                    else if (ls.IndexOf("[Motherboard]") > -1)
                    {
                        // Returns at the first "[Motherboard]" line; without one, collection
                        // continues to the end of the text. Example: "[UI_Image]", "A,B", "C,D",
                        // "[Motherboard]", "E,F" leaves the list as "A,B" and "C,D".
                        return;
                    }

                    if (bFlag)
                    {
                        DataCenter.List_FileUI_Define.Add(ls);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the number stored on the line after the first "[Edit_Time]" marker in the
        /// decrypted file. It gives 0 when the file is missing, the text decrypts to blank, the
        /// marker is absent or that next line is not an Int64.
        /// </summary>
        public static long GetOnlineDataTime(string path)
        {
            long time = 0;
            if (File.Exists(path))
            {
                List<string> lsASN = new List<string>();
                string line = "";
                bool bFlag = false;
                StringBuilder vContent = new StringBuilder();

                // In this method vAR holds the key and DeKey holds the decrypted text.
                string vAR = (0x0DD94FFF).ToString("X");
                string DeKey;

                using (StreamReader reader = new StreamReader(path))
                {
                    while ((line = reader.ReadLine()) != null)
                    {
                        vContent.AppendLine(line);
                    }
                }

                DeKey = C_Encrypt.DecryptBase64(vContent.ToString(7, vContent.Length - 7), vAR);
                if (!string.IsNullOrWhiteSpace(DeKey))
                {
                    lsASN = new List<string>();

                    string[] vAR_t = new string[] { "\r\n" };

                    // Once the marker has been seen, only the very next line is examined and the
                    // loop stops there.
                    foreach (string ls in new List<string>(DeKey.Split(vAR_t, System.StringSplitOptions.None).ToList()))
                    {
                        if (bFlag.Equals(true))
                        {
                            long iTime = 0;
                            bool bCheck = Int64.TryParse(ls, out iTime);
                            if (bCheck.Equals(true))
                            {
                                // Example: the lines "[Edit_Time]" and "12345" return 12345; the
                                // lines "[Edit_Time]" and "x" return 0, because the loop breaks
                                // after the failed parse.
                                time = iTime;
                            }
                            break;
                        }
                        else if (ls.IndexOf("[Edit_Time]") > -1)
                        {
                            bFlag = true;
                            continue;
                        }
                    }
                }
            }
            return time;
        }

        /// <summary>
        /// Same decryption and marker scan as GetOnlineDataTime. It returns true only when the line
        /// right after the first "[MIXEFFECT]" line is exactly "TRUE".
        /// </summary>
        public static bool IsSupportMixEffect(string path)
        {
            bool bRet = false;
            if (File.Exists(path))
            {
                List<string> lsASN = new List<string>();
                string line = "";
                bool bFlag = false;
                StringBuilder vContent = new StringBuilder();

                string vAR = (0x0DD94FFF).ToString("X");
                string DeKey;

                using (StreamReader reader = new StreamReader(path))
                {
                    while ((line = reader.ReadLine()) != null)
                    {
                        vContent.AppendLine(line);
                    }
                }

                DeKey = C_Encrypt.DecryptBase64(vContent.ToString(7, vContent.Length - 7), vAR);
                if (!string.IsNullOrWhiteSpace(DeKey))
                {
                    lsASN = new List<string>();

                    string[] vAR_t = new string[] { "\r\n" };

                    foreach (string ls in new List<string>(DeKey.Split(vAR_t, System.StringSplitOptions.None).ToList()))
                    {
                        if (bFlag.Equals(true))
                        {
                            // The comparison is ordinal and case-sensitive, so "true" or "TRUE "
                            // gives false.
                            if (ls.Equals("TRUE"))
                            {
                                bRet = true;
                            }
                            break;
                        }
                        else if (ls.IndexOf("[MIXEFFECT]") > -1)
                        {
                            bFlag = true;
                            continue;
                        }
                    }
                }
            }
            return bRet;
        }

        /// <summary>
        /// Asks the component to write the value instead of writing the registry here. The payload
        /// is "path;name;value" with the value's ToString text, so the component gets text whatever
        /// the value type.
        /// </summary>
        public static void SetRegKey(string KeyPath, string KeyName, object KeyValue, Microsoft.Win32.RegistryValueKind Kind)
        {
            string value = "";
            value = KeyPath + ";" + KeyName + ";" + KeyValue.ToString();
            byte[] value_to_macth = Encoding.UTF8.GetBytes(value);
            byte[] send_bytes = new byte[CMD_UI_Set_RegKey.Length + value_to_macth.Length];
            Buffer.BlockCopy(CMD_UI_Set_RegKey, 0, send_bytes, 0, CMD_UI_Set_RegKey.Length);
            Buffer.BlockCopy(value_to_macth, 0, send_bytes, CMD_UI_Set_RegKey.Length, value_to_macth.Length);
            C_Client.SendData(DataCenter.ComponentID, send_bytes);
        }
        /// <summary>
        /// Reads go straight to C_Registry under the component's key prefix joined with KeyPath;
        /// only writes go through the component.
        /// </summary>
        public static string GetRegKey(string KeyPath, string KeyName)
        {
            return CS_CommonAPI.C_Registry.GetKeyValue("Component\\Mystic Light\\" + KeyPath, KeyName);
        }

        /// <summary>
        /// Same text payload as SetRegKey but with the external-key prefix; returns true once
        /// SendData returns, whatever the reply.
        /// </summary>
        public static bool SetExternalKeyValue(string ExternalKeyPath, string KeyName, object KeyValue, Microsoft.Win32.RegistryValueKind Kind)
        {
            string value = "";
            value = ExternalKeyPath + ";" + KeyName + ";" + KeyValue.ToString();
            byte[] value_to_macth = Encoding.UTF8.GetBytes(value);
            byte[] send_bytes = new byte[CMD_UI_Set_External_RegKey.Length + value_to_macth.Length];
            Buffer.BlockCopy(CMD_UI_Set_External_RegKey, 0, send_bytes, 0, CMD_UI_Set_External_RegKey.Length);
            Buffer.BlockCopy(value_to_macth, 0, send_bytes, CMD_UI_Set_External_RegKey.Length, value_to_macth.Length);
            C_Client.SendData(DataCenter.ComponentID, send_bytes);
            return true;

        }

        /// <summary>
        /// Differs from SetExternalKeyValue only in its prefix; the value is still sent as text.
        /// </summary>
        public static bool SetExternalKeyIntValue(string ExternalKeyPath, string KeyName, object KeyValue, Microsoft.Win32.RegistryValueKind Kind)
        {
            string value = "";
            value = ExternalKeyPath + ";" + KeyName + ";" + KeyValue.ToString();
            byte[] value_to_macth = Encoding.UTF8.GetBytes(value);
            byte[] send_bytes = new byte[CMD_UI_Set_External_RegKey_DWORD.Length + value_to_macth.Length];
            Buffer.BlockCopy(CMD_UI_Set_External_RegKey_DWORD, 0, send_bytes, 0, CMD_UI_Set_External_RegKey_DWORD.Length);
            Buffer.BlockCopy(value_to_macth, 0, send_bytes, CMD_UI_Set_External_RegKey_DWORD.Length, value_to_macth.Length);
            C_Client.SendData(DataCenter.ComponentID, send_bytes);
            return true;
        }

        /// <summary>
        /// Reads the external key directly, with no component prefix added.
        /// </summary>
        public static string GetExternalKeyValue(string ExternalKeyPath, string KeyName)
        {
            return CS_CommonAPI.C_Registry.GetExternKeyValue(ExternalKeyPath, KeyName);
        }

        /// <summary>
        /// Integer read of an external key, done directly through C_Registry.
        /// </summary>
        public static int GetExternKeyIntValue(string ExternalKeyPath, string KeyName)
        {
            return CS_CommonAPI.C_Registry.GetExternKeyIntValue(ExternalKeyPath, KeyName);
        }

        /// <summary>
        /// Guards rebuilding DataCenter.List_Struct_PartItem and serialising it, so two background
        /// saves never convert into the shared list at the same time.
        /// </summary>
        private static readonly object lock_PartItem = new object();

        /// <summary>
        /// Runs on a background task and returns at once. It first snapshots List_PartItem to JSON,
        /// then pushes the list, then sends the save command carrying the initial flag.
        /// </summary>
        public static void SaveData(bool bInitial)
        {
            Task.Factory.StartNew(() =>
            {
                //PartItem轉Storage
                byte[] matchByte;
                // The lock covers only conversion and serialisation; the sends happen outside it,
                // so requests from two overlapping calls can reach the component in either order.
                lock (lock_PartItem)
                {
                    PartItemToStructPartItem();
                    matchByte = Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer<List<Struct_PartItem>>(DataCenter.List_Struct_PartItem));
                }

                #region //傳list_partitem
                byte[] send_bytes = new byte[CMD_UI_Send_List_PartItem.Length + matchByte.Length];
                Buffer.BlockCopy(CMD_UI_Send_List_PartItem, 0, send_bytes, 0, CMD_UI_Send_List_PartItem.Length);
                Buffer.BlockCopy(matchByte, 0, send_bytes, CMD_UI_Send_List_PartItem.Length, matchByte.Length);

                byte[] get_value;
                get_value = C_Client.SendData(DataCenter.ComponentID, send_bytes);
                // A first reply byte of 0x00 makes the same list be sent again, up to 10 times.
                // The save command below goes out after that.
                for (int retry = 0; retry < 10 && get_value.Length > 0 && get_value[0] == 0x00; retry++)
                {
                    get_value = C_Client.SendData(DataCenter.ComponentID, send_bytes);
                }
                #endregion

                string value = "";

                // The initial flag travels as "1" or "0".
                value = (bInitial) ? "1" : "0";
                byte[] value_to_macth = Encoding.UTF8.GetBytes(value);
                byte[] send_bytes_1 = new byte[CMD_UI_Set_Module_SaveData.Length + value_to_macth.Length];
                Buffer.BlockCopy(CMD_UI_Set_Module_SaveData, 0, send_bytes_1, 0, CMD_UI_Set_Module_SaveData.Length);
                Buffer.BlockCopy(value_to_macth, 0, send_bytes_1, CMD_UI_Set_Module_SaveData.Length, value_to_macth.Length);
                // The reply to the save command is ignored.
                C_Client.SendData(DataCenter.ComponentID, send_bytes_1);
            });
        }
        /// <summary>
        /// Pushes the part list exactly as SaveData does, then sends the sync-status request
        /// instead of the save command.
        /// </summary>
        public static void SetSubSyncStatus(string main_device, int type, int device_index)
        {
            Task.Factory.StartNew(() =>
            {
                //PartItem轉Storage
                byte[] matchByte;
                lock (lock_PartItem)
                {
                    PartItemToStructPartItem();
                    matchByte = Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer<List<Struct_PartItem>>(DataCenter.List_Struct_PartItem));
                }

                #region //傳list_partitem
                byte[] send_bytes = new byte[CMD_UI_Send_List_PartItem.Length + matchByte.Length];
                Buffer.BlockCopy(CMD_UI_Send_List_PartItem, 0, send_bytes, 0, CMD_UI_Send_List_PartItem.Length);
                Buffer.BlockCopy(matchByte, 0, send_bytes, CMD_UI_Send_List_PartItem.Length, matchByte.Length);

                byte[] get_value;
                get_value = C_Client.SendData(DataCenter.ComponentID, send_bytes);
                // Same bounded resend as in SaveData before the sync status goes out.
                for (int retry = 0; retry < 10 && get_value.Length > 0 && get_value[0] == 0x00; retry++)
                {
                    get_value = C_Client.SendData(DataCenter.ComponentID, send_bytes);
                }
                #endregion

                string value = "";

                // Example: main_device "DEV", type 2 and device_index 0 give "DEV;2;0".
                value = main_device + ";" + type.ToString() + ";" + device_index.ToString();
                byte[] value_to_macth = Encoding.UTF8.GetBytes(value);
                byte[] send_bytes_1 = new byte[CMD_UI_Set_Module_SetSubSyncStatus.Length + value_to_macth.Length];
                Buffer.BlockCopy(CMD_UI_Set_Module_SetSubSyncStatus, 0, send_bytes_1, 0, CMD_UI_Set_Module_SetSubSyncStatus.Length);
                Buffer.BlockCopy(value_to_macth, 0, send_bytes_1, CMD_UI_Set_Module_SetSubSyncStatus.Length, value_to_macth.Length);
                C_Client.SendData(DataCenter.ComponentID, send_bytes_1);
            });
        }

        /// <summary>
        /// Rebuilds the shared struct list from List_PartItem in the same order. Bools become 1 or
        /// 0, lists become arrays and byte RGB values become ints. Callers hold lock_PartItem.
        /// </summary>
        private static void PartItemToStructPartItem()
        {
            // Clearing first means the struct list ends up with exactly as many entries as
            // List_PartItem.
            DataCenter.List_Struct_PartItem.Clear();
            for (int i = 0; i < List_PartItem.Count; i++)
            {
                Struct_PartItem struct_PartItem = new Struct_PartItem();
                struct_PartItem.Index = List_PartItem[i].Index;
                struct_PartItem.ItemType = List_PartItem[i].ItemType;
                // The struct uses ints for the flags: true becomes 1 and false becomes 0;
                // GetPartItemByID maps only 1 back to true.
                struct_PartItem.LEDEffect = (List_PartItem[i].LEDEffect) ? 1 : 0;
                struct_PartItem.MainDevice = List_PartItem[i].MainDevice;
                struct_PartItem.Chipest = List_PartItem[i].Chipest.ToArray();
                struct_PartItem.ShowName = List_PartItem[i].ShowName;
                struct_PartItem.DeviceName = List_PartItem[i].DeviceName.ToArray();
                struct_PartItem.StyleIsEnabled = (List_PartItem[i].StyleIsEnabled) ? 1 : 0;
                struct_PartItem.Style = List_PartItem[i].Style.ToArray();
                struct_PartItem.StyleID = List_PartItem[i].StyleID.ToArray();
                struct_PartItem.StyleText = List_PartItem[i].StyleText.ToArray();
                struct_PartItem.StyleSelectIndex = List_PartItem[i].StyleSelectIndex;

                // ExtendParameter1 is copied only when it holds a List<int> or a byte array. Any
                // other type leaves the field unset, and the exception is swallowed.
                try
                {
                    // A null value also ends in the swallowed exception, because casting null to
                    // List<int> succeeds and calling ToArray on it then throws.
                    if (List_PartItem[i].ExtendParameter1 is byte[])
                        struct_PartItem.ExtendParameter1 = ((byte[])List_PartItem[i].ExtendParameter1).Select(b => (int)b).ToArray();
                    else
                        struct_PartItem.ExtendParameter1 = ((List<int>)List_PartItem[i].ExtendParameter1).ToArray();
                }
                catch { }

                int[] intValue1;
                // Only the first three entries of each colour array are copied; a shorter array
                // throws, and that exception is not caught here.
                intValue1 = new int[] { Convert.ToInt32(List_PartItem[i].DefaultRGBValue[0]), Convert.ToInt32(List_PartItem[i].DefaultRGBValue[1]), Convert.ToInt32(List_PartItem[i].DefaultRGBValue[2]) };
                struct_PartItem.DefaultRGBValue = intValue1;
                int[] intValue;
                intValue = new int[] { Convert.ToInt32(List_PartItem[i].RGBValue[0]), Convert.ToInt32(List_PartItem[i].RGBValue[1]), Convert.ToInt32(List_PartItem[i].RGBValue[2]) };
                struct_PartItem.RGBValue = intValue;
                struct_PartItem.RGBMode = (List_PartItem[i].RGBMode) ? 1 : 0;
                struct_PartItem.Speed = List_PartItem[i].Speed;
                struct_PartItem.Brightness = List_PartItem[i].Brightness;
                struct_PartItem.Filter_Device = List_PartItem[i].Filter_Device;
                struct_PartItem.Filter_Style = List_PartItem[i].Filter_Style.ToArray();

                DataCenter.List_Struct_PartItem.Add(struct_PartItem);
            }
        }

        /// <summary>
        /// UI 檢查是否為是OSD APP顯示的裝置
        /// </summary>
        /// <param name="action">0：新增， 1：移除</param>
        /// <param name="deviceID">裝置InstanceID (格式為VID_xxxx&PID_xxxx)</param>
        public static int VerifySupportDevice(int action, string deviceID)
        {
            // Sends "action;deviceID" and returns the component's integer answer.
            int result = -1;

            string value = "";

            value = action.ToString() + ";" + deviceID;
            byte[] value_to_macth = Encoding.UTF8.GetBytes(value);
            byte[] send_bytes = new byte[CMD_UI_Set_Module_VerifySupportDevice.Length + value_to_macth.Length];
            Buffer.BlockCopy(CMD_UI_Set_Module_VerifySupportDevice, 0, send_bytes, 0, CMD_UI_Set_Module_VerifySupportDevice.Length);
            Buffer.BlockCopy(value_to_macth, 0, send_bytes, CMD_UI_Set_Module_VerifySupportDevice.Length, value_to_macth.Length);

            byte[] matchByte;
            matchByte = C_Client.SendData(DataCenter.ComponentID, send_bytes);
            // A two-byte reply equal to the checked pair gives -1 without parsing.
            if (matchByte.Length == 2 && matchByte[0] == 0x2D && matchByte[1] == 0x31)
            {
                result = -1;
            }
            else
            {
                // Any other reply is parsed as decimal text; an empty or non-numeric reply makes
                // Convert.ToInt32 throw to the caller.
                result = Convert.ToInt32(Encoding.UTF8.GetString(matchByte));
            }
            return result;
        }

        /// <summary>
        /// 檢查裝置是否有效
        /// </summary>
        /// <param name="deviceID">裝置InstanceID (格式為VID_xxxx&PID_xxxx)</param>
        /// <returns></returns>
        public static string CheckSupportDevice(string deviceID)
        {
            // Returns the reply decoded as UTF-8 text; an empty reply gives an empty string.
            string value = "";

            value = deviceID;
            byte[] value_to_macth = Encoding.UTF8.GetBytes(value);
            byte[] send_bytes = new byte[CMD_UI_Set_Module_CheckSupportDevice.Length + value_to_macth.Length];
            Buffer.BlockCopy(CMD_UI_Set_Module_CheckSupportDevice, 0, send_bytes, 0, CMD_UI_Set_Module_CheckSupportDevice.Length);
            Buffer.BlockCopy(value_to_macth, 0, send_bytes, CMD_UI_Set_Module_CheckSupportDevice.Length, value_to_macth.Length);

            byte[] matchByte;
            matchByte = C_Client.SendData(DataCenter.ComponentID, send_bytes);

            return Encoding.UTF8.GetString(matchByte);
        }

        /// <summary>
        /// 取得PartItem資訊 by ID
        /// </summary>
        /// <param name="deviceID"></param>
        /// <returns></returns>
        public static PartItem GetPartItemByID(int deviceID)
        {
            // Asks the component for one part by ID and converts its JSON back into a PartItem. An
            // empty reply returns a freshly constructed PartItem with default values.
            PartItem partItem = new PartItem();

            string value = "";

            value = deviceID.ToString();
            byte[] value_to_macth = Encoding.UTF8.GetBytes(value);
            byte[] send_bytes = new byte[CMD_UI_Get_PartItem.Length + value_to_macth.Length];
            Buffer.BlockCopy(CMD_UI_Get_PartItem, 0, send_bytes, 0, CMD_UI_Get_PartItem.Length);
            Buffer.BlockCopy(value_to_macth, 0, send_bytes, CMD_UI_Get_PartItem.Length, value_to_macth.Length);

            byte[] matchByte;
            matchByte = C_Client.SendData(DataCenter.ComponentID, send_bytes);
            // A non-empty reply that deserialises to null would fail on the first field access
            // below.
            if (matchByte.Length != 0)
            {
                Struct_PartItem struct_PartItem = new Struct_PartItem();
                struct_PartItem = EX_JSON.JSONDeSerializer<Struct_PartItem>(Encoding.UTF8.GetString(matchByte));

                

                partItem.Index = struct_PartItem.Index;
                partItem.ItemType = struct_PartItem.ItemType;
                partItem.LEDEffect = (struct_PartItem.LEDEffect == 1) ? true : false;
                partItem.MainDevice = struct_PartItem.MainDevice;
                partItem.Chipest = struct_PartItem.Chipest.ToList();
                partItem.ShowName = struct_PartItem.ShowName;
                partItem.DeviceName = struct_PartItem.DeviceName.ToList();
                partItem.StyleIsEnabled = (struct_PartItem.StyleIsEnabled == 1) ? true : false;
                partItem.Style = struct_PartItem.Style.ToList();
                partItem.StyleID = struct_PartItem.StyleID.ToList();
                partItem.StyleText = struct_PartItem.StyleText.ToList();
                partItem.StyleSelectIndex = struct_PartItem.StyleSelectIndex;
                // ExtendParameter1 is copied only when present, and it comes back as a List<int>
                // even if it was a byte array when sent.
                if (struct_PartItem.ExtendParameter1 != null)
                    partItem.ExtendParameter1 = struct_PartItem.ExtendParameter1.ToList();

                Byte[] byteValue;
                // Convert.ToByte throws OverflowException for a channel outside 0..255, so only
                // values that fit a byte round-trip.
                byteValue = new byte[3] { Convert.ToByte(struct_PartItem.DefaultRGBValue[0]), Convert.ToByte(struct_PartItem.DefaultRGBValue[1]), Convert.ToByte(struct_PartItem.DefaultRGBValue[2]) };
                partItem.DefaultRGBValue = byteValue;
                byteValue = new byte[3] { Convert.ToByte(struct_PartItem.RGBValue[0]), Convert.ToByte(struct_PartItem.RGBValue[1]), Convert.ToByte(struct_PartItem.RGBValue[2]) };
                partItem.RGBValue = byteValue;

                partItem.RGBMode = (struct_PartItem.RGBMode == 1) ? true : false;
                partItem.Speed = struct_PartItem.Speed;
                partItem.Brightness = struct_PartItem.Brightness;
                partItem.Filter_Device = struct_PartItem.Filter_Device;
                partItem.Filter_Style = struct_PartItem.Filter_Style.ToList();
            }

            return partItem;

        }

        public static void GetGM6070Current(ref int style, ref Byte r, ref Byte g, ref Byte b, ref Byte bright, ref Byte speed)
        {
            // The reply is expected as six comma-separated fields: style, red, green, blue,
            // brightness and speed. For example "2,255,0,0,100,3" sets style 2, colour (255,0,0),
            // brightness 100 and speed 3.
            byte[] matchByte = C_Client.SendData(DataCenter.ComponentID, CMD_UI_Get_GM6070_Current);
            if (matchByte.Length != 0)
            {
                try
                {
                    // If parsing fails partway, the catch keeps the outputs already assigned and
                    // leaves the rest as they were; an empty reply changes none of them.
                    string[] splitArray = Encoding.UTF8.GetString(matchByte).Split(',');
                    style = Convert.ToInt32(splitArray[0]);
                    r = Convert.ToByte(splitArray[1]);
                    g = Convert.ToByte(splitArray[2]);
                    b = Convert.ToByte(splitArray[3]);
                    bright = Convert.ToByte(splitArray[4]);
                    speed = Convert.ToByte(splitArray[5]);
                }
                catch { }
            }
        }

        /// <summary>
        /// [BIOS check GPU verify] ReadINI 是否正在驗證GPU？？?
        /// </summary>
        /// <param name="support"></param>
        /// <returns></returns>
        public static bool GetVerify_Support_Flag(ref bool support)
        {
            // Returns whether the component answered; support is set only then. A reply of one
            // byte or less counts as no answer, so support keeps its old value.
            byte[] matchByte = C_Client.SendData(DataCenter.ComponentID, CMD_UI_Get_Verify_Support_Flag);
            if (matchByte.Length > 1)
            {
                // The comparison ignores case, so "True" and "TRUE" give true; any other text of
                // two or more bytes gives false.
                if (Encoding.UTF8.GetString(matchByte).ToLower() == "true")
                {
                    support = true;
                }
                else
                {
                    support = false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Check NB AmbientLink List 
        /// </summary>
        /// <param name="support"></param>
        /// <returns></returns>
        public static bool GetNB_AmbientLink_Support(ref bool support)
        {
            // Same answer rules as GetVerify_Support_Flag: more than one byte is needed, a
            // case-insensitive "true" means supported, and false is returned when there is no
            // answer.
            byte[] matchByte = C_Client.SendData(DataCenter.ComponentID, CMD_UI_Get_NB_AmbientLink_Support);
            if (matchByte.Length > 1)
            {
                if (Encoding.UTF8.GetString(matchByte).ToLower() == "true")
                {
                    support = true;
                }
                else
                {
                    support = false;
                }
                return true;
            }
            return false;
        }

        public static bool GetDeviceIndex_AmbientLink_Support(int index, ref bool support)
        {
            // The device index is sent as decimal text; the reply is read with the same rules as
            // GetNB_AmbientLink_Support.
            string value = "";

            value = index.ToString();
            byte[] value_to_macth = Encoding.UTF8.GetBytes(value);
            byte[] send_bytes = new byte[CMD_UI_Get_DeviceIndex_AmbientLink_Support.Length + value_to_macth.Length];
            Buffer.BlockCopy(CMD_UI_Get_DeviceIndex_AmbientLink_Support, 0, send_bytes, 0, CMD_UI_Get_DeviceIndex_AmbientLink_Support.Length);
            Buffer.BlockCopy(value_to_macth, 0, send_bytes, CMD_UI_Get_DeviceIndex_AmbientLink_Support.Length, value_to_macth.Length);

            byte[] matchByte;
            matchByte = C_Client.SendData(DataCenter.ComponentID, send_bytes);
            if (matchByte.Length > 1)
            {
                if (Encoding.UTF8.GetString(matchByte).ToLower() == "true")
                {
                    support = true;
                }
                else
                {
                    support = false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Restores saved LED values into List_PartItem from one registry string. Entries are
        /// separated by '|' and fields by ','. Entry i is applied to item i only when the type and
        /// identity fields match. Any exception returns false, but items updated before the failure
        /// keep their new values.
        /// </summary>
        public static bool LoadData()
        {
            try
            {
                string[] settings = null;
                string[] value = null;

                // Only Speed[1] and Brightness[1] are restored below; the other slots of those
                // arrays stay as they were.
                settings = C_Registry.GetKeyValue("Component\\Mystic Light\\LED", "SettingData").Split('|');
                for (int i = 0; i < settings.Length; i++)
                {
                    value = settings[i].Split(',');
                    // Entries beyond the number of parts are ignored, and so is any entry whose
                    // type is not listed in the switch.
                    if (value != null && i < List_PartItem.Count)
                    {
                        switch (value[0])
                        {
                            case "M01":
                            case "M02":
                            case "M03":
                                // M layout: MainDevice at 1, ShowName at 2, then LEDEffect "T",
                                // style index, R, G, B, RGBMode "T", speed and brightness at 3 to
                                // 10. Example: "M01,d,n,T,2,255,0,128,F,3,5" gives effect on,
                                // style 2, colour (255,0,128), RGB mode off, speed 3 and
                                // brightness 5.
                                if (List_PartItem[i].ItemType.IndexOf("M") == 0 && List_PartItem[i].MainDevice.Equals(value[1]) && List_PartItem[i].ShowName.Equals(value[2]))
                                {
                                    List_PartItem[i].LEDEffect = value[3].Equals("T") ? true : false;
                                    List_PartItem[i].StyleSelectIndex = int.Parse(value[4]);
                                    List_PartItem[i].RGBValue[0] = Byte.Parse(value[5]);
                                    List_PartItem[i].RGBValue[1] = Byte.Parse(value[6]);
                                    List_PartItem[i].RGBValue[2] = Byte.Parse(value[7]);
                                    List_PartItem[i].RGBMode = value[8].Equals("T") ? true : false;
                                    List_PartItem[i].Speed[1] = int.Parse(value[9]);
                                    List_PartItem[i].Brightness[1] = int.Parse(value[10]);
                                }
                                break;
                            case "V01":
                            case "V02":
                                // V layout: field 1 is not checked, MainDevice is at 2 and every
                                // value field is one place later than in the M layout.
                                if (List_PartItem[i].ItemType.IndexOf("V") == 0 && List_PartItem[i].MainDevice.Equals(value[2]))
                                {
                                    List_PartItem[i].LEDEffect = value[4].Equals("T") ? true : false;
                                    List_PartItem[i].StyleSelectIndex = int.Parse(value[5]);
                                    List_PartItem[i].RGBValue[0] = Byte.Parse(value[6]);
                                    List_PartItem[i].RGBValue[1] = Byte.Parse(value[7]);
                                    List_PartItem[i].RGBValue[2] = Byte.Parse(value[8]);
                                    List_PartItem[i].RGBMode = value[9].Equals("T") ? true : false;
                                    List_PartItem[i].Speed[1] = int.Parse(value[10]);
                                    List_PartItem[i].Brightness[1] = int.Parse(value[11]);
                                }
                                break;
                            case "SV1":
                            case "SV2":
                                // SV layout is like V, but the ShowName at 3 must match as well.
                                if (List_PartItem[i].ItemType.IndexOf("SV") == 0 && List_PartItem[i].MainDevice.Equals(value[2]) && List_PartItem[i].ShowName.Equals(value[3]))
                                {
                                    List_PartItem[i].LEDEffect = value[4].Equals("T") ? true : false;
                                    List_PartItem[i].StyleSelectIndex = int.Parse(value[5]);
                                    List_PartItem[i].RGBValue[0] = Byte.Parse(value[6]);
                                    List_PartItem[i].RGBValue[1] = Byte.Parse(value[7]);
                                    List_PartItem[i].RGBValue[2] = Byte.Parse(value[8]);
                                    List_PartItem[i].RGBMode = value[9].Equals("T") ? true : false;
                                    List_PartItem[i].Speed[1] = int.Parse(value[10]);
                                    List_PartItem[i].Brightness[1] = int.Parse(value[11]);
                                }
                                break;
                            case "S01":
                                // S01 matches on MainDevice only and loads ShowName from the entry
                                // instead of requiring it to match.
                                if (List_PartItem[i].ItemType.Equals("S01") && List_PartItem[i].MainDevice.Equals(value[1]))
                                {
                                    List_PartItem[i].ShowName = value[2];
                                    List_PartItem[i].LEDEffect = value[3].Equals("T") ? true : false;
                                    List_PartItem[i].StyleSelectIndex = int.Parse(value[4]);
                                    List_PartItem[i].RGBValue[0] = Byte.Parse(value[5]);
                                    List_PartItem[i].RGBValue[1] = Byte.Parse(value[6]);
                                    List_PartItem[i].RGBValue[2] = Byte.Parse(value[7]);
                                    List_PartItem[i].RGBMode = value[8].Equals("T") ? true : false;
                                    List_PartItem[i].Speed[1] = int.Parse(value[9]);
                                    List_PartItem[i].Brightness[1] = int.Parse(value[10]);
                                }
                                break;
                            case "T01":
                            case "T03":
                            case "T05":
                            case "T06":
                            case "T07":
                            case "T08":
                            case "T09":
                            case "T0A":
                            case "T0B":
                            case "T0C":
                            case "T0D":
                            case "T0E":
                            case "T0F":
                            case "T10":
                            case "T11":
                            case "T12":
                            case "T13":
                            case "T14":
                            case "T15":
                            case "T16":
                            case "T17":
                            case "T18":
                            case "T19":
                            case "T1A":
                            case "T1B":
                            case "T1C":
                            case "T1D":
                            case "T1E":
                            case "T1F":
                                // Runs only when entry i is one of the listed T types and item i's
                                // type is also in that list; the two types need not be equal.
                                if (List_PartItem[i].ItemType.Equals("T01") || List_PartItem[i].ItemType.Equals("T03") ||
                                    List_PartItem[i].ItemType.Equals("T05") || List_PartItem[i].ItemType.Equals("T06") ||
                                    List_PartItem[i].ItemType.Equals("T07") || List_PartItem[i].ItemType.Equals("T08") ||
                                    List_PartItem[i].ItemType.Equals("T09") || List_PartItem[i].ItemType.Equals("T0A") ||
                                    List_PartItem[i].ItemType.Equals("T0B") || List_PartItem[i].ItemType.Equals("T0C") ||
                                    List_PartItem[i].ItemType.Equals("T0D") || List_PartItem[i].ItemType.Equals("T0E") ||
                                    List_PartItem[i].ItemType.Equals("T0F") || List_PartItem[i].ItemType.Equals("T10") ||
                                    List_PartItem[i].ItemType.Equals("T11") || List_PartItem[i].ItemType.Equals("T12") ||
                                    List_PartItem[i].ItemType.Equals("T13") || List_PartItem[i].ItemType.Equals("T14") ||
                                    List_PartItem[i].ItemType.Equals("T15") || List_PartItem[i].ItemType.Equals("T16") ||
                                    List_PartItem[i].ItemType.Equals("T17") || List_PartItem[i].ItemType.Equals("T18") ||
                                    List_PartItem[i].ItemType.Equals("T19") || List_PartItem[i].ItemType.Equals("T1A") ||
                                    List_PartItem[i].ItemType.Equals("T1B") || List_PartItem[i].ItemType.Equals("T1C") ||
                                    List_PartItem[i].ItemType.Equals("T1D") || List_PartItem[i].ItemType.Equals("T1E") ||
                                    List_PartItem[i].ItemType.Equals("T1F"))
                                {
                                    // The inner loop searches every entry, not only entry i, and
                                    // the first one whose field 1 equals the item's MainDevice is
                                    // applied; each break leaves only this inner loop.
                                    for (int j = 0; j < settings.Length; j++)
                                    {
                                        if (settings[j] != null)
                                            value = settings[j].Split(',');
                                        if (List_PartItem[i].MainDevice == value[1])
                                        {
                                            // For this one MainDevice the ShowName must also
                                            // match, so several entries for the same device can
                                            // each reach the right item; non-matching names keep
                                            // the search going.
                                            if (List_PartItem[i].MainDevice == "VID_0DB0&PID_0B41")
                                            {
                                                if (List_PartItem[i].ShowName == value[2])
                                                {
                                                    List_PartItem[i].ShowName = value[2];

                                                    List_PartItem[i].LEDEffect = value[3].Equals("T") ? true : false;
                                                    List_PartItem[i].StyleSelectIndex = int.Parse(value[4]);
                                                    List_PartItem[i].RGBValue[0] = Byte.Parse(value[5]);
                                                    List_PartItem[i].RGBValue[1] = Byte.Parse(value[6]);
                                                    List_PartItem[i].RGBValue[2] = Byte.Parse(value[7]);
                                                    List_PartItem[i].RGBMode = value[8].Equals("T") ? true : false;
                                                    List_PartItem[i].Speed[1] = int.Parse(value[9]);
                                                    List_PartItem[i].Brightness[1] = int.Parse(value[10]);
                                                    break;
                                                }
                                            }
                                            else
                                            {
                                                // For every other device the first entry with the
                                                // same MainDevice wins and its ShowName replaces the
                                                // item's.
                                                List_PartItem[i].ShowName = value[2];

                                                List_PartItem[i].LEDEffect = value[3].Equals("T") ? true : false;
                                                List_PartItem[i].StyleSelectIndex = int.Parse(value[4]);
                                                List_PartItem[i].RGBValue[0] = Byte.Parse(value[5]);
                                                List_PartItem[i].RGBValue[1] = Byte.Parse(value[6]);
                                                List_PartItem[i].RGBValue[2] = Byte.Parse(value[7]);
                                                List_PartItem[i].RGBMode = value[8].Equals("T") ? true : false;
                                                List_PartItem[i].Speed[1] = int.Parse(value[9]);
                                                List_PartItem[i].Brightness[1] = int.Parse(value[10]);
                                                break;
                                            }
                                        }
                                    }
                                }
                                break;
                            case "T02":
                                // T02 uses the M-style fields plus four extra bytes at 11 to 14,
                                // stored as a byte array in ExtendParameter1.
                                if (List_PartItem[i].ItemType.Equals("T02") && List_PartItem[i].MainDevice.Equals(value[1]))
                                {
                                    List_PartItem[i].ShowName = value[2];

                                    List_PartItem[i].LEDEffect = value[3].Equals("T") ? true : false;
                                    List_PartItem[i].StyleSelectIndex = int.Parse(value[4]);
                                    List_PartItem[i].RGBValue[0] = Byte.Parse(value[5]);
                                    List_PartItem[i].RGBValue[1] = Byte.Parse(value[6]);
                                    List_PartItem[i].RGBValue[2] = Byte.Parse(value[7]);
                                    List_PartItem[i].RGBMode = value[8].Equals("T") ? true : false;
                                    List_PartItem[i].Speed[1] = int.Parse(value[9]);
                                    List_PartItem[i].Brightness[1] = int.Parse(value[10]);
                                    List_PartItem[i].ExtendParameter1 = new Byte[4] { Byte.Parse(value[11]), Byte.Parse(value[12]), Byte.Parse(value[13]), Byte.Parse(value[14]) };
                                }
                                break;
                        }
                    }
                }
            }
            catch 
            {
                // Covers missing fields, parse errors and out-of-range bytes alike.
                return false;
            }
            return true;
        }

        public static bool CheckAmbientLinkList()
        {
            bool bSupport = false;
            // The MKT fallback runs only on an NB platform and only when the component gave no
            // answer; on other platforms bSupport starts false, and on NB the component's answer
            // is kept.
            if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.NB && !GetNB_AmbientLink_Support(ref bSupport))
            {
                string mkt = DataCenter.PlatformInfo.MKT;
                // Prefix tests run in order and use IndexOf(...) == 0, so only text at the very
                // start counts.
                if (mkt.IndexOf("GT") == 0 || mkt.IndexOf("GS") == 0 || mkt.IndexOf("GE") == 0 ||
                    mkt.IndexOf("Titan") == 0 || mkt.IndexOf("Raider") == 0 || mkt.IndexOf("Vector") == 0)
                {
                    bSupport = true;
                }
                else if (mkt.IndexOf("WS") == 0)
                {
                    bSupport = false;
                }
                else if (mkt.IndexOf("GP") == 0)
                {
                    // For GP, the last space-separated token decides: "GP10 A 9U" ends in "9U",
                    // which contains U, so it is supported; "GP10 A 9S" is not.
                    if (mkt.Substring(mkt.LastIndexOf(" ") + 1).IndexOf("U") > -1)
                        bSupport = true;
                    else
                        bSupport = false;
                }
                else if (mkt.IndexOf("Stealth") == 0)
                {
                    // Any capital M anywhere in the MKT text makes this prefix unsupported;
                    // lowercase letters do not count.
                    if (mkt.IndexOf("M") > -1)
                        bSupport = false;
                    else
                        bSupport = true;
                }
                else if (!string.IsNullOrEmpty(mkt) && mkt.Substring(mkt.Length - 1, 1).Equals("K"))
                {
                    // Reached only by a non-empty MKT that matched none of the prefixes and ends
                    // with a capital K.
                    bSupport = true;
                }
                else
                {
                    bSupport = false;
                }
            }

            // If the platform check did not already give support, each part is tried in turn, and
            // the first supported one ends the search.
            if (!bSupport)
            {
                for (int i = 0; i < DataCenter.List_Struct_PartItem.Count; i++)
                {
                    bSupport = CheckAmbientLinkSupportDevice(i);
                    if (bSupport)
                        break;
                }
            }
            return bSupport;
        }

        /// <summary>
        /// Decides support for one part index. The component's answer wins when it gives one.
        /// Otherwise the chipset table gives a first answer, and a device-name table can then
        /// overwrite it. Each call also reloads DataCenter.List_FileUI_Define and sets
        /// SupportMixEffect as side effects.
        /// </summary>
        public static bool CheckAmbientLinkSupportDevice(int index)
        {
            bool bSupport = false;
            // When the component answers, the method returns at once and none of the fallback or
            // file steps run.
            if (GetDeviceIndex_AmbientLink_Support(index, ref bSupport))
                return bSupport;

            // Only the first chipset entry is checked; a listed chipset sets support, and any
            // other keeps false until the name switch below.
            switch (DataCenter.List_Struct_PartItem[index].Chipest[0])
            {
                case EnumChipest.ITE3:
                case EnumChipest.ITE4:
                case EnumChipest.ITE5:
                case EnumChipest.ITE6:
                case EnumChipest.ITE7:
                case EnumChipest.ITE8:
                case EnumChipest.ITE9:
                case EnumChipest.NUC126_7B10:
                case EnumChipest.NUC126_Z490:
                case EnumChipest.NUC126_B931:
                case EnumChipest.NUC126_7D26:
                    bSupport = true;
                    break;
            }

            // Starts from MainDevice and may be replaced by an alias from the UI definition lines
            // before the name switch.
            string device = DataCenter.List_Struct_PartItem[index].MainDevice;
            string filePath = string.Empty;
            string dataFile = "Data\\Mystic Light Online Data.dat";
            string onlineFile = "Mystic Light\\Mystic Light Online Data.dat";
            if (File.Exists(DataCenter.InstallPath + dataFile) && File.Exists(DataCenter.InstallPath + onlineFile))
            {
                long dataTime = 0;
                dataTime = GetOnlineDataTime(DataCenter.InstallPath + dataFile);
                // When both files exist, the online copy is chosen only if its edit time is
                // strictly greater; equal times, or two unreadable times of 0, select the data
                // file.
                if (GetOnlineDataTime(DataCenter.InstallPath + onlineFile) > dataTime)
                    filePath = DataCenter.InstallPath + onlineFile;
                else
                    filePath = DataCenter.InstallPath + dataFile;
            }
            else if (File.Exists(DataCenter.InstallPath + dataFile))
            {
                filePath = DataCenter.InstallPath + dataFile;
            }
            else if (File.Exists(DataCenter.InstallPath + onlineFile))
            {
                filePath = DataCenter.InstallPath + onlineFile;
            }
            else
            {
                // This is the data file path, already found missing above, so the existence check
                // below fails and the plain UI Define file is loaded instead.
                filePath = DataCenter.InstallPath + "Data\\Mystic Light Online Data.dat";
            }

            if (File.Exists(filePath))
            {
                GetUIDefine(filePath);
                // The mix-effect flag is refreshed only when an encrypted data file exists;
                // otherwise it keeps its previous value.
                SupportMixEffect = IsSupportMixEffect(filePath);
            }
            else
            {
                DataCenter.List_FileUI_Define = C_File.GetFileContent_List(DataCenter.InstallPath + "Data\\Mystic Light UI Define.dat");
            }

            // Each definition line is "alias,device"; the first line whose second field equals the
            // device replaces the name with the alias, and when no line matches the device string
            // stays as it was.
            foreach (string define in DataCenter.List_FileUI_Define)
            {
                string[] splitArray = define.Split(',');
                if (splitArray[1] == device)
                {
                    device = splitArray[0];
                    break;
                }
            }

            // Names not listed in any case leave the chipset result unchanged; the last group of
            // cases forces false even when the chipset said true.
            switch (device)
            {
                case "MS-7B12_1":
                case "MS-7B17_2":
                case "MS-7B50_1":
                case "MS-7C06_1":
                case "MS-7C05_1":
                case "MS-7A40_2":
                case "Trident X":
                case "Trident X Plus":
                case "Trident A Plus":
                case "Trident X 10":
                case "Trident A 10":
                case "B360 Gaming Infinite A":
                case "Z370 Gaming Infinite X":
                case "Z390 Gaming Infinite X Plus 9":
                case "MEG Z490 Infinite X":
                case "MEG Z590 Infinite X":
                case "B360 Gaming Aegis 3 8":
                case "MEG Z790 Trident X2":
                case "MPG H410 Trident 3":
                case "MPG H510 Trident 3":
                case "MPG H610 Trident 3":
                case "MPG H610 Trident 3 13":
                case "HyperX Predator DDR4 RGB":
                case "HyperX Fury DDR4 RGB":
                case "Kingston Fury Renegade DDR4 RGB":
                case "Kingston Fury Beast DDR4 RGB":
                case "Kingston Fury Beast SE DDR4 RGB":
                case "Kingston Fury Beast DDR5 RGB":
                case "Kingston Fury Renegade DDR5 RGB":
                case "DRAM":
                case "PATRIOT VIPER RGB":
                case "SKYWALKER PRISM RGB U-DIMM":
                case "VID_0D22&PID_0B70":
                case "VID_0D22&PID_0B80":
                case "VID_0DB0&PID_0B5A":
                case "VID_0DB0&PID_0B41":
                case "VID_0DB0&PID_0B5B":
                case "VID_0DB0&PID_0B5C":
                case "VID_0DB0&PID_0B7A":
                case "VID_0DB0&PID_0D50":
                case "VID_0DB0&PID_0D30":
                case "VID_0DB0&PID_0D31":
                case "VID_0DB0&PID_0D3B":
                case "VID_0DB0&PID_0D41":
                case "VID_0DB0&PID_0D4B":
                case "VID_0DB0&PID_0D51":
                case "VID_0DB0&PID_0D5B":
                case "VID_0DB0&PID_0750":
                case "VID_0DB0&PID_48D1":
                case "VID_1038&PID_1126":
                case "VID_1038&PID_1128":
                case "VID_1038&PID_1136":
                case "GRAXE66":
                    bSupport = true;
                    break;
                case "VID_1462&PID_3FA4":
                    {
                        string model = "";
                        // The registry value names carry the position relative to the first part
                        // with this MainDevice, so index 5 with offset 3 reads the names ending in
                        // 2.
                        int offset = DataCenter.List_Struct_PartItem.FindIndex(x => x.MainDevice == "VID_1462&PID_3FA4");
                        if (offset > -1)
                            model = GetRegKey("LED", "MAG_ModelIndex" + (index - offset).ToString());

                        // With no stored model, or one that is not an integer, the index defaults
                        // to 53, which is in the supported list.
                        int modelIndex = 53;
                        try
                        {
                            if (model != "")
                                modelIndex = Convert.ToInt32(model);
                        }
                        catch { }

                        switch (modelIndex)
                        {
                            case 0:
                                // Model 0 is supported only when the stored high-version text is
                                // exactly "14".
                                if (GetRegKey("LED", "MAG_HighVersion" + (index - offset).ToString()) == "14")
                                    bSupport = true;
                                else
                                    bSupport = false;
                                break;
                            case 52:
                            case 53:
                            case 56:
                            case 58:
                            case 59:
                            case 60:
                            case 61:
                            case 66:
                            case 68:
                            case 69:
                            case 70:
                            case 71:
                            case 72:
                            case 74:
                            case 77:
                            case 80:
                            case 82:
                            case 85:
                            case 86:
                            case 87:
                            case 88:
                            case 90:
                            case 91:
                            case 92:
                            case 96:
                            case 97:
                            case 100:
                            case 101:
                            case 102:
                            case 103:
                            case 110:
                            case 111:
                            case 112:
                            case 113:
                            case 118:
                            case 119:
                            case 123:
                            case 124:
                            case 125:
                            case 126:
                            case 128:
                            case 129:
                            case 131:
                            case 139:
                            case 142:
                            case 144:
                                bSupport = true;
                                break;
                            default:
                                bSupport = false;
                                break;
                        }
                    }
                    break;
                case "MS-7B17_1":
                case "MS-7B85_1":
                    // Supported when the platform MKT text contains "AC" or "WIFI"; IndexOf here
                    // is case-sensitive.
                    if (DataCenter.PlatformInfo.MKT.IndexOf("AC") > -1)
                        bSupport = true;
                    else if (DataCenter.PlatformInfo.MKT.IndexOf("WIFI") > -1)
                        bSupport = true;
                    else
                        bSupport = false;
                    break;
                case "MS-7C82_1":
                case "MS-7C94_1":
                case "MS-7D17_1":
                    // This group needs "WIFI" in the MKT text; "AC" alone does not count.
                    if (DataCenter.PlatformInfo.MKT.IndexOf("WIFI") > -1)
                        bSupport = true;
                    else
                        bSupport = false;
                    break;
                case "MS-7C37_2":
                case "MS-7C37_3":
                case "MS-7C67_1":
                case "MS-7C60_1":
                case "MS-7B94_1":
                case "MS-7C75_1":
                case "MS-7C75_2":
                case "MS-7C98_1":
                case "MS-7C99_1":
                case "MS-7C80_1":
                case "MS-7C81_1":
                case "MS-7C81_2":
                case "MS-7C83_1":
                case "MS-7C83_2":
                case "MS-7C85_1":
                case "MS-7C86_2":
                case "MS-7C88_1":
                case "MS-7C89_1":
                case "MS-7C56_1":
                case "MS-7C56_2":
                case "MS-7C57_1":
                case "MS-7C91_2":
                case "MS-7C91_3":
                case "MS-7C95_1":
                case "MS-7C95_2":
                case "MS-7C96_1":
                case "MS-7D06_2":
                case "MS-7D07_2":
                case "MS-7D08_2":
                case "MS-7D09_1":
                case "MS-7D10_1":
                case "MS-7D11_1":
                case "MS-7D12_2":
                case "MS-7D14_1":
                case "MS-7D15_2":
                case "MS-7D15_3":
                case "MS-7D18_1":
                case "MS-7D18_2":
                case "MS-7D20_1":
                case "MS-7D21_1":
                case "MS-7D22_1":
                case "MS-7D49_1":
                case "MS-7D51_1":
                case "MS-7D54_2":
                case "MS-7D55_1":
                case "MS-7D55_2":
                case "MS-7D32_2":
                case "MS-7D33_1":
                case "MS-7B86_5":
                case "MS-7B86_6":
                case "MS-7D95_1":
                    // These names are always unsupported, overriding a true result from the
                    // chipset table.
                    bSupport = false;
                    break;
            }
            return bSupport;
        }
    }
}
