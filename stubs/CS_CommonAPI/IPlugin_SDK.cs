// Stand-in for the host SDK's SDK plug-in contract.
using System.Collections.Generic;

namespace CS_CommonAPI
{
    public interface IPlugin_SDK
    {
        void SESSIONCHANGE(WTSSESSION_CHANGE WTSSESSION);
        void DisplaySettingsChanged(List<Struct_MonitorInfo> List_MonitorInfo);
        void ComponentID(int ID);
        string ComponentName();
        string[] DisplayName();
        int MainEntry();
        void Release();
        void Transfer_StructData(Struct_PlatformInfo PlatformInfo);
        byte[] Transfer_Command(byte[] SourceData);
        void Transfer_ToAPI(CommandHandler FeedBackHandler);
        void USB_Event_Arrived(USBEventType EventType, string DeviceID);
        void Power_Event_Arrived(PowerEventType EventType);
        void ProcessChange(string Type, string Process_Name, int Process_ID);
    }
}
