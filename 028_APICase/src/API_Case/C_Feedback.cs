/*
 * Answers byte-coded requests about the case device and returns a byte-array reply. DataResponse
 * checks the request against the command codes held in DataCenter, in a fixed if/else order. It
 * reads from or acts on the shared DataCenter._C_Case instance, writes some settings to the
 * registry through C_Registry, and logs through DataCenter.Print. Query commands return their own
 * payload. Set commands, unmatched requests and requests that arrive while _C_Case is null all end
 * with the one-byte reply {0}.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Text;

namespace API_Case
{
    internal static class C_Feedback
    {
        /// <summary>
        /// The reply conventions are: 1 for yes or success, 2 for no or failure, and {0} when no
        /// branch returns earlier. Branch order matters. The three-byte prefixes 01 01 04 and 01 01
        /// 01 both start with 01 01, which is CMD_SetSmartFanValue's two-byte prefix. They win only
        /// because they are tested before it.
        /// </summary>
        internal static Byte[] DataResponse(Byte[] RequestData)
        {
            String sOutput = "";
            Byte[] SendData;
            // An empty request skips every command test and gets {0}.
            if (RequestData.Length != 0)
            {
                // A CompareBytes result of 0 is treated as a match throughout.
                if (C_API.CompareBytes(RequestData, DataCenter.CMD_IsConnected) == 0)
                {
                    if (DataCenter._C_Case != null)
                    {
                        // Reports 1 when the case is initialised and 2 otherwise. The IsSConnected
                        // and IsDConnected branches below return the same answer.
                        SendData = new Byte[1] { (Byte)(DataCenter._C_Case.init ? 1 : 2) };
                        return SendData;
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_IsSConnected) == 0)
                {
                    if (DataCenter._C_Case != null)
                    {
                        SendData = new Byte[1] { (Byte)(DataCenter._C_Case.init ? 1 : 2) };
                        return SendData;
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_IsDConnected) == 0)
                {
                    if (DataCenter._C_Case != null)
                    {
                        SendData = new Byte[1] { (Byte)(DataCenter._C_Case.init ? 1 : 2) };
                        return SendData;
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_GetModelIndex) == 0)
                {
                    if (DataCenter._C_Case != null)
                    {
                        // A negative model index is reported as 0.
                        SendData = new Byte[1] { (Byte)((DataCenter._C_Case.ModelIndex > -1) ? DataCenter._C_Case.ModelIndex : 0) };
                        return SendData;
                    }

                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_GetMonitor) == 0)
                {
                    // The reply has twelve values, each followed by ';', encoded as UTF-8. The
                    // order is four temperatures (inlet, outlet, sensor 1, sensor 2), then a speed
                    // and duty pair for each of Fan1 to Fan4, e.g. "30;35;...;1200;40;".
                    if (DataCenter._C_Case != null && DataCenter._C_Case.device_EAC8 != null)
                    {
                        sOutput += String.Format("{0};", DataCenter._C_Case.device_EAC8.FanControl.Temperature_Inlet);
                        sOutput += String.Format("{0};", DataCenter._C_Case.device_EAC8.FanControl.Temperature_Outlet);
                        sOutput += String.Format("{0};", DataCenter._C_Case.device_EAC8.FanControl.Temperature_Sensor_1);
                        sOutput += String.Format("{0};", DataCenter._C_Case.device_EAC8.FanControl.Temperature_Sensor_2);
                        sOutput += String.Format("{0};", DataCenter._C_Case.device_EAC8.FanControl.Fan1.Speed);
                        sOutput += String.Format("{0};", DataCenter._C_Case.device_EAC8.FanControl.Fan1.Duty);
                        sOutput += String.Format("{0};", DataCenter._C_Case.device_EAC8.FanControl.Fan2.Speed);
                        sOutput += String.Format("{0};", DataCenter._C_Case.device_EAC8.FanControl.Fan2.Duty);
                        sOutput += String.Format("{0};", DataCenter._C_Case.device_EAC8.FanControl.Fan3.Speed);
                        sOutput += String.Format("{0};", DataCenter._C_Case.device_EAC8.FanControl.Fan3.Duty);
                        sOutput += String.Format("{0};", DataCenter._C_Case.device_EAC8.FanControl.Fan4.Speed);
                        sOutput += String.Format("{0};", DataCenter._C_Case.device_EAC8.FanControl.Fan4.Duty);
                        return Encoding.UTF8.GetBytes(sOutput);
                    }

                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetSilent) == 0)
                {
                    if (DataCenter._C_Case != null)
                    {
                        // The mode setters pass a fixed byte to SetFanControl (0, 2 or 3) and
                        // return nothing of their own, so the caller receives {0}.
                        DataCenter._C_Case.SetFanControl((Byte)0);
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetGameMode) == 0)
                {
                    if (DataCenter._C_Case != null)
                    {
                        DataCenter._C_Case.SetFanControl((Byte)2);
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetCustomize) == 0)
                {
                    if (DataCenter._C_Case != null)
                    {
                        DataCenter._C_Case.SetFanControl((Byte)3);
                    }
                }
                #region 7G15
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_IsShowVGA) == 0)
                {
                    // This answer comes from the DataCenter.SupportVGA flag, so it needs no
                    // _C_Case instance.
                    SendData = new Byte[] { (Byte)(DataCenter.SupportVGA ? 1 : 2) };
                    return SendData;
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_7G15_GetFWVersion) == 0)// 7G15_GetFWVersion
                {
                    if (DataCenter._C_Case != null)
                    {
                        return Encoding.UTF8.GetBytes(DataCenter._C_Case.FwVersion_Current.ToString());
                    }
                }
                #endregion
                #region Setkey
                else if (C_API.CompareBytes(RequestData, CMD_Setkey_Case_Fan_Reg, 0, 6) == 0)
                {
                    Byte[] arrKeyValue = new Byte[RequestData.Length - 8];
                    Array.Copy(RequestData, 8, arrKeyValue, 0, arrKeyValue.Length);
                    String sKeyValue = Encoding.UTF8.GetString(arrKeyValue);
                    String[] arrData = sKeyValue.Split(',');
                    C_Registry.SetKeyValue("Component\\Case\\Fan", arrData[0], arrData[1], RegistryValueKind.String);
                }
                else if (C_API.CompareBytes(RequestData, CMD_Setkey_Case_LCD_Reg, 0, 6) == 0)
                {
                    Byte[] arrKeyValue = new Byte[RequestData.Length - 8];
                    Array.Copy(RequestData, 8, arrKeyValue, 0, arrKeyValue.Length);
                    String sKeyValue = Encoding.UTF8.GetString(arrKeyValue);
                    String[] arrData = sKeyValue.Split(',');
                    C_Registry.SetKeyValue("Component\\Case\\LCD", arrData[0], arrData[1], RegistryValueKind.String);
                }
                else if (C_API.CompareBytes(RequestData, CMD_Setkey_Case_Service_Reg, 0, 6) == 0)
                {
                    Byte[] arrKeyValue = new Byte[RequestData.Length - 8];
                    Array.Copy(RequestData, 8, arrKeyValue, 0, arrKeyValue.Length);
                    String sKeyValue = Encoding.UTF8.GetString(arrKeyValue);
                    String[] arrData = sKeyValue.Split(',');
                    C_Registry.SetKeyValue("Component\\Case\\Service", arrData[0], arrData[1], RegistryValueKind.String);
                }
                #endregion
                #region set Motherboard monitor
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_7G15_SetHWMonitor, 0, 3) == 0 && RequestData.Length == 28)
                {
                    if (DataCenter._C_Case != null)
                    {
                        String sSHWMonitorAllItem = Encoding.UTF8.GetString(RequestData, 3, RequestData.Length - 3);
                        string[] TEMP = sSHWMonitorAllItem.Split(';');
                        if (TEMP.Length == 13)
                        {
                            bool[] arrData = new bool[13];
                            for (int iIndex = 0; iIndex < 13; iIndex++)
                            {
                                // Only the text "1" counts as true. Any other field becomes false.
                                arrData[iIndex] = (TEMP[iIndex] == "1") ? true : false;
                            }
                            SendData = new Byte[] { (Byte)((DataCenter._C_Case.ShowSHWMonitor(arrData, true)) ? 1 : 2) };
                        }
                        else
                        {
                            // A payload that does not split into exactly 13 fields is answered
                            // with 2.
                            SendData = new Byte[1] { (Byte)2 };
                        }
                        return SendData;
                    }
                }
                #endregion
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetProfile, 0, 2) == 0)
                {
                    // The bytes after the two-byte prefix are UTF-8 JSON for a ProfileObj. The
                    // payload is logged before it is parsed.
                    Byte[] arrProfileValue = new Byte[RequestData.Length - 2];
                    Array.Copy(RequestData, 2, arrProfileValue, 0, arrProfileValue.Length);
                    String sProfile = Encoding.UTF8.GetString(arrProfileValue);
                    DataCenter.Print(sProfile);
                    // The profile is replaced and UpdateProfile is called only when a profile
                    // object already exists. Otherwise the request is just logged as failed.
                    if (DataCenter._C_Case != null && DataCenter._C_Case._ProfileObj != null)
                    {
                        DataCenter._C_Case._ProfileObj = JsonClass.JavaScriptDeserialize<ProfileObj>(sProfile);
                        DataCenter._C_Case.UpdateProfile();
                        DataCenter.Print("Update profile finish. " + sProfile);
                    }
                    else
                    {
                        DataCenter.Print("Set profile fail. Beacuse the obj is null.");
                    }
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetTempUint, 0, 3) == 0)
                {
                    // This command only logs its payload and changes no state.
                    Byte[] arrData = new byte[RequestData.Length - 3];
                    Array.Copy(RequestData, 3, arrData, 0, arrData.Length);
                    DataCenter.Print(Encoding.UTF8.GetString(arrData));
                }
                else if (C_API.CompareBytes(RequestData, DataCenter.CMD_SetSmartFanValue, 0, 2) == 0)// Smart Mode
                {
                    if (DataCenter._C_Case != null)
                    {
                        Byte[] arrData = new byte[RequestData.Length - 2];
                        Array.Copy(RequestData, 2, arrData, 0, arrData.Length);
                        // The expected payload is "id;T1;D1;T2;D2;T3;D3;T4;D4", nine fields in
                        // all.
                        string[] arrSmartMode = Encoding.UTF8.GetString(arrData).Split(';');
                        Byte iFanID = Convert.ToByte(arrSmartMode[0]);
                        // For point n, temperatures come from field 2n-1 and duties from field 2n.
                        // With n=1 to 4 that reads fields 1,3,5,7 and 2,4,6,8. Each value is
                        // stored in memory and also as a DWord T{n}/D{n} under Fan{id}. The
                        // registry key uses the id text exactly as sent.
                        for (int iIndex = 1; iIndex <= 4; iIndex++)
                        {
                            DataCenter._C_Case.Fan_SetTemp[iFanID][iIndex - 1] = Convert.ToByte(arrSmartMode[iIndex * 2 - 1]);
                            C_Registry.SetKeyValue(String.Format("Component\\Case\\Fan\\Fan{0}", arrSmartMode[0]), String.Format("T{0}", iIndex), arrSmartMode[iIndex * 2 - 1], RegistryValueKind.DWord);
                            DataCenter._C_Case.Fan_SetDuty[iFanID][iIndex - 1] = Convert.ToByte(arrSmartMode[iIndex * 2]);
                            C_Registry.SetKeyValue(String.Format("Component\\Case\\Fan\\Fan{0}", arrSmartMode[0]), String.Format("D{0}", iIndex), arrSmartMode[iIndex * 2], RegistryValueKind.DWord);
                        }
                        // The fourth point is copied into slots 4 to 6, so the curve stays flat
                        // above the last set temperature. For example,
                        // "1;30;20;40;35;50;60;70;100" gives Fan1 T4=70, D4=100, and the same pair
                        // in slots 4, 5 and 6.
                        Byte iTemp = DataCenter._C_Case.Fan_SetTemp[iFanID][3];
                        Byte iDuty = DataCenter._C_Case.Fan_SetDuty[iFanID][3];
                        for (int iIndex = 4; iIndex < 7; iIndex++)
                        {
                            DataCenter._C_Case.Fan_SetTemp[iFanID][iIndex] = iTemp;
                            DataCenter._C_Case.Fan_SetDuty[iFanID][iIndex] = iDuty;
                        }
                    }
                }
            }


            SendData = new Byte[] { (Byte)0 };
            return SendData;
        }
        #region Setkey
        /// <summary>
        /// The three Setkey prefixes share their first five bytes. The last byte chooses the
        /// registry branch: 01 for Fan, 02 for LCD, 03 for Service.
        /// </summary>
        private static Byte[] CMD_Setkey_Case_Fan_Reg = { 0x05, 0x03, 0x02, 0x00, 0x00, 0x01 };// SetKey
        private static Byte[] CMD_Setkey_Case_LCD_Reg = { 0x05, 0x03, 0x02, 0x00, 0x00, 0x02 };// SetKey
        private static Byte[] CMD_Setkey_Case_Service_Reg = { 0x05, 0x03, 0x02, 0x00, 0x00, 0x03 };// SetKey
        #endregion
    }
}
