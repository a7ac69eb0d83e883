/*
 * Lets the user edit fan and pump curves by dragging points on chart views, shows a tooltip for
 * the hovered point, and chooses which fan's curve is edited through the sync and link check
 * boxes. Mouse down picks the curve point near the cursor into FocusIndex. Mouse move then either
 * drags that point, clamped and kept in order between its neighbours, or hit-tests the points for
 * the tooltip. Mouse up, or leaving the view mid-drag, commits the curve on a background task and
 * sends a command through C_Client. The handlers share CurFanIndex, FanModeIndex, FocusIndex,
 * CurPoint and the per-mode, per-fan curves in _Struct_Coreliquid, and mouse down relies on the
 * CurFanIndex that the last mouse move or check-box click set.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using CS_CommonAPI;

namespace UC_Dynamic {
    public partial class MainWindow: UserControl {
        /// <summary>
        /// Shows the tooltip for curve point FanIndex of the current fan, placed beside that point
        /// in view VieiwIndex (0 radiator, 1 pump, anything else CPU); FanIndex -1 hides it
        /// instead.
        /// </summary>
        private void Show_FAN_Tip(int FanIndex, int VieiwIndex) {
            // A tip that is already Hidden is left Hidden; any other state becomes Collapsed.
            if (FanIndex == -1) {
                if (Grid_Tip.Visibility != Visibility.Hidden) Grid_Tip.Visibility = Visibility.Collapsed;
                return;
            }
            // Layout is redone only when the tip was not visible or the hovered point changed, so
            // repeated mouse moves over the same point skip the string formatting and margin work.
            if (Grid_Tip.Visibility != Visibility.Visible ||
                FanIndex != FanTipIndex) {
                FanTipIndex = FanIndex;
                Grid_Tip.Visibility = Visibility.Visible;
                double X, Y, Right, Bottom;
                X = 0;
                Y = 0;
                Right = 0;
                Bottom = 0;
                // Text is duty, Celsius and rounded Fahrenheit, for example duty 40 and
                // temperature 37 give 37*9/5.0+32 = 98.6, shown as "40% 37°C/99°F".
                string Buffer = string.Format("{0}% {1}°C/{2}°F", _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[FanIndex], _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[FanIndex], Convert.ToInt32(_Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[FanIndex] * 9 / 5.0 + 32));
                Label_FAN_Tip.Text = Buffer;
                // CurBorderPoint entries 2 and 3 are the right and bottom edges of the point's hit
                // box, so the tip starts 90 px right of and 40 px below that corner, offset by the
                // view canvas's own margin.
                if (VieiwIndex == 0) {
                    X = Canvas_Smart_Radiator.Margin.Left + CurBorderPoint[CurFanIndex][FanIndex][2] + 90;
                    Y = Canvas_Smart_Radiator.Margin.Top + CurBorderPoint[CurFanIndex][FanIndex][3] + 40;
                } else if (VieiwIndex == 1) {
                    X = Canvas_Smart_Pump.Margin.Left + CurBorderPoint[CurFanIndex][FanIndex][2] + 90;
                    Y = Canvas_Smart_Pump.Margin.Top + CurBorderPoint[CurFanIndex][FanIndex][3] + 40;
                } else {
                    X = Canvas_Smart_CPU.Margin.Left + CurBorderPoint[CurFanIndex][FanIndex][2] + 90;
                    Y = Canvas_Smart_CPU.Margin.Top + CurBorderPoint[CurFanIndex][FanIndex][3] + 40;
                }
                // Right and bottom margins are derived so the tip ends up 18 px wide per character
                // and 50 px tall; for the 13-character text above, the width is 234 px.
                Right = CanvasMain.Width - X - Buffer.Length * 18;
                Bottom = CanvasMain.Height - Y - 50;
                Grid_Tip.Margin = new Thickness(X, Y, Right, Bottom);
            }
        }

        #region---View_SamrtFAN all events
        /// <summary>
        /// Starts a drag when the press lands within 3 units, in both temperature and duty, of a
        /// point of the current fan's curve; otherwise FocusIndex stays -1 and later mouse moves
        /// only drive the tooltip.
        /// </summary>
        private void _View_SamrtFAN_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            try {
                Grid_Tip.Visibility = Visibility.Collapsed;
                int index = 0;
                if (MainData.sFanMode.Contains("Customize")) {
                    index = (int)(sender as View_SamrtFAN_Customize).Tag; //View_SamrtFAN的3个视图
                    CurPoint = e.GetPosition(_View_SamrtFAN_Customize[index]);
                } else if (MainData.sFanMode.Contains("Smart")) {
                    index = (int)(sender as View_SamrtFAN_Smart).Tag;
                    CurPoint = e.GetPosition(_View_SamrtFAN_Smart[index]);
                } else {
                    index = (int)(sender as View_SamrtFAN).Tag;
                    CurPoint = e.GetPosition(_View_SamrtFAN[index]);
                }

                // The plot maps 6 px per degree and 3.15 px per duty percent with Y growing
                // downward, so X=300, Y=157.5 gives 50 °C and 50 %. Convert.ToByte rounds half to
                // even and throws for results outside 0..255, for example a point left of the
                // plot, and the empty catch then ends the handler before FocusIndex is touched.
                MoveT = Convert.ToByte(CurPoint.X / 6); //0-100℃,DIY温度
                MoveD = Convert.ToByte((315 - CurPoint.Y) / 3.15); //0-100%
                FocusIndex = -1;

                // Mode 3 curves have 7 points, every other mode has 4.
                int LimitIndex = FanModeIndex == 3 ? 7 : 4;
                for (int i = 0; i < LimitIndex; i++) {
                    // The first point found within tolerance wins, so where points overlap the
                    // lower index is grabbed.
                    if (Math.Abs(_Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[i] - MoveT) < 3 &&
                        Math.Abs(_Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[i] - MoveD) < 3) {
                        FocusIndex = i;
                        break;
                    }
                }
            } catch { }
        }

        /// <summary>
        /// Commits a finished drag: redraws the hit boxes, shows the loading animation, applies and
        /// sends the curve off the UI thread, then updates reset buttons and hides the animation
        /// back on the dispatcher.
        /// </summary>
        private void _View_SamrtFAN_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            try {
                // FocusIndex is -1 for a plain click or a press that missed every point, and then
                // nothing is sent.
                if (FocusIndex > -1) {
                    CalculBallPoint();
                    Canvas_Loading.Visibility = Visibility.Visible;
                    story.Begin();
                    // The background task reads CurFanIndex and FanModeIndex when it runs, not
                    // when the drag ended.
                    Task.Factory.StartNew(() => {
                        try {
                        // With all-sync on, fans 0 to 2 share one curve, so they are applied
                        // together; fans 3 and 4 never join the sync.
                        if (MainData.iAllsync == 1 &&
                            CurFanIndex < 3) {
                            ApplySyncFanControl();
                        } else ApplyFanControl();

                        // The customize command is sent with a two-byte header followed by a
                        // single zero byte as its payload.
                        JSON_Bytes = new byte[1];
                        Array.Resize(ref MainData.CMD_SetCustomize, 2 + JSON_Bytes.Length);
                        Array.Copy(JSON_Bytes, 0, MainData.CMD_SetCustomize, 2, JSON_Bytes.Length);
                        ByteBuffer = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetCustomize);
                        } catch (Exception ex) {
                            MainData.Print("_View_SamrtFAN_PreviewMouseLeftButtonUp error : " + ex.Message);
                            Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                                Canvas_Loading.Visibility = Visibility.Hidden;
                                story.Stop();
                            }));
                            return;
                        }

                        // UI controls may only be touched on the dispatcher thread, so the
                        // follow-up work is queued there.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                            if (MainData.iAllsync == 1 &&
                                CurFanIndex < 3) {
                                RefreshFanData();
                            }

                            // Only in mode 4 is the edited curve compared with the defaults in
                            // Array_FanMode[2], and a reset button appears as soon as any point's
                            // temperature or duty differs.
                            if (FanModeIndex == 4) {
                                bool Buffer = false;
                                // Fans 0 to 2 share bt_Reset1 and ResetButton[0], fan 3 uses
                                // bt_Reset2 and ResetButton[1], and fan 4 uses bt_Reset3 and
                                // ResetButton[2].
                                switch (CurFanIndex) {
                                    case 0:
                                    case 1:
                                    case 2:
                                        // The check runs only while the button is collapsed,
                                        // because once shown it stays shown; all three fans 0 to 2
                                        // are scanned since any of them can differ from its
                                        // default.
                                        if (bt_Reset1.Visibility == Visibility.Collapsed) {
                                            for (int j = 0; j < 3; j++) {
                                                for (int i = 0; i < 4; i++) {
                                                    // Column 0 of each default row is the temperature
                                                    // and column 1 the duty of point i.
                                                    if (_Struct_Coreliquid[4][j].Level_T[i] != Array_FanMode[2][j][i, 0] ||
                                                        _Struct_Coreliquid[4][j].Level_D[i] != Array_FanMode[2][j][i, 1]) {
                                                        Buffer = true;
                                                        break;
                                                    }
                                                }
                                                if (Buffer) break;
                                            }
                                            if (Buffer) {
                                                bt_Reset1.Visibility = Visibility.Visible;
                                                ResetButton[0] = true;
                                            }
                                        }
                                        break;
                                    // Fan 3 has its own four-point default to compare against.
                                    case 3:
                                        if (bt_Reset2.Visibility == Visibility.Collapsed) {
                                            for (int i = 0; i < 4; i++) {
                                                if (_Struct_Coreliquid[4][3].Level_T[i] != Array_FanMode[2][3][i, 0] ||
                                                    _Struct_Coreliquid[4][3].Level_D[i] != Array_FanMode[2][3][i, 1]) {
                                                    Buffer = true;
                                                    break;
                                                }
                                            }
                                            if (Buffer) {
                                                bt_Reset2.Visibility = Visibility.Visible;
                                                ResetButton[1] = true;
                                            }
                                        }
                                        break;
                                    // Fan 4 follows the same comparison as fan 3, using its own
                                    // default row.
                                    case 4:
                                        if (bt_Reset3.Visibility == Visibility.Collapsed) {
                                            for (int i = 0; i < 4; i++) {
                                                if (_Struct_Coreliquid[4][4].Level_T[i] != Array_FanMode[2][4][i, 0] ||
                                                    _Struct_Coreliquid[4][4].Level_D[i] != Array_FanMode[2][4][i, 1]) {
                                                    Buffer = true;
                                                    break;
                                                }
                                            }
                                            if (Buffer) {
                                                bt_Reset3.Visibility = Visibility.Visible;
                                                ResetButton[2] = true;
                                            }
                                        }
                                        break;
                                }
                            }

                            Canvas_Loading.Visibility = Visibility.Hidden;
                            story.Stop();
                        }));
                    });
                }
            } catch { }
            // Cleared synchronously right after the task is started; the task itself never reads
            // FocusIndex.
            FocusIndex = -1;
        }

        /// <summary>
        /// While a drag is active, moves the grabbed point to the cursor within limits; otherwise
        /// highlights the point under the cursor and shows its tooltip. It also decides which fan
        /// the cursor's view belongs to.
        /// </summary>
        private void _View_SamrtFAN_PreviewMouseMove(object sender, MouseEventArgs e) {
            try {
                int index = 0;
                if (MainData.sFanMode.Contains("Customize")) {
                    index = (int)(sender as View_SamrtFAN_Customize).Tag;
                    CurPoint = e.GetPosition(_View_SamrtFAN_Customize[index]);
                } else if (MainData.sFanMode.Contains("Smart")) {
                    index = (int)(sender as View_SamrtFAN_Smart).Tag;
                    CurPoint = e.GetPosition(_View_SamrtFAN_Smart[index]);
                } else {
                    index = (int)(sender as View_SamrtFAN).Tag;
                    CurPoint = e.GetPosition(_View_SamrtFAN[index]);
                }

                // The view tag selects the fan: view 1 is always fan 3 and view 2 fan 4. View 0
                // holds fans 0 to 2, chosen in mode 4 by the link check boxes (sync or link 1
                // gives fan 0, link 2 fan 1, otherwise fan 2) and in other modes by ClickIndex.
                switch (index) {
                    case 0:
                        if (FanModeIndex == 4) {
                            if (cb_AllSync.IsChecked == true ||
                                cb_LinkFan1.IsChecked == true) CurFanIndex = 0;
                            else if (cb_LinkFan2.IsChecked == true) CurFanIndex = 1;
                            else CurFanIndex = 2;
                        } else CurFanIndex = ClickIndex;
                        break;
                    case 1: CurFanIndex = 3; break;
                    case 2: CurFanIndex = 4; break;
                }

                // Point count follows the same rule as in mouse down: 7 in mode 3, otherwise 4.
                int LimitIndex = FanModeIndex == 3 ? 7 : 4;
                if (FocusIndex > -1) {
                    // Minimum duty is 60 % for fan 3 and 20 % for every other fan.
                    byte TIndex = CurFanIndex == 3 ? (byte)60 : (byte)20;
                    // Same pixel mapping as in mouse down; temperature is capped at 100.
                    MoveT = Convert.ToByte(CurPoint.X / 6); //0-100℃,DIY温度
                    if (MoveT > 100) MoveT = 100;
                    else if (MoveT < 0) MoveT = 0;
                    MoveD = Convert.ToByte((315 - CurPoint.Y) / 3.15); //0-100%
                    // Duty is held in the range from the fan's minimum up to 100, so dragging
                    // below the plot on fan 0 leaves the point at 20 %.
                    if (MoveD > 100) MoveD = 100;
                    else if (MoveD < TIndex) MoveD = TIndex;

                    if (FocusIndex > -1) {
                        // Moves are accepted only if temperature stays strictly between the
                        // neighbouring points and duty stays between their duties (ties allowed),
                        // so the curve keeps rising left to right. A rejected move leaves the
                        // point where it last was. Point 0 checks only its upper neighbour and
                        // point 3 only its lower one. SetSmartBall takes a 1-based point number.
                        if (FocusIndex == 0) {
                            if (MoveT < _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[FocusIndex + 1] &&
                                MoveD <= _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[FocusIndex + 1]) {
                                _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[FocusIndex] = MoveT;
                                _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[FocusIndex] = MoveD;
                                _View_SamrtFAN_Customize[index].SetSmartBall(FocusIndex + 1, MoveT, MoveD);
                            }
                        } else if (FocusIndex == 3) {
                            if (MoveT > _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[FocusIndex - 1] &&
                                MoveD >= _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[FocusIndex - 1]) {
                                _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[FocusIndex] = MoveT;
                                _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[FocusIndex] = MoveD;
                                _View_SamrtFAN_Customize[index].SetSmartBall(FocusIndex + 1, MoveT, MoveD);
                            }
                        } else if (MoveT > _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[FocusIndex - 1] &&
                            MoveT < _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[FocusIndex + 1] &&
                            MoveD >= _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[FocusIndex - 1] &&
                            MoveD <= _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[FocusIndex + 1]) {
                            _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[FocusIndex] = MoveT;
                            _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[FocusIndex] = MoveD;
                            _View_SamrtFAN_Customize[index].SetSmartBall(FocusIndex + 1, MoveT, MoveD);
                        }
                    }
                } else { //Show the tip
                    // Hover path: GetBool records whether the cursor is inside any point's hit
                    // box, with edges on the box counting as outside.
                    GetBool = false;
                    for (int i = 0; i < LimitIndex; i++) {
                        // CurBorderPoint holds left, top, right and bottom for each point of the
                        // current fan; the first box containing the cursor is highlighted and its
                        // tip shown.
                        if (CurPoint.X > CurBorderPoint[CurFanIndex][i][0] && CurPoint.X < CurBorderPoint[CurFanIndex][i][2] &&
                           CurPoint.Y > CurBorderPoint[CurFanIndex][i][1] && CurPoint.Y < CurBorderPoint[CurFanIndex][i][3]) {
                            GetBool = true;
                            if (MainData.sFanMode.Contains("Customize")) _View_SamrtFAN_Customize[index].SetSmartBallColor(i, true);
                            else if (MainData.sFanMode.Contains("Smart")) _View_SamrtFAN_Smart[index].SetSmartBallColor(i, true);
                            else _View_SamrtFAN[index].SetSmartBallColor(i, true);
                            Show_FAN_Tip(i, index);
                            break;
                        }
                    }
                    // Outside every box, the highlight is cleared through SetSmartBallColor(0,
                    // false) and Show_FAN_Tip(-1, -1) hides the tip.
                    if (!GetBool) {
                        if (MainData.sFanMode.Contains("Customize")) _View_SamrtFAN_Customize[index].SetSmartBallColor(0, false);
                        else if (MainData.sFanMode.Contains("Smart")) _View_SamrtFAN_Smart[index].SetSmartBallColor(0, false);
                        else _View_SamrtFAN[index].SetSmartBallColor(0, false);
                        Show_FAN_Tip(-1, -1);
                    }
                }
            } catch { }
        }

        /// <summary>
        /// Clears the hover highlight and tooltip when the cursor leaves a view, and if a drag was
        /// in progress commits it the same way mouse up does, so a drag that leaves the plot is
        /// still saved.
        /// </summary>
        private void _View_SamrtFAN_MouseLeave(object sender, MouseEventArgs e) {
            try {
                Grid_Tip.Visibility = Visibility.Collapsed;
                int index = 0;
                if (MainData.sFanMode.Contains("Customize")) {
                    index = (int)(sender as View_SamrtFAN_Customize).Tag;
                    _View_SamrtFAN_Customize[index].SetSmartBallColor(0, false);
                } else if (MainData.sFanMode.Contains("Smart")) {
                    index = (int)(sender as View_SamrtFAN_Smart).Tag;
                    _View_SamrtFAN_Smart[index].SetSmartBallColor(0, false);
                } else {
                    index = (int)(sender as View_SamrtFAN).Tag;
                    _View_SamrtFAN[index].SetSmartBallColor(0, false);
                }

                // Same commit path as mouse up, except that a failure inside the task is not
                // caught here, so the loading animation is not stopped by this handler.
                if (FocusIndex > -1) {

                    CalculBallPoint();
                    Canvas_Loading.Visibility = Visibility.Visible;
                    story.Begin();
                    // Applies the curve, synced for fans 0 to 2 when all-sync is on, then sends
                    // the customize command with its one zero byte of payload.
                    Task.Factory.StartNew(() => {
                        if (MainData.iAllsync == 1 &&
                            CurFanIndex < 3) {
                            ApplySyncFanControl();
                        } else ApplyFanControl();

                        JSON_Bytes = new byte[1];
                        Array.Resize(ref MainData.CMD_SetCustomize, 2 + JSON_Bytes.Length);
                        Array.Copy(JSON_Bytes, 0, MainData.CMD_SetCustomize, 2, JSON_Bytes.Length);
                        ByteBuffer = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetCustomize);

                        // Same dispatcher follow-up as in mouse up: refresh the synced fans,
                        // reveal reset buttons whose fans differ from the mode 4 defaults, and
                        // stop the animation.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                            if (MainData.iAllsync == 1 &&
                                CurFanIndex < 3) {
                                RefreshFanData();
                            }

                            if (FanModeIndex == 4) {
                                bool Buffer = false;
                                switch (CurFanIndex) {
                                    case 0:
                                    case 1:
                                    case 2:
                                        if (bt_Reset1.Visibility == Visibility.Collapsed) {
                                            for (int j = 0; j < 3; j++) {
                                                for (int i = 0; i < 4; i++) {
                                                    if (_Struct_Coreliquid[4][j].Level_T[i] != Array_FanMode[2][j][i, 0] ||
                                                        _Struct_Coreliquid[4][j].Level_D[i] != Array_FanMode[2][j][i, 1]) {
                                                        Buffer = true;
                                                        break;
                                                    }
                                                }
                                                if (Buffer) break;
                                            }
                                            if (Buffer) {
                                                bt_Reset1.Visibility = Visibility.Visible;
                                                ResetButton[0] = true;
                                            }
                                        }
                                        break;
                                    case 3:
                                        if (bt_Reset2.Visibility == Visibility.Collapsed) {
                                            for (int i = 0; i < 4; i++) {
                                                if (_Struct_Coreliquid[4][3].Level_T[i] != Array_FanMode[2][3][i, 0] ||
                                                    _Struct_Coreliquid[4][3].Level_D[i] != Array_FanMode[2][3][i, 1]) {
                                                    Buffer = true;
                                                    break;
                                                }
                                            }
                                            if (Buffer) {
                                                bt_Reset2.Visibility = Visibility.Visible;
                                                ResetButton[1] = true;
                                            }
                                        }
                                        break;
                                    case 4:
                                        if (bt_Reset3.Visibility == Visibility.Collapsed) {
                                            for (int i = 0; i < 4; i++) {
                                                if (_Struct_Coreliquid[4][4].Level_T[i] != Array_FanMode[2][4][i, 0] ||
                                                    _Struct_Coreliquid[4][4].Level_D[i] != Array_FanMode[2][4][i, 1]) {
                                                    Buffer = true;
                                                    break;
                                                }
                                            }
                                            if (Buffer) {
                                                bt_Reset3.Visibility = Visibility.Visible;
                                                ResetButton[2] = true;
                                            }
                                        }
                                        break;
                                }
                            }

                            Canvas_Loading.Visibility = Visibility.Hidden;
                            story.Stop();
                        }));
                    });
                }

            } catch { }
            // Cleared whether or not a drag was committed, so the next press has to grab a point
            // again.
            FocusIndex = -1;
        }
        #endregion

        /// <summary>
        /// Handles the all-sync box and the three link boxes, updating which of fans 0 to 2 is
        /// being edited and redrawing the view-0 curve to match.
        /// </summary>
        private void Cb_CheckBox_Click(object sender, RoutedEventArgs e) {
            CheckBox RadioBt = sender as CheckBox;
            // All-sync path: stores the flag as a registry-style key through
            // CMD_REG_SetKeyIntValue, whose payload follows an 8-byte header and is sent to target
            // 9999.
            if (RadioBt.Name.Contains("AllSync")) {
                MainData.iAllsync = RadioBt.IsChecked == true ? 1 : 0;
                JSON_Bytes = Encoding.UTF8.GetBytes(string.Format("Component\\Coreliquid\\Fan,AllSync,{0}", MainData.iAllsync));
                Array.Resize(ref MainData.CMD_REG_SetKeyIntValue, 8 + JSON_Bytes.Length);
                Array.Copy(JSON_Bytes, 0, MainData.CMD_REG_SetKeyIntValue, 8, JSON_Bytes.Length);
                ByteBuffer = C_Client.SendData(9999, MainData.CMD_REG_SetKeyIntValue);
                bd_LinkFan1.Visibility = Visibility.Hidden;
                bd_LinkFan2.Visibility = Visibility.Hidden;
                bd_LinkFan3.Visibility = Visibility.Hidden;
                // Turning sync on ties fans 0 to 2 together: every link box is checked and locked,
                // and editing goes through fan 0.
                if (MainData.iAllsync == 1) {
                    CurFanIndex = 0;
                    cb_LinkFan1.IsChecked = true;
                    cb_LinkFan2.IsChecked = true;
                    cb_LinkFan3.IsChecked = true;
                    cb_LinkFan1.IsEnabled = false;
                    cb_LinkFan2.IsEnabled = false;
                    cb_LinkFan3.IsEnabled = false;

                    // Builds "T;D;" for the four points of the ClickIndex fan's curve, so a curve
                    // of (30,20),(50,40),(70,60),(90,100) gives "30;20;50;40;70;60;90;100;".
                    StrBuffer = "";
                    for (int i = 0; i < 4; i++) {
                        StrBuffer += _Struct_Coreliquid[FanModeIndex][ClickIndex].Level_T[i] + ";" +  _Struct_Coreliquid[FanModeIndex][ClickIndex].Level_D[i] + ";";
                    }
                    // The payload is the fan index (0 here) followed by that list, sent after a
                    // two-byte header, before the fan data are refreshed.
                    JSON_Bytes = Encoding.UTF8.GetBytes(string.Format("{0};{1}", (CurFanIndex), StrBuffer));
                    Array.Resize(ref MainData.CMD_SetAllSync, 2 + JSON_Bytes.Length);
                    Array.Copy(JSON_Bytes, 0, MainData.CMD_SetAllSync, 2, JSON_Bytes.Length);
                    ByteBuffer = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetAllSync);
                    RefreshFanData();
                } else {
                    // Turning sync off returns to editing fan 1 alone, with its box locked on and
                    // the others free.
                    cb_LinkFan1.IsChecked = true;
                    cb_LinkFan2.IsChecked = false;
                    cb_LinkFan3.IsChecked = false;
                    cb_LinkFan1.IsEnabled = false;
                    cb_LinkFan2.IsEnabled = true;
                    cb_LinkFan3.IsEnabled = true;
                    ClickIndex = 0;
                    CurFanIndex = 0;
                }

                // Toggling sync in either direction always reveals bt_Reset1 and sets
                // ResetButton[0].
                bt_Reset1.Visibility = Visibility.Visible;
                ResetButton[0] = true;
            } else {
                // In mode 4 the link boxes act as radio buttons: checking one makes it the edited
                // fan, locks it, and unchecks and unlocks the other two. Unchecking a box changes
                // nothing here, and the bd_LinkFan borders all stay hidden.
                if (FanModeIndex == 4) {
                    bd_LinkFan1.Visibility = Visibility.Hidden;
                    bd_LinkFan2.Visibility = Visibility.Hidden;
                    bd_LinkFan3.Visibility = Visibility.Hidden;
                    switch (RadioBt.Tag as string) {
                        case "1": //FAN1
                            if (RadioBt.IsChecked == true) {
                                ClickIndex = 0;
                                CurFanIndex = 0;

                                //这个不让点了
                                RadioBt.IsEnabled = false;

                                //让另外俩可以点
                                cb_LinkFan2.IsEnabled = true;
                                cb_LinkFan3.IsEnabled = true;
                                cb_LinkFan2.IsChecked = false;
                                cb_LinkFan3.IsChecked = false;
                            }
                            break;
                        case "2": //FAN2
                            if (RadioBt.IsChecked == true) {
                                ClickIndex = 1;
                                CurFanIndex = 1;

                                RadioBt.IsEnabled = false;

                                cb_LinkFan1.IsEnabled = true;
                                cb_LinkFan3.IsEnabled = true;
                                cb_LinkFan1.IsChecked = false;
                                cb_LinkFan3.IsChecked = false;
                            }
                            break;
                        case "3": //FAN3
                            if (RadioBt.IsChecked == true) {
                                ClickIndex = 2;
                                CurFanIndex = 2;

                                RadioBt.IsEnabled = false;

                                cb_LinkFan1.IsEnabled = true;
                                cb_LinkFan2.IsEnabled = true;
                                cb_LinkFan1.IsChecked = false;
                                cb_LinkFan2.IsChecked = false;
                            }
                            break;
                    }
                    // After the fan changes, the hit boxes are recomputed and the four points of
                    // the newly selected curve are drawn on the customize view.
                    CalculBallPoint();
                    for (int i = 0; i < 4; i++) _View_SamrtFAN_Customize[0].SetSmartBall(i + 1, _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[i], _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[i]);
                } else {
                    // In other modes the clicked box is forced back to checked and its border is
                    // shown, so clicking it again cannot deselect the fan.
                    RadioBt.IsChecked = true;
                    switch (RadioBt.Tag as string) {
                        case "1": //FAN1
                            cb_LinkFan1.IsEnabled = false;
                            cb_LinkFan2.IsEnabled = true;
                            cb_LinkFan3.IsEnabled = true;
                            bd_LinkFan1.Visibility = Visibility.Visible;
                            bd_LinkFan2.Visibility = Visibility.Hidden;
                            bd_LinkFan3.Visibility = Visibility.Hidden;
                            ClickIndex = 0;
                            CurFanIndex = 0;
                            break;
                        case "2": //FAN2
                            cb_LinkFan1.IsEnabled = true;
                            cb_LinkFan2.IsEnabled = false;
                            cb_LinkFan3.IsEnabled = true;
                            bd_LinkFan1.Visibility = Visibility.Hidden;
                            bd_LinkFan2.Visibility = Visibility.Visible;
                            bd_LinkFan3.Visibility = Visibility.Hidden;
                            ClickIndex = 1;
                            CurFanIndex = 1;
                            break;
                        case "3": //FAN3
                            cb_LinkFan1.IsEnabled = true;
                            cb_LinkFan2.IsEnabled = true;
                            cb_LinkFan3.IsEnabled = false;
                            bd_LinkFan1.Visibility = Visibility.Hidden;
                            bd_LinkFan2.Visibility = Visibility.Hidden;
                            bd_LinkFan3.Visibility = Visibility.Visible;
                            ClickIndex = 2;
                            CurFanIndex = 2;
                            break;
                    }
                    CalculBallPoint();
                    // Mode 3 draws its 7-point curve on the smart view; other modes draw 4 points
                    // on the plain view.
                    if (FanModeIndex == 3) {
                        for (int i = 0; i < 7; i++) _View_SamrtFAN_Smart[0].SetSmartBall(i + 1, _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[i], _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[i]);
                    } else {
                        for (int i = 0; i < 4; i++) _View_SamrtFAN[0].SetSmartBall(i + 1, _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_T[i], _Struct_Coreliquid[FanModeIndex][CurFanIndex].Level_D[i]);
                    }
                }
            }

            // Every click path ends by asking for a UI update.
            ThreadUpdateUI(true);
        }
    }
}
