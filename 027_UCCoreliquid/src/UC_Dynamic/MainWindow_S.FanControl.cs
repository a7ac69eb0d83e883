/*
 * Lets the user edit and watch fan curves in a WPF control. Each curve has four temperature/duty
 * points, stored per fan mode and per fan slot in _Struct_Coreliquid. Mouse handlers hit-test the
 * curve balls, drag a focused ball inside per-fan limits and point-order rules, and on leave can
 * reveal reset buttons in mode 4. ThreadUpdateUI polls a semicolon-separated monitor string and
 * moves each view's live ball. Apply sends the mode or the per-fan curves through C_Client, then
 * saves the mode name. Reset and RefreshFanData reload mode-4 curves from default tables or the
 * registry and redraw the Customize views. Several methods share CurFanIndex, FocusIndex,
 * StrBuffer, JSON_Bytes and ByteBuffer.
 */
using CS_CommonAPI;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace UC_Dynamic
{
    /// <summary>
    /// MainWindow_S.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow_S : UserControl
    {
        /// <summary>
        /// Handles a mouse move over one of the three fan charts. It first works out which chart
        /// and fan slot the pointer is on. If a ball is focused it turns the pointer into a
        /// temperature/duty pair and drags that ball; otherwise it hit-tests the balls, highlights
        /// one and shows its tip.
        /// </summary>
        private void _View_SamrtFAN_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            int index = 0;
            // The chart family is chosen by substring match on MainData.sFanMode, and "Customize"
            // is tested before "Silent". The sender's Tag is cast to int, so each chart must carry
            // its 0-based position as an int Tag.
            if (MainData.sFanMode.Contains("Customize"))
            {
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
            // Chart position maps to data slot: chart 0 is slot 0, chart 1 is slot 3, chart 2 is
            // slot 4. Any other Tag leaves CurFanIndex at its previous value.
            switch (index)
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
            // Number of balls hit-tested below: five when FanModeIndex is 1, four otherwise.
            var ModeMax = FanModeIndex == 1 ? 5 : 4;

            // FocusIndex is the 0-based index of the ball being dragged; -1 means nothing is being
            // dragged. MouseLeave sets it back to -1.
            if (FocusIndex > -1)
            {
                byte MaxDuty = 100;
                byte MinDuty = 0;
                byte MaxTemp = 100;
                byte MinTemp = 0;
                // Per-slot bounds for the focused ball. Points 0–2 may go up to 80 degrees. Point
                // 3 is pinned at 81 degrees with a slot-specific duty floor: 70 for slot 0, 100
                // for slot 3 (so that point's duty is fixed at 100), and 40 for slot 4. Slot 3
                // also keeps points 0–2 at 60 duty or above.
                switch (CurFanIndex)
                {
                    // CPU Fan
                    case 0:
                        if (FocusIndex < 3)
                        {
                            MaxTemp = 80;
                        }
                        else
                        {
                            MinTemp = 81;
                            MaxTemp = 81;
                            MinDuty = 70;
                        }
                        break;
                    // Dual Fan
                    case 3:
                        if (FocusIndex < 3)
                        {
                            MaxTemp = 80;
                            MinDuty = 60;
                        }
                        else
                        {
                            MinTemp = 81;
                            MaxTemp = 81;
                            MinDuty = 100;
                        }
                        break;
                    // Coreliquid Fan
                    case 4:
                        if (FocusIndex < 3)
                        {
                            MaxTemp = 80;
                        }
                        else
                        {
                            MinTemp = 81;
                            MaxTemp = 81;
                            MinDuty = 40;
                        }
                        break;
                }

                // The X axis is 6 pixels per degree, so X = 300 gives 50 degrees. The result is
                // then clamped to 0–100 and to the slot bounds; for example, 90 degrees on point 1
                // becomes 80.
                MoveT = Convert.ToByte(CurPoint.X / 6d);
                if (MoveT > 100)
                {
                    MoveT = 100;
                }
                else if (MoveT < 0)
                {
                    MoveT = 0;
                }

                // X軸限制
                if (MoveT > MaxTemp)
                {
                    MoveT = MaxTemp;
                }
                else if (MoveT < MinTemp)
                {
                    MoveT = MinTemp;
                }

                // The Y axis is inverted and 3.15 pixels per duty percent, measured from a
                // baseline at 315. Y = 157.5 gives (315 − 157.5) / 3.15 = 50. Math.Max keeps
                // pointer positions below the baseline at 0.
                MoveD = Convert.ToByte(Math.Max(0d, (315d - CurPoint.Y) / 3.15));
                if (MoveD > 100)
                {
                    MoveD = 100;
                }
                else if (MoveD < 0)
                {
                    MoveD = 0;
                }

                // Y軸限制
                if (MoveD > MaxDuty)
                {
                    MoveD = MaxDuty;
                }
                else if (MoveD < MinDuty)
                {
                    MoveD = MinDuty;
                }

                // 首端
                if (FocusIndex > -1)
                {
                    // A move is accepted only if the curve stays monotonic. Temperature must be
                    // strictly between the neighbouring points' temperatures, and duty must be
                    // between their duties, equal allowed. Rejected moves are dropped and the ball
                    // stays where it was, so a fast drag past a neighbour stops short.
                    if (FocusIndex == 0)
                    {
                        // Point 0 has only a right neighbour. For example, with point 1 at (40,
                        // 30), a move to (45, 20) fails because 45 is not below 40.
                        if (MoveT < _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[FocusIndex + 1] && MoveD <= _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[FocusIndex + 1])
                        {
                            _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[FocusIndex] = MoveT;
                            _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[FocusIndex] = MoveD;
                            // SetSmartBall takes a 1-based ball number, so FocusIndex 0 is ball 1.
                            // The drag always redraws the Customize chart at this position,
                            // whatever sFanMode holds.
                            _View_SamrtFAN_Customize[index].SetSmartBall(FocusIndex + 1, MoveT, MoveD);
                        }
                    }
                    else if (FocusIndex == 3)
                    {
                        // Point 3 is the last point and has only a left neighbour; its temperature
                        // is already pinned at 81 by the bounds above.
                        if (MoveT > _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[FocusIndex - 1] && MoveD >= _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[FocusIndex - 1])
                        {
                            _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[FocusIndex] = MoveT;
                            _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[FocusIndex] = MoveD;
                            _View_SamrtFAN_Customize[index].SetSmartBall(FocusIndex + 1, MoveT, MoveD);
                        }
                    }
                    else
                    {
                        // Middle points 1 and 2 need both neighbours. With point 0 at (30, 20) and
                        // point 2 at (60, 50), a move of point 1 to (65, 40) fails because 65 is
                        // not below 60.
                        if (MoveT > _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[FocusIndex - 1] && MoveT < _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[FocusIndex + 1] && MoveD >= _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[FocusIndex - 1] && MoveD <= _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[FocusIndex + 1])
                        {
                            _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[FocusIndex] = MoveT;
                            _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[FocusIndex] = MoveD;
                            _View_SamrtFAN_Customize[index].SetSmartBall(FocusIndex + 1, MoveT, MoveD);
                        }
                    }
                }
            }
            else
            {
                // Hover mode: the first ball whose box strictly contains the pointer wins, and the
                // loop stops there. CurBorderPoint[slot][ball] holds left, top, right and bottom
                // at indexes 0, 1, 2 and 3.
                GetBool = false;
                for (int i = 0; i < ModeMax; i++)
                {
                    if (CurPoint.X > CurBorderPoint[CurFanIndex][i][0] && CurPoint.X < CurBorderPoint[CurFanIndex][i][2] && CurPoint.Y > CurBorderPoint[CurFanIndex][i][1] && CurPoint.Y < CurBorderPoint[CurFanIndex][i][3])
                    {
                        GetBool = true;
                        if (MainData.sFanMode.Contains("Customize"))
                        {
                            _View_SamrtFAN_Customize[index].SetSmartBallColor(i, true);
                        }
                        else if (MainData.sFanMode.Contains("Silent"))
                        {
                            _View_SamrtFAN_Silent[index].SetSmartBallColor(i, true);
                        }
                        else
                        {
                            _View_SamrtFAN[index].SetSmartBallColor(i, true);
                        }
                        Show_FAN_Tip(i, index);
                        break;
                    }
                }
                // When no ball is hit, the highlight is cleared and Show_FAN_Tip gets -1, -1.
                if (!GetBool)
                {
                    if (MainData.sFanMode.Contains("Customize"))
                    {
                        _View_SamrtFAN_Customize[index].SetSmartBallColor(0, false);
                    }
                    else if (MainData.sFanMode.Contains("Silent"))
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
        /// Ends a hover or drag when the pointer leaves a chart. It hides the tip and clears the
        /// highlight on the chart named by the sender's int Tag. If a ball was being dragged, it
        /// runs CalculBallPoint and may reveal a reset button before clearing FocusIndex.
        /// </summary>
        private void _View_SamrtFAN_MouseLeave(object sender, MouseEventArgs e)
        {
            Grid_Tip.Visibility = Visibility.Hidden;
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
            // The rest runs only after a drag, because FocusIndex is still the dragged ball here
            // and is reset to -1 only at the end.
            if (FocusIndex > -1)
            {
                CalculBallPoint();

                // Reset
                if (FanModeIndex == 4)
                {
                    var IsDiff = false;
                    switch (CurFanIndex)
                    {
                        // Slots 0, 1 and 2 share bt_Reset1. All three four-point curves are
                        // compared, and one differing temperature or duty is enough to show the
                        // button.
                        case 0:
                        case 1:
                        case 2:
                            if (bt_Reset1.Visibility == Visibility.Collapsed)
                            {
                                for (int a = 0; a < 3; a++)
                                {
                                    for (int b = 0; b < 4; b++)
                                    {
                                        // Array_FanMode[mode][slot] is a 4×2 table: column 0 holds
                                        // the point's temperature and column 1 its duty. Here the
                                        // live mode-4 curve is compared with table index 2.
                                        if (_Struct_Coreliquid[4][a].Level_T[b] != Array_FanMode[2][a][b, 0] || _Struct_Coreliquid[4][a].Level_D[b] != Array_FanMode[2][a][b, 1])
                                        {
                                            IsDiff = true;
                                            break;
                                        }
                                    }
                                    if (IsDiff)
                                    {
                                        break;
                                    }
                                }
                                if (IsDiff)
                                {
                                    bt_Reset1.Visibility = Visibility.Visible;
                                    ResetButton[0] = true;
                                }
                            }
                            break;
                        // Slot 3 has its own button and ResetButton entry, index 1.
                        case 3:
                            if (bt_Reset2.Visibility == Visibility.Collapsed)
                            {
                                for (int a = 0; a < 4; a++)
                                {
                                    if (_Struct_Coreliquid[4][3].Level_T[a] != Array_FanMode[2][3][a, 0] || _Struct_Coreliquid[4][3].Level_D[a] != Array_FanMode[2][3][a, 1])
                                    {
                                        IsDiff = true;
                                        break;
                                    }
                                }
                                if (IsDiff)
                                {
                                    bt_Reset2.Visibility = Visibility.Visible;
                                    ResetButton[1] = true;
                                }
                            }
                            break;
                        // Slot 4 has its own button and ResetButton entry, index 2.
                        case 4:
                            if (bt_Reset3.Visibility == Visibility.Collapsed)
                            {
                                for (int a = 0; a < 4; a++)
                                {
                                    if (_Struct_Coreliquid[4][4].Level_T[a] != Array_FanMode[2][4][a, 0] || _Struct_Coreliquid[4][4].Level_D[a] != Array_FanMode[2][4][a, 1])
                                    {
                                        IsDiff = true;
                                        break;
                                    }
                                }
                                if (IsDiff)
                                {
                                    bt_Reset3.Visibility = Visibility.Visible;
                                    ResetButton[2] = true;
                                }
                            }
                            break;
                    }
                }
            }
            // Clearing the focus here means the next move over a chart only hit-tests until
            // something sets FocusIndex again.
            FocusIndex = -1;
        }

        /// <summary>
        /// Polls the component for monitor data and places each chart's live ball. When bRestart is
        /// true, SetRealBallStartPoint is used instead of SetRealBallPoint. Any exception,
        /// including a number that fails to parse, is caught and logged. Values assigned before the
        /// failure stay updated, and the balls are not moved.
        /// </summary>
        public void ThreadUpdateUI(bool bRestart = false)
        {
            try
            {
                // Nothing is requested while MainData.bUploading is set or the control is
                // unloaded; that case is only logged, and only while the control is still loaded.
                if (!MainData.bUploading && !bUnLoad)
                {
                    ByteBuffer = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_GetMonitor);
                    // Debug logging is switched on by the integer value IsDebug under the MB
                    // registry key being 1.
                    if (C_Registry.GetKeyIntValue("MB", "IsDebug") == 1)
                    {
                        DataCenter.Print("CMD_GetMonitor : " + ByteBuffer.Length.ToString());
                    }
                    // Replies of 10 bytes or fewer are ignored, and so are replies with fewer than
                    // 15 semicolon-separated fields; then the state is left as it was.
                    if (ByteBuffer.Length > 10)
                    {
                        StrBuffer = Encoding.UTF8.GetString(ByteBuffer);
                        string[] AryBuffer = StrBuffer.Split(';');
                        if (AryBuffer.Length >= 15)
                        {
                            for (int i = 0; i < 4; i++)
                            {
                                Temperature[i] = Convert.ToInt16(AryBuffer[i]);
                            }

                            // Field layout: 0–3 are temperatures, then one speed/duty pair per fan
                            // for fans 0–4 at fields 4+2i and 5+2i, then field 14. For example,
                            // fan 3 reads its speed from field 10 and its duty from field 11.
                            for (int i = 0; i < 5; i++)
                            {
                                CurFanMonitor[i].Speed = Convert.ToInt16(AryBuffer[4 + (i * 2)]);
                                CurFanMonitor[i].Duty = Convert.ToByte(AryBuffer[4 + ((i * 2) + 1)]);
                            }

                            // Fields past index 14 are not read.
                            CurTemp = Convert.ToInt16(AryBuffer[14]);

                            #region CPU Fan
                            // Chart 0 follows CurFanMonitor[ClickIndex], not a fixed index. A
                            // speed of 0 draws the ball at duty 0 even if the reported duty is not
                            // 0. The chart family is chosen by FanModeIndex: 4 is Customize, 1 is
                            // Silent, and every other value uses the standard chart.
                            if (CurFanMonitor[ClickIndex].Speed == 0)
                            {
                                if (bRestart)
                                {
                                    if (FanModeIndex == 4)
                                    {
                                        _View_SamrtFAN_Customize[0].SetRealBallStartPoint(100, 0, 0);
                                    }
                                    else if (FanModeIndex == 1)
                                    {
                                        _View_SamrtFAN_Silent[0].SetRealBallStartPoint(100, 0, 0);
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
                                    else if (FanModeIndex == 1)
                                    {
                                        _View_SamrtFAN_Silent[0].SetRealBallPoint(100, 0, 0);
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
                                    else if (FanModeIndex == 1)
                                    {
                                        _View_SamrtFAN_Silent[0].SetRealBallStartPoint(100, CurFanMonitor[ClickIndex].Duty, CurFanMonitor[ClickIndex].Speed);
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
                                    else if (FanModeIndex == 1)
                                    {
                                        _View_SamrtFAN_Silent[0].SetRealBallPoint(100, CurFanMonitor[ClickIndex].Duty, CurFanMonitor[ClickIndex].Speed);
                                    }
                                    else
                                    {
                                        _View_SamrtFAN[0].SetRealBallPoint(100, CurFanMonitor[ClickIndex].Duty, CurFanMonitor[ClickIndex].Speed);
                                    }
                                }
                            }
                            #endregion

                            #region Dual Fan
                            // Chart 1 always follows monitor entry 3, with the same zero-speed
                            // rule and chart choice as above.
                            if (CurFanMonitor[3].Speed == 0)
                            {
                                if (bRestart)
                                {
                                    if (FanModeIndex == 4)
                                    {
                                        _View_SamrtFAN_Customize[1].SetRealBallStartPoint(100, 0, 0);
                                    }
                                    else if (FanModeIndex == 1)
                                    {
                                        _View_SamrtFAN_Silent[1].SetRealBallStartPoint(100, 0, 0);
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
                                    else if (FanModeIndex == 1)
                                    {
                                        _View_SamrtFAN_Silent[1].SetRealBallPoint(100, 0, 0);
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
                                    else if (FanModeIndex == 1)
                                    {
                                        _View_SamrtFAN_Silent[1].SetRealBallStartPoint(100, CurFanMonitor[3].Duty, CurFanMonitor[3].Speed);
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
                                    else if (FanModeIndex == 1)
                                    {
                                        _View_SamrtFAN_Silent[1].SetRealBallPoint(100, CurFanMonitor[3].Duty, CurFanMonitor[3].Speed);
                                    }
                                    else
                                    {
                                        _View_SamrtFAN[1].SetRealBallPoint(100, CurFanMonitor[3].Duty, CurFanMonitor[3].Speed);
                                    }
                                }
                            }
                            #endregion

                            #region Coreliquid Fan
                            // Chart 2 always follows monitor entry 4.
                            if (CurFanMonitor[4].Speed == 0)
                            {
                                if (bRestart)
                                {
                                    if (FanModeIndex == 4)
                                    {
                                        _View_SamrtFAN_Customize[2].SetRealBallStartPoint(100, 0, 0);
                                    }
                                    else if (FanModeIndex == 1)
                                    {
                                        _View_SamrtFAN_Silent[2].SetRealBallStartPoint(100, 0, 0);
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
                                    else if (FanModeIndex == 1)
                                    {
                                        _View_SamrtFAN_Silent[2].SetRealBallPoint(100, 0, 0);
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
                                    else if (FanModeIndex == 1)
                                    {
                                        _View_SamrtFAN_Silent[2].SetRealBallStartPoint(100, CurFanMonitor[4].Duty, CurFanMonitor[4].Speed);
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
                                    else if (FanModeIndex == 1)
                                    {
                                        _View_SamrtFAN_Silent[2].SetRealBallPoint(100, CurFanMonitor[4].Duty, CurFanMonitor[4].Speed);
                                    }
                                    else
                                    {
                                        _View_SamrtFAN[2].SetRealBallPoint(100, CurFanMonitor[4].Duty, CurFanMonitor[4].Speed);
                                    }
                                }
                            }
                            #endregion
                            // One redraw request is made after all three charts are updated.
                            InvalidateVisual();
                        }
                    }
                }
                else
                {
                    if (!bUnLoad)
                    {
                        DataCenter.Print("S bUploading : " + MainData.bUploading.ToString());
                        DataCenter.Print("S bUnLoad : " + bUnLoad.ToString());
                    }
                }
            }
            catch (Exception exx)
            {
                // Only the exception message is logged; the method returns normally.
                DataCenter.Print("ThreadUpdateUI Error : " + exx.Message);
            }
        }

        /// <summary>
        /// Sends the curve of slot CurFanIndex under FanModeIndex as text. The caller must set both
        /// fields first. The result overwrites the shared StrBuffer, JSON_Bytes and ByteBuffer
        /// fields.
        /// </summary>
        public void ApplyFanControl()
        {
            StrBuffer = "";
            for (int i = 0; i < 4; i++)
            {
                // Each of the four points adds "T;D;". For slot 3 with points (30,60), (50,70),
                // (70,85), (81,100), the payload is "3;30;60;50;70;70;85;81;100;", ending with a
                // semicolon.
                StrBuffer += _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[i] + ";" + _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[i] + ";";
            }
            JSON_Bytes = Encoding.UTF8.GetBytes(string.Format("{0};{1}", CurFanIndex, StrBuffer));
            // The shared command array is resized to 2 plus the payload length, and the payload is
            // copied in from offset 2. Array.Resize keeps the existing leading two bytes, and any
            // longer tail from an earlier call is cut off.
            Array.Resize(ref MainData.CMD_SetSmartFanValue, (2 + JSON_Bytes.Length));
            Array.Copy(JSON_Bytes, 0, MainData.CMD_SetSmartFanValue, 2, JSON_Bytes.Length);
            ByteBuffer = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetSmartFanValue);
        }

        /// <summary>
        /// Shows the loading overlay and starts its storyboard, then does all sending on a
        /// background task so the UI thread is not blocked.
        /// </summary>
        private void Button_FanApply_Click(object sender, RoutedEventArgs e)
        {
            Canvas_Loading.Visibility = Visibility.Visible;
            story.Begin();
            Task.Factory.StartNew(() =>
            {
                // Modes 0, 1 and 2 each send a single mode command. Mode 4 first sends all three
                // custom curves and then the Customize command. Any other mode sends no mode
                // command but still saves the mode name below.
                switch (FanModeIndex)
                {
                    case 0:
                        C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetBalance);
                        break;
                    case 1:
                        C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetSilent);
                        break;
                    case 2:
                        C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetGameMode);
                        break;
                    case 4:
                        for (int i = 0; i < 3; i++)
                        {
                            // CurFanIndex is set from ListIndex before each ApplyFanControl,
                            // because that method reads it. After the loop it keeps ListIndex[2].
                            CurFanIndex = ListIndex[i];
                            ApplyFanControl();
                        }
                        C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetCustomize);
                        break;
                }

                // Saves the mode name by sending "Component\Coreliquid\Fan,Mode,<sFanMode>" to
                // component 9999, copied in after an 8-byte leading section of the command array.
                JSON_Bytes = Encoding.UTF8.GetBytes(string.Format("Component\\Coreliquid\\Fan,Mode,{0}", MainData.sFanMode));
                Array.Resize(ref MainData.CMD_REG_SetKeyValue, (8 + JSON_Bytes.Length));
                Array.Copy(JSON_Bytes, 0, MainData.CMD_REG_SetKeyValue, 8, JSON_Bytes.Length);
                ByteBuffer = C_Client.SendData(9999, MainData.CMD_REG_SetKeyValue);

                // The action record is sent only when the SDK version is at or past the shown
                // Minor/Build threshold. Minor is compared first, and Build only breaks a tie, so
                // a higher Minor passes with any Build.
                if (DataCenter.sSDK_Version.Minor > 2021 || (DataCenter.sSDK_Version.Minor == 2021 && DataCenter.sSDK_Version.Build >= 502))
                {
                    // The action payload is the first feature name joined to the mode name with an
                    // underscore, placed after 8 leading bytes, as above.
                    byte[] ActionBytes = Encoding.UTF8.GetBytes(string.Format("{0}_{1}", DataCenter.FeatureName[0], MainData.sFanMode));
                    Array.Resize(ref DataCenter.CMD_ActionData, (8 + ActionBytes.Length));
                    Array.Copy(ActionBytes, 0, DataCenter.CMD_ActionData, 8, ActionBytes.Length);
                    ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_ActionData);
                }

                // The overlay is stopped through the dispatcher because this lambda runs on a
                // worker thread, and the storyboard and canvas belong to the UI thread.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    story.Stop();
                    Canvas_Loading.Visibility = Visibility.Collapsed;
                }));
            });
        }

        /// <summary>
        /// Restores the default mode-4 curves for the fan group named by the clicked button. It
        /// redraws that group's Customize chart, hides the button and clears its ResetButton flag.
        /// </summary>
        private void Cb_Reset_Click(object sender, RoutedEventArgs e)
        {
            var bt = sender as Button;
            // A reset always forces mode 4 (Customize), whatever mode was active before.
            FanModeIndex = 4;

            #region
            switch (bt.Name)
            {
                // bt_Reset1 restores slots 0, 1 and 2 from table index 4, but only slot 0's curve
                // is drawn, on chart 0.
                case "bt_Reset1":
                    // CPU Fan
                    for (int a = 0; a < 3; a++)
                    {
                        for (int b = 0; b < 4; b++)
                        {
                            _Struct_Coreliquid[4][a].Level_T[b] = Array_FanMode[4][a][b, 0];
                            _Struct_Coreliquid[4][a].Level_D[b] = Array_FanMode[4][a][b, 1];
                        }
                    }
                    // SetSmartBall numbers balls from 1, so point i goes to ball i + 1.
                    for (int i = 0; i < 4; i++)
                    {
                        _View_SamrtFAN_Customize[0].SetSmartBall(i + 1, _Struct_Coreliquid[4][0].Level_T[i], _Struct_Coreliquid[4][0].Level_D[i]);
                    }
                    bt_Reset1.Visibility = Visibility.Collapsed;
                    ResetButton[0] = false;
                    break;

                // bt_Reset2 restores slot 3 and redraws chart 1.
                case "bt_Reset2":
                    // Dual Fan
                    for (int a = 0; a < 4; a++)
                    {
                        _Struct_Coreliquid[4][3].Level_T[a] = Array_FanMode[4][3][a, 0];
                        _Struct_Coreliquid[4][3].Level_D[a] = Array_FanMode[4][3][a, 1];
                    }
                    for (int i = 0; i < 4; i++)
                    {
                        _View_SamrtFAN_Customize[1].SetSmartBall(i + 1, _Struct_Coreliquid[4][3].Level_T[i], _Struct_Coreliquid[4][3].Level_D[i]);
                    }
                    bt_Reset2.Visibility = Visibility.Collapsed;
                    ResetButton[1] = false;
                    break;

                // bt_Reset3 restores slot 4 and redraws chart 2.
                case "bt_Reset3":
                    // Coreliquid FAN
                    for (int a = 0; a < 4; a++)
                    {
                        _Struct_Coreliquid[4][4].Level_T[a] = Array_FanMode[4][4][a, 0];
                        _Struct_Coreliquid[4][4].Level_D[a] = Array_FanMode[4][4][a, 1];
                    }
                    for (int i = 0; i < 4; i++)
                    {
                        _View_SamrtFAN_Customize[2].SetSmartBall(i + 1, _Struct_Coreliquid[4][4].Level_T[i], _Struct_Coreliquid[4][4].Level_D[i]);
                    }
                    bt_Reset3.Visibility = Visibility.Collapsed;
                    ResetButton[2] = false;
                    break;
            }
            #endregion

            // CalculBallPoint is run after the restore, just as MouseLeave runs it after a drag.
            CalculBallPoint();
        }

        /// <summary>
        /// Loads the saved mode-4 curves from the registry into _Struct_Coreliquid[4] and redraws
        /// all three Customize charts. It then runs CalculBallPoint, and leaves CurFanIndex at 4.
        /// </summary>
        public void RefreshFanData()
        {
            // CPU & DUAL & CoreL
            for (int a = 0; a < 5; a++)
            {
                // Slots 0–4 are each read from key Fan0 to Fan4. A slot whose key does not exist
                // keeps its current values.
                if (C_Registry.IsKeyExist(string.Format("Component\\Coreliquid\\Fan\\Fan{0}", a)))
                {
                    for (int b = 1; b <= 4; b++)
                    {
                        // Value names T1–T4 and D1–D4 are 1-based and map to points 0–3. The int
                        // is cast to byte without a check, so in the default unchecked context 300
                        // becomes 44.
                        _Struct_Coreliquid[4][a].Level_T[b - 1] = (Byte)C_Registry.GetKeyIntValue(string.Format("Component\\Coreliquid\\Fan\\Fan{0}", a), "T" + b.ToString());
                        _Struct_Coreliquid[4][a].Level_D[b - 1] = (Byte)C_Registry.GetKeyIntValue(string.Format("Component\\Coreliquid\\Fan\\Fan{0}", a), "D" + b.ToString());
                    }
                }
            }

            // Customize
            for (int i = 0; i < 3; i++)
            {
                // The same chart-to-slot mapping as in the mouse handler: 0 is slot 0, 1 is slot
                // 3, 2 is slot 4.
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
                for (int j = 0; j < 4; j++)
                {
                    // Chart i shows its slot's four points as balls 1–4.
                    _View_SamrtFAN_Customize[i].SetSmartBall(j + 1, _Struct_Coreliquid[4][CurFanIndex].Level_T[j], _Struct_Coreliquid[4][CurFanIndex].Level_D[j]);
                }
            }

            // CalculBallPoint runs once, after all three charts are redrawn.
            CalculBallPoint();
        }
    }
}
