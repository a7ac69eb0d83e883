/*
 * Presents and edits the settings of the mouse reached through
 * DataCenter._MainWindow.Device_Mouse_GM20Elite: six button assignments, DPI and polling rate, and
 * eight keyboard macros with user names. The constructor opens the HID device and reads its state,
 * and the UI is filled from that device object. The selectors write their choice at once into
 * Buttons_Tmp for the current ButtonNumber, but nothing reaches the device until an Apply button
 * starts a worker thread that posts the device writes back onto the dispatcher. Macros are
 * recorded through a low-level keyboard hook into the shared HookHandle lists, turned into
 * MacroStep lists by MacroData, and saved both to the device and to per-slot key-code files under
 * GearPath, beside a comma-separated file of macro names. UserControl_Unloaded closes the device
 * that the constructor opened.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Threading;
using System.Runtime.InteropServices;
using System.Web.Script.Serialization;
using static UC_Dynamic.MainWindow;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_GM20Elite.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM20Elite : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Held true between a Shift key-down and key-up seen by the numeric text boxes, so
        /// TextBox_PreviewKeyDown rejects every key pressed together with Shift; for example
        /// Shift+5 is blocked even though 5 alone is an accepted digit key.
        /// </summary>
        bool bPressShift = false;

        public class ComboData
        {
            public string Value { get; set; }
        }
        System.Collections.Generic.List<ComboData> ListData = new System.Collections.Generic.List<ComboData>();

        /// <summary>
        /// Names of the macro slots, index i belonging to slot i. An empty entry means the slot
        /// shows its default label, the T_String_Macro_ resource text plus i+1. The constructor
        /// replaces this array with the comma split of the first line of the _Macro file, the
        /// rename handlers write it back joined by commas, and Reset swaps in a fresh array of
        /// empty names.
        /// </summary>
        string[] List_MacroName = new string[] { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
        
        /// <summary>
        /// One key code per macro step, kept parallel to the editor rows. It is filled from the
        /// per-slot MacroData file when the editor opens, rebuilt from the fourth column of each
        /// row by MacroData and Button_Export_Click, and written back to that file by SetMacroData;
        /// ShowMacro trusts it only while its count equals the step count.
        /// </summary>
        List<int> List_MacroData = new List<int>();

        /// <summary>
        /// Callback and one-shot timer: created disarmed, with due time and period both Infinite,
        /// armed for a single 3000 ms run by StartTimer_3S, after which TimerTask turns the three
        /// Apply buttons back on.
        /// </summary>
        TimerCallback callback;
        Timer Timer_3s;

        
        /// <summary>
        /// Set while a text box holds focus; ChangeCaretPos only reveals Border_Caret when this is
        /// true.
        /// </summary>
        bool GetTextBoxFocus = false;
        /// <summary>
        /// Raised by Reset_Illumination while it clears and refills ComboBox_MacroStitch, so the
        /// selection changes this causes do not run GetMacroStitchIndex and write a macro
        /// assignment into the current button's Buttons_Tmp entry.
        /// </summary>
        bool bReset = false;

        /// <summary>
        /// The order here matters: the HID device is initialised and opened before any read, the
        /// firmware version is read before it is shown, macro names are loaded before the slot list
        /// is built, and LoadDataFromDevice runs before UILoadDataFromProfile because the latter
        /// only copies what the former stored on the device object.
        /// </summary>
        public UC_GM20Elite()
        {
            InitializeComponent();
            callback = new TimerCallback(TimerTask);
            // No period is given, so each arming of this timer fires TimerTask once and then waits
            // to be armed again.
            Timer_3s = new System.Threading.Timer(callback, null, Timeout.Infinite, Timeout.Infinite); // timer 永不重複執行

            // The slider counts in steps of 100 DPI: SetSensorData multiplies its value by 100 and
            // UILoadDataFromProfile_DPI divides the device value by 100, so 1 to 64 covers 100 to
            // 6400 DPI, e.g. slider value 16 means 1600.
            Slider_DPI_All._slider.Minimum = 1;
            Slider_DPI_All._slider.Maximum = 64;

            // Init and open must come before ReadFWVersion and the other reads below, which talk
            // to the opened device; UserControl_Unloaded closes it again.
            DataCenter._MainWindow.Device_Mouse_GM20Elite.HIDDeviceInit();
            DataCenter._MainWindow.Device_Mouse_GM20Elite.HIDDeviceOpen();

            DataCenter._MainWindow.Device_Mouse_GM20Elite.ReadFWVersion();
            // The version number is printed as four upper-case hex digits after the
            // T_String_FWVersion text, for example a Version of 0x0105 gives "0105".
            Label_Version.Text = this.TryFindResource("T_String_FWVersion") as string + DataCenter._MainWindow.Device_Mouse_GM20Elite.Version.ToString("X4");

            // Makes sure GearPath plus "GM20Elite" exists; CreateDirectory also builds any missing
            // parent folders.
            DirectoryDetect("");
            string buffer = "";                     // temp
            // Only the first line of the _Macro file is read, and its comma split replaces the
            // whole name array, so the array then has one entry per comma-separated field rather
            // than the initial twenty.
            if (System.IO.File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
            {
                using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
                {
                    buffer = sr.ReadLine();
                    sr.Close();
                }
                List_MacroName = buffer.Split(',');
            }

            ComboBox_MacroStitch.Items.Clear();
            // Builds the eight slot labels from a stored name if present, otherwise from the
            // default text; e.g. slot index 2 with an empty name shows the T_String_Macro_ text
            // followed by "3".
            for (int i = 0; i < 8; i++)
            {
                buffer = List_MacroName[i];
                if (buffer != "") ComboBox_MacroStitch.Items.Add(buffer);
                else ComboBox_MacroStitch.Items.Add(this.TryFindResource("T_String_Macro_") as string + (i + 1).ToString());
            }
            // This raises ComboBox_MacroStitch_SelectionChanged, and with bReset false it runs
            // GetMacroStitchIndex for the current ButtonNumber.
            ComboBox_MacroStitch.SelectedIndex = 0;

            // Device values must be loaded before the UI reads them from the device object.
            LoadDataFromDevice();
            UILoadDataFromProfile();

            // Checking these raises their Checked handlers: the Buttons tab becomes visible and
            // button 0 is selected, which runs CheckButtonL and loads that button's action into
            // the selectors.
            RadioButton_Buttons.IsChecked = true;
            RatioButton_ButtonSetting0.IsChecked = true;
        }

        /// <summary>
        /// Runs on a thread-pool thread, so the control changes are queued onto the dispatcher; WPF
        /// controls may only be touched from the thread that owns them.
        /// </summary>
        private void TimerTask(object obj)
        {
            this.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                Button_Apply.IsEnabled = true;
                Sensor_Apply.IsEnabled = true;
                Macro_Apply.IsEnabled = true;
            }));
        }

        /// <summary>
        /// Change rearms the one-shot timer; calling it again before it fires moves the deadline to
        /// 3000 ms after the new call.
        /// </summary>
        private void StartTimer_3S()
        {
            Timer_3s.Change(3000, Timeout.Infinite);
        }



        #region 

        /// <summary>
        /// Sends the DPISync lighting command with the "0D2E" argument when the control loads;
        /// UserControl_Unloaded sends the same command with an empty argument.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D2E");

        }
        /// <summary>
        /// Closing restores the description panel only when its Tag holds "1", then empties
        /// Canvas_Main, hides the pop-up grid and sets DeviceType to Error.
        /// </summary>
        public void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            // Window_Close按鈕規格
            if (DataCenter._MainWindow.Grid_Gear_Description.Tag.ToString().Equals("1"))
            {
                DataCenter._MainWindow.Grid_Gear_Description.Visibility = System.Windows.Visibility.Visible;
            }

            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = System.Windows.Visibility.Collapsed;

            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
        }

        /// <summary>
        /// Filters the numeric text boxes: a key passes only if Shift is not held and it is a
        /// top-row or keypad digit, an IME-processed keypad digit, or Back, Delete, Left or Right.
        /// Anything else, Tab and letters included, is marked handled and never reaches the box.
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift) bPressShift = true;

            if (bPressShift == true || !(((e.Key >= Key.D0) && (e.Key <= Key.D9)) || ((e.Key >= Key.NumPad0) && (e.Key <= Key.NumPad9)) || ((e.ImeProcessedKey >= Key.NumPad0) && (e.ImeProcessedKey <= Key.NumPad9)) || (e.Key == Key.Back || e.Key == Key.Delete || e.Key == Key.Left || e.Key == Key.Right))) e.Handled = true;
        }

        /// <summary>
        /// Paste, copy and cut are swallowed, so text can only arrive through the key filter above.
        /// </summary>
        private void TextBox_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e)
        {
            if ((e.Command == ApplicationCommands.Paste) || (e.Command == ApplicationCommands.Copy) || (e.Command == ApplicationCommands.Cut)) e.Handled = true;
        }

        /// <summary>
        /// Marks the right-button release as handled so the text box does not act on it.
        /// </summary>
        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift) bPressShift = false;
        }

        /// <summary>
        /// SubDirectory is appended as given, so callers pass "" for the device folder itself or a
        /// name with a leading backslash, as in "\\MacroData".
        /// </summary>
        private void DirectoryDetect(string SubDirectory)
        {
            if (!System.IO.Directory.Exists(DataCenter._MainWindow.GearPath + "GM20Elite" + SubDirectory))
                System.IO.Directory.CreateDirectory(DataCenter._MainWindow.GearPath + "GM20Elite" + SubDirectory);
        }      

        #endregion

        #region Description Ratio button

        /// <summary>
        /// Shows the button settings and their Apply button. The macro record box returns only if
        /// the macro editor is still open, and the macro panel and rename button only if the action
        /// selector sits on the macro entry, index 4, since the Sensor tab hid them.
        /// </summary>
        private void RadioButton_Buttons_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Button.Visibility = Visibility.Visible;
            Canvas_Sensor.Visibility = Visibility.Collapsed;
            
            Button_Apply.Visibility = Visibility.Visible;
            Sensor_Apply.Visibility = Visibility.Collapsed;
            Macro_Apply.Visibility = Visibility.Collapsed;

            if (Canvas_MacroSetting.Visibility == Visibility.Visible) CheckBox_MacroRecord.Visibility = Visibility.Visible;
            if (ComboBox_ActionsSelector.SelectedIndex == 4) { Canvas_Macro.Visibility = Visibility.Visible; Button_RenameMacro.Visibility = Visibility.Visible; }
        }

        private void RadioButton_Sensor_Checked(object sender, RoutedEventArgs e)
        {
            // The DPI is re-read from the device before the slider is filled, so an edit that was
            // never applied is replaced by the device value.
            DataCenter._MainWindow.Device_Mouse_GM20Elite.ReadDPI();
            UILoadDataFromProfile_DPI();

            Canvas_Button.Visibility = Visibility.Collapsed;
            Canvas_Sensor.Visibility = Visibility.Visible;

            Button_Apply.Visibility = Visibility.Collapsed;
            Sensor_Apply.Visibility = Visibility.Visible;
            Macro_Apply.Visibility = Visibility.Collapsed;

            // Every macro control is hidden here because the Sensor tab has no macro view;
            // RadioButton_Buttons_Checked brings them back as needed.
            Canvas_Macro.Visibility = Visibility.Collapsed;
            Button_RenameMacro.Visibility = Visibility.Collapsed;
            CheckBox_MacroRecord.Visibility = Visibility.Collapsed;

            Canvas_MacroSetting.Visibility = Visibility.Collapsed;
        }
        #endregion

        #region Caret
        /// <summary>
        /// Each caret move or selection change repositions the drawn caret.
        /// </summary>
        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }

        System.Windows.Rect Rect_Caret;
        System.Windows.Point Point_Caret;
        /// <summary>
        /// GetRectFromCharacterIndex can yield infinite coordinates, as in Rect.Empty, when no
        /// layout is available; such rects are skipped. Otherwise the text box origin is translated
        /// into Canvas_PopContent of DataCenter._GM20Elite, and the caret border is made 8 pixels
        /// shorter than the character rect and moved down 4, e.g. a 24-pixel rect gives a 16-pixel
        /// caret with 4 pixels free above and below.
        /// </summary>
        private void ChangeCaretPos(System.Windows.Controls.TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            if (!double.IsInfinity(Rect_Caret.X) && !double.IsInfinity(Rect_Caret.Y))
            {
                if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible)
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }

                Point_Caret = TextBoxBuffer.TranslatePoint(new System.Windows.Point(0, 0), DataCenter._GM20Elite.Canvas_PopContent);
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new System.Windows.Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }

        internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }

        /// <summary>
        /// Losing focus hides the drawn caret; Hidden keeps its layout slot, unlike Collapsed.
        /// </summary>
        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Hidden;
        }
        #endregion

        /// <summary>
        /// Re-reads the device and refreshes every label and selector in the same order as the
        /// constructor.
        /// </summary>
        private void FeedbackData()
        {
            LoadDataFromDevice();
            UILoadDataFromProfile();
        }

        /// <summary>
        /// Hover gives the matching _1 to _6 the pre style, but only while its radio button is
        /// unchecked, so the checked button keeps its style.
        /// </summary>
        private void GM50_RatioButton_ButtonSetting0_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting0.IsChecked == false) _1.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
        }

        private void GM50_RatioButton_ButtonSetting1_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting1.IsChecked == false) _2.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
        }

        private void GM50_RatioButton_ButtonSetting2_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting2.IsChecked == false) _3.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
        }

        private void GM50_RatioButton_ButtonSetting3_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting3.IsChecked == false) _4.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
        }

        private void GM50_RatioButton_ButtonSetting4_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting4.IsChecked == false) _5.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
        }

        private void GM50_RatioButton_ButtonSetting5_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting5.IsChecked == false) _6.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
        }

        /// <summary>
        /// Leaving restores the default style, again only for an unchecked button so the checked
        /// one keeps its pre style.
        /// </summary>
        private void GM50_RatioButton_ButtonSetting0_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting0.IsChecked == false) _1.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }

        private void GM50_RatioButton_ButtonSetting1_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting1.IsChecked == false) _2.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }

        private void GM50_RatioButton_ButtonSetting2_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting2.IsChecked == false) _3.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }

        private void GM50_RatioButton_ButtonSetting3_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting3.IsChecked == false) _4.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }

        private void GM50_RatioButton_ButtonSetting4_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting4.IsChecked == false) _5.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }

        private void GM50_RatioButton_ButtonSetting5_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting5.IsChecked == false) _6.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }

        /// <summary>
        /// Unchecking resets the style unconditionally, since RatioButton_ButtonSetting_Checked
        /// only sets the pre style on the newly checked button and never clears the old one.
        /// </summary>
        private void GM50_RatioButton_ButtonSetting0_Unchecked(object sender, RoutedEventArgs e)
        {
            _1.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }

        private void GM50_RatioButton_ButtonSetting1_Unchecked(object sender, RoutedEventArgs e)
        {
            _2.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }

        private void GM50_RatioButton_ButtonSetting2_Unchecked(object sender, RoutedEventArgs e)
        {
            _3.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }

        private void GM50_RatioButton_ButtonSetting3_Unchecked(object sender, RoutedEventArgs e)
        {
            _4.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }

        private void GM50_RatioButton_ButtonSetting4_Unchecked(object sender, RoutedEventArgs e)
        {
            _5.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }

        private void GM50_RatioButton_ButtonSetting5_Unchecked(object sender, RoutedEventArgs e)
        {
            _6.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }

        #region LoadDataFromDevice / UILoadDataFromProfile

        /// <summary>
        /// Fills the device object's button, DPI, report rate and macro data; the UI methods read
        /// these stored values.
        /// </summary>
        private void LoadDataFromDevice()
        {
            DataCenter._MainWindow.Device_Mouse_GM20Elite.GetButton();
            DataCenter._MainWindow.Device_Mouse_GM20Elite.ReadDPI();
            DataCenter._MainWindow.Device_Mouse_GM20Elite.ReadReportRate();
            DataCenter._MainWindow.Device_Mouse_GM20Elite.ReadAllMacroData();
        }

        /// <summary>
        /// Refreshes all six button labels, then the polling-rate index, which takes
        /// CurrentPollingRate directly as the combo index (0 to 3 map to the 125, 250, 500 and 1000
        /// actions in SetSensorData), then the DPI slider.
        /// </summary>
        private void UILoadDataFromProfile()
        {
            // Buttons
            ButtonSetting_ChangeButtonString(0, ref RatioButton_ButtonSetting0);
            ButtonSetting_ChangeButtonString(1, ref RatioButton_ButtonSetting1);
            ButtonSetting_ChangeButtonString(2, ref RatioButton_ButtonSetting2);
            ButtonSetting_ChangeButtonString(3, ref RatioButton_ButtonSetting3);
            ButtonSetting_ChangeButtonString(4, ref RatioButton_ButtonSetting4);
            ButtonSetting_ChangeButtonString(5, ref RatioButton_ButtonSetting5);

            // Sensor
            ComboBox_PollingRateSwitch.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM20Elite.CurrentPollingRate;

            UILoadDataFromProfile_DPI();
        }

        /// <summary>
        /// Shows the DPI of the active level in slider units, e.g. a stored 1600 becomes 16.
        /// </summary>
        private void UILoadDataFromProfile_DPI()
        {
            // DPI
            Slider_DPI_All.SetFeedBackValue(0, DataCenter._MainWindow.Device_Mouse_GM20Elite.Dpis_Data[DataCenter._MainWindow.Device_Mouse_GM20Elite.CurrentDPILevel] / 100);
        }

        /// <summary>
        /// Maps the pending Group and Field pair of one button to the action selector and its
        /// sub-selector. The action index is set first: its SelectionChanged writes the
        /// sub-selector's current choice back into Buttons_Tmp, and setting the sub-selector next
        /// raises its own handler, which writes the correct field again. The lists are not in field
        /// order, e.g. multimedia field 46 is index 1 and 43 is index 4, matching
        /// GetMultimediaIndex. Group 0 selects the disable entry, index 5; a pair not listed leaves
        /// both selectors as they were.
        /// </summary>
        private void ButtonUILoadDataFromProfile(int ButtonNumber)
        {
            if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 1 &&
                DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 1)
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 0;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 1 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 2)
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 1;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 1 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 3)
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 2;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 1 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 4)
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 3;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 1 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 5)
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 4;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 3 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 42)
            {
                ComboBox_ActionsSelector.SelectedIndex = 2;
                ComboBox_Multimedia.SelectedIndex = 0;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 3 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 46)
            {
                ComboBox_ActionsSelector.SelectedIndex = 2;
                ComboBox_Multimedia.SelectedIndex = 1;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 3 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 44)
            {
                ComboBox_ActionsSelector.SelectedIndex = 2;
                ComboBox_Multimedia.SelectedIndex = 2;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 3 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 45)
            {
                ComboBox_ActionsSelector.SelectedIndex = 2;
                ComboBox_Multimedia.SelectedIndex = 3;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 3 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 43)
            {
                ComboBox_ActionsSelector.SelectedIndex = 2;
                ComboBox_Multimedia.SelectedIndex = 4;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 3 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 49)
            {
                ComboBox_ActionsSelector.SelectedIndex = 2;
                ComboBox_Multimedia.SelectedIndex = 5;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 3 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 48)
            {
                ComboBox_ActionsSelector.SelectedIndex = 2;
                ComboBox_Multimedia.SelectedIndex = 6;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 4 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 51)
            {
                ComboBox_ActionsSelector.SelectedIndex = 3;
                ComboBox_DPISelector.SelectedIndex = 0;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 4 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 52)
            {
                ComboBox_ActionsSelector.SelectedIndex = 3;
                ComboBox_DPISelector.SelectedIndex = 1;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 4 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 53)
            {
                ComboBox_ActionsSelector.SelectedIndex = 3;
                ComboBox_DPISelector.SelectedIndex = 2;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 6 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 71)
            {
                // Macro fields 71 to 78 (0x47 to 0x4E) are macro slots 0 to 7.
                ComboBox_ActionsSelector.SelectedIndex = 4;
                ComboBox_MacroStitch.SelectedIndex = 0;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 6 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 72)
            {
                ComboBox_ActionsSelector.SelectedIndex = 4;
                ComboBox_MacroStitch.SelectedIndex = 1;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 6 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 73)
            {
                ComboBox_ActionsSelector.SelectedIndex = 4;
                ComboBox_MacroStitch.SelectedIndex = 2;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 6 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 74)
            {
                ComboBox_ActionsSelector.SelectedIndex = 4;
                ComboBox_MacroStitch.SelectedIndex = 3;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 6 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 75)
            {
                ComboBox_ActionsSelector.SelectedIndex = 4;
                ComboBox_MacroStitch.SelectedIndex = 4;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 6 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 76)
            {
                ComboBox_ActionsSelector.SelectedIndex = 4;
                ComboBox_MacroStitch.SelectedIndex = 5;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 6 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 77)
            {
                ComboBox_ActionsSelector.SelectedIndex = 4;
                ComboBox_MacroStitch.SelectedIndex = 6;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 6 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 78)
            {
                ComboBox_ActionsSelector.SelectedIndex = 4;
                ComboBox_MacroStitch.SelectedIndex = 7;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 2 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 11)
            {
                // Shortcut fields 11 to 13 and then 18 to 32 fill indexes 0 to 17 in order, the
                // same table GetShortcutsIndex uses in the other direction.
                ComboBox_ActionsSelector.SelectedIndex = 6;
                ComboBox_ShortcutsStitch.SelectedIndex = 0;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 2 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 12)
            {
                ComboBox_ActionsSelector.SelectedIndex = 6;
                ComboBox_ShortcutsStitch.SelectedIndex = 1;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 2 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 13)
            {
                ComboBox_ActionsSelector.SelectedIndex = 6;
                ComboBox_ShortcutsStitch.SelectedIndex = 2;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 2 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 18)
            {
                ComboBox_ActionsSelector.SelectedIndex = 6;
                ComboBox_ShortcutsStitch.SelectedIndex = 3;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 2 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 19)
            {
                ComboBox_ActionsSelector.SelectedIndex = 6;
                ComboBox_ShortcutsStitch.SelectedIndex = 4;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 2 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 20)
            {
                ComboBox_ActionsSelector.SelectedIndex = 6;
                ComboBox_ShortcutsStitch.SelectedIndex = 5;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 2 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 21)
            {
                ComboBox_ActionsSelector.SelectedIndex = 6;
                ComboBox_ShortcutsStitch.SelectedIndex = 6;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 2 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 22)
            {
                ComboBox_ActionsSelector.SelectedIndex = 6;
                ComboBox_ShortcutsStitch.SelectedIndex = 7;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 2 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 23)
            {
                ComboBox_ActionsSelector.SelectedIndex = 6;
                ComboBox_ShortcutsStitch.SelectedIndex = 8;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 2 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 24)
            {
                ComboBox_ActionsSelector.SelectedIndex = 6;
                ComboBox_ShortcutsStitch.SelectedIndex = 9;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 2 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 25)
            {
                ComboBox_ActionsSelector.SelectedIndex = 6;
                ComboBox_ShortcutsStitch.SelectedIndex = 10;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 2 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 26)
            {
                ComboBox_ActionsSelector.SelectedIndex = 6;
                ComboBox_ShortcutsStitch.SelectedIndex = 11;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 2 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 27)
            {
                ComboBox_ActionsSelector.SelectedIndex = 6;
                ComboBox_ShortcutsStitch.SelectedIndex = 12;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 2 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 28)
            {
                ComboBox_ActionsSelector.SelectedIndex = 6;
                ComboBox_ShortcutsStitch.SelectedIndex = 13;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 2 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 29)
            {
                ComboBox_ActionsSelector.SelectedIndex = 6;
                ComboBox_ShortcutsStitch.SelectedIndex = 14;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 2 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 30)
            {
                ComboBox_ActionsSelector.SelectedIndex = 6;
                ComboBox_ShortcutsStitch.SelectedIndex = 15;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 2 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 31)
            {
                ComboBox_ActionsSelector.SelectedIndex = 6;
                ComboBox_ShortcutsStitch.SelectedIndex = 16;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 2 &&
                     DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 32)
            {
                ComboBox_ActionsSelector.SelectedIndex = 6;
                ComboBox_ShortcutsStitch.SelectedIndex = 17;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 0)
            {
                ComboBox_ActionsSelector.SelectedIndex = 5;
            }
        }

        #endregion

        #region Button Selection

        /// <summary>
        /// Runs whenever one of the six button radio buttons becomes checked. CheckButtonL must
        /// pass before the switch is accepted; then the checked button's number goes to
        /// Temp_ButtonNumber and ButtonNumber, the macro editor closes, and the selectors are
        /// loaded for that button. If the check fails, the radio button of the previous
        /// ButtonNumber is checked again, which raises this handler a second time.
        /// </summary>
        private void RatioButton_ButtonSetting_Checked(object sender, RoutedEventArgs e)
        {
            if (CheckButtonL())
            {
                if (RatioButton_ButtonSetting0.IsChecked == true)
                {
                    _1.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Temp_ButtonNumber = 0;
                }
                else if (RatioButton_ButtonSetting1.IsChecked == true)
                {
                    _2.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Temp_ButtonNumber = 1;
                }
                else if (RatioButton_ButtonSetting2.IsChecked == true)
                {
                    _3.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Temp_ButtonNumber = 2;
                }
                else if (RatioButton_ButtonSetting3.IsChecked == true)
                {
                    _4.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Temp_ButtonNumber = 3;
                }
                else if (RatioButton_ButtonSetting4.IsChecked == true)
                {
                    _5.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Temp_ButtonNumber = 4;
                }
                else if (RatioButton_ButtonSetting5.IsChecked == true)
                {
                    _6.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Temp_ButtonNumber = 5;
                }

                // ButtonNumber is the index every selector handler writes to, so it must change
                // before ButtonUILoadDataFromProfile sets the selectors and fires those handlers.
                DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM20Elite.Temp_ButtonNumber;
                ComboBox_ActionsSelector.Visibility = Visibility.Visible;

                Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                CheckBox_MacroRecord.Visibility = Visibility.Collapsed;

                ButtonUILoadDataFromProfile(DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber);
            }
            else
            {
                if (DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber == 0)
                {
                    RatioButton_ButtonSetting0.IsChecked = true;
                    _1.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Temp_ButtonNumber = 0;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber == 1)
                {
                    RatioButton_ButtonSetting1.IsChecked = true;
                    _2.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Temp_ButtonNumber = 1;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber == 2)
                {
                    RatioButton_ButtonSetting2.IsChecked = true;
                    _3.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Temp_ButtonNumber = 2;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber == 3)
                {
                    RatioButton_ButtonSetting3.IsChecked = true;
                    _4.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Temp_ButtonNumber = 3;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber == 4)
                {
                    RatioButton_ButtonSetting4.IsChecked = true;
                    _5.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Temp_ButtonNumber = 4;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber == 5)
                {
                    RatioButton_ButtonSetting5.IsChecked = true;
                    _6.Style = this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Temp_ButtonNumber = 5;
                }

                DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM20Elite.Temp_ButtonNumber;
            }
        }

        /// <summary>
        /// Hides every action panel, then shows the one for the chosen index and writes the
        /// matching choice into Buttons_Tmp[ButtonNumber]: 0 restores the button's default, 1 mouse
        /// buttons, 2 multimedia, 3 DPI, 4 macro, 5 disables the button, 6 shortcuts. Because the
        /// write happens at once, browsing the list changes the pending assignment, which stays in
        /// Buttons_Tmp unless CheckButtonL copies Buttons_Data back.
        /// </summary>
        private void ComboBox_ActionsSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Canvas_MouseButtons.Visibility = System.Windows.Visibility.Collapsed;
            Canvas_Multimedia.Visibility = System.Windows.Visibility.Collapsed;
            Canvas_DPI.Visibility = System.Windows.Visibility.Collapsed;
            Canvas_Macro.Visibility = System.Windows.Visibility.Collapsed;
            Button_RenameMacro.Visibility = System.Windows.Visibility.Collapsed;
            CheckBox_MacroRecord.Visibility = System.Windows.Visibility.Collapsed;
            Canvas_Shortcuts.Visibility = System.Windows.Visibility.Collapsed;
            switch (ComboBox_ActionsSelector.SelectedIndex)
            {
                case 0:

                    ButtonFunction_DefaultTemp();
                    break;

                case 1:

                    Canvas_MouseButtons.Visibility = System.Windows.Visibility.Visible;
                    GetMouseButtonIndex();

                    break;
                case 2:

                    Canvas_Multimedia.Visibility = System.Windows.Visibility.Visible;
                    GetMultimediaIndex();

                    break;
                case 3:

                    Canvas_DPI.Visibility = System.Windows.Visibility.Visible;
                    GetDPISelectorIndex();                               

                    break;
                case 4:

                    Canvas_Macro.Visibility = System.Windows.Visibility.Visible;
                    Button_RenameMacro.Visibility = System.Windows.Visibility.Visible;
                    ComboBox_MacroStitch.Visibility = System.Windows.Visibility.Visible;

                    GetMacroStitchIndex();

                    break;
                case 5:

                    // Disabling stores group 0 and field 0, which ButtonSetting_ChangeButtonString
                    // labels with T_String_Disable.
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Group = 0x0;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x0;

                    break;
                case 6:

                    Canvas_Shortcuts.Visibility = System.Windows.Visibility.Visible;
                    GetShortcutsIndex();

                    break;
            }
        }

        /// <summary>
        /// Default assignment per button number: buttons 0 to 4 get group 1 with fields 1, 2, 3, 5
        /// and 4 in that order, so button 3 gets the field labelled Forward and button 4 the one
        /// labelled Backward; button 5 gets group 4 field 0x35, labelled
        /// T_String_CycleDPIlevelPlus. Any other ButtonNumber is left untouched.
        /// </summary>
        public void ButtonFunction_DefaultTemp()
        {
            switch (DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber)
            {
                case 0:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Group = 0x01;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x01;
                    break;
                case 1:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Group = 0x01;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x02;
                    break;
                case 2:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Group = 0x01;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x03;
                    break;
                case 3:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Group = 0x01;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x05;
                    break;
                case 4:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Group = 0x01;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x04;
                    break;
                case 5:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Group = 0x04;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x35;
                    break;
            }
             
        }

        /// <summary>
        /// Builds one radio button label from the T_String_Button_ text, the 1-based button number,
        /// " / " and the function name. For example button index 2 holding group 3 field 0x2B reads
        /// the T_String_Button_ text, then "3 / ", then the T_String_Mute text. A field not listed
        /// under its group, or a group with no case, leaves the name empty.
        /// </summary>
        private void ButtonSetting_ChangeButtonString(int ButtonNumber, ref RadioButton button)
        {

            string FunctionName = "";
            byte Group, Field;
            DataCenter._MainWindow.Device_Mouse_GM20Elite.GetButtonTmp(out Group, out Field, (byte)ButtonNumber);

            switch (Group)
            {
                case 0x0: FunctionName = this.TryFindResource("T_String_Disable") as string; break;
                case 0x01:
                    switch (Field)
                    {
                        case 0x00: FunctionName = this.TryFindResource("T_String_Disable") as string; break;
                        case 0x01: FunctionName = this.TryFindResource("T_String_ButtonL") as string; break;
                        case 0x02: FunctionName = this.TryFindResource("T_String_ButtonR") as string; break;
                        case 0x03: FunctionName = this.TryFindResource("T_String_ButtonM") as string; break;
                        case 0x04: FunctionName = this.TryFindResource("T_String_Backward") as string; break;
                        case 0x05: FunctionName = this.TryFindResource("T_String_Forward") as string; break;
                    }
                    break;
                case 0x02:
                    switch (Field)
                    {
                        case 0x0B: FunctionName = "win + d"; break;
                        case 0x0C: FunctionName = "ctrl + c"; break;
                        case 0x0D: FunctionName = "ctrl + v"; break;
                        case 0x12: FunctionName = "win + e"; break;
                        case 0x13: FunctionName = "alt + F4"; break;
                        case 0x14: FunctionName = "win + l"; break;
                        case 0x15: FunctionName = "win + r"; break;
                        case 0x16: FunctionName = "win + m"; break;
                        case 0x17: FunctionName = "win + f"; break;
                        case 0x18: FunctionName = "win + tab"; break;
                        case 0x19: FunctionName = "ctrl + n"; break;
                        case 0x1A: FunctionName = "ctrl + o"; break;
                        case 0x1B: FunctionName = "ctrl + s"; break;
                        case 0x1C: FunctionName = "ctrl + x"; break;
                        case 0x1D: FunctionName = "ctrl + z"; break;
                        case 0x1E: FunctionName = "ctrl + y"; break;
                        case 0x1F: FunctionName = "ctrl + a"; break;
                        case 0x20: FunctionName = "ctrl + shift + esc"; break;
                    }
                    break;
                case 0x03:
                    switch (Field)
                    {
                        case 0x2A: FunctionName = this.TryFindResource("T_String_PlayPause") as string; break;
                        case 0x2B: FunctionName = this.TryFindResource("T_String_Mute") as string; break;
                        case 0x2C: FunctionName = this.TryFindResource("T_String_PreTrack") as string; break;
                        case 0x2D: FunctionName = this.TryFindResource("T_String_NextTrack") as string; break;
                        case 0x2E: FunctionName = this.TryFindResource("T_String_Stop") as string; break;
                        case 0x30: FunctionName = this.TryFindResource("T_String_VolumeUp") as string; break;
                        case 0x31: FunctionName = this.TryFindResource("T_String_VolumeDown") as string; break;

                    }
                    break;
                case 0x04:
                    switch (Field)
                    {
                        case 0x33: FunctionName = this.TryFindResource("T_String_DPIlevelPlus") as string; break;
                        case 0x34: FunctionName = this.TryFindResource("T_String_DPIlevelMinus") as string; break;
                        case 0x35: FunctionName = this.TryFindResource("T_String_CycleDPIlevelPlus") as string; break;
                    }
                    break;
                // Macro fields 0x47 to 0x4E select slots 0 to 7; an empty slot name falls back to
                // the slot digit, e.g. field 0x49 with no name gives "3" after the T_String_Macro_
                // text.
                case 0x06:

                    string MacroName = "";

                    if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 0x47)
                    {
                        MacroName = List_MacroName[0] == "" ? "1" : List_MacroName[0];

                    }
                    else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 0x48)
                    {
                        MacroName = List_MacroName[1] == "" ? "2" : List_MacroName[1];

                    }
                    else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 0x49)
                    {
                        MacroName = List_MacroName[2] == "" ? "3" : List_MacroName[2];
                    }
                    else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 0x4A)
                    {
                        MacroName = List_MacroName[3] == "" ? "4" : List_MacroName[3];
                    }
                    else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 0x4B)
                    {
                        MacroName = List_MacroName[4] == "" ? "5" : List_MacroName[4];
                    }
                    else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 0x4C)
                    {
                        MacroName = List_MacroName[5] == "" ? "6" : List_MacroName[5];
                    }
                    else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 0x4D)
                    {
                        MacroName = List_MacroName[6] == "" ? "7" : List_MacroName[6];
                    }
                    else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 0x4E)
                    {
                        MacroName = List_MacroName[7] == "" ? "8" : List_MacroName[7];
                    }

                    FunctionName = this.TryFindResource("T_String_Macro_") as string + MacroName;
                    break;
                default:
                    break;
            }
            button.Content = this.TryFindResource("T_String_Button_") as string + (ButtonNumber + 1).ToString() + " / " + FunctionName;

        }

        /// <summary>
        /// Checks that the pending assignments keep group 1 field 1, the function labelled
        /// T_String_ButtonL. NoButtonCount ends as the number of Buttons_Tmp entries that do not
        /// hold that pair, and the check fails only when it reaches 12 or more. On failure the
        /// macro editor closes, the T_String_NeedbuttonL message pops up, the selectors go to the
        /// first mouse button, and every pending entry is copied back from Buttons_Data; the copy
        /// runs after the selector changes, so the writes those changes trigger are overwritten.
        /// </summary>
        private bool CheckButtonL()
        {
            bool pass = false;
            int NoButtonCount = 0;
            foreach (FunctionButtons Item in DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp)
            {
                NoButtonCount++;
                if (Item.Group == 0x01)
                {
                    if (Item.Field == 0x01)
                    {
                        NoButtonCount--;
                        pass = true;
                    }
                }
            }

            if (NoButtonCount >= 12)
            {
                if (Canvas_MacroSetting.Visibility == System.Windows.Visibility.Visible) Button_Back_Click(null, null);

                Button_RenameMacro.Visibility = System.Windows.Visibility.Collapsed;
                DataCenter._MainWindow._content.Text = this.TryFindResource("T_String_NeedbuttonL") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;

                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 0;

                // The loop is bounded by Buttons_Data's count and indexes Buttons_Tmp with the
                // same i, so Buttons_Tmp must have at least as many entries.
                for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Data.Count; i++)
                {
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[i].Field = DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Data[i].Field;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[i].Group = DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Data[i].Group;
                }

                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Refreshes all six labels from Buttons_Tmp after a save.
        /// </summary>
        private void UIButtonStringChange()
        {
            ButtonSetting_ChangeButtonString(0, ref RatioButton_ButtonSetting0);
            ButtonSetting_ChangeButtonString(1, ref RatioButton_ButtonSetting1);
            ButtonSetting_ChangeButtonString(2, ref RatioButton_ButtonSetting2);
            ButtonSetting_ChangeButtonString(3, ref RatioButton_ButtonSetting3);
            ButtonSetting_ChangeButtonString(4, ref RatioButton_ButtonSetting4);
            ButtonSetting_ChangeButtonString(5, ref RatioButton_ButtonSetting5);
        }
        #endregion

        #region Apply button event 

        /// <summary>
        /// Apply acts only while the button is enabled and CheckButtonL passes; the pop-up content
        /// stays disabled until SetButtonData posts its re-enable.
        /// </summary>
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            if (!Button_Apply.IsEnabled) Console.WriteLine("return");
            else if (CheckButtonL())
            {
                Canvas_PopContent.IsEnabled = false;

                Thread APPLYMACRO;
                APPLYMACRO = new Thread(SetButtonData);
                APPLYMACRO.Start();
            }
        }

        /// <summary>
        /// Runs on the worker thread but only waits there; the device save, its 1-second pause and
        /// the label refresh are posted to the dispatcher and so run on the UI thread. The finally
        /// block posts the re-enable afterwards, and the dispatcher runs two posts of equal
        /// priority in order, so the content is enabled only after the save has finished.
        /// </summary>
        private void SetButtonData()
        {

            Thread.Sleep(100);
            try
            {
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.SaveButton();
                    Thread.Sleep(1000);
                    UIButtonStringChange();
                }));

            }catch(Exception e)
            {
                Console.WriteLine("Apply: " + e.Message);
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    Canvas_PopContent.IsEnabled = true;
                }));
            }

        }

        #endregion
        #region Sensor apply button event
        private void ComboBox_DPISwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Unlike the button and macro Apply handlers, this one does not call CheckButtonL;
        /// SetSensorData sends only the DPI and polling rate.
        /// </summary>
        private void Sensor_Apply_Click(object sender, RoutedEventArgs e)
        {
            if (!Sensor_Apply.IsEnabled) Console.WriteLine("return");
            else
            {
                Canvas_PopContent.IsEnabled = false;
                Thread APPLYMACRO = new Thread(SetSensorData);
                APPLYMACRO.Start();
            }
        }

        /// <summary>
        /// Same worker pattern as SetButtonData. The typed DPI is rounded down to a multiple of 100
        /// through the slider, e.g. "1650" gives (1650 - 50) / 100 = 16, the text becomes "1600"
        /// and 1600 is sent. The polling index is stored on the device object before SetSensorData
        /// is called, and the two SendActionToSDK calls report the rate (125, 250, 500 or 1000 for
        /// index 0 to 3) and the DPI text, e.g. Mouse_DPI_GM20Elite_1600.
        /// </summary>
        private void SetSensorData()
        {

            Thread.Sleep(100);
            try
            {
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {

                    Slider_DPI_All._slider.Value = (int)((Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) - Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) % 100) / 100);
                    Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();
                    int DPI = Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text);
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.CurrentPollingRate = ComboBox_PollingRateSwitch.SelectedIndex;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.SetSensorData(DPI);

                    switch (ComboBox_PollingRateSwitch.SelectedIndex)
                    {
                        case 0: DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM20Elite_125"); break;
                        case 1: DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM20Elite_250"); break;
                        case 2: DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM20Elite_500"); break;
                        case 3: DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM20Elite_1000"); break;
                    }
                    DataCenter._MainWindow.SendActionToSDK("Mouse_DPI_GM20Elite_" + Slider_DPI_All.TextBox_DPI.Text);

                }));
            }catch(Exception e)
            {
                Console.WriteLine("Sensor apply: "+e.Message);
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    Canvas_PopContent.IsEnabled = true;
                }));
            }
        }


        /// <summary>
        /// On every key release an empty box is refilled with "200". On Return the text is clamped
        /// and snapped: above 6400 becomes 6400, the value is rounded down to a multiple of 100,
        /// and anything under 200 becomes 200. Examples: 7000 gives 6400, 1234 gives 1200 and
        /// slider 12, 150 gives 100 and then 200, and -50 gives -50 - (-50) = 0 and then 200, since
        /// the C# remainder takes the sign of the dividend.
        /// </summary>
        private void TextBox_DPI_KeyUp(object sender, KeyEventArgs e)
        {
            if ((sender as TextBox).Text == "") (sender as TextBox).Text = "200";
            if (e.Key == System.Windows.Input.Key.Return)
            {
                int DPI_buffer;
                if (int.TryParse((sender as TextBox).Text, out DPI_buffer))
                {
                    (sender as TextBox).Text = DPI_buffer.ToString();
                    if (DPI_buffer > 6400)
                    {
                        DPI_buffer = 6400;
                        (sender as TextBox).Text = "6400";
                    }
                    DPI_buffer -= DPI_buffer % 100;
                    if (DPI_buffer < 200)
                    {
                        DPI_buffer = 200;
                        (sender as TextBox).Text = "200";
                    }
                    Slider_DPI_All._slider.Value = (int)(DPI_buffer / 100);
                    Slider_DPI_All.TextBox_DPI.Text = DPI_buffer.ToString();
                }
            }
        }

        /// <summary>
        /// Only records the choice on the device object; nothing is sent until Sensor_Apply_Click.
        /// </summary>
        private void ComboBox_PollingRateSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataCenter._MainWindow.Device_Mouse_GM20Elite.CurrentPollingRate = ComboBox_PollingRateSwitch.SelectedIndex;
        }


        #endregion

        #region Macro apply button event

        /// <summary>
        /// Skipped while bReset is set, so Reset can rebuild the item list without touching
        /// Buttons_Tmp.
        /// </summary>
        private void ComboBox_MacroStitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!bReset) GetMacroStitchIndex();
        }

        /// <summary>
        /// Assigns macro slot N to the current button as group 6, field 0x47 + N, e.g. index 3
        /// gives 0x4A. With no selection, index -1, the group is still set to 6 but the field keeps
        /// its old value.
        /// </summary>
        private void GetMacroStitchIndex()
        {
            DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Group = 0x06;

            switch (ComboBox_MacroStitch.SelectedIndex)
            {
                case 0:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x47;
                    break;
                case 1:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x48;
                    break;
                case 2:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x49;
                    break;
                case 3:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x4A;
                    break;
                case 4:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x4B;
                    break;
                case 5:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x4C;
                    break;
                case 6:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x4D;
                    break;
                case 7:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x4E;
                    break;
            }
        }

        #endregion

        #region Shortcut apply button event

        private void ComboBox_Shortcuts_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            GetShortcutsIndex();
        }

        /// <summary>
        /// Shortcut indexes 0 to 2 map to fields 0x0B to 0x0D and indexes 3 to 17 to the run 0x12
        /// to 0x20, e.g. index 5 gives 0x14, labelled "win + l" in
        /// ButtonSetting_ChangeButtonString.
        /// </summary>
        private void GetShortcutsIndex()
        {
            DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Group = 0x02;

            switch (ComboBox_ShortcutsStitch.SelectedIndex)
            {
                case 0:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x0B;
                    break;
                case 1:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x0C;
                    break;
                case 2:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x0D;
                    break;
                case 3:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x12;
                    break;
                case 4:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x13;
                    break;
                case 5:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x14;
                    break;
                case 6:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x15;
                    break;
                case 7:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x16;
                    break;
                case 8:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x17;
                    break;
                case 9:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x18;
                    break;
                case 10:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x19;
                    break;
                case 11:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x1A;
                    break;
                case 12:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x1B;
                    break;
                case 13:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x1C;
                    break;
                case 14:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x1D;
                    break;
                case 15:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x1E;
                    break;
                case 16:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x1F;
                    break;
                case 17:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x20;
                    break;
            }
        }

        #endregion

        #region Macro event

        /// <summary>
        /// Fills the editor rows for one macro slot from CurrentMacros[macroIndex].steps. Nothing
        /// is shown if CurrentMacros is null, holds fewer than 8 entries or the slot is null. Each
        /// row gets an index from 1, a press or release text, a delay and a key code, and is added
        /// both to Mouse_MacroAllStepList, which the list view shows, and as four strings to
        /// Mouse_myStringLists.
        /// </summary>
        private void ShowMacro(int macroIndex)
        {
            int i = 1;

            if (DataCenter._MainWindow.Device_Mouse_GM20Elite.CurrentMacros == null) return;
            if (DataCenter._MainWindow.Device_Mouse_GM20Elite.CurrentMacros.Count < 8) return;

            List<MacroFunctions> functionSet = DataCenter._MainWindow.Device_Mouse_GM20Elite.CurrentMacros;
            if (functionSet[macroIndex] == null) return;  //[0 ~ 7]
            List<MacroStep> steps = functionSet[macroIndex].steps;

            var delaytime = 0;

            for (var index = 0; index < steps.Count; index++)
            {
                MacroStep step = steps[index];

                // A null step or one without key codes ends the display there; the steps after it
                // are not shown.
                if (step == null || step.KeyCodes.Count == 0) return; 

                // A new row object per step; it is added to Mouse_MacroAllStepList before its text
                // and index are set, and the shared field is cleared at the end of each pass.
                HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);

                // Only steps with ButtonStatus 0 set the row text; for status 1 or 2 the row
                // reuses whatever Mouse_keyString already holds.
                if (step.ButtonStatus == 1) { }
                else if (step.ButtonStatus == 0)
                {
                    // When the saved key-code list lines up with the steps, the key name comes
                    // from that list, and a zero first key code marks the row as a release.
                    if ((List_MacroData.Count > 0) && (steps.Count == List_MacroData.Count))
                    {
                        HookHandle.MacroOneStep_Mouse.MouseHIDCode = (byte)step.KeyCodes[0];

                        if (HookHandle.MacroOneStep_Mouse.MouseHIDCode == 0) HookHandle.Mouse_keyString = this.TryFindResource("T_String_Release") as string + " ";
                        else HookHandle.Mouse_keyString = this.TryFindResource("T_String_Press") as string + " ";

                        HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(List_MacroData[index]);
                    }
                    else
                    {
                        
                        // Without saved codes the text is derived by comparing each step with the
                        // one before: codes present before but not now are releases, new codes are
                        // presses, and an identical set is shown as a press of its first code.
                        // Each assignment replaces the previous text, so a step with several
                        // changes shows only the last one computed.
                        if (index == 0)
                        {
                            HookHandle.MacroOneStep_Mouse.MouseHIDCode = (byte)step.KeyCodes[0];
                            HookHandle.Mouse_keyString = this.TryFindResource("T_String_Press") as string + " ";
                            HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid((byte)HookHandle.MacroOneStep_Mouse.MouseHIDCode);
                        }
                        else
                        {


                            var ButtonRelease = (steps[index-1].KeyCodes).Except(step.KeyCodes);
                            foreach (var item in ButtonRelease)
                            {
                                byte releasedCode = (byte)item;
                                HookHandle.MacroOneStep_Mouse.MouseHIDCode = releasedCode;

                                HookHandle.Mouse_keyString = this.TryFindResource("T_String_Release") as string + " ";
                                HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(HookHandle.MacroOneStep_Mouse.MouseHIDCode);
                            }
                            

                            var ButtonPress = step.KeyCodes.Except(steps[index - 1].KeyCodes);
                            foreach (var item in ButtonPress)
                            {
                                byte pressedCode = (byte)item;
                                HookHandle.MacroOneStep_Mouse.MouseHIDCode = pressedCode;
                    
                                HookHandle.Mouse_keyString = this.TryFindResource("T_String_Press") as string + " ";
                                HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(HookHandle.MacroOneStep_Mouse.MouseHIDCode);
                            }

                            if (steps[index-1].KeyCodes.SequenceEqual(step.KeyCodes))
                            {
                                HookHandle.MacroOneStep_Mouse.MouseHIDCode = (byte)step.KeyCodes[0];
                                HookHandle.Mouse_keyString = this.TryFindResource("T_String_Press") as string + " ";
                                HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid((byte)HookHandle.MacroOneStep_Mouse.MouseHIDCode);
                            }

                        }

                    }
                }
                else if (step.ButtonStatus == 2)
                {
                }


                
                // A row shows the delay that precedes it, so it takes the previous step's
                // DelayTime; e.g. steps with delays 50 and 30 display 0 and 50. MacroData reverses
                // this by reading the next row's delay.
                HookHandle.MacroOneStep_Mouse._delaytime = delaytime;
                delaytime = step.DelayTime;
                HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);

                HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                HookHandle.MacroOneStep_Mouse.index = i;

                // Mouse_myStringLists holds four strings per row: the 1-based index, the
                // instruction text, the delay in milliseconds and the key code. The move, delete
                // and conversion code all address it as row * 4 + column.
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse._delaytime.ToString());

                // The code column uses the saved code when the lists line up, otherwise the code
                // the row text was built from.
                if ((List_MacroData.Count > 0) && (steps.Count == List_MacroData.Count))
                    HookHandle.Mouse_myStringLists.Add(List_MacroData[index].ToString());
                else HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());

                ListView_MacroSetting.ScrollIntoView(HookHandle.MacroOneStep_Mouse);
                i++;
                HookHandle.MacroOneStep_Mouse = null;
            }

        }

        /// <summary>
        /// Opens the macro editor for the selected slot: clears both HookHandle lists, swaps the
        /// Apply buttons, binds the list view, loads the slot's saved key codes and shows its
        /// steps. UI_Platform 2 gets a white background.
        /// </summary>
        private void Button_Macro_Editor_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter.PlatformInfo.UI_Platform == 2) Canvas_MacroSetting.Background = new SolidColorBrush(Color.FromRgb(255, 255, 255));
            HookHandle.Mouse_MacroAllStepList.Clear();
            HookHandle.Mouse_myStringLists.Clear();

            Macro_Apply.Visibility = System.Windows.Visibility.Visible;
            Button_Apply.Visibility = System.Windows.Visibility.Collapsed;

            Canvas_MacroSetting.Visibility = System.Windows.Visibility.Visible;
            MacroSettingBorder.Visibility = System.Windows.Visibility.Visible;
            CheckBox_MacroRecord.Visibility = System.Windows.Visibility.Visible;

            RadioButton_RecordDelayTime.IsChecked = true;
            ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;

            List_MacroData.Clear();
            // The per-slot file lies under GearPath, MouseType and "MacroData" and is named
            // MouseType + "_" + slot index, e.g. slot 2 ends in "_2". Its single line is written
            // with a trailing comma, so the last split element is empty and skipped: "4,5,6,"
            // gives 4, 5 and 6.
            if (System.IO.File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\MacroData\\" + DataCenter._MainWindow.MouseType.ToString() + "_" + ComboBox_MacroStitch.SelectedIndex.ToString()))
            {
                using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\MacroData\\" + DataCenter._MainWindow.MouseType.ToString() + "_" + ComboBox_MacroStitch.SelectedIndex.ToString()))
                {
                    string buf = sr.ReadLine();
                    string[] macroValues = buf.Split(',');
                    for (int i = 0; i < macroValues.Length-1; i++) List_MacroData.Add(Convert.ToInt32(macroValues[i]));
                    sr.Close();
                }
            }
            ShowMacro(ComboBox_MacroStitch.SelectedIndex);

            Button_RenameMacro.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Turns the editor rows, at most 20 since i stops before 80 and each row is four strings,
        /// into MacroStep objects stored as CurrentMacros[MacroIndex].steps, rebuilding
        /// List_MacroData from the code column. Each step's DelayTime comes from the next row's
        /// delay column (i + 6), the inverse of ShowMacro, so rows showing 0, 50 and 30 give steps
        /// with 50, 30 and 0. j follows the row number and indexes List_MacroData.
        /// </summary>
        private void MacroData(int MacroIndex)
        {
            List<MacroStep> tmpsteps = new List<MacroStep>();
            List_MacroData.Clear();
            int j = 0;
            MacroStep oneStep = new MacroStep();
            for (var i = 0; i < HookHandle.Mouse_myStringLists.Count && i<80; i += 4)
            {
                List_MacroData.Add( Convert.ToInt32(HookHandle.Mouse_myStringLists[i+3]));

                oneStep = new MacroStep();

                if (i == 0)
                {

                    // Rows whose text contains the T_String_Button text become MacroStep objects
                    // with no fields set.
                    if (HookHandle.Mouse_myStringLists[i + 1].IndexOf(this.TryFindResource("T_String_Button") as string) > -1)
                    {
                        tmpsteps.Add(oneStep);
                    }
                    else if (HookHandle.Mouse_myStringLists[i + 1].IndexOf(this.TryFindResource("T_String_Press") as string) > -1)
                    {
                        oneStep.ButtonStatus = 0;
                        oneStep.ConsumerID = 0;
                        int DelayTime = 0;

                        if (HookHandle.Mouse_myStringLists.Count > i + 4 + 2)
                            DelayTime = Convert.ToInt32(HookHandle.Mouse_myStringLists[i + 4 + 2]);
                        oneStep.DelayTime = DelayTime;
                        oneStep.KeyCodes = new List<int> { List_MacroData[j], 0, 0, 0, 0, 0 };

                        // The eight codes 224 to 231 become a Modifier bit instead of a key code:
                        // 224 or 228 gives 1, 225 or 229 gives 2, 226 or 230 gives 4, 227 or 231
                        // gives 8, and KeyCodes is cleared to six zeros.
                        if (oneStep.KeyCodes[0] == 224 || oneStep.KeyCodes[0] == 228)
                        {
                            oneStep.KeyCodes = new List<int> { 0, 0, 0, 0, 0, 0 };
                            oneStep.Modifier = 1;
                        }
                        else if (oneStep.KeyCodes[0] == 225 || oneStep.KeyCodes[0] == 229)
                        {
                            oneStep.KeyCodes = new List<int> { 0, 0, 0, 0, 0, 0 };
                            oneStep.Modifier = 2;
                        }
                        else if (oneStep.KeyCodes[0] == 226 || oneStep.KeyCodes[0] == 230)
                        {
                            oneStep.KeyCodes = new List<int> { 0, 0, 0, 0, 0, 0 };
                            oneStep.Modifier = 4;
                        }
                        else if (oneStep.KeyCodes[0] == 227 || oneStep.KeyCodes[0] == 231)
                        {
                            oneStep.KeyCodes = new List<int> { 0, 0, 0, 0, 0, 0 };
                            oneStep.Modifier = 8;
                        }
                        else oneStep.Modifier = 0;

                        oneStep.RepeatCount = 0;
                        oneStep.RepeatFlag = 0;
                        oneStep.Report_ID = 21;
                        oneStep.Wheel = 0;
                        oneStep.X_axis = 0;
                        oneStep.Y_axis = 0;
                        tmpsteps.Add(oneStep);

                    }
                    else
                    {
                        // A first row that is neither a press nor marked with the button text
                        // becomes a step with no keys.
                        oneStep.ButtonStatus = 0;
                        oneStep.ConsumerID = 0;
                        int DelayTime = 0;
                        if (HookHandle.Mouse_myStringLists.Count > i + 4 + 2)
                            DelayTime = Convert.ToInt32(HookHandle.Mouse_myStringLists[i + 4 + 2]);
                        oneStep.DelayTime = DelayTime;
                        oneStep.KeyCodes = new List<int> { 0, 0, 0, 0, 0, 0 };
                        oneStep.Modifier = 0;
                        oneStep.RepeatCount = 0;
                        oneStep.RepeatFlag = 0;
                        oneStep.Report_ID = 21;
                        oneStep.Wheel = 0;
                        oneStep.X_axis = 0;
                        oneStep.Y_axis = 0;
                        tmpsteps.Add(oneStep);
                    }
                }
                else
                {
                    if (HookHandle.Mouse_myStringLists[i + 1].IndexOf(this.TryFindResource("T_String_Button") as string) > -1)
                    {
                        tmpsteps.Add(oneStep);
                    }
                    else
                    {
                        // Later rows start from the previous row's code: a press yields the
                        // pressed code, a release yields 0, and any other text carries the
                        // previous code forward. For rows Press 4, Release 4, Press 5 the steps
                        // get first key codes 4, 0 and 5.
                        List<int> tmpOld = new List<int> { List_MacroData[j - 1], 0, 0, 0, 0, 0 };
                        List<int> tmpNew = new List<int> { tmpOld[0], tmpOld[1], tmpOld[2], tmpOld[3], tmpOld[4], tmpOld[5] };
                        var keyCode = List_MacroData[j];

                        if (HookHandle.Mouse_myStringLists[i + 1].IndexOf(this.TryFindResource("T_String_Press") as string) > -1)
                        {
                            if (!tmpOld.Contains(keyCode))
                            {
                                tmpNew[0] = keyCode;
                            }
                        }
                        else if (HookHandle.Mouse_myStringLists[i + 1].IndexOf(this.TryFindResource("T_String_Release") as string) > -1)
                        {
                            tmpNew[0] = 0;
                        }

                        oneStep.ButtonStatus = 0;
                        oneStep.ConsumerID = 0;
                        var DelayTime = 0;
                        if (i + 4 < HookHandle.Mouse_myStringLists.Count) DelayTime = Convert.ToInt32(HookHandle.Mouse_myStringLists[i + 4 + 2]);
                        else DelayTime = 0;
                        oneStep.DelayTime = DelayTime;
                        oneStep.KeyCodes = tmpNew;

                        // Same modifier folding as for the first row.
                        if (oneStep.KeyCodes[0] == 224 || oneStep.KeyCodes[0] == 228)
                        {
                            oneStep.KeyCodes = new List<int> { 0, 0, 0, 0, 0, 0 };
                            oneStep.Modifier = 1;
                        }
                        else if (oneStep.KeyCodes[0] == 225 || oneStep.KeyCodes[0] == 229)
                        {
                            oneStep.KeyCodes = new List<int> { 0, 0, 0, 0, 0, 0 };
                            oneStep.Modifier = 2;
                        }
                        else if (oneStep.KeyCodes[0] == 226 || oneStep.KeyCodes[0] == 230)
                        {
                            oneStep.KeyCodes = new List<int> { 0, 0, 0, 0, 0, 0 };
                            oneStep.Modifier = 4;
                        }
                        else if (oneStep.KeyCodes[0] == 227 || oneStep.KeyCodes[0] == 231)
                        {
                            oneStep.KeyCodes = new List<int> { 0, 0, 0, 0, 0, 0 };
                            oneStep.Modifier = 8;
                        }
                        else oneStep.Modifier = 0;

                        oneStep.RepeatCount = 0;
                        oneStep.RepeatFlag = 0;
                        oneStep.Report_ID = 21;
                        oneStep.Wheel = 0;
                        oneStep.X_axis = 0;
                        oneStep.Y_axis = 0;
                        tmpsteps.Add(oneStep);

                    }
                }
                j++;
            }
            // Only this slot's step list is replaced here; writing to the device is left to the
            // caller.
            DataCenter._MainWindow.Device_Mouse_GM20Elite.CurrentMacros[MacroIndex].steps = tmpsteps;
            Console.WriteLine("Macro end....");
        }

        /// <summary>
        /// Imports one macro into the selected slot. The file is read whole, decrypted with
        /// CryptorEngine.Decrypt and split on '|' into device name and JSON; a name other than
        /// MouseType, or any exception while decrypting, splitting or parsing, shows the
        /// StringDataError message. Otherwise the editor lists are cleared, each EasyStep becomes a
        /// MacroStep whose key codes copy Keys, its first key is added to List_MacroData, and
        /// ShowMacro redraws the slot. The device is written only when the macro is applied.
        /// </summary>
        private void Button_Import_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            bool? result = (dlg.ShowDialog());
            if (result == true)
            {
                using (FileStream fs = System.IO.File.OpenRead(dlg.FileName))
                {
                    byte[] byteArray = new byte[fs.Length];
                    fs.Read(byteArray, 0, byteArray.Length);
                    try
                    {
                    string decryptedText = CryptorEngine.Decrypt(System.Text.Encoding.UTF8.GetString(byteArray, 0, byteArray.Length), true);
                    string[] buffer = decryptedText.Split('|');  //DEVICE NAME | MACRO DATA
                    if (buffer[0] != Convert.ToString(DataCenter._MainWindow.MouseType))
                    {
                        DataCenter._MainWindow._content.Text = this.TryFindResource("StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        HookHandle.Mouse_MacroAllStepList.Clear();
                        HookHandle.Mouse_myStringLists.Clear();

                        JavaScriptSerializer jss = new JavaScriptSerializer();
                        Class_Mouse_GM20Elite.EasyMacro easyMacro = jss.Deserialize<Class_Mouse_GM20Elite.EasyMacro>(buffer[1]);

                        List<MacroStep> tmpsteps = new List<MacroStep>();
                        List_MacroData.Clear();

                        foreach (Class_Mouse_GM20Elite.EasyMacro.EasyStep i in easyMacro.Steps)
                        {
                            // List_MacroData gets one code per imported step, so its count equals
                            // the step count and ShowMacro takes the key names from it.
                            List_MacroData.Add(Convert.ToInt32(i.Keys[0]));

                            MacroStep oneStep = new MacroStep();
                            oneStep.ButtonStatus = 0;
                            oneStep.ConsumerID = 0;

                            int tmpint = i.Delay;

                            oneStep.DelayTime = tmpint;
                            oneStep.KeyCodes = new List<int>();

                            foreach (byte j in i.Keys)
                            {
                                // A release step gets one zero per key, so its key count matches a
                                // press step.
                                if (i.bRelease == true) oneStep.KeyCodes.Add(0);
                                else oneStep.KeyCodes.Add(Convert.ToInt32(j));
                            }

                            oneStep.Modifier = 0;
                            oneStep.RepeatCount = 0;
                            oneStep.RepeatFlag = 0;
                            oneStep.Report_ID = 21;
                            oneStep.Wheel = 0;
                            oneStep.X_axis = 0;
                            oneStep.Y_axis = 0;
                            tmpsteps.Add(oneStep);

                        }

                        DataCenter._MainWindow.Device_Mouse_GM20Elite.CurrentMacros[ComboBox_MacroStitch.SelectedIndex].steps = tmpsteps;

                        ShowMacro(ComboBox_MacroStitch.SelectedIndex);
                    }
                    }
                    catch (Exception)
                    {
                        DataCenter._MainWindow._content.Text = this.TryFindResource("StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                }
            }

        }

        /// <summary>
        /// Exports the selected slot as MouseType + "|" + JSON, encrypted with
        /// CryptorEngine.Encrypt. MacroData runs first so the steps match the editor rows, which
        /// also replaces CurrentMacros for the slot before any Apply. Each step becomes an EasyStep
        /// with its code from List_MacroData in the first of six key bytes, its delay cast to
        /// ushort, and bRelease set when the step's first key code is 0.
        /// </summary>
        private void Button_Export_Click(object sender, RoutedEventArgs e)
        {

            string Output = "";

            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.FileName = ComboBox_MacroStitch.Text;

            JavaScriptSerializer jss = new JavaScriptSerializer();
            MacroData(ComboBox_MacroStitch.SelectedIndex);
            List_MacroData.Clear();
            for (var i = 0; i < HookHandle.Mouse_myStringLists.Count && i < 80; i += 4) List_MacroData.Add(Convert.ToInt32(HookHandle.Mouse_myStringLists[i + 3]));

            var tmpsteps = 0;
            Class_Mouse_GM20Elite.EasyMacro easymacro = new Class_Mouse_GM20Elite.EasyMacro();

            foreach (MacroStep i in DataCenter._MainWindow.Device_Mouse_GM20Elite.CurrentMacros[ComboBox_MacroStitch.SelectedIndex].steps)
            {
                Class_Mouse_GM20Elite.EasyMacro.EasyStep st = new Class_Mouse_GM20Elite.EasyMacro.EasyStep();
                st.Keys = new byte[] { Convert.ToByte(List_MacroData[tmpsteps]), 0, 0, 0, 0, 0 };
                st.Delay = (ushort)i.DelayTime;
                if (i.KeyCodes[0] == 0) st.bRelease = true;
                else st.bRelease = false;
                easymacro.Steps.Add(st);
                tmpsteps++;
            }
            string jsonString = jss.Serialize(easymacro);
            Output = Convert.ToString(DataCenter._MainWindow.MouseType) + "|" + jsonString;
            dlg.DefaultExt = ".txt";
            dlg.Filter = "Text documents (.txt)|*.txt";
            bool? result = dlg.ShowDialog();
            if (result == true)
            {
                // An existing file has its attributes reset to Normal before deletion, so a
                // read-only file can still be replaced.
                if (System.IO.File.Exists(dlg.FileName))
                {
                    System.IO.File.SetAttributes(dlg.FileName, FileAttributes.Normal);
                    System.IO.File.Delete(dlg.FileName);
                }
                System.IO.File.WriteAllText(dlg.FileName, CryptorEngine.Encrypt(Output, true));
            }
        }

        /// <summary>
        /// Moves the selected row up one place by swapping columns 1 to 3 with the row above while
        /// column 0 keeps the numbering, e.g. index 2 swaps entries 9 to 11 with 5 to 7. The row
        /// objects are then rebuilt from the string list, the moved row is selected at index - 1,
        /// and UpdateLayout runs so ContainerFromIndex can return its container for focus. At the
        /// top row only focus is set.
        /// </summary>
        private void Button_UpLine_Click(object sender, RoutedEventArgs e)
        {
            int index = ListView_MacroSetting.SelectedIndex;
            if (index >= 1)
            {

                HookHandle.MacroOneStep temp = new HookHandle.MacroOneStep(0);
                temp._delaytime = int.Parse(HookHandle.Mouse_myStringLists[(index - 1) * 4 + 2]);
                temp.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[(index - 1) * 4 + 3]);
                temp.instruction = HookHandle.Mouse_myStringLists[(index - 1) * 4 + 1];

                HookHandle.Mouse_myStringLists[(index - 1) * 4 + 2] = HookHandle.Mouse_myStringLists[index * 4 + 2];
                HookHandle.Mouse_myStringLists[(index - 1) * 4 + 3] = HookHandle.Mouse_myStringLists[index * 4 + 3];
                HookHandle.Mouse_myStringLists[(index - 1) * 4 + 1] = HookHandle.Mouse_myStringLists[index * 4 + 1];

                HookHandle.Mouse_myStringLists[index * 4 + 2] = temp._delaytime.ToString();
                HookHandle.Mouse_myStringLists[index * 4 + 3] = temp.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[index * 4 + 1] = temp.instruction;
                HookHandle.Mouse_MacroAllStepList.Clear();
                // Rebuilding every row object from the strings keeps the displayed list and the
                // string list in step, each row taking its number from column 0.
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i = i + 4)
                {
                    HookHandle.MacroOneStep steps = new HookHandle.MacroOneStep(0);

                    HookHandle.Mouse_MacroAllStepList.Add(steps);
                    steps._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    steps.index = int.Parse(HookHandle.Mouse_myStringLists[i]);
                    steps.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    steps.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(steps);
                }

                ListView_MacroSetting.SelectedIndex = index - 1;
                ListView_MacroSetting.UpdateLayout();
                ListViewItem item = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem;
                if (item != null) item.Focus();
            }
            else
            {
                if (ListView_MacroSetting.SelectedIndex == 0)
                {
                    ListViewItem item = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(0) as ListViewItem;
                    item.Focus();
                }
            }
        }

        /// <summary>
        /// Moves the selected row down one place with the same swap as Button_UpLine_Click. The
        /// bound keeps the last row in place: with 5 rows, 20 strings, indexes 0 to 3 can move.
        /// </summary>
        private void Button_DownLine_Click(object sender, RoutedEventArgs e)
        {
            int index = ListView_MacroSetting.SelectedIndex;
            if (index >= 0 && index < HookHandle.Mouse_myStringLists.Count / 4 - 1)
            {

                HookHandle.MacroOneStep temp = new HookHandle.MacroOneStep(0);
                temp._delaytime = int.Parse(HookHandle.Mouse_myStringLists[(index + 1) * 4 + 2]);
                temp.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[(index + 1) * 4 + 3]);
                temp.instruction = HookHandle.Mouse_myStringLists[(index + 1) * 4 + 1];

                HookHandle.Mouse_myStringLists[(index + 1) * 4 + 2] = HookHandle.Mouse_myStringLists[index * 4 + 2];
                HookHandle.Mouse_myStringLists[(index + 1) * 4 + 3] = HookHandle.Mouse_myStringLists[index * 4 + 3];
                HookHandle.Mouse_myStringLists[(index + 1) * 4 + 1] = HookHandle.Mouse_myStringLists[index * 4 + 1];

                HookHandle.Mouse_myStringLists[index * 4 + 2] = temp._delaytime.ToString();
                HookHandle.Mouse_myStringLists[index * 4 + 3] = temp.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[index * 4 + 1] = temp.instruction;
                HookHandle.Mouse_MacroAllStepList.Clear();
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i = i + 4)
                {
                    HookHandle.MacroOneStep steps = new HookHandle.MacroOneStep(0);

                    HookHandle.Mouse_MacroAllStepList.Add(steps);
                    steps._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    steps.index = int.Parse(HookHandle.Mouse_myStringLists[i]);
                    steps.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    steps.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(steps);
                }

                ListView_MacroSetting.SelectedIndex = index + 1;
                ListView_MacroSetting.UpdateLayout();
                ListViewItem item = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem;
                if (item != null) item.Focus();
            }
            else
            {
                if ((ListView_MacroSetting.SelectedIndex >= 0) && (ListView_MacroSetting.SelectedIndex == HookHandle.Mouse_MacroAllStepList.Count - 1))
                {
                    ListViewItem item = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1) as ListViewItem;
                    item.Focus();
                }
            }
        }

        /// <summary>
        /// Removes the selected row by shifting the later rows up in the string list and
        /// renumbering column 0, then dropping the last four strings. With 3 rows and index 1: row
        /// 0 is copied onto itself as 1, row 2 is copied into place 1 as 2, and strings 8 to 11 are
        /// removed. The row objects are rebuilt and the same index is selected again, or the new
        /// last row when that leaves no selection.
        /// </summary>
        private void Button_DeleteLine_Click(object sender, RoutedEventArgs e)
        {
            int index = ListView_MacroSetting.SelectedIndex;
            if (index >= 0)
            {
                HookHandle.Mouse_MacroAllStepList.Clear();
                int MyStringListsCount = HookHandle.Mouse_myStringLists.Count;
                int i = 0, j = 1;
                for (int k = 0; k < HookHandle.Mouse_myStringLists.Count - 4; k = k + 4)
                {
                    if (k == index * 4) i += 4;
                    HookHandle.Mouse_myStringLists[k] = j.ToString();
                    HookHandle.Mouse_myStringLists[k + 1] = HookHandle.Mouse_myStringLists[i + 1];
                    HookHandle.Mouse_myStringLists[k + 2] = HookHandle.Mouse_myStringLists[i + 2];
                    HookHandle.Mouse_myStringLists[k + 3] = HookHandle.Mouse_myStringLists[i + 3];
                    i += 4;
                    j++;
                }
                // Removing from the highest index down keeps the lower indexes valid; the four
                // strings removed are the leftover copy of the old last row.
                HookHandle.Mouse_myStringLists.RemoveAt(MyStringListsCount - 1);
                HookHandle.Mouse_myStringLists.RemoveAt(MyStringListsCount - 2);
                HookHandle.Mouse_myStringLists.RemoveAt(MyStringListsCount - 3);
                HookHandle.Mouse_myStringLists.RemoveAt(MyStringListsCount - 4);

                for (int k = 0; k < HookHandle.Mouse_myStringLists.Count; k = k + 4)
                {
                    HookHandle.MacroOneStep steps = new HookHandle.MacroOneStep(0);

                    HookHandle.Mouse_MacroAllStepList.Add(steps);
                    steps._delaytime = int.Parse(HookHandle.Mouse_myStringLists[k + 2]);
                    steps.index = int.Parse(HookHandle.Mouse_myStringLists[k]);
                    steps.instruction = HookHandle.Mouse_myStringLists[k + 1];
                    steps.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[k + 3]);
                    ListView_MacroSetting.ScrollIntoView(steps);
                }
                ListView_MacroSetting.SelectedIndex = index;
                if (ListView_MacroSetting.SelectedIndex >= 0)
                {
                    ListView_MacroSetting.UpdateLayout();
                    ListViewItem item = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem;
                    if (item != null) item.Focus();
                }
                else if (ListView_MacroSetting.SelectedIndex == -1)
                {
                    ListView_MacroSetting.SelectedIndex = HookHandle.Mouse_MacroAllStepList.Count - 1;
                    if (ListView_MacroSetting.SelectedIndex >= 0)
                    {
                        ListView_MacroSetting.UpdateLayout();
                        ListViewItem item = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1) as ListViewItem;
                        if (item != null) item.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Closes the editor view first, then SetMacroData converts, saves and stores the macro;
        /// the pop-up content stays disabled until its re-enable post runs.
        /// </summary>
        private void MacroApply_Click(object sender, RoutedEventArgs e)
        {
            if (!Macro_Apply.IsEnabled) Console.WriteLine("return");
            else if (CheckButtonL())
            {
                Canvas_PopContent.IsEnabled = false;
                Button_Back_Click(null, null);
                Thread APPLYMACRO = new Thread(SetMacroData);
                APPLYMACRO.Start();
            }
        }

        /// <summary>
        /// All device work runs on the dispatcher in this order: the editor rows become steps, the
        /// slot's MacroFunctions on _Macro is replaced by CurrentMacros for that slot, all macros
        /// are saved, then SaveButton runs, with pauses between. The labels are refreshed, the
        /// editor hidden, and List_MacroData is written as one line "c1,c2,...," to the slot's
        /// MacroData file, which Button_Macro_Editor_Click reads back. FileMode.Create truncates an
        /// existing file.
        /// </summary>
        private void SetMacroData()
        {

            Thread.Sleep(100);
            try
            {
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    MacroData(ComboBox_MacroStitch.SelectedIndex);
                    Thread.Sleep(500);
                    DataCenter._MainWindow.Device_Mouse_GM20Elite._Macro.Macros[ComboBox_MacroStitch.SelectedIndex].MacroFunctions = DataCenter._MainWindow.Device_Mouse_GM20Elite.CurrentMacros[ComboBox_MacroStitch.SelectedIndex];
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.SaveAllMacroData();

                    Thread.Sleep(1000);
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.SaveButton();
                    Thread.Sleep(1000);
                    UIButtonStringChange();

                    Canvas_MacroSetting.Visibility = System.Windows.Visibility.Collapsed;
                    MacroSettingBorder.Visibility = System.Windows.Visibility.Collapsed;
                    CheckBox_MacroRecord.Visibility = System.Windows.Visibility.Collapsed;
                    Button_RenameMacro.Visibility = System.Windows.Visibility.Visible;
                    Macro_Apply.Visibility = System.Windows.Visibility.Collapsed;
                    Button_Apply.Visibility = System.Windows.Visibility.Visible;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.GM20EliteMacroKey = "";
                    for (int i = 0; i < List_MacroData.Count; i++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM20Elite.GM20EliteMacroKey = DataCenter._MainWindow.Device_Mouse_GM20Elite.GM20EliteMacroKey + List_MacroData[i].ToString() + ",";
                    }

                    // The MacroData folder is created under GearPath plus "GM20Elite" if missing.
                    DirectoryDetect("\\MacroData");
                    using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\MacroData\\" + DataCenter._MainWindow.MouseType.ToString() + "_" + ComboBox_MacroStitch.SelectedIndex.ToString(), FileMode.Create))
                    {
                        using (StreamWriter sw = new StreamWriter(fs))
                        {
                            sw.WriteLine(DataCenter._MainWindow.Device_Mouse_GM20Elite.GM20EliteMacroKey);
                        }
                    }
                }));

            }catch(Exception e)
            {
                Console.WriteLine("Macro apply: "+e.Message);
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    Canvas_PopContent.IsEnabled = true;
                }));
            }
        }

        /// <summary>
        /// Low-level keyboard hook callback installed by CheckBox_MacroRecord_Checked; it runs on
        /// the thread that installed the hook, so it may touch the UI. A key-down of a new code
        /// sets Mouse_showString and raises Mouse_PressCount, while auto-repeat of the same key
        /// sets it false so a held key is recorded once. A key-up lowers the count and is shown
        /// unless it repeats the last release. Codes in the listed set are skipped; on key-up that
        /// set is tested against the last pressed code, Mouse_KeyPress.
        /// </summary>
        private int KeyboardHookProc(int nCode, int wParam, IntPtr lParam)
        {
            HookHandle.KeyboardHookStruct KeyDataFromHook = (HookHandle.KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(HookHandle.KeyboardHookStruct));

            if ((wParam == HookHandle.WM_KEYDOWN) || (wParam == HookHandle.WM_SYSKEYDOWN))  //Press button       
            {
                HookHandle.Mouse_KeyPress = KeyDataFromHook.vkCode;
                if ((HookHandle.Mouse_KeyPress != 0x5D) && (HookHandle.Mouse_KeyPress != 0xc1) && (HookHandle.Mouse_KeyPress != 0xeb) && (HookHandle.Mouse_KeyPress != 0xec) && (HookHandle.Mouse_KeyPress != 0xed) && (HookHandle.Mouse_KeyPress != 0xee) && (HookHandle.Mouse_KeyPress != 0xff))
                {
                    HookHandle.Mouse_keyString = this.TryFindResource("T_String_Press") as string + " ";
                    HookHandle.Mouse_isdown = true;

                    if (HookHandle.Mouse_tempKeyPress != HookHandle.Mouse_KeyPress)
                    {
                        HookHandle.Mouse_showString = true;
                        HookHandle.Mouse_PressCount++;
                    }
                    else HookHandle.Mouse_showString = false;

                    HookHandle.Mouse_Buttondown = true;
                    
                }
            }

            else if ((wParam == HookHandle.WM_KEYUP) || (wParam == HookHandle.WM_SYSKEYUP)) //Release button
            {
                HookHandle.Mouse_KeyRelease = KeyDataFromHook.vkCode;

                if ((HookHandle.Mouse_KeyPress != 0x5D) && (HookHandle.Mouse_KeyPress != 0xc1) && (HookHandle.Mouse_KeyPress != 0xeb) && (HookHandle.Mouse_KeyPress != 0xec) && (HookHandle.Mouse_KeyPress != 0xed) && (HookHandle.Mouse_KeyPress != 0xee) && (HookHandle.Mouse_KeyPress != 0xff))
                {
                    HookHandle.Mouse_keyString = this.TryFindResource("T_String_Release") as string + " ";
                    HookHandle.Mouse_isdown = false;

                    if (HookHandle.Mouse_tempKeyRelease != HookHandle.Mouse_KeyRelease)
                        HookHandle.Mouse_showString = true;
                    else HookHandle.Mouse_showString = false;
                    
                    

                    HookHandle.Mouse_Buttondown = false;

                    HookHandle.Mouse_PressCount--;

                }

            }
            // For a row to be shown, the key name and HID code are derived from the virtual-key
            // code through Scan2Hid, and the last press or release is remembered. When every
            // pressed key has been released the trackers are cleared, so pressing the same key
            // again is recorded as new.
            if (HookHandle.Mouse_showString)
            {

                HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.Transfrom_string(KeyDataFromHook.vkCode);
                HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_GM20Elite.MaxMacroNumber;
                HookHandle.GM20EliteHIDCode = (byte)DataCenter._MainWindow.Scan2Hid.Transfrom(KeyDataFromHook.vkCode);

                if (HookHandle.Mouse_isdown) HookHandle.Mouse_tempKeyPress = HookHandle.Mouse_KeyPress;
                else HookHandle.Mouse_tempKeyRelease = HookHandle.Mouse_KeyRelease;

                if (HookHandle.Mouse_PressCount == 0)
                {
                    HookHandle.Mouse_tempKeyPress = 0;
                    HookHandle.Mouse_tempKeyRelease = 0;
                    HookHandle.Mouse_KeyPress = 0;
                    HookHandle.Mouse_KeyRelease = 0; ;
                }
                

            }

            // Called on every hook event; ShowMacroList adds a row only when Mouse_showString is
            // set.
            ShowMacroList(HookHandle.MaxMacroNumber);

            return 0;
        }

        /// <summary>
        /// Appends one recorded row and its four strings. In record-time mode the delay is the
        /// whole milliseconds since the previous row, and 0 for the first; in assign mode presses
        /// take the TextBox_AssignDelayTime value and releases 0. The delay is rounded down to a
        /// multiple of 10, e.g. 137 ms gives 137 - 7 = 130. A positive MaxMacroCount ends recording
        /// once that many rows exist, unchecks the record box and shows the T_String_MaxMacro
        /// message.
        /// </summary>
        private void ShowMacroList(int MaxMacroCount)
        {
            if (HookHandle.Mouse_showString == true)
            {
                HookHandle.Mouse_showString = false;

                double ms = 0;
                DataCenter._MainWindow.endTime = DateTime.Now;
                if (RadioButton_RecordDelayTime.IsChecked == true)
                {
                    if (HookHandle.Mouse_bFirstKeyRecord == true)
                    {
                        HookHandle.Mouse_bFirstKeyRecord = false;
                        ms = 0;
                    }
                    else ms = Math.Floor((DataCenter._MainWindow.endTime - DataCenter._MainWindow.beginTime).TotalMilliseconds);
                }
                else if (RadioButton_AssignDelayTime.IsChecked == true)
                {
                    // In assign mode an empty delay box is set back to "0" and this row keeps a
                    // delay of 0.
                    if (TextBox_AssignDelayTime.Text == "") TextBox_AssignDelayTime.Text = "0";
                    else
                    {
                        if (HookHandle.Mouse_bFirstKeyRecord == true)
                        {
                            HookHandle.Mouse_bFirstKeyRecord = false;
                            ms = 0;
                        }
                        else
                        {
                            if (HookHandle.Mouse_isdown) ms = Convert.ToDouble(TextBox_AssignDelayTime.Text);
                            else ms = 0;
                        }
                    }
                }

                // Restarting the clock here makes each recorded delay relative to the previous
                // row.
                DataCenter._MainWindow.beginTime = DateTime.Now;
                HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);
                HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);
                // The row is added before its index is taken, so its position in the list view
                // items plus 1 gives the 1-based number.
                HookHandle.MacroOneStep_Mouse.index = ListView_MacroSetting.Items.IndexOf(HookHandle.MacroOneStep_Mouse) + 1; ;
                HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                HookHandle.MacroOneStep_Mouse._delaytime = Convert.ToInt32(ms) - Convert.ToInt32(ms % 10);
                HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.GM20EliteHIDCode;
                ListView_MacroSetting.ScrollIntoView(HookHandle.MacroOneStep_Mouse);

                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse._delaytime.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());

                HookHandle.Mouse_MacroCount++;
                HookHandle.MacroOneStep_Mouse = null;

                if (MaxMacroCount > 0)
                {
                    if (HookHandle.Mouse_MacroCount >= MaxMacroCount)
                    {
                        // Mouse_MacroStop tells CheckBox_MacroRecord_Unchecked to accept this
                        // uncheck even when keyboard input caused it.
                        HookHandle.Mouse_MacroStop = true;
                        CheckBox_MacroRecord.IsChecked = false;
                        DataCenter._MainWindow._content.Text = this.TryFindResource("T_String_MaxMacro") as string + " " + MaxMacroCount.ToString();
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Starts recording only when the last input came from a non-keyboard device. The overlay
        /// is shown, Apply and Default are disabled, counters and both lists are cleared, and the
        /// hook is installed. The delegate is kept in HookHandle.m_KbdHookProc so the garbage
        /// collector cannot free it while native code still calls it. The delay-mode controls are
        /// locked for the whole recording.
        /// </summary>
        private void CheckBox_MacroRecord_Checked(object sender, RoutedEventArgs e)
        {
            if (!(InputManager.Current.MostRecentInputDevice is KeyboardDevice))
            {

                _Border.Visibility = System.Windows.Visibility.Visible;
                Macro_Apply.IsEnabled = false;
                Button_Default.IsEnabled = false;

                HookHandle.Mouse_MacroStop = false;
                HookHandle.Mouse_MacroCount = 0;
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
                TextBox_AssignDelayTime.MoveFocus(new System.Windows.Input.TraversalRequest(FocusNavigationDirection.Next));

                HookHandle.Mouse_bFirstKeyRecord = true;
                HookHandle.Mouse_MacroAllStepList.Clear();
                HookHandle.Mouse_myStringLists.Clear();

                using (var curProcess = System.Diagnostics.Process.GetCurrentProcess())
                using (var curModule = curProcess.MainModule)
                {
                    HookHandle.m_KbdHookProc = new HookHandle.HookProc(KeyboardHookProc);
                    // WH_KEYBOARD_LL hooks are global, so the thread id is 0 and the module handle
                    // is that of the process's main module.
                    HookHandle.m_KbdHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_KEYBOARD_LL, HookHandle.m_KbdHookProc, HookHandle.GetModuleHandle(curModule.ModuleName), 0);
                }

                RadioButton_RecordDelayTime.IsEnabled = false;
                RadioButton_AssignDelayTime.IsEnabled = false;
                TextBox_AssignDelayTime.IsEnabled = false;
            }

        }

        /// <summary>
        /// An uncheck caused by the keyboard, such as the Space key, re-checks the box unless the
        /// row limit was reached; the re-check runs CheckBox_MacroRecord_Checked, whose own
        /// keyboard test skips setup, so the hook and the recorded rows stay. Any other uncheck
        /// removes the hook, clears its handle and unlocks the controls.
        /// </summary>
        private void CheckBox_MacroRecord_Unchecked(object sender, RoutedEventArgs e)
        {
            if (InputManager.Current.MostRecentInputDevice is KeyboardDevice && !HookHandle.Mouse_MacroStop)
                CheckBox_MacroRecord.IsChecked = true;
            else
            {
                _Border.Visibility = System.Windows.Visibility.Collapsed;
                Macro_Apply.IsEnabled = true;
                Button_Default.IsEnabled = true;

                HookHandle.Mouse_MacroCount = 0;
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
                TextBox_AssignDelayTime.MoveFocus(new System.Windows.Input.TraversalRequest(FocusNavigationDirection.Next));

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
        /// Clicking the delay box switches to assign mode.
        /// </summary>
        private void TextBox_AssignDelayTime_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RadioButton_AssignDelayTime.IsChecked = true;
        }

        /// <summary>
        /// Keeps the delay box a whole number no larger than 65535, the range of the ushort delay
        /// used in exports: empty becomes "0", all-digit text too large for int becomes "65535",
        /// other unparsable text becomes "0", and parsed values above 65535 are capped.
        /// </summary>
        private void TextBox_AssignDelayTime_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (TextBox_AssignDelayTime.Text == "") TextBox_AssignDelayTime.Text = "0";
            else
            {
                if (!int.TryParse(TextBox_AssignDelayTime.Text, out int delayValue)) TextBox_AssignDelayTime.Text = TextBox_AssignDelayTime.Text.All(char.IsDigit) ? "65535" : "0";
                else if (delayValue > 65535) TextBox_AssignDelayTime.Text = "65535";
            }
        }

        /// <summary>
        /// Leaves the macro editor and restores the rename and button Apply controls; it changes no
        /// data, so unapplied rows stay in the HookHandle lists.
        /// </summary>
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            Canvas_MacroSetting.Visibility = System.Windows.Visibility.Collapsed;
            MacroSettingBorder.Visibility = System.Windows.Visibility.Collapsed;
            CheckBox_MacroRecord.Visibility = System.Windows.Visibility.Collapsed;
            Button_RenameMacro.Visibility = System.Windows.Visibility.Visible;
            Macro_Apply.Visibility = System.Windows.Visibility.Collapsed;
            Button_Apply.Visibility = System.Windows.Visibility.Visible;
        }

        #endregion

        #region Reset event

        /// <summary>
        /// Resets to factory state on a worker thread at AboveNormal priority; the editor is left
        /// and the Buttons tab selected first, and the pop-up content stays disabled until the
        /// reset's re-enable post runs.
        /// </summary>
        private void Button_Reset_Click(object sender, RoutedEventArgs e)
        {

            if (!Button_Default.IsEnabled) Console.WriteLine("return");
            else
            {
                if (Canvas_MacroSetting.Visibility == System.Windows.Visibility.Visible) Button_Back_Click(sender, e);

                Canvas_PopContent.IsEnabled = false;
                MacroSettingBorder.Visibility = System.Windows.Visibility.Collapsed;
                RadioButton_Buttons.IsChecked = true;
                Thread_Reset = new Thread(Reset_Illumination);
                Thread_Reset.Priority = ThreadPriority.AboveNormal;
                Thread_Reset.Start();
            }
        }

        Thread Thread_Reset = null;
        /// <summary>
        /// Posted to the dispatcher: the PreSync lighting command, ResetDefault, a 1-second pause,
        /// a full reload of device values and UI, then button 0 with the first mouse button. The
        /// whole GearPath + MouseType folder is then deleted with its macro names and per-slot key
        /// files, the name array is replaced by empty names, and the slot list is rebuilt with
        /// default labels while bReset keeps GetMacroStitchIndex from running.
        /// </summary>
        private void Reset_Illumination()
        {

            Thread.Sleep(100);
            try
            {
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0D2E");

                    DataCenter._MainWindow.Device_Mouse_GM20Elite.ResetDefault();
                    Thread.Sleep(1000);
                    LoadDataFromDevice();
                    UILoadDataFromProfile();
                    RatioButton_ButtonSetting0.IsChecked = true;
                    ComboBox_ActionsSelector.SelectedIndex = 1;
                    ComboBox_MouseButtonSelector.SelectedIndex = 0;

                    if (System.IO.Directory.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString()))
                        System.IO.Directory.Delete(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString(), true);
                    bReset = true;
                    List_MacroName = new string[] { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
                    ComboBox_MacroStitch.Items.Clear();
                    for (int i = 0; i < 8; i++)
                    {
                        ComboBox_MacroStitch.Items.Add(this.TryFindResource("T_String_Macro_") as string + (i + 1).ToString());
                    }
                    ComboBox_MacroStitch.SelectedIndex = 0;
                    bReset = false;
                }));
            }catch(Exception e)
            {
                Console.WriteLine("Reset fail: "+e.Message);
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    Canvas_PopContent.IsEnabled = true;
                }));
            }
        }

        #endregion

        #region Macro rename button event

        /// <summary>
        /// Enters rename mode: the editor button is hidden, recording is disabled, and the text box
        /// is shown and focused, which raises TextBox_Rename_GotFocus to copy in the current slot
        /// name and select it.
        /// </summary>
        private void Button_RenameMacro_Checked(object sender, RoutedEventArgs e)
        {

            Button_RenameMacro.Style = this.TryFindResource("Gaming_Style_Button_Profile_Edit_save") as Style;

            Button_Macro_Editor.Visibility = System.Windows.Visibility.Collapsed;
            Border_Disable.Visibility = System.Windows.Visibility.Visible;
            BottomLine.Visibility = System.Windows.Visibility.Visible;

            CheckBox_MacroRecord.IsEnabled = false;

            TextBox_RenameMacro.Visibility = System.Windows.Visibility.Visible;
            TextBox_RenameMacro.Focus();
        }

        /// <summary>
        /// Leaving rename mode saves the name. An empty box becomes "Macro_" plus the 1-based slot,
        /// the name is stored in List_MacroName, and all names are written joined by commas to the
        /// _Macro file, e.g. names "A", "" and "B" make the line begin "A,,B". The combo item is
        /// replaced, the slot reselected, and only the label of the current button is refreshed.
        /// </summary>
        private void Button_RenameMacro_Unchecked(object sender, RoutedEventArgs e)
        {
            Button_RenameMacro.Style = this.TryFindResource("Gaming_Style_Button_Profile_Edit") as Style;

            Button_Macro_Editor.Visibility = System.Windows.Visibility.Visible;
            Border_Disable.Visibility = System.Windows.Visibility.Collapsed;
            BottomLine.Visibility = System.Windows.Visibility.Collapsed;

            Button_RenameMacro.IsEnabled = true;

            CheckBox_MacroRecord.IsEnabled = true;

            Border_Caret.Visibility = System.Windows.Visibility.Collapsed;

            TextBox_RenameMacro.Visibility = System.Windows.Visibility.Collapsed;
            if (TextBox_RenameMacro.Text == "") TextBox_RenameMacro.Text = "Macro_" + (ComboBox_MacroStitch.SelectedIndex + 1).ToString();

            DirectoryDetect("");
            int CurrentIndex = ComboBox_MacroStitch.SelectedIndex;
            string buffer = "";
            List_MacroName[CurrentIndex] = TextBox_RenameMacro.Text;
            for (int i = 0; i < List_MacroName.Length; i++)
            {
                if (i == 0) buffer = List_MacroName[i];
                else buffer = buffer + "," + List_MacroName[i];
            }
            using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro", FileMode.OpenOrCreate))
            {
                using (StreamWriter sw = new StreamWriter(fs))
                {
                    sw.WriteLine(buffer);
                }
            }

            ComboBox_MacroStitch.Items[CurrentIndex] = TextBox_RenameMacro.Text;
            ComboBox_MacroStitch.SelectedIndex = CurrentIndex;

            if (DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber == 0) ButtonSetting_ChangeButtonString(0, ref RatioButton_ButtonSetting0);
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber == 1) ButtonSetting_ChangeButtonString(1, ref RatioButton_ButtonSetting1);
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber == 2) ButtonSetting_ChangeButtonString(2, ref RatioButton_ButtonSetting2);
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber == 3) ButtonSetting_ChangeButtonString(3, ref RatioButton_ButtonSetting3);
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber == 4) ButtonSetting_ChangeButtonString(4, ref RatioButton_ButtonSetting4);
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber == 5) ButtonSetting_ChangeButtonString(5, ref RatioButton_ButtonSetting5);

            Border_Caret.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Losing focus hides the caret and collapses the text box without saving; saving happens
        /// when rename mode is left.
        /// </summary>
        private void TextBox_Rename_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = System.Windows.Visibility.Collapsed;

            if (TextBox_RenameMacro.Visibility == System.Windows.Visibility.Visible) TextBox_RenameMacro.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// On focus the current slot name is copied in and fully selected, so typing replaces it.
        /// </summary>
        private void TextBox_Rename_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
            if (TextBox_RenameMacro.Visibility == System.Windows.Visibility.Visible)
            {
                TextBox_RenameMacro.Text = ComboBox_MacroStitch.Text;
                TextBox_RenameMacro.Select(0, TextBox_RenameMacro.Text.Length);
            }

        }

        /// <summary>
        /// Space and IME input are blocked, so typed names get no spaces. Return or Tab commits:
        /// unchecking Button_RenameMacro runs Button_RenameMacro_Unchecked at once, which collapses
        /// the text box and saves, so the block below runs only when the button was already
        /// unchecked and that handler did not fire.
        /// </summary>
        private void TextBox_Rename_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space || e.Key == Key.ImeProcessed) e.Handled = true;
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                _Border.Visibility = System.Windows.Visibility.Collapsed;
                Button_RenameMacro.IsEnabled = true;

                CheckBox_MacroRecord.IsEnabled = true;

                Button_RenameMacro.IsChecked = false;
                if (TextBox_RenameMacro.Visibility == System.Windows.Visibility.Visible)
                {
                    TextBox_RenameMacro.Visibility = System.Windows.Visibility.Collapsed;
                    if (TextBox_RenameMacro.Text == "") TextBox_RenameMacro.Text = "Macro_" + (ComboBox_MacroStitch.SelectedIndex + 1).ToString();

                    DirectoryDetect("");
                    int CurrentIndex = ComboBox_MacroStitch.SelectedIndex;
                    string buffer = "";
                    List_MacroName[CurrentIndex] = TextBox_RenameMacro.Text;
                    for (int i = 0; i < List_MacroName.Length; i++)
                    {
                        if (i == 0) buffer = List_MacroName[i];
                        else buffer = buffer + "," + List_MacroName[i];
                    }
                    using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro", FileMode.OpenOrCreate))
                    {
                        using (StreamWriter sw = new StreamWriter(fs))
                        {
                            sw.WriteLine(buffer);
                        }
                    }

                    ComboBox_MacroStitch.Items[CurrentIndex] = TextBox_RenameMacro.Text;
                    ComboBox_MacroStitch.SelectedIndex = CurrentIndex;
                }
                Border_Caret.Visibility = System.Windows.Visibility.Collapsed;

            }
        }

        #endregion

        #region Button settings: Selectors

        private void ComboBox_MouseButtonSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            GetMouseButtonIndex();
        }

        /// <summary>
        /// Group 1; indexes 0 to 4 map straight to fields 1 to 5, labelled by T_String_ButtonL,
        /// ButtonR, ButtonM, Backward and Forward in ButtonSetting_ChangeButtonString.
        /// </summary>
        private void GetMouseButtonIndex()
        {
            DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Group = 0x01;

            switch (ComboBox_MouseButtonSelector.SelectedIndex)
            {
                case 0:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x01;
                    break;
                case 1:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x02;
                    break;
                case 2:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x03;
                    break;
                case 3:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x04;
                    break;
                case 4:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x05;
                    break;
            }
        }

        private void ComboBox_Multimedia_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            GetMultimediaIndex();
        }

        /// <summary>
        /// Group 3; the list order differs from field order: indexes 0 to 6 give 0x2A, 0x2E, 0x2C,
        /// 0x2D, 0x2B, 0x31 and 0x30, the inverse of the table in ButtonUILoadDataFromProfile; e.g.
        /// index 4 is 0x2B, labelled T_String_Mute.
        /// </summary>
        private void GetMultimediaIndex()
        {
            DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Group = 0x03;

            switch (ComboBox_Multimedia.SelectedIndex)
            {
                case 0:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x2A;
                    break;
                case 1:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x2E;
                    break;
                case 2:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x2C;
                    break;
                case 3:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x2D;
                    break;
                case 4:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x2B;
                    break;
                case 5:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x31;
                    break;
                case 6:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x30;
                    break;
            }
        }

        private void ComboBox_DPISelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            GetDPISelectorIndex();
        }

        /// <summary>
        /// Group 4; indexes 0 to 2 give fields 0x33, 0x34 and 0x35, labelled by
        /// T_String_DPIlevelPlus, T_String_DPIlevelMinus and T_String_CycleDPIlevelPlus.
        /// </summary>
        private void GetDPISelectorIndex()
        {
            DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Group = 0x04;

            switch (ComboBox_DPISelector.SelectedIndex)
            {
                case 0: DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x33; break;
                case 1: DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x34; break;
                case 2: DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0x35; break;
            }
        }

        #endregion

        /// <summary>
        /// Sends the Loaded lighting command again with an empty argument and closes the HID device
        /// opened in the constructor.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
            DataCenter._MainWindow.Device_Mouse_GM20Elite.HIDDeviceClose();
        }

        private void ListView_MacroSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Thread.Sleep(200);
        }

        /// <summary>
        /// Scrolls sss against the wheel delta, so one notch up, delta 120, lowers the offset by
        /// 120.
        /// </summary>
        private void MyMouseWheelH(object sender, RoutedEventArgs e)
        {
            var mouseWheelArgs = (MouseWheelEventArgs)e;

            var delta = mouseWheelArgs.Delta;
            var verticalOffset = sss.VerticalOffset;

            sss.ScrollToVerticalOffset(verticalOffset - delta);
        }
        private void ListView_MacroSetting_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Registered with handledEventsToo set to true, so wheel events already handled by inner
        /// controls still scroll sss.
        /// </summary>
        private void ListView_MacroSetting_Loaded(object sender, RoutedEventArgs e)
        {
            sss.AddHandler(MouseWheelEvent, new RoutedEventHandler(MyMouseWheelH), true);
        }

        /// <summary>
        /// Text_ms follows the assign-delay radio button through its selected and normal styles.
        /// </summary>
        private void RadioButton_AssignDelayTime_Checked(object sender, RoutedEventArgs e)
        {
            Text_ms.Style = this.TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_selected") as Style;
        }

        private void RadioButton_AssignDelayTime_UnChecked(object sender, RoutedEventArgs e)
        {
            Text_ms.Style = this.TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_nor") as Style;
        }

        private void Button_DPISetting_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
