/*
 * Drives the fan-curve charts. It handles pointer moves and leaves over the three charts of the
 * active mode, polls live fan and temperature data into the moving indicator, and sends mode and
 * curve settings through C_Client. While a curve point is focused (FocusIndex > -1), a pointer
 * move drags it within bounds and in order with its neighbours, writing into _Struct_Coreliquid.
 * Otherwise the move hit-tests the CurBorderPoint regions to highlight a point and show its tip.
 * Charts 0, 1 and 2 map to fan slots 0, 3 and 4, and CurFanIndex carries the current slot between
 * the handlers, ApplyFanControl and the apply task. The reset and refresh paths reload curves from
 * Array_FanMode[4] or the registry, redraw the charts and then call CalculBallPoint.
 */
using CS_CommonAPI;
using CS_CommonAPI.ControlExtension;
using CS_CommonAPI.CustomizeControl;
using CS_CommonAPI.Manager;
using CS_CommonAPI.Service;
using CS_CommonAPI.UIControl;
using Microsoft.Win32;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Markup;

namespace UC_Coreliquid
{
    public partial class MainWindow_X : UserControl
    {
        #region MouseImp

        /// <summary>
        /// Runs on every pointer move over a chart. The view type is picked by substring of
        /// MainData.sFanMode ("Customize", "Silent", otherwise the default chart). The pointer
        /// position relative to that view goes into CurPoint, which then either drags the focused
        /// point or hit-tests for hover.
        /// </summary>
        private void _View_SamrtFAN_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            int index = 0;
            //Customize
            if ((MainData.sFanMode).Contains("Customize"))
            {
                // Tag holds the chart's position, 0 to 2, in the view array for the current mode.
                // The sender must be of that mode's view type for the cast to give a value.
                index = (int)(sender as View_SamrtFAN_Customize).Tag;
                CurPoint = e.GetPosition(_View_SamrtFAN_Customize[index]);
            }
            else if (MainData.sFanMode.Contains("Silent"))
            {
                index = (int)(sender as View_SamrtFAN_Silent).Tag;
                CurPoint = e.GetPosition(_View_SamrtFAN_Silent[index]);
            }
            else
            {
                index = (int)(sender as View_SamrtFAN).Tag;
                CurPoint = e.GetPosition(_View_SamrtFAN[index]);
            }

            // Maps chart index to fan slot: chart 0 to slot 0, chart 1 to slot 3, chart 2 to slot
            // 4. Any other Tag leaves CurFanIndex at its previous value.
            switch(index)
            {
                case 0: CurFanIndex = 0; break;
                case 1: CurFanIndex = 3; break;
                case 2: CurFanIndex = 4; break;
            }

            // Number of hit-test regions to scan in the hover branch: 5 when FanModeIndex is 1,
            // otherwise 4.
            int Level = FanModeIndex == 1 ? 5 : 4;

