/*
 * Answers requests from a client by choosing a handler from the request's leading bytes and
 * returning a short byte reply. Each branch checks the request against one DataCenter command
 * constant with C_API.CompareBytes over two bytes from offset 0, and the first match handles the
 * request. Most handlers need DataCenter._Coreliquid, decode the bytes after the prefix as UTF-8
 * text split on ';', call one device method, and reply 0x01 when it returns true or 0x02 when it
 * returns false. The fan-curve handlers also send every changed point as a registry write through
 * C_Client.SendData, reusing the shared DataCenter.CMD_REG_SetKeyIntValue buffer. Requests that
 * match no command, and handlers that leave the reply unset, get a single 0x00.
 */
using API_Dynamic.smartrgb;
using CS_CommonAPI;
using System;
using System.IO;
using System.Text;
using Windows.Data.Xml.Dom;

namespace API_Dynamic
{
    /// <summary>
    /// Holds no state of its own; everything a handler reads or writes lives in DataCenter, the
    /// device object, DetectFPS or the registry.
    /// </summary>
    static class C_Feedback
    {
        /// <summary>
        /// Returns the reply for one request, and RequestData must not be null because its Length
        /// is read first. Handlers that parse numbers with Convert do not catch its exceptions, so
        /// malformed text in those fields reaches the caller, while handlers wrapped in try/catch
        /// fall back to their default values instead.
        /// </summary>
        internal static byte[] DataResponse(byte[] RequestData)
        {
            // Holds the UTF-8 text of one registry write before it is copied into the shared
            // command buffer.
            byte[] bt_Value = null;
            // Stays null unless a handler assigns it, and the final return turns null into a
            // single 0x00.
            byte[] RspData = null;
            // Collects the ';'-separated monitor reply, built only by the CMD_GetMonitor branch.
            String strValue = "";

            // An empty request skips every handler and falls through to the 0x00 reply.
            if (RequestData.Length != 0)
            {

                // Connection status uses three values: 0x00 when no device object exists, 0x01
                // when init is true, 0x02 when it is false.
                if (C_API.CompareBytes(RequestData, DataCenter.CMD_IsConnected, 0, 2) == 0)
                {
                    if (DataCenter._Coreliquid == null) return new byte[] { 0x00 };
                    RspData = new byte[1] { (DataCenter._Coreliquid.init ? (byte)01 : (byte)02) };
                    return RspData;
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_IsSConnected, 0, 2) == 0)
                {
                    // Same three-value reply as the branch above, read from Sinit.
                    if (DataCenter._Coreliquid == null) return new byte[] { 0x00 };
                    RspData = new byte[1] { (DataCenter._Coreliquid.Sinit ? (byte)01 : (byte)02) };
                    return RspData;
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_IsXConnected, 0, 2) == 0)
                {
                    // Same three-value reply as the branch above, read from Xinit.
                    if (DataCenter._Coreliquid == null) return new byte[] { 0x00 };
                    RspData = new byte[1] { (DataCenter._Coreliquid.Xinit ? (byte)01 : (byte)02) };
                    return RspData;
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_GetModelIndex, 0, 2) == 0)
                {
                    // A missing device and a negative ModelIndex both reply 0x00, so the caller
                    // cannot tell them apart from index 0.
                    if (DataCenter._Coreliquid == null) return new byte[] { 0x00 };
                    // Any ModelIndex of 0 or more is cast straight to a single byte.
                    RspData = new byte[1] { (DataCenter._Coreliquid.ModelIndex > -1 ? (byte)DataCenter._Coreliquid.ModelIndex : (byte)0x00) };
                    return RspData;
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_GetMonitor, 0, 2) == 0)
                {
                    // Without a device, RspData stays null and the reply is 0x00. Otherwise the
                    // reply is fifteen fields: four temperatures, then speed and duty for fans 1,
                    // 2, 3, 5 and 4 in that order, then the CPU temperature.
                    if (DataCenter._Coreliquid != null)
                    {
                        //Temperature
                        strValue += String.Format("{0};", DataCenter._Coreliquid.device_7ZW0.FanControl.Temperature_Inlet);
                        strValue += String.Format("{0};", DataCenter._Coreliquid.device_7ZW0.FanControl.Temperature_Outlet);
                        strValue += String.Format("{0};", DataCenter._Coreliquid.device_7ZW0.FanControl.Temperature_Sensor_1);
                        strValue += String.Format("{0};", DataCenter._Coreliquid.device_7ZW0.FanControl.Temperature_Sensor_2);
                        //Speed
                        strValue += String.Format("{0};", DataCenter._Coreliquid.device_7ZW0.FanControl.Fan1.Speed);
                        strValue += String.Format("{0};", DataCenter._Coreliquid.device_7ZW0.FanControl.Fan1.Duty);
                        strValue += String.Format("{0};", DataCenter._Coreliquid.device_7ZW0.FanControl.Fan2.Speed);
                        strValue += String.Format("{0};", DataCenter._Coreliquid.device_7ZW0.FanControl.Fan2.Duty);
                        strValue += String.Format("{0};", DataCenter._Coreliquid.device_7ZW0.FanControl.Fan3.Speed);
                        strValue += String.Format("{0};", DataCenter._Coreliquid.device_7ZW0.FanControl.Fan3.Duty);
                        // Fan5 is written before Fan4, so a reader splitting on ';' must take
                        // fields 11 and 12 as Fan5 and fields 13 and 14 as Fan4.
                        strValue += String.Format("{0};", DataCenter._Coreliquid.device_7ZW0.FanControl.Fan5.Speed);
                        strValue += String.Format("{0};", DataCenter._Coreliquid.device_7ZW0.FanControl.Fan5.Duty);
                        strValue += String.Format("{0};", DataCenter._Coreliquid.device_7ZW0.FanControl.Fan4.Speed);
                        strValue += String.Format("{0};", DataCenter._Coreliquid.device_7ZW0.FanControl.Fan4.Duty);
                        // The last field has no trailing ';', so splitting the reply gives exactly
                        // fifteen items rather than a sixteenth empty one.
                        strValue += DataCenter.iCPUTemp.ToString();
                        //Output
                        RspData = Encoding.UTF8.GetBytes(strValue);
                    }
                    // Returns now, so the monitor text is not passed through the final null check.
                    return RspData;
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetSmartFanValue, 0, 2) == 0)
                {
                    if (DataCenter._Coreliquid != null)
                    {
                        // Payload is "r;T1;D1;T2;D2;T3;D3;T4;D4": a curve row index followed by
                        // four temperature and duty pairs.
                        String[] sList = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2).Split(';');
                        // With fewer than nine fields nothing is changed and the reply is 0x00.
                        if (sList.Length < 9) return new byte[] { 0x00 };
                        // Convert.ToByte throws for text that is not a number from 0 to 255, and
                        // nothing here catches it.
                        byte r = Convert.ToByte(sList[0]);
                        // The row index must fit both the temperature and the duty table;
                        // otherwise the reply is 0x00 and nothing is written.
                        if (r >= DataCenter._Coreliquid.Fan_SetTemp.Length || r >= DataCenter._Coreliquid.Fan_SetDuty.Length) return new byte[] { 0x00 };
                        // Example: for "1;30;20;40;35;50;60;70;100", pass i=1 reads sList[1]=30 as
                        // the temperature and sList[2]=20 as the duty, and pass i=4 reads
                        // sList[7]=70 and sList[8]=100.
                        for (int i = 1; i <= 4; i++)
                        {
                            // Point i is stored at index i-1, so the four points fill indexes 0 to
                            // 3 of row r.
                            DataCenter._Coreliquid.Fan_SetTemp[r][i - 1] = Convert.ToByte(sList[((i * 2) - 1)]);
                            // The registry path uses the raw text of sList[0], not the parsed
                            // byte, so the example above produces "…\Fan1,T1,30".
                            bt_Value = Encoding.UTF8.GetBytes(String.Format("Component\\Coreliquid\\Fan\\Fan{0},T{1},{2}", sList[0], i, sList[((i * 2) - 1)]));
                            // Array.Resize keeps the first eight bytes of the shared buffer, so
                            // the command header survives and only the tail after byte 8 is
                            // replaced by this text.
                            Array.Resize(ref DataCenter.CMD_REG_SetKeyIntValue, 8 + bt_Value.Length);
                            Array.Copy(bt_Value, 0, DataCenter.CMD_REG_SetKeyIntValue, 8, bt_Value.Length);
                            // Each point is sent on its own, so one request makes eight sends: one
                            // temperature and one duty for each of the four points.
                            C_Client.SendData(9999, DataCenter.CMD_REG_SetKeyIntValue);

                            // The duty for point i comes from the field just after its
                            // temperature, at index i*2.
                            DataCenter._Coreliquid.Fan_SetDuty[r][i - 1] = Convert.ToByte(sList[i * 2]);
                            bt_Value = Encoding.UTF8.GetBytes(String.Format("Component\\Coreliquid\\Fan\\Fan{0},D{1},{2}", sList[0], i, sList[i * 2]));
                            Array.Resize(ref DataCenter.CMD_REG_SetKeyIntValue, 8 + bt_Value.Length);
                            Array.Copy(bt_Value, 0, DataCenter.CMD_REG_SetKeyIntValue, 8, bt_Value.Length);
                            C_Client.SendData(9999, DataCenter.CMD_REG_SetKeyIntValue);
                        }
                        // Indexes 4 to 6 of the row are filled with the fourth point, so the curve
                        // stays flat after the last user point; each row needs at least seven
                        // entries.
                        Byte b4 = DataCenter._Coreliquid.Fan_SetTemp[r][3], b4D = DataCenter._Coreliquid.Fan_SetDuty[r][3];
                        for (int i = 4; i < 7; i++)
                        {
                            DataCenter._Coreliquid.Fan_SetTemp[r][i] = b4;
                            DataCenter._Coreliquid.Fan_SetDuty[r][i] = b4D;
                        }
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetAllSync, 0, 2) == 0)
                {
                    // No reply is set on success, so the caller gets 0x00 whether or not the
                    // device exists.
                    if (DataCenter._Coreliquid != null)
                    {
                        // Same payload as the single-row command, but sList[0] is never read; the
                        // four pairs are applied to rows 0, 1 and 2 alike.
                        String[] sList = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2).Split(';');
                        // Fewer than nine fields replies 0x00 before any row is changed.
                        if (sList.Length < 9) return new byte[] { 0x00 };
                        // Three rows times four points times two values gives twenty-four separate
                        // registry sends.
                        for (int r = 0; r < 3; r++)
                        {
                            for (int i = 1; i <= 4; i++)
                            {
                                DataCenter._Coreliquid.Fan_SetTemp[r][i - 1] = Convert.ToByte(sList[((i * 2) - 1)]);
                                // Here the registry path takes the fan number from the loop index,
                                // producing Fan0, Fan1 and Fan2.
                                bt_Value = Encoding.UTF8.GetBytes(String.Format("Component\\Coreliquid\\Fan\\Fan{0},T{1},{2}", r, i, sList[((i * 2) - 1)]));
                                Array.Resize(ref DataCenter.CMD_REG_SetKeyIntValue, 8 + bt_Value.Length);
                                Array.Copy(bt_Value, 0, DataCenter.CMD_REG_SetKeyIntValue, 8, bt_Value.Length);
                                C_Client.SendData(9999, DataCenter.CMD_REG_SetKeyIntValue);

                                DataCenter._Coreliquid.Fan_SetDuty[r][i - 1] = Convert.ToByte(sList[i * 2]);
                                bt_Value = Encoding.UTF8.GetBytes(String.Format("Component\\Coreliquid\\Fan\\Fan{0},D{1},{2}", r, i, sList[i * 2]));
                                Array.Resize(ref DataCenter.CMD_REG_SetKeyIntValue, 8 + bt_Value.Length);
                                Array.Copy(bt_Value, 0, DataCenter.CMD_REG_SetKeyIntValue, 8, bt_Value.Length);
                                C_Client.SendData(9999, DataCenter.CMD_REG_SetKeyIntValue);
                            }
                        }
                        // Runs after every row has its four points, then fills indexes 4 to 6 of
                        // each row with that row's fourth point.
                        for (int r = 0; r < 3; r++)
                        {
                            Byte b4 = DataCenter._Coreliquid.Fan_SetTemp[r][3], b4D = DataCenter._Coreliquid.Fan_SetDuty[r][3];
                            for (int i = 4; i < 7; i++)
                            {
                                DataCenter._Coreliquid.Fan_SetTemp[r][i] = b4;
                                DataCenter._Coreliquid.Fan_SetDuty[r][i] = b4D;
                            }
                        }
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetBalance, 0, 2) == 0)
                {
                    // Each preset command below maps to one fan-control mode and sets no reply, so
                    // the caller gets 0x00 in every case.
                    if (DataCenter._Coreliquid != null)
                    {
                        // The Balance command selects the Comfort mode.
                        DataCenter._Coreliquid.SetFanControl(DataCenter.eFCMode_Value.eFCMV_Comfort);
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetSilent, 0, 2) == 0)
                {
                    if (DataCenter._Coreliquid != null)
                    {
                        // The Silent command selects the Silent mode.
                        DataCenter._Coreliquid.SetFanControl(DataCenter.eFCMode_Value.eFCMV_Silent);
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetGameMode, 0, 2) == 0)
                {
                    if (DataCenter._Coreliquid != null)
                    {
                        // The GameMode command selects the Performance mode.
                        DataCenter._Coreliquid.SetFanControl(DataCenter.eFCMode_Value.eFCMV_Performance);
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetSmartMode, 0, 2) == 0)
                {
                    if (DataCenter._Coreliquid != null)
                    {
                        // The SmartMode command selects the SmartPC mode.
                        DataCenter._Coreliquid.SetFanControl(DataCenter.eFCMode_Value.eFCMV_SmartPC);
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetCustomize, 0, 2) == 0)
                {
                    if (DataCenter._Coreliquid != null)
                    {
                        // The Customize command selects the Custom mode, which uses the curves
                        // stored by the fan-value commands.
                        DataCenter._Coreliquid.SetFanControl(DataCenter.eFCMode_Value.eFCMV_Custom);
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetShowHWMonitor, 0, 2) == 0)
                {
                    if (DataCenter._Coreliquid != null)
                    {
                        // Needs eight ';' fields, and a flag is set only when its field is exactly
                        // "1".
                        String[] sList = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2).Split(';');
                        // Fewer than eight fields replies 0x00 without calling the device.
                        if (sList.Length < 8) return new byte[] { 0x00 };
                        // Eight fields fold into seven pages: page 5 is on when field 5 or field 7
                        // is "1", and page 6 comes from field 6. Example: "0;0;0;0;0;0;1;1" turns
                        // on pages 5 and 6.
                        bool[] LCDPages = new bool[7] { sList[0] == "1", sList[1] == "1", sList[2] == "1", sList[3] == "1", sList[4] == "1", sList[5] == "1" || sList[7] == "1", sList[6] == "1" };
                        RspData = new byte[1] { (DataCenter._Coreliquid.ShowHWMonitor(LCDPages) ? (byte)01 : (byte)02) };
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetShowSHWMonitor, 0, 2) == 0)
                {
                    if (DataCenter._Coreliquid != null)
                    {
                        // Needs at least sixteen fields: fifteen page flags followed by the LED
                        // colour type at index 15.
                        String[] sList = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2).Split(';');
                        if (sList.Length > 15)
                        {
                            // Flag i is true only when field i is exactly "1".
                            bool[] LCDPages = new bool[15];
                            for (int i = 0; i < 15; i++)
                            {
                                LCDPages[i] = sList[i] == "1";
                            }
                            //添加响应各个摄氏度使用水管颜色功能(低温-高温) Begin
                            int iLEDType = 3;
                            // Maps the colour field as "1"→3, "2"→1, "3"→2 and "4"→4; any other
                            // value keeps the default of 3.
                            try
                            {
                                switch (sList[15])
                                {
                                    case "1":
                                        iLEDType = 3;
                                        break;
                                    case "2":
                                        iLEDType = 1;
                                        break;
                                    case "3":
                                        iLEDType = 2;
                                        break;
                                    case "4":
                                        iLEDType = 4;
                                        break;
                                    default:
                                        break;
                                }
                            }
                            catch{}
                            //添加响应各个摄氏度使用水管颜色功能(低温-高温) End
                            RspData = new byte[1] { (DataCenter._Coreliquid.ShowSHWMonitor(LCDPages, iLEDType) ? (byte)01 : (byte)02) };
                            // Page index 9 turns FPS detection on or off. Turning it on resumes
                            // detection only when Initialization returns 1, and turning it off
                            // pauses it only when CheckDetectFPS reports it running; bInit records
                            // the state.
                            if (LCDPages[9] == true)//开启FPS
                            {
                                if (DetectFPS.Initialization() == 1)
                                {
                                    DetectFPS.Resume();
                                    DetectFPS.bInit = true;
                                }
                            }
                            else
                            {
                                if (DetectFPS.CheckDetectFPS())
                                {
                                    DetectFPS.Pass();
                                    DetectFPS.bInit = false;
                                }
                            }
                        }
                        else
                        {
                            // Fewer than sixteen fields replies 0x02, not the 0x00 used by other
                            // short payloads.
                            RspData = new byte[1] { 0x02 };
                        }
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetOLEDClock, 0, 2) == 0)
                {
                    //yy;MM;dd;HH;mm
                    if (DataCenter._Coreliquid != null)
                    {
                        // Payload is year, month, day, hour and minute, and seconds are set to 0.
                        String[] sList = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2).Split(';');
                        if (sList.Length < 5) return new byte[] { 0x00 };
                        // Only the last two digits of the year are kept, so "2024" becomes 24.
                        Byte yy = (Byte)(Convert.ToInt32(sList[0]) % 100);
                        Byte MM = Convert.ToByte(sList[1]);
                        Byte dd = Convert.ToByte(sList[2]);
                        Byte HH = Convert.ToByte(sList[3]);
                        Byte mm = Convert.ToByte(sList[4]);
                        // The DateTime constructor throws for impossible values such as month 13,
                        // and that exception is not caught here.
                        DateTime dtNew = new DateTime(yy, MM, dd, HH, mm, 00);
                        RspData = new byte[1] { (DataCenter._Coreliquid.SetTimer(dtNew) ? (byte)01 : (byte)02) };
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetOLEDBrightnessDirection, 0, 2) == 0)
                {
                    if (DataCenter._Coreliquid != null)
                    {
                        // Payload is "brightness;direction".
                        String[] sList = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2).Split(';');
                        // Defaults are brightness 100 and direction 0; if the first field parses
                        // and the second fails, the parsed brightness is kept and direction stays
                        // 0.
                        Byte brightness = 100, direction = 0;
                        try
                        {
                            brightness = Convert.ToByte(sList[0]);
                            direction = Convert.ToByte(sList[1]);
                        }
                        catch { }
                        RspData = new byte[] { (DataCenter._Coreliquid.Set_OLED_BrightnessAndDirection(brightness, direction) ? (byte)01 : (byte)02) };
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetOLEDSBrightness, 0, 2) == 0)
                {
                    if (DataCenter._Coreliquid != null)
                    {
                        String[] sList = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2).Split(';');
                        // Brightness defaults to 10 when the field is missing or not a byte.
                        Byte brightness = 10;
                        try { brightness = Convert.ToByte(sList[0]); }
                        catch { }
                        RspData = new byte[] { (DataCenter._Coreliquid.Set_OLED_SBrightness(brightness) ? (byte)01 : (byte)02) };
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetOLEDSDirection, 0, 2) == 0)
                {
                    if (DataCenter._Coreliquid != null)
                    {
                        // Payload's first field is a rotation code.
                        String[] states = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2).Split(';');
                        // DataCenter.iSDirection is reset before parsing, so an unknown code or
                        // parse failure leaves 0 degrees. Codes 0, 1, 2 and 3 map to 0, 90, 180
                        // and 270, and the weather handlers read this shared value later.
                        DataCenter.iSDirection = 0;
                        try
                        {
                            switch(Convert.ToByte(states[0]))
                            {
                                case 1:
                                    DataCenter.iSDirection = 90;
                                    break;
                                case 2:
                                    DataCenter.iSDirection = 180;
                                    break;
                                case 3:
                                    DataCenter.iSDirection = 270;
                                    break;
                                case 0:
                                    DataCenter.iSDirection = 0;
                                    break;
                            }
                        }
                        catch { }
                        // After the rotation is applied, the page named in the registry is sent
                        // again in the new orientation.
                        RspData = new byte[] { (DataCenter._Coreliquid.Set_OLED_SDirection(DataCenter.iSDirection) ? (byte)01 : (byte)02) };

                        String strLCDPage = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentLCDPage");
                        String weatherPath;

                        switch (strLCDPage)
                        {
                            case "GifImg":
                                // For the GIF page, default image 1 is shown again.
                                DataCenter._Coreliquid.Set_OLED_ShowSDefImg(1);
                                break;
                            case "Banner":
                                // Banner lines default to 1 and are replaced by the registry value
                                // when it is present and numeric.
                                int iBannerLines = 1;//0:General, 1:One Line, 2:Double Lines
                                strLCDPage = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentBannerFontLines");
                                try
                                {
                                    if (!String.IsNullOrEmpty(strLCDPage))
                                    {
                                        iBannerLines = Convert.ToInt32(strLCDPage);
                                    }
                                }
                                catch { }
                                //iBannerLines == (0:General, 1:One Line, 2:Double Lines)
                                int iBannerFontSpeed = 7;
                                strLCDPage = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentBannerFontSpeed");
                                try
                                {
                                    if (!String.IsNullOrEmpty(strLCDPage))
                                    {
                                        switch (strLCDPage)
                                        {
                                            case "1":
                                                iBannerFontSpeed = 4;
                                                break;
                                            case "2":
                                                iBannerFontSpeed = 7;
                                                break;
                                            default:
                                                iBannerFontSpeed = 1;
                                                break;
                                        }
                                    }
                                }
                                catch { }
                                // Re-sends the banner with mode 4 and an empty message text.
                                DataCenter._Coreliquid.Set_SOLED_UploadBanner(4, iBannerLines, iBannerFontSpeed, "");
                                break;
                            case "Weather":
                                // The disabled-weather image is uploaded only when WeatherSwitch
                                // reads "false" in any letter case; an empty or other value leaves
                                // the page as it is.
                                strLCDPage = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "WeatherSwitch");
                                if (!String.IsNullOrEmpty(strLCDPage) && strLCDPage.ToLowerInvariant() == "false")
                                {
                                    weatherPath = "";
                                    // Directions of 90 and 270 choose the image ending in _h, and
                                    // every other direction chooses the one ending in _v.
                                    switch (DataCenter.iSDirection)
                                    {
                                        case 90:
                                        case 270:
                                            weatherPath = @"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Weather\S_live weather_disable_h.png";
                                            break;
                                        default:
                                            weatherPath = @"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Weather\S_live weather_disable_v.png";
                                            break;
                                    }
                                    // A missing image file is skipped, and the direction reply set
                                    // above is unchanged.
                                    if (File.Exists(weatherPath))
                                    {
                                        DataCenter._Coreliquid.Set_SOLED_UploadGIF(weatherPath, "Image");
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetShowDefImg, 0, 2) == 0)
                {
                    if (DataCenter._Coreliquid != null)
                    {
                        // The whole payload is one number; parse failure leaves 0.
                        String strValue1 = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2);
                        Byte bt = 0;
                        try { bt = Convert.ToByte(strValue1); }
                        catch { }
                        RspData = new byte[1] { (DataCenter._Coreliquid.Set_OLED_ShowGif(0, bt) ? (byte)01 : (byte)02) };
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetShowSDefImg, 0, 2) == 0)
                {
                    if (DataCenter._Coreliquid != null)
                    {
                        String strValue1 = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2);
                        // Starts at 2, so a payload that does not parse is mapped below to image
                        // 0.
                        Byte bt = 2;
                        try { bt = Convert.ToByte(strValue1); }
                        catch { }
                        // Remaps request codes to device image numbers: 1→1, 2→0, 3→5, 4→4, 5→2,
                        // 6→3; any other byte is passed through unchanged.
                        switch (bt)
                        {
                            case 1:
                                bt = 1;
                                break;
                            case 2:
                                bt = 0;
                                break;
                            case 3:
                                bt = 5;
                                break;
                            case 4:
                                bt = 4;
                                break;
                            case 5:
                                bt = 2;
                                break;
                            case 6:
                                bt = 3;
                                break;
                        }
                        RspData = new byte[1] { (DataCenter._Coreliquid.Set_OLED_ShowSDefImg(bt) ? (byte)01 : (byte)02) };
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetShowDefBan, 0, 2) == 0)
                {
                    if (DataCenter._Coreliquid != null)
                    {
                        // The whole payload is one number, and parse failure leaves banner 0.
                        String strValue1 = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2);
                        Byte bt = 0;
                        try { bt = Convert.ToByte(strValue1); }
                        catch { }
                        RspData = new byte[1] { (DataCenter._Coreliquid.Set_OLED_ShowBanner(0, bt) ? (byte)01 : (byte)02) };
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_UploadImg, 0, 2) == 0)
                {
                    if (DataCenter._Coreliquid != null)
                    {
                        // Payload is "type;path".
                        String[] sList = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2).Split(';');
                        // Created before the type check, so an unknown type leaves its only byte
                        // at 0 and replies 0x00.
                        RspData = new byte[1];
                        if (sList.Length < 2) return new byte[] { 0x00 };
                        //IImg Type
                        switch (sList[0])
                        {
                            case "Gif":
                                RspData[0] = (DataCenter._Coreliquid.Set_OLED_UploadGIF(sList[1]) ? (byte)01 : (byte)02);
                                break;
                            case "Banner":
                                RspData[0] = (DataCenter._Coreliquid.Set_OLED_UploadBanner(sList[1]) ? (byte)01 : (byte)02);
                                break;
                            default:
                                break;
                        }

                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SUploadImg, 0, 2) == 0)
                {
                    // Payload is "Image;path", and the request is logged before handling.
                    if (DataCenter._Coreliquid != null)
                    {
                        String valuse = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2);
                        String[] sList = valuse.Split(';');

                        DataCenter.Print("Get RequestData: " + valuse);

                        //IImg Type
                        RspData = new byte[1];
                        if (sList.Length >= 2 && sList[0] == "Image")
                        {
                            String mode = "Image";
                            // The match is case-sensitive, so "clip.mp4" is sent as Video but
                            // "clip.MP4" as Image.
                            if (sList[1].EndsWith(".mp4", StringComparison.Ordinal))
                            {
                                mode = "Video";
                            }
                            bool RData = DataCenter._Coreliquid.Set_SOLED_UploadGIF(sList[1], mode);
                            String sData = RData ? "true" : "false";
                            DataCenter.Print("Response: " + sData);
                        }
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SUploadBanner, 0, 2) == 0)
                {
                    if (DataCenter._Coreliquid != null)
                    {
                        // Payload is "mode;lines;speed;message"; because of the split, a message
                        // containing ';' is cut at its first ';'.
                        String[] sList = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2).Split(';');
                        // Fewer than four fields replies 0x00.
                        if (sList.Length < 4) return new byte[] { 0x00 };
                        int iBannerMode = 4;//1:"Left and Right", 2:"Static", 3:"Frame by Frame",
                        // Remaps request modes to device modes: 1→4, 2→5, 3→6, 4→1, 5→2, 6→3; any
                        // other value becomes 7.
                        switch (sList[0])
                        {
                            case "1":
                                iBannerMode = 4;
                                break;
                            case "2":
                                iBannerMode = 5;
                                break;
                            case "3":
                                iBannerMode = 6;
                                break;
                            case "4":
                                iBannerMode = 1;
                                break;
                            case "5":
                                iBannerMode = 2;
                                break;
                            case "6":
                                iBannerMode = 3;
                                break;
                            default:
                                iBannerMode = 7;
                                break;
                        }
                        // Convert.ToInt32 throws for non-numeric text, and that exception is not
                        // caught here.
                        int iLines = Convert.ToInt32(sList[1]);//(0:General, 1:One Line, 2:Double Lines)
                        int iBannerFontSpeed = 1;//1:Normal, 2:Fast, 3:Slow
                        // Speed mapping matches the registry path above: "1"→4, "2"→7 and anything
                        // else →1.
                        switch (sList[2])
                        {
                            case "1":
                                iBannerFontSpeed = 4;
                                break;
                            case "2":
                                iBannerFontSpeed = 7;
                                break;
                            default:
                                iBannerFontSpeed = 1;
                                break;
                        }
                        String strMessage = sList[3];//Banner Message
                        RspData = new byte[1] { (DataCenter._Coreliquid.Set_SOLED_UploadBanner(iBannerMode, iLines, iBannerFontSpeed, strMessage) ? (byte)01 : (byte)02) };
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetBannerText, 0, 2) == 0)
                {
                    if (DataCenter._Coreliquid != null)
                    {
                        // The whole payload is the message, so ';' characters in it are kept.
                        String strMessage = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2);//Banner Message
                        RspData = new byte[1] { (DataCenter._Coreliquid.Set_OLED_USER_Message(strMessage) ? (byte)01 : (byte)02) };
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetClockStyle, 0, 2) == 0)
                {
                    if (DataCenter._Coreliquid != null)
                    {
                        // Convert.ToByte throws for text that is not a number from 0 to 255, and
                        // nothing here catches it.
                        Byte byClockStyle = Convert.ToByte(Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2));//Clock Style
                        RspData = new byte[1] { (DataCenter._Coreliquid.Set_OLED_ShowClock(byClockStyle) ? (byte)01 : (byte)02) };
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetSClockStyle, 0, 2) == 0)
                {
                    if (DataCenter._Coreliquid != null)
                    {
                        // Same parsing as the clock style branch above, sent to the S display.
                        Byte byClockStyle = Convert.ToByte(Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2));//Clock Style
                        RspData = new byte[] { (DataCenter._Coreliquid.Set_OLED_ShowSClock(byClockStyle) ? (byte)01 : (byte)02) };
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_GetSWeather, 0, 2) == 0)
                {
                    if (DataCenter._Coreliquid != null)
                    {
                        // Restarts the smartRGB component: it is closed, then started again after
                        // a 100 ms pause. No reply is set, so the caller gets 0x00.
                        DataCenter.Print("S360 start weather");
                        DataCenter._Coreliquid.smartRGB.Close();
                        System.Threading.Thread.Sleep(100);
                        DataCenter._Coreliquid.smartRGB.Start();
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetSWeather, 0, 2) == 0)
                {
                    if (DataCenter._Coreliquid != null)
                    {
                        // The payload "true", in any letter case, shows the weather page; any
                        // other text shows the disabled-weather image instead.
                        String strSwitch = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2);
                        RspData = new byte[1];
                        if (strSwitch.ToLowerInvariant() == "true")
                        {
                            RspData[0] = (DataCenter._Coreliquid.Set_OLED_ShowSWeather() ? (byte)01 : (byte)02);
                        }
                        else
                        {
                            String weatherPath = "";
                            // Chooses the image for the direction stored by the direction command:
                            // _h for 90 or 270, _v otherwise.
                            switch (DataCenter.iSDirection)
                            {
                                case 90:
                                case 270:
                                    weatherPath = @"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Weather\S_live weather_disable_h.png";
                                    break;
                                default:
                                    weatherPath = @"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Weather\S_live weather_disable_v.png";
                                    break;
                            }
                            // A missing image file replies 0x02 without calling the device.
                            if (!File.Exists(weatherPath))
                            {
                                RspData[0] = 0x02;
                            }
                            else
                            {
                                RspData[0] = (DataCenter._Coreliquid.Set_SOLED_UploadGIF(weatherPath, "Image") ? (byte)01 : (byte)02);
                            }
                        }
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetShowProfile, 0, 2) == 0)
                {
                    if (DataCenter._Coreliquid != null)
                    {
                        // The first field picks the profile type, and other fields are ignored.
                        String[] sList = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2).Split(';');
                        RspData = new byte[1];
                        // Gif and Banner call their device methods with arguments 1 and 0; any
                        // other type leaves the reply at 0x00.
                        switch (sList[0])
                        {
                            case "Gif":
                                RspData[0] = (DataCenter._Coreliquid.Set_OLED_ShowGif(1, 0) ? (byte)01 : (byte)02);
                                break;
                            case "Banner":
                                RspData[0] = (DataCenter._Coreliquid.Set_OLED_ShowBanner(1, 0) ? (byte)01 : (byte)02);
                                break;
                            default:
                                break;
                        }
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_KillFPS, 0, 2) == 0)
                {
                    // Releases FPS detection only when CheckDetectFPS reports it running, and the
                    // reply is 0x00 either way.
                    if (DetectFPS.CheckDetectFPS())
                    {
                        DetectFPS.Release();
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_GetModelSeries, 0, 2) == 0)
                {
                    // No device replies 0x00, which a caller can tell apart from the empty reply
                    // for series -1.
                    if (DataCenter._Coreliquid == null) return new byte[] { 0x00 };
                    // A series of -1 replies with an empty array.
                    if (DataCenter._Coreliquid.ModelSeries != -1)
                    {
                        RspData = new byte[1];
                        // Convert.ToByte throws when ModelSeries is outside 0 to 255, and nothing
                        // here catches it.
                        RspData[0] = Convert.ToByte(DataCenter._Coreliquid.ModelSeries);
                        return RspData;
                    }
                    else return new byte[] { };
                }
            }

            // All paths that do not return earlier, including an empty request and unknown
            // commands, end here and reply with RspData, or a single 0x00 when it was not set.
            return RspData ?? new byte[] { 0x00 };
        }
    }
}
