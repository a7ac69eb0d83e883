/*
 * Reacts to callbacks from the device pictures and the color palettes by updating the device
 * buttons, the device combo box, the color blocks and the stored RGB arrays of the main window.
 * DeviceChecked, ImageMouseEnter, ImageMouseLeave and ImageChecked find a button in
 * DeviceButtonArray by adding tempList[0].Index to an index held in MainData. DeviceChecked may
 * first subtract that same offset from MainData.iCheckedCallBackIndex, which ImageChecked then
 * reads. ColorChangeCallBack copies the palette's current RGB into whichever color-block group is
 * showing, keeps each block's brush and its stored array entry in step, and refreshes the
 * animation. ColorChangeCallBack_Perkey paints the checked per-key check boxes. Every method
 * returns null, so its effect lies only in the state it changes.
 */
using System;
using System.Xml.Serialization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Management;
using System.Drawing.Imaging;
using System.Security.Principal;



namespace UC_Mystic_Light
{
    public partial class MainWindow : UserControl
    {

        #region--- DeviceChecked ---

        /// <summary>
        /// Resolves the UI name of the first listed part and, for a known board, shows its panel as
        /// checked. For most names it also turns MainData.iCheckedCallBackIndex into an index
        /// relative to tempList[0].Index.
        /// </summary>
        public Func<object> DeviceChecked()
        {
            #region--- Set to main ---
            // Reads tempList[0], so tempList must hold at least one part when this runs.
            string str_UIDefine = tempList[0].MainDevice;
            // Maps the raw device string to a UI name. Each entry is split at commas; when field 1
            // equals the device string, field 0 replaces it and the search stops at that first
            // match. If nothing matches, the raw string is used in the switch. Each entry needs at
            // least one comma, since field 1 is read directly.
            foreach (string strTemp1 in DataCenter.List_FileUI_Define)
            {
                string[] strArrayTemp1 = strTemp1.Split(',');
                if (strArrayTemp1[1] == str_UIDefine)
                {
                    str_UIDefine = strArrayTemp1[0];
                    break;
                }
            }
            // Each UI name selects its own panel, and a name with no case falls through to the
            // default branch with no change.
            switch (str_UIDefine)
            {
                case "MS-7C06_1":
                    if (Panel_7C06_1_X299 != null)
                    {
                        // Makes the shared checked index relative to the first listed part, so
                        // ImageChecked can use it directly as the combo box index and add
                        // tempList[0].Index back for the button lookup. For example, 7 with
                        // tempList[0].Index 4 becomes 3. The value is lowered only when the panel
                        // exists, and a second call for the same index lowers it again.
                        MainData.iCheckedCallBackIndex -= tempList[0].Index;
                        Panel_7C06_1_X299.SetCheckedStyle();
                    }
                    break;
                case "MS-7C05_1":
                    if (Panel_7C05_1_X299M != null)
                    {
                        MainData.iCheckedCallBackIndex -= tempList[0].Index;
                        Panel_7C05_1_X299M.SetCheckedStyle();
                    }
                    break;
                case "Z370 GAMING PRO CARBON":
                case "Z370 GAMING PRO CARBON AC":
                    if (Panel_7B45_2 != null)
                    {
                        MainData.iCheckedCallBackIndex -= tempList[0].Index;
                        Panel_7B45_2.SetCheckedStyle();
                    }
                    break;
                // These four names share one panel and never adjust the checked index. The panel
                // is styled only while the select-all check box is not checked.
                case "Trident X":
                case "Trident X Plus":
                case "Trident A Plus":
                case "Trident X 10":
                    if (Panel_B926_1 != null && CheckBox_SelectAll.SelectAll.IsChecked == false)
                        Panel_B926_1.SetCheckedStyle();
                    break;
                case "MS-7B16_1":
                    if (Panel_7B16_1_B360 != null)
                    {
                        MainData.iCheckedCallBackIndex -= tempList[0].Index;
                        Panel_7B16_1_B360.SetCheckedStyle();
                    }
                    break;
                case "MS-7B10_1":
                    if (Panel_7B10_1_Z390 != null)
                    {
                        MainData.iCheckedCallBackIndex -= tempList[0].Index;
                        Panel_7B10_1_Z390.SetCheckedStyle();
                    }
                    break;
                case "MS-7B12_1":
                    if (Panel_7B12_1_Z390 != null)
                    {
                        MainData.iCheckedCallBackIndex -= tempList[0].Index;
                        Panel_7B12_1_Z390.SetCheckedStyle();
                    }
                    break;
                case "MS-7B17_1":
                    if (Panel_7B17_1_Z390 != null)
                    {
                        MainData.iCheckedCallBackIndex -= tempList[0].Index;
                        Panel_7B17_1_Z390.SetCheckedStyle();
                    }
                    break;
                case "MS-7B17_2":
                    if (Panel_7B17_2_Z390 != null)
                    {
                        MainData.iCheckedCallBackIndex -= tempList[0].Index;
                        Panel_7B17_2_Z390.SetCheckedStyle();
                    }
                    break;
                case "MS-7B18_1":
                    if (Panel_7B18_1_Z390 != null)
                    {
                        MainData.iCheckedCallBackIndex -= tempList[0].Index;
                        Panel_7B18_1_Z390.SetCheckedStyle();
                    }
                    break;
                case "MS-7B50_1":
                    if (Panel_7B50_1_Z390M != null)
                    {
                        MainData.iCheckedCallBackIndex -= tempList[0].Index;
                        Panel_7B50_1_Z390M.SetCheckedStyle();
                    }
                    break;
                case "MS-7C70_1":
                    if (Panel_7C70_1_Z490 != null)
                    {
                        MainData.iCheckedCallBackIndex -= tempList[0].Index;
                        Panel_7C70_1_Z490.SetCheckedStyle();
                    }
                    break;
                case "MS-7C71_1":
                    if (Panel_7C71_1_Z490 != null)
                    {
                        MainData.iCheckedCallBackIndex -= tempList[0].Index;
                        Panel_7C71_1_Z490.SetCheckedStyle();
                    }
                    break;
                case "MS-7C73_1":
                    if (Panel_7C73_1_Z490 != null)
                    {
                        MainData.iCheckedCallBackIndex -= tempList[0].Index;
                        Panel_7C73_1_Z490.SetCheckedStyle();
                    }
                    break;
                case "MS-7C75_2":
                    if (Panel_7C75_2_Z490 != null)
                    {
                        MainData.iCheckedCallBackIndex -= tempList[0].Index;
                        Panel_7C75_2_Z490.SetCheckedStyle();
                    }
                    break;
                case "MS-7C76_1":
                    if (Panel_7C76_1_Z490M != null)
                    {
                        MainData.iCheckedCallBackIndex -= tempList[0].Index;
                        Panel_7C76_1_Z490M.SetCheckedStyle();
                    }
                    break;
                case "MS-7C79_1":
                    if (Panel_7C79_1_Z490 != null)
                    {
                        MainData.iCheckedCallBackIndex -= tempList[0].Index;
                        Panel_7C79_1_Z490.SetCheckedStyle();
                    }
                    break;
                case "MS-7C80_1":
                    if (Panel_7C80_1_Z490 != null)
                    {
                        MainData.iCheckedCallBackIndex -= tempList[0].Index;
                        Panel_7C80_1_Z490.SetCheckedStyle();
                    }
                    break;
                case "MS-7C81_1":
                    if (Panel_7C81_1_B460 != null)
                    {
                        MainData.iCheckedCallBackIndex -= tempList[0].Index;
                        Panel_7C81_1_B460.SetCheckedStyle();
                    }
                    break;
                // This name is matched on purpose but changes nothing, neither the index nor any
                // panel.
                case "MS-7D06_1":
                    break;
                case "MS-7B77_1":
                    if (Panel_7B77_1_X470 != null)
                    {
                        MainData.iCheckedCallBackIndex -= tempList[0].Index;
                        Panel_7B77_1_X470.SetCheckedStyle();
                    }
                    break;
                case "MS-7B78_1":
                    if (Panel_7B78_1_X470 != null)
                    {
                        MainData.iCheckedCallBackIndex -= tempList[0].Index;
                        Panel_7B78_1_X470.SetCheckedStyle();
                    }
                    break;
                case "MS-7B85_1":
                    if (Panel_7B85_1_B450 != null)
                    {
                        MainData.iCheckedCallBackIndex -= tempList[0].Index;
                        Panel_7B85_1_B450.SetCheckedStyle();
                    }
                    break;
                case "MS-7B92_1":
                    if (Panel_7B92_1_X399 != null)
                    {
                        MainData.iCheckedCallBackIndex -= tempList[0].Index;
                        Panel_7B92_1_X399.SetCheckedStyle();
                    }
                    break;
                case "MS-7C34_1":
                    if (Panel_7C34_1_X570 != null)
                    {
                        MainData.iCheckedCallBackIndex -= tempList[0].Index;
                        Panel_7C34_1_X570.SetCheckedStyle();
                    }
                    break;
                case "MS-7C35_1":
                    if (Panel_7C35_1_X570 != null)
                    {
                        MainData.iCheckedCallBackIndex -= tempList[0].Index;
                        Panel_7C35_1_X570.SetCheckedStyle();
                    }
                    break;
                case "MS-7C36_1":
                    if (Panel_7C36_1_X570 != null)
                    {
                        MainData.iCheckedCallBackIndex -= tempList[0].Index;
                        Panel_7C36_1_X570.SetCheckedStyle();
                    }
                    break;
                case "MS-7C37_1":
                    if (Panel_7C37_1_X570 != null)
                    {
                        MainData.iCheckedCallBackIndex -= tempList[0].Index;
                        Panel_7C37_1_X570.SetCheckedStyle();
                    }
                    break;
                case "MS-7C37_2":
                    if (Panel_7C37_2_X570 != null)
                    {
                        MainData.iCheckedCallBackIndex -= tempList[0].Index;
                        Panel_7C37_2_X570.SetCheckedStyle();
                    }
                    break;
                case "MS-7B93_1":
                    if (Panel_7B93_1_X570 != null)
                    {
                        MainData.iCheckedCallBackIndex -= tempList[0].Index;
                        Panel_7B93_1_X570.SetCheckedStyle();
                    }
                    break;
                case "MS-7C84_1":
                    if (Panel_7C84_1_X570 != null)
                    {
                        MainData.iCheckedCallBackIndex -= tempList[0].Index;
                        Panel_7C84_1_X570.SetCheckedStyle();
                    }
                    break;
                case "MS-7C59_1":
                    if (Panel_7C59_1_X590 != null)
                    {
                        MainData.iCheckedCallBackIndex -= tempList[0].Index;
                        Panel_7C59_1_X590.SetCheckedStyle();
                    }
                    break;
                case "MS-7C90_1":
                    if (Panel_7C90_1_B550 != null)
                    {
                        MainData.iCheckedCallBackIndex -= tempList[0].Index;
                        Panel_7C90_1_B550.SetCheckedStyle();
                    }
                    break;
                case "MS-7C91_1":
                    if (Panel_7C91_1_B550 != null)
                    {
                        MainData.iCheckedCallBackIndex -= tempList[0].Index;
                        Panel_7C91_1_B550.SetCheckedStyle();
                    }
                    break;
                case "MS-7C91_2":
                    if (Panel_7C91_2_B550 != null)
                    {
                        MainData.iCheckedCallBackIndex -= tempList[0].Index;
                        Panel_7C91_2_B550.SetCheckedStyle();
                    }
                    break;
                case "MS-7C56_1":
                case "MS-7C56_4":
                    if (Panel_7C56_1_B550 != null)
                    {
                        MainData.iCheckedCallBackIndex -= tempList[0].Index;
                        Panel_7C56_1_B550.SetCheckedStyle();
                    }
                    break;
                // These IDs have no panel to style, so only the index adjustment is made, and it
                // is made without any null check.
                case "10DE1B0636601462":
                case "10DE1B0636611462":
                case "10DE1B0636621462":
                case "10DE1B0636641462":
                    MainData.iCheckedCallBackIndex -= tempList[0].Index;
                    break;
                case "10DE1B06360B1462":
                case "10DE1B06360C1462":
                case "10DE1B06360D1462":
                    MainData.iCheckedCallBackIndex -= tempList[0].Index;
                    break;
                // Unknown names leave both the index and every panel as they are.
                default:
                    break;
            }
            #endregion
            // The returned delegate is always null; the work is done through the changes above.
            return null;
        }

