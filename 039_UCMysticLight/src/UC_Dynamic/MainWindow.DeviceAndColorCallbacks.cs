/*
 * Handles callbacks from device buttons and color palettes by updating the panels, swatches and
 * stored RGB values of this window. Every method returns null, so callers get no data back; all
 * work happens through shared fields. The device-check, hover and check handlers share one offset,
 * tempList[0].Index, which turns MainData's callback indices into button list indices.
 * DeviceChecked subtracts that offset from MainData.iCheckedCallBackIndex, and ImageChecked adds
 * it back and uses the relative value as the combo box index. The color handlers copy the
 * palette's current RGB into the visible swatches and into the parallel arrays that hold the same
 * values.
 */
using System;
using System.Runtime.Serialization.Json;
using System.Windows.Controls;
using System.Windows.Media;
using Newtonsoft.Json;
using System.Windows;
using Windows.Management.Deployment;
using Newtonsoft.Json.Linq;
using Windows.Storage;
using System.Security.Cryptography;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using System.Linq;
using System.Windows.Markup;

namespace UC_Dynamic
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl, IComponentConnector
    {
        /// <summary>
        /// Resolves the first listed device to a board identifier, then marks that board's panel as
        /// checked. For most boards it also rebases MainData.iCheckedCallBackIndex. Always returns
        /// null.
        /// </summary>
        public Func<Object> DeviceChecked()
        {
            // tempList must hold at least one element, because index 0 is read with no guard. The
            // MainDevice string is the fallback key when no mapping line matches.
            var Mbname = tempList[0].MainDevice;
            // Each mapping entry is a comma-separated line: field 1 is compared with the device
            // name, and field 0 replaces it. The first match wins. An entry with no comma would
            // make MBInfos[1] fail with an index error.
            foreach (string Info in DataCenter.List_FileUI_Define)
            {
                var MBInfos = Info.Split(',');
                if (MBInfos[1] == Mbname)
                {
                    Mbname = MBInfos[0];
                    break;
                }
            }

            // The key is either the mapped identifier or, with no mapping match, the raw
            // MainDevice string. A key that matches no case leaves both the panels and the
            // callback index unchanged.
            switch (Mbname)
            {
                case "MS-7C06_1":
                    {
                        var mkt = DataCenter.PlatformInfo.MKT;
                        if (Panel_7C06_1_X299 != null)
                        {
                            // Turns the absolute index into one relative to the first device,
                            // which is the form ImageChecked expects. For example, with Index 3
                            // and iCheckedCallBackIndex 5, the result is 2; ImageChecked later
                            // adds 3 back to find button 5. The same subtraction happens only when
                            // the board's panel exists, so a null panel leaves the index absolute.
                            MainData.iCheckedCallBackIndex -= tempList[0].Index;
                            Panel_7C06_1_X299.SetCheckedStyle();
                        }
                        break;
                    }
                case "MS-7C05_1":
                    {
                        var mkt = DataCenter.PlatformInfo.MKT;
                        if (Panel_7C05_1_X299M != null)
                        {
                            MainData.iCheckedCallBackIndex -= tempList[0].Index;
                            Panel_7C05_1_X299M.SetCheckedStyle();
                        }
                        break;
                    }
                // Both model names share one panel and the same index rebase.
                case "Z370 GAMING PRO CARBON":
                case "Z370 GAMING PRO CARBON AC":
                    {
                        if (Panel_7B45_2 != null)
                        {
                            MainData.iCheckedCallBackIndex -= tempList[0].Index;
                            Panel_7B45_2.SetCheckedStyle();
                        }
                        break;
                    }
                // These four names share one panel. Unlike the other board cases, this branch
                // never changes MainData.iCheckedCallBackIndex.
                case "Trident X":
                case "Trident X Plus":
                case "Trident A Plus":
                case "Trident X 10":
                    if (Panel_B926_1 != null)
                    {
                        // IsChecked is a nullable bool, so this comparison is true only when
                        // select-all is explicitly false. A null state also skips the styling.
                        if (CheckBox_SelectAll.SelectAll.IsChecked == false)
                        {
                            Panel_B926_1.SetCheckedStyle();
                        }
                    }
                    break;
                case "MS-7B16_1":
                    {
                        var mkt = DataCenter.PlatformInfo.MKT;
                        if (Panel_7B16_1_B360 != null)
                        {
                            MainData.iCheckedCallBackIndex -= tempList[0].Index;
                            Panel_7B16_1_B360.SetCheckedStyle();
                        }
                        break;
                    }
                case "MS-7B10_1":
                    {
                        var mkt = DataCenter.PlatformInfo.MKT;
                        if (Panel_7B10_1_Z390 != null)
                        {
                            MainData.iCheckedCallBackIndex -= tempList[0].Index;
                            Panel_7B10_1_Z390.SetCheckedStyle();
                        }
                        break;
                    }
                case "MS-7B12_1":
                    {
                        var mkt = DataCenter.PlatformInfo.MKT;
                        if (Panel_7B12_1_Z390 != null)
                        {
                            MainData.iCheckedCallBackIndex -= tempList[0].Index;
                            Panel_7B12_1_Z390.SetCheckedStyle();
                        }
                        break;
                    }
                case "MS-7B17_1":
                    {
                        var mkt = DataCenter.PlatformInfo.MKT;
                        if (Panel_7B17_1_Z390 != null)
                        {
                            MainData.iCheckedCallBackIndex -= tempList[0].Index;
                            Panel_7B17_1_Z390.SetCheckedStyle();
                        }
                        break;
                    }
                case "MS-7B17_2":
                    {
                        var mkt = DataCenter.PlatformInfo.MKT;
                        if (Panel_7B17_2_Z390 != null)
                        {
                            MainData.iCheckedCallBackIndex -= tempList[0].Index;
                            Panel_7B17_2_Z390.SetCheckedStyle();
                        }
                        break;
                    }
                case "MS-7B18_1":
                    {
                        var mkt = DataCenter.PlatformInfo.MKT;
                        if (Panel_7B18_1_Z390 != null)
                        {
                            MainData.iCheckedCallBackIndex -= tempList[0].Index;
                            Panel_7B18_1_Z390.SetCheckedStyle();
                        }
                        break;
                    }
                case "MS-7B50_1":
                    {
                        var mkt = DataCenter.PlatformInfo.MKT;
                        if (Panel_7B50_1_Z390M != null)
                        {
                            MainData.iCheckedCallBackIndex -= tempList[0].Index;
                            Panel_7B50_1_Z390M.SetCheckedStyle();
                        }
                        break;
                    }
                case "MS-7C70_1":
                    {
                        var mkt = DataCenter.PlatformInfo.MKT;
                        if (Panel_7C70_1_Z490 != null)
                        {
                            MainData.iCheckedCallBackIndex -= tempList[0].Index;
                            Panel_7C70_1_Z490.SetCheckedStyle();
                        }
                        break;
                    }
                case "MS-7C71_1":
                    {
                        var mkt = DataCenter.PlatformInfo.MKT;
                        if (Panel_7C71_1_Z490 != null)
                        {
                            MainData.iCheckedCallBackIndex -= tempList[0].Index;
                            Panel_7C71_1_Z490.SetCheckedStyle();
                        }
                        break;
                    }
                case "MS-7C73_1":
                    {
                        var mkt = DataCenter.PlatformInfo.MKT;
                        if (Panel_7C73_1_Z490 != null)
                        {
                            MainData.iCheckedCallBackIndex -= tempList[0].Index;
                            Panel_7C73_1_Z490.SetCheckedStyle();
                        }
                        break;
                    }
                case "MS-7C75_2":
                    {
                        var mkt = DataCenter.PlatformInfo.MKT;
                        if (Panel_7C75_2_Z490 != null)
                        {
                            MainData.iCheckedCallBackIndex -= tempList[0].Index;
                            Panel_7C75_2_Z490.SetCheckedStyle();
                        }
                        break;
                    }
                case "MS-7C76_1":
                    {
                        var mkt = DataCenter.PlatformInfo.MKT;
                        if (Panel_7C76_1_Z490M != null)
                        {
                            MainData.iCheckedCallBackIndex -= tempList[0].Index;
                            Panel_7C76_1_Z490M.SetCheckedStyle();
                        }
                        break;
                    }
                case "MS-7C79_1":
                    {
                        var mkt = DataCenter.PlatformInfo.MKT;
                        if (Panel_7C79_1_Z490 != null)
                        {
                            MainData.iCheckedCallBackIndex -= tempList[0].Index;
                            Panel_7C79_1_Z490.SetCheckedStyle();
                        }
                        break;
                    }
                case "MS-7C80_1":
                    {
                        var mkt = DataCenter.PlatformInfo.MKT;
                        if (Panel_7C80_1_Z490 != null)
                        {
                            MainData.iCheckedCallBackIndex -= tempList[0].Index;
                            Panel_7C80_1_Z490.SetCheckedStyle();
                        }
                        break;
                    }
                case "MS-7C81_1":
                    {
                        var mkt = DataCenter.PlatformInfo.MKT;
                        if (Panel_7C81_1_B460 != null)
                        {
                            MainData.iCheckedCallBackIndex -= tempList[0].Index;
                            Panel_7C81_1_B460.SetCheckedStyle();
                        }
                        break;
                    }
                case "MS-7D06_1":
                    {
                        var mkt = DataCenter.PlatformInfo.MKT;
                        break;
                    }


                case "MS-7B77_1":
                    {
                        var mkt = DataCenter.PlatformInfo.MKT;
                        if (Panel_7B77_1_X470 != null)
                        {
                            MainData.iCheckedCallBackIndex -= tempList[0].Index;
                            Panel_7B77_1_X470.SetCheckedStyle();
                        }
                        break;
                    }
                case "MS-7B78_1":
                    {
                        var mkt = DataCenter.PlatformInfo.MKT;
                        if (Panel_7B78_1_X470 != null)
                        {
                            MainData.iCheckedCallBackIndex -= tempList[0].Index;
                            Panel_7B78_1_X470.SetCheckedStyle();
                        }
                        break;
                    }
                case "MS-7B85_1":
                    {
                        var mkt = DataCenter.PlatformInfo.MKT;
                        if (Panel_7B85_1_B450 != null)
                        {
                            MainData.iCheckedCallBackIndex -= tempList[0].Index;
                            Panel_7B85_1_B450.SetCheckedStyle();
                        }
                        break;
                    }
                case "MS-7B92_1":
                    {
                        var mkt = DataCenter.PlatformInfo.MKT;
                        if (Panel_7B92_1_X399 != null)
                        {
                            MainData.iCheckedCallBackIndex -= tempList[0].Index;
                            Panel_7B92_1_X399.SetCheckedStyle();
                        }
                        break;
                    }
                case "MS-7C34_1":
                    {
                        var mkt = DataCenter.PlatformInfo.MKT;
                        if (Panel_7C34_1_X570 != null)
                        {
                            MainData.iCheckedCallBackIndex -= tempList[0].Index;
                            Panel_7C34_1_X570.SetCheckedStyle();
                        }
                        break;
                    }
                case "MS-7C35_1":
                    {
                        var mkt = DataCenter.PlatformInfo.MKT;
                        if (Panel_7C35_1_X570 != null)
                        {
                            MainData.iCheckedCallBackIndex -= tempList[0].Index;
                            Panel_7C35_1_X570.SetCheckedStyle();
                        }
                        break;
                    }
                case "MS-7C36_1":
                    {
                        var mkt = DataCenter.PlatformInfo.MKT;
                        if (Panel_7C36_1_X570 != null)
                        {
                            MainData.iCheckedCallBackIndex -= tempList[0].Index;
                            Panel_7C36_1_X570.SetCheckedStyle();
                        }
                        break;
                    }
                case "MS-7C37_1":
                    {
                        var mkt = DataCenter.PlatformInfo.MKT;
                        if (Panel_7C37_1_X570 != null)
                        {
                            MainData.iCheckedCallBackIndex -= tempList[0].Index;
                            Panel_7C37_1_X570.SetCheckedStyle();
                        }
                        break;
                    }
                case "MS-7C37_2":
                    {
                        var mkt = DataCenter.PlatformInfo.MKT;
                        if (Panel_7C37_2_X570 != null)
                        {
                            MainData.iCheckedCallBackIndex -= tempList[0].Index;
                            Panel_7C37_2_X570.SetCheckedStyle();
                        }
                        break;
                    }
                case "MS-7B93_1":
                    {
                        var mkt = DataCenter.PlatformInfo.MKT;
                        if (Panel_7B93_1_X570 != null)
                        {
                            MainData.iCheckedCallBackIndex -= tempList[0].Index;
                            Panel_7B93_1_X570.SetCheckedStyle();
                        }
                        break;
                    }
                case "MS-7C84_1":
                    {
                        var mkt = DataCenter.PlatformInfo.MKT;
                        if (Panel_7C84_1_X570 != null)
                        {
                            MainData.iCheckedCallBackIndex -= tempList[0].Index;
                            Panel_7C84_1_X570.SetCheckedStyle();
                        }
                        break;
                    }
                case "MS-7C59_1":
                    {
                        var mkt = DataCenter.PlatformInfo.MKT;
                        if (Panel_7C59_1_X590 != null)
                        {
                            MainData.iCheckedCallBackIndex -= tempList[0].Index;
                            Panel_7C59_1_X590.SetCheckedStyle();
                        }
                        break;
                    }
                case "MS-7C90_1":
                    {
                        var mkt = DataCenter.PlatformInfo.MKT;
                        if (Panel_7C90_1_B550 != null)
                        {
                            MainData.iCheckedCallBackIndex -= tempList[0].Index;
                            Panel_7C90_1_B550.SetCheckedStyle();
                        }
                        break;
                    }
                case "MS-7C91_1":
                    {
                        var mkt = DataCenter.PlatformInfo.MKT;
                        if (Panel_7C91_1_B550 != null)
                        {
                            MainData.iCheckedCallBackIndex -= tempList[0].Index;
                            Panel_7C91_1_B550.SetCheckedStyle();
                        }
                        break;
                    }
                case "MS-7C91_2":
                    {
                        var mkt = DataCenter.PlatformInfo.MKT;
                        if (Panel_7C91_2_B550 != null)
                        {
                            MainData.iCheckedCallBackIndex -= tempList[0].Index;
                            Panel_7C91_2_B550.SetCheckedStyle();
                        }
                        break;
                    }
                case "MS-7C56_1":
                    {
                        var mkt = DataCenter.PlatformInfo.MKT;
                        if (Panel_7C56_1_B550 != null)
                        {
                            MainData.iCheckedCallBackIndex -= tempList[0].Index;
                            Panel_7C56_1_B550.SetCheckedStyle();
                        }
                        break;
                    }
                // These seven identifiers have no panel here. They only rebase the callback index,
                // and they do so without any null check.
                case "10DE1B0636601462":
                case "10DE1B0636611462":
                case "10DE1B0636621462":
                case "10DE1B0636641462":
                case "10DE1B06360B1462":
                case "10DE1B06360C1462":
                case "10DE1B06360D1462":
                    MainData.iCheckedCallBackIndex -= tempList[0].Index;
                    break;
            }

            return null;
        }

        /// <summary>
        /// Highlights the device button under the pointer. The target list index is
        /// MainData.iEnterCallBackIndex plus the first device's Index; for example, 2 + 3 selects
        /// the button whose iListIndex is 5.
        /// </summary>
        public Func<Object> ImageMouseEnter()
        {
            foreach (var listobj in DeviceButtonArray)
            {
                // Only the first button with a matching iListIndex is styled. If none matches,
                // nothing changes.
                if (listobj.iListIndex == MainData.iEnterCallBackIndex + tempList[0].Index)
                {
                    listobj.SetMouseEnterStyle();
                    break;
                }
            }
            return null;
        }

        /// <summary>
        /// Mirror of ImageMouseEnter for the pointer leaving. It uses iLeaveCallBackIndex with the
        /// same offset and also stops at the first match.
        /// </summary>
        public Func<Object> ImageMouseLeave()
        {
            foreach (var listobj in DeviceButtonArray)
            {
                if (listobj.iListIndex == MainData.iLeaveCallBackIndex + tempList[0].Index)
                {
                    listobj.SetMouseLeaveStyle();
                    break;
                }
            }
            return null;
        }

        /// <summary>
        /// Applies a single-device selection from the relative index in
        /// MainData.iCheckedCallBackIndex. It updates the button style, the device combo box and
        /// CurrentPartIndex.
        /// </summary>
        public Func<Object> ImageChecked()
        {
            // Select-all is cleared in both the checkbox and its backing flag before the single
            // button is styled, so the two never disagree after this call.
            CheckBox_SelectAll.SelectAll.IsChecked = false;
            bSelectAllSwitchChecked = false;
            foreach (var listobj in DeviceButtonArray)
            {
                // The relative callback index plus the first device's Index gives the absolute
                // button index. A missing match skips the styling but still updates the combo box
                // and CurrentPartIndex below.
                if (listobj.iListIndex == MainData.iCheckedCallBackIndex + tempList[0].Index)
                {
                    listobj.SetCheckedStyle();
                    break;
                }
            }
            // The combo box takes the relative value directly, so combo item 0 corresponds to the
            // first device in tempList.
            ComboBox_Device.SelectedIndex = MainData.iCheckedCallBackIndex;
            // CurrentPartIndex holds the absolute form. With a relative index of 2 and an offset
            // of 3, it becomes 5.
            CurrentPartIndex = MainData.iCheckedCallBackIndex + tempList[0].Index;
            return null;
        }

        /// <summary>
        /// Pushes the main palette's current RGB into whichever swatch sets are showing, then
        /// updates the favorite colors. Which swatches change depends on AllSync, on rainbow mode,
        /// on IsTextChangeEvent and on the selected indices. Always returns null.
        /// </summary>
        public Func<Object> ColorChangeCallBack()
        {
            // Reading .Value requires AllSync.IsChecked to be non-null. When sync is off, the
            // plain multicolor, CPU-temperature and B926 sets all update. When sync is on, only
            // the CPU-temperature gradient does.
            if (AllSync.IsChecked.Value == false)
            {
                #region MultiColors
                // The multicolor swatches are touched only while their canvas is visible. A hidden
                // canvas keeps both its fills and Array_MultiColorValue as they are.
                if (canMultiColors.Visibility == Visibility.Visible)
                {
                    // In rainbow mode the multicolor canvas is disabled and dimmed to 30% opacity.
                    // Its stored colors are left unchanged.
                    if (ColorPalette.bRainbowChecked)
                    {
                        canMultiColors.IsEnabled = false;
                        canMultiColors.Opacity = 0.3;
                    }
                    else
                    {
                        canMultiColors.IsEnabled = true;
                        canMultiColors.Opacity = 1;
                        // When IsTextChangeEvent is set, no swatch fill or stored value is written
                        // here. The canvas is still re-enabled.
                        if (IsTextChangeEvent == false)
                        {
                            // bColorsAll writes the same RGB to every swatch. Each listMultiColors
                            // entry must have a matching row in Array_MultiColorValue, because
                            // both are indexed with the same i.
                            if (bColorsAll)
                            {
                                for (int i = 0; i < listMultiColors.Count; i++)
                                {
                                    listMultiColors[i].Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb(ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]));
                                    Array_MultiColorValue[i][0] = ColorPalette.GetCurrentRGB[0];
                                    Array_MultiColorValue[i][1] = ColorPalette.GetCurrentRGB[1];
                                    Array_MultiColorValue[i][2] = ColorPalette.GetCurrentRGB[2];
                                }
                            }
                            else
                            {
                                // Only the focused swatch changes. CurrentMultiColorsIndex must be
                                // a valid index into both listMultiColors and
                                // Array_MultiColorValue.
                                listMultiColors[CurrentMultiColorsIndex].Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb(ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]));
                                Array_MultiColorValue[CurrentMultiColorsIndex][0] = ColorPalette.GetCurrentRGB[0];
                                Array_MultiColorValue[CurrentMultiColorsIndex][1] = ColorPalette.GetCurrentRGB[1];
                                Array_MultiColorValue[CurrentMultiColorsIndex][2] = ColorPalette.GetCurrentRGB[2];
                            }
                        }
                    }
                }
                #endregion
                #region CPUTempMultiColors
                // The CPU-temperature gradient cannot be edited in rainbow mode, so a visible
                // canvas first clears rainbow selection: palette block focus goes to -1, favorites
                // are cancelled and the rainbow box is unchecked.
                if (canCPUTemp_MultiColors.Visibility == Visibility.Visible)
                {
                    if (ColorPalette.bRainbowChecked)
                    {
                        ColorPalette.ColorBlockFocus = -1;
                        CancelAllFavoriteSelection();
                        ColorPalette.RainbowColor.IsChecked = false;
                    }
                    // This canvas is enabled whether or not rainbow was on, unlike the multicolor
                    // canvas, which stays disabled in rainbow mode.
                    canCPUTemp_MultiColors.IsEnabled = true;
                    if (IsTextChangeEvent == false)
                    {
                        LinearGradientBrush brush = new LinearGradientBrush();
                        // The CPU-temperature bar is made of horizontal gradient segments joined
                        // at three color stops, numbered 0 to 2. Editing stop n redraws segment n,
                        // which ends at the new color, and segment n+1, which starts at it.
                        // listCPUTempMultiColors therefore needs at least four shapes.
                        switch (CurrentCPUTempMultiColorsIndex)
                        {
                            // Stop 0 is the left end. Segment 0 fades in from transparent to the
                            // new color, and segment 1 runs from the new color to the stored stop
                            // 1.
                            case 0:
                                brush = new LinearGradientBrush();
                                brush.StartPoint = new System.Windows.Point(0, 0);
                                brush.EndPoint = new System.Windows.Point(1, 0);
                                brush.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Transparent, 0.000));
                                brush.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]), 1));
                                listCPUTempMultiColors[CurrentCPUTempMultiColorsIndex].Fill = brush;
                                brush = new LinearGradientBrush();
                                brush.StartPoint = new System.Windows.Point(0, 0);
                                brush.EndPoint = new System.Windows.Point(1, 0);
                                brush.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]), 0.000));
                                brush.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(Array_CPUTempMultiColorValue[1][0], Array_CPUTempMultiColorValue[1][1], Array_CPUTempMultiColorValue[1][2]), 1));
                                listCPUTempMultiColors[CurrentCPUTempMultiColorsIndex + 1].Fill = brush;
                                break;
                            // Middle stop. For example, with stop 0 red, stop 2 blue and a new
                            // green, segment 1 becomes red to green and segment 2 becomes green to
                            // blue.
                            case 1:
                                brush = new LinearGradientBrush();
                                brush.StartPoint = new System.Windows.Point(0, 0);
                                brush.EndPoint = new System.Windows.Point(1, 0);
                                brush.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(Array_CPUTempMultiColorValue[0][0], Array_CPUTempMultiColorValue[0][1], Array_CPUTempMultiColorValue[0][2]), 0.000));
                                brush.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]), 1));
                                listCPUTempMultiColors[CurrentCPUTempMultiColorsIndex].Fill = brush;
                                brush = new LinearGradientBrush();
                                brush.StartPoint = new System.Windows.Point(0, 0);
                                brush.EndPoint = new System.Windows.Point(1, 0);
                                brush.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]), 0.000));
                                brush.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(Array_CPUTempMultiColorValue[2][0], Array_CPUTempMultiColorValue[2][1], Array_CPUTempMultiColorValue[2][2]), 1));
                                listCPUTempMultiColors[CurrentCPUTempMultiColorsIndex + 1].Fill = brush;
                                break;
                            // Stop 2 is the right end. Segment 2 runs from the stored stop 1 to
                            // the new color, and segment 3 fades out to transparent.
                            case 2:
                                brush = new LinearGradientBrush();
                                brush.StartPoint = new System.Windows.Point(0, 0);
                                brush.EndPoint = new System.Windows.Point(1, 0);
                                brush.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(Array_CPUTempMultiColorValue[1][0], Array_CPUTempMultiColorValue[1][1], Array_CPUTempMultiColorValue[1][2]), 0.000));
                                brush.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]), 1));
                                listCPUTempMultiColors[CurrentCPUTempMultiColorsIndex].Fill = brush;
                                brush = new LinearGradientBrush();
                                brush.StartPoint = new System.Windows.Point(0, 0);
                                brush.EndPoint = new System.Windows.Point(1, 0);
                                brush.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]), 0.000));
                                brush.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Transparent, 1));
                                listCPUTempMultiColors[CurrentCPUTempMultiColorsIndex + 1].Fill = brush;
                                break;
                        }
                        // The new color is stored after the brushes are built. Each case reads
                        // only the neighboring stops from the array, never the stop being changed,
                        // so this order does not affect the drawn gradient.
                        Array_CPUTempMultiColorValue[CurrentCPUTempMultiColorsIndex][0] = ColorPalette.GetCurrentRGB[0];
                        Array_CPUTempMultiColorValue[CurrentCPUTempMultiColorsIndex][1] = ColorPalette.GetCurrentRGB[1];
                        Array_CPUTempMultiColorValue[CurrentCPUTempMultiColorsIndex][2] = ColorPalette.GetCurrentRGB[2];
                    }
                }
                #endregion
                #region B926 MultiColors
                // Only the first chip type of the first device is checked. For that chip, the
                // current part's color is saved into the four-slot B926 array.
                if (tempList[0].Chipest[0] == EnumChipest.NUC126_B926)
                {
                    if (IsTextChangeEvent == false)
                    {
                        // CurrentB926PartIndex counts from 1, so a value of 3 writes row 2. Values
                        // outside 1 to 4 write nothing.
                        for (int i = 0; i < 4; i++)
                        {
                            if (CurrentB926PartIndex == (i + 1))
                            {
                                Array_B926MultiColorValue[i][0] = ColorPalette.GetCurrentRGB[0];
                                Array_B926MultiColorValue[i][1] = ColorPalette.GetCurrentRGB[1];
                                Array_B926MultiColorValue[i][2] = ColorPalette.GetCurrentRGB[2];
                                break;
                            }
                        }
                    }
                }
                #endregion
                // SetAnimation runs only in the non-sync branch, and only when the style combo box
                // is not flagged as busy.
                if (ComboBox_Style_WorkingFlag == false)
                {
                    SetAnimation();
                }
            }
            else
            {
                #region CPUTempMultiColors
                // With sync on, the CPU-temperature gradient handling below repeats the non-sync
                // steps exactly, including cancelling rainbow mode. The multicolor swatches, B926
                // colors and animation refresh are skipped.
                if (canCPUTemp_MultiColors.Visibility == Visibility.Visible)
                {
                    if (ColorPalette.bRainbowChecked)
                    {
                        ColorPalette.ColorBlockFocus = -1;
                        CancelAllFavoriteSelection();
                        ColorPalette.RainbowColor.IsChecked = false;
                    }
                    canCPUTemp_MultiColors.IsEnabled = true;
                    if (IsTextChangeEvent == false)
                    {
                        LinearGradientBrush brush = new LinearGradientBrush();
                        switch (CurrentCPUTempMultiColorsIndex)
                        {
                            case 0:
                                brush = new LinearGradientBrush();
                                brush.StartPoint = new System.Windows.Point(0, 0);
                                brush.EndPoint = new System.Windows.Point(1, 0);
                                brush.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Transparent, 0.000));
                                brush.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]), 1));
                                listCPUTempMultiColors[CurrentCPUTempMultiColorsIndex].Fill = brush;
                                brush = new LinearGradientBrush();
                                brush.StartPoint = new System.Windows.Point(0, 0);
                                brush.EndPoint = new System.Windows.Point(1, 0);
                                brush.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]), 0.000));
                                brush.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(Array_CPUTempMultiColorValue[1][0], Array_CPUTempMultiColorValue[1][1], Array_CPUTempMultiColorValue[1][2]), 1));
                                listCPUTempMultiColors[CurrentCPUTempMultiColorsIndex + 1].Fill = brush;
                                break;
                            case 1:
                                brush = new LinearGradientBrush();
                                brush.StartPoint = new System.Windows.Point(0, 0);
                                brush.EndPoint = new System.Windows.Point(1, 0);
                                brush.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(Array_CPUTempMultiColorValue[0][0], Array_CPUTempMultiColorValue[0][1], Array_CPUTempMultiColorValue[0][2]), 0.000));
                                brush.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]), 1));
                                listCPUTempMultiColors[CurrentCPUTempMultiColorsIndex].Fill = brush;
                                brush = new LinearGradientBrush();
                                brush.StartPoint = new System.Windows.Point(0, 0);
                                brush.EndPoint = new System.Windows.Point(1, 0);
                                brush.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]), 0.000));
                                brush.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(Array_CPUTempMultiColorValue[2][0], Array_CPUTempMultiColorValue[2][1], Array_CPUTempMultiColorValue[2][2]), 1));
                                listCPUTempMultiColors[CurrentCPUTempMultiColorsIndex + 1].Fill = brush;
                                break;
                            case 2:
                                brush = new LinearGradientBrush();
                                brush.StartPoint = new System.Windows.Point(0, 0);
                                brush.EndPoint = new System.Windows.Point(1, 0);
                                brush.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(Array_CPUTempMultiColorValue[1][0], Array_CPUTempMultiColorValue[1][1], Array_CPUTempMultiColorValue[1][2]), 0.000));
                                brush.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]), 1));
                                listCPUTempMultiColors[CurrentCPUTempMultiColorsIndex].Fill = brush;
                                brush = new LinearGradientBrush();
                                brush.StartPoint = new System.Windows.Point(0, 0);
                                brush.EndPoint = new System.Windows.Point(1, 0);
                                brush.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]), 0.000));
                                brush.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Transparent, 1));
                                listCPUTempMultiColors[CurrentCPUTempMultiColorsIndex + 1].Fill = brush;
                                break;
                        }
                        Array_CPUTempMultiColorValue[CurrentCPUTempMultiColorsIndex][0] = ColorPalette.GetCurrentRGB[0];
                        Array_CPUTempMultiColorValue[CurrentCPUTempMultiColorsIndex][1] = ColorPalette.GetCurrentRGB[1];
                        Array_CPUTempMultiColorValue[CurrentCPUTempMultiColorsIndex][2] = ColorPalette.GetCurrentRGB[2];
                    }
                }

                #endregion
            }

            // The favorite colors are handled in both sync states. In rainbow mode every favorite
            // gets a plain white 2-pixel outline, and the selection index is reset.
            if (ColorPalette.bRainbowChecked)
            {
                for (int i = 0; i < listFavoriteColors.Count; i++)
                {
                    listFavoriteColors[i].Stroke = System.Windows.Media.Brushes.White;
                    listFavoriteColors[i].StrokeThickness = 2;
                }
                // -1 means no favorite is selected, and the update below skips whenever the index
                // is -1.
                CurrentFavoriteColorsIndex = -1;
            }
            else
            {
                if (IsTextChangeEvent == false)
                {
                    // Only the selected favorite is recolored. Array_ColorBlock holds the same RGB
                    // as the favorite's fill, row for row.
                    if (CurrentFavoriteColorsIndex > -1)
                    {
                        listFavoriteColors[CurrentFavoriteColorsIndex].Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb(ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]));
                        Array_ColorBlock[CurrentFavoriteColorsIndex][0] = ColorPalette.GetCurrentRGB[0];
                        Array_ColorBlock[CurrentFavoriteColorsIndex][1] = ColorPalette.GetCurrentRGB[1];
                        Array_ColorBlock[CurrentFavoriteColorsIndex][2] = ColorPalette.GetCurrentRGB[2];
                    }
                }

            }

            return null;
        }

        /// <summary>
        /// Paints the current per-key palette color onto the background of each checked CheckBox in
        /// WrapPanel_ColorSetting. Always returns null.
        /// </summary>
        public Func<Object> ColorChangeCallBack_Perkey()
        {
            // Runs only when sync is off and the basic per-key grid is visible. Otherwise nothing
            // is painted.
            if ((AllSync.IsChecked.Value == false) && (grid_PerKeySetting_Basic.IsVisible == true))
            {
                // OfType skips any non-CheckBox children of the panel. Unchecked boxes keep their
                // existing background.
                foreach (CheckBox objcheckBox in WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                    if (objcheckBox.IsChecked == true)
                    {
                        objcheckBox.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(ColorPalette_PerKey.GetCurrentRGB[0], ColorPalette_PerKey.GetCurrentRGB[1], ColorPalette_PerKey.GetCurrentRGB[2]));
                    }
            }
            return null;
        }

        public Func<Object> JargbV2ColorChangeCallBack()
        {

            return null;
        }

        /// <summary>
        /// Customize-view counterpart of the favorite-color step in ColorChangeCallBack. Colors
        /// come from Customize_ColorPalette, but rainbow mode is read from ColorPalette.
        /// </summary>
        public Func<Object> CustomizeColorChangeCallBack()
        {
            // Rainbow mode disables the customize favorites canvas and gives every swatch a white
            // 2-pixel outline.
            if (ColorPalette.bRainbowChecked)
            {
                Customize_canFavoriteColors.IsEnabled = false;
                for (int i = 0; i < listFavoriteColors_Customize.Count; i++)
                {
                    listFavoriteColors_Customize[i].Stroke = System.Windows.Media.Brushes.White;
                    listFavoriteColors_Customize[i].StrokeThickness = 2;
                }
                // This is the same selection index the main favorites use, so resetting it here
                // also clears any main-view selection.
                CurrentFavoriteColorsIndex = -1;
            }
            else
            {
                Customize_canFavoriteColors.IsEnabled = true;
                if (IsTextChangeEvent == false)
                {
                    // The selected customize swatch and Array_ColorBlock are updated together.
                    // Array_ColorBlock is the same array the main favorites write, so both views
                    // save into the same slots.
                    if (CurrentFavoriteColorsIndex > -1)
                    {
                        listFavoriteColors_Customize[CurrentFavoriteColorsIndex].Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb(Customize_ColorPalette.GetCurrentRGB[0], Customize_ColorPalette.GetCurrentRGB[1], Customize_ColorPalette.GetCurrentRGB[2]));
                        Array_ColorBlock[CurrentFavoriteColorsIndex][0] = Customize_ColorPalette.GetCurrentRGB[0];
                        Array_ColorBlock[CurrentFavoriteColorsIndex][1] = Customize_ColorPalette.GetCurrentRGB[1];
                        Array_ColorBlock[CurrentFavoriteColorsIndex][2] = Customize_ColorPalette.GetCurrentRGB[2];
                    }
                }
            }
            return null;
        }
    }
}
