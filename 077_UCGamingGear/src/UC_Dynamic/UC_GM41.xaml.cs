using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Diagnostics;
using Path = System.Windows.Shapes.Path;

#pragma warning disable 67
#pragma warning disable 660,661

namespace UC_Dynamic
{
    /// <summary>
    /// UC_GM41.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM41 : UserControl
    {
        /// <summary>
        /// Set by either Shift key going down and cleared when it comes up in the numeric text
        /// boxes; while it is true, TextBox_PreviewKeyDown swallows every key, digits included.
        /// </summary>
        private bool bPressShift = false;
        /// <summary>
        /// Button currently under the pointer. MouseEnter sets it and MouseLeave resets it to
        /// button 1. RadioButton_ButtonSetting_Checked acts on this field rather than on its
        /// sender.
        /// </summary>
        private RadioButton radioButton = null;
        /// <summary>
        /// Outline shape matching radioButton, looked up through Dict_RadioToPath, whose style is
        /// switched for the hover highlight.
        /// </summary>
        private Path path = null;
        /// <summary>
        /// Last button selection that CheckButtonL accepted. When a change is rejected, this button
        /// is checked again so the selection snaps back.
        /// </summary>
        private RadioButton radioButton_Checked = null;
        /// <summary>
        /// Outline of the accepted button; it keeps the pressed style while selected and gets the
        /// default style in the Unchecked handler.
        /// </summary>
        private Path path_Checked = null;
        /// <summary>
        /// Maps each button radio to its outline. The code looks entries up by position with
        /// ElementAt(i), relying on enumeration following insertion order, and position i stands
        /// for button number 176 + i. Because button 5 is inserted before button 4, position 3 is
        /// ButtonSetting5 and position 4 is ButtonSetting4.
        /// </summary>
        private Dictionary<RadioButton, Path> Dict_RadioToPath = new Dictionary<RadioButton, Path>();
        /// <summary>
        /// Item wrapper for the name combo boxes, shown through DisplayMemberPath "Value". It
        /// raises no change notifications, so the rename handlers detach and reattach ItemsSource
        /// to make an edited name appear.
        /// </summary>
        public class ComboData
        {
            public string Value { get; set; }
        }
        /// <summary>
        /// Names of the three profiles, one per line of the _Profile file; list position equals the
        /// profile index sent to the device.
        /// </summary>
        private List<ComboData> ListData = new List<ComboData>();
        /// <summary>
        /// Names of the twenty macro slots, one per line of the _Macro file. The list position is
        /// the slot number (0 to 19), which is also the button code of a macro assignment, so
        /// ButtonSetting_ChangeButtonString indexes this list with that code.
        /// </summary>
        private List<ComboData> List_MacroName = new List<ComboData>();
        /// <summary>
        /// Gate for the polling loop in Illumination: the sensor is queried only while this is
        /// true.
        /// </summary>
        public bool ReadFeedbackData = false;
        /// <summary>
        /// Slider range in hundreds of DPI. The text box shows slider value × 100 and the device
        /// stores slider value − 1, so 1..160 means 100..16000 DPI and stored bytes 0..159.
        /// </summary>
        int DPI_min = 1;
        int DPI_Max = 160;
        /// <summary>
        /// Z-index of StackPanel_Rename saved when the macro editor opens and pushes it to -1;
        /// Back, macro apply and reset restore it.
        /// </summary>
        int Zindex_temp = 0;
        /// <summary>
        /// True while a rename text box has focus; ChangeCaretPos shows the custom caret border
        /// only then.
        /// </summary>
        bool GetTextBoxFocus = false;
        /// <summary>
        /// Caret rectangle in text box coordinates and the text box origin in Canvas_PopContent
        /// coordinates, combined in ChangeCaretPos.
        /// </summary>
        private System.Windows.Rect Rect_Caret;
        private System.Windows.Point Point_Caret;
        /// <summary>
        /// Sensor polling thread running Illumination; Loaded creates it once, and Unloaded aborts
        /// it and sets the field back to null.
        /// </summary>
        public Thread Thread_GM41 = null;
        /// <summary>
        /// Raised while ResetClick rebuilds the macro name list, so the SelectionChanged that the
        /// rebuild causes does not assign a macro slot to the selected button.
        /// </summary>
        bool bReset = false;
        /// <summary>
        /// Worker threads of the Apply and Reset actions. Each click handler starts its worker only
        /// when the field is null, and the worker's final dispatcher step sets the field back to
        /// null, so repeated clicks during a run start nothing.
        /// </summary>
        Thread Thread_Button = null;
        Thread Thread_Sensor = null;
        Thread Thread_Macro = null;
        Thread Thread_Reset = null;

        /// <summary>
        /// Registers the five buttons, reads the firmware version, fills both name lists from their
        /// files or from defaults, and selects the profile the mouse reports. UserControl_Loaded
        /// repeats the version read and device Init because the control can be loaded again after
        /// Unloaded has stopped its threads.
        /// </summary>
        public UC_GM41()
        {
            InitializeComponent();

            Dict_RadioToPath.Add(RadioButton_ButtonSetting1, _1);
            Dict_RadioToPath.Add(RadioButton_ButtonSetting2, _2);
            Dict_RadioToPath.Add(RadioButton_ButtonSetting3, _3);
            // Button 5 goes in before button 4; the position order that ElementAt relies on, and
            // with it the button number each radio maps to, follows this order.
            Dict_RadioToPath.Add(RadioButton_ButtonSetting5, _5);
            Dict_RadioToPath.Add(RadioButton_ButtonSetting4, _4);

            // Hover and accepted selection both start on button 1, so MouseLeave, Unchecked and
            // the rejection path of CheckButtonL have a valid target before any user input.
            radioButton = radioButton_Checked = RadioButton_ButtonSetting1;
            path = path_Checked = Dict_RadioToPath[radioButton];

            // The slider range is set in code from the same limits that ModifyDpiIndex_temp clamps
            // against.
            Slider_DPI_All._slider.Minimum = DPI_min;
            Slider_DPI_All._slider.Maximum = DPI_Max;

            //MysticLight SDK 控制LOGO開關 - On
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D41");

            //INIT
            DataCenter._MainWindow.Device_Mouse_GM41.Init();

            //Get Fw version
            DataCenter._MainWindow.Device_Mouse_GM41.GetVersion();

            // TryFindResource returns null for a missing key, and concatenating null yields just
            // the version text.
            Label_Version.Text = (this.TryFindResource("T_String_FWVersion") as string) + DataCenter._MainWindow.Device_Mouse_GM41.Version;

            //Check DIR
            DirectoryDetect();

            //======================================More Button Setting Init==================================================================
            ComboBox_MacroSwitch.ItemsSource = null;
            // ItemsSource is detached first so the combo box is not bound while its list is
            // refilled.
            List_MacroName.Clear();

            // The name file path is GearPath + type + "\" + type + "_Macro"; for MouseType GM41
            // that is GearPath followed by GM41\GM41_Macro. DirectoryDetect has just made sure the
            // folder exists.
            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
            {
                using (System.IO.StreamReader Read_Profile = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
                {
                    // Exactly twenty lines are read, one per slot. An empty line falls back to the
                    // localized "Macro_" text plus the 1-based slot number, so an empty third line
                    // becomes that text followed by "3".
                    for (int i = 1; i <= 20; i++)
                    {
                        string line = Read_Profile.ReadLine();
                        if (line != "")
                            List_MacroName.Add(new ComboData() { Value = line });
                        else
                            List_MacroName.Add(new ComboData() { Value = (this.TryFindResource("T_String_Macro_") as string) + i });
                    }
                    Read_Profile.Close();
                }
            }
            else
            {
                // With no name file, all twenty slots get default names.
                for (int i = 1; i <= 20; i++)
                    List_MacroName.Add(new ComboData() { Value = (this.TryFindResource("T_String_Macro_") as string) + i });
            }
            // The list is bound and slot 0 is selected, so the macro combo starts on the first
            // slot.
            ComboBox_MacroSwitch.ItemsSource = List_MacroName;
            ComboBox_MacroSwitch.DisplayMemberPath = "Value";
            ComboBox_MacroSwitch.SelectedIndex = 0;
            //======================================More Button Setting End==================================================================

            //======================================Profile Setting Init==================================================================
            ComboBox_Profile.ItemsSource = null;
            ListData.Clear();

            // Same file scheme as the macro names, with the _Profile suffix and three lines
            // instead of twenty.
            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile"))
            {
                using (System.IO.StreamReader Read_Profile = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile"))
                {
                    // i runs 1..3, so the default names are numbered from 1 while ListData
                    // positions are 0..2.
                    for (int i = 1; i < 4; i++)
                    {
                        string line = Read_Profile.ReadLine();
                        if (line != "")
                            ListData.Add(new ComboData() { Value = line });
                        else
                            ListData.Add(new ComboData() { Value = (this.TryFindResource("T_String_Profile_") as string) + i.ToString() });
                    }
                    Read_Profile.Close();
                }
            }
            else
            {
                for (int i = 1; i < 4; i++)
                    ListData.Add(new ComboData() { Value = (this.TryFindResource("T_String_Profile_") as string) + i.ToString() });
            }

            // The profile combo is bound before the device profile is read, so the selection below
            // lands on an existing item.
            ComboBox_Profile.ItemsSource = ListData;
            ComboBox_Profile.DisplayMemberPath = "Value";

            // The device's active profile number is used directly as the combo index;
            // ComboBox_Profile_SelectionChanged acts only on 0..2, so any other value loads
            // nothing from the device.
            DataCenter._MainWindow.Device_Mouse_GM41.GetProfile();
            ComboBox_Profile.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM41.Profile;
            //======================================Profile Setting End==================================================================

            Macro_Apply.Visibility = Visibility.Collapsed;
            // The page opens on the Buttons tab, which uses Button_Apply; Macro_Apply is shown
            // only while the macro editor is open.
            Button_Apply.Visibility = Visibility.Visible;

            //const
            RadioButton_Buttons.IsChecked = true;
            // Button 1 is selected as the initial button to edit.
            RadioButton_ButtonSetting1.IsChecked = true;
        }

        #region UserControl function
        /// <summary>
        /// Runs each time the control enters the tree. It resynchronizes the device, starts the
        /// device input thread if none is running, copies the mouse's current DPI level into both
        /// DPILevel and DPILevel_temp so the UI and the polling comparison start in step, and then
        /// starts the polling thread.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            //MysticLight SDK 控制LOGO開關 - On
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D41");

            //INIT
            DataCenter._MainWindow.Device_Mouse_GM41.Init();

            //Get Fw version
            DataCenter._MainWindow.Device_Mouse_GM41.GetVersion();

            Label_Version.Text = (this.TryFindResource("T_String_FWVersion") as string) + DataCenter._MainWindow.Device_Mouse_GM41.Version;

            // The input thread is stored on the device object, so it is shared with other code and
            // started only when none is running.
            if (DataCenter._MainWindow.Device_Mouse_GM41.Thread_ReadInput == null)
            {
                DataCenter._MainWindow.Device_Mouse_GM41.Thread_ReadInput = new Thread(DataCenter._MainWindow.Device_Mouse_GM41.ReadInput);
                DataCenter._MainWindow.Device_Mouse_GM41.Thread_ReadInput.IsBackground = true;
                DataCenter._MainWindow.Device_Mouse_GM41.Thread_ReadInput.Start();
            }

            //Get DPI
            DataCenter._MainWindow.Device_Mouse_GM41.GetSensor();
            // Chained assignment: DPILevel_cur is read once and stored into both DPILevel and
            // DPILevel_temp.
            DataCenter._MainWindow.Device_Mouse_GM41.DPILevel = DataCenter._MainWindow.Device_Mouse_GM41.DPILevel_temp = DataCenter._MainWindow.Device_Mouse_GM41.DPILevel_cur;
            DataCenter._MainWindow.Device_Mouse_GM41.DPIData_temp = DataCenter._MainWindow.Device_Mouse_GM41.DPIData;
            UILoadDataFromProfile_DPI();

            //DPI暫態回讀
            if (Thread_GM41 == null)
            {
                Thread_GM41 = new Thread(Illumination);
                Thread_GM41.IsBackground = true;
                Thread_GM41.Start();
            }
        }

        /// <summary>
        /// Tears down everything the page started: polling is gated off, an active recording is
        /// stopped, both threads are aborted and cleared, and the light sync is sent an empty
        /// value.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ReadFeedbackData = false;

            // An active recording is ended so its hooks are removed with the page.
            if (CheckBox_MacroRecord.IsChecked == true)
            {
                // Setting Mouse_MacroStop first makes CheckBox_MacroRecord_Unchecked take its
                // teardown branch even when the last input came from the keyboard; otherwise it
                // would check the box again and the hooks would stay installed.
                HookHandle.Mouse_MacroStop = true;
                CheckBox_MacroRecord.IsChecked = false;
            }

            if (DataCenter._MainWindow.Device_Mouse_GM41.Thread_ReadInput != null)
            {
                DataCenter._MainWindow.Device_Mouse_GM41.Thread_ReadInput.Abort();
                DataCenter._MainWindow.Device_Mouse_GM41.Thread_ReadInput = null;
            }

            if (Thread_GM41 != null)
            {
                Thread_GM41.Abort();
                Thread_GM41 = null;
            }

            //MysticLight SDK 控制LOGO開關
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
        }

        /// <summary>
        /// Returns the main window to its device list: the description panel is shown again only
        /// when its Tag is "1", the page's canvas is emptied, the pop-up grid is hidden and the
        /// device type is set back to Error.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MainWindow.Grid_Gear_Description.Tag.ToString().Equals("1"))
                DataCenter._MainWindow.Grid_Gear_Description.Visibility = Visibility.Visible;
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;

            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
        }

