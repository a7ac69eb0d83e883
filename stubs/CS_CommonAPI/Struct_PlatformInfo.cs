// Stand-in for the host SDK's Struct_PlatformInfo: the platform information the host fills at
// start (paths, OS, board, user, devices, loaded modules, UI style) and hands to every plug-in.
// Text starts "" and lists start empty, except VGAInfo: the central server builds that list only
// while it is still null.
using System.Collections.Generic;

namespace CS_CommonAPI
{
    public class Struct_PlatformInfo
    {
        /// <summary>Older name for the platform kind; only its default value is used.</summary>
        public static class Enum_PlatformType
        {
            public const Enum_Platform PlatformType_Default = 0;
        }

        /// <summary>
        /// Desktop UI styles, numbered as UI_Platform. 1, 3, 4, 7, 10, 11 and 12 are the values the
        /// plug-ins name (PELRAVEL, EVA dark and light, high contrast, Monster Hunter, S.T.A.L.K.E.R. 2,
        /// Disney); the other styles have no known number and sit above the known ones (up to 22).
        /// </summary>
        public enum UI_Type
        {
            PELRAVEL = 1,
            EVA = 3,
            EVA_White = 4,
            Crimson_Red = 7,
            Monster_Hunter_Collab = 10,
            STALKER2 = 11,
            Disney_Collab = 12,
            STALKER = 23,
            PELRAVEL_White_Blue_RGB,
            Dragon_Gold,
            PELRAVEL_White_Blue,
            Vanguard,
            PELRAVEL_Valentine_2025
        }

        /// <summary>Notebook UI styles, numbered as UI_Platform (no known numbers: in order).</summary>
        public enum UIPlatformDefinition
        {
            MS,
            RGB,
            P150,
            MC1,
            IM,
            B5,
            White14,
            P15,
            Color13,
            B14,
            PELRAVEL_Gaming,
            PELRAVEL_Common
        }

        /// <summary>Settings of one supported graphics card model found on this machine.</summary>
        public class Struct_GraphicsCardSettings
        {
            public string HWID = "";
            public int HWIndex;
            public string MKT = "";
            public Enum_Manufacturer Manufacturer;
            public int HM_TYPE;
            public int iRule;
            public int iFanMonitor;
            /// <summary>One fan-speed table (percent values) per fan.</summary>
            public List<int[]> ArrFanTable = new List<int[]>();
            public int GPUClock_Default;
            public int GPUClock_Silent;
            public int GPUClock_Balance;
            public int GPUClock_Performance;
            public int MemClock_Default;
            public int MemClock_Silent;
            public int MemClock_Balance;
            public int MemClock_Performance;
            public int iPowerLimit;
            public int IsSupportSyncFAN;
            public bool IsNavi_BoostControl;
            public bool IsNavi_TruningControl;
            public bool bSupportFANTool;
            public bool bSupportZero;
            public bool bZeroFrozrDefaultOn;
            public int NVIDIA_CUDA_Cores;
            public int NVIDIA_Tensor_Cores;
            public int NVIDIA_AI_TOPS;
        }

        // Paths (folders end with '\'); Path_Reg_Root is the suite's key under HKLM.
        public string Path_Root = "";
        public string Path_Data = "";
        public string Path_Download = "";
        public string Path_Log = "";
        public string Path_ProgramData = "";
        public string Path_SystemLetter = "";
        public string Path_Reg_Root = "";
        public string WebSiteBaseUrl = "";

        // Operating system and languages.
        public uint OS_MajorVersion;
        public uint OS_MinorVersion;
        public uint OS_BuildNumber;
        public bool Is64Bit;
        public uint OS_LCID;
        public uint DisplayLCID;

        // Board and BIOS.
        public Enum_Platform PlatformType;
        public string Manufacturer = "";
        public string Model = "";
        public string MKT = "";
        public string PCB_Ver = "";
        public string SN = "";
        public string BIOS_Ver = "";
        public string BIOS_BuildDate = "";
        public string BIOS_Brand = "";
        public bool IsNB_SupportAIEngine;
        public bool IsTMode;

        // Devices.
        public Platform.CPUInfoStruct CPUInfo = new Platform.CPUInfoStruct { Name = "", Processor = "" };
        public List<Struct_VGAInfo> VGAInfo;
        public List<Struct_DriverInfo> AudioInfo = new List<Struct_DriverInfo>();
        public List<Struct_DriverInfo> LANInfo = new List<Struct_DriverInfo>();
        public List<Struct_DriverInfo> HIDInfo = new List<Struct_DriverInfo>();
        public List<Struct_DriverInfo> DISKInfo = new List<Struct_DriverInfo>();
        public List<Struct_Ext_HIDInfo_V1> HIDInfo_Ext = new List<Struct_Ext_HIDInfo_V1>();
        public List<Struct_MonitorInfo> MonitorInfo = new List<Struct_MonitorInfo>();
        public List<Struct_GraphicsCardSettings> Graphics_CardSettings = new List<Struct_GraphicsCardSettings>();
        /// <summary>Disk model names, comma separated.</summary>
        public string DISKModels = "";

        // What the platform supports, as the central server decided it.
        public bool IsSupportGraphics;
        public bool IsSupportMonitor;
        public bool IsSupportGear;
        /// <summary>Categories, each followed by ',' (e.g. "DT,VGA,").</summary>
        public string CategoryType = "";
        public string NortonUseType = "";

        // Current user.
        public string MachineName = "";
        public string Domain = "";
        public int DomainRole;
        public bool IsDomainUser;
        public string CurUser = "";
        public string CurUserFullName = "";
        public string CurUserSID = "";
        public string CurUserProfilePath = "";
        public bool CurUserIsAdmin;
        public int CurAccountStatus;
        public Enum_AccountType CurAccountType;
        /// <summary>True while a session change (lock, logon...) is being handled.</summary>
        public bool IsWTSSESSION_CHANGE;

        // UI.
        public uint UI_Platform;
        public string UI_NowPlatform = "";
        /// <summary>0 = Celsius, 1 = Fahrenheit.</summary>
        public int Degree_Temperature;
        public string PreviewMode = "";
        public List<string> ExcludePath = new List<string>();

        // Package definitions and the Cooling Wizard's modules, as the central server loaded them
        // (null until then).
        public PackageDataV1 PackageData;
        public CoolingWizard_Define CoolingWizard_Define;

        // Loaded components and skins.
        public List<Struct_ModuleInfo> ModuleInfo = new List<Struct_ModuleInfo>();
        public List<int> Skin_SupportID = new List<int>();
        public int Skin_NewID;
        public string Skin_NewDevice = "";
    }
}
