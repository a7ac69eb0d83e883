/*
 * Drives the settings panel for a GM20Elite mouse. On construction it opens the HID device through
 * DataCenter._MainWindow.Device_Mouse_GM20Elite, reads buttons, DPI, polling rate and macros into
 * that device object, and fills the controls from it. Button edits are stored in Buttons_Tmp as
 * (Group, Field) pairs by the selector combo boxes, and SaveButton writes them to the device from
 * the button and macro apply paths; each apply starts a short worker thread that queues the device
 * calls back onto the dispatcher and then re-enables Canvas_PopContent. Macro rows live in two
 * HookHandle lists, a flat list of four strings per row and the list bound to the ListView, which
 * a low-level keyboard hook fills while recording and MacroData turns into device steps. Macro
 * names and per-slot HID codes are kept in text files under GearPath, and a reset deletes the
 * folder that holds them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using Microsoft.Win32;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Media;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Linq;
using System.Windows.Media.Animation;
using System.Threading;
using System.Web.Script.Serialization;
using System.Text;
using System.Web;

namespace UC_Gaming_Gear
{
    public partial class UC_GM20Elite : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Item type with a single string Value; ListData is declared as a list of these.
        /// </summary>
        public class ComboData
        {
            public string Value { get; set; }
        }
        /// <summary>
        /// Builds the panel in a fixed order: the device is opened and read before any control is
        /// filled, macro names are loaded before the combo box and button labels that show them,
        /// and the Buttons tab and first button are checked last so their Checked handlers find a
        /// populated device object and selectors.
        /// </summary>
        public UC_GM20Elite()
        {
            InitializeComponent();
            callback = new TimerCallback(TimerTask);
            // The timer starts disarmed because a due time and period of -1 both mean Infinite, so
            // TimerTask runs only after StartTimer_3S arms it.
            Timer_3s = new System.Threading.Timer(callback, null, -1, -1);
            // The slider works in hundreds of DPI: 1 to 64 covers 100 to 6400, and every DPI value
            // is divided or multiplied by 100 when it passes between the slider and the text box.
            Slider_DPI_All._slider.Minimum = 1;
            Slider_DPI_All._slider.Maximum = 64;
            

            // The device must be initialised and opened before any read; ReadFWVersion fills
            // Version, which the label below formats.
            DataCenter._MainWindow.Device_Mouse_GM20Elite.HIDDeviceInit();
            DataCenter._MainWindow.Device_Mouse_GM20Elite.HIDDeviceOpen();
            DataCenter._MainWindow.Device_Mouse_GM20Elite.ReadFWVersion();

            // X4 prints Version as four upper-case hex digits with leading zeros, so a value of
            // 0x105 shows as 0105 after the resource prefix.
            Label_Version.Text = (TryFindResource("T_String_FWVersion") as string) + DataCenter._MainWindow.Device_Mouse_GM20Elite.Version.ToString("X4");

            // An empty suffix makes sure the GM20Elite folder under GearPath exists before
            // anything below it is read or written.
            DirectoryDetect("");

            string TempMacroString = "";
            // The name file holds one line of comma-separated macro names; when it is missing
            // List_MacroName keeps its initial blank entries.
            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
            {
                using (StreamReader read = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
                {
                    TempMacroString = read.ReadLine();
                    read.Close();
                }
                // Split keeps empty pieces, so an unnamed slot stays an empty string and the loop
                // below gives it a numbered default name.
                List_MacroName = TempMacroString.Split(',');
            }
            ComboBox_MacroStitch.Items.Clear();
            // One entry per macro slot; the selected index of this combo box is the slot number
            // used everywhere else, and slot 0 maps to field 71, slot 7 to field 78.
            for (int i = 0; i < 8; i++)
            {
                // List_MacroName needs at least eight entries here; the default array has 20, and
                // a split file line has one more entry than it has commas.
                TempMacroString = List_MacroName[i];
                if (TempMacroString != "")
                {
                    ComboBox_MacroStitch.Items.Add(TempMacroString);
                }
                else
                {
                    // A blank name becomes the Macro_ resource text plus the 1-based slot, so slot
                    // index 2 shows as that text followed by " 3".
                    ComboBox_MacroStitch.Items.Add((TryFindResource("T_String_Macro_") as string) + " " + (i + 1).ToString());
                }
            }
            ComboBox_MacroStitch.SelectedIndex = 0;

            // Device values are read first, because UILoadDataFromProfile only copies what the
            // device object already holds into the labels, the polling combo and the DPI slider.
            LoadDataFromDevice();
            UILoadDataFromProfile();

            // Checking these raises the Buttons tab and button-setting Checked handlers, which
            // show the button page and load button 0 into the selectors.
            RadioButton_Buttons.IsChecked = true;
            RatioButton_ButtonSetting0.IsChecked = true;
        }

        /// <summary>
        /// True while either Shift key is held; TextBox_PreviewKeyDown sets it and
        /// TextBox_PreviewKeyUp clears it, so shifted digit keys are refused.
        /// </summary>
        private bool bPressShift = false;

        private TimerCallback callback;
        /// <summary>
        /// One-shot timer armed by StartTimer_3S; its callback runs on a thread-pool thread, not
        /// the UI thread.
        /// </summary>
        private System.Threading.Timer Timer_3s;
        /// <summary>
        /// Caret rectangle and text box origin computed by ChangeCaretPos and used to place
        /// Border_Caret over the focused text box.
        /// </summary>
        private Rect Rect_Caret;
        private System.Windows.Point Point_Caret;
        /// <summary>
        /// Set by the focus handlers; ChangeCaretPos makes Border_Caret visible only while this is
        /// true.
        /// </summary>
        private bool GetTextBoxFocus;
        /// <summary>
        /// Set by Reset_Illumination while it rebuilds ComboBox_MacroStitch, so the selection
        /// events from clearing and refilling the items do not store a macro action on the current
        /// button.
        /// </summary>
        private bool bReset;
        /// <summary>
        /// Worker started by Button_Reset_Click; unlike the apply workers it is kept in a field.
        /// </summary>
        private Thread Thread_Reset;
        private List<ComboData> ListData = new List<ComboData>();
        /// <summary>
        /// Macro display names by slot index, joined with commas into the _Macro file. The
        /// constructor may replace this array with the split file line, and Reset_Illumination
        /// replaces it with a longer blank array.
        /// </summary>
        private string[] List_MacroName = new string[] { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
        /// <summary>
        /// HID code per editor row, in row order. It is filled from the slot's MacroData file, from
        /// an import or by MacroData, and ShowMacro uses it for key names only when its count
        /// equals the step count.
        /// </summary>
        private List<int> List_MacroData = new List<int>();
        /// <summary>
        /// Timer callback: it runs off the UI thread, so the three apply buttons are re-enabled
        /// through the dispatcher.
        /// </summary>
        private void TimerTask(object obj)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Button_Apply.IsEnabled = true;
                Sensor_Apply.IsEnabled = true;
                Macro_Apply.IsEnabled = true;
            }));
        }

        /// <summary>
        /// A due time of 3000 ms with an infinite period fires TimerTask once; calling this again
        /// before it fires restarts the 3 s wait.
        /// </summary>
        private void StartTimer_3S()
        {
            // Timer will fire once, 3 seconds from now.
            Timer_3s.Change(3000, System.Threading.Timeout.Infinite);
        }

        /// <summary>
        /// Sends the DPI sync command with a fixed argument when the panel is shown;
        /// UserControl_Unloaded sends the same command with an empty argument.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D2E");            
        }
        /// <summary>
        /// Clearing the main canvas takes this control out of the visual tree, which raises its
        /// Unloaded event where the device is closed; DeviceType and MouseType are reset to Error
        /// so no device stays selected.
        /// </summary>
        public void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
            DataCenter._MainWindow.MouseType = MainWindow.EnumMouseType.Error;
        }

        /// <summary>
        /// Lets through top-row and keypad digits, keypad digits taken by the IME, Backspace,
        /// Delete and the left and right arrows; every other key, and any digit while Shift is
        /// held, is marked handled and dropped.
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Shift is recorded before the test, so Shift plus a digit key, which would type a
            // symbol, is refused on the same key press.
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                bPressShift = true;
            }
            if ((!bPressShift && ((e.Key >= Key.D0 && e.Key <= Key.D9)
                || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
                || (e.ImeProcessedKey >= Key.NumPad0 && e.ImeProcessedKey <= Key.NumPad9)
                || e.Key == Key.Back || e.Key == Key.Delete || e.Key == Key.Left || e.Key == Key.Right)) == false)
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Second filter on composed text: any run of non-digit characters marks the input handled,
        /// so only 0 to 9 reaches the text box.
        /// </summary>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = new Regex("[^0-9]+").IsMatch(e.Text);
        }
        /// <summary>
        /// Paste, copy and cut are blocked so clipboard text cannot get past the key and text
        /// filters above.
        /// </summary>
        private void TextBox_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut)
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Marking the right-button release handled keeps the text box from acting on the right
        /// click, such as opening its context menu.
        /// </summary>
        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        /// <summary>
        /// Clears the Shift flag when either Shift key is released.
        /// </summary>
        private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                bPressShift = false;
            }
        }

        /// <summary>
        /// Creates GearPath plus "GM20Elite" plus SubDirectory when missing; CreateDirectory also
        /// creates any missing parent folders, so a "\MacroData" suffix works on a fresh folder
        /// tree.
        /// </summary>
        private void DirectoryDetect(string SubDirectory)
        {
            if (!Directory.Exists(DataCenter._MainWindow.GearPath + "GM20Elite" + SubDirectory))
            {
                Directory.CreateDirectory(DataCenter._MainWindow.GearPath + "GM20Elite" + SubDirectory);
            }            
        }

        /// <summary>
        /// Shows the button page and its Apply button; the record checkbox comes back only if the
        /// macro editor is still open, and the macro panel only if the current action is the macro
        /// action at index 4.
        /// </summary>
        private void RadioButton_Buttons_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Button.Visibility = Visibility.Visible;
            Canvas_Sensor.Visibility = Visibility.Collapsed;
            Button_Apply.Visibility = Visibility.Visible;
            Sensor_Apply.Visibility = Visibility.Collapsed;
            Macro_Apply.Visibility = Visibility.Collapsed;
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
            {
                CheckBox_MacroRecord.Visibility = Visibility.Visible;
            }            

            if (ComboBox_ActionsSelector.SelectedIndex == 4)
            {
                Canvas_Macro.Visibility = Visibility.Visible;
                Button_RenameMacro.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Re-reads DPI from the device before showing the sensor page, so the slider shows the
        /// device value rather than an unapplied edit; the macro editor and its controls are all
        /// hidden.
        /// </summary>
        private void RadioButton_Sensor_Checked(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Device_Mouse_GM20Elite.ReadDPI();
            UILoadDataFromProfile_DPI();

            Canvas_Button.Visibility = Visibility.Collapsed; 
            Canvas_Sensor.Visibility = Visibility.Visible;
            Button_Apply.Visibility = Visibility.Collapsed;
            Sensor_Apply.Visibility = Visibility.Visible;
            Macro_Apply.Visibility = Visibility.Collapsed;
            Canvas_Macro.Visibility = Visibility.Collapsed;
            Button_RenameMacro.Visibility = Visibility.Collapsed;
            CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
            Canvas_MacroSetting.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Repositions the drawn caret whenever the selection or caret index changes.
        /// </summary>
        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as System.Windows.Controls.TextBox);
        }

        /// <summary>
        /// Places Border_Caret over the caret of TextBoxBuffer. GetRectFromCharacterIndex returns
        /// an empty rect with infinite coordinates when the text box has no layout yet, and that
        /// case is skipped.
        /// </summary>
        private void ChangeCaretPos(System.Windows.Controls.TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            if ((!double.IsInfinity(Rect_Caret.X)) && (!double.IsInfinity(Rect_Caret.Y)))
            {
                if ((GetTextBoxFocus) && (Border_Caret.Visibility != Visibility.Visible))
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }
                // The text box origin is translated into Canvas_PopContent of
                // DataCenter._GM20Elite, the reference for the border margin, and the caret offset
                // is added to it.
                Point_Caret = TextBoxBuffer.TranslatePoint(new System.Windows.Point(0, 0), DataCenter._GM20Elite.Canvas_PopContent);
                // The border is 8 units shorter than the caret line and moved down by 4, so it is
                // trimmed equally at top and bottom: a 24-unit line gives a 16-unit border
                // starting 4 below the line top.
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }

        /// <summary>
        /// Only records focus; the caret border appears on the next ChangeCaretPos.
        /// </summary>
        internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }

        /// <summary>
        /// Hides the caret border as soon as focus leaves.
        /// </summary>
        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Hidden;
        }

        //readData
        private void FeedbackData()
        {
            // Re-reads every device setting and redraws the panel, in the same order as the
            // constructor.
            LoadDataFromDevice();
            UILoadDataFromProfile();
        }
        //***************
        //Action Panel
        //***************
        private void GM50_RatioButton_ButtonSetting0_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover styling: while the pointer is over a radio button that is not checked, the
            // matching element _1 to _6 takes the _pre style; the checked one already has it and
            // is left alone.
            if (RatioButton_ButtonSetting0.IsChecked == false)
                _1.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
        }
        private void GM50_RatioButton_ButtonSetting1_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting1.IsChecked == false)
                _2.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
        }
        private void GM50_RatioButton_ButtonSetting2_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting2.IsChecked == false)
                _3.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
        }
        private void GM50_RatioButton_ButtonSetting3_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting3.IsChecked == false)
                _4.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
        }
        private void GM50_RatioButton_ButtonSetting4_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting4.IsChecked == false)
                _5.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
        }
        private void GM50_RatioButton_ButtonSetting5_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting5.IsChecked == false)
                _6.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
        }
        private void GM50_RatioButton_ButtonSetting0_MouseLeave(object sender, MouseEventArgs e)
        {
            // On leave, an unchecked button's element goes back to the default style; a checked
            // one keeps the _pre style.
            if (RatioButton_ButtonSetting0.IsChecked == false)
                _1.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }
        private void GM50_RatioButton_ButtonSetting1_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting1.IsChecked == false)
                _2.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }
        private void GM50_RatioButton_ButtonSetting2_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting2.IsChecked == false)
                _3.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }
        private void GM50_RatioButton_ButtonSetting3_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting3.IsChecked == false)
                _4.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }
        private void GM50_RatioButton_ButtonSetting4_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting4.IsChecked == false)
                _5.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }
        private void GM50_RatioButton_ButtonSetting5_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting5.IsChecked == false)
                _6.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }
        private void GM50_RatioButton_ButtonSetting0_Unchecked(object sender, RoutedEventArgs e)
        {
            // When a button loses its checked state its element drops back to the default style;
            // RatioButton_ButtonSetting_Checked sets _pre on the newly checked one.
            _1.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }
        private void GM50_RatioButton_ButtonSetting1_Unchecked(object sender, RoutedEventArgs e)
        {
            _2.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }
        private void GM50_RatioButton_ButtonSetting2_Unchecked(object sender, RoutedEventArgs e)
        {
            _3.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }
        private void GM50_RatioButton_ButtonSetting3_Unchecked(object sender, RoutedEventArgs e)
        {
            _4.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }
        private void GM50_RatioButton_ButtonSetting4_Unchecked(object sender, RoutedEventArgs e)
        {
            _5.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }
        private void GM50_RatioButton_ButtonSetting5_Unchecked(object sender, RoutedEventArgs e)
        {
            _6.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }
        /// <summary>
        /// Reads buttons, DPI, polling rate and all macros into the device object;
        /// UILoadDataFromProfile has to run afterwards to show them.
        /// </summary>
        private void LoadDataFromDevice()
        {
            DataCenter._MainWindow.Device_Mouse_GM20Elite.GetButton();
            DataCenter._MainWindow.Device_Mouse_GM20Elite.ReadDPI();
            DataCenter._MainWindow.Device_Mouse_GM20Elite.ReadReportRate();
            DataCenter._MainWindow.Device_Mouse_GM20Elite.ReadAllMacroData();
        }
        /// <summary>
        /// Fills the UI from the device object without device I/O: the six button labels, the
        /// polling rate combo and the DPI slider.
        /// </summary>
        private void UILoadDataFromProfile()
        {
            ButtonSetting_ChangeButtonString(0, ref RatioButton_ButtonSetting0);
            ButtonSetting_ChangeButtonString(1, ref RatioButton_ButtonSetting1);
            ButtonSetting_ChangeButtonString(2, ref RatioButton_ButtonSetting2);
            ButtonSetting_ChangeButtonString(3, ref RatioButton_ButtonSetting3);
            ButtonSetting_ChangeButtonString(4, ref RatioButton_ButtonSetting4);
            ButtonSetting_ChangeButtonString(5, ref RatioButton_ButtonSetting5);
            // The combo index is used directly as the polling rate code, the same index the sensor
            // apply later stores back into CurrentPollingRate.
            ComboBox_PollingRateSwitch.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM20Elite.CurrentPollingRate;
            UILoadDataFromProfile_DPI();
        }
        private void UILoadDataFromProfile_DPI()
        {
            // Shows the DPI of the active level in slider units of 100, so a stored 1600 at
            // CurrentDPILevel becomes 16.
            Slider_DPI_All.SetFeedBackValue(0, DataCenter._MainWindow.Device_Mouse_GM20Elite.Dpis_Data[DataCenter._MainWindow.Device_Mouse_GM20Elite.CurrentDPILevel] / 100);
        }
        /// <summary>
        /// Moves the selectors to match the stored (Group, Field) of one button, the inverse of the
        /// Get*Index methods. Setting ComboBox_ActionsSelector first fires its handler, which
        /// writes Buttons_Tmp from whatever the sub-selector currently shows; setting the
        /// sub-selector next writes the matching Field back, so the stored pair ends unchanged.
        /// </summary>
        private void ButtonUILoadDataFromProfile(int ButtonNumber)
        {
            // Group 1 is the mouse-button action at selector index 1; fields 1 to 5 map to
            // sub-indices 0 to 4 in order.
            if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 1 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 1)
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 0;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 1 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 2)
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 1;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 1 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 3)
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 2;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 1 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 4)
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 3;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 1 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 5)
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 4;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 3 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 42)
            {
                // Group 3 is the multimedia action at index 2. Its fields are not in index order:
                // 42, 46, 44, 45, 43, 49 and 48 map to indices 0 to 6, matching
                // GetMultimediaIndex.
                ComboBox_ActionsSelector.SelectedIndex = 2;
                ComboBox_Multimedia.SelectedIndex = 0;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 3 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 46)
            {
                ComboBox_ActionsSelector.SelectedIndex = 2;
                ComboBox_Multimedia.SelectedIndex = 1;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 3 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 44)
            {
                ComboBox_ActionsSelector.SelectedIndex = 2;
                ComboBox_Multimedia.SelectedIndex = 2;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 3 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 45)
            {
                ComboBox_ActionsSelector.SelectedIndex = 2;
                ComboBox_Multimedia.SelectedIndex = 3;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 3 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 43)
            {
                ComboBox_ActionsSelector.SelectedIndex = 2;
                ComboBox_Multimedia.SelectedIndex = 4;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 3 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 49)
            {
                ComboBox_ActionsSelector.SelectedIndex = 2;
                ComboBox_Multimedia.SelectedIndex = 5;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 3 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 48)
            {
                ComboBox_ActionsSelector.SelectedIndex = 2;
                ComboBox_Multimedia.SelectedIndex = 6;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 4 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 51)
            {
                // Group 4 is the DPI action at index 3; fields 51 to 53 map to indices 0 to 2.
                ComboBox_ActionsSelector.SelectedIndex = 3;
                ComboBox_DPISelector.SelectedIndex = 0;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 4 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 52)
            {
                ComboBox_ActionsSelector.SelectedIndex = 3;
                ComboBox_DPISelector.SelectedIndex = 1;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 4 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 53)
            {
                ComboBox_ActionsSelector.SelectedIndex = 3;
                ComboBox_DPISelector.SelectedIndex = 2;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 6 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 71)
            {
                // Group 6 is the macro action at index 4; fields 71 to 78 select macro slots 0 to
                // 7.
                ComboBox_ActionsSelector.SelectedIndex = 4;
                ComboBox_MacroStitch.SelectedIndex = 0;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 6 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 72)
            {
                ComboBox_ActionsSelector.SelectedIndex = 4;
                ComboBox_MacroStitch.SelectedIndex = 1;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 6 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 73)
            {
                ComboBox_ActionsSelector.SelectedIndex = 4;
                ComboBox_MacroStitch.SelectedIndex = 2;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 6 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 74)
            {
                ComboBox_ActionsSelector.SelectedIndex = 4;
                ComboBox_MacroStitch.SelectedIndex = 3;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 6 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 75)
            {
                ComboBox_ActionsSelector.SelectedIndex = 4;
                ComboBox_MacroStitch.SelectedIndex = 4;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 6 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 76)
            {
                ComboBox_ActionsSelector.SelectedIndex = 4;
                ComboBox_MacroStitch.SelectedIndex = 5;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 6 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 77)
            {
                ComboBox_ActionsSelector.SelectedIndex = 4;
                ComboBox_MacroStitch.SelectedIndex = 6;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 6 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 78)
            {
                ComboBox_ActionsSelector.SelectedIndex = 4;
                ComboBox_MacroStitch.SelectedIndex = 7;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 2 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 11)
            {
                // Group 2 is the shortcut action at index 6. Fields 11 to 13 map to indices 0 to 2
                // and fields 18 to 32 to indices 3 to 17; fields 14 to 17 have no entry.
                ComboBox_ActionsSelector.SelectedIndex = 6;
                ComboBox_ShortcutsStitch.SelectedIndex = 0;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 2 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 12)
            {
                ComboBox_ActionsSelector.SelectedIndex = 6;
                ComboBox_ShortcutsStitch.SelectedIndex = 1;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 2 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 13)
            {
                ComboBox_ActionsSelector.SelectedIndex = 6;
                ComboBox_ShortcutsStitch.SelectedIndex = 2;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 2 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 18)
            {
                ComboBox_ActionsSelector.SelectedIndex = 6;
                ComboBox_ShortcutsStitch.SelectedIndex = 3;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 2 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 19)
            {
                ComboBox_ActionsSelector.SelectedIndex = 6;
                ComboBox_ShortcutsStitch.SelectedIndex = 4;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 2 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 20)
            {
                ComboBox_ActionsSelector.SelectedIndex = 6;
                ComboBox_ShortcutsStitch.SelectedIndex = 5;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 2 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 21)
            {
                ComboBox_ActionsSelector.SelectedIndex = 6;
                ComboBox_ShortcutsStitch.SelectedIndex = 6;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 2 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 22)
            {
                ComboBox_ActionsSelector.SelectedIndex = 6;
                ComboBox_ShortcutsStitch.SelectedIndex = 7;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 2 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 23)
            {
                ComboBox_ActionsSelector.SelectedIndex = 6;
                ComboBox_ShortcutsStitch.SelectedIndex = 8;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 2 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 24)
            {
                ComboBox_ActionsSelector.SelectedIndex = 6;
                ComboBox_ShortcutsStitch.SelectedIndex = 9;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 2 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 25)
            {
                ComboBox_ActionsSelector.SelectedIndex = 6;
                ComboBox_ShortcutsStitch.SelectedIndex = 10;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 2 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 26)
            {
                ComboBox_ActionsSelector.SelectedIndex = 6;
                ComboBox_ShortcutsStitch.SelectedIndex = 11;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 2 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 27)
            {
                ComboBox_ActionsSelector.SelectedIndex = 6;
                ComboBox_ShortcutsStitch.SelectedIndex = 12;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 2 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 28)
            {
                ComboBox_ActionsSelector.SelectedIndex = 6;
                ComboBox_ShortcutsStitch.SelectedIndex = 13;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 2 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 29)
            {
                ComboBox_ActionsSelector.SelectedIndex = 6;
                ComboBox_ShortcutsStitch.SelectedIndex = 14;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 2 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 30)
            {
                ComboBox_ActionsSelector.SelectedIndex = 6;
                ComboBox_ShortcutsStitch.SelectedIndex = 15;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 2 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 31)
            {
                ComboBox_ActionsSelector.SelectedIndex = 6;
                ComboBox_ShortcutsStitch.SelectedIndex = 16;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 2 && DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 32)
            {
                ComboBox_ActionsSelector.SelectedIndex = 6;
                ComboBox_ShortcutsStitch.SelectedIndex = 17;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Group == 0)
            {
                // Any group 0 pair, whatever its field, selects index 5, the action that stores
                // (0, 0). Pairs with no branch, such as group 1 field 0, leave the selectors as
                // they were.
                ComboBox_ActionsSelector.SelectedIndex = 5;
            }
        }
        /// <summary>
        /// When CheckButtonL accepts the current assignments, the checked radio becomes the edited
        /// button: its element takes the _pre style, Temp_ButtonNumber and ButtonNumber are set,
        /// the macro editor is closed and the selectors are loaded. When the check fails, the radio
        /// for the previous ButtonNumber is checked again.
        /// </summary>
        private void RatioButton_ButtonSetting_Checked(object sender, RoutedEventArgs e)
        {            
            if (CheckButtonL()) 
            {
                if (RatioButton_ButtonSetting0.IsChecked == true)
                {
                    _1.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Temp_ButtonNumber = 0;
                }
                else if (RatioButton_ButtonSetting1.IsChecked == true)
                {
                    _2.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Temp_ButtonNumber = 1;
                }
                else if (RatioButton_ButtonSetting2.IsChecked == true)
                {
                    _3.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Temp_ButtonNumber = 2;
                }
                else if (RatioButton_ButtonSetting3.IsChecked == true)
                {
                    _4.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Temp_ButtonNumber = 3;
                }
                else if (RatioButton_ButtonSetting4.IsChecked == true)
                {
                    _5.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Temp_ButtonNumber = 4;
                }
                else if (RatioButton_ButtonSetting5.IsChecked == true)
                {
                    _6.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Temp_ButtonNumber = 5;
                }
                // ButtonNumber is the index that every Get*Index method and
                // ButtonFunction_DefaultTemp write through, so it has to be set before the
                // selectors are loaded.
                DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM20Elite.Temp_ButtonNumber;
                // The actions selector is shown again and the macro editor closed because a
                // different button is now being edited.
                ComboBox_ActionsSelector.Visibility = Visibility.Visible;
                Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
                // Loading the selectors fires their SelectionChanged handlers, which write into
                // Buttons_Tmp at the new ButtonNumber; the write order in
                // ButtonUILoadDataFromProfile leaves the stored pair as it was.
                ButtonUILoadDataFromProfile(DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber);
                
            }
            else 
            {
                // On a failed check CheckButtonL has already restored Buttons_Tmp from
                // Buttons_Data, and here the previously edited button is checked and highlighted
                // again.
                if (DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber == 0)
                {
                    RatioButton_ButtonSetting0.IsChecked = true;
                    _1.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Temp_ButtonNumber = 0;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber == 1)
                {
                    RatioButton_ButtonSetting1.IsChecked = true;
                    _2.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Temp_ButtonNumber = 1;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber == 2)
                {
                    RatioButton_ButtonSetting2.IsChecked = true;
                    _3.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Temp_ButtonNumber = 2;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber == 3)
                {
                    RatioButton_ButtonSetting3.IsChecked = true;
                    _4.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Temp_ButtonNumber = 3;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber == 4)
                {
                    RatioButton_ButtonSetting4.IsChecked = true;
                    _5.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Temp_ButtonNumber = 4;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber == 5)
                {
                    RatioButton_ButtonSetting5.IsChecked = true;
                    _6.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Temp_ButtonNumber = 5;
                }
                DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM20Elite.Temp_ButtonNumber;
            }
        }
        //Button
        private void ComboBox_ActionsSelector_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Every action panel is hidden first and only the chosen one is shown again. Each
            // branch also writes Buttons_Tmp[ButtonNumber] at once: index 0 restores the button's
            // default pair, 5 stores (0, 0), and the others store their group with the field of
            // the sub-selector's current entry.
            Canvas_MouseButtons.Visibility = Visibility.Collapsed;
            Canvas_Multimedia.Visibility = Visibility.Collapsed;
            Canvas_DPI.Visibility = Visibility.Collapsed;
            Canvas_Macro.Visibility = Visibility.Collapsed;
            Button_RenameMacro.Visibility = Visibility.Collapsed;
            CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
            Canvas_Shortcuts.Visibility = Visibility.Collapsed;
            switch (ComboBox_ActionsSelector.SelectedIndex)
            {
                case 0:
                    ButtonFunction_DefaultTemp();
                    break;
                case 1:
                    Canvas_MouseButtons.Visibility = Visibility.Visible;
                    // GetMouseButtonIndex runs here as well as from the sub-selector's own
                    // handler, so switching to the mouse-button action stores its shown entry
                    // immediately.
                    GetMouseButtonIndex();
                    break;
                case 2:
                    Canvas_Multimedia.Visibility = Visibility.Visible;
                    GetMultimediaIndex();
                    break;
                case 3:
                    Canvas_DPI.Visibility = Visibility.Visible;
                    GetDPISelectorIndex();
                    break;
                case 4:
                    Canvas_Macro.Visibility = Visibility.Visible;
                    Button_RenameMacro.Visibility = Visibility.Visible;
                    ComboBox_MacroStitch.Visibility = Visibility.Visible;
                    GetMacroStitchIndex();
                    break;
                case 5:
                    // Group 0 with field 0 is what ButtonSetting_ChangeButtonString shows with the
                    // disable text.
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Group = 0;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 0;
                    break;
                case 6:
                    Canvas_Shortcuts.Visibility = Visibility.Visible;
                    GetShortcutsIndex();
                    break;

            }
        }
        /// <summary>
        /// Writes the default pair for ButtonNumber into Buttons_Tmp: buttons 0 to 4 get group 1
        /// with fields 1, 2, 3, 5 and 4, so buttons 3 and 4 take fields 5 and 4, and button 5 gets
        /// group 4 field 53. Any other button number is left unchanged.
        /// </summary>
        public void ButtonFunction_DefaultTemp()
        {
            switch (DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber)
            {
                case 0:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Group = 1;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 1;
                    break;
                case 1:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Group = 1;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 2;
                    break;
                case 2:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Group = 1;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 3;
                    break;
                case 3:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Group = 1;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 5;
                    break;
                case 4:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Group = 1;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 4;
                    break;
                case 5:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Group = 4;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 53;
                    break;
            }

        }
        /// <summary>
        /// Builds one radio label from the temporary assignment of a button: the Button_ resource
        /// text, two spaces, ButtonNumber + 1, " / " and the action text. Button index 2 with group
        /// 3 field 48 reads "&lt;Button_ text&gt;  3 / &lt;VolumeUp text&gt;". Pairs with no case
        /// leave the action part empty.
        /// </summary>
        private void ButtonSetting_ChangeButtonString(int ButtonNumber, ref RadioButton button)
        {
            string TempString = "";
            byte group;
            byte field;
            // GetButtonTmp returns the pair for this button as bytes through the out parameters,
            // which the switch below matches.
            DataCenter._MainWindow.Device_Mouse_GM20Elite.GetButtonTmp(out group, out field, (byte)ButtonNumber);
            switch (group)
            {
                // Group 0 shows the disable text for any field; in group 1, field 0 shows it too.
                case 0x00:
                    TempString = TryFindResource("T_String_Disable") as string;
                    break;
                case 0x01:
                    switch (field)
                    {
                        case 0:
                            TempString = TryFindResource("T_String_Disable") as string;
                            break;
                        case 1:
                            TempString = TryFindResource("T_String_ButtonL") as string;
                            break;
                        case 2:
                            TempString = TryFindResource("T_String_ButtonR") as string;
                            break;
                        case 3:
                            TempString = TryFindResource("T_String_ButtonM") as string;
                            break;
                        case 4:
                            TempString = TryFindResource("T_String_Backward") as string;
                            break;
                        case 5:
                            TempString = TryFindResource("T_String_Forward") as string;
                            break;
                    }
                    break;
                case 0x02:
                    // Shortcut labels are fixed English key combinations rather than resources.
                    switch (field)
                    {
                        case 11:
                            TempString = "win + d";
                            break;
                        case 12:
                            TempString = "ctrl + c";
                            break;
                        case 13:
                            TempString = "ctrl + v";
                            break;
                        case 18:
                            TempString = "win + e";
                            break;
                        case 19:
                            TempString = "alt + F4";
                            break;
                        case 20:
                            TempString = "win + l";
                            break;
                        case 21:
                            TempString = "win + r";
                            break;
                        case 22:
                            TempString = "win + m";
                            break;
                        case 23:
                            TempString = "win + f";
                            break;
                        case 24:
                            TempString = "win + tab";
                            break;
                        case 25:
                            TempString = "ctrl + n";
                            break;
                        case 26:
                            TempString = "ctrl + o";
                            break;
                        case 27:
                            TempString = "ctrl + s";
                            break;
                        case 28:
                            TempString = "ctrl + x";
                            break;
                        case 29:
                            TempString = "ctrl + z";
                            break;
                        case 30:
                            TempString = "ctrl + y";
                            break;
                        case 31:
                            TempString = "ctrl + a";
                            break;
                        case 32:
                            TempString = "ctrl + shift + esc";
                            break;
                    }
                    break;
                case 0x03:
                    switch (field)
                    {
                        case 42:
                            TempString = TryFindResource("T_String_PlayPause") as string;
                            break;
                        case 43:
                            TempString = TryFindResource("T_String_Mute") as string;
                            break;
                        case 44:
                            TempString = TryFindResource("T_String_PreTrack") as string;
                            break;
                        case 45:
                            TempString = TryFindResource("T_String_NextTrack") as string;
                            break;
                        case 46:
                            TempString = TryFindResource("T_String_Stop") as string;
                            break;
                        case 48:
                            TempString = TryFindResource("T_String_VolumeUp") as string;
                            break;
                        case 49:
                            TempString = TryFindResource("T_String_VolumeDown") as string;
                            break;
                    }
                    break;
                case 0x04:
                    switch (field)
                    {
                        case 51:
                            TempString = TryFindResource("T_String_DPIlevelPlus") as string;
                            break;
                        case 52:
                            TempString = TryFindResource("T_String_DPIlevelMinus") as string;
                            break;
                        case 53:
                            TempString = TryFindResource("T_String_CycleDPIlevelPlus") as string;
                            break;
                    }
                    break;
                // Macro labels use the slot name from List_MacroName when it is set and the
                // 1-based slot number otherwise; field 71 is slot 0, so an unnamed slot 0 reads as
                // the Macro_ text followed by " 1". This case reads the field from
                // Buttons_Tmp[ButtonNumber].
                case 0x06:
                    string TempMacroString = "";
                    if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 71)
                    {
                        TempMacroString = List_MacroName[0] == "" ? "1" : List_MacroName[0];
                    }
                    else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 72)
                    {
                        TempMacroString = List_MacroName[1] == "" ? "2" : List_MacroName[1];
                    }
                    else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 73)
                    {
                        TempMacroString = List_MacroName[2] == "" ? "3" : List_MacroName[2];
                    }
                    else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 74)
                    {
                        TempMacroString = List_MacroName[3] == "" ? "4" : List_MacroName[3];
                    }
                    else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 75)
                    {
                        TempMacroString = List_MacroName[4] == "" ? "5" : List_MacroName[4];
                    }
                    else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 76)
                    {
                        TempMacroString = List_MacroName[5] == "" ? "6" : List_MacroName[5];
                    }
                    else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 77)
                    {
                        TempMacroString = List_MacroName[6] == "" ? "7" : List_MacroName[6];
                    }
                    else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[ButtonNumber].Field == 78)
                    {
                        TempMacroString = List_MacroName[7] == "" ? "8" : List_MacroName[7];
                    }
                    TempString = (TryFindResource("T_String_Macro_") as string) + " " + (TempMacroString);
                    break;
            }
            button.Content = (TryFindResource("T_String_Button_") as string) + "  " + (ButtonNumber + 1).ToString() + " / " + TempString;
        }
        /// <summary>
        /// index ends as the number of Buttons_Tmp entries whose pair is not group 1 field 1. At 12
        /// or more the edit is refused: the macro editor is closed, a message is shown, the
        /// selectors are set to the (1, 1) entry and Buttons_Tmp is reloaded from Buttons_Data.
        /// Returns true when the edit may go ahead.
        /// </summary>
        private bool CheckButtonL()
        {
            int index = 0;
            foreach (FunctionButtons element in DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp)
            {
                // Each entry adds one and each (1, 1) entry takes it back, so 12 entries with one
                // (1, 1) end at 11 and pass.
                index++;
                if (element.Group == 1 && element.Field == 1)
                {
                    index--;
                }
            }
            if (index >= 12)
            {
                if (Canvas_MacroSetting.Visibility == Visibility.Visible)
                {
                    Button_Back_Click(null, null);
                }
                Button_RenameMacro.Visibility = Visibility.Collapsed;
                DataCenter._MainWindow._content.Text = TryFindResource("T_String_NeedbuttonL") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                // Setting the selectors fires their handlers, which write (1, 1) into the current
                // Buttons_Tmp entry; the copy loop below runs after them, so those writes are
                // replaced by the stored values.
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 0;
                // Copies Field and Group for as many entries as Buttons_Data holds, dropping every
                // unapplied edit.
                for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Data.Count; i++)
                {
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[i].Field = DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Data[i].Field;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[i].Group = DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Data[i].Group;
                }
                return false;
            }
            else
                return true;
        }
        /// <summary>
        /// Redraws all six radio labels from Buttons_Tmp, used after a save.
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
        /// <summary>
        /// The IsEnabled test returns early while the button is disabled. After CheckButtonL
        /// passes, the pop content is disabled until SetButtonData's final dispatcher call enables
        /// it again.
        /// </summary>
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            if (Button_Apply.IsEnabled == false)
            {
                Console.WriteLine("return");
                return;
            }
            if (CheckButtonL())
            {
                Canvas_PopContent.IsEnabled = false;
                Thread Thread_ApplyBtn = new Thread(SetButtonData);
                Thread_ApplyBtn.Start();
            }
        }
        /// <summary>
        /// Runs on a worker thread, but the device save and label refresh are queued to the
        /// dispatcher, so they and the 1 s pause between them run on the UI thread. The re-enable
        /// in finally is queued after them at the same priority and so runs once they are done.
        /// </summary>
        private void SetButtonData()
        {
            Thread.Sleep(100);
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // SaveButton writes the Buttons_Tmp assignments; after the pause the labels
                    // are redrawn from them.
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.SaveButton();
                    Thread.Sleep(1000);
                    UIButtonStringChange();
                }));
            }
            catch (Exception ex)
            {
                Console.WriteLine("Apply: " + ex.Message);
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Canvas_PopContent.IsEnabled = true;
                }));

            }
        }
        //***************
        //Sensor Panel
        //***************
        private void ComboBox_DPISwitch_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {

        }
        /// <summary>
        /// Same guard and worker pattern as Button_Apply_Click, with no CheckButtonL step, because
        /// only DPI and polling rate are written.
        /// </summary>
        private void Sensor_Apply_Click(object sender, RoutedEventArgs e)
        {
            if (Sensor_Apply.IsEnabled == false)
            {
                Console.WriteLine("return");
                return;
            }
            Canvas_PopContent.IsEnabled = false;
            Thread Thread_ApplySensor = new Thread(SetSensorData);
            Thread_ApplySensor.Start();
        }

        /// <summary>
        /// Queued to the UI thread: normalises the DPI text, stores the polling index, writes both
        /// to the device, then reports each value through SendActionToSDK. Convert.ToInt32 throws
        /// if the text is not a number.
        /// </summary>
        private void SetSensorData()
        {
            Thread.Sleep(100);
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Rounds the typed DPI down to a multiple of 100 in slider units: text 1250
                    // gives (1250 - 50) / 100 = 12, so the slider holds 12 and the text becomes
                    // 1200.
                    Slider_DPI_All._slider.Value = (Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) - (Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) % 100)) / 100;
                    Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();
                    // The value sent to the device is read back from the rewritten text, for
                    // example 1200.
                    int DPI_NUMBER = Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text);
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.CurrentPollingRate = ComboBox_PollingRateSwitch.SelectedIndex;
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.SetSensorData(DPI_NUMBER);
                    // The polling index picks the action name: 0 to 3 send the _125, _250, _500
                    // and _1000 names, and any other index sends none.
                    switch (ComboBox_PollingRateSwitch.SelectedIndex)
                    {
                        case 0:
                            DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM20Elite_125");
                            break;
                        case 1:
                            DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM20Elite_250");
                            break;
                        case 2:
                            DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM20Elite_500");
                            break;
                        case 3:
                            DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM20Elite_1000");
                            break;
                    }

                    // The DPI action name ends with the DPI text, for example
                    // Mouse_DPI_GM20Elite_1200.
                    DataCenter._MainWindow.SendActionToSDK("Mouse_DPI_GM20Elite_" + Slider_DPI_All.TextBox_DPI.Text);

                }));
            }
            catch (Exception ex)
            {
                Console.WriteLine("Sensor apply: " + ex.Message);
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Canvas_PopContent.IsEnabled = true;
                }));

            }
        }
        /// <summary>
        /// Any key release on an empty box writes 200. On Return a parseable value is capped at
        /// 6400, rounded down to a multiple of 100 and raised to at least 200, then put in the
        /// slider in hundreds and in Slider_DPI_All.TextBox_DPI. 7000 gives 6400 and slider 64,
        /// 1250 gives 1200 and slider 12, 150 gives 100 and then 200, slider 2.
        /// </summary>
        private void TextBox_DPI_KeyUp(object sender, KeyEventArgs e)
        {
            if ((sender as System.Windows.Controls.TextBox).Text == "")
            {
                (sender as System.Windows.Controls.TextBox).Text = "200";
            }
            int DPI_NUMBER;
            if (e.Key == Key.Return && int.TryParse((sender as System.Windows.Controls.TextBox).Text, out DPI_NUMBER))
            {
                (sender as System.Windows.Controls.TextBox).Text = DPI_NUMBER.ToString();
                if (DPI_NUMBER > 6400)
                {
                    DPI_NUMBER = 6400;
                    (sender as System.Windows.Controls.TextBox).Text = Convert.ToString(6400);
                }
                // Rounding happens after the 6400 cap and before the 200 floor, so 199 drops to
                // 100 and is then lifted to 200.
                if ((DPI_NUMBER) % 100 != 0)
                {
                    DPI_NUMBER = DPI_NUMBER - (DPI_NUMBER % 100);
                }
                if (DPI_NUMBER < 200)
                {
                    DPI_NUMBER = 200;
                    (sender as System.Windows.Controls.TextBox).Text = Convert.ToString(200);
                }
                // Integer division is exact here because DPI_NUMBER is already a multiple of 100.
                Slider_DPI_All._slider.Value = DPI_NUMBER / 100;
                Slider_DPI_All.TextBox_DPI.Text = DPI_NUMBER.ToString();
            }
        }
        /// <summary>
        /// Keeps CurrentPollingRate in step with the combo box; it is sent to the device by the
        /// sensor apply path.
        /// </summary>
        private void ComboBox_PollingRateSwitch_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            DataCenter._MainWindow.Device_Mouse_GM20Elite.CurrentPollingRate = ComboBox_PollingRateSwitch.SelectedIndex;
        }
        /// <summary>
        /// Selecting a macro slot stores that macro as the current button's action, except while
        /// bReset is set during a reset.
        /// </summary>
        private void ComboBox_MacroStitch_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (!bReset)
            {
                GetMacroStitchIndex();
            }
        }

        /// <summary>
        /// Stores group 6 and field 71 plus the slot for ButtonNumber, so slot 0 gives 71 and slot
        /// 7 gives 78. A selected index of -1 leaves the field as it was but still sets group 6.
        /// </summary>
        private void GetMacroStitchIndex()
        {
            DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Group = 6;
            switch (ComboBox_MacroStitch.SelectedIndex)
            {
                case 0:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 71;
                    break;
                case 1:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 72;
                    break;
                case 2:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 73;
                    break;
                case 3:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 74;
                    break;
                case 4:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 75;
                    break;
                case 5:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 76;
                    break;
                case 6:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 77;
                    break;
                case 7:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 78;
                    break;
            }
        }
        private void ComboBox_Shortcuts_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            GetShortcutsIndex();
        }

        /// <summary>
        /// Stores group 2 and the shortcut field for ButtonNumber: indices 0 to 2 give 11 to 13 and
        /// indices 3 to 17 give 18 to 32, so index 3 is field 18.
        /// </summary>
        private void GetShortcutsIndex()
        {
            DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Group = 2;
            switch (ComboBox_ShortcutsStitch.SelectedIndex)
            {
                case 0:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 11;
                    break;
                case 1:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 12;
                    break;
                case 2:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 13;
                    break;
                case 3:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 18;
                    break;
                case 4:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 19;
                    break;
                case 5:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 20;
                    break;
                case 6:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 21;
                    break;
                case 7:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 22;
                    break;
                case 8:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 23;
                    break;
                case 9:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 24;
                    break;
                case 10:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 25;
                    break;
                case 11:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 26;
                    break;
                case 12:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 27;
                    break;
                case 13:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 28;
                    break;
                case 14:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 29;
                    break;
                case 15:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 30;
                    break;
                case 16:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 31;
                    break;
                case 17:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 32;
                    break;
            }
        }

        //***************
        //Macro Panel
        //***************
        private void ShowMacro(int macroIndex)
        {
            // Rebuilds the editor rows for one macro slot from CurrentMacros. The key-name table
            // for the current input language, German, UK or default, is loaded first because every
            // row name comes from Scan2Hid; a failure there is logged and the rows are built
            // anyway.
            try
            {
                if (Inputcheck.IsGermanInputLanguage())
                {
                    DataCenter._MainWindow.Scan2Hid.LoadXML_German();
                }
                else if (Inputcheck.IsUKInputLanguage())
                {
                    DataCenter._MainWindow.Scan2Hid.LoadXML_UK();
                }
                else
                {
                    DataCenter._MainWindow.Scan2Hid.LoadXML();
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("CheckInputLanguage", ex);
            }
            // Row numbers start at 1.
            int macroStepNumber = 1;
            // Nothing is shown unless CurrentMacros exists, holds at least 8 slots, and the
            // requested slot is non-null.
            if (DataCenter._MainWindow.Device_Mouse_GM20Elite.CurrentMacros == null)
                return;
            if (DataCenter._MainWindow.Device_Mouse_GM20Elite.CurrentMacros.Count < 8)
                return;

            List<MacroFunctions> tmpFunc = DataCenter._MainWindow.Device_Mouse_GM20Elite.CurrentMacros;

            if (tmpFunc[macroIndex] == null)
                return;
            List<MacroStep> step = tmpFunc[macroIndex].steps;
            // The delay shown on each row is the DelayTime of the step before it: tmpDelayTime
            // starts at 0 and takes each step's value after its row is built, so steps with delays
            // 50 and 30 show 0 and 50. MacroData reverses this by reading each step's delay from
            // the next row.
            int tmpDelayTime = 0;
            for (int i = 0; i < step.Count; i++)
            {
                MacroStep s = step[i];
                // A null step or one with no key codes ends the listing, and later steps are not
                // shown.
                if (s == null || s.KeyCodes.Count == 0)
                    return;

                HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep();
                if (s.ButtonStatus == 0)
                {
                    // When List_MacroData holds one saved HID code per step, key names come from
                    // it and only press or release comes from the step, with KeyCodes[0] of 0
                    // meaning release.
                    if (List_MacroData.Count > 0 && step.Count == List_MacroData.Count)
                    {
                        HookHandle.MacroOneStep_Mouse.MouseHIDCode = (byte)s.KeyCodes[0];
                        if (HookHandle.MacroOneStep_Mouse.MouseHIDCode == 0)
                        {
                            HookHandle.Mouse_keyString = (TryFindResource("T_String_Release") as string) + " ";
                        }
                        else
                        {
                            HookHandle.Mouse_keyString = (TryFindResource("T_String_Press") as string) + " ";
                        }
                        HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(List_MacroData[i]);
                    }
                    else if (i == 0)
                    {
                        // Without saved codes the first step is shown as a press of KeyCodes[0].
                        HookHandle.MacroOneStep_Mouse.MouseHIDCode = (byte)s.KeyCodes[0];
                        HookHandle.Mouse_keyString = (TryFindResource("T_String_Press") as string) + " ";
                        HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(HookHandle.MacroOneStep_Mouse.MouseHIDCode);
                    }
                    else
                    {
                        // Later steps are compared with the previous one: keys only in the
                        // previous step become releases and keys only in this step become presses.
                        // Each match overwrites the same row fields, so when several keys change
                        // the row keeps the last one found.
                        foreach (int key in step[i - 1].KeyCodes.Except(s.KeyCodes))
                        {
                            byte HIDCode = (byte)key;
                            HookHandle.MacroOneStep_Mouse.MouseHIDCode = HIDCode;
                            HookHandle.Mouse_keyString = (TryFindResource("T_String_Release") as string) + " ";
                            HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(HookHandle.MacroOneStep_Mouse.MouseHIDCode);
                        }
                        foreach (int key in s.KeyCodes.Except(step[i - 1].KeyCodes))
                        {
                            byte HIDCode = (byte)key;
                            HookHandle.MacroOneStep_Mouse.MouseHIDCode = HIDCode;
                            HookHandle.Mouse_keyString = (TryFindResource("T_String_Press") as string) + " ";
                            HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(HookHandle.MacroOneStep_Mouse.MouseHIDCode);
                        }
                        // An unchanged key set, such as one key in two consecutive steps, is shown
                        // as a press of KeyCodes[0].
                        if (step[i - 1].KeyCodes.SequenceEqual(s.KeyCodes))
                        {
                            HookHandle.MacroOneStep_Mouse.MouseHIDCode = (byte)s.KeyCodes[0];
                            HookHandle.Mouse_keyString = (TryFindResource("T_String_Press") as string) + " ";
                            HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(HookHandle.MacroOneStep_Mouse.MouseHIDCode);
                        }

                    }
                }
                HookHandle.MacroOneStep_Mouse._delaytime = tmpDelayTime;
                tmpDelayTime = s.DelayTime;
                // The row object goes into the bound list, and the same values are appended to
                // Mouse_myStringLists as four strings: number, text, delay, HID code. Every other
                // macro method depends on that four-string layout.
                HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);
                HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                HookHandle.MacroOneStep_Mouse.index = macroStepNumber;
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse._delaytime.ToString());
                // The fourth string is the saved HID code when the counts match, otherwise the
                // code set above.
                if (List_MacroData.Count > 0 && step.Count == List_MacroData.Count)
                {
                    HookHandle.Mouse_myStringLists.Add(List_MacroData[i].ToString());

                }
                else
                {
                    HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());
                }

                this.ListView_MacroSetting.ScrollIntoView(HookHandle.MacroOneStep_Mouse);
                macroStepNumber = macroStepNumber + 1;
                HookHandle.MacroOneStep_Mouse = null;

            }
        }

        /// <summary>
        /// Opens the macro editor for the selected slot: clears both HookHandle row lists, shows
        /// the editor and Macro_Apply in place of Button_Apply, selects recorded delays, loads the
        /// slot's saved HID codes and builds the rows with ShowMacro.
        /// </summary>
        private void Button_Macro_Editor_Click(object sender, RoutedEventArgs e)
        {
            // UI platform 2 gets a white editor background; other platforms keep the background
            // from markup.
            if (DataCenter.PlatformInfo.UI_Platform==2)
            {
                Canvas_MacroSetting.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
            }
            HookHandle.Mouse_MacroAllStepList.Clear();
            HookHandle.Mouse_myStringLists.Clear();
            Macro_Apply.Visibility = Visibility.Visible;
            Button_Apply.Visibility = Visibility.Collapsed;
            Canvas_MacroSetting.Visibility = Visibility.Visible;
            MacroSettingBorder.Visibility = Visibility.Visible;
            CheckBox_MacroRecord.Visibility = Visibility.Visible;
            RadioButton_RecordDelayTime.IsChecked = true;
            ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
            List_MacroData.Clear();
            // The per-slot file is GearPath + MouseType + \MacroData\ + MouseType_slot, written by
            // SetMacroData as one line of codes each followed by a comma.
            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\MacroData\\" + DataCenter._MainWindow.MouseType.ToString() + "_" + ComboBox_MacroStitch.SelectedIndex.ToString()))
            {
                using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\MacroData\\" + DataCenter._MainWindow.MouseType.ToString() + "_" + ComboBox_MacroStitch.SelectedIndex.ToString()))
                {
                    string[] key = sr.ReadLine().Split(',');
                    // The trailing comma leaves an empty last piece that the Length - 1 bound
                    // skips: "4,0,5," splits into four pieces and yields 4, 0 and 5.
                    for (int i = 0; i < key.Length - 1; i++)
                    {
                        List_MacroData.Add(Convert.ToInt32(key[i]));
                    }
                    sr.Close();
                }
            }
            ShowMacro(ComboBox_MacroStitch.SelectedIndex);
            Button_RenameMacro.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Turns the editor rows into device steps for slot MacroIndex and refills List_MacroData
        /// with each row's HID code, reading at most 80 strings, that is 20 rows. Each step's delay
        /// comes from the next row's delay column, 0 for the last row, and a press row sets
        /// KeyCodes[0] to its code while a release row sets 0. The result replaces
        /// CurrentMacros[MacroIndex].steps; nothing is sent to the device here.
        /// </summary>
        private void MacroData(int MacroIndex)
        {
            List<MacroStep> TempMacroStepList = new List<MacroStep>();
            List_MacroData.Clear();
            // cont is the row number and always equals i / 4; it indexes List_MacroData.
            int cont = 0;
            MacroStep MacroOneStepData = new MacroStep();
            for (int i = 0; i < HookHandle.Mouse_myStringLists.Count && i < 80; i += 4)
            {
                // Column 3 of each row is parsed with Convert.ToInt32, which throws on a
                // non-numeric value.
                List_MacroData.Add(Convert.ToInt32(HookHandle.Mouse_myStringLists[i + 3]));
                MacroOneStepData = new MacroStep();
                if (i == 0)
                {
                    // A row whose text contains the T_String_Button resource is stored as a blank
                    // MacroStep with no fields set.
                    if (HookHandle.Mouse_myStringLists[i + 1].IndexOf(TryFindResource("T_String_Button") as string) > -1)
                    {
                        TempMacroStepList.Add(MacroOneStepData);
                    }
                    else
                    {
                        if (HookHandle.Mouse_myStringLists[i + 1].IndexOf(TryFindResource("T_String_Press") as string) > -1)
                        {
                            MacroOneStepData.ButtonStatus = 0;
                            MacroOneStepData.ConsumerID = 0;
                            int delaytime = 0;
                            // i + 6 is the delay column of the next row, and the delay is 0 when
                            // there is none. Rows Press A (code 4, delay 0) and Release A (delay
                            // 100) give a first step with code 4 and delay 100, and a second with
                            // code 0 and delay 0.
                            if (HookHandle.Mouse_myStringLists.Count > i + 4 + 2)
                            {
                                delaytime = Convert.ToInt32(HookHandle.Mouse_myStringLists[i + 4 + 2]);
                            }
                            
                            MacroOneStepData.DelayTime = delaytime;
                            MacroOneStepData.KeyCodes = new List<int>() { (List_MacroData[cont]), 0, 0, 0, 0, 0 };
                            // The modifier byte is derived from the key code: 0xE0 or 0xE4 gives
                            // 0x01, 0xE1 or 0xE5 gives 0x02, 0xE2 or 0xE6 gives 0x04, 0xE3 or 0xE7
                            // gives 0x08, and any other code 0.
                            if (MacroOneStepData.KeyCodes[0] == 0xE0 || MacroOneStepData.KeyCodes[0] == 0xE4)
                            {
                                MacroOneStepData.Modifier = (0x01);
                            }
                            else if (MacroOneStepData.KeyCodes[0] == 0xE1 || MacroOneStepData.KeyCodes[0] == 0xE5)
                            {
                                MacroOneStepData.Modifier = (0x02);
                            }
                            else if (MacroOneStepData.KeyCodes[0] == 0xE2 || MacroOneStepData.KeyCodes[0] == 0xE6)
                            {
                                MacroOneStepData.Modifier = (0x04);
                            }
                            else if (MacroOneStepData.KeyCodes[0] == 0xE3 || MacroOneStepData.KeyCodes[0] == 0xE7)
                            {
                                MacroOneStepData.Modifier = (0x08);
                            }
                            else
                            {
                                MacroOneStepData.Modifier = (0x00);
                            }
                            MacroOneStepData.RepeatCount = 0;
                            MacroOneStepData.RepeatFlag = 0;
                            // Each step built here uses the same fixed report ID and zero repeat,
                            // wheel and axis values.
                            MacroOneStepData.Report_ID = 0x15;
                            MacroOneStepData.Wheel = 0;
                            MacroOneStepData.X_axis = 0;
                            MacroOneStepData.Y_axis = 0;
                            TempMacroStepList.Add(MacroOneStepData);
                        }
                        else
                        {
                            // A first row that is not a press becomes an all-zero key step.
                            MacroOneStepData.ButtonStatus = 0;
                            MacroOneStepData.ConsumerID = 0;
                            int delaytime = 0;
                            if (HookHandle.Mouse_myStringLists.Count > ( i + 4 + 2))
                            {
                                delaytime = Convert.ToInt32(HookHandle.Mouse_myStringLists[i + 4 + 2]);
                            }
                            MacroOneStepData.DelayTime = (delaytime);
                            MacroOneStepData.KeyCodes = new List<int>() { 0, 0, 0, 0, 0, 0 };
                            MacroOneStepData.Modifier = (0x00);
                            MacroOneStepData.RepeatCount = 0;
                            MacroOneStepData.RepeatFlag = 0;
                            MacroOneStepData.Report_ID = 0x15;
                            MacroOneStepData.Wheel = 0;
                            MacroOneStepData.X_axis = 0;
                            MacroOneStepData.Y_axis = 0;
                            TempMacroStepList.Add(MacroOneStepData);
                        }
                    }
                }
                else
                {
                    if (HookHandle.Mouse_myStringLists[i+1].IndexOf(TryFindResource("T_String_Button") as string) > -1)
                    {
                        TempMacroStepList.Add(MacroOneStepData);
                    }
                    else
                    {
                        // Later rows start from a copy of the previous row's code in slot 0 with
                        // the other five slots zero.
                        List<int> LastKeycodes = new List<int>() { (List_MacroData[cont - 1]), 0, 0, 0, 0, 0 };
                        List<int> KeyCodes = new List<int>() { LastKeycodes[0], LastKeycodes[1], LastKeycodes[2], LastKeycodes[3], LastKeycodes[4], LastKeycodes[5] };
                        int KeyHID = List_MacroData[cont];
                        if (HookHandle.Mouse_myStringLists[i + 1].IndexOf(TryFindResource("T_String_Press") as string) > -1)
                        {
                            // A press of the same code as the previous row keeps it and a
                            // different code replaces it; a row whose text holds neither press nor
                            // release text keeps the previous code.
                            if (!LastKeycodes.Contains(KeyHID))
                            {
                                KeyCodes[0] = (KeyHID);
                            }
                        }
                        else if (HookHandle.Mouse_myStringLists[i + 1].IndexOf(TryFindResource("T_String_Release") as string) > -1)
                        {
                            KeyCodes[0] = (0);
                        }

                        MacroOneStepData.ButtonStatus = 0;
                        MacroOneStepData.ConsumerID = 0;
                        int delaytime;
                        // Rows come in fours, so whenever a next row exists its delay at i + 6 is
                        // inside the list.
                        if ((i + 4) >= HookHandle.Mouse_myStringLists.Count)
                        {
                            delaytime = 0;
                        }
                        else
                        {
                            delaytime = Convert.ToInt32(HookHandle.Mouse_myStringLists[i + 4 + 2]);
                        }
                        MacroOneStepData.DelayTime = (delaytime);
                        MacroOneStepData.KeyCodes = KeyCodes;
                        if (MacroOneStepData.KeyCodes[0] == 0xE0 || MacroOneStepData.KeyCodes[0] == 0xE4)
                        {
                            MacroOneStepData.Modifier = (0x01);
                        }
                        else if (MacroOneStepData.KeyCodes[0] == 0xE1 || MacroOneStepData.KeyCodes[0] == 0xE5)
                        {
                            MacroOneStepData.Modifier = (0x02);
                        }
                        else if (MacroOneStepData.KeyCodes[0] == 0xE2 || MacroOneStepData.KeyCodes[0] == 0xE6)
                        {
                            MacroOneStepData.Modifier = (0x04);
                        }
                        else if (MacroOneStepData.KeyCodes[0] == 0xE3 || MacroOneStepData.KeyCodes[0] == 0xE7)
                        {
                            MacroOneStepData.Modifier = (0x08);
                        }
                        else
                        {
                            MacroOneStepData.Modifier = (0x00);
                        }
                        MacroOneStepData.RepeatCount = 0;
                        MacroOneStepData.RepeatFlag = 0;
                        MacroOneStepData.Report_ID = 0x15;
                        MacroOneStepData.Wheel = 0;
                        MacroOneStepData.X_axis = 0;
                        MacroOneStepData.Y_axis = 0;
                        TempMacroStepList.Add(MacroOneStepData);
                    }
                }
                cont++;
            }
            // Overwrites the slot's steps in the device object; SetMacroData then copies this slot
            // into _Macro before saving.
            DataCenter._MainWindow.Device_Mouse_GM20Elite.CurrentMacros[MacroIndex].steps = TempMacroStepList;
            Console.WriteLine("Macro end....");
        }
        /// <summary>
        /// Imports a macro file into the selected slot. The text is decrypted by CryptorEngine and
        /// split on '|': the first part must equal the current MouseType name and the second is the
        /// JSON of an EasyMacro. Each step keeps its delay, its key codes are all 0 when bRelease
        /// is set and copied from Keys otherwise, and Keys[0] goes into List_MacroData so ShowMacro
        /// can name every row.
        /// </summary>
        private void Button_Import_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            if ((bool)openFileDialog.ShowDialog())
            {
                using (FileStream fsRead = System.IO.File.OpenRead(openFileDialog.FileName))
                {
                    // The whole file is read in one call into a buffer sized to its length and
                    // decoded as UTF-8 before decryption.
                    byte[] buffer = new byte[fsRead.Length];
                    fsRead.Read(buffer, 0, buffer.Length);
                    try
                    {
                    string fileString = CryptorEngine.Decrypt(System.Text.Encoding.UTF8.GetString(buffer, 0, buffer.Length), true);
                    string[] TempString = fileString.Split('|');
                    // A file saved for another mouse type is refused with the data-error message;
                    // leaving the using block on return closes the file.
                    if (TempString[0] != Convert.ToString(DataCenter._MainWindow.MouseType))
                    {
                        DataCenter._MainWindow._content.Text = TryFindResource("StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                        return;
                    }
                    JavaScriptSerializer serializer = new JavaScriptSerializer();
                    Class_Mouse_GM20Elite.EasyMacro outarr = serializer.Deserialize<Class_Mouse_GM20Elite.EasyMacro>(TempString[1]);
                    // Both row lists are cleared so ShowMacro rebuilds the editor from the
                    // imported steps alone.
                    HookHandle.Mouse_MacroAllStepList.Clear();
                    HookHandle.Mouse_myStringLists.Clear();
                    List<MacroStep> TempMacroStepList = new List<MacroStep>();
                    List_MacroData.Clear();
                    foreach (Class_Mouse_GM20Elite.EasyMacro.EasyStep element in outarr.Steps)
                    {
                        List_MacroData.Add(Convert.ToInt32(element.Keys[0]));
                        MacroStep MacroOneStepData = new MacroStep();
                        MacroOneStepData.ButtonStatus = 0;
                        MacroOneStepData.ConsumerID = 0;
                        int delaytime = element.Delay;
                        MacroOneStepData.DelayTime = delaytime;
                        MacroOneStepData.KeyCodes = new List<int>();
                        foreach (byte k in element.Keys)
                        {
                            if (element.bRelease)
                            {
                                MacroOneStepData.KeyCodes.Add(0);
                            }
                            else
                            {
                                MacroOneStepData.KeyCodes.Add(Convert.ToInt32(k));
                            }
                        }

                        // Imported steps get modifier 0, unlike steps built by MacroData.
                        MacroOneStepData.Modifier = (0x00);
                        MacroOneStepData.RepeatCount = 0;
                        MacroOneStepData.RepeatFlag = 0;
                        MacroOneStepData.Report_ID = 0x15;
                        MacroOneStepData.Wheel = 0;
                        MacroOneStepData.X_axis = 0;
                        MacroOneStepData.Y_axis = 0;
                        TempMacroStepList.Add(MacroOneStepData);
                    }
                    // The imported steps replace the slot in memory; the device is written when
                    // the macro is applied.
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.CurrentMacros[ComboBox_MacroStitch.SelectedIndex].steps = TempMacroStepList;
                    ShowMacro(ComboBox_MacroStitch.SelectedIndex);
                    }
                    catch (Exception ex)
                    {
                        // Any failure, such as a decryption error, a missing '|' part or JSON that
                        // does not match EasyMacro, is logged and shown as the data-error message.
                        DataCenter._MainWindow.ErrorLogMessagePrint("Import", ex);
                        DataCenter._MainWindow._content.Text = TryFindResource("StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                }
            }
        }
        /// <summary>
        /// Exports the selected slot: MacroData first rebuilds it from the editor rows, then each
        /// step becomes an EasyStep with Keys[0] set to the row's HID code, the delay cast to
        /// ushort and bRelease set when KeyCodes[0] is 0. The text "&lt;MouseType&gt;|&lt;json&gt;"
        /// is encrypted by CryptorEngine, the format Button_Import_Click reads back.
        /// </summary>
        private void Button_Export_Click(object sender, RoutedEventArgs e)
        {
            string fileString = "";
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            // The suggested file name is the slot's display name.
            saveFileDialog.FileName = ComboBox_MacroStitch.Text;
            JavaScriptSerializer oSerializer = new JavaScriptSerializer();
            MacroData(ComboBox_MacroStitch.SelectedIndex);
            // List_MacroData is refilled from the fourth column of each row, up to 20 rows, so its
            // positions line up with the steps built above.
            List_MacroData.Clear();
            for (int i = 0; i < HookHandle.Mouse_myStringLists.Count && i < 80; i += 4)
            {
                List_MacroData.Add(Convert.ToInt32(HookHandle.Mouse_myStringLists[i + 3]));
            }
            int returnindex = 0;
            Class_Mouse_GM20Elite.EasyMacro SaveEasyMacro = new Class_Mouse_GM20Elite.EasyMacro();
            // Steps come from the slot MacroData just rebuilt, and returnindex picks the matching
            // List_MacroData code.
            foreach (MacroStep element in DataCenter._MainWindow.Device_Mouse_GM20Elite.CurrentMacros[ComboBox_MacroStitch.SelectedIndex].steps)
            {
                Class_Mouse_GM20Elite.EasyMacro.EasyStep SaveEasyMacroStep = new Class_Mouse_GM20Elite.EasyMacro.EasyStep();
                SaveEasyMacroStep.Keys = new byte[] { Convert.ToByte(List_MacroData[returnindex]), 0, 0, 0, 0, 0 };
                // Assigned delays are held to 65535 by TextBox_AssignDelayTime_TextChanged, which
                // fits the ushort cast.
                SaveEasyMacroStep.Delay = (ushort)element.DelayTime;
                if(element.KeyCodes[0]==0)
                {
                    SaveEasyMacroStep.bRelease = true;
                }
                else
                {
                    SaveEasyMacroStep.bRelease = false;
                }
                SaveEasyMacro.Steps.Add(SaveEasyMacroStep);
                returnindex++;
            }
            string myJson = oSerializer.Serialize(SaveEasyMacro);
            fileString = Convert.ToString(DataCenter._MainWindow.MouseType) + "|" + myJson;
            saveFileDialog.DefaultExt = ".txt";
            saveFileDialog.Filter = "Text documents (.txt)|*.txt";
            if ((bool)saveFileDialog.ShowDialog())
            {
                // An existing file has its attributes reset to Normal before deletion, so a
                // read-only file can still be replaced.
                if (File.Exists(saveFileDialog.FileName))
                {
                    File.SetAttributes(saveFileDialog.FileName, FileAttributes.Normal);
                    File.Delete(saveFileDialog.FileName);
                }
                File.WriteAllText(saveFileDialog.FileName, CryptorEngine.Encrypt(fileString, true));
            }
        }
        /// <summary>
        /// Moves the selected row up by swapping its text, delay and HID code with the row above,
        /// while the number column stays put so numbering remains 1, 2, 3. The bound list is
        /// rebuilt from Mouse_myStringLists and the moved row is selected and focused; with row 0
        /// selected the row is only focused.
        /// </summary>
        private void Button_UpLine_Click(object sender, RoutedEventArgs e)
        {
            int index = ListView_MacroSetting.SelectedIndex;
            if (index >= 1)
            {
                HookHandle.MacroOneStep _stepdata = new HookHandle.MacroOneStep();
                // Row r occupies strings 4r to 4r + 3: number, text, delay, HID code. Selected
                // index 2 swaps strings 5 to 7 with strings 9 to 11.
                _stepdata._delaytime = (int)int.Parse(HookHandle.Mouse_myStringLists[((index - 1) * 4) + 2]);
                _stepdata.MouseHIDCode = (byte)byte.Parse(HookHandle.Mouse_myStringLists[((index - 1) * 4) + 3]);
                _stepdata.instruction = HookHandle.Mouse_myStringLists[((index - 1) * 4) + 1];

                HookHandle.Mouse_myStringLists[((index - 1) * 4) + 2] = HookHandle.Mouse_myStringLists[((index) * 4) + 2];
                HookHandle.Mouse_myStringLists[((index - 1) * 4) + 3] = HookHandle.Mouse_myStringLists[((index) * 4) + 3];
                HookHandle.Mouse_myStringLists[((index - 1) * 4) + 1] = HookHandle.Mouse_myStringLists[((index) * 4) + 1];

                HookHandle.Mouse_myStringLists[((index) * 4) + 2] = _stepdata._delaytime.ToString();

                HookHandle.Mouse_myStringLists[((index) * 4) + 3] = _stepdata.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[((index) * 4) + 1] = _stepdata.instruction;
                HookHandle.Mouse_MacroAllStepList.Clear();
                // The bound list is rebuilt from the strings so the ListView shows the swapped
                // values.
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep _OneStep = new HookHandle.MacroOneStep();
                    HookHandle.Mouse_MacroAllStepList.Add(_OneStep);
                    _OneStep._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    _OneStep.index = int.Parse(HookHandle.Mouse_myStringLists[i]);
                    _OneStep.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    _OneStep.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    this.ListView_MacroSetting.ScrollIntoView(_OneStep);
                }
                ListView_MacroSetting.SelectedIndex = index - 1;
                // UpdateLayout makes the ListView generate the container for the new selection
                // before it is looked up and focused; the null check skips focus when none exists.
                ListView_MacroSetting.UpdateLayout();
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
            }
            else if (ListView_MacroSetting.SelectedIndex == 0)
            {
                ((ListViewItem)ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(0)).Focus();
            }
        }
        /// <summary>
        /// Mirror of Button_UpLine_Click: the selected row swaps with the row below while it is not
        /// the last of Mouse_myStringLists.Count / 4 rows; on the last row it is only focused.
        /// </summary>
        private void Button_DownLine_Click(object sender, RoutedEventArgs e)
        {
            int index = ListView_MacroSetting.SelectedIndex;
            // With 5 rows the swap runs for indices 0 to 3.
            if (index >= 0 && index < ((HookHandle.Mouse_myStringLists.Count / 4) - 1))
            {
                HookHandle.MacroOneStep _stepdata = new HookHandle.MacroOneStep();

                _stepdata._delaytime = (int)int.Parse(HookHandle.Mouse_myStringLists[((index + 1) * 4) + 2]);
                _stepdata.MouseHIDCode = (byte)byte.Parse(HookHandle.Mouse_myStringLists[((index + 1) * 4) + 3]);
                _stepdata.instruction = HookHandle.Mouse_myStringLists[((index + 1) * 4) + 1];

                HookHandle.Mouse_myStringLists[((index + 1) * 4) + 2] = HookHandle.Mouse_myStringLists[((index) * 4) + 2];
                HookHandle.Mouse_myStringLists[((index + 1) * 4) + 3] = HookHandle.Mouse_myStringLists[((index) * 4) + 3];
                HookHandle.Mouse_myStringLists[((index + 1) * 4) + 1] = HookHandle.Mouse_myStringLists[((index) * 4) + 1];

                HookHandle.Mouse_myStringLists[((index) * 4) + 2] = _stepdata._delaytime.ToString();

                HookHandle.Mouse_myStringLists[((index) * 4) + 3] = _stepdata.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[((index) * 4) + 1] = _stepdata.instruction;
                HookHandle.Mouse_MacroAllStepList.Clear();
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep _OneStep = new HookHandle.MacroOneStep();
                    HookHandle.Mouse_MacroAllStepList.Add(_OneStep);

                    _OneStep._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    _OneStep.index = int.Parse(HookHandle.Mouse_myStringLists[i]);
                    _OneStep.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    _OneStep.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    this.ListView_MacroSetting.ScrollIntoView(_OneStep);
                }
                ListView_MacroSetting.SelectedIndex = index + 1;
                ListView_MacroSetting.UpdateLayout();
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
            }
            else if (ListView_MacroSetting.SelectedIndex >= 0 && ListView_MacroSetting.SelectedIndex == (HookHandle.Mouse_MacroAllStepList.Count - 1))
            {
                ((ListViewItem)ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1)).Focus();
            }
        }
        /// <summary>
        /// Deletes the selected row by compacting Mouse_myStringLists in place and renumbering from
        /// 1, then rebuilds the bound list and selects the row now at the same position, or the new
        /// last row.
        /// </summary>
        private void Button_DeleteLine_Click(object sender, RoutedEventArgs e)
        {
            int index = ListView_MacroSetting.SelectedIndex;
            if (index >= 0)
            {
                HookHandle.Mouse_MacroAllStepList.Clear();
                // sindex is the original string count, used afterwards to drop the last four
                // strings.
                int sindex = HookHandle.Mouse_myStringLists.Count;
                int sindex2 = 0;
                int TmpIndex = 1;
                // i is the write position and sindex2 the read position; reaching the deleted row
                // moves the read position four strings further. With three rows and index 1, row 0
                // copies onto itself and row 2 is copied into row 1, and the loop covers one row
                // fewer than the list held.
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count - 4; i += 4)
                {
                    if (i == index * 4)
                    {
                        sindex2 = sindex2 + 4;
                    }
                    HookHandle.Mouse_myStringLists[i] = TmpIndex.ToString();
                    HookHandle.Mouse_myStringLists[i + 1] = HookHandle.Mouse_myStringLists[sindex2 + 1];
                    HookHandle.Mouse_myStringLists[i + 2] = HookHandle.Mouse_myStringLists[sindex2 + 2];
                    HookHandle.Mouse_myStringLists[i + 3] = HookHandle.Mouse_myStringLists[sindex2 + 3];

                    sindex2 = sindex2 + 4;
                    TmpIndex++;
                }
                // The last four strings, now a duplicate of the row before them, are removed from
                // the end backwards so each index is still valid when used.
                HookHandle.Mouse_myStringLists.RemoveAt(sindex - 1);
                HookHandle.Mouse_myStringLists.RemoveAt(sindex - 2);
                HookHandle.Mouse_myStringLists.RemoveAt(sindex - 3);
                HookHandle.Mouse_myStringLists.RemoveAt(sindex - 4);
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep _OneStep = new HookHandle.MacroOneStep();
                    HookHandle.Mouse_MacroAllStepList.Add(_OneStep);

                    _OneStep._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    _OneStep.index = int.Parse(HookHandle.Mouse_myStringLists[i]);
                    _OneStep.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    _OneStep.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    this.ListView_MacroSetting.ScrollIntoView(_OneStep);
                }
                // After deleting the last row the old index is past the end and is not applied, so
                // SelectedIndex reads -1 and the branch below selects the new last row; an empty
                // list leaves no selection.
                ListView_MacroSetting.SelectedIndex = index;
                if (ListView_MacroSetting.SelectedIndex >= 0)
                {
                    ListView_MacroSetting.UpdateLayout();
                    (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
                }
                else if (ListView_MacroSetting.SelectedIndex == -1)
                {
                    ListView_MacroSetting.SelectedIndex = (HookHandle.Mouse_MacroAllStepList.Count) - 1;
                    if (ListView_MacroSetting.SelectedIndex >= 0)
                    {
                        ListView_MacroSetting.UpdateLayout();
                        (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1) as ListViewItem)?.Focus();
                    }
                }
            }
        }
        /// <summary>
        /// Applies the edited macro: the button assignments must pass CheckButtonL, then the editor
        /// is closed and SetMacroData runs on a worker thread while the pop content is disabled.
        /// </summary>
        private void MacroApply_Click(object sender, RoutedEventArgs e)
        {
            if (Macro_Apply.IsEnabled == false)
            {
                Console.WriteLine("return");
                return;
            }
            if (CheckButtonL())
            {
                Canvas_PopContent.IsEnabled = false;
                Button_Back_Click(null, null);
                Thread Thread_ApplyMacro = new Thread(SetMacroData);
                Thread_ApplyMacro.Start();
            }
        }
        /// <summary>
        /// Queued to the UI thread in this order: rebuild the slot from the rows, copy it into
        /// _Macro, save all macros, save the button assignments, redraw labels, close the editor,
        /// and write the slot's HID codes to its MacroData file. The Thread.Sleep calls inside the
        /// delegate pause the UI thread between the device writes.
        /// </summary>
        private void SetMacroData()
        {
            Thread.Sleep(100);
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MacroData(ComboBox_MacroStitch.SelectedIndex);
                    Thread.Sleep(500);
                    // The slot's MacroFunctions in _Macro are replaced by the edited CurrentMacros
                    // entry before SaveAllMacroData runs.
                    DataCenter._MainWindow.Device_Mouse_GM20Elite._Macro.Macros[ComboBox_MacroStitch.SelectedIndex].MacroFunctions = DataCenter._MainWindow.Device_Mouse_GM20Elite.CurrentMacros[ComboBox_MacroStitch.SelectedIndex];
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.SaveAllMacroData();
                    Thread.Sleep(1000);
                    // Button assignments are saved as well, so a macro action chosen for the
                    // current button is written in the same apply.
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.SaveButton();
                    Thread.Sleep(1000);
                    UIButtonStringChange();
                    Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                    MacroSettingBorder.Visibility = Visibility.Collapsed;                   
                    CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
                    Button_RenameMacro.Visibility = Visibility.Visible;
                    Macro_Apply.Visibility = Visibility.Collapsed;
                    Button_Apply.Visibility = Visibility.Visible;

                    // GM20EliteMacroKey becomes each HID code followed by a comma, so codes 4 and
                    // 0 give "4,0,"; Button_Macro_Editor_Click relies on that trailing comma.
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.GM20EliteMacroKey = "";
                    for (int i = 0; i < List_MacroData.Count; i++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM20Elite.GM20EliteMacroKey = DataCenter._MainWindow.Device_Mouse_GM20Elite.GM20EliteMacroKey + List_MacroData[i].ToString() + ",";
                    }
                    // The MacroData folder is created first; FileMode.Create then replaces any
                    // earlier file for this slot.
                    DirectoryDetect("\\MacroData");
                    using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\MacroData\\" + DataCenter._MainWindow.MouseType.ToString() + "_" + ComboBox_MacroStitch.SelectedIndex.ToString(), FileMode.Create))
                    {
                        using (StreamWriter sw = new StreamWriter(fs))
                        {
                            sw.WriteLine(DataCenter._MainWindow.Device_Mouse_GM20Elite.GM20EliteMacroKey);
                        }
                    }
                }));
            }
            catch (Exception ex)
            {
                Console.WriteLine("Macro apply: " + ex.Message);
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Canvas_PopContent.IsEnabled = true;
                }));

            }
        }
        /// <summary>
        /// Low-level keyboard hook callback used while recording; lParam is marshalled into
        /// KeyboardHookStruct. Key-down and key-up messages set the press or release text and
        /// decide through Mouse_showString whether a row is added, and nothing is recorded while
        /// Mouse_KeyPress holds one of a fixed set of virtual-key codes. It always returns 0.
        /// </summary>
        private int KeyboardHookProc(int nCode, int wParam, IntPtr lParam)
        {
            HookHandle.KeyboardHookStruct japKeyboardHookStruct;
            japKeyboardHookStruct = (HookHandle.KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(HookHandle.KeyboardHookStruct));
            if ((wParam == HookHandle.WM_KEYDOWN) || (wParam == HookHandle.WM_SYSKEYDOWN))
            {
                // A held key repeats its key-down message with the same code; comparing with
                // Mouse_tempKeyPress shows only the first of them, and PressCount counts the
                // distinct keys held.
                HookHandle.Mouse_KeyPress = japKeyboardHookStruct.vkCode;
                if (HookHandle.Mouse_KeyPress != 0x5d && HookHandle.Mouse_KeyPress != 0xC1 && HookHandle.Mouse_KeyPress != 0xEB && HookHandle.Mouse_KeyPress != 0xEC && HookHandle.Mouse_KeyPress != 0xED && HookHandle.Mouse_KeyPress != 0xEE && HookHandle.Mouse_KeyPress != 0xff)
                {
                    HookHandle.Mouse_keyString = (TryFindResource("T_String_Press") as string) + " ";
                    HookHandle.Mouse_isdown = true;
                    if (HookHandle.Mouse_tempKeyPress != HookHandle.Mouse_KeyPress)
                    {
                        HookHandle.Mouse_showString = true;
                        HookHandle.Mouse_PressCount++;
                    }
                    else
                    {
                        HookHandle.Mouse_showString = false;
                    }
                    HookHandle.Mouse_Buttondown = true;
                }
            }
            else if ((wParam == HookHandle.WM_KEYUP) || (wParam == HookHandle.WM_SYSKEYUP))
            {
                // A release is shown when it differs from the last shown release, and each release
                // lowers PressCount.
                HookHandle.Mouse_KeyRelease = japKeyboardHookStruct.vkCode;
                if (HookHandle.Mouse_KeyPress != 0x5d && HookHandle.Mouse_KeyPress != 0xC1 && HookHandle.Mouse_KeyPress != 0xEB && HookHandle.Mouse_KeyPress != 0xEC && HookHandle.Mouse_KeyPress != 0xED && HookHandle.Mouse_KeyPress != 0xEE && HookHandle.Mouse_KeyPress != 0xff)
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
                    HookHandle.Mouse_PressCount--;
                }
            }
            // For a shown event the key name and HID code are derived from the scan code, not the
            // virtual-key code, so they follow the Scan2Hid table loaded for the input language.
            if (HookHandle.Mouse_showString == true)
            {
                HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromPS2(japKeyboardHookStruct.scanCode);
                HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_GM20Elite.MaxMacroNumber;
                HookHandle.GM20EliteHIDCode = (byte)DataCenter._MainWindow.Scan2Hid.TransfromHID_PS2(japKeyboardHookStruct.scanCode);
                if (HookHandle.Mouse_isdown == true)
                {
                    HookHandle.Mouse_tempKeyPress = HookHandle.Mouse_KeyPress;
                }
                else
                {
                    HookHandle.Mouse_tempKeyRelease = HookHandle.Mouse_KeyRelease;
                }
                // With no keys held the last-press and last-release trackers are cleared, so
                // pressing the same key again later records a new row.
                if (HookHandle.Mouse_PressCount == 0)
                {
                    HookHandle.Mouse_tempKeyPress = 0;
                    HookHandle.Mouse_tempKeyRelease = 0;
                    HookHandle.Mouse_KeyPress = 0;
                    HookHandle.Mouse_KeyRelease = 0;
                }
            }
            // ShowMacroList adds a row only while Mouse_showString is set, and it clears the flag.
            ShowMacroList(HookHandle.MaxMacroNumber);
            return (0);
        }
        /// <summary>
        /// Adds one recorded row. Recorded mode uses the milliseconds since the previous row,
        /// assigned mode uses the TextBox_AssignDelayTime value for presses and 0 for releases, and
        /// the first row gets 0 in both. The delay is rounded down to 10 ms, so 237 becomes 230.
        /// When MaxMacroCount is positive recording stops once that many rows exist.
        /// </summary>
        private void ShowMacroList(int MaxMacroCount)
        {
            if (HookHandle.Mouse_showString == true)
            {
                HookHandle.Mouse_showString = false;
                double TempDelayTime = 0;
                DataCenter._MainWindow.endTime = DateTime.Now;
                if ((bool)RadioButton_RecordDelayTime.IsChecked)
                {
                    if (HookHandle.Mouse_bFirstKeyRecord == true)
                    {
                        HookHandle.Mouse_bFirstKeyRecord = false;
                        TempDelayTime = 0;
                    }
                    else
                    {
                        // Math.Floor drops fractional milliseconds before the 10 ms rounding
                        // below.
                        TempDelayTime = Math.Floor((DataCenter._MainWindow.endTime - DataCenter._MainWindow.beginTime).TotalMilliseconds);
                    }
                }
                else if ((bool)RadioButton_AssignDelayTime.IsChecked)
                {
                    // An empty assigned delay is set to "0", this row gets delay 0, and
                    // Mouse_bFirstKeyRecord stays set.
                    if (TextBox_AssignDelayTime.Text == "")
                    {
                        TextBox_AssignDelayTime.Text = "0";
                    }
                    else
                    {
                        if (HookHandle.Mouse_bFirstKeyRecord == true)
                        {
                            HookHandle.Mouse_bFirstKeyRecord = false;
                            TempDelayTime = 0;
                        }
                        else
                        {
                            if (HookHandle.Mouse_isdown == true)
                            {
                                // Only presses carry the assigned delay; releases get 0.
                                TempDelayTime = Convert.ToDouble(TextBox_AssignDelayTime.Text);
                            }
                            else
                            {
                                TempDelayTime = 0;
                            }

                        }
                    }
                }
                // beginTime restarts at every row, so the next recorded delay is measured from
                // this one.
                DataCenter._MainWindow.beginTime = DateTime.Now;
                HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep();
                HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);
                // The row number is the row's position in the ListView plus 1, which depends on
                // ItemsSource being Mouse_MacroAllStepList as set when recording starts.
                HookHandle.MacroOneStep_Mouse.index = ListView_MacroSetting.Items.IndexOf(HookHandle.MacroOneStep_Mouse) + 1;
                HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                HookHandle.MacroOneStep_Mouse._delaytime = (Convert.ToInt32(TempDelayTime) - (Convert.ToInt32(TempDelayTime) % 10));
                HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.GM20EliteHIDCode;
                this.ListView_MacroSetting.ScrollIntoView(HookHandle.MacroOneStep_Mouse);
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse._delaytime.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());
                HookHandle.Mouse_MacroCount++;
                HookHandle.MacroOneStep_Mouse = null;
                // A MaxMacroCount of 0 or less means no limit.
                if (MaxMacroCount > 0)
                {
                    if (HookHandle.Mouse_MacroCount >= MaxMacroCount)
                    {
                        // Mouse_MacroStop is set before the box is unchecked, so
                        // CheckBox_MacroRecord_Unchecked takes its teardown branch and removes the
                        // hook even though the last input was a key.
                        HookHandle.Mouse_MacroStop = true;
                        CheckBox_MacroRecord.IsChecked = false;
                        DataCenter._MainWindow._content.Text = (TryFindResource("T_String_MaxMacro") as string) + " " + MaxMacroCount.ToString();
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                }
            }
        }
        /// <summary>
        /// Recording starts only when the most recent input was not a keyboard, so toggling the
        /// checkbox with a key does not start it. It loads the key table, shows the _Border
        /// overlay, disables apply and default, clears both row lists and installs the
        /// WH_KEYBOARD_LL hook with KeyboardHookProc; the delay options stay locked until recording
        /// stops.
        /// </summary>
        private void CheckBox_MacroRecord_Checked(object sender, RoutedEventArgs e)
        {
            if (InputManager.Current.MostRecentInputDevice is KeyboardDevice == false)
            {
                try
                {
                    if (Inputcheck.IsGermanInputLanguage())
                    {
                        DataCenter._MainWindow.Scan2Hid.LoadXML_German();
                    }
                    else if (Inputcheck.IsUKInputLanguage())
                    {
                        DataCenter._MainWindow.Scan2Hid.LoadXML_UK();
                    }
                    else
                    {
                        DataCenter._MainWindow.Scan2Hid.LoadXML();
                    }
                }
                catch (Exception ex)
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint("CheckInputLanguage", ex);
                }
                _Border.Visibility = Visibility.Visible;
                Macro_Apply.IsEnabled = false;
                Button_Default.IsEnabled = false;
                HookHandle.Mouse_MacroStop = false;
                HookHandle.Mouse_MacroCount = 0;
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
                // Focus moves on from the delay text box so that box does not take the keys being
                // recorded.
                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                HookHandle.Mouse_bFirstKeyRecord = true;
                HookHandle.Mouse_MacroAllStepList.Clear();
                HookHandle.Mouse_myStringLists.Clear();
                using (Process currentProcess = Process.GetCurrentProcess())
                using (ProcessModule currentModule = currentProcess.MainModule)
                {
                    // The delegate is stored in HookHandle.m_KbdHookProc so it stays referenced
                    // while the hook is installed; a delegate held only by native code can be
                    // collected by the garbage collector.
                    HookHandle.m_KbdHookProc = new HookHandle.HookProc(KeyboardHookProc);
                    // A low-level hook takes the handle of this process's main module and thread
                    // id 0, so it receives keys typed in any application.
                    HookHandle.m_KbdHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_KEYBOARD_LL, HookHandle.m_KbdHookProc,
                    HookHandle.GetModuleHandle(currentModule.ModuleName), 0);
                }
                RadioButton_RecordDelayTime.IsEnabled = false;
                RadioButton_AssignDelayTime.IsEnabled = false;
                TextBox_AssignDelayTime.IsEnabled = false;
            }
        }
        /// <summary>
        /// An uncheck from the keyboard while recording has not been stopped is undone by checking
        /// the box again. An uncheck by mouse, or by ShowMacroList after the row limit sets
        /// Mouse_MacroStop, removes the hook, clears its handle and re-enables the controls.
        /// </summary>
        private void CheckBox_MacroRecord_Unchecked(object sender, RoutedEventArgs e)
        {
            if (InputManager.Current.MostRecentInputDevice is KeyboardDevice && HookHandle.Mouse_MacroStop == false)
            {
                CheckBox_MacroRecord.IsChecked = true;
            }
            else
            {
                _Border.Visibility = Visibility.Collapsed;
                Macro_Apply.IsEnabled = true;
                Button_Default.IsEnabled = true;
                HookHandle.Mouse_MacroCount = 0;
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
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
        /// Clicking into the delay box selects assigned-delay mode.
        /// </summary>
        private void TextBox_AssignDelayTime_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RadioButton_AssignDelayTime.IsChecked = true;
        }
        /// <summary>
        /// Keeps the assigned delay within 0 to 65535: an empty box becomes "0" and larger values
        /// become "65535", and each of these writes raises this handler again with valid text. Text
        /// Convert.ToInt32 cannot parse, such as a number beyond int range, is logged and reset to
        /// "0".
        /// </summary>
        private void TextBox_AssignDelayTime_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (TextBox_AssignDelayTime.Text == "")
                {
                    TextBox_AssignDelayTime.Text = "0";
                }
                else
                {
                    if (Convert.ToInt32(TextBox_AssignDelayTime.Text) > 65535)
                    {
                        TextBox_AssignDelayTime.Text = "65535";
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.WriteLog("AssignDelayTime_TextChanged Error" + ex.Message);
                DataCenter._MainWindow.WriteLog("AssignDelayTime_TextChanged Input" + TextBox_AssignDelayTime.Text);
                TextBox_AssignDelayTime.Text = "0";
            }
        }
        /// <summary>
        /// Closes the macro editor without saving and brings back the button Apply.
        /// </summary>
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            Canvas_MacroSetting.Visibility = Visibility.Collapsed;
            MacroSettingBorder.Visibility = Visibility.Collapsed;           
            CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
            Button_RenameMacro.Visibility = Visibility.Visible;
            Macro_Apply.Visibility = Visibility.Collapsed;
            Button_Apply.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Closes the editor if open, disables the pop content, shows the Buttons tab and runs
        /// Reset_Illumination on a thread with above-normal priority.
        /// </summary>
        private void Button_Reset_Click(object sender, RoutedEventArgs e)
        {
            if (Button_Default.IsEnabled == false)
            {
                Console.WriteLine("return");
                return;
            }
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
            {
                Button_Back_Click(sender, e);
            }
            Canvas_PopContent.IsEnabled = false;
            MacroSettingBorder.Visibility = Visibility.Collapsed;
            RadioButton_Buttons.IsChecked = true;
            Thread_Reset = new Thread(Reset_Illumination);
            Thread_Reset.Priority = ThreadPriority.AboveNormal;
            Thread_Reset.Start();
        }
        /// <summary>
        /// Queued to the UI thread: sends the pre-sync light command, resets the device, waits 1 s,
        /// re-reads and redraws everything, selects button 0, deletes the GearPath + MouseType
        /// folder with its name and macro files, and refills the slot list with default names.
        /// </summary>
        private void Reset_Illumination()
        {
            Thread.Sleep(100);
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0D2E");
                    // ResetDefault runs before the re-read so the panel shows the device's
                    // restored values.
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.ResetDefault();
                    Thread.Sleep(1000);
                    LoadDataFromDevice();
                    UILoadDataFromProfile();
                    // Button 0 is selected and its selectors set to the (1, 1) entry, as after a
                    // fresh load.
                    RatioButton_ButtonSetting0.IsChecked = true;
                    ComboBox_ActionsSelector.SelectedIndex = 1;
                    ComboBox_MouseButtonSelector.SelectedIndex = 0;

                    // The recursive delete removes every saved macro name and HID code file for
                    // this mouse type.
                    if (Directory.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString()))
                    {
                        Directory.Delete(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString(), true);
                    }
                    // bReset blocks ComboBox_MacroStitch_SelectionChanged while the items are
                    // cleared and refilled, so these selection events do not store a macro action
                    // on the current button.
                    bReset = true;
                    List_MacroName = new string[] { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
                    ComboBox_MacroStitch.Items.Clear();
                    for (int i = 0; i < 8; i++)
                    {
                        ComboBox_MacroStitch.Items.Add((TryFindResource("T_String_Macro_") as string) + " " + (i + 1).ToString());
                    }
                    ComboBox_MacroStitch.SelectedIndex = 0;
                    bReset = false;
                }));
            }
            catch (Exception ex)
            {
                Console.WriteLine("Reset fail: " + ex.Message);
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Canvas_PopContent.IsEnabled = true;
                }));

            }
        }
        /// <summary>
        /// Enters rename mode: the edit button takes the save style, the editor button and
        /// recording are blocked, and the rename box is shown and focused, where
        /// TextBox_Rename_GotFocus fills it with the current name.
        /// </summary>
        private void Button_RenameMacro_Checked(object sender, RoutedEventArgs e)
        {
            Button_RenameMacro.Style = TryFindResource("Gaming_Style_Button_Profile_Edit_save") as Style;
            Button_Macro_Editor.Visibility = Visibility.Collapsed;
            Border_Disable.Visibility = Visibility.Visible;
            BottomLine.Visibility = Visibility.Visible;
            CheckBox_MacroRecord.IsEnabled = false;
            TextBox_RenameMacro.Visibility = Visibility.Visible;
            TextBox_RenameMacro.Focus();
        }
        /// <summary>
        /// Leaves rename mode and saves the name: it goes into List_MacroName, the whole array is
        /// written as one comma-separated line to the _Macro file the constructor reads, the combo
        /// item is replaced and the current button's label is redrawn.
        /// </summary>
        private void Button_RenameMacro_Unchecked(object sender, RoutedEventArgs e)
        {
            Button_RenameMacro.Style = TryFindResource("Gaming_Style_Button_Profile_Edit") as Style;
            Button_Macro_Editor.Visibility = Visibility.Visible;
            Border_Disable.Visibility = Visibility.Collapsed;
            BottomLine.Visibility = Visibility.Collapsed;
            Button_RenameMacro.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;
            Border_Caret.Visibility = Visibility.Collapsed;
            TextBox_RenameMacro.Visibility = Visibility.Collapsed;
            // A null, empty or whitespace-only name becomes Macro_ plus the 1-based slot, so
            // clearing the name of slot index 2 stores "Macro_3".
            if (string.IsNullOrEmpty(TextBox_RenameMacro.Text) || string.IsNullOrWhiteSpace(TextBox_RenameMacro.Text))
            {
                TextBox_RenameMacro.Text = "Macro_" + (ComboBox_MacroStitch.SelectedIndex + 1).ToString();
            }
            DirectoryDetect("");
            int index = ComboBox_MacroStitch.SelectedIndex;
            string TempMacroString = "";
            List_MacroName[index] = TextBox_RenameMacro.Text;
            // Every slot is joined, blank ones as empty pieces, so slots "", "Jump" and "" give
            // ",Jump,".
            for (int i = 0; i < List_MacroName.Length; i++)
            {
                if (i == 0)
                {
                    TempMacroString = List_MacroName[i];
                }
                else
                {
                    TempMacroString = TempMacroString + "," + List_MacroName[i];
                }
            }
            using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro", FileMode.OpenOrCreate))
            {
                using (StreamWriter sw = new StreamWriter(fs))
                {
                    sw.WriteLine(TempMacroString);
                }
            }
            // Re-selecting the index after replacing the item keeps the renamed slot selected.
            ComboBox_MacroStitch.Items[index] = TextBox_RenameMacro.Text;
            ComboBox_MacroStitch.SelectedIndex = index;
            // Only the label of the button at ButtonNumber is redrawn here.
            if (DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber == 0)
            {
                ButtonSetting_ChangeButtonString(0, ref RatioButton_ButtonSetting0);
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber == 1)
            {
                ButtonSetting_ChangeButtonString(1, ref RatioButton_ButtonSetting1);
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber == 2)
            {
                ButtonSetting_ChangeButtonString(2, ref RatioButton_ButtonSetting2);
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber == 3)
            {
                ButtonSetting_ChangeButtonString(3, ref RatioButton_ButtonSetting3);
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber == 4)
            {
                ButtonSetting_ChangeButtonString(4, ref RatioButton_ButtonSetting4);
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber == 5)
            {
                ButtonSetting_ChangeButtonString(5, ref RatioButton_ButtonSetting5);
            }
            Border_Caret.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Leaving the rename box hides it and the caret; the name is saved by the Unchecked
        /// handler or the Enter and Tab path, not here.
        /// </summary>
        private void TextBox_Rename_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Collapsed;
            if (TextBox_RenameMacro.Visibility == Visibility.Visible)
            {
                TextBox_RenameMacro.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// In rename mode the box takes the current slot name with all text selected, so typing
        /// replaces it.
        /// </summary>
        private void TextBox_Rename_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
            if (TextBox_RenameMacro.Visibility == Visibility.Visible)
            {
                TextBox_RenameMacro.Text = ComboBox_MacroStitch.Text;
                TextBox_RenameMacro.Select(0, TextBox_RenameMacro.Text.Length);
            }
        }
        /// <summary>
        /// Enter or Tab ends renaming. Unchecking Button_RenameMacro runs its Unchecked handler,
        /// which saves the name and hides the box when the button was checked; the save block below
        /// runs only when the box is still visible after that.
        /// </summary>
        private void TextBox_Rename_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                _Border.Visibility = Visibility.Collapsed;
                Button_RenameMacro.IsEnabled = true;
                CheckBox_MacroRecord.IsEnabled = true;
                Button_RenameMacro.IsChecked = false;
                if (TextBox_RenameMacro.Visibility == Visibility.Visible)
                {
                    TextBox_RenameMacro.Visibility = Visibility.Collapsed;
                    if (string.IsNullOrEmpty(TextBox_RenameMacro.Text) || string.IsNullOrWhiteSpace(TextBox_RenameMacro.Text))
                    {
                        TextBox_RenameMacro.Text = "Macro_" + (ComboBox_MacroStitch.SelectedIndex + 1).ToString();
                    }
                    DirectoryDetect("");
                    int index = ComboBox_MacroStitch.SelectedIndex;
                    string TempMacroString = "";
                    List_MacroName[index] = TextBox_RenameMacro.Text;
                    for (int i = 0; i < List_MacroName.Length; i++)
                    {
                        if (i == 0)
                        {
                            TempMacroString = List_MacroName[i];
                        }
                        else
                        {
                            TempMacroString = TempMacroString + "," + List_MacroName[i];
                        }
                    }
                    using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro", FileMode.OpenOrCreate))
                    {
                        using (StreamWriter sw = new StreamWriter(fs))
                        {
                            sw.WriteLine(TempMacroString);
                        }
                    }
                    ComboBox_MacroStitch.Items[index] = TextBox_RenameMacro.Text;
                    ComboBox_MacroStitch.SelectedIndex = index;
                }
                Border_Caret.Visibility = Visibility.Collapsed;
            }
        }

        private void ComboBox_MouseButtonSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            GetMouseButtonIndex();
        }
        /// <summary>
        /// Stores group 1 with fields 1 to 5 for indices 0 to 4.
        /// </summary>
        private void GetMouseButtonIndex()
        {
            DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Group = 1;
            switch (ComboBox_MouseButtonSelector.SelectedIndex)
            {
                case 0:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 1;
                    break;
                case 1:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 2;
                    break;
                case 2:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 3;
                    break;
                case 3:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 4;
                    break;
                case 4:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 5;
                    break;
            }
        }

        private void ComboBox_Multimedia_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            GetMultimediaIndex();
        }

        /// <summary>
        /// Stores group 3 with the multimedia field for the selected index, in the order 42, 46,
        /// 44, 45, 43, 49, 48.
        /// </summary>
        private void GetMultimediaIndex()
        {
            DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Group = 3;
            switch (ComboBox_Multimedia.SelectedIndex)
            {
                case 0:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 42;
                    break;
                case 1:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 46;
                    break;
                case 2:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 44;
                    break;
                case 3:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 45;
                    break;
                case 4:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 43;
                    break;
                case 5:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 49;
                    break;
                case 6:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 48;
                    break;
            }
        }

        private void ComboBox_DPISelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            GetDPISelectorIndex();
        }

        /// <summary>
        /// Stores group 4 with field 51, 52 or 53 for indices 0 to 2.
        /// </summary>
        private void GetDPISelectorIndex()
        {
            DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Group = 4;
            switch (ComboBox_DPISelector.SelectedIndex)
            {
                case 0:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 51;
                    break;
                case 1:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 52;
                    break;
                case 2:
                    DataCenter._MainWindow.Device_Mouse_GM20Elite.Buttons_Tmp[(int)DataCenter._MainWindow.Device_Mouse_GM20Elite.ButtonNumber].Field = 53;
                    break;
            }
        }
        /// <summary>
        /// Sends the sync command with an empty argument, in place of the one sent on load, and
        /// closes the HID device opened in the constructor.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
            DataCenter._MainWindow.Device_Mouse_GM20Elite.HIDDeviceClose();
        }

        /// <summary>
        /// Blocks the UI thread for 200 ms on each selection change in the macro list.
        /// </summary>
        private void ListView_MacroSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Thread.Sleep(200);
        }
        /// <summary>
        /// Scrolls sss by the wheel delta: a notch of +120 lowers the offset by 120, scrolling up,
        /// and a negative delta scrolls down.
        /// </summary>
        private void MyMouseWheelH(object sender, RoutedEventArgs e)
        {
            double tmp_Delta = ((MouseWheelEventArgs)e).Delta;
            double nowVerticalOffset = sss.VerticalOffset;
            sss.ScrollToVerticalOffset(nowVerticalOffset - tmp_Delta);
        }
        private void ListView_MacroSetting_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// The handler is added with handledEventsToo set to true, so sss still scrolls when the
        /// ListView has already marked the wheel event handled.
        /// </summary>
        private void ListView_MacroSetting_Loaded(object sender, RoutedEventArgs e)
        {
            sss.AddHandler(MouseWheelEvent, new RoutedEventHandler(MyMouseWheelH), true);
        }
        /// <summary>
        /// Highlights the ms label while assigned-delay mode is chosen; the Unchecked handler
        /// restores the normal style.
        /// </summary>
        private void RadioButton_AssignDelayTime_Checked(object sender, RoutedEventArgs e)
        {
            Text_ms.Style = TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_selected") as System.Windows.Style;
        }
        private void RadioButton_AssignDelayTime_UnChecked(object sender, RoutedEventArgs e)
        {
            Text_ms.Style = TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_nor") as System.Windows.Style;
        }

        private void Button_DPISetting_Click(object sender, RoutedEventArgs e)
        {
                      
        }
    }
}
