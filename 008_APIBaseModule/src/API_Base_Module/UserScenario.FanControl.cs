/*
 * Drives fan modes, cooler boost, the keyboard backlight byte and scenario registry records. It
 * talks to the embedded controller through the WMI ACPI methods when WmiMajorVersion is 2 or more,
 * and otherwise through the MSI_* WMI classes and direct EC memory reads and writes. SetOC_Data
 * stores a deserialized preset in the registry and calls setFan when the fan mode changes.
 * setScenario and ResumeAutomatic replay the current Scenario_Info onto the hardware. setFan picks
 * a stored curve string, fan_UserOrDefault parses it, and Adv_Fan writes each curve and sets bit 7
 * of EC byte 0xD4, which Auto_Fan clears again; IsCoolerBoost reads and writes bit 7 of EC byte
 * 0x98.
 */
using IXTERIO;
using NamedPipeClientLib;
using System;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.ServiceProcess;
using System.Text;

namespace API_Base_Module
{
    internal static partial class UserScenario
    {
        /// <summary>
        /// Persists a JSON preset for the scenario selected by Scenario_Info.Index. CPU values are
        /// written only when DefalutInfo.SupportOC_CPU is 1 and CPU_Preset is present, and GPU
        /// values only when SupportOC_GPU is 1. The "OC" key always receives the index. When the
        /// index is not User and the fan mode differs from the cached Scenario_Info.Fan, the new
        /// mode is also applied to the hardware through setFan.
        /// </summary>
        internal static void SetOC_Data(string StrData)
        {
            User_Data = CS_CommonAPI.EX_JSON.JSONDeSerializer<User_DefalutData>(StrData);

            if ((DefalutInfo.SupportOC_CPU == 1) && (User_Data.CPU_Preset != null))
            {
                // CPU_Preset holds semicolon-separated per-core values, one registry DWord per
                // core.
                string[] TempStr = User_Data.CPU_Preset.Split(';');
                // The last element after splitting is never written. For example, "10;20;30;"
                // splits into 4 parts and writes cores 0 to 2, while "10;20;30" writes only cores
                // 0 and 1.
                int Count = TempStr.Length - 1;

                switch (Scenario_Info.Index)
                {
                    // The Default scenario writes the High_* values and also records its fan mode
                    // under 1_Scenario. The User scenario writes only the User_* values.
                    case (int)NBScenario.Default:
                        for (int i = 0; i < Count; i++)
                        {
                            CS_CommonAPI.C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\",
                                                    "High_CPU_Core_" + i,
                                                    TempStr[i],
                                                    Microsoft.Win32.RegistryValueKind.DWord);
                        }

                        CS_CommonAPI.C_Registry.SetKeyValue("Component\\Base Module\\1_Scenario\\",
                                                    "Fan",
                                                    User_Data.Fan,
                                                    Microsoft.Win32.RegistryValueKind.DWord);
                        break;

                    case (int)NBScenario.User:
                        for (int i = 0; i < Count; i++)
                        {
                            CS_CommonAPI.C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\",
                                                    "User_CPU_Core_" + i,
                                                    TempStr[i],
                                                    Microsoft.Win32.RegistryValueKind.DWord);
                        }
                        break;

                    default:
                        break;
                }

            }
            // This block runs independently of the CPU block above. When both are supported and
            // the index is Default, the 1_Scenario Fan value is written twice with the same value.
            if ((DefalutInfo.SupportOC_GPU == 1))
            {
                switch (Scenario_Info.Index)
                {
                    case (int)NBScenario.Default:
                        CS_CommonAPI.C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\",
                                                    "High_GPU_Core",
                                                    User_Data.GPU_Core_Preset,
                                                    Microsoft.Win32.RegistryValueKind.DWord);

                        CS_CommonAPI.C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\",
                                                    "High_GPU_VRAM",
                                                    User_Data.GPU_VRAM_Preset,
                                                    Microsoft.Win32.RegistryValueKind.DWord);

                        CS_CommonAPI.C_Registry.SetKeyValue("Component\\Base Module\\1_Scenario\\",
                                                    "Fan",
                                                    User_Data.Fan,
                                                    Microsoft.Win32.RegistryValueKind.DWord);
                        break;

                    case (int)NBScenario.Battery:
                        // The battery fan mode is recorded under 3_Scenario only when Support_TDP
                        // is true; otherwise this case writes nothing.
                        if (Support_TDP)
                        {
                            if (User_Data.Fan == 1)
                            {
                                // The value is rewritten in User_Data as well, so the comparison
                                // at the end of the method sees 3 and setFan applies mode 3.
                                User_Data.Fan = 3; // If fan mode is"Extreme Overclock", battery mode will use "Menu Control" to rplace it
                                CS_CommonAPI.C_Registry.SetKeyValue("Component\\Base Module\\3_Scenario\\",
                                                                    "Fan",
                                                                    3,
                                                                    Microsoft.Win32.RegistryValueKind.DWord);
                            }
                            else
                            {
                                CS_CommonAPI.C_Registry.SetKeyValue("Component\\Base Module\\3_Scenario\\",
                                                    "Fan",
                                                    User_Data.Fan,
                                                    Microsoft.Win32.RegistryValueKind.DWord);
                            }
                        }
                        break;

