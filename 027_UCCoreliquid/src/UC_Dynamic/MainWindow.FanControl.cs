/*
 * Polls the device for monitor data and moves the live ball on each of three fan-curve views. It
 * also sends customized temperature/duty curves to the device, and can restore them to defaults or
 * reload them from the registry. Commands go through C_Client.SendData using a MainData command
 * array: its first two bytes are kept and a UTF-8 text payload is placed after them. FanModeIndex
 * picks which set of views and which row of _Struct_Coreliquid is used, and CurFanIndex picks the
 * fan whose curve is sent. StrBuffer, ByteBuffer and JSON_Bytes are shared scratch fields reused
 * by several methods here, including the background task started on reset.
 */
using CS_CommonAPI;
using System;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace UC_Dynamic
{
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Requests one monitor snapshot and updates the live ball on all three views of the active
        /// mode. bRestart true calls SetRealBallStartPoint instead of SetRealBallPoint. Nothing is
        /// sent while MainData.bUploading or bUnLoad is set. Any exception, such as a non-numeric
        /// or out-of-range field, is caught and printed.
        /// </summary>
        public void ThreadUpdateUI(bool bRestart = false)
        {
            try
            {
                if (MainData.bUploading == false && bUnLoad == false)
                {
                    ByteBuffer = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_GetMonitor);
                    // Debug logging happens only when the registry value IsDebug under MB equals
                    // 1.
                    if (C_Registry.GetKeyIntValue("MB", "IsDebug") == 1)
                    {
                        DataCenter.Print("CMD_GetMonitor : " + ByteBuffer.Length.ToString());
                    }

                    // Replies of 10 bytes or fewer are ignored, so the previous readings and ball
                    // positions stay as they were.
                    if (ByteBuffer.Length > 10)
                    {
                        StrBuffer = Encoding.UTF8.GetString(ByteBuffer);

                        // The record is semicolon-separated and needs at least 15 fields: fields
                        // 0-3 are temperatures, 4-13 are five speed/duty pairs and 14 is the
                        // current temperature. Any extra fields are ignored.
                        string[] strData = StrBuffer.Split(';');
                        if (strData.Length >= 15)
                        {
                            // Example: a reply starting "40;41;42;43;1200;55" sets Temperature to
                            // 40, 41, 42, 43 and fan 0 to speed 1200, duty 55.
                            for (int i = 0; i < 4; i++)
                            {
                                Temperature[i] = Convert.ToInt16(strData[i]);
                            }

                            // Fan i reads its speed from field 4+2i and its duty from field 5+2i,
                            // so fan 3 uses fields 10 and 11. Duty goes through Convert.ToByte, so
                            // a value over 255 throws. That ends the update with the earlier
                            // fields already stored.
                            for (int i = 0; i < 5; i++)
                            {
                                CurFanMonitor[i].Speed = Convert.ToInt16(strData[4 + (i * 2)]);
                                CurFanMonitor[i].Duty = Convert.ToByte(strData[4 + ((i * 2) + 1)]);
                            }

                            CurTemp = Convert.ToInt16(strData[14]);

                            // View 0 follows the fan picked by ClickIndex. A stopped fan (speed 0)
                            // is drawn at duty 0 whatever duty was reported, and the first
                            // argument is 100 in every call.
                            if (CurFanMonitor[ClickIndex].Speed == 0)
                            {
                                // bRestart selects the start-point call. FanModeIndex 4 targets
                                // the Customize views, 3 the Smart views, and any other value the
                                // plain _View_SamrtFAN views.
                                if (bRestart)
                                {
                                    if (FanModeIndex == 4)
                                    {
                                        _View_SamrtFAN_Customize[0].SetRealBallStartPoint(100, 0, 0);
                                    }
                                    else if (FanModeIndex == 3)
                                    {
                                        _View_SamrtFAN_Smart[0].SetRealBallStartPoint(100, 0, 0);
                                    }
                                    else
                                    {
                                        _View_SamrtFAN[0].SetRealBallStartPoint(100, 0, 0);
                                    }
                                }
                                else
                                {
                                    if (FanModeIndex == 4)
                                    {
                                        _View_SamrtFAN_Customize[0].SetRealBallPoint(100, 0, 0);
                                    }
                                    else if (FanModeIndex == 3)
                                    {
                                        _View_SamrtFAN_Smart[0].SetRealBallPoint(100, 0, 0);
                                    }
                                    else
                                    {
                                        _View_SamrtFAN[0].SetRealBallPoint(100, 0, 0);
                                    }
                                }
                            }
                            else
                            {
                                if (bRestart)
                                {
                                    if (FanModeIndex == 4)
                                    {
                                        _View_SamrtFAN_Customize[0].SetRealBallStartPoint(100, CurFanMonitor[ClickIndex].Duty, CurFanMonitor[ClickIndex].Speed);
                                    }
                                    else if (FanModeIndex == 3)
                                    {
                                        _View_SamrtFAN_Smart[0].SetRealBallStartPoint(100, CurFanMonitor[ClickIndex].Duty, CurFanMonitor[ClickIndex].Speed);
                                    }
                                    else
                                    {
                                        _View_SamrtFAN[0].SetRealBallStartPoint(100, CurFanMonitor[ClickIndex].Duty, CurFanMonitor[ClickIndex].Speed);
                                    }
                                }
                                else
                                {
                                    if (FanModeIndex == 4)
                                    {
                                        _View_SamrtFAN_Customize[0].SetRealBallPoint(100, CurFanMonitor[ClickIndex].Duty, CurFanMonitor[ClickIndex].Speed);
                                    }
                                    else if (FanModeIndex == 3)
                                    {
                                        _View_SamrtFAN_Smart[0].SetRealBallPoint(100, CurFanMonitor[ClickIndex].Duty, CurFanMonitor[ClickIndex].Speed);
                                    }
                                    else
                                    {
                                        _View_SamrtFAN[0].SetRealBallPoint(100, CurFanMonitor[ClickIndex].Duty, CurFanMonitor[ClickIndex].Speed);
                                    }
                                }
                            }

                            // View 1 always shows fan 3, with the same zero-speed and mode rules
                            // as view 0.
                            if (CurFanMonitor[3].Speed == 0)
                            {
                                if (bRestart)
                                {
                                    if (FanModeIndex == 4)
                                    {
                                        _View_SamrtFAN_Customize[1].SetRealBallStartPoint(100, 0, 0);
                                    }
                                    else if (FanModeIndex == 3)
                                    {
                                        _View_SamrtFAN_Smart[1].SetRealBallStartPoint(100, 0, 0);
                                    }
                                    else
                                    {
                                        _View_SamrtFAN[1].SetRealBallStartPoint(100, 0, 0);
                                    }
                                }
                                else
                                {
                                    if (FanModeIndex == 4)
                                    {
                                        _View_SamrtFAN_Customize[1].SetRealBallPoint(100, 0, 0);
                                    }
                                    else if (FanModeIndex == 3)
                                    {
                                        _View_SamrtFAN_Smart[1].SetRealBallPoint(100, 0, 0);
                                    }
                                    else
                                    {
                                        _View_SamrtFAN[1].SetRealBallPoint(100, 0, 0);
                                    }
                                }
                            }
                            else
                            {
                                if (bRestart)
                                {
                                    if (FanModeIndex == 4)
                                    {
                                        _View_SamrtFAN_Customize[1].SetRealBallStartPoint(100, CurFanMonitor[3].Duty, CurFanMonitor[3].Speed);
                                    }
                                    else if (FanModeIndex == 3)
                                    {
                                        _View_SamrtFAN_Smart[1].SetRealBallStartPoint(100, CurFanMonitor[3].Duty, CurFanMonitor[3].Speed);
                                    }
                                    else
                                    {
                                        _View_SamrtFAN[1].SetRealBallStartPoint(100, CurFanMonitor[3].Duty, CurFanMonitor[3].Speed);
                                    }
                                }
                                else
                                {
                                    if (FanModeIndex == 4)
                                    {
                                        _View_SamrtFAN_Customize[1].SetRealBallPoint(100, CurFanMonitor[3].Duty, CurFanMonitor[3].Speed);
                                    }
                                    else if (FanModeIndex == 3)
                                    {
                                        _View_SamrtFAN_Smart[1].SetRealBallPoint(100, CurFanMonitor[3].Duty, CurFanMonitor[3].Speed);
                                    }
                                    else
                                    {
                                        _View_SamrtFAN[1].SetRealBallPoint(100, CurFanMonitor[3].Duty, CurFanMonitor[3].Speed);
                                    }
                                }
                            }

                            // View 2 always shows fan 4, again with the same zero-speed and mode
                            // rules.
                            if (CurFanMonitor[4].Speed == 0)
                            {
                                if (bRestart)
                                {
                                    if (FanModeIndex == 4)
                                    {
                                        _View_SamrtFAN_Customize[2].SetRealBallStartPoint(100, 0, 0);
                                    }
                                    else if (FanModeIndex == 3)
                                    {
                                        _View_SamrtFAN_Smart[2].SetRealBallStartPoint(100, 0, 0);
                                    }
                                    else
                                    {
                                        _View_SamrtFAN[2].SetRealBallStartPoint(100, 0, 0);
                                    }
                                }
                                else
                                {
                                    if (FanModeIndex == 4)
                                    {
                                        _View_SamrtFAN_Customize[2].SetRealBallPoint(100, 0, 0);
                                    }
                                    else if (FanModeIndex == 3)
                                    {
                                        _View_SamrtFAN_Smart[2].SetRealBallPoint(100, 0, 0);
                                    }
                                    else
                                    {
                                        _View_SamrtFAN[2].SetRealBallPoint(100, 0, 0);
                                    }
                                }
                            }
                            else
                            {
                                if (bRestart)
                                {
                                    if (FanModeIndex == 4)
                                    {
                                        _View_SamrtFAN_Customize[2].SetRealBallStartPoint(100, CurFanMonitor[4].Duty, CurFanMonitor[4].Speed);
                                    }
                                    else if (FanModeIndex == 3)
                                    {
                                        _View_SamrtFAN_Smart[2].SetRealBallStartPoint(100, CurFanMonitor[4].Duty, CurFanMonitor[4].Speed);
                                    }
                                    else
                                    {
                                        _View_SamrtFAN[2].SetRealBallStartPoint(100, CurFanMonitor[4].Duty, CurFanMonitor[4].Speed);
                                    }
                                }
                                else
                                {
                                    if (FanModeIndex == 4)
                                    {
                                        _View_SamrtFAN_Customize[2].SetRealBallPoint(100, CurFanMonitor[4].Duty, CurFanMonitor[4].Speed);
                                    }
                                    else if (FanModeIndex == 3)
                                    {
                                        _View_SamrtFAN_Smart[2].SetRealBallPoint(100, CurFanMonitor[4].Duty, CurFanMonitor[4].Speed);
                                    }
                                    else
                                    {
                                        _View_SamrtFAN[2].SetRealBallPoint(100, CurFanMonitor[4].Duty, CurFanMonitor[4].Speed);
                                    }
                                }
                            }

                            // Requests a redraw once all three balls are placed.
                            this.InvalidateVisual();
                        }
                    }
                }
                else if (bUnLoad == false)
                {
                    DataCenter.Print("K bUploading : " + MainData.bUploading.ToString());
                    DataCenter.Print("K bUnLoad : " + bUnLoad.ToString());
                }
            }
            catch (Exception exp)
            {
                DataCenter.Print("ThreadUpdateUI Error : " + exp.Message);
            }
        }

        /// <summary>
        /// Sends the four-point curve of fan CurFanIndex from mode row FanModeIndex with
        /// CMD_SetSmartFanValue. Callers must set both indices first; Cb_Reset_Click sets
        /// FanModeIndex to 4 so that the Customize curves are the ones sent.
        /// </summary>
        public void ApplyFanControl()
        {
            StrBuffer = "";
            // The payload lists the points as T0;D0;T1;D1;T2;D2;T3;D3; and ends with a semicolon.
            // Example: fan 3 with T {30,50,70,90} and D {20,40,60,100} becomes
            // "3;30;20;50;40;70;60;90;100;" once the index is prefixed.
            for (int i = 0; i < 4; i++)
            {
                StrBuffer += _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[i] + ";" +
                                            _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[i] + ";";
            }

            JSON_Bytes = Encoding.UTF8.GetBytes(string.Format("{0};{1}", CurFanIndex, StrBuffer));

            // Resizing to 2 + payload length keeps the two existing header bytes and drops any
            // longer tail left by a previous call. The copy then writes the payload from offset 2.
            Array.Resize(ref MainData.CMD_SetSmartFanValue, 2 + JSON_Bytes.Length);
            Array.Copy(JSON_Bytes, 0, MainData.CMD_SetSmartFanValue, 2, JSON_Bytes.Length);

            // The reply lands in ByteBuffer and is not inspected here.
            ByteBuffer = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetSmartFanValue);
        }

        /// <summary>
        /// Builds the same curve payload as ApplyFanControl but sends it with CMD_SetAllSync,
        /// resizing that command the same way.
        /// </summary>
        public void ApplySyncFanControl()
        {
            StrBuffer = "";
            for (int i = 0; i < 4; i++)
            {
                StrBuffer += _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[i] + ";" +
                                            _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[i] + ";";
            }

            JSON_Bytes = Encoding.UTF8.GetBytes(string.Format("{0};{1}", CurFanIndex, StrBuffer));

            Array.Resize(ref MainData.CMD_SetAllSync, 2 + JSON_Bytes.Length);
            Array.Copy(JSON_Bytes, 0, MainData.CMD_SetAllSync, 2, JSON_Bytes.Length);

            ByteBuffer = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetAllSync);
        }

        /// <summary>
        /// Resets one Customize curve to the defaults held in Array_FanMode[2] and redraws its
        /// view. It then pushes the result to the device in a background task while a loading
        /// overlay plays. The sender must be a Button, because its Name selects which view is
        /// reset.
        /// </summary>
        private void Cb_Reset_Click(object sender, RoutedEventArgs e)
        {
            Canvas_Loading.Visibility = Visibility.Visible;
            story.Begin();

            Button Sender = sender as Button;

            // ApplyFanControl reads _Struct_Coreliquid[FanModeIndex], so setting 4 here makes the
            // task below send the Customize row.
            FanModeIndex = 4; //Customize

            switch (Sender.Name)
            {
                // Reset1 restores fans 0, 1 and 2 together but redraws view 0 from fan 0 only.
                // Each default table stores temperature in column 0 and duty in column 1 for each
                // of the four points.
                case "bt_Reset1":
                    for (int i = 0; i < 3; i++)
                    {
                        for (int t = 0; t < 4; t++)
                        {
                            _Struct_Coreliquid[4][i].Level_T[t] = Array_FanMode[2][i][t, 0];
                            _Struct_Coreliquid[4][i].Level_D[t] = Array_FanMode[2][i][t, 1];
                        }
                    }

                    // Ball numbers passed to SetSmartBall are 1-based, so point 0 is ball 1.
                    for (int i = 0; i < 4; i++)
                    {
                        _View_SamrtFAN_Customize[0].SetSmartBall(i + 1, _Struct_Coreliquid[4][0].Level_T[i], _Struct_Coreliquid[4][0].Level_D[i]);
                    }

                    // Link state returns to fan 1 alone: fan 1 is checked and locked, fans 2 and 3
                    // are unchecked and selectable, and all-sync is off.
                    cb_AllSync.IsChecked = false;
                    cb_LinkFan1.IsChecked = true;
                    cb_LinkFan2.IsChecked = false;
                    cb_LinkFan3.IsChecked = false;

                    cb_LinkFan1.IsEnabled = false;
                    cb_LinkFan2.IsEnabled = true;
                    cb_LinkFan3.IsEnabled = true;

                    // CurFanIndex 0 makes the task below send all three linked fans.
                    ClickIndex = 0;
                    CurFanIndex = 0;

                    bt_Reset1.Visibility = Visibility.Hidden;
                    ResetButton[0] = false;
                    break;
                // Reset2 restores fan 3, which is drawn on view 1.
                case "bt_Reset2":
                    for (int t = 0; t < 4; t++)
                    {
                        _Struct_Coreliquid[4][3].Level_T[t] = Array_FanMode[2][3][t, 0];
                        _Struct_Coreliquid[4][3].Level_D[t] = Array_FanMode[2][3][t, 1];
                    }

                    for (int i = 0; i < 4; i++)
                    {
                        _View_SamrtFAN_Customize[1].SetSmartBall(i + 1, _Struct_Coreliquid[4][3].Level_T[i], _Struct_Coreliquid[4][3].Level_D[i]);
                    }

                    CurFanIndex = 3;
                    bt_Reset2.Visibility = Visibility.Hidden;
                    ResetButton[1] = false;

                    break;
                // Reset3 restores fan 4, which is drawn on view 2.
                case "bt_Reset3":
                    for (int t = 0; t < 4; t++)
                    {
                        _Struct_Coreliquid[4][4].Level_T[t] = Array_FanMode[2][4][t, 0];
                        _Struct_Coreliquid[4][4].Level_D[t] = Array_FanMode[2][4][t, 1];
                    }

                    for (int i = 0; i < 4; i++)
                    {
                        _View_SamrtFAN_Customize[2].SetSmartBall(i + 1, _Struct_Coreliquid[4][4].Level_T[i], _Struct_Coreliquid[4][4].Level_D[i]);
                    }

                    CurFanIndex = 4;
                    bt_Reset3.Visibility = Visibility.Hidden;
                    ResetButton[2] = false;

                    break;

            }

            CalculBallPoint();

            // Device calls run off the UI thread. CurFanIndex below 3 means the Reset1 path, which
            // sends fans 0, 1 and 2 in turn and leaves CurFanIndex at 2. A value of 3 or 4 sends
            // that fan alone. A Name matching no case leaves CurFanIndex unchanged, and the task
            // still sends.
            Task.Factory.StartNew(() =>
            {
                if (CurFanIndex < 3)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        CurFanIndex = i;
                        ApplyFanControl();
                    }
                }
                else
                {
                    ApplyFanControl();
                }

                // CMD_SetCustomize carries a single zero byte after its two header bytes, giving a
                // three-byte command.
                JSON_Bytes = new byte[1];

                Array.Resize(ref MainData.CMD_SetCustomize, 2 + JSON_Bytes.Length);
                Array.Copy(JSON_Bytes, 0, MainData.CMD_SetCustomize, 2, JSON_Bytes.Length);

                ByteBuffer = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetCustomize);

                // The overlay and storyboard belong to the UI, so they are hidden and stopped
                // through the dispatcher after every send has returned.
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    Canvas_Loading.Visibility = Visibility.Hidden;
                    story.Stop();
                }));

            });
        }

        /// <summary>
        /// Reloads each fan's Customize curve from the registry, redraws the three Customize views,
        /// and leaves CurFanIndex as it was before the call.
        /// </summary>
        public void RefreshFanData()
        {
            int OldFanIndex = CurFanIndex;

            for (int i = 0; i < 5; i++)
            {
                // Fans with no registry key keep their current curve. Values T1-T4 and D1-D4 fill
                // slots 0-3 and are cast to byte.
                if (C_Registry.IsKeyExist(string.Format("Component\\Coreliquid\\Fan\\Fan{0}", i)) == true)
                {
                    for (int ii = 1; ii <= 4; ii++)
                    {
                        _Struct_Coreliquid[4][i].Level_T[ii - 1] = (byte)C_Registry.GetKeyIntValue(string.Format("Component\\Coreliquid\\Fan\\Fan{0}", i), "T" + ii.ToString());
                        _Struct_Coreliquid[4][i].Level_D[ii - 1] = (byte)C_Registry.GetKeyIntValue(string.Format("Component\\Coreliquid\\Fan\\Fan{0}", i), "D" + ii.ToString());
                    }
                }
            }

            // Views 0, 1 and 2 map to fans 0, 3 and 4, matching the views ThreadUpdateUI updates.
            // CurFanIndex is borrowed as the fan index here, which is why it was saved first.
            for (int i = 0; i < 3; i++)
            {
                switch (i)
                {
                    case 0:
                        CurFanIndex = 0;
                        break;
                    case 1:
                        CurFanIndex = 3;
                        break;
                    case 2:
                        CurFanIndex = 4;
                        break;
                }

                for (int ii = 0; ii < 4; ii++)
                {
                    _View_SamrtFAN_Customize[i].SetSmartBall(ii + 1, _Struct_Coreliquid[4][CurFanIndex].Level_T[ii], _Struct_Coreliquid[4][CurFanIndex].Level_D[ii]);
                }
            }

            // Restores the caller's selection before the ball positions are recalculated.
            CurFanIndex = OldFanIndex;

            CalculBallPoint();
        }
    }
}
