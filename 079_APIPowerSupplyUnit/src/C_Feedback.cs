/*
 * Answers byte-array requests for the Power Supply Unit component by matching each request's
 * leading command prefix against the constants in DataCenter. Profile requests read or replace the
 * shared DataCenter._C_PSU profile object and exchange it as UTF-8 JSON. When that shared object
 * is missing or its profile is incomplete, a new C_PSU is built. Name requests return
 * DataCenter.sMKT_Name, and three other commands store request data as registry values. Requests
 * that produce no data, including unknown commands and swallowed failures, get a single zero byte
 * back.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Text;
using static API_Power_Supply_Unit.DataCenter;
using static CS_CommonAPI.C_Registry;

namespace API_Power_Supply_Unit
{
    static class C_Feedback
    {
        #region Field
        const UInt16 VID = 0x0DB0;

        static IntPtr device = IntPtr.Zero;
        static int Interval = 1000;
        static Profile _Profile = new Profile();

        enum AlertStatus : byte
        {
            //OVP
            OVP_12V = 0,
            OVP_5V = 1,
            OVP_3_3V = 2,
            //UVP
            UVP_12V = 3,
            UVP_5V = 4,
            UVP_3_3V = 5,
            //OCP
            OCP_12V = 6,
            OCP_5V = 7,
            OCP_3_3V = 8,
            OCP_12V1 = 9,
            OCP_12V2 = 10,
            OCP_12V3 = 11,
            OCP_12V4 = 12,
            //Other
            OPP = 13,
            OTP = 14,
            Fan = 15,
            AC = 16,
            //2X6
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

        #endregion
        /// <summary>
        /// Branches are tested in order and the first match wins. A CompareBytes result of 0 counts
        /// as a match over the first 2 bytes, or over 4 bytes for the name command. A branch either
        /// returns its own data early or falls through to the final one-byte reply.
        /// </summary>
        internal static byte[] DataResponse(byte[] RequestData)
        {
            if (C_API.CompareBytes(RequestData, CMD_IsConnected, 0, 2) == 0)
            {
                Log.LibLogWriter("Connected status: " + DataCenter.isConnected.ToString(), false);
                // Convert.ToByte turns the int flag into one byte, so 1 gives {1}. A value outside
                // 0 to 255 would throw OverflowException.
                return new byte[] { Convert.ToByte(DataCenter.isConnected) };
            }
            else if (C_API.CompareBytes(RequestData, CMD_GetProfileObj, 0, 2) == 0)
            {
                Log.CWLogWriter("Transmit profile obj.", false);

                // All four links must be non-null before serializing, so a partly built PSU object
                // is not sent.
                if (DataCenter._C_PSU != null && DataCenter._C_PSU._ProfileCWObj != null && DataCenter._C_PSU._ProfileCWObj.dic_profileData != null && DataCenter._C_PSU._ProfileCWObj.currentObj != null)
                {
                    string sObj = JsonClass.JavaScriptSerialize(DataCenter._C_PSU._ProfileCWObj);
                    Log.CWLogWriter("sObj: " + sObj, false);
                    return Encoding.UTF8.GetBytes(sObj);
                }
                else
                {
                    // The missing or incomplete shared object is replaced with a fresh C_PSU and
                    // checked once more. If it is still incomplete, control reaches the zero-byte
                    // reply.
                    DataCenter._C_PSU = new C_PSU();
                    Log.CWLogWriter("Init C_PSU class.", false);
                    if (DataCenter._C_PSU._ProfileCWObj != null && DataCenter._C_PSU._ProfileCWObj.dic_profileData != null && DataCenter._C_PSU._ProfileCWObj.currentObj != null)
                    {
                        string sObj = JsonClass.JavaScriptSerialize(DataCenter._C_PSU._ProfileCWObj);
                        Log.CWLogWriter("sObj: " + sObj, false);
                        return Encoding.UTF8.GetBytes(sObj);
                    }
                }
            }
            else if (C_API.CompareBytes(RequestData, CMD_SetProfile, 0, 2) == 0)
            {
                Log.CWLogWriter("Receive profile obj.", false);

                if (DataCenter._C_PSU != null && DataCenter._C_PSU._ProfileCWObj != null && DataCenter._C_PSU._ProfileCWObj.dic_profileData != null && DataCenter._C_PSU._ProfileCWObj.currentObj != null)
                {
                    // The payload is everything after the 2-byte command, read as UTF-8 JSON. For
                    // example, a 10-byte request gives an 8-byte payload copied from index 2.
                    byte[] bObj = new byte[RequestData.Length - 2];
                    Array.Copy(RequestData, 2, bObj, 0, bObj.Length);
                    string sObj = Encoding.UTF8.GetString(bObj);
                    Log.CWLogWriter("Profile obj: " + sObj, false);
                    // The received object replaces the shared profile before UpdateCWProfile runs,
                    // so that call sees the new values. The reply is then the one-byte default.
                    DataCenter._C_PSU._ProfileCWObj = JsonClass.JavaScriptDeserialize<Profile_CW_Obj>(sObj);
                    DataCenter._C_PSU.UpdateCWProfile();
                }
                else
                {
                    // On this path the received profile is not applied. A fresh C_PSU is built and
                    // its own profile is sent back instead, or the zero byte if that profile is
                    // incomplete.
                    DataCenter._C_PSU = new C_PSU();
                    Log.CWLogWriter("Init C_PSU class.", false);
                    if (DataCenter._C_PSU._ProfileCWObj != null && DataCenter._C_PSU._ProfileCWObj.dic_profileData != null && DataCenter._C_PSU._ProfileCWObj.currentObj != null)
                    {
                        string sObj = JsonClass.JavaScriptSerialize(DataCenter._C_PSU._ProfileCWObj);
                        Log.CWLogWriter("sObj: " + sObj, false);
                        return Encoding.UTF8.GetBytes(sObj);
                    }
                }
            }
            else if (C_API.CompareBytes(RequestData, CMD_MKT_Name, 0, 4) == 0)
            {
                Log.CWLogWriter("Recive get online list request.", false);
                if (DataCenter._C_PSU != null)
                {
                    if (string.IsNullOrEmpty(DataCenter.sMKT_Name))
                    {
                        // if mkt is null, continue to do checktitle name.
                        DataCenter._C_PSU.CheckTitleName();
                    }

                    // The reply is zero bytes long if the name is still empty after the lookup.
                    Log.LibLogWriter($"MKT Name(1) is {DataCenter.sMKT_Name}");
                    return Encoding.UTF8.GetBytes(DataCenter.sMKT_Name);
                }
                else
                {
                    Log.LibLogWriter($"Init C_PSU class");
                    // The name is read straight after construction, so the reply holds whatever
                    // the new C_PSU left in DataCenter.sMKT_Name.
                    DataCenter._C_PSU = new C_PSU();
                    Log.LibLogWriter($"MKT Name(2) is {DataCenter.sMKT_Name}");
                    return Encoding.UTF8.GetBytes(DataCenter.sMKT_Name);
                }
            }
            else if (C_API.CompareBytes(RequestData, CMD_SetWelcomeRegistry, 0, 2) == 0)
            {
                // Writes DWORD 1 under the component's registry path; no payload is read from the
                // request.
                SetKeyValue("Component\\Power Supply Unit", "IsWecome", 1, RegistryValueKind.DWord);
            }
            else if (C_API.CompareBytes(RequestData, CMD_SetZeroFanModeRegistry, 0, 2) == 0)
            {
                try
                {
                    // The value is the UTF-8 text after the command prefix, stored as a string.
                    // Any exception is swallowed, and the reply stays the zero byte.
                    byte[] bValue = new byte[RequestData.Length - CMD_SetZeroFanModeRegistry.Length];
                    Array.Copy(RequestData, CMD_SetZeroFanModeRegistry.Length, bValue, 0, bValue.Length);
                    SetKeyValue("Component\\Power Supply Unit", "ZeroFanMode", Encoding.UTF8.GetString(bValue), RegistryValueKind.String);
                }
                catch { }

            }
            else if (C_API.CompareBytes(RequestData, CMD_SetOCPAlertRegistry, 0, 2) == 0)
            {
                try
                {
                    // Same layout as the fan-mode command: the text after the prefix becomes the
                    // OCPAlertStatus string value.
                    byte[] bValue = new byte[RequestData.Length - CMD_SetOCPAlertRegistry.Length];
                    Array.Copy(RequestData, CMD_SetOCPAlertRegistry.Length, bValue, 0, bValue.Length);
                    SetKeyValue("Component\\Power Supply Unit", "OCPAlertStatus", Encoding.UTF8.GetString(bValue), RegistryValueKind.String);
                }
                catch
                { }

            }
            return new byte[1];
        }



    }
}
