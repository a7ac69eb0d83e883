using System.Collections.Generic;
using System.Text;
using CS_CommonAPI;

namespace API_WiFi_Analysis
{
    /// <summary>
    /// The WiFi Analysis page's (011) back end: it answers whether an adapter takes the 6 GHz band,
    /// which decides whether the page shows its 6 GHz button and graph.
    /// </summary>
    public class PluginClass : IPlugin_SDK
    {
        private const string Name = "WiFi Analysis";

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

        /// <summary>"Display6E_Button": the adapters' GUIDs or "null". Other commands get null.</summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData != null && Encoding.ASCII.GetString(SourceData) == C_Wifi6E.Command)
                return Encoding.UTF8.GetBytes(C_Wifi6E.Answer());
            return null;
        }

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
