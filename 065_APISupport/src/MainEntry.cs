/*
 * DataCenter holds the plug-in's shared static state, and PluginClass is the host-facing
 * IPlugin_SDK implementation that fills it. The host sets the component id, platform info and
 * callback through PluginClass. It calls MainEntry to create C_MainEntry and run Process_Main. It
 * routes byte commands through Transfer_Command to C_Feedback.DataResponse, which reads these same
 * static fields. Since every field is static, all callers share one copy of each flag and list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using CS_CommonAPI;
namespace API_Support
{
    internal static class DataCenter
    {
        internal static string ComponentName = "Support";
        /// <summary>
        /// PluginClass.DisplayName returns this array itself, so changing an element through the
        /// returned reference changes it for every later caller.
        /// </summary>
        internal static string[] DisplayName = new string[]
        {
            "Live Update",
            "Microsoft APP",
            "System Info",
            "Important Notification"
        };
        internal static int ComponentID;
        internal static Version UWP_Version = new Version(0, 0, 0, 0);
        internal static CultureInfo _CultureInfo = new CultureInfo("en-US");
        internal static Struct_PlatformInfo PlatformInfo;
        internal static List<Struct_ProcessData> List_ProcessData = new List<Struct_ProcessData>();
        /// <summary>
        /// Null until the host calls PluginClass.Transfer_ToAPI.
        /// </summary>
        internal static CommandHandler Transfer_ToAPI = null;
        //Trigger Event
        internal static List<string> List_Monitor_Process = new List<string>();
        internal static Dictionary<string, int> Dictionary_Trigger_Process = new Dictionary<string, int>();
        internal static int TriggerIndex = 0;
        // Main
        internal static C_MainEntry _MainEntry = null;
        internal static Define_BaseData _BaseData = null;
        // Sub
        internal static C_Common _Common = null;
        internal static C_Live_Update _Live_Update = null;
        internal static C_Microsoft_APP _Microsoft_APP = null;
        internal static C_System_Info _System_Info = null;
        internal static byte[] CMD_ComponentInfo = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x00, 0x03 };
        internal static byte[] CMD_SDKStatusDisplay = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x00, 0xFF };
        internal static byte[] CMD_ActionData = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x08, 0x01 };
        internal static byte[] CMD_CC_Engine_SuspendMCU = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x04, 0x01 };
        internal static byte[] CMD_CC_Engine_ResumeMCU = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x04, 0x02 };
        internal static byte[] CMD_EZ_Display_Enable = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x04, 0x03 };
        internal static byte[] CMD_EZ_Display_Disable = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x04, 0x04 };
        internal static byte[] CMD_VGA_Engine_GetCardBIOSVer = new byte[]   { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x00, 0x03 };
        internal static byte[] CMD_ReleaseForSupport = new byte[]   { 0x05, 0x03, 0x01, 0x08, 0xff, 0xff, 0xff, 0xfb};
        internal static byte[] CMD_RelaunchSDK = new byte[] { 0x05, 0x03, 0x01, 0x08, 0xff, 0xff, 0xff, 0xfa };
        internal static bool IsSuspendMCU = false;
        internal static Struct_SupportList API_SupportList = new Struct_SupportList();
        // Package Data
        internal static List<Define_Package> List_Package_LU = new List<Define_Package>();
        internal static List<Define_Package> List_Package_SysInfo = new List<Define_Package>();
        // Live Update
        internal static int Support_Live_Update = 0;
        /// <summary>
        /// DataResponse treats only 1 as parsing; while it holds, both data queries reply 2.
        /// </summary>
        internal static int IsParsing = 0;
        /// <summary>
        /// Chooses between the status JSON and the finish marker in the update-status reply.
        /// </summary>
        internal static bool IsUpdating = false;
        internal static EventStatus NewEventStatus = new EventStatus();
        internal static string CryptoKey = 232345599.ToString("X");
        /// <summary>
        /// False by default, so both data queries reply 255 until code sets this to true.
        /// </summary>
        internal static bool NetworkAvailable = false;
        internal static string API_Version = "";
    }
    public class PluginClass : IPlugin_SDK
    {
        #region "Required Interface"
        public void ComponentID(int ID)
        {
            DataCenter.ComponentID = ID;
        }
        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }
        public string[] DisplayName()
        {
            return DataCenter.DisplayName;
        }
        public int MainEntry()
        {
            // Each call makes a new C_MainEntry, replacing any earlier one in DataCenter, and
            // returns Process_Main's result to the host.
            DataCenter._MainEntry = new C_MainEntry();
            return DataCenter._MainEntry.Process_Main();
        }
        /// <summary>
        /// 程式結束時，會由框架發送訊息，通知SDK進行資源釋放的動作
        /// </summary>
        public void Release()
        {
            Define_Dll.LU_ReleaseDLL();
        }
        /// <summary>
        /// The install-data delete command takes its drive root from PlatformInfo.Path_Root, so
        /// that command depends on this having been called.
        /// </summary>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
        }
        /// <summary>
        /// Every host command goes through DataResponse, which answers 0x00 to any request it does
        /// not recognize.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            return C_Feedback.DataResponse(SourceData);
        }
        public void Transfer_ToAPI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToAPI = FeedBackHandler;
        }
        public void USB_Event_Arrived(USBEventType EventType, string DeviceID)
        {
        }
        public void Power_Event_Arrived(PowerEventType EventType)
        {
        }
        public void ProcessChange(string Type, string Process_Name, int Process_ID)
        {
        }
        public void SESSIONCHANGE(WTSSESSION_CHANGE WTSSESSION)
        {
            switch (WTSSESSION)
            {
                case WTSSESSION_CHANGE.WTS_SESSION_LOGON:   //5
                    {
                        break;
                    }
                case WTSSESSION_CHANGE.WTS_SESSION_UNLOCK:  //8
                    {
                        break;
                    }
            }
        }
        public void DisplaySettingsChanged(List<Struct_MonitorInfo> List_MonitorInfo)
        {
        }
        #endregion
    }
}
