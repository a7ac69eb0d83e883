/*
 * Implements the host's plugin interface by passing values to and from the static DataCenter.
 * MainEntry builds EX_Support from DataCenter.PlatformInfo, so Transfer_StructData must run before
 * it. Most event callbacks do nothing.
 */
using System.Collections.Generic;
using CS_CommonAPI;

namespace API_General_Settings
{
    public class PluginClass : IPlugin_SDK
    {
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

        public void DisplaySettingsChanged(List<Struct_MonitorInfo> List_MonitorInfo)
        {

        }

        /// <summary>
        /// Returns 1 and creates a MainEntry when ParseIsSupport accepts the component name;
        /// otherwise it logs and returns -1 without creating one.
        /// </summary>
        public int MainEntry()
        {
            //Support要先於Other API
            DataCenter._Support = new EX_Support(DataCenter.PlatformInfo);
            if (DataCenter._Support.ParseIsSupport(DataCenter.ComponentName))
            {
                Log.LibLogWriter("Is support machine, MKT Name = " + DataCenter.PlatformInfo.MKT.ToString());
                DataCenter._MainEntry = new MainEntry();
                return 1;
            }
            else
            {
                Log.LibLogWriter("Not support machine, MKT Name = " + DataCenter.PlatformInfo.MKT.ToString());
                return -1;
            }
        }

        public void Power_Event_Arrived(PowerEventType EventType)
        {

        }

        public void ProcessChange(string Type, string Process_Name, int Process_ID)
        {

        }

        public void Release()
        {

        }

        public void SESSIONCHANGE(WTSSESSION_CHANGE WTSSESSION)
        {

        }

        /// <summary>
        /// Ignores the input and always returns an empty array, not null.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            return new byte[0];
        }

        /// <summary>
        /// Saves the platform info that MainEntry later uses for the support check and the log
        /// text.
        /// </summary>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
        }

        public void Transfer_ToAPI(CommandHandler FeedBackHandler)
        {

        }

        public void USB_Event_Arrived(USBEventType EventType, string DeviceID)
        {

        }
    }
}
