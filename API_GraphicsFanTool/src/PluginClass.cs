using System.Collections.Generic;
using CS_CommonAPI;
using Microsoft.Win32;

namespace API_Graphics_Fan_Tool
{
    /// <summary>
    /// The fan tool's back end: keeps the user's zero-fan choice for the graphics cards and has the
    /// engine (016) apply it. The engine reads the saved choice again at its own start.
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

        public string ComponentName() => DataCenter.ComponentName;

        public string[] DisplayName() => DataCenter.DisplayName;

        public int MainEntry() => 1;

        public void Release()
        {
        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
        }

        /// <summary>
        /// On and off save the choice and switch the cards; restore (after a resume) switches them
        /// to the saved choice again. The reply is the engine's: 1 done, 0 not done. Other commands
        /// get null.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (C_API.CompareBytes(SourceData, DataCenter.CMD_SetZeroFrozrOn) == 0)
            {
                C_Registry.SetKeyValue(DataCenter.RegPath, DataCenter.RegName_ZeroFrozr, DataCenter.Status_On, RegistryValueKind.DWord);
                return SetZeroFrozr(true);
            }
            if (C_API.CompareBytes(SourceData, DataCenter.CMD_SetZeroFrozrOff) == 0)
            {
                C_Registry.SetKeyValue(DataCenter.RegPath, DataCenter.RegName_ZeroFrozr, DataCenter.Status_Off, RegistryValueKind.DWord);
                return SetZeroFrozr(false);
            }
            if (C_API.CompareBytes(SourceData, DataCenter.CMD_RestoreZeroFrozr) == 0)
            {
                // Nothing saved yet: the cards keep the engine's default.
                switch (C_Registry.GetKeyIntValue(DataCenter.RegPath, DataCenter.RegName_ZeroFrozr))
                {
                    case DataCenter.Status_On: return SetZeroFrozr(true);
                    case DataCenter.Status_Off: return SetZeroFrozr(false);
                    default: return DataCenter.Result_Fail;
                }
            }
            return null;
        }

        /// <summary>
        /// Without the engine (not loaded, or no reply) nothing is switched.
        /// </summary>
        private static byte[] SetZeroFrozr(bool On)
        {
            byte[] reply = DataCenter.Transfer_ToAPI?.Invoke("Engine", On ? DataCenter.CMD_VGA_Engine_ZeroFrozr_ON : DataCenter.CMD_VGA_Engine_ZeroFrozr_OFF);
            return reply != null && reply.Length > 0 ? reply : DataCenter.Result_Fail;
        }

        public void Transfer_ToAPI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToAPI = FeedBackHandler;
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
