/*
 * Decodes byte-array requests and answers each one with a byte-array reply, acting on the device
 * object, helpers and settings held in DataCenter and on registry values. DataResponse tests the
 * request against a chain of command patterns in order and runs only the first match. Some
 * patterns must equal the whole request; others match only a leading prefix, and the bytes after
 * it carry a UTF-8 payload split on ';' or ','. A reply is a UTF-8 string, a single status byte (1
 * for success, 2 for failure), or one zero byte for commands that only act. State flows between
 * requests through DataCenter fields such as iSDirection and through registry values written here
 * and read back later; parse errors in branches without their own try/catch propagate to the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CS_CommonAPI;
using System.Threading;
using System.IO;
using Microsoft.Win32;

namespace API_Coreliquid
{
    /// <summary>
    /// Static class; the command arrays below are only read here, and mutable state lives in
    /// DataCenter and the registry.
    /// </summary>
    static class C_Feedback
    {
        /// <summary>
        /// Six-byte command prefixes that are matched against the first six bytes of a request; the
        /// rest of the request is the payload.
        /// </summary>
        private static byte[] CMD_Setkey_Coreliquid_Fan_Reg = new byte[] { 0x05, 0x03, 0x02, 0x00, 0x00, 0x01 };
        private static byte[] CMD_SetIntkey_Coreliquid_Fan_Reg = new byte[] { 0x05, 0x03, 0x02, 0x00, 0x00, 0x02 };
        private static byte[] CMD_Setkey_Coreliquid_LCD_Reg = new byte[] { 0x05, 0x03, 0x02, 0x00, 0x00, 0x03 };
        private static byte[] CMD_SetIntkey_Coreliquid_LCD_Reg = new byte[] { 0x05, 0x03, 0x02, 0x00, 0x00, 0x04 };
        private static byte[] CMD_Setkey_Coreliquid_Setting = new byte[] { 0x05, 0x03, 0x02, 0x01, 0x00, 0x01 };

        /// <summary>
        /// Eight-byte command matched against the whole request; being internal, it is reachable
        /// from other classes in the assembly.
        /// </summary>
        internal static byte[] CMD_DeviceStatus = new byte[8] { 0x02, 0x06, 0x08, 0x02, 0x01, 0x00, 0x00, 0x01 };
        internal static byte[] CMD_DeviceUpdated = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x08, 0x00, 0x00, 0x01 };
        /// <summary>
        /// API Function
        /// </summary>
        #region API Function
        internal static byte[] DataResponse(byte[] RequestData)
        {
            // Stays null in branches that only perform an action; the final return turns null into
            // a single zero byte.
            byte[] resp = null;
            // An empty request skips every branch and gets the one-zero-byte reply.
            if (RequestData.Length > 0)
            {
                // A CompareBytes result of 0 is treated as a match. The chain is tested top to
                // bottom, so a request that fits two patterns is handled by the earlier one.
                if (C_API.CompareBytes(RequestData, CMD_DeviceStatus) == 0)
                {
                    // The device status list is serialized to JSON and sent back as UTF-8 text
                    // instead of a status byte.
                    string status = EX_JSON.JSONSerializer<List<StructData_DeviceStatus>>(DataCenter.ArrDeviceStatus);
                    return Encoding.UTF8.GetBytes(status);
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_IsConnected) == 0)
                {
                    // Connection queries answer 1 when the flag is set and 2 otherwise; other
                    // branches use the same 1/2 convention.
                    return resp = new byte[] { (DataCenter._Coreliquid.init ? byte.Parse("1") : byte.Parse("2")) };
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_IsSConnected) == 0)
                {
                    return resp = new byte[] { (DataCenter._Coreliquid.Sinit ? byte.Parse("1") : byte.Parse("2")) };
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_IsDConnected) == 0)
                {
                    return resp = new byte[] { (DataCenter._Coreliquid.Dinit ? byte.Parse("1") : byte.Parse("2")) };
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_GetMonitor) == 0)
                {
                    // The monitor text from the device object is returned as UTF-8 bytes.
                    return resp = Encoding.UTF8.GetBytes((DataCenter._Coreliquid.GetMonitor()));
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetBalance) == 0) { DataCenter._Coreliquid.SetFanControl(1); }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetSilent) == 0) { DataCenter._Coreliquid.SetFanControl(0); }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetGameMode) == 0) { DataCenter._Coreliquid.SetFanControl(2); }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetSmartMode) == 0) { DataCenter._Coreliquid.SetFanControl(5); }//setSmartMode
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetCustomize, 0, 2) == 0) { DataCenter._Coreliquid.SetFanControl(3); }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_GetSWeather) == 0)
                {
                    // Only logs which variant is active; the restart below runs even when neither
                    // flag is set.
                    if (DataCenter._Coreliquid.Sinit) DataCenter.Print("S360 start weather");
                    else if (DataCenter._Coreliquid.Dinit) DataCenter.Print("D360 start weather");
                    // Closes the RGB helper, waits 100 ms, then starts it again; no reply byte is
                    // set, so the caller gets one zero byte.
                    DataCenter.smartRGB.Close(); Thread.Sleep(100); DataCenter.smartRGB.Start();
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_KillFPS) == 0)
                {
                    // Release is called only when CheckDetectFPS reports the FPS detector as
                    // active.
                    if (DetectFPS.CheckDetectFPS()) DetectFPS.Release();
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_GetModelSeries) == 0)
                {
                    // A model series of -1 gets an empty array, which a caller can tell apart from
                    // the one-zero-byte default reply.
                    if (DataCenter._Coreliquid.ModelSeries == -1)
                        return new byte[0];
                    // Convert.ToByte throws OverflowException for a value outside 0–255, and
                    // nothing here catches it.
                    resp = new byte[] { Convert.ToByte(DataCenter._Coreliquid.ModelSeries) };
                    return resp;
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_IsShowVGA) == 0)
                {
                    // Reports whether DataCenter.SupportVGA is set, using the 1/2 status byte.
                    return resp = new byte[] { (DataCenter.SupportVGA ? byte.Parse("1") : byte.Parse("2")) };
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_GetFWVer) == 0)
                {
                    // BitConverter writes the firmware value in the machine's byte order; the
                    // reply length depends on the declared type of FwVersion_Current.
                    return resp = BitConverter.GetBytes(DataCenter._Coreliquid.device_S360.FwVersion_Current);
                }
                else if (C_API.CompareBytes(RequestData, CMD_Setkey_Coreliquid_Fan_Reg, 0, 6) == 0)
                {
                    // The payload begins after the six-byte prefix. When bytes 6 and 7 are both
                    // zero they are skipped as well, so the payload starts at byte 8. A request
                    // shorter than 8 bytes throws when bytes 6 and 7 are indexed.
                    byte[] temp = new byte[1];
                    if (RequestData[6] == 0 && RequestData[7] == 0)
                    {
                        // Example: 6 prefix bytes, 0x00, 0x00, then "Name,Val" (8 bytes) is 16
                        // bytes in total, so temp gets 16 - 8 = 8 bytes.
                        temp = new byte[RequestData.Length - 8];
                        Array.Copy(RequestData, 8, temp, 0, temp.Length);
                    }
                    else
                    {
                        temp = new byte[RequestData.Length - 6];
                        Array.Copy(RequestData, 6, temp, 0, temp.Length);
                    }

                    // The payload must have the form "valueName,value". With no comma, ss[1] does
                    // not exist and an IndexOutOfRangeException is thrown; extra commas are
                    // ignored beyond the second field.
                    string str = Encoding.UTF8.GetString(temp);
                    string[] ss = str.Split(',');
                    // Stores the value as a string under the Fan subkey, named by the first field.
                    C_Registry.SetKeyValue(@"Component\Coreliquid\Fan", ss[0], ss[1], RegistryValueKind.String);
                }
                else if (C_API.CompareBytes(RequestData, CMD_SetIntkey_Coreliquid_Fan_Reg, 0, 6) == 0)
                {
                    // Same payload layout as the Fan string branch: skip 8 bytes when bytes 6 and
                    // 7 are zero, otherwise 6.
                    byte[] temp = new byte[1];
                    if (RequestData[6] == 0 && RequestData[7] == 0)
                    {
                        temp = new byte[RequestData.Length - 8];
                        Array.Copy(RequestData, 8, temp, 0, temp.Length);
                    }
                    else
                    {
                        temp = new byte[RequestData.Length - 6];
                        Array.Copy(RequestData, 6, temp, 0, temp.Length);
                    }

                    string str = Encoding.UTF8.GetString(temp);
                    string[] ss = str.Split(',');
                    // The value is parsed with Convert.ToUInt16 before it is stored as a DWord.
                    // For example, "Name,300" stores 300, while a value above 65535 or a
                    // non-number throws.
                    C_Registry.SetKeyValue(@"Component\Coreliquid\Fan", ss[0], (ushort)Convert.ToUInt16(ss[1]), RegistryValueKind.DWord);
                }
                else if (C_API.CompareBytes(RequestData, CMD_Setkey_Coreliquid_LCD_Reg, 0, 6) == 0)
                {
                    // Same layout as the Fan branches, but the value is written under the LCD
                    // subkey.
                    byte[] temp = new byte[1];
                    if (RequestData[6] == 0 && RequestData[7] == 0)
                    {
                        temp = new byte[RequestData.Length - 8];
                        Array.Copy(RequestData, 8, temp, 0, temp.Length);
                    }
                    else
                    {
                        temp = new byte[RequestData.Length - 6];
                        Array.Copy(RequestData, 6, temp, 0, temp.Length);
                    }

                    string str = Encoding.UTF8.GetString(temp);
                    string[] ss = str.Split(',');
                    // Stores the second field as a string value named by the first field.
                    C_Registry.SetKeyValue(@"Component\Coreliquid\LCD", ss[0], ss[1], RegistryValueKind.String);
                }
                else if (C_API.CompareBytes(RequestData, CMD_SetIntkey_Coreliquid_LCD_Reg, 0, 6) == 0)
                {
                    // Same payload layout again, with the value written as a DWord under the LCD
                    // subkey.
                    byte[] temp = new byte[1];
                    if (RequestData[6] == 0 && RequestData[7] == 0)
                    {
                        temp = new byte[RequestData.Length - 8];
                        Array.Copy(RequestData, 8, temp, 0, temp.Length);
                    }
                    else
                    {
                        temp = new byte[RequestData.Length - 6];
                        Array.Copy(RequestData, 6, temp, 0, temp.Length);
                    }

                    string str = Encoding.UTF8.GetString(temp);
                    string[] ss = str.Split(',');
                    C_Registry.SetKeyValue(@"Component\Coreliquid\LCD", ss[0], ss[1], RegistryValueKind.DWord);
                }
                else if (C_API.CompareBytes(RequestData, CMD_Setkey_Coreliquid_Setting, 0, 6) == 0)
                {
                    // For this command the payload always starts at byte 6, and the whole
                    // remaining text is stored without splitting.
                    string str = Encoding.UTF8.GetString(RequestData, 6, RequestData.Length - 6);
                    // The value name is the current user's SID, so each user keeps a separate
                    // settings string under the Data subkey.
                    C_Registry.SetKeyValue(@"Component\Coreliquid\Data", DataCenter.PlatformInfo.CurUserSID, str, RegistryValueKind.String);
                    // Update the live control handler
                    try
                    {
                        // Runs after the registry write, so the new settings are already stored
                        // when the live fan control handler is refreshed.
                        if (DataCenter._Coreliquid != null)
                            DataCenter._Coreliquid.UpdateUserFanControl();
                    }
                    catch (Exception ex)
                    {
                        // A failure is logged and swallowed, so the caller still gets the default
                        // one-zero-byte reply.
                        EX_Log.Print($"UpdateUserFanControl error : {ex.Message}");
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetShowHWMonitor, 0, 2) == 0)
                {
                    // The payload is a ';'-separated list of "1"/"0" flags starting at byte 2,
                    // just after the two-byte prefix.
                    string str = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2);
                    string[] ssSelectItem = str.Split(';');
                    // Eight fields are needed because index 7 is read. Flags 5 and 7 are combined
                    // into slot 5: for "0;0;0;0;0;0;1;1", slot 5 is true through field 7 and slot
                    // 6 is true.
                    bool[] bSelectItem = new bool[7]
                    {
                    ssSelectItem[0] == "1", ssSelectItem[1] == "1",ssSelectItem[2] == "1",ssSelectItem[3] == "1",
                    ssSelectItem[4] == "1",ssSelectItem[5] == "1" || ssSelectItem[7] =="1", ssSelectItem[6] == "1"
                    };
                    // The reply reports whether ShowHWMonitor succeeded, as 1 or 2.
                    resp = new byte[1] { (DataCenter._Coreliquid.ShowHWMonitor(bSelectItem) ? byte.Parse("1") : byte.Parse("2")) };
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetShowSHWMonitor, 0, 2) == 0)
                {
                    string str = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2);
                    string[] ssSelectItem = str.Split(';');
                    // At least 16 fields are required: 15 item flags plus a taskbar field. Shorter
                    // payloads get status 2 and change nothing.
                    if (ssSelectItem.Length > 15)
                    {
                        bool[] bSelectItem = new bool[15];
                        for (int i = 0; i < 15; i++) bSelectItem[i] = ssSelectItem[i] == "1";
                        // The taskbar field is remapped as 1→3, 2→1, 3→2 and 4→4; any other value
                        // keeps the default of 3.
                        int iSTaskbar = 3;
                        try
                        {
                            switch (ssSelectItem[15])
                            {
                                case "1": iSTaskbar = 3; break;
                                case "2": iSTaskbar = 1; break;
                                case "3": iSTaskbar = 2; break;
                                case "4": iSTaskbar = 4; break;
                            }
                        }
                        catch { }
                        resp = new byte[1] { (DataCenter._Coreliquid.ShowSHWMonitor(bSelectItem, iSTaskbar) ? byte.Parse("1") : byte.Parse("2")) };

                        // The FPS detector is switched only while one of the two init flags is
                        // set, and flag 9 decides the direction.
                        if (DataCenter._Coreliquid.Sinit || DataCenter._Coreliquid.Dinit)
                        {
                            if (bSelectItem[9])
                            {
                                // When flag 9 is on and Initialization returns 1, the detector is
                                // resumed and marked active through bInit.
                                if (DetectFPS.Initialization() == 1)
                                {
                                    DetectFPS.Resume();
                                    DetectFPS.bInit = true;
                                }
                            }
                            else
                            {
                                // When flag 9 is off, the detector is paused only if
                                // CheckDetectFPS reports it running, and bInit is cleared.
                                if (DetectFPS.CheckDetectFPS())
                                {
                                    DetectFPS.Pass();
                                    DetectFPS.bInit = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Status 2 is the reply to a malformed payload with too few fields.
                        resp = new byte[1] { 2 };
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetOLEDClock, 0, 2) == 0)
                {
                    // The payload is "year;month;day;hour;minute". Each part is parsed without a
                    // guard, so a bad number throws out of the method.
                    string str = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2);
                    string[] ss = str.Split(';');
                    // Only the last two digits of the year are kept. For example, "2025" becomes
                    // 25, and the DateTime below is built with year 25.
                    byte iYear = (byte)(Convert.ToInt32(ss[0]) % 100);
                    byte iMon = Convert.ToByte(ss[1]);
                    byte iDay = Convert.ToByte(ss[2]);
                    byte iHour = Convert.ToByte(ss[3]);
                    byte iMin = Convert.ToByte(ss[4]);
                    // Clears .NET's cached time-zone data before the DateTime is built and passed
                    // to the device.
                    TimeZoneInfo.ClearCachedData();
                    // The DateTime constructor throws ArgumentOutOfRangeException for an
                    // impossible date, such as month 13.
                    DateTime t = new DateTime(iYear, iMon, iDay, iHour, iMin, 0);
                    resp = new byte[1] { (DataCenter._Coreliquid.SetTimer(t) ? byte.Parse("1") : byte.Parse("2")) };
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetOLEDBrightnessDirection, 0, 2) == 0)
                {
                    string str = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2);
                    string[] ss = str.Split(';');
                    // The defaults are brightness 100 and direction 0. If ss[0] parses but ss[1]
                    // does not, the parsed brightness is kept with direction 0, because the
                    // assignments run in order inside one try.
                    byte iBrightness = 100;
                    byte iDirection = 0;
                    try { iBrightness = Convert.ToByte(ss[0]); iDirection = Convert.ToByte(ss[1]); }
                    catch { }

                    resp = new byte[1] { (DataCenter._Coreliquid.Set_OLED_BrightnessAndDirection(iBrightness, iDirection) ? byte.Parse("1") : byte.Parse("2")) };
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetOLEDSBrightness, 0, 2) == 0)
                {
                    string str = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2);
                    string[] ss = str.Split(';');
                    // Brightness falls back to 10 when the first field is missing or is not a
                    // byte.
                    byte iBrightness = 10;
                    try { iBrightness = Convert.ToByte(ss[0]); }
                    catch { }
                    resp = new byte[1] { (DataCenter._Coreliquid.Set_OLED_SBrightness(iBrightness) ? byte.Parse("1") : byte.Parse("2")) };
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetOLEDSDirection, 0, 2) == 0)
                {
                    string str = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2);
                    string[] ss = str.Split(';');
                    // Reset to 0 first, so an unparsable or unlisted value leaves the rotation at
                    // 0. The value is shared through DataCenter and read later by the weather
                    // branches.
                    DataCenter.iSDirection = 0;
                    try
                    {
                        switch (Convert.ToByte((ss[0])))
                        {
                            // Maps codes 1, 2 and 3 to 90, 180 and 270 degrees.
                            case 1: DataCenter.iSDirection = 90; break;
                            case 2: DataCenter.iSDirection = 180; break;
                            case 3: DataCenter.iSDirection = 270; break;
                            case 0: DataCenter.iSDirection = 0; break;
                        }
                    }
                    catch { }

                    // The reply comes only from the rotation call; the redraw steps below run
                    // afterwards and their results are ignored.
                    resp = new byte[1] { (DataCenter._Coreliquid.Set_OLED_SDirection(DataCenter.iSDirection) ? byte.Parse("1") : byte.Parse("2")) };
                    // Redraws whatever page the registry records as current, so the content
                    // follows the new rotation. An unlisted or empty page value redraws nothing.
                    string sState = C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "CurrentLCDPage");
                    switch (sState)
                    {
                        case "GifImg":
                            int iTmp = 1;
                            // Model series 7 and above use image index 0 instead of 1.
                            if (DataCenter._Coreliquid.ModelSeries >= 7)
                                iTmp = 0;
                            DataCenter._Coreliquid.Set_OLED_ShowSDefImg(iTmp);
                            break;
                        case "Banner":
                            // Lines and speed come from the registry. Lines default to 1 when the
                            // value is empty or not a number.
                            int iBannerLine = 1;
                            sState = C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "CurrentBannerFontLines");
                            try { if (!string.IsNullOrEmpty(sState)) iBannerLine = Convert.ToInt32(sState); } catch { }

                            // Speed "1" maps to effect 4 and "2" to 7, and any other non-empty
                            // value maps to 1. An empty value keeps the default of 7.
                            int iEffect = 7;
                            sState = C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "CurrentBannerFontSpeed");
                            try
                            {
                                if (!string.IsNullOrEmpty(sState))
                                {
                                    switch (sState)
                                    {
                                        case "1": iEffect = 4; break;
                                        case "2": iEffect = 7; break;
                                        default: iEffect = 1; break;
                                    }
                                }
                            }
                            catch { }

                            // Style 4 is used, or 1 for model series 7 and above. The banner text
                            // passed is the fixed string "A".
                            int Style = 4;
                            if (DataCenter._Coreliquid.ModelSeries >= 7)
                                Style = 1;
                            DataCenter._Coreliquid.Set_SOLED_UploadBanner(Style, iBannerLine, iEffect, "A");
                            break;
                        case "Weather":
                            sState = C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", "WeatherSwitch");
                            // Case-insensitive, so "False" also counts. The placeholder image is
                            // uploaded only when weather is turned off and the file exists.
                            if (!string.IsNullOrEmpty(sState) && sState.ToLowerInvariant() == "false")
                            {
                                string sPath = "";
                                // 90 and 270 degrees choose the horizontal image; 0, 180 or any
                                // other value choose the vertical one.
                                switch (DataCenter.iSDirection)
                                {
                                    case 90:
                                    case 270:
                                        sPath = Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Weather\S_live weather_disable_h.png";
                                        break;
                                    default:
                                        sPath = Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Weather\S_live weather_disable_v.png";
                                        break;
                                }
                                if (File.Exists(sPath)) DataCenter._Coreliquid.Set_SOLED_UploadGIF(sPath, "Image");
                            }
                            break;
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetShowDefImg, 0, 2) == 0)
                {
                    string str = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2);
                    // The file index defaults to 0 when the payload is not a byte.
                    byte iFile = 0;
                    try { iFile = Convert.ToByte(str); }
                    catch { }
                    resp = new byte[1] { (DataCenter._Coreliquid.Set_OLED_ShowGif(0, iFile) ? byte.Parse("1") : byte.Parse("2")) };
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetShowSDefImg, 0, 2) == 0)
                {
                    string str = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2);
                    // The default of 2 applies when parsing fails, and the switch then turns it
                    // into 0.
                    byte iFile = 2;
                    try { iFile = Convert.ToByte(str); }
                    catch { }
                    // Remaps the incoming index. For example, "3" becomes 5 and "6" becomes 3.
                    // Values outside 1–6 pass through unchanged.
                    switch (iFile)
                    {
                        case 1: iFile = 1; break;
                        case 2: iFile = 0; break;
                        case 3: iFile = 5; break;
                        case 4: iFile = 4; break;
                        case 5: iFile = 2; break;
                        case 6: iFile = 3; break;
                    }
                    resp = new byte[1] { (DataCenter._Coreliquid.Set_OLED_ShowSDefImg(iFile) ? byte.Parse("1") : byte.Parse("2")) };
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetShowDefBan, 0, 2) == 0)
                {
                    string str = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2);
                    // The banner index defaults to 0 when the payload is not a byte.
                    byte iShow = 0;
                    try { iShow = Convert.ToByte(str); }
                    catch { }
                    resp = new byte[1] { (DataCenter._Coreliquid.Set_OLED_ShowBanner(0, iShow) ? byte.Parse("1") : byte.Parse("2")) };
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_UploadImg, 0, 2) == 0)
                {
                    // The payload is "type;path". A type other than "Gif" or "Banner" leaves the
                    // reply at one zero byte.
                    string str = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2);
                    string[] ss = str.Split(';');
                    resp = new byte[1];
                    switch (ss[0])
                    {
                        case "Gif":
                            resp[0] = DataCenter._Coreliquid.Set_OLED_UploadGIF(ss[1]) ? byte.Parse("1") : byte.Parse("2");
                            break;
                        case "Banner":
                            resp[0] = DataCenter._Coreliquid.Set_OLED_UploadBanner(ss[1]) ? byte.Parse("1") : byte.Parse("2");
                            break;
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SUploadImg, 0, 2) == 0)
                {
                    // The payload is "type;path", and the raw payload is logged before it is
                    // handled.
                    string str = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2);
                    string[] ss = str.Split(';');
                    EX_Log.Print($"Get RequestData: {str}");
                    resp = new byte[1];

                    switch (ss[0])
                    {
                        case "Image":
                            string extension = "Image";
                            // Compares the last four characters case-sensitively. "clip.mp4" is
                            // sent as Video, while "clip.MP4" or "a.gif" is sent as Image. A path
                            // shorter than four characters makes Substring throw.
                            if (ss[1].Substring(ss[1].Length - 4) == ".mp4")
                                extension = "Video";
                            // The upload result is only logged; the reply stays a single zero byte
                            // whether the upload succeeds or fails.
                            var act = DataCenter._Coreliquid.Set_SOLED_UploadGIF(ss[1], extension) ? "true" : "false";
                            EX_Log.Print($"Response: {act}");
                            break;
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SUploadBanner, 0, 2) == 0)
                {
                    // The payload is "style;lines;speed;text", so four fields are required and
                    // ss[3] is read.
                    string str = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2);
                    string[] ss = str.Split(';');


                    // Style codes 1–6 map to 4, 5, 6, 1, 2 and 3; anything else becomes 7.
                    int Style = 4;
                    switch (ss[0])
                    {
                        case "1": Style = 4; break;
                        case "2": Style = 5; break;
                        case "3": Style = 6; break;
                        case "4": Style = 1; break;
                        case "5": Style = 2; break;
                        case "6": Style = 3; break;
                        default: Style = 7; break;
                    }

                    // Not guarded, so a non-numeric line count throws out of the method.
                    int iLine = Convert.ToInt32(ss[1]);
                    int iEffect = 1;
                    // Uses the same speed mapping as the rotation redraw, but any unlisted value,
                    // including an empty one, gives effect 1. Example: "2;3;1;Hi" uploads style 5,
                    // 3 lines, effect 4 and the text "Hi".
                    switch (ss[2])
                    {
                        case "1": iEffect = 4; break;
                        case "2": iEffect = 7; break;
                        default: iEffect = 1; break;
                    }

                    resp = new byte[1] { (DataCenter._Coreliquid.Set_SOLED_UploadBanner(Style, iLine, iEffect, ss[3]) ? byte.Parse("1") : byte.Parse("2")) };
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetBannerText, 0, 2) == 0)
                {
                    // The whole payload after the prefix is the message, with no splitting, so ';'
                    // and ',' are kept as they are.
                    string str = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2);
                    resp = new byte[1] { (DataCenter._Coreliquid.Set_OLED_USER_Message(str) ? byte.Parse("1") : byte.Parse("2")) };
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetClockStyle, 0, 2) == 0)
                {
                    string str = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2);
                    // Convert.ToByte is not guarded, so a non-byte payload throws.
                    byte bClock = Convert.ToByte(str);
                    resp = new byte[] { (DataCenter._Coreliquid.Set_OLED_ShowClock(bClock) ? byte.Parse("1") : byte.Parse("2")) };
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetSClockStyle, 0, 2) == 0)
                {
                    string str = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2);
                    byte bClock = Convert.ToByte(str);
                    resp = new byte[] { (DataCenter._Coreliquid.Set_OLED_ShowSClock(bClock) ? byte.Parse("1") : byte.Parse("2")) };
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetSWeather, 0, 2) == 0)
                {
                    // When the device object is null, resp stays null and the caller gets one zero
                    // byte.
                    if (DataCenter._Coreliquid != null)
                    {
                        string str = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2);
                        resp = new byte[1];
                        // "true" in any letter case shows live weather; any other text uploads the
                        // placeholder image that matches the current rotation.
                        if (str.ToLowerInvariant() == "true")
                            resp[0] = DataCenter._Coreliquid.Set_OLED_ShowSWeather() ? byte.Parse("1") : byte.Parse("2");
                        else
                        {
                            string sPath = "";
                            switch (DataCenter.iSDirection)
                            {
                                case 90:
                                case 270:
                                    sPath = Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Weather\S_live weather_disable_h.png";
                                    break;
                                default:
                                    sPath = Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Weather\S_live weather_disable_v.png";
                                    break;
                            }

                            // A missing placeholder file gives status 2 without calling the
                            // device.
                            if (!File.Exists(sPath)) resp[0] = 2;
                            else resp[0] = DataCenter._Coreliquid.Set_SOLED_UploadGIF(sPath, "Image") ? byte.Parse("1") : byte.Parse("2");
                        }
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetShowProfile, 0, 2) == 0)
                {
                    // "Gif" and "Banner" call the same methods as the default-image and banner
                    // commands, but with a first argument of 1 and an index of 0.
                    string str = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2);
                    string[] ss = str.Split(';');
                    resp = new byte[1];
                    switch (ss[0])
                    {
                        case "Gif":
                            resp[0] = DataCenter._Coreliquid.Set_OLED_ShowGif(1, 0) ? byte.Parse("1") : byte.Parse("2");
                            break;
                        case "Banner":
                            resp[0] = DataCenter._Coreliquid.Set_OLED_ShowBanner(1, 0) ? byte.Parse("1") : byte.Parse("2");
                            break;
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetTempUnit, 0, 2) == 0)
                {
                    string str = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2);
                    // The unit byte is parsed without a guard and passed straight to the device.
                    byte unit = Convert.ToByte(str);
                    resp = new byte[1] { (DataCenter._Coreliquid.Set_TempUnit(unit) ? byte.Parse("1") : byte.Parse("2")) };
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_P_SetWMonitor, 0, 2) == 0)
                {
                    // The payload is "monitorStyle;items", and two fields are required.
                    string str = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2);
                    string[] ss = str.Split(';');

                    // Sets style 1 first and writes DisplayChange last, so the change flag is
                    // raised only after the other values are stored.
                    C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "Current_Style", 1, RegistryValueKind.DWord);
                    // The predicate is always false, so each call simply spins for about 10 ms
                    // between registry writes.
                    SpinWait.SpinUntil(() => false, 10);
                    C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "HW_MonitorStyle", ss[0], RegistryValueKind.String);
                    SpinWait.SpinUntil(() => false, 10);
                    C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "ShowHWMnoitor_Item", ss[1], RegistryValueKind.String);
                    SpinWait.SpinUntil(() => false, 10);
                    C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "DisplayChange", "1", RegistryValueKind.String);
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_P_SetClock, 0, 2) == 0)
                {
                    string str = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2);

                    // Same sequence as the monitor command, but with style 2 and a single
                    // clock-style string.
                    C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "Current_Style", 2, RegistryValueKind.DWord);
                    SpinWait.SpinUntil(() => false, 10);
                    C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "Clock_Style", str, RegistryValueKind.String);
                    SpinWait.SpinUntil(() => false, 10);
                    C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "DisplayChange", "1", RegistryValueKind.String);
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_P_SetToReg_String, 0, 2) == 0)
                {
                    string str = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2);
                    // The payload is "valueName,value". With fewer than two fields nothing is
                    // written; fields after the second are ignored.
                    string[] ss = str.Split(',');
                    if (ss.Length > 1)
                        C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", ss[0], ss[1], RegistryValueKind.String);
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_P_SetToReg_Int, 0, 2) == 0)
                {
                    // Same "valueName,value" form as the string variant, stored with DWord kind.
                    string str = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2);
                    string[] ss = str.Split(',');
                    if (ss.Length > 1)
                        C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", ss[0], ss[1], RegistryValueKind.DWord);
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_P_SupportFan, 0, 2) == 0)
                {
                    // Returns the DataCenter.sSupportFan text as UTF-8.
                    return resp = Encoding.UTF8.GetBytes((DataCenter.sSupportFan));
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_P_SetToReg_FWInformation, 0, 2) == 0)
                {
                    // Stores the whole payload after the prefix as the FW_Information string.
                    string str = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2);
                    if (str != null)
                        C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "FW_Information", str, RegistryValueKind.String);
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_P_RunEXE) == 0)
                {
                    // The launch happens only when Pinit is set; either way, the reply is one zero
                    // byte.
                    if (DataCenter._Coreliquid.Pinit)
                        DataCenter._Coreliquid.Launch_Coreliquid_P13();
                }
            }
            // Every branch that did not return early ends here. A status reply goes out as set,
            // and a branch that only acted, or an unmatched request, gets one zero byte.
            return resp ?? new byte[1];
        }
        #endregion
    }
}
