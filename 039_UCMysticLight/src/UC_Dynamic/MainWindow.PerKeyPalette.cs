/*
 * Handles the per-key lighting pop-ups: the colour palette, the recent-colour strip, the
 * colour-enable toggle, the effect-centre picker and the Cancel button. Closing the palette writes
 * the picked RGB into the profile data of the device named in CurrentPartTag, using either
 * Class_PerKey profile data or the Class_4Zone zone list and per-style arrays. It then pushes the
 * effect through Panel_PerKey or Panel_4Zone and moves the colour to the front of a 15-slot recent
 * list stored in the registry. The centre picker is a press, move and release sequence that shares
 * bPerKey_SelectCenter and Image_Center_X/Y, and it stores the centre as percentages. Cancel
 * reverts the device on a worker task, restores the UI on the dispatcher and then posts an unlock
 * command.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Threading.Tasks;
using System.Threading;


namespace UC_Dynamic
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        #region interface event


        //PerKey
        private void Grid_PopWindow_ColorPalette_PerKey_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A mouse-up anywhere on the pop-up grid outside the basic colour board counts as
            // confirming the palette, so the pop-up closes and the current palette colour is
            // applied; mouse-ups inside the board are left alone so the user can keep picking.
            if (!Border_PerKey_Basic_ColorBoard.IsMouseOver)
            {
                this.Grid_PopWindow_ColorPalette_PerKey.Visibility = System.Windows.Visibility.Collapsed;

                // GetCurrentRGB is read as a three-byte array in R, G, B order; the same three
                // bytes feed both the device data and the recent-colour list below.
                byte R = this.ColorPalette_PerKey.GetCurrentRGB[0];
                byte G = this.ColorPalette_PerKey.GetCurrentRGB[1];
                byte B = this.ColorPalette_PerKey.GetCurrentRGB[2];

                // CurrentPartTag is split on '|' and its second field is the device identifier
                // string; a device string that matches neither case applies nothing but still
                // reaches the recent-colour update.
                switch (CurrentPartTag.Split('|')[1])
                {
                    case "VID_1462&PID_1565":

                        #region MBAddress 1565
                        #region Customize
                        // FindIndex returns the first part with this device string, and that index
                        // also addresses DeviceData, so the two lists must stay in the same order.
                        // A missing device gives -1 and the indexing below would throw.
                        int partindex1565 = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_1462&PID_1565");
                        // Profiles are numbered from 1 in CurrentProfileIndex, hence the -1 when
                        // indexing ProfileData; the same offset is used on every profile lookup in
                        // this file.
                        int styleindex1565 = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[partindex1565].StyleSelectIndex;
                        EnumStyle style1565 = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[partindex1565].StyleData[styleindex1565].Style;

                        // Customize styles keep one colour per colour ball inside the selected
                        // custom sub-style, while other styles keep a flat Color array on the
                        // style itself, so each case reads its checked ball from a different
                        // panel.
                        if (style1565 == EnumStyle.Customize)
                        {
                            PerKey_Customized_Item pkitem1565 = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[partindex1565].StyleData[styleindex1565].PerKey_Cust_Item;
                            int cuStyleIndex1565 = pkitem1565.Cust_StyleSelectedIndex;

                            // Only the first checked ball is used because of the break; it is
                            // repainted, restyled and unchecked, so the next palette open starts
                            // with no ball selected.
                            foreach (CheckBox o in WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                            {
                                if (o.IsChecked == true)
                                {
                                    // Uid holds a 1-based ball number, so Uid "1" maps to
                                    // ColorBall_RGB[0].
                                    int checkindex = Convert.ToInt32(o.Uid) - 1;
                                    // Alpha is 255 when the colour-enable toggle is on and 38 when
                                    // it is off, so a disabled ball shows a faint version of its
                                    // colour; for example red becomes ARGB(38,255,0,0).
                                    o.Background = new SolidColorBrush(Color.FromArgb((byte)((bool)ToggleButton_PerKey_ColorEnable.IsChecked ? 255 : 38), R, G, B));
                                    o.Style = this.TryFindResource((bool)ToggleButton_PerKey_ColorEnable.IsChecked ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    o.IsChecked = false;
                                    Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[partindex1565].StyleData[styleindex1565].PerKey_Cust_Item.List_StyleItem[cuStyleIndex1565].ColorBall_RGB[checkindex].ColorR = R;
                                    Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[partindex1565].StyleData[styleindex1565].PerKey_Cust_Item.List_StyleItem[cuStyleIndex1565].ColorBall_RGB[checkindex].ColorG = G;
                                    Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[partindex1565].StyleData[styleindex1565].PerKey_Cust_Item.List_StyleItem[cuStyleIndex1565].ColorBall_RGB[checkindex].ColorB = B;
                                    // The toggle state is saved next to the colour so each ball
                                    // remembers whether it is enabled, matching the bright or dim
                                    // look set above.
                                    Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[partindex1565].StyleData[styleindex1565].PerKey_Cust_Item.List_StyleItem[cuStyleIndex1565].ColorBall_RGB[checkindex].ToggleButton = (bool)ToggleButton_PerKey_ColorEnable.IsChecked;
                                    break;
                                }
                            }


                            // The panel is resynced and the effect re-sent at most once, and only
                            // if at least one key is selected; with no key selected the colour is
                            // stored but nothing is pushed to the device.
                            for (int i = 0; i < pkitem1565.List_PerKey_KeySetting.Count; i++)
                            {
                                if (pkitem1565.List_PerKey_KeySetting[i].isKeySelected == true)
                                {
                                    PerKey_UI_Lock();
                                    Panel_PerKey.SyncSettingtoUI();
                                    Panel_PerKey.PerKey_SetEffect();
                                    break;
                                }
                            }

                        }
                        else
                        {
                            // Non-custom styles take the first checked ball of the basic colour
                            // panel and write it to the style's Color array, with Uid again
                            // 1-based.
                            foreach (CheckBox obj in WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                if (obj.IsChecked == true)
                                {
                                    int checkindex = Convert.ToInt32(obj.Uid) - 1;

                                    Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[partindex1565].StyleData[styleindex1565].Color[checkindex].ColorR = R;
                                    Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[partindex1565].StyleData[styleindex1565].Color[checkindex].ColorG = G;
                                    Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[partindex1565].StyleData[styleindex1565].Color[checkindex].ColorB = B;

                                    obj.IsChecked = false;
                                    break;
                                }
                            }

                            // Unlike the Customize path, this one always locks the UI and re-sends
                            // the effect, whether or not any key is selected.
                            PerKey_UI_Lock();
                            Panel_PerKey.PerKey_SetEffect();
                        }
                        #endregion
                        #endregion
                        break;

                    case "VID_1462&PID_1601":
                        #region 4Zone
                        #region Advanced
                        // The 4-zone panel reads its ball number from Tag rather than Uid, and
                        // chooses between basic and custom storage from the Customize radio button
                        // instead of from the profile data.
                        if (Panel_4Zone.RadioButton_PerKey_Basic_Customize.IsChecked == false)
                        {
                            foreach (CheckBox obj in WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                if (obj.IsChecked == true)
                                {
                                    int checkindex = Convert.ToInt32(obj.Tag) - 1;

                                    // The colour lands in the array of the checked basic style
                                    // radio button, found by its Name; a checked button with any
                                    // other name stores nothing, though the ball is still
                                    // unchecked.
                                    foreach (var obj_RadioButton in Panel_4Zone.wrapPanel_PerKey_Basic.Children.OfType<RadioButton>())
                                    {
                                        if (obj_RadioButton.IsChecked == true)
                                        {
                                            switch (obj_RadioButton.Name)
                                            {
                                                case "RadioButton_PerKey_Basic_Steady":
                                                    // A new three-byte array is made for each write, so
                                                    // a slot never shares its array with another slot or
                                                    // with the recent-colour list.
                                                    Array_PerKey_CheckBox_ColorSetting_Color_Steady[checkindex] = new byte[3] { R, G, B };
                                                    break;
                                                case "RadioButton_PerKey_Basic_Breath":
                                                    Array_PerKey_CheckBox_ColorSetting_Color_Breath[checkindex] = new byte[3] { R, G, B };
                                                    break;
                                                case "RadioButton_PerKey_Basic_ColorCycle":
                                                    Array_PerKey_CheckBox_ColorSetting_Color_ColorCycle[checkindex] = new byte[3] { R, G, B };
                                                    break;
                                                case "RadioButton_PerKey_Basic_Wave":
                                                    Array_PerKey_CheckBox_ColorSetting_Color_Wave[checkindex] = new byte[3] { R, G, B };
                                                    break;
                                            }
                                            break;
                                        }
                                    }
                                    obj.IsChecked = false;

                                    break;
                                }
                            }
                        }
                        else
                        {
                            #region Customize
                            foreach (CheckBox obj in WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                            {
                                if (obj.IsChecked == true)
                                {
                                    int checkindex = Convert.ToInt32(obj.Tag) - 1;
                                    obj.Background = new SolidColorBrush(Color.FromArgb((byte)((bool)ToggleButton_PerKey_ColorEnable.IsChecked ? 255 : 38), R, G, B));
                                    obj.Style = this.TryFindResource((bool)ToggleButton_PerKey_ColorEnable.IsChecked ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    obj.IsChecked = false;
                                    
                                    // Only the first zone marked IsSelected in the current profile
                                    // gets the colour.
                                    for (int i = 0; i < Class_4Zone.List_Profile_4Zone[CurrentProfileIndex - 1].Count; i++)
                                    {
                                        if (Class_4Zone.List_Profile_4Zone[CurrentProfileIndex - 1][i].IsSelected == true)
                                        {
                                            Class_4Zone.ZoneItem z_item = Class_4Zone.List_Profile_4Zone[CurrentProfileIndex - 1][i];

                                            int styleselectedIndex = z_item.StyleSelectedIndex;
                                            // A zone whose StyleSelectedIndex is 0 has nothing
                                            // written, although the ball above has already been
                                            // repainted.
                                            if (styleselectedIndex == 0)
                                                break;

                                            Class_4Zone.List_Profile_4Zone[CurrentProfileIndex - 1][i].List_StyleItem[z_item.StyleSelectedIndex].ColorBall_RGB[checkindex].R = R;
                                            Class_4Zone.List_Profile_4Zone[CurrentProfileIndex - 1][i].List_StyleItem[z_item.StyleSelectedIndex].ColorBall_RGB[checkindex].G = G;
                                            Class_4Zone.List_Profile_4Zone[CurrentProfileIndex - 1][i].List_StyleItem[z_item.StyleSelectedIndex].ColorBall_RGB[checkindex].B = B;
                                            Class_4Zone.List_Profile_4Zone[CurrentProfileIndex - 1][i].List_StyleItem[z_item.StyleSelectedIndex].ColorBall_RGB[checkindex].ToggleButton = (bool)ToggleButton_PerKey_ColorEnable.IsChecked;
                                            break;
                                        }
                                    }

                                    break;
                                }
                            }

                            // The panel is resynced from data only in the Customize path; both
                            // paths then re-send the effect and lock the UI.
                            Panel_4Zone.SyncSettingtoUI();
                            #endregion
                        }
                        Panel_4Zone.PerKey_SetEffect();
                        PerKey_UI_Lock();

                        break;
                        #endregion
                        #endregion
                }

                #region RecentColorSetting
                // The recent list is most-recent-first. If the colour is already present it moves
                // to slot 0; otherwise every entry shifts down one and the last slot drops off.
                // For example, with [A,B,C] picking B gives [B,A,C], and picking D gives
                // [D,A,B,C].
                byte[] tagsetting = new byte[3] { R, G, B };
                string recentcolors = "";



                // The scan runs from the end towards slot 0, skipping empty slots, and stops at
                // the first match. The full shift only happens on reaching a filled slot 0 without
                // a match.
                for (int i = Array_PerKey_ColorBlock.Length - 1; i >= 0; i--)
                {
                    if (Array_PerKey_ColorBlock[i] != null)
                    {
                        if (Array_PerKey_ColorBlock[i][0].Equals(tagsetting[0]) && Array_PerKey_ColorBlock[i][1].Equals(tagsetting[1]) && Array_PerKey_ColorBlock[i][2].Equals(tagsetting[2]))
                        {
                            if (i == 0)
                                break;

                            // Shifting slots i-1..0 down by one overwrites the matched entry at i,
                            // which frees slot 0 for the colour that is written after the loop.
                            for (int k = i; k > 0; k--)
                            {
                                Array_PerKey_ColorBlock[k] = Array_PerKey_ColorBlock[k - 1];
                            }
                            break;
                        }
                        else
                        {
                            if (i == 0)
                            {
                                // The full shift runs from the last slot backwards so each entry
                                // is copied before it is overwritten; the old last entry is
                                // discarded.
                                for (int j = Array_PerKey_ColorBlock.Length - 1; j > 0; j--)
                                {
                                    Array_PerKey_ColorBlock[j] = Array_PerKey_ColorBlock[j - 1];
                                }
                            }
                        }
                    }
                }
                // Slot 0 is always filled here, so the string built below is never empty and
                // removing its trailing separator is always valid.
                this.Array_PerKey_ColorBlock[0] = tagsetting;


                for (int i = 0; i < Array_PerKey_ColorBlock.Length; i++)
                {
                    if (Array_PerKey_ColorBlock[i] != null)
                    {
                        // Each filled slot becomes "R,G,B|"; for example [255,0,0] and [0,128,255]
                        // give "255,0,0|0,128,255|", and the final "|" is cut off before saving.
                        // PerKey_Recent_Color_Init parses this same format.
                        string str1 = string.Join(",", Array_PerKey_ColorBlock[i]) + "|";
                        recentcolors += str1;
                    }
                }
                recentcolors = recentcolors.Substring(0, recentcolors.Length - 1);
                MainData.SetRegKey("LED", "PreKey_Recent_Colors", recentcolors, Microsoft.Win32.RegistryValueKind.String);
                #endregion


                // Blocks the UI thread for 10 ms after the update.
                Thread.Sleep(10);
            }
        }

        private void RadioButton_PerKey_RecentColor_Checked(object sender, RoutedEventArgs e)
        {
            // The ball's own background brush is the source of the colour; the RGB bytes are
            // written into the palette's text fields, which drive the palette's current colour.
            SolidColorBrush sourceColor = (sender as RadioButton).Background as SolidColorBrush;
            if (sourceColor != null)
            {
                Color c = sourceColor.Color;
                ColorPalette_PerKey.Text_ColorR.Text = c.R.ToString();
                ColorPalette_PerKey.Text_ColorG.Text = c.G.ToString();
                ColorPalette_PerKey.Text_ColorB.Text = c.B.ToString();
            }


            // Pure white balls get a separate style; any other colour uses the normal
            // recent-colour ball style.
            if (sourceColor.Color != Color.FromRgb(255, 255, 255))
            {
                (sender as RadioButton).Style = this.TryFindResource("Style_RadioButton_PerKey_RecentColor_ColorBall") as Style;
            }

            else
            {
                (sender as RadioButton).Style = this.TryFindResource("Style_RadioButton_PerKey_RecentColor_ColorBall_White") as Style;
            }

        } 

        private void ToggleButton_PerKey_ColorEnable_Checked(object sender, RoutedEventArgs e)
        {
            // The off overlay is hidden while colours are enabled and shown again by the unchecked
            // handler, so the two handlers must stay paired.
            Canvas_ToggleButtonOff.Visibility = Visibility.Collapsed;
        }

        private void ToggleButton_PerKey_ColorEnable_UnChecked(object sender, RoutedEventArgs e)
        {
            Canvas_ToggleButtonOff.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Rebuilds the recent-colour strip from the registry string written by the palette
        /// handler. Each radio button takes the entry at the same position; buttons beyond the
        /// stored entries are disabled and their slots cleared.
        /// </summary>
        private void PerKey_Recent_Color_Init()
        {
            // The array is always recreated with 15 slots, which caps the recent list; the palette
            // handler relies on this length for its shifting.
            Array_PerKey_ColorBlock = new byte[15][]; 
            String Record_Color = MainData.GetRegKey("LED", "PreKey_Recent_Colors");
            if (!string.IsNullOrEmpty(Record_Color))
            {
                string[] strarray2 = Record_Color.Split('|');
                int cnt = 0;

                foreach (var obj in WrapPanel_PerKey_RecentColor.Children.OfType<RadioButton>())
                {
                    if (cnt < strarray2.Length)
                    {
                        // A malformed entry, such as too few parts or a number above 255, is
                        // skipped by the empty catch, leaving that slot null and the button as it
                        // was.
                        try //防呆
                        {
                            string[] rgbarray = strarray2[cnt].Split(',');
                            Array_PerKey_ColorBlock[cnt] = new byte[] { Convert.ToByte(rgbarray[0]), Convert.ToByte(rgbarray[1]), Convert.ToByte(rgbarray[2]) };
                            obj.Background = new SolidColorBrush(Color.FromRgb(Array_PerKey_ColorBlock[cnt][0], Array_PerKey_ColorBlock[cnt][1], Array_PerKey_ColorBlock[cnt][2]));
                            obj.IsEnabled = true;
                        }
                        catch
                        { }
                    }
                    else
                    {
                        try //防呆
                        {
                            Array_PerKey_ColorBlock[cnt] = null;
                            obj.IsEnabled = false;
                        }
                        catch
                        { }
                    }
                    cnt++;
                }
            }
            else
            {
                // With no stored value every recent-colour button is disabled and the array stays
                // all null.
                foreach (var obj in WrapPanel_PerKey_RecentColor.Children.OfType<RadioButton>())
                {
                    obj.IsEnabled = false;
                    
                }
            }
        }

        /// <summary>
        /// Starts a centre drag and centres the marker on the pointer, clamped to the border. With
        /// border width 200 and marker width 20, pointer X 5 gives 0, X 100 gives 90, and X 195
        /// gives 200-20-5 = 175. The 5-pixel gap keeps the marker off the right and bottom edges.
        /// </summary>
        private void PerKey_Image_Center_LeftMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.bPerKey_SelectCenter = true;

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
                Image_Center_X = (e.GetPosition(Border_PerKey_SelectCenter).X - Image_Center.Width / 2);
            }


            // The vertical position uses the same clamping with Height in place of Width.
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
                Image_Center_Y = (e.GetPosition(Border_PerKey_SelectCenter).Y - Image_Center.Height / 2);
            }
            
      
            // The marker is positioned only through its left and top margin, so its layout must be
            // anchored top-left for these offsets to line up.
            Image_Center.Margin = new Thickness(Image_Center_X, Image_Center_Y, 0, 0);
        }

        /// <summary>
        /// Ends a drag and stores the centre as a percentage of the border taken from the pointer
        /// position, not from the marker margin. For example, X 50 on a 200-wide border gives 25,
        /// and anything at or past an edge snaps to 0 or 100. It does nothing unless a drag was
        /// started.
        /// </summary>
        private void PerKey_Image_Center_LeftMousUp(object sender, MouseButtonEventArgs e)
        {
            if (bPerKey_SelectCenter == true)
            {
                // The flag is cleared first so a later MouseLeave on the same drag does not store
                // the centre a second time.
                this.bPerKey_SelectCenter = false;

                // This looks up the first part that shares the current part's device string, which
                // is the index DeviceData is addressed by.
                int deviceindex_pre = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainData.List_PartItem[CurrentPartIndex].MainDevice);
                int styleindex_pre = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[deviceindex_pre].StyleSelectIndex;
                int cuStyleIndex_pre = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[deviceindex_pre].StyleData[styleindex_pre].PerKey_Cust_Item.Cust_StyleSelectedIndex;



                if (e.GetPosition(Border_PerKey_SelectCenter).X <= 0)
                {
                    Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[deviceindex_pre].StyleData[styleindex_pre].PerKey_Cust_Item.List_StyleItem[cuStyleIndex_pre].Center_X = 0;
                }
                else if (e.GetPosition(Border_PerKey_SelectCenter).X >= Border_PerKey_SelectCenter.Width)
                {
                    Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[deviceindex_pre].StyleData[styleindex_pre].PerKey_Cust_Item.List_StyleItem[cuStyleIndex_pre].Center_X = 100;
                }
                else
                {
                    Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[deviceindex_pre].StyleData[styleindex_pre].PerKey_Cust_Item.List_StyleItem[cuStyleIndex_pre].Center_X = e.GetPosition(Border_PerKey_SelectCenter).X / Border_PerKey_SelectCenter.Width * 100;
                }



                if (e.GetPosition(Border_PerKey_SelectCenter).Y <= 0)
                {
                    Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[deviceindex_pre].StyleData[styleindex_pre].PerKey_Cust_Item.List_StyleItem[cuStyleIndex_pre].Center_Y = 0;
                }
                else if (e.GetPosition(Border_PerKey_SelectCenter).Y >= Border_PerKey_SelectCenter.Height)
                {
                    Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[deviceindex_pre].StyleData[styleindex_pre].PerKey_Cust_Item.List_StyleItem[cuStyleIndex_pre].Center_Y = 100;
                }
                else
                {
                    Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[deviceindex_pre].StyleData[styleindex_pre].PerKey_Cust_Item.List_StyleItem[cuStyleIndex_pre].Center_Y = e.GetPosition(Border_PerKey_SelectCenter).Y / Border_PerKey_SelectCenter.Height * 100;
                }


                #region Refresh Top Image
                // As in the palette handler, the effect is re-sent only when at least one key is
                // selected.
                PerKey_Customized_Item checkitem = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[deviceindex_pre].StyleData[styleindex_pre].PerKey_Cust_Item;

                for (int i = 0; i < checkitem.List_PerKey_KeySetting.Count; i++)
                {
                    if (checkitem.List_PerKey_KeySetting[i].isKeySelected == true)
                    {
                        PerKey_UI_Lock();
                        Panel_PerKey.SyncSettingtoUI();
                        Panel_PerKey.PerKey_SetEffect();
                        break;
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// While a drag is active, the marker follows the pointer with the same clamping as the
        /// press handler; nothing is stored until release.
        /// </summary>
        private void PerKey_Image_Center_MouseMove(object sender, MouseEventArgs e)
        {
            if (bPerKey_SelectCenter == true)
            {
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
                    Image_Center_X = (e.GetPosition(Border_PerKey_SelectCenter).X - Image_Center.Width / 2);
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
                    Image_Center_Y = (e.GetPosition(Border_PerKey_SelectCenter).Y - Image_Center.Height / 2);
                }
                
   
                Image_Center.Margin = new Thickness(Image_Center_X, Image_Center_Y, 0, 0);
            }
        }

        /// <summary>
        /// Leaving the picker finishes any active drag through the release handler with a
        /// synthesised left-button event, so the pointer's outside position snaps to 0 or 100.
        /// Without an active drag the call does nothing.
        /// </summary>
        private void PerKey_Image_Center_MouseLeave(object sender, MouseEventArgs e)
        {
            MouseButtonEventArgs args = new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, MouseButton.Left);
            PerKey_Image_Center_LeftMousUp(Border_PerKey_LayoutRoot_SelectCenter, args);
        }
        
       
        
        /// <summary>
        /// A click on the pop-up backdrop outside the picker closes it and unchecks the Center
        /// radio button, so the button and the pop-up visibility stay in step.
        /// </summary>
        private void Border_PopWindow_PerKey_SelectCenter_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Border_PerKey_LayoutRoot_SelectCenter.IsMouseOver == false)
            {
                this.RadioButton_PerKey_Advanced_Center.IsChecked = false;
                Border_PopWindow_PerKey_SelectCenter.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Apply and Cancel are disabled and the modified flag is cleared before the worker starts,
        /// so a second click cannot start another cancel while one is running.
        /// </summary>
        private void PerKey_Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
           
            this.Button_Apply.IsEnabled = false;
            this.PerKey_Button_Cancel.IsEnabled = false;
            DataCenter.bModified_PerKey = false;

            Task.Factory.StartNew(() =>
            {
                #region Cancel
                try
                {
                    // The device-specific revert runs off the UI thread; the two GM51 variants
                    // revert only when bGM51W_Customize is set.
                    switch (MainData.List_PartItem[CurrentPartIndex].MainDevice)
                    {
                        case "VID_1462&PID_1565":
                            Multimedia.Device_PerKey.PerKey_Cancel_KeyEffect();
                            break;
                        case "VID_1462&PID_1601":
                            Multimedia.Device_4Zone.KeyEffect_Cancel();
                            break;
                        case "VID_0DB0&PID_0D51":
                            if (bGM51W_Customize == true)
                            {
                                Multimedia.Device_GM51.ReSetCustomize();
                            }
                            break;
                        case "VID_0DB0&PID_0D5B":
                            Thread.Sleep(100);
                            if (bGM51W_Customize == true)
                            {
                                Multimedia.Device_GM51W.ReSetCustomize();
                                // The 0D5B case also reloads profile 1 after resetting its
                                // customisation.
                                profileFunction.LoadProfile(1);
                            }
                            break;
                    }

                    // UI work is marshalled back to the dispatcher because it touches controls;
                    // any exception from the device calls skips this step but still reaches the
                    // finally block.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Restoration runs only when none of the exit, other-feature, sync, toggle
                        // or profile flags is set, or when the close flag is set; otherwise
                        // another part of the program is taking over and its own flow decides the
                        // UI.
                        if ((DataCenter.bModified_PerKey_Exit == false && DataCenter.bModified_PerKey_OtherFeature == false && DataCenter.bModified_PerKey_AllSync == false && DataCenter.bModified_PerKey_Tbtn == false && DataCenter.bModified_PerKey_Profile == false)
                            || DataCenter.bModified_PerKey_Close == true) //非主動離開PerKey(由外往內建與自已無關)
                        {
                            Class_INI cfg = new Class_INI(@"ProfileInfo.cfg");
                            // ProfileInfo.cfg stores the per-key profile index, and "-1" is the
                            // default for a missing value. A stored index that differs from the
                            // current one selects that profile's radio button, while indices
                            // outside 1 to 3 are ignored.
                            if (MainData.main_window.CurrentProfileIndex.ToString() != cfg.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") && cfg.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") != "-1")
                            {
                                switch (Convert.ToInt32(cfg.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1")))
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
                            else //回來MainWindow原本夾層UI
                            {
                                // When the profile is unchanged, the device's own panel reloads
                                // its UI from data.
                                switch (MainData.List_PartItem[CurrentPartIndex].MainDevice)
                                {
                                    #region PerKey
                                    case "VID_1462&PID_1565":
                                        Panel_PerKey.PerKey_UI_Loaded();
                                        break;
                                    #endregion
                                    case "VID_1462&PID_1601":
                                        Panel_4Zone.UI_Loaded();
                                        break;
                                    case "VID_0DB0&PID_0D51":
                                    case "VID_0DB0&PID_0D5B":
                                        LoadProfile_Device();
                                        this.bGM51W_Customize = false;
                                        bool _isexistfile = true;

                                        // The GM51 devices reload their profile and clear the
                                        // customise flag, and if Profile_<n>.cfg is missing, the
                                        // stack button whose Tag equals CurrentPartTag is clicked
                                        // again to rebuild the page.
                                        if (!File.Exists(MainData.DirPath + "Profile_" + CurrentProfileIndex.ToString() + ".cfg"))
                                        {
                                            _isexistfile = false;
                                        }

                                        if (_isexistfile.Equals(false))
                                        {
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
                                        }
                                        break;
                                }
                            }
                        }
                    }));
                }
                catch
                {

                }
                finally
                {
                    // The finally block always posts the unlock command, even after an exception,
                    // and it is queued after the restore action.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_MysticLight_UnLockUI_ML);
                    }));
                }
                #endregion
            });


            
        }
        #endregion
    }
}