        #endregion

        #region Profile setting function

        //Profile_Selected
        private void ComboBox_Profile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only indexes 0..2 are handled. The -1 that appears while ItemsSource is detached or
            // ResetClick forces a reselection is ignored.
            if (ComboBox_Profile.SelectedIndex >= 0 && ComboBox_Profile.SelectedIndex < 3)
            {
                //switch profile 暫時關閉讀取回傳值
                ReadFeedbackData = false;

                //Enable remote control
                DataCenter._MainWindow.Device_Mouse_GM41.EnableRemoteControl();

                // Any macro recording or editing view is dropped, because the data it shows
                // belongs to the previous profile.
                CheckBox_MacroRecord.IsChecked = false;
                Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                CheckBox_MacroRecord.Visibility = Visibility.Collapsed;

                // SetProfile is sent only when the profile actually changes; choosing the same
                // profile again just rereads its data.
                if (DataCenter._MainWindow.Device_Mouse_GM41.Profile != (byte)ComboBox_Profile.SelectedIndex)
                {
                    DataCenter._MainWindow.Device_Mouse_GM41.Profile = (byte)ComboBox_Profile.SelectedIndex;
                    DataCenter._MainWindow.Device_Mouse_GM41.SetProfile(DataCenter._MainWindow.Device_Mouse_GM41.Profile);
                }

                //Load data from mouse
                LoadDataFromDevice();

                //UI Load data from profile
                UILoadDataFromProfile();

                // Button 1 is reselected and its action shown; 176 is button 1's number, and 176 %
                // 176 gives index 0 in ButtonData.
                RadioButton_ButtonSetting1.IsChecked = true;
                UILoadDataFromProfile_Button(176);

                //Disable remote control
                DataCenter._MainWindow.Device_Mouse_GM41.DisableRemoteControl();

                //恢復讀取回傳值
                ReadFeedbackData = true;
            }
        }

        //TextBox not allow ctrl + C/V/X function .
        private void TextBox_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e)
        {
            // Copy, cut and paste are swallowed so text can only enter through keys that
            // TextBox_PreviewKeyDown accepts.
            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut)
                e.Handled = true;
        }

        //TextBox not allow right btn function
        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Marking the right button release handled keeps the text box's context menu from
            // opening.
            e.Handled = true;
        }

        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Each caret move repositions the custom caret border.
            ChangeCaretPos(sender as TextBox);
        }

        /// <summary>
        /// Draws Border_Caret over the text box caret. The caret rectangle from
        /// GetRectFromCharacterIndex is added to the text box origin translated into
        /// Canvas_PopContent, and nothing moves when the rectangle is infinite.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            if (!Double.IsInfinity(Rect_Caret.X) && !Double.IsInfinity(Rect_Caret.Y))
            {
                if (GetTextBoxFocus == true && Border_Caret.Visibility != Visibility.Visible)
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }
                // The origin is translated into the Canvas_PopContent of the instance stored in
                // DataCenter._GM41, not explicitly this control's.
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), DataCenter._GM41.Canvas_PopContent);
                // The border is 8 px shorter than the caret and starts 4 px lower, trimming 4 px
                // at each end. A caret 30 high at (12, 5) in a text box whose origin is (100, 200)
                // gives height 22 and margin (112, 209).
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new System.Windows.Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }

        //TextBox only allows number keys and back/delete/left/right, nothing while shift is held
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Shift itself is not in the allowed set, so its own key-down is also swallowed, and
            // the flag then blocks everything until PreviewKeyUp clears it.
            if (e.Key == System.Windows.Input.Key.LeftShift || e.Key == System.Windows.Input.Key.RightShift)
                bPressShift = true;
            // Allowed keys are the top-row digits, keypad digits (also when an IME reports them
            // through ImeProcessedKey), Backspace, Delete and the left and right arrows; anything
            // else is marked handled and never reaches the text box.
            if (bPressShift
                || !((e.Key >= Key.D0 && e.Key <= Key.D9) //press 0~9
                || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) //press num0~num9
                || (e.ImeProcessedKey >= Key.NumPad0 && e.ImeProcessedKey <= Key.NumPad9)
                || (e.Key == Key.Back || e.Key == Key.Delete || e.Key == Key.Left || e.Key == Key.Right))) //press left right delete back
                e.Handled = true;
        }

        internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Lets ChangeCaretPos show the caret border for this text box.
            GetTextBoxFocus = true;
        }

        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            // Hidden rather than collapsed, so the border keeps its place in layout.
            Border_Caret.Visibility = Visibility.Hidden;
        }

        private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Releasing either Shift key ends the block set in PreviewKeyDown.
            if (e.Key == System.Windows.Input.Key.LeftShift || e.Key == System.Windows.Input.Key.RightShift)
                bPressShift = false;
        }
        #endregion

        #region getting mouse pasth function
        //validating directory 
        private void DirectoryDetect()
        {
            // Makes sure the per-mouse folder (GearPath plus the mouse type) exists before name
            // files are read or written, and again after ResetClick deletes it.
            if (!Directory.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString()))
                Directory.CreateDirectory(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString());
        }

        private void RadioButton_Buttons_Checked(object sender, RoutedEventArgs e)
        {
            // Polling pauses on the Buttons tab; only the Sensor tab and the end of apply, reset
            // and profile load turn it back on.
            ReadFeedbackData = false;
            Canvas_Button.Visibility = Visibility.Visible;
            Canvas_Sensor.Visibility = Visibility.Collapsed;
            Button_Apply.Visibility = Visibility.Visible;
            Sensor_Apply.Visibility = Visibility.Collapsed;
            Macro_Apply.Visibility = Visibility.Collapsed;
            // If the macro editor was left open, its record box is shown again; the rename-macro
            // box comes back only when the action selector is on Macro (index 4).
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
                CheckBox_MacroRecord.Visibility = Visibility.Visible;
            if (ComboBox_ActionsSelector.SelectedIndex == 4)
                CheckBox_RenameMacro.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Switches to the sensor page and its Apply button, hides every macro editing control
        /// without running Button_Back_Click, and turns polling on so DPI level changes made on the
        /// mouse appear here.
        /// </summary>
        private void RadioButton_Sensor_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Button.Visibility = Visibility.Collapsed;
            Canvas_Sensor.Visibility = Visibility.Visible;
            Button_Apply.Visibility = Visibility.Collapsed;
            Sensor_Apply.Visibility = Visibility.Visible;
            Macro_Apply.Visibility = Visibility.Collapsed;
            CheckBox_RenameMacro.Visibility = Visibility.Collapsed;
            CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
            Canvas_MacroSetting.Visibility = Visibility.Collapsed;
            ReadFeedbackData = true;
        }

        /// <summary>
        /// Background polling loop that runs while the main window's mouse type is GM41. Every 500
        /// ms, if ReadFeedbackData is set, it reads the sensor on the UI thread. When the mouse's
        /// current level differs from DPILevel, for example after a DPI button press on the device,
        /// it moves the level combo and slider to that level and copies the level and data into the
        /// temp fields so the UI and the pending edits agree.
        /// </summary>
        private void Illumination()
        {
            while (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM41)
            {
                if (ReadFeedbackData)
                    this.Dispatcher.Invoke(() =>
                    {
                        DataCenter._MainWindow.Device_Mouse_GM41.GetSensor();
                        if (DataCenter._MainWindow.Device_Mouse_GM41.DPILevel_cur != DataCenter._MainWindow.Device_Mouse_GM41.DPILevel)
                        {
                            // The mouse type is checked again inside the dispatched call because
                            // it can change between the loop test and the moment the dispatcher
                            // runs this.
                            if (DataCenter._MainWindow.MouseType != MainWindow.EnumMouseType.GM41) return;
                            ComboBox_DPISwitch.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM41.DPILevel_cur;
                            // Stored value + 1 gives the slider position: a stored 7 shows slider
                            // 8 and text "800".
                            Slider_DPI_All._slider.Value = DataCenter._MainWindow.Device_Mouse_GM41.DPIData[DataCenter._MainWindow.Device_Mouse_GM41.DPILevel_cur] + 1;
                            Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();
                            DataCenter._MainWindow.Device_Mouse_GM41.DPILevel = DataCenter._MainWindow.Device_Mouse_GM41.DPILevel_temp = DataCenter._MainWindow.Device_Mouse_GM41.DPILevel_cur;
                            DataCenter._MainWindow.Device_Mouse_GM41.DPIData_temp = DataCenter._MainWindow.Device_Mouse_GM41.DPIData;
                        }
                    });

                // The sleep sits outside Invoke, so the UI thread is blocked only while the sensor
                // is read.
                Thread.Sleep(500);
            }

            // After the loop ends, the shared input thread is stopped only if the mouse is no
            // longer connected.
            if (!DataCenter._MainWindow.Device_Mouse_GM41.IsDeviceConnect())
                if (DataCenter._MainWindow.Device_Mouse_GM41.Thread_ReadInput != null)
                {
                    DataCenter._MainWindow.Device_Mouse_GM41.Thread_ReadInput.Abort();
                    DataCenter._MainWindow.Device_Mouse_GM41.Thread_ReadInput = null;
                }
        }
        #endregion

        #region Choose button setting
        /// <summary>
        /// Hover highlight: the hovered button and its outline are remembered for the Checked
        /// handler, and an unchecked outline gets the pressed style.
        /// </summary>
        private void RadioButton_ButtonSetting_MouseEnter(object sender, MouseEventArgs e)
        {
            radioButton = sender as RadioButton;
            path = Dict_RadioToPath[radioButton];

            if (radioButton.IsChecked == false)
                path.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
        }

        private void RadioButton_ButtonSetting_MouseLeave(object sender, MouseEventArgs e)
        {
            // A checked button keeps its style; afterwards the hover state falls back to button 1,
            // which is also the button that the code checks programmatically.
            if (radioButton.IsChecked == false)
                path.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_default");

            radioButton = RadioButton_ButtonSetting1;
            path = Dict_RadioToPath[radioButton];
        }

        /// <summary>
        /// Runs when a button becomes selected. CheckButtonL first commits the pending actions if
        /// one button still has the left-click code. If so, the selection moves to the hovered
        /// button; if not, CheckButtonL has already restored the previous selection, so the old
        /// outline's style and button number are restored here.
        /// </summary>
        private void RadioButton_ButtonSetting_Checked(object sender, RoutedEventArgs e)
        {
            if (CheckButtonL())
            {
                if (Canvas_MacroSetting.Visibility == Visibility.Visible)
                {
                    // An open macro editor is closed through Button_Back_Click, which also turns
                    // its step list into MacroData for the button being left.
                    Button_Back_Click(null,null);
                    Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                    CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
                }

                path.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                // The hovered radio is found by position and turned into a button number; hovering
                // ButtonSetting5 finds i = 3 and sets 179.
                for (int i = 0; i < 5; i++)
                    if (radioButton == Dict_RadioToPath.ElementAt(i).Key)
                        DataCenter._MainWindow.Device_Mouse_GM41.Temp_ButtonNumber = (byte)(176+i);
                radioButton_Checked = radioButton;
                path_Checked = path;
                // The confirmed number is used by ModifyButtonData_New and the macro paths until
                // the next accepted selection.
                DataCenter._MainWindow.Device_Mouse_GM41.ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM41.Temp_ButtonNumber;
                UILoadDataFromProfile_Button(DataCenter._MainWindow.Device_Mouse_GM41.ButtonNumber);
            }
            else
            {
                // Rejected change: the previous outline regains its pressed style and the pending
                // number is reset to the accepted one.
                path_Checked.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                DataCenter._MainWindow.Device_Mouse_GM41.Temp_ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM41.ButtonNumber;
            }
        }

        private void RadioButton_ButtonSetting_Unchecked(object sender, RoutedEventArgs e)
        {
            // Clears the pressed look of the outline stored in path_Checked.
            path_Checked.Style = (Style)this.TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }
        #endregion

        #region Load data from mouse
        /// <summary>
        /// Reads polling rate, sensor data and button assignments for the active profile into the
        /// device object and copies DPI data and level into their temp fields. MacroDataToList runs
        /// only while MacroData is still empty.
        /// </summary>
        private void LoadDataFromDevice()
        {
            //Get PollingRate
            DataCenter._MainWindow.Device_Mouse_GM41.GetPollingRate();

            //Get DPI
            DataCenter._MainWindow.Device_Mouse_GM41.GetSensor();
            DataCenter._MainWindow.Device_Mouse_GM41.DPIData_temp = DataCenter._MainWindow.Device_Mouse_GM41.DPIData;
            DataCenter._MainWindow.Device_Mouse_GM41.DPILevel = DataCenter._MainWindow.Device_Mouse_GM41.DPILevel_temp = DataCenter._MainWindow.Device_Mouse_GM41.DPILevel_cur;

            //Get button
            DataCenter._MainWindow.Device_Mouse_GM41.GetButtonData();
            // With a non-empty MacroData the existing macro buffers are kept.
            if (DataCenter._MainWindow.Device_Mouse_GM41.MacroData.Count == 0)
                DataCenter._MainWindow.Device_Mouse_GM41.MacroDataToList();
        }
        #endregion

        #region UI Load data from profile

        /// <summary>
        /// Pushes the device's current settings into the sensor controls and relabels all five
        /// buttons. The polling rate is stored as a power of two, so log2 gives the combo index: a
        /// rate of 4 selects index 2, which ApplySensor reports as 250. A lift value of 0x04
        /// selects index 0; anything else selects index 1.
        /// </summary>
        private void UILoadDataFromProfile()
        {
            //change button string
            UIButtonStringChange();

            //PollingRate
            ComboBox_PollingRateSwitch.SelectedIndex = (byte)Math.Log(DataCenter._MainWindow.Device_Mouse_GM41.PollingRate, 2);

            //Lift
            if (DataCenter._MainWindow.Device_Mouse_GM41.Lift == 0x04)
                ComboBox_LiftSwitch.SelectedIndex = 0;
            else
                ComboBox_LiftSwitch.SelectedIndex = 1;

            //Angle snapping
            CheckBox_AngleSnap.IsChecked = DataCenter._MainWindow.Device_Mouse_GM41.AngleSnap == 1 ? true : false;

            //DPI Profile
            UILoadDataFromProfile_DPI();
        }

        /// <summary>
        /// Shows the committed action of one button (from ButtonData, not ButtonData_Temp). Codes
        /// 0xB0–0xB5 are mouse buttons, 0xF0–0xF6 multimedia keys, 0xE8–0xEB DPI actions, 0x00–0x13
        /// macro slots and 0xFF disabled; a code outside these leaves the selector as it was.
        /// ButtonNumber % 176 accepts both 176..180 and 0..4, so 178 and 2 both read index 2.
        /// </summary>
        private void UILoadDataFromProfile_Button(int ButtonNumber)
        {
            byte data = DataCenter._MainWindow.Device_Mouse_GM41.ButtonData[ButtonNumber % 176];
            bool bButton = ((data >= 0xB0) && (data <= 0xB5)) ? true : false;
            bool bMultimedia = ((data >= 0xF0) && (data <= 0xF6)) ? true : false;
            bool bDPI = ((data >= 0xE8) && (data <= 0xEB)) ? true : false;
            bool bMacro = ((data >= 0) && (data <= 0x13)) ? true : false;
            bool bDisable = (data == 0xFF) ? true : false;
            //btn
            if (bButton)
            {
                // The sub-selector index is the offset inside the range; code 0xB3 selects action
                // 1 and mouse button index 3.
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButton.SelectedIndex = data % 0xB0;
            }
            else if (bMultimedia)
            {
                ComboBox_ActionsSelector.SelectedIndex = 2;
                // Code 0xF3 selects action 2 and multimedia index 3.
                ComboBox_Multimedia.SelectedIndex = data % 0xF0;
            }
            else if (bDPI)
            {
                ComboBox_ActionsSelector.SelectedIndex = 3;
                ComboBox_DPIButton.SelectedIndex = data % 0xE8;
            }
            else if (bMacro)
            {
                ComboBox_ActionsSelector.SelectedIndex = 4;
                // A macro code is the slot number itself, so code 0x05 selects macro slot 5, the
                // sixth name.
                ComboBox_MacroSwitch.SelectedIndex = data;
            }
            else if (bDisable)
            {
                ComboBox_ActionsSelector.SelectedIndex = 5;
            }
        }

        /// <summary>
        /// Shows the DPI of the pending level from the pending data. A stored 15 sets the slider to
        /// 16 and the text to "1600".
        /// </summary>
        private void UILoadDataFromProfile_DPI()
        {
            //DPI Slider
            byte data = DataCenter._MainWindow.Device_Mouse_GM41.DPIData_temp[DataCenter._MainWindow.Device_Mouse_GM41.DPILevel_temp];
            Slider_DPI_All._slider.Value = data + 1;

            //DPI Level
            ComboBox_DPISwitch.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM41.DPILevel_temp;

            Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();
        }
        #endregion

        #region Select button function

        /// <summary>
        /// Sets the pending action of the selected button from the action selector. Index 0
        /// restores the default by writing the button's own number, and because 176 is 0xB0, button
        /// i gets mouse-button code 0xB0 + i. Index 5 writes 0xFF (disabled). Indexes 1 to 4 show
        /// their panel and write the code from its sub-selector.
        /// </summary>
        private void ComboBox_ActionsSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ComboBox_ActionsSelector.SelectedIndex == 0)
                ButtonFunction_DefaultTemp();

            // Every action panel is hidden first, so exactly one (or none for default and disable)
            // is visible afterwards.
            Canvas_MouseButtons.Visibility = Visibility.Collapsed;
            Canvas_Multimedia.Visibility = Visibility.Collapsed;
            Canvas_DPIButton.Visibility = Visibility.Collapsed;
            Canvas_Macro.Visibility = Visibility.Collapsed;
            CheckBox_RenameMacro.Visibility = Visibility.Collapsed;

            switch (ComboBox_ActionsSelector.SelectedIndex)
            {
                case 1:
                    Canvas_MouseButtons.Visibility = Visibility.Visible;
                    ButtonFunction_Buttons();
                    break;
                case 2:
                    Canvas_Multimedia.Visibility = Visibility.Visible;
                    ButtonFunction_Multimedia();
                    break;
                case 3:
                    Canvas_DPIButton.Visibility = Visibility.Visible;
                    ButtonFunction_DPIButton();
                    break;
                case 4:
                    Canvas_Macro.Visibility = Visibility.Visible;
                    CheckBox_RenameMacro.Visibility = Visibility.Visible;
                    ButtonFunction_Macro();
                    break;
                case 5:
                    ModifyButtonData_New(0xFF);
                    break;
            }
        }
        /// <summary>
        /// Writes ButtonNumber as the code: for button 3 (178) that is 0xB2, the third mouse-button
        /// code.
        /// </summary>
        public void ButtonFunction_DefaultTemp()
        {
            byte ButtonNumber_old = DataCenter._MainWindow.Device_Mouse_GM41.ButtonNumber;
            ModifyButtonData_New(ButtonNumber_old);
        }

        #region Button function
        private void ButtonFunction_Buttons()
        {
            // Mouse button code is 0xB0 plus the combo index; index 2 gives 0xB2.
            byte tempData = (byte)(0xB0 + ComboBox_MouseButton.SelectedIndex);
            ModifyButtonData_New(tempData);
        }

        private void ComboBox_MouseButton_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ButtonFunction_Buttons();
        }
        #endregion

        #region Multimedia function
        private void ButtonFunction_Multimedia()
        {
            // Multimedia code is 0xF0 plus the index; index 4 gives 0xF4.
            byte tempData = (byte)(0xF0 + ComboBox_Multimedia.SelectedIndex);
            ModifyButtonData_New(tempData);
        }

        private void ComboBox_Multimedia_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ButtonFunction_Multimedia();
        }
        #endregion

        #region DPI button function
        private void ButtonFunction_DPIButton()
        {
            // DPI action code is 0xE8 plus the index; index 2 gives 0xEA.
            byte tempData = (byte)(0xE8 + ComboBox_DPIButton.SelectedIndex);
            ModifyButtonData_New(tempData);
        }

        private void ComboBox_DPIButton_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ButtonFunction_DPIButton();
        }
        #endregion

        #region Macro switch function
        private void ButtonFunction_Macro()
        {
            bool bFind = false;
            // The macro slot index doubles as the button code.
            byte tempData = (byte)ComboBox_MacroSwitch.SelectedIndex;

            //不允許按鍵設定同一個巨集
            for (int i = 0; i < 5; i++)
            {
                if (DataCenter._MainWindow.Device_Mouse_GM41.ButtonData_Temp[i] == tempData)
                    bFind = true;
            }

            if (!bFind)
            {
                ModifyButtonData_New(tempData);
            }
        }

        private void ComboBox_MacroSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skipped while ResetClick rebuilds the list, so rebinding does not assign slot 0.
            if (!bReset)
                ButtonFunction_Macro();
        }
        #endregion

        private void ModifyButtonData_New(byte Data)
        {
            // Only the pending array changes; ButtonNumber % 176 maps 176..180 to slots 0..4.
            DataCenter._MainWindow.Device_Mouse_GM41.ButtonData_Temp[DataCenter._MainWindow.Device_Mouse_GM41.ButtonNumber % 176] = Data;
        }

        //Left button must stay assigned to one of the buttons
        private bool CheckButtonL()
        {
            // Gate for every selection change and apply: one of the five pending codes must be
            // 0xB0. On success the pending codes are copied into ButtonData and true is returned.
            // On failure the previous selection is checked again, a message is shown, the
            // selectors are set to mouse button and left button, and the pending codes are then
            // restored from ButtonData, overwriting anything the selector changes wrote.
            if (DataCenter._MainWindow.Device_Mouse_GM41.ButtonData_Temp.Contains((byte)0xB0))
            {
                for (int i = 0; i < 5; i++)
                    DataCenter._MainWindow.Device_Mouse_GM41.ButtonData[i] = DataCenter._MainWindow.Device_Mouse_GM41.ButtonData_Temp[i];
                return true;
            }
            else
            {
                radioButton_Checked.IsChecked = true;
                DataCenter._MainWindow._content.Text = this.TryFindResource("T_String_NeedbuttonL") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButton.SelectedIndex = 0;
                for (int i = 0; i < 5; i++)
                    DataCenter._MainWindow.Device_Mouse_GM41.ButtonData_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM41.ButtonData[i];
                return false;
            }
        }

        /// <summary>
        /// Builds one button's label from its committed code: known mouse, multimedia, DPI and
        /// disable codes map to localized names, and any other code is taken as a macro slot and
        /// labelled with that slot's name from List_MacroName.
        /// </summary>
        private void ButtonSetting_ChangeButtonString(int ButtonNumber)
        {
            string function;
            switch (DataCenter._MainWindow.Device_Mouse_GM41.ButtonData[ButtonNumber])
            {
                case 0xB0:
                    function = this.TryFindResource("T_String_ButtonL") as string;
                    break;
                case 0xB1:
                    function = this.TryFindResource("T_String_ButtonR") as string;
                    break;
                case 0xB2:
                    function = this.TryFindResource("T_String_ButtonM") as string;
                    break;
                case 0xB3:
                    function = this.TryFindResource("T_String_Backward") as string;
                    break;
                case 0xB4:
                    function = this.TryFindResource("T_String_Forward") as string;
                    break;
                case 0xFF:
                    function = this.TryFindResource("T_String_Disable") as string;
                    break;
                case 0xF0:
                    function = this.TryFindResource("T_String_PlayPause") as string;
                    break;
                case 0xF1:
                    function = this.TryFindResource("T_String_Stop") as string;
                    break;
                case 0xF2:
                    function = this.TryFindResource("T_String_PreTrack") as string;
                    break;
                case 0xF3:
                    function = this.TryFindResource("T_String_NextTrack") as string;
                    break;
                case 0xF4:
                    function = this.TryFindResource("T_String_Mute") as string;
                    break;
                case 0xF5:
                    function = this.TryFindResource("T_String_VolumeDown") as string;
                    break;
                case 0xF6:
                    function = this.TryFindResource("T_String_VolumeUp") as string;
                    break;
                case 0xE8:
                    function = this.TryFindResource("T_String_DPIlevelPlus") as string;
                    break;
                case 0xE9:
                    function = this.TryFindResource("T_String_DPIlevelMinus") as string;
                    break;
                case 0xEA:
                    function = this.TryFindResource("T_String_CycleDPIlevelPlus") as string;
                    break;
                case 0xEB:
                    function = this.TryFindResource("T_String_CycleDPIlevelMinus") as string;
                    break;
                default:
                    function = List_MacroName[DataCenter._MainWindow.Device_Mouse_GM41.ButtonData[ButtonNumber]].Value;
                    break;
            }

            // Position ButtonNumber picks the radio, and the last character of its control name
            // supplies the digit, so position 3 (ButtonSetting5) reads as button "5" followed by "
            // / " and the function name.
            RadioButton button = Dict_RadioToPath.ElementAt(ButtonNumber).Key;
            button.Content = (this.TryFindResource("T_String_Button_") as string) + button.Name.Last().ToString() + " / " + function;
        }

        private void UIButtonStringChange()
        {
            // Labels all five buttons from the committed codes in ButtonData.
            for (int i = 0; i < 5; i++)
                ButtonSetting_ChangeButtonString(i);
        }
        #endregion

        #region Apply button function
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            // The popup content stays disabled until the worker's final dispatcher step enables it
            // again.
            Canvas_PopContent.IsEnabled = false;

            if (Thread_Button == null)
            {
                Thread_Button = new Thread(ApplyButton);
                Thread_Button.Start();
            }
        }

        /// <summary>
        /// Writes all five button actions to the mouse. The device sequence runs inside a
        /// synchronous Invoke, so it executes on the UI thread while the worker waits. A button
        /// that had a macro bound has that macro disabled first, then gets either SetButton with
        /// its code or SetMacroIndex with its hardware code. Save persists the profile and
        /// GetButtonData reads the result back. After 100 ms the labels, panel state and thread
        /// field are updated asynchronously.
        /// </summary>
        private void ApplyButton()
        {
            this.Dispatcher.Invoke(() =>
            {
                if (CheckButtonL())
                {
                    //GM41 Remote control
                    DataCenter._MainWindow.Device_Mouse_GM41.EnableRemoteControl();

                    for (int i = 0; i < 5; i++)
                    {
                        // Commits the pending code again; CheckButtonL has already copied all
                        // five, so this repeats that copy.
                        DataCenter._MainWindow.Device_Mouse_GM41.ButtonData[i] = DataCenter._MainWindow.Device_Mouse_GM41.ButtonData_Temp[i];
                        byte data = DataCenter._MainWindow.Device_Mouse_GM41.ButtonData[i];
                        bool bButton = (data >= 0xB0) && (data <= 0xB5);
                        bool bMultimedia = (data >= 0xF0) && (data <= 0xF6);
                        bool bDPI = (data >= 0xE8) && (data <= 0xEB);
                        bool bMacro = (data >= 0) && (data <= 0x13);
                        bool bDisable = data == 0xFF;

                        // ButtonData_CurrentMacro holds 0xFF when no macro is bound; any other
                        // value means a binding must be removed before the button is reassigned.
                        if (DataCenter._MainWindow.Device_Mouse_GM41.ButtonData_CurrentMacro[i] != 0xFF)
                        {
                            DataCenter._MainWindow.Device_Mouse_GM41.DisableMacro(DataCenter._MainWindow.Device_Mouse_GM41.ButtonRealCode[i]);
                            DataCenter._MainWindow.Device_Mouse_GM41.ButtonData_CurrentMacro[i] = 0xFF;
                        }

                        // Codes outside every known range send nothing to the device.
                        if (bButton || bMultimedia || bDPI || bDisable)
                            DataCenter._MainWindow.Device_Mouse_GM41.SetButton(DataCenter._MainWindow.Device_Mouse_GM41.ButtonRealCode[i], DataCenter._MainWindow.Device_Mouse_GM41.ButtonData[i]);
                        else if (bMacro)
                        {
                            DataCenter._MainWindow.Device_Mouse_GM41.SetMacroIndex(DataCenter._MainWindow.Device_Mouse_GM41.ButtonRealCode[i]);
                            // The bound slot is remembered so the next apply knows to disable it
                            // first.
                            DataCenter._MainWindow.Device_Mouse_GM41.ButtonData_CurrentMacro[i] = DataCenter._MainWindow.Device_Mouse_GM41.ButtonData[i];
                        }
                    }

                    //GM41 save profile change
                    DataCenter._MainWindow.Device_Mouse_GM41.Save();

                    //GM41 Get button data for update button data
                    DataCenter._MainWindow.Device_Mouse_GM41.GetButtonData();

                    //GM41 Remote control
                    DataCenter._MainWindow.Device_Mouse_GM41.DisableRemoteControl();
                }
            });

            Thread.Sleep(100);
            this.Dispatcher.InvokeAsync(() =>
            {
                UIButtonStringChange();
                Canvas_PopContent.IsEnabled = true;
                // The worker is aborted from the UI thread and the field cleared, so the next
                // Apply click can start a new worker.
                Thread_Button.Abort();
                Thread_Button = null;
                // The selected button's panel is redrawn from the data read back from the device.
                UILoadDataFromProfile_Button(DataCenter._MainWindow.Device_Mouse_GM41.ButtonNumber);
            });
        }
        #endregion

        #region Sensor function
        private void ComboBox_PollingRateSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index to rate by powers of two: index 0 gives 1, index 3 gives 8; ApplySensor
            // reports indexes 0..3 as 1000, 500, 250 and 125.
            DataCenter._MainWindow.Device_Mouse_GM41.PollingRate = (byte)Math.Pow(2, ComboBox_PollingRateSwitch.SelectedIndex);
        }

        private void ComboBox_LiftSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the pending field changes; 0x04 is the value reported as Low and 0x06 as High
            // in ApplySensor.
            if (ComboBox_LiftSwitch.SelectedIndex == 0)
                DataCenter._MainWindow.Device_Mouse_GM41.Lift_temp = 0x04;
            else
                DataCenter._MainWindow.Device_Mouse_GM41.Lift_temp = 0x06;
        }

        private void CheckBox_AngleSnap_Checked(object sender, RoutedEventArgs e)
        {
            // Pending angle-snap flag: 1 when checked, 0 when cleared.
            DataCenter._MainWindow.Device_Mouse_GM41.AngleSnap_temp = 1;
        }

        private void CheckBox_AngleSnap_Unchecked(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Device_Mouse_GM41.AngleSnap_temp = 0;
        }

        private void ComboBox_DPISwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Changing level loads that level's stored DPI into the slider and text.
            DataCenter._MainWindow.Device_Mouse_GM41.DPILevel_temp = (byte)ComboBox_DPISwitch.SelectedIndex;
            UILoadDataFromProfile_DPI();
        }

        private void ComboBox_DPISwitch_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The typed DPI is stored into the current level before the dropdown can change level,
            // so the entry is not lost.
            ModifyDpiIndex_temp();
        }

        //Keep the typed DPI in range and store it in the current level
        private void ModifyDpiIndex_temp()
        {
            // The text is divided by 100 with integer division and clamped to 1..160. "1250"
            // becomes 12 (text "1200", stored 11), "25000" becomes 160 (text "16000", stored 159)
            // and "50" becomes 1 (text "100", stored 0).
            int dpi = Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) / 100;
            if (dpi > DPI_Max)
                Slider_DPI_All._slider.Value = DPI_Max;
            else if (dpi < DPI_min)
                Slider_DPI_All._slider.Value = DPI_min;
            else
                Slider_DPI_All._slider.Value = dpi;

            Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();
            // The clamped value is written back to the text and stored minus one at the pending
            // level, matching the +1 applied when values are shown.
            DataCenter._MainWindow.Device_Mouse_GM41.DPIData_temp[DataCenter._MainWindow.Device_Mouse_GM41.DPILevel_temp] = (byte)(Slider_DPI_All._slider.Value - 1);
        }

        private void Sensor_Apply_Click(object sender, RoutedEventArgs e)
        {
            // Polling pauses so the loop does not move the DPI controls while new sensor values
            // are written.
            ReadFeedbackData = false;
            Canvas_PopContent.IsEnabled = false;

            if (Thread_Sensor == null)
            {
                Thread_Sensor = new Thread(ApplySensor);
                Thread_Sensor.Start();
            }
        }

        /// <summary>
        /// Writes the pending sensor settings. The typed DPI is committed on the UI thread first,
        /// then the device calls run on this worker thread, unlike ApplyButton. After 100 ms, the
        /// chosen polling rate, lift distance, angle snapping and DPI text are reported as SDK
        /// actions, and the panel and polling are turned back on.
        /// </summary>
        private void ApplySensor()
        {
            this.Dispatcher.Invoke(() =>
            {
                ModifyDpiIndex_temp();
            });

            DataCenter._MainWindow.Device_Mouse_GM41.EnableRemoteControl();
            DataCenter._MainWindow.Device_Mouse_GM41.SetSensor();
            DataCenter._MainWindow.Device_Mouse_GM41.SetPollingRate(DataCenter._MainWindow.Device_Mouse_GM41.PollingRate);
            DataCenter._MainWindow.Device_Mouse_GM41.Save();
            DataCenter._MainWindow.Device_Mouse_GM41.DisableRemoteControl();

            Thread.Sleep(100);
            this.Dispatcher.InvokeAsync(() =>
            {
                switch (ComboBox_PollingRateSwitch.SelectedIndex)
                {
                    case 0:
                        // Combo index 0 is reported as 1000, matching the power-of-two rate 1
                        // stored by the polling combo.
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM41_1000");
                        break;
                    case 1:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM41_500");
                        break;
                    case 2:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM41_250");
                        break;
                    case 3:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM41_125");
                        break;
                }

                switch (ComboBox_LiftSwitch.SelectedIndex)
                {
                    case 0:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_GM41_Low");
                        break;
                    case 1:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_GM41_High");
                        break;
                }

                if (CheckBox_AngleSnap.IsChecked == true)
                    DataCenter._MainWindow.SendActionToSDK("Mouse_AngleSnapping_GM41_On");
                else
                    DataCenter._MainWindow.SendActionToSDK("Mouse_AngleSnapping_GM41_Off");

                // The DPI action carries the shown text, for example "Mouse_DPI_GM41_1600".
                DataCenter._MainWindow.SendActionToSDK("Mouse_DPI_GM41_" + Slider_DPI_All.TextBox_DPI.Text);

                Canvas_PopContent.IsEnabled = true;
                ReadFeedbackData = true;
                Thread_Sensor.Abort();
                Thread_Sensor = null;
            });
        }

        private void Button_DPISetting_Click(object sender, RoutedEventArgs e)
        {
            // Tag works as a toggle: "1" means hidden and "2" means shown, and each click flips
            // both the grid and the Tag.
            if (Button_DPISetting.Tag.Equals("1"))
            {
                grid_DPISetting.Visibility = Visibility.Visible;
                Button_DPISetting.Tag = "2";
            }
            else
            {
                grid_DPISetting.Visibility = Visibility.Collapsed;
                Button_DPISetting.Tag = "1";
            }
        }
        #endregion

        #region Macro edit function
        //Show macro data of the mouse in the list
        private void ShowMacro()
        {
            // Parses MacroData into display steps and appends them to the HookHandle lists;
            // callers clear the lists first. Each of the 20 rows holds ten 4-byte steps: key code,
            // action (0x3C press, 0x5C release), delay low byte, delay high byte. The first action
            // byte that is neither value ends parsing, and steps whose code is 0 or 0xFF are
            // skipped.
            bool bEnd = false;
            int stepIndex = 0;
            int delayTime = 0;

            for (int rowIndex = 0; rowIndex < 20; rowIndex++)
            {
                for (int colIndex = 0; colIndex < 40; colIndex += 4)
                {
                    // Any other action byte, including the zeros of a cleared buffer, marks the
                    // end of the macro.
                    if (DataCenter._MainWindow.Device_Mouse_GM41.MacroData[rowIndex][colIndex + 1] != 0x3C && DataCenter._MainWindow.Device_Mouse_GM41.MacroData[rowIndex][colIndex + 1] != 0x5C)
                    {
                        bEnd = true;
                        break;
                    }

                    if (DataCenter._MainWindow.Device_Mouse_GM41.MacroData[rowIndex][colIndex] != 0 && DataCenter._MainWindow.Device_Mouse_GM41.MacroData[rowIndex][colIndex] != 0xFF)
                    {
                        HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);
                        HookHandle.GM41HIDCode = DataCenter._MainWindow.Device_Mouse_GM41.MacroData[rowIndex][colIndex];

                        // The action byte picks the localized Press or Release prefix and the down
                        // flag.
                        if (DataCenter._MainWindow.Device_Mouse_GM41.MacroData[rowIndex][colIndex + 1] == 0x5C)
                        {
                            HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Release") as string) + " ";
                            HookHandle.Mouse_isdown = false;
                        }
                        else if (DataCenter._MainWindow.Device_Mouse_GM41.MacroData[rowIndex][colIndex + 1] == 0x3C)
                        {
                            HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Press") as string) + " ";
                            HookHandle.Mouse_isdown = true;
                        }

                        // delayTime still holds the delay read from the previous step's bytes,
                        // which is 0 for the first step.
                        HookHandle.MacroOneStep_Mouse._delaytime = delayTime;
                        stepIndex++;

                        switch (HookHandle.GM41HIDCode)
                        {
                            // Codes 0xB0 to 0xB4 are named as mouse buttons; every other code is
                            // named through Scan2Hid as a keyboard HID code.
                            case 0xB0:
                                HookHandle.Mouse_keyString += this.TryFindResource("T_String_ButtonL") as string;
                                break;
                            case 0xB1:
                                HookHandle.Mouse_keyString += this.TryFindResource("T_String_ButtonR") as string;
                                break;
                            case 0xB2:
                                HookHandle.Mouse_keyString += this.TryFindResource("T_String_ButtonM") as string;
                                break;
                            case 0xB3:
                                HookHandle.Mouse_keyString += this.TryFindResource("T_String_ButtonX1") as string;
                                break;
                            case 0xB4:
                                HookHandle.Mouse_keyString += this.TryFindResource("T_String_ButtonX2") as string;
                                break;
                            default:
                                HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(HookHandle.GM41HIDCode);
                                break;
                        }

                        HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                        HookHandle.MacroOneStep_Mouse.index = stepIndex;
                        HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.GM41HIDCode;
                        HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);

                        // Four strings per step in fixed order (index, text, delay, code). The up,
                        // down and delete handlers read them at offsets 0 to 3 of each group, so
                        // the order must not change.
                        HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                        HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                        HookHandle.Mouse_myStringLists.Add(delayTime.ToString());
                        HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());

                        //the delay stored with this step belongs to the next step
                        delayTime = (DataCenter._MainWindow.Device_Mouse_GM41.MacroData[rowIndex][colIndex + 2] + DataCenter._MainWindow.Device_Mouse_GM41.MacroData[rowIndex][colIndex + 3] * 256) / 2;
                        HookHandle.MacroOneStep_Mouse = null;
                    }
                }

                if (bEnd)
                    return;
            }
        }

        private void Button_Macro_Editor_Click(object sender, RoutedEventArgs e)
        {
            // On UI platform 2 the editor gets a white background.
            if (DataCenter.PlatformInfo.UI_Platform == 2)
                Canvas_MacroSetting.Background = new SolidColorBrush(Color.FromRgb(255, 255, 255));

            // Both step lists are emptied before the device's macro is loaded, because ShowMacro
            // only appends.
            HookHandle.Mouse_MacroAllStepList.Clear();
            HookHandle.Mouse_myStringLists.Clear();

            Macro_Apply.Visibility = Visibility.Visible;
            Button_Apply.Visibility = Visibility.Collapsed;
            CheckBox_RenameMacro.Visibility = Visibility.Collapsed;
            Canvas_MacroSetting.Visibility = Visibility.Visible;
            MacroSettingBorder.Visibility = Visibility.Collapsed;

            // The rename panel is sent behind the editor and its previous z-index saved for
            // Button_Back_Click and the reset path.
            Zindex_temp = System.Windows.Controls.Panel.GetZIndex(StackPanel_Rename);
            System.Windows.Controls.Panel.SetZIndex(StackPanel_Rename, -1);

            CheckBox_MacroRecord.Visibility = Visibility.Visible;

            RadioButton_RecordDelayTime.IsChecked = true;

            // The list view is bound to the live step list, so steps added by ShowMacro or the
            // hooks show up directly.
            ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;

            //Get Macro data from mouse
            DataCenter._MainWindow.Device_Mouse_GM41.EnableRemoteControl();
            // The macro is read by the slot chosen in the macro combo, not by the selected button.
            DataCenter._MainWindow.Device_Mouse_GM41.GetMacro((byte)ComboBox_MacroSwitch.SelectedIndex);
            DataCenter._MainWindow.Device_Mouse_GM41.DisableRemoteControl();

            ShowMacro();
        }

        //Macro data  to mouse use for GM41  
        private void GM41_MacroData()
        {
            // Rebuilds MacroData from the step list: all 20 × 40 bytes are cleared, then step n
            // (1-based) goes to row (n − 1) / 10 at column ((n − 1) % 10) × 4, so step 13 lands at
            // row 1, column 8. The action byte is 0x3C when the instruction contains the localized
            // Press text and 0x5C otherwise.
            for (int i = 0; i < 20; i++)
                Array.Clear(DataCenter._MainWindow.Device_Mouse_GM41.MacroData[i], 0, 40);

            // The step count is stored as a byte in GM41MacroLength; Button_Export_Click writes it
            // as the second field.
            DataCenter._MainWindow.Device_Mouse_GM41.GM41MacroLength = (byte)(HookHandle.Mouse_MacroAllStepList.Count);
            foreach (HookHandle.MacroOneStep item in HookHandle.Mouse_MacroAllStepList)
            {
                DataCenter._MainWindow.Device_Mouse_GM41.MacroData[(item.index - 1) / 10][((item.index - 1) % 10) * 4] = item.MouseHIDCode;
                if (item.instruction.IndexOf(this.TryFindResource("T_String_Press") as string) > -1)
                    DataCenter._MainWindow.Device_Mouse_GM41.MacroData[(item.index - 1) / 10][1 + ((item.index - 1) % 10) * 4] = 0x3C;
                else
                    DataCenter._MainWindow.Device_Mouse_GM41.MacroData[(item.index - 1) / 10][1 + ((item.index - 1) % 10) * 4] = 0x5C;

                // The delay is clamped to 1..16000 ms and doubled, then stored in the previous
                // step's bytes 2–3. A 500 ms delay on step 13 becomes 1000 and goes to row 1,
                // bytes 6 and 7 as 232 and 3; the first step's own delay is not stored.
                int delayTIme = (((int)item.delayHighByte * 256) + (int)item.delayLowByte);
                if (delayTIme == 0) delayTIme += 1;
                if (delayTIme >= 16000) delayTIme = 16000;
                delayTIme = delayTIme * 2;

                if (item.index > 1)
                {
                    DataCenter._MainWindow.Device_Mouse_GM41.MacroData[(item.index - 2) / 10][2 + ((item.index - 2) % 10) * 4] = (byte)(delayTIme % 256);
                    DataCenter._MainWindow.Device_Mouse_GM41.MacroData[(item.index - 2) / 10][3 + ((item.index - 2) % 10) * 4] = (byte)(delayTIme / 256);
                }
            }
        }

        //Macer Import
        private void Button_Import_Click(object sender, RoutedEventArgs e)
        {
            // Loads a macro exported by Button_Export_Click. The file is decrypted with
            // CryptorEngine and split on commas: field 0 must equal the mouse type name, field 1
            // is the step count and the rest are MacroData bytes. Any exception during parsing,
            // such as a non-numeric field or an index past the end, shows the data error message
            // instead.
            OpenFileDialog openDlg = new OpenFileDialog();
            if (openDlg.ShowDialog() == true)
            {
                using (FileStream file = File.OpenRead(openDlg.FileName))
                {
                    byte[] data = new byte[file.Length];
                    file.Read(data, 0, data.Length);

                    try
                    {
                    string str = CryptorEngine.Decrypt(Encoding.UTF8.GetString(data, 0, data.Length), true);

                    string[] data2_Macro = str.Split(',');

                    // A file exported for another mouse type is rejected before anything is
                    // changed.
                    if (data2_Macro[0] != Convert.ToString(DataCenter._MainWindow.MouseType))
                    {
                        DataCenter._MainWindow._content.Text = this.TryFindResource("StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        // The current steps and the whole MacroData buffer are cleared before
                        // copying.
                        HookHandle.Mouse_MacroAllStepList.Clear();
                        HookHandle.Mouse_myStringLists.Clear();
                        for (int i = 0; i < 20; i++)
                            Array.Clear(DataCenter._MainWindow.Device_Mouse_GM41.MacroData[i], 0, 40);

                        //算出巨集有幾個
                        int Macrocount;
                        // Convert.ToByte throws for counts above 255, which the catch reports as a
                        // data error.
                        Macrocount = Convert.ToByte(data2_Macro[1]);

                        int data2Index;
                        data2Index = 0;
                        for (int rowIndex = 0; rowIndex < 20; rowIndex++)
                        {
                            for (int colIndex = 0; colIndex < 40; colIndex++)
                            {

                                // Copying stops once the byte index reaches 4 × (count + 1): a
                                // count of 3 copies 16 values, the three steps plus one all-zero
                                // group that ShowMacro treats as the end. break leaves only the
                                // column loop, but every later row breaks at once because the
                                // index no longer grows.
                                if ((data2Index / 4) > Macrocount)
                                {
                                    break;
                                }

                                DataCenter._MainWindow.Device_Mouse_GM41.MacroData[rowIndex][colIndex] = Convert.ToByte(data2_Macro[2 + data2Index]);
                                data2Index++;
                            }
                        }
                        // The bytes are turned into display steps; they reach the device only
                        // through the macro Apply.
                        ShowMacro();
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

        //Macro Export
        private void Button_Export_Click(object sender, RoutedEventArgs e)
        {
            // Exports the current steps. MacroData is rebuilt from the list, then the text
            // "type,count," is followed by all 800 bytes, each with a trailing comma, and the
            // whole text is encrypted. Two steps, a left press and a left release after 100 ms,
            // start "GM41,2,176,60,200,0,176,92,0,0,".
            string str;
            SaveFileDialog saveDlg = new SaveFileDialog();
            saveDlg.FileName = "Macro"; // Default file name 

            // The export text is built up on the device object's GM41MacroData field, starting
            // with the type name and a comma.
            DataCenter._MainWindow.Device_Mouse_GM41.GM41MacroData = Convert.ToString(DataCenter._MainWindow.MouseType) + ",";
            GM41_MacroData();

            DataCenter._MainWindow.Device_Mouse_GM41.GM41MacroData = DataCenter._MainWindow.Device_Mouse_GM41.GM41MacroData + (DataCenter._MainWindow.Device_Mouse_GM41.GM41MacroLength.ToString()) + ",";

            for (int rowIndex = 0; rowIndex < 20; rowIndex++)
            {
                for (int colIndex = 0; colIndex < 40; colIndex++)
                    DataCenter._MainWindow.Device_Mouse_GM41.GM41MacroData = DataCenter._MainWindow.Device_Mouse_GM41.GM41MacroData + (DataCenter._MainWindow.Device_Mouse_GM41.MacroData[rowIndex][colIndex]).ToString() + ",";
            }
            str = DataCenter._MainWindow.Device_Mouse_GM41.GM41MacroData;

            // Default file extension 
            saveDlg.DefaultExt = ".txt";

            // Available file extensions 
            saveDlg.Filter = "Text documents (.txt)|*.txt";

            if (saveDlg.ShowDialog() == true)
            {
                //判斷檔名是否相同
                if (File.Exists(saveDlg.FileName))
                {
                    // The attributes are reset to Normal before deleting, so a read-only file with
                    // the chosen name can be replaced.
                    File.SetAttributes(saveDlg.FileName, FileAttributes.Normal);
                    File.Delete(saveDlg.FileName);
                }

                // The true argument is passed to Encrypt here as it is to Decrypt on import.
                File.WriteAllText(saveDlg.FileName, CryptorEngine.Encrypt(str, true));
            }
        }

        //Macro UpLine
        private void Button_UpLine_Click(object sender, RoutedEventArgs e)
        {
            // Moves the selected step up one place. Text, delay and code are swapped with the step
            // above inside Mouse_myStringLists, while the index strings stay put, so numbering
            // remains 1..n. The step objects are then rebuilt from the strings. Selecting row 2
            // swaps strings 5–7 with 9–11.
            int index_Temp = this.ListView_MacroSetting.SelectedIndex;
            HookHandle.MacroOneStep item;

            if (index_Temp >= 1)
            {
                //hold the left one
                HookHandle.MacroOneStep MacroLeft = new HookHandle.MacroOneStep(0);
                // MacroLeft only holds the upper step's values during the swap.
                MacroLeft._delaytime = int.Parse(HookHandle.Mouse_myStringLists[((index_Temp - 1) * 4) + 2]);
                MacroLeft.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[((index_Temp - 1) * 4) + 3]);
                MacroLeft.instruction = HookHandle.Mouse_myStringLists[((index_Temp - 1) * 4) + 1];

                //exchage string
                HookHandle.Mouse_myStringLists[(index_Temp - 1) * 4 + 2] = HookHandle.Mouse_myStringLists[index_Temp * 4 + 2];
                HookHandle.Mouse_myStringLists[(index_Temp - 1) * 4 + 3] = HookHandle.Mouse_myStringLists[index_Temp * 4 + 3];
                HookHandle.Mouse_myStringLists[(index_Temp - 1) * 4 + 1] = HookHandle.Mouse_myStringLists[index_Temp * 4 + 1];

                HookHandle.Mouse_myStringLists[index_Temp * 4 + 2] = MacroLeft._delaytime.ToString();
                HookHandle.Mouse_myStringLists[index_Temp * 4 + 3] = MacroLeft.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[index_Temp * 4 + 1] = MacroLeft.instruction;

                // The display list is rebuilt from the strings, so the two forms agree again.
                HookHandle.Mouse_MacroAllStepList.Clear();

                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i = i + 4)
                {
                    item = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(item);
                    item._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    item.index = int.Parse(HookHandle.Mouse_myStringLists[i]);
                    item.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    item.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(item);
                }

                // The selection follows the moved step to its new row.
                this.ListView_MacroSetting.SelectedIndex = index_Temp - 1;

                this.ListView_MacroSetting.UpdateLayout();
                var temp = (this.ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(this.ListView_MacroSetting.SelectedIndex) as ListViewItem);
                // The rebuilt list is laid out, then the container is looked up and, when it
                // exists, is focused so the selection stays visible.
                if (temp != null) temp.Focus();
            }
            else if ((index_Temp == 0))
            {
                // The first row cannot move up; only its row container is focused.
                var temp = (this.ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(0) as ListViewItem);
                temp.Focus();
            }
        }

        //Macro DownLine
        private void Button_DownLine_Click(object sender, RoutedEventArgs e)
        {
            // Mirror of Button_UpLine_Click: the selected step swaps text, delay and code with the
            // step below. The guard excludes the last row, and an empty list gives Count / 4 − 1 =
            // −1, so nothing happens then.
            int index_Temp = this.ListView_MacroSetting.SelectedIndex;
            HookHandle.MacroOneStep item;

            if (index_Temp >= 0 && index_Temp < (HookHandle.Mouse_myStringLists.Count / 4 - 1))
            {
                //hold the one next to
                HookHandle.MacroOneStep MacroRight = new HookHandle.MacroOneStep(0);
                // MacroRight only holds the lower step's values during the swap.
                MacroRight._delaytime = int.Parse(HookHandle.Mouse_myStringLists[((index_Temp + 1) * 4) + 2]);
                MacroRight.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[((index_Temp + 1) * 4) + 3]);
                MacroRight.instruction = HookHandle.Mouse_myStringLists[((index_Temp + 1) * 4) + 1];

                //exchange string
                HookHandle.Mouse_myStringLists[(index_Temp + 1) * 4 + 2] = HookHandle.Mouse_myStringLists[index_Temp * 4 + 2];
                HookHandle.Mouse_myStringLists[(index_Temp + 1) * 4 + 3] = HookHandle.Mouse_myStringLists[index_Temp * 4 + 3];
                HookHandle.Mouse_myStringLists[(index_Temp + 1) * 4 + 1] = HookHandle.Mouse_myStringLists[index_Temp * 4 + 1];

                HookHandle.Mouse_myStringLists[index_Temp * 4 + 2] = MacroRight._delaytime.ToString();
                HookHandle.Mouse_myStringLists[index_Temp * 4 + 3] = MacroRight.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[index_Temp * 4 + 1] = MacroRight.instruction;

                HookHandle.Mouse_MacroAllStepList.Clear();

                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i = i + 4)
                {
                    item = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(item);

                    item._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    item.index = int.Parse(HookHandle.Mouse_myStringLists[i]);
                    item.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    item.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    this.ListView_MacroSetting.ScrollIntoView(item);
                }

                // The selection follows the moved step down one row.
                this.ListView_MacroSetting.SelectedIndex = index_Temp + 1;

                this.ListView_MacroSetting.UpdateLayout();
                var temp = (this.ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(this.ListView_MacroSetting.SelectedIndex) as ListViewItem);
                if (temp != null) temp.Focus();
            }
            else if (ListView_MacroSetting.SelectedIndex >= 0 && ListView_MacroSetting.SelectedIndex == (HookHandle.Mouse_MacroAllStepList.Count - 1))
            {
                // The last row cannot move down; only its row container is focused.
                var temp = (this.ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1) as ListViewItem);
                temp.Focus();
            }
        }

        //Macro DeleteLine
        private void Button_DeleteLine_Click(object sender, RoutedEventArgs e)
        {
            // Deletes the selected step by compacting the string list. From the deleted group on,
            // each group's text, delay and code are copied from the next group, the index strings
            // are left alone so numbering stays 1..n−1, and the final four strings are removed.
            // Deleting row 0 of three copies group 4 into 0 and group 8 into 4, then removes
            // strings 8–11.
            int index_Temp = this.ListView_MacroSetting.SelectedIndex;

            if ((index_Temp >= 0))
            {
                HookHandle.Mouse_MacroAllStepList.Clear();

                int stringCount; int rightIndex;
                stringCount = HookHandle.Mouse_myStringLists.Count;
                rightIndex = 0;
                int moveIndex = 0;

                for (int leftIndex = 0; leftIndex < (HookHandle.Mouse_myStringLists.Count) - 4; leftIndex = leftIndex + 4)
                {
                    // When the write position reaches the deleted step, the read position skips
                    // one group ahead and stays one group ahead from then on.
                    if (leftIndex == index_Temp * 4)
                        rightIndex = rightIndex + 4;

                    HookHandle.Mouse_myStringLists[leftIndex + 1] = HookHandle.Mouse_myStringLists[rightIndex + 1];
                    HookHandle.Mouse_myStringLists[leftIndex + 2] = HookHandle.Mouse_myStringLists[rightIndex + 2];
                    HookHandle.Mouse_myStringLists[leftIndex + 3] = HookHandle.Mouse_myStringLists[rightIndex + 3];

                    rightIndex = rightIndex + 4;

                    moveIndex++;
                }

                // The last four strings are removed from the highest index down, so each index is
                // still valid when it is removed.
                HookHandle.Mouse_myStringLists.RemoveAt(stringCount - 1);
                HookHandle.Mouse_myStringLists.RemoveAt(stringCount - 2);
                HookHandle.Mouse_myStringLists.RemoveAt(stringCount - 3);
                HookHandle.Mouse_myStringLists.RemoveAt(stringCount - 4);

                HookHandle.MacroOneStep item;

                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i = i + 4)
                {
                    item = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(item);
                    item._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    item.index = int.Parse(HookHandle.Mouse_myStringLists[i]);
                    item.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    item.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    this.ListView_MacroSetting.ScrollIntoView(item);
                }
                // The same row position is selected again, now showing the step that followed the
                // deleted one.
                this.ListView_MacroSetting.SelectedIndex = index_Temp;

                if (this.ListView_MacroSetting.SelectedIndex >= 0)
                {
                    this.ListView_MacroSetting.UpdateLayout();
                    var temp = (this.ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(this.ListView_MacroSetting.SelectedIndex) as ListViewItem);
                    if (temp != null) temp.Focus();
                }
                else if (ListView_MacroSetting.SelectedIndex == -1)
                {
                    // When the deleted step was the last one, selection reads -1 and moves to the
                    // new last row, if any remains.
                    this.ListView_MacroSetting.SelectedIndex = HookHandle.Mouse_MacroAllStepList.Count - 1;
                    if (this.ListView_MacroSetting.SelectedIndex >= 0)
                    {
                        this.ListView_MacroSetting.UpdateLayout();
                        var temp = (this.ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1) as ListViewItem);
                        if (temp != null) temp.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Low-level mouse hook during recording. It prepares a press or release step for the left,
        /// right, middle and side buttons, and always returns 0.
        /// </summary>
        private int MouseHookProc(int nCode, int wParam, IntPtr lParam)
        {
            // Turns a button message into a pending step: localized Press or Release text, the
            // down flag, Mouse_showString, and codes 0xB0, 0xB1 and 0xB2 for left, right and
            // middle. Left button messages are ignored while the pointer is over the record box,
            // so the click that stops recording is not itself recorded.
            switch (wParam)
            {
                case HookHandle.WM_LBUTTONDOWN:
                    if (CheckBox_MacroRecord.IsMouseOver == false)
                    {
                        HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Press") as string) + " ";
                        HookHandle.Mouse_keyString += this.TryFindResource("T_String_ButtonL") as string;
                        HookHandle.Mouse_isdown = true;
                        HookHandle.Mouse_showString = true;
                        HookHandle.GM41HIDCode = 0xB0;
                    }
                    break;
                case HookHandle.WM_RBUTTONDOWN:
                    HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Press") as string) + " ";
                    HookHandle.Mouse_keyString += this.TryFindResource("T_String_ButtonR") as string;
                    HookHandle.Mouse_isdown = true;
                    HookHandle.Mouse_showString = true;

                    HookHandle.GM41HIDCode = 0xB1;
                    break;
                case HookHandle.WM_MBUTTONDOWN:
                    HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Press") as string) + " ";
                    HookHandle.Mouse_keyString += this.TryFindResource("T_String_ButtonM") as string;
                    HookHandle.Mouse_isdown = true;
                    HookHandle.Mouse_showString = true;

                    HookHandle.GM41HIDCode = 0xB2;
                    break;
                case HookHandle.WM_LBUTTONUP:
                    if (CheckBox_MacroRecord.IsMouseOver == false)
                    {
                        HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Release") as string) + " ";
                        HookHandle.Mouse_keyString += this.TryFindResource("T_String_ButtonL") as string;
                        HookHandle.Mouse_isdown = false;
                        HookHandle.Mouse_showString = true;
                        HookHandle.GM41HIDCode = 0xB0;
                    }
                    break;
                case HookHandle.WM_RBUTTONUP:
                    HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Release") as string) + " ";
                    HookHandle.Mouse_keyString += this.TryFindResource("T_String_ButtonR") as string;
                    HookHandle.Mouse_isdown = false;
                    HookHandle.Mouse_showString = true;

                    HookHandle.GM41HIDCode = 0xB1;
                    break;
                case HookHandle.WM_MBUTTONUP:
                    HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Release") as string) + " ";
                    HookHandle.Mouse_keyString += this.TryFindResource("T_String_ButtonM") as string;
                    HookHandle.Mouse_isdown = false;
                    HookHandle.Mouse_showString = true;

                    HookHandle.GM41HIDCode = 0xB2;
                    break;
                // Extra buttons are decoded from the hook data, so they are recorded wherever the
                // pointer is.
                case HookHandle.WM_XBUTTONDOWN:
                    SetXButtonStep(lParam, true);
                    break;
                case HookHandle.WM_XBUTTONUP:
                    SetXButtonStep(lParam, false);
                    break;
            }

            // Same bookkeeping as the keyboard hook: the last pressed or released key is
            // remembered, and all key memory is cleared while no keyboard key is held
            // (Mouse_PressCount 0).
            if (HookHandle.Mouse_showString)
            {
                HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_GM41.MaxMacroNumber;
                if (HookHandle.Mouse_isdown)
                    HookHandle.Mouse_tempKeyPress = HookHandle.Mouse_KeyPress;
                else
                    HookHandle.Mouse_tempKeyRelease = HookHandle.Mouse_KeyRelease;

                if (HookHandle.Mouse_PressCount == 0) // restart count, clear temp value
                {
                    HookHandle.Mouse_tempKeyPress = 0;
                    HookHandle.Mouse_tempKeyRelease = 0;
                    HookHandle.Mouse_KeyPress = 0;
                    HookHandle.Mouse_KeyRelease = 0;
                }
            }

            // ShowMacroList adds the step only when Mouse_showString was set above; other messages
            // such as moves pass through without adding anything.
            ShowMacroList(HookHandle.MaxMacroNumber);
            return (0);
        }

        private void SetXButtonStep(IntPtr lParam, bool isDown)
        {
            // The two extra buttons are given codes 0xB3 and 0xB4, the codes that ShowMacro names
            // as X1 and X2.
            HookHandle.RecordXButtonStep(this, lParam, isDown, ref HookHandle.GM41HIDCode, 0xB3, 0xB4);
        }

        /// <summary>
        /// Low-level keyboard hook during recording. It reads the hook structure at lParam,
        /// prepares a Press or Release step for the virtual key, converts the key to the device's
        /// HID code through Scan2Hid, and passes the step to ShowMacroList. It returns 0 in every
        /// case.
        /// </summary>
        private int KeyboardHookProc(int nCode, int wParam, IntPtr lParam)
        {
            HookHandle.KeyboardHookStruct kbh = (HookHandle.KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(HookHandle.KeyboardHookStruct));

            if (wParam == HookHandle.WM_KEYDOWN || wParam == HookHandle.WM_SYSKEYDOWN)
            {
                HookHandle.Mouse_KeyPress = (int)kbh.vkCode;
                // A fixed set of virtual-key codes is never recorded.
                if (HookHandle.Mouse_KeyPress != 0x5D && HookHandle.Mouse_KeyPress != 0xC1
                    && HookHandle.Mouse_KeyPress != 0xEB && HookHandle.Mouse_KeyPress != 0xEC
                    && HookHandle.Mouse_KeyPress != 0xED && HookHandle.Mouse_KeyPress != 0xEE
                    && HookHandle.Mouse_KeyPress != 0xFF)
                {
                    HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Press") as string) + " ";
                    HookHandle.Mouse_isdown = true;
                    // Auto-repeat sends the same key down again and again; a press matching the
                    // last recorded press is not shown, so holding A records one press until
                    // another key is pressed or all keys are released.
                    if (HookHandle.Mouse_tempKeyPress != HookHandle.Mouse_KeyPress)
                    {
                        HookHandle.Mouse_showString = true;
                        // Counts keys held down; each recorded release lowers it, and at 0 the
                        // repeat memory is reset.
                        HookHandle.Mouse_PressCount++;
                    }
                    else
                        HookHandle.Mouse_showString = false;

                    HookHandle.Mouse_Buttondown = true;
                }
            }
            else if (wParam == HookHandle.WM_KEYUP || wParam == HookHandle.WM_SYSKEYUP)
            {
                HookHandle.Mouse_KeyRelease = (int)kbh.vkCode;
                if (HookHandle.Mouse_KeyPress != 0x5D && HookHandle.Mouse_KeyPress != 0xC1
                    && HookHandle.Mouse_KeyPress != 0xEB && HookHandle.Mouse_KeyPress != 0xEC
                    && HookHandle.Mouse_KeyPress != 0xED && HookHandle.Mouse_KeyPress != 0xEE
                    && HookHandle.Mouse_KeyPress != 0xFF)
                {
                    HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Release") as string) + " ";
                    HookHandle.Mouse_isdown = false;
                    // A release matching the last recorded release is not recorded again.
                    if (HookHandle.Mouse_tempKeyRelease != HookHandle.Mouse_KeyRelease)
                        HookHandle.Mouse_showString = true;
                    else
                        HookHandle.Mouse_showString = false;

                    HookHandle.Mouse_Buttondown = false;

                    HookHandle.Mouse_PressCount--;
                }
            }

            if (HookHandle.Mouse_showString)
            {
                HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.Transfrom_string(kbh.vkCode);
                HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_GM41.MaxMacroNumber;

                // The HID code sent to the mouse comes from Scan2Hid.Transfrom and is truncated to
                // a byte.
                HookHandle.GM41HIDCode = (byte)(DataCenter._MainWindow.Scan2Hid.Transfrom(kbh.vkCode));

                if (HookHandle.Mouse_isdown)
                    HookHandle.Mouse_tempKeyPress = HookHandle.Mouse_KeyPress;
                else
                    HookHandle.Mouse_tempKeyRelease = HookHandle.Mouse_KeyRelease;

                if (HookHandle.Mouse_PressCount == 0) // restart count, clear temp value
                {
                    HookHandle.Mouse_tempKeyPress = 0;
                    HookHandle.Mouse_tempKeyRelease = 0;
                    HookHandle.Mouse_KeyPress = 0;
                    HookHandle.Mouse_KeyRelease = 0;
                }
            }

            ShowMacroList(HookHandle.MaxMacroNumber);

            return (0);
        }

        /// <summary>
        /// Adds the pending step when a hook marked one. In recorded-delay mode, the delay is the
        /// time since the previous step. In assigned-delay mode, presses get the typed delay and
        /// releases 0. The first step always gets 0. The delay is rounded down to a multiple of 10
        /// and capped at 16000 ms, and the step is added to both lists. Once the count reaches
        /// MaxMacroCount (when above 0), recording stops and a limit message is shown.
        /// </summary>
        private void ShowMacroList(int MaxMacroCount)
        {
            if (HookHandle.Mouse_showString)
            {
                HookHandle.Mouse_showString = false;
                double delay = 0;

                DataCenter._MainWindow.endTime = DateTime.Now;

                if (RadioButton_RecordDelayTime.IsChecked == true)
                {
                    if (HookHandle.Mouse_bFirstKeyRecord)
                    {
                        delay = 0;
                        HookHandle.Mouse_bFirstKeyRecord = false;
                    }
                    else
                        delay = System.Math.Floor((DataCenter._MainWindow.endTime - DataCenter._MainWindow.beginTime).TotalMilliseconds);
                }
                else if (RadioButton_AssignDelayTime.IsChecked == true)
                {
                    // An empty delay box is set to "0" and this step keeps a 0 delay;
                    // Mouse_bFirstKeyRecord stays set, so the next step is also treated as the
                    // first.
                    if (TextBox_AssignDelayTime.Text == "")
                        TextBox_AssignDelayTime.Text = "0";
                    else
                    {
                        if (HookHandle.Mouse_bFirstKeyRecord)
                        {
                            delay = 0;
                            HookHandle.Mouse_bFirstKeyRecord = false;
                        }
                        else
                        {
                            if (HookHandle.Mouse_isdown)
                                delay = Convert.ToDouble(TextBox_AssignDelayTime.Text);
                            else
                                delay = 0;
                        }
                    }
                }

                // Every recorded step restarts the timer, so recorded delays are gaps between
                // consecutive steps.
                DataCenter._MainWindow.beginTime = DateTime.Now;

                HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);
                HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);
                // The index is the step's 1-based position in the list view, which is bound to the
                // same list.
                HookHandle.MacroOneStep_Mouse.index = ListView_MacroSetting.Items.IndexOf(HookHandle.MacroOneStep_Mouse) + 1;
                HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                // A floored 1234 ms gives 1234 − 4 = 1230; a typed "1234" in assigned mode is cut
                // to 1230 the same way.
                HookHandle.MacroOneStep_Mouse._delaytime = Convert.ToInt32(delay) - (Convert.ToInt32(delay % 10));//make sure the value is 10's multiply
                if (HookHandle.MacroOneStep_Mouse._delaytime >= 16000)
                    HookHandle.MacroOneStep_Mouse._delaytime = 16000;
                HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.GM41HIDCode;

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
                        // Setting the stop flag before unchecking makes the Unchecked handler
                        // remove the hooks even when the last input was a key.
                        HookHandle.Mouse_MacroStop = true;
                        CheckBox_MacroRecord.IsChecked = false;

                        DataCenter._MainWindow._content.Text = (this.TryFindResource("T_String_MaxMacro") as string) + " " + MaxMacroCount.ToString();
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        private void CheckBox_MacroRecord_Checked(object sender, RoutedEventArgs e)
        {
            // Recording starts only when the box was toggled by the mouse. It covers the page with
            // _Border, disables apply, default and rename, resets the step counter and lists, and
            // installs low-level keyboard and mouse hooks for this process's main module. The hook
            // delegates are kept in HookHandle fields, which keeps them alive while the system
            // calls them.
            if (!(InputManager.Current.MostRecentInputDevice is System.Windows.Input.KeyboardDevice))
            {
                _Border.Visibility = Visibility.Visible;
                Macro_Apply.IsEnabled = false;
                Button_Default.IsEnabled = false;
                Button_Rename.IsEnabled = false;

                HookHandle.Mouse_MacroStop = false;
                HookHandle.Mouse_MacroCount = 0;

                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;

                // Focus leaves the delay box so typed keys are not also entered into it while
                // recording.
                this.TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));

                HookHandle.Mouse_bFirstKeyRecord = true;
                HookHandle.Mouse_MacroAllStepList.Clear();
                HookHandle.Mouse_myStringLists.Clear();

                using (Process curProcess = Process.GetCurrentProcess())
                using (ProcessModule curModule = curProcess.MainModule)
                {
                    //Keydown update
                    HookHandle.m_KbdHookProc = new HookHandle.HookProc(KeyboardHookProc);
                    HookHandle.m_MsHookProc = new HookHandle.HookProc(MouseHookProc);

                    HookHandle.m_KbdHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_KEYBOARD_LL, HookHandle.m_KbdHookProc, HookHandle.GetModuleHandle(curModule.ModuleName), 0);
                    HookHandle.m_MsHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_MOUSE_LL, HookHandle.m_MsHookProc, HookHandle.GetModuleHandle(curModule.ModuleName), 0);
                }

                RadioButton_RecordDelayTime.IsEnabled = false;
                RadioButton_AssignDelayTime.IsEnabled = false;
                TextBox_AssignDelayTime.IsEnabled = false;
            }
        }

        private void CheckBox_MacroRecord_Unchecked(object sender, RoutedEventArgs e)
        {
            // A keyboard toggle cannot stop recording, since keys are being recorded: the box is
            // checked again unless Mouse_MacroStop was set by the count limit or by Unloaded. Any
            // other uncheck removes both hooks, clears their handles and re-enables the controls
            // that recording disabled.
            if ((InputManager.Current.MostRecentInputDevice is System.Windows.Input.KeyboardDevice) && !HookHandle.Mouse_MacroStop)
            {
                CheckBox_MacroRecord.IsChecked = true;
            }
            else
            {
                _Border.Visibility = Visibility.Collapsed;
                Macro_Apply.IsEnabled = true;
                Button_Default.IsEnabled = true;
                Button_Rename.IsEnabled = true;

                HookHandle.Mouse_MacroCount = 0;

                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;

                this.TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));

                HookHandle.UnhookWindowsHookEx(HookHandle.m_KbdHookHandle);
                HookHandle.m_KbdHookHandle = 0;

                HookHandle.UnhookWindowsHookEx(HookHandle.m_MsHookHandle);
                HookHandle.m_MsHookHandle = 0;

                RadioButton_RecordDelayTime.IsEnabled = true;
                RadioButton_AssignDelayTime.IsEnabled = true;
                TextBox_AssignDelayTime.IsEnabled = true;
                Button_Macro_Import.IsEnabled = true;
                Button_Macro_Export.IsEnabled = true;
            }
        }

        private void TextBox_AssignDelayTime_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking the delay box switches to assigned-delay mode.
            RadioButton_AssignDelayTime.IsChecked = true;
        }

        private void RadioButton_AssignDelayTime_Checked(object sender, RoutedEventArgs e)
        {
            // The "ms" label takes the selected style while assigned-delay mode is on and the
            // normal style when it is off.
            Text_ms.Style = (Style)this.TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_selected");
        }

        private void RadioButton_AssignDelayTime_UnChecked(object sender, RoutedEventArgs e)
        {
            Text_ms.Style = (Style)this.TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_nor");
        }

        private void TextBox_AssignDelayTime_TextChanged(object sender, TextChangedEventArgs e)
        {
            // An emptied box becomes "0". Setting Text raises this handler again with a valid
            // value, so the recursion stops after one step; an all-digit value too large for int,
            // such as "99999999999", becomes "16000".
            if (TextBox_AssignDelayTime.Text == "")
                TextBox_AssignDelayTime.Text = "0";
            else
            {
                // The assigned delay is capped at 16000 ms, the same limit used for recorded
                // delays. Text that is not a number is reset to "0".
                if (!int.TryParse(TextBox_AssignDelayTime.Text, out int delayValue)) TextBox_AssignDelayTime.Text = Array.TrueForAll(TextBox_AssignDelayTime.Text.ToCharArray(), char.IsDigit) ? "16000" : "0";
                else if (delayValue > 16000)
                    TextBox_AssignDelayTime.Text = "16000";
            }
        }

        //Macro Setting Back
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            // Closes the macro editor and keeps its steps: the rename panel's z-index is restored,
            // the Apply buttons swap back, the step list is turned into MacroData, and MacroData
            // is copied into the buffer for the pending button, MacroData_temp1 for 176 through
            // MacroData_temp5 for 180.
            Canvas_MacroSetting.Visibility = Visibility.Collapsed;
            MacroSettingBorder.Visibility = Visibility.Collapsed;

            System.Windows.Controls.Panel.SetZIndex(StackPanel_Rename, Zindex_temp);

            CheckBox_MacroRecord.Visibility = Visibility.Collapsed;

            Macro_Apply.Visibility = Visibility.Collapsed;
            Button_Apply.Visibility = Visibility.Visible;
            CheckBox_RenameMacro.Visibility = Visibility.Visible;

            GM41_MacroData();

            // Temp_ButtonNumber values 176..180 select the five per-button buffers; any other
            // value copies nothing.
            if (DataCenter._MainWindow.Device_Mouse_GM41.Temp_ButtonNumber == 176)
            {
                for (int rowIndex = 0; rowIndex < 20; rowIndex++)
                {
                    for (int colIndex = 0; colIndex < 40; colIndex++)
                        DataCenter._MainWindow.Device_Mouse_GM41.MacroData_temp1[rowIndex][colIndex] = DataCenter._MainWindow.Device_Mouse_GM41.MacroData[rowIndex][colIndex];
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM41.Temp_ButtonNumber == 177)
            {
                for (int rowIndex = 0; rowIndex < 20; rowIndex++)
                {
                    for (int colIndex = 0; colIndex < 40; colIndex++)
                        DataCenter._MainWindow.Device_Mouse_GM41.MacroData_temp2[rowIndex][colIndex] = DataCenter._MainWindow.Device_Mouse_GM41.MacroData[rowIndex][colIndex];
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM41.Temp_ButtonNumber == 178)
            {
                for (int rowIndex = 0; rowIndex < 20; rowIndex++)
                {
                    for (int colIndex = 0; colIndex < 40; colIndex++)
                        DataCenter._MainWindow.Device_Mouse_GM41.MacroData_temp3[rowIndex][colIndex] = DataCenter._MainWindow.Device_Mouse_GM41.MacroData[rowIndex][colIndex];
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM41.Temp_ButtonNumber == 179)
            {
                for (int rowIndex = 0; rowIndex < 20; rowIndex++)
                {
                    for (int colIndex = 0; colIndex < 40; colIndex++)
                        DataCenter._MainWindow.Device_Mouse_GM41.MacroData_temp4[rowIndex][colIndex] = DataCenter._MainWindow.Device_Mouse_GM41.MacroData[rowIndex][colIndex];
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM41.Temp_ButtonNumber == 180)
            {
                for (int rowIndex = 0; rowIndex < 20; rowIndex++)
                {
                    for (int colIndex = 0; colIndex < 40; colIndex++)
                        DataCenter._MainWindow.Device_Mouse_GM41.MacroData_temp5[rowIndex][colIndex] = DataCenter._MainWindow.Device_Mouse_GM41.MacroData[rowIndex][colIndex];
                }
            }
        }

        //Apply Macro
        private void Button_MacroApply_Click(object sender, RoutedEventArgs e)
        {
            // Button_Back_Click closes the editor and rebuilds MacroData before the worker starts.
            Canvas_PopContent.IsEnabled = false;
            Button_Back_Click(null, null);

            if (Thread_Macro == null)
            {
                Thread_Macro = new Thread(ApplyMacro);
                Thread_Macro.Start();
            }
        }

        /// <summary>
        /// Writes the edited macro to the selected button. On the UI thread, if CheckButtonL
        /// passes, any macro bound to the button is disabled, MacroData is rebuilt, the macro index
        /// and data are sent, the profile is saved, and the button's code is recorded as its bound
        /// macro before the button data is read back and the labels refreshed. Either way the
        /// editor is closed, and after 100 ms the panel is enabled again.
        /// </summary>
        private void ApplyMacro()
        {
            this.Dispatcher.Invoke(() =>
            {
                if (CheckButtonL())
                {
                    // ButtonNumber % 176 gives the 0..4 slot used by the per-button arrays.
                    byte ButtonNumber = (byte)(DataCenter._MainWindow.Device_Mouse_GM41.ButtonNumber % 176);

                    //GM41 Remote control
                    DataCenter._MainWindow.Device_Mouse_GM41.EnableRemoteControl();

                    if (DataCenter._MainWindow.Device_Mouse_GM41.ButtonData_CurrentMacro[ButtonNumber] != 0xFF)
                    {
                        // The device is addressed with ButtonRealCode, as in ApplyButton.
                        DataCenter._MainWindow.Device_Mouse_GM41.DisableMacro(DataCenter._MainWindow.Device_Mouse_GM41.ButtonRealCode[ButtonNumber]);
                        DataCenter._MainWindow.Device_Mouse_GM41.ButtonData_CurrentMacro[ButtonNumber] = 0xFF;
                    }

                    // MacroData is rebuilt again from the step list right before it is sent.
                    GM41_MacroData();

                    //GM41 set macro
                    DataCenter._MainWindow.Device_Mouse_GM41.SetMacroIndex(DataCenter._MainWindow.Device_Mouse_GM41.ButtonNumber);
                    DataCenter._MainWindow.Device_Mouse_GM41.SetMacroData();

                    //GM41 save profile change
                    DataCenter._MainWindow.Device_Mouse_GM41.Save();

                    // The code recorded as bound comes from ButtonData, which CheckButtonL has
                    // just filled from the pending codes.
                    DataCenter._MainWindow.Device_Mouse_GM41.ButtonData_CurrentMacro[ButtonNumber] = DataCenter._MainWindow.Device_Mouse_GM41.ButtonData[ButtonNumber];

                    //GM41 Get button data for update button data
                    DataCenter._MainWindow.Device_Mouse_GM41.GetButtonData();

                    //GM41 Remote control
                    DataCenter._MainWindow.Device_Mouse_GM41.DisableRemoteControl();

                    //change button string
                    UIButtonStringChange();

                    CheckBox_RenameMacro.Visibility = Visibility.Visible;
                    Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                    MacroSettingBorder.Visibility = Visibility.Collapsed;

                    System.Windows.Controls.Panel.SetZIndex(StackPanel_Rename, Zindex_temp);

                    CheckBox_MacroRecord.Visibility = Visibility.Collapsed;

                    Macro_Apply.Visibility = Visibility.Collapsed;
                    Button_Apply.Visibility = Visibility.Visible;
                }
                else
                {
                    Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                    MacroSettingBorder.Visibility = Visibility.Collapsed;

                    System.Windows.Controls.Panel.SetZIndex(StackPanel_Rename, Zindex_temp);

                    CheckBox_MacroRecord.Visibility = Visibility.Collapsed;

                    Macro_Apply.Visibility = Visibility.Collapsed;
                    Button_Apply.Visibility = Visibility.Visible;
                }
            });

            Thread.Sleep(100);
            this.Dispatcher.InvokeAsync(() =>
            {
                Canvas_PopContent.IsEnabled = true;
                Thread_Macro.Abort();
                Thread_Macro = null;
            });
        }
        #endregion

        #region Mouse apply reset function
        //Reset Click
        private void Button_Reset_Click(object sender, RoutedEventArgs e)
        {
            // An open editor is closed first so its steps are stored, then polling pauses while
            // the mouse is reset.
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
                Button_Back_Click(sender, e);

            ReadFeedbackData = false;
            Canvas_PopContent.IsEnabled = false;

            if (Thread_Reset == null)
            {
                Thread_Reset = new Thread(ResetClick);
                // The reset worker runs at AboveNormal priority.
                Thread_Reset.Priority = System.Threading.ThreadPriority.AboveNormal;
                Thread_Reset.Start();
            }
        }

        /// <summary>
        /// Resets the mouse on this worker thread, then on the UI thread resets the page: the
        /// rename panel is restored and the button deselected, the per-mouse folder with both name
        /// files is deleted, default profile and macro names are rebuilt, and the folder is created
        /// again. After 100 ms the Buttons tab is selected and the panel and polling are turned
        /// back on.
        /// </summary>
        private void ResetClick()
        {
            DataCenter._MainWindow.Device_Mouse_GM41.Reset();

            this.Dispatcher.Invoke(() =>
            {
                //Gui reset
                if (MacroSettingBorder.Visibility == Visibility.Visible)
                {
                    MacroSettingBorder.Visibility = Visibility.Collapsed;
                    System.Windows.Controls.Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
                }
                radioButton_Checked.IsChecked = false;

                //Profile default
                ComboBox_Profile.ItemsSource = null;
                ListData.Clear();
                // Deleting the folder removes both name files, so the custom profile and macro
                // names are gone.
                if (Directory.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString()))
                    Directory.Delete(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString(), true);
                for (int i = 1; i < 4; i++)
                    ListData.Add(new ComboData() { Value = (this.TryFindResource("T_String_Profile_") as string) + i.ToString() });
                ComboBox_Profile.ItemsSource = ListData;
                ComboBox_Profile.SelectedIndex = -1;
                // Selecting -1 and then 0 makes the selection change fire even when profile 0 was
                // already selected; -1 is ignored by the range check and 0 reloads everything from
                // the mouse.
                ComboBox_Profile.SelectedIndex = 0;

                // bReset keeps the macro combo rebuild from assigning slot 0 to the selected
                // button.
                bReset = true;
                //Macro Switch default
                ComboBox_MacroSwitch.ItemsSource = null;
                List_MacroName.Clear();
                for (int i = 1; i <= 20; i++)
                    List_MacroName.Add(new ComboData() { Value = (this.TryFindResource("T_String_Macro_") as string) + i });
                ComboBox_MacroSwitch.ItemsSource = List_MacroName;
                ComboBox_MacroSwitch.DisplayMemberPath = "Value";
                ComboBox_MacroSwitch.SelectedIndex = 0;
                bReset = false;

                DirectoryDetect();
            });

            Thread.Sleep(100);
            this.Dispatcher.InvokeAsync(() =>
            {
                RadioButton_Buttons.IsChecked = true;
                Canvas_PopContent.IsEnabled = true;
                ReadFeedbackData = true;
                Thread_Reset.Abort();
                Thread_Reset = null;
            });
        }
        #endregion

        #region Profile function
        /// <summary>
        /// True while a profile rename is in progress; TextBox_Rename_LostFocus hides the box only
        /// when this is false.
        /// </summary>
        bool IsEdit = false;
        private void CheckBox_Rename_Checked(object sender, RoutedEventArgs e)
        {
            // Enters profile rename: the button switches to its save style, a disabling overlay
            // covers the rest of the page, macro rename and recording are disabled, and the text
            // box is shown and focused.
            IsEdit = true;
            Button_Rename.Style = (Style)this.TryFindResource("Gaming_Style_Button_Profile_Edit_save");

            TextBox_Rename.Margin = new Thickness(-630, 0, 0, 0);
            Border_Disable.Visibility = Visibility.Visible;
            Border_Disable_RenameMacro.Visibility = Visibility.Visible;
            BottomLine.Visibility = Visibility.Visible;
            CheckBox_RenameMacro.IsEnabled = false;
            CheckBox_MacroRecord.IsEnabled = false;
            TextBox_Rename.Visibility = Visibility.Visible;
            TextBox_Rename.Focus();
        }

        /// <summary>
        /// Ends profile rename and saves. An empty name becomes the default "Profile_" text plus
        /// the 1-based index, the name is stored in ListData, and all three names are rewritten to
        /// the _Profile file; FileMode.Create replaces the old content. ItemsSource is detached and
        /// reattached around the edit so the combo box shows the new name, and the previous
        /// selection is restored.
        /// </summary>
        private void CheckBox_Rename_Unchecked(object sender, RoutedEventArgs e)
        {
            IsEdit = false;
            Button_Rename.Style = (Style)this.TryFindResource("Gaming_Style_Button_Profile_Edit");

            Border_Disable.Visibility = Visibility.Collapsed;
            Border_Disable_RenameMacro.Visibility = Visibility.Collapsed;
            BottomLine.Visibility = Visibility.Collapsed;
            CheckBox_RenameMacro.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;
            TextBox_Rename.Visibility = Visibility.Collapsed;
            // Profile index 1 with an empty box saves the default text followed by "2".
            if (TextBox_Rename.Text == "")
                TextBox_Rename.Text = (this.TryFindResource("T_String_Profile_") as string) + (ComboBox_Profile.SelectedIndex + 1).ToString();
            int index;
            index = ComboBox_Profile.SelectedIndex;
            ComboBox_Profile.ItemsSource = null;
            ListData[index].Value = TextBox_Rename.Text;
            // The folder may have been deleted by a reset, so it is created again before writing.
            DirectoryDetect();
            using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile", FileMode.Create))
            {
                using (StreamWriter w = new StreamWriter(fs))
                {
                    for (int i = 0; i < ListData.Count; i++)
                    {
                        w.WriteLine(ListData[i].Value);
                    }
                }
                fs.Close();
            }
            ComboBox_Profile.ItemsSource = ListData;
            ComboBox_Profile.SelectedIndex = index;
            TextBox_Rename.Text = "";

            Border_Caret.Visibility = Visibility.Collapsed;
        }

        private void TextBox_Rename_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
            // The box is filled with the current profile name and all of it is selected, so typing
            // replaces it.
            TextBox_Rename.Text = ListData[ComboBox_Profile.SelectedIndex].Value;
            TextBox_Rename.Select(0, TextBox_Rename.Text.Length);
        }

        private void TextBox_Rename_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            // Losing focus hides the box only outside rename mode; during rename it stays visible
            // until the toggle is unchecked.
            if (TextBox_Rename.Visibility == Visibility.Visible && IsEdit == false)
            {
                Border_Caret.Visibility = Visibility.Collapsed;
                TextBox_Rename.Visibility = Visibility.Collapsed;
            }
        }

        private void TextBox_Rename_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Spaces and IME-composed input are blocked; Return or Tab ends the rename by
            // unchecking Button_Rename.
            if (e.Key == Key.Space || e.Key == Key.ImeProcessed)
                e.Handled = true;
            if (e.Key == Key.Return || e.Key == Key.Tab)
                Button_Rename.IsChecked = false;
        }

        /// <summary>
        /// Enters macro rename: the macro editor button is hidden, a disabling overlay is shown,
        /// profile rename and recording are disabled, and the text box is shown and focused.
        /// </summary>
        private void CheckBox_RenameMacro_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox_RenameMacro.Style = (Style)this.TryFindResource("Gaming_Style_Button_Profile_Edit_save");

            GM41_Button_Macro_Editor.Visibility = Visibility.Collapsed;
            Border_Disable_Rename.Visibility = Visibility.Visible;
            BottomLine.Visibility = Visibility.Visible;
            Button_Rename.IsEnabled = false;
            CheckBox_MacroRecord.IsEnabled = false;
            TextBox_RenameMacro.Visibility = Visibility.Visible;
            TextBox_RenameMacro.Focus();
        }

        /// <summary>
        /// Ends macro rename and saves, in the same way as the profile rename: an empty name
        /// becomes the default slot name, the name is stored at the selected slot, all twenty names
        /// are rewritten to the _Macro file, and the combo is rebound. Buttons are relabelled last,
        /// because a button assigned to a macro shows the macro's name.
        /// </summary>
        private void CheckBox_RenameMacro_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox_RenameMacro.Style = (Style)this.TryFindResource("Gaming_Style_Button_Profile_Edit");
            GM41_Button_Macro_Editor.Visibility = Visibility.Visible;
            Border_Disable_Rename.Visibility = Visibility.Collapsed;
            Border_Caret.Visibility = Visibility.Collapsed;
            BottomLine.Visibility = Visibility.Collapsed;
            Button_Rename.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;
            Border_Caret.Visibility = Visibility.Collapsed;
            TextBox_RenameMacro.Visibility = Visibility.Collapsed;
            int index;
            index = ComboBox_MacroSwitch.SelectedIndex;
            // Slot 4 with an empty box saves the default text followed by "5".
            if (TextBox_RenameMacro.Text == "")
                TextBox_RenameMacro.Text = (this.TryFindResource("T_String_Macro_") as string) + (index + 1).ToString();
            ComboBox_MacroSwitch.ItemsSource = null;
            List_MacroName[index].Value = TextBox_RenameMacro.Text;
            DirectoryDetect();
            using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro", FileMode.Create))
            {
                using (StreamWriter w = new StreamWriter(fs))
                {
                    for (int i = 0; i < List_MacroName.Count; i++)
                    {
                        w.WriteLine(List_MacroName[i].Value);
                    }
                }
                fs.Close();
            }
            ComboBox_MacroSwitch.ItemsSource = List_MacroName;
            ComboBox_MacroSwitch.SelectedIndex = index;
            TextBox_RenameMacro.Text = "";

            // Setting IsChecked to false again after it has been unchecked changes nothing.
            CheckBox_RenameMacro.IsChecked = false;
            UIButtonStringChange();
            Border_Caret.Visibility = Visibility.Collapsed;
        }

        private void TextBox_RenameMacro_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
            // The box is filled with the selected slot's name and all of it is selected.
            TextBox_RenameMacro.Text = List_MacroName[ComboBox_MacroSwitch.SelectedIndex].Value;
            TextBox_RenameMacro.Select(0, TextBox_RenameMacro.Text.Length);
        }

        private void TextBox_RenameMacro_LostFocus(object sender, RoutedEventArgs e)
        {
            // Losing focus hides the caret border and the profile rename box.
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Collapsed;
            TextBox_Rename.Visibility = Visibility.Collapsed;
        }

        private void TextBox_RenameMacro_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Spaces and IME-composed input are blocked; Return or Tab commits by unchecking
            // CheckBox_RenameMacro.
            if (e.Key == Key.Space || e.Key == Key.ImeProcessed)
                e.Handled = true;
            if (e.Key == Key.Return || e.Key == Key.Tab)
                CheckBox_RenameMacro.IsChecked = false;
        }
        #endregion

        #region PreviewWheelChanged
        /// <summary>
        /// Each wheel notch moves the combo box's selection by one item, up for positive Delta and
        /// down for negative, and stops at the ends. The event is marked handled so the combo box
        /// does not act on the wheel itself. For the DPI level combo, the typed DPI is stored
        /// before the level changes.
        /// </summary>
        private void ComboBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            if (cb == ComboBox_DPISwitch)
                ModifyDpiIndex_temp();
            int index = cb.SelectedIndex;
            int maxCount = cb.Items.Count - 1;
            if (e.Delta > 0)
            {
                if (index > 0)
                    cb.SelectedIndex--;
            }
            else if (e.Delta < 0)
            {
                if (index < maxCount)
                    cb.SelectedIndex++;
            }
            e.Handled = true;
        }

        // For ListView showing on the View
        private void ListView_MacroSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Holds the UI thread for 200 ms on every selection change in the step list.
            System.Threading.Thread.Sleep(200);
        }
        #endregion

        #region Macro setting
        //Preview Mouse Wheel
        private void MyMouseWheelH(object sender, RoutedEventArgs e)
        {
            // Scrolls the step list's ScrollViewer by the wheel delta: one notch up (Delta 120)
            // lowers the offset by 120, scrolling toward the top.
            MouseWheelEventArgs eventArg = (MouseWheelEventArgs)e;
            double dChange = eventArg.Delta;
            double offset = this.sss.VerticalOffset;
            this.sss.ScrollToVerticalOffset(offset - dChange);
        }

        private void ListView_MacroSetting_Loaded(object sender, RoutedEventArgs e)
        {
            // Registered with handledEventsToo set to true, so this scrolling runs even after the
            // list view has marked the wheel event handled.
            sss.AddHandler(ListView.MouseWheelEvent, new RoutedEventHandler(MyMouseWheelH), true);
        }

        private void ListView_MacroSetting_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

        }
        #endregion

        private void testBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter sends the box's raw text to the device's send method, stops polling and clears
            // the box; nothing here turns polling back on.
            if (e.Key == System.Windows.Input.Key.Return)
            {
                ReadFeedbackData = false;
                DataCenter._MainWindow.Device_Mouse_GM41.send(testBox.Text);
                testBox.Text = "";
            }
        }


    }
}
