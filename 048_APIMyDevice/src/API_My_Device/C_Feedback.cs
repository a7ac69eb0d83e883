/*
 * Answers a small request protocol in which the first two bytes of each request name a command and
 * any further bytes are a UTF-8 payload. DataResponse matches the command against the table below;
 * the command then either replies with device or country data, stores its payload in registry
 * values, or drives an error lockout. Most commands that only store data fall through to the
 * single-byte reply 0. The lockout commands share the static StError, iFirstTime and iReleaseTime
 * with two background threads that count down in one-minute steps. Five CMD_Error requests inside
 * a ten-minute window start a five-minute lockout, during which CMD_Error and CMD_CheckError
 * answer 1. All of this state is static, so every caller in the process shares one counter.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using ixleRex;
using System;
using System.Text;
using System.Threading;
using StringEncryptDecrypt = ALRODEX_Manager.StringEncryptDecrypt;

namespace API_My_Device
{
    public static class C_Feedback
    {
        /// <summary>
        /// Lockout state shared by DataResponse and both countdown threads: bFirstError is true
        /// while a ten-minute counting window is open, bReleaseTime is true during a lockout, and
        /// iErrorCount counts the CMD_Error requests in the current window.
        /// </summary>
        struct st_Error
        {
            /// <summary>
            /// Set by the first error of a window and cleared when TenMinCountDown ends, when the
            /// lockout starts, or on CMD_ErrorClear.
            /// </summary>
            public bool bFirstError;
            /// <summary>
            /// While true, CMD_Error answers 1 without counting, and CMD_CheckError answers 1.
            /// </summary>
            public bool bReleaseTime;
            /// <summary>
            /// Reaching 5 starts the lockout. It goes back to 0 when the window expires, when the
            /// lockout starts, or on CMD_ErrorClear.
            /// </summary>
            public int iErrorCount;
        }
        /// <summary>
        /// Each command is matched against bytes 0 and 1 of the request, so a request must carry
        /// its two-byte code first. Any payload starts at index 2.
        /// </summary>
        private static readonly byte[] CMD_Release          = new byte[] { 0xFF, 0xFF };
        private static readonly byte[] CMD_GetVGAData       = new byte[] { 0x00, 0x01 };
        private static readonly byte[] CMD_Get_MB_Info_Step1= new byte[] { 0x00, 0x02 };
        private static readonly byte[] CMD_GetTest          = new byte[] { 0x00, 0x03 };
        private static readonly byte[] CMD_InitCountry      = new byte[] { 0x00, 0x04 };
        private static readonly byte[] CMD_GetCountry       = new byte[] { 0x00, 0x05 };
        private static readonly byte[] CMD_RouterList       = new byte[] { 0x00, 0x06 };
        private static readonly byte[] CMD_RouterName       = new byte[] { 0x00, 0x07 };
        private static readonly byte[] CMD_UserLogin        = new byte[] { 0x00, 0x08 };
        private static readonly byte[] CMD_UserLogout       = new byte[] { 0x00, 0x09 };
        private static readonly byte[] CMD_Subscribe_Write  = new byte[] { 0x00, 0x0A }; 
        private static readonly byte[] CMD_Subscribe_Delete = new byte[] { 0x00, 0x0B };
        private static readonly byte[] CMD_Country_Write    = new byte[] { 0x00, 0x0C };
        private static readonly byte[] CMD_Country_Delete   = new byte[] { 0x00, 0x0D };
        private static readonly byte[] CMD_LCID_Write       = new byte[] { 0x00, 0x11 };
        /// <summary>
        /// These three are internal rather than private, so other code in this assembly can refer
        /// to the same codes.
        /// </summary>
        internal static readonly byte[] CMD_IPtime_Write    = new byte[] { 0x00, 0x12 };
        internal static readonly byte[] CMD_IP_Write        = new byte[] { 0x00, 0x13 };
        internal static readonly byte[] CMD_IPCountry_Write = new byte[] { 0x00, 0x14 };
        private static readonly byte[] CMD_GetVGASN         = new byte[] { 0x00, 0x15 };
        private static readonly byte[] CMD_WriteEShop       = new byte[] { 0x00, 0x16 };
        private static readonly byte[] CMD_DegreeChange     = new byte[] { 0x00, 0x1A };
        private static readonly byte[] CMD_WriteBirthday    = new byte[] { 0x00, 0x1B };
        private static readonly byte[] CMD_DeleteBirthday   = new byte[] { 0x00, 0x1C };
        private static readonly byte[] CMD_ScanSSDP         = new byte[] { 0x00, 0x20 };
        private static readonly byte[] CMD_WriteCN_On       = new byte[] { 0x00, 0x21 };
        private static readonly byte[] CMD_WriteCN_Off      = new byte[] { 0x00, 0x22 };
        private static readonly byte[] CMD_WriteUserbuy     = new byte[] { 0x00, 0x23 };
        private static readonly byte[] CMD_Error            = new byte[] { 0x00, 0x24 };
        private static readonly byte[] CMD_ErrorTime        = new byte[] { 0x00, 0x25 };
        private static readonly byte[] CMD_CheckError       = new byte[] { 0x00, 0x26 };
        private static readonly byte[] CMD_ErrorClear       = new byte[] { 0x00, 0x27 };
        /// <summary>
        /// The struct is held in a static field and changed field by field, so DataResponse and the
        /// countdown threads all update the one shared copy.
        /// </summary>
        private static st_Error StError = new st_Error();
        /// <summary>
        /// Runs TenMinCountDown. DataResponse keeps the reference so that the lockout and
        /// CMD_ErrorClear can abort the window early.
        /// </summary>
        private static Thread TenMin_CountDown = null;
        /// <summary>
        /// Runs ReleaseTime for the lockout. Nothing aborts it once it has started.
        /// </summary>
        private static Thread Timer_Release = null;
        /// <summary>
        /// Counts down the error window. The thread decrements before each sleep, so 11 gives ten
        /// one-minute sleeps: 11→10, sleep, …, 2→1, sleep, 1→0, done. That is about ten minutes.
        /// </summary>
        private static int iFirstTime = 11;
        /// <summary>
        /// Counts down the lockout, the same way as iFirstTime: 6→5, sleep, …, 1→0, which is five
        /// one-minute sleeps. CMD_ErrorTime reports the current value, so it reads 5 down to 1
        /// while the lockout lasts.
        /// </summary>
        private static int iReleaseTime = 6;

        /// <summary>
        /// Closes the error window when the countdown reaches 0. It then restores iFirstTime to 11
        /// for the next window and clears the count, so a later error opens a fresh window.
        /// </summary>
        private static void TenMinCountDown()
        {
            while (true)
            {
                if (iFirstTime > 0)
                {
                    iFirstTime--;
                    if (iFirstTime == 0)
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
                // The sleep comes after the decrement, so the first decrement happens at once and
                // the last one ends the loop without a further sleep.
                Thread.Sleep(60000);
            }
            // This reset runs only when the loop ends normally. If the thread is aborted, the code
            // that aborted it does its own reset.
            iFirstTime = 11;
            StError.iErrorCount = 0;
            StError.bFirstError = false;
        }
        /// <summary>
        /// Ends the lockout after about five minutes by clearing bReleaseTime. After that,
        /// CMD_Error counts normally again and CMD_CheckError answers 0.
        /// </summary>
        private static void ReleaseTime()
        {
            while (true)
            {
                if (iReleaseTime > 0)
                {
                    iReleaseTime--;
                    if(iReleaseTime == 0) { break; }
                }
                else
                {
                    break;
                }
                Thread.Sleep(60000);
            }

            // iReleaseTime is left at 0 here. The next lockout sets it back to 6 before starting a
            // new thread.
            StError.bReleaseTime = false;
        }
        /// <summary>
        /// Handles one request and returns its reply bytes. Each branch matches the command with a
        /// zero result from CompareBytes. Data commands return UTF-8 text, the lockout commands
        /// return 1 or 0 (or a 4-byte integer), and every other matched or unmatched request falls
        /// through to { 0 }.
        /// </summary>
        public static byte[] DataResponse(byte[] RequestData)
        {
            // An empty request has no command bytes to compare, so it gets the default reply at
            // once.
            if (RequestData.Length == 0)
            {
                return new byte[] { 0 };
            }
            else
            {
                // The release command does nothing and replies 0 before any other command is
                // checked.
                if (CS_CommonAPI.C_API.CompareBytes(RequestData, CMD_Release, 0, 2)==0)
                {
                    return new byte[] { 0 };
                }
            }
             // Reads the graphics device ID, records in the IsVGA registry value whether one was
             // found, and returns the ID as UTF-8 text.
             if(CS_CommonAPI.C_API.CompareBytes(RequestData, CMD_GetVGAData, 0, 2) == 0)
            {
                string DeviceID = string.Empty;
                // Chooses the native library built for the running architecture; both expose the
                // same call.
                if (DataCenter.isArm64)
                {
                    DeviceID = Define_Dll_ARM64.Get_VGA_DeviceID_SerialNumber();
                }
                else
                {
                    DeviceID = Define_Dll.Get_VGA_DeviceID_SerialNumber();
                }

                try
                {
                    // An empty result and the literal "UNKNOWN" both count as no device, so IsVGA
                    // becomes 0. Any other text sets IsVGA to 1.
                    if (!string.IsNullOrEmpty(DeviceID) && DeviceID != "UNKNOWN")
                    {
                        C_Registry.SetKeyValue(@"\Component\My Device", "IsVGA", 1, RegistryValueKind.DWord);
                    }
                    else
                    {
                        C_Registry.SetKeyValue(@"\Component\My Device", "IsVGA", 0, RegistryValueKind.DWord);
                    }
                }
                catch
                {

                }
                // The ID is returned even when the registry write failed, because the catch above
                // swallows that error.
                return Encoding.UTF8.GetBytes(DeviceID);
            }
            else if (CS_CommonAPI.C_API.CompareBytes(RequestData, CMD_Get_MB_Info_Step1, 0, 2)==0)
            {
                // Product name and board serial number joined by ';'. For example, "X" and "123"
                // reply with the bytes of "X;123".
                return Encoding.UTF8.GetBytes( DataCenter.sProductName + ";" + DataCenter.sMB_SerialNumber);
            }
            else if (CS_CommonAPI.C_API.CompareBytes(RequestData, CMD_GetTest, 0, 2) == 0)
            {
                // A fixed text reply with no dependence on device state.
                return Encoding.UTF8.GetBytes("SDFsdf123123456");
            }
            else if (CS_CommonAPI.C_API.CompareBytes(RequestData, CMD_InitCountry, 0, 2) == 0)
            {
                // Three possible replies: "NoInternet" when the connection check fails, "Ready"
                // when a country is already known, and otherwise the result of fetching countries,
                // sent as "True" or "False".
                if (C_WebPost.Check_Internet_Conn())
                {
                    if (string.IsNullOrEmpty(C_WebPost.Country))
                    {
                        bool result = C_WebPost.Get_Countries();
                        // bool.ToString gives "True" or "False", so the caller receives one of
                        // those two words.
                        return Encoding.UTF8.GetBytes(result.ToString());
                    }
                    else
                    {
                        return Encoding.UTF8.GetBytes("Ready");
                    }
                }
                else
                {
                    return Encoding.UTF8.GetBytes("NoInternet");
                }
            }
            else if (CS_CommonAPI.C_API.CompareBytes(RequestData, CMD_GetCountry, 0, 2) == 0)
            {
                // Returns whatever country text C_WebPost holds at the moment; it is not fetched
                // here.
                return Encoding.UTF8.GetBytes(C_WebPost.Country);
            }
            else if (CS_CommonAPI.C_API.CompareBytes(RequestData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
            {
                // The version text after the 8 command bytes is not used; the { 0 } reply at the end is sent.
            }
            else if (CS_CommonAPI.C_API.CompareBytes(RequestData, CMD_RouterList, 0, 2) == 0)
            {
                // Payload extraction used by the storing commands: everything after the two
                // command bytes is copied out and decoded as UTF-8. For example, { 0x00, 0x06,
                // 0x61, 0x62 } stores "ab".
                byte[] BDay = new byte[RequestData.Length - 2];
                Array.Copy(RequestData, 2, BDay, 0, BDay.Length);
                string rtlistValue = Encoding.UTF8.GetString(BDay);
                // This write goes through the 32-bit registry view with a full HKLM path. Because
                // RegistryWriteValue swallows its own errors, a failed write still gets the reply
                // 0.
                JalroTo.C_Registry.RegistryWriteValue(RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\PELRAVEL Center\Component\My Device\", "device_list", rtlistValue, RegistryView.Registry32);
            }
            else if (CS_CommonAPI.C_API.CompareBytes(RequestData, CMD_RouterName, 0, 2) == 0)
            {
                byte[] BDay = new byte[RequestData.Length - 2];
                Array.Copy(RequestData, 2, BDay, 0, BDay.Length);
                string iprouterName = Encoding.UTF8.GetString(BDay);
                // The payload text is stored as a string value under the SDK component key, not
                // under My Device.
                C_Registry.SetKeyValue(@"Component\SDK", "IsSupport_Router", iprouterName, RegistryValueKind.String);
            }
            else if (CS_CommonAPI.C_API.CompareBytes(RequestData, CMD_UserLogin, 0, 2) == 0)
            {
                byte[] BDay = new byte[RequestData.Length - 2];
                Array.Copy(RequestData, 2, BDay, 0, BDay.Length);
                // The payload is encrypted with the fixed key text before it is stored, so the
                // token value never holds the plain payload.
                string encode_value = StringEncryptDecrypt.Encrypt(Encoding.UTF8.GetString(BDay), "MSIMFswDQYJKoZIhvcNAQEBBQADSgAwRwJAfeQ9mVCT548WSCVfwsMTcD+G4/s+ARR96otM8DGvxRfKpnxlIXTR0+8UNCRQDlOEXOmTTi11GkujTEewpI0/0QIDAQAB");
                C_Registry.SetKeyValue(@"Component\My Device", "token", encode_value, RegistryValueKind.String);
            }
            else if (CS_CommonAPI.C_API.CompareBytes(RequestData, CMD_UserLogout, 0, 2) == 0)
            {
                // Logout blanks the token but keeps the value itself; only the subscribe, Country
                // and Birthday commands delete values.
                C_Registry.SetKeyValue(@"Component\My Device", "token", "", RegistryValueKind.String);
            }
            else if (CS_CommonAPI.C_API.CompareBytes(RequestData, CMD_Subscribe_Write, 0, 2) == 0)
            {
                byte[] BDay = new byte[RequestData.Length - 2];
                Array.Copy(RequestData, 2, BDay, 0, BDay.Length);
                // Only the exact text "1" stores 1. Any other payload, including an empty one,
                // stores 0.
                if (Encoding.UTF8.GetString(BDay) == "1")
                {
                    C_Registry.SetKeyValue(@"Component\My Device", "subscribe", 1, RegistryValueKind.DWord);
                }
                else
                {
                    C_Registry.SetKeyValue(@"Component\My Device", "subscribe", 0, RegistryValueKind.DWord);
                }
            }
            else if (CS_CommonAPI.C_API.CompareBytes(RequestData, CMD_Subscribe_Delete, 0, 2) == 0)
            {
                // Removes the value, leaving the My Device key in place.
                C_Registry.DeleteKey(@"Component\My Device", "subscribe");
            }
            else if (CS_CommonAPI.C_API.CompareBytes(RequestData, CMD_Country_Write, 0, 2) == 0)
            {
                byte[] BDay = new byte[RequestData.Length - 2];
                Array.Copy(RequestData, 2, BDay, 0, BDay.Length);
                // Same rule as the subscribe flag: the text "1" stores DWORD 1, and anything else
                // stores 0.
                if (Encoding.UTF8.GetString(BDay) == "1")
                {
                    C_Registry.SetKeyValue(@"Component\My Device", "Country", 1, RegistryValueKind.DWord);
                }
                else
                {
                    C_Registry.SetKeyValue(@"Component\My Device", "Country", 0, RegistryValueKind.DWord);
                }
            }
            else if (CS_CommonAPI.C_API.CompareBytes(RequestData, CMD_Country_Delete, 0, 2) == 0)
            {
                C_Registry.DeleteKey(@"Component\My Device", "Country");
            }
            else if (CS_CommonAPI.C_API.CompareBytes(RequestData, CMD_LCID_Write, 0, 2) == 0)
            {
                byte[] BDay = new byte[RequestData.Length - 2];
                Array.Copy(RequestData, 2, BDay, 0, BDay.Length);
                // The text is stored as it arrives, with no parsing, so an empty payload writes an
                // empty string.
                string result = Encoding.UTF8.GetString(BDay);
                C_Registry.SetKeyValue(@"Component\My Device", "LCID", result, RegistryValueKind.String);
            }
            else if (CS_CommonAPI.C_API.CompareBytes(RequestData, CMD_IPtime_Write, 0, 2) == 0)
            {
                byte[] BDay = new byte[RequestData.Length - 2];
                Array.Copy(RequestData, 2, BDay, 0, BDay.Length);
                string result = Encoding.UTF8.GetString(BDay);
                C_Registry.SetKeyValue(@"Component\My Device", "Time", result, RegistryValueKind.String);
            }
            else if (CS_CommonAPI.C_API.CompareBytes(RequestData, CMD_IP_Write, 0, 2) == 0)
            {
                byte[] BDay = new byte[RequestData.Length - 2];
                Array.Copy(RequestData, 2, BDay, 0, BDay.Length);
                string result = Encoding.UTF8.GetString(BDay);
                C_Registry.SetKeyValue(@"Component\My Device", "IP", result, RegistryValueKind.String);
            }
            else if (CS_CommonAPI.C_API.CompareBytes(RequestData, CMD_IPCountry_Write, 0, 2) == 0)
            {
                byte[] BDay = new byte[RequestData.Length - 2];
                Array.Copy(RequestData, 2, BDay, 0, BDay.Length);
                string result = Encoding.UTF8.GetString(BDay);
                C_Registry.SetKeyValue(@"Component\My Device", "IPCountry", result, RegistryValueKind.String);
            }
            else if (CS_CommonAPI.C_API.CompareBytes(RequestData, CMD_GetVGASN, 0, 2) == 0)
            {
                // Replies with the serial number already held in DataCenter; nothing is read from
                // the device here.
                return Encoding.UTF8.GetBytes(DataCenter.VGA_SN);
            }
            else if (CS_CommonAPI.C_API.CompareBytes(RequestData, CMD_WriteEShop, 0, 2) == 0)
            {
                // The eShop value is the raw payload text, stored in the same way as the LCID,
                // Time and IP values above.
                byte[] CIDData = new byte[RequestData.Length - 2];
                Array.Copy(RequestData, 2, CIDData, 0, CIDData.Length);
                string result = Encoding.UTF8.GetString(CIDData);
                C_Registry.SetKeyValue(@"Component\My Device", "eShop", result, RegistryValueKind.String);
            }
            else if (CS_CommonAPI.C_API.CompareBytes(RequestData, CMD_DegreeChange, 0, 2) == 0)
            {
                try
                {
                    // The payload must be decimal text such as "25", which stores DWORD 25. Empty
                    // or non-numeric text makes Convert.ToInt32 throw; the catch then drops the
                    // request and nothing is written.
                    byte[] SN_Degree = new byte[RequestData.Length - 2];
                    Array.Copy(RequestData, 2, SN_Degree, 0, SN_Degree.Length);
                    int Set_Degree = Convert.ToInt32(Encoding.UTF8.GetString(SN_Degree));
                    C_Registry.SetKeyValue(@"Component\My Device", "Degree", Set_Degree, RegistryValueKind.DWord);
                }
                catch { }
            }
            else if (CS_CommonAPI.C_API.CompareBytes(RequestData, CMD_WriteBirthday, 0, 2) == 0)
            {
                // A failed copy or registry write is swallowed, so the caller gets 0 whether or
                // not the value was stored.
                try
                {
                    byte[] BDay = new byte[RequestData.Length - 2];
                    Array.Copy(RequestData, 2, BDay, 0, BDay.Length);
                    string result = Encoding.UTF8.GetString(BDay);
                    C_Registry.SetKeyValue(@"Component\My Device", "Birthday", result, RegistryValueKind.String);
                }
                catch { }
            }
            else if (CS_CommonAPI.C_API.CompareBytes(RequestData, CMD_DeleteBirthday, 0, 2) == 0)
            {
                C_Registry.DeleteKey(@"Component\My Device", "Birthday");
            }
            else if (CS_CommonAPI.C_API.CompareBytes(RequestData, CMD_ScanSSDP, 0, 2) == 0)
            {
                // Passes the fixed root path to the scan, which runs inside this call, so the
                // reply waits until it returns.
                GalreLio.ScanSSDP(@"SOFTWARE\PELRAVEL\PELRAVEL Center");
            }
            else if (CS_CommonAPI.C_API.CompareBytes(RequestData, CMD_WriteCN_On, 0, 2) == 0)
            {
                // CN on and CN off differ only in the DWORD they store in UrlChange, 1 here and 0
                // in the next branch.
                C_Registry.SetKeyValue(@"Component\My Device", "UrlChange",1, RegistryValueKind.DWord);
            }
            else if (CS_CommonAPI.C_API.CompareBytes(RequestData, CMD_WriteCN_Off, 0, 2) == 0)
            {
                C_Registry.SetKeyValue(@"Component\My Device", "UrlChange", 0, RegistryValueKind.DWord);
            }
            else if (CS_CommonAPI.C_API.CompareBytes(RequestData, CMD_WriteUserbuy, 0, 2) == 0)
            {
                // The payload text goes into Userbuy. Errors are swallowed as in the birthday
                // branch.
                try
                {
                    byte[] Location = new byte[RequestData.Length - 2];
                    Array.Copy(RequestData, 2, Location, 0, Location.Length);
                    string result = Encoding.UTF8.GetString(Location);
                    C_Registry.SetKeyValue(@"Component\My Device", "Userbuy", result, RegistryValueKind.String);
                }
                catch { }
            }
            else if (CS_CommonAPI.C_API.CompareBytes(RequestData, CMD_Error, 0, 2) == 0)
            {
                // Lockout counter. Worked example: error 1 opens the window (count 1) and replies
                // 0; errors 2–4 raise the count to 4 and reply 0; error 5 reaches 5, starts the
                // lockout and replies 1. If the ten minutes run out first, the count goes back to
                // 0.
                if (StError.bFirstError)
                {
                    StError.iErrorCount++;
                    if (StError.iErrorCount >= 5)
                    {
                        iReleaseTime = 6;
                        iFirstTime = 11;
                        StError.iErrorCount = 0;
                        StError.bReleaseTime = true;
                        StError.bFirstError = false;
                        // The release thread starts only after bReleaseTime is set, so any
                        // CMD_CheckError request from here on answers 1.
                        Timer_Release = new Thread(ReleaseTime);
                        Timer_Release.Start();
                        // Ends the window early so that its end-of-countdown reset cannot run
                        // during the lockout; the fields it would reset were already set just
                        // above.
                        TenMin_CountDown.Abort();
                        return new byte[] { 1 };
                    }
                }
                else
                {
                    // No window is open. Outside a lockout this error opens a new window and
                    // counts as error 1. During a lockout it is not counted and the reply is 1.
                    if (!StError.bReleaseTime)
                    {
                        StError.bFirstError = true;
                        StError.iErrorCount++;
                        TenMin_CountDown = new Thread(TenMinCountDown);
                        TenMin_CountDown.Start();
                    }
                    else
                    {
                        return new byte[] { 1 };
                    }
                }
                // An error that neither starts nor meets a lockout replies 0.
                return new byte[] { 0 };
            }
            else if (CS_CommonAPI.C_API.CompareBytes(RequestData, CMD_ErrorTime, 0, 2) == 0)
            {
                // Sends the lockout minutes as the 4 bytes of an int in BitConverter's byte order.
                // On a little-endian machine, 3 becomes { 3, 0, 0, 0 }. Outside a lockout the
                // value is 6 or 0, depending on whether a lockout has run.
                return BitConverter.GetBytes(iReleaseTime);
            }
            else if (CS_CommonAPI.C_API.CompareBytes(RequestData, CMD_CheckError, 0, 2) == 0)
            {
                // Reports the lockout state without changing it.
                if (StError.bReleaseTime)
                {
                    return new byte[] { 1 };
                }
                else
                {
                    return new byte[] { 0 };
                }
            }
            else if (CS_CommonAPI.C_API.CompareBytes(RequestData, CMD_ErrorClear, 0, 2) == 0)
            {
                // Puts every counter back to its start value and closes both flags. Timer_Release
                // is not stopped: if a lockout thread is running, it keeps lowering iReleaseTime
                // from 6 and clears bReleaseTime again when it reaches 0.
                iReleaseTime = 6;
                iFirstTime = 11;
                StError.iErrorCount = 0;
                StError.bReleaseTime = false;
                StError.bFirstError = false;
                // Null only before the first error in this process has started a window.
                if (TenMin_CountDown != null)
                {
                    TenMin_CountDown.Abort();
                }
            }
            // Default reply for the storing commands, the version command and any unknown command.
            return new byte[] { 0 };
        }
    }
}
