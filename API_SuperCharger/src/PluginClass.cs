using System.Collections.Generic;
using System.Text;
using CS_CommonAPI;
using Microsoft.Win32;

namespace API_Super_Charger
{
    /// <summary>
    /// The Super Charger page's back end: keeps the fast-charging switch, has the board's charging
    /// controller follow it and reports the controller's output for the "+" page.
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

        /// <summary>
        /// Tells the page what the controller offers and gives it the saved switch again.
        /// </summary>
        public int MainEntry()
        {
            if (!C_ChargerDevice.IsFound)
            {
                C_Registry.DeleteKey(DataCenter.RegPath, DataCenter.RegName_ChargerSupport);
                return 1;
            }
            C_Registry.SetKeyValue(DataCenter.RegPath, DataCenter.RegName_ChargerSupport, C_ChargerDevice.IsSwitchable ? DataCenter.SupportFastCharge : DataCenter.NotSupportFastCharge, RegistryValueKind.DWord);
            if (C_ChargerDevice.IsSwitchable)
                C_ChargerDevice.SetAutoCharge(C_Registry.GetKeyIntValue(DataCenter.RegPath, DataCenter.RegName_SwitchMode) == DataCenter.AUTO_CHARGE);
            return 1;
        }

        public void Release()
        {
        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
        }

        /// <summary>
        /// On and off save the switch and pass it to the controller: 1 taken, 2 not. The value
        /// query answers the output as {"Voltage":..,"Current":..}. Other commands get null.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (C_API.CompareBytes(SourceData, DataCenter.CMD_SuperCharger_On) == 0 || C_API.CompareBytes(SourceData, DataCenter.CMD_SuperCharger_Off) == 0)
            {
                bool on = SourceData[0] == DataCenter.CMD_SuperCharger_On[0];
                C_Registry.SetKeyValue(DataCenter.RegPath, DataCenter.RegName_SwitchMode, on ? DataCenter.AUTO_CHARGE : DataCenter.USB_LINK_ONLY, RegistryValueKind.DWord);
                return C_ChargerDevice.SetAutoCharge(on) ? DataCenter.Result_OK : DataCenter.Result_Fail;
            }
            if (C_API.CompareBytes(SourceData, DataCenter.CMD_SuperChargerPlus_GetValue) == 0)
            {
                C_ChargerDevice.ReadOutput(out double voltage, out double current);
                return Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer(new { Voltage = voltage, Current = current }));
            }
            return null;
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
