/*
 * Handles the input side of a partial UserControl. It manages swatch selection for multi-color and
 * favorite colors, digit-only text boxes for two temperature thresholds and a cycle number, and
 * shows or hides controls according to the chipset, style and platform strings. It also checks
 * whether ambient linking is available and handles registry watcher events that reload LED data
 * and refresh the UI. Handlers share state through fields such as CurrentFavoriteColorsIndex,
 * IsTextChangeEvent, bShift, GetTextBoxFocus, bApplyClick and iUSB_Flag, and several methods post
 * their UI work through the application dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.ComponentModel;
using Microsoft.Win32;
using System.Management;

namespace UC_Dynamic
{
    public partial class MainWindow : UserControl
    {
        #region Home Page

        /// <summary>
        /// Makes the clicked multi-color swatch the single highlighted one and records its index.
        /// The sender must be a Path whose name has a numeric suffix; Convert.ToInt32 throws if
        /// that suffix is not a number.
        /// </summary>
        private void MultiColors_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Every swatch is reset to a white stroke before the clicked one is recoloured, so at
            // most one swatch in listMultiColors keeps the highlight brush.
            for (int i = 0; i < listMultiColors.Count; i++)
            {
                listMultiColors[i].Stroke = Brushes.White;
                listMultiColors[i].StrokeThickness = 2;
            }
            Path Buffer = sender as Path;
            Buffer.Stroke = TryFindResource("ML_Main_MultiColor_Label_Foreground") as SolidColorBrush;
            Buffer.StrokeThickness = 2;
            // The index is the text after the first ten characters of the control's name. For
            // example, a name whose characters from position 10 onward are "4" gives index 4.
            CurrentMultiColorsIndex = Convert.ToInt32(Buffer.Name.Substring(10));
        }

        /// <summary>
        /// Toggles a home-page favorite swatch. A white stroke means the swatch is unselected.
        /// Clicking an unselected swatch selects it, copies its stored RGB into the palette boxes
        /// and notifies ColorChangeCallBack. Clicking the selected swatch clears the selection.
        /// </summary>
        private void FavoriteColor_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Path Buffer = sender as Path;
            // This is a reference comparison against Brushes.White. Only strokes assigned that
            // exact brush count as unselected; a different brush that is also white would not
            // match.
            if(Buffer.Stroke == Brushes.White)
            {
                // The rainbow option is unchecked so that the single favorite color is what the
                // palette shows.
                ColorPalette.RainbowColor.IsChecked = false;
                for (int i = 0; i < listFavoriteColors.Count; i++)
                {
                    listFavoriteColors[i].Stroke = Brushes.White;
                    listFavoriteColors[i].StrokeThickness = 2;
                }
                Buffer.Stroke = TryFindResource("ML_Main_FavoriteColor_Brush") as SolidColorBrush;
                Buffer.StrokeThickness = 2;
                // The index is the name text after its first thirteen characters. It also selects
                // the row of Array_ColorBlock that is read below.
                CurrentFavoriteColorsIndex = Convert.ToInt32(Buffer.Name.Substring(13));
                // The flag is held true for the three programmatic writes to the R, G and B boxes
                // and is cleared before the callback runs.
                IsTextChangeEvent = true;
                // Columns 0, 1 and 2 of the favorite's Array_ColorBlock row go into the R, G and B
                // boxes in that order.
                ColorPalette.Text_ColorR.Text = Array_ColorBlock[CurrentFavoriteColorsIndex][0].ToString();
                ColorPalette.Text_ColorG.Text = Array_ColorBlock[CurrentFavoriteColorsIndex][1].ToString();
                ColorPalette.Text_ColorB.Text = Array_ColorBlock[CurrentFavoriteColorsIndex][2].ToString();
                IsTextChangeEvent = false;
                // The callback runs only after all three channels are written, so it sees the
                // complete new color rather than a mix of old and new values.
                ColorChangeCallBack();
            }
            else
            {
                // Deselecting resets the stroke and uses -1 to mean that no favorite is chosen;
                // the palette text is left as it was.
                Buffer.Stroke = Brushes.White;
                CurrentFavoriteColorsIndex = -1;
            }
        }

        /// <summary>
        /// Mirrors the home-page favorite toggle for the customize palette. It uses
        /// listFavoriteColors_Customize, reads the name suffix after 23 characters and calls
        /// CustomizeColorChangeCallBack. It writes the same CurrentFavoriteColorsIndex field as the
        /// home-page handler.
        /// </summary>
        private void Customize_FavoriteColor_MouseLeftButtonUp(Object sender, MouseButtonEventArgs e)
        {
            Path Buffer = sender as Path;
            if (Buffer.Stroke == Brushes.White)
            {
                Customize_ColorPalette.RainbowColor.IsChecked = false;
                for (int i = 0; i < listFavoriteColors_Customize.Count; i++)
                {
                    listFavoriteColors_Customize[i].Stroke = Brushes.White;
                    listFavoriteColors_Customize[i].StrokeThickness = 2;
                }
                Buffer.Stroke = TryFindResource("ML_Main_FavoriteColor_Brush") as SolidColorBrush;
                Buffer.StrokeThickness = 2;
                CurrentFavoriteColorsIndex = Convert.ToInt32(Buffer.Name.Substring(23));
                IsTextChangeEvent = true;
                Customize_ColorPalette.Text_ColorR.Text = Array_ColorBlock[CurrentFavoriteColorsIndex][0].ToString();
                Customize_ColorPalette.Text_ColorG.Text = Array_ColorBlock[CurrentFavoriteColorsIndex][1].ToString();
                Customize_ColorPalette.Text_ColorB.Text = Array_ColorBlock[CurrentFavoriteColorsIndex][2].ToString();
                IsTextChangeEvent = false;
                CustomizeColorChangeCallBack();
            }
            else
            {
                Buffer.Stroke = Brushes.White;
                CurrentFavoriteColorsIndex = -1;
            }
        }

        /// <summary>
        /// Clears the highlight on the home-page favorite swatches only and marks no favorite as
        /// selected. The customize list's strokes are not touched.
        /// </summary>
        private void CancelAllFavoriteSelection()
        {
            for (int i = 0; i < listFavoriteColors.Count; i++)
            {
                listFavoriteColors[i].Stroke = Brushes.White;
                listFavoriteColors[i].StrokeThickness = 2;
            }
            CurrentFavoriteColorsIndex = -1;
        }

        /// <summary>
        /// The multi-color index for the CPU temperature mode is taken from the radio button's name
        /// after its first nineteen characters.
        /// </summary>
        private void RadioButton_CPUTemp_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton Buffer = sender as RadioButton;
            CurrentCPUTempMultiColorsIndex = Convert.ToInt32(Buffer.Name.Substring(19));
        }

        /// <summary>
        /// Gives focus styling to exactly the clicked temperature option by clearing SetFocus on
        /// every entry first. The index comes from the name after its first three characters and
        /// goes into the same field that RadioButton_CPUTemp_Checked writes.
        /// </summary>
        private void Rdb_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            for (int i = 0; i < listCPUTempRdb.Count; i++)
            {
                listCPUTempRdb[i].SetFocus(false);
            }
            UserControl_CPUTempRdb Buffer = sender as UserControl_CPUTempRdb;
            Buffer.SetFocus(true);
            CurrentCPUTempMultiColorsIndex = Convert.ToInt32(Buffer.Name.Substring(3));
        }

        /// <summary>
        /// Draws the custom Caret element over the real caret of a text box inside
        /// canCPUTemp_MultiColors. The text box origin is translated into canvas coordinates and
        /// the caret rectangle's offset is added to it.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            // When the caret rectangle has an infinite coordinate, the update is skipped and the
            // custom caret stays where it was.
            if (!(Double.IsInfinity(Rect_Caret.X) || Double.IsInfinity(Rect_Caret.Y)))
            {
                // The caret is made visible only while a tracked text box has focus, but its
                // position is updated either way.
                if (GetTextBoxFocus)
                {
                    if(Caret.Visibility != Visibility.Visible)
                    {
                        Caret.Visibility = Visibility.Visible;
                    }
                }
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), canCPUTemp_MultiColors);
                // The caret is shortened by 8 and moved down by 4, which leaves 4 units free above
                // and below it. For example, a rectangle 24 high at Y 10 gives a caret 16 high
                // starting at Y 14.
                Caret.Height = Rect_Caret.Height - 8;
                Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }

        /// <summary>
        /// Same positioning as ChangeCaretPos, but it moves Profile_Caret relative to canProfile.
        /// It reuses the shared Rect_Caret and Point_Caret fields.
        /// </summary>
        private void ChangeProfileCaretPos(TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            if (!(Double.IsInfinity(Rect_Caret.X) || Double.IsInfinity(Rect_Caret.Y)))
            {
                if (GetTextBoxFocus)
                {
                    if(Profile_Caret.Visibility != Visibility.Visible)
                    {
                        Profile_Caret.Visibility = Visibility.Visible;
                    }
                }
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), canProfile);
                Profile_Caret.Height = Rect_Caret.Height - 8;
                Profile_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }

        /// <summary>
        /// Lets through only digits, Backspace, Delete, Left, Right and Enter, and blocks every key
        /// while Shift is held so that shifted digit keys cannot enter symbols. Pressing Enter in
        /// an empty box fills in that box's default value.
        /// </summary>
        private void TextBox_Color_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                bShift = true;
            }
            // Because && binds tighter than ||, this reads as "Shift is held, or the key is not in
            // the allowed set".
            if(bShift || (e.Key < Key.D0 || e.Key > Key.D9) && (e.Key < Key.NumPad0 || e.Key > Key.NumPad9) && e.Key != Key.Back &&
                e.Key != Key.Delete && e.Key != Key.Left && e.Key != Key.Right && e.Key != Key.Return)
            {
                e.Handled = true;
            }
            else if(e.Key == Key.Return && string.IsNullOrWhiteSpace((sender as TextBox).Text))
            {
                // A name containing "1" is tested first, so a name holding both "1" and "2" gets
                // the first box's default of 51. The second box's default is 100.
                if ((sender as TextBox).Name.IndexOf("1") > -1)
                {
                    (sender as TextBox).Text = "51";
                }
                else if ((sender as TextBox).Name.IndexOf("2") > -1)
                {
                    (sender as TextBox).Text = "100";
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// Clears the Shift flag set in the key-down handler, which lets digit keys through again.
        /// </summary>
        private void TextBox_Color_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                bShift = false;
            }
        }

        /// <summary>
        /// Enforces only the upper bounds while typing: 99 for the first threshold box and 100 for
        /// the second. Lower bounds are left to the focus-loss handler so that partial entries such
        /// as "5" can be typed on the way to "55".
        /// </summary>
        private void TextBox_Color_TextChanged(object sender, TextChangedEventArgs e)
        {
            int Buffer;
            if(int.TryParse((sender as TextBox).Text, out Buffer))
            {
                if ((sender as TextBox).Name.IndexOf("1") > -1)
                {
                    // Writing the clamped text raises TextChanged again, but the second pass finds
                    // the value in range and makes no further change.
                    if (Buffer > 99)
                    {
                        Buffer = 99;
                        (sender as TextBox).Text = "99";
                    }
                    if (string.IsNullOrWhiteSpace((sender as TextBox).Text))
                    {
                        (sender as TextBox).Text = "51";
                    }
                }
                else if((sender as TextBox).Name.IndexOf("2") > -1)
                {
                    if(Buffer > 100)
                    {
                        Buffer = 100;
                        (sender as TextBox).Text = "100";
                    }
                    if (string.IsNullOrWhiteSpace((sender as TextBox).Text))
                    {
                        (sender as TextBox).Text = "100";
                    }
                }
            }
        }

        /// <summary>
        /// When a threshold box loses focus, this keeps the pair ordered. The first box ends in the
        /// range 51 to (second − 1), and the second ends at no less than 52 and above the first.
        /// Blank text is replaced by the box's default.
        /// </summary>
        private void TextBox_Color_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            int Buffer;
            if (int.TryParse((sender as TextBox).Text, out Buffer))
            {
                if ((sender as TextBox).Name.IndexOf("1") > -1)
                {
                    if (string.IsNullOrWhiteSpace((sender as TextBox).Text))
                    {
                        (sender as TextBox).Text = "51";
                    }
                    // The lower bound is applied before the ordering check, so the check uses the
                    // adjusted value. For example, typing 40 while the second box holds 100 leaves
                    // 51.
                    if (Buffer < 51)
                    {
                        Buffer = 51;
                        (sender as TextBox).Text = "51";
                    }
                    try
                    {
                        // This compares against the other box. For example, 90 typed here while
                        // Text_CPUTemp2 holds 80 becomes 79.
                        int iBuffer = Convert.ToInt32(Text_CPUTemp2.Text);
                        if (Buffer >= iBuffer)
                        {
                            Buffer = iBuffer - 1;
                            (sender as TextBox).Text = (iBuffer - 1).ToString();
                        }
                    }
                    catch
                    {
                        // If the other box's text cannot be converted, Convert.ToInt32 throws and
                        // this box falls back to 51.
                        Buffer = 51;
                        (sender as TextBox).Text = "51";
                    }
                }
                else if ((sender as TextBox).Name.IndexOf("2") > -1)
                {
                    if (string.IsNullOrWhiteSpace((sender as TextBox).Text))
                    {
                        (sender as TextBox).Text = "100";
                    }
                    // The second box's minimum of 52 leaves room for the first box's minimum of 51
                    // below it.
                    if (Buffer < 52)
                    {
                        Buffer = 52;
                        (sender as TextBox).Text = "52";
                    }
                    try
                    {
                        // Mirror check against the first box. For example, 60 typed here while
                        // Text_CPUTemp1 holds 70 becomes 71.
                        int iBuffer = Convert.ToInt32(Text_CPUTemp1.Text);
                        if (Buffer <= iBuffer)
                        {
                            Buffer = iBuffer + 1;
                            (sender as TextBox).Text = (iBuffer + 1).ToString();
                        }
                    }
                    catch
                    {
                        // If the first box's text cannot be converted, this box falls back to 100.
                        Buffer = 100;
                        (sender as TextBox).Text = "100";
                    }
                }
            }
            else
            {
                // Text that does not parse is changed only when it is blank; other non-numeric
                // text is left as it is.
                if ((sender as TextBox).Name.IndexOf("1") > -1)
                {
                    if (string.IsNullOrWhiteSpace((sender as TextBox).Text))
                    {
                        (sender as TextBox).Text = "51";
                    }
                }
                else if ((sender as TextBox).Name.IndexOf("2") > -1)
                {
                    if (string.IsNullOrWhiteSpace((sender as TextBox).Text))
                    {
                        (sender as TextBox).Text = "100";
                    }
                }
            }
        }

        /// <summary>
        /// Sets the focus flag that ChangeCaretPos checks before showing the custom caret.
        /// </summary>
        private void Text_Message_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }

        /// <summary>
        /// Hides the custom caret and stores the finished threshold value. When the all-sync switch
        /// is on, the value goes into the iAll_ fields and the iMB_ fields are left unchanged;
        /// otherwise it goes into the iMB_ fields. Convert.ToInt32 here needs the text to already
        /// be numeric.
        /// </summary>
        private void Text_Message_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Caret.Visibility = Visibility.Hidden;
            if ((sender as TextBox).Name.IndexOf("1") > -1)
            {
                if(bAllSyncSwitchChecked)
                {
                    iAll_CPUTemp1 = Convert.ToInt32((sender as TextBox).Text);
                    return;
                }
                iMB_CPUTemp1 = Convert.ToInt32((sender as TextBox).Text);
            }
            else if ((sender as TextBox).Name.IndexOf("2") > -1)
            {
                if (bAllSyncSwitchChecked)
                {
                    iAll_CPUTemp2 = Convert.ToInt32((sender as TextBox).Text);
                    return;
                }
                iMB_CPUTemp2 = Convert.ToInt32((sender as TextBox).Text);
            }
        }

        /// <summary>
        /// Repositions the custom caret on every selection change so that it follows caret moves
        /// made with the mouse or arrow keys.
        /// </summary>
        private void Text_Message_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }

        #endregion

        #region Basic Part

        /// <summary>
        /// For the first part's chipset NUC126_B926, shows the device combo box only for the
        /// NoAnimation and Breathing styles. It is hidden when the platform MKT string contains
        /// "P100X". Other chipsets leave the combo box's visibility unchanged.
        /// </summary>
        public void CheckSupportB926MultiColors()
        {
            EnumChipest Chipest = MainData.List_PartItem[0].Chipest[0];
            if (Chipest == EnumChipest.NUC126_B926)
            {
                if (DataCenter.PlatformInfo.MKT.IndexOf("P100X") > -1)
                {
                    ComboBox_Device_B926.Visibility = Visibility.Hidden;
                }
                else
                {
                    EnumStyle style = MainData.List_PartItem[0].Style[CurrentStyleIndex];
                    if (style == EnumStyle.NoAnimation || style == EnumStyle.Breathing)
                    {
                        ComboBox_Device_B926.Visibility = Visibility.Visible;
                        // Items are cleared first so that repeated calls rebuild the list instead
                        // of appending to it.
                        ComboBox_Device_B926.Items.Clear();
                        ComboBox_Device_B926.Items.Add("SELECT ALL");
                        // "SELECT ALL" is followed by numbered entries: 1 to 3 when MainDevice
                        // contains "Trident A 10", otherwise 1 to 4. Index 0 is then selected,
                        // which is "SELECT ALL".
                        if (MainData.List_PartItem[0].MainDevice.IndexOf("Trident A 10") > -1)
                        {
                            for (int i = 0; i < 3; i++)
                            {
                                ComboBox_Device_B926.Items.Add((i + 1).ToString());
                            }
                        }
                        else
                        {
                            for (int i = 0; i < 4; i++)
                            {
                                ComboBox_Device_B926.Items.Add((i + 1).ToString());
                            }
                        }
                        ComboBox_Device_B926.SelectedIndex = 0;
                    }
                    else
                    {
                        ComboBox_Device_B926.Visibility = Visibility.Hidden;
                    }
                }
            }
        }

        #endregion

        #region Setting-Animations Page

        /// <summary>
        /// For three chipsets, decides whether the cycle-number control is shown and fills its
        /// value from the registry. The JargbV2 Gen1 layout, when visible, uses the JargbV2_
        /// controls and returns early. Any other layout uses canCycleNumber and tbxCycleNumber.
        /// Other chipsets collapse only canCycleNumber.
        /// </summary>
        public void CheckSupportCycleNumber()
        {
            EnumChipest Chipest = MainData.List_PartItem[CurrentPartIndex].Chipest[0];
            switch (Chipest)
            {
                case EnumChipest.NUC126_7B10:
                case EnumChipest.NUC126_Z490:
                case EnumChipest.NUC126_7D26:
                    // The JargbV2 path is taken only when both the settings page and its Gen1 grid
                    // are visible; otherwise control falls through to the generic controls below.
                    if (JargbV2_SettingPage_Basic.Visibility.Equals(Visibility.Visible))
                    {
                        if (JargbV2_Basic_Gen1_Grid.Visibility.Equals(Visibility.Visible))
                        {
                            // Only the listed styles show a cycle number; every other style
                            // collapses the control.
                            switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                            {
                                case EnumStyle.RainbowFlashing:
                                case EnumStyle.RainbowDoubleflashing:
                                case EnumStyle.Stack:
                                case EnumStyle.Rainbow:
                                case EnumStyle.Meteor:
                                case EnumStyle.ColorRing:
                                case EnumStyle.Planetary:
                                case EnumStyle.DoubleMeteor:
                                case EnumStyle.JCORSAIR_Clock:
                                case EnumStyle.JCORSAIR_ColorWave:
                                case EnumStyle.JCORSAIR_RainbowWave:
                                case EnumStyle.JCORSAIR_Visor:
                                    JargbV2_canCycleNumber.Visibility = Visibility.Visible;
                                    break;
                                default:
                                    JargbV2_canCycleNumber.Visibility = Visibility.Collapsed;
                                    break;
                            }
                            EnumDeviceName uiName = MainData.List_PartItem[CurrentPartIndex].DeviceName[0];
                            // Only MB_JRAINBOW parts read a stored value on this path; any other
                            // device collapses the control even when the style would show it.
                            if (uiName == EnumDeviceName.MB_JRAINBOW)
                            {
                                if (JargbV2_canCycleNumber.Visibility == Visibility.Visible)
                                {
                                    string strBuffer = "";
                                    // The registry key is chosen from ShowName: a name containing
                                    // "1" uses the first key, then "2" uses the second, and
                                    // anything else uses the third.
                                    if (MainData.List_PartItem[CurrentPartIndex].ShowName.IndexOf("1") > -1)
                                    {
                                        strBuffer = MainData.GetRegKey("LED", "JRAINBOW1_CycleNumber");
                                        // An empty registry string is treated as "not stored", and
                                        // the default of 100 is shown instead.
                                        if (strBuffer != "")
                                        {
                                            JargbV2_tbxCycleNumber.Text = strBuffer;
                                        }
                                        else
                                        {
                                            JargbV2_tbxCycleNumber.Text = "100";
                                        }
                                    }
                                    else if (MainData.List_PartItem[CurrentPartIndex].ShowName.IndexOf("2") > -1)
                                    {
                                        strBuffer = MainData.GetRegKey("LED", "JRAINBOW2_CycleNumber");
                                        if (strBuffer != "")
                                        {
                                            JargbV2_tbxCycleNumber.Text = strBuffer;
                                        }
                                        else
                                        {
                                            JargbV2_tbxCycleNumber.Text = "100";
                                        }
                                    }
                                    else
                                    {
                                        strBuffer = MainData.GetRegKey("LED", "JRAINBOW3_CycleNumber");
                                        if (strBuffer != "")
                                        {
                                            JargbV2_tbxCycleNumber.Text = strBuffer;
                                        }
                                        else
                                        {
                                            JargbV2_tbxCycleNumber.Text = "100";
                                        }
                                    }
                                }
                                else
                                {
                                    JargbV2_tbxCycleNumber.Text = "100";
                                }
                            }
                            else
                            {
                                JargbV2_canCycleNumber.Visibility = Visibility.Collapsed;
                            }
                            // Returning here keeps the generic canCycleNumber path below from
                            // running for the same call.
                            return;
                        }
                    }

                    switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                    {
                        case EnumStyle.RainbowFlashing:
                        case EnumStyle.RainbowDoubleflashing:
                        case EnumStyle.Stack:
                        case EnumStyle.Rainbow:
                        case EnumStyle.Meteor:
                        case EnumStyle.ColorRing:
                        case EnumStyle.Planetary:
                        case EnumStyle.DoubleMeteor:
                        case EnumStyle.JCORSAIR_Clock:
                        case EnumStyle.JCORSAIR_ColorWave:
                        case EnumStyle.JCORSAIR_RainbowWave:
                        case EnumStyle.JCORSAIR_Visor:
                            canCycleNumber.Visibility = Visibility.Visible;
                            break;
                        default:
                            canCycleNumber.Visibility = Visibility.Collapsed;
                            break;
                    }
                    // The default differs by device: 100 for MB_JRAINBOW parts and 10 for
                    // MB_JCORSAIR_STRIP parts. The default is written even while the control is
                    // collapsed.
                    EnumDeviceName uiDeviceName = MainData.List_PartItem[CurrentPartIndex].DeviceName[0];
                    switch(uiDeviceName)
                    {
                        case EnumDeviceName.MB_JRAINBOW:
                            if(canCycleNumber.Visibility == Visibility.Visible)
                            {
                                string strBuffer = "";
                                if (MainData.List_PartItem[CurrentPartIndex].ShowName.IndexOf("1") > -1)
                                {
                                    strBuffer = MainData.GetRegKey("LED", "JRAINBOW1_CycleNumber");
                                    if (strBuffer != "")
                                    {
                                        tbxCycleNumber.Text = strBuffer;
                                    }
                                    else
                                    {
                                        tbxCycleNumber.Text = "100";
                                    }
                                }
                                else if (MainData.List_PartItem[CurrentPartIndex].ShowName.IndexOf("2") > -1)
                                {
                                    strBuffer = MainData.GetRegKey("LED", "JRAINBOW2_CycleNumber");
                                    if (strBuffer != "")
                                    {
                                        tbxCycleNumber.Text = strBuffer;
                                    }
                                    else
                                    {
                                        tbxCycleNumber.Text = "100";
                                    }
                                }
                                else
                                {
                                    strBuffer = MainData.GetRegKey("LED", "JRAINBOW3_CycleNumber");
                                    if (strBuffer != "")
                                    {
                                        tbxCycleNumber.Text = strBuffer;
                                    }
                                    else
                                    {
                                        tbxCycleNumber.Text = "100";
                                    }
                                }
                            }
                            else
                            {
                                tbxCycleNumber.Text = "100";
                            }
                            break;
                        case EnumDeviceName.MB_JCORSAIR_STRIP:
                            if(canCycleNumber.Visibility == Visibility.Visible)
                            {
                                string strBuffer = "";
                                // This device type uses a single registry key regardless of
                                // ShowName.
                                strBuffer = MainData.GetRegKey("LED", "JCORSAIR_CycleNumber");
                                if (strBuffer != "")
                                {
                                    tbxCycleNumber.Text = strBuffer;
                                }
                                else
                                {
                                    tbxCycleNumber.Text = "10";
                                }
                            }
                            else
                            {
                                tbxCycleNumber.Text = "10";
                            }
                            break;
                        default:
                            // Any other device collapses the control, even for a style from the
                            // list above.
                            canCycleNumber.Visibility = Visibility.Collapsed;
                            break;
                    }
                    break;
                default:
                    canCycleNumber.Visibility = Visibility.Collapsed;
                    break;
            }
        }
        /// <summary>
        /// Digit-only filter for the cycle number. Unlike the threshold boxes, it does not track
        /// Shift and does not accept Enter.
        /// </summary>
        private void tbxCycleNumber_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key < Key.D0 || e.Key > Key.D9) && (e.Key < Key.NumPad0 || e.Key > Key.NumPad9) && e.Key != Key.Back &&
                e.Key != Key.Delete && e.Key != Key.Left && e.Key != Key.Right)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Clamps the cycle number to the range 1 to 200 while typing. For example, "250" becomes
        /// "200" and "0" becomes "1". Because of this, a leading 0 is replaced at once.
        /// </summary>
        private void tbxCycleNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            int Buffer;
            if (int.TryParse((sender as TextBox).Text, out Buffer))
            {
                if (Buffer > 200)
                {
                    Buffer = 200;
                    (sender as TextBox).Text = "200";
                }
                if (Buffer < 1)
                {
                    Buffer = 1;
                    (sender as TextBox).Text = "1";
                }
            }
        }

        /// <summary>
        /// A blank cycle number becomes "1" when focus leaves. Non-blank text is kept as typed.
        /// </summary>
        private void tbxCycleNumber_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace((sender as TextBox).Text))
            {
                (sender as TextBox).Text = "1";
            }
        }

        #endregion

        #region Setting-Ambilight Page

        /// <summary>
        /// Queued on the dispatcher. Availability starts from MainData.CheckAmbientLinkList and is
        /// then confirmed by a local HTTP version request with a 500 argument; a response without
        /// "version" counts as unavailable. AmbientLight is only ever unchecked here, never
        /// checked.
        /// </summary>
        public void CheckSupportAmbientLink()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                bool Buffer = false;
                Buffer = MainData.CheckAmbientLinkList();
                if(Buffer)
                {
                    string hueresponse = WebClient.WebRequestGet("http://localhost:1462/sdk/version", 500);
                    if (hueresponse.IndexOf("version") < 0)
                    {
                        Buffer = false;
                    }
                }
                if(!Buffer)
                {
                    AmbientLight.IsChecked = false;
                }
            }));
        }

        /// <summary>
        /// Runs in one of two modes. Action 1 returns 1 or 2 depending on which label resource
        /// appears in DataCenter.str_device, or returns the passed type if neither appears. Action
        /// 2 rewrites the middle field of the ';'-separated device string to the label for the
        /// type, updates DisplayName and sends the result to "MainUI".
        /// </summary>
        public int CheckDisplayName(int type = 0, int action = 1)
        {
            if(action == 1)
            {
                if (DataCenter.str_device.IndexOf(TryFindResource("StringLabelMysticLight") as string) > -1)
                {
                    type = 1;
                }
                else if (DataCenter.str_device.IndexOf(TryFindResource("StringLabelAmbientLink") as string) > -1)
                {
                    type = 2;
                }
            }
            else if(action == 2)
            {
                // The string is expected to have at least three ';' fields, since fields 0 and 2
                // are reused. For example, "A;X;B" with type 2 becomes "A;" + ambient label +
                // ";B".
                string[] devicebuffer = DataCenter.str_device.Split(';');
                switch (type)
                {
                    case 1:
                        DataCenter.DisplayName = new string[]
                        {
                            TryFindResource("StringLabelMysticLight") as string
                        };
                        DataCenter.str_device = devicebuffer[0] + ";" +
                            TryFindResource("StringLabelMysticLight") + ";" +
                            devicebuffer[2];
                        break;
                    case 2:
                        DataCenter.DisplayName = new string[]
                        {
                            TryFindResource("StringLabelAmbientLink") as string
                        };
                        DataCenter.str_device = devicebuffer[0] + ";" +
                            TryFindResource("StringLabelAmbientLink") + ";" +
                            devicebuffer[2];
                        break;
                }
                // The message is this fixed 8-byte header followed by the UTF-8 bytes of the
                // device string. A type other than 1 or 2 still sends the unchanged string.
                byte[] array_transfer = new byte[] { 0x03, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x01 };
                byte[] devicebwbuffer = Encoding.UTF8.GetBytes(DataCenter.str_device);
                // Resizing keeps the header bytes and appends room for the payload. For example, a
                // 10-byte string gives an 18-byte message with the text starting at offset 8.
                Array.Resize<byte>(ref array_transfer, 8 + devicebwbuffer.Length);
                Array.Copy(devicebwbuffer, 0, array_transfer, 8, devicebwbuffer.Length);
                DataCenter.Transfer_ToUI("MainUI", array_transfer);
            }
            return type;
        }

        #endregion

        #region Private Detail-Hotkey/RegWatcher/ModifyButtonArray

        /// <summary>
        /// Returns true when the platform MKT string contains any of the three listed tokens.
        /// </summary>
        public bool CheckIsI600()
        {
            bool Buffer = false;
            if(DataCenter.PlatformInfo.MKT.IndexOf("Z690") > -1 || DataCenter.PlatformInfo.MKT.IndexOf("B660") > -1 || DataCenter.PlatformInfo.MKT.IndexOf("H610") > -1)
            {
                Buffer = true;
            }
            return Buffer;
        }
        /// <summary>
        /// Returns true when the platform MKT string contains either of the two listed tokens.
        /// </summary>
        public bool CheckIsI700()
        {
            bool Buffer = false;
            if (DataCenter.PlatformInfo.MKT.IndexOf("Z790") > -1 || DataCenter.PlatformInfo.MKT.IndexOf("B760") > -1)
            {
                Buffer = true;
            }
            return Buffer;
        }

        /// <summary>
        /// Handles a change to the LED registry data. The order of checks matters. An empty
        /// SettingData is ignored. While bApplyClick is set, events are swallowed until ML_UI_Apply
        /// reads "False", which clears the flag. In mouse-hotkey mode, only events where bHotkey is
        /// "True" go on.
        /// </summary>
        internal void RegEvent_LEDWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            if(bMouseHotkey_Device)
            {
                // In mouse-hotkey mode the calling thread waits 20 ms before the registry is read.
                Thread.Sleep(20);
            }
            if(MainData.GetRegKey("LED", "SettingData") == "")
            {
                return;
            }
            else
            {
                if(bApplyClick)
                {
                    if(MainData.GetRegKey("LED", "ML_UI_Apply") == "False")
                    {
                        bApplyClick = false;
                    }
                    return;
                }
                else
                {
                    if(bMouseHotkey_Device)
                    {
                        if(MainData.GetRegKey("LED", "bHotkey") == "True")
                        {
                            // Resetting bHotkey to "False" means each hotkey write is handled
                            // once; later events return until it is set again.
                            MainData.SetRegKey("LED", "bHotkey", "False", RegistryValueKind.String);
                        }
                        else
                        {
                            return;
                        }
                    }
                    // Data is reloaded and the device profile is saved before any UI refresh, so
                    // the refresh works from the new data.
                    MainData.LoadData();
                    SaveProfile_Device();
                    // A nonzero iUSB_Flag skips one refresh and is reset to 0, so only that single
                    // event goes without a refresh.
                    if(iUSB_Flag == 0)
                    {
                        Hotkey_UICheckReFlash();
                    }
                    else
                    {
                        iUSB_Flag = 0;
                    }
                }
            }
        }
        /// <summary>
        /// Shows the ambient device button when either the Ambi_HueInfos or the Ambi_NanoleafInfos
        /// registry value holds something other than an empty string or "{}". The visibility change
        /// is posted to the dispatcher.
        /// </summary>
        internal void RegEvent_HueInfoWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            if((MainData.GetRegKey("LED", "Ambi_HueInfos") != "" && MainData.GetRegKey("LED", "Ambi_HueInfos") != "{}") ||
                (MainData.GetRegKey("LED", "Ambi_NanoleafInfos") != "" && MainData.GetRegKey("LED", "Ambi_NanoleafInfos") != "{}"))
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Style_Button_ABLdevice.Visibility = Visibility.Visible;
                }));
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Style_Button_ABLdevice.Visibility = Visibility.Collapsed;
                }));
            }
        }
        /// <summary>
        /// Runs the same test as the other info watcher, so a change to either value produces the
        /// same button state.
        /// </summary>
        internal void RegEvent_NanoInfoWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            if (( MainData.GetRegKey("LED", "Ambi_HueInfos") != "" && MainData.GetRegKey("LED", "Ambi_HueInfos") != "{}") ||
                ( MainData.GetRegKey("LED", "Ambi_NanoleafInfos") != "" && MainData.GetRegKey("LED", "Ambi_NanoleafInfos") != "{}"))
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Style_Button_ABLdevice.Visibility = Visibility.Visible;
                }));
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Style_Button_ABLdevice.Visibility = Visibility.Collapsed;
                }));
            }
        }

        /// <summary>
        /// Runs only when CurrentPartTag contains one of the listed codes. It re-applies the
        /// current part's settings through the UI by turning animation on and replaying a click on
        /// the matching stack button. Nothing happens while AllSync is checked.
        /// </summary>
        private void Hotkey_UICheckReFlash()
        {
            if (CurrentPartTag.IndexOf("0D20") > -1 || CurrentPartTag.IndexOf("0D50") > -1 || CurrentPartTag.IndexOf("0D11") > -1 ||
                CurrentPartTag.IndexOf("0D30") > -1 || CurrentPartTag.IndexOf("0D31") > -1 || CurrentPartTag.IndexOf("0D3B") > -1 ||
                CurrentPartTag.IndexOf("0D41") > -1 || CurrentPartTag.IndexOf("0D51") > -1 || CurrentPartTag.IndexOf("0D5B") > -1 ||
                CurrentPartTag.IndexOf("0D60") > -1 || CurrentPartTag.IndexOf("0D70") > -1 || CurrentPartTag.IndexOf("0D7A") > -1 ||
                CurrentPartTag.IndexOf("0D7B") > -1 || CurrentPartTag.IndexOf("0D7C") > -1)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (AllSync.IsChecked == false)
                    {
                        SetAnimationOn();
                        for (int i = 0; i < StackButtonArray.Length; i++)
                        {
                            if (StackButtonArray[i] != null)
                            {
                                // The matching button is the one whose tag equals CurrentPartTag
                                // exactly. Its tag fields are separated by '|' and at least three
                                // are used.
                                if (StackButtonArray[i].stack_button.Tag.ToString() == CurrentPartTag)
                                {
                                    string[] tagbuffer = StackButtonArray[i].stack_button.Tag.ToString().Split('|');
                                    // Field 1 must appear in the SSimulationData registry value,
                                    // and field 2 must parse to an index below the number of part
                                    // items, before the click is replayed.
                                    if (MainData.GetRegKey("LED", "SSimulationData").IndexOf(tagbuffer[1]) >= 0 && Convert.ToInt32(tagbuffer[2]) < MainData.List_PartItem.Count)
                                    {
                                        StackButtonArray[i].SyncCheck.IsChecked = false;
                                        // bHotkey is set before the simulated click, which is
                                        // passed null event args, so the click handler can tell
                                        // this path apart from a user click.
                                        bHotkey = true;
                                        stack_button_Click(StackButtonArray[i].stack_button, null);
                                    }
                                }
                            }
                        }
                    }
                }));
            }
        }
        /// <summary>
        /// Registers a new device part. The lists are changed and the part item is appended
        /// synchronously. The button is created later on the UI thread, and only for the five
        /// recognised device ids; other ids add the part but no button.
        /// </summary>
        private void CorsairDeviceAdd(int UIndex, string main_device)
        {
            ChangeAllLists();
            MainData.List_PartItem.Add(MainData.GetPartItemByID(UIndex));
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                string strbuffer = "";
                switch (main_device)
                {
                    case "VID_1B1C&PID_1BKB":
                        strbuffer = "Style_Button_KeyBoard";
                        break;
                    case "VID_1B1C&PID_1BMS":
                        strbuffer = "Style_Button_Mouse";
                        break;
                    case "VID_1B1C&PID_1BHS":
                        strbuffer = "Style_Button_Earphone";
                        break;
                    case "VID_1B1C&PID_1BST":
                        strbuffer = "Style_Button_EarphoneStand";
                        break;
                    case "VID_1B1C&PID_1BMM":
                        strbuffer = "Style_Button_Mousemat";
                        break;
                    default:
                        break;
                }

                if(strbuffer != "")
                {
                    // The button tag is the device id, the index of the appended part and "1". For
                    // example, with 5 items after the add, the middle field is "4". IconCount is
                    // increased before ChangeZone so the zone count includes the new button.
                    ModifyButtonArray(0, main_device + "|" + (MainData.List_PartItem.Count - 1).ToString() + "|1", strbuffer);
                    IconCount++;
                    ChangeZone(IconCount, StackButtonArray);
                }
            }));
        }
        #endregion
    }
}
