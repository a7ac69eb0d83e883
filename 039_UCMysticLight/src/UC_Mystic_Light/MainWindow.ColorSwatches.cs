/*
 * Handles mouse and keyboard events for the window's color swatches and temperature threshold
 * boxes. Clicking a swatch Path resets the outlines of its siblings to a shared resource brush,
 * highlights the clicked one, and turns the numeric tail of the element's name into a selection
 * index. Favorite swatches also write their stored RGB values into the palette text boxes. For
 * some device ID strings they push the color to the device before a change callback runs. The CPU
 * temperature handlers set CurrentCPUTempMultiColorsIndex the same way from control names, the
 * caret methods move drawn caret shapes over focused text boxes, and the key and text handlers
 * limit input to digits and cap each threshold, sharing the bShift flag between key down and key
 * up.
 */
namespace UC_Mystic_Light
{
    using Microsoft.Win32;
    using System;
    using System.IO;
    using System.IO.Compression;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;
    using System.Windows.Resources;
    using System.Windows.Shapes;
    using CommonAPI;
    using System.Drawing.Imaging;
    using System.Security.Cryptography;
    using Path = System.Windows.Shapes.Path;

    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        #region MultiColor

        /// <summary>
        /// Selects one multi-color slot. Every outline in listMultiColors is reset to the normal
        /// stroke first, so among those paths only the sender keeps the highlight brush.
        /// </summary>
        private void MultiColors_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            for (int index = 0; index < listMultiColors.Count; index++)
            {
                listMultiColors[index].Stroke = this.TryFindResource("ML_Main_MultiColor_Stroke") as SolidColorBrush;
                listMultiColors[index].StrokeThickness = 2;
            }

            Path path = sender as Path;
            path.Stroke = this.TryFindResource("ML_Main_MultiColor_Label_Foreground") as SolidColorBrush;
            path.StrokeThickness = 2;
            // The slot index is whatever follows the first 10 characters of the Path's name, so a
            // name with a 10-character prefix followed by 3 selects slot 3. A tail that is not a
            // number makes Convert.ToInt32 throw.
            CurrentMultiColorsIndex = Convert.ToInt32(path.Name.Substring(10));

            // IsTextChangeEvent is true only for the three writes below and false again right
            // after them, so a TextChanged handler that reads the flag can tell these programmatic
            // writes from typing.
            IsTextChangeEvent = true;

            // Each Array_MultiColorValue entry is read as R, G, B at positions 0, 1 and 2 and
            // shown in the palette boxes as decimal text.
            ColorPalette.Text_ColorR.Text = Array_MultiColorValue[CurrentMultiColorsIndex][0].ToString();
            ColorPalette.Text_ColorG.Text = Array_MultiColorValue[CurrentMultiColorsIndex][1].ToString();
            ColorPalette.Text_ColorB.Text = Array_MultiColorValue[CurrentMultiColorsIndex][2].ToString();

