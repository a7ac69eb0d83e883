/*
 * Answers host commands: each request is compared against the static six-byte command arrays in a
 * fixed order, and the first match runs its power-plan, registry or record action and returns a
 * reply. Most commands reply with a single zero byte, the plan query with one byte holding the
 * plan number, the profile check with 1 or 0, and the customize query with UTF-8 text. Two
 * commands carry a semicolon-separated UTF-8 payload after their six header bytes, so they are
 * matched on that prefix only and checked last.
 */
using System;
using System.Text;
using CS_CommonAPI;

namespace API_Power_Meter
{
    internal static class C_Feedback
    {
        private static byte[] CMD_Delete_Record = new byte[6] { 5, 3, 2, 0, 0, 1 };

        private static byte[] CMD_GetPowerPlan = new byte[6] { 5, 3, 2, 0, 0, 2 };

        private static byte[] CMD_SetPowrePlan_PowerSaving = new byte[6] { 5, 3, 2, 0, 0, 3 };

        private static byte[] CMD_SetPowrePlan_Balance = new byte[6] { 5, 3, 2, 0, 0, 4 };

        private static byte[] CMD_GetPowerPlanCustomize = new byte[6] { 5, 3, 2, 0, 0, 5 };

        private static byte[] CMD_SetPowerPlanCustomize = new byte[6] { 5, 3, 2, 0, 0, 6 };

        private static byte[] CMD_SetPowerPlanCalculate = new byte[6] { 5, 3, 2, 0, 0, 7 };

        private static byte[] CMD_SetPowerSavingMode = new byte[6] { 5, 3, 2, 0, 0, 8 };

        private static byte[] CMD_SetPowerPlanCustomize_Default = new byte[6] { 5, 3, 2, 0, 0, 9 };

        private static byte[] CMD_SetPowerPlanCustomize_PELRAVEL = new byte[6] { 5, 3, 2, 0, 0, 10 };

        private static byte[] CMD_SetPowerPlan_CheckProfile = new byte[6] { 5, 3, 2, 0, 0, 11 };