                    case (int)NBScenario.User:
                        CS_CommonAPI.C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\",
                                                    "User_GPU_Core",
                                                    User_Data.GPU_Core_Preset,
                                                    Microsoft.Win32.RegistryValueKind.DWord);

                        CS_CommonAPI.C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\",
                                                    "User_GPU_VRAM",
                                                    User_Data.GPU_VRAM_Preset,
                                                    Microsoft.Win32.RegistryValueKind.DWord);
                        break;

                    default:
                        break;
                }
            }

            // Without either OC capability, the fan mode goes to 1_Scenario whatever the scenario
            // index is.
            if ((DefalutInfo.SupportOC_GPU != 1) && (DefalutInfo.SupportOC_CPU != 1))
            {
                CS_CommonAPI.C_Registry.SetKeyValue("Component\\Base Module\\1_Scenario\\",
                                                    "Fan",
                                                    User_Data.Fan,
                                                    Microsoft.Win32.RegistryValueKind.DWord);
            }

            // The selected index is stored under "OC" on every call, after the per-scenario
            // values.
            CS_CommonAPI.C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\",
                                                "OC",
                                                Scenario_Info.Index,
                                                Microsoft.Win32.RegistryValueKind.DWord);

            // The User scenario never changes the live fan here. For other indexes, setFan runs
            // only on a change; for example, a cached Fan of 0 and a new Fan of 2 calls setFan(2)
            // and caches 2.
            if (Scenario_Info.Index != (int)NBScenario.User)
            {
                if (Scenario_Info.Fan != User_Data.Fan)
                {
                    Scenario_Info.Fan = User_Data.Fan;
                    setFan(User_Data.Fan);
                }
            }
        }

        /// <summary>
        /// Applies the current Scenario_Info to the machine in a fixed order: scenario records,
        /// Shift mode, fan mode, the keyboard light byte and display brightness (only when
        /// Is_G_Mode is false), and finally TDP.
        /// </summary>
        private static void setScenario()
        {
            //0.Record and trigger for MSI Center
            setRecordForMSICenter("User Scenario_NB_" + Scenario_Info.Index);
            // Two records are sent: one naming the scenario index, for example "User
            // Scenario_NB_1", and a fixed start marker.
            setRecordForMSICenter("User Scenario_StartNB");

            //1.Call Dragon Center Shift API
            setShift(Scenario_Info.Performance);

            //2.Call Fan API
            if (CS_CommonAPI.C_Registry.GetKeyIntValue("Component\\Base Module\\User Scenario\\", "Intelligent") == (int)NB_IM.Silent)
            {
                // With the Intelligent setting at Silent, fan mode 0 is forced regardless of
                // Scenario_Info.Fan.
                setFan(0);
            }
            else
            {
                setFan(Scenario_Info.Fan);
            }

            //3.For EC Keyboard Light
            if (!Is_G_Mode)
            {
                userCurrentSetBrightness = true;
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    // Byte 3 of the system-information block is the current keyboard light byte,
                    // which is written back to EC address 0xD3.
                    var rlt = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_system_information, 0x00, new byte[6]);
                    byte byt = 0x00;
                    if (rlt.InvokeMethodResult && rlt.Flag > 0)
                    {
                        byt = rlt.Data[3];
                        // Subtracting the byte with bit 7 cleared leaves only bit 7, and the level
                        // KB is added to it. For example, byt 0x83 and KB 2 give 0x80 + 2 = 0x82;
                        // byt 0x03 gives 0x02.
                        int SecVal = byt - ByteExtensions.SetBit(byt, 7, false) + Scenario_Info.KB;
                        DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_data_memory_address, 0xd3, new byte[] { (byte)SecVal });
                        //UI storage default value
                        CS_CommonAPI.C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\",
                                                    "EC_KB",
                                                    SecVal,
                                                    Microsoft.Win32.RegistryValueKind.DWord);
                    }
                    else
                    {
                        //Keyboard light
                        int SecVal = CS_CommonAPI.C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "EC_KB");
                        // When the read fails, the EC_KB value stored by an earlier successful
                        // pass is used instead, but only when it is above 127. 253 clears bit 1
                        // before KB is added.
                        if (SecVal > 127)
                        {
                            SecVal &= 253;
                            DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_data_memory_address, 0xd3, new byte[] { (byte)(SecVal + Scenario_Info.KB) });
                        }
                    }
                }
                else
                {
                    // On the older interface, the same keyboard byte is read from EC memory
                    // address 0xFC0008F3; on a failed read nothing is written.
                    bool isSuccess = false;
                    UInt32 KEY_BOARD_LIGHT = WinAndFnChange.MSI_App_Service_ReadMemoryEC(0xFC0008F3, out isSuccess);

                    if (isSuccess)
                    {
                        // The low 7 bits are the light level and the remainder is the upper flag.
                        // For example, 0x85 with KB 3 gives flag 0x80 and writes 0x83.
                        UInt32 PBackLight = (byte)(KEY_BOARD_LIGHT & 0x7F);
                        UInt32 EigBitFlag = (KEY_BOARD_LIGHT - PBackLight);
                        UInt32 DataOutputValue = ((uint)Scenario_Info.KB + EigBitFlag);

                        WinAndFnChange.MSI_App_Service_WriteMemory(0xFC0008F3, DataOutputValue);
                    }
                }
                //4.Set brightness
                GameCenter.CDisplaySettings.SetBrightnessValue(Scenario_Info.PB);

                userCurrentSetBrightness = false;
            }

            //5. Set TDP
            Set_TDP();
        }

        public static void ResumeAutomatic()
        {

            // m_bIsResuming brackets the single InitiateShiftMode call and is cleared straight
            // after it.
            Shift_Data.m_bIsResuming = true;
            Shift_Data.InitiateShiftMode(true);
            Shift_Data.m_bIsResuming = false;
            Shift_Data.IsS3 = true;

            //Restore battery mode
            if (Scenario_Info.Index == (int)NBScenario.Battery && !Support_TDP)
            {
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    // Byte 0 of the information block read with selector 1 mirrors EC byte 0xD4,
                    // which is written back after bit 4 is set.
                    var result = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_system_information, 1, new byte[3]);
                    byte savedata = 0x00;
                    if (result.InvokeMethodResult && result.Flag > 0)
                    {
                        savedata = result.Data[0];
                    }
                    // When the read fails, nothing is written.
                    if (result.InvokeMethodResult && result.Flag > 0 && !savedata.GetBit(4))
                    {
                        savedata = savedata.SetBit(4, true);

                        var setResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_data_memory_address, 0xd4, new byte[] { savedata });
                        if (!setResult.InvokeMethodResult || setResult.Flag <= 0)
                        {
                            Console.WriteLine(string.Format("Failed to write data {0} into EC address 0xD4. ", savedata) + setResult.Message);
                        }
                    }
                }
                else
                {
                    bool isSuccess = false;
                    // Older interface: the same byte is at EC memory 0xFC0008F4. A failed read
                    // returns from the whole method.
                    UInt32 preBatMode = WinAndFnChange.MSI_App_Service_ReadMemoryEC(0xFC0008F4, out isSuccess);

                    if (isSuccess == false)
                        return;

                    // Adding 0x10 only when the bit is clear is the same as setting bit 4; for
                    // example, 0x81 becomes 0x91.
                    if ((preBatMode & 0x10) != 0x10)
                    {
                        UInt32 DataOutputValue = preBatMode + 0x10;

                        WinAndFnChange.MSI_App_Service_WriteMemory(0xFC0008F4, DataOutputValue);
                    }
                }
            }
            //gaming KB extreme
            if (Scenario_Info.Index == (int)NBScenario.Entertainment && Is_G_Mode)
            {
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    userCurrentSetBrightness = true;
                    var result = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_system_information, 0x00, new byte[6]);
                    byte byt = 0x00;
                    if (result.InvokeMethodResult && result.Flag > 0)
                    {
                        byt = result.Data[3];
                        // Only bit 7 survives, so 0x85 becomes 0x80 and 0x05 becomes 0x00.
                        int SecVal = byt - ByteExtensions.SetBit(byt, 7, false);
                        DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_data_memory_address, 0xd3, new byte[] { (byte)SecVal });
                        //UI storage default value
                        CS_CommonAPI.C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\",
                                                    "EC_KB",
                                                    SecVal,
                                                    Microsoft.Win32.RegistryValueKind.DWord);
                    }
                    else
                    {
                        //Keyboard light
                        int SecVal = CS_CommonAPI.C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "EC_KB");
                        // In this fallback the stored EC_KB value is written with bit 1 cleared
                        // and with no level added.
                        if (SecVal > 127)
                        {
                            SecVal &= 253;
                            DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_data_memory_address, 0xd3, new byte[] { (byte)(SecVal) });
                        }
                    }
                    userCurrentSetBrightness = false;
                }
                else
                {
                    userCurrentSetBrightness = true;
                    bool isSuccess = false;
                    UInt32 KEY_BOARD_LIGHT = WinAndFnChange.MSI_App_Service_ReadMemoryEC(0xFC0008F3, out isSuccess);


                    // A failed EC read returns from the whole method with userCurrentSetBrightness
                    // still true, and skips the later Shift, fan and TDP steps.
                    if (isSuccess == false)
                    {
                        return;
                    }

                    // Despite its name, this holds the low 7 bits (the level), so subtracting it
                    // keeps only bit 7; for example, 0x85 writes 0x80.
                    UInt32 EigBitFlag = (KEY_BOARD_LIGHT & 0x7F);
                    UInt32 DataOutputValue = (KEY_BOARD_LIGHT - EigBitFlag);
                    WinAndFnChange.MSI_App_Service_WriteMemory(0xFC0008F3, DataOutputValue);

                    userCurrentSetBrightness = false;
                }
            }

            //Resume Shift mode to change color/BLLL/RB/Fn+F2-F4 performance/Dragon Center UI
            setShift(Scenario_Info.Performance);

            //Set OC to Gaming Shift
            if (Is_G_Mode)
            {
                CS_CommonAPI.C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\",
                                                    "OC",
                                                    Scenario_Info.Index,
                                                    Microsoft.Win32.RegistryValueKind.DWord);
                setFan(Scenario_Info.Fan);//Because StartupNB will set as Intelligence, so we need to reset
            }

            Set_TDP();
        }

        /// <summary>
        /// Applies a fan mode: 0 = stored Default_Fan curve followed by automatic control, 1 =
        /// User_Fan in G mode or High_Fan otherwise, 2 = cooler boost on with the curve left
        /// unchanged, and 3 = Menu_Fan. Any other value does nothing. Modes 0, 1 and 3 also turn
        /// cooler boost off through the IsCoolerBoost setter.
        /// </summary>
        public static void setFan(int fanMode, bool CMD = false)
        {
            switch (fanMode)
            {
                case 0:
                    //0(Intelligence)
                    string FanDef = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Base Module\\Scenario\\", "Default_Fan");
                    IsCoolerBoost = false;
                    // Order matters here: writing a curve through Adv_Fan sets bit 7 of 0xD4, and
                    // Auto_Fan then clears it again so that mode 0 ends on automatic control.
                    fan_UserOrDefault(FanDef);
                    Auto_Fan();
                    break;

                case 1:
                    //1(super)
                    string FanHigh = "";
                    if (Is_G_Mode)
                    {
                        FanHigh = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Base Module\\Scenario\\", "User_Fan");

                    }
                    else
                    {
                        FanHigh = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Base Module\\Scenario\\", "High_Fan");
                    }

                    fan_UserOrDefault(FanHigh);
                    IsCoolerBoost = false;
                    break;

                case 2:
                    //2(Coosler boost)
                    IsCoolerBoost = true;
                    break;

                case 3:
                    //3(menu control)
                    string specifyCurve = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Base Module\\Scenario\\", "Menu_Fan");
                    fan_UserOrDefault(specifyCurve);
                    IsCoolerBoost = false;
                    break;

                default:
                    break;
            }
        }
        //cooler Boost
        public static void CoolerBoost_Not()
        {
            if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
            {
                // Byte 0 of the Get_thermal block read with selector 3 carries the cooler boost
                // flag in bit 7, the same bit the IsCoolerBoost setter writes to 0x98.
                var rlt = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_thermal, 0x03, new byte[7]);
                if (rlt.InvokeMethodResult && rlt.Flag > 0)
                {
                    if (ByteExtensions.GetBit(rlt.Data[0], 7))
                    {
                        setFan(0, true);
                        switch (CS_CommonAPI.C_Registry.GetKeyIntValue("Component\\Base Module\\User Scenario\\", "Intelligent"))
                        {
                            //sim button not change fan
                            case (int)NB_IM.Silent:
                            case (int)NB_IM.Super_Battery:
                                break;

                            default:
                                if (Scenario_Info.Index == (int)NB_IMS.Silent)
                                {
                                    CS_CommonAPI.C_Registry.SetKeyValue("Component\\Base Module\\1_Scenario\\",
                                                                    "Fan",
                                                                    0,
                                                                    Microsoft.Win32.RegistryValueKind.DWord);
                                }
                                break;
                        }
                    }
                    else
                    {
                        setFan(2, true);
                        switch (CS_CommonAPI.C_Registry.GetKeyIntValue("Component\\Base Module\\User Scenario\\", "Intelligent"))
                        {
                            //sim button not change fan
                            case (int)NB_IM.Silent:
                            case (int)NB_IM.Super_Battery:
                                break;

                            default:
                                if (Scenario_Info.Index == (int)NB_IMS.Silent)
                                {
                                    CS_CommonAPI.C_Registry.SetKeyValue("Component\\Base Module\\1_Scenario\\",
                                                                    "Fan",
                                                                    2,
                                                                    Microsoft.Win32.RegistryValueKind.DWord);
                                }
                                break;
                        }
                    }
                }
            }
            else
            {
                // Older interface: EC byte 0x98 is read directly, and a value of 128 or more means
                // bit 7 (cooler boost) is set. GetScenarioFan is called after the record is
                // updated.
                int byt86 = Int32.Parse(MemoryIO.MemRwService.Read_To_Byte_Array("98")[0].ToString(), CultureInfo.InvariantCulture);
                if (byt86 >= 128)
                {
                    setFan(0, true);
                    if (Scenario_Info.Index == (int)NB_IMS.Silent)
                    {
                        CS_CommonAPI.C_Registry.SetKeyValue("Component\\Base Module\\1_Scenario\\",
                                                                    "Fan",
                                                                    0,
                                                                    Microsoft.Win32.RegistryValueKind.DWord);
                        GetScenarioFan();
                    }
                }
                else
                {
                    setFan(2, true);
                    if (Scenario_Info.Index == (int)NB_IMS.Silent)
                    {
                        CS_CommonAPI.C_Registry.SetKeyValue("Component\\Base Module\\1_Scenario\\",
                                                                    "Fan",
                                                                    2,
                                                                    Microsoft.Win32.RegistryValueKind.DWord);
                        GetScenarioFan();
                    }
                }
            }
        }

        /// <summary>
        /// Unlike CoolerBoost_Not, this does not change the hardware. It only records the current
        /// boost state as a fan mode under 1_Scenario: 2 when bit 7 is set and 0 when it is clear,
        /// for the NB_IMS.Silent index.
        /// </summary>
        public static void WMI_CoolerBoost()
        {
            if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
            {
                switch (CS_CommonAPI.C_Registry.GetKeyIntValue("Component\\Base Module\\User Scenario\\", "Intelligent"))
                {
                    //sim button not change fan
                    case (int)NB_IM.Silent:
                    case (int)NB_IM.Super_Battery:
                        break;

                    default:
                        if (Scenario_Info.Index == (int)NB_IMS.Silent)
                        {
                            var rlt = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_thermal, 0x03, new byte[7]);
                            if (rlt.InvokeMethodResult && rlt.Flag > 0)
                            {
                                if (ByteExtensions.GetBit(rlt.Data[0], 7))
                                {
                                    CS_CommonAPI.C_Registry.SetKeyValue("Component\\Base Module\\1_Scenario\\",
                                                                    "Fan",
                                                                    2,
                                                                    Microsoft.Win32.RegistryValueKind.DWord);
                                }
                                else
                                {
                                    CS_CommonAPI.C_Registry.SetKeyValue("Component\\Base Module\\1_Scenario\\",
                                                                    "Fan",
                                                                    0,
                                                                    Microsoft.Win32.RegistryValueKind.DWord);
                                }
                            }
                        }
                        break;
                }
            }
            else
            {
                // The older path applies no Intelligent check and calls GetScenarioFan after each
                // record.
                int byt86 = Int32.Parse(MemoryIO.MemRwService.Read_To_Byte_Array("98")[0].ToString(), CultureInfo.InvariantCulture);
                if (byt86 >= 128)
                {
                    if (Scenario_Info.Index == (int)NB_IMS.Silent)
                    {
                        CS_CommonAPI.C_Registry.SetKeyValue("Component\\Base Module\\1_Scenario\\",
                                                                    "Fan",
                                                                    2,
                                                                    Microsoft.Win32.RegistryValueKind.DWord);
                        GetScenarioFan();
                    }
                }
                else
                {
                    if (Scenario_Info.Index == (int)NB_IMS.Silent)
                    {
                        CS_CommonAPI.C_Registry.SetKeyValue("Component\\Base Module\\1_Scenario\\",
                                                                    "Fan",
                                                                    0,
                                                                    Microsoft.Win32.RegistryValueKind.DWord);
                        GetScenarioFan();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the fans to the firmware's automatic control. On the newer interface it clears
        /// bit 7 of EC byte 0xD4 by read-modify-write; on the older one it clears the top two bits
        /// of the MSI_System value at position 9.
        /// </summary>
        public static void Auto_Fan()
        {
            if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
            {
                var rlt = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_system_information, 0x01, new byte[3]);
                byte byt = 0x00;
                if (rlt.InvokeMethodResult && rlt.Flag > 0)
                {
                    byt = rlt.Data[0];
                    // Clearing bit 7 of 0xD4 returns fans to the automatic curve. If the read
                    // fails, nothing is written.
                    byt = byt.SetBit(7, false);
                }
                else
                {
                    return;
                }

                var setResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_data_memory_address, 0xd4, new byte[] { byt });
                if (!setResult.InvokeMethodResult || setResult.Flag <= 0)
                {
                    Console.WriteLine(string.Format("Failed to write data {0} into EC address 0xD4. ", byt) + setResult.Message);
                }
            }
            else
            {
                int int_c = 0;
                try
                {
                    // Only the tenth MSI_System instance (counter 9) is changed. For example, a
                    // System value of 0xC5 is written back as 0x05, and a failed parse leaves Mode
                    // at 0. Exceptions are swallowed.
                    ManagementObjectSearcher mos = new ManagementObjectSearcher("root\\WMI", "SELECT * FROM MSI_System");
                    foreach (ManagementObject mo in mos.Get())
                    {
                        if (int_c == 9)
                        {
                            int Mode;
                            Int32.TryParse(mo["System"].ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out Mode);
                            Mode &= 0x3F;
                            mo.SetPropertyValue("System", Mode);
                            mo.Put();
                            break;
                        }
                        int_c++;
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Parses a stored curve string of semicolon-separated integers: elements 0 to 5 form the
        /// CPU curve and 6 to 11 the GPU curve, written in that order. A string with 8 or fewer
        /// parts falls back to Check_Fan(true). Int32.Parse errors are not caught here.
        /// </summary>
        private static void fan_UserOrDefault(string fanValue)
        {

            string[] StrData = fanValue.Split(';');
            if (StrData.Count() > 8)
            {
                // For example, "40;50;60;70;80;90;45;55;65;75;85;95" writes CPU points 40 to 90
                // and then GPU points 45 to 95.
                Adv_Fan(true, Int32.Parse(StrData[0]), Int32.Parse(StrData[1]), Int32.Parse(StrData[2]), Int32.Parse(StrData[3]), Int32.Parse(StrData[4]), Int32.Parse(StrData[5]));
                Adv_Fan(false, Int32.Parse(StrData[6]), Int32.Parse(StrData[7]), Int32.Parse(StrData[8]), Int32.Parse(StrData[9]), Int32.Parse(StrData[10]), Int32.Parse(StrData[11]));
            }
            else
            {
                Check_Fan(true);
            }
        }

        /// <summary>
        /// Writes the six points of one fan curve and then switches the EC to custom control by
        /// setting bit 7 of 0xD4, which Auto_Fan clears. A failed Set_fan_adv write is logged but
        /// bit 7 is still set; a failed curve read returns before either write.
        /// </summary>
        private static void Adv_Fan(bool isCPU, int value0, int value1, int value2, int value3, int value4, int value5)
        {
            if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
            {
                byte channel = 0x01;
                if (!isCPU)
                {
                    // GPU
                    channel = 0x02;
                }
                // The channel is 1 for the CPU and 2 for the GPU. Bytes 1–6 of the read block are
                // the curve points. On a read failure nothing is written.
                var getResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_fan_adv, channel, new byte[8]);
                if (getResult.InvokeMethodResult && getResult.Flag > 0)
                {
                    // The casts to byte keep only the low 8 bits, so a value of 300 would be
                    // written as 44.
                    getResult.Data[1] = (byte)value0;
                    getResult.Data[2] = (byte)value1;
                    getResult.Data[3] = (byte)value2;
                    getResult.Data[4] = (byte)value3;
                    getResult.Data[5] = (byte)value4;
                    getResult.Data[6] = (byte)value5;
                }
                else
                {
                    Console.WriteLine(string.Format("Failed to read data by Get_Fan({0}) method. ", channel) + getResult.Message);
                    return;
                }

                var setResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_fan_adv, channel, getResult.Data);
                if (!setResult.InvokeMethodResult || setResult.Flag <= 0)
                {
                    Console.WriteLine(string.Format(@"Failed to write data {0} by Set_Fan({1}) method. ", string.Join(", ", getResult.Data), channel) + setResult.Message);
                }

                // Byte 0 of the selector 1 information block is the current 0xD4 value, modified
                // here so that only bit 7 changes.
                var rlt = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_system_information, 0x01, new byte[3]);
                byte byt = 0x00;
                if (rlt.InvokeMethodResult && rlt.Flag > 0)
                {
                    byt = rlt.Data[0];
                    byt = byt.SetBit(7, true);
                }
                else
                {
                    return;
                }

                var setResult2 = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_data_memory_address, 0xd4, new byte[] { byt });
                if (!setResult2.InvokeMethodResult || setResult2.Flag <= 0)
                {
                    Console.WriteLine(string.Format("Failed to write data {0} into EC address 0xD4. ", byt) + setResult2.Message);
                }
            }
            else
            {
                int int_c = 0;
                ManagementObjectSearcher mos;
                // Older interface: the property to write is named "CPU" or "VGA", matching the
                // MSI_CPU or MSI_VGA class that is queried.
                string objName = "CPU";

                if (!isCPU)
                {
                    // GPU
                    objName = "VGA";
                    mos = new ManagementObjectSearcher("root\\WMI", "SELECT * FROM " + "MSI_VGA");
                }
                else
                {
                    mos = new ManagementObjectSearcher("root\\WMI", "SELECT * FROM " + "MSI_CPU");
                }

                try
                {
                    foreach (ManagementObject mo in mos.Get())
                    {
                        // The six curve points go to the instances at positions 11 to 16 in
                        // enumeration order, each saved separately with Put.
                        switch (int_c)
                        {
                            case 11:
                                mo.SetPropertyValue(objName, value0);
                                mo.Put();
                                break;
                            case 12:
                                mo.SetPropertyValue(objName, value1);
                                mo.Put();
                                break;
                            case 13:
                                mo.SetPropertyValue(objName, value2);
                                mo.Put();
                                break;
                            case 14:
                                mo.SetPropertyValue(objName, value3);
                                mo.Put();
                                break;
                            case 15:
                                mo.SetPropertyValue(objName, value4);
                                mo.Put();
                                break;
                            case 16:
                                mo.SetPropertyValue(objName, value5);
                                mo.Put();
                                break;
                        }
                        int_c++;
                    }

                    // Custom control is then enabled by setting bit 7 on the tenth MSI_System
                    // instance; for example, 0x05 becomes 0x85. A failed parse skips this write.
                    int_c = 0;
                    ManagementObjectSearcher mos2 = new ManagementObjectSearcher("root\\WMI", "SELECT * FROM MSI_System");
                    foreach (ManagementObject mo in mos2.Get())
                    {
                        if (int_c == 9)
                        {
                            int Mode;
                            if (Int32.TryParse(mo["System"].ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out Mode) == false)
                            {
                                break;
                            }
                            Mode |= 128;
                            mo.SetPropertyValue("System", Mode);
                            mo.Put();
                            break;
                        }
                        int_c++;
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// The getter reads the live boost flag each time, from the thermal block on the newer
        /// interface or from EC byte 0x98 on the older one, and caches it in isCoolerBoost. A
        /// failed newer read leaves Mode at 0, so the result is false.
        /// </summary>
        public static bool IsCoolerBoost
        {
            get
            {
                int Mode = 0;
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    var result = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_thermal, 0x03, new byte[7]);
                    if (result.InvokeMethodResult && result.Flag > 0)
                    {
                        Mode = result.Data[0];
                    }
                }
                else
                {
                    Mode = Int32.Parse(MemoryIO.MemRwService.Read_To_Byte_Array("98")[0].ToString(), CultureInfo.InvariantCulture);
                }

                // 128 or more means bit 7 is set in a byte-sized value; for example, 0x85 is true
                // and 0x05 is false.
                if (Mode >= 128)
                {
                    isCoolerBoost = true;
                }
                else
                {
                    isCoolerBoost = false;
                }

                return isCoolerBoost;
            }
            set
            {
                // The cached field is updated before the hardware write, so it holds the requested
                // value even when the write later fails.
                isCoolerBoost = value;
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    var result = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_thermal, 0x03, new byte[7]);
                    byte byt = 0x00;
                    if (result.InvokeMethodResult && result.Flag > 0)
                    {
                        byt = result.Data[0];
                        if (isCoolerBoost)
                        {
                            byt = byt.SetBit(7, true);
                        }
                        else
                        {
                            byt = byt.SetBit(7, false);
                        }
                    }
                    else
                    {
                        return;
                    }

                    // The read-modify-write changes only bit 7 of 0x98. If the read fails, nothing
                    // is written.
                    var setResult = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Set_data_memory_address, 0x98, new byte[] { byt });
                    if (!setResult.InvokeMethodResult || setResult.Flag <= 0)
                    {
                        Console.WriteLine(string.Format("Failed to write data {0} into EC address 0x98. ", byt) + setResult.Message);
                    }
                }
                else
                {
                    try
                    {
                        int Mode = Int32.Parse(MemoryIO.MemRwService.Read_To_Byte_Array("98")[0].ToString(), CultureInfo.InvariantCulture);
                        int SettingValue = 0;
                        if (isCoolerBoost)
                        {
                            // For example, Mode 0x05 becomes 0x85 (written as the string "85"),
                            // and clearing turns 0x85 back into "5". Any exception in this path is
                            // swallowed.
                            SettingValue = Mode | 0x80;
                        }
                        else
                        {
                            SettingValue = Mode & 0x7F;
                        }
                        string ValueStr = Convert.ToString(SettingValue, 16).ToUpper();
                        MemoryIO.MemRwService.Write("98", ValueStr);
                    }
                    catch
                    {

                    }
                }
            }
        }
        /// <summary>
        /// Launches PELRAVEL_AmbientSilent.exe from the platform root with /disable through the
        /// named-pipe service; the returned process id and exit flag are not used.
        /// </summary>
        public static void StartACA()
        {
            int ProcessId = -1;
            bool HasExitedProp = false;
            NativeNamedPipeClient.RunExecutableByService(new System.Diagnostics.ProcessStartInfo
            {
                FileName = DataCenter.PlatformInfo.Path_Root + "PELRAVEL_AmbientSilent.exe",
                Arguments = @"/disable"
            }, out ProcessId, out HasExitedProp);
        }

        /// <summary>
        /// Acts only when the Intelligent setting is GamingCreatorMode. It loads scenario detail 1
        /// or 2 according to isRun, applies it through setScenario and records the index under
        /// "OC". curretnSetValue is true for the duration of this work.
        /// </summary>
        public static void SetGamingCreatorMode_Run(bool isRun)
        {
            if (CS_CommonAPI.C_Registry.GetKeyIntValue("Component\\Base Module\\User Scenario\\", "Intelligent") == (int)NB_IM.GamingCreatorMode)
            {
                if (isRun)
                {
                    curretnSetValue = true;
                    getScenarioDetail(1);//Gaming
                    setScenario();
                    CS_CommonAPI.C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\",
                                                    "OC",
                                                    Scenario_Info.Index,
                                                    Microsoft.Win32.RegistryValueKind.DWord);
                    curretnSetValue = false;
                }
                else
                {
                    curretnSetValue = true;
                    getScenarioDetail(2);//Creator
                    setScenario();
                    CS_CommonAPI.C_Registry.SetKeyValue("Component\\Base Module\\Scenario\\",
                                                    "OC",
                                                    Scenario_Info.Index,
                                                    Microsoft.Win32.RegistryValueKind.DWord);
                    curretnSetValue = false;
                }
            }
        }

        /// <summary>
        /// Builds a request buffer from a fixed 8-byte header followed by the UTF-8 bytes of the
        /// key, and sends it to the "Kernel" target. For example, "User Scenario_StartNB" is 21
        /// bytes, which gives a 29-byte buffer.
        /// </summary>
        private static void setRecordForMSICenter(string key)
        {
            byte[] temp = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x08, 0x01 };
            byte[] UniEncode = Encoding.UTF8.GetBytes(key);//Encode string to bytes
            Array.Resize(ref temp, 8 + UniEncode.Length);
            Array.Copy(UniEncode, 0, temp, 8, UniEncode.Length);

            byte[] Output = DataCenter.Transfer_ToAPI.Invoke("Kernel", temp);

            if (Output.Length == 1)
            {
                byte DataState = Output[0];
            }
        }

        //Dragon Center Shift API
        private static void setShift(int ShiftMode)
        {
            // The cast accepts any int without a range check, so the caller must pass a valid
            // Shift.ShiftType value.
            Shift_Data.CurrentShiftType = (Shift.ShiftType)ShiftMode;
        }

        /// <summary>
        /// Converts a 16-bit tach count, high byte first, into RPM as 60,000,000 / (count × 2 ×
        /// 62.5). For example, 0x01 and 0x2C give a count of 300, so 60,000,000 / 37,500 = 1600,
        /// returned as "1600 RPM". A count of 0 skips the division and returns "0 RPM".
        /// </summary>
        private static string CalculateFanSpeed(int nFanSpeedHbit, int nFanSpeedLbit)
        {
            int nFanSpeed = 0;
            if (nFanSpeedHbit != 0 || nFanSpeedLbit != 0)
            {
                nFanSpeed = (int)(60 * 1000000.0 / (((nFanSpeedHbit << 8) + nFanSpeedLbit) * 2 * 62.5));
            }

            if (nFanSpeed < 0)
            {
                return "N/A";
            }
            else
            {
                return nFanSpeed.ToString() + @" RPM";
            }
        }

        /// <summary>
        /// Returns both fan speeds as "fan1;fan2", for example "1600 RPM;N/A". A fan stays "N/A"
        /// when its data cannot be read. Any exception is logged and gives an empty string instead.
        /// </summary>
        public static string GetFanSpeed()
        {
            string cmu = "";
            int int_c = 0;
            int int_h_temp = 0;
            int int_l_temp = 0;
            string fan1 = "N/A";
            string fan2 = "N/A";
            try
            {
                if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    // Channel 0 returns the raw counts: bytes 0 and 1 for fan 1 and bytes 2 and 3
                    // for fan 2, each high byte first.
                    var result = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_fan_adv, 0x00, new byte[8]);
                    if (result.InvokeMethodResult && result.Flag > 0)
                    {
                        fan1 = CalculateFanSpeed(result.Data[0], result.Data[1]);
                        fan2 = CalculateFanSpeed(result.Data[2], result.Data[3]);
                    }
                }
                else
                {

                    int_c = 0;
                    int fanhbit_1 = 0;
                    int fanlbit_1 = 0;
                    int fahbit_1 = 0;

                    // Older interface: the MSI_AP values at positions 2 to 5 are used, and the
                    // loop stops after position 5. Here the later value of each pair is the high
                    // byte; for example, position 2 = 0x2C and position 3 = 0x01 give a count of
                    // 300.
                    foreach (ManagementObject mo in Searcher_MSI_AP.Get())
                    {
                        int_h_temp = Convert.ToInt16(mo["AP"].ToString());
                        if (int_c == 2)
                        {
                            fanhbit_1 = int_h_temp;
                        }
                        if (int_c == 3)
                        {
                            fanlbit_1 = int_h_temp;

                            if (fanlbit_1 != 0 || fanhbit_1 != 0)
                            {
                                fahbit_1 = (int)(60 * 1000000.0 / (((fanlbit_1 << 8) + fanhbit_1) * 2 * 62.5));
                            }

                            if (fahbit_1 < 0)
                            {
                                fan1 = "N/A";
                            }
                            else
                            {
                                fan1 = fahbit_1.ToString() + @" RPM";
                            }
                        }
                        if (int_c == 4)
                        {
                            int_l_temp = int_h_temp;
                        }
                        if (int_c == 5)
                        {
                            // The value from position 4 is saved in int_l_temp so that it can be
                            // paired with position 5 here.
                            int fanhbit_2 = int_l_temp;
                            int fanlbit_2 = int_h_temp;
                            int falbit_2 = 0;

                            if (fanlbit_2 != 0 || fanhbit_2 != 0)
                            {
                                falbit_2 = (int)(60 * 1000000.0 / (((fanlbit_2 << 8) + fanhbit_2) * 2 * 62.5));
                            }

                            if (falbit_2 < 0)
                            {
                                fan2 = "N/A";
                            }
                            else
                            {
                                fan2 = falbit_2.ToString() + @" RPM";
                            }
                            break;
                        }
                        int_c += 1;
                    }
                }
                cmu = fan1 + ";" + fan2;
                return cmu;
            }
            catch (Exception ex)
            {
                Console.WriteLine("GetFanSpeed: " + ex.Message);
            }
            // Reached only after an exception, so callers get "" rather than "N/A;N/A" on failure.
            return "";
        }
    }
}
