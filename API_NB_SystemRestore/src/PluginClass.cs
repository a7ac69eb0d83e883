using System.Collections.Generic;
using System.Text;
using CS_CommonAPI;

namespace API_System_Restore
{
    /// <summary>
    /// The System Restore page's SDK plug-in. The page sends text commands of fields split by ';':
    /// "SystemRestore;&lt;action&gt;;&lt;argument&gt;;&lt;text&gt;", "SystemRestoreResult;[reset]; ; " and
    /// "SystemRestoreRwRegistry;&lt;key&gt;;&lt;value name&gt;; ;R". Replies are UTF-8 text.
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
            DataCenter.Result = "";
            return 1;
        }

        public void Release()
        {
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
            string[] Fields = Encoding.UTF8.GetString(SourceData).Split(';');
            string Reply;
            switch (Fields[0])
            {
                case "SystemRestore":
                    Reply = C_SystemRestore.Execute(Field(Fields, 1), Field(Fields, 2), Field(Fields, 3));
                    break;
                case "SystemRestoreResult":
                    if (Field(Fields, 1) == "reset")
                    {
                        DataCenter.Result = "";
                    }
                    Reply = DataCenter.Result;
                    break;
                case "SystemRestoreRwRegistry":
                    Reply = Field(Fields, 4) == "R" ? C_SystemRestore.ReadRegistry(Field(Fields, 1), Field(Fields, 2)) : "";
                    break;
                default:
                    return null;
            }
            return Encoding.UTF8.GetBytes(Reply);
        }

        private static string Field(string[] Fields, int Index)
        {
            return Index < Fields.Length ? Fields[Index] : "";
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
