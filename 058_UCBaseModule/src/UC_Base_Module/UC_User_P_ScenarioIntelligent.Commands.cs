/*
 * Holds the command byte arrays used by this control's scenario and mode features, with a helper
 * that builds a general-settings command by placing the two header bytes of CMD_GeneralSettings
 * before a payload. It also starts a URI through the Windows launcher and declares two enums, one
 * for user scenario modes and one for status codes.
 */
using DCHU_TableDll;
using DCHU_TableDll.Model;
using Microsoft.Win32;
using NamedPipeClientLib;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using UC_Base_Module.ACA;
using UC_PublicOBJ_Model;
using Windows.System;
using static NB_Support.LogHelper;

namespace UC_Base_Module
{
    /// <summary>
    /// UC_User_P_ScenarioIntelligent.xaml 的互動邏輯
    /// </summary>
    public partial class UC_User_P_ScenarioIntelligent : System.Windows.Controls.UserControl, INotifyPropertyChanged
    {
        #region new UI variable Area

        #region cmd Set
       
        /// <summary>
        /// This field is not readonly, so it can be replaced; GeneralSettingsCommand copies its
        /// first two bytes, so it must always hold at least two.
        /// </summary>
        static byte[] CMD_GeneralSettings = new byte[] { 0x00, 0x13 };

        // The first two bytes of CMD_GeneralSettings are the command header. The payload starts at
        // offset 2 of a new buffer for each call, so two concurrent calls cannot overwrite each
        // other's bytes. For example, "Get;Fan" is 7 bytes, so the buffer is 9 bytes.
        private static byte[] GeneralSettingsCommand(byte[] payload)
        {
            byte[] cmd = new byte[2 + payload.Length];
            Array.Copy(CMD_GeneralSettings, 0, cmd, 0, 2);
            Array.Copy(payload, 0, cmd, 2, payload.Length);
            return cmd;
        }

        /// <summary>
        /// These two-byte arrays have the same shape as CMD_GeneralSettings; they are shared static
        /// arrays, so a write into one is seen by every later user.
        /// </summary>
        static byte[] CMD_GetScenarioData = new byte[] { 0x00, 0x05 };
        static byte[] CMD_SetScenarioData = new byte[] { 0x00, 0x06 };
        static byte[] CMD_SetScenarioMode = new byte[] { 0x00, 0x12 };
        static byte[] CMD_SetSurge = new byte[] { 0x02, 0x00, 0x02, 0x04, 0x04, 0x12, 0x00, 0x01 };
        /// <summary>
        /// The ON and OFF arrays match in their first seven bytes and differ only in the last byte
        /// (0x16 versus 0x17).
        /// </summary>
        internal static byte[] CMD_ManualONCommand = new byte[] { 0x02, 0x00, 0x02, 0x05, 0x00, 0x01, 0x01, 0x16 }; //onsetting Manual
        internal static byte[] CMD_ManualOFCommand = new byte[] { 0x02, 0x00, 0x02, 0x05, 0x00, 0x01, 0x01, 0x17 }; //onsetting Manual
        /// <summary>
        /// The five mode commands share the first byte 0x01, and the second byte runs from 0x01 to
        /// 0x05.
        /// </summary>
        internal static byte[] CMD_SetExtremeMode = new byte[] { 0x01, 0x01 }; //HighPerformance 
        internal static byte[] CMD_SetBalancedMode = new byte[] { 0x01, 0x02 }; //Balanced 
        internal static byte[] CMD_SetSlientMode = new byte[] { 0x01, 0x03 }; //Whisper
        internal static byte[] CMD_SetUserMode = new byte[] { 0x01, 0x04 }; //UserMode   為智慧模式
        internal static byte[] CMD_SetBatteryMode = new byte[] { 0x01, 0x05 }; //Battery Saver
        static byte[] CMD_GetKB = new byte[] { 0x00, 0x16 };
        static byte[] CMD_GetPB = new byte[] { 0x00, 0x17 };
        static byte[] CMD_SetOSD_Reg = new byte[] { 0x00, 0x14 };
        #endregion

        /// <summary>
        /// The method returns void, so callers cannot await it or learn whether the launch
        /// succeeded.
        /// </summary>
        private async void LaunchAiEngine()
        {
            await Launcher.LaunchUriAsync(new Uri("msi-mc:ai-engine"));
        }

        #region user scenario mode
        /// <summary>
        /// The values are set explicitly and run contiguously from 0x00 to 0x05.
        /// </summary>
        enum UserScenarioModeEnum
        {
            SmartAuto = 0x00,
            ACA = 0x01, //AMBIENT_QUIET
            HightPerformance = 0x02,
            Balanced = 0x03,
            Silent = 0x04,
            SuperBattery = 0x05,
        };
        #endregion

        #region static
        /// <summary>
        /// The values run from 0 to 14 with no gaps, so casting an int outside that range gives an
        /// unnamed value.
        /// </summary>
        public enum CheckACA_Status
        {
            num = 0, // for Get Status from Instance
            SuccedDrivers = 1,
            Wait = 2,
            errorDriver = 3,
            SuccedMic = 4,
            ErrorMic = 5,
            Start = 6,
            Stop = 7,
            ACAError = 8,
            Extreme = 9,
            Balance = 10,
            Silent = 11,
            updateCompleted = 12,
            notNetwork = 13,
            reTryNetwork = 14,
        };
        #endregion
        #endregion
    }
}
