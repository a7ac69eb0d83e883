// Stand-in for the vendor's PSU monitor library (API_PSUMonitor.cPSU), which talks to the suite's
// USB power supplies over HID. No supply answers here: every call reports failure (false) and leaves
// its outputs at their defaults, and the setters change nothing. Members are the ones 079 calls.
using System.Runtime.InteropServices;

namespace API_PSUMonitor
{
    public static class cPSU
    {
        /// <summary>Alert pins, numbered as 079's C_Feedback.AlertStatus mirrors them.</summary>
        public enum AlertStatus : byte
        {
            OVP_12V = 0,
            OVP_5V = 1,
            OVP_3_3V = 2,
            UVP_12V = 3,
            UVP_5V = 4,
            UVP_3_3V = 5,
            OCP_12V = 6,
            OCP_5V = 7,
            OCP_3_3V = 8,
            OCP_12V1 = 9,
            OCP_12V2 = 10,
            OCP_12V3 = 11,
            OCP_12V4 = 12,
            OPP = 13,
            OTP = 14,
            Fan = 15,
            AC = 16,
            OCP_12V2x6_1_1 = 17,
            OCP_12V2x6_1_2 = 18,
            OCP_12V2x6_1_3 = 19,
            OCP_12V2x6_1_4 = 20,
            OCP_12V2x6_1_5 = 21,
            OCP_12V2x6_1_6 = 22,
            OCP_12V2x6_2_1 = 23,
            OCP_12V2x6_2_2 = 24,
            OCP_12V2x6_2_3 = 25,
            OCP_12V2x6_2_4 = 26,
            OCP_12V2x6_2_5 = 27,
            OCP_12V2x6_2_6 = 28,
        }

        /// <summary>State of one 12V-2x6 connector: 0 is normal, 1 to 3 are alerts.</summary>
        public enum OCP_12V2x6_Status : byte
        {
            Normal = 0,
            OCP_Point = 1,
            Current_Diff = 2,
            OCP_18A = 3
        }

        public struct OCP_State_12V2x6
        {
            public OCP_12V2x6_Status Status_1;
            public OCP_12V2x6_Status Status_2;
        }

        public struct OCP_Config_12V2x6
        {
            public bool IsEnable;
        }

        /// <summary>One reading: rail voltages (V) and currents (A), output power (W), efficiency,
        /// temperature and fan speed.</summary>
        public struct PSU_All
        {
            public double V_Out_12V1;
            public double I_Out_12V1;
            public double V_Out_12V2;
            public double I_Out_12V2;
            public double V_Out_12V3;
            public double I_Out_12V3;
            public double V_Out_12V4;
            public double I_Out_12V4;
            public double V_Out_12V5;
            public double I_Out_12V5;
            public double V_Out_12;
            public double I_Out_12;
            public double V_Out_5;
            public double I_Out_5;
            public double V_Out_3_3;
            public double I_Out_3_3;
            public double P_Out;
            public double Eff;
            public double Temp;
            public double Fan_Speed;
        }

        /// <summary>The reading with its header, as handed on in bytes (sequential layout).</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct PSU_Current_All
        {
            public uint StructSize;
            public ushort MagicNumber;
            public byte Version;
            public byte PSUType;
            public byte ConnectionStatus;
            public PSU_All PSU_Data;
            public OCP_12V2x6_Status Status_1;
            public OCP_12V2x6_Status Status_2;
        }

        public static bool CheckConnectedDevice(out ushort PID)
        {
            PID = 0;
            return false;
        }

        public static bool CONNECT_PSU(ushort PID)
        {
            return false;
        }

        public static bool GET_MFR_ID(ushort PID, out string Value)
        {
            Value = string.Empty;
            return false;
        }

        public static bool GET_MFR_MODEL(ushort PID, out string Value)
        {
            Value = string.Empty;
            return false;
        }

        public static bool GET_MFR_REVISION(ushort PID, out string Value)
        {
            Value = string.Empty;
            return false;
        }

        public static bool GET_MFR_SERIAL(ushort PID, out string Value)
        {
            Value = string.Empty;
            return false;
        }

        public static bool GET_ALL(ushort PID, out double[] Data)
        {
            Data = null;
            return false;
        }

        public static bool GET_ALL(ushort PID, out PSU_All Data)
        {
            Data = new PSU_All();
            return false;
        }

        public static bool GET_FAN_DUTY(ushort PID, out byte ActualDuty, out byte CalcDuty)
        {
            ActualDuty = 0;
            CalcDuty = 0;
            return false;
        }

        public static bool GET_FAN_DUTY(ushort PID, out byte ActualDuty, out byte CalcDuty, out byte SetDuty, out bool ZeroFanEnable)
        {
            ActualDuty = 0;
            CalcDuty = 0;
            SetDuty = 0;
            ZeroFanEnable = false;
            return false;
        }

        public static bool GET_FAN_SETTING(ushort PID, out byte FanMode, out byte CustomizeDuty)
        {
            FanMode = 0;
            CustomizeDuty = 0;
            return false;
        }

        public static bool SET_FAN_SETTING(ushort PID, byte FanMode, byte CustomizeDuty)
        {
            return false;
        }

        public static bool SET_ZERO_FAN(ushort PID, bool Enable)
        {
            return false;
        }

        public static bool GET_MULTIRAIL_OCP(ushort PID, out bool MultiRail)
        {
            MultiRail = false;
            return false;
        }

        public static bool SET_MULTIRAIL_OCP(ushort PID, bool MultiRail)
        {
            return false;
        }

        public static bool SET_BUZZER_Switch(ushort PID)
        {
            return false;
        }

        public static bool SAVE_SETTING(ushort PID)
        {
            return false;
        }

        public static bool GET_ALERTSTATUS(ushort PID, out bool NoAlert, out AlertStatus[] Status)
        {
            NoAlert = false;
            Status = null;
            return false;
        }

        public static bool GET_OCP12V2x6_STATE(ushort PID, out OCP_State_12V2x6 State)
        {
            State = new OCP_State_12V2x6();
            return false;
        }

        public static bool GET_OCP12V2x6_CONFIG(ushort PID, out OCP_Config_12V2x6 Config)
        {
            Config = new OCP_Config_12V2x6();
            return false;
        }

        public static bool GET_RUNTIME_NOW(ushort PID, out uint Seconds)
        {
            Seconds = 0;
            return false;
        }

        public static bool GET_RUNTIME_TOTAL(ushort PID, out uint Seconds)
        {
            Seconds = 0;
            return false;
        }
    }
}
