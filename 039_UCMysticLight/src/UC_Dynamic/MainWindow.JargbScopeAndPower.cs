/*
 * Handles LED selection on the advanced-mode canvas, and reacts to system power and game-mode
 * events. Mouse down either starts a rubber-band selection or picks every LED that shares the
 * clicked LED's style and color, depending on which advanced radio button is checked. Mouse move
 * grows the rubber band, and mouse up or leave ends it and reloads the style and color palette
 * from the selection. All three handlers share Point_Key_Start/End, the two press flags and
 * MainData.Custom_Led_Setting for the device chosen in ComboBox_Device. The power handler stops
 * sync threads on suspend, and on resume reinitializes the matching devices, waits on a registry
 * flag and restarts them.
 */
using IniParser;
using IniParser.Model;
using Microsoft.Win32;
using Multimedia;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.Windows.Threading;
using UC_Dynamic.UC_TabPages;
using DrawingColor = System.Drawing.Color;
using DrawingImage = System.Drawing.Image;
using DrawingRectangle = System.Drawing.Rectangle;
using Path = System.Windows.Shapes.Path;
using System.Web;
using Windows.UI.Popups;
using System.IO.Ports;
using System.ServiceProcess;
using System.Windows.Controls.Primitives;
using UC_TabPages;
using Windows.System.UserProfile;
using System.Runtime;
using static Multimedia.Device_RGB_Common;
using System.Management;