            // A non-negative FocusIndex means a point is being dragged. Mouse leave always sets it
            // back to -1.
            if (FocusIndex > -1)
            {
                // Bounds in 0 to 100 chart units. UpperWidth and OverWidth cap and floor MoveT,
                // and UpperHeight and OverHeight do the same for MoveD. Points 0 to 2 get a
                // horizontal cap of 80. Point 3 has OverWidth equal to UpperWidth, so it is pinned
                // at 81 horizontally and only moves vertically, above a per-slot floor.
                byte UpperHeight = 100, OverHeight = 0;
                byte UpperWidth = 100, OverWidth = 0;
                switch (CurFanIndex)
                {
                    case 0:
                        if (FocusIndex < 3)
                            UpperWidth = 80;
                        else
                        {
                            OverWidth = 81;
                            UpperWidth = 81;
                            OverHeight = 70;
                        }

                        break;
                    case 3:
                        // Slot 3 also gives points 0 to 2 a vertical floor of 60, where the other
                        // slots leave it at 0.
                        if (FocusIndex < 3)
                        {
                            UpperWidth = 80;
                            OverHeight = 60;
                        }
                        else
                        {
                            OverWidth = 81;
                            UpperWidth = 81;
                            OverHeight = 100;
                        }
                        break;
                    case 4:
                        if (FocusIndex < 3)
                            UpperWidth = 80;
                        else
                        {
                            OverWidth = 81;
                            UpperWidth = 81;
                            OverHeight = 40;
                        }
                        break;
                }

                // Horizontal scale is 6 pixels per unit: X = 300 gives 50. X = 540 gives 90, which
                // the width clamp below lowers to 80 for points 0 to 2 and raises or lowers to 81
                // for point 3. Math.Max keeps a pointer left of the chart at 0.
                MoveT = Convert.ToByte(Math.Max(0d, CurPoint.X / 6));
                if (MoveT > 100)
                    MoveT = 100;
                else if (MoveT < 0)
                    MoveT = 0;

                // The fixed 0 to 100 clamp runs first, then the per-point bounds narrow it.
                if (MoveT > UpperWidth)
                    MoveT = UpperWidth;
                else if (MoveT < OverWidth)
                    MoveT = OverWidth;

                // Vertical axis is inverted and scaled by 3.15 pixels per unit over a 315-pixel
                // height. Y = 0 gives 100, Y = 63 gives 80, Y = 315 gives 0, and anything lower on
                // the chart becomes 0 through Math.Max.
                MoveD = Convert.ToByte(Math.Max(0d, (315 - CurPoint.Y) / 3.15));
                if (MoveD > 100)
                    MoveD = 100;
                else if (MoveD < 0)
                    MoveD = 0;

                // Example: for slot 0, point 3 with Y = 200 gives MoveD 37, which is raised to the
                // floor of 70.
                if (MoveD > UpperHeight)
                    MoveD = UpperHeight;
                else if (MoveD < OverHeight)
                    MoveD = OverHeight;

                // A move is stored only if the curve stays ordered. MoveT must lie strictly
                // between the neighbours' Level_T, and MoveD must lie between the neighbours'
                // Level_D, with equality allowed. A rejected move changes nothing, and the point
                // stays at its last accepted position until a later move event passes.
                if (FocusIndex > -1)
                {
                    if (FocusIndex == 0)
                    {
                        // First point: checked only against point 1. Example: if point 1 is at T
                        // 40 and D 50, then MoveT 39 with MoveD 50 is accepted, but MoveT 40 is
                        // rejected.
                        if (MoveT < _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[FocusIndex + 1])
                        {
                            if (MoveD <= _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[FocusIndex + 1])
                            {
                                _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[FocusIndex] = MoveT;
                                _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[FocusIndex] = MoveD;
                                // SetSmartBall numbers points from 1, hence FocusIndex + 1.
                                _View_SamrtFAN_Customize[index].SetSmartBall(FocusIndex + 1, MoveT, MoveD);
                            }
                        }
                    }
                    else if (FocusIndex == 3)
                    {
                        // Last point: checked only against point 2, so the curve cannot fold back
                        // below it.
                        if (MoveT > _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[FocusIndex - 1])
                        {
                            if (MoveD >= _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[FocusIndex - 1])
                            {
                                _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[FocusIndex] = MoveT;
                                _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[FocusIndex] = MoveD;
                                _View_SamrtFAN_Customize[index].SetSmartBall(FocusIndex + 1, MoveT, MoveD);
                            }
                        }
                    }
                    else
                    {
                        // Middle points: example with neighbours at T 30 and 60, where MoveT 45 is
                        // accepted and 60 is not.
                        if (MoveT > _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[FocusIndex - 1] && MoveT < _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[FocusIndex + 1])
                        {
                            if (MoveD >= _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[FocusIndex - 1] && MoveD <= _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[FocusIndex + 1])
                            {
                                _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[FocusIndex] = MoveT;
                                _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[FocusIndex] = MoveD;
                                _View_SamrtFAN_Customize[index].SetSmartBall(FocusIndex + 1, MoveT, MoveD);
                            }
                        }
                    }
                }
            }
            else
            {
                // Hover mode. Each CurBorderPoint entry is read as left, top, right, bottom, with
                // strict comparisons, so a pointer exactly on an edge is outside. The first match
                // is highlighted and its tip shown, and the loop breaks so only one point is
                // marked.
                GetBool = false;
                for (int x = 0; x < Level; x++)
                {
                    if (CurPoint.X > CurBorderPoint[CurFanIndex][x][0] && CurPoint.X < CurBorderPoint[CurFanIndex][x][2] && CurPoint.Y > CurBorderPoint[CurFanIndex][x][1] && CurPoint.Y < CurBorderPoint[CurFanIndex][x][3])//在BorderObj範圍內
                    {
                        GetBool = true;
                        if ((MainData.sFanMode).Contains("Customize"))
                        {
                            _View_SamrtFAN_Customize[index].SetSmartBallColor(x, true);
                        }
                        else if ((MainData.sFanMode).Contains("Silent"))
                        {
                            _View_SamrtFAN_Silent[index].SetSmartBallColor(x, true);
                        }
                        else
                        {
                            _View_SamrtFAN[index].SetSmartBallColor(x, true);
                        }
                        Show_FAN_Tip(x, index);
                        break;
                    }
                }
                // No region contains the pointer, so the highlight is cleared with (0, false) and
                // the tip is hidden by passing -1 for both point and chart.
                if (!GetBool)
                {
                    if ((MainData.sFanMode).Contains("Customize"))
                    {
                        _View_SamrtFAN_Customize[index].SetSmartBallColor(0, false);
                    }
                    else if ((MainData.sFanMode).Contains("Silent"))
                    {
                        _View_SamrtFAN_Silent[index].SetSmartBallColor(0, false);
                    }
                    else
                    {
                        _View_SamrtFAN[index].SetSmartBallColor(0, false);
                    }
                    Show_FAN_Tip(-1, -1);
                }
            }
        }

