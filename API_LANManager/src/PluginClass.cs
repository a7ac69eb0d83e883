using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using API_WiFi_Analysis;
using CS_CommonAPI;

namespace API_LAN_Manager
{
    /// <summary>
    /// The LAN manager page's (035) back end: the programs on the network, the per-program
    /// priorities and upload limits, the page's flags, the throughput tool's relaunch and the
    /// 6 GHz question of its Wi-Fi page.
    /// </summary>
    public class PluginClass : IPlugin_SDK
    {
        private const string Name = "LAN Manager";
        private const string RegPath = @"Component\LAN Manager";

        // From the page (035's DataCenter).
        private static readonly byte[] CMD_Data_GetTotalProcess = { 3, 14, 15, 1 };
        private static readonly byte[] CMD_REG_SetNetTraffic = { 0, 0 };
        private static readonly byte[] CMD_REG_SetNetQos = { 0, 1 };
        private static readonly byte[] CMD_REG_SetNetQos_FullAuto_On = { 0, 4, 1 };
        private static readonly byte[] CMD_REG_SetLangType = { 0, 5, 2 };

        public void SESSIONCHANGE(WTSSESSION_CHANGE WTSSESSION)
        {
        }

        public void DisplaySettingsChanged(List<Struct_MonitorInfo> List_MonitorInfo)
        {
        }

        public void ComponentID(int ID)
        {
        }

        public string ComponentName() => Name;

        public string[] DisplayName() => new[] { Name };

        public int MainEntry() => 1;

        public void Release()
        {
        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
        }

        /// <summary>
        /// The process list answers a JSON object "name.exe": path, or "null" where the IP helper
        /// cannot be read; "Relaunch" answers "1" once the throughput tool runs again, else "0";
        /// "Display6E_Button" the 6 GHz adapters. NetTraffic keeps the page's flag
        /// (Component\LAN Manager NetTraffic), NetQos and full auto change the profile, the
        /// language text is kept as LangType; these answer nothing. Other commands get null.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData == null || SourceData.Length == 0)
                return null;
            if (C_API.CompareBytes(SourceData, CMD_Data_GetTotalProcess) == 0)
            {
                try
                {
                    return Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer(C_NetProcesses.List()));
                }
                catch (Exception e)
                {
                    C_Log.Print("LAN Manager: process list: " + e.Message);
                    return Encoding.UTF8.GetBytes("null");
                }
            }
            string text = Encoding.ASCII.GetString(SourceData);
            if (text == "Relaunch")
                return Encoding.UTF8.GetBytes(C_ThroughputTool.Relaunch() ? "1" : "0");
            if (text == C_Wifi6E.Command)
                return Encoding.UTF8.GetBytes(C_Wifi6E.Answer());

            if (Starts(SourceData, CMD_REG_SetNetQos_FullAuto_On))
            {
                Dictionary<string, string> programs;
                try
                {
                    programs = C_NetProcesses.List();
                }
                catch (Exception)
                {
                    programs = new Dictionary<string, string>();
                }
                C_LanProfile.SetAllAuto(programs.Keys);
            }
            else if (Starts(SourceData, CMD_REG_SetLangType))
                C_Registry.SetKeyValue(RegPath, "LangType", Payload(SourceData, CMD_REG_SetLangType));
            else if (SourceData.Length > 2 && Starts(SourceData, CMD_REG_SetNetQos))
                C_LanProfile.SetQos(Payload(SourceData, CMD_REG_SetNetQos));
            else if (SourceData.Length > 2 && Starts(SourceData, CMD_REG_SetNetTraffic))
                C_Registry.SetKeyValue(RegPath, "NetTraffic", Payload(SourceData, CMD_REG_SetNetTraffic));
            return null;
        }

        private static bool Starts(byte[] Data, byte[] Header) => Data.Length >= Header.Length && Data.Take(Header.Length).SequenceEqual(Header);

        private static string Payload(byte[] Data, byte[] Header) => Encoding.UTF8.GetString(Data, Header.Length, Data.Length - Header.Length);

        public void Transfer_ToAPI(CommandHandler FeedBackHandler)
        {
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
    }
}
