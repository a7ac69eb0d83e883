using System.Collections.Generic;
using System.Text;
using API_QuickAssist;
using CS_CommonAPI;
using Microsoft.Win32;

namespace API_Service
{
    /// <summary>
    /// The Service page's (081) back end: the Quick Assist commands and click, link and search
    /// records it sends as 059 does, the languages its FAQ tiles' caches were loaded in
    /// (LanguageSelected4/6/8) and the hotline location chosen (Selected_Hotline_Location), kept
    /// under Component\Service where the page reads them back.
    /// </summary>
    public class PluginClass : IPlugin_SDK
    {
        internal const string Name = "Service";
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
            // {70 01 01/02/03}+language: the Top4/6/8 tiles cache; {70 01 04}+index: the hotline location.
            if (SourceData != null && SourceData.Length >= 3 && SourceData[0] == 0x70 && SourceData[1] == 0x01 && SourceData[2] >= 1 && SourceData[2] <= 4)
            {
                string Value = Encoding.UTF8.GetString(SourceData, 3, SourceData.Length - 3);
                string ValueName = SourceData[2] == 4 ? "Selected_Hotline_Location" : "LanguageSelected" + (2 + 2 * SourceData[2]);
                return Encoding.UTF8.GetBytes(C_Registry.SetKeyValue(@"Component\" + Name, ValueName, Value, RegistryValueKind.String) ? "True" : "False");
            }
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