        /// <summary>
        /// Leaving a chart hides the tip, clears the highlight and always ends any drag. If a drag
        /// was under way, the ball geometry is recalculated, and in custom mode (FanModeIndex 4)
        /// the edited group's reset button may appear.
        /// </summary>
        private void _View_SamrtFAN_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Grid_Tip.Visibility = System.Windows.Visibility.Hidden;
            int index = 0;
            if (MainData.sFanMode.Contains("Customize"))
            {
                index = (int)(sender as View_SamrtFAN_Customize).Tag;
                _View_SamrtFAN_Customize[index].SetSmartBallColor(0, false);
            }
            else if (MainData.sFanMode.Contains("Silent"))
            {
                index = (int)(sender as View_SamrtFAN_Silent).Tag;
                _View_SamrtFAN_Silent[index].SetSmartBallColor(0, false);
            }
            else
            {
                index = (int)(sender as View_SamrtFAN).Tag;
                _View_SamrtFAN[index].SetSmartBallColor(0, false);
            }

            if (FocusIndex > -1)
            {
                // Called whenever curve values have changed, as Cb_Reset_Click and RefreshFanData
                // also do after rewriting curves.
                CalculBallPoint();

                //reset button
                if (FanModeIndex == 4)
                {
                    // bRepeat turns true at the first of the four points whose Level_T or Level_D
                    // differs from Array_FanMode[2] for the same slot. Array_FanMode rows hold T
                    // at column 0 and D at column 1. The check runs only while the button is
                    // collapsed, so once shown it stays until a reset hides it. Slots 0 to 2 share
                    // bt_Reset1 and are all compared together.
                    bool bRepeat = false;
                    switch (CurFanIndex)
                    {
                        case 0:
                        case 1:
                        case 2:
                            if (bt_Reset1.Visibility == System.Windows.Visibility.Collapsed)
                            {
                                for (int x = 0; x < 3; x++)
                                {
                                    for (int y = 0; y < 4; y++)
                                    {
                                        if (_Struct_Coreliquid[FanModeIndex][x].Level_T[y] != Array_FanMode[2][x][y, 0] || _Struct_Coreliquid[FanModeIndex][x].Level_D[y] != Array_FanMode[2][x][y, 1])
                                        {
                                            bRepeat = true;
                                            break;
                                        }
                                    }
                                    if (bRepeat)
                                        break;
                                }

                                if (bRepeat)
                                {
                                    bt_Reset1.Visibility = System.Windows.Visibility.Visible;
                                    ResetButton[0] = true;
                                }
                            }
                            break;
                        // Slot 3 alone drives bt_Reset2, and ResetButton[1] records that it is
                        // shown.
                        case 3:
                            if (bt_Reset2.Visibility == System.Windows.Visibility.Collapsed)
                            {
                                for (int y = 0; y < 4; y++)
                                {
                                    if (_Struct_Coreliquid[FanModeIndex][3].Level_T[y] != Array_FanMode[2][3][y, 0] || _Struct_Coreliquid[FanModeIndex][3].Level_D[y] != Array_FanMode[2][3][y, 1])
                                    {
                                        bRepeat = true;
                                        break;
                                    }
                                }

                                if (bRepeat)
                                {
                                    bt_Reset2.Visibility = System.Windows.Visibility.Visible;
                                    ResetButton[1] = true;
                                }
                            }
                            break;
                        // Slot 4 alone drives bt_Reset3 and ResetButton[2].
                        case 4:
                            if (bt_Reset3.Visibility == System.Windows.Visibility.Collapsed)
                            {
                                for (int y = 0; y < 4; y++)
                                {
                                    if (_Struct_Coreliquid[FanModeIndex][4].Level_T[y] != Array_FanMode[2][4][y, 0] || _Struct_Coreliquid[FanModeIndex][4].Level_D[y] != Array_FanMode[2][4][y, 1])
                                    {
                                        bRepeat = true;
                                        break;
                                    }
                                }

                                if (bRepeat)
                                {
                                    bt_Reset3.Visibility = System.Windows.Visibility.Visible;
                                    ResetButton[2] = true;
                                }
                            }
                            break;
                    }
                }
            }

