/*
 * Turns command packets into actions: DataResponse tests a request's leading bytes against the
 * header arrays in a fixed else-if order and runs the first match. That branch may write registry
 * values, start helper programs, download and unpack update packages, set DPI, edit profile files
 * or use WMI for monitor brightness. Payloads after the header are mostly UTF-8 text split on ';',
 * ',', '|' or '_'. Reading branches return data; other paths reply with one zero byte unless an
 * exception escapes. Static fields such as IsUTF8, the DPI lists and ForceProCount persist between
 * calls, and a version packet decides later controller text encoding.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Diagnostics;
using System.IO.Compression;
using System.Globalization;
using System.Management;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace API_Dynamic
{
    /// <summary>
    /// Holds only static members, so each field below is shared by every call of DataResponse and
    /// by the threads its branches start. The class takes no locks around that shared state.
    /// </summary>
    internal static class C_Feedback
    {
        static string Project_Name = "API_Gaming Gear";
        /// <summary>
        /// Folder segment under the system drive's vendor folder. Both update download branches
        /// build their Update work folder from it together with Registry_Name.
        /// </summary>
        static string PELRAVEL_Project_Name = "PELRAVEL Center";
        /// <summary>
        /// Used in several places: as a folder under the application base directory for helper
        /// executables, as a segment of the Update work folder, and as a registry segment in the
        /// MEG381 write check. Changing it moves all of these together.
        /// </summary>
        static string Registry_Name = "Gaming Gear";

        #region 变数定义

        /// <summary>
        /// 判断 UWP 版本是否支持 UTF-8 (版本 >= v1.0.34.0 才启用 UTF-8)
        /// </summary>
        private static bool IsUTF8 = true;

        #region 封包定义

        /// <summary>
        /// 写入 Log 内容
        /// </summary>
        private static byte[] GG_WRITE_LOG = new byte[] { 0x01 };

        /// <summary>
        /// 释放控制, 用于关闭 Socket
        /// </summary>
        private static byte[] CMD_Release = new byte[] { 0xFF, 0xFF };

        /// <summary>
        /// LED 同步功能。
        /// </summary>
        private static byte[] CMD_SetLED_bAllSync = new byte[] { 0x00, 0x00 };
        /// <summary>
        /// LED 同步功能, DPI 灯效同步。
        /// </summary>
        private static byte[] CMD_SetLED_DPISync = new byte[] { 0x00, 0x01 };
        /// <summary>
        /// LED 同步功能 , Hotkey 灯效同步。
        /// </summary>
        private static byte[] CMD_SetLED_HotkeySync = new byte[] { 0x00, 0x02 };
        /// <summary>
        /// LED 同步功能, 预备灯效同步。
        /// </summary>
        private static byte[] CMD_SetLED_PreSync = new byte[] { 0x00, 0x03 };
        /// <summary>
        /// LED 同步功能 , Sync 灯效同步。
        /// </summary>
        private static byte[] CMD_SetLED_Sync = new byte[] { 0x00, 0x04 };
        /// <summary>
        /// 表示设定 Liveserie 的值
        /// </summary>
        private static byte[] CMD_SetLive_Update_Series = new byte[] { 0x00, 0x05 };
        /// <summary>
        /// 表示设定 Device Sync 的值，设定后，SDK 将依此同步
        /// </summary>
        private static byte[] CMD_SetDevice_Sync = new byte[] { 0x00, 0x06 };

        /// <summary>
        /// 安装 GH70 媒体驱动的封包传输值 ｜ 标头 0x01,0x00
        /// </summary>
        private static byte[] CMD_CMedia = new byte[] { 0x01, 0x00 };

        /// <summary>
        /// 更新 GH70 固件的封包传输值 ｜ 标头 0x01,0x01
        /// </summary>
        private static byte[] CMD_UpdateFW = new byte[] { 0x01, 0x01, 0x00, 0x00 };

        /// <summary>
        /// 更新 GGD2.X 执行檔代档带参数版
        /// </summary>
        private static byte[] CMD_ExeZip = new byte[] { 0x01, 0x02, 0x00, 0x00, 0x00, 0x00, 0x00 };

        /// <summary>
        /// 更新 GGD2.X 执行檔代档不带参数版
        /// </summary>
        private static byte[] CMD_ExeB922Zip = new byte[] { 0x01, 0x03 };
        /// <summary>
        /// 更新 GGD2.X 执行档获取当前版本代档
        /// </summary>
        private static byte[] CMD_GetVersionB922 = new byte[] { 0x01, 0x04 };
        /// <summary>
        /// 更新 GGD2.X 执行档设定版本代档
        /// </summary>
        private static byte[] CMD_SetVersionB922 = new byte[] { 0x01, 0x05 };
        /// <summary>
        /// 更新 GGD2.X 执行档挂起触控板控制面板
        /// </summary>
        private static byte[] CMD_ResetB922TouchPanel = new byte[] { 0x01, 0x06 };
        /// <summary>
        /// 写入注册表
        /// </summary>
        private static byte[] CMD_SetRegKey = new byte[] { 0x01, 0x07 };
        /// <summary>
        /// KnobController 的封包传输值 ｜ 标头 0x03,0x01
        /// </summary>
        private static byte[] CMD_KnobController = new byte[] { 0x03, 0x01 };
        /// <summary>
        /// MEG381_KC 的封包传输值 ｜ 标头 0x03,0x02
        /// </summary>
        private static byte[] CMD_MEG381_KC = new byte[] { 0x03, 0x02 };
        /// <summary>
        /// G_Key_Controller 的封包传值 ｜ 标头 0x03,0x03
        /// </summary>
        private static byte[] CMD_G_Key_Controller = new byte[] { 0x03, 0x03 };
        /// <summary>
        /// LanneRia 的封包传值 ｜ 标头 0x03,0x04
        /// </summary>
        private static byte[] CMD_LanneRia = new byte[] { 0x03, 0x04 };
        /// <summary>
        /// VERSA300W8K_AI_Polling_Status 的封包传值 ｜ 标头 0x03,0x05
        /// </summary>
        private static byte[] CMD_VERSA300W8K_AI_Polling_Status = new byte[] { 0x03, 0x05 };
        /// <summary>
        /// GM08 安装驱动
        /// </summary>
        private static byte[] CMD_GM08InatallDriver = new byte[] { 0x02, 0x01 };
        /// <summary>
        /// GM08 设定DPI等级
        /// </summary>
        private static byte[] CMD_GM08SetDPILevel = new byte[] { 0x02, 0x02 };
        /// <summary>
        /// GM08 设定DPI阶
        /// </summary>
        private static byte[] CMD_GM08SetDPIData = new byte[] { 0x02, 0x03 };
        /// <summary>
        /// DM07 设定DPI等级
        /// </summary>
        private static byte[] CMD_DM07SetDPILevel = new byte[] { 0x02, 0x04 };
        /// <summary>
        /// DM07 设定DPI阶
        /// </summary>
        private static byte[] CMD_DM07SetDPIData = new byte[] { 0x02, 0x05 };

        /// <summary>
        /// 开启 Afterburner
        /// </summary>
        internal static byte[] CMD_PELRAVELAfterburner = new byte[] { 0x02, 0x00 };

        /// <summary>
        /// 设定风扇模式与曲线
        /// </summary>
        internal static byte[] CMD_TransferCMD = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x01, 0x01 };

        /// <summary>
        /// 发送温度给GG
        /// </summary>
        /// <remarks>发送温度封包值  ｜ 标头 0x10,0x00</remarks>
        internal static byte[] CMD_Temperature = new byte[] { 0x10, 0x00 };

        /// <summary>
        /// 发送ThermalA
        /// </summary>
        /// <remarks>发送风扇模式封包值 ｜ 标头 0x10,0x01</remarks>
        internal static byte[] CMD_ThermalA = new byte[] { 0x10, 0x01 };

        /// <summary>
        /// 发送ThermalB
        /// </summary>
        /// <remarks>发送风扇模式封包值 ｜ 标头 0x10,0x02</remarks>
        internal static byte[] CMD_ThermalB = new byte[] { 0x10, 0x02 };

        /// <summary>
        /// 发送SelectThermal
        /// </summary>
        /// <remarks>发送风扇模式封包值 ｜ 标头 0x10,0x03</remarks>
        internal static byte[] CMD_SelectThermal = new byte[] { 0x10, 0x03 };
        /// <summary>
        /// 发送SyncMode
        /// </summary>
        /// <remarks>发送SyncMode封包值 ｜ 标头 0x10,0x04</remarks>
        internal static byte[] CMD_SyncMode = new byte[] { 0x10, 0x04 };

        /// <summary>
        /// 发送ForcePro低电量温度给GG
        /// </summary>
        internal static byte[] CMD_SetLowbatteryTemp = new byte[] { 0x04, 0x01 };

        /// <summary>
        /// 发送ForcePro低电量模式给GG
        /// </summary>
        internal static byte[] CMD_SetLowbatteryProfile = new byte[] { 0x04, 0x02 };

        /// <summary>
        /// 发送ForcePro颜色(传入颜色回传装置资讯)
        /// </summary>
        internal static byte[] CMD_ForcePro_ReturnColorCode = new byte[] { 0x04, 0x03 };

        /// <summary>
        /// 回传装置资讯的封包标头
        /// </summary>
        internal static byte[] SKin_FeedBack_DeviceInfo = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x02, 0x01 };

        /// <summary>
        ///  下载图片封包
        /// </summary>
        /// <remarks>下载图片封包值 ｜ 标头 0x09,0x02</remarks>
        internal static byte[] CMD_DownloadImage = new byte[] { 0x09, 0x02 };

        /// <summary>
        /// visionx 下载图片封包
        /// </summary>
        /// <remarks>下载图片封包值 ｜ 标头 0x09,0x03</remarks>
        internal static byte[] CMD_Download_MEG_VisionX = new byte[] { 0x09, 0x03 };

        /// <summary>
        /// visionx 启动Exe封包
        /// </summary>
        /// <remarks>启动Exe封包值 ｜ 标头 0x11,0x01</remarks>
        internal static byte[] CMD_Launch_Exe = new byte[] { 0x11, 0x01 };

        /// <summary>
        /// Header for saving a user profile file. The payload is three '|'-separated fields: new
        /// name, previous name and file content.
        /// </summary>
        internal static byte[] CMD_Set_MainProfile = new byte[] { 0x11, 0x02 };

        /// <summary>
        /// Header for deleting one user profile file. The payload is the bare name without the .txt
        /// extension.
        /// </summary>
        internal static byte[] CMD_DeleteProfile = new byte[] { 0x11, 0x03 };

        /// <summary>
        /// Header for reading the brightness of a recognised monitor. The reply is the value as
        /// UTF-8 text, or an empty array when none is found.
        /// </summary>
        internal static byte[] CMD_Get_Brightness = new byte[] { 0x11, 0x04 };

        /// <summary>
        /// Header for setting monitor brightness. The payload is the decimal level as text.
        /// </summary>
        internal static byte[] CMD_Set_Brightness = new byte[] { 0x11, 0x05 };

        /// <summary>
        /// Header for moving a wallpaper video. The payload is 'sourcePath|targetFileName'.
        /// </summary>
        internal static byte[] CMD_Set_CopyVideo = new byte[] { 0x11, 0x06 };

        /// <summary>
        /// Header whose whole payload text replaces the wallpaper profile file.
        /// </summary>
        internal static byte[] CMD_Set_WallpaperProfile = new byte[] { 0x11, 0x07 };

        /// <summary>
        /// Header for writing a string registry value from a 'name,value' payload.
        /// </summary>
        internal static byte[] CMD_Set_Vision_Reg_Str = new byte[] { 0x11, 0x08 };

        /// <summary>
        /// Header for writing a DWORD registry value from a 'name,value' payload.
        /// </summary>
        internal static byte[] CMD_Set_Vision_Reg_Int = new byte[] { 0x11, 0x09 };

        /// <summary>
        /// Header for writing text to a file path given as 'path|text'. The path is accepted only
        /// inside the profile folder tree.
        /// </summary>
        internal static byte[] CMD_Set_Profile_From_Exe = new byte[] { 0x11, 0x10 };
        #endregion

        #region PELRAVEL_Protocol (MSIP) CMD
        /// <summary>
        /// Three-byte header compared over its full length, unlike most headers here, which are
        /// compared on their first two bytes only.
        /// </summary>
        private static byte[] CMD_PELRAVELProtocol_Mouse_SetCommand = new byte[] { 0x06, 0x01, 0x01 };
        private static byte[] CMD_PELRAVELProtocol_Mouse_GetCommand = new byte[] { 0x06, 0x01, 0x02 };

        private static byte[] CMD_PELRAVELProtocol_Keyboard_SetCommand = new byte[] { 0x06, 0x02, 0x01 };
        private static byte[] CMD_PELRAVELProtocol_Keyboard_GetCommand = new byte[] { 0x06, 0x02, 0x02 };

        #endregion

        #region 共用参数
        /// <summary>
        /// PELRAVEL_EventLog WMI 註冊值參考
        /// </summary>
        public static readonly string Path_Reg_PELRAVEL_Project = $"SOFTWARE\\{(Environment.Is64BitOperatingSystem ? "Wow6432Node\\" : "")}PELRAVEL\\PELRAVEL Center";
        /// <summary>
        /// PELRAVEL_LEDSync_Reg_Root WMI 註冊值參考
        /// </summary>
        static readonly string PELRAVEL_LEDSync_Reg_Root = "SOFTWARE\\Wow6432Node\\PELRAVEL\\LED_Sync\\";
        static readonly string PELRAVEL_Live_Update_Series = "SOFTWARE\\Wow6432Node\\PELRAVEL\\Live Update Series\\GGD\\";
        /// <summary>
        /// PELRAVEL_Mystic_Light_Reg_Root WMI 註冊值參考
        /// </summary>
        static readonly string PELRAVEL_Mystic_Light_Reg_Root = "SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Mystic Light\\";

        /// <summary>
        /// 30X PELRAVEL_GamingGear_Reg_Root WMI 註冊值參考
        /// </summary>
        static readonly string PELRAVEL_GamingGear_Reg_Root = "SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\";
        /// <summary>
        /// 30X Path_Reg_KnobController WMI 註冊值參考
        /// </summary>
        public static readonly string Path_Reg_KnobController = $"{Path_Reg_PELRAVEL_Project}\\Component\\{DataCenter.ComponentName}\\KnobController";

        /// <summary>
        /// 40X Path_Reg_GKeyController WMI 註冊值參考
        /// </summary>
        public static readonly string Path_Reg_GKeyController = $@"\Component\{DataCenter.ComponentName}\G Key Controller";

        /// <summary>
        /// 30W8KController WMI 註冊值參考
        /// </summary>
        public static readonly string Path_Reg_VERSA300W8KController = @"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\VERSA300W8K";

        /// <summary>
        /// 鼠标巨集路径
        /// </summary>
        public static string MacroPath = System.IO.Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + @"PELRAVEL\PELRAVEL Center\Gaming Gear";

        /// <summary>
        /// Default parse result of a DPI_Data.txt first line. Element 0 is the current level and
        /// element 1 the comma-separated stage values. The GM08 and DM07 branches replace this and
        /// the three fields below whenever they read the file.
        /// </summary>
        public static string[] List_DPI_Data = new string[] { "2", "0,1,3,7,15" };
        /// <summary>
        /// Stage values as text, from the second field of List_DPI_Data split on ','.
        /// </summary>
        public static string[] List_DPI_String = new string[] { "0", "1", "3", "7", "15" };
        /// <summary>
        /// Stage values as bytes, overwritten in place by index from List_DPI_String.
        /// _SetCPIStageValue reads indices 0 to 4, so the file is expected to list exactly five
        /// values.
        /// </summary>
        public static byte[] List_DPI_Byte = new byte[] { 0, 1, 3, 7, 15 };
        /// <summary>
        /// Level index sent to _SetDPILevel. It is parsed with Convert.ToInt16 from the file's
        /// first field, so a line starting '2;' gives 2, as in the default.
        /// </summary>
        public static int CurrtentDPILevel = 2;

        #endregion

        /// <summary>
        /// 取得 ForcePro获取数值次数
        /// </summary>
        private static int ForceProCount = 0;

        private static bool B922Update = true;

        /// <summary>
        /// 目前 UWP 的版本 (必须在 UWP 先发送版本封包; Service 才知道, 否则为 Null)
        /// </summary>
        public static Version sUWP_Version = null;

        #endregion

        #region 功能

        /// <summary>
        /// 获取要回传的资料
        /// </summary>
        /// <param name="RequestData">命令内容</param>
        /// <returns>回传资料</returns>
        internal static byte[] DataResponse(byte[] RequestData)
        {
            // An empty request gets the same one-zero-byte reply that non-returning branches give
            // at the end of the method.
            if (RequestData.Length == 0) return new byte[1];

            #region UWP 版本资讯传送

            if (C_API.CompareBytes(RequestData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
            {
                byte[] ByteData = new byte[RequestData.Length - 8];
                Array.Copy(RequestData, 8, ByteData, 0, ByteData.Length);
                // Text that Version.TryParse rejects returns early, so sUWP_Version and IsUTF8
                // keep their previous values. Until a valid packet arrives, IsUTF8 stays at its
                // initial true.
                if (!Version.TryParse(Encoding.UTF8.GetString(ByteData), out Version ParsedVersion)) return new byte[1];
                sUWP_Version = ParsedVersion;
                // 当 UWP 版本 >= v1.0.34.0 准用 UTF-8; 否则使用 Unicode
                IsUTF8 = sUWP_Version >= new Version("1.0.34.0");
            }
            #endregion
            #region 关闭连结

            else if (C_API.CompareBytes(RequestData, CMD_Release, 0, 2) == 0)
            {
                // Force-closes the driver setup helper that the 0x01,0x00 branch launches.
                // Taskkill waits up to six seconds for taskkill to exit, so this reply can be
                // delayed by that long.
                Taskkill("SetupDrv64.exe");
                try { UC_LOGPrint("CMD_Release"); } catch {; }
            }
            #endregion
            #region 风扇模式设定

            else if (C_API.CompareBytes(RequestData, CMD_TransferCMD, 0, CMD_TransferCMD.Length) == 0)
            {
                // The fan header is compared over all eight bytes. The text after it looks like
                // 'SetSmartFAN;50;40;30;60;55'.
                byte[] ByteData = new byte[RequestData.Length - CMD_TransferCMD.Length];
                Array.Copy(RequestData, CMD_TransferCMD.Length, ByteData, 0, ByteData.Length);
                // Field 0 carries the mode word and field 1 the fixed duty. From field 2 on,
                // fields come in temperature and duty pairs, one pair per curve level.
                string[] temp = Encoding.UTF8.GetString(ByteData).Split(';');
                
                // Mode is written as 1 when field 0 contains 'SetSmartFAN', and as 2 for any other
                // text.
                C_Registry.SetExternKeyValue(PELRAVEL_GamingGear_Reg_Root + "Fan\\", "Mode", (temp[0].Contains("SetSmartFAN") ? 1 : 2), Microsoft.Win32.RegistryValueKind.DWord);
                // Convert.ToInt16 throws FormatException or OverflowException on non-numeric or
                // out-of-range text. This branch has no try block, so such an exception leaves
                // DataResponse after Mode has already been written.
                C_Registry.SetExternKeyValue(PELRAVEL_GamingGear_Reg_Root + "Fan\\", "Duty", Convert.ToInt16(temp[1]), Microsoft.Win32.RegistryValueKind.DWord);
                // For 'SetSmartFAN;50;40;30;60;55' the loop runs with i = 2 and i = 4, since the
                // level number is i / 2. It writes Level_1_T = 40 and Level_1_D = 30, then
                // Level_2_T = 60 and Level_2_D = 55.
                for (int i = 2; i < temp.Length; i += 2)
                {
                    // A blank temperature field skips that level, so nothing is written for it. An
                    // example is the empty element a trailing ';' leaves.
                    if (!string.IsNullOrWhiteSpace(temp[i]))
                    {
                        C_Registry.SetExternKeyValue(PELRAVEL_GamingGear_Reg_Root + "Fan\\", string.Format("Level_{0}_T", i / 2), Convert.ToInt16(temp[i]), Microsoft.Win32.RegistryValueKind.DWord);
                        C_Registry.SetExternKeyValue(PELRAVEL_GamingGear_Reg_Root + "Fan\\", string.Format("Level_{0}_D", i / 2), Convert.ToInt16(temp[i + 1]), Microsoft.Win32.RegistryValueKind.DWord);
                    }
                }     
            }
            #endregion
            #region 发送温度给SDK

            else if (C_API.CompareBytes(RequestData, CMD_Temperature, 0, CMD_Temperature.Length) == 0)
            {
                // The temperature is the first payload byte, stored as a raw number from 0 to 255
                // under a B905D subkey; it is not parsed from text. A header-only request leaves
                // ByteData empty, and indexing it throws.
                byte[] ByteData = new byte[RequestData.Length - CMD_Temperature.Length];
                Array.Copy(RequestData, CMD_Temperature.Length, ByteData, 0, ByteData.Length);
                //在注册表中存储Temperature
                C_Registry.SetExternKeyValue(PELRAVEL_Mystic_Light_Reg_Root + "B905D\\", "Temperature", ByteData[0], Microsoft.Win32.RegistryValueKind.DWord);
            }
            #endregion
            #region 发送ThermalA给SDK


            else if (C_API.CompareBytes(RequestData, CMD_ThermalA, 0, CMD_ThermalA.Length) == 0)
            {
                // The ThermalA payload is stored under the Fan subkey as a UTF-8 string, exactly
                // as received.
                byte[] ByteData = new byte[RequestData.Length - CMD_ThermalA.Length];
                Array.Copy(RequestData, CMD_ThermalA.Length, ByteData, 0, ByteData.Length);
                //在注册表中存储ThermalA
                C_Registry.SetExternKeyValue(PELRAVEL_GamingGear_Reg_Root + "Fan\\", "ThermalA", Encoding.UTF8.GetString(ByteData), Microsoft.Win32.RegistryValueKind.String);
            }
            #endregion
            #region 发送ThermalB给SDK


            else if (C_API.CompareBytes(RequestData, CMD_ThermalB, 0, CMD_ThermalB.Length) == 0)
            {
                // Same handling as ThermalA, written to the ThermalB value.
                byte[] ByteData = new byte[RequestData.Length - CMD_ThermalB.Length];
                Array.Copy(RequestData, CMD_ThermalB.Length, ByteData, 0, ByteData.Length);
                //在注册表中存储ThermalB
                C_Registry.SetExternKeyValue(PELRAVEL_GamingGear_Reg_Root + "Fan\\", "ThermalB", Encoding.UTF8.GetString(ByteData), Microsoft.Win32.RegistryValueKind.String);
            }
            #endregion
            #region 发送风扇模式给SDK


            else if (C_API.CompareBytes(RequestData, CMD_SelectThermal, 0, CMD_SelectThermal.Length) == 0)
            {
                // SelectThermal stores the first payload byte as a DWORD, like the temperature
                // branch, so a header-only request also throws on the index.
                byte[] ByteData = new byte[RequestData.Length - CMD_SelectThermal.Length];
                Array.Copy(RequestData, CMD_SelectThermal.Length, ByteData, 0, ByteData.Length);
                //在注册表中存储SelectThermal
                C_Registry.SetExternKeyValue(PELRAVEL_GamingGear_Reg_Root + "Fan\\", "SelectThermal", ByteData[0], Microsoft.Win32.RegistryValueKind.DWord);
            }
            #endregion
            #region 发送SyncMode模式给SDK


            else if (C_API.CompareBytes(RequestData, CMD_SyncMode, 0, CMD_SyncMode.Length) == 0)
            {
                // SyncMode text goes under a B905D subkey of the component root, not under Fan.
                byte[] ByteData = new byte[RequestData.Length - CMD_SyncMode.Length];
                Array.Copy(RequestData, CMD_SyncMode.Length, ByteData, 0, ByteData.Length);
                //在注册表中存储SyncMode
                C_Registry.SetExternKeyValue(PELRAVEL_GamingGear_Reg_Root + "B905D\\", "SyncMode", Encoding.UTF8.GetString(ByteData), Microsoft.Win32.RegistryValueKind.String);
            }
            #endregion

            #region 30 CMD-封包功能起始 (原3004-3009)

            #region UWP下来指令30(原3004)

            #region 更新 MC 媒体套件 (原3405)
            else if (C_API.CompareBytes(RequestData, CMD_CMedia, 0, 2) == 0)
            {
                // Runs the driver setup helper on a separate foreground thread, so this reply
                // returns at once. The helper receives the quoted INF path from the application
                // folder followed by /a /hide.
                Thread th = new Thread(() =>
                {
                    EX_Task.ExecuteTask(AppDomain.CurrentDomain.BaseDirectory + Registry_Name + @"\SetupDrv\SetupDrv64.exe", "\"" + AppDomain.CurrentDomain.BaseDirectory + Registry_Name + "\\GH70\\MSGH70.Inf\" /a /hide", "SetupDrv64", true);
                });
                th.Start();
            }
            #endregion

            #region 更新 GH70 固件 (原3407)
            else if (C_API.CompareBytes(RequestData, CMD_UpdateFW, 0, 2) == 0)
            {
                // Takes the six bytes after the first two as the firmware argument. CMD_UpdateFW
                // is compared on its first two bytes only, so request bytes 2 and 3 become part of
                // this argument. A request shorter than eight bytes makes Array.Copy throw.
                byte[] ByteData1 = new byte[6];
                Array.Copy(RequestData, 2, ByteData1, 0, ByteData1.Length);
                try { UC_LOGPrint(Encoding.UTF8.GetString(ByteData1) + " CMD_UpdateFW"); } catch {; }
                //调用执行文件更新固件
                try
                {
                    // Exceptions thrown inside the thread's lambda are not caught here. The catch
                    // below runs only when creating or starting the thread itself fails; it then
                    // launches the updater directly with no window.
                    Thread th = new Thread(() =>
                    {
                        // If the argument bytes spell 'ABC123', the updater runs with '-f ABC123'.
                        EX_Task.ExecuteTask(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + @"PELRAVEL\PELRAVEL Center\Gaming Gear\Update\GGDFWUpdate.exe", "-f " + Encoding.UTF8.GetString(ByteData1), "GGDFWUpdate", true);
                    });
                    th.Start();


                }
                catch
                {
                    // Fallback launch of the same updater with the same arguments. It returns
                    // without waiting for the updater.
                    Process p1 = new Process();
                    p1.StartInfo.UseShellExecute = false;
                    p1.StartInfo.RedirectStandardOutput = true;
                    p1.StartInfo.FileName = Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + @"PELRAVEL\PELRAVEL Center\Gaming Gear\Update\GGDFWUpdate.exe";
                    p1.StartInfo.Arguments = "-f " + Encoding.UTF8.GetString(ByteData1);
                    p1.StartInfo.CreateNoWindow = true;
                    p1.Start();
                }
            }
            #endregion

            #region 下载更新GGD套件2.X

            else if (C_API.CompareBytes(RequestData, CMD_ExeZip, 0, 2) == 0)
            {
                // The worker runs after DataResponse has returned, so it reads a private copy of
                // the request rather than the caller's array.
                byte[] requestCopy = new byte[RequestData.Length];
                Array.Copy(RequestData, requestCopy, RequestData.Length);

                Thread worker = new Thread(() =>
                {
                    // The first eight hex digits of a new GUID tag every log line of this run, so
                    // overlapping runs can be told apart in the shared log.
                    string traceId = Guid.NewGuid().ToString("N").Substring(0, 8);
                    Stopwatch sw = Stopwatch.StartNew();
                    try
                    {
                        // Needs at least the two header bytes, a region byte and one version byte.
                        if (requestCopy.Length < 4)
                        {
                            UC_LOGPrint($"[CMD_ExeZip][{traceId}] invalid request length.");
                            return;
                        }

                        // Region byte 0 selects the global download host; any other value selects
                        // the regional host.
                        byte serverRegion = requestCopy[2];
                        // Version text runs from byte 3 to the end, with NULs, spaces and line
                        // breaks trimmed. For example, header 01 02, region 00, then '1.2.3' and a
                        // trailing NUL give region 0 and version '1.2.3'.
                        string version = Encoding.UTF8.GetString(requestCopy, 3, requestCopy.Length - 3).Trim('\0', ' ', '\r', '\n');
                        if (string.IsNullOrWhiteSpace(version))
                        {
                            UC_LOGPrint($"[CMD_ExeZip][{traceId}] empty package version.");
                            return;
                        }

                        // Test mode is on only when the CMode value exists and differs from 1111.
                        // A missing value or 1111 means release mode.
                        bool dqaMode = false;
                        if (C_Registry.IsKeyNameExist(@"Component\SDK", "CMode"))
                            dqaMode = C_Registry.GetKeyIntValue(@"Component\SDK", "CMode") != 1111;

                        string host = serverRegion == 0 ? "https://dl-global.example" : "https://dl-regional.example";
                        // The work folder is the system drive root, then the vendor folder,
                        // PELRAVEL_Project_Name, Registry_Name and Update. It is created below
                        // when missing.
                        string workDir = Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + "PELRAVEL\\" + PELRAVEL_Project_Name + "\\" + Registry_Name + "\\Update";
                        string zipPath = Path.Combine(workDir, "SUtility.zip");
                        string exePath = Path.Combine(workDir, "SUtility.exe");

                        if (!Directory.Exists(workDir))
                            Directory.CreateDirectory(workDir);

                        // Old zip and exe copies are removed first, so the File.Exists checks
                        // after each download only see files fetched by this run.
                        if (File.Exists(zipPath))
                            File.Delete(zipPath);

                        if (File.Exists(exePath))
                            File.Delete(exePath);

                        // In test mode the primary URLs point at a '<version>_TEST' folder and the
                        // release URLs serve as the fallback, so version 1.2.3 tries 1.2.3_TEST
                        // and then 1.2.3. In release mode the primary and release URLs are
                        // identical, and no second attempt is made.
                        string zipRemotePrimary = host + "/autobios/DVD/UTILITY/OTHER/GGD_FW_Update/" + (dqaMode ? version + "_TEST" : version) + "/SUtility.zip";
                        string zipRemoteRelease = host + "/autobios/DVD/UTILITY/OTHER/GGD_FW_Update/" + version + "/SUtility.zip";
                        string exeRemotePrimary = host + "/autobios/DVD/UTILITY/OTHER/GGD_FW_Update/" + (dqaMode ? version + "_TEST" : version) + "/SUtility.exe";
                        string exeRemoteRelease = host + "/autobios/DVD/UTILITY/OTHER/GGD_FW_Update/" + version + "/SUtility.exe";

                        UC_LOGPrint($"[CMD_ExeZip][{traceId}] start. version={version}, region={serverRegion}, dqa={dqaMode}");

                        // 1) 先走 ZIP（优先）
                        bool zipDownloaded = false;
                        // WebClient.DownloadFile blocks this worker thread until the file is saved
                        // or an exception is thrown.
                        using (WebClient client = new WebClient())
                        {
                            try
                            {
                                client.DownloadFile(zipRemotePrimary, zipPath);
                                zipDownloaded = File.Exists(zipPath);
                                UC_LOGPrint($"[CMD_ExeZip][{traceId}] zip primary downloaded.");
                            }
                            catch (Exception ex)
                            {
                                UC_LOGPrint($"[CMD_ExeZip][{traceId}] zip primary failed: {ex.Message}");
                                // The release fallback is tried only in test mode, the only mode
                                // in which it differs from the primary URL.
                                if (dqaMode)
                                {
                                    try
                                    {
                                        client.DownloadFile(zipRemoteRelease, zipPath);
                                        zipDownloaded = File.Exists(zipPath);
                                        UC_LOGPrint($"[CMD_ExeZip][{traceId}] zip release fallback downloaded.");
                                    }
                                    catch (Exception ex2)
                                    {
                                        UC_LOGPrint($"[CMD_ExeZip][{traceId}] zip release fallback failed: {ex2.Message}");
                                    }
                                }
                            }
                        }

                        if (zipDownloaded && File.Exists(zipPath))
                        {
                            // Extraction goes into a scratch folder first, because
                            // ZipFile.ExtractToDirectory throws when a destination file already
                            // exists. The copy step below then overwrites files in the work
                            // folder.
                            string extractDir = Path.Combine(workDir, "SUtility_ExtractTemp");
                            bool extracted = false;
                            try
                            {
                                // A scratch folder left by an earlier run is removed with its
                                // contents before reuse.
                                if (Directory.Exists(extractDir))
                                    Directory.Delete(extractDir, true);

                                Directory.CreateDirectory(extractDir);

                                ZipFile.ExtractToDirectory(zipPath, extractDir);

                                // Recreates each extracted subfolder under the work folder by
                                // replacing the scratch folder prefix in its path with the work
                                // folder path.
                                foreach (string folder in Directory.GetDirectories(extractDir, "*", SearchOption.AllDirectories))
                                {
                                    string target = folder.Replace(extractDir, workDir);
                                    if (!Directory.Exists(target))
                                        Directory.CreateDirectory(target);
                                }

                                // Copies each extracted file to the matching place under the work
                                // folder with overwrite on. Any missing parent folder is created
                                // first.
                                foreach (string file in Directory.GetFiles(extractDir, "*", SearchOption.AllDirectories))
                                {
                                    string target = file.Replace(extractDir, workDir);
                                    string targetFolder = Path.GetDirectoryName(target);
                                    if (!string.IsNullOrEmpty(targetFolder) && !Directory.Exists(targetFolder))
                                        Directory.CreateDirectory(targetFolder);

                                    File.Copy(file, target, true);
                                }

                                extracted = true;
                                UC_LOGPrint($"[CMD_ExeZip][{traceId}] zip extracted.");
                            }
                            catch (Exception ex3)
                            {
                                UC_LOGPrint($"[CMD_ExeZip][{traceId}] zip extract failed: {ex3.Message}");
                            }
                            finally
                            {
                                // The scratch folder is deleted whether extraction succeeded or
                                // failed; a failure to delete it is ignored.
                                try
                                {
                                    if (Directory.Exists(extractDir))
                                        Directory.Delete(extractDir, true);
                                }
                                catch {; }
                            }

                            // A successful zip flow ends the worker after unpacking, without
                            // starting any program. Only a failed download or a failed extraction
                            // continues to the exe download.
                            if (extracted)
                            {
                                UC_LOGPrint($"[CMD_ExeZip][{traceId}] zip flow completed. skip exe flow.");
                                return;
                            }
                        }

                        // 2) 再走 EXE 兜底
                        bool exeDownloaded = false;
                        // Exe fallback, using the same pattern of primary URL plus test-mode
                        // release URL as the zip step.
                        using (WebClient client = new WebClient())
                        {
                            try
                            {
                                client.DownloadFile(exeRemotePrimary, exePath);
                                exeDownloaded = File.Exists(exePath);
                                UC_LOGPrint($"[CMD_ExeZip][{traceId}] exe primary downloaded.");
                            }
                            catch (Exception ex)
                            {
                                UC_LOGPrint($"[CMD_ExeZip][{traceId}] exe primary failed: {ex.Message}");
                                if (dqaMode)
                                {
                                    try
                                    {
                                        client.DownloadFile(exeRemoteRelease, exePath);
                                        exeDownloaded = File.Exists(exePath);
                                        UC_LOGPrint($"[CMD_ExeZip][{traceId}] exe release fallback downloaded.");
                                    }
                                    catch (Exception ex2)
                                    {
                                        UC_LOGPrint($"[CMD_ExeZip][{traceId}] exe release fallback failed: {ex2.Message}");
                                    }
                                }
                            }
                        }

                        if (exeDownloaded && File.Exists(exePath))
                        {
                            try
                            {
                                // Starts the downloaded program hidden and without the shell, with
                                // the work folder as its working directory. The worker does not
                                // wait for it to exit.
                                Process.Start(new ProcessStartInfo()
                                {
                                    WindowStyle = ProcessWindowStyle.Hidden,
                                    FileName = exePath,
                                    WorkingDirectory = workDir,
                                    UseShellExecute = false,
                                    CreateNoWindow = true
                                });
                                UC_LOGPrint($"[CMD_ExeZip][{traceId}] launch fallback exe success.");
                                return;
                            }
                            catch (Exception ex3)
                            {
                                UC_LOGPrint($"[CMD_ExeZip][{traceId}] launch fallback exe failed: {ex3.Message}");
                            }
                        }

                        // Reached when neither the zip path nor the exe path completed.
                        // File.WriteAllText replaces any earlier DownloadFail.txt with a new
                        // timestamped line.
                        File.WriteAllText(Path.Combine(workDir, "DownloadFail.txt"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " CMD_ExeZip failed.");
                        UC_LOGPrint($"[CMD_ExeZip][{traceId}] failed. marker created.");
                    }
                    catch (Exception ex)
                    {
                        // Catches everything else, including a failure to write the marker, so no
                        // exception leaves the worker thread.
                        UC_LOGPrint($"[CMD_ExeZip][{traceId}] unhandled: {ex.Message}");
                    }
                    finally
                    {
                        sw.Stop();
                        // The elapsed time is logged on every exit path, including the early
                        // returns above.
                        UC_LOGPrint($"[CMD_ExeZip][{traceId}] end. elapsedMs={sw.ElapsedMilliseconds.ToString(CultureInfo.InvariantCulture)}");
                    }
                });

                // As a background thread, the worker does not keep the process alive if the rest
                // of the program exits mid-download.
                worker.IsBackground = true;
                worker.Start();
            }
            

            #endregion

            #region 下载更新GGD套件B922
            else if (C_API.CompareBytes(RequestData, CMD_ExeB922Zip, 0, 2) == 0)
            {

                try { UC_LOGPrint(@"CMD_ExeB922Zip"); } catch { };
                //工具升级前先强制关闭升级工具GGDFWUpdate
                try
                {
                    // Any running GGDFWUpdate process is force-closed before the package is
                    // fetched. A failure of the process lookup or of Taskkill is only logged.
                    if (Process.GetProcessesByName("GGDFWUpdate").Length != 0)
                    {
                        Taskkill("GGDFWUpdate.exe");
                        UC_LOGPrint(@"GGDFWUpdate Process Kill!");
                    }

                }
                catch (Exception except)
                {
                    UC_LOGPrint("GGDFWUpdate Process Kill Fail! : " + except);

                }
                Thread th = new System.Threading.Thread(() =>
                {

                    // The payload after the two header bytes is '<name>_<region>'. For 'X1_0',
                    // list[0] is 'X1', giving the files SUtility_X1.zip and SUtility_X1.exe.
                    // list[1] '0' picks the global host; any other value picks the regional host.
                    string version = System.Text.Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2);
                    UC_LOGPrint(version);

                    if (!string.IsNullOrEmpty(version))
                    {
                        string[] list = version.Split('_');
                        bool DQAMode = false;

                        // Same CMode rule as the other update branch: the value must exist and
                        // differ from 1111 for test mode.
                        DQAMode = C_Registry.IsKeyNameExist(@"Component\SDK", "CMode");
                        if (DQAMode)
                        {
                            if (C_Registry.GetKeyIntValue(@"Component\SDK", "CMode") == 1111)
                            {
                                DQAMode = false;
                            }
                            else
                            {
                                DQAMode = true;
                            }
                        }
                        else
                        {
                            DQAMode = false;
                        }

                        string downloadPath = "";
                        try { UC_LOGPrint("SUtility_" + list[0] + ".exe not Exist ! Try Download ZIP File !"); }
                        catch { };
                        // The zip URL uses the B922_TEST folder in test mode and the B922 folder
                        // otherwise, on the host picked by list[1].
                        if (DQAMode)
                        {
                            if (list[1] == "0")
                            {
                                downloadPath = "https://dl-global.example/autobios/DVD/UTILITY/OTHER/GGD_FW_Update/B922_TEST/SUtility_" + list[0] + ".zip";
                            }
                            else
                            {
                                downloadPath = "https://dl-regional.example/autobios/DVD/UTILITY/OTHER/GGD_FW_Update/B922_TEST/SUtility_" + list[0] + ".zip";
                            }
                        }
                        else
                        {
                            if (list[1] == "0")
                            {
                                downloadPath = "https://dl-global.example/autobios/DVD/UTILITY/OTHER/GGD_FW_Update/B922/SUtility_" + list[0] + ".zip";
                            }
                            else
                            {
                                downloadPath = "https://dl-regional.example/autobios/DVD/UTILITY/OTHER/GGD_FW_Update/B922/SUtility_" + list[0] + ".zip";
                            }
                        }
                        try { UC_LOGPrint("Start setting request to download from : B922/SUtility_" + list[0] + ".zip"); } catch { };
                        try
                        {
                            // A probe only: the response stream is opened and closed to see
                            // whether the URL answers. If the probe fails in test mode, the URL
                            // switches to the release B922 folder, and errors from its own probe
                            // are ignored. In release mode the URL stays unchanged.
                            WebRequest.Create(downloadPath).GetResponse().GetResponseStream().Close();
                        }
                        catch
                        {
                            if (DQAMode)
                            {
                                if (list[1] == "0")
                                {
                                    downloadPath = "https://dl-global.example/autobios/DVD/UTILITY/OTHER/GGD_FW_Update/B922/SUtility_" + list[0] + ".zip";
                                }
                                else
                                {
                                    downloadPath = "https://dl-regional.example/autobios/DVD/UTILITY/OTHER/GGD_FW_Update/B922/SUtility_" + list[0] + ".zip";
                                }
                                try
                                {
                                    WebRequest.Create(downloadPath).GetResponse().GetResponseStream().Close();
                                }
                                catch {; }
                            }
                        }
                        try { UC_LOGPrint("Complete setting request to download"); UC_LOGPrint("Start downloading from : B922/SUtility_" + list[0] + ".zip"); } catch { };
                        // One WebClient serves both the zip download and the exe download in this
                        // worker.
                        WebClient C = new WebClient();
                        try
                        {
                            //Create path
                            string path2 = Path.GetDirectoryName(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + @"PELRAVEL\" + PELRAVEL_Project_Name + @"\" + Registry_Name + @"\Update\SUtility.zip");
                            if (!string.IsNullOrEmpty(path2)) if (!System.IO.Directory.Exists(path2)) System.IO.Directory.CreateDirectory(path2);
                            // A failed download is only logged. The File.Exists check that follows
                            // decides whether to unpack the zip or fall back to the exe.
                            C.DownloadFile(downloadPath, Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + @"PELRAVEL\" + PELRAVEL_Project_Name + @"\" + Registry_Name + @"\Update\SUtility_" + list[0] + ".zip");
                            try { UC_LOGPrint("Download process complete"); } catch { };
                        }
                        catch (Exception e)
                        {
                            try
                            {
                                UC_LOGPrint("\n\n\t[ ERROR ]\n\tFunction : Download SUtility_" + list[0] + ".zip Fail\n\tInnerException : " + e.InnerException + "\n\tSource : " + e.Source + "\n\tMessage : " + e.Message + "\n");
                            }
                            catch { };
                        }

                        if (File.Exists(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + @"PELRAVEL\" + PELRAVEL_Project_Name + @"\" + Registry_Name + @"\Update\SUtility_" + list[0] + ".zip"))
                        {
                            try
                            {
                                UC_LOGPrint("SUtility_" + list[0] + ".zip Exist ! Start decompressing !");
                                // ExtractZipOverwrite unpacks into the Update folder with
                                // overwrite on. An entry whose path would land outside that folder
                                // throws IOException, which the catch below logs as a
                                // decompression failure; no exe fallback follows in that case.
                                ExtractZipOverwrite(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + @"PELRAVEL\" + PELRAVEL_Project_Name + @"\" + Registry_Name + @"\Update\SUtility_" + list[0] + ".zip", Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + @"PELRAVEL\" + PELRAVEL_Project_Name + @"\" + Registry_Name + @"\Update");
                                UC_LOGPrint("SUtility.zip Complete decompression !");
                            }
                            catch
                            {
                                UC_LOGPrint("SUtility.zip Decompression Failed!");
                            }
                        }
                        else//zip文件下载失败
                        {

                            // Reached only when the zip file is absent after the download attempt.
                            // A failed extraction does not lead here.
                            UC_LOGPrint("SUtility.zip not Exist ! Try Download EXE File !");
                            // The exe URL follows the same host and test-folder rules as the zip
                            // URL above.
                            if (DQAMode)
                            {
                                if (list[1] == "0")
                                {
                                    downloadPath = "https://dl-global.example/autobios/DVD/UTILITY/OTHER/GGD_FW_Update/B922_TEST/SUtility_" + list[0] + ".exe";
                                }
                                else
                                {
                                    downloadPath = "https://dl-regional.example/autobios/DVD/UTILITY/OTHER/GGD_FW_Update/B922_TEST/SUtility_" + list[0] + ".exe";
                                }
                            }
                            else
                            {
                                if (list[1] == "0")
                                {
                                    downloadPath = "https://dl-global.example/autobios/DVD/UTILITY/OTHER/GGD_FW_Update/B922/SUtility_" + list[0] + ".exe";
                                }
                                else
                                {
                                    downloadPath = "https://dl-regional.example/autobios/DVD/UTILITY/OTHER/GGD_FW_Update/B922/SUtility_" + list[0] + ".exe";
                                }
                            }
                            try { UC_LOGPrint("Start setting request to download from : B922/SUtility_" + list[0] + ".exe"); } catch { };
                            try
                            {
                                // Same probe, and the same test-mode switch to the release folder,
                                // as for the zip.
                                WebRequest.Create(downloadPath).GetResponse().GetResponseStream().Close();
                            }
                            catch
                            {
                                if (DQAMode)
                                {
                                    if (list[1] == "0")
                                    {
                                        downloadPath = "https://dl-global.example/autobios/DVD/UTILITY/OTHER/GGD_FW_Update/B922/SUtility_" + list[0] + ".exe";
                                    }
                                    else
                                    {
                                        downloadPath = "https://dl-regional.example/autobios/DVD/UTILITY/OTHER/GGD_FW_Update/B922/SUtility_" + list[0] + ".exe";
                                    }
                                    try
                                    {
                                        WebRequest.Create(downloadPath).GetResponse().GetResponseStream().Close();
                                    }
                                    catch {; }
                                }
                            }
                            try { UC_LOGPrint("Complete setting request to download"); UC_LOGPrint("Start downloading from : B922/SUtility_" + list[0] + ".exe"); } catch { };
                            try
                            {
                                //Create path
                                string path2 = Path.GetDirectoryName(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + @"PELRAVEL\" + PELRAVEL_Project_Name + @"\" + Registry_Name + @"\Update\SUtility.exe");
                                if (!string.IsNullOrEmpty(path2)) if (!System.IO.Directory.Exists(path2)) System.IO.Directory.CreateDirectory(path2);
                                C.DownloadFile(downloadPath, Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + @"PELRAVEL\" + PELRAVEL_Project_Name + @"\" + Registry_Name + @"\Update\SUtility_" + list[0] + ".exe");
                                try { UC_LOGPrint("Download process complete"); } catch { };
                            }
                            catch (Exception e)
                            {
                                try
                                {
                                    UC_LOGPrint("\n\n\t[ ERROR ]\n\tFunction : Download SUtility_" + list[0] + ".exeFail\n\tInnerException : " + e.InnerException + "\n\tSource : " + e.Source + "\n\tMessage : " + e.Message + "\n");
                                }
                                catch { };
                            }
                            try
                            {
                                if (File.Exists(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + @"PELRAVEL\" + PELRAVEL_Project_Name + @"\" + Registry_Name + @"\Update\SUtility_" + list[0] + ".exe"))
                                {
                                    UC_LOGPrint("SUtility.exe Exist ! Start executing file !");
                                    ProcessStartInfo proc = new ProcessStartInfo();
                                    proc.WindowStyle = ProcessWindowStyle.Hidden;
                                    // The file name has no folder part; WorkingDirectory points at
                                    // the Update folder where the file was saved.
                                    proc.FileName = "SUtility_" + list[0] + ".exe";
                                    proc.WorkingDirectory = Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + @"PELRAVEL\" + PELRAVEL_Project_Name + @"\" + Registry_Name + @"\Update";
                                    Process.Start(proc);
                                }
                                else
                                {
                                    UC_LOGPrint("SUtility_" + list[0] + ".exe Not Exist ! Download Fail !");
                                    // File.CreateText creates an empty DownloadFail.txt as the
                                    // failure marker, replacing any earlier one.
                                    File.CreateText(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + @"PELRAVEL\" + PELRAVEL_Project_Name + @"\" + Registry_Name + @"\Update\DownloadFail.txt");
                                }
                            }
                            catch (Exception e)
                            {
                                UC_LOGPrint("\n\n\t[ ERROR ]\n\tFunction : Download SUtility.zip\n\tInnerException : " + e.InnerException + "\n\tSource : " + e.Source + "\n\tMessage : " + e.Message + "\n");
                            }
                        }
                    }
                });
                th.Start();

                // Join makes DataResponse wait for the whole probe, download, unpack or launch
                // sequence before replying. By contrast, the CMD_ExeZip worker runs on its own.
                th.Join();
            }
            #endregion

            #endregion

            #region UWP下来指令30转SDK

            #region UWP下来指令30读取Ver传B922
            else if (C_API.CompareBytes(RequestData, CMD_GetVersionB922, 0, 2) == 0)
            {
                try { UC_LOGPrint(@"CMD_GetVersionB922"); } catch { };

                // Only sets FWUpdate to 1 under a WOW6432Node path written in full. No version is
                // read, and the reply is the usual single zero byte.
                C_Registry.SetExternKeyValue(@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\MEG_HMI\MEG Trident X2 HMI", @"FWUpdate", 1, RegistryValueKind.DWord);

            }
            #endregion

            #region UWP下来指令30设定Ver传B922
            else if (C_API.CompareBytes(RequestData, CMD_SetVersionB922, 0, 2) == 0)
            {
                // The payload is 'LCID,fwVer,flashVer', for example '1033,1.2,3.4'. Fewer than
                // three comma fields makes the indexing below throw out of this branch.
                byte[] ByteData = new byte[RequestData.Length - CMD_SetVersionB922.Length];
                Array.Copy(RequestData, CMD_SetVersionB922.Length, ByteData, 0, ByteData.Length);

                string[] temp = Encoding.UTF8.GetString(ByteData).Split(',');
                //在注册表中存储LCID
                C_Registry.SetKeyValue(@"Component\Gaming Gear\MEG_HMI\MEG Trident X2 HMI", @"LCID", temp[0], RegistryValueKind.String);
                // Both version strings are stored as text exactly as received, without parsing.
                C_Registry.SetKeyValue(@"Component\Gaming Gear\MEG_HMI\MEG Trident X2 HMI", @"fwVer", temp[1], RegistryValueKind.String);
                C_Registry.SetKeyValue(@"Component\Gaming Gear\MEG_HMI\MEG Trident X2 HMI", @"flashVer", temp[2], RegistryValueKind.String);
                try { UC_LOGPrint("CMD_SetVersionB922 - LCID: " + temp[0] + "    fwVer: " + temp[1]+ "    flashVer: "+temp[2]); } catch { };

            }
            #endregion

            #region UWP下来指令30Reset触控板CC重读Ver传B922
            else if (C_API.CompareBytes(RequestData, CMD_ResetB922TouchPanel, 0, 2) == 0)
            {
                // Resets the touch flag value under the HMI key to 0, then logs the action.
                C_Registry.SetExternKeyValue(@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\MEG_HMI\MEG Trident X2 HMI", @"TouchPELRAVELCenter", 0, RegistryValueKind.DWord);
                try { UC_LOGPrint("CMD_ResetB922TouchPanel"); } catch { };

            }
            #endregion

            #endregion

            #region SetRegKey 命令 (原3401)

            #region UWP下来指令30内传SetRegKey(原3411)
            else if (C_API.CompareBytes(RequestData, CMD_SetRegKey, 0, 2) == 0)
            {
                try
                {
                    // The payload is 'path;name;value;kind', for example '<path>;Name;7;4' for a
                    // DWORD. The value is passed on as a string object whatever the kind.
                    string[] temp = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2).Split(';');

                    string RegPath = temp[0];
                    string KeyName = temp[1];
                    object KeyValue = temp[2];
                    // The kind is a numeric RegistryValueKind, where 1 is String and 4 is DWord.
                    RegistryValueKind Kind = (RegistryValueKind)Convert.ToInt32(temp[3]);

                    // Writes only when the path begins with DataCenter.Path_Reg_GamingGear,
                    // compared case-insensitively. Other paths, and any parse or write error, are
                    // dropped silently.
                    if (temp[0].IndexOf(API_Dynamic.DataCenter.Path_Reg_GamingGear, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        Class_API.Class_Registry.SetKeyValue(RegPath, KeyName, KeyValue, Kind);
                    }
                }
                catch (Exception)
                {
                }
            }
            #endregion
            #endregion

            #region KnobController 命令 (原3403)

            #region UWP下来指令30CMD_KnobController

            else if (C_API.CompareBytes(RequestData, CMD_KnobController, 0, 2) == 0)
            {
                // The product name is read from the BIOS description key on every knob request,
                // before the sub-command is examined.
                string Model = C_Registry.GetExternKeyValue(@"HARDWARE\DESCRIPTION\System\BIOS", "SystemProductName");
                bool MEGVisionXOpen = false;
                // On machines whose product name contains this literal, the knob helper is started
                // when no process with its name is running. On other machines the registry
                // sub-commands still run.
                if (Model.Contains("Aegis Ti5 (MS-B9"))
                {
                    //启动KnobController
                    try
                    {
                        // Any process with that name marks the helper as running. A failure to
                        // list processes is logged and leaves the flag false, so a launch is
                        // attempted.
                        foreach (var process in Process.GetProcessesByName("KnobController"))
                        { MEGVisionXOpen = true; }
                    }
                    catch (Exception e)
                    {
                        UC_LOGPrint("CMD_KnobController" + e.Message);
                    }
                    if (!MEGVisionXOpen)
                    {
                        Thread th = new Thread(() =>
                        {
                            EX_Task.ExecuteTask(AppDomain.CurrentDomain.BaseDirectory + Registry_Name + @"\KnobController\KnobController.exe", "", "KnobController", true, 1);
                        });
                        th.Start();
                    }
                }
                // Byte 2 selects the sub-command: 0 writes a registry value and 1 reads one; other
                // values do nothing. The request needs at least three bytes.
                byte Select = RequestData[2];
                switch (Select)
                {
                    case 0:
                        //写入注册表,读(2^)写(2^)还原或默认(2^),RPath为第一位，KName为第二位，Stype为第三位， KnobValue为第四位

                        string[] writeFields = IsUTF8
                            ? Encoding.UTF8.GetString(RequestData, 3, RequestData.Length - 3).Split(';')
                            : Encoding.Unicode.GetString(RequestData, 3, RequestData.Length - 3).Split(';');

                        // Writes are limited to paths that begin with Path_Reg_KnobController,
                        // compared case-insensitively. The text fields are 'path;name;kind;value'.
                        if (writeFields[0].IndexOf(Path_Reg_KnobController, StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            // Kind '1' writes the value text as a string, and kind '4' parses it
                            // as an Int32 DWORD, so '<path>;Level;4;12' stores 12. Other kinds are
                            // ignored.
                            if (writeFields[2] == "1")
                            {
                                C_Registry.SetExternKeyValue(writeFields[0], writeFields[1], writeFields[3], (RegistryValueKind)Convert.ToInt32(writeFields[2]));
                            }
                            else if (writeFields[2] == "4")
                            {
                                C_Registry.SetExternKeyValue(writeFields[0], writeFields[1], Convert.ToInt32(writeFields[3]), (RegistryValueKind)Convert.ToInt32(writeFields[2]));
                            }
                        }
                        break;
                    // Reads are not limited to a path prefix. The fields keep the same order, and
                    // the value field is unused.
                    case 1:
                        //写入注册表,读(2^)写(2^)还原或默认(2^),RPath为第一位，KName为第二位，Stype为第三位， KnobValue为第四位

                        string[] readFields = IsUTF8
                            ? Encoding.UTF8.GetString(RequestData, 3, RequestData.Length - 3).Split(';')
                            : Encoding.Unicode.GetString(RequestData, 3, RequestData.Length - 3).Split(';');

                        if (readFields[2] == "1")
                        {
                            // A string value is returned in the same encoding that IsUTF8 chose
                            // for the request.
                            string data1 = C_Registry.GetExternKeyValue(readFields[0], readFields[1]);
                            return IsUTF8 ? Encoding.UTF8.GetBytes(data1) : Encoding.Unicode.GetBytes(data1);
                        }
                        else if (readFields[2] == "4")
                        {
                            // A DWORD is returned as four bytes from BitConverter in machine byte
                            // order, which is little-endian on x86 and x64 Windows; 12 returns 0C
                            // 00 00 00.
                            return BitConverter.GetBytes(C_Registry.GetExternKeyIntValue(readFields[0], readFields[1]));
                        }
                        // Any other kind falls through to the single-zero-byte reply.
                        break;
                }

            }
            #endregion
            #endregion

            #region MEG381_KC 命令 (原3404)

            #region UWP下来指令30CMD_MEG381_KC

            else if (C_API.CompareBytes(RequestData, CMD_MEG381_KC, 0, 2) == 0)
            {
                //UWP CheckKnobInstall查询知道是MSI的机种打开Knob服务程序
                byte Select = RequestData[2];
                // Sub-command 0 starts the MEG381_KC helper. isOpen stays true when no process of
                // that name is found or the lookup fails, and a true value triggers the launch.
                if (Select == 0)
                {
                    bool isOpen = true;
                    try
                    {
                        if (Process.GetProcessesByName("MEG381_KC").Count() > 0)
                        {
                            isOpen = false;
                        }
                    }
                    catch (Exception e)
                    {
                        try { UC_LOGPrint("CMD_MEG381_KC" + e.Message); } catch { };
                    }
                    if (isOpen)
                    {
                        Thread th = new Thread(() =>
                        {
                            EX_Task.ExecuteTask(AppDomain.CurrentDomain.BaseDirectory + Registry_Name + @"\MEG381_KC\MEG381_KC.exe", "", "MEG381_KC", true, 1);
                        });
                        th.Start();
                    }
                }
                else if (Select == 1)
                {
                    // Sub-command 1 writes a value. The fields are 'path;name;kind;value', decoded
                    // according to IsUTF8.
                    string[] writeFields = IsUTF8
                        ? Encoding.UTF8.GetString(RequestData, 3, RequestData.Length - 3).Split(';')
                        : Encoding.Unicode.GetString(RequestData, 3, RequestData.Length - 3).Split(';');
                    // The prefix is built from Path_Reg_PELRAVEL_Project, Component, Registry_Name
                    // and MEG381CQR_Knob. IndexOf(string) without a comparison type is
                    // culture-sensitive and case-sensitive, unlike the case-insensitive checks in
                    // the knob and key controller branches.
                    if (writeFields[0].IndexOf(Path_Reg_PELRAVEL_Project+"\\Component\\" + Registry_Name+"\\MEG381CQR_Knob\\") == 0)
                    {
                        if (writeFields[2] == "1")
                        {
                            C_Registry.SetExternKeyValue(writeFields[0], writeFields[1], writeFields[3], (RegistryValueKind)Convert.ToInt32(writeFields[2]));

                        }
                        else if (writeFields[2] == "4")
                        {
                            C_Registry.SetExternKeyValue(writeFields[0], writeFields[1], Convert.ToInt32(writeFields[3]), (RegistryValueKind)Convert.ToInt32(writeFields[2]));

                        }
                    }
                }
                else if (Select == 2)
                {
                    // Sub-command 2 reads a value without a prefix check and returns text or four
                    // DWORD bytes, as in the knob branch. Any other sub-command gets one zero
                    // byte.
                    string[] readFields = IsUTF8
                        ? Encoding.UTF8.GetString(RequestData, 3, RequestData.Length - 3).Split(';')
                        : Encoding.Unicode.GetString(RequestData, 3, RequestData.Length - 3).Split(';');
                    if (readFields[2] == "1")
                    {
                        string data1 = C_Registry.GetExternKeyValue(readFields[0], readFields[1]);

                        return IsUTF8 ? Encoding.UTF8.GetBytes(data1) : Encoding.Unicode.GetBytes(data1);

                    }
                    else if (readFields[2] == "4")
                    {
                        return BitConverter.GetBytes(C_Registry.GetExternKeyIntValue(readFields[0], readFields[1]));
                    }
                }
            }
            #endregion
            #endregion

            #region G_Key_Controller 命令 (原3405)

            #region UWP下来指令30CMD_G_Key_Controller

            else if (C_API.CompareBytes(RequestData, CMD_G_Key_Controller, 0, 2) == 0)
            {
                string ModelName = "";
                // The model comes from WMI Win32_ComputerSystem, not from the BIOS registry key
                // the knob branch uses. An empty result or a missing Model leaves ModelName empty,
                // so no helper is launched.
                List<Struct_WMIData> data_list = EX_WMI.QueryCIMV2("SELECT Model FROM Win32_ComputerSystem");

                if (data_list.Count > 0)
                {
                    object model;
                    if (data_list[0].DictData.TryGetValue("Model", out model))
                        ModelName = model.ToString();
                }
                //启动KeyController
                if (ModelName.Contains("MAG B300 Trident S (MS-B936)") && C_Registry.GetKeyIntValue(@"\Component\Gaming Gear\G Key Controller\MAG Trident S 5M", "Is_WMI_Event_Connected") == 1)
                {
                    // Reached only when the model matches and the Is_WMI_Event_Connected value
                    // under the key controller key is 1.
                    bool MEGKeyOpen = false;
                    try
                    {
                        foreach (var process in Process.GetProcessesByName("G_Key_Controller"))
                        { MEGKeyOpen = true; }
                    }
                    catch (Exception e)
                    {
                        UC_LOGPrint("G_Key_Controller" + e.Message);
                    }
                    if (!MEGKeyOpen)
                    {
                        Thread th = new Thread(() =>
                        {
                            EX_Task.ExecuteTask(AppDomain.CurrentDomain.BaseDirectory + Registry_Name + @"\G_Key_Controller\G_Key_Controller.exe", "", "G_Key_Controller", true, 1);
                        });
                        th.Start();
                    }
                }
                // Byte 2: 0 writes and 1 reads, as in the knob branch.
                byte Select = RequestData[2];
                switch (Select)
                {
                    case 0:
                        //写入注册表,读(2^)写(2^)还原或默认(2^),RPath为第一位，KName为第二位，Stype为第三位， KnobValue为第四位


                        string[] writeFields = IsUTF8
                            ? Encoding.UTF8.GetString(RequestData, 3, RequestData.Length - 3).Split(';')
                            : Encoding.Unicode.GetString(RequestData, 3, RequestData.Length - 3).Split(';');

                        // Path_Reg_GKeyController is a relative path starting with a backslash, so
                        // written paths must use that relative form. They go through
                        // C_Registry.SetKeyValue and GetKeyValue, not the Extern variants the knob
                        // branch uses.
                        if (writeFields[0].IndexOf(Path_Reg_GKeyController, StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            if (writeFields[2] == "1")
                            {
                                C_Registry.SetKeyValue(writeFields[0], writeFields[1], writeFields[3], (RegistryValueKind)Convert.ToInt32(writeFields[2]));
                            }
                            else if (writeFields[2] == "4")
                            {
                                C_Registry.SetKeyValue(writeFields[0], writeFields[1], Convert.ToInt32(writeFields[3]), (RegistryValueKind)Convert.ToInt32(writeFields[2]));
                            }
                        }
                        break;
                    case 1:
                        //写入注册表,读(2^)写(2^)还原或默认(2^),RPath为第一位，KName为第二位，Stype为第三位， KnobValue为第四位


                        string[] readFields = IsUTF8
                            ? Encoding.UTF8.GetString(RequestData, 3, RequestData.Length - 3).Split(';')
                            : Encoding.Unicode.GetString(RequestData, 3, RequestData.Length - 3).Split(';');

                        if (readFields[2] == "1")
                        {
                            // Reads are not prefix-checked. Strings are encoded according to
                            // IsUTF8, and DWORDs are returned as four BitConverter bytes.
                            string data1 = C_Registry.GetKeyValue(readFields[0], readFields[1]);
                            return IsUTF8 ? Encoding.UTF8.GetBytes(data1) : Encoding.Unicode.GetBytes(data1);
                        }
                        else if (readFields[2] == "4")
                        {
                            return BitConverter.GetBytes(C_Registry.GetKeyIntValue(readFields[0], readFields[1]));
                        }
                        
                        break;
                }
            }
            #endregion

            #region UWP下来指令30CMD_LanneRia
            else if (C_API.CompareBytes(RequestData, CMD_LanneRia, 0, 2) == 0)
            {

                // Same WMI model lookup as the key controller branch.
                string ModelName = "";
                List<Struct_WMIData> data_list = EX_WMI.QueryCIMV2("SELECT Model FROM Win32_ComputerSystem");

                if (data_list.Count > 0)
                {
                    object model;
                    if (data_list[0].DictData.TryGetValue("Model", out model))
                        ModelName = model.ToString();
                }
                //启动 HMI Controller
                bool MEG_HMI = false;
                bool MEG_HMI_BG = false;
                // Both helpers are checked and launched independently, so one that is already
                // running does not stop the other from starting.
                if (ModelName.Contains("Trident X2"))
                {
                    try
                    {
                        foreach (var process in Process.GetProcessesByName("LanneRia"))
                        { MEG_HMI = true; }
                        foreach (var process in Process.GetProcessesByName("MEG_HMI_FPS"))
                        { MEG_HMI_BG = true; }


                    }
                    catch (Exception e)
                    {
                        try { UC_LOGPrint("CMD_LanneRia" + e.Message); } catch { };
                    }

                    if (!MEG_HMI)
                    {
                        Thread th = new Thread(() =>
                        {
                            EX_Task.ExecuteTask(AppDomain.CurrentDomain.BaseDirectory + Registry_Name + @"\LanneRia\LanneRia.exe", "", "LanneRia", true, 1);
                        });
                        th.Start();

                    }
                    if (!MEG_HMI_BG)
                    {
                        Thread th = new Thread(() =>
                        {
                            EX_Task.ExecuteTask(AppDomain.CurrentDomain.BaseDirectory + Registry_Name + @"\LanneRia\MEG_HMI_FPS.exe", "", "MEG_HMI_FPS", true, 1);
                        });
                        th.Start();

                    }

                }


                // Byte 2: 0 writes and 1 reads. Unlike the three controller branches above, this
                // branch always decodes and encodes UTF-8 and ignores IsUTF8.
                if (RequestData[2] == 0)
                {
                    //写入注册表,RPath为第一位，KName为第二位，Stype为第三位， KnobValue为第四位

                    string[] writeFields = Encoding.UTF8.GetString(RequestData, 3, RequestData.Length - 3).Split(';');
                    // Writes must start with the component root path. The check is a
                    // culture-sensitive, case-sensitive IndexOf.
                    if (writeFields[0].IndexOf(PELRAVEL_GamingGear_Reg_Root) == 0)
                    {
                        //为REG_SZ = 1
                        if (writeFields[2] == "1")
                        {
                            C_Registry.SetExternKeyValue(writeFields[0], writeFields[1], writeFields[3], (RegistryValueKind)Convert.ToInt32(writeFields[2]));
                        }
                        //为REG_DWORD = 4
                        else if (writeFields[2] == "4")
                        {
                            C_Registry.SetExternKeyValue(writeFields[0], writeFields[1], Convert.ToInt32(writeFields[3]), (RegistryValueKind)Convert.ToInt32(writeFields[2]));
                        }
                    }
                }
                else if (RequestData[2] == 1)
                {   //读取注册表, RPath为第一位，KName为第二位，Stype为第三位， KnobValue为第四位

                    // Reads take any path. The reply is the string value in UTF-8, or the DWORD as
                    // four bytes.
                    string[] readFields = Encoding.UTF8.GetString(RequestData, 3, RequestData.Length - 3).Split(';');
                    //为REG_SZ = 1

                    if (readFields[2] == "1")
                    {
                        string data1 = C_Registry.GetExternKeyValue(readFields[0], readFields[1]);

                        return Encoding.UTF8.GetBytes(data1);

                    }
                    //为REG_DWORD = 4
                    else if (readFields[2] == "4")
                    {
                        return BitConverter.GetBytes(C_Registry.GetExternKeyIntValue(readFields[0], readFields[1]));
                    }
                }
            }
            #endregion

            #endregion

            #region GM08 & DM07 Function Request

            #region UWP下来指令30安装GM08驱动CMD_GM08InatallDriver
            else if (C_API.CompareBytes(RequestData, CMD_GM08InatallDriver, 0, 2) == 0)
            {
                // Launches install.bat from the application folder. The cmd.exe passed to the
                // constructor is replaced by the FileName set below, so the batch file itself is
                // what gets started.
                Process p = new Process();
                ProcessStartInfo psi = new ProcessStartInfo("cmd.exe");
                psi.CreateNoWindow = false;
                psi.UseShellExecute = false;
                psi.RedirectStandardOutput = true;
                psi.RedirectStandardError = true;
                psi.FileName = AppDomain.CurrentDomain.BaseDirectory + @"\Gaming Gear\GM08\install.bat";
                p.StartInfo = psi;
                p.Start();
                // Close releases the Process object without waiting for the script, so the reply
                // returns at once.
                p.Close();
            }
            #endregion
            #region UWP下来指令30CMD_GM08SetDPILevel
            else if (C_API.CompareBytes(RequestData, CMD_GM08SetDPILevel, 0, 2) == 0)
            {
                UC_LOGPrint("CMD_GM08SetDPILevel");
                // The DPI settings come from the first line of DPI_Data.txt under MacroPath, not
                // from the request payload. Without that file nothing is sent to the device.
                if (File.Exists(MacroPath + @"\GM08\DPI_Data.txt"))
                {
                    UC_LOGPrint("DPI_Data.txt Exist");
                    string txt_str = "";
                    using (StreamReader sr = new StreamReader(MacroPath + @"\GM08\DPI_Data.txt"))
                    {
                        // The expected line format is 'level;v1,v2,v3,v4,v5'. '2;0,1,3,7,15'
                        // reproduces the defaults: level 2 and stage bytes 0, 1, 3, 7 and 15.
                        txt_str = sr.ReadLine();
                        sr.Close();
                    }
                    // The shared static DPI fields are overwritten, so later requests see the
                    // values from the last file read.
                    List_DPI_Data = txt_str.Split(';');
                    CurrtentDPILevel = Convert.ToInt16(List_DPI_Data[0]);
                    List_DPI_String = List_DPI_Data[1].Split(',');
                    UC_LOGPrint("DPI_Data.txt : "+txt_str);
                    for (int i = 0; i < List_DPI_String.Length; i++)
                    {
                        // Convert.ToByte throws on text outside 0 to 255 or on non-numeric text.
                        // There is no try block here, so the exception leaves DataResponse.
                        List_DPI_Byte[i] = Convert.ToByte(List_DPI_String[i]);
                    } 
                    // The USB driver is opened before each device call, and the level call follows
                    // it.
                    Class_Mouse_GM08._OpenUsbDriver();
                    Class_Mouse_GM08._SetDPILevel(CurrtentDPILevel);
                }
                else
                {
                    UC_LOGPrint("DPI_Data.txt Not Exist");
                }
            }
            #endregion
            #region UWP下来指令30CMD_GM08SetDPIData
            else if (C_API.CompareBytes(RequestData, CMD_GM08SetDPIData, 0, 2) == 0)
            {
                UC_LOGPrint("CMD_GM08SetDPIData");
                if (File.Exists(MacroPath + @"\GM08\DPI_Data.txt"))
                {
                    string txt_str = "";
                    using (StreamReader sr = new StreamReader(MacroPath + @"\GM08\DPI_Data.txt"))
                    {
                        txt_str = sr.ReadLine();
                        sr.Close();
                    }
                    List_DPI_Data = txt_str.Split(';');
                    CurrtentDPILevel = Convert.ToInt16(List_DPI_Data[0]);
                    List_DPI_String = List_DPI_Data[1].Split(',');
                    UC_LOGPrint("DPI_Data.txt : " + txt_str);
                    for (int i = 0; i < List_DPI_String.Length; i++)
                    {
                        List_DPI_Byte[i] = Convert.ToByte(List_DPI_String[i]);
                    }  
                    Class_Mouse_GM08._OpenUsbDriver();
                    // Sends all five stage values. The file is parsed as in the level branch, but
                    // here the level is only stored, not sent.
                    Class_Mouse_GM08._SetCPIStageValue(List_DPI_Byte[0], List_DPI_Byte[1], List_DPI_Byte[2], List_DPI_Byte[3], List_DPI_Byte[4]);
                }
                else
                {
                    UC_LOGPrint("DPI_Data.txt Not Exist");
                }
            }
            #endregion

            #region DM07
            #region UWP下来指令30CMD_DM07SetDPILevel
            else if (C_API.CompareBytes(RequestData, CMD_DM07SetDPILevel, 0, 2) == 0)
            {
                // DM07 reads its own DPI_Data.txt under a DM07 folder, but sends through the same
                // Class_Mouse_GM08 calls and logs nothing.
                if (File.Exists(MacroPath + @"\DM07\DPI_Data.txt"))
                {
                    string txt_str = "";
                    using (StreamReader sr = new StreamReader(MacroPath + @"\DM07\DPI_Data.txt"))
                    {
                        txt_str = sr.ReadLine();
                        sr.Close();
                    }
                    List_DPI_Data = txt_str.Split(';');
                    CurrtentDPILevel = Convert.ToInt16(List_DPI_Data[0]);
                    List_DPI_String = List_DPI_Data[1].Split(',');
                    for (int i = 0; i < List_DPI_String.Length; i++)
                    {
                        List_DPI_Byte[i] = Convert.ToByte(List_DPI_String[i]);
                    } 
                    Class_Mouse_GM08._OpenUsbDriver();
                    Class_Mouse_GM08._SetDPILevel(CurrtentDPILevel);
                }
            }
            #endregion
            #region UWP下来指令30CMD_DM07SetDPIData
            else if (C_API.CompareBytes(RequestData, CMD_DM07SetDPIData, 0, 2) == 0)
            {
                // Stage-value variant for DM07. It mirrors the GM08 stage branch, without logging.
                if (File.Exists(MacroPath + @"\DM07\DPI_Data.txt"))
                {
                    string txt_str = "";
                    using (StreamReader sr = new StreamReader(MacroPath + @"\DM07\DPI_Data.txt"))
                    {
                        txt_str = sr.ReadLine();
                        sr.Close();
                    }
                    List_DPI_Data = txt_str.Split(';');
                    CurrtentDPILevel = Convert.ToInt16(List_DPI_Data[0]);
                    List_DPI_String = List_DPI_Data[1].Split(',');
                    for (int i = 0; i < List_DPI_String.Length; i++)
                    {
                        List_DPI_Byte[i] = Convert.ToByte(List_DPI_String[i]);
                    } 
                    Class_Mouse_GM08._OpenUsbDriver();
                    Class_Mouse_GM08._SetCPIStageValue(List_DPI_Byte[0], List_DPI_Byte[1], List_DPI_Byte[2], List_DPI_Byte[3], List_DPI_Byte[4]);
                }
            }
            #endregion
            #endregion
            #endregion

            #region LED 同步功能

            else if (C_API.CompareBytes(RequestData, CMD_SetLED_bAllSync, 0, 2) == 0)
            {
                // The LED sync headers start with 0x00. Each one stores its whole payload as a
                // string value under the LED sync root; they differ only in the value name.
                byte[] ByteData = new byte[RequestData.Length - 2];
                Array.Copy(RequestData, 2, ByteData, 0, ByteData.Length);
                C_Registry.SetExternKeyValue(PELRAVEL_LEDSync_Reg_Root, "LED_bAllSync", Encoding.UTF8.GetString(ByteData), RegistryValueKind.String);
            }
            else if (C_API.CompareBytes(RequestData, CMD_SetLED_DPISync, 0, 2) == 0)
            {
                byte[] ByteData = new byte[RequestData.Length - 2];
                Array.Copy(RequestData, 2, ByteData, 0, ByteData.Length);
                C_Registry.SetExternKeyValue(PELRAVEL_LEDSync_Reg_Root, "LED_DPISync", Encoding.UTF8.GetString(ByteData), RegistryValueKind.String);
            }
            else if (C_API.CompareBytes(RequestData, CMD_SetLED_HotkeySync, 0, 2) == 0)
            {
                byte[] ByteData = new byte[RequestData.Length - 2];
                Array.Copy(RequestData, 2, ByteData, 0, ByteData.Length);
                C_Registry.SetExternKeyValue(PELRAVEL_LEDSync_Reg_Root, "LED_HotkeySync", Encoding.UTF8.GetString(ByteData), RegistryValueKind.String);
            }
            else if (C_API.CompareBytes(RequestData, CMD_SetLED_PreSync, 0, 2) == 0)
            {
                byte[] ByteData = new byte[RequestData.Length - 2];
                Array.Copy(RequestData, 2, ByteData, 0, ByteData.Length);
                C_Registry.SetExternKeyValue(PELRAVEL_LEDSync_Reg_Root, "LED_PreSync", Encoding.UTF8.GetString(ByteData), RegistryValueKind.String);
            }
            else if (C_API.CompareBytes(RequestData, CMD_SetLED_Sync, 0, 2) == 0)
            {
                byte[] ByteData = new byte[RequestData.Length - 2];
                Array.Copy(RequestData, 2, ByteData, 0, ByteData.Length);
                C_Registry.SetExternKeyValue(PELRAVEL_LEDSync_Reg_Root, "LED_Sync", Encoding.UTF8.GetString(ByteData), RegistryValueKind.String);
            }
            #endregion

            #region 设定 Live Update Series
            else if (C_API.CompareBytes(RequestData, CMD_SetLive_Update_Series, 0, 2) == 0)
            {
                // The payload is comma-separated text whose second field names the value, and the
                // whole text is stored under that name. '1.0.5,Core' writes Core = '1.0.5,Core'. A
                // payload without a comma makes temp[1] throw.
                byte[] ByteData = new byte[RequestData.Length - 2];
                Array.Copy(RequestData, 2, ByteData, 0, ByteData.Length);
                string Value = Encoding.UTF8.GetString(ByteData);
                string[] temp = Value.Split(',');
                // SetKeyValue_Update receives 'GGD' as its KeyPath argument.
                SetKeyValue_Update("GGD", temp[1], Value, RegistryValueKind.String);
            }
            #endregion

            #region ForcePro 低电量设定

            else if (C_API.CompareBytes(RequestData, CMD_SetLowbatteryTemp, 0, CMD_SetLowbatteryTemp.Length) == 0)
            {
                // The payload is 'device,osd,profile,t10,t20,t30,alpha'. The device field names a
                // subkey of the Data key.
                byte[] ByteData = new byte[RequestData.Length - CMD_SetLowbatteryTemp.Length];
                Array.Copy(RequestData, CMD_SetLowbatteryTemp.Length, ByteData, 0, ByteData.Length);
                string[] temp = Encoding.UTF8.GetString(ByteData).Split(',');
                string KeyPath = @"Component\Gaming Gear\Data\" + temp[0];
                // A device key seen for the first time gets the three default profiles before the
                // incoming values are written over them.
                if (!C_Registry.IsKeyExist(KeyPath))
                    SetLowbatteryDefaults(KeyPath);

                // CurrentProfile is written whatever the profile text is. The per-profile values
                // below are written only for profiles 1, 2 and 3.
                C_Registry.SetKeyValue(KeyPath, "CurrentProfile", temp[2], RegistryValueKind.String);
                if (temp[2] == "1" || temp[2] == "2" || temp[2] == "3")
                {
                    C_Registry.SetKeyValue(KeyPath, "OSDOnOff_" + temp[2], temp[1], RegistryValueKind.String);
                    // Times and alpha are stored only when the OSD field is exactly 'True'.
                    // 'M1,True,2,30,25,20,200' writes OSDOnOff_2 = True, Time_10_2 = 30, Time_20_2
                    // = 25, Time_30_2 = 20 and Alpha_2 = 200. With 'False', only OSDOnOff_2
                    // changes.
                    if (temp[1] == "True")
                    {
                        C_Registry.SetKeyValue(KeyPath, "Time_10_" + temp[2], temp[3], RegistryValueKind.String);
                        C_Registry.SetKeyValue(KeyPath, "Time_20_" + temp[2], temp[4], RegistryValueKind.String);
                        C_Registry.SetKeyValue(KeyPath, "Time_30_" + temp[2], temp[5], RegistryValueKind.String);
                        C_Registry.SetKeyValue(KeyPath, "Alpha_" + temp[2], temp[6], RegistryValueKind.String);
                    }
                }
                try
                {
                    string[] Names = new string[] { "Device", "OSDOnOff", "CurrentProfile", "Time_10", "Time_20", "Time_30", "Alpha" };
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine("CMD_SetLowbatteryTemp");
                    // Logs each field with its name. Using the smaller length keeps both arrays in
                    // range when the payload has fewer or more than seven fields.
                    int Count = Math.Min(temp.Length, Names.Length);
                    for (int i = 0; i < Count; i++)
                    {
                        sb.AppendFormat("\t{0}: {1}\n", Names[i], temp[i]);
                    }
                    UC_LOGPrint(sb.ToString());
                }
                catch { }
            }
            else if (C_API.CompareBytes(RequestData, CMD_SetLowbatteryProfile, 0, CMD_SetLowbatteryProfile.Length) == 0)
            {
                // Unlike the previous branch, this one requires a non-empty payload with at least
                // two fields and trims them before writing. For example, 'M1, 3' sets the
                // CurrentProfile of M1 to '3'.
                int DataLength = RequestData.Length - CMD_SetLowbatteryProfile.Length;
                if (DataLength > 0)
                {
                    byte[] ByteData = new byte[DataLength];
                    Array.Copy(RequestData, CMD_SetLowbatteryProfile.Length, ByteData, 0, DataLength);
                    string[] temp = Encoding.UTF8.GetString(ByteData).Split(',');
                    if (temp.Length >= 2)
                    {
                        string Device = temp[0].Trim();
                        string Profile = temp[1].Trim();
                        string KeyPath = @"Component\Gaming Gear\Data\" + Device;
                        try
                        {
                            if (!C_Registry.IsKeyExist(KeyPath))
                                SetLowbatteryDefaults(KeyPath);
                            C_Registry.SetKeyValue(KeyPath, "CurrentProfile", Profile, RegistryValueKind.String);
                            UC_LOGPrint("CMD_SetLowbatteryProfile\n\tProfile: " + Profile);
                        }
                        catch { }
                    }
                }
            }
            #endregion

            #region 写入 Log
            else if (C_API.CompareBytes(RequestData, GG_WRITE_LOG, 0, GG_WRITE_LOG.Length) == 0)
            {
                // Everything after the single 0x01 byte is logged. The 0x01-prefixed update and
                // registry headers tested earlier must stay above this branch. A packet of 0x01
                // followed by a second byte matched nowhere above, such as 0x08, ends up here as
                // log text.
                string LogContent = Encoding.UTF8.GetString(RequestData, 1, RequestData.Length - 1);
                try
                {
                    UC_LOGPrint(LogContent);
                }
                catch (Exception)
                {
                }
            }
            #endregion

            #region 下载图片
            else if (C_API.CompareBytes(RequestData, CMD_DownloadImage, 0, CMD_DownloadImage.Length) == 0)
            {
                // The image download runs on its own foreground thread, and the reply returns
                // before it finishes.
                Thread th = new Thread(() =>
                {
                    EX_DefineImage defineImage = new EX_DefineImage();
                    defineImage.Download_HMI_ImageFile();
                });
                th.Start();
            }
            else if (C_API.CompareBytes(RequestData, CMD_Download_MEG_VisionX, 0, CMD_Download_MEG_VisionX.Length) == 0)
            {
                // The same pattern applies for the second image set: a separate thread, with an
                // immediate reply.
                Thread th = new Thread(() =>
                {
                    EX_DefineImage defineImage = new EX_DefineImage();
                    defineImage.Download_VisionX_InnoFile();
                });
                th.Start();
            }
            #endregion

            #region 设定 Device Sync
            else if (C_API.CompareBytes(RequestData, CMD_SetDevice_Sync, 0, CMD_SetDevice_Sync.Length) == 0)
            {
                // Only the first comma field is stored as DeviceSync. A registry error is logged
                // rather than thrown.
                byte[] ByteData = new byte[RequestData.Length - CMD_SetDevice_Sync.Length];
                Array.Copy(RequestData, CMD_SetDevice_Sync.Length, ByteData, 0, ByteData.Length);
                string[] temp = Encoding.UTF8.GetString(ByteData).Split(',');
                try
                {
                    C_Registry.SetKeyValue(@"Component\Gaming Gear\", "DeviceSync", temp[0], RegistryValueKind.String);
                }
                catch (Exception _e)
                {
                    UC_LOGPrint("[ERROR]: " + _e.Message);
                }
                try { UC_LOGPrint("CMD_SetDevice_Sync\n\tDevice: " + temp[0]); } catch { }
            }
            #endregion

            #region ForcePro 回传装置资讯
            else if (C_API.CompareBytes(RequestData, CMD_ForcePro_ReturnColorCode, 0, 2) == 0)
            {
                try
                {
                    // The payload text selects what is sent back through C_Client: '0', '1', '-1',
                    // or anything else.
                    byte[] ByteData = new byte[RequestData.Length - CMD_ForcePro_ReturnColorCode.Length];
                    Array.Copy(RequestData, CMD_ForcePro_ReturnColorCode.Length, ByteData, 0, ByteData.Length);
                    string ColorCode = Encoding.UTF8.GetString(ByteData);
                    UC_LOGPrint("CMD_ForcePro_ReturnColorCode\n\tColorCode: " + ColorCode);
                    switch (ColorCode)
                    {
                        case "0":
                            // '0' sends the header with no content, resets the retry counter and
                            // force-closes the version helper.
                            C_Client.SendData(9999, BuildDeviceInfoPacket(""));
                            ForceProCount = 0;
                            try { Taskkill("GamingGear_ForcePro_Version.exe"); } catch { }
                            break;
                        case "1":
                            // '1' sends the header followed by a fixed device string built by
                            // BuildDeviceInfoPacket, then resets the counter and closes the
                            // helper. The log line prints only the header bytes.
                            C_Client.SendData(9999, BuildDeviceInfoPacket("11,VID_0DB0&PID_DDD1"));
                            UC_LOGPrint("CMD_ForcePro_ReturnColorCode\n\tSendAction: " + BitConverter.ToString(SKin_FeedBack_DeviceInfo));
                            ForceProCount = 0;
                            try { Taskkill("GamingGear_ForcePro_Version.exe"); } catch { }
                            break;
                        case "-1":
                            try
                            {
                                // '-1' restarts the version helper up to five times: ForceProCount
                                // goes from 0 to 5 across five failures. The sixth '-1' sends the
                                // fixed device string instead and resets the count to 0.
                                if (ForceProCount < 5)
                                {
                                    ForceProCount++;
                                    UC_LOGPrint("ForcePro Get Version Fail , Retry");
                                    try { Taskkill("GamingGear_ForcePro_Version.exe"); } catch { }
                                    // The helper path is built from the Program Files (x86)
                                    // folder, not from the application base directory used
                                    // elsewhere.
                                    EX_Task.ExecuteTask(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\Gaming Gear\ForcePro\GamingGear_ForcePro_Version.exe", "", "GamingGear_ForcePro_Version", true, 2);
                                }
                                else
                                {
                                    C_Client.SendData(9999, BuildDeviceInfoPacket("11,VID_0DB0&PID_DDD1"));
                                    UC_LOGPrint("CMD_ForcePro_ReturnColorCode\n\tSendAction: " + BitConverter.ToString(SKin_FeedBack_DeviceInfo));
                                    ForceProCount = 0;
                                }
                            }
                            catch (Exception _e)
                            {
                                UC_LOGPrint("ForcePro Connect Fail : " + _e.Message);
                            }
                            break;
                        default:
                            // Any other text sends the bare header array without content and
                            // leaves ForceProCount unchanged.
                            C_Client.SendData(9999, SKin_FeedBack_DeviceInfo);
                            UC_LOGPrint("CMD_ForcePro_ReturnColorCode\n\tSendAction: " + BitConverter.ToString(SKin_FeedBack_DeviceInfo));
                            break;
                    }
                }
                catch (Exception _e)
                {
                    UC_LOGPrint("[ERROR]: " + _e.Message);
                }
            }
            #endregion

            #region Afterburner 命令 (原3002)

            #region UWP下来指令30启动Afterburner

            else if (C_API.CompareBytes(RequestData, CMD_PELRAVELAfterburner, 0, 2) == 0)
            {
                string InstallPath;
                // An empty InstallPath skips the launch. Any other value is started as an
                // executable path on its own thread.
                InstallPath = C_Registry.GetExternKeyValue(@"SOFTWARE\WOW6432Node\PELRAVEL\Afterburner\", "InstallPath");
                UC_LOGPrint("CMD_PELRAVELAfterburner : " + InstallPath);
                if (InstallPath != "")
                {
                    Thread th = new Thread(() =>
                    {
                        EX_Task.ExecuteTask(InstallPath, "", "PELRAVELAfterburner", true, 2);
                    });
                    th.Start();

                }
            }

            #endregion
            #endregion

            #region VERSA300W8K 命令 (原3005)
            #region UWP下来指令30监听鼠标VERSA300W8K
            else if (C_API.CompareBytes(RequestData, CMD_VERSA300W8K_AI_Polling_Status, 0, 2) == 0)
            {
                // Byte 2 equal to 1 turns the setting on, and any other value turns it off. The
                // registry value and DataCenter are updated together.
                if (RequestData[2] == 1)
                {
                    UC_LOGPrint("Set VERSA300W8K AI Polling - ON");
                    C_Registry.SetKeyValue(@"Component\Gaming Gear\VERSA300W8K", "AiPolling", 1,RegistryValueKind.DWord);
                    API_Dynamic.DataCenter.SetVERSA300W8K_AiPolling(true);
                }
                else
                {
                    UC_LOGPrint("Set VERSA300W8K AI Polling - OFF");
                    C_Registry.SetKeyValue(@"Component\Gaming Gear\VERSA300W8K", "AiPolling", 0, RegistryValueKind.DWord);
                    API_Dynamic.DataCenter.SetVERSA300W8K_AiPolling(false);
                }
            }
            #endregion
            #endregion

            #region PELRAVELProtocol(MSIP) Request and Response Code
            #region Set CMD
            #region PELRAVELProtocol Mouse Set CMD (Request) (原3006)
            else if (C_API.CompareBytes(RequestData, CMD_PELRAVELProtocol_Mouse_SetCommand, 0, CMD_PELRAVELProtocol_Mouse_SetCommand.Length) == 0)
            {
                // The first field of the comma-split payload is compared with a fixed keyword. A
                // match is answered with BitConverter bytes of 1, which are 01 00 00 00 on
                // Windows. Any other text gets the UTF-8 bytes of 'No Data'.
                byte[] ByteData = new byte[RequestData.Length - CMD_PELRAVELProtocol_Mouse_SetCommand.Length];
                Array.Copy(RequestData, CMD_PELRAVELProtocol_Mouse_SetCommand.Length, ByteData, 0, ByteData.Length);
                string[] temp = Encoding.UTF8.GetString(ByteData).Split(',');
                try
                {
                    if (temp[0] == "VERSAPRO")
                    {
                        UC_LOGPrint("Get Mouse Set Command Input : VERSAPRO");
                        return BitConverter.GetBytes(1);
                    }
                    else //Default
                    {
                        return Encoding.UTF8.GetBytes("No Data");
                    }
                }
                catch (Exception)
                {
                    return Encoding.UTF8.GetBytes("Exception Fail");
                }
            }
            #endregion
            #endregion

            #endregion

            #endregion

            #region Vision X 功能

            #region 启动 Vision X 应用程式
            else if (C_API.CompareBytes(RequestData, CMD_Launch_Exe, 0, 2) == 0)
            {
                try
                {
                    // Launches the HMI executable only when no running process name contains the
                    // given text. A failure while listing processes or launching is logged.
                    if (!Process.GetProcesses().Any(x => x.ProcessName.Contains("PELRAVEL HMI")))
                    {
                        EX_Task.ExecuteTask(DataCenter.PlatformInfo.Path_Root + @"\Gaming Gear\MEG_VisionX\PELRAVEL HMI.exe", "", true, 2);
                    }
                }
                catch (Exception _e)
                {
                    UC_LOGPrint("Vision X CMD_Set_Vision_Reg_Str Exception : " + _e.Message);
                }
                
            }
            #endregion

            #region 拷贝视讯
            else if (C_API.CompareBytes(RequestData, CMD_Set_CopyVideo, 0, 2) == 0) //拷貝影片
            {

                byte[] ByteData = new byte[RequestData.Length - CMD_Set_CopyVideo.Length];
                Array.Copy(RequestData, CMD_Set_CopyVideo.Length, ByteData, 0, ByteData.Length);

                string temp = Encoding.UTF8.GetString(ByteData);


                try
                {
                    // The payload is 'sourcePath|targetName'. The source must exist inside a fixed
                    // folder on the system drive, and the target must resolve inside the Wallpaper
                    // folder.
                    string[] list = temp.Split('|');
                    string wallpaperDir = DataCenter.PlatformInfo.Path_Root + "Gaming Gear\\MEG_VisionX\\Wallpaper";
                    string wallpaperTarget = wallpaperDir + "\\" + list[1];
                    if (File.Exists(list[0]) && IsPathInside(list[0], Environment.GetEnvironmentVariable("SystemDrive") + "\\PELRAVEL\\PELRAVEL Center\\MEG_VisionX") && IsPathInside(wallpaperTarget, wallpaperDir))
                    {
                        // File.Move throws when the target file already exists; the catch below
                        // logs that exception.
                        File.Move(list[0], wallpaperTarget);
                        // SpinUntil with a condition that never becomes true simply waits out the
                        // 100 ms timeout.
                        SpinWait.SpinUntil(() => false, 100);
                        File.Delete(list[0]);
                    }

                    


                }
                catch (Exception _e)
                {
                    UC_LOGPrint("Vision X CMD_Set_Vision_Reg_Str Exception : " + _e.Message);
                }
                
            }
            #endregion

            #region 由 Exe 写入 Profile
            else if (C_API.CompareBytes(RequestData, CMD_Set_Profile_From_Exe, 0, 2) == 0)
            {
                byte[] ByteData = new byte[RequestData.Length - CMD_Set_Profile_From_Exe.Length];
                Array.Copy(RequestData, CMD_Set_Profile_From_Exe.Length, ByteData, 0, ByteData.Length);

                // The payload is 'path|text', and only temp[1] is written, so text containing '|'
                // is cut at the first '|'. The file is created or overwritten only when the path
                // resolves inside the profile tree.
                string[] temp = Encoding.UTF8.GetString(ByteData).Split('|');
                if (temp.Length > 1)
                {
                    try
                    {
                        if (IsPathInside(temp[0], DataCenter.PlatformInfo.Path_Root + "Gaming Gear\\MEG_VisionX"))
                        {
                            using (StreamWriter stream = new StreamWriter(temp[0]))
                            {
                                stream.WriteLine(temp[1]);
                            }
                        }
                    }
                    catch (Exception _e)
                    {
                        UC_LOGPrint("Vision X CMD_Set_Profile_From_Exe Exception : " + _e.Message);
                    }
                }
            }
            #endregion

            #region 更新 Main Profile
            else if (C_API.CompareBytes(RequestData, CMD_Set_MainProfile, 0, 2) == 0)
            {
                byte[] ByteData = new byte[RequestData.Length - CMD_Set_MainProfile.Length];
                Array.Copy(RequestData, CMD_Set_MainProfile.Length, ByteData, 0, ByteData.Length);

                // The payload is 'name|oldName|content'. For example, 'P2|P1|data' writes
                // UserProfile\P2.txt and then deletes P1.txt. An empty old name, or one equal to
                // the new name, deletes nothing.
                string[] temp = Encoding.UTF8.GetString(ByteData).Split('|');
                if (temp.Length > 2)
                {
                    //20230322_111456.txt
                    string userProfileDir = DataCenter.PlatformInfo.Path_Root + "Gaming Gear\\MEG_VisionX\\UserProfile";
                    // IsPathInside rejects names that climb out of UserProfile, such as '..\x'.
                    string profileFile = userProfileDir + "\\" + temp[0] + ".txt";
                    if (IsPathInside(profileFile, userProfileDir))
                    {
                        using (StreamWriter stream = new StreamWriter(profileFile))
                        {
                            stream.WriteLine(temp[2]);
                        }
                    }
                    if (!string.IsNullOrEmpty(temp[1]) && !temp[1].Equals(temp[0]))
                    {
                        try
                        {
                            if (IsPathInside(DataCenter.PlatformInfo.Path_Root + "\\Gaming Gear\\MEG_VisionX\\UserProfile\\" + temp[1] + ".txt", DataCenter.PlatformInfo.Path_Root + "\\Gaming Gear\\MEG_VisionX\\UserProfile")
                                && File.Exists(DataCenter.PlatformInfo.Path_Root + "\\Gaming Gear\\MEG_VisionX\\UserProfile\\" + temp[1] + ".txt"))
                            { File.Delete(DataCenter.PlatformInfo.Path_Root + "\\Gaming Gear\\MEG_VisionX\\UserProfile\\" + temp[1] + ".txt"); }

                        }
                        catch (Exception _e)
                        {
                            UC_LOGPrint("Vision X CMD_Set_MainProfile Exception : " + _e.Message);
                        }
                        
                    }
                    // The Reload flag is set whenever the payload has at least three fields, even
                    // when the path check refused the write.
                    C_Registry.SetKeyValue(@"Component\Gaming Gear\MEG_VisionX", @"SendForExe", "Reload", RegistryValueKind.String);

                }
            }
            #endregion

            #region 更新 WallpaperProfile
            else if (C_API.CompareBytes(RequestData, CMD_Set_WallpaperProfile, 0, 2) == 0)
            {
                byte[] ByteData = new byte[RequestData.Length - CMD_Set_WallpaperProfile.Length];
                Array.Copy(RequestData, CMD_Set_WallpaperProfile.Length, ByteData, 0, ByteData.Length);

                string temp = Encoding.UTF8.GetString(ByteData);

                // The path is fixed rather than taken from the payload. The payload becomes the
                // whole content of the file, replacing what was there.
                string wallpaperProfile = DataCenter.PlatformInfo.Path_Root + "Gaming Gear\\MEG_VisionX\\WallpaperProfile.txt";
                try
                {
                    //20230322_111456.txt
                    using (StreamWriter stream = new StreamWriter(wallpaperProfile))
                    {
                        stream.WriteLine(temp);
                    }
                }
                catch (Exception _e)
                {
                    UC_LOGPrint("Vision X CMD_Set_WallpaperProfile Exception : " + _e.Message);
                }
                
            }
            #endregion

            #region 刪除檔案

            else if (C_API.CompareBytes(RequestData, CMD_DeleteProfile, 0, 2) == 0)
            {

                byte[] ByteData = new byte[RequestData.Length - CMD_DeleteProfile.Length];
                Array.Copy(RequestData, CMD_DeleteProfile.Length, ByteData, 0, ByteData.Length);

                string temp = Encoding.UTF8.GetString(ByteData);
                // An empty name is ignored. Reload is set only when the named profile existed and
                // was deleted.
                if (!string.IsNullOrEmpty(temp))
                {
                    try
                    {
                        if (IsPathInside(DataCenter.PlatformInfo.Path_Root + "\\Gaming Gear\\MEG_VisionX\\UserProfile\\" + temp + ".txt", DataCenter.PlatformInfo.Path_Root + "\\Gaming Gear\\MEG_VisionX\\UserProfile")
                            && File.Exists(DataCenter.PlatformInfo.Path_Root + "\\Gaming Gear\\MEG_VisionX\\UserProfile\\" + temp + ".txt"))
                        {
                            File.Delete(DataCenter.PlatformInfo.Path_Root + "\\Gaming Gear\\MEG_VisionX\\UserProfile\\" + temp + ".txt");
                            C_Registry.SetKeyValue(@"Component\Gaming Gear\MEG_VisionX", @"SendForExe", "Reload", RegistryValueKind.String);
                        }
                    }
                    catch (Exception _e)
                    {
                        UC_LOGPrint("Vision X CMD_DeleteProfile Exception : " + _e.Message);
                    }
                }
            }
            #endregion

            #region 宣告 Vision X 注册表 Str
            else if (C_API.CompareBytes(RequestData, CMD_Set_Vision_Reg_Str, 0, 2) == 0)
            {

                byte[] ByteData = new byte[RequestData.Length - CMD_Set_Vision_Reg_Str.Length];
                Array.Copy(RequestData, CMD_Set_Vision_Reg_Str.Length, ByteData, 0, ByteData.Length);

                string temp = Encoding.UTF8.GetString(ByteData);


                if (!string.IsNullOrEmpty(temp))
                {
                    try
                    {
                        // The payload is 'name,value', and only the first two comma fields are
                        // used, so a value containing commas is cut at the first one.
                        string[] _s = temp.Split(',');
                        C_Registry.SetKeyValue(@"Component\Gaming Gear\MEG_VisionX", _s[0], _s[1], RegistryValueKind.String);

                    }
                    catch (Exception _e)
                    {
                        UC_LOGPrint("Vision X CMD_Set_Vision_Reg_Str Exception : " + _e.Message);
                    }
                    
                }
            }
            #endregion

            #region 宣告 Vision X 注册表 Int
            else if (C_API.CompareBytes(RequestData, CMD_Set_Vision_Reg_Int, 0, 2) == 0)
            {

                byte[] ByteData = new byte[RequestData.Length - CMD_Set_Vision_Reg_Int.Length];
                Array.Copy(RequestData, CMD_Set_Vision_Reg_Int.Length, ByteData, 0, ByteData.Length);

                string temp = Encoding.UTF8.GetString(ByteData);


                if (!string.IsNullOrEmpty(temp))
                {
                    try
                    {
                        // Same 'name,value' split, but the value text is passed with the DWord
                        // kind. Any conversion or registry error is logged.
                        string[] _s = temp.Split(',');
                        C_Registry.SetKeyValue(@"Component\Gaming Gear\MEG_VisionX", _s[0], _s[1], RegistryValueKind.DWord);

                    }
                    catch (Exception _e)
                    {
                        UC_LOGPrint("Vision X CMD_Set_Vision_Reg_Str Exception : " + _e.Message);
                    }
                    
                }
            }
            #endregion

            #region 获取用户屏幕亮度
            else if (C_API.CompareBytes(RequestData, CMD_Get_Brightness, 0, 2) == 0)
            {
                // Brightness stays empty unless a matching monitor is found.
                string brightness = string.Empty;
                string mt_JD295U02 = "JDZ102D";
                string mt_E2424HS = "EA102D";
                string mt_MPG371QRDE = "MSIB921";

                try
                {
                    

                    ManagementScope scope = new ManagementScope("root\\WMI");  // specify the namespace
                    SelectQuery query = new SelectQuery("WmiMonitorID");  // WmiMonitorID contains info on all monitors
                    using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query))
                    {
                        // Searches WmiMonitorID instances for one whose InstanceName contains any
                        // of the three fixed substrings. At the first match it reads
                        // WmiMonitorBrightness and stops searching.
                        foreach (ManagementObject result in searcher.Get())
                        {
                            string InstanceName = result["InstanceName"].ToString();
                            Console.WriteLine(InstanceName);

                            if (InstanceName.Contains(mt_JD295U02) || InstanceName.Contains(mt_E2424HS) || InstanceName.Contains(mt_MPG371QRDE))
                            {
                                query = new SelectQuery("WmiMonitorBrightness");  // WmiMonitorBrightness retrieves monitor's current brightness
                                using (ManagementObjectSearcher brightnesssearcher = new ManagementObjectSearcher(scope, query))
                                {
                                    // The brightness query is not filtered by instance. When
                                    // several monitors report brightness, the value of the last
                                    // one enumerated is kept.
                                    foreach (ManagementObject monitorbrightness in brightnesssearcher.Get())
                                    {
                                        brightness = monitorbrightness["CurrentBrightness"].ToString();
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("Error: " + e.Message);
                }
                // With no match or a WMI error, the reply is an empty array rather than the single
                // zero byte other branches send.
                byte[] TransBrightByteData = Encoding.UTF8.GetBytes(brightness);
                return TransBrightByteData;
                
            }
            #endregion

            #region 尝试覆写屏幕亮度
            else if (C_API.CompareBytes(RequestData, CMD_Set_Brightness, 0, 2) == 0)
            {

                byte[] ByteData = new byte[RequestData.Length - CMD_Set_Brightness.Length];
                Array.Copy(RequestData, CMD_Set_Brightness.Length, ByteData, 0, ByteData.Length);

                // Brightness text. Convert.ToInt32 runs inside the loop, so non-numeric text only
                // causes an error when a matching monitor is found, and that error goes to the
                // console.
                string brightness = Encoding.UTF8.GetString(ByteData);
                string mt_JD295U02 = "JDZ102D";
                string mt_E2424HS = "EA102D";
                string mt_MPG371QRDE = "MSIB921";

                try
                {
                    ManagementScope scope = new ManagementScope("root\\WMI");  // specify the namespace
                    SelectQuery query = new SelectQuery("WmiMonitorID");  // WmiMonitorID contains info on all monitors
                    using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query))
                    {
                        foreach (ManagementObject result in searcher.Get())
                        {
                            string InstanceName = result["InstanceName"].ToString();
                            Console.WriteLine(InstanceName);

                            if (InstanceName.Contains(mt_JD295U02) || InstanceName.Contains(mt_E2424HS) || InstanceName.Contains(mt_MPG371QRDE))
                            {
                                query = new SelectQuery("WmiMonitorBrightnessMethods");  // These methods set your monitor's brightness
                                using (ManagementObjectSearcher brightnesssearch = new ManagementObjectSearcher(scope, query))
                                {
                                    foreach (ManagementObject monitorbrightness in brightnesssearch.Get())
                                    {
                                        // WmiSetBrightness takes a timeout and a brightness level.
                                        // The call is made on every WmiMonitorBrightnessMethods
                                        // instance, not only on the matched monitor.
                                        monitorbrightness.InvokeMethod("WmiSetBrightness", new Object[] { UInt32.MaxValue, Convert.ToInt32(brightness) }); //sets brightness
                                    }
                                }
                                
                                break;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("Error: " + e.Message);
                }
            }
            #endregion

            #endregion

            // Default reply for branches that return nothing: one zero byte.
            return new byte[1];
        }

        /// <summary>
        /// 判断路径是否位于指定目录之内
        /// </summary>
        private static bool IsPathInside(string FilePath, string BaseDir)
        {
            // GetFullPath resolves '..' segments and relative paths against the current directory
            // before the comparison.
            string full = Path.GetFullPath(FilePath);
            // A single trailing separator is enforced, so C:\Base accepts C:\Base\a.txt but not
            // C:\BaseX\a.txt. The base folder itself does not count as inside, and case is
            // ignored.
            string root = Path.GetFullPath(BaseDir).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 写入低电量 OSD 的预设值 (Profile 1~3)
        /// </summary>
        /// <param name="KeyPath">注册表路径</param>
        private static void SetLowbatteryDefaults(string KeyPath)
        {
            // Called only when the device key is missing, so existing user values are never reset.
            // It writes CurrentProfile '1' and, for profiles 1 to 3, OSD off, times 30, 25 and 20,
            // and alpha 255, all as strings.
            C_Registry.SetKeyValue(KeyPath, "CurrentProfile", "1", RegistryValueKind.String);
            for (int i = 1; i <= 3; i++)
            {
                C_Registry.SetKeyValue(KeyPath, "OSDOnOff_" + i, "False", RegistryValueKind.String);
                C_Registry.SetKeyValue(KeyPath, "Time_10_" + i, "30", RegistryValueKind.String);
                C_Registry.SetKeyValue(KeyPath, "Time_20_" + i, "25", RegistryValueKind.String);
                C_Registry.SetKeyValue(KeyPath, "Time_30_" + i, "20", RegistryValueKind.String);
                C_Registry.SetKeyValue(KeyPath, "Alpha_" + i, "255", RegistryValueKind.String);
            }
        }

        /// <summary>
        /// 组合装置资讯标头与内容
        /// </summary>
        /// <param name="Content">内容字串</param>
        /// <returns>封包</returns>
        private static byte[] BuildDeviceInfoPacket(string Content)
        {
            // The header bytes are followed by the UTF-8 content. An empty string gives just the
            // eight header bytes; a 20-character ASCII string gives 28 bytes.
            byte[] ContentData = Encoding.UTF8.GetBytes(Content);
            byte[] Packet = new byte[SKin_FeedBack_DeviceInfo.Length + ContentData.Length];
            Array.Copy(SKin_FeedBack_DeviceInfo, 0, Packet, 0, SKin_FeedBack_DeviceInfo.Length);
            Array.Copy(ContentData, 0, Packet, SKin_FeedBack_DeviceInfo.Length, ContentData.Length);
            return Packet;
        }

        #region SkinFeedback_Registry_Function

        /// <summary>
        /// 写入 Live Update Series 注册表值
        /// </summary>
        /// <param name="KeyPath">注册表路径</param>
        /// <param name="KeyName">注册表key名称</param>
        /// <param name="KeyValue">注册表key值</param>
        /// <param name="Kind">RegistryValueKind</param>
        /// <returns>true:写入成功 false:写入失败</returns>
        public static bool SetKeyValue_Update(string KeyPath, string KeyName, object KeyValue, RegistryValueKind Kind)
        {
            // First opens an existing key for writing and sets the value there. If that key is
            // missing, CreateSubKey creates or opens a second path built from KeyPath and writes
            // there. Returns false only when both handles are null; SetValue and access errors
            // propagate to the caller.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey($@"SOFTWARE\PELRAVEL\Live Update Series\GGD{KeyPath}", true))
            {
                if (key != null)
                {
                    key.SetValue(KeyName, KeyValue, Kind);
                    return true;
                }
            }
            using (RegistryKey regKey = Registry.LocalMachine.CreateSubKey($@"SOFTWARE\PELRAVEL\Live Update Series\{KeyPath}"))
            {
                if (regKey != null)
                {
                    regKey.SetValue(KeyName, KeyValue, Kind);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 强制关闭Process 用于当host 前置程序强制关闭 CS_CommonAPI.C_Client.SocketEvent 无法触发
        /// </summary>
        /// <param name="ProcessName"></param>
        public static void Taskkill(string ProcessName)
        {
            // Runs taskkill /F /IM with the quoted image name and waits at most six seconds. The
            // exit code is not checked, so a process that was not found raises nothing.
            try
            {
                using (Process p = new Process())
                {
                    p.StartInfo = new ProcessStartInfo
                    {
                        FileName = "taskkill",
                        CreateNoWindow = true,
                        WindowStyle = ProcessWindowStyle.Hidden,
                        Arguments = "/F /IM \"" + ProcessName + "\""
                    };

                    p.Start();
                    p.WaitForExit(6000);


                }
            }
            catch
            {
                // tskill runs with /A /V only when taskkill could not be started. An exception
                // here propagates to the caller.
                using (Process M = new Process())
                {
                    M.StartInfo = new ProcessStartInfo
                    {
                        FileName = "tskill",
                        CreateNoWindow = true,
                        WindowStyle = ProcessWindowStyle.Hidden,
                        Arguments = "\"" + ProcessName + "\"" + " /A /V"
                    };

                    M.Start();
                    M.WaitForExit(6000);

                }
            }
        }
        #region 内部log专用并非Skin工具
        /// <summary>
        /// Empty until LOGInit sets it. Until then, each UC_LOGPrint call fails on the empty path
        /// inside its try block and writes nothing.
        /// </summary>
        private static string Log_FilePath = "";
        /// <summary>
        /// 5242880 bytes is 5 × 1024 × 1024, which is 5 MiB.
        /// </summary>
        private static int Log_MaxSize = 5242880;
        public static void LOGInit(string Path_Root, string Path_Extend, string FileName)
        {
            // The log path sits under Program Files (x86), with the date in yyyy_MM_dd form fixed
            // when LOGInit runs, so later calls keep writing to that file. Path_Root plus
            // Path_Extend is only created as a directory.
            Log_FilePath = Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\Log\Gaming Gear\Gaming Gear_" + DateTime.Now.ToString("yyyy_MM_dd") + @".txt";
            if (!Directory.Exists(String.Format("{0}{1}", Path_Root, Path_Extend)))
                Directory.CreateDirectory(String.Format("{0}{1}", Path_Root, Path_Extend));
        }

        /// <summary>
        /// Null or empty text is ignored.
        /// </summary>
        public static void UC_LOGPrint(string In_LogContent)
        {
            if (!String.IsNullOrEmpty(In_LogContent))
            {
                try
                {
                    FileInfo logfile = new FileInfo(Log_FilePath);
                    // A file larger than 5 MiB is deleted before appending, so the log restarts
                    // from empty rather than rotating.
                    if (logfile.Exists && logfile.Length > Log_MaxSize)
                    {
                        logfile.Delete();
                    }
                    // Each call opens the file, appends one timestamped line and closes it. If the
                    // file cannot be opened, for example while another thread has it open, the
                    // empty catch drops the entry.
                    TextWriter sw = TextWriter.Synchronized(File.AppendText(Log_FilePath));
                    sw.WriteLine($"{DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss")} | {In_LogContent}");
                    sw.Flush();
                    sw.Dispose();
                    sw.Close();
                }
                catch {; }
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// CA驗證檢查
        /// </summary>
        /// <param name="RunExePath">檢查位置Ex : AppDomain.CurrentDomain.BaseDirectory + "\\GH70\\M0DWaveControl.exe"</param>
        /// <returns>true : Pass , False : Fail</returns>
        public static bool CACheck(string RunExePath)
        {
            try
            {
                // CreateFromSignedFile takes the signer certificate from the file's Authenticode
                // signature. It throws for unsigned files, which lands in the catch and returns
                // false.
                System.Security.Cryptography.X509Certificates.X509Certificate X_CA = System.Security.Cryptography.X509Certificates.X509Certificate.CreateFromSignedFile(RunExePath);
                byte[] _Key = X_CA.GetPublicKey();
                bool ListCompare = false;
                // The certificate's public key must equal one of the EX_CA.Byte_CA entries byte
                // for byte. The loop stops at the first match.
                for (int i = 0; i < EX_CA.Byte_CA.Length; i++)
                    if ((ListCompare = Enumerable.SequenceEqual(_Key, EX_CA.Byte_CA[i])))
                        break;
                // A key match alone is not enough: WinVerifyTrust must also accept the file's
                // signature.
                ListCompare = ListCompare && IsFileSignatureValid(RunExePath);
                if (!ListCompare)
                {
                    // Only failures are logged; success returns true silently.
                    UC_LOGPrint(String.Format(@"Verify {0} credentials {1}", RunExePath, (ListCompare ? "Pass." : "Fail.")));
                    return false;
                }
                else
                    return true;
            }
            catch (Exception E)
            {
                UC_LOGPrint(String.Format(@"Verify {0} credentials Fail.", RunExePath));
                UC_LOGPrint(E.ToString());
                return false;
            }
        }

        /// <summary>
        /// Managed mirror of the Win32 WINTRUST_FILE_INFO structure. Field order and types must
        /// match the native layout, and the path is marshalled as a UTF-16 string.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WINTRUST_FILE_INFO
        {
            public uint cbStruct;
            public string pcwszFilePath;
            public IntPtr hFile;
            public IntPtr pgKnownSubject;
        }

        /// <summary>
        /// Managed mirror of WINTRUST_DATA. The single pFile pointer stands for the native union of
        /// subject pointers, which works because dwUnionChoice selects the file member.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WINTRUST_DATA
        {
            public uint cbStruct;
            public IntPtr pPolicyCallbackData;
            public IntPtr pSIPClientData;
            public uint dwUIChoice;
            public uint fdwRevocationChecks;
            public uint dwUnionChoice;
            public IntPtr pFile;
            public uint dwStateAction;
            public IntPtr hWVTStateData;
            public IntPtr pwszURLReference;
            public uint dwProvFlags;
            public uint dwUIContext;
            public IntPtr pSignatureSettings;
        }

        /// <summary>
        /// LPStruct marshals the Guid as a pointer to a GUID, which is what the native signature
        /// takes.
        /// </summary>
        [DllImport("wintrust.dll", CharSet = CharSet.Unicode)]
        private static extern int WinVerifyTrust(IntPtr hwnd, [MarshalAs(UnmanagedType.LPStruct)] Guid pgActionID, IntPtr pWVTData);

        private static bool IsFileSignatureValid(string FilePath)
        {
            Guid GenericVerifyV2 = new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");
            // cbStruct must hold the structure size, which tells the native code which layout it
            // has received.
            var FileInfo = new WINTRUST_FILE_INFO { cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_FILE_INFO)), pcwszFilePath = FilePath };
            // Both structures are placed in unmanaged memory, because WINTRUST_DATA stores a raw
            // pointer to the file info.
            IntPtr pFile = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINTRUST_FILE_INFO)));
            IntPtr pData = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINTRUST_DATA)));
            try
            {
                Marshal.StructureToPtr(FileInfo, pFile, false);
                // WTD_UI_NONE = 2, WTD_REVOKE_NONE = 0, WTD_CHOICE_FILE = 1, WTD_STATEACTION_IGNORE = 0
                var Data = new WINTRUST_DATA { cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_DATA)), dwUIChoice = 2, fdwRevocationChecks = 0, dwUnionChoice = 1, pFile = pFile, dwStateAction = 0 };
                Marshal.StructureToPtr(Data, pData, false);
                // WinVerifyTrust returns 0 only when the signature verifies. Any other status,
                // including one for an unsigned or altered file, gives false.
                return WinVerifyTrust(IntPtr.Zero, GenericVerifyV2, pData) == 0;
            }
            finally
            {
                // DestroyStructure frees the unmanaged copy of the path string that StructureToPtr
                // allocated. pData holds only numbers and pointers, so freeing its block is
                // enough.
                Marshal.DestroyStructure(pFile, typeof(WINTRUST_FILE_INFO));
                Marshal.FreeHGlobal(pFile);
                Marshal.FreeHGlobal(pData);
            }
        }

        /// <summary>
        /// Extracts the ZIP into the folder, overwriting the files that already exist there.
        /// </summary>
        private static void ExtractZipOverwrite(string ZipPath, string TargetDir)
        {
            // Entries are checked and extracted one at a time, in archive order.
            using (ZipArchive archive = ZipFile.OpenRead(ZipPath))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    // Each entry path is joined to the target folder and must resolve inside it.
                    // An entry such as '..\x.dll' throws IOException naming the entry and stops
                    // extraction; entries already written stay on disk.
                    string dest = Path.Combine(TargetDir, entry.FullName);
                    if (!IsPathInside(dest, TargetDir)) throw new IOException(entry.FullName);
                    // Entries with an empty Name are folder entries, and only the folder is
                    // created for them.
                    if (string.IsNullOrEmpty(entry.Name)) { Directory.CreateDirectory(dest); continue; }
                    Directory.CreateDirectory(Path.GetDirectoryName(dest));
                    // Overwrite is on, so existing files in the target folder are replaced.
                    entry.ExtractToFile(dest, true);
                }
            }
        }

        /// <summary>
        /// 将目录下文件打成ZIP再解压缩到另一个目录
        /// </summary>
        public static void Decompress()
        {
            // The three paths are relative to the process's current directory, not to the
            // executable's folder.
            string startPath = @".\start";
            string zipPath = @".\result.zip";
            string extractPath = @".\extract";

            // CreateFromDirectory throws IOException when result.zip already exists, so a second
            // call fails until that file is removed.
            ZipFile.CreateFromDirectory(startPath, zipPath);
            ZipFile.ExtractToDirectory(zipPath, extractPath);
        }
        #endregion
    }
}
