/*
 * Answers binary requests from the host for the case controller. DataResponse matches the
 * request's leading two or three bytes against the prefixes in DataCenter. It then reads or drives
 * the shared DataCenter._C_Case and returns a 1/2 status byte, UTF-8 text, or the default single
 * byte 0. Every branch needs _C_Case to have been set by PluginClass.MainEntry or a Resume
 * command; otherwise control falls through to the final return.
 */
using CS_CommonAPI;
using System;
using System.Text;

namespace API_Dynamic
{
    static class C_Feedback
    {
        //[注意(Attention)]
        //所有動態函式庫命令均使用UTF-8格式
        //All DLL commands uses UTF-8 format
        internal static byte[] DataResponse(byte[] RequestData)
        {
            byte[] result = null; string strResult = "";

            // An empty request skips every prefix test. The 7G15 prefixes are tested first, with
            // three bytes. They share their first two bytes with CMD_SetSmartFanValue, so the
            // order of these branches decides which handler such a request reaches.
            if (RequestData.Length != 0)
            {
                #region 環境設定
                //7G15_SetHWMonitor
                if (C_API.CompareBytes(RequestData, DataCenter.CMD_7G15_SetHWMonitor, 0, 3) == 0)
                {
                    if (DataCenter._C_Case != null)
                    {
                        //Trim RequestData
                        string[] _Data = Encoding.UTF8.GetString(RequestData,3, RequestData.Length - 3).Split('_');

                        // The payload after the three command bytes must split on '_' into exactly
                        // 13 fields. A trailing '_' adds an empty 14th field, and such a request
                        // is answered with 2.
                        if (_Data.Length == 13)
                        {
                            bool[] In_bHWMonitor = new bool[13];
                            for (int i = 0; i < 13; i++)
                            {
                                // Only the exact text "1" turns a switch on. Example:
                                // "1_0_1_0_0_0_0_0_0_0_0_0_0" turns on switches 0 and 2 and turns
                                // the rest off.
                                In_bHWMonitor[i] = _Data[i] == "1";
                            }

                            // The 1/2 status built here is returned to the caller.
                            byte[] CMD_Response = {(byte)(DataCenter._C_Case.ShowSHWMonitor(In_bHWMonitor, true) ? 1 : 2 ) };
                            return CMD_Response;
                        }
                        else
                        {
                            byte[] CMD_Response = { 2 };
                            return CMD_Response;
                        }
                    }
                }
                //7G15_GetFWVersion
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_7G15_GetFWVersion, 0, 3) == 0)
                {
                    if (DataCenter._C_Case != null)
                    {
                        return Encoding.UTF8.GetBytes(DataCenter._C_Case.FwVersion_Current.ToString());
                    }
                }
                #endregion
                #region Case API
                //IsConnected
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_IsConnected, 0, 2) == 0)
                {
                    if (DataCenter._C_Case != null)
                    {
                        // With a null _C_Case the reply is 0 instead, so 0, 1 and 2 are three
                        // distinct answers.
                        return new byte[] { (byte)(DataCenter._C_Case.init ? 1 : 2) };
                    }
                }
                //GetModelIndex
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_GetModelIndex, 0, 2) == 0)
                {
                    if (DataCenter._C_Case != null)
                    {
                        // A negative ModelIndex such as -1 is reported as 0, which looks the same
                        // as index 0.
                        return new byte[] { (byte)(DataCenter._C_Case.ModelIndex > -1 ? DataCenter._C_Case.ModelIndex : 0) };
                    }
                }
                //GetMonitor
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_GetMonitor, 0, 2) == 0)
                {
                    if (DataCenter._C_Case != null)
                    {
                        // Twelve fields in the order given by the index comments, each followed by
                        // ';'. Splitting the text on ';' therefore yields a 13th, empty part.
                        // Numbers are formatted with the current culture.
                        strResult += string.Format("{0};", DataCenter._C_Case.device_EAC8.FanControl.Temperature_Inlet); //0
                        strResult += string.Format("{0};", DataCenter._C_Case.device_EAC8.FanControl.Temperature_Outlet); //1
                        strResult += string.Format("{0};", DataCenter._C_Case.device_EAC8.FanControl.Temperature_Sensor_1); //2
                        strResult += string.Format("{0};", DataCenter._C_Case.device_EAC8.FanControl.Temperature_Sensor_2); //3
                        strResult += string.Format("{0};", DataCenter._C_Case.device_EAC8.FanControl.Fan1.Speed); //4
                        strResult += string.Format("{0};", DataCenter._C_Case.device_EAC8.FanControl.Fan1.Duty); //5
                        strResult += string.Format("{0};", DataCenter._C_Case.device_EAC8.FanControl.Fan2.Speed); //6
                        strResult += string.Format("{0};", DataCenter._C_Case.device_EAC8.FanControl.Fan2.Duty); //7
                        strResult += string.Format("{0};", DataCenter._C_Case.device_EAC8.FanControl.Fan3.Speed); //8
                        strResult += string.Format("{0};", DataCenter._C_Case.device_EAC8.FanControl.Fan3.Duty); //9
                        strResult += string.Format("{0};", DataCenter._C_Case.device_EAC8.FanControl.Fan4.Speed); //10
                        strResult += string.Format("{0};", DataCenter._C_Case.device_EAC8.FanControl.Fan4.Duty); //11

                        return Encoding.UTF8.GetBytes(strResult);
                    }
                }
                //SetSmartFanValue
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetSmartFanValue, 0, 2) == 0)
                {
                    if (DataCenter._C_Case != null)
                    {
                        //Trim RequestData
                        string[] _Data = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2).Split(';');

                        // The payload after the two command bytes works like this: field 0 picks
                        // the table, then temperature and duty alternate for points 1 to 4, so
                        // nine fields are needed. Example: "0;30;20;45;40;60;70;75;100" sets point
                        // 1 to 30/20 and point 4 to 75/100 in table 0. Missing fields, or text
                        // outside 0 to 255, throw, and the exception leaves DataResponse.
                        byte _iIndex = Convert.ToByte(_Data[0]);    //0:AT or 1:GT

                        for (int i = 1; i <= 4; i++)
                        {
                            // Point i's temperature is field 2i-1 and its duty is field 2i. Each
                            // value is stored and also sent through C_Client.SendData as a key
                            // path such as "Component\Case\Fan\Fan0,T1,30".
                            DataCenter._C_Case.Fan_SetTemp[_iIndex][i - 1] = Convert.ToByte(_Data[(i * 2) - 1]);
                            strResult = string.Format("{0}{1},{2},{3}", "Component\\Case\\Fan\\Fan", _Data[0], "T" + i, _Data[(i * 2) - 1]);
                            result = Encoding.UTF8.GetBytes(strResult);
                            // Array.Resize keeps the eight header bytes of the shared buffer and
                            // sets its length to 8 plus this text. The text is copied from offset
                            // 8, so no bytes from a longer earlier text remain.
                            Array.Resize(ref DataCenter.CMD_REG_SetKeyIntValue, 8 + result.Length);
                            Array.Copy(result, 0, DataCenter.CMD_REG_SetKeyIntValue, 8, result.Length);
                            C_Client.SendData(9999, DataCenter.CMD_REG_SetKeyIntValue);

                            DataCenter._C_Case.Fan_SetDuty[_iIndex][i - 1] = Convert.ToByte(_Data[(i * 2)]);
                            strResult = string.Format("{0}{1},{2},{3}", "Component\\Case\\Fan\\Fan", _Data[0], "D" + i, _Data[(i * 2)]);
                            result = Encoding.UTF8.GetBytes(strResult);
                            Array.Resize(ref DataCenter.CMD_REG_SetKeyIntValue, 8 + result.Length);
                            Array.Copy(result, 0, DataCenter.CMD_REG_SetKeyIntValue, 8, result.Length);
                            C_Client.SendData(9999, DataCenter.CMD_REG_SetKeyIntValue);
                        }
                        // Entries 4 to 6 of the chosen row repeat point 4, so each row needs at
                        // least seven entries. These copies are not sent through C_Client.
                        byte T4 = DataCenter._C_Case.Fan_SetTemp[_iIndex][3];
                        byte D4 = DataCenter._C_Case.Fan_SetDuty[_iIndex][3];
                        for (int i = 4; i < 7; i++)
                        {
                            DataCenter._C_Case.Fan_SetTemp[_iIndex][i] = T4;
                            DataCenter._C_Case.Fan_SetDuty[_iIndex][i] = D4;
                        }
                    }
                }
                //SetSilent
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetSilent, 0, 2) == 0)
                {
                    if (DataCenter._C_Case != null)
                    {
                        DataCenter._C_Case.SetFanControl(0); //0=Silent
                    }
                }
                //SetGameMode
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetGameMode, 0, 2) == 0)
                {
                    if (DataCenter._C_Case != null)
                    {
                        DataCenter._C_Case.SetFanControl(2); //2=Turbo
                    }
                }
                //SetCustomize
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetCustomize, 0, 2) == 0)
                {
                    if (DataCenter._C_Case != null)
                    {
                        DataCenter._C_Case.SetFanControl(3);
                    }
                }

                #endregion
            }




            // This line is also reached after every setter command, so a reply of 0 doesn't tell
            // whether a command ran.
            return new byte[] { 0 };
        }

    }


}