        #endregion


        #region--- ImageMouseEnter ---

        /// <summary>
        /// Gives the hover style to the device button that matches the picture under the mouse.
        /// </summary>
        public Func<object> ImageMouseEnter()
        {
            foreach (UserControl_DeviceBTN item in DeviceButtonArray)
            {
                // The target button is the one whose iListIndex equals the enter index plus the
                // first part's Index. For example, enter index 2 and tempList[0].Index 4 pick the
                // button with iListIndex 6.
                if (item.iListIndex == (MainData.iEnterCallBackIndex + tempList[0].Index))
                {
                    item.SetMouseEnterStyle();
                    // Only the first matching button is styled. With no match, nothing changes.
                    break;
                }
            }
            return null;
        }

        #endregion


        #region--- ImageMouseLeave ---

        /// <summary>
        /// Mirrors ImageMouseEnter, using the leave index and the leave style.
        /// </summary>
        public Func<object> ImageMouseLeave()
        {
            foreach (UserControl_DeviceBTN item in DeviceButtonArray)
            {
                if (item.iListIndex == (MainData.iLeaveCallBackIndex + tempList[0].Index))
                {
                    item.SetMouseLeaveStyle();
                    break;
                }
            }
            return null;
        }

        #endregion


        #region--- ImageChecked ---
        /// <summary>
        /// Makes the picked device the current one: it clears select-all, highlights its button,
        /// and points both the combo box and CurrentPartIndex at it.
        /// </summary>
        public Func<object> ImageChecked()
        {
            // Select-all and its flag are cleared before one device is chosen, so a single checked
            // device and select-all are never left on together.
            CheckBox_SelectAll.SelectAll.IsChecked = false;
            bSelectAllSwitchChecked = false;
            foreach (UserControl_DeviceBTN item in DeviceButtonArray)
            {
                // Uses the same index-plus-offset match as the hover handlers, so
                // iCheckedCallBackIndex is read here as an index relative to tempList[0].Index.
                if (item.iListIndex == (MainData.iCheckedCallBackIndex + tempList[0].Index))
                {
                    item.SetCheckedStyle();
                    break;
                }
            }
            #region--- Set to main ---
            // The combo box gets the relative index, while CurrentPartIndex gets the absolute one.
            // With iCheckedCallBackIndex 3 and tempList[0].Index 4, the combo box selects item 3
            // and CurrentPartIndex becomes 7.
            ComboBox_Device.SelectedIndex = MainData.iCheckedCallBackIndex;
            CurrentPartIndex = (MainData.iCheckedCallBackIndex + tempList[0].Index);
            #endregion
            return null;
        }

