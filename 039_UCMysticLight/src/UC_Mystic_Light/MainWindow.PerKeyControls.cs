/*
 * Handles the per-key lighting page's recent colours, its centre-point picker and its Cancel
 * button. Recent-colour radio buttons are rebuilt from a '|'-separated registry value, and
 * checking one copies its colour into the per-key palette's R, G and B text boxes. In the centre
 * picker, mouse down, move, up and leave share bPerKey_SelectCenter: they move a marker image
 * while dragging, and on release store the point as 0–100 percentages in the selected custom style
 * item. Cancel runs a device-specific restore on a worker task, then queues a UI reload on the
 * dispatcher, then queues a UI unlock command.
 */
using System;
using System.Linq;
using Microsoft.Win32;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace UC_Mystic_Light
{
    public partial class MainWindow
    {
        #region //Per Key Color Recent
        /// <summary>
        /// The colour comes from the button's own background. Checking a button holding 255,128,0
        /// writes "255", "128" and "0" into the palette's R, G and B text boxes.
        /// </summary>
        private void RadioButton_PerKey_RecentColor_Checked(object sender, RoutedEventArgs e)
        {
            SolidColorBrush brush = (sender as RadioButton).Background as SolidColorBrush;
            // Only a SolidColorBrush has a single colour to copy. For any other background the
            // `as` yields null and the text boxes keep their current values.
            if (brush != null)
            {
                Color color = brush.Color;
                ColorPalette_PerKey.Text_ColorR.Text = color.R.ToString();
                ColorPalette_PerKey.Text_ColorG.Text = color.G.ToString();
                ColorPalette_PerKey.Text_ColorB.Text = color.B.ToString();
            }

            // The white-ball style is chosen only for an exact match. A colour of 255,255,254
            // still gets the ordinary colour-ball style.
            if (brush.Color != Color.FromRgb(255, 255, 255))
            {
                (sender as RadioButton).Style = TryFindResource("Style_RadioButton_PerKey_RecentColor_ColorBall") as Style;
            }
            else
            {
                (sender as RadioButton).Style = TryFindResource("Style_RadioButton_PerKey_RecentColor_ColorBall_White") as Style;
            }
        }
        /// <summary>
        /// Checking hides the Canvas_ToggleButtonOff overlay and unchecking shows it again. Neither
        /// handler touches any colour data.
        /// </summary>
        private void ToggleButton_PerKey_ColorEnable_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_ToggleButtonOff.Visibility = Visibility.Hidden;
        }
        private void ToggleButton_PerKey_ColorEnable_UnChecked(object sender, RoutedEventArgs e)
        {
            Canvas_ToggleButtonOff.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Rebuilds Array_PerKey_ColorBlock and the enabled state of the recent-colour buttons from
        /// the registry value "PreKey_Recent_Colors". That value holds entries split by '|', each
        /// written as "R,G,B". Entries are matched to the RadioButton children of
        /// WrapPanel_PerKey_RecentColor in child order.
        /// </summary>
        private void PerKey_Recent_Color_Init()
        {
            // The array is recreated on every call with all 15 slots null. A slot becomes non-null
            // only when its registry entry parses fully.
            Array_PerKey_ColorBlock = new byte[15][];
            string strRecentColor = MainData.GetRegKey("LED", "PreKey_Recent_Colors");
            if (!string.IsNullOrEmpty(strRecentColor))
            {
                // Example: "255,0,0|0,255,0" gives two entries. The first two buttons turn red and
                // green and are enabled. Every later button is disabled and its slot stays null.
                string[] RecentColor_split = strRecentColor.Split('|');
                int ii = 0;
                foreach (var rb_Recent in WrapPanel_PerKey_RecentColor.Children.OfType<RadioButton>())
                {
                    if (ii < RecentColor_split.Length)
                    {
                        // A malformed entry throws and is swallowed. This covers fewer than three
                        // parts, text that is not a number, or a number above 255, all of which
                        // fail in indexing or Convert.ToByte. Because the new byte[3] is assigned
                        // only after all three conversions succeed, that slot stays null. The
                        // button keeps whatever background and enabled state it already had.
                        try
                        {
                            string[] strRecentColors = RecentColor_split[ii].Split(',');
                            Array_PerKey_ColorBlock[ii] = new byte[3]
                            {
                                Convert.ToByte(strRecentColors[0]),
                                Convert.ToByte(strRecentColors[1]),
                                Convert.ToByte(strRecentColors[2])
                            };
                            rb_Recent.Background = new SolidColorBrush(Color.FromRgb(Array_PerKey_ColorBlock[ii][0], Array_PerKey_ColorBlock[ii][1], Array_PerKey_ColorBlock[ii][2]));
                            rb_Recent.IsEnabled = true;
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        try
                        {
                            // Buttons beyond the number of stored entries are disabled and their
                            // slots cleared.
                            Array_PerKey_ColorBlock[ii] = null;
                            rb_Recent.IsEnabled = false;
                        }
                        catch
                        {
                        }
                    }
                    // ii counts buttons, not successful parses. Entry n therefore always maps to
                    // button n, even when an earlier entry failed to parse.
                    ii++;

                }
            }
            else
            {
                // With no stored value every recent-colour button is disabled and all 15 slots
                // stay null.
                foreach (var rb_Recent in WrapPanel_PerKey_RecentColor.Children.OfType<RadioButton>())
                {
                    rb_Recent.IsEnabled = false;
                }
            }
        }
        #endregion //Per Key Color Recent

        #region //Per Key Click Area Center
        /// <summary>
        /// Starts a centre drag and places the marker image so its centre sits under the cursor,
        /// clamped inside the border with a 5-pixel gap on the right and bottom. Example with
        /// marker width 20 and border width 200: cursor X 5 gives 5-10 ≤ 0, so X is 0. Cursor X 190
        /// gives 190+10 ≥ 195, so X is 200-20-5 = 175. Cursor X 100 gives 90.
        /// </summary>
        private void PerKey_Image_Center_LeftMouseDown(object sender, MouseButtonEventArgs e)
        {
            // MouseMove and LeftMousUp act only while this flag is set. LeftMousUp clears it,
            // which ends the drag.
            bPerKey_SelectCenter = true;

            //Middle - Image_Center.Width / 2
            if (e.GetPosition(Border_PerKey_SelectCenter).X - Image_Center.Width / 2 <= 0)
            {
                Image_Center_X = 0;
            }
            else if (e.GetPosition(Border_PerKey_SelectCenter).X + Image_Center.Width / 2 >= Border_PerKey_SelectCenter.Width - 5)
            {
                Image_Center_X = Border_PerKey_SelectCenter.Width - Image_Center.Width - 5;
            }
            else
            {
                Image_Center_X = e.GetPosition(Border_PerKey_SelectCenter).X - Image_Center.Width / 2;
            }

            if (e.GetPosition(Border_PerKey_SelectCenter).Y - Image_Center.Height / 2 <= 0)
            {
                Image_Center_Y = 0;
            }
            else if (e.GetPosition(Border_PerKey_SelectCenter).Y + Image_Center.Height / 2 >= Border_PerKey_SelectCenter.Height - 5)
            {
                Image_Center_Y = Border_PerKey_SelectCenter.Height - Image_Center.Height - 5;
            }
            else
            {
                Image_Center_Y = e.GetPosition(Border_PerKey_SelectCenter).Y - Image_Center.Height / 2;
            }

            // The clamped offsets become the left and top margins, with right and bottom margins
            // of zero.
            Image_Center.Margin = new Thickness(Image_Center_X, Image_Center_Y, 0, 0);
        }
        /// <summary>
        /// Ends a drag and saves the release point into the style item selected for the current
        /// profile and device. The saved point is the cursor position as a percentage of the border
        /// size, not the marker's clamped margin. Example: X 50 on a border 200 wide stores
        /// Center_X 25.
        /// </summary>
        private void PerKey_Image_Center_LeftMousUp(object sender, MouseButtonEventArgs e)
        {
            if (bPerKey_SelectCenter == true)
            {
                bPerKey_SelectCenter = false;

                // Profile data is indexed by the first part whose MainDevice equals the current
                // part's MainDevice. All parts sharing that device therefore write into the same
                // DeviceData entry.
                int iMainPartIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainData.List_PartItem[CurrentPartIndex].MainDevice);

                // CurrentProfileIndex is used as 1-based here, hence the -1 when indexing
                // ProfileData.
                int StyleSelectIndex = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[iMainPartIndex].StyleSelectIndex;
                int Cust_StyleSelectedIndex = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[iMainPartIndex].StyleData[StyleSelectIndex].PerKey_Cust_Item.Cust_StyleSelectedIndex;

                // Positions left of or above the border store 0, and positions at or past its
                // width or height store 100. This keeps the value in the 0–100 range even when the
                // call comes from MouseLeave with the cursor outside the area.
                if (e.GetPosition(Border_PerKey_SelectCenter).X <= 0)
                {
                    Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[iMainPartIndex].StyleData[StyleSelectIndex].PerKey_Cust_Item.List_StyleItem[Cust_StyleSelectedIndex].Center_X = 0;
                }
                else if (e.GetPosition(Border_PerKey_SelectCenter).X >= Border_PerKey_SelectCenter.Width)
                {
                    Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[iMainPartIndex].StyleData[StyleSelectIndex].PerKey_Cust_Item.List_StyleItem[Cust_StyleSelectedIndex].Center_X = 100;
                }
                else
                {
                    // Example: X 150 on a border 200 wide stores 75. The value is a double and is
                    // not rounded.
                    Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[iMainPartIndex].StyleData[StyleSelectIndex].PerKey_Cust_Item.List_StyleItem[Cust_StyleSelectedIndex].Center_X = e.GetPosition(Border_PerKey_SelectCenter).X / Border_PerKey_SelectCenter.Width * 100;
                }

                if (e.GetPosition(Border_PerKey_SelectCenter).Y <= 0)
                {
                    Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[iMainPartIndex].StyleData[StyleSelectIndex].PerKey_Cust_Item.List_StyleItem[Cust_StyleSelectedIndex].Center_Y = 0;
                }
                else if (e.GetPosition(Border_PerKey_SelectCenter).Y >= Border_PerKey_SelectCenter.Height)
                {
                    Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[iMainPartIndex].StyleData[StyleSelectIndex].PerKey_Cust_Item.List_StyleItem[Cust_StyleSelectedIndex].Center_Y = 100;
                }
                else
                {
                    // Same rule for the vertical axis. Example: Y 30 on a border 120 high stores
                    // 25.
                    Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[iMainPartIndex].StyleData[StyleSelectIndex].PerKey_Cust_Item.List_StyleItem[Cust_StyleSelectedIndex].Center_Y = e.GetPosition(Border_PerKey_SelectCenter).Y / Border_PerKey_SelectCenter.Height * 100;
                }

                // The loop below checks this style item's key list for any selected key before
                // pushing the new centre.
                var PerKey_KeySetting = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[iMainPartIndex].StyleData[StyleSelectIndex].PerKey_Cust_Item;

                // The new centre is applied only if at least one key is selected. The break means
                // lock, sync and effect run at most once per release, and with no selected key the
                // value is stored but nothing is re-applied.
                for (int i = 0; i < PerKey_KeySetting.List_PerKey_KeySetting.Count; i++)
                {
                    if (PerKey_KeySetting.List_PerKey_KeySetting[i].isKeySelected == true)
                    {
                        // The order matters: PerKey_UI_Lock is called first, then Panel_PerKey
                        // copies the settings to its UI, then the effect is sent.
                        PerKey_UI_Lock();

                        Panel_PerKey.SyncSettingtoUI();
                        Panel_PerKey.PerKey_SetEffect();

                        break;
                    }
                }

            }
        }
        /// <summary>
        /// While dragging, this handler repeats the mouse-down clamping so the marker follows the
        /// cursor. Nothing is saved to the profile until the button is released.
        /// </summary>
        private void PerKey_Image_Center_MouseMove(object sender, MouseEventArgs e)
        {
            if (bPerKey_SelectCenter == true)
            {
                //Middle - Image_Center.Width / 2

                if (e.GetPosition(Border_PerKey_SelectCenter).X - Image_Center.Width / 2 <= 0)
                {
                    Image_Center_X = 0;
                }
                else if (e.GetPosition(Border_PerKey_SelectCenter).X + Image_Center.Width / 2 >= Border_PerKey_SelectCenter.Width - 5)
                {
                    Image_Center_X = Border_PerKey_SelectCenter.Width - Image_Center.Width - 5;
                }
                else
                {
                    Image_Center_X = e.GetPosition(Border_PerKey_SelectCenter).X - Image_Center.Width / 2;
                }

                if (e.GetPosition(Border_PerKey_SelectCenter).Y - Image_Center.Height / 2 <= 0)
                {
                    Image_Center_Y = 0;
                }
                else if (e.GetPosition(Border_PerKey_SelectCenter).Y + Image_Center.Height / 2 >= Border_PerKey_SelectCenter.Height - 5)
                {
                    Image_Center_Y = Border_PerKey_SelectCenter.Height - Image_Center.Height - 5;
                }
                else
                {
                    Image_Center_Y = e.GetPosition(Border_PerKey_SelectCenter).Y - Image_Center.Height / 2;
                }

                Image_Center.Margin = new Thickness(Image_Center_X, Image_Center_Y, 0, 0);
            }
        }
        /// <summary>
        /// Leaving the area is treated as a left-button release, so a drag never stays active
        /// outside it. If no drag is running, the flag check in LeftMousUp makes this call do
        /// nothing. The position passed on comes from the mouse device, so it is clamped to 0 or
        /// 100 when outside the border.
        /// </summary>
        private void PerKey_Image_Center_MouseLeave(object sender, MouseEventArgs e)
        {
            PerKey_Image_Center_LeftMousUp(Border_PerKey_LayoutRoot_SelectCenter, new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, MouseButton.Left));
        }
        /// <summary>
        /// Clicking the popup's backdrop outside its layout root closes the centre picker. It also
        /// unchecks the Advanced Center radio button so the button matches the hidden popup.
        /// </summary>
        private void Border_PopWindow_PerKey_SelectCenter_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!(Border_PerKey_LayoutRoot_SelectCenter.IsMouseOver))
            {
                RadioButton_PerKey_Advanced_Center.IsChecked = false;
                
                Border_PopWindow_PerKey_SelectCenter.Visibility = Visibility.Hidden;
            }
        }
        #endregion //Per Key Click Area Center

        /// <summary>
        /// Discards unsaved lighting changes for the current part. The buttons are disabled at once
        /// on the UI thread. Device restore then runs on a worker task, and the UI reload and the
        /// unlock command are queued back onto the dispatcher in that order.
        /// </summary>
        private void PerKey_Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Set here and reset to false at the end of the dispatched UI step below.
            bButton_Cancel_Click = true;
            Button_Apply.IsEnabled = false;
            PerKey_Button_Cancel.IsEnabled = false;

            // Cleared before the restore starts, so the page no longer counts as modified while
            // the restore is running.
            DataCenter.bModified_PerKey = false;

            // StartNew runs the block on a thread-pool thread and the returned task is discarded.
            // Any work that touches controls inside it goes through the dispatcher.
            _ = Task.Factory.StartNew(() =>
            {
                try
                {
                    //Restore Effect which is not Saved
                    switch (MainData.List_PartItem[CurrentPartIndex].MainDevice)
                    {
                        // The worker chooses its restore step from the current part's MainDevice
                        // string. A device not listed here does nothing in this step and goes
                        // straight to the UI step.
                        case "VID_1462&PID_1565":
                            Multimedia.Device_PerKey.PerKey_Cancel_KeyEffect();
                            break;
                        case "VID_1462&PID_1601":
                        case "VID_0DB0&PID_1602":
                            Multimedia.Device_4Zone.KeyEffect_Cancel();
                            break;
                        case "VID_0DB0&PID_1604":
                        case "VID_0DB0&PID_1606":
                        case "VID_0DB0&PID_1608":
                        case "VID_0DB0&PID_2633":
                            Multimedia.Device_4Zone.KeyEffect_Cancel();
                            break;
                        case "VID_1462&PID_1603":
                        case "VID_0DB0&PID_1607":
                            Multimedia.Device_24Zone.KeyEffect_Cancel();
                            break;
                        case "VID_0DB0&PID_1801":
                        case "VID_0DB0&PID_2654":
                            Multimedia.Device_25Zone.KeyEffect_Cancel();
                            break;
                        case "VID_0DB0&PID_1605":
                            Multimedia.Device_26Zone.KeyEffect_Cancel();
                            break;
                        case "VID_0DB0&PID_0D51":
                            // If the customize flag is set, the device customization is reset,
                            // profile 1 is loaded and the flag is cleared. Otherwise only profile
                            // 1 is loaded, and bModified_PerKey_Profile is cleared only when
                            // PerKey_Profile_Chosen is 4, 5 or 6.
                            if (bGM51W_Customize == true)
                            {
                                Multimedia.Device_GM51.ReSetCustomize();
                                profileFunction.LoadProfile(1);
                                bGM51W_Customize = false;
                            }
                            else
                            {
                                profileFunction.LoadProfile(1);

                                if ((PerKey_Profile_Chosen == 4) || (PerKey_Profile_Chosen == 5) || (PerKey_Profile_Chosen == 6))
                                {
                                    DataCenter.bModified_PerKey_Profile = false;
                                }
                            }
                            break;
                        // Same pattern as the case above, using the same bGM51W_Customize flag but
                        // a different device object.
                        case "VID_0DB0&PID_0D5B":
                            if (bGM51W_Customize == true)
                            {
                                Multimedia.Device_GM51W.ReSetCustomize();
                                profileFunction.LoadProfile(1);
                                bGM51W_Customize = false;
                            }
                            else
                            {
                                profileFunction.LoadProfile(1);
                                if ((PerKey_Profile_Chosen == 4) || (PerKey_Profile_Chosen == 5) || (PerKey_Profile_Chosen == 6))
                                {
                                    DataCenter.bModified_PerKey_Profile = false;
                                }
                            }
                            break;
                        // Same pattern again, with this device's own customize flag and device
                        // object.
                        case "VID_0DB0&PID_87CF":
                            if (bVERSA300Elite_Customize == true)
                            {
                                Multimedia.Device_VERSA300Elite.ReSetCustomize();
                                profileFunction.LoadProfile(1);
                                bVERSA300Elite_Customize = false;
                            }
                            else
                            {
                                profileFunction.LoadProfile(1);
                                if ((PerKey_Profile_Chosen == 4) || (PerKey_Profile_Chosen == 5) || (PerKey_Profile_Chosen == 6))
                                {
                                    DataCenter.bModified_PerKey_Profile = false;
                                }
                            }
                            break;
                        case "VID_0DB0&PID_BB4B":
                            if (bVERSA_WIRELESS_MLG_EDITION_Customize == true)
                            {
                                Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.ReSetCustomize();
                                profileFunction.LoadProfile(1);
                                bVERSA_WIRELESS_MLG_EDITION_Customize = false;
                            }
                            else
                            {
                                profileFunction.LoadProfile(1);
                                if ((PerKey_Profile_Chosen == 4) || (PerKey_Profile_Chosen == 5) || (PerKey_Profile_Chosen == 6))
                                {
                                    DataCenter.bModified_PerKey_Profile = false;
                                }
                            }
                            break;
                        // These devices reload profile 1 and always clear
                        // bModified_PerKey_Profile.
                        case "VID_0DB0&PID_40C1":
                        case "VID_0DB0&PID_4C42":
                        case "VID_0DB0&PID_EA38":
                        case "VID_0DB0&PID_DDD1":
                            profileFunction.LoadProfile(1);
                            DataCenter.bModified_PerKey_Profile = false;
                            break;
                        case "VID_1462&PID_3FA4":
                            // This restore touches a panel, so it is marshalled with a synchronous
                            // Invoke. The worker waits for UI_Loaded to finish before queuing the
                            // UI step.
                            Application.Current.Dispatcher.Invoke(new Action(() => Panel_Monitor.UI_Loaded()));
                            break;
                        case "VID_0DB0&PID_B231":
                        case "VID_0DB0&PID_1620":
                            profileFunction.LoadProfile(1);

                            // The profile list is re-initialised only when
                            // CheckProfile_noLoadProfile returns false for this device ID. The
                            // profile-modified flag is then cleared and Set_Device_Light is called
                            // on the panel.
                            if (profileFunction.CheckProfile_noLoadProfile(Class_STRIKE_PRO_WIRELESS.DeviceID) == false)
                                Class_STRIKE_PRO_WIRELESS.List_Profile_Init();

                            DataCenter.bModified_PerKey_Profile = false;
                            Panel_STRIKE_PRO_WIRELESS.Set_Device_Light();
                            break;
                        case "VID_0DB0&PID_32C0":
                        case "VID_0DB0&PID_8E9A":
                            profileFunction.LoadProfile(1);

                            if (profileFunction.CheckProfile_noLoadProfile(Class_STRIKE_700_WIRELESS_8K_HE.DeviceID) == false)
                                Class_STRIKE_700_WIRELESS_8K_HE.List_Profile_Init();

                            // Unlike the similar cases, this device also loads its side profile
                            // after the init check and before the light is set.
                            Class_STRIKE_700_WIRELESS_8K_HE.LoadSideProfile();

                            DataCenter.bModified_PerKey_Profile = false;
                            Panel_STRIKE_700_WIRELESS_8K_HE.Set_Device_Light();
                            break;
                        case "VID_0DB0&PID_361A":
                        case "VID_0DB0&PID_1FC6":
                            profileFunction.LoadProfile(1);

                            if (profileFunction.CheckProfile_noLoadProfile(Class_VERSA_PRO_WIRELESS.DeviceID) == false)
                                Class_VERSA_PRO_WIRELESS.List_Profile_Init();

                            DataCenter.bModified_PerKey_Profile = false;
                            Panel_Mouse_VERSA_PRO_WIRELESS.Set_Device_Light();

                            break;
                        case "VID_0DB0&PID_8BA3":
                        case "VID_0DB0&PID_E77E":
                            profileFunction.LoadProfile(1);

                            if (profileFunction.CheckProfile_noLoadProfile(Class_VERSA_300_WIRELESS_8K.DeviceID) == false)
                                Class_VERSA_300_WIRELESS_8K.List_Profile_Init();

                            DataCenter.bModified_PerKey_Profile = false;
                            Panel_VERSA_300_WIRELESS_8K.Set_Device_Light();
                            break;
                        case "VID_0DB0&PID_1188":
                            profileFunction.LoadProfile(1);

                            if (profileFunction.CheckProfile_noLoadProfile(Class_MOUSE_DOCK_PRO.DeviceID) == false)
                                Class_MOUSE_DOCK_PRO.List_Profile_Init();

                            DataCenter.bModified_PerKey_Profile = false;
                            Panel_MouseDock.Set_Device_Light();

                            break;
                    }

                    // BeginInvoke queues the UI step without waiting. The finally block queues the
                    // unlock afterwards at the same default priority, so the dispatcher runs this
                    // step first.
                    _ = Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                      {
                          //Case Only For  Per Key , AllSync , OtherFeature , Exit  
                          if (DataCenter.bModified_PerKey_Exit == false && DataCenter.bModified_PerKey_OtherFeature == false && DataCenter.bModified_PerKey_AllSync == false && DataCenter.bModified_PerKey_Tbtn == false && DataCenter.bModified_PerKey_Profile == false || (DataCenter.bModified_PerKey_Close == true))//離開不用更新UI
                          {
                              // The stored per-key profile index is read from ProfileInfo.cfg,
                              // section CurrentProfileIndex_PerKey, key Index, with "-1" as the
                              // default. The enclosing condition runs this when all five modified
                              // flags are false, or whenever bModified_PerKey_Close is true,
                              // because && binds tighter than ||.
                              Class_INI iniCurrentProfile = new Class_INI("ProfileInfo.cfg");
                              // If a stored index exists and differs from CurrentProfileIndex,
                              // checking the matching profile radio button switches profiles
                              // instead of reloading the panel. Example: current 2 and stored "3"
                              // checks RadioButton_MainDevicesProfile3. A stored value other than
                              // 1, 2 or 3 matches no case, so this branch then does nothing.
                              if ((MainData.main_window.CurrentProfileIndex).ToString() != iniCurrentProfile.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") && iniCurrentProfile.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") != "-1")
                              {
                                  switch (Convert.ToInt32(iniCurrentProfile.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1")))
                                  {
                                      case 1:
                                          RadioButton_MainDevicesProfile1.IsChecked = true;
                                          break;
                                      case 2:
                                          RadioButton_MainDevicesProfile2.IsChecked = true;
                                          break;
                                      case 3:
                                          RadioButton_MainDevicesProfile3.IsChecked = true;
                                          break;
                                  }
                              }
                              else
                              {
                                  // Otherwise the current device's panel is reloaded from its
                                  // profile data.
                                  switch (MainData.List_PartItem[CurrentPartIndex].MainDevice)
                                  {
                                      // These two groups only reload their panels. Their device
                                      // state was already restored by KeyEffect_Cancel or
                                      // PerKey_Cancel_KeyEffect on the worker.
                                      case "VID_1462&PID_1565":
                                          Panel_PerKey.PerKey_UI_Loaded();
                                          break;
                                      case "VID_1462&PID_1601":
                                      case "VID_0DB0&PID_1602":
                                          Panel_4Zone.UI_Loaded();
                                          break;
                                      case "VID_0DB0&PID_1604":
                                      case "VID_0DB0&PID_1606":
                                      case "VID_0DB0&PID_1608":
                                      case "VID_0DB0&PID_2633":
                                          // These groups load profile 1 again on the UI thread and
                                          // clear the profile-modified flag before the panel's
                                          // UI_Loaded runs.
                                          profileFunction.LoadProfile(1);
                                          DataCenter.bModified_PerKey_Profile = false;
                                          Panel_4Zone_V2.UI_Loaded();
                                          break;
                                      case "VID_1462&PID_1603":
                                      case "VID_0DB0&PID_1607":
                                          profileFunction.LoadProfile(1);
                                          DataCenter.bModified_PerKey_Profile = false;
                                          Panel_24Zone.PerKey_UI_Loaded();
                                          break;
                                      case "VID_0DB0&PID_1801":
                                      case "VID_0DB0&PID_2654":
                                          profileFunction.LoadProfile(1);
                                          DataCenter.bModified_PerKey_Profile = false;
                                          Panel_25Zone.PerKey_UI_Loaded();
                                          break;
                                      case "VID_0DB0&PID_1605":
                                          profileFunction.LoadProfile(1);
                                          DataCenter.bModified_PerKey_Profile = false;
                                          Panel_26Zone.PerKey_UI_Loaded();
                                          break;
                                      case "VID_0DB0&PID_B231":
                                      case "VID_0DB0&PID_1620":
                                          profileFunction.LoadProfile(1);
                                          DataCenter.bModified_PerKey_Profile = false;
                                          Panel_STRIKE_PRO_WIRELESS.UI_Loaded();
                                          break;
                                      case "VID_0DB0&PID_32C0":
                                      case "VID_0DB0&PID_8E9A":
                                          profileFunction.LoadProfile(1);
                                          DataCenter.bModified_PerKey_Profile = false;
                                          Panel_STRIKE_700_WIRELESS_8K_HE.UI_Loaded();
                                          break;
                                      case "VID_0DB0&PID_0D51":
                                      case "VID_0DB0&PID_0D5B":
                                          // The device profile is reloaded and the customize flag
                                          // cleared. Then every non-null stack button whose Tag
                                          // equals CurrentPartTag gets a simulated click with null
                                          // event args, which rebuilds the page for the current
                                          // part.
                                          LoadProfile_Device();

                                          bGM51W_Customize = false;

                                          for (int i = 0; i < StackButtonArray.Length; i++)
                                          {
                                              if (StackButtonArray[i] != null)
                                              {
                                                  if (StackButtonArray[i].stack_button.Tag.ToString() == CurrentPartTag)
                                                  {
                                                      stack_button_Click(StackButtonArray[i].stack_button, null);
                                                  }
                                              }
                                          }
                                          break;
                                      case "VID_0DB0&PID_87CF":
                                          // Same reload and re-click sequence as above, clearing
                                          // this device's own customize flag.
                                          LoadProfile_Device();

                                          bVERSA300Elite_Customize = false;

                                          for (int i = 0; i < StackButtonArray.Length; i++)
                                          {
                                              if (StackButtonArray[i] != null)
                                              {
                                                  if (StackButtonArray[i].stack_button.Tag.ToString() == CurrentPartTag)
                                                  {
                                                      stack_button_Click(StackButtonArray[i].stack_button, null);
                                                  }
                                              }
                                          }
                                          break;
                                      case "VID_0DB0&PID_BB4B":
                                          // Same sequence again for its own customize flag.
                                          LoadProfile_Device();

                                          bVERSA_WIRELESS_MLG_EDITION_Customize = false;

                                          for (int i = 0; i < StackButtonArray.Length; i++)
                                          {
                                              if (StackButtonArray[i] != null)
                                              {
                                                  if (StackButtonArray[i].stack_button.Tag.ToString() == CurrentPartTag)
                                                  {
                                                      stack_button_Click(StackButtonArray[i].stack_button, null);
                                                  }
                                              }
                                          }
                                          break;
                                      case "VID_0DB0&PID_361A":
                                      case "VID_0DB0&PID_1FC6":
                                          profileFunction.LoadProfile(1);
                                          DataCenter.bModified_PerKey_Profile = false;
                                          Panel_Mouse_VERSA_PRO_WIRELESS.UI_Loaded();
                                          break;
                                      case "VID_0DB0&PID_8BA3":
                                      case "VID_0DB0&PID_E77E":
                                          profileFunction.LoadProfile(1);
                                          DataCenter.bModified_PerKey_Profile = false;
                                          Panel_VERSA_300_WIRELESS_8K.UI_Loaded();
                                          break;
                                      // These devices only reload their panels. Their profiles
                                      // were already reloaded on the worker.
                                      case "VID_0DB0&PID_40C1":
                                      case "VID_0DB0&PID_4C42":
                                          Panel_Liberator.UI_Loaded();
                                          break;
                                      case "VID_0DB0&PID_EA38":
                                          Panel_Liberator_GP11.UI_Loaded();
                                          break;
                                      case "VID_1462&PID_3FA4":
                                          Panel_Monitor.UI_Loaded();
                                          break;
                                      case "VID_0DB0&PID_DDD1":
                                          Panel_Gamepad.UI_Loaded();
                                          break;
                                  }

                                  // This is a separate if, so it runs after the device switch
                                  // above. The chipset branches are else-if, so a part matches at
                                  // most one of them. This first branch compares the
                                  // CPU-temperature colours with their _Catch copies and persists
                                  // them if they differ.
                                  if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
                                  {
                                      //CPU Temp int diff.
                                      if (Array_CPUTempMultiColorValue[0] != Array_CPUTempMultiColorValue_Catch[0] ||
                                          Array_CPUTempMultiColorValue[1] != Array_CPUTempMultiColorValue_Catch[1] ||
                                          Array_CPUTempMultiColorValue[2] != Array_CPUTempMultiColorValue_Catch[2])
                                      {
                                          // All nine values are copied element by element from the
                                          // three rows into the existing _Catch rows.
                                          Array_CPUTempMultiColorValue_Catch[0][0] = Array_CPUTempMultiColorValue[0][0];
                                          Array_CPUTempMultiColorValue_Catch[0][1] = Array_CPUTempMultiColorValue[0][1];
                                          Array_CPUTempMultiColorValue_Catch[0][2] = Array_CPUTempMultiColorValue[0][2];
                                          Array_CPUTempMultiColorValue_Catch[1][0] = Array_CPUTempMultiColorValue[1][0];
                                          Array_CPUTempMultiColorValue_Catch[1][1] = Array_CPUTempMultiColorValue[1][1];
                                          Array_CPUTempMultiColorValue_Catch[1][2] = Array_CPUTempMultiColorValue[1][2];
                                          Array_CPUTempMultiColorValue_Catch[2][0] = Array_CPUTempMultiColorValue[2][0];
                                          Array_CPUTempMultiColorValue_Catch[2][1] = Array_CPUTempMultiColorValue[2][1];
                                          Array_CPUTempMultiColorValue_Catch[2][2] = Array_CPUTempMultiColorValue[2][2];

                                          // The rows are written row by row with a trailing comma.
                                          // Example: {1,2,3},{4,5,6},{7,8,9} becomes
                                          // "1,2,3,4,5,6,7,8,9,", stored under
                                          // MultiColorsMB_CPUTemp.
                                          string temp = "";
                                          for (int i = 0; i < Array_CPUTempMultiColorValue_Catch.Length; i++)
                                          {
                                              temp += Array_CPUTempMultiColorValue_Catch[i][0].ToString() + ",";
                                              temp += Array_CPUTempMultiColorValue_Catch[i][1].ToString() + ",";
                                              temp += Array_CPUTempMultiColorValue_Catch[i][2].ToString() + ",";
                                          }

                                          MainData.SetRegKey("LED", "MultiColorsMB_CPUTemp", temp, RegistryValueKind.String);
                                      }

                                      //CPUTemp Temperature
                                      if (iMB_CPUTemp0 != iMB_CPUTemp0_Catch || iMB_CPUTemp1 != iMB_CPUTemp1_Catch || iMB_CPUTemp2 != iMB_CPUTemp2_Catch)
                                      {
                                          // The _Catch fields are updated first so the next
                                          // comparison matches. Then each value is written to its
                                          // own registry string.
                                          iMB_CPUTemp0_Catch = iMB_CPUTemp0;
                                          iMB_CPUTemp1_Catch = iMB_CPUTemp1;
                                          iMB_CPUTemp2_Catch = iMB_CPUTemp2;

                                          MainData.SetRegKey("LED", "MB_CPUTemp0", iMB_CPUTemp0.ToString(), RegistryValueKind.String);
                                          MainData.SetRegKey("LED", "MB_CPUTemp1", iMB_CPUTemp1.ToString(), RegistryValueKind.String);
                                          MainData.SetRegKey("LED", "MB_CPUTemp2", iMB_CPUTemp2.ToString(), RegistryValueKind.String);

                                      }

                                      //JRGB
                                      var str = MainData.GetRegKey("LED", "MB_JARGB_V2_Info1_" + CurrentProfileIndex);
                                      // The per-profile value is copied into the unsuffixed key.
                                      // Example: CurrentProfileIndex 2 reads MB_JARGB_V2_Info1_2
                                      // and writes it to MB_JARGB_V2_Info1. A missing or empty
                                      // value leaves the unsuffixed key as it was, and the same
                                      // applies to Info2 to Info4 below.
                                      if (!string.IsNullOrEmpty(str))
                                      {
                                          MainData.SetRegKey("LED", "MB_JARGB_V2_Info1", str, RegistryValueKind.String);
                                      }
                                      str = MainData.GetRegKey("LED", "MB_JARGB_V2_Info2_" + CurrentProfileIndex);
                                      if (!string.IsNullOrEmpty(str))
                                      {
                                          MainData.SetRegKey("LED", "MB_JARGB_V2_Info2", str, RegistryValueKind.String);
                                      }
                                      str = MainData.GetRegKey("LED", "MB_JARGB_V2_Info3_" + CurrentProfileIndex);
                                      if (!string.IsNullOrEmpty(str))
                                      {
                                          MainData.SetRegKey("LED", "MB_JARGB_V2_Info3", str, RegistryValueKind.String);
                                      }
                                      str = MainData.GetRegKey("LED", "MB_JARGB_V2_Info4_" + CurrentProfileIndex);
                                      if (!string.IsNullOrEmpty(str))
                                      {
                                          MainData.SetRegKey("LED", "MB_JARGB_V2_Info4", str, RegistryValueKind.String);
                                      }

                                      // The panel is chosen by the ShowName of the part at
                                      // CurrentPart_DeviceIndex, which is a different index from
                                      // CurrentPartIndex. Two exact names get their own panels and
                                      // every other name falls back to Panel_MB_800.
                                      if (MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName == "MEG Vision X AI")
                                      {
                                          Panel_B921.UI_Loaded_byCancel();
                                      }
                                      else if (MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName == "MPG Trident AS AI 2nd")
                                      {
                                          Panel_B944.UI_Loaded_byCancel();
                                      }
                                      else
                                      {
                                          Panel_MB_800.UI_Loaded_byCancel();
                                      }
                                  }
                                  else if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.ITE10)
                                  {
                                      // For the remaining chipset and item-type branches, profile
                                      // 1 is loaded, the profile-modified flag is cleared, and the
                                      // matching panel's UI_Loaded is called.
                                      profileFunction.LoadProfile(1);
                                      DataCenter.bModified_PerKey_Profile = false;
                                      Panel_NV5000.UI_Loaded();
                                  }
                                  else if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.NV5)
                                  {
                                      profileFunction.LoadProfile(1);
                                      DataCenter.bModified_PerKey_Profile = false;
                                      Panel_NV5000_GPIO_White.UI_Loaded();
                                  }
                                  else if(MainData.List_PartItem[CurrentPartIndex].ItemType == "T16") // PSU
                                  {
                                      profileFunction.LoadProfile(1);
                                      DataCenter.bModified_PerKey_Profile = false;
                                      Panel_PSU.UI_Loaded();
                                  }
                                  else if(MainData.List_PartItem[CurrentPartIndex].ItemType == "T17") // MouseDock
                                  {
                                      profileFunction.LoadProfile(1);
                                      DataCenter.bModified_PerKey_Profile = false;
                                      Panel_MouseDock.UI_Loaded();
                                  }
                              }
                          }

                          // Reset whether or not the reload condition held, since it sits outside
                          // that if.
                          bButton_Cancel_Click = false;
                      }
                      ));
                }
                catch
                {
                    // An exception in the worker block is swallowed here. If it comes from the
                    // restore switch, the UI step is never queued and bButton_Cancel_Click stays
                    // true. The finally block still queues the unlock.
                    return;
                }
                finally
                {
                    // Sends the unlock command to "MainUI" through Transfer_ToUI on the UI thread.
                    // It is queued after the UI step on both the normal path and the exception
                    // path.
                    _ = Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                      {
                          DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_MysticLight_UnLockUI_ML);//UI loaded enable Command
                      }));
                }
            });
        }
    }
}
