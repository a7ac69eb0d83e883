using System.Collections.Generic;
using System.Text;
using CS_CommonAPI;

namespace API_HW_Diagnosis
{
    /// <summary>
    /// The Hardware Diagnosis page's (075) back end: the automatic scan's checks and report, the
    /// microphone's kind, the HDMI check and the sleep test. Its one-byte commands are the page's
    /// (075's DataCenter.HD_Diag_*).
    /// </summary>
    public class PluginClass : IPlugin_SDK
    {
        private const string Name = "HW Diagnosis";
        private CommandHandler Transfer_ToAPI_Handler;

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
        /// Replies as the page reads them: texts of more than one byte where it takes a result;
        /// null where it takes none, and for other commands.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData == null || SourceData.Length != 1)
                return null;
            switch (SourceData[0])
            {
                case 0x01:
                    C_AutoScan.Start();
                    return null;
                case 0x02:
                    return Text(C_Audio.MicrophoneType());
                case 0x08:
                    return Text(C_Audio.Hdmi());
                case 0x09:
                    return Text(C_SleepTest.SleepType());
                case 0x0A:
                case 0x0D:
                    C_SleepTest.Start();
                    return null;
                case 0x0B:
                    // Modern Standby needs no test tool here: the power APIs are Windows' own.
                    return Text(C_SleepTest.SleepType() == "AoAc" ? "Y" : "N");
                case 0x0E:
                    return Text(C_AutoScan.Report());
                case 0x10:
                    C_AutoScan.SetBattery(C_AutoScan.Pass);
                    return null;
                case 0x11:
                    C_AutoScan.SetBattery(C_AutoScan.Failed);
                    return null;
                case 0x15:
                    return Text(C_SleepTest.ReadResult());
                case 0x16:
                    C_AutoScan.SetBattery("Skip_AC");
                    return null;
                case 0x17:
                    C_AutoScan.SetBattery("Skip_Range");
                    return null;
                case 0x18:
                    C_AutoScan.SetBattery("Skip_All");
                    return null;
                case 0x20:
                    return Text(C_AutoScan.CheckFan(Transfer_ToAPI_Handler));
                case 0x21:
                    C_AutoScan.CheckFanAgain(Transfer_ToAPI_Handler);
                    return null;
            }
            return null;
        }

        private static byte[] Text(string Reply) => Encoding.UTF8.GetBytes(Reply);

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