namespace UC_Dynamic
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Finds the checked radio button among the advanced page's RadioButton children and starts
        /// either a manual selection or a same-color selection at the click point, marking each hit
        /// LED with a black 3px stroke and check = true.
        /// </summary>
        private void Canvas_Advanced_SelectScope_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //如果是 進階模式 的 選擇
            foreach (RadioButton _rdb_control in JargbV2_SettingPage_Advanced.Children.OfType<RadioButton>())
            {
                //如果 _rdb_control 被點擊
                if (_rdb_control.IsChecked.Equals(true))
                {
                    switch (_rdb_control.Name)
                    {
                        //當為進階模式的 手動選擇
                        case "RadioButton_Advanced_Select":
                            // Set here so that MouseMove extends this selection and
                            // MouseLeftButtonUp and MouseLeave know a drag is under way.
                            bJargbV2_LB_Pressed = true;                            //進階模式 自動選擇 控制 整個區塊被全選 or 全不選

                            // The device number is the single character at index 9 of ShowName,
                            // made zero-based. For example, if that character is '2', this row is
                            // 1. A non-digit character or a name shorter than ten characters
                            // throws, and only devices 1 to 9 can be addressed.
                            int device_index_single = Convert.ToInt32(tempList[ComboBox_Device.SelectedIndex].ShowName.Substring(9, 1)) - 1;

                            //如果 單獨控制燈珠
                            if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
                            {
                                //不是在ctrl的狀態要把 全部的 側邊的燈條關掉
                                for (int index_array = 0; index_array < 240; index_array++)
                                {
                                    // This pass clears only the check flags and leaves the strokes
                                    // alone; the second loop below resets the strokes. Because
                                    // every check is false afterwards, a click without Ctrl always
                                    // selects the LED under it, and only with Ctrl held does that
                                    // click toggle.
                                    if (!string.IsNullOrEmpty(MainData.Custom_Led_Setting[device_index_single, index_array].tag))
                                        MainData.Custom_Led_Setting[device_index_single, index_array].check = (false);
                                }

                            }


                            // Start and end are the same point, so the rectangle has zero size.
                            // Only LEDs whose bounds contain or touch the click point match.
                            Point_Key_Start = e.GetPosition(JargbV2_Advaned_DynamicGenerate);
                            Point_Key_End = e.GetPosition(JargbV2_Advaned_DynamicGenerate);
                            DrawSelectBorder(Point_Key_Start, Point_Key_End);


                            Rect Rect_Key = new Rect(Point_Key_Start, Point_Key_End);
                            //先判斷 用 mouse 點擊後 是否有對到 按鍵 ; 有對到的開關打開
                            for (int array_index = 0; array_index < 240; array_index++)
                            {
                                // Entries are treated as packed from index 0: the first empty tag
                                // ends the scan, so LEDs after a gap are never tested.
                                if (!string.IsNullOrEmpty(MainData.Custom_Led_Setting[device_index_single, array_index].tag))
                                {
                                    Path _path = MainData.Custom_Led_Setting[device_index_single, array_index].path;
                                    // LED bounds come from the path's Margin and size, so the
                                    // paths must be placed by Margin in the same coordinates as
                                    // JargbV2_Advaned_DynamicGenerate.
                                    Rect check_Rect = new Rect(_path.Margin.Left, _path.Margin.Top, _path.Width, _path.Height);
                                    if (check_Rect.IntersectsWith(Rect_Key))
                                    {
                                        // An LED that is already checked (only possible here with
                                        // Ctrl held) is toggled off: white stroke, zero thickness,
                                        // unchecked.
                                        if (MainData.Custom_Led_Setting[device_index_single, array_index].check.Equals(false))
                                        {
                                            MainData.Custom_Led_Setting[device_index_single, array_index].path.Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                                            MainData.Custom_Led_Setting[device_index_single, array_index].path.StrokeThickness = 3;
                                            MainData.Custom_Led_Setting[device_index_single, array_index].check = true;
                                        }
                                        else
                                        {
                                            MainData.Custom_Led_Setting[device_index_single, array_index].path.Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                            MainData.Custom_Led_Setting[device_index_single, array_index].path.StrokeThickness = 0;
                                            MainData.Custom_Led_Setting[device_index_single, array_index].check = false;
                                        }
                                    }
                                    else if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
                                    {
                                        //不是在ctrl的狀態要把 全部的 側邊的燈條關掉
                                        MainData.Custom_Led_Setting[device_index_single, array_index].path.Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                        MainData.Custom_Led_Setting[device_index_single, array_index].path.StrokeThickness = 0;
                                        MainData.Custom_Led_Setting[device_index_single, array_index].check = false;
                                    }

                                }
                                else
                                    break;
                            }
                            break;
                        //當為進階模式的 顏色一致
                        case "RadioButton_Advanced_Magic":
                            // MouseMove tests only bJargbV2_LB_Pressed, so dragging does not
                            // extend this mode's selection. This flag is only consumed by
                            // MouseLeftButtonUp.
                            bJargbV2_Magic_LB_Pressed = true;                            //進階模式 顏色一致 控制 點擊的燈珠的同樣顏色的要被控制 

                            int device_index_multi = Convert.ToInt32(tempList[ComboBox_Device.SelectedIndex].ShowName.Substring(9, 1)) - 1;

                            // bCheck and the captured style and RGB describe an LED newly selected
                            // by this click. Toggling an LED off does not set them.
                            bool bCheck = false;
                            string mStyle = string.Empty;
                            byte mfill_r = 0, mfill_g = 0, mfill_b = 0;

                            Point_Key_Start = e.GetPosition(JargbV2_Advaned_DynamicGenerate);
                            Point_Key_End = e.GetPosition(JargbV2_Advaned_DynamicGenerate);
                            DrawSelectBorder(Point_Key_Start, Point_Key_End);

                            Rect Rect_KeyMK = new Rect(Point_Key_Start, Point_Key_End);

                            //先判斷 用 mouse 點擊後 是否有對到 按鍵 ; 有對到的開關打開
                            for (int array_index = 0; array_index < 240; array_index++)
                            {
                                if (!string.IsNullOrEmpty(MainData.Custom_Led_Setting[device_index_multi, array_index].tag))
                                {
                                    Path _path = MainData.Custom_Led_Setting[device_index_multi, array_index].path;
                                    Rect check_Rect = new Rect(_path.Margin.Left, _path.Margin.Top, _path.Width, _path.Height);
                                    //判斷目前的矩形是否和指定矩形相交
                                    if (check_Rect.IntersectsWith(Rect_KeyMK))
                                    {
                                        if (MainData.Custom_Led_Setting[device_index_multi, array_index].check.Equals(false))
                                        {
                                            MainData.Custom_Led_Setting[device_index_multi, array_index].path.Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                                            MainData.Custom_Led_Setting[device_index_multi, array_index].path.StrokeThickness = 3;
                                            MainData.Custom_Led_Setting[device_index_multi, array_index].check = true;
                                            bCheck = true;
                                            // If several LEDs are newly checked, each one
                                            // overwrites these values, so the last one in array
                                            // order decides the style and color that are matched
                                            // below.
                                            mStyle = MainData.Custom_Led_Setting[device_index_multi, array_index].style;
                                            mfill_r = MainData.Custom_Led_Setting[device_index_multi, array_index].fill_r;
                                            mfill_g = MainData.Custom_Led_Setting[device_index_multi, array_index].fill_g;
                                            mfill_b = MainData.Custom_Led_Setting[device_index_multi, array_index].fill_b;
                                        }
                                        else
                                        {
                                            MainData.Custom_Led_Setting[device_index_multi, array_index].path.Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                            MainData.Custom_Led_Setting[device_index_multi, array_index].path.StrokeThickness = 0;
                                            MainData.Custom_Led_Setting[device_index_multi, array_index].check = false;
                                        }
                                    }
                                    else if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
                                    {
                                        //不是在ctrl的狀態要把 全部的 側邊的燈條關掉
                                        MainData.Custom_Led_Setting[device_index_multi, array_index].path.Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                        MainData.Custom_Led_Setting[device_index_multi, array_index].path.StrokeThickness = 0;
                                        MainData.Custom_Led_Setting[device_index_multi, array_index].check = false;

                                    }

                                }
                                else
                                    break;
                            }

                            //判斷是否有任何相交, 有進行下方判斷式
                            if (bCheck.Equals(true))
                            {
                                // Second pass: every LED whose non-empty style and fill RGB equal
                                // the captured values is added to the selection. LEDs that don't
                                // match keep whatever state the first pass gave them.
                                for (int array_index = 0; array_index < 240; array_index++)
                                {
                                    if (string.IsNullOrEmpty(MainData.Custom_Led_Setting[device_index_multi, array_index].tag))
                                        break;

                                    // An empty style never matches, so if the captured LED had no
                                    // style, nothing beyond the clicked LEDs is selected.
                                    if (!string.IsNullOrEmpty(MainData.Custom_Led_Setting[device_index_multi, array_index].style) &&
                                        MainData.Custom_Led_Setting[device_index_multi, array_index].style.Equals(mStyle) &&
                                        MainData.Custom_Led_Setting[device_index_multi, array_index].fill_r.Equals(mfill_r) &&
                                        MainData.Custom_Led_Setting[device_index_multi, array_index].fill_g.Equals(mfill_g) &&
                                        MainData.Custom_Led_Setting[device_index_multi, array_index].fill_b.Equals(mfill_b))
                                    {
                                        MainData.Custom_Led_Setting[device_index_multi, array_index].path.Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                                        MainData.Custom_Led_Setting[device_index_multi, array_index].path.StrokeThickness = 3;
                                        MainData.Custom_Led_Setting[device_index_multi, array_index].check = true;
                                    }
                                }
                            }

                            break;
                    }
                }
            }
        }

        /// <summary>
        /// While a manual selection is active, moves the rectangle's end point to the cursor,
        /// redraws the border and reapplies the selection over the whole rectangle from the fixed
        /// start point.
        /// </summary>
        private void Canvas_Advanced_SelectScope_MouseMove(object sender, MouseEventArgs e)
        {
            //如果有進行 選擇動作的話
            if (bJargbV2_LB_Pressed)
            {
                int device_index_single = Convert.ToInt32(tempList[ComboBox_Device.SelectedIndex].ShowName.Substring(9, 1)) - 1;

                Point_Key_End = e.GetPosition(JargbV2_Advaned_DynamicGenerate);
                DrawSelectBorder(Point_Key_Start, Point_Key_End);

                Rect Rect_Key = new Rect(Point_Key_Start, Point_Key_End);

                //如果用滑鼠在區域內滑動
                //先判斷 用 mouse 點擊後 是否有對到 按鍵 ; 有對到的開關打開
                for (int array_index = 0; array_index < 240; array_index++)
                {
                    if (!string.IsNullOrEmpty(MainData.Custom_Led_Setting[device_index_single, array_index].tag))
                    {
                        Path _path = MainData.Custom_Led_Setting[device_index_single, array_index].path;
                        Rect check_Rect = new Rect(_path.Margin.Left, _path.Margin.Top, _path.Width, _path.Height);
                        // Unlike mouse down there is no toggle: LEDs inside the rectangle are
                        // always set checked. Without Ctrl, LEDs outside it are cleared, so
                        // shrinking the rectangle deselects them; with Ctrl, earlier selections
                        // outside it are kept.
                        if (check_Rect.IntersectsWith(Rect_Key))
                        {
                            MainData.Custom_Led_Setting[device_index_single, array_index].path.Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                            MainData.Custom_Led_Setting[device_index_single, array_index].path.StrokeThickness = 3;
                            MainData.Custom_Led_Setting[device_index_single, array_index].check = true;
                        }
                        else if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
                        {
                            //不是在ctrl的狀態要把 全部的 側邊的燈條關掉
                            MainData.Custom_Led_Setting[device_index_single, array_index].path.Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                            MainData.Custom_Led_Setting[device_index_single, array_index].path.StrokeThickness = 0;
                            MainData.Custom_Led_Setting[device_index_single, array_index].check = false;
                        }

                    }
                    else
                        break;
                }
            }
        }

        /// <summary>
        /// Rebuilds the advanced palette for the current device. The style combo box lists the
        /// styles in listJargbV2AdvancedStyles, its selection and the RGB text boxes come from the
        /// first checked LED, and the controls are set to the advanced layout.
        /// </summary>
        private void Update_JargbV2_Palette_Advanced()
        {
            int temp_style = 0;
            bool same_tempStyle = false;
            byte c_RADIO = 0;
            byte c_GREEN = 0;
            byte c_BLUE = 0;

            int device_index = Convert.ToInt32(tempList[this.ComboBox_Device.SelectedIndex].ShowName.Substring(9, 1)) - 1;

            // Items are cleared and re-added in list order, so combo box index i always matches
            // listJargbV2AdvancedStyles[i], which is what lets temp_style be used as
            // SelectedIndex.
            JargbV2_ComboBox_Style.Items.Clear();

            string tempString = "";
            string tt = "";
            for (int i = 0; i < listJargbV2AdvancedStyles.Count; i++)
            {
                tt = listJargbV2AdvancedStyles[i];
                // Display text is looked up as the resource "StringStyle" plus the style name.
                tempString = (string)MainData.main_entry.TryFindResource("StringStyle" + tt);

                this.JargbV2_ComboBox_Style.Items.Add(tempString);
            }


            // This loop skips LEDs with an empty tag instead of stopping at them, unlike the
            // selection handlers.
            for (int i_led = 0; i_led < 240; i_led++)
            {
                if (!string.IsNullOrEmpty(MainData.Custom_Led_Setting[device_index, i_led].tag))
                {
                    if (!string.IsNullOrEmpty(MainData.Custom_Led_Setting[device_index, i_led].style) &&
                        MainData.Custom_Led_Setting[device_index, i_led].check.Equals(true))
                    {
                        for (int i = 0; i < listJargbV2AdvancedStyles.Count; i++)
                        {
                            if (MainData.Custom_Led_Setting[device_index, i_led].style.Equals(listJargbV2AdvancedStyles[i]))
                            {
                                temp_style = i;
                                same_tempStyle = true;
                                c_RADIO = MainData.Custom_Led_Setting[device_index, i_led].fill_r;
                                c_GREEN = MainData.Custom_Led_Setting[device_index, i_led].fill_g;
                                c_BLUE = MainData.Custom_Led_Setting[device_index, i_led].fill_b;
                                break;
                            }
                        }
                        // The scan stops at the first checked LED that has a style, even if that
                        // style is not in the list. In that case temp_style stays 0 and
                        // same_tempStyle stays false.
                        break;
                    }
                }
            }

            // For example, if the first checked LED's style equals listJargbV2AdvancedStyles[2],
            // index 2 is selected and that LED's fill_r/g/b fill the R, G and B boxes. If nothing
            // matched, index 0 is selected and the color boxes keep their previous values.
            JargbV2_ComboBox_Style.SelectedIndex = temp_style;
            JargbV2_Slider_Speed.Visibility = Visibility.Collapsed;

            if (same_tempStyle.Equals(true))
            {
                JargbV2_ColorPalette.Text_ColorR.Text = c_RADIO.ToString();
                JargbV2_ColorPalette.Text_ColorG.Text = c_GREEN.ToString();
                JargbV2_ColorPalette.Text_ColorB.Text = c_BLUE.ToString();
            }

            // From here on the layout is the same in every case: speed and cycle count are hidden,
            // palette and brightness are shown at a fixed position, and Apply is hidden.
            JargbV2_ColorPalette.SetSelectionEnable(4, false);
            this.JargbV2_Palette.Margin = new Thickness(1437, 575, 0, 0);
            this.JargbV2_Palette_Grid.Visibility = Visibility.Visible;
            this.JargbV2_Slider_Brightness.Visibility = Visibility.Visible;
            this.JargbV2_canCycleNumber.Visibility = Visibility.Collapsed;
            this.Button_Apply.Visibility = Visibility.Hidden;

        }

        /// <summary>
        /// Ends any selection. It removes the gray border if one is shown, and if either press flag
        /// was set, clears both flags and reloads the palette.
        /// </summary>
        private void Canvas_Advanced_SelectScope_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Border_SelectedArea != null)
            {
                //將灰色框框 Remove 
                Canvas_Advanced_SelectScope.Children.Remove(Border_SelectedArea);
                Border_SelectedArea = null;
            }

            // Both flags are cleared together, so whichever mode started the press, the next
            // MouseMove does nothing until a new mouse down.
            if (bJargbV2_LB_Pressed.Equals(true) || bJargbV2_Magic_LB_Pressed.Equals(true))
            {
                bJargbV2_LB_Pressed = false;
                bJargbV2_Magic_LB_Pressed = false;

                bool bCheck = false;

                // The scan stops at the first empty tag, matching the packed layout used by the
                // mouse-down and mouse-move handlers.
                int device_index = Convert.ToInt32(tempList[ComboBox_Device.SelectedIndex].ShowName.Substring(9, 1)) - 1;
                //判斷完全沒有一個鍵有按中
                for (int array_index = 0; array_index < 240; array_index++)
                {
                    if (string.IsNullOrEmpty(MainData.Custom_Led_Setting[device_index, array_index].tag))
                        break;

                    if (MainData.Custom_Led_Setting[device_index, array_index].check.Equals(true))
                    {
                        bCheck = true;
                    }
                }

                //選擇模式中 絕對要選到至少一顆LED以上 不然UI會出現問題
                if (bCheck == true)
                    Update_JargbV2_Palette_Advanced();
            }


        }



        /// <summary>
        /// Ends a manual selection when the pointer leaves the canvas, so the border is removed and
        /// the palette refreshed even though no button-up reached the canvas.
        /// </summary>
        private void Canvas_Advanced_SelectScope_MouseLeave(object sender, MouseEventArgs e)
        {
            // Only the manual-select flag is tested, so leaving during a same-color press does not
            // end it here. The forwarded event arguments are never read by the up handler.
            if (bJargbV2_LB_Pressed)
            {
                //將灰色框框 Remove 
                Canvas_Advanced_SelectScope_MouseLeftButtonUp(sender, new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, MouseButton.Left));
            }
        }

        /// <summary>
        /// Reacts to system power events reported through a management event watcher;
        /// GetPowerEventType turns the event into a PowerEvent value. Only suspend and resume are
        /// handled, and any other value does nothing.
        /// </summary>
        internal void PowerEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            var powerEvent = GetPowerEventType(e);

            switch (powerEvent)
            {
                case PowerEvent.EnteringSuspend:
                    // The registry value LED/ResumeFromSuspend is emptied before suspend. The
                    // resume path polls it for "FINISH", so a value left over from before could
                    // end that wait early.
                    MainData.SetRegKey(
                              "LED",
                              "ResumeFromSuspend",
                              "",
                              RegistryValueKind.String);

                    StopAllSyncThread();
                    break;

                case PowerEvent.ResumeFromSuspend:
                    // The resume branch blocks the calling thread for up to about 22 seconds: up
                    // to 20 one-second polls plus the 2-second wait before sync threads restart.
                    MainData.LogMessage.WriteErrLog("-ResumeFromSuspend Start");

                    // A device is handled only if it is both listed in MainData.List_PartItem and
                    // part of CurrentPartTag. Each device is matched by its VID/PID string.
                    if (MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_0DB0&PID_0D3B") > -1 && CurrentPartTag.Contains("VID_0DB0&PID_0D3B"))
                    {
                        try
                        {
                            Multimedia.Device_GM31W.Init();
                            
                            // For this device the flag is not recomputed here: it keeps whatever
                            // value it last had. S3S4ResumeFromSuspendThread leaves it true when
                            // it finishes.
                            if (bMouseHotkey_F22_PopWindows.Equals(false))
                            {
                                // UI changes are posted to the control's dispatcher because WPF
                                // elements may only be touched on the thread that owns them.
                                this.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    if (this.grid_Message_Style2.Visibility.Equals(Visibility.Visible))
                                        this.grid_Message_Style2.Visibility = Visibility.Collapsed;
                                }));

                                bMouseHotkey_F22_PopWindows = false;
                                MainData.LogMessage.WriteErrLog("-GM31W PopWindows close");

                                // "True" in GM31WSetLED is written after the message is hidden;
                                // the popup thread writes "False" while the message is shown.
                                MainData.SetRegKey(
                                    "LED",
                                    "GM31WSetLED",
                                    "True",
                                    RegistryValueKind.String);
                            }
                            else if (bMouseHotkey_F22_PopWindows.Equals(true))
                            {
                                // The ThreadStart delegate is created once and reused, but each
                                // resume creates and starts a new Thread, and this handler goes on
                                // without waiting for it.
                                if (ThreadStart_s3s4Thread == null)
                                    ThreadStart_s3s4Thread = new ThreadStart(S3S4ResumeFromSuspendThread);

                                Thread_s3s4Thread = new Thread(ThreadStart_s3s4Thread);
                                Thread_s3s4Thread.Start();
                            }
                            else
                            {
                                MainData.LogMessage.WriteErrLog("-status fail");
                            }
                        }
                        catch
                        {
                            MainData.LogMessage.WriteErrLog("-GM31W PopWindows close fail");
                        }
                    }

                    if (MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_0DB0&PID_0D5B") > -1 && CurrentPartTag.Contains("VID_0DB0&PID_0D5B"))
                    {
                        try
                        {
                            Multimedia.Device_GM51W.Init();

                            // For this device the flag comes from the hardware: a MAC number of 0
                            // leads to the popup thread, and any other value hides the message at
                            // once.
                            if (Multimedia.Device_GM51W.GetMACNumber() == 0)
                                bMouseHotkey_F22_PopWindows = true;
                            else
                                bMouseHotkey_F22_PopWindows = false;                            

                            if (bMouseHotkey_F22_PopWindows.Equals(false))
                            {
                                this.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    if (this.grid_Message_Style2.Visibility.Equals(Visibility.Visible))
                                        this.grid_Message_Style2.Visibility = Visibility.Collapsed;
                                }));

                                bMouseHotkey_F22_PopWindows = false;
                                MainData.LogMessage.WriteErrLog("-GM51W PopWindows close");


                                MainData.SetRegKey(
                                    "LED",
                                    "GM51WSetLED",
                                    "True",
                                    RegistryValueKind.String);
                            }
                            else if (bMouseHotkey_F22_PopWindows.Equals(true))
                            {
                                if (ThreadStart_s3s4Thread == null)
                                    ThreadStart_s3s4Thread = new ThreadStart(S3S4ResumeFromSuspendThread);

                                Thread_s3s4Thread = new Thread(ThreadStart_s3s4Thread);
                                Thread_s3s4Thread.Start();
                            }
                            else
                            {
                                MainData.LogMessage.WriteErrLog("-status fail");
                            }
                        }
                        catch
                        {
                            MainData.LogMessage.WriteErrLog("-GM51W PopWindows close fail");
                        }
                    }                   

                    MainData.LogMessage.WriteErrLog("Timer test");

                    // Waits in one-second steps for the registry value to read "FINISH", giving up
                    // after 20 tries, about 20 seconds.
                    for (int i = 0; i < 20; i++)
                    {
                        if (MainData.GetRegKey("LED", "ResumeFromSuspend") == "FINISH")
                            break;
                        Thread.Sleep(1000);
                    }

                    // The value is emptied again whether or not "FINISH" arrived, so the next
                    // suspend and resume cycle starts from an empty value.
                    MainData.SetRegKey(
                              "LED",
                              "ResumeFromSuspend",
                              "",
                              RegistryValueKind.String);

