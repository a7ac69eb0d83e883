using System.Collections.Generic;
using API_QuickAssist;
using CS_CommonAPI;

namespace API_Contact_Us
{
    /// <summary>
    /// The Contact Us page's (059) back end: its Quick Assist button (Windows' Quick Assist app:
    /// supported, installed, installed through the Store) and the click record.
    /// </summary>
    public class PluginClass : IPlugin_SDK
    {
        internal const string Name = "Contact Us";
        internal static int ID;
        internal static Struct_PlatformInfo PlatformInfo;
        internal static CommandHandler Transfer_ToAPI_Handler;

        public void SESSIONCHANGE(WTSSESSION_CHANGE WTSSESSION)
        {
        }

        public void DisplaySettingsChanged(List<Struct_MonitorInfo> List_MonitorInfo)
        {
        }

        public void ComponentID(int ID)
        {
            PluginClass.ID = ID;
        }

        public string ComponentName() => Name;

        public string[] DisplayName() => new[] { Name };

        public int MainEntry() => 1;

        public void Release()
        {
        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            PluginClass.PlatformInfo = PlatformInfo;
        }

        public byte[] Transfer_Command(byte[] SourceData)
        {
            return C_QuickAssist.Response(Name, SourceData);
        }

        public void Transfer_ToAPI(CommandHandler FeedBackHandler)
        {
            Transfer_ToAPI_Handler = FeedBackHandler;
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
