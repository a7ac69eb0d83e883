using System.Collections.Generic;
using System.Text;
using CS_CommonAPI;

namespace API_System_Diagnosis
{
    /// <summary>
    /// The notebook System Diagnosis (Battery Master) page's SDK plug-in: its text requests are
    /// answered by C_NB_Feedback.
    /// </summary>
    public class PluginClass : IPlugin_SDK
    {
        public void SESSIONCHANGE(WTSSESSION_CHANGE WTSSESSION)
        {
        }

        public void DisplaySettingsChanged(List<Struct_MonitorInfo> List_MonitorInfo)
        {
        }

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
            return 1;
        }

        public void Release()
        {
            DataCenter.Drives = null;
        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
        }

        public void Transfer_ToAPI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToAPI = FeedBackHandler;
        }

        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData == null || SourceData.Length == 0)
            {
                return null;
            }
            if (SourceData.Length >= 8 && C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
            {
                return Encoding.ASCII.GetBytes("1");
            }
            return C_NB_Feedback.DataResponse(Encoding.UTF8.GetString(SourceData));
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