#pragma warning disable CS0618 // 類型或成員已經淘汰
                    // A thread joining itself cannot finish, so this call simply blocks for the
                    // full 2000 ms before the sync threads restart.
                    Thread.CurrentThread.Join(2000);
#pragma warning restore CS0618 // 類型或成員已經淘汰

                    StartAllSyncThread();
                    break;
            }
        }

        /// <summary>
        /// Runs on its own thread after resume. It shows the power-save message, sets the device's
        /// SetLED registry value to "False", then reinitializes the device once a second until the
        /// flag goes false, hides the message and writes "True". Only the first matching device is
        /// handled.
        /// </summary>
        public void S3S4ResumeFromSuspendThread()
        {
            // The message control is created on first use and kept in MainData, then its text is
            // set from resource ML_StringLabelF22ErrorMessage and it is placed in
            // Canvas_Message_Style2 on the UI thread.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (MainData.Mouse_PowerSave_Message == null)
                    MainData.Mouse_PowerSave_Message = new UC_Mouse_PowerSave_Message();

                MainData.Mouse_PowerSave_Message.tb_Message_Style2.Text = this.TryFindResource("ML_StringLabelF22ErrorMessage") as string;

                Canvas_Message_Style2.Children.Clear();
                Canvas_Message_Style2.Children.Add(MainData.Mouse_PowerSave_Message);
                grid_Message_Style2.Visibility = Visibility.Visible;
            }));


            if (CurrentPartTag.Contains("VID_0DB0&PID_0D3B"))
            {
                MainData.LogMessage.WriteErrLog("-ResumeFromSuspend GM31W PopWindows Open");

                MainData.SetRegKey(
                        "LED",
                        "GM31WSetLED",
                        "False",
                        RegistryValueKind.String);


                // This loop never changes the flag itself; it exits only when other code sets
                // bMouseHotkey_F22_PopWindows to false while Init is called each second.
                while (bMouseHotkey_F22_PopWindows)
                {
                    Thread.Sleep(1000);
                    //發送一個黑頁 關閉跳頁畫面
                    Multimedia.Device_GM31W.Init();
                    if (!bMouseHotkey_F22_PopWindows)
                    {
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            if (this.grid_Message_Style2.Visibility.Equals(Visibility.Visible))
                                this.grid_Message_Style2.Visibility = Visibility.Collapsed;
                        }));
                        bMouseHotkey_F22_PopWindows = false;
                        MainData.LogMessage.WriteErrLog("-GM31W PopWindows close");

                        MainData.SetRegKey(
                            "LED",
                            "GM31WSetLED",
                            "True",
                            RegistryValueKind.String);

                        break;
                    }
                }

                // The flag is set back to true on the way out, so the next resume takes the
                // popup-thread path for this device again. The return means a tag that holds both
                // IDs is handled only for the first.
                bMouseHotkey_F22_PopWindows = true;
                return;
            }

            if (CurrentPartTag.Contains("VID_0DB0&PID_0D5B"))
            {
                MainData.LogMessage.WriteErrLog("-ResumeFromSuspend GM51W PopWindows Open");

                MainData.SetRegKey(
                        "LED",
                        "GM51WSetLED",
                        "False",
                        RegistryValueKind.String);

                while (bMouseHotkey_F22_PopWindows)
                {
                    Thread.Sleep(1000);

                    //發送一個黑頁 關閉跳頁畫面
                    Multimedia.Device_GM51W.Init();

                    // Here the loop polls the hardware: it ends on the first second in which
                    // GetMACNumber returns a non-zero value.
                    if (Multimedia.Device_GM51W.GetMACNumber() == 0)
                        bMouseHotkey_F22_PopWindows = true;
                    else
                        bMouseHotkey_F22_PopWindows = false;                    

                    if (bMouseHotkey_F22_PopWindows.Equals(false))
                    {
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            if (this.grid_Message_Style2.Visibility.Equals(Visibility.Visible))
                                this.grid_Message_Style2.Visibility = Visibility.Collapsed;
                        }));
                        bMouseHotkey_F22_PopWindows = false;
                        MainData.LogMessage.WriteErrLog("-GM51W PopWindows close");

                        MainData.SetRegKey(
                            "LED",
                            "GM51WSetLED",
                            "True",
                            RegistryValueKind.String);

                        break;
                    }
                }

                // As in the other branch, the flag is left true after the message has been closed.
                bMouseHotkey_F22_PopWindows = true;
            }
        }

        /// <summary>
        /// Forwards a game-mode change to the game-mode panel, but only when a process named
        /// LightKeeperService is running.
        /// </summary>
        internal void GameModeSettingEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            //如果沒有跑LightKeeperService就return
            try
            {
                // If the process query throws, the exception is swallowed and the handler goes on
                // as if the service were running.
                Process[] processes = Process.GetProcessesByName("LightKeeperService");
                if (processes.Length == 0)
                    return;
            }
            catch
            {
            }

            // The work is posted asynchronously to the application dispatcher. The window and
            // panel are created on first use, game data is reloaded before GameModeChanged, and
            // any exception inside is swallowed.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (MainData.ambi_window == null)
                        MainData.ambi_window = new AmbiWindow();
                    MainData.GetGameData_GameMode();
                    if (MainData.ambi_window.Panel_GameMode == null)
                        MainData.ambi_window.Panel_GameMode = new UC_Dynamic.UC_TabPages.UC_Panel_GameMode();
                    MainData.ambi_window.Panel_GameMode.GameModeChanged();
                }
                catch { }
            }));
        }
    }
}
