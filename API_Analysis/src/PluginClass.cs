using System.Collections.Generic;
using System.Text;
using CS_CommonAPI;

namespace API_Analysis
{
    /// <summary>
    /// The Performance Analysis page's SDK plug-in: it records the machine's load while the page
    /// runs a diagnosis and leaves the samples and their summary where the page reads them. Replies
    /// are the text the page compares: "0" ready or done, "1" not yet, "2" failed.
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
            C_Recorder.Stop();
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
            string Reply;
            switch (SourceData[0])
            {
                case DataCenter.PerfAnal_Start:
                    double Seconds;
                    double.TryParse(Encoding.UTF8.GetString(SourceData, 1, SourceData.Length - 1), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out Seconds);
                    Reply = C_Recorder.Start(Seconds) ? "0" : "2";
                    break;
                case DataCenter.PerfAnal_Init:
                    Reply = C_Recorder.Failed ? "2" : (C_Recorder.Samples > 0 ? "0" : "1");
                    break;
                case DataCenter.PerfAnal_Stop:
                case DataCenter.PerfAnal_Exit:
                    C_Recorder.Stop();
                    Reply = "0";
                    break;
                case DataCenter.PerfAnal_Check:
                    Reply = C_Recorder.Finished ? "0" : "1";
                    break;
                default:
                    return null;
            }
            return Encoding.UTF8.GetBytes(Reply);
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