            // With the drag finished, the next pointer move goes back to hover testing.
            FocusIndex = -1;
        }
        #endregion


        #region Method
        /// <summary>
        /// Polls the monitor data once. It is skipped while MainData.bUploading is set or after
        /// bUnLoad. bRestart selects SetRealBallStartPoint instead of SetRealBallPoint for all
        /// three charts. A non-numeric field makes Convert throw, and the catch only prints the
        /// message, leaving any fields parsed before it already written.
        /// </summary>
        public void ThreadUpdateUI(bool bRestart = false)
        {
            try
            {
                if (!MainData.bUploading && bUnLoad == false)
                {
                    ByteBuffer = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_GetMonitor);
                    // Logging of the reply length is gated on the registry value IsDebug under MB
                    // being 1.
                    if (C_Registry.GetKeyIntValue("MB", "IsDebug") == 1)
                        DataCenter.Print("CMD_GetMonitor : " + ByteBuffer.Length.ToString());

                    if (ByteBuffer.Length > 10)
                    {
                        // ByteBuffer, StrBuffer and JSON_Bytes are fields shared with
                        // ApplyFanControl, which also runs on the apply task.
                        StrBuffer = System.Text.Encoding.UTF8.GetString(ByteBuffer);

                        string[] Values = StrBuffer.Split(';');
                        // Expected layout, semicolon-separated: fields 0 to 3 are Temperature, and
                        // fields 4 to 13 are five speed and duty pairs, with fan x's speed at 4 +
                        // 2x and its duty at 5 + 2x. For fan 3, speed is field 10 and duty is
                        // field 11. Field 14 is CurTemp. Replies with fewer than 15 fields are
                        // ignored.
                        if (Values.Length >= 15)
                        {
                            for (int x = 0; x < 4; x++)
                                Temperature[x] = Convert.ToInt16(Values[0 + x]);

                            for (int x = 0; x < 5; x++)
                            {
                                CurFanMonitor[x].Speed = Convert.ToInt16(Values[4 + x * 2]);
                                CurFanMonitor[x].Duty = Convert.ToByte(Values[4 + (x * 2 + 1)]);
                            }

                            CurTemp = Convert.ToInt16(Values[14]);

                            // Chart 0 follows the fan at ClickIndex, while charts 1 and 2 follow
                            // slots 3 and 4. The view array here is chosen by FanModeIndex (4
                            // Customize, 1 Silent, others default), not by MainData.sFanMode. A
                            // zero speed passes duty and speed as 0, whatever the duty field said.
                            if ((float)CurFanMonitor[ClickIndex].Speed == 0f)
                            {
                                if (bRestart)
                                {
                                    if (FanModeIndex == 4)
                                        _View_SamrtFAN_Customize[0].SetRealBallStartPoint(100, 0, 0);
                                    else if (FanModeIndex == 1)
                                        _View_SamrtFAN_Silent[0].SetRealBallStartPoint(100, 0, 0);
                                    else
                                        _View_SamrtFAN[0].SetRealBallStartPoint(100, 0, 0);
                                }
                                else
                                {
                                    if (FanModeIndex == 4)
                                        _View_SamrtFAN_Customize[0].SetRealBallPoint(100, 0, 0);
                                    else if (FanModeIndex == 1)
                                        _View_SamrtFAN_Silent[0].SetRealBallPoint(100, 0, 0);
                                    else
                                        _View_SamrtFAN[0].SetRealBallPoint(100, 0, 0);
                                }
                            }
                            else
                            {
                                if (bRestart)
                                {
                                    if (FanModeIndex == 4)
                                        _View_SamrtFAN_Customize[0].SetRealBallStartPoint(100, CurFanMonitor[ClickIndex].Duty, CurFanMonitor[ClickIndex].Speed);
                                    else if (FanModeIndex == 1)
                                        _View_SamrtFAN_Silent[0].SetRealBallStartPoint(100, CurFanMonitor[ClickIndex].Duty, CurFanMonitor[ClickIndex].Speed);
                                    else
                                        _View_SamrtFAN[0].SetRealBallStartPoint(100, CurFanMonitor[ClickIndex].Duty, CurFanMonitor[ClickIndex].Speed);
                                }
                                else
                                {
                                    if (FanModeIndex == 4)
                                        _View_SamrtFAN_Customize[0].SetRealBallPoint(100, CurFanMonitor[ClickIndex].Duty, CurFanMonitor[ClickIndex].Speed);
                                    else if (FanModeIndex == 1)
                                        _View_SamrtFAN_Silent[0].SetRealBallPoint(100, CurFanMonitor[ClickIndex].Duty, CurFanMonitor[ClickIndex].Speed);
                                    else
                                        _View_SamrtFAN[0].SetRealBallPoint(100, CurFanMonitor[ClickIndex].Duty, CurFanMonitor[ClickIndex].Speed);
                                }
                            }

                            // Chart 1 follows fan slot 3 with the same zero-speed rule.
                            if ((float)CurFanMonitor[3].Speed == 0f)
                            {
                                if (bRestart)
                                {
                                    if (FanModeIndex == 4)
                                        _View_SamrtFAN_Customize[1].SetRealBallStartPoint(100, 0, 0);
                                    else if (FanModeIndex == 1)
                                        _View_SamrtFAN_Silent[1].SetRealBallStartPoint(100, 0, 0);
                                    else
                                        _View_SamrtFAN[1].SetRealBallStartPoint(100, 0, 0);
                                }
                                else
                                {
                                    if (FanModeIndex == 4)
                                        _View_SamrtFAN_Customize[1].SetRealBallPoint(100, 0, 0);
                                    else if (FanModeIndex == 1)
                                        _View_SamrtFAN_Silent[1].SetRealBallPoint(100, 0, 0);
                                    else
                                        _View_SamrtFAN[1].SetRealBallPoint(100, 0, 0);
                                }
                            }
                            else
                            {
                                if (bRestart)
                                {
                                    if (FanModeIndex == 4)
                                        _View_SamrtFAN_Customize[1].SetRealBallStartPoint(100, CurFanMonitor[3].Duty, CurFanMonitor[3].Speed);
                                    else if (FanModeIndex == 1)
                                        _View_SamrtFAN_Silent[1].SetRealBallStartPoint(100, CurFanMonitor[3].Duty, CurFanMonitor[3].Speed);
                                    else
                                        _View_SamrtFAN[1].SetRealBallStartPoint(100, CurFanMonitor[3].Duty, CurFanMonitor[3].Speed);
                                }
                                else
                                {
                                    if (FanModeIndex == 4)
                                        _View_SamrtFAN_Customize[1].SetRealBallPoint(100, CurFanMonitor[3].Duty, CurFanMonitor[3].Speed);
                                    else if (FanModeIndex == 1)
                                        _View_SamrtFAN_Silent[1].SetRealBallPoint(100, CurFanMonitor[3].Duty, CurFanMonitor[3].Speed);
                                    else
                                        _View_SamrtFAN[1].SetRealBallPoint(100, CurFanMonitor[3].Duty, CurFanMonitor[3].Speed);
                                }
                            }

                            // Chart 2 follows fan slot 4 with the same zero-speed rule.
                            if ((float)CurFanMonitor[4].Speed == 0f)
                            {
                                if (bRestart)
                                {
                                    if (FanModeIndex == 4)
                                        _View_SamrtFAN_Customize[2].SetRealBallStartPoint(100, 0, 0);
                                    else if (FanModeIndex == 1)
                                        _View_SamrtFAN_Silent[2].SetRealBallStartPoint(100, 0, 0);
                                    else
                                        _View_SamrtFAN[2].SetRealBallStartPoint(100, 0, 0);
                                }
                                else
                                {
                                    if (FanModeIndex == 4)
                                        _View_SamrtFAN_Customize[2].SetRealBallPoint(100, 0, 0);
                                    else if (FanModeIndex == 1)
                                        _View_SamrtFAN_Silent[2].SetRealBallPoint(100, 0, 0);
                                    else
                                        _View_SamrtFAN[2].SetRealBallPoint(100, 0, 0);
                                }
                            }
                            else
                            {
                                if (bRestart)
                                {
                                    if (FanModeIndex == 4)
                                        _View_SamrtFAN_Customize[2].SetRealBallStartPoint(100, CurFanMonitor[4].Duty, CurFanMonitor[4].Speed);
                                    else if (FanModeIndex == 1)
                                        _View_SamrtFAN_Silent[2].SetRealBallStartPoint(100, CurFanMonitor[4].Duty, CurFanMonitor[4].Speed);
                                    else
                                        _View_SamrtFAN[2].SetRealBallStartPoint(100, CurFanMonitor[4].Duty, CurFanMonitor[4].Speed);
                                }
                                else
                                {
                                    if (FanModeIndex == 4)
                                        _View_SamrtFAN_Customize[2].SetRealBallPoint(100, CurFanMonitor[4].Duty, CurFanMonitor[4].Speed);
                                    else if (FanModeIndex == 1)
                                        _View_SamrtFAN_Silent[2].SetRealBallPoint(100, CurFanMonitor[4].Duty, CurFanMonitor[4].Speed);
                                    else
                                        _View_SamrtFAN[2].SetRealBallPoint(100, CurFanMonitor[4].Duty, CurFanMonitor[4].Speed);
                                }
                            }
                            // Requests a fresh render of the control once all three indicators
                            // have moved.
                            this.InvalidateVisual();
                        }
                    }
                }
                else if (bUnLoad == false)
                {
                    DataCenter.Print("S bUploading : " + MainData.bUploading);
                    DataCenter.Print("S bUnLoad : " + bUnLoad);
                }
            }
            catch (Exception ex)
            {
                DataCenter.Print("ThreadUpdateUI Error : " + ex.Message);
            }
        }

        /// <summary>
        /// Sends one curve as "CurFanIndex;T1;D1;T2;D2;T3;D3;T4;D4;", built from
        /// _Struct_Coreliquid[FanModeIndex][CurFanIndex]. Example: slot 3 with T 20, 40, 60, 81 and
        /// D 30, 50, 70, 100 gives "3;20;30;40;50;60;70;81;100;". The caller sets FanModeIndex and
        /// CurFanIndex first.
        /// </summary>
        public void ApplyFanControl()
        {
            //Send T, D
            StrBuffer = "";
            for (int x = 0; x < 4; x++)
                StrBuffer += _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[x].ToString() + ";" + _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[x].ToString() + ";";

            JSON_Bytes = System.Text.Encoding.UTF8.GetBytes(string.Format("{0};{1}", CurFanIndex, StrBuffer));

            // The shared command array is resized in place to 2 plus the payload length.
            // Array.Resize keeps the first two bytes as the command header, and the payload is
            // copied after them. The array therefore stays at the length of the most recent
            // payload.
            Array.Resize(ref MainData.CMD_SetSmartFanValue, 2 + JSON_Bytes.Length);
            Array.Copy(JSON_Bytes, 0, MainData.CMD_SetSmartFanValue, 2, JSON_Bytes.Length);
            ByteBuffer = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetSmartFanValue);
        }
        #region Windows Event

        /// <summary>
        /// Shows the loading overlay and starts its storyboard on the UI thread, then does all
        /// sending on a background task so the window keeps responding. FanModeIndex values with no
        /// case, such as 3, send no mode command but still save the mode and notify.
        /// </summary>
        private void Button_FanApply_Click(object sender, RoutedEventArgs e)
        {
            Canvas_Loading.Visibility = Visibility.Visible;
            story.Begin();

            Task.Factory.StartNew(() =>
            {
                switch (FanModeIndex)
                {
                    case 0: C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetBalance); break;
                    case 1: C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetSilent); break;
                    case 2: C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetGameMode); break;
                    // Custom mode first sends each of three curves, with ListIndex supplying the
                    // fan slots, then switches the mode with CMD_SetCustomize. CurFanIndex is
                    // overwritten here and left at the last ListIndex entry.
                    case 4:
                        for (int x = 0; x < 3; x++)
                        {
                            CurFanIndex = ListIndex[x];
                            ApplyFanControl();
                        }

                        C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetCustomize);
                        break;
                }


                // The mode string is saved to the registry under Mode on every apply.
                MainData.SetRegKey_Fan("Mode", MainData.sFanMode);
                // Version gate: Minor above 2021, or exactly 2021 with Build at least 502. Minor
                // 2021 with Build 501 skips the send, and Minor 2022 sends at any build. The
                // payload "FeatureName[0]_sFanMode" is placed at offset 8 of the shared
                // CMD_ActionData, which is resized the same way as above, and sent to component id
                // 9999.
                if (DataCenter.sSDK_Version.Minor > 2021 | (DataCenter.sSDK_Version.Minor == 2021 && DataCenter.sSDK_Version.Build >= 502))
                {
                    byte[] data = System.Text.Encoding.UTF8.GetBytes(string.Format("{0}_{1}", DataCenter.FeatureName[0], MainData.sFanMode));
                    Array.Resize(ref DataCenter.CMD_ActionData, 8 + data.Length);
                    Array.Copy(data, 0, DataCenter.CMD_ActionData, 8, data.Length);

                    ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_ActionData);
                }

                // WPF elements may only be touched on their dispatcher thread, so hiding the
                // overlay is marshalled back once every send has returned.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    story.Stop();
                    Canvas_Loading.Visibility = Visibility.Collapsed;
                }));
            });
        }

        /// <summary>
        /// Forces FanModeIndex to 4, copies the defaults in Array_FanMode[4] into the custom curves
        /// of the clicked button's group, redraws, hides the button and clears its ResetButton
        /// flag. bt_Reset1 resets slots 0 to 2 but redraws only chart 0. bt_Reset2 covers slot 3
        /// and chart 1, and bt_Reset3 covers slot 4 and chart 2. Any other name still sets the mode
        /// index and recalculates.
        /// </summary>
        private void Cb_Reset_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Button Sender = sender as System.Windows.Controls.Button;
            FanModeIndex = 4;
            switch (Sender.Name)
            {
                case "bt_Reset1":

                    for (int Level = 0; Level < 3; Level++)
                    {
                        for (int x = 0; x < 4; x++)
                        {
                            _Struct_Coreliquid[FanModeIndex][Level].Level_T[x] = Array_FanMode[4][Level][x, 0];
                            _Struct_Coreliquid[FanModeIndex][Level].Level_D[x] = Array_FanMode[4][Level][x, 1];
                        }
                    }

                    for (int x = 0; x < 4; x++)
                    {
                        _View_SamrtFAN_Customize[0].SetSmartBall(x + 1,
                            _Struct_Coreliquid[FanModeIndex][0].Level_T[x],
                            _Struct_Coreliquid[FanModeIndex][0].Level_D[x]);
                    }

                    bt_Reset1.Visibility = System.Windows.Visibility.Collapsed;
                    ResetButton[0] = false;
                    break;
                case "bt_Reset2":

                    for (int x = 0; x < 4; x++)
                    {
                        _Struct_Coreliquid[FanModeIndex][3].Level_T[x] = Array_FanMode[4][3][x, 0];
                        _Struct_Coreliquid[FanModeIndex][3].Level_D[x] = Array_FanMode[4][3][x, 1];
                    }

                    for (int x = 0; x < 4; x++)
                    {
                        _View_SamrtFAN_Customize[1].SetSmartBall(x + 1,
                            _Struct_Coreliquid[FanModeIndex][3].Level_T[x],
                            _Struct_Coreliquid[FanModeIndex][3].Level_D[x]);
                    }

                    bt_Reset2.Visibility = System.Windows.Visibility.Collapsed;
                    ResetButton[1] = false;
                    break;
                case "bt_Reset3":

                    for (int x = 0; x < 4; x++)
                    {
                        _Struct_Coreliquid[FanModeIndex][4].Level_T[x] = Array_FanMode[4][4][x, 0];
                        _Struct_Coreliquid[FanModeIndex][4].Level_D[x] = Array_FanMode[4][4][x, 1];
                    }

                    for (int x = 0; x < 4; x++)
                    {
                        _View_SamrtFAN_Customize[2].SetSmartBall(x + 1,
                            _Struct_Coreliquid[FanModeIndex][4].Level_T[x],
                            _Struct_Coreliquid[FanModeIndex][4].Level_D[x]);
                    }

                    bt_Reset3.Visibility = System.Windows.Visibility.Collapsed;
                    ResetButton[2] = false;
                    break;
            }

            // Recalculates ball geometry after the curve values change, matching the drag and
            // refresh paths.
            CalculBallPoint();
        }

        /// <summary>
        /// Loads the custom curves for slots 0 to 4 from the per-fan registry keys Fan0 to Fan4,
        /// reading values T1 to T4 and D1 to D4 into indexes 0 to 3. A slot whose key is absent
        /// keeps its current values. The int values are cast to byte, which in an unchecked context
        /// keeps the low 8 bits, so 300 becomes 44.
        /// </summary>
        public void RefreshFanData()
        {
            for (int Level = 0; Level < 5; Level++)
            {
                if (C_Registry.IsKeyExist(string.Format("Component\\Coreliquid\\Fan\\Fan{0}", Level)))
                {
                    for (int x = 1; x <= 4; x++)
                    {
                        _Struct_Coreliquid[4][Level].Level_T[x - 1] = (byte)C_Registry.GetKeyIntValue(string.Format("Component\\Coreliquid\\Fan\\Fan{0}", Level), "T" + x.ToString());
                        _Struct_Coreliquid[4][Level].Level_D[x - 1] = (byte)C_Registry.GetKeyIntValue(string.Format("Component\\Coreliquid\\Fan\\Fan{0}", Level), "D" + x.ToString());
                    }
                }
            }

            // Same chart-to-slot mapping as the pointer handler: charts 0, 1 and 2 are drawn from
            // slots 0, 3 and 4. CurFanIndex is left at 4 afterwards.
            for (int Level = 0; Level < 3; Level++)
            {
                switch (Level)
                {
                    case 0: CurFanIndex = 0; break;
                    case 1: CurFanIndex = 3; break;
                    case 2: CurFanIndex = 4; break;
                }

                for (int x = 0; x < 4; x++)
                {
                    _View_SamrtFAN_Customize[Level].SetSmartBall(x + 1,
                        _Struct_Coreliquid[4][CurFanIndex].Level_T[x],
                        _Struct_Coreliquid[4][CurFanIndex].Level_D[x]);
                }
            }

            // Recalculates once after all three charts have been redrawn.
            CalculBallPoint();
        }
        #endregion
        #endregion
    }
}