            IsTextChangeEvent = false;
        }

        //[JARGB_V2_START]
        private void JargbV2_MultiColors_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Same selection as MultiColors_MouseLeftButtonUp, but the slot number starts after 18
            // characters of the name, and the palette text boxes are left as they are.
            for (int index = 0; index < listMultiColors.Count; index++)
            {
                listMultiColors[index].Stroke = this.TryFindResource("ML_Main_MultiColor_Stroke") as SolidColorBrush;
                listMultiColors[index].StrokeThickness = 2;
            }

            Path path = sender as Path;
            path.Stroke = this.TryFindResource("ML_Main_MultiColor_Label_Foreground") as SolidColorBrush;
            path.StrokeThickness = 2;
            CurrentMultiColorsIndex = Convert.ToInt32(path.Name.Substring(18));
        }
        //[JARGB_V2_END]

        private void FavoriteColor_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Works as a toggle. The sender counts as unselected when its Stroke is the same brush
            // instance that the normal-stroke resource returns, because == on brushes compares
            // references. Selecting clears rainbow mode and the other favorites, loads the stored
            // color into the palette, may push it to a device, and calls ColorChangeCallBack.
            // Clicking a selected swatch only restores its stroke and sets the index to -1.
            Path path = sender as Path;
            
            /* 點選 Favourite Color */
            if (path.Stroke == (this.TryFindResource("ML_Main_MultiColor_Stroke") as SolidColorBrush)) //沒被選取 
            {
                ColorPalette.RainbowColor.IsChecked = false;
                for (int index = 0; index < listFavoriteColors.Count; index++)
                {
                    listFavoriteColors[index].Stroke = this.TryFindResource("ML_Main_MultiColor_Stroke") as SolidColorBrush;
                    listFavoriteColors[index].StrokeThickness = 2;
                }
                path.Stroke = this.TryFindResource("ML_Main_FavoriteColor_Brush") as SolidColorBrush;
                path.StrokeThickness = 2;
                // The favorite slot is the name's tail after 13 characters. This index is also
                // written by the customize palette handler, so the two palettes share it.
                CurrentFavoriteColorsIndex = Convert.ToInt32(path.Name.Substring(13));

                IsTextChangeEvent = true;
                // Array_ColorBlock rows hold R, G, B at 0, 1, 2. The writes are bracketed by
                // IsTextChangeEvent as in the multi-color handler.
                ColorPalette.Text_ColorR.Text = Array_ColorBlock[CurrentFavoriteColorsIndex][0].ToString();
                ColorPalette.Text_ColorG.Text = Array_ColorBlock[CurrentFavoriteColorsIndex][1].ToString();
                ColorPalette.Text_ColorB.Text = Array_ColorBlock[CurrentFavoriteColorsIndex][2].ToString();
                IsTextChangeEvent= false;

                #region [Internal Mode_佈局中Device的Style若有調整 , SDK_Mode須同步更新各Device端的Style]

                // The hardware write runs only when a part is selected and AllSync is explicitly
                // false. A null IsChecked also skips it.
                if (CurrentPartIndex > -1)
                {
                    if (AllSync.IsChecked == false)
                    {
                        // The device is chosen by exact match of the selected part's MainDevice ID
                        // string. An ID that matches no branch gets no direct write here.
                        if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D51") //internal modedifying
                        {
                            // The UI lock is taken before any device call, and it is taken even
                            // when the style lookup below skips the write.
                            PerKey_UI_Lock();

                            // SwitchItemToStyle maps the current style index to a device style
                            // byte, and a result of 7 skips both writes. Otherwise the RGB values
                            // are sent first and SetIntoStyle follows, so the style is applied
                            // after the new color is in place.
                            byte Temp_FixedMode = Multimedia.Device_GM51.SwitchItemToStyle((byte)CurrentStyleIndex);
                            if (Temp_FixedMode != 7)
                            {
                                Multimedia.Device_GM51.SetColor(Array_ColorBlock[CurrentFavoriteColorsIndex][0],
                                                                           Array_ColorBlock[CurrentFavoriteColorsIndex][1],
                                                                           Array_ColorBlock[CurrentFavoriteColorsIndex][2]);
                                Multimedia.Device_GM51.SetIntoStyle(Temp_FixedMode);
                            }
                        }
                        else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D5B") //internal modedifying
                        {
                            PerKey_UI_Lock();

                            // Same lock, style lookup and color-then-style order as the branch
                            // above, using the object for this device ID.
                            byte Temp_FixedMode = Multimedia.Device_GM51W.SwitchItemToStyle((byte)CurrentStyleIndex);
                            if (Temp_FixedMode != 7)
                            {
                                Multimedia.Device_GM51W.SetColor(Array_ColorBlock[CurrentFavoriteColorsIndex][0],
                                                                           Array_ColorBlock[CurrentFavoriteColorsIndex][1],
                                                                           Array_ColorBlock[CurrentFavoriteColorsIndex][2]);
                                Multimedia.Device_GM51W.SetIntoStyle(Temp_FixedMode);
                            }
                        }
                        else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice == "VID_0DB0&PID_87CF") //internal modedifying
                        {
                            PerKey_UI_Lock();

                            // Same lock, lookup and write order again for this device ID, using
                            // the same favorite RGB values.
                            byte Temp_FixedMode = Multimedia.Device_VERSA300Elite.SwitchItemToStyle((byte)CurrentStyleIndex);
                            if (Temp_FixedMode != 7)
                            {
                                Multimedia.Device_VERSA300Elite.SetColor(Array_ColorBlock[CurrentFavoriteColorsIndex][0],
                                                                           Array_ColorBlock[CurrentFavoriteColorsIndex][1],
                                                                           Array_ColorBlock[CurrentFavoriteColorsIndex][2]);
                                Multimedia.Device_VERSA300Elite.SetIntoStyle(Temp_FixedMode);
                            }
                        }
                        else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice == "VID_0DB0&PID_BB4B") //internal modedifying
                        {
                            PerKey_UI_Lock();

                            // Last matching device ID. The same lock, lookup and color-then-style
                            // sequence applies.
                            byte Temp_FixedMode = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SwitchItemToStyle((byte)CurrentStyleIndex);
                            if (Temp_FixedMode != 7)
                            {
                                Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SetColor(Array_ColorBlock[CurrentFavoriteColorsIndex][0]
                                                                                    , Array_ColorBlock[CurrentFavoriteColorsIndex][1]
                                                                                    , Array_ColorBlock[CurrentFavoriteColorsIndex][2]);
                                Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SetIntoStyle(Temp_FixedMode);
                            }
                        }
                    }
                }
                #endregion

                // The callback runs after the palette text and any device write on every
                // selection, whether or not a device branch matched.
                ColorChangeCallBack();
            }
            else
            {
                // Deselecting leaves StrokeThickness unchanged and does not call
                // ColorChangeCallBack.
                path.Stroke = this.TryFindResource("ML_Main_MultiColor_Stroke") as SolidColorBrush;
                CurrentFavoriteColorsIndex = -1;
            }
        }

        /// <summary>
        /// Mirrors FavoriteColor_MouseLeftButtonUp for Customize_ColorPalette and
        /// listFavoriteColors_Customize, reading the slot after 23 name characters. It stores into
        /// the same CurrentFavoriteColorsIndex and reads the same Array_ColorBlock. It makes no
        /// device calls and ends with CustomizeColorChangeCallBack.
        /// </summary>
        private void Customize_FavoriteColor_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Path path = sender as Path;
            if (path.Stroke == (this.TryFindResource("ML_Main_MultiColor_Stroke") as SolidColorBrush)) //沒被選取
            {
                Customize_ColorPalette.RainbowColor.IsChecked = false;
                for (int index = 0; index < listFavoriteColors_Customize.Count; index++)
                {
                    listFavoriteColors_Customize[index].Stroke = this.TryFindResource("ML_Main_MultiColor_Stroke") as SolidColorBrush;
                    listFavoriteColors_Customize[index].StrokeThickness = 2;
                }
                path.Stroke = this.TryFindResource("ML_Main_FavoriteColor_Brush") as SolidColorBrush;
                path.StrokeThickness = 2;
                CurrentFavoriteColorsIndex = Convert.ToInt32(path.Name.Substring(23));

                IsTextChangeEvent = true;
                Customize_ColorPalette.Text_ColorR.Text = Array_ColorBlock[CurrentFavoriteColorsIndex][0].ToString();
                Customize_ColorPalette.Text_ColorG.Text = Array_ColorBlock[CurrentFavoriteColorsIndex][1].ToString();
                Customize_ColorPalette.Text_ColorB.Text = Array_ColorBlock[CurrentFavoriteColorsIndex][2].ToString();
                IsTextChangeEvent = false;

                CustomizeColorChangeCallBack();
            }
            else
            {
                path.Stroke = this.TryFindResource("ML_Main_MultiColor_Stroke") as SolidColorBrush;
                CurrentFavoriteColorsIndex = -1;
            }
        }

        private void SingleColors_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Uses single selection by remembering the last chosen Path in previousSelectedPath
            // instead of scanning a list. The old one gets a new white brush, and its thickness of
            // 3 is left as is.
            Path path = sender as Path;

            if (previousSelectedPath != null)
            {
                // 取消上次選中UC的Border邊框
                previousSelectedPath.Stroke = new SolidColorBrush(Colors.White);
            }

            // Clicking the same Path twice turns it white and then highlights it again, so it
            // stays selected.
            path.Stroke = this.TryFindResource("ML_Main_FavoriteColor_Brush") as SolidColorBrush;
            path.StrokeThickness = 3;
            previousSelectedPath = path;
        }

        /// <summary>
        /// Clears every highlight in listFavoriteColors and stores -1, the same value the deselect
        /// branches store. The customize list is not touched.
        /// </summary>
        private void CancelAllFavoriteSelection()
        {
            for (int index = 0; index < listFavoriteColors.Count; index++)
            {
                listFavoriteColors[index].Stroke = this.TryFindResource("ML_Main_MultiColor_Stroke") as SolidColorBrush;
                listFavoriteColors[index].StrokeThickness = 2;
            }
            CurrentFavoriteColorsIndex = -1;
        }

        #endregion


        #region CPU Temperature

        /// <summary>
        /// The slot number is the radio button's name after 19 characters.
        /// </summary>
        private void RadioButton_CPUTemp_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton rdb = sender as RadioButton;
            CurrentCPUTempMultiColorsIndex = Convert.ToInt32(rdb.Name.Substring(19));
        }

        private void Rdb_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Focus is cleared on every entry of listCPUTempRdb before it is set on the sender, so
            // only one shows focus. The slot comes from the name after 3 characters.
            for (int index = 0; index < listCPUTempRdb.Count; index++) { listCPUTempRdb[index].SetFocus(false); }
            UserControl_CPUTempRdb rdb = sender as UserControl_CPUTempRdb;
            rdb.SetFocus(true);
            CurrentCPUTempMultiColorsIndex = Convert.ToInt32(rdb.Name.Substring(3));
        }

        private void Rdb_NewButtonClick(object sender, MouseButtonEventArgs e)
        {
            Path path = sender as Path;
            int result = 0;
            // Tries the name's tail after 13 characters, then after 19 if the first parse fails.
            // TryParse leaves result at 0 on failure, so a name that fits neither form selects
            // slot 0. A name shorter than 19 characters whose 13-character tail is not a number
            // makes Substring throw.
            if (!int.TryParse(path.Name.Substring(13), out result)) { int.TryParse(path.Name.Substring(19), out result); }
            CurrentCPUTempMultiColorsIndex = result;

            // Forwards to the color-setting checkbox handler with the same sender and null event
            // args, only after the index has been stored.
            CheckBox_ColorSetting_Color_Checked(sender, null);
        }
        #endregion

        #region 

        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            // GetRectFromCharacterIndex gives the caret rectangle in the text box's own
            // coordinates. An infinite X or Y, as in Rect.Empty, means there is no usable
            // rectangle, and no caret moves.
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            if (!double.IsInfinity(Rect_Caret.X) && !double.IsInfinity(Rect_Caret.Y))
            {
                // Only the first matching branch runs: the per-key grid, then the MB800 grid, then
                // the three visibility combinations of the JargbV2 and standard canvases. When
                // neither canvas is visible, nothing is placed.
                if (Grid_CPUTemp != null && Grid_CPUTemp.Visibility == Visibility.Visible)
                {
                    // Carets are shown only while GetTextBoxFocus is true, and they are never
                    // hidden here.
                    if (GetTextBoxFocus && Caret_PerKey_CPUTemp.Visibility != Visibility.Visible) { Caret_PerKey_CPUTemp.Visibility = Visibility.Visible; }

                    // The box's origin translated into canvas coordinates, plus the character
                    // rectangle, gives the caret's top-left corner. Height is trimmed by 8 and the
                    // top moved down 4. For example, a rectangle 24 high at Y 10 in a box at
                    // canvas Y 100 gives a caret 16 high with a top margin of 114.
                    Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), canCPUTemp_PerKey_MultiColors);
                    Caret_PerKey_CPUTemp.Height = Rect_Caret.Height - 8;
                    Caret_PerKey_CPUTemp.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
                }
                else if (Grid_MB800_CPUTemp != null && Grid_MB800_CPUTemp.Visibility == Visibility.Visible)
                {
                    if (GetTextBoxFocus && Caret_MB800_CPUTemp.Visibility != Visibility.Visible) { Caret_MB800_CPUTemp.Visibility = Visibility.Visible; }

                    Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), canCPUTemp_MB800_MultiColors);
                    Caret_MB800_CPUTemp.Height = Rect_Caret.Height - 8;
                    Caret_MB800_CPUTemp.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
                }
                else if (JargbV2_canCPUTemp_MultiColors.Visibility.Equals(Visibility.Visible) && canCPUTemp_MultiColors.Visibility != Visibility.Visible)
                {
                    if (GetTextBoxFocus && JargbV2_Caret.Visibility != Visibility.Visible) { JargbV2_Caret.Visibility = Visibility.Visible; }

                    Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), JargbV2_canCPUTemp_MultiColors);
                    JargbV2_Caret.Height = Rect_Caret.Height - 8;
                    JargbV2_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
                }
                else if (JargbV2_canCPUTemp_MultiColors.Visibility != Visibility.Visible && canCPUTemp_MultiColors.Visibility.Equals(Visibility.Visible))
                {
                    if (GetTextBoxFocus && Caret.Visibility != Visibility.Visible) { Caret.Visibility = Visibility.Visible; }

                    Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), canCPUTemp_MultiColors);
                    Caret.Height = Rect_Caret.Height - 8;
                    Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
                }
                else if (JargbV2_canCPUTemp_MultiColors.Visibility.Equals(Visibility.Visible) && canCPUTemp_MultiColors.Visibility.Equals(Visibility.Visible))
                {
                    // When both canvases are visible, the same text box drives both carets, each
                    // translated into its own canvas.
                    if (GetTextBoxFocus && Caret.Visibility != Visibility.Visible) { Caret.Visibility = Visibility.Visible; }

                    Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), canCPUTemp_MultiColors);
                    Caret.Height = Rect_Caret.Height - 8;
                    Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);

                    if (GetTextBoxFocus && JargbV2_Caret.Visibility != Visibility.Visible) { JargbV2_Caret.Visibility = Visibility.Visible; }

                    Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), JargbV2_canCPUTemp_MultiColors);
                    JargbV2_Caret.Height = Rect_Caret.Height - 8;
                    JargbV2_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
                }
            }
        }

        /// <summary>
        /// Same caret placement over canProfile. The caret is shown only while GetTextBoxFocus
        /// holds and Text_ProfileEdit is visible, but its position is updated whenever the
        /// rectangle is finite.
        /// </summary>
        private void ChangeProfileCaretPos(TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            if (!double.IsInfinity(Rect_Caret.X) && !double.IsInfinity(Rect_Caret.Y))
            {
                if (GetTextBoxFocus
                && Profile_Caret.Visibility != Visibility.Visible
                && Text_ProfileEdit.Visibility == Visibility.Visible)
                {
                    Profile_Caret.Visibility = Visibility.Visible;
                }

                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), canProfile);
                Profile_Caret.Height = Rect_Caret.Height - 8;
                Profile_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }

        private void TextBox_Color_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // bShift is set here and cleared in TextBox_Color_PreviewKeyUp, so while Shift is held
            // the digit row cannot produce its shifted symbols.
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift) { bShift = true; }

            // Since && binds tighter than ||, this reads as bShift || (not a digit and not an
            // editing key). While Shift is down every key is swallowed, Backspace and arrows
            // included. Otherwise only top-row, numpad and IME-processed digits, plus Back,
            // Delete, Left, Right and Return, get through.
            if (bShift
            || !((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) || (e.Key == Key.ImeProcessed && e.ImeProcessedKey >= Key.D0 && e.ImeProcessedKey <= Key.D9) || (e.Key == Key.ImeProcessed && e.ImeProcessedKey >= Key.NumPad0 && e.ImeProcessedKey <= Key.NumPad9))
            && e.Key != Key.Back && e.Key != Key.Delete && e.Key != Key.Left && e.Key != Key.Right && e.Key != Key.Return)
            {
                e.Handled = true;
                return;
            }

            // Return on a blank box fills in a default and is marked handled, while Return on a
            // non-blank box is left unhandled. TempUnit 1 selects one set of defaults and any
            // other value the other set. For example, TempUnit 1 with a name containing p1 gives
            // 124.
            if (e.Key == Key.Return)
            {
                if (Grid_CPUTemp != null && Grid_CPUTemp.Visibility == Visibility.Visible)
                {
                    if (string.IsNullOrWhiteSpace((sender as TextBox).Text))
                    {
                        if (MainData.TempUnit == 1)
                        {
                            // On the per-key grid the slot is chosen by p0, then p1, then p2 in
                            // the name.
                            if ((sender as TextBox).Name.IndexOf("p0") > -1) { (sender as TextBox).Text = "34"; }
                            else if ((sender as TextBox).Name.IndexOf("p1") > -1) { (sender as TextBox).Text = "124"; }
                            else if ((sender as TextBox).Name.IndexOf("p2") > -1) { (sender as TextBox).Text = "212"; }
                        }
                        else
                        {
                            if ((sender as TextBox).Name.IndexOf("p0") > -1) { (sender as TextBox).Text = "1"; }
                            else if ((sender as TextBox).Name.IndexOf("p1") > -1) { (sender as TextBox).Text = "51"; }
                            else if ((sender as TextBox).Name.IndexOf("p2") > -1) { (sender as TextBox).Text = "100"; }
                        }
                        // A blank box whose name matches no slot still has the key handled and
                        // keeps its blank text.
                        e.Handled = true;
                        return;
                    }
                }
                else
                {
                    if (string.IsNullOrWhiteSpace((sender as TextBox).Text))
                    {
                        if (MainData.TempUnit == 1)
                        {
                            // Outside the per-key grid the name is tested for 1 before 2, so a
                            // name containing both digits gets the first slot's default.
                            if ((sender as TextBox).Name.IndexOf("1") > -1) { (sender as TextBox).Text = "124"; }
                            else if ((sender as TextBox).Name.IndexOf("2") > -1) { (sender as TextBox).Text = "212"; }
                        }
                        else
                        {
                            if ((sender as TextBox).Name.IndexOf("1") > -1) { (sender as TextBox).Text = "51"; }
                            else if ((sender as TextBox).Name.IndexOf("2") > -1) { (sender as TextBox).Text = "100"; }
                        }
                        e.Handled = true;
                        return;
                    }
                }
            }
        }

        private void TextBox_Color_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Releasing either Shift key ends the key block applied in
            // TextBox_Color_PreviewKeyDown.
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift) { bShift = false; }
        }

        private void TextBox_Color_TextChanged(object sender, TextChangedEventArgs e)
        {
            int result = 0;
            string tableName = (sender as TextBox).Name;
            // Only text that parses as an int is checked, so an empty or partial box is left alone
            // until it holds a number.
            if (int.TryParse((sender as TextBox).Text, out result))
            {
                // Boxes on the visible per-key grid, or with Text_MB800_CPUTemp in their name, use
                // slots p0, p1 and p2. All other boxes use names containing 1 or 2.
                if ((Grid_CPUTemp != null && Grid_CPUTemp.Visibility == Visibility.Visible) || (tableName != null && tableName.Contains("Text_MB800_CPUTemp")))
                {
                    // With TempUnit 1 the caps are 210, 211 and 212 for p0, p1 and p2. Only an
                    // upper bound is applied here; no lower bound and no ordering between slots is
                    // checked.
                    if (MainData.TempUnit == 1)
                    {
                        if ((sender as TextBox).Name.IndexOf("p0") > -1)
                        {
                            // Writing Text inside TextChanged raises the event again. The second
                            // pass sees the cap itself, which is not greater than the cap, so the
                            // rewrite happens once.
                            if (result > 210) { result = 210; (sender as TextBox).Text = "210"; }

                            if (string.IsNullOrWhiteSpace((sender as TextBox).Text))
                            {
                                (sender as TextBox).Text = "34";
                                return;
                            }
                        }
                        else if ((sender as TextBox).Name.IndexOf("p1") > -1)
                        {
                            if (result > 211) { result = 211; (sender as TextBox).Text = "211"; }

                            if (string.IsNullOrWhiteSpace((sender as TextBox).Text))
                            {
                                (sender as TextBox).Text = "51";
                                return;
                            }
                        }
                        else if ((sender as TextBox).Name.IndexOf("p2") > -1)
                        {
                            if (result > 212) { result = 212; (sender as TextBox).Text = "212"; }

                            if (string.IsNullOrWhiteSpace((sender as TextBox).Text))
                            {
                                (sender as TextBox).Text = "212";
                                return;
                            }
                        }
                    }
                    else
                    {
                        // With any other TempUnit the caps are 98, 99 and 100, each one below the
                        // next slot's cap.
                        if ((sender as TextBox).Name.IndexOf("p0") > -1)
                        {
                            if (result > 98) { result = 98; (sender as TextBox).Text = "98"; }

                            if (string.IsNullOrWhiteSpace((sender as TextBox).Text))
                            {
                                (sender as TextBox).Text = "1";
                                return;
                            }
                        }
                        else if ((sender as TextBox).Name.IndexOf("p1") > -1)
                        {
                            if (result > 99) { result = 99; (sender as TextBox).Text = "99"; }

                            if (string.IsNullOrWhiteSpace((sender as TextBox).Text))
                            {
                                (sender as TextBox).Text = "51";
                                return;
                            }
                        }
                        else if ((sender as TextBox).Name.IndexOf("p2") > -1)
                        {
                            // Example: typing 150 into a p2 box with TempUnit not 1 is rewritten
                            // to 100. The repeated event then parses 100 and leaves it.
                            if (result > 100) { result = 100; (sender as TextBox).Text = "100"; }

                            if (string.IsNullOrWhiteSpace((sender as TextBox).Text))
                            {
                                (sender as TextBox).Text = "100";
                                return;
                            }
                        }
                    }
                }
                else
                {
                    // Outside those grids the slot is chosen by 1 before 2 in the name. The caps
                    // are 211 and 212 for TempUnit 1, and 99 and 100 otherwise.
                    if (MainData.TempUnit == 1)
                    {
                        if ((sender as TextBox).Name.IndexOf("1") > -1)
                        {
                            if (result > 211) { result = 211; (sender as TextBox).Text = "211"; }

                            if (string.IsNullOrWhiteSpace((sender as TextBox).Text))
                            {
                                (sender as TextBox).Text = "123";
                                return;
                            }
                        }
                        else if ((sender as TextBox).Name.IndexOf("2") > -1)
                        {
                            if (result > 212) { result = 212; (sender as TextBox).Text = "212"; }

                            if (string.IsNullOrWhiteSpace((sender as TextBox).Text))
                            {
                                (sender as TextBox).Text = "212";
                                return;
                            }
                        }
                    }
                    else
                    {
                        if ((sender as TextBox).Name.IndexOf("1") > -1)
                        {
                            if (result > 99) { result = 99; (sender as TextBox).Text = "99"; }

                            if (string.IsNullOrWhiteSpace((sender as TextBox).Text))
                            {
                                (sender as TextBox).Text = "51";
                                return;
                            }
                        }
                        else if ((sender as TextBox).Name.IndexOf("2") > -1)
                        {
                            if (result > 100) { result = 100; (sender as TextBox).Text = "100"; }

                            if (string.IsNullOrWhiteSpace((sender as TextBox).Text))
                            {
                                (sender as TextBox).Text = "100";
                                return;
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
