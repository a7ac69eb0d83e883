/*
 * Drives the hardware-monitor preview and its settings controls. ShowMonitorImg is an endless
 * polling loop: while the current LCD page is the hardware monitor, it picks background and value
 * images from the Program Files (x86) image folder. The choice depends on the design index, the
 * multi-page checkbox and the item count from HMlist_GetCount, and every control change is posted
 * to the UI dispatcher. The radio-button handlers set CurrentHWDesignIndex from the last character
 * of the button name. The customize button hosts a UC_Panel_HWCustomize, and Close_HWCustomize
 * hides it again and, on OK, persists the custom colors and font to the registry. Shared state
 * includes CurrentHWDesignIndex, the CurrentHW* color and font fields, and the bInitial flag that
 * suppresses re-entrant Checked handling.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Drawing.Text;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection.Emit;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using MenuItem = System.Windows.Controls.MenuItem;
using ListBox = System.Windows.Controls.ListBox;
using ListBoxItem = System.Windows.Controls.ListBoxItem;

namespace UC_DYNAMIC_DASHBOARD
{
    /// <summary>
    /// UC_Panel_OLED3.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_OLED3 : UserControl
    {
        #region Function

        /// <summary>
        /// Never returns: the outer while(true) has no break or return, and it blocks with
        /// Thread.Sleep, so it has to run off the UI thread. Every control read or write here goes
        /// through Application.Current.Dispatcher.BeginInvoke.
        /// </summary>
        private void ShowMonitorImg()
        {
            int i = 0;
            bool bwaitNextHM_Screen = true;
            // Both flags are set to true at the start of every hardware-monitor pass.
            // bSingleChange is not cleared anywhere in this method, so each pass ends in the
            // three-second pause at the bottom of the loop.
            bool bSingleChange = true;
            while (true)
            {
                // Only the hardware-monitor page does work. Any other page just sleeps three
                // seconds and checks again, so a switch to this page is picked up within about
                // three seconds.
                if (CurrentLCDPage == LCDPage.HW_Monitor)
                {
                    bwaitNextHM_Screen = true;
                    bSingleChange = true;
                    // Design indexes other than 4 use prebuilt images for each style. Index 4 is
                    // the custom design, drawn from the stored frame color, font color and font
                    // type.
                    if (CurrentHWDesignIndex != 4)
                    {
                        // Clears the image layers and brush used by the fixed designs. It also
                        // makes the customize rectangles visible but transparent, so nothing from
                        // an earlier design or earlier custom colors stays on screen. This
                        // delegate is posted before the one below, so at the same dispatcher
                        // priority it runs first.
                        Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                        {
                            HardwareMonitor_Rect.Fill = Brushes.Transparent;
                            HardwareMonitor_title.Source = null;
                            HardwareMonitor_1.Source = null;
                            HardwareMonitor_point.Source = null;
                            HardwareMonitor_2.Source = null;
                            HardwareMonitor_3.Source = null;
                            HardwareMonitor_4.Source = null;
                            HardwareMonitor_unit.Source = null;

                            HardwareMonitor_Customize_bg.Fill = Brushes.Transparent;
                            HardwareMonitor_Customize_single_font.Fill = Brushes.Transparent;
                            HardwareMonitor_Customize_multi_font.Fill = Brushes.Transparent;
                            HardwareMonitor_Customize_bg.Visibility = Visibility.Visible;
                            HardwareMonitor_Customize_single_font.Visibility = Visibility.Visible;
                            HardwareMonitor_Customize_multi_font.Visibility = Visibility.Visible;
                            HardwareMonitor_Rect.Visibility = Visibility.Visible;
                        }), null);
                        // Path.Combine with a single element returns that element. img_resource is
                        // therefore the base image folder ending in a backslash, and the relative
                        // file names below are appended to it directly.
                        string img_resource = System.IO.Path.Combine(new string[] { Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\DYNAMIC DASHBOARD\Images\HW Monitor\" });
                        Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                        {
                            // Only designs 2 and 3 have their own image sets; any other index,
                            // such as 1 or 0, falls back to style "1". Example: index 3 gives
                            // BG\hw_monitor_3_single.png as background and
                            // style3\hw_monitor_3_item1.png as the single value image.
                            string style = (CurrentHWDesignIndex == 2 || CurrentHWDesignIndex == 3) ? CurrentHWDesignIndex.ToString() : "1";
                            // IsChecked is a nullable bool, so here an indeterminate checkbox is
                            // treated the same as unchecked.
                            if (ckbHWM_MultiPage.IsChecked == true)
                            {
                                // The count is read inside the dispatched delegate, so it reflects
                                // the list at the time the delegate runs on the UI thread.
                                int count = HMlist_GetCount();
                                // The single-page background is set first as the default; the
                                // count branches below may set it again or replace it.
                                UpdateImageSource(LCD_previewV, img_resource + @"BG\hw_monitor_" + style + "_single.png");
                                if (count == 0)
                                {
                                    // With no items, both value layers are hidden and only the
                                    // background remains.
                                    LCD_previewValue_single.Visibility = Visibility.Collapsed;
                                    LCD_previewValue_multi.Visibility = Visibility.Collapsed;
                                }
                                else if (count == 1)
                                {
                                    LCD_previewValue_single.Visibility = Visibility.Visible;
                                    LCD_previewValue_multi.Visibility = Visibility.Collapsed;
                                    UpdateImageSource(LCD_previewV, img_resource + @"BG\hw_monitor_" + style + "_single.png");
                                    UpdateImageSource(LCD_previewValue_single, img_resource + "style" + style + @"\hw_monitor_" + style + "_item1.png");
                                }
                                else if (count >= 2)
                                {
                                    // Two or more items switch to the multi background and the
                                    // multi value layer.
                                    LCD_previewValue_single.Visibility = Visibility.Collapsed;
                                    LCD_previewValue_multi.Visibility = Visibility.Visible;
                                    // The multi-page image set only goes up to six items. For
                                    // example, a count of 4 uses item4 and a count of 9 is capped
                                    // to item6.
                                    int item = Math.Min(count, 6);
                                    UpdateImageSource(LCD_previewV, img_resource + @"BG\hw_monitor_" + style + "_mutil.png");
                                    UpdateImageSource(LCD_previewValue_multi, img_resource + "style" + style + @"\hw_monitor_" + style + "_item" + item + ".png");
                                }
                            }
                            else
                            {
                                // Without multi-page, the single background and the item1 image
                                // are used for any non-zero count, however many items are listed.
                                UpdateImageSource(LCD_previewV, img_resource + @"BG\hw_monitor_" + style + "_single.png");
                                if (HMlist_GetCount() == 0)
                                {
                                    LCD_previewValue_single.Visibility = Visibility.Collapsed;
                                    LCD_previewValue_multi.Visibility = Visibility.Collapsed;
                                }
                                else
                                {
                                    LCD_previewValue_single.Visibility = Visibility.Visible;
                                    LCD_previewValue_multi.Visibility = Visibility.Collapsed;
                                    UpdateImageSource(LCD_previewValue_single, img_resource + "style" + style + @"\hw_monitor_" + style + "_item1.png");
                                }
                            }
                        }), null);
                    }
                    else
                    {
                        // The custom design writes the current font type and the frame and font
                        // RGB components, stored as strings, to the LCD registry section on every
                        // pass before drawing.
                        MainData.SetRegKey("LCD", "CurrentHWFontType", CurrentHWFontType, RegistryValueKind.String);
                        MainData.SetRegKey("LCD", "CurrentHWFrameColorR", CurrentHWFrameColorR, RegistryValueKind.String);
                        MainData.SetRegKey("LCD", "CurrentHWFrameColorG", CurrentHWFrameColorG, RegistryValueKind.String);
                        MainData.SetRegKey("LCD", "CurrentHWFrameColorB", CurrentHWFrameColorB, RegistryValueKind.String);
                        MainData.SetRegKey("LCD", "CurrentHWFontColorR", CurrentHWFontColorR, RegistryValueKind.String);
                        MainData.SetRegKey("LCD", "CurrentHWFontColorG", CurrentHWFontColorG, RegistryValueKind.String);
                        MainData.SetRegKey("LCD", "CurrentHWFontColorB", CurrentHWFontColorB, RegistryValueKind.String);
                        // Two roots are used: img_resource points into the custom font image
                        // folders, and img_resource_bg points at the shared folder that holds BG.
                        string img_resource = System.IO.Path.Combine(new string[] { Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\DYNAMIC DASHBOARD\Images\HW Monitor\style4_customize\" });
                        string img_resource_bg = System.IO.Path.Combine(new string[] { Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\DYNAMIC DASHBOARD\Images\HW Monitor\" });
                        // Runs on the UI thread after the registry writes above. Both font layers
                        // start transparent, and only the one matching the chosen layout is
                        // colored further down.
                        Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                        {
                            // The frame color is built from the stored RGB components, each cast
                            // to byte for Color.FromRgb.
                            HardwareMonitor_Customize_bg.Fill = new SolidColorBrush(Color.FromRgb((byte)CurrentHWFrameColorR, (byte)CurrentHWFrameColorG, (byte)CurrentHWFrameColorB));
                            HardwareMonitor_Customize_multi_font.Fill = Brushes.Transparent;
                            HardwareMonitor_Customize_single_font.Fill = Brushes.Transparent;
                            HardwareMonitor_Customize_bg.Visibility = Visibility.Visible;
                            HardwareMonitor_Customize_single_font.Visibility = Visibility.Visible;
                            HardwareMonitor_Customize_multi_font.Visibility = Visibility.Visible;
                            HardwareMonitor_Rect.Visibility = Visibility.Visible;
                            int count = HMlist_GetCount();
                            // No items: value layers hidden, plain custom single background, and
                            // both font layers left transparent.
                            if (count == 0)
                            {
                                LCD_previewValue_single.Visibility = Visibility.Collapsed;
                                LCD_previewValue_multi.Visibility = Visibility.Collapsed;
                                UpdateImageSource(LCD_previewV, img_resource_bg + @"BG\hw_monitor_4_single.png");

                            }
                            else
                            {
                                // With multi-page on, one item uses the single background and
                                // single-font layer. Two or more items use the multi background
                                // and the multi-font layer.
                                if (ckbHWM_MultiPage.IsChecked == true)
                                {
                                    if (count == 1)
                                    {
                                        HardwareMonitor_Customize_single_font.Fill = new SolidColorBrush(Color.FromRgb((byte)CurrentHWFontColorR, (byte)CurrentHWFontColorG, (byte)CurrentHWFontColorB));
                                        UpdateImageSource(LCD_previewV, img_resource_bg + @"BG\hw_monitor_4_single.png");
                                    }
                                    else
                                    {
                                        HardwareMonitor_Customize_multi_font.Fill = new SolidColorBrush(Color.FromRgb((byte)CurrentHWFontColorR, (byte)CurrentHWFontColorG, (byte)CurrentHWFontColorB));
                                        UpdateImageSource(LCD_previewV, img_resource_bg + @"BG\hw_monitor_4_mutil.png");
                                    }

                                    if (count == 1)
                                    {
                                        LCD_previewValue_single.Visibility = Visibility.Visible;
                                        LCD_previewValue_multi.Visibility = Visibility.Collapsed;
                                        // Font types 1 and 2 pick the first two font folders. Any
                                        // other value, including 0, falls through to the third
                                        // font set.
                                        switch (CurrentHWFontType)
                                        {
                                            case 1:
                                                UpdateImageSource(LCD_previewValue_single, img_resource + "NEW_ONECND Regular\\hw_monitor_cus_font1_item1.png");
                                                break;
                                            case 2:
                                                UpdateImageSource(LCD_previewValue_single, img_resource + "DIN Pro Regular\\hw_monitor_cus_font2_item1.png");
                                                break;
                                            default:
                                                UpdateImageSource(LCD_previewValue_single, img_resource + "Square 721 Extended BT Regular\\hw_monitor_cus_font3_item1.png");
                                                break;
                                        }
                                    }
                                    else if (count == 2)
                                    {
                                        // Counts 2 to 5 each pick the itemN image of the selected
                                        // font, where N equals the count, on the multi layer.
                                        LCD_previewValue_single.Visibility = Visibility.Collapsed;
                                        LCD_previewValue_multi.Visibility = Visibility.Visible;
                                        switch (CurrentHWFontType)
                                        {
                                            case 1:
                                                UpdateImageSource(LCD_previewValue_multi, img_resource + "NEW_ONECND Regular\\hw_monitor_cus_font1_item2.png");
                                                break;
                                            case 2:
                                                UpdateImageSource(LCD_previewValue_multi, img_resource + "DIN Pro Regular\\hw_monitor_cus_font2_item2.png");
                                                break;
                                            default:
                                                UpdateImageSource(LCD_previewValue_multi, img_resource + "Square 721 Extended BT Regular\\hw_monitor_cus_font3_item2.png");
                                                break;
                                        }
                                    }
                                    else if (count == 3)
                                    {
                                        LCD_previewValue_single.Visibility = Visibility.Collapsed;
                                        LCD_previewValue_multi.Visibility = Visibility.Visible;
                                        switch (CurrentHWFontType)
                                        {
                                            case 1:
                                                UpdateImageSource(LCD_previewValue_multi, img_resource + "NEW_ONECND Regular\\hw_monitor_cus_font1_item3.png");
                                                break;
                                            case 2:
                                                UpdateImageSource(LCD_previewValue_multi, img_resource + "DIN Pro Regular\\hw_monitor_cus_font2_item3.png");
                                                break;
                                            default:
                                                UpdateImageSource(LCD_previewValue_multi, img_resource + "Square 721 Extended BT Regular\\hw_monitor_cus_font3_item3.png");
                                                break;
                                        }
                                    }
                                    else if (count == 4)
                                    {
                                        LCD_previewValue_single.Visibility = Visibility.Collapsed;
                                        LCD_previewValue_multi.Visibility = Visibility.Visible;
                                        switch (CurrentHWFontType)
                                        {
                                            case 1:
                                                UpdateImageSource(LCD_previewValue_multi, img_resource + "NEW_ONECND Regular\\hw_monitor_cus_font1_item4.png");
                                                break;
                                            case 2:
                                                UpdateImageSource(LCD_previewValue_multi, img_resource + "DIN Pro Regular\\hw_monitor_cus_font2_item4.png");
                                                break;
                                            default:
                                                UpdateImageSource(LCD_previewValue_multi, img_resource + "Square 721 Extended BT Regular\\hw_monitor_cus_font3_item4.png");
                                                break;
                                        }
                                    }
                                    else if (count == 5)
                                    {
                                        LCD_previewValue_single.Visibility = Visibility.Collapsed;
                                        LCD_previewValue_multi.Visibility = Visibility.Visible;
                                        switch (CurrentHWFontType)
                                        {
                                            case 1:
                                                UpdateImageSource(LCD_previewValue_multi, img_resource + "NEW_ONECND Regular\\hw_monitor_cus_font1_item5.png");
                                                break;
                                            case 2:
                                                UpdateImageSource(LCD_previewValue_multi, img_resource + "DIN Pro Regular\\hw_monitor_cus_font2_item5.png");
                                                break;
                                            default:
                                                UpdateImageSource(LCD_previewValue_multi, img_resource + "Square 721 Extended BT Regular\\hw_monitor_cus_font3_item5.png");
                                                break;
                                        }
                                    }
                                    else if (count >= 6)
                                    {
                                        // Any count of six or more shows the six-item image, the
                                        // same cap the fixed designs use.
                                        LCD_previewValue_single.Visibility = Visibility.Collapsed;
                                        LCD_previewValue_multi.Visibility = Visibility.Visible;
                                        switch (CurrentHWFontType)
                                        {
                                            case 1:
                                                UpdateImageSource(LCD_previewValue_multi, img_resource + "NEW_ONECND Regular\\hw_monitor_cus_font1_item6.png");
                                                break;
                                            case 2:
                                                UpdateImageSource(LCD_previewValue_multi, img_resource + "DIN Pro Regular\\hw_monitor_cus_font2_item6.png");
                                                break;
                                            default:
                                                UpdateImageSource(LCD_previewValue_multi, img_resource + "Square 721 Extended BT Regular\\hw_monitor_cus_font3_item6.png");
                                                break;
                                        }
                                    }
                                }
                                else
                                {
                                    // Without multi-page, any non-zero count is shown with the
                                    // single background, the single-font color and the item1 image
                                    // of the chosen font.
                                    UpdateImageSource(LCD_previewV, img_resource_bg + @"BG\hw_monitor_4_single.png");
                                    LCD_previewValue_single.Visibility = Visibility.Visible;
                                    LCD_previewValue_multi.Visibility = Visibility.Collapsed;
                                    HardwareMonitor_Customize_single_font.Fill = new SolidColorBrush(Color.FromRgb((byte)CurrentHWFontColorR, (byte)CurrentHWFontColorG, (byte)CurrentHWFontColorB));
                                    switch (CurrentHWFontType)
                                    {
                                        case 1:
                                            UpdateImageSource(LCD_previewValue_single, img_resource + "NEW_ONECND Regular\\hw_monitor_cus_font1_item1.png");
                                            break;
                                        case 2:
                                            UpdateImageSource(LCD_previewValue_single, img_resource + "DIN Pro Regular\\hw_monitor_cus_font2_item1.png");
                                            break;
                                        default:
                                            UpdateImageSource(LCD_previewValue_single, img_resource + "Square 721 Extended BT Regular\\hw_monitor_cus_font3_item1.png");
                                            break;
                                    }
                                }
                            }
                        }), null);

                        // Builds a folder under BasePath\LCD chosen by bIsIntel and the multi-page
                        // box. For example, Intel with multi-page unchecked yields
                        // BasePath\LCD\Images_693A\HWMonitor\. The appending happens later on the
                        // UI thread and acts on the captured local.
                        string FilePath = BasePath + @"\LCD";
                        Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                        {
                            // A null IsChecked does not equal false, so an indeterminate box takes
                            // the MultiHWMonitor folder here. This differs from the preview branch
                            // above, where null counts as not multi-page.
                            if (MainData.Panel_OLED3.ckbHWM_MultiPage.IsChecked == false)
                            {
                                if (MainData.Panel_OLED3.bIsIntel.Equals(true))
                                    FilePath = FilePath + @"\Images_693A" + @"\HWMonitor\";
                                else
                                    FilePath = FilePath + @"\Images_84DF" + @"\HWMonitor\";
                            }
                            else
                            {
                                if (MainData.Panel_OLED3.bIsIntel.Equals(true))
                                    FilePath = FilePath + @"\Images_693A" + @"\MultiHWMonitor\";
                                else
                                    FilePath = FilePath + @"\Images_84DF" + @"\MultiHWMonitor\";
                            }
                        }), null);

                    }
                    bwaitNextHM_Screen = false;
                    while (bwaitNextHM_Screen)
                    {
                        Thread.Sleep(5);
                    }
                    // This three-second sleep sets how often the preview is redrawn while the
                    // hardware-monitor page is active.
                    if (bSingleChange)
                    {
                        Thread.Sleep(3000);
                    }
                    // The pass counter cycles through 0..33 and is reset to 0 once it passes 33.
                    i++;
                    if (i > 33)
                    {
                        i = 0;
                    }
                }
                else
                {
                    Thread.Sleep(3000);
                }
            }
        }

        #endregion

        #region Event

        /// <summary>
        /// Dims the main UI with the pop-window mask, then hosts a new UC_Panel_HWCustomize seeded
        /// with the current frame color, font color and font type. Clearing the canvas first keeps
        /// only one panel in it, and the instance is also kept in MainData.panel.
        /// </summary>
        private void Button_HWCustomize_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            MainData.panel = new UC_Panel_HWCustomize();
            MainData.panel.SetPara(0, CurrentHWFrameColorR, CurrentHWFrameColorG, CurrentHWFrameColorB, CurrentHWFontColorR, CurrentHWFontColorG, CurrentHWFontColorB, CurrentHWFontType);
            Canvas_HWCustomize.Children.Clear();
            Canvas_HWCustomize.Children.Add(MainData.panel);
            MainData.panel.Visibility = Visibility.Visible;
            Canvas_HWCustomize.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// On cancel, only the host canvas is hidden. On OK, the custom values are persisted to the
        /// LCD registry section and design 4 is selected again so the preview picks them up.
        /// </summary>
        public void Close_HWCustomize(bool bOK)
        {
            Canvas_HWCustomize.Visibility = Visibility.Collapsed;
            if (bOK)
            {
                MainData.SetRegKey("LCD", "CurrentHWFontType", CurrentHWFontType, RegistryValueKind.String);
                MainData.SetRegKey("LCD", "CurrentHWFrameColorR", CurrentHWFrameColorR, RegistryValueKind.String);
                MainData.SetRegKey("LCD", "CurrentHWFrameColorG", CurrentHWFrameColorG, RegistryValueKind.String);
                MainData.SetRegKey("LCD", "CurrentHWFrameColorB", CurrentHWFrameColorB, RegistryValueKind.String);
                MainData.SetRegKey("LCD", "CurrentHWFontColorR", CurrentHWFontColorR, RegistryValueKind.String);
                MainData.SetRegKey("LCD", "CurrentHWFontColorG", CurrentHWFontColorG, RegistryValueKind.String);
                MainData.SetRegKey("LCD", "CurrentHWFontColorB", CurrentHWFontColorB, RegistryValueKind.String);
                // Toggling false then true makes the radio raise Checked even if design 4 was
                // already selected. RdbDefaultHardwareMonitorV_Checked then re-runs and refreshes
                // the preview with the new values.
                rdbDefaultHardwareMonitorV4.IsChecked = false;
                rdbDefaultHardwareMonitorV4.IsChecked = true;

                // The vertical frame rectangle takes the new frame color right away.
                HardwareMonitor_RectV.Fill = new SolidColorBrush(Color.FromRgb((byte)CurrentHWFrameColorR, (byte)CurrentHWFrameColorG, (byte)CurrentHWFrameColorB));
            }
        }

        //HardwareMonitor直向設定結束
        private void RdbDefaultHardwareMonitorV_Checked(object sender, RoutedEventArgs e)
        {
            // bInitial acts as a re-entrancy guard. It is cleared around CheckHMlist and inside
            // the horizontal handler, and any Checked event raised during that time returns here
            // without doing work.
            if (bInitial is false) 
            {
                return; 
            }
            // Clears every preview image and brush, so the next drawing of the chosen design
            // starts from an empty preview.
            LCD_previewV.Source = null;
            LCD_previewValue_single.Source = null;
            LCD_previewValue_multi.Source = null;

            HardwareMonitor_Rect.Fill = Brushes.Transparent;
            HardwareMonitor_Customize_bg.Fill = Brushes.Transparent;
            HardwareMonitor_Customize_single_font.Fill = Brushes.Transparent;
            HardwareMonitor_Customize_multi_font.Fill = Brushes.Transparent;

            HardwareMonitor_title.Source = null;
            HardwareMonitor_1.Source = null;
            HardwareMonitor_point.Source = null;
            HardwareMonitor_2.Source = null;
            HardwareMonitor_3.Source = null;
            HardwareMonitor_4.Source = null;
            HardwareMonitor_unit.Source = null;
            
            RadioButton rdb = sender as RadioButton;
            // The design index is the last character of the radio name; for example,
            // rdbDefaultHardwareMonitorV3 gives 3. Convert.ToInt32 throws FormatException if that
            // character is not a digit.
            string snumber = rdb.Name.Substring(rdb.Name.Length - 1);
            CurrentHWDesignIndex = Convert.ToInt32(snumber);
            // CheckHMlist runs with bInitial false, so any radio changes it triggers do not
            // re-enter this handler.
            bInitial = false;
            CheckHMlist();
            bInitial = true;
        }

        //HardwareMonitor橫向設定結束
        private void RdbDefaultHardwareMonitorH_Checked(object sender, RoutedEventArgs e)
        {
            // Same guard as the vertical handler: events raised while bInitial is false do
            // nothing.
            if (bInitial is false)
            {
                return;
            }
            LCD_previewV.Source = null;

            HardwareMonitor_Rect.Fill = Brushes.Transparent;

            HardwareMonitor_title.Source = null;
            HardwareMonitor_1.Source = null;
            HardwareMonitor_point.Source = null;
            HardwareMonitor_2.Source = null;
            HardwareMonitor_3.Source = null;
            HardwareMonitor_4.Source = null;
            HardwareMonitor_unit.Source = null;

            RadioButton rdb = sender as RadioButton;
            // Index comes from the last character of the horizontal radio name, as in the vertical
            // handler.
            string snumber = rdb.Name.Substring(rdb.Name.Length - 1);
            CurrentHWDesignIndex = Convert.ToInt32(snumber);
            // With bInitial false, the vertical handler returns at once. The toggles below
            // therefore only move the vertical radio selection to the same index without
            // redrawing, and an index outside 1..4 leaves the vertical radios as they are.
            bInitial = false;
            switch (CurrentHWDesignIndex)
            {
                case 1:
                    rdbDefaultHardwareMonitorV1.IsChecked = false;
                    rdbDefaultHardwareMonitorV1.IsChecked = true;
                    break;
                case 2:
                    rdbDefaultHardwareMonitorV2.IsChecked = false;
                    rdbDefaultHardwareMonitorV2.IsChecked = true;
                    break;
                case 3:
                    rdbDefaultHardwareMonitorV3.IsChecked = false;
                    rdbDefaultHardwareMonitorV3.IsChecked = true;
                    break;
                case 4:
                    rdbDefaultHardwareMonitorV4.IsChecked = false;
                    rdbDefaultHardwareMonitorV4.IsChecked = true;
                    break;
            }
            bInitial = true;
        }

        private void CkbLuckyMode_MouseEnter(object sender, MouseEventArgs e)
        {
            // The info popup is shown only while the pointer is over the lucky-mode checkbox;
            // MouseLeave hides it again.
            Popup_Menu_HardwareMonitorLuckyInfo.Visibility = Visibility.Visible;
        }

        private void CkbLuckyMode_MouseLeave(object sender, MouseEventArgs e)
        {
            Popup_Menu_HardwareMonitorLuckyInfo.Visibility = Visibility.Collapsed;
        }

        private void CkbLuckyMode_Checked(object sender, RoutedEventArgs e)
        {
            // Checking swaps to the on grid and shows the mask rectangle; the Unchecked handler
            // reverses all three visibilities.
            gridHardwareMonitor_LuckyOn.Visibility = Visibility.Visible;
            gridHardwareMonitor_LuckyOff.Visibility = Visibility.Collapsed;
            rectHardwareMonitor_LuckyMask.Visibility = Visibility.Visible;
        }

        private void CkbLuckyMode_Unchecked(object sender, RoutedEventArgs e)
        {
            gridHardwareMonitor_LuckyOn.Visibility = Visibility.Collapsed;
            gridHardwareMonitor_LuckyOff.Visibility = Visibility.Visible;
            rectHardwareMonitor_LuckyMask.Visibility = Visibility.Collapsed;
        }

        //人工選 取消 multi page
        private void ckbHWM_MultiPage_Unchecked(object sender, RoutedEventArgs e)
        {
            // Posted to the dispatcher. Turning multi-page off hides the carousel time panel and
            // the multi warning, re-enables Apply, and forces the status checkbox to be visible
            // and checked.
            Application.Current.Dispatcher.BeginInvoke(new Action(delegate
            {
                Panel_CarouselTime.Visibility = Visibility.Collapsed;
                LCD_HardwareMonitor_MultiWarning.Visibility = Visibility.Collapsed;
                Button_LCDApply.IsEnabled = true;
                ckbHWM_HMStatus.IsChecked = true;
                ckbHWM_HMStatus.Visibility = Visibility.Visible;
            }), null);
        }
        #endregion
    }
}