        #endregion


        #region--- ColorChangeCallBack ---

        /// <summary>
        /// Applies the palette's current RGB to the color blocks that are showing and keeps their
        /// stored values in step. It also sets the speed slider for some devices, refreshes the
        /// animation, and updates or clears the favorite color selection.
        /// </summary>
        public Func<object> ColorChangeCallBack()
        {
            // With AllSync off, every group that is showing is updated and the animation is
            // refreshed. With it on, only the CPU temperature blocks in the else branch are
            // updated.
            if (AllSync.IsChecked.Value == false)
            {
                #region--- Calculate ColorBlock's Color---
                // The multi-color blocks are handled only while their canvas is visible.
                if (canMultiColors.Visibility == Visibility.Visible)
                {
                    if (ColorPalette.bRainbowChecked == true)
                    {
                        // In rainbow mode the blocks are locked and dimmed to 30 percent opacity,
                        // and their stored colors are left untouched.
                        canMultiColors.IsEnabled = false;
                        canMultiColors.Opacity = 0.3000000000000000;
                    }
                    else if (ColorPalette.bRainbowChecked == false)
                    {
                        canMultiColors.IsEnabled = true;
                        canMultiColors.Opacity = 1.0000000000000000;
                        // While IsTextChangeEvent is true, no fill or stored RGB is changed here,
                        // in this group or in the other groups below.
                        if (IsTextChangeEvent == false)
                        {
                            // With bColorsAll set, every block and every Array_MultiColorValue row
                            // gets the same RGB. Otherwise only the focused block does.
                            if (bColorsAll == true)
                            {
                                for (int i = 0; i < listMultiColors.Count; i++)
                                {
                                    listMultiColors[i].Fill = new SolidColorBrush(Color.FromRgb(this.ColorPalette.GetCurrentRGB[0], this.ColorPalette.GetCurrentRGB[1], this.ColorPalette.GetCurrentRGB[2]));
                                    Array_MultiColorValue[i][0] = this.ColorPalette.GetCurrentRGB[0];
                                    Array_MultiColorValue[i][1] = this.ColorPalette.GetCurrentRGB[1];
                                    Array_MultiColorValue[i][2] = this.ColorPalette.GetCurrentRGB[2];
                                }
                            }
                            else
                            {
                                // CurrentMultiColorsIndex must be a valid index into both
                                // listMultiColors and Array_MultiColorValue.
                                listMultiColors[CurrentMultiColorsIndex].Fill = new SolidColorBrush(Color.FromRgb(ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]));
                                Array_MultiColorValue[CurrentMultiColorsIndex][0] = this.ColorPalette.GetCurrentRGB[0];
                                Array_MultiColorValue[CurrentMultiColorsIndex][1] = this.ColorPalette.GetCurrentRGB[1];
                                Array_MultiColorValue[CurrentMultiColorsIndex][2] = this.ColorPalette.GetCurrentRGB[2];
                            }
                        }
                    }

                }
                #endregion
                #region--- CPUTempMultiColors---
                // The CPU temperature group holds three color stops, and it is drawn as segments
                // that blend from one stop to the next.
                if (canCPUTemp_MultiColors.Visibility == Visibility.Visible)
                {
                    // Rainbow mode is switched off here: the palette focus is reset to -1,
                    // favorite selections are cancelled and the rainbow box is unchecked. This
                    // group always takes a fixed color.
                    if (ColorPalette.bRainbowChecked == true)
                    {
                        ColorPalette.ColorBlockFocus = -1;
                        CancelAllFavoriteSelection();
                        ColorPalette.RainbowColor.IsChecked = false;
                    }
                    canCPUTemp_MultiColors.IsEnabled = true;
                    if (IsTextChangeEvent == false)
                    {
                        // For stop k, segment k is redrawn from the previous stop, or transparent
                        // for k 0, to the new color. Segment k+1 is redrawn from the new color to
                        // the next stop, or transparent for k 2. For example, with stops red,
                        // green and blue and a new yellow at k 1, segment 1 blends red to yellow
                        // and segment 2 blends yellow to blue.
                        LinearGradientBrush LB = new LinearGradientBrush();
                        switch (CurrentCPUTempMultiColorsIndex)
                        {
                            case 0:
                                LB = new LinearGradientBrush();
                                // Start (0,0) and end (1,0) are relative to the shape, so each
                                // segment blends from left to right across its full width.
                                LB.StartPoint = new Point(0.0, 0.0);
                                LB.EndPoint = new Point(1.0, 0.0);
                                // The first stop fades in from transparent at the left edge of
                                // segment 0.
                                LB.GradientStops.Add(new GradientStop(Colors.Transparent, 0.0));
                                LB.GradientStops.Add(new GradientStop(Color.FromRgb(ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]), 1.0));
                                listCPUTempMultiColors[CurrentCPUTempMultiColorsIndex].Fill = LB;
                                LB = new LinearGradientBrush();
                                LB.StartPoint = new Point(0.0, 0.0);
                                LB.EndPoint = new Point(1.0, 0.0);
                                LB.GradientStops.Add(new GradientStop(Color.FromRgb(ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]), 0.0));
                                LB.GradientStops.Add(new GradientStop(Color.FromRgb(Array_CPUTempMultiColorValue[1][0], Array_CPUTempMultiColorValue[1][1], Array_CPUTempMultiColorValue[1][2]), 1.0));
                                listCPUTempMultiColors[CurrentCPUTempMultiColorsIndex + 1].Fill = LB;
                                break;
                            // The middle stop's neighbors come from rows 0 and 2 of the stored
                            // array, which still hold their earlier colors.
                            case 1:
                                LB = new LinearGradientBrush();
                                LB.StartPoint = new Point(0.0, 0.0);
                                LB.EndPoint = new Point(1.0, 0.0);
                                LB.GradientStops.Add(new GradientStop(Color.FromRgb(Array_CPUTempMultiColorValue[0][0], Array_CPUTempMultiColorValue[0][1], Array_CPUTempMultiColorValue[0][2]), 0.0));
                                LB.GradientStops.Add(new GradientStop(Color.FromRgb(ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]), 1.0));
                                listCPUTempMultiColors[CurrentCPUTempMultiColorsIndex].Fill = LB;
                                LB = new LinearGradientBrush();
                                LB.StartPoint = new Point(0.0, 0.0);
                                LB.EndPoint = new Point(1.0, 0.0);
                                LB.GradientStops.Add(new GradientStop(Color.FromRgb(ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]), 0.0));
                                LB.GradientStops.Add(new GradientStop(Color.FromRgb(Array_CPUTempMultiColorValue[2][0], Array_CPUTempMultiColorValue[2][1], Array_CPUTempMultiColorValue[2][2]), 1.0));
                                listCPUTempMultiColors[CurrentCPUTempMultiColorsIndex + 1].Fill = LB;
                                break;
                            // The last stop fades out to transparent, and this case writes segment
                            // 3, so listCPUTempMultiColors needs at least four shapes.
                            case 2:
                                LB = new LinearGradientBrush();
                                LB.StartPoint = new Point(0.0, 0.0);
                                LB.EndPoint = new Point(1.0, 0.0);
                                LB.GradientStops.Add(new GradientStop(Color.FromRgb(Array_CPUTempMultiColorValue[1][0], Array_CPUTempMultiColorValue[1][1], Array_CPUTempMultiColorValue[1][2]), 0.0));
                                LB.GradientStops.Add(new GradientStop(Color.FromRgb(ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]), 1.0));
                                listCPUTempMultiColors[CurrentCPUTempMultiColorsIndex].Fill = LB;
                                LB = new LinearGradientBrush();
                                LB.StartPoint = new Point(0.0, 0.0);
                                LB.EndPoint = new Point(1.0, 0.0);
                                LB.GradientStops.Add(new GradientStop(Color.FromRgb(ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]), 0.0));
                                LB.GradientStops.Add(new GradientStop(Colors.Transparent, 1.0));
                                listCPUTempMultiColors[CurrentCPUTempMultiColorsIndex + 1].Fill = LB;
                                break;
                        }
                        // The new RGB is stored only after both segments are drawn. The gradients
                        // read only the neighboring rows, so this order doesn't change them. For
                        // an index outside 0 to 2, no segment is redrawn, but the row is still
                        // written.
                        Array_CPUTempMultiColorValue[CurrentCPUTempMultiColorsIndex][0] = ColorPalette.GetCurrentRGB[0];
                        Array_CPUTempMultiColorValue[CurrentCPUTempMultiColorsIndex][1] = ColorPalette.GetCurrentRGB[1];
                        Array_CPUTempMultiColorValue[CurrentCPUTempMultiColorsIndex][2] = ColorPalette.GetCurrentRGB[2];
                    }
                }
                #endregion
                #region--- B926MultiColors---
                // For parts whose first chip is NUC126_B926, the color is also stored for the
                // selected B926 part.
                if (tempList[0].Chipest[0] == EnumChipest.NUC126_B926)
                {
                    if (IsTextChangeEvent == false)
                    {
                        // CurrentB926PartIndex is 1-based, so part 3 writes row 2. A value outside
                        // 1 to 4 matches no pass of the loop, and no row is written.
                        for (int i = 0; i < 4; i++)
                        {
                            if (CurrentB926PartIndex == (i + 1))
                            {
                                Array_B926MultiColorValue[i][0] = this.ColorPalette.GetCurrentRGB[0];
                                Array_B926MultiColorValue[i][1] = this.ColorPalette.GetCurrentRGB[1];
                                Array_B926MultiColorValue[i][2] = this.ColorPalette.GetCurrentRGB[2];
                                break;
                            }
                        }
                    }
                }
                #endregion
                // Resolves the UI name of the current part, not of tempList[0], with the same
                // comma-entry lookup used in DeviceChecked.
                string str_UIDefine = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
                foreach (string strTemp1 in DataCenter.List_FileUI_Define)
                {
                    string[] strArrayTemp1 = strTemp1.Split(',');
                    if (strArrayTemp1[1] == str_UIDefine)
                    {
                        str_UIDefine = strArrayTemp1[0];
                        break;
                    }
                }
                // Only these IDs change the speed slider. Every other name leaves it as it is.
                switch (str_UIDefine)
                {
                    case "10DE268451031462":
                    case "10DE2705E1331462":
                    case "10DE270451151462":
                    case "10DE288251651462":
                    case "10DE2782E1301462":
                    case "1002744C52001462":
                    case "10DE288251601462":
                    case "10DE278351C01462":
                    case "10DE280351521462":
                    case "10DE2786E1311462":
                    case "10DE2684510B1462":
                    case "10DE2704511A1462":
                    case "10DE280351581462":
                    case "10DE2783E13F1462":
                    case "10DE288251641462":
                    case "10DE2783E1341462":
                        // In the ColorCycle style, the speed slider is shown only in rainbow mode
                        // and hidden with a fixed color.
                        if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Style[MainData.main_window.CurrentStyleIndex] == EnumStyle.ColorCycle)
                        {
                            if (ColorPalette.bRainbowChecked == true)
                                MainData.main_window.Slider_Speed.Visibility = Visibility.Visible;
                            else if (ColorPalette.bRainbowChecked == false)
                                MainData.main_window.Slider_Speed.Visibility = Visibility.Collapsed;
                        }
                        break;
                }
                // While ComboBox_Style_WorkingFlag is set, the animation is not refreshed from
                // here.
                if (ComboBox_Style_WorkingFlag == false)
                {
                    SetAnimation();
                }
            }
            #region--- CPUTempMultiColors---
            else if (canCPUTemp_MultiColors.Visibility == Visibility.Visible)
            {
                // With AllSync on, only the CPU temperature group takes the color. It follows the
                // same rainbow reset and segment scheme as above, and the multi-color, B926,
                // slider and animation steps are skipped.
                if (ColorPalette.bRainbowChecked == true)
                {
                    ColorPalette.ColorBlockFocus = -1;
                    CancelAllFavoriteSelection();
                    ColorPalette.RainbowColor.IsChecked = false;
                }
                canCPUTemp_MultiColors.IsEnabled = true;
                if (IsTextChangeEvent == false)
                {
                    // Same stop-to-segment rule as the branch above: segment k ends at the new
                    // color and segment k+1 starts from it.
                    LinearGradientBrush LB = new LinearGradientBrush();
                    switch (CurrentCPUTempMultiColorsIndex)
                    {
                        case 0:
                            LB = new LinearGradientBrush();
                            LB.StartPoint = new Point(0.0, 0.0);
                            LB.EndPoint = new Point(1.0, 0.0);
                            LB.GradientStops.Add(new GradientStop(Colors.Transparent, 0.0));
                            LB.GradientStops.Add(new GradientStop(Color.FromRgb(ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]), 1.0));
                            listCPUTempMultiColors[CurrentCPUTempMultiColorsIndex].Fill = LB;
                            LB = new LinearGradientBrush();
                            LB.StartPoint = new Point(0.0, 0.0);
                            LB.EndPoint = new Point(1.0, 0.0);
                            LB.GradientStops.Add(new GradientStop(Color.FromRgb(ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]), 0.0));
                            LB.GradientStops.Add(new GradientStop(Color.FromRgb(Array_CPUTempMultiColorValue[1][0], Array_CPUTempMultiColorValue[1][1], Array_CPUTempMultiColorValue[1][2]), 1.0));
                            listCPUTempMultiColors[CurrentCPUTempMultiColorsIndex + 1].Fill = LB;
                            break;
                        case 1:
                            LB = new LinearGradientBrush();
                            LB.StartPoint = new Point(0.0, 0.0);
                            LB.EndPoint = new Point(1.0, 0.0);
                            LB.GradientStops.Add(new GradientStop(Color.FromRgb(Array_CPUTempMultiColorValue[0][0], Array_CPUTempMultiColorValue[0][1], Array_CPUTempMultiColorValue[0][2]), 0.0));
                            LB.GradientStops.Add(new GradientStop(Color.FromRgb(ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]), 1.0));
                            listCPUTempMultiColors[CurrentCPUTempMultiColorsIndex].Fill = LB;
                            LB = new LinearGradientBrush();
                            LB.StartPoint = new Point(0.0, 0.0);
                            LB.EndPoint = new Point(1.0, 0.0);
                            LB.GradientStops.Add(new GradientStop(Color.FromRgb(ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]), 0.0));
                            LB.GradientStops.Add(new GradientStop(Color.FromRgb(Array_CPUTempMultiColorValue[2][0], Array_CPUTempMultiColorValue[2][1], Array_CPUTempMultiColorValue[2][2]), 1.0));
                            listCPUTempMultiColors[CurrentCPUTempMultiColorsIndex + 1].Fill = LB;
                            break;
                        case 2:
                            LB = new LinearGradientBrush();
                            LB.StartPoint = new Point(0.0, 0.0);
                            LB.EndPoint = new Point(1.0, 0.0);
                            LB.GradientStops.Add(new GradientStop(Color.FromRgb(Array_CPUTempMultiColorValue[1][0], Array_CPUTempMultiColorValue[1][1], Array_CPUTempMultiColorValue[1][2]), 0.0));
                            LB.GradientStops.Add(new GradientStop(Color.FromRgb(ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]), 1.0));
                            listCPUTempMultiColors[CurrentCPUTempMultiColorsIndex].Fill = LB;
                            LB = new LinearGradientBrush();
                            LB.StartPoint = new Point(0.0, 0.0);
                            LB.EndPoint = new Point(1.0, 0.0);
                            LB.GradientStops.Add(new GradientStop(Color.FromRgb(ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]), 0.0));
                            LB.GradientStops.Add(new GradientStop(Colors.Transparent, 1.0));
                            listCPUTempMultiColors[CurrentCPUTempMultiColorsIndex + 1].Fill = LB;
                            break;
                    }
                    // Written after drawing, with the same rule for an index outside 0 to 2.
                    Array_CPUTempMultiColorValue[CurrentCPUTempMultiColorsIndex][0] = ColorPalette.GetCurrentRGB[0];
                    Array_CPUTempMultiColorValue[CurrentCPUTempMultiColorsIndex][1] = ColorPalette.GetCurrentRGB[1];
                    Array_CPUTempMultiColorValue[CurrentCPUTempMultiColorsIndex][2] = ColorPalette.GetCurrentRGB[2];
                }
            }
            #endregion


            // This block runs whatever the AllSync state is.
            if (ColorPalette.bRainbowChecked == true)
            {
                for (int i = 0; i < listFavoriteColors.Count; i++)
                {
                    // Resets every favorite's outline to the shared stroke resource at thickness
                    // 2. TryFindResource with as gives null when the key is missing or is not a
                    // SolidColorBrush.
                    listFavoriteColors[i].Stroke = this.TryFindResource("ML_Main_MultiColor_Stroke") as SolidColorBrush;
                    listFavoriteColors[i].StrokeThickness = 2.0;
                }
                // -1 marks that no favorite is selected, so the next fixed color does not
                // overwrite any favorite.
                CurrentFavoriteColorsIndex = -1;
            }
            else if (ColorPalette.bRainbowChecked == false)
            {
                // A favorite is overwritten only when one is selected and the change does not come
                // from text input.
                if (IsTextChangeEvent == false && CurrentFavoriteColorsIndex > -1)
                {
                    // The favorite's fill and its Array_ColorBlock row are both set from the
                    // palette, so the two stay equal.
                    listFavoriteColors[CurrentFavoriteColorsIndex].Fill = new SolidColorBrush(Color.FromRgb(ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]));
                    Array_ColorBlock[CurrentFavoriteColorsIndex][0] = this.ColorPalette.GetCurrentRGB[0];
                    Array_ColorBlock[CurrentFavoriteColorsIndex][1] = this.ColorPalette.GetCurrentRGB[1];
                    Array_ColorBlock[CurrentFavoriteColorsIndex][2] = this.ColorPalette.GetCurrentRGB[2];
                }
            }
            // As in the other handlers, null is returned and the effect lies in the updated blocks
            // and arrays.
            return null;
        }

        #endregion

        #region--- ColorChangeCallBack_Perkey ---

        /// <summary>
        /// Paints the checked per-key check boxes with the per-key palette's current RGB, but only
        /// with AllSync off and the basic per-key grid visible.
        /// </summary>
        public Func<object> ColorChangeCallBack_Perkey()
        {
            if (AllSync.IsChecked.Value == false)
            {
                if (grid_PerKeySetting_Basic.IsVisible)
                {
                    // OfType skips children that are not check boxes, and only direct children of
                    // WrapPanel_ColorSetting are visited.
                    foreach (CheckBox itemTemp in WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                    {
                        // Only boxes that are checked get the color. Unchecked boxes, and any
                        // three-state box left indeterminate, keep their background.
                        if (itemTemp.IsChecked == true)
                        {
                            itemTemp.Background = new SolidColorBrush(Color.FromRgb(ColorPalette_PerKey.GetCurrentRGB[0], ColorPalette_PerKey.GetCurrentRGB[1], ColorPalette_PerKey.GetCurrentRGB[2]));
                        }
                    }

                }
            }
            // Always null, like the other callbacks.
            return null;
        }

        #endregion

    }
}