        /// <summary>
        /// An empty request skips all matching and gets the default single zero byte, as does any
        /// request that matches no command; CompareBytes is treated as matching when it returns 0.
        /// </summary>
        internal static byte[] DataResponse(byte[] RequestData)
        {
            int num;
            if (RequestData.Length != 0)
            {
                int num2 = C_API.CompareBytes(RequestData, CMD_Delete_Record);
                if (num2 == 0)
                {
                    DataCenter._PowerMeter.DeleteRecord();
                    return new byte[1];
                }
                num2 = C_API.CompareBytes(RequestData, CMD_GetPowerPlan);
                if (num2 == 0)
                {
                    byte[] array = new byte[1];
                    int num3 = C_PowerPlan.GetPowerPlan();
                    // Convert.ToByte throws OverflowException if the plan number is outside 0 to
                    // 255, and nothing here catches it, so it reaches the caller.
                    array[0] = Convert.ToByte(num3);
                    return array;
                }
                num2 = C_API.CompareBytes(RequestData, CMD_SetPowrePlan_PowerSaving);
                if (num2 == 0)
                {
                    C_PowerPlan.SetPowerPlan();
                    return new byte[1];
                }
                num2 = C_API.CompareBytes(RequestData, CMD_SetPowrePlan_Balance);
                if (num2 == 0)
                {
                    // Switching to plan 2 also clears the registry flag that the C_PowerMeter
                    // constructor raises to 1 when the current plan is 4.
                    Define_Dll.SetPowerPlan(2);
                    C_Registry.SetKeyValue("Component\\Power Meter", "PELRAVEL Power Saver", 0, Microsoft.Win32.RegistryValueKind.DWord);
                    return new byte[1];
                }
                num2 = C_API.CompareBytes(RequestData, CMD_GetPowerPlanCustomize);
                if (num2 == 0)
                {
                    C_PowerPlan.GetPowerSaving();
                    // The reply is the four values read after GetPowerSaving, joined by semicolons
                    // in the same order the customize-set command parses them back.
                    string s = $"{DataCenter.cpuUsageLimit_Max};{DataCenter.displayTimeout};{DataCenter.sleepTimeout};{DataCenter.brightness}";
                    return Encoding.UTF8.GetBytes(s);
                }
                num2 = C_API.CompareBytes(RequestData, CMD_SetPowerSavingMode);
                if (num2 == 0)
                {
                    C_Registry.SetKeyValue("Component\\Power Meter", "PowerSavingMode", 1, Microsoft.Win32.RegistryValueKind.DWord);
                    return new byte[1];
                }
                num2 = C_API.CompareBytes(RequestData, CMD_SetPowerPlanCustomize_Default);
                if (num2 == 0)
                {
                    C_PowerPlan.SetPowerSaving(50u, 300u, 900u, 50u);
                    return new byte[1];
                }
                num2 = C_API.CompareBytes(RequestData, CMD_SetPowerPlanCustomize_PELRAVEL);
                if (num2 == 0)
                {
                    // The restore and copy calls run only when CheckPowerPlan reports false; the
                    // reply is a zero byte either way.
                    bool flag = C_PowerPlan.CheckPowerPlan();
                    if (!flag)
                    {
                        C_PowerPlan.RestorPowerPlan();
                        C_PowerPlan.CopyPowerPlan();
                    }
                    return new byte[1];
                }
                num = C_API.CompareBytes(RequestData, CMD_SetPowerPlan_CheckProfile);
                if (num == 0)
                {
                    C_PowerPlan.CheckPowerPlan();
                    bool flag2 = C_PowerPlan.CheckPowerPlan();
                    return new byte[1] { (byte)(flag2 ? 1 : 0) };
                }
                // Matched on the first six bytes only, because the values follow as text: six
                // header bytes then "50;300;900;50" split into four fields gives
                // SetPowerSaving(50, 300, 900, 50), the same call the default command makes.
                num = C_API.CompareBytes(RequestData, CMD_SetPowerPlanCustomize, 0, 6);
                if (num == 0)
                {
                    byte[] bytes = new byte[RequestData.Length - 6];
                    Array.Copy(RequestData, 6, bytes, 0, RequestData.Length - 6);
                    string[] array2 = Encoding.UTF8.GetString(bytes).Split(';');
                    // Each field is parsed as a 16-bit unsigned value, so text above 65535 throws
                    // OverflowException, non-numeric text throws FormatException, and fewer than
                    // four fields throws IndexOutOfRangeException; none of these is caught here.
                    uint value = Convert.ToUInt16(array2[0]);
                    uint value2 = Convert.ToUInt16(array2[1]);
                    uint value3 = Convert.ToUInt16(array2[2]);
                    uint value4 = Convert.ToUInt16(array2[3]);
                    C_PowerPlan.SetPowerSaving(value, value2, value3, value4);
                }
                else
                {
                    // Same prefix matching, but two fields are parsed as 32-bit unsigned values
                    // and stored as the CarbonEmissions and Cost registry DWORDs; both payload
                    // commands fall through to the zero-byte reply.
                    num = C_API.CompareBytes(RequestData, CMD_SetPowerPlanCalculate, 0, 6);
                    if (num == 0)
                    {
                        byte[] bytes2 = new byte[RequestData.Length - 6];
                        Array.Copy(RequestData, 6, bytes2, 0, RequestData.Length - 6);
                        string[] array3 = Encoding.UTF8.GetString(bytes2).Split(';');
                        uint value5 = Convert.ToUInt32(array3[0]);
                        uint value6 = Convert.ToUInt32(array3[1]);
                        C_Registry.SetKeyValue("Component\\Power Meter", "CarbonEmissions", value5, Microsoft.Win32.RegistryValueKind.DWord);
                        C_Registry.SetKeyValue("Component\\Power Meter", "Cost", value6, Microsoft.Win32.RegistryValueKind.DWord);
                    }
                }
            }
            return new byte[1];
        }
    }
}
