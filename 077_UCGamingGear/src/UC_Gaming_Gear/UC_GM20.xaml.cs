/*
 * Code-behind for a mouse settings panel. On construction it reads the device's profile, button
 * and firmware data, plus macro and profile names saved as text files, then lets the user edit
 * button actions, sensor and DPI settings, macros and names. Button edits go into a pending
 * 118-byte map (Button_Data_Temp); CheckButtonL validates it and copies it into Button_Data before
 * the device object writes it. Apply, sensor, macro and reset actions each start a short-lived
 * thread that sleeps 100 ms, then runs the device writes on the UI dispatcher with the panel
 * disabled. A background loop polls device feedback every 10 ms so that profile and DPI changes
 * made on the mouse show up here. Macro steps live in HookHandle twice: as step objects bound to
 * the list view, and as a flat list of four strings per step that MacroData encodes into the
 * device byte layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Diagnostics;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GM20.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM20 : UserControl
    {
        #region Main矯正demo

        /// <summary>
        /// Set while either Shift key is held, from PreviewKeyDown until PreviewKeyUp, so the digit
        /// filter rejects shifted digit keys.
        /// </summary>
        private bool bPressShift = false;
        /// <summary>
        /// Z-index of StackPanel_Rename, saved when the macro editor opens and pushes that panel to
        /// -1; Button_Back_Click and Reset_Illumination put it back.
        /// </summary>
        private int Zindex_temp = 0;

        #endregion Main矯正demo

        #region 閃動游標

        /// <summary>
        /// Caret rectangle of the focused text box at its caret index, in that text box's own
        /// coordinates; ChangeCaretPos adds it to Point_Caret to place Border_Caret.
        /// </summary>
        private Rect Rect_Caret;
        /// <summary>
        /// Top-left corner of the focused text box, translated into Canvas_PopContent coordinates.
        /// </summary>
        private Point Point_Caret;
        /// <summary>
        /// True between a text box's GotFocus and LostFocus; ChangeCaretPos only reveals
        /// Border_Caret while this is set.
        /// </summary>
        private bool GetTextBoxFocus = false;

        #endregion 閃動游標

        #region 視窗函式

        /// <summary>
        /// Polling thread, started once on Loaded and aborted and set to null on Unloaded, so a
        /// later Loaded starts a new one.
        /// </summary>
        Thread Thread_GM20;
        /// <summary>
        /// Holds whichever apply or reset worker was started last; each start replaces the
        /// reference without waiting for the previous worker.
        /// </summary>
        Thread Thread_Reset;
        /// <summary>
        /// Set when the profile rename toggle opens and cleared when the macro rename toggle opens;
        /// while it is true, TextBox_Rename_LostFocus keeps the profile rename box visible.
        /// </summary>
        bool IsEdit = false;

        /// <summary>
        /// Backing items for ComboBox_Profile, one per profile slot 1 to 5. ComboData raises no
        /// change notifications, so renames reset ItemsSource to refresh the shown text.
        /// </summary>
        private List<ComboData> ListData = new List<ComboData>();
        /// <summary>
        /// Saved names for the 20 macro slots. An empty entry means no name, and labels then fall
        /// back to the localized macro text plus the one-based slot number.
        /// </summary>
        private string[] List_MacroName = new string[] { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

        public UC_GM20()
        {
            InitializeComponent();

            // Slider units are hundreds of DPI: 1 to 240 covers 100 to 24000, the same bounds
            // TextBox_DPI_KeyUp clamps typed values to. The sliders' range also bounds any value
            // Sensor_Illumination assigns.
            Slider_DPI_All._slider.Minimum = 1;
            Slider_DPI_All._slider.Maximum = 240;
            Slider_DPI_X._slider.Minimum = 1;
            Slider_DPI_X._slider.Maximum = 240;
            Slider_DPI_Y._slider.Minimum = 1;
            Slider_DPI_Y._slider.Maximum = 240;

            // The device object is initialised and its profile data and firmware version read
            // first, because the version label and the profile selection below read Version and
            // Profile from it.
            DataCenter._MainWindow.Device_Mouse_GM20.Init();
            DataCenter._MainWindow.Device_Mouse_GM20.Get_Profile_Data();
            DataCenter._MainWindow.Device_Mouse_GM20.Read_FW_Version();
            Label_Version.Text = TryFindResource("T_String_FWVersion") as string + DataCenter._MainWindow.Device_Mouse_GM20.Version;

            // Makes sure the fixed settings folder exists before any saved names are read.
            DirectoryDetect();

            // The macro name file holds one line of comma-separated names, one per slot. When the
            // file exists, its split replaces the 20 empty defaults.
            string FullMacroName = "";
            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
            {
                using (StreamReader strver = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
                {
                    FullMacroName = strver.ReadLine();
                    strver.Close();
                }
                List_MacroName = FullMacroName.Split(',');
            }

            ComboBox_MacroStitch.Items.Clear();

            // Fills all 20 macro slots. A saved name is shown as is; an empty one is shown as the
            // localized macro text plus its one-based number, so slot index 4 ends in " 5".
            for (int a = 0; a < 20; a++)
            {
                FullMacroName = List_MacroName[a];
                if (FullMacroName != "")
                {
                    ComboBox_MacroStitch.Items.Add(FullMacroName);
                }
                else
                {
                    ComboBox_MacroStitch.Items.Add((TryFindResource("T_String_Macro_") as string) + " " + (a + 1).ToString());
                }
            }

            // Selecting slot 0 raises ComboBox_MacroStitch_SelectionChanged, which sets the
            // start-index pair that MacroData later writes into the macro header.
            ComboBox_MacroStitch.SelectedIndex = 0;

            // ItemsSource is detached while ListData is cleared and refilled, then attached again
            // below.
            ComboBox_Profile.ItemsSource = null;
            ListData.Clear();
            // Profile names live in five files numbered 1 to 5. FullFiretype is reset for each
            // slot, so a missing file gives the localized profile text plus the number, e.g.
            // profile 2 with no file shows "<profile text> 2".
            for (int a = 1; a < 6; a++)
            {
                string FullFiretype = "";
                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile" + a.ToString()))
                {
                    using (StreamReader strver = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile" + a.ToString()))
                    {
                        FullFiretype = strver.ReadLine();
                        strver.Close();
                    }
                }

                if (FullFiretype != "")
                {
                    ListData.Add(new ComboData() { Value = FullFiretype });
                }
                else
                {
                    ListData.Add(new ComboData() { Value = (TryFindResource("T_String_Profile_") as string) + " " + a.ToString() });
                }
            }
            ComboBox_Profile.ItemsSource = ListData;
            ComboBox_Profile.DisplayMemberPath = "Value";
            // The device's current profile index is selected. Because ItemsSource was just
            // reattached, this is a change from -1, so for indexes 0 to 2
            // ComboBox_Profile_SelectionChanged runs and loads button and DPI data.
            ComboBox_Profile.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM20.Profile;

            RadioButton_Buttons.IsChecked = true;

            RatioButton_ButtonSetting0.IsChecked = true;

            // The pending map starts as a copy of the committed 118 bytes, so later edits can be
            // validated against Button_Data and reverted from it.
            for (int a = 0; a < 118; a++)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[a] = DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[a];
            }
        }

        /// <summary>
        /// Item type for the profile combo box, shown through DisplayMemberPath "Value". It has no
        /// change notification, which is why renames rebuild ItemsSource.
        /// </summary>
        public class ComboData
        {
            public string Value { get; set; }
        }

        /// <summary>
        /// Sends the CMD_SetLED_DPISync request through the main window, then starts the feedback
        /// polling thread once; the null check keeps a repeated Loaded from starting a second loop
        /// while one is held.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D20");
            if (Thread_GM20 == null)
            {
                // As a background thread, the polling loop does not keep the process alive after
                // the windows close.
                Thread_GM20 = new Thread(Illumination);
                Thread_GM20.IsBackground = true;
                Thread_GM20.Start();
            }

        }

        /// <summary>
        /// Closing clears the pop-up canvas, hides the pop-up grid and sets the main window's
        /// device and mouse type to Error, leaving no device selected.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Hidden;
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
            DataCenter._MainWindow.MouseType = MainWindow.EnumMouseType.Error;
        }

        /// <summary>
        /// Only profile indexes 0 to 2 are handled; any other index, including -1 while the item
        /// source is rebuilt, leaves everything unchanged.
        /// </summary>
        private void ComboBox_Profile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ComboBox_Profile.SelectedIndex >= 0 && ComboBox_Profile.SelectedIndex < 3)
            {
                // Makes sure some button radio is checked before the forced toggle below.
                if (RatioButton_ButtonSetting0.IsChecked == false && RatioButton_ButtonSetting1.IsChecked == false && RatioButton_ButtonSetting2.IsChecked == false
                && RatioButton_ButtonSetting3.IsChecked == false && RatioButton_ButtonSetting4.IsChecked == false && RatioButton_ButtonSetting5.IsChecked == false
                && RatioButton_ButtonSetting6.IsChecked == false)
                {
                    RatioButton_ButtonSetting0.IsChecked = true;
                }

                // Recording is unchecked and the macro editor and record checkbox are hidden, so
                // no editor stays open over the newly selected profile.
                CheckBox_MacroRecord.IsChecked = false;
                Canvas_MacroSetting.Visibility = Visibility.Hidden;
                CheckBox_MacroRecord.Visibility = Visibility.Hidden;

                // Unchecking and then checking button 0 raises its Checked event even when it was
                // already checked, so button 0 becomes the button being edited.
                RatioButton_ButtonSetting0.IsChecked = false;

                RatioButton_ButtonSetting0.IsChecked = true;


                // The device is told to switch only when the selection differs from its stored
                // profile. When they already match, the data is just reloaded.
                if (DataCenter._MainWindow.Device_Mouse_GM20.Profile != Convert.ToByte(ComboBox_Profile.SelectedIndex))
                {
                    DataCenter._MainWindow.Device_Mouse_GM20.Profile = Convert.ToByte(ComboBox_Profile.SelectedIndex);

                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0D20");
                    DataCenter._MainWindow.Device_Mouse_GM20.Set_Profile(DataCenter._MainWindow.Device_Mouse_GM20.Profile);
                }
                // Order matters: device data is loaded first, then the labels, then the action
                // selector for the current button. The pending map restarts from the new profile.
                LoadDataFromDevice();
                for (int a = 0; a < 118; a++)
                {
                    DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[a] = DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[a];
                }
                UILoadDataFromProfile();
                ButtonUILoadDataFromProfile(DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber);
            }
        }

        /// <summary>
        /// While Shift is up, this lets through the top-row and keypad digit keys, plus Back,
        /// Delete, Left and Right. In WPF's Key enum, D0 to D9 are 34 to 43 and NumPad0 to NumPad9
        /// are 74 to 83; the keypad range is also checked through ImeProcessedKey. Every other key
        /// is marked handled and dropped.
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
                bPressShift = true;
            if (!bPressShift && ((((int)e.Key >= 34 && (int)e.Key <= 43) || ((int)e.Key >= 74 && (int)e.Key <= 83) || ((int)e.ImeProcessedKey >= 74 && (int)e.ImeProcessedKey <= 83)) ||
                e.Key == Key.Back || e.Key == Key.Delete || e.Key == Key.Left || e.Key == Key.Right))
            { }
            else
                e.Handled = true;
        }

        /// <summary>
        /// Second filter on composed text: any non-digit character blocks the input, which also
        /// covers text that does not come through the key filter.
        /// </summary>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = new Regex("[^0-9]+").IsMatch(e.Text);
        }

        /// <summary>
        /// Paste, copy and cut are blocked, so text can only enter through the digit filters.
        /// </summary>
        private void TextBox_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy ||
                e.Command == ApplicationCommands.Cut)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Marking the right-button release as handled keeps the text box's context menu from
        /// opening.
        /// </summary>
        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;

        }

        /// <summary>
        /// Releasing Shift clears the flag, so digit keys pass TextBox_PreviewKeyDown again.
        /// </summary>
        private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
                bPressShift = false;
        }

        /// <summary>
        /// Creates the fixed settings folder under the root of the drive that holds the system
        /// folder when it is missing. Reset_Illumination deletes this folder and then calls this
        /// again.
        /// </summary>
        private void DirectoryDetect()
        {
            if (Directory.Exists(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + "PELRAVEL\\PELRAVEL Center\\Gaming Gear\\GM20") == false)
            {
                Directory.CreateDirectory(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + "PELRAVEL\\PELRAVEL Center\\Gaming Gear\\GM20");
            }
        }

        /// <summary>
        /// Button page: shows the button canvas and its Apply button. The record checkbox returns
        /// only if the macro editor was left open, and the rename button only if the action is
        /// macro (index 5).
        /// </summary>
        private void RadioButton_Buttons_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Button.Visibility = Visibility.Visible;
            Canvas_Sensor.Visibility = Visibility.Hidden;
            Button_Apply.Visibility = Visibility.Visible;
            Sensor_Apply.Visibility = Visibility.Hidden;
            Macro_Apply.Visibility = Visibility.Hidden;
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
                CheckBox_MacroRecord.Visibility = Visibility.Visible;
            if (ComboBox_ActionsSelector.SelectedIndex == 5)
            {
                Button_RenameMacro.Visibility = Visibility.Visible;
            }

        }

        /// <summary>
        /// The sensor page hides the macro editor and the rename button, so going back to buttons
        /// shows them again only through the checks in RadioButton_Buttons_Checked.
        /// </summary>
        private void RadioButton_Sensor_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Button.Visibility = Visibility.Hidden;
            Canvas_Sensor.Visibility = Visibility.Visible;
            Button_Apply.Visibility = Visibility.Hidden;
            Sensor_Apply.Visibility = Visibility.Visible;
            Macro_Apply.Visibility = Visibility.Hidden;
            Canvas_MacroSetting.Visibility = Visibility.Hidden;
            Button_RenameMacro.Visibility = Visibility.Hidden;


        }

        /// <summary>
        /// Leaving the button page always hides the record checkbox.
        /// </summary>
        private void RadioButton_Buttons_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox_MacroRecord.Visibility = Visibility.Hidden;
        }

        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }

        /// <summary>
        /// Places the custom caret Border_Caret at the text box origin, mapped into
        /// Canvas_PopContent, plus the caret rectangle, trimmed by 4 px at top and bottom. Example:
        /// origin (100, 50) and caret rect at (12, 2) with height 30 give a margin of (112, 56) and
        /// a height of 22.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            // GetRectFromCharacterIndex can return infinite coordinates before layout, and the
            // caret is left as it is then.
            if (!double.IsInfinity(Rect_Caret.X) && !double.IsInfinity(Rect_Caret.Y))
            {
                if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible)
                    Border_Caret.Visibility = Visibility.Visible;
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), DataCenter._GM20.Canvas_PopContent);
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new System.Windows.Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }

        internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }

        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Collapsed;
        }


        /// <summary>
        /// Polls the device every 10 ms while it reports connected. Invoke waits for FeedbackData
        /// to finish on the UI thread, so each feedback buffer is handled before the next read.
        /// </summary>
        private void Illumination()
        {
            while (DataCenter._MainWindow.Device_Mouse_GM20.IsDeviceConnect())
            {
                DataCenter._MainWindow.Device_Mouse_GM20.Get_DeviceFeedback();

                this.Dispatcher.Invoke((Action)(() =>
                {
                    FeedbackData();
                }));

                // This sleep sets the interval between feedback reads.
                Thread.Sleep(10);

            }
        }

        /// <summary>
        /// Reacts to feedback whose first byte is 0x08. A second byte of 0x01 moves the profile
        /// selector to the index in byte 2; 0x02 rereads DPI data and refreshes the sliders. All
        /// other feedback is ignored.
        /// </summary>
        private void FeedbackData()
        {
            if (DataCenter._MainWindow.Device_Mouse_GM20.FeedbackData[0] == 0x08 && DataCenter._MainWindow.Device_Mouse_GM20.FeedbackData[1] == 0x01)
            {
                // Changing the selection raises ComboBox_Profile_SelectionChanged, which reloads
                // data for that profile; indexes 3 and 4 pass through that handler without effect.
                ComboBox_Profile.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM20.FeedbackData[2];
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20.FeedbackData[0] == 0x08 && DataCenter._MainWindow.Device_Mouse_GM20.FeedbackData[1] == 0x02)
            {
                LoadDataFromDevice_DPI();
                UILoadDataFromProfile_DPI();
            }
        }



        /// <summary>
        /// Hover preview for the button radios: each of the seven enter/leave pairs gives its mouse
        /// path (_1 to _7) the _pre style on enter and the default style on leave. Nothing changes
        /// when that radio is checked, so the selected button keeps its highlight.
        /// </summary>
        private void RatioButton_ButtonSetting0_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting0.IsChecked == false)
                _1.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre"); ;
        }

        private void RatioButton_ButtonSetting1_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting1.IsChecked == false)
                _2.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre"); ;
        }

        private void RatioButton_ButtonSetting2_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting2.IsChecked == false)
                _3.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre"); ;
        }

        private void RatioButton_ButtonSetting3_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting3.IsChecked == false)
                _4.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre"); ;
        }

        private void RatioButton_ButtonSetting4_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting4.IsChecked == false)
                _5.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre"); ;
        }

        private void RatioButton_ButtonSetting5_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting5.IsChecked == false)
                _6.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre"); ;
        }

        private void RatioButton_ButtonSetting6_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting6.IsChecked == false)
                _7.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre"); ;
        }

        /// <summary>
        /// Leave handlers mirror the enter handlers above and restore the default style only for
        /// unchecked radios.
        /// </summary>
        private void RatioButton_ButtonSetting0_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting0.IsChecked == false)
                _1.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default"); ;
        }

        private void RatioButton_ButtonSetting1_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting1.IsChecked == false)
                _2.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default"); ;
        }

        private void RatioButton_ButtonSetting2_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting2.IsChecked == false)
                _3.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default"); ;
        }

        private void RatioButton_ButtonSetting3_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting3.IsChecked == false)
                _4.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default"); ;
        }

        private void RatioButton_ButtonSetting4_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting4.IsChecked == false)
                _5.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default"); ;
        }

        private void RatioButton_ButtonSetting5_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting5.IsChecked == false)
                _6.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default"); ;
        }

        private void RatioButton_ButtonSetting6_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting6.IsChecked == false)
                _7.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default"); ;
        }

        /// <summary>
        /// On uncheck, each path returns to the default style; RatioButton_ButtonSetting_Checked
        /// gives the newly checked one the _pre style.
        /// </summary>
        private void RatioButton_ButtonSetting0_Unchecked(object sender, RoutedEventArgs e)
        {
            _1.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void RatioButton_ButtonSetting1_Unchecked(object sender, RoutedEventArgs e)
        {
            _2.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void RatioButton_ButtonSetting2_Unchecked(object sender, RoutedEventArgs e)
        {
            _3.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void RatioButton_ButtonSetting3_Unchecked(object sender, RoutedEventArgs e)
        {
            _4.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void RatioButton_ButtonSetting4_Unchecked(object sender, RoutedEventArgs e)
        {
            _5.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void RatioButton_ButtonSetting5_Unchecked(object sender, RoutedEventArgs e)
        {
            _6.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void RatioButton_ButtonSetting6_Unchecked(object sender, RoutedEventArgs e)
        {
            _7.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        /// <summary>
        /// Rereads profile, button and DPI data from the device, then reads the 25 independent-DPI
        /// flags: one file per profile index 0 to 4 and DPI level 0 to 4, named
        /// _Independent_{profile}_{level}. The DPI sync request is sent before the reads and
        /// cleared after them.
        /// </summary>
        private void LoadDataFromDevice()
        {
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D20");
            DataCenter._MainWindow.Device_Mouse_GM20.Get_Profile_Data();
            DataCenter._MainWindow.Device_Mouse_GM20.Get_Button_Data();
            DataCenter._MainWindow.Device_Mouse_GM20.Get_DPI_Data();

            for (int a = 0; a < 5; a++)
            {
                for (int b = 0; b < 5; b++)
                {
                    if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Independent_" + a.ToString() + "_" + b.ToString()))
                    {
                        using (StreamReader strver = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Independent_" + a.ToString() + "_" + b.ToString()))
                        {
                            DataCenter._MainWindow.Device_Mouse_GM20.IndependentDPI[a, b] = strver.ReadLine();
                            strver.Close();
                        }
                    }

                    // A missing or empty flag becomes "False". UILoadDataFromProfile_DPI treats
                    // only the exact text "True" as separate X and Y, and anything else as the
                    // shared view.
                    if (DataCenter._MainWindow.Device_Mouse_GM20.IndependentDPI[a, b] == "")
                    {
                        DataCenter._MainWindow.Device_Mouse_GM20.IndependentDPI[a, b] = "False";
                    }
                }
            }
            // An empty string clears the sync request once the reads are done.
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
        }

        /// <summary>
        /// Same as LoadDataFromDevice but rereads only DPI data and the flags; it runs after a DPI
        /// level change and after DPI feedback.
        /// </summary>
        private void LoadDataFromDevice_DPI()
        {
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D20");
            DataCenter._MainWindow.Device_Mouse_GM20.Get_DPI_Data();

            for (int a = 0; a < 5; a++)
            {
                for (int b = 0; b < 5; b++)
                {
                    if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Independent_" + a.ToString() + "_" + b.ToString()))
                    {
                        using (StreamReader strver = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Independent_" + a.ToString() + "_" + b.ToString()))
                        {
                            DataCenter._MainWindow.Device_Mouse_GM20.IndependentDPI[a, b] = strver.ReadLine();
                            strver.Close();
                        }
                    }

                    if (DataCenter._MainWindow.Device_Mouse_GM20.IndependentDPI[a, b] == "")
                    {
                        DataCenter._MainWindow.Device_Mouse_GM20.IndependentDPI[a, b] = "False";
                    }
                }
            }
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
        }

        /// <summary>
        /// Shows the DPI stage picked by DPILevel (0 to 4 selects DPI_1 to DPI_5). Element 0 feeds
        /// both the shared and the X slider, element 1 the Y slider, each divided by 100. Example:
        /// DPI_2 = {1600, 800} at level 1 gives sliders 16, 16 and 8 and texts "1600", "1600" and
        /// "800". A level outside 0 to 4 leaves the sliders as they were.
        /// </summary>
        private void UILoadDataFromProfile_DPI()
        {
            switch (DataCenter._MainWindow.Device_Mouse_GM20.DPILevel)
            {
                case 0:
                    Slider_DPI_All._slider.Value = DataCenter._MainWindow.Device_Mouse_GM20.DPI_1[0] / 100;
                    Slider_DPI_X._slider.Value = DataCenter._MainWindow.Device_Mouse_GM20.DPI_1[0] / 100;
                    Slider_DPI_Y._slider.Value = DataCenter._MainWindow.Device_Mouse_GM20.DPI_1[1] / 100;
                    break;
                case 1:
                    Slider_DPI_All._slider.Value = DataCenter._MainWindow.Device_Mouse_GM20.DPI_2[0] / 100;
                    Slider_DPI_X._slider.Value = DataCenter._MainWindow.Device_Mouse_GM20.DPI_2[0] / 100;
                    Slider_DPI_Y._slider.Value = DataCenter._MainWindow.Device_Mouse_GM20.DPI_2[1] / 100;
                    break;
                case 2:
                    Slider_DPI_All._slider.Value = DataCenter._MainWindow.Device_Mouse_GM20.DPI_3[0] / 100;
                    Slider_DPI_X._slider.Value = DataCenter._MainWindow.Device_Mouse_GM20.DPI_3[0] / 100;
                    Slider_DPI_Y._slider.Value = DataCenter._MainWindow.Device_Mouse_GM20.DPI_3[1] / 100;
                    break;
                case 3:
                    Slider_DPI_All._slider.Value = DataCenter._MainWindow.Device_Mouse_GM20.DPI_4[0] / 100;
                    Slider_DPI_X._slider.Value = DataCenter._MainWindow.Device_Mouse_GM20.DPI_4[0] / 100;
                    Slider_DPI_Y._slider.Value = DataCenter._MainWindow.Device_Mouse_GM20.DPI_4[1] / 100;
                    break;
                case 4:
                    Slider_DPI_All._slider.Value = DataCenter._MainWindow.Device_Mouse_GM20.DPI_5[0] / 100;
                    Slider_DPI_X._slider.Value = DataCenter._MainWindow.Device_Mouse_GM20.DPI_5[0] / 100;
                    Slider_DPI_Y._slider.Value = DataCenter._MainWindow.Device_Mouse_GM20.DPI_5[1] / 100;
                    break;
            }

            // If the index differs, this raises ComboBox_DPISwitch_SelectionChanged, which writes
            // the level to the device and reloads. That nested reload sets the same index again,
            // so it does not repeat.
            ComboBox_DPISwitch.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM20.DPILevel;

            // The text boxes show full DPI again as slider value * 100.
            Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();
            Slider_DPI_X.TextBox_DPI.Text = (Slider_DPI_X._slider.Value * 100).ToString();
            Slider_DPI_Y.TextBox_DPI.Text = (Slider_DPI_Y._slider.Value * 100).ToString();

            // The flag is looked up by current profile and DPI level, so each profile/level pair
            // keeps its own choice of shared or separate DPI.
            if (DataCenter._MainWindow.Device_Mouse_GM20.IndependentDPI[DataCenter._MainWindow.Device_Mouse_GM20.Profile, DataCenter._MainWindow.Device_Mouse_GM20.DPILevel] == "True")
            {
                CheckBox_IndependentDPI.IsChecked = true;
                DPIAll.Visibility = Visibility.Hidden;
                DPIXY.Visibility = Visibility.Visible;
            }
            else
            {
                CheckBox_IndependentDPI.IsChecked = false;
                DPIAll.Visibility = Visibility.Visible;
                DPIXY.Visibility = Visibility.Hidden;
            }

            // DPI_X and DPI_Y hold slider units here, e.g. 16 for 1600; Sensor_Illumination sets
            // them in full DPI before its device writes.
            DataCenter._MainWindow.Device_Mouse_GM20.DPI_X = Convert.ToInt32(Slider_DPI_X._slider.Value);
            DataCenter._MainWindow.Device_Mouse_GM20.DPI_Y = Convert.ToInt32(Slider_DPI_Y._slider.Value);
        }

        /// <summary>
        /// Refreshes all seven button labels from the committed Button_Data, maps the lift distance
        /// and polling rate bytes to selector indexes, then refreshes the DPI view.
        /// </summary>
        private void UILoadDataFromProfile()
        {
            ButtonSetting_ChangeButtonString(0, ref RatioButton_ButtonSetting0);
            ButtonSetting_ChangeButtonString(1, ref RatioButton_ButtonSetting1);
            ButtonSetting_ChangeButtonString(2, ref RatioButton_ButtonSetting2);
            ButtonSetting_ChangeButtonString(3, ref RatioButton_ButtonSetting3);
            ButtonSetting_ChangeButtonString(4, ref RatioButton_ButtonSetting4);
            ButtonSetting_ChangeButtonString(5, ref RatioButton_ButtonSetting5);
            ButtonSetting_ChangeButtonString(6, ref RatioButton_ButtonSetting6);

            // Lift distance bytes 0x07, 0x10 and 0x1F map to indexes 0, 1 and 2, the inverse of
            // ComboBox_LiftDistanceSwitch_SelectionChanged. Any other byte leaves the selection
            // unchanged.
            switch (DataCenter._MainWindow.Device_Mouse_GM20.LiftDistance)
            {
                case 0x07:
                    ComboBox_LiftDistanceSwitch.SelectedIndex = 0;
                    break;
                case 0x10:
                    ComboBox_LiftDistanceSwitch.SelectedIndex = 1;
                    break;
                case 0x1F:
                    ComboBox_LiftDistanceSwitch.SelectedIndex = 2;
                    break;
            }

            // Polling bytes run opposite to the index: 0x08 is index 0 and 0x01 is index 3. This
            // matches ComboBox_PollingRateSwitch_SelectionChanged and the 125-to-1000 action names
            // in Sensor_Illumination. 0x03 and unlisted bytes keep the current selection.
            switch (DataCenter._MainWindow.Device_Mouse_GM20.PollingRate)
            {
                case 0x01:
                    ComboBox_PollingRateSwitch.SelectedIndex = 3;
                    break;
                case 0x02:
                    ComboBox_PollingRateSwitch.SelectedIndex = 2;
                    break;
                case 0x04:
                    ComboBox_PollingRateSwitch.SelectedIndex = 1;
                    break;
                case 0x08:
                    ComboBox_PollingRateSwitch.SelectedIndex = 0;
                    break;
                case 0x03:
                    break;
            }

            UILoadDataFromProfile_DPI();
        }

        /// <summary>
        /// Writes the chosen mouse-button code for the current button into the pending map.
        /// </summary>
        private void ComboBox_MouseButtonSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ButtonFunction_MouseButtons();
        }

        /// <summary>
        /// Sets the action selectors from the committed code of one button, at byte 8 + 4 *
        /// ButtonNumber (button 2 reads byte 16), plus byte 9 where needed. Setting
        /// ComboBox_ActionsSelector raises its SelectionChanged handler only when the index
        /// changes, and that handler writes the matching bytes into the pending map. Codes matching
        /// no branch leave the selectors as they were.
        /// </summary>
        private void ButtonUILoadDataFromProfile(int ButtonNumber)
        {
            // Codes 0x01 to 0x05, 0x0B and 0x0C are mouse-button actions (action 1). 0x04 and 0x05
            // land on selector entries 4 and 3, matching ButtonFunction_MouseButtons, where entry
            // 3 writes 0x05 and entry 4 writes 0x04.
            if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[8 + (4 * ButtonNumber)] == 0x01)
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 0;
                return;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[8 + (4 * ButtonNumber)] == 0x02)
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 1;
                return;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[8 + (4 * ButtonNumber)] == 0x03)
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 2;
                return;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[8 + (4 * ButtonNumber)] == 0x04)
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 4;
                return;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[8 + (4 * ButtonNumber)] == 0x05)
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 3;
                return;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[8 + (4 * ButtonNumber)] == 0x0B)
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 5;
                return;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[8 + (4 * ButtonNumber)] == 0x0C)
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 6;
                return;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[8 + (4 * ButtonNumber)] == 0x08)
            {
                // 0x08 selects action 3, the code ButtonFunction_DPITemp writes.
                ComboBox_ActionsSelector.SelectedIndex = 3;
                return;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[8 + (4 * ButtonNumber)] == 0x0D)
            {
                // 0x0D selects action 2, the code ButtonFunction_ProfileTemp writes.
                ComboBox_ActionsSelector.SelectedIndex = 2;
                return;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[8 + (4 * ButtonNumber)] == 0 && DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[8 + (4 * ButtonNumber)] == 0)
            {
                ComboBox_ActionsSelector.SelectedIndex = 6;
                return;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[8 + (4 * ButtonNumber)] == 0x1A && DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[9 + (4 * ButtonNumber)] == 0x04)
            {
                ComboBox_ActionsSelector.SelectedIndex = 4;
                return;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[8 + (4 * ButtonNumber)] == 0x11)
            {
                ComboBox_MacroStitch.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[9 + (4 * ButtonNumber)];

                ComboBox_ActionsSelector.SelectedIndex = 5;
            }
        }

        /// <summary>
        /// Checked handler for the button radios; it inspects all seven to find the checked one.
        /// CheckButtonL runs first and, when it passes, commits the pending map to Button_Data, so
        /// moving to another button keeps the edits made on the previous one. On failure, the check
        /// goes back to the radio for ButtonNumber, the last accepted button.
        /// </summary>
        private void RatioButton_ButtonSetting_Checked(object sender, RoutedEventArgs e)
        {
            if (CheckButtonL())
            {
                if (RatioButton_ButtonSetting0.IsChecked == true)
                {
                    _1.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM20.Temp_ButtonNumber = 0;
                }
                else if (RatioButton_ButtonSetting1.IsChecked == true)
                {
                    _2.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM20.Temp_ButtonNumber = 1;
                }
                else if (RatioButton_ButtonSetting2.IsChecked == true)
                {
                    _3.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM20.Temp_ButtonNumber = 2;
                }
                else if (RatioButton_ButtonSetting3.IsChecked == true)
                {
                    _4.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM20.Temp_ButtonNumber = 3;
                }
                else if (RatioButton_ButtonSetting4.IsChecked == true)
                {
                    _5.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM20.Temp_ButtonNumber = 4;
                }
                else if (RatioButton_ButtonSetting5.IsChecked == true)
                {
                    _6.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM20.Temp_ButtonNumber = 5;
                }
                else if (RatioButton_ButtonSetting6.IsChecked == true)
                {
                    _7.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM20.Temp_ButtonNumber = 6;
                }
                // ButtonNumber drives every 8 + 4 * ButtonNumber offset used by the action
                // writers, so it changes only after the check has passed.
                DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM20.Temp_ButtonNumber;
                // The macro editor, its border and the record checkbox are hidden before the new
                // button's action loads into the selectors.
                Canvas_MacroSetting.Visibility = Visibility.Hidden;
                MacroSettingBorder.Visibility = Visibility.Hidden;
                CheckBox_MacroRecord.Visibility = Visibility.Hidden;
                ButtonUILoadDataFromProfile(DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber);
            }
            else
            {
                if (DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber == 0)
                {
                    RatioButton_ButtonSetting0.IsChecked = true;
                    _1.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM20.Temp_ButtonNumber = 0;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber == 1)
                {
                    RatioButton_ButtonSetting1.IsChecked = true;
                    _2.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM20.Temp_ButtonNumber = 1;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber == 2)
                {
                    RatioButton_ButtonSetting2.IsChecked = true;
                    _3.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM20.Temp_ButtonNumber = 2;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber == 3)
                {
                    RatioButton_ButtonSetting3.IsChecked = true;
                    _4.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM20.Temp_ButtonNumber = 3;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber == 4)
                {
                    RatioButton_ButtonSetting4.IsChecked = true;
                    _5.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM20.Temp_ButtonNumber = 4;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber == 5)
                {
                    RatioButton_ButtonSetting5.IsChecked = true;
                    _6.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM20.Temp_ButtonNumber = 5;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber == 6)
                {
                    RatioButton_ButtonSetting6.IsChecked = true;
                    _7.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM20.Temp_ButtonNumber = 6;
                }
                DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM20.Temp_ButtonNumber;
            }
        }

        /// <summary>
        /// Hides the action-specific panels, shows the one for the chosen action and writes that
        /// action's bytes into the pending map for ButtonNumber. Index -1, as while items change,
        /// writes nothing.
        /// </summary>
        private void ComboBox_ActionsSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Canvas_MouseButtons.Visibility = Visibility.Hidden;
            Canvas_Macro.Visibility = Visibility.Hidden;
            Button_RenameMacro.Visibility = Visibility.Hidden;

            switch (ComboBox_ActionsSelector.SelectedIndex)
            {
                case 0:
                    ButtonFunction_DefaultTemp();
                    break;
                case 1:
                    Canvas_MouseButtons.Visibility = Visibility.Visible;
                    ButtonFunction_MouseButtons();
                    break;
                case 2:
                    ButtonFunction_ProfileTemp();
                    break;
                case 3:
                    ButtonFunction_DPITemp();
                    break;
                case 4:
                    ButtonFunction_LEDStyleTemp();
                    break;
                case 5:
                    Button_RenameMacro.Visibility = Visibility.Visible;
                    Canvas_Macro.Visibility = Visibility.Visible;
                    // A macro action needs a slot, so with no macro slot selected, slot 0 is
                    // chosen before the bytes are written.
                    if (ComboBox_MacroStitch.SelectedIndex == -1)
                    {
                        ComboBox_MacroStitch.SelectedIndex = 0;
                    }
                    ButtonFunction_MacroTemp();
                    break;
                case 6:
                    ButtonFunction_DisableTemp();
                    break;
            }

        }

        /// <summary>
        /// Restores the fixed default pair of each of the seven buttons at its own offset. Button 0
        /// gets bytes 8 and 9 = 0x01, 0x00; button 3 gets bytes 20 and 21 = 0x05, 0x00; button 6
        /// gets bytes 32 and 33 = 0x1A, 0x04. A ButtonNumber outside 0 to 6 writes nothing.
        /// </summary>
        public void ButtonFunction_DefaultTemp()
        {
            switch (DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber)
            {
                case 0:
                    DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[8] = 0x01;
                    DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[9] = 0x00;
                    break;
                case 1:
                    DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[12] = 0x02;
                    DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[13] = 0x00;
                    break;
                case 2:
                    DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[16] = 0x03;
                    DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[17] = 0x00;
                    break;
                case 3:
                    DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[20] = 0x05;
                    DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[21] = 0x00;
                    break;
                case 4:
                    DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[24] = 0x04;
                    DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[25] = 0x00;
                    break;
                case 5:
                    DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[28] = 0x08;
                    DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[29] = 0x00;
                    break;
                case 6:
                    DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[32] = 0x1A;
                    DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[33] = 0x04;
                    break;


            }
        }

        /// <summary>
        /// Maps selector entries 0 to 6 to the codes 0x01, 0x02, 0x03, 0x05, 0x04, 0x0B and 0x0C,
        /// each with a zero second byte. Index -1 leaves both bytes 0, the same pair the disable
        /// action writes. Example: ButtonNumber 1 with entry 3 writes 0x05 to byte 12 and 0x00 to
        /// byte 13.
        /// </summary>
        private void ButtonFunction_MouseButtons()
        {
            Byte[] DPI = new byte[2];

            switch (ComboBox_MouseButtonSelector.SelectedIndex)
            {
                case 0:
                    DPI[0] = 0x01;
                    DPI[1] = 0x00;
                    break;
                case 1:
                    DPI[0] = 0x02;
                    DPI[1] = 0x00;
                    break;
                case 2:
                    DPI[0] = 0x03;
                    DPI[1] = 0x00;
                    break;
                case 3:
                    DPI[0] = 0x05;
                    DPI[1] = 0x00;
                    break;
                case 4:
                    DPI[0] = 0x04;
                    DPI[1] = 0x00;
                    break;
                case 5:
                    DPI[0] = 0x0b;
                    DPI[1] = 0x00;
                    break;
                case 6:
                    DPI[0] = 0x0c;
                    DPI[1] = 0x00;
                    break;
            }

            DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[8 + DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber * 4] = DPI[0];
            DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[9 + DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber * 4] = DPI[1];
        }

        /// <summary>
        /// Each writer below sets the two bytes of the current button's entry (at 8 + 4 *
        /// ButtonNumber and the byte after it) in the pending map only. Nothing reaches the device
        /// until an apply commits the map.
        /// </summary>
        private void ButtonFunction_ProfileTemp()
        {
            DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[8 + DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber * 4] = 0x0d;
            DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[9 + DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber * 4] = 0;
        }

        private void ButtonFunction_DPITemp()
        {
            DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[8 + DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber * 4] = 0x08;
            DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[9 + DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber * 4] = 0;
        }

        private void ButtonFunction_LEDStyleTemp()
        {
            DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[8 + DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber * 4] = 0x1A;
            DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[9 + DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber * 4] = 0x04;
        }

        /// <summary>
        /// Macro entries use three bytes: 0x11, the macro slot from ComboBox_MacroStitch, and 0x01
        /// in the third byte. Example: button 2 with slot 4 writes 0x11, 4 and 0x01 to bytes 16, 17
        /// and 18. Convert.ToByte throws if the slot index is -1.
        /// </summary>
        private void ButtonFunction_MacroTemp()
        {
            DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[8 + DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber * 4] = 0x11;
            DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[9 + DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber * 4] = Convert.ToByte(ComboBox_MacroStitch.SelectedIndex);
            DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[10 + DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber * 4] = 0x01;
        }

        private void ButtonFunction_DisableTemp()
        {
            DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[8 + DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber * 4] = 0x00;
            DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[9 + DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber * 4] = 0x00;
        }

        /// <summary>
        /// Builds a radio label "&lt;button text&gt; N / &lt;action text&gt;" from a button's
        /// committed code, with N one-based. A code outside the listed cases leaves the action part
        /// empty.
        /// </summary>
        private void ButtonSetting_ChangeButtonString(int ButtonNumber, ref RadioButton button)
        {
            string ButtonString = "";
            switch (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[8 + 4 * ButtonNumber])
            {
                case 0x01:
                    ButtonString = TryFindResource("T_String_ButtonL") as string;
                    break;
                case 0x02:
                    ButtonString = TryFindResource("T_String_ButtonR") as string;
                    break;
                case 0x03:
                    ButtonString = TryFindResource("T_String_ButtonM") as string;
                    break;
                case 0x05:
                    ButtonString = TryFindResource("T_String_Forward") as string;
                    break;
                case 0x04:
                    ButtonString = TryFindResource("T_String_Backward") as string;
                    break;
                case 0x08:
                    ButtonString = TryFindResource("T_String_CycleDPIlevelPlus") as string;
                    break;
                case 0x0B:
                    ButtonString = TryFindResource("T_String_ScrollUp") as string;
                    break;
                case 0x0C:
                    ButtonString = TryFindResource("T_String_ScrollDown") as string;
                    break;
                case 0x0D:
                    ButtonString = TryFindResource("T_String_CycleProfileSwitchPlus") as string;
                    break;
                case 0x1A:
                    ButtonString = TryFindResource("T_String_LEDStylePlus") as string;
                    break;
                // For a macro, byte 9 is the slot: a saved name from List_MacroName is used if
                // there is one, otherwise the slot plus one, so slot 2 without a name shows
                // "<macro text> 3".
                case 0x11:
                    if (List_MacroName[DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[9 + 4 * ButtonNumber]] != "")
                    {
                        ButtonString = (TryFindResource("T_String_Macro_") as string) + " " + (List_MacroName[DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[9 + 4 * ButtonNumber]]);
                    }
                    else
                    {
                        ButtonString = (TryFindResource("T_String_Macro_") as string) + " " + (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[9 + 4 * ButtonNumber] + 1).ToString();
                    }
                    break;
                case 0:
                    ButtonString = TryFindResource("T_String_Disable") as string;
                    break;
            }

            // Example: button index 2 with code 0x03 reads "<button text> 3 / <T_String_ButtonM
            // text>".
            button.Content = (TryFindResource("T_String_Button_") as string) + " " + (ButtonNumber + 1).ToString() + " / " + ButtonString;
        }

        /// <summary>
        /// Refreshes all seven labels after Button_Data changes.
        /// </summary>
        private void UIButtonStringChange()
        {
            ButtonSetting_ChangeButtonString(0, ref RatioButton_ButtonSetting0);
            ButtonSetting_ChangeButtonString(1, ref RatioButton_ButtonSetting1);
            ButtonSetting_ChangeButtonString(2, ref RatioButton_ButtonSetting2);
            ButtonSetting_ChangeButtonString(3, ref RatioButton_ButtonSetting3);
            ButtonSetting_ChangeButtonString(4, ref RatioButton_ButtonSetting4);
            ButtonSetting_ChangeButtonString(5, ref RatioButton_ButtonSetting5);
            ButtonSetting_ChangeButtonString(6, ref RatioButton_ButtonSetting6);
        }

        /// <summary>
        /// Counts how many of the seven pending entries differ from the pair 0x01, 0x00, checking
        /// bytes 8 and 9 for button 0 up to bytes 32 and 33 for button 6. A count of 7 means no
        /// button keeps that pair, which is rejected: the message is shown, the selectors move to
        /// entry 1/0, the pending map reverts to Button_Data, and false is returned. Otherwise the
        /// pending map is committed to Button_Data and true is returned.
        /// </summary>
        private bool CheckButtonL()
        {
            int Count = 0;
            if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[8] != 0x01 || DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[9] != 0x00)
            {
                Count++;
            }

            if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[12] != 0x01 || DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[13] != 0x00)
            {
                Count++;
            }

            if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[16] != 0x01 || DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[17] != 0x00)
            {
                Count++;
            }

            if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[20] != 0x01 || DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[21] != 0x00)
            {
                Count++;
            }

            if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[24] != 0x01 || DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[25] != 0x00)
            {
                Count++;
            }

            if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[28] != 0x01 || DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[29] != 0x00)
            {
                Count++;
            }

            if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[32] != 0x01 || DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[33] != 0x00)
            {
                Count++;
            }

            if (Count == 7)
            {
                // Button_Back_Click restores the z-order and hides the editor before the pending
                // map reverts.
                if (Canvas_MacroSetting.Visibility == Visibility.Visible)
                    Button_Back_Click(null, null);
                Button_RenameMacro.Visibility = Visibility.Hidden;
                DataCenter._MainWindow._content.Text = TryFindResource("T_String_NeedbuttonL") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                // These selector changes run before the revert loop, so any bytes their handlers
                // write into the pending map are overwritten by the copy from Button_Data.
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 0;
                for (int a = 0; a < 118; a++)
                {
                    DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[a] = DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[a];
                }
                return false;
            }

            // Passing commits all 118 bytes, so every caller that gets true already has
            // Button_Data matching the pending map.
            for (int a = 0; a < 118; a++)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[a] = DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[a];
            }

            return true;
        }

        /// <summary>
        /// Sets mouse state to false, validates and commits the pending map, then hands the device
        /// write to a worker. On rejection, mouse state is set back to true at once, since no
        /// worker will do it.
        /// </summary>
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Device_Mouse_GM20.Set_MouseState(false);
            if (CheckButtonL())
            {
                // Disabling the panel blocks further edits until Button_Illumination re-enables it
                // on the UI thread.
                Canvas_PopContent.IsEnabled = false;
                Thread_Reset = new Thread(Button_Illumination);
                Thread_Reset.Priority = ThreadPriority.AboveNormal;
                Thread_Reset.Start();
            }
            else
            {
                DataCenter._MainWindow.Device_Mouse_GM20.Set_MouseState(true);
            }

        }

        /// <summary>
        /// Waits 100 ms off the UI thread, then queues the write on the dispatcher. When the
        /// current button holds a macro (0x11), that macro is read from the device, shown,
        /// re-encoded and written, and the macro assignment is written into the pending map again.
        /// The pending map is then copied to Button_Data and sent, labels refresh, mouse state goes
        /// back to true, and the panel is re-enabled.
        /// </summary>
        private void Button_Illumination()
        {
            Thread.Sleep(100);

            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                // The check reads the committed Button_Data, which CheckButtonL already updated in
                // Button_Apply_Click.
                if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[8 + 4 * DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber] == 0x11)
                {
                    HookHandle.Mouse_MacroAllStepList.Clear();
                    HookHandle.Mouse_myStringLists.Clear();
                    DataCenter._MainWindow.Device_Mouse_GM20.Get_OneMacroData();
                    ShowMacro();
                    MacroData();
                    DataCenter._MainWindow.Device_Mouse_GM20.Set_MouseState(false);
                    DataCenter._MainWindow.Device_Mouse_GM20.Set_MacroData();
                    ButtonFunction_MacroTemp();
                }
                // ButtonFunction_MacroTemp can change the pending map, so it is copied once more
                // before Set_Button_Data.
                for (int a = 0; a < 118; a++)
                {
                    DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[a] = DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[a];
                }
                DataCenter._MainWindow.Device_Mouse_GM20.Set_Button_Data();
                UIButtonStringChange();
                Canvas_PopContent.IsEnabled = true;
                DataCenter._MainWindow.Device_Mouse_GM20.Set_MouseState(true);
            }));
        }

        /// <summary>
        /// Mouse state is false while the new level is written; afterwards, DPI data and flags are
        /// reread and the sliders refreshed for that level.
        /// </summary>
        private void ComboBox_DPISwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataCenter._MainWindow.Device_Mouse_GM20.Set_MouseState(false);
            DataCenter._MainWindow.Device_Mouse_GM20.DPILevel = Convert.ToByte(ComboBox_DPISwitch.SelectedIndex);
            DataCenter._MainWindow.Device_Mouse_GM20.Set_DPI_Data(DataCenter._MainWindow.Device_Mouse_GM20.DPILevel);
            DataCenter._MainWindow.Device_Mouse_GM20.Set_MouseState(true);
            LoadDataFromDevice_DPI();
            UILoadDataFromProfile_DPI();
        }

        /// <summary>
        /// Only changes LiftDistance on the device object; no device write happens here.
        /// Sensor_Illumination later calls Set_Profile_Data. Index -1 keeps the previous value.
        /// </summary>
        private void ComboBox_LiftDistanceSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ComboBox_LiftDistanceSwitch.SelectedIndex == 0)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.LiftDistance = 0x07;
            }
            else if (ComboBox_LiftDistanceSwitch.SelectedIndex == 1)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.LiftDistance = 0x10;
            }
            else if (ComboBox_LiftDistanceSwitch.SelectedIndex == 2)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.LiftDistance = 0x1F;
            }
        }

        /// <summary>
        /// Inverse of the polling map in UILoadDataFromProfile; this also changes the field only,
        /// and index -1 keeps the previous value.
        /// </summary>
        private void ComboBox_PollingRateSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ComboBox_PollingRateSwitch.SelectedIndex == 3)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.PollingRate = 0x01;
            }
            else if (ComboBox_PollingRateSwitch.SelectedIndex == 2)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.PollingRate = 0x02;
            }
            else if (ComboBox_PollingRateSwitch.SelectedIndex == 1)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.PollingRate = 0x04;
            }
            else if (ComboBox_PollingRateSwitch.SelectedIndex == 0)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.PollingRate = 0x08;
            }
        }

        #region DPI小視窗
        /// <summary>
        /// Stores "True" in the flag for the current profile and DPI level and switches to the
        /// separate X/Y sliders. The flag reaches its file only when Sensor_Illumination writes it.
        /// </summary>
        private void CheckBox_IndependentDPI_Checked(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MainWindow.Device_Mouse_GM20.IndependentDPI != null)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.IndependentDPI[DataCenter._MainWindow.Device_Mouse_GM20.Profile, DataCenter._MainWindow.Device_Mouse_GM20.DPILevel] = CheckBox_IndependentDPI.IsChecked.ToString();
            }
            DPIAll.Visibility = Visibility.Hidden;
            DPIXY.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Stores "False" for the current profile and level and shows the single shared slider.
        /// </summary>
        private void CheckBox_IndependentDPI_Unchecked(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MainWindow.Device_Mouse_GM20.IndependentDPI != null)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.IndependentDPI[DataCenter._MainWindow.Device_Mouse_GM20.Profile, DataCenter._MainWindow.Device_Mouse_GM20.DPILevel] = CheckBox_IndependentDPI.IsChecked.ToString();
            }
            DPIAll.Visibility = Visibility.Visible;
            DPIXY.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Disables the panel and starts the sensor worker.
        /// </summary>
        private void Sensor_Apply_Click(object sender, RoutedEventArgs e)
        {
            Canvas_PopContent.IsEnabled = false;
            Thread_Reset = new Thread(Sensor_Illumination);
            Thread_Reset.Priority = ThreadPriority.AboveNormal;
            Thread_Reset.Start();
        }

        /// <summary>
        /// Runs on the dispatcher after 100 ms. Each DPI text is rounded down to a multiple of 100,
        /// put through its slider (whose 1-to-240 range bounds the value), then written back as
        /// slider * 100. Example: "1650" gives (1650 - 50) / 100 = 16, then "1600"; "30000" gives
        /// 300, held at 240, then "24000". Profile data, lift distance, polling rate and DPI are
        /// then sent, and the independent flag is saved.
        /// </summary>
        private void Sensor_Illumination()
        {
            Thread.Sleep(100);

            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                // These checks compare the typed value, in hundreds, against the slider bounds
                // before the rounding step assigns the final value.
                if (Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) / 100 > 240)
                {
                    Slider_DPI_All._slider.Value = 240;
                }
                if (Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) / 100 < 1)
                {
                    Slider_DPI_All._slider.Value = 1;
                }
                Slider_DPI_All._slider.Value = (Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) - Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) % 100) / 100;
                Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();

                if (Convert.ToInt32(Slider_DPI_X.TextBox_DPI.Text) / 100 > 240)
                {
                    Slider_DPI_X._slider.Value = 240;
                }
                if (Convert.ToInt32(Slider_DPI_X.TextBox_DPI.Text) / 100 < 1)
                {
                    Slider_DPI_X._slider.Value = 1;
                }
                Slider_DPI_X._slider.Value = (Convert.ToInt32(Slider_DPI_X.TextBox_DPI.Text) - Convert.ToInt32(Slider_DPI_X.TextBox_DPI.Text) % 100) / 100;
                Slider_DPI_X.TextBox_DPI.Text = (Slider_DPI_X._slider.Value * 100).ToString();

                if (Convert.ToInt32(Slider_DPI_Y.TextBox_DPI.Text) / 100 > 240)
                {
                    Slider_DPI_Y._slider.Value = 240;
                }
                if (Convert.ToInt32(Slider_DPI_Y.TextBox_DPI.Text) / 100 < 1)
                {
                    Slider_DPI_Y._slider.Value = 1;
                }
                Slider_DPI_Y._slider.Value = (Convert.ToInt32(Slider_DPI_Y.TextBox_DPI.Text) - Convert.ToInt32(Slider_DPI_Y.TextBox_DPI.Text) % 100) / 100;
                Slider_DPI_Y.TextBox_DPI.Text = (Slider_DPI_Y._slider.Value * 100).ToString();

                // Mouse state stays false from here until every sensor write has been issued.
                DataCenter._MainWindow.Device_Mouse_GM20.Set_MouseState(false);
                DataCenter._MainWindow.Device_Mouse_GM20.Set_Profile_Data();

                // Lift distance and polling rate are also reported by name through
                // SendActionToSDK; selection -1 sends nothing.
                switch (ComboBox_LiftDistanceSwitch.SelectedIndex)
                {
                    case 0:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_GM20_Low");
                        break;
                    case 1:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_GM20_Medium");
                        break;
                    case 2:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_GM20_High");
                        break;
                }

                switch (ComboBox_PollingRateSwitch.SelectedIndex)
                {
                    case 0:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM20_125");
                        break;
                    case 1:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM20_250");
                        break;
                    case 2:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM20_500");
                        break;
                    case 3:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM20_1000");
                        break;
                }

                // With independent DPI on, X and Y are stored and sent separately; otherwise the
                // shared value goes to both fields and a single value is sent. Example: X 1600 and
                // Y 800 send "Mouse_DPI_GM20_1600_800".
                if (CheckBox_IndependentDPI.IsChecked == true)
                {
                    DataCenter._MainWindow.Device_Mouse_GM20.DPI_X = Convert.ToInt32(Slider_DPI_X.TextBox_DPI.Text);
                    DataCenter._MainWindow.Device_Mouse_GM20.DPI_Y = Convert.ToInt32(Slider_DPI_Y.TextBox_DPI.Text);
                    DataCenter._MainWindow.SendActionToSDK("Mouse_DPI_GM20_" + Slider_DPI_X.TextBox_DPI.Text + "_" + Slider_DPI_Y.TextBox_DPI.Text);
                }
                else
                {
                    DataCenter._MainWindow.Device_Mouse_GM20.DPI_X = Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text);
                    DataCenter._MainWindow.Device_Mouse_GM20.DPI_Y = Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text);
                    DataCenter._MainWindow.SendActionToSDK("Mouse_DPI_GM20_" + Slider_DPI_All.TextBox_DPI.Text);
                }

                // The flag file for this profile and DPI level gets "True" or "False", the text
                // LoadDataFromDevice reads back with ReadLine.
                DirectoryDetect();
                using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Independent_" + DataCenter._MainWindow.Device_Mouse_GM20.Profile.ToString() + "_" + DataCenter._MainWindow.Device_Mouse_GM20.DPILevel.ToString(),
                                                  FileMode.OpenOrCreate))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        sw.WriteLine(CheckBox_IndependentDPI.IsChecked.Value.ToString());
                    }
                }

                DataCenter._MainWindow.Device_Mouse_GM20.Set_DPI_XY_Data();
                DataCenter._MainWindow.Device_Mouse_GM20.Set_MouseState(true);
                Canvas_PopContent.IsEnabled = true;
            }));
        }

        /// <summary>
        /// On Enter, clamps the typed DPI to 100..24000 in steps of 100 and moves the matching
        /// slider. The shared box drives all three sliders; the X and Y boxes drive only their own.
        /// Examples: "25099" becomes 24000; "1650" becomes 1600 with slider 16; "50" becomes 0 and
        /// then 100. A box left empty on any key becomes "100".
        /// </summary>
        private void TextBox_DPI_KeyUp(object sender, KeyEventArgs e)
        {
            if ((sender as TextBox).Text == "")
                (sender as TextBox).Text = "100";
            int tmp_Dpi;
            if (e.Key == Key.Return && int.TryParse((sender as TextBox).Text, out tmp_Dpi))
            {
                (sender as TextBox).Text = tmp_Dpi.ToString();
                if (tmp_Dpi > 24000)
                {
                    tmp_Dpi = 24000;
                    (sender as TextBox).Text = "24000";
                }
                // Subtracting the remainder rounds down to a multiple of 100, e.g. 999 becomes
                // 900.
                tmp_Dpi -= tmp_Dpi % 100;
                if (tmp_Dpi < 100)
                {
                    tmp_Dpi = 100;
                    (sender as TextBox).Text = "100";
                }

                // IsFocused shows which of the three boxes raised the key, since the handler is
                // shared.
                if (Slider_DPI_All.TextBox_DPI.IsFocused)
                {
                    Slider_DPI_All._slider.Value = (tmp_Dpi / 100);
                    Slider_DPI_All.TextBox_DPI.Text = tmp_Dpi.ToString();
                    Slider_DPI_X._slider.Value = (tmp_Dpi / 100);
                    Slider_DPI_X.TextBox_DPI.Text = tmp_Dpi.ToString();
                    Slider_DPI_Y._slider.Value = (tmp_Dpi / 100);
                    Slider_DPI_Y.TextBox_DPI.Text = tmp_Dpi.ToString();
                }
                else if (Slider_DPI_X.TextBox_DPI.IsFocused)
                {
                    Slider_DPI_X._slider.Value = (tmp_Dpi / 100);
                    Slider_DPI_X.TextBox_DPI.Text = tmp_Dpi.ToString();
                }
                else if (Slider_DPI_Y.TextBox_DPI.IsFocused)
                {
                    Slider_DPI_Y._slider.Value = (tmp_Dpi / 100);
                    Slider_DPI_Y.TextBox_DPI.Text = tmp_Dpi.ToString();
                }
            }
        }
        #endregion

        #region Macro
        /// <summary>
        /// Maps the chosen macro slot (0 to 19) to a fixed pair of start-index bytes on the device
        /// object; MacroData writes the pair into header bytes 2 and 3 of the macro buffer. Index
        /// -1 keeps the previous pair.
        /// </summary>
        private void ComboBox_MacroStitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ComboBox_MacroStitch.SelectedIndex == 0)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0x78;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x04;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 1)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0x40;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x05;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 2)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0x08;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x06;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 3)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0xD0;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x06;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 4)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0x98;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x07;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 5)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0x60;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x08;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 6)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0x28;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x09;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 7)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0xF0;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x09;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 8)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0xB8;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x0a;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 9)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0x80;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x0b;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 10)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0x48;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x0c;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 11)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0x10;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x0d;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 12)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0xD8;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x0d;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 13)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0xA0;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x0e;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 14)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0x68;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x0f;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 15)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0x30;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x10;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 16)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0xf8;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x10;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 17)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0xC0;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x11;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 18)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0x88;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x12;
            }
            else if (ComboBox_MacroStitch.SelectedIndex == 19)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low = 0x50;
                DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High = 0x13;
            }

        }

        /// <summary>
        /// Decodes MacroData into list steps. Each step takes a 6-byte slot from offset 8: the type
        /// byte, the key or button code, a zero, then three bytes that carry the following step's
        /// delay. Types 0x84/0x04 are key press/release, named through Scan2Hid. Types 0x81/0x01
        /// are mouse-button press/release, named from resources.
        /// </summary>
        private void ShowMacro()
        {
            int TempIndex = 1;
            int temp_ = 0;
            while (true)
            {
                HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);
                // A zero type byte marks the end of the steps.
                if (DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + temp_] == 0)
                {
                    break;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + temp_] == 0x84 || DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + temp_] == 0x04)
                {
                    HookHandle.MacroOneStep_Mouse.MouseHIDCode = DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + temp_ + 1];

                    if (DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + temp_] == 0x84)
                    {
                        HookHandle.Mouse_keyString = (TryFindResource("T_String_Press") as string) + " ";
                    }
                    else if (DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + temp_] == 0x04)
                    {
                        HookHandle.Mouse_keyString = (TryFindResource("T_String_Release") as string) + " ";
                    }
                    HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + temp_ + 1]);
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + temp_] == 0x81 || DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + temp_] == 0x1)
                {
                    HookHandle.MacroOneStep_Mouse.MouseHIDCode = DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + temp_ + 1];

                    if (DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + temp_] == 0x81)
                    {
                        HookHandle.Mouse_keyString = (TryFindResource("T_String_Press") as string) + " ";
                    }
                    else if (DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + temp_] == 0x01)
                    {
                        HookHandle.Mouse_keyString = (TryFindResource("T_String_Release") as string) + " ";
                    }
                    // Mouse-button codes 1, 2, 4, 0x08 and 0x10 pick a button text; any other code
                    // adds no name after the Press/Release text.
                    if (HookHandle.MacroOneStep_Mouse.MouseHIDCode == 1)
                    {
                        HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonL") as string;
                    }
                    else if (HookHandle.MacroOneStep_Mouse.MouseHIDCode == 2)
                    {
                        HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonR") as string;
                    }
                    else if (HookHandle.MacroOneStep_Mouse.MouseHIDCode == 4)
                    {
                        HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonM") as string;
                    }
                    else if (HookHandle.MacroOneStep_Mouse.MouseHIDCode == 0x08)
                    {
                        HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonX1") as string;
                    }
                    else if (HookHandle.MacroOneStep_Mouse.MouseHIDCode == 0x10)
                    {
                        HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonX2") as string;
                    }
                }
                // The first step has no delay. Later steps read a little-endian count of 10 ms
                // units from the two bytes just before their own slot. Example: at temp_ 6, bytes
                // 12 and 13 hold 44 and 1, so (44 + 1 * 256) * 10 = 3000 ms.
                if (temp_ == 0)
                {
                    HookHandle.MacroOneStep_Mouse._delaytime = 0;
                }
                else
                {
                    HookHandle.MacroOneStep_Mouse._delaytime = (DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + temp_ + 1 - 3] + DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + temp_ + 2 - 3] * 256) * 10;
                }

                // The step is added to the bound list and also appended as four strings (index,
                // text, delay, code), the layout that MacroData, the move buttons and delete rely
                // on.
                HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);
                HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                HookHandle.MacroOneStep_Mouse.index = TempIndex;
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse._delaytime.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());
                ListView_MacroSetting.ScrollIntoView(HookHandle.MacroOneStep_Mouse);
                TempIndex++;
                HookHandle.MacroOneStep_Mouse = null;
                temp_ += 6;
            }
        }

        /// <summary>
        /// Opens the editor over the button page: it switches to the macro Apply button, saves the
        /// z-index of StackPanel_Rename and sends that panel to -1, binds the list view, and reads
        /// the selected slot's macro from the device into it.
        /// </summary>
        private void Button_Macro_Editor_Click(object sender, RoutedEventArgs e)
        {
            // UI platform 2 gets a white editor background.
            if (DataCenter.PlatformInfo.UI_Platform == 2)
            {
                Canvas_MacroSetting.Background = new SolidColorBrush(Color.FromRgb(255, 255, 255));
            }
            HookHandle.Mouse_MacroAllStepList.Clear();
            HookHandle.Mouse_myStringLists.Clear();
            Macro_Apply.Visibility = Visibility.Visible;
            Button_Apply.Visibility = Visibility.Hidden;
            Canvas_MacroSetting.Visibility = Visibility.Visible;
            MacroSettingBorder.Visibility = Visibility.Visible;
            // The z-index saved here is restored by Button_Back_Click and Reset_Illumination.
            Zindex_temp = Panel.GetZIndex(StackPanel_Rename);
            Panel.SetZIndex(StackPanel_Rename, -1);
            CheckBox_MacroRecord.Visibility = Visibility.Visible;
            RadioButton_RecordDelayTime.IsChecked = true;
            ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
            DataCenter._MainWindow.Device_Mouse_GM20.Get_OneMacroData();
            ShowMacro();
            Button_RenameMacro.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Encodes the flat string list back into the macro buffer. The first 208 bytes are
        /// cleared, an 8-byte header is written with the selected slot's start-index pair in bytes
        /// 2 and 3, and each step gets a 6-byte slot from offset 8. Because the buffer is zeroed,
        /// the slot after the last step keeps a zero type byte, which ShowMacro reads as the end.
        /// </summary>
        private void MacroData()
        {
            Array.Clear(DataCenter._MainWindow.Device_Mouse_GM20.MacroData, 0, 208);
            DataCenter._MainWindow.Device_Mouse_GM20.MacroData[0] = 0x04;
            DataCenter._MainWindow.Device_Mouse_GM20.MacroData[1] = 0xA2;
            DataCenter._MainWindow.Device_Mouse_GM20.MacroData[2] = DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_Low;
            DataCenter._MainWindow.Device_Mouse_GM20.MacroData[3] = DataCenter._MainWindow.Device_Mouse_GM20.MacroData_StartIndex_High;
            DataCenter._MainWindow.Device_Mouse_GM20.MacroData[4] = 0xC8;
            DataCenter._MainWindow.Device_Mouse_GM20.MacroData[5] = 0x00;
            DataCenter._MainWindow.Device_Mouse_GM20.MacroData[6] = 0x00;
            DataCenter._MainWindow.Device_Mouse_GM20.MacroData[7] = 0x00;

            int temp_ = 0;
            for (int a = 0; a < HookHandle.Mouse_myStringLists.Count; a = a + 4)
            {
                // The first step writes only its own three bytes, since there is no earlier slot
                // to hold a delay.
                if (a == 0)
                {
                    // The step kind comes from searching the instruction text for the localized
                    // Button, Press and Release strings, so entries must carry the same resource
                    // texts that ShowMacro and the recorder put there.
                    if (HookHandle.Mouse_myStringLists[a + 1].IndexOf(TryFindResource("T_String_Button") as string) > -1)
                    {
                        if (HookHandle.Mouse_myStringLists[a + 1].IndexOf(TryFindResource("T_String_Press") as string) > -1)
                        {
                            DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + temp_] = 0x81;
                        }
                        else if (HookHandle.Mouse_myStringLists[a + 1].IndexOf(TryFindResource("T_String_Release") as string) > -1)
                        {
                            DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + temp_] = 0x01;
                        }
                        DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + temp_ + 1] = Convert.ToByte(HookHandle.Mouse_myStringLists[a + 3]);
                        DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + temp_ + 2] = 0x00;
                    }
                    else
                    {
                        if (HookHandle.Mouse_myStringLists[a + 1].IndexOf(TryFindResource("T_String_Press") as string) > -1)
                        {
                            DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + temp_] = 0x84;
                        }
                        else if (HookHandle.Mouse_myStringLists[a + 1].IndexOf(TryFindResource("T_String_Release") as string) > -1)
                        {
                            DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + temp_] = 0x04;
                        }
                        DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + temp_ + 1] = Convert.ToByte(HookHandle.Mouse_myStringLists[a + 3]);
                        DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + temp_ + 2] = 0x00;
                    }
                }
                else if (HookHandle.Mouse_myStringLists[a + 1].IndexOf(TryFindResource("T_String_Button") as string) > -1)
                {
                    if (HookHandle.Mouse_myStringLists[a + 1].IndexOf(TryFindResource("T_String_Press") as string) > -1)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + temp_] = 0x81;
                    }
                    else if (HookHandle.Mouse_myStringLists[a + 1].IndexOf(TryFindResource("T_String_Release") as string) > -1)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + temp_] = 0x01;
                    }
                    DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + temp_ + 1] = Convert.ToByte(HookHandle.Mouse_myStringLists[a + 3]);
                    DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + temp_ + 2] = 0x00;
                    DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + temp_ - 3] = 0x06;
                    DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + temp_ - 2] = Convert.ToByte((Convert.ToInt32(HookHandle.Mouse_myStringLists[a + 2]) / 10) % 256);
                    DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + temp_ - 1] = Convert.ToByte((Convert.ToInt32(HookHandle.Mouse_myStringLists[a + 2]) / 10) / 256);
                }
                else
                {
                    if (HookHandle.Mouse_myStringLists[a + 1].IndexOf(TryFindResource("T_String_Press") as string) > -1)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + temp_] = 0x84;
                    }
                    else if (HookHandle.Mouse_myStringLists[a + 1].IndexOf(TryFindResource("T_String_Release") as string) > -1)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + temp_] = 0x04;
                    }
                    DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + temp_ + 1] = Convert.ToByte(HookHandle.Mouse_myStringLists[a + 3]);
                    DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + temp_ + 2] = 0x00;
                    DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + temp_ - 3] = 0x06;
                    DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + temp_ - 2] = Convert.ToByte((Convert.ToInt32(HookHandle.Mouse_myStringLists[a + 2]) / 10) % 256);
                    DataCenter._MainWindow.Device_Mouse_GM20.MacroData[8 + temp_ - 1] = Convert.ToByte((Convert.ToInt32(HookHandle.Mouse_myStringLists[a + 2]) / 10) / 256);
                }
                temp_ += 6;
            }
        }

        /// <summary>
        /// Imports an exported macro: the file is decrypted with CryptorEngine and split on commas.
        /// Field 0 must equal the current mouse type. The fields from 1 up to the next-to-last
        /// become MacroData bytes from index 0; export ends every value with a comma, which leaves
        /// an empty last field. Any exception shows the data error message.
        /// </summary>
        private void Button_Import_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog Openfile = new OpenFileDialog();

            bool? result = Openfile.ShowDialog();
            if (result == true)
            {
                using (FileStream readread = File.OpenRead(Openfile.FileName))
                {
                    byte[] array = new byte[readread.Length];
                    readread.Read(array, 0, array.Length);
                    try
                    {
                    string[] value = CryptorEngine.Decrypt(System.Text.Encoding.UTF8.GetString(array, 0, array.Length), true).Split(',');
                    // A file exported for another mouse type is refused before any byte is
                    // changed.
                    if (value[0] != Convert.ToString(DataCenter._MainWindow.MouseType))
                    {
                        DataCenter._MainWindow._content.Text = TryFindResource("StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                        return;
                    }
                    HookHandle.Mouse_MacroAllStepList.Clear();
                    HookHandle.Mouse_myStringLists.Clear();
                    // Example: "<type>,b0,b1,b2," splits into five fields, and fields 1 to 3 fill
                    // MacroData[0] to MacroData[2].
                    for (int a = 1; a < (value.Length - 1); a++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM20.MacroData[a - 1] = Convert.ToByte(value[a]);
                    }

                    ShowMacro();
                    }
                    catch (Exception)
                    {
                        DataCenter._MainWindow._content.Text = TryFindResource("StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Exports the macro as the mouse type followed by every MacroData byte, each ending with a
        /// comma, encrypted with CryptorEngine. MacroData is rebuilt from the current list first,
        /// so the exported bytes match what the editor shows.
        /// </summary>
        private void Button_Export_Click(object sender, RoutedEventArgs e)
        {
            string countm = "";

            SaveFileDialog savefile = new SaveFileDialog();

            savefile.FileName = ComboBox_MacroStitch.Text;

            // GM20MacroData is rebuilt from the type name on each export, so earlier exports leave
            // nothing behind in it.
            DataCenter._MainWindow.Device_Mouse_GM20.GM20MacroData = Convert.ToString(DataCenter._MainWindow.MouseType) + ",";
            MacroData();
            for (int a = 0; a < DataCenter._MainWindow.Device_Mouse_GM20.MacroData.Length; a++)
            {
                DataCenter._MainWindow.Device_Mouse_GM20.GM20MacroData = DataCenter._MainWindow.Device_Mouse_GM20.GM20MacroData + DataCenter._MainWindow.Device_Mouse_GM20.MacroData[a].ToString() + ",";
            }
            countm = DataCenter._MainWindow.Device_Mouse_GM20.GM20MacroData;

            savefile.DefaultExt = ".txt";
            savefile.Filter = "Text documents (.txt)|*.txt";
            bool? result = savefile.ShowDialog();
            if (result == true)
            {
                // The existing file is set to Normal attributes first, so a read-only file can
                // still be deleted and replaced.
                if (File.Exists(savefile.FileName))
                {
                    File.SetAttributes(savefile.FileName, FileAttributes.Normal);
                    File.Delete(savefile.FileName);
                }
                File.WriteAllText(savefile.FileName, CryptorEngine.Encrypt(countm, true));
            }
        }

        /// <summary>
        /// Moves the selected step up by swapping its text, delay and code with the step above in
        /// the flat list. The index strings stay in place, so the numbering stays in order.
        /// Example: selecting step 2 swaps strings 5 to 7 with strings 9 to 11.
        /// </summary>
        private void Button_UpLine_Click(object sender, RoutedEventArgs e)
        {
            int Select_Index = ListView_MacroSetting.SelectedIndex;
            if (Select_Index >= 1)
            {
                HookHandle.MacroOneStep temp_MacroOneStep = new HookHandle.MacroOneStep(0);

                temp_MacroOneStep._delaytime = int.Parse(HookHandle.Mouse_myStringLists[(Select_Index - 1) * 4 + 2]);
                temp_MacroOneStep.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[(Select_Index - 1) * 4 + 3]);
                temp_MacroOneStep.instruction = HookHandle.Mouse_myStringLists[(Select_Index - 1) * 4 + 1];
                HookHandle.Mouse_myStringLists[(Select_Index - 1) * 4 + 2] = HookHandle.Mouse_myStringLists[(Select_Index) * 4 + 2];
                HookHandle.Mouse_myStringLists[(Select_Index - 1) * 4 + 3] = HookHandle.Mouse_myStringLists[(Select_Index) * 4 + 3];
                HookHandle.Mouse_myStringLists[(Select_Index - 1) * 4 + 1] = HookHandle.Mouse_myStringLists[(Select_Index) * 4 + 1];
                HookHandle.Mouse_myStringLists[(Select_Index) * 4 + 2] = temp_MacroOneStep._delaytime.ToString();
                HookHandle.Mouse_myStringLists[(Select_Index) * 4 + 3] = temp_MacroOneStep.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[(Select_Index) * 4 + 1] = temp_MacroOneStep.instruction;

                // The bound list is rebuilt from the flat list so the view shows the swapped
                // values.
                HookHandle.Mouse_MacroAllStepList.Clear();
                for (int a = 0; a < HookHandle.Mouse_myStringLists.Count; a = a + 4)
                {
                    HookHandle.MacroOneStep Temp = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(Temp);
                    Temp._delaytime = int.Parse(HookHandle.Mouse_myStringLists[0 + a + 2]);
                    Temp.index = int.Parse(HookHandle.Mouse_myStringLists[0 + a]);
                    Temp.instruction = HookHandle.Mouse_myStringLists[0 + a + 1];
                    Temp.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[0 + a + 3]);
                    ListView_MacroSetting.ScrollIntoView(Temp);
                }

                // The selection follows the moved step; UpdateLayout creates the item containers
                // so ContainerFromIndex can return the row to focus.
                ListView_MacroSetting.SelectedIndex = Select_Index - 1;
                ListView_MacroSetting.UpdateLayout();
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
            }
            else
            {
                // At the top there is nothing to swap, so only focus is restored.
                if (ListView_MacroSetting.SelectedIndex == 0)
                {
                    (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(0) as ListViewItem).Focus();
                }
            }
        }

        /// <summary>
        /// Moves the selected step down the same way, swapping with the next group of four strings;
        /// for the last step only focus is restored.
        /// </summary>
        private void Button_DownLine_Click(object sender, RoutedEventArgs e)
        {
            int Select_Index = ListView_MacroSetting.SelectedIndex;
            // Count / 4 - 1 is the last step index, so with 5 steps indexes 0 to 3 can move down.
            if (Select_Index >= 0 && Select_Index < (HookHandle.Mouse_myStringLists.Count / 4 - 1))
            {
                HookHandle.MacroOneStep temp_MacroOneStep = new HookHandle.MacroOneStep(0);

                temp_MacroOneStep._delaytime = int.Parse(HookHandle.Mouse_myStringLists[(Select_Index + 1) * 4 + 2]);
                temp_MacroOneStep.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[(Select_Index + 1) * 4 + 3]);
                temp_MacroOneStep.instruction = HookHandle.Mouse_myStringLists[(Select_Index + 1) * 4 + 1];
                HookHandle.Mouse_myStringLists[(Select_Index + 1) * 4 + 2] = HookHandle.Mouse_myStringLists[(Select_Index) * 4 + 2];
                HookHandle.Mouse_myStringLists[(Select_Index + 1) * 4 + 3] = HookHandle.Mouse_myStringLists[(Select_Index) * 4 + 3];
                HookHandle.Mouse_myStringLists[(Select_Index + 1) * 4 + 1] = HookHandle.Mouse_myStringLists[(Select_Index) * 4 + 1];
                HookHandle.Mouse_myStringLists[(Select_Index) * 4 + 2] = temp_MacroOneStep._delaytime.ToString();
                HookHandle.Mouse_myStringLists[(Select_Index) * 4 + 3] = temp_MacroOneStep.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[(Select_Index) * 4 + 1] = temp_MacroOneStep.instruction;

                HookHandle.Mouse_MacroAllStepList.Clear();
                for (int a = 0; a < HookHandle.Mouse_myStringLists.Count; a = a + 4)
                {
                    HookHandle.MacroOneStep Temp = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(Temp);
                    Temp._delaytime = int.Parse(HookHandle.Mouse_myStringLists[0 + a + 2]);
                    Temp.index = int.Parse(HookHandle.Mouse_myStringLists[0 + a]);
                    Temp.instruction = HookHandle.Mouse_myStringLists[0 + a + 1];
                    Temp.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[0 + a + 3]);
                    ListView_MacroSetting.ScrollIntoView(Temp);
                }

                ListView_MacroSetting.SelectedIndex = Select_Index + 1;

                ListView_MacroSetting.UpdateLayout();
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
            }
            else
            {
                if (ListView_MacroSetting.SelectedIndex >= 0 && ListView_MacroSetting.SelectedIndex == HookHandle.Mouse_MacroAllStepList.Count - 1)
                {
                    (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1) as ListViewItem).Focus();
                }
            }
        }

        /// <summary>
        /// Deletes the selected step by shifting every later group of four strings back one group,
        /// then removing the last four strings. Example: with 3 steps and step 1 selected, group 0
        /// is copied onto itself, group 2 moves into group 1, and strings 8 to 11 are removed. The
        /// index strings are rewritten from 0 upward.
        /// </summary>
        private void Button_DeleteLine_Click(object sender, RoutedEventArgs e)
        {
            int Select_Index = ListView_MacroSetting.SelectedIndex;
            if (Select_Index >= 0)
            {
                HookHandle.Mouse_MacroAllStepList.Clear();
                int CleanCount = HookHandle.Mouse_myStringLists.Count;
                int Compare_Index = 0;
                int Num_Index = 0;
                // The loop stops at Count - 4 because the last group is only a source; its place
                // is removed afterwards.
                for (int a = 0; a < HookHandle.Mouse_myStringLists.Count - 4; a = a + 4)
                {
                    if (a == (Select_Index * 4))
                    {
                        Compare_Index = Compare_Index + 4;
                    }
                    HookHandle.Mouse_myStringLists[a + 0] = Num_Index.ToString();
                    HookHandle.Mouse_myStringLists[a + 1] = HookHandle.Mouse_myStringLists[Compare_Index + 1];
                    HookHandle.Mouse_myStringLists[a + 2] = HookHandle.Mouse_myStringLists[Compare_Index + 2];
                    HookHandle.Mouse_myStringLists[a + 3] = HookHandle.Mouse_myStringLists[Compare_Index + 3];

                    Compare_Index = Compare_Index + 4;
                    Num_Index++;
                }
                // Removing from the end downward keeps each CleanCount-based position valid while
                // the list shrinks.
                HookHandle.Mouse_myStringLists.RemoveAt(CleanCount - 1);
                HookHandle.Mouse_myStringLists.RemoveAt(CleanCount - 2);
                HookHandle.Mouse_myStringLists.RemoveAt(CleanCount - 3);
                HookHandle.Mouse_myStringLists.RemoveAt(CleanCount - 4);
                for (int a = 0; a < HookHandle.Mouse_myStringLists.Count; a = a + 4)
                {
                    HookHandle.MacroOneStep Temp = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(Temp);
                    Temp._delaytime = int.Parse(HookHandle.Mouse_myStringLists[0 + a + 2]);
                    Temp.index = int.Parse(HookHandle.Mouse_myStringLists[0 + a]);
                    Temp.instruction = HookHandle.Mouse_myStringLists[0 + a + 1];
                    Temp.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[0 + a + 3]);
                    ListView_MacroSetting.ScrollIntoView(Temp);
                }

                // The same position stays selected; if the selection ends up -1 after the last
                // step was deleted, the new last step is selected instead.
                ListView_MacroSetting.SelectedIndex = Select_Index;
                if (ListView_MacroSetting.SelectedIndex >= 0)
                {
                    ListView_MacroSetting.UpdateLayout();
                    (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
                }
                else if (ListView_MacroSetting.SelectedIndex == -1)
                {
                    ListView_MacroSetting.SelectedIndex = HookHandle.Mouse_MacroAllStepList.Count - 1;
                    if (ListView_MacroSetting.SelectedIndex >= 0)
                    {
                        ListView_MacroSetting.UpdateLayout();
                        (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1) as ListViewItem)?.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Validates and commits the pending map first. On success, the editor closes and
        /// Macro_Illumination writes the macro; otherwise the editor is only hidden.
        /// </summary>
        private void Button_MacroApply_Click(object sender, RoutedEventArgs e)
        {
            Macro_Apply.Visibility = Visibility.Hidden;
            Button_Apply.Visibility = Visibility.Visible;
            if (CheckButtonL())
            {
                Canvas_PopContent.IsEnabled = false;
                Button_Back_Click(null, null);
                Thread_Reset = new Thread(Macro_Illumination);
                Thread_Reset.Priority = ThreadPriority.AboveNormal;
                Thread_Reset.Start();
            }
            else
            {
                Canvas_MacroSetting.Visibility = Visibility.Hidden;
                CheckBox_MacroRecord.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// On the dispatcher: encodes the list, writes the macro, points the current button at this
        /// slot in the pending map, and runs Button_Apply_Click to commit and send the button data.
        /// Button_Apply_Click starts its own worker, which also re-enables the panel when it
        /// finishes.
        /// </summary>
        private void Macro_Illumination()
        {
            Thread.Sleep(100);

            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                MacroData();
                DataCenter._MainWindow.Device_Mouse_GM20.Set_MouseState(false);
                DataCenter._MainWindow.Device_Mouse_GM20.Set_MacroData();
                ButtonFunction_MacroTemp();
                DataCenter._MainWindow.Device_Mouse_GM20.Set_MouseState(true);
                Button_Apply_Click(null, null);
                UIButtonStringChange();
                Canvas_MacroSetting.Visibility = Visibility.Hidden;
                CheckBox_MacroRecord.Visibility = Visibility.Hidden;
                Button_RenameMacro.Visibility = Visibility.Visible;
                Canvas_PopContent.IsEnabled = true;
            }));
        }

        /// <summary>
        /// Low-level keyboard hook callback used while recording. Key-down and key-up set the Press
        /// or Release text and keep the count of held keys in Mouse_PressCount. A repeated key-down
        /// for the same key as the last recorded press sets Mouse_showString false, so no step is
        /// added. When a step is due, Scan2Hid supplies the key name and HID code and ShowMacroList
        /// adds the step. Returns 0 for every call.
        /// </summary>
        private int KeyboardHookProc(int nCode, int wParam, IntPtr lParam)
        {
            HookHandle.KeyboardHookStruct lKeyBoard = (HookHandle.KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(HookHandle.KeyboardHookStruct));
            if (wParam == HookHandle.WM_KEYDOWN || wParam == HookHandle.WM_SYSKEYDOWN) //鍵盤按下
            {
                HookHandle.Mouse_KeyPress = (int)lKeyBoard.vkCode;
                // Key codes in this fixed set are neither counted nor recorded.
                if (HookHandle.Mouse_KeyPress != 0x5D && HookHandle.Mouse_KeyPress != 0xc1 && HookHandle.Mouse_KeyPress != 0xeb && HookHandle.Mouse_KeyPress != 0xEC &&
                    HookHandle.Mouse_KeyPress != 0xED && HookHandle.Mouse_KeyPress != 0xEE && HookHandle.Mouse_KeyPress != 0xFF)
                {
                    HookHandle.Mouse_keyString = (TryFindResource("T_String_Press") as string) + " ";
                    HookHandle.Mouse_isdown = true;
                    // Only a key-down for a different key than the last recorded press adds to the
                    // held count and produces a step.
                    if (HookHandle.Mouse_tempKeyPress != HookHandle.Mouse_KeyPress)
                    {
                        HookHandle.Mouse_showString = true;
                        HookHandle.Mouse_PressCount = HookHandle.Mouse_PressCount + 1;
                    }
                    else
                    {
                        HookHandle.Mouse_showString = false;
                    }
                    HookHandle.Mouse_Buttondown = true;
                }
            }
            else if (wParam == HookHandle.WM_KEYUP || wParam == HookHandle.WM_SYSKEYUP)   //鍵盤按起
            {
                // Key-ups use the same skip set, tested on the last pressed key code.
                HookHandle.Mouse_KeyRelease = (int)lKeyBoard.vkCode;
                if (HookHandle.Mouse_KeyPress != 0x5D && HookHandle.Mouse_KeyPress != 0xc1 && HookHandle.Mouse_KeyPress != 0xeb && HookHandle.Mouse_KeyPress != 0xEC &&
                    HookHandle.Mouse_KeyPress != 0xED && HookHandle.Mouse_KeyPress != 0xEE && HookHandle.Mouse_KeyPress != 0xFF)
                {
                    HookHandle.Mouse_keyString = (TryFindResource("T_String_Release") as string) + " ";
                    HookHandle.Mouse_isdown = false;
                    if (HookHandle.Mouse_tempKeyRelease != HookHandle.Mouse_KeyRelease)
                    {
                        HookHandle.Mouse_showString = true;
                    }
                    else
                    {
                        HookHandle.Mouse_showString = false;
                    }
                    HookHandle.Mouse_Buttondown = false;
                    // Every accepted key-up lowers the held count, even when no step is shown for
                    // it.
                    HookHandle.Mouse_PressCount = HookHandle.Mouse_PressCount - 1;
                }
            }

            // When a step is due, the key text is completed and the press or release code is
            // remembered for repeat suppression.
            if (HookHandle.Mouse_showString)
            {
                HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.Transfrom_string((int)lKeyBoard.vkCode);
                HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_GM20.MaxMacroNumber;
                // GM20HIDCode becomes the step's fourth string in ShowMacroList, which MacroData
                // later writes as the code byte.
                HookHandle.GM20HIDCode = (byte)DataCenter._MainWindow.Scan2Hid.Transfrom((int)lKeyBoard.vkCode);
                if (HookHandle.Mouse_isdown)
                    HookHandle.Mouse_tempKeyPress = HookHandle.Mouse_KeyPress;
                else
                    HookHandle.Mouse_tempKeyRelease = HookHandle.Mouse_KeyRelease;

                // Once no keys are held, the remembered press and release codes are cleared, so
                // pressing the same key again records a new step.
                if (HookHandle.Mouse_PressCount == 0)
                {
                    HookHandle.Mouse_tempKeyPress = 0;
                    HookHandle.Mouse_tempKeyRelease = 0;
                    HookHandle.Mouse_KeyPress = 0;
                    HookHandle.Mouse_KeyRelease = 0;
                }
            }
            ShowMacroList(HookHandle.MaxMacroNumber);
            return 0;
        }

        /// <summary>
        /// Adds one recorded step when the hook marked one. In record mode the delay is the time
        /// since the previous recorded step; in assign mode it is the assigned value on key-down
        /// and 0 on key-up; the first step gets 0. The delay is cut to a multiple of 10 ms, e.g.
        /// 1237.6 ms floors to 1237 and becomes 1230. Recording stops once MaxMacroCount steps
        /// exist, if that count is above 0.
        /// </summary>
        private void ShowMacroList(int MaxMacroCount)
        {
            if (HookHandle.Mouse_showString)
            {
                HookHandle.Mouse_showString = false;

                double DelayTime = 0;

                DataCenter._MainWindow.endTime = System.DateTime.Now;
                // Record mode measures real time between steps, using beginTime from the previous
                // step.
                if (RadioButton_RecordDelayTime.IsChecked == true)
                {
                    if (HookHandle.Mouse_bFirstKeyRecord == true)
                    {
                        HookHandle.Mouse_bFirstKeyRecord = false;
                        DelayTime = 0;
                    }
                    else
                    {
                        DelayTime = Math.Floor((DataCenter._MainWindow.endTime - DataCenter._MainWindow.beginTime).TotalMilliseconds);
                    }
                }
                else if (RadioButton_AssignDelayTime.IsChecked == true)
                {
                    // An empty assign box is set to "0" and this step keeps delay 0; in that case
                    // the first-step flag is left set.
                    if (TextBox_AssignDelayTime.Text == "")
                    {
                        TextBox_AssignDelayTime.Text = "0";
                    }
                    else if (HookHandle.Mouse_bFirstKeyRecord == true)
                    {
                        HookHandle.Mouse_bFirstKeyRecord = false; //第一次不load assign time
                        DelayTime = 0;
                    }
                    else if (HookHandle.Mouse_isdown == true)
                    {
                        DelayTime = Convert.ToDouble(TextBox_AssignDelayTime.Text);
                    }
                    else
                    {
                        DelayTime = 0;
                    }
                }
                // beginTime restarts on every recorded step, so the next delay is measured from
                // this one.
                DataCenter._MainWindow.beginTime = System.DateTime.Now;

                HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);
                HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);
                // The step is added to the bound list first, so its position in
                // ListView_MacroSetting plus one gives a one-based index.
                HookHandle.MacroOneStep_Mouse.index = ListView_MacroSetting.Items.IndexOf(HookHandle.MacroOneStep_Mouse) + 1;
                HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                HookHandle.MacroOneStep_Mouse._delaytime = Convert.ToInt32(DelayTime) - Convert.ToInt32(DelayTime % 10);
                HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.GM20HIDCode;
                ListView_MacroSetting.ScrollIntoView(HookHandle.MacroOneStep_Mouse);

                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse._delaytime.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());
                HookHandle.Mouse_MacroCount++;
                HookHandle.MacroOneStep_Mouse = null;
                // Mouse_MacroStop is set before unchecking, so CheckBox_MacroRecord_Unchecked
                // takes its stop branch and removes the hook even though the last input came from
                // the keyboard.
                if (MaxMacroCount > 0 && HookHandle.Mouse_MacroCount >= MaxMacroCount)
                {
                    HookHandle.Mouse_MacroStop = true;
                    CheckBox_MacroRecord.IsChecked = false;
                    DataCenter._MainWindow._content.Text = (TryFindResource("T_String_MaxMacro") as string) + " " + MaxMacroCount.ToString();
                    DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Starts recording only when the checkbox was not toggled from the keyboard. It clears
        /// both step lists, disables the controls that would change the macro, resets the step
        /// count and first-step flag, and installs a process-wide low-level keyboard hook that
        /// calls KeyboardHookProc.
        /// </summary>
        private void CheckBox_MacroRecord_Checked(object sender, RoutedEventArgs e)
        {
            // MostRecentInputDevice shows whether the toggle came from the keyboard; a keyboard
            // toggle leaves the hook off.
            if ((System.Windows.Input.InputManager.Current.MostRecentInputDevice as KeyboardDevice) == null)
            {
                Macro_Apply.IsEnabled = false;
                Button_Default.IsEnabled = false;
                Button_Rename.IsEnabled = false;
                HookHandle.Mouse_MacroStop = false;
                HookHandle.Mouse_MacroCount = 0;
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                HookHandle.Mouse_bFirstKeyRecord = true;
                HookHandle.Mouse_MacroAllStepList.Clear();
                HookHandle.Mouse_myStringLists.Clear();
                using (Process curProcess = Process.GetCurrentProcess())
                {
                    using (ProcessModule curModule = curProcess.MainModule)
                    {
                        // The delegate is kept in HookHandle.m_KbdHookProc so the garbage
                        // collector does not free it while native code still calls it.
                        HookHandle.m_KbdHookProc = new HookHandle.HookProc(KeyboardHookProc);
                        HookHandle.m_KbdHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_KEYBOARD_LL, HookHandle.m_KbdHookProc, HookHandle.GetModuleHandle(curModule.ModuleName), 0);
                    }
                }
                // Delay-mode controls stay locked until the Unchecked handler re-enables them.
                RadioButton_RecordDelayTime.IsEnabled = false;
                RadioButton_AssignDelayTime.IsEnabled = false;
                TextBox_AssignDelayTime.IsEnabled = false;
            }
        }

        /// <summary>
        /// While recording, an uncheck driven by the keyboard (a recorded key reaching the
        /// checkbox) is undone by checking it again. A mouse uncheck, or a stop from the step
        /// limit, removes the hook and re-enables the controls.
        /// </summary>
        private void CheckBox_MacroRecord_Unchecked(object sender, RoutedEventArgs e)
        {
            if ((System.Windows.Input.InputManager.Current.MostRecentInputDevice as KeyboardDevice) != null && HookHandle.Mouse_MacroStop == false)
            {
                CheckBox_MacroRecord.IsChecked = true;
            }
            else
            {
                Macro_Apply.IsEnabled = true;
                Button_Default.IsEnabled = true;
                Button_Rename.IsEnabled = true;
                Button_Rename.IsEnabled = true;
                HookHandle.Mouse_MacroCount = 0;
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                // Removing the hook and zeroing the handle ends keystroke capture; Import and
                // Export are enabled here as well.
                HookHandle.UnhookWindowsHookEx(HookHandle.m_KbdHookHandle);
                HookHandle.m_KbdHookHandle = 0;
                RadioButton_RecordDelayTime.IsEnabled = true;
                RadioButton_AssignDelayTime.IsEnabled = true;
                TextBox_AssignDelayTime.IsEnabled = true;
                Button_Macro_Import.IsEnabled = true;
                Button_Macro_Export.IsEnabled = true;
            }
        }

        /// <summary>
        /// Clicking in the assign box selects assign mode.
        /// </summary>
        private void TextBox_AssignDelayTime_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RadioButton_AssignDelayTime.IsChecked = true;
        }

        /// <summary>
        /// Keeps the assign delay between 0 and 65535. Empty text becomes "0"; text that does not
        /// parse is logged and replaced with "0". Each replacement raises this handler again with a
        /// value that passes. At the limit, MacroData stores 65535 / 10 = 6553 units, which fits
        /// the two delay bytes.
        /// </summary>
        private void TextBox_AssignDelayTime_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (TextBox_AssignDelayTime.Text == "")
                {
                    TextBox_AssignDelayTime.Text = "0";
                }
                else if (Convert.ToInt32(TextBox_AssignDelayTime.Text) > 65535)
                {
                    TextBox_AssignDelayTime.Text = "65535";
                }
            }
            catch (Exception a)
            {
                DataCenter._MainWindow.WriteLog("AssignDelayTime_TextChanged Error" + a.Message);
                DataCenter._MainWindow.WriteLog("AssignDelayTime_TextChanged Input" + TextBox_AssignDelayTime.Text);
                TextBox_AssignDelayTime.Text = "0";
            }
        }

        /// <summary>
        /// Closes the macro editor, restores the saved z-index of the rename panel, and brings back
        /// the button page's Apply and rename buttons.
        /// </summary>
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            Canvas_MacroSetting.Visibility = Visibility.Hidden;
            MacroSettingBorder.Visibility = Visibility.Hidden;
            Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
            CheckBox_MacroRecord.Visibility = Visibility.Hidden;
            Button_RenameMacro.Visibility = Visibility.Visible;
            Macro_Apply.Visibility = Visibility.Hidden;
            Button_Apply.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Closes the editor if it is open, disables the panel, switches to the button page and
        /// starts the reset worker.
        /// </summary>
        private void Button_Reset_Click(object sender, RoutedEventArgs e)
        {
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
                Button_Back_Click(sender, e);
            Canvas_PopContent.IsEnabled = false;
            RadioButton_Buttons.IsChecked = true;
            Thread_Reset = new Thread(Reset_Illumination);
            Thread_Reset.Priority = ThreadPriority.AboveNormal;
            Thread_Reset.Start();
        }

        /// <summary>
        /// Uses Invoke, so the worker waits for the whole reset on the UI thread. The steps are:
        /// device reset, deletion of the settings folder, reload of device data and labels, rebuild
        /// of the profile names, selection of profile 0 and button 0, a fresh pending map, default
        /// macro slot labels, and recreation of the folder.
        /// </summary>
        private void Reset_Illumination()
        {
            string temp_ProfileName = "";
            Thread.Sleep(100);

            this.Dispatcher.Invoke((Action)(() =>
            {
                // An open macro editor border is hidden and the rename panel's z-index restored,
                // as Button_Back_Click does.
                if (MacroSettingBorder.Visibility == Visibility.Visible)
                {
                    MacroSettingBorder.Visibility = Visibility.Hidden;
                    Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
                }
                // The preset sync request goes out before the device reset.
                DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0D20");
                DataCenter._MainWindow.Device_Mouse_GM20.Set_reset();
                if (Directory.Exists(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + "PELRAVEL\\PELRAVEL Center\\Gaming Gear\\GM20"))
                {
                    // Deletes the fixed settings folder and everything in it before the device
                    // data is reloaded.
                    Directory.Delete(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + "PELRAVEL\\PELRAVEL Center\\Gaming Gear\\GM20", true);
                }

                LoadDataFromDevice();
                UILoadDataFromProfile();

                ComboBox_Profile.ItemsSource = null;
                ListData.Clear();
                for (int a = 1; a < 6; a++)
                {
                    if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile" + a.ToString()))
                    {
                        using (StreamReader strver = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile" + a.ToString()))
                        {
                            temp_ProfileName = strver.ReadLine();
                            strver.Close();
                        }
                    }

                    if (temp_ProfileName != "")
                    {
                        ListData.Add(new ComboData() { Value = temp_ProfileName });
                    }
                    else
                    {
                        ListData.Add(new ComboData() { Value = (TryFindResource("T_String_Profile_") as string) + " " + a.ToString() });
                    }
                }
                ComboBox_Profile.ItemsSource = ListData;
                ComboBox_Profile.DisplayMemberPath = "Value";
                // Setting -1 first makes the change to 0 raise SelectionChanged even when profile
                // 0 was already selected.
                ComboBox_Profile.SelectedIndex = -1;
                ComboBox_Profile.SelectedIndex = 0;

                RatioButton_ButtonSetting0.IsChecked = true;
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 0;

                // The pending map is copied again after the selector changes above, whose handlers
                // may have written into it.
                for (int a = 0; a < 118; a++)
                {
                    DataCenter._MainWindow.Device_Mouse_GM20.Button_Data_Temp[a] = DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[a];
                }

                // Macro slot labels go back to the localized macro text plus the slot number.
                ComboBox_MacroStitch.Items.Clear();
                for (int a = 0; a < 20; a++)
                {
                    ComboBox_MacroStitch.Items.Add((TryFindResource("T_String_Macro_") as string) + " " + (a + 1).ToString());
                }
                ComboBox_MacroStitch.SelectedIndex = 0;

                DirectoryDetect();
                Canvas_PopContent.IsEnabled = true;
            }));
        }

        #endregion

        #region Dpi改名字
        /// <summary>
        /// Opens the profile rename box: marks profile editing, switches the toggle to its save
        /// style, covers the other controls with disable borders and focuses the text box, whose
        /// GotFocus fills in the current name.
        /// </summary>
        private void Button_Rename_Checked(object sender, RoutedEventArgs e)
        {
            IsEdit = true;
            Button_Rename.Style = (Style)TryFindResource("Gaming_Style_Button_Profile_Edit_save");
            TextBox_Rename.Margin = new System.Windows.Thickness(-630, 0, 0, 0);
            Border_Disable.Visibility = Visibility.Visible;
            Border_Disable_RenameMacro.Visibility = Visibility.Visible;
            BottomLine.Visibility = Visibility.Visible;
            Button_RenameMacro.IsEnabled = false;
            CheckBox_MacroRecord.IsEnabled = false;
            TextBox_Rename.Visibility = Visibility.Visible;
            TextBox_Rename.Focus();
        }

        /// <summary>
        /// Opens the macro rename box in the same way, hiding the macro editor button and locking
        /// the profile rename toggle.
        /// </summary>
        private void Button_RenameMacro_Checked(object sender, RoutedEventArgs e)
        {
            IsEdit = false;
            Button_RenameMacro.Style = (Style)TryFindResource("Gaming_Style_Button_Profile_Edit_save");
            Button_Macro_Editor.Visibility = Visibility.Hidden;
            Border_Disable_Rename.Visibility = Visibility.Visible;
            BottomLine.Visibility = Visibility.Visible;
            Button_Rename.IsEnabled = false;

            CheckBox_MacroRecord.IsEnabled = false;
            TextBox_RenameMacro.Visibility = Visibility.Visible;
            TextBox_RenameMacro.Focus();
        }

        /// <summary>
        /// Closing profile rename saves the name. Blank text falls back to the localized profile
        /// text plus the number, the name goes to the _Profile{n} file with n one-based, and the
        /// list item is updated. Example: profile index 2 with a blank box saves "&lt;profile
        /// text&gt; 3" to _Profile3.
        /// </summary>
        private void Button_Rename_Unchecked(object sender, RoutedEventArgs e)
        {
            Button_Rename.Style = (Style)TryFindResource("Gaming_Style_Button_Profile_Edit");
            Border_Disable.Visibility = Visibility.Hidden;
            Border_Disable_RenameMacro.Visibility = Visibility.Hidden;
            BottomLine.Visibility = Visibility.Hidden;
            Button_RenameMacro.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;
            TextBox_Rename.Visibility = Visibility.Hidden;
            if (String.IsNullOrEmpty(TextBox_Rename.Text) || String.IsNullOrWhiteSpace(TextBox_Rename.Text))
            {
                TextBox_Rename.Text = (TryFindResource("T_String_Profile_") as string) + " " + (ComboBox_Profile.SelectedIndex + 1).ToString();
            }

            int Name_Temp = ComboBox_Profile.SelectedIndex;

            DirectoryDetect();
            using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile" + (ComboBox_Profile.SelectedIndex + 1).ToString(),
                                                  FileMode.OpenOrCreate))
            {
                using (StreamWriter sw = new StreamWriter(fs))
                {
                    sw.WriteLine(TextBox_Rename.Text);
                }
            }

            // ItemsSource is reset around the change because ComboData does not notify; the
            // selection is restored afterwards.
            ComboBox_Profile.ItemsSource = null;
            ListData[Name_Temp].Value = TextBox_Rename.Text;
            ComboBox_Profile.ItemsSource = ListData;
            ComboBox_Profile.SelectedIndex = Name_Temp;

            Border_Caret.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Saving a macro name: blank text becomes "Macro_" plus the one-based slot number, the
        /// name replaces its slot in List_MacroName, and all 20 names are joined with commas into
        /// the single line the constructor splits.
        /// </summary>
        private void Button_RenameMacro_Unchecked(object sender, RoutedEventArgs e)
        {
            Button_RenameMacro.Style = (Style)TryFindResource("Gaming_Style_Button_Profile_Edit");
            Button_Macro_Editor.Visibility = Visibility.Visible;
            Border_Disable_Rename.Visibility = Visibility.Hidden;
            Button_Rename.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;

            Border_Caret.Visibility = Visibility.Hidden;
            TextBox_RenameMacro.Visibility = Visibility.Hidden;


            if (String.IsNullOrEmpty(TextBox_RenameMacro.Text) || String.IsNullOrWhiteSpace(TextBox_RenameMacro.Text))
            {
                TextBox_RenameMacro.Text = "Macro_" + (ComboBox_MacroStitch.SelectedIndex + 1).ToString();
            }

            DirectoryDetect();
            int Name_Temp = ComboBox_MacroStitch.SelectedIndex;
            string FullMacroName = "";

            // The slot's entry is replaced before joining, so the saved line carries all 20 slots
            // in order.
            List_MacroName[Name_Temp] = TextBox_RenameMacro.Text;
            for (int a = 0; a < List_MacroName.Length; a++)
            {
                if (a == 0)
                {
                    FullMacroName = List_MacroName[a];
                }
                else
                {
                    FullMacroName = FullMacroName + "," + List_MacroName[a];
                }
            }
            using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro",
                                                  FileMode.OpenOrCreate))
            {
                using (StreamWriter sw = new StreamWriter(fs))
                {
                    sw.WriteLine(FullMacroName);
                }
            }

            // bRename is raised only while the combo item text is replaced and the selection
            // restored.
            DataCenter._MainWindow.Device_Mouse_GM20.bRename = true;
            ComboBox_MacroStitch.Items[Name_Temp] = TextBox_RenameMacro.Text;
            ComboBox_MacroStitch.SelectedIndex = Name_Temp;
            DataCenter._MainWindow.Device_Mouse_GM20.bRename = false;

            // If the current button holds a macro, its label is refreshed so it shows the new
            // name.
            if (DataCenter._MainWindow.Device_Mouse_GM20.Button_Data[8 + 4 * DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber] == 0x11)
            {
                if (DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber == 0)
                {
                    ButtonSetting_ChangeButtonString(0, ref RatioButton_ButtonSetting0);
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber == 1)
                {
                    ButtonSetting_ChangeButtonString(1, ref RatioButton_ButtonSetting1);
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber == 2)
                {
                    ButtonSetting_ChangeButtonString(2, ref RatioButton_ButtonSetting2);
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber == 3)
                {
                    ButtonSetting_ChangeButtonString(3, ref RatioButton_ButtonSetting3);
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber == 4)
                {
                    ButtonSetting_ChangeButtonString(4, ref RatioButton_ButtonSetting4);
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber == 5)
                {
                    ButtonSetting_ChangeButtonString(5, ref RatioButton_ButtonSetting5);
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM20.ButtonNumber == 6)
                {
                    ButtonSetting_ChangeButtonString(6, ref RatioButton_ButtonSetting6);
                }
            }

            Border_Caret.Visibility = Visibility.Hidden;

        }

        /// <summary>
        /// Hides whichever rename box was open when focus leaves; the profile box stays visible
        /// while IsEdit is true.
        /// </summary>
        private void TextBox_Rename_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Hidden;
            if (TextBox_RenameMacro.Visibility == Visibility.Visible)
            {
                TextBox_RenameMacro.Visibility = Visibility.Hidden;
            }
            else if (TextBox_Rename.Visibility == Visibility.Visible && IsEdit == false)
            {
                TextBox_Rename.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Fills the open rename box with the current name and selects all of it, so typing
        /// replaces it.
        /// </summary>
        private void TextBox_Rename_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
            if (TextBox_RenameMacro.Visibility == Visibility.Visible)
            {
                TextBox_RenameMacro.Text = ComboBox_MacroStitch.SelectedValue.ToString();
                TextBox_RenameMacro.Select(0, TextBox_RenameMacro.Text.Length);
            }
            else if (TextBox_Rename.Visibility == Visibility.Visible)
            {
                TextBox_Rename.Text = ComboBox_Profile.Text;
                TextBox_Rename.Select(0, TextBox_Rename.Text.Length);
            }
        }

        /// <summary>
        /// Enter or Tab ends renaming: the controls are re-enabled, both toggles are unchecked, and
        /// the name in whichever box is still visible is saved the same way the Unchecked handlers
        /// save it.
        /// </summary>
        private void TextBox_Rename_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                Canvas_Commands_MainItem.IsEnabled = true;
                Button_Rename.IsEnabled = true;
                Button_RenameMacro.IsEnabled = true;
                CheckBox_MacroRecord.IsEnabled = true;
                Button_Rename.IsChecked = false;
                Button_RenameMacro.IsChecked = false;

                if (TextBox_RenameMacro.Visibility == Visibility.Visible)
                {
                    TextBox_RenameMacro.Visibility = Visibility.Hidden;
                    if (String.IsNullOrEmpty(TextBox_RenameMacro.Text) || String.IsNullOrWhiteSpace(TextBox_RenameMacro.Text))
                    {
                        TextBox_RenameMacro.Text = "Macro_" + (ComboBox_MacroStitch.SelectedIndex + 1).ToString();
                    }

                    DirectoryDetect();
                    int Name_Temp = ComboBox_MacroStitch.SelectedIndex;
                    string FullMacroName = "";

                    List_MacroName[Name_Temp] = TextBox_RenameMacro.Text;
                    for (int a = 0; a < List_MacroName.Length; a++)
                    {
                        if (a == 0)
                        {
                            FullMacroName = List_MacroName[a];
                        }
                        else
                        {
                            FullMacroName = FullMacroName + "," + List_MacroName[a];
                        }
                    }
                    using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro",
                                                          FileMode.OpenOrCreate))
                    {
                        using (StreamWriter sw = new StreamWriter(fs))
                        {
                            sw.WriteLine(FullMacroName);
                        }
                    }

                    DataCenter._MainWindow.Device_Mouse_GM20.bRename = true;
                    ComboBox_MacroStitch.Items[Name_Temp] = TextBox_RenameMacro.Text;
                    ComboBox_MacroStitch.SelectedIndex = Name_Temp;
                    DataCenter._MainWindow.Device_Mouse_GM20.bRename = false;
                }
                else if (TextBox_Rename.Visibility == Visibility.Visible)
                {
                    if (String.IsNullOrEmpty(TextBox_Rename.Text) || String.IsNullOrWhiteSpace(TextBox_Rename.Text))
                    {
                        TextBox_Rename.Text = (TryFindResource("T_String_Profile_") as string) + " " + (ComboBox_Profile.SelectedIndex + 1).ToString();
                    }

                    int Name_Temp = ComboBox_Profile.SelectedIndex;

                    DirectoryDetect();
                    using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile" + (ComboBox_Profile.SelectedIndex + 1).ToString(),
                                                          FileMode.OpenOrCreate))
                    {
                        using (StreamWriter sw = new StreamWriter(fs))
                        {
                            sw.WriteLine(TextBox_Rename.Text);
                        }
                    }

                    ComboBox_Profile.ItemsSource = null;
                    ListData[Name_Temp].Value = TextBox_Rename.Text;
                    ComboBox_Profile.ItemsSource = ListData;
                    ComboBox_Profile.SelectedIndex = Name_Temp;
                }

                Border_Caret.Visibility = Visibility.Hidden;
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Clears the sync request and aborts the polling thread; setting the field to null lets
        /// the next Loaded start a new one.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
            if (Thread_GM20 != null)
            {
                Thread_GM20.Abort();
                Thread_GM20 = null;
            }
        }

        private void ListView_MacroSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Thread.Sleep(200);
        }

        /// <summary>
        /// Scrolls sss by the wheel delta, with a positive delta moving up: offset 300 with delta
        /// 120 becomes 180.
        /// </summary>
        private void MyMouseWheelH(object sender, RoutedEventArgs e)
        {
            double distance = (e as MouseWheelEventArgs).Delta;
            var offset = sss.VerticalOffset;
            sss.ScrollToVerticalOffset(offset - distance);
        }

        /// <summary>
        /// Registered with handledEventsToo set to true, so wheel events the list view already
        /// handled still scroll sss.
        /// </summary>
        private void ListView_MacroSetting_Loaded(object sender, RoutedEventArgs e)
        {
            #region ScollViewer控制
            sss.AddHandler(MouseWheelEvent, new RoutedEventHandler(MyMouseWheelH), true);
            #endregion
        }

        /// <summary>
        /// After a click on item 7 or later, scrolls sss to (index - 7) * 72, so index 10 gives
        /// 216.
        /// </summary>
        private void ListView_MacroSetting_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (ListView_MacroSetting.SelectedIndex >= 7)
            {
                sss.ScrollToVerticalOffset((ListView_MacroSetting.SelectedIndex - 7) * 72);
            }
        }

        /// <summary>
        /// Highlights the "ms" text while assign mode is selected; the unchecked handler returns it
        /// to the normal style.
        /// </summary>
        private void RadioButton_AssignDelayTime_Checked(object sender, RoutedEventArgs e)
        {
            Text_ms.Style = (Style)TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_selected");
        }

        private void RadioButton_AssignDelayTime_UnChecked(object sender, RoutedEventArgs e)
        {
            Text_ms.Style = (Style)TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_nor");
        }

        /// <summary>
        /// The Tag switches between "1" and "2" to show and hide the DPI settings grid.
        /// </summary>
        private void Button_DPISetting_Click(object sender, RoutedEventArgs e)
        {
            if (Button_DPISetting.Tag.Equals("1"))
            {
                grid_DPISetting.Visibility = Visibility.Visible;
                Button_DPISetting.Tag = "2";
            }
            else
            {
                grid_DPISetting.Visibility = Visibility.Hidden;
                Button_DPISetting.Tag = "1";
            }
        }
    }
}
