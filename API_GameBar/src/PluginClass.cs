using System.Collections.Generic;
using CS_CommonAPI;

namespace API_GameBar
{
    /// <summary>
    /// The game-overlay page's (025) back end: when the overlay package is removed, the page sends
    /// CMD_DeleteVersion to its own component, and the version that the terminal server (017)
    /// stored at install (Component\GameBar, "Version") is dropped, so that a reinstall reports the
    /// package's own version.
    /// </summary>
    public class PluginClass : IPlugin_SDK
    {
        internal const string Name = "GameBar";
        internal static readonly byte[] CMD_DeleteVersion = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x00, 0x03 };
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

        /// <summary>CMD_DeleteVersion drops the stored version and answers 1; other commands get null.</summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (C_API.CompareBytes(SourceData, CMD_DeleteVersion) == 0)
            {
                C_Registry.DeleteKey(@"Component\" + Name, "Version");
                return new byte[] { 0x01 };
            }
            return null;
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
