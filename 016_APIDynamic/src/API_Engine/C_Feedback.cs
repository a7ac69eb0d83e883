using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;

namespace API_Engine
{
    /// <summary>
    /// The engine's command handler (Transfer_Command). Commands are 8-byte headers
    /// 05 03 01 08, group (1 board engine, 2 graphics engine, 3 common engine), then three code
    /// bytes; some carry UTF-8 text after the header. Data replies are UTF-8 JSON, status replies
    /// one byte; an unknown command gets null.
    /// </summary>
    static class C_Feedback
    {
        #region Board engine
        private static readonly byte[] CMD_CC_Engine_Data_Cur = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x00, 0x01 };
        private static readonly byte[] CMD_CC_Engine_Data_Set = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x00, 0x02 };
        private static readonly byte[] CMD_CC_Engine_TransferCMD = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x01, 0x01 };
        private static readonly byte[] CMD_CC_Engine_SyncEffect = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x03, 0x01 };
        private static readonly byte[] CMD_CC_Engine_ReLoadFanData = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x03, 0x02 };
        private static readonly byte[] CMD_HW_Monitor_Start = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x05, 0x06 };
        private static readonly byte[] CMD_HW_Monitor_Stop = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x05, 0x07 };
        private static readonly byte[] CMD_AICooling_Enabled = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x06, 0x01 };
        private static readonly byte[] CMD_AICooling_Disabled = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x06, 0x02 };
        private static readonly byte[] CMD_CoolingWizardUpdate = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x07, 0x01 };
        /// <summary>The user scenario page's fan profiles (032), their JSON after these 6 bytes.</summary>
        private static readonly byte[] CMD_Set_Engine_Setting = { 0x05, 0x03, 0x01, 0x08, 0x04, 0x01 };
        #endregion

        #region Graphics engine
        private static readonly byte[] CMD_VGA_Engine_Data = { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x00, 0x01 };
        private static readonly byte[] CMD_VGA_Engine_CCStatus = { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x00, 0x02 };
        private static readonly byte[] CMD_VGA_Engine_GetCurDataV2 = { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x00, 0x04 };
        private static readonly byte[] CMD_VGA_Engine_Transfer = { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x01, 0x01 };
        /// <summary>
        /// The last byte picks the mode: 0 None, 2 Ultra (the cards' OC profile), 3 Balanced,
        /// 4 Silent, 5 User.
        /// </summary>
        private static readonly byte[] CMD_VGA_Engine_Mode = { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x02 };
        private static readonly byte[] CMD_VGA_Engine_GetZeroFrozr = { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x03, 0x00 };
        private static readonly byte[] CMD_VGA_Engine_ZeroFrozr_ON = { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x03, 0x01 };
        private static readonly byte[] CMD_VGA_Engine_ZeroFrozr_OFF = { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x03, 0x02 };
        private static readonly byte[] CMD_VGA_Engine_GetFanToolSupport = { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x03, 0x03 };
        private static readonly byte[] CMD_VGA_Engine_GetSnow = { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x03, 0x04 };
        private static readonly byte[] CMD_VGA_Engine_LaunchSnow = { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x03, 0x05 };
        private static readonly byte[] CMD_VGA_Engine_GetNavi_Switch = { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x03, 0x07 };
        #endregion

        #region Common engine
        private static readonly byte[] CMD_Common_Engine_FreeMemory = { 0x05, 0x03, 0x01, 0x08, 0x03, 0x00, 0x00, 0x01 };
        private static readonly byte[] CMD_CheckMB_VGASupport = { 0x05, 0x03, 0x01, 0x08, 0x03, 0x01 };
        private static readonly byte[] CMD_CommonEngine_GetDiskInfo = { 0x05, 0x03, 0x01, 0x08, 0x03, 0x02, 0x00, 0x01 };
        private static readonly byte[] CMD_CommonEngine_GetAMDNPUInfo = { 0x05, 0x03, 0x01, 0x08, 0x03, 0x03, 0x00, 0x01 };
        private static readonly byte[] CMD_CommonEngine_RefreshDisk = { 0x05, 0x03, 0x01, 0x08, 0x03, 0x04, 0x00, 0x01 };
        private static readonly byte[] CMD_CommonEngine_RefreshDisk_Check = { 0x05, 0x03, 0x01, 0x08, 0x03, 0x05, 0x00, 0x01 };
        #endregion

        private static readonly byte[] Result_OK = { 0x01 };
        private static readonly byte[] Result_Fail = { 0x00 };

        internal static byte[] DataResponse(byte[] RequestData)
        {
            if (RequestData == null || RequestData.Length < 6) return null;

            #region Board engine
            if (Is(RequestData, CMD_CC_Engine_Data_Cur))
            {
                if (DataCenter.CC_Engine == null) return null;
                DataCenter.CC_Engine.RefreshPtrData();
                return ToJSON(DataCenter.CC_Engine.SM_Cur);
            }
            if (Is(RequestData, CMD_CC_Engine_Data_Set))
            {
                if (DataCenter.CC_Engine == null) return null;
                return ToJSON(DataCenter.CC_Engine.SM_Set);
            }
            if (C_API.CompareBytes(RequestData, CMD_CC_Engine_TransferCMD, 0, 8) == 0)
            {
                string command = Encoding.UTF8.GetString(RequestData, 8, RequestData.Length - 8);
                C_Log.Print("  TransferCMD : " + command);
                SetSyncMode(command.Split(';')[0]);
                Define_Dll.SendCommand(command);
                return Result_OK;
            }
            if (Is(RequestData, CMD_CC_Engine_SyncEffect))
            {
                if (DataCenter.SmartFAN == null) return Result_Fail;
                DataCenter.SmartFAN.Sync_SmartFANData();
                return Result_OK;
            }
            if (Is(RequestData, CMD_CC_Engine_ReLoadFanData))
            {
                if (!DataCenter.SupportMB) return Result_Fail;
                DataCenter.CC_Engine.RefreshPtrData();
                lock (DataCenter.CC_Engine.List_SendCommand)
                {
                    DataCenter.CC_Engine.ReLoadFanData();
                }
                return Result_OK;
            }
            if (Is(RequestData, CMD_HW_Monitor_Start) || Is(RequestData, CMD_HW_Monitor_Stop))
            {
                // The monitor page is open between the two.
                DataCenter.IsMonitorEnabled = RequestData[7] == 0x06;
                return Result_OK;
            }
            if (Is(RequestData, CMD_AICooling_Enabled) || Is(RequestData, CMD_AICooling_Disabled))
            {
                // The cooling page's AI Cooling (GPU sync fan) switch.
                DataCenter.IsAICoolingEnabled = RequestData[7] == 0x01;
                return Result_OK;
            }
            if (Is(RequestData, CMD_CoolingWizardUpdate))
            {
                if (DataCenter.CC_Engine == null) return Result_Fail;
                DataCenter.CC_Engine.CoolingWizard_Update();
                DataCenter.CC_Engine.SetCoolingWizard();
                return Result_OK;
            }
            if (C_API.CompareBytes(RequestData, CMD_Set_Engine_Setting, 0, 6) == 0)
            {
                // Kept for the user where the page and the engine's load read them, then applied
                // as that load does.
                C_Registry.SetKeyValue("Component\\Engine\\CW_Data", DataCenter.PlatformInfo.CurUser, Encoding.UTF8.GetString(RequestData, 6, RequestData.Length - 6));
                if (DataCenter.CC_Engine == null) return Result_Fail;
                DataCenter.CC_Engine.CoolingWizard_Update();
                DataCenter.CC_Engine.SetCoolingWizard();
                return Result_OK;
            }
            #endregion

            #region Graphics engine
            if (Is(RequestData, CMD_VGA_Engine_Data))
            {
                if (DataCenter.VGA_Engine == null) return null;
                lock (DataCenter.LockVGAObject)
                {
                    return GetVGAData();
                }
            }
            if (Is(RequestData, CMD_VGA_Engine_CCStatus))
            {
                // Extended graphics support, then the OC/Silent mode buttons: 2 and 1 when a graphics
                // library sets the cards' modes (as creator mode does), 1 and 0 for a card without one.
                bool modes = DataCenter.SupportVGA && (DataCenter.VGA_Engine.Init_SDK_NVIDIA || DataCenter.VGA_Engine.Init_SDK_ADLX);
                return new byte[] { (byte)(modes ? 2 : DataCenter.SupportVGA ? 1 : 0), (byte)(modes ? 1 : 0) };
            }
            if (Is(RequestData, CMD_VGA_Engine_GetCurDataV2))
            {
                if (DataCenter.VGA_Engine == null) return null;
                lock (DataCenter.LockVGAObject)
                {
                    return ToJSON(DataCenter.VGA_Engine.ArrCurDataV2);
                }
            }
            if (C_API.CompareBytes(RequestData, CMD_VGA_Engine_Transfer, 0, 8) == 0)
            {
                return SetUserClock(Encoding.UTF8.GetString(RequestData, 8, RequestData.Length - 8)) ? Result_OK : Result_Fail;
            }
            if (RequestData.Length == 8 && C_API.CompareBytes(RequestData, CMD_VGA_Engine_Mode, 0, 7) == 0)
            {
                string mode = null;
                switch (RequestData[7])
                {
                    case 0x00: mode = "None"; break;
                    case 0x02: mode = "OC"; break;
                    case 0x03: mode = "Balanced"; break;
                    case 0x04: mode = "Silent"; break;
                    case 0x05: mode = "User"; break;
                }
                if (mode == null || DataCenter.VGA_Engine == null) return null;
                C_Log.Print("  VGA mode : " + mode);
                return DataCenter.VGA_Engine.SetMode(mode) ? Result_OK : Result_Fail;
            }
            if (Is(RequestData, CMD_VGA_Engine_GetZeroFrozr))
            {
                // Support first, then the current switch: 1 yes, 0 no.
                if (DataCenter.VGA_Engine == null) return new byte[] { 0x00, 0x00 };
                return new byte[] { (byte)(DataCenter.VGA_Engine.IsSupport_ZeroFrozr ? 1 : 0), (byte)(DataCenter.VGA_Engine.bZeroFrozr_Switch ? 1 : 0) };
            }
            if (Is(RequestData, CMD_VGA_Engine_ZeroFrozr_ON) || Is(RequestData, CMD_VGA_Engine_ZeroFrozr_OFF))
            {
                if (!DataCenter.SupportVGA) return Result_Fail;
                return DataCenter.VGA_Engine.SetZeroFrozr(RequestData[7] == 0x01) ? Result_OK : Result_Fail;
            }
            if (Is(RequestData, CMD_VGA_Engine_GetFanToolSupport))
            {
                return new byte[] { (byte)(DataCenter.SupportVGA && DataCenter.VGA_Engine.IsSupport_FanTool ? 1 : 0) };
            }
            if (Is(RequestData, CMD_VGA_Engine_GetSnow))
            {
                // 0 no fan boost, 1 boost running or cooling down, 2 boost available.
                if (!IsSupportSnow()) return new byte[] { 0x00 };
                lock (DataCenter.LockVGAObject)
                {
                    return new byte[] { (byte)(DataCenter.VGA_Engine.Fan_VeryCool_Status || DataCenter.VGA_Engine.Fan_VeryCool_WaitNext_Status ? 1 : 2) };
                }
            }
            if (Is(RequestData, CMD_VGA_Engine_LaunchSnow))
            {
                // Starts the full-speed boost that VGA_Engine.Monitor runs and ends, unless one is
                // running or cooling down.
                if (!IsSupportSnow()) return Result_Fail;
                lock (DataCenter.LockVGAObject)
                {
                    if (DataCenter.VGA_Engine.Fan_VeryCool_Status || DataCenter.VGA_Engine.Fan_VeryCool_WaitNext_Status) return Result_Fail;
                    DataCenter.VGA_Engine.Fan_VeryCool_Status = true;
                    DataCenter.VGA_Engine.Fan_VeryCool_Run_Counts = 0;
                    C_Log.Print("  # Fan VeryCool status : start.");
                    return Result_OK;
                }
            }
            if (Is(RequestData, CMD_VGA_Engine_GetNavi_Switch))
            {
                // 1 when a card's OC mode goes through the delayed tuning control.
                bool navi = DataCenter.SupportVGA && DataCenter.PlatformInfo.Graphics_CardSettings.Exists(x => x.Manufacturer == Enum_Manufacturer.AMD && x.IsNavi_TruningControl);
                return new byte[] { (byte)(navi ? 1 : 0) };
            }
            #endregion

            #region Common engine
            if (Is(RequestData, CMD_Common_Engine_FreeMemory))
            {
                return Encoding.UTF8.GetBytes(FreeMemory().ToString("0.##", CultureInfo.InvariantCulture));
            }
            if (C_API.CompareBytes(RequestData, CMD_CheckMB_VGASupport, 0, 6) == 0)
            {
                // Bit 0 board support, bit 1 graphics support.
                return new byte[] { (byte)((DataCenter.SupportMB ? 0x01 : 0) | (DataCenter.SupportVGA ? 0x02 : 0)) };
            }
            if (Is(RequestData, CMD_CommonEngine_GetDiskInfo))
            {
                return ToJSON(DataCenter.Disk_Engine == null ? new Class_Disk_Info[0] : DataCenter.Disk_Engine.GetDiskInfo());
            }
            if (Is(RequestData, CMD_CommonEngine_RefreshDisk))
            {
                if (DataCenter.Disk_Engine == null) return Result_Fail;
                DataCenter.Disk_Engine.Refresh();
                return Result_OK;
            }
            if (Is(RequestData, CMD_CommonEngine_RefreshDisk_Check))
            {
                // 1 while a disk scan runs.
                return new byte[] { (byte)(DataCenter.Disk_Engine != null && DataCenter.Disk_Engine.bRefreshing ? 1 : 0) };
            }
            if (Is(RequestData, CMD_CommonEngine_GetAMDNPUInfo))
            {
                // The NPU load in percent; 0xFF when there is no NPU.
                if (DataCenter.GPUInfo == null || !DataCenter.GPUInfo.isSupportNPU) return new byte[] { 0xFF };
                return new byte[] { (byte)DataCenter.GPUInfo.iNPU_Usage };
            }
            #endregion

            return null;
        }

        private static bool Is(byte[] RequestData, byte[] Command)
        {
            return C_API.CompareBytes(RequestData, Command) == 0;
        }

        private static byte[] ToJSON<T>(T Data)
        {
            return Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer(Data));
        }

        /// <summary>
        /// A user scenario mode sent to the board engine also sets the smart-fan SyncMode, named
        /// as MainEntry reads it from RealMode.
        /// </summary>
        private static void SetSyncMode(string Mode)
        {
            switch (Mode)
            {
                case "Performance": DataCenter.SyncMode = 1; break;
                case "Balance": DataCenter.SyncMode = 2; break;
                case "Silent": DataCenter.SyncMode = 3; break;
                case "Customize": DataCenter.SyncMode = 4; break;
                case "None": DataCenter.SyncMode = 5; break;
            }
        }

        private static bool IsSupportSnow()
        {
            return DataCenter.SupportVGA && DataCenter.VGA_Engine.IsSupport_CoolerBoost;
        }

        /// <summary>
        /// A card's user clocks as JSON {"iIndex":0,"Clock_Set":1800,"MemClock_Set":7000} (card
        /// position in Graphics_CardSettings, MHz), applied and kept for the next start in
        /// Component\Engine\VGA_Data as Clock_/MemClock_ with the card's HWIndex.
        /// </summary>
        private static bool SetUserClock(string Content)
        {
            if (!DataCenter.SupportVGA) return false;
            Dictionary<string, int> data = EX_JSON.JSONDeSerializer<Dictionary<string, int>>(Content);
            int index, clock, memClock;
            if (data == null || !data.TryGetValue("iIndex", out index) || !data.TryGetValue("Clock_Set", out clock) || !data.TryGetValue("MemClock_Set", out memClock)) return false;
            if (index < 0 || index >= DataCenter.PlatformInfo.Graphics_CardSettings.Count) return false;

            lock (DataCenter.LockVGAObject)
            {
                bool result = DataCenter.VGA_Engine.SetUserClock(index, clock, memClock);
                int hwIndex = DataCenter.PlatformInfo.Graphics_CardSettings[index].HWIndex;
                C_Registry.SetKeyValue("Component\\Engine\\VGA_Data", "Clock_" + hwIndex.ToString(), DataCenter.VGA_Engine.ArrCurDataV2[index].Clock_Set, RegistryValueKind.DWord);
                C_Registry.SetKeyValue("Component\\Engine\\VGA_Data", "MemClock_" + hwIndex.ToString(), DataCenter.VGA_Engine.ArrCurDataV2[index].MemClock_Set, RegistryValueKind.DWord);
                return result;
            }
        }

        /// <summary>
        /// The first two cards as the older fixed-layout Struct_VGA_Engine, in its unmanaged bytes.
        /// </summary>
        private static byte[] GetVGAData()
        {
            Struct_VGA_Engine data = new Struct_VGA_Engine();
            data.VGA_Info = new Struct_VGA_Info[2];
            List<Struct_VGA_EngineV2> cards = DataCenter.VGA_Engine.ArrCurDataV2;
            data.AdapterCounts = DataCenter.SupportVGA ? cards.Count : 0;
            for (int i = 0; i < data.VGA_Info.Length; i++)
            {
                Struct_VGA_Info info = new Struct_VGA_Info
                {
                    AdapterName = new byte[64],
                    FAN_RPM = new int[2],
                    FAN_Duty = new int[2],
                    Clock_Info = new Struct_VGA_Clock_Info[2]
                };
                if (i < data.AdapterCounts)
                {
                    Struct_VGA_EngineV2 card = cards[i];
                    Struct_PlatformInfo.Struct_GraphicsCardSettings settings = DataCenter.PlatformInfo.Graphics_CardSettings[i];
                    byte[] name = Encoding.UTF8.GetBytes(settings.MKT ?? "");
                    info.AdapterName_Lenth = Math.Min(name.Length, info.AdapterName.Length);
                    Array.Copy(name, info.AdapterName, info.AdapterName_Lenth);
                    info.TargetArrayIndex = settings.HWIndex;
                    info.Vender = settings.Manufacturer == Enum_Manufacturer.AMD ? VGA_Vender.AMD : (settings.Manufacturer == Enum_Manufacturer.NV ? VGA_Vender.NVIDIA : 0);
                    info.VRAMSize = (int)card.VRAM;
                    info.Temperature_C = card.Temp_C;
                    info.Temperature_F = card.Temp_F;
                    info.Usage = card.Usage;
                    info.FAN_Counts = Math.Min(card.FanCounts, 2);
                    for (int j = 0; j < info.FAN_Counts; j++)
                    {
                        info.FAN_RPM[j] = card.FanRPMs[j];
                        info.FAN_Duty[j] = card.FanDutys[j];
                    }
                    info.Clock_Info[0] = new Struct_VGA_Clock_Info { Cur = card.Clock_Cur, Default = card.Clock_Base, Min = card.Clock_Min, Max = card.Clock_Max, Offset = card.Clock_Offset, Set = card.Clock_Set };
                    info.Clock_Info[1] = new Struct_VGA_Clock_Info { Cur = card.MemClock_Cur, Default = card.MemClock_Base, Min = card.MemClock_Min, Max = card.MemClock_Max, Offset = card.MemClock_Offset, Set = card.MemClock_Set };
                }
                data.VGA_Info[i] = info;
            }

            int size = Marshal.SizeOf(typeof(Struct_VGA_Engine));
            IntPtr buffer = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.StructureToPtr(data, buffer, false);
                byte[] result = new byte[size];
                Marshal.Copy(buffer, result, 0, size);
                return result;
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        /// <summary>
        /// Trims every process's working set; the physical memory this frees, in MB.
        /// </summary>
        private static double FreeMemory()
        {
            var info = new Microsoft.VisualBasic.Devices.ComputerInfo();
            double before = info.AvailablePhysicalMemory / 1024d / 1024d;
            foreach (Process process in Process.GetProcesses())
            {
                try
                {
                    Define_Dll.EmptyWorkingSet(process.Handle);
                }
                catch (Exception) { }
                finally
                {
                    process.Dispose();
                }
            }
            double after = info.AvailablePhysicalMemory / 1024d / 1024d;
            return Math.Max(0, after - before);
        }
    }
}
