/*
 * Runs a WPF settings page for the mouse that Device_Mouse_GM30 on _MainWindow drives. The page
 * reads the profile, polling rate, DPI and button assignments from that device object, shows them,
 * and writes edits back. Button edits go first into ButtonData_Temp and are checked so that at
 * least one button keeps the left-click function. They are then sent on a short-lived worker
 * thread, which hands all of its work back to the UI thread through Dispatcher.Invoke. A
 * background loop polls device feedback while the sensor tab is open; ReadFeedbackData gates it,
 * and every apply path clears that flag while it talks to the device. Macros are recorded through
 * low-level keyboard and mouse hooks into shared HookHandle lists that hold four strings per step,
 * and are packed into 20 rows of 40 bytes, four bytes per step, for the device or for an encrypted
 * export file.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using static System.Environment;
using static UC_Gaming_Gear.DataCenter;
using Point = System.Windows.Point;

namespace UC_Gaming_Gear
{
    public partial class UC_GM30 : System.Windows.Controls.UserControl
    {
        #region Public Propertys

        #endregion
        #region Private Propertys

        /// <summary>
        /// Set while either Shift key is down and cleared on its key-up. TextBox_PreviewKeyDown
        /// blocks every key while it is true, so Shift plus a digit key never reaches the box.
        /// </summary>
        private bool bPressShift;
        /// <summary>
        /// Z-index of StackPanel_Rename, saved when the macro editor opens and pushes that panel to
        /// -1. Button_Back_Click, MacroIllumination and Reset_Illumination put this value back, so
        /// the editor must have opened once before any of them restores it.
        /// </summary>
        private int Zindex_temp;
        /// <summary>
        /// True between Button_Rename_Checked and Button_Rename_Unchecked. While it is set,
        /// TextBox_Rename_LostFocus leaves the rename box visible, so clicking elsewhere during a
        /// rename does not hide the box.
        /// </summary>
        private bool IsEdit;
        /// <summary>
        /// Caret rectangle of the text box being edited, in that box's own coordinates, from
        /// GetRectFromCharacterIndex. It can be infinite before layout, and ChangeCaretPos skips
        /// those cases.
        /// </summary>
        private Rect Rect_Caret;
        /// <summary>
        /// Top-left corner of the edited text box translated into Canvas_PopContent coordinates.
        /// Added to Rect_Caret, it gives the place where Border_Caret is drawn.
        /// </summary>
        private Point Point_Caret;
        /// <summary>
        /// True while a text box handled here has focus. ChangeCaretPos shows Border_Caret only
        /// when this is set, and the lost-focus handlers clear it.
        /// </summary>
        private bool GetTextBoxFocus;
        /// <summary>
        /// Backing list for ComboBox_Profile, rebuilt with three entries, one per profile slot, in
        /// the constructor and in Reset_Illumination. The rename code indexes it by SelectedIndex,
        /// so its order must match slots 0 to 2.
        /// </summary>
        private List<ComboData> ListData = new List<ComboData>();

        #endregion
        #region Public Threads

        /// <summary>
        /// Background thread that runs Illumination. UserControl_Loaded creates it only while it is
        /// null; UserControl_Unloaded aborts it and sets it back to null, so a later load starts a
        /// fresh one.
        /// </summary>
        public Thread Thread_GM30;

        #endregion
        #region Private Threads

        /// <summary>
        /// True only while FeedbackData runs. It makes ComboBox_DPISwitch_SelectionChanged return
        /// early, so refreshing the DPI combo from device feedback does not write the same level
        /// back and save it.
        /// </summary>
        private bool bFeedback;

        /// <summary>
        /// Holds the most recent worker started by an apply or reset button. Each worker sleeps
        /// briefly and then does all of its device and UI work inside Dispatcher.Invoke, while
        /// Canvas_PopContent stays disabled.
        /// </summary>
        private Thread Thread_Reset;

        #endregion
        #region Flags

        /// <summary>
        /// Gate for the Illumination loop: while it is false, no feedback is polled. The apply,
        /// sensor and macro paths set it false before they talk to the device and true when they
        /// finish. The constructor starts it at false, and UserControl_Loaded turns it on together
        /// with the thread.
        /// </summary>
        public bool ReadFeedbackData = true;

        #endregion

        #region UC Init

        /// <summary>
        /// Builds the page in a fixed order. It sets the slider range, opens the device and reads
        /// its firmware version, fills in the three profile names, and reads the active profile
        /// from the device and selects it. It then checks the Buttons tab and the first button row.
        /// </summary>
        public UC_GM30()
        {
            InitializeComponent();
            // The range 2 to 62 matches the levels in the DPI lookup tables below. The slider
            // clamps values outside it, so a device byte missing from the table, which maps to
            // level 0, shows as level 2.
            this.Slider_DPI_All._slider.Minimum = 2;
            this.Slider_DPI_All._slider.Maximum = 62;
            ReadFeedbackData = false;
            // The same sync command and identifier string are sent again in UserControl_Loaded.
            // UserControl_Unloaded sends the command with an empty string.
            _MainWindow.SetMysticLightSync(CMD_SetLED_DPISync, "0D30");
            // Init comes before GetVersion. The version read fills Version, which the label
            // appends to the localized prefix.
            _MainWindow.Device_Mouse_GM30.Init();
            _MainWindow.Device_Mouse_GM30.GetVersion();
            // TryFindResource gives null for a missing key, and string concatenation treats null
            // as empty, so the label would then show only the version.
            Label_Version.Text = TryFindResource("T_String_FWVersion") as string + _MainWindow.Device_Mouse_GM30.Version;

            #region Profile
            // Detaching the list and attaching it again makes the combo box reread it, since
            // ComboData raises no change notifications. Reset_Illumination repeats this whole
            // block.
            this.ComboBox_Profile.ItemsSource = null;
            ListData.Clear();
            // File names number the slots 1 to 3, while combo indexes run 0 to 2. The rename
            // handlers write to file SelectedIndex + 1, so combo index 0 is slot 1.
            for (int index = 1; index < 4; index++)
            {
                string temp_ProfileName = "";
                // The path is GearPath, then the mouse type name as a folder, then the same name
                // followed by _Profile and the slot number, for example <type>\<type>_Profile2 for
                // the second slot. Only the first line is read, and it is used as the display
                // name.
                if (File.Exists(_MainWindow.GearPath + _MainWindow.MouseType.ToString() + "\\" + _MainWindow.MouseType.ToString() + "_Profile" + index.ToString()))
                {
                    //讀取
                    using (StreamReader sr = new StreamReader(_MainWindow.GearPath + _MainWindow.MouseType.ToString() + "\\" + _MainWindow.MouseType.ToString() + "_Profile" + index.ToString()))
                    {
                        temp_ProfileName = sr.ReadLine();
                        sr.Close();
                    }
                }
                // A missing file leaves temp_ProfileName empty, so the entry falls back to the
                // localized profile label plus the slot number, such as "<label> 3".
                if (temp_ProfileName != "")
                {
                    ListData.Add(new ComboData { Value = temp_ProfileName });
                }
                else
                {
                    ListData.Add(new ComboData { Value = TryFindResource("T_String_Profile_") as string + " " + index.ToString() });
                }
            }

            //資料綁定
            this.ComboBox_Profile.ItemsSource = ListData;
            // ComboData exposes only Value, which DisplayMemberPath shows as the item text.
            ComboBox_Profile.DisplayMemberPath = "Value";
            // GetProfile fills Profile with the device's active slot, which is used directly as
            // the combo index. ComboBox_Profile_SelectionChanged acts only on 0, 1 or 2.
            _MainWindow.Device_Mouse_GM30.GetProfile();
            ComboBox_Profile.SelectedIndex = _MainWindow.Device_Mouse_GM30.Profile;
            #endregion
            // Opening on the Buttons tab with the first row checked gives
            // RatioButton_ButtonSetting_Checked a row from which to set Temp_ButtonNumber and
            // ButtonNumber.
            this.RadioButton_Buttons.IsChecked = true;
            this.RatioButton_ButtonSetting0.IsChecked = true;

        }

        /// <summary>
        /// Item type for the profile combo box. It has no change notification, which is why the
        /// code that edits Value detaches ItemsSource and attaches it again.
        /// </summary>
        public class ComboData
        {
            public string Value { get; set; }
        }

        #endregion
        #region UC Work

        /// <summary>
        /// Runs on each load. It reopens the device and resends the light sync, and starts the
        /// polling thread only if none exists, turning feedback reading on at the same time. A
        /// reload after UserControl_Unloaded therefore gets a new thread.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            _MainWindow.Device_Mouse_GM30.Init();
            _MainWindow.SetMysticLightSync(CMD_SetLED_DPISync, "0D30");
            if (this.Thread_GM30 == null)
            {
                this.Thread_GM30 = new Thread(new ThreadStart(Illumination));
                this.Thread_GM30.IsBackground = true;
                this.Thread_GM30.Start();
                ReadFeedbackData = true;
            }
        }

        /// <summary>
        /// Closes the page by clearing the main canvas and hiding the popup grid. Setting MouseType
        /// to Error also ends the while loop in Illumination, which runs only while MouseType is
        /// GM30.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            _MainWindow.Canvas_Main.Children.Clear();
            _MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
            _MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
            _MainWindow.MouseType = MainWindow.EnumMouseType.Error;
        }

        /// <summary>
        /// Rewrites the DPI text as the current slider level times 100, so level 16 shows "1600".
        /// Its two arguments are not read.
        /// </summary>
        private void FeedBack_CurDPIVolume(int OptionIndex, int CurValue)
        {
            Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();
        }

        /// <summary>
        /// Handles a profile switch. Only indexes 0 to 2 are acted on, so the -1 that appears while
        /// ItemsSource is detached is ignored. The handler closes the macro recording UI, tells the
        /// device to switch only if the slot differs, and then reloads the data and refreshes the
        /// whole page.
        /// </summary>
        private void ComboBox_Profile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ComboBox_Profile.SelectedIndex >= 0 && ComboBox_Profile.SelectedIndex < 3)
            {
                // Everything from here to DisableRemoteControl at the end runs inside this pair,
                // as in most device paths in this file. LoadDataFromDevice opens and closes the
                // same pair again inside it.
                _MainWindow.Device_Mouse_GM30.EnableRemoteControl();
                // Unchecking the record box runs CheckBox_MacroRecord_Unchecked, which removes
                // active hooks unless the last input came from the keyboard. The macro editor is
                // then hidden.
                CheckBox_MacroRecord.IsChecked = false;
                Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                CheckBox_MacroRecord.Visibility = Visibility.Collapsed;

                // Comparing first avoids a SetProfile and a pre-sync call when the same slot is
                // selected again, for example after a rename restores the index.
                if (_MainWindow.Device_Mouse_GM30.Profile != Convert.ToByte(ComboBox_Profile.SelectedIndex))
                {
                    _MainWindow.Device_Mouse_GM30.Profile = Convert.ToByte(ComboBox_Profile.SelectedIndex);
                    // The local Profile field is updated and the pre-sync command is sent before
                    // SetProfile, which receives the new slot number.
                    _MainWindow.SetMysticLightSync(CMD_SetLED_PreSync, "0D30");
                    _MainWindow.Device_Mouse_GM30.SetProfile(_MainWindow.Device_Mouse_GM30.Profile);
                }
                //讀取Device資料結構已經存好的資料
                LoadDataFromDevice();
                //利用上面資料來更新UI
                UILoadDataFromProfile();

                // If no button row is checked, row 0 is checked so the action selectors have a
                // button to show. Checking it runs RatioButton_ButtonSetting_Checked.
                if (RatioButton_ButtonSetting0.IsChecked == false
                    && RatioButton_ButtonSetting1.IsChecked == false
                    && RatioButton_ButtonSetting2.IsChecked == false
                    && RatioButton_ButtonSetting3.IsChecked == false
                    && RatioButton_ButtonSetting4.IsChecked == false
                    )
                {
                    RatioButton_ButtonSetting0.IsChecked = true;
                }

                _MainWindow.Device_Mouse_GM30.DisableRemoteControl();
            }
        }

        //狀態
        private void TextBox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            //判斷是否為Shift鍵
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                // Either Shift key sets the flag. The check below then blocks every key, including
                // the Shift press itself, until TextBox_PreviewKeyUp clears it.
                bPressShift = true;
            }
            //判斷shift+數字鍵盤
            if (bPressShift == true || ((e.Key < Key.D0 || e.Key > Key.D9) && (e.Key < Key.NumPad0 || e.Key > Key.NumPad9)
                && (e.ImeProcessedKey < Key.NumPad0 || e.ImeProcessedKey > Key.NumPad9)
                && (e.Key != Key.Back && e.Key != Key.Delete && e.Key != Key.Left && e.Key != Key.Right)
                ))
            {
                // Marking the event handled drops the key. The allowed keys are top-row digits,
                // numpad digits (also when an input method reports them through ImeProcessedKey),
                // Back, Delete, Left and Right. Tab, Space and letters are dropped, and so is 5
                // while Shift is held.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Second filter for text that arrives as composed input rather than as a key. Any run of
        /// non-digit characters marks the input handled, so only digit strings reach the box.
        /// </summary>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = new Regex("[^0-9]+").IsMatch(e.Text);
        }

        /// <summary>
        /// Blocks the paste, copy and cut commands on the box. Paste is the one route that the key
        /// and text filters above do not see.
        /// </summary>
        private void TextBox_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e)
        {
            //判斷是否為CTRL+V、CTRL+c、CTRL+x
            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// The right-button release is marked handled and goes no further, which keeps the box's
        /// own right-click menu, and its paste item, from being used.
        /// </summary>
        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            //判斷是否為滑鼠右鍵
            e.Handled = true;
        }

        /// <summary>
        /// Clears bPressShift when either Shift key is released. A release that happens while
        /// another control has focus is not seen here, so the flag stays set until the next Shift
        /// release in this box.
        /// </summary>
        private void TextBox_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            //判斷是否為Shift鍵
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                bPressShift = false;
            }
        }

        /// <summary>
        /// Makes sure a fixed folder exists under the root of the drive that holds the system
        /// folder; with the system folder at C:\Windows, the root is C:\. The rename handlers call
        /// this before writing a profile name, and Reset_Illumination calls it after deleting the
        /// same folder.
        /// </summary>
        private void DirectoryDetect()
        {
            if (!Directory.Exists(Path.GetPathRoot(System.Environment.GetFolderPath(System.Environment.SpecialFolder.System)) + "PELRAVEL\\PELRAVEL Center\\Gaming Gear\\GM30"))
            {
                Directory.CreateDirectory(Path.GetPathRoot(System.Environment.GetFolderPath(System.Environment.SpecialFolder.System)) + "PELRAVEL\\PELRAVEL Center\\Gaming Gear\\GM30");
            }
        }

        #endregion
        #region Mouse Work

        /// <summary>
        /// Shows the button-mapping canvas and its Apply button and hides the sensor ones. The
        /// record checkbox comes back only if the macro editor is still open, because
        /// RadioButton_Buttons_Unchecked hid it when the tab was left.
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
        }

        /// <summary>
        /// Switches to the sensor canvas and its Apply button, and collapses the macro editor
        /// canvas; its border and the StackPanel_Rename z-order stay as they are. Illumination
        /// reads device feedback only while this tab is checked.
        /// </summary>
        private void RadioButton_Sensor_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Button.Visibility = Visibility.Collapsed;
            Canvas_Sensor.Visibility = Visibility.Visible;
            Button_Apply.Visibility = Visibility.Collapsed;
            Sensor_Apply.Visibility = Visibility.Visible;
            Macro_Apply.Visibility = Visibility.Collapsed;
            Canvas_MacroSetting.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Hides the record checkbox whenever the Buttons tab is left, so recording cannot be
        /// started from another tab.
        /// </summary>
        private void RadioButton_Buttons_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Keeps the drawn caret in step with caret moves and selection changes in the text box
        /// that raised the event.
        /// </summary>
        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as System.Windows.Controls.TextBox);
        }

        /// <summary>
        /// Places Border_Caret as a drawn caret over the given text box. The box's corner in
        /// Canvas_PopContent coordinates plus the caret rectangle inside the box gives the margin.
        /// For example, a box at (100, 50) with a caret rectangle at (12, 3) and height 24 gives a
        /// border 16 high at (112, 57).
        /// </summary>
        private void ChangeCaretPos(System.Windows.Controls.TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            // GetRectFromCharacterIndex can return an infinite rectangle when the box has no
            // layout yet. Building a margin from it would not give a usable position, so those
            // calls change nothing.
            if (!(Double.IsInfinity(Rect_Caret.X) || Double.IsInfinity(Rect_Caret.Y)))
            {
                if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible)
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), DataCenter._GM30.Canvas_PopContent);
                // 4 comes off the top and 4 off the bottom of the line height, and the top is
                // pushed down by 4, which centres a shorter bar on the text line.
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }

        /// <summary>
        /// Only sets the flag. The border itself appears on the next selection change, through
        /// ChangeCaretPos.
        /// </summary>
        internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }

        /// <summary>
        /// Hides the drawn caret at once. Hidden keeps its layout slot, while the rename paths use
        /// Collapsed.
        /// </summary>
        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Hidden;
        }
        #endregion
        #region Illumination
        /// <summary>
        /// Body of Thread_GM30. Every 10 ms, while the mouse type stays GM30 and ReadFeedbackData
        /// is set, it runs a poll on the UI thread. The poll reads device feedback only on the
        /// sensor tab. When the device's test flag is set, it refreshes the DPI controls through
        /// FeedbackData and clears the flag.
        /// </summary>
        private void Illumination()
        {
            // The loop ends when MouseType changes, for example to Error in Button_Close_Click.
            // Otherwise UserControl_Unloaded aborts it.
            while (_MainWindow.MouseType == MainWindow.EnumMouseType.GM30)
            {
                if (ReadFeedbackData)
                {
                    // Dispatcher.Invoke blocks this thread until the UI-thread work ends, so two
                    // polls never overlap, and the radio button is read on the thread that owns
                    // it.
                    Dispatcher.Invoke(new Action(() =>
                    {
                        if ((bool)RadioButton_Sensor.IsChecked)
                        {
                            _MainWindow.Device_Mouse_GM30.Get_DeviceFeedback();
                            // The feedback read can run while the page is being closed. Once
                            // MouseType has changed, the lambda returns before it looks at the
                            // test flag, and the outer loop ends at its next check.
                            if (_MainWindow.MouseType != MainWindow.EnumMouseType.GM30)
                                return;
                            if (_MainWindow.Device_Mouse_GM30.test)
                            {
                                ReadFeedbackData = false;
                                FeedbackData();
                                ReadFeedbackData = true;
                                // Clearing test after the refresh means the DPI controls are
                                // reloaded once for each time the device feedback sets the flag.
                                _MainWindow.Device_Mouse_GM30.test = false;
                            }
                        }
                    }));
                }
                // The 10 ms sleep paces the polls. It also runs while feedback is switched off, so
                // the loop keeps checking MouseType.
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Rereads the active DPI level and value from the device and pushes them into the slider,
        /// the text and the level combo. bFeedback stays true across the update, so the combo's
        /// change handler does not send the level back or save it.
        /// </summary>
        private void FeedbackData()
        {
            bFeedback = true;
            //讀取DPI
            _MainWindow.Device_Mouse_GM30.EnableRemoteControl();
            _MainWindow.Device_Mouse_GM30.GetDPI();
            UILoadDataFromProfile_DPI();
            _MainWindow.Device_Mouse_GM30.DisableRemoteControl();
            bFeedback = false;
        }
        #endregion
        #region ButtonSetting

        /// <summary>
        /// Hover highlight for row 0. The pressed style goes to _1 only while the row is unchecked,
        /// and the matching MouseLeave handler restores the default style. A checked row keeps the
        /// pressed style that RatioButton_ButtonSetting_Checked gave it.
        /// </summary>
        private void GM30_RatioButton_ButtonSetting0_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting0.IsChecked == false)
            {
                _1.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
            }
        }

        /// <summary>
        /// Same hover rule for row 1, which styles _3. Row numbers and targets do not line up, so
        /// edits must keep these pairs: row 0 with _1, row 1 with _3, row 2 with _2, row 3 with _5
        /// and row 4 with _6.
        /// </summary>
        private void GM30_RatioButton_ButtonSetting1_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting1.IsChecked == false)
            {
                _3.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
            }
        }

        /// <summary>
        /// Row 2 hover, styling _2, under the same unchecked-only rule.
        /// </summary>
        private void GM30_RatioButton_ButtonSetting2_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting2.IsChecked == false)
            {
                _2.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
            }
        }

        /// <summary>
        /// Row 3 hover, styling _5, under the same unchecked-only rule.
        /// </summary>
        private void GM30_RatioButton_ButtonSetting3_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting3.IsChecked == false)
            {
                _5.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
            }
        }

        /// <summary>
        /// Row 4 hover, styling _6, under the same unchecked-only rule.
        /// </summary>
        private void GM30_RatioButton_ButtonSetting4_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting4.IsChecked == false)
            {
                _6.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
            }
        }

        /// <summary>
        /// Restores the default style on leave, again only for an unchecked row, so leaving a
        /// checked row does not undo its pressed style. The four handlers below follow the same
        /// pairs.
        /// </summary>
        private void GM30_RatioButton_ButtonSetting0_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting0.IsChecked == false)
            {
                _1.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");
            }
        }

        private void GM30_RatioButton_ButtonSetting1_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting1.IsChecked == false)
            {
                _3.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");
            }
        }

        private void GM30_RatioButton_ButtonSetting2_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting2.IsChecked == false)
            {
                _2.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");
            }
        }

        private void GM30_RatioButton_ButtonSetting3_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting3.IsChecked == false)
            {
                _5.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");
            }
        }

        private void GM30_RatioButton_ButtonSetting4_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting4.IsChecked == false)
            {
                _6.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");
            }
        }

        /// <summary>
        /// Drops the pressed style when the row loses its check. Together with the Checked handler,
        /// which sets the pressed style, this moves the highlight along with the check.
        /// </summary>
        private void GM30_RatioButton_ButtonSetting0_Unchecked(object sender, RoutedEventArgs e)
        {
            _1.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");

        }

        private void GM30_RatioButton_ButtonSetting1_Unchecked(object sender, RoutedEventArgs e)
        {
            _3.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void GM30_RatioButton_ButtonSetting2_Unchecked(object sender, RoutedEventArgs e)
        {
            _2.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void GM30_RatioButton_ButtonSetting3_Unchecked(object sender, RoutedEventArgs e)
        {
            _5.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void GM30_RatioButton_ButtonSetting4_Unchecked(object sender, RoutedEventArgs e)
        {
            _6.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        /// <summary>
        /// Fills the device object's PollingRate, DPI and button data from the hardware inside one
        /// remote-control pair. UILoadDataFromProfile only reads these fields, so it must run after
        /// this. MacroDataToList is called only while MacroData has no rows, so later reloads do
        /// not call it again.
        /// </summary>
        private void LoadDataFromDevice()
        {
            _MainWindow.Device_Mouse_GM30.EnableRemoteControl();
            //讀取Polling Rate
            _MainWindow.Device_Mouse_GM30.GetPollingRate();

            //讀取DPI
            _MainWindow.Device_Mouse_GM30.GetDPI();

            //讀取按顆功能
            _MainWindow.Device_Mouse_GM30.GetButtonData();

            _MainWindow.Device_Mouse_GM30.DisableRemoteControl();
            //MacroData初始化
            if (_MainWindow.Device_Mouse_GM30.MacroData.Count == 0)
            {
                _MainWindow.Device_Mouse_GM30.MacroDataToList();
            }
        }

        /// <summary>
        /// Refreshes all five row labels, the polling-rate combo and the DPI controls from the
        /// device object's fields. PollingRate values 1, 2, 4 and 8 map to combo indexes 0 to 3,
        /// the reverse of the 2-to-the-power-of-index rule in
        /// ComboBox_PollingRateSwitch_SelectionChanged. Any other value leaves the combo as it was.
        /// </summary>
        private void UILoadDataFromProfile()
        {
            ButtonSetting_ChangeButtonString((int)Class_Mouse_GM30.ButtonFunction.ButtonL, ref RatioButton_ButtonSetting0);
            ButtonSetting_ChangeButtonString((int)Class_Mouse_GM30.ButtonFunction.ButtonR, ref RatioButton_ButtonSetting1);
            ButtonSetting_ChangeButtonString((int)Class_Mouse_GM30.ButtonFunction.ButtonM, ref RatioButton_ButtonSetting2);
            ButtonSetting_ChangeButtonString((int)Class_Mouse_GM30.ButtonFunction.ButtonBackward, ref RatioButton_ButtonSetting3);
            ButtonSetting_ChangeButtonString((int)Class_Mouse_GM30.ButtonFunction.ButtonForward, ref RatioButton_ButtonSetting4);

            switch (_MainWindow.Device_Mouse_GM30.PollingRate)
            {
                case 1:
                    ComboBox_PollingRateSwitch.SelectedIndex = 0;
                    break;
                case 2:
                    ComboBox_PollingRateSwitch.SelectedIndex = 1;
                    break;
                case 4:
                    ComboBox_PollingRateSwitch.SelectedIndex = 2;
                    break;
                case 8:
                    ComboBox_PollingRateSwitch.SelectedIndex = 3;
                    break;
                default:
                    break;
            }

            // When this changes the index, ComboBox_DPISwitch_SelectionChanged runs. bFeedback is
            // false on this path, so that handler sends the level to the device and saves.
            ComboBox_DPISwitch.SelectedIndex = _MainWindow.Device_Mouse_GM30.DPILevel;

            UILoadDataFromProfile_DPI();
        }

        /// <summary>
        /// Turns the stored byte for the active DPI level into a slider level through the table
        /// below, then shows the level times 100 as text. For example, DPIData[DPILevel] of 20
        /// gives level 9 and the text "900". A byte missing from the table leaves level 0, which
        /// the slider clamps to its minimum of 2, so the text reads "200". Sensor_Illumination
        /// holds the reverse table, so the two must change together.
        /// </summary>
        private void UILoadDataFromProfile_DPI()
        {
            // DPILevel indexes DPIData directly and also selects the DPI combo entry below, so
            // both must have an entry for every level the device reports.
            byte temp_DPI = _MainWindow.Device_Mouse_GM30.DPIData[_MainWindow.Device_Mouse_GM30.DPILevel];
            byte DPILevel = 0;
            switch (temp_DPI)
            {
                case 4:
                    DPILevel = 2;
                    break;
                case 6:
                    DPILevel = 3;
                    break;
                case 9:
                    DPILevel = 4;
                    break;
                case 11:
                    DPILevel = 5;
                    break;
                case 13:
                    DPILevel = 6;
                    break;
                case 15:
                    DPILevel = 7;
                    break;
                case 18:
                    DPILevel = 8;
                    break;
                case 20:
                    DPILevel = 9;
                    break;
                case 22:
                    DPILevel = 10;
                    break;
                case 24:
                    DPILevel = 11;
                    break;
                case 27:
                    DPILevel = 12;
                    break;
                case 29:
                    DPILevel = 13;
                    break;
                case 31:
                    DPILevel = 14;
                    break;
                case 33:
                    DPILevel = 15;
                    break;
                case 36:
                    DPILevel = 16;
                    break;
                case 38:
                    DPILevel = 17;
                    break;
                case 40:
                    DPILevel = 18;
                    break;
                case 43:
                    DPILevel = 19;
                    break;
                case 45:
                    DPILevel = 20;
                    break;
                case 47:
                    DPILevel = 21;
                    break;
                case 49:
                    DPILevel = 22;
                    break;
                case 52:
                    DPILevel = 23;
                    break;
                case 54:
                    DPILevel = 24;
                    break;
                case 56:
                    DPILevel = 25;
                    break;
                case 58:
                    DPILevel = 26;
                    break;
                case 61:
                    DPILevel = 27;
                    break;
                case 63:
                    DPILevel = 28;
                    break;
                case 65:
                    DPILevel = 29;
                    break;
                case 67:
                    DPILevel = 30;
                    break;
                case 70:
                    DPILevel = 31;
                    break;
                case 72:
                    DPILevel = 32;
                    break;
                case 74:
                    DPILevel = 33;
                    break;
                case 77:
                    DPILevel = 34;
                    break;
                case 79:
                    DPILevel = 35;
                    break;
                case 81:
                    DPILevel = 36;
                    break;
                case 83:
                    DPILevel = 37;
                    break;
                case 86:
                    DPILevel = 38;
                    break;
                case 88:
                    DPILevel = 39;
                    break;
                case 90:
                    DPILevel = 40;
                    break;
                case 92:
                    DPILevel = 41;
                    break;
                case 95:
                    DPILevel = 42;
                    break;
                case 97:
                    DPILevel = 43;
                    break;
                case 99:
                    DPILevel = 44;
                    break;
                case 102:
                    DPILevel = 45;
                    break;
                case 104:
                    DPILevel = 46;
                    break;
                case 106:
                    DPILevel = 47;
                    break;
                case 108:
                    DPILevel = 48;
                    break;
                case 111:
                    DPILevel = 49;
                    break;
                case 113:
                    DPILevel = 50;
                    break;
                case 115:
                    DPILevel = 51;
                    break;
                case 117:
                    DPILevel = 52;
                    break;
                case 120:
                    DPILevel = 53;
                    break;
                case 122:
                    DPILevel = 54;
                    break;
                case 124:
                    DPILevel = 55;
                    break;
                case 127:
                    DPILevel = 56;
                    break;
                case 129:
                    DPILevel = 57;
                    break;
                case 131:
                    DPILevel = 58;
                    break;
                case 133:
                    DPILevel = 59;
                    break;
                case 135:
                    DPILevel = 60;
                    break;
                case 138:
                    DPILevel = 61;
                    break;
                case 140:
                    DPILevel = 62;
                    break;
                default:
                    break;
            }
            Slider_DPI_All._slider.Value = DPILevel;

            // Selecting the same index again raises no change event, so this matters only when the
            // level has changed.
            ComboBox_DPISwitch.SelectedIndex = _MainWindow.Device_Mouse_GM30.DPILevel;
            Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();
        }

        /// <summary>
        /// Sets the action selectors to show what one button does. The ButtonFunction value passed
        /// in is first mapped to its Data_Mouse_GM30 position, and that position minus one indexes
        /// ButtonData and ButtonDataIndex. Mouse-button codes select action 1 with a mouse-button
        /// entry, multimedia codes action 2 with a media entry, ButtonDefault action 4, and any
        /// other code action 3. The two branches on ButtonDataIndex set the selectors the same way.
        /// </summary>
        private void ButtonUILoadDataFromProfile(int ButtonNumber)
        {
            byte temp_ButtonData = 0;
            switch (ButtonNumber)
            {
                case (int)Class_Mouse_GM30.ButtonFunction.ButtonL:
                    ButtonNumber = (int)Class_Mouse_GM30.Data_Mouse_GM30.button01;
                    break;
                case (int)Class_Mouse_GM30.ButtonFunction.ButtonR:
                    ButtonNumber = (int)Class_Mouse_GM30.Data_Mouse_GM30.button02;
                    break;
                case (int)Class_Mouse_GM30.ButtonFunction.ButtonM:
                    ButtonNumber = (int)Class_Mouse_GM30.Data_Mouse_GM30.button03;
                    break;
                case (int)Class_Mouse_GM30.ButtonFunction.ButtonBackward:
                    ButtonNumber = (int)Class_Mouse_GM30.Data_Mouse_GM30.button04;
                    break;
                case (int)Class_Mouse_GM30.ButtonFunction.ButtonForward:
                    ButtonNumber = (int)Class_Mouse_GM30.Data_Mouse_GM30.button05;
                    break;
                default:
                    break;
            }
            // ButtonDataIndex holds 255 for a button with no macro slot. Apply_Illumination stores
            // the macro code there when a macro is applied and writes 255 back when the macro is
            // cleared.
            temp_ButtonData = _MainWindow.Device_Mouse_GM30.ButtonData[ButtonNumber - 1];
            //判斷temp_ButtonData是否為連打
            if (_MainWindow.Device_Mouse_GM30.ButtonDataIndex[ButtonNumber - 1] == 255)
            {
                switch (temp_ButtonData)
                {
                    case (int)Class_Mouse_GM30.ButtonFunction.ButtonL:
                        ComboBox_ActionsSelector.SelectedIndex = 1;
                        ComboBox_MouseButtonSelector.SelectedIndex = 0;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.ButtonR:
                        ComboBox_ActionsSelector.SelectedIndex = 1;
                        ComboBox_MouseButtonSelector.SelectedIndex = 1;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.ButtonM:
                        ComboBox_ActionsSelector.SelectedIndex = 1;
                        ComboBox_MouseButtonSelector.SelectedIndex = 2;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.ButtonBackward:
                        ComboBox_ActionsSelector.SelectedIndex = 1;
                        ComboBox_MouseButtonSelector.SelectedIndex = 3;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.ButtonForward:
                        ComboBox_ActionsSelector.SelectedIndex = 1;
                        ComboBox_MouseButtonSelector.SelectedIndex = 4;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.ButtonDefault:
                        ComboBox_ActionsSelector.SelectedIndex = 4;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.PLAY_PAUSE:
                        ComboBox_ActionsSelector.SelectedIndex = 2;
                        ComboBox_Multimedia.SelectedIndex = 0;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.STOP:
                        ComboBox_ActionsSelector.SelectedIndex = 2;
                        ComboBox_Multimedia.SelectedIndex = 1;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.PRE_TRACK:
                        ComboBox_ActionsSelector.SelectedIndex = 2;
                        ComboBox_Multimedia.SelectedIndex = 2;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.NEXT_TRACK:
                        ComboBox_ActionsSelector.SelectedIndex = 2;
                        ComboBox_Multimedia.SelectedIndex = 3;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.MUTE:
                        ComboBox_ActionsSelector.SelectedIndex = 2;
                        ComboBox_Multimedia.SelectedIndex = 4;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.VOL_DEC:
                        ComboBox_ActionsSelector.SelectedIndex = 2;
                        ComboBox_Multimedia.SelectedIndex = 5;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.VOL_INC:
                        ComboBox_ActionsSelector.SelectedIndex = 2;
                        ComboBox_Multimedia.SelectedIndex = 6;
                        break;
                    default:
                        // Any code that is not listed selects action 3, the entry whose handler
                        // writes a macro code into the pending slot.
                        ComboBox_ActionsSelector.SelectedIndex = 3;
                        break;
                }
            }
            else
            {
                switch (temp_ButtonData)
                {
                    case (int)Class_Mouse_GM30.ButtonFunction.ButtonL:
                        ComboBox_ActionsSelector.SelectedIndex = 1;
                        ComboBox_MouseButtonSelector.SelectedIndex = 0;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.ButtonR:
                        ComboBox_ActionsSelector.SelectedIndex = 1;
                        ComboBox_MouseButtonSelector.SelectedIndex = 1;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.ButtonM:
                        ComboBox_ActionsSelector.SelectedIndex = 1;
                        ComboBox_MouseButtonSelector.SelectedIndex = 2;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.ButtonBackward:
                        ComboBox_ActionsSelector.SelectedIndex = 1;
                        ComboBox_MouseButtonSelector.SelectedIndex = 3;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.ButtonForward:
                        ComboBox_ActionsSelector.SelectedIndex = 1;
                        ComboBox_MouseButtonSelector.SelectedIndex = 4;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.ButtonDefault:
                        ComboBox_ActionsSelector.SelectedIndex = 4;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.PLAY_PAUSE:
                        ComboBox_ActionsSelector.SelectedIndex = 2;
                        ComboBox_Multimedia.SelectedIndex = 0;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.STOP:
                        ComboBox_ActionsSelector.SelectedIndex = 2;
                        ComboBox_Multimedia.SelectedIndex = 1;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.PRE_TRACK:
                        ComboBox_ActionsSelector.SelectedIndex = 2;
                        ComboBox_Multimedia.SelectedIndex = 2;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.NEXT_TRACK:
                        ComboBox_ActionsSelector.SelectedIndex = 2;
                        ComboBox_Multimedia.SelectedIndex = 3;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.MUTE:
                        ComboBox_ActionsSelector.SelectedIndex = 2;
                        ComboBox_Multimedia.SelectedIndex = 4;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.VOL_DEC:
                        ComboBox_ActionsSelector.SelectedIndex = 2;
                        ComboBox_Multimedia.SelectedIndex = 5;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.VOL_INC:
                        ComboBox_ActionsSelector.SelectedIndex = 2;
                        ComboBox_Multimedia.SelectedIndex = 6;
                        break;
                    default:
                        ComboBox_ActionsSelector.SelectedIndex = 3;
                        break;
                }
            }
        }

        /// <summary>
        /// Runs when a button row is checked. CheckButtonL first checks all five pending codes in
        /// ButtonData_Temp and, if they pass, commits them to ButtonData. On success, an open macro
        /// editor is saved and closed, the new row gets the pressed style, and Temp_ButtonNumber
        /// and ButtonNumber move to it before its selectors are loaded. On failure, the row that
        /// matches the current ButtonNumber is checked again.
        /// </summary>
        private void RatioButton_ButtonSetting_Checked(object sender, RoutedEventArgs e)
        {
            if (CheckButtonL())
            {
                if (Canvas_MacroSetting.Visibility == Visibility.Visible)
                {
                    // Button_Back_Click stores the open macro under Temp_ButtonNumber, so it must
                    // run before Temp_ButtonNumber moves to the new row. Otherwise the macro would
                    // be saved under the wrong button.
                    Button_Back_Click(null, null);
                    Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                    MacroSettingBorder.Visibility = Visibility.Collapsed;
                    CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
                }
                if ((bool)RatioButton_ButtonSetting0.IsChecked)
                {
                    _1.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    _MainWindow.Device_Mouse_GM30.Temp_ButtonNumber = (int)Class_Mouse_GM30.ButtonFunction.ButtonL;
                }
                else if ((bool)RatioButton_ButtonSetting1.IsChecked)
                {
                    _3.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    _MainWindow.Device_Mouse_GM30.Temp_ButtonNumber = (int)Class_Mouse_GM30.ButtonFunction.ButtonR;
                }
                else if ((bool)RatioButton_ButtonSetting2.IsChecked)
                {
                    _2.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    _MainWindow.Device_Mouse_GM30.Temp_ButtonNumber = (int)Class_Mouse_GM30.ButtonFunction.ButtonM;
                }
                else if ((bool)RatioButton_ButtonSetting3.IsChecked)
                {
                    _5.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    _MainWindow.Device_Mouse_GM30.Temp_ButtonNumber = (int)Class_Mouse_GM30.ButtonFunction.ButtonBackward;
                }
                else if ((bool)RatioButton_ButtonSetting4.IsChecked)
                {
                    _6.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    _MainWindow.Device_Mouse_GM30.Temp_ButtonNumber = (int)Class_Mouse_GM30.ButtonFunction.ButtonForward;
                }
                // ButtonNumber decides which slot ModifyButton_Data writes, so it is set before
                // the selectors are loaded for this row.
                _MainWindow.Device_Mouse_GM30.ButtonNumber = _MainWindow.Device_Mouse_GM30.Temp_ButtonNumber;
                ButtonUILoadDataFromProfile(_MainWindow.Device_Mouse_GM30.ButtonNumber);
            }
            else
            {
                // ButtonNumber still names the row that was active before the rejected click, so
                // that row is checked again and gets the pressed style back.
                if (_MainWindow.Device_Mouse_GM30.ButtonNumber == (int)Class_Mouse_GM30.ButtonFunction.ButtonL)
                {
                    RatioButton_ButtonSetting0.IsChecked = true;
                    _1.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    _MainWindow.Device_Mouse_GM30.Temp_ButtonNumber = (int)Class_Mouse_GM30.ButtonFunction.ButtonL;
                }
                else if (_MainWindow.Device_Mouse_GM30.ButtonNumber == (int)Class_Mouse_GM30.ButtonFunction.ButtonR)
                {
                    RatioButton_ButtonSetting1.IsChecked = true;
                    _3.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    _MainWindow.Device_Mouse_GM30.Temp_ButtonNumber = (int)Class_Mouse_GM30.ButtonFunction.ButtonR;
                }
                else if (_MainWindow.Device_Mouse_GM30.ButtonNumber == (int)Class_Mouse_GM30.ButtonFunction.ButtonM)
                {
                    RatioButton_ButtonSetting2.IsChecked = true;
                    _2.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    _MainWindow.Device_Mouse_GM30.Temp_ButtonNumber = (int)Class_Mouse_GM30.ButtonFunction.ButtonM;
                }
                else if (_MainWindow.Device_Mouse_GM30.ButtonNumber == (int)Class_Mouse_GM30.ButtonFunction.ButtonBackward)
                {
                    RatioButton_ButtonSetting3.IsChecked = true;
                    _5.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    _MainWindow.Device_Mouse_GM30.Temp_ButtonNumber = (int)Class_Mouse_GM30.ButtonFunction.ButtonBackward;
                }
                else if (_MainWindow.Device_Mouse_GM30.ButtonNumber == (int)Class_Mouse_GM30.ButtonFunction.ButtonForward)
                {
                    RatioButton_ButtonSetting4.IsChecked = true;
                    _6.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    _MainWindow.Device_Mouse_GM30.Temp_ButtonNumber = (int)Class_Mouse_GM30.ButtonFunction.ButtonForward;
                }
                _MainWindow.Device_Mouse_GM30.ButtonNumber = _MainWindow.Device_Mouse_GM30.Temp_ButtonNumber;
            }
        }

        /// <summary>
        /// Turns the action choice into a pending code for the current button and shows the
        /// matching detail canvas. Index 0 writes the button's own code through
        /// ButtonFunction_DefaultTemp. Indexes 1 and 2 write the code picked in the mouse-button or
        /// multimedia list. Index 3 writes 1, which Apply_Illumination treats as a macro slot, and
        /// index 4 writes ButtonDefault, which the labels show with the disable text. Every write
        /// goes to ButtonData_Temp only.
        /// </summary>
        private void ComboBox_ActionsSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ComboBox_ActionsSelector.SelectedIndex == 0)
            {
                ButtonFunction_DefaultTemp();
            }
            // All three detail canvases are hidden first, so afterwards at most one is visible,
            // and none for indexes 0 and 4.
            Canvas_MouseButtons.Visibility = Visibility.Collapsed;
            Canvas_Multimedia.Visibility = Visibility.Collapsed;
            Canvas_Macro.Visibility = Visibility.Collapsed;
            switch (ComboBox_ActionsSelector.SelectedIndex)
            {
                case 0:
                    break;
                case 1:
                    Canvas_MouseButtons.Visibility = Visibility.Visible;
                    ButtonFunction_Buttons();
                    break;
                case 2:
                    Canvas_Multimedia.Visibility = Visibility.Visible;
                    ButtonFunction_Multimedia();
                    break;
                case 3:
                    Canvas_Macro.Visibility = Visibility.Visible;
                    //設定為巨集
                    ModifyButton_Data(1, true);
                    break;
                case 4:
                    ModifyButton_Data((byte)Class_Mouse_GM30.ButtonFunction.ButtonDefault, true);
                    break;
            }
        }

        /// <summary>
        /// Writes one code into the slot of the current ButtonNumber: slots 0 to 4 belong to
        /// ButtonL, ButtonR, ButtonM, ButtonBackward and ButtonForward. bTemp chooses
        /// ButtonData_Temp, the pending copy, or ButtonData, the committed copy; every call in this
        /// file passes true. A ButtonNumber outside these five writes nothing.
        /// </summary>
        private void ModifyButton_Data(byte Data, bool bTemp)
        {
            switch (_MainWindow.Device_Mouse_GM30.ButtonNumber)
            {
                case (int)Class_Mouse_GM30.ButtonFunction.ButtonL:
                     if (bTemp)
                    {
                        _MainWindow.Device_Mouse_GM30.ButtonData_Temp[0] = Data;
                    }
                    else
                    {
                        _MainWindow.Device_Mouse_GM30.ButtonData[0] = Data;
                    }
                    break;
                case (int)Class_Mouse_GM30.ButtonFunction.ButtonR:
                     if (bTemp)
                    {
                        _MainWindow.Device_Mouse_GM30.ButtonData_Temp[1] = Data;
                    }
                    else
                    {
                        _MainWindow.Device_Mouse_GM30.ButtonData[1] = Data;
                    }
                    break;
                case (int)Class_Mouse_GM30.ButtonFunction.ButtonM:
                     if (bTemp)
                    {
                        _MainWindow.Device_Mouse_GM30.ButtonData_Temp[2] = Data;
                    }
                    else
                    {
                        _MainWindow.Device_Mouse_GM30.ButtonData[2] = Data;
                    }
                    break;
                case (int)Class_Mouse_GM30.ButtonFunction.ButtonBackward:
                     if (bTemp)
                    {
                        _MainWindow.Device_Mouse_GM30.ButtonData_Temp[3] = Data;
                    }
                    else
                    {
                        _MainWindow.Device_Mouse_GM30.ButtonData[3] = Data;
                    }
                    break;
                case (int)Class_Mouse_GM30.ButtonFunction.ButtonForward:
                     if (bTemp)
                    {
                        _MainWindow.Device_Mouse_GM30.ButtonData_Temp[4] = Data;
                    }
                    else
                    {
                        _MainWindow.Device_Mouse_GM30.ButtonData[4] = Data;
                    }
                    break;
            }
        }
        /// <summary>
        /// Writes the current ButtonNumber itself as its pending code, so a button set back to
        /// default gets its own function. For example, with the right-button row active, slot 1
        /// receives ButtonR.
        /// </summary>
        public void ButtonFunction_DefaultTemp()
        {
            byte index = _MainWindow.Device_Mouse_GM30.ButtonNumber;
            ModifyButton_Data(index, true);
        }

        /// <summary>
        /// Builds a row label from the localized button prefix, the mapped Data_Mouse_GM30 number
        /// and a function label, as "&lt;prefix&gt; &lt;n&gt; / &lt;label&gt;". A button with no
        /// macro slot (ButtonDataIndex 255) gets its own label for every listed code. When a macro
        /// slot is set, the mouse-button codes are not listed and fall through to the macro label.
        /// Labels read ButtonData, the committed copy, so pending edits do not show until they are
        /// committed.
        /// </summary>
        private void ButtonSetting_ChangeButtonString(int ButtonNumber, ref RadioButton button)
        {
            byte temp_ButtonData = 0;
            switch (ButtonNumber)
            {
                case (int)Class_Mouse_GM30.ButtonFunction.ButtonL:
                    ButtonNumber = (int)Class_Mouse_GM30.Data_Mouse_GM30.button01;
                    break;
                case (int)Class_Mouse_GM30.ButtonFunction.ButtonR:
                    ButtonNumber = (int)Class_Mouse_GM30.Data_Mouse_GM30.button02;
                    break;
                case (int)Class_Mouse_GM30.ButtonFunction.ButtonM:
                    ButtonNumber = (int)Class_Mouse_GM30.Data_Mouse_GM30.button03;
                    break;
                case (int)Class_Mouse_GM30.ButtonFunction.ButtonBackward:
                    ButtonNumber = (int)Class_Mouse_GM30.Data_Mouse_GM30.button04;
                    break;
                case (int)Class_Mouse_GM30.ButtonFunction.ButtonForward:
                    ButtonNumber = (int)Class_Mouse_GM30.Data_Mouse_GM30.button05;
                    break;
                default:
                    break;
            }
            temp_ButtonData = _MainWindow.Device_Mouse_GM30.ButtonData[ButtonNumber - 1];
            string temp_string = "";
            if (_MainWindow.Device_Mouse_GM30.ButtonDataIndex[ButtonNumber - 1] == 255)
            {
                switch (temp_ButtonData)
                {
                    case (int)Class_Mouse_GM30.ButtonFunction.ButtonL:
                        temp_string = TryFindResource("T_String_ButtonL") as string;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.ButtonR:
                        temp_string = TryFindResource("T_String_ButtonR") as string;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.ButtonM:
                        temp_string = TryFindResource("T_String_ButtonM") as string;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.ButtonBackward:
                        temp_string = TryFindResource("T_String_Backward") as string;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.ButtonForward:
                        temp_string = TryFindResource("T_String_Forward") as string;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.ButtonDefault:
                        temp_string = TryFindResource("T_String_Disable") as string;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.PLAY_PAUSE:
                        temp_string = TryFindResource("T_String_PlayPause") as string;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.STOP:
                        temp_string = TryFindResource("T_String_Stop") as string;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.PRE_TRACK:
                        temp_string = TryFindResource("T_String_PreTrack") as string;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.NEXT_TRACK:
                        temp_string = TryFindResource("T_String_NextTrack") as string;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.MUTE:
                        temp_string = TryFindResource("T_String_Mute") as string;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.VOL_DEC:
                        temp_string = TryFindResource("T_String_VolumeDown") as string;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.VOL_INC:
                        temp_string = TryFindResource("T_String_VolumeUp") as string;
                        break;
                    default:
                        temp_string = TryFindResource("T_String_Macro") as string;
                        break;
                }
            }
            else
            {
                switch (temp_ButtonData)
                {
                    case (int)Class_Mouse_GM30.ButtonFunction.ButtonDefault:
                        temp_string = TryFindResource("T_String_Disable") as string;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.PLAY_PAUSE:
                        temp_string = TryFindResource("T_String_PlayPause") as string;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.STOP:
                        temp_string = TryFindResource("T_String_Stop") as string;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.PRE_TRACK:
                        temp_string = TryFindResource("T_String_PreTrack") as string;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.NEXT_TRACK:
                        temp_string = TryFindResource("T_String_NextTrack") as string;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.MUTE:
                        temp_string = TryFindResource("T_String_Mute") as string;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.VOL_DEC:
                        temp_string = TryFindResource("T_String_VolumeDown") as string;
                        break;
                    case (int)Class_Mouse_GM30.ButtonFunction.VOL_INC:
                        temp_string = TryFindResource("T_String_VolumeUp") as string;
                        break;
                    default:
                        temp_string = TryFindResource("T_String_Macro") as string;
                        break;
                }
            }
            button.Content = TryFindResource("T_String_Button_") as string + " " + ButtonNumber.ToString() + " / " + temp_string;
        }

        /// <summary>
        /// Enforces the rule that at least one button keeps the left-click function, by counting
        /// the ButtonData_Temp slots whose code is not ButtonL. Slot 0 is counted only when it is
        /// not 0xFF, so 0xFF there keeps the count at 4 or less and the check passes. A count of 5
        /// shows the message and returns false. Otherwise all five pending codes are committed and
        /// it returns true, so callers get the commit as a side effect.
        /// </summary>
        private bool CheckButtonL()
        {
            int temp_num = 0;
            if (_MainWindow.Device_Mouse_GM30.ButtonData_Temp[0] != 0xFF)
            {
                if (_MainWindow.Device_Mouse_GM30.ButtonData_Temp[0] != (int)Class_Mouse_GM30.ButtonFunction.ButtonL)
                {
                    temp_num = temp_num + 1;
                }
            }
            if (_MainWindow.Device_Mouse_GM30.ButtonData_Temp[1] != (int)Class_Mouse_GM30.ButtonFunction.ButtonL)
            {
                temp_num = temp_num + 1;
            }
            if (_MainWindow.Device_Mouse_GM30.ButtonData_Temp[2] != (int)Class_Mouse_GM30.ButtonFunction.ButtonL)
            {
                temp_num = temp_num + 1;
            }
            if (_MainWindow.Device_Mouse_GM30.ButtonData_Temp[3] != (int)Class_Mouse_GM30.ButtonFunction.ButtonL)
            {
                temp_num = temp_num + 1;
            }
            if (_MainWindow.Device_Mouse_GM30.ButtonData_Temp[4] != (int)Class_Mouse_GM30.ButtonFunction.ButtonL)
            {
                temp_num = temp_num + 1;
            }
            if (temp_num == 5)
            {
                _MainWindow._content.Text = TryFindResource("T_String_NeedbuttonL") as string;
                _MainWindow.grid_PopMessage.Visibility = Visibility.Visible;

                for (int index = 0; index < 5; index++)
                {
                    // All pending edits are thrown away, not only the offending one: every slot
                    // goes back to its committed code.
                    _MainWindow.Device_Mouse_GM30.ButtonData_Temp[index] = _MainWindow.Device_Mouse_GM30.ButtonData[index];
                }
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 0;
                return false;
            }

            for (int index = 0; index < 5; index++)
            {
                // The commit: from here on, ButtonData holds the pending codes even though nothing
                // has been sent yet, and the row labels read this array.
                _MainWindow.Device_Mouse_GM30.ButtonData[index] = _MainWindow.Device_Mouse_GM30.ButtonData_Temp[index];
            }
            return true;
        }

        /// <summary>
        /// Relabels all five rows from ButtonData. These are the same calls that open
        /// UILoadDataFromProfile, without the polling-rate and DPI parts, and they are used after
        /// button or macro writes.
        /// </summary>
        private void UIButtonStringChange()
        {
            ButtonSetting_ChangeButtonString((int)Class_Mouse_GM30.ButtonFunction.ButtonL, ref RatioButton_ButtonSetting0);
            ButtonSetting_ChangeButtonString((int)Class_Mouse_GM30.ButtonFunction.ButtonR, ref RatioButton_ButtonSetting1);
            ButtonSetting_ChangeButtonString((int)Class_Mouse_GM30.ButtonFunction.ButtonM, ref RatioButton_ButtonSetting2);
            ButtonSetting_ChangeButtonString((int)Class_Mouse_GM30.ButtonFunction.ButtonBackward, ref RatioButton_ButtonSetting3);
            ButtonSetting_ChangeButtonString((int)Class_Mouse_GM30.ButtonFunction.ButtonForward, ref RatioButton_ButtonSetting4);
        }

        /// <summary>
        /// Checks the pending codes before any thread starts. On failure, feedback is turned back
        /// on and nothing is sent. On success, the page is disabled and Apply_Illumination runs on
        /// a new higher-priority thread, which turns the page and feedback back on when it is done.
        /// </summary>
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            ReadFeedbackData = false;
            //檢查是否有設定左鍵
            if (CheckButtonL())
            {
                Canvas_PopContent.IsEnabled = false;
                Thread_Reset = new Thread(new ThreadStart(Apply_Illumination));
                Thread_Reset.Priority = ThreadPriority.AboveNormal;
                Thread_Reset.Start();
            }
            else
            {
                ReadFeedbackData = true;
                return;
            }
        }

        /// <summary>
        /// Sends every button assignment to the device. Each of the five codes is sent as a plain
        /// button through SetButton or as a multimedia key through SetMultimedia, after any macro
        /// slot the button had has been cleared. A code from 1 to 5 is sent as a macro built from
        /// that button's saved rows. ButtonDataReal gives the button number passed to each device
        /// call. The method ends by restoring ButtonNumber, rereading the button data and
        /// relabelling the rows.
        /// </summary>
        private void Apply_Illumination()
        {
            // The pause happens off the UI thread. Everything after it runs inside
            // Dispatcher.Invoke, so this thread waits until the UI thread has finished the work.
            Thread.Sleep(100);
            Dispatcher.Invoke(new Action(() =>
            {
                _MainWindow.Device_Mouse_GM30.EnableRemoteControl();
                // CheckButtonL in the click handler has already committed these codes, so this
                // copy only makes sure both arrays are equal before sending.
                for (int index = 0; index < 5; index++)
                {
                    _MainWindow.Device_Mouse_GM30.ButtonData[index] = _MainWindow.Device_Mouse_GM30.ButtonData_Temp[index];
                }
                for (int ButtonIndex = 0; ButtonIndex < 5; ButtonIndex++)
                {
                    // The remote-control pair is opened again for each button but closed only
                    // once, after the loop.
                    _MainWindow.Device_Mouse_GM30.EnableRemoteControl();
                    // Plain-button range: ButtonL through ButtonForward + 1, where the extra code
                    // is the sixth entry of the mouse-button list, plus ButtonDefault.
                    if ((_MainWindow.Device_Mouse_GM30.ButtonData[ButtonIndex] >= (int)Class_Mouse_GM30.ButtonFunction.ButtonL && _MainWindow.Device_Mouse_GM30.ButtonData[ButtonIndex] <= (int)Class_Mouse_GM30.ButtonFunction.ButtonForward + 1)
                        || _MainWindow.Device_Mouse_GM30.ButtonData[ButtonIndex] == (int)Class_Mouse_GM30.ButtonFunction.ButtonDefault)
                    {
                        // A button that had a macro slot (any value other than 255) has that macro
                        // cleared on the device, and its slot is marked free before the new
                        // function is set.
                        if (_MainWindow.Device_Mouse_GM30.ButtonDataIndex[ButtonIndex] != 255)
                        {
                            _MainWindow.Device_Mouse_GM30.ClearMacro(_MainWindow.Device_Mouse_GM30.ButtonDataIndex[ButtonIndex]);
                            _MainWindow.Device_Mouse_GM30.ButtonDataIndex[ButtonIndex] = 255;
                        }
                        _MainWindow.Device_Mouse_GM30.SetButton(_MainWindow.Device_Mouse_GM30.ButtonDataReal[ButtonIndex], _MainWindow.Device_Mouse_GM30.ButtonData[ButtonIndex]);
                    }
                    else if (_MainWindow.Device_Mouse_GM30.ButtonData[ButtonIndex] >= (int)Class_Mouse_GM30.ButtonFunction.PLAY_PAUSE && _MainWindow.Device_Mouse_GM30.ButtonData[ButtonIndex] <= (int)Class_Mouse_GM30.ButtonFunction.VOL_INC)
                    {
                        if (_MainWindow.Device_Mouse_GM30.ButtonDataIndex[ButtonIndex] != 255)
                        {
                            _MainWindow.Device_Mouse_GM30.ClearMacro(_MainWindow.Device_Mouse_GM30.ButtonDataIndex[ButtonIndex]);
                            _MainWindow.Device_Mouse_GM30.ButtonDataIndex[ButtonIndex] = 255;
                        }
                        _MainWindow.Device_Mouse_GM30.SetMultimedia(_MainWindow.Device_Mouse_GM30.ButtonDataReal[ButtonIndex], _MainWindow.Device_Mouse_GM30.ButtonData[ButtonIndex]);
                    }
                    // Values 1 to 5 are stored as the button's macro slot in ButtonDataIndex, so a
                    // later send knows to clear it. The macro choice in the actions list writes 1.
                    if (_MainWindow.Device_Mouse_GM30.ButtonData[ButtonIndex] >= 1 && _MainWindow.Device_Mouse_GM30.ButtonData[ButtonIndex] <= 5)
                    {
                        _MainWindow.Device_Mouse_GM30.ButtonDataIndex[ButtonIndex] = _MainWindow.Device_Mouse_GM30.ButtonData[ButtonIndex];
                        // ButtonNumber is set to this button's real number so CheckButtonL and
                        // SetMacro act on it; after the loop it goes back to the selected row.
                        _MainWindow.Device_Mouse_GM30.ButtonNumber = _MainWindow.Device_Mouse_GM30.ButtonDataReal[ButtonIndex];
                        // Collapsing Macro_Apply and showing Button_Apply leaves the page in
                        // button mode after a macro is sent.
                        Macro_Apply.Visibility = Visibility.Collapsed;
                        Button_Apply.Visibility = Visibility.Visible;
                        // CheckButtonL reads and commits the whole ButtonData_Temp array again. If
                        // it fails, its message shows and this button's macro rows are not sent.
                        if (CheckButtonL())
                        {
                            _MainWindow.Device_Mouse_GM30.EnableRemoteControl();
                            if (_MainWindow.Device_Mouse_GM30.ButtonNumber == (int)Class_Mouse_GM30.ButtonFunction.ButtonL)
                            {
                                // The saved rows are copied into MacroData, not shared by
                                // reference, so later clears and edits of MacroData leave
                                // MacroData_temp1..5 as saved.
                                for (int RowIndex = 0; RowIndex < 20; RowIndex++)
                                {
                                    Array.Copy(_MainWindow.Device_Mouse_GM30.MacroData_temp1[RowIndex], _MainWindow.Device_Mouse_GM30.MacroData[RowIndex], 40);
                                }
                            }
                            else if (_MainWindow.Device_Mouse_GM30.ButtonNumber == (int)Class_Mouse_GM30.ButtonFunction.ButtonR)
                            {
                                for (int RowIndex = 0; RowIndex < 20; RowIndex++)
                                {
                                    Array.Copy(_MainWindow.Device_Mouse_GM30.MacroData_temp2[RowIndex], _MainWindow.Device_Mouse_GM30.MacroData[RowIndex], 40);
                                }
                            }
                            else if (_MainWindow.Device_Mouse_GM30.ButtonNumber == (int)Class_Mouse_GM30.ButtonFunction.ButtonM)
                            {
                                for (int RowIndex = 0; RowIndex < 20; RowIndex++)
                                {
                                    Array.Copy(_MainWindow.Device_Mouse_GM30.MacroData_temp3[RowIndex], _MainWindow.Device_Mouse_GM30.MacroData[RowIndex], 40);
                                }
                            }
                            else if (_MainWindow.Device_Mouse_GM30.ButtonNumber == (int)Class_Mouse_GM30.ButtonFunction.ButtonBackward)
                            {
                                for (int RowIndex = 0; RowIndex < 20; RowIndex++)
                                {
                                    Array.Copy(_MainWindow.Device_Mouse_GM30.MacroData_temp4[RowIndex], _MainWindow.Device_Mouse_GM30.MacroData[RowIndex], 40);
                                }
                            }
                            else if (_MainWindow.Device_Mouse_GM30.ButtonNumber == (int)Class_Mouse_GM30.ButtonFunction.ButtonForward)
                            {
                                for (int RowIndex = 0; RowIndex < 20; RowIndex++)
                                {
                                    Array.Copy(_MainWindow.Device_Mouse_GM30.MacroData_temp5[RowIndex], _MainWindow.Device_Mouse_GM30.MacroData[RowIndex], 40);
                                }
                            }
                            // The macro number sent is MacroNumber + 1, as in MacroIllumination;
                            // MacroNumber itself is kept by the device object.
                            _MainWindow.Device_Mouse_GM30.SetMacro(_MainWindow.Device_Mouse_GM30.ButtonNumber, Convert.ToByte(_MainWindow.Device_Mouse_GM30.MacroNumber + 1));
                        }
                        Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                        CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
                    }

                }
                _MainWindow.Device_Mouse_GM30.ButtonNumber = _MainWindow.Device_Mouse_GM30.Temp_ButtonNumber;
                // GetButtonData rereads the assignments, so the labels are built from the device's
                // state after the writes.
                _MainWindow.Device_Mouse_GM30.GetButtonData();
                UIButtonStringChange();

                _MainWindow.Device_Mouse_GM30.DisableRemoteControl();
                Canvas_PopContent.IsEnabled = true;
                ReadFeedbackData = true;
            }));
        }

        /// <summary>
        /// Switches the active DPI level on the device and saves at once, then shows that level's
        /// stored DPI. For example, choosing index 2 sends level 2, saves, stores DPILevel 2 and
        /// shows DPIData[2] on the slider. The early return while bFeedback is set keeps
        /// FeedbackData's own update of this combo from being sent back.
        /// </summary>
        private void ComboBox_DPISwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (bFeedback == true)
            {
                return;
            }
            _MainWindow.Device_Mouse_GM30.EnableRemoteControl();
            _MainWindow.Device_Mouse_GM30.SetDPILevel(Convert.ToByte(ComboBox_DPISwitch.SelectedIndex));
            // Save comes right after the level change, so a level switch is stored without
            // pressing Apply.
            _MainWindow.Device_Mouse_GM30.Save();
            _MainWindow.Device_Mouse_GM30.DPILevel = Convert.ToByte(ComboBox_DPISwitch.SelectedIndex);
            UILoadDataFromProfile_DPI();
            _MainWindow.Device_Mouse_GM30.DisableRemoteControl();
        }
        #endregion
        #region Sensor
        /// <summary>
        /// Starts Sensor_Illumination with the page disabled and feedback off; the worker turns
        /// both back on at its end.
        /// </summary>
        private void Sensor_Apply_Click(object sender, RoutedEventArgs e)
        {
            Canvas_PopContent.IsEnabled = false;
            ReadFeedbackData = false;
            Thread_Reset = new Thread(new ThreadStart(Sensor_Illumination));
            Thread_Reset.Priority = ThreadPriority.AboveNormal;
            Thread_Reset.Start();
        }

        /// <summary>
        /// Sends the DPI and polling rate from the sensor tab. The typed DPI is divided by 100 with
        /// integer division, clamped to levels 2 to 62, written back as a multiple of 100 and
        /// turned into a device byte by the table below. That byte is stored for the active level,
        /// and then the level, the polling rate and a save are sent. For example, "1550" gives 15,
        /// shown as "1500", and byte 33. The values are then reported to the SDK as action strings.
        /// </summary>
        private void Sensor_Illumination()
        {
            Thread.Sleep(100);
            Dispatcher.Invoke(new Action(() =>
            {
                _MainWindow.Device_Mouse_GM30.EnableRemoteControl();
                int tmp_CurValue = 0;
                // Text of 6300 or more gives a level above 62 and is clamped to 62; text below 200
                // is clamped to 2. So "9000" becomes level 62 and "150" becomes level 2.
                if (Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) / 100 > 62)
                {
                    Slider_DPI_All._slider.Value = 62;
                }
                else if (Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) / 100 < 2)
                {
                    Slider_DPI_All._slider.Value = 2;
                }
                else
                {
                    Slider_DPI_All._slider.Value = Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) / 100;
                }
                Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();
                // The text is now a multiple of 100, so subtracting the remainder changes nothing:
                // "1500" gives (1500 - 0) / 100 = 15 again.
                Slider_DPI_All._slider.Value = (Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) - Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) % 100) / 100;
                // Reverse of the table in UILoadDataFromProfile_DPI. Each level here must map to
                // the byte that the other table maps back to the same level.
                switch (Slider_DPI_All._slider.Value)
                {
                    case 2:
                        tmp_CurValue = 4;
                        break;
                    case 3:
                        tmp_CurValue = 6;
                        break;
                    case 4:
                        tmp_CurValue = 9;
                        break;
                    case 5:
                        tmp_CurValue = 11;
                        break;
                    case 6:
                        tmp_CurValue = 13;
                        break;
                    case 7:
                        tmp_CurValue = 15;
                        break;
                    case 8:
                        tmp_CurValue = 18;
                        break;
                    case 9:
                        tmp_CurValue = 20;
                        break;
                    case 10:
                        tmp_CurValue = 22;
                        break;
                    case 11:
                        tmp_CurValue = 24;
                        break;
                    case 12:
                        tmp_CurValue = 27;
                        break;
                    case 13:
                        tmp_CurValue = 29;
                        break;
                    case 14:
                        tmp_CurValue = 31;
                        break;
                    case 15:
                        tmp_CurValue = 33;
                        break;
                    case 16:
                        tmp_CurValue = 36;
                        break;
                    case 17:
                        tmp_CurValue = 38;
                        break;
                    case 18:
                        tmp_CurValue = 40;
                        break;
                    case 19:
                        tmp_CurValue = 43;
                        break;
                    case 20:
                        tmp_CurValue = 45;
                        break;
                    case 21:
                        tmp_CurValue = 47;
                        break;
                    case 22:
                        tmp_CurValue = 49;
                        break;
                    case 23:
                        tmp_CurValue = 52;
                        break;
                    case 24:
                        tmp_CurValue = 54;
                        break;
                    case 25:
                        tmp_CurValue = 56;
                        break;
                    case 26:
                        tmp_CurValue = 58;
                        break;
                    case 27:
                        tmp_CurValue = 61;
                        break;
                    case 28:
                        tmp_CurValue = 63;
                        break;
                    case 29:
                        tmp_CurValue = 65;
                        break;
                    case 30:
                        tmp_CurValue = 67;
                        break;
                    case 31:
                        tmp_CurValue = 70;
                        break;
                    case 32:
                        tmp_CurValue = 72;
                        break;
                    case 33:
                        tmp_CurValue = 74;
                        break;
                    case 34:
                        tmp_CurValue = 77;
                        break;
                    case 35:
                        tmp_CurValue = 79;
                        break;
                    case 36:
                        tmp_CurValue = 81;
                        break;
                    case 37:
                        tmp_CurValue = 83;
                        break;
                    case 38:
                        tmp_CurValue = 86;
                        break;
                    case 39:
                        tmp_CurValue = 88;
                        break;
                    case 40:
                        tmp_CurValue = 90;
                        break;
                    case 41:
                        tmp_CurValue = 92;
                        break;
                    case 42:
                        tmp_CurValue = 95;
                        break;
                    case 43:
                        tmp_CurValue = 97;
                        break;
                    case 44:
                        tmp_CurValue = 99;
                        break;
                    case 45:
                        tmp_CurValue = 102;
                        break;
                    case 46:
                        tmp_CurValue = 104;
                        break;
                    case 47:
                        tmp_CurValue = 106;
                        break;
                    case 48:
                        tmp_CurValue = 108;
                        break;
                    case 49:
                        tmp_CurValue = 111;
                        break;
                    case 50:
                        tmp_CurValue = 113;
                        break;
                    case 51:
                        tmp_CurValue = 115;
                        break;
                    case 52:
                        tmp_CurValue = 117;
                        break;
                    case 53:
                        tmp_CurValue = 120;
                        break;
                    case 54:
                        tmp_CurValue = 122;
                        break;
                    case 55:
                        tmp_CurValue = 124;
                        break;
                    case 56:
                        tmp_CurValue = 127;
                        break;
                    case 57:
                        tmp_CurValue = 129;
                        break;
                    case 58:
                        tmp_CurValue = 131;
                        break;
                    case 59:
                        tmp_CurValue = 133;
                        break;
                    case 60:
                        tmp_CurValue = 135;
                        break;
                    case 61:
                        tmp_CurValue = 138;
                        break;
                    case 62:
                        tmp_CurValue = 140;
                        break;
                    // The clamping above keeps the level between 2 and 62, and each of those
                    // levels has a case, so the default leaves tmp_CurValue at 0 only for a level
                    // outside that range.
                    default:
                        break;
                }
                // Only the entry for the active DPI level is replaced; the other levels keep what
                // the device last reported.
                _MainWindow.Device_Mouse_GM30.DPIData[_MainWindow.Device_Mouse_GM30.DPILevel] = (byte)tmp_CurValue;
                _MainWindow.Device_Mouse_GM30.SetDPILevel(_MainWindow.Device_Mouse_GM30.DPILevel);
                // PollingRate was set by ComboBox_PollingRateSwitch_SelectionChanged when the
                // combo changed, and it is sent here even if only the DPI was edited.
                _MainWindow.Device_Mouse_GM30.SetPollingRate(_MainWindow.Device_Mouse_GM30.PollingRate);
                _MainWindow.Device_Mouse_GM30.Save();
                _MainWindow.Device_Mouse_GM30.DisableRemoteControl();

                // Indexes 0 to 3 pair with action names ending in 1000, 500, 250 and 125. The same
                // index set PollingRate to 1, 2, 4 or 8.
                switch (ComboBox_PollingRateSwitch.SelectedIndex)
                {
                    case 0:
                        _MainWindow.SendActionToSDK("Mouse_PollingRate_GM30_1000");
                        break;
                    case 1:
                        _MainWindow.SendActionToSDK("Mouse_PollingRate_GM30_500");
                        break;
                    case 2:
                        _MainWindow.SendActionToSDK("Mouse_PollingRate_GM30_250");
                        break;
                    case 3:
                        _MainWindow.SendActionToSDK("Mouse_PollingRate_GM30_125");
                        break;
                    default:
                        break;
                }

                // The DPI action name carries the normalized text, for example
                // Mouse_DPI_GM30_1500.
                _MainWindow.SendActionToSDK("Mouse_DPI_GM30_" + Slider_DPI_All.TextBox_DPI.Text);
                ReadFeedbackData = true;
                Canvas_PopContent.IsEnabled = true;
            }));
        }

        /// <summary>
        /// Stores 2 to the power of the combo index, so index 0 gives 1 and index 3 gives 8.
        /// Nothing is sent until Sensor_Apply_Click runs.
        /// </summary>
        private void ComboBox_PollingRateSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _MainWindow.Device_Mouse_GM30.PollingRate = Convert.ToByte(Math.Pow(2, ComboBox_PollingRateSwitch.SelectedIndex));
        }
        #endregion
        #region MacroSetting
        private void ComboBox_MacroStitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Rebuilds the editor list from MacroData, the 20 rows of 40 bytes read from the device or
        /// an import. Each step takes four bytes: the code, a press or release flag, and a delay in
        /// two bytes, low byte first, stored doubled. Codes 0, 0xFF and the multimedia codes are
        /// skipped. A step's delay bytes hold the wait before the next shown step, so each step
        /// takes the delay read from the step before it, and the first gets 0.
        /// </summary>
        private void ShowMacro()
        {
            int MacroModifyKey = 0;
            int nextdelaytime = 0;
            for (int RowIndex = 0; RowIndex < 20; RowIndex++)
            {
                for (int ButtonIndex = 0; ButtonIndex < 40; ButtonIndex = ButtonIndex + 4)
                {
                    if (_MainWindow.Device_Mouse_GM30.MacroData[RowIndex][ButtonIndex] != 0
                       && _MainWindow.Device_Mouse_GM30.MacroData[RowIndex][ButtonIndex] != 0xFF
                       && _MainWindow.Device_Mouse_GM30.MacroData[RowIndex][ButtonIndex] != (int)Class_Mouse_GM30.ButtonFunction.PLAY_PAUSE
                       && _MainWindow.Device_Mouse_GM30.MacroData[RowIndex][ButtonIndex] != (int)Class_Mouse_GM30.ButtonFunction.STOP
                       && _MainWindow.Device_Mouse_GM30.MacroData[RowIndex][ButtonIndex] != (int)Class_Mouse_GM30.ButtonFunction.PRE_TRACK
                       && _MainWindow.Device_Mouse_GM30.MacroData[RowIndex][ButtonIndex] != (int)Class_Mouse_GM30.ButtonFunction.NEXT_TRACK
                       && _MainWindow.Device_Mouse_GM30.MacroData[RowIndex][ButtonIndex] != (int)Class_Mouse_GM30.ButtonFunction.MUTE
                       && _MainWindow.Device_Mouse_GM30.MacroData[RowIndex][ButtonIndex] != (int)Class_Mouse_GM30.ButtonFunction.VOL_DEC
                       && _MainWindow.Device_Mouse_GM30.MacroData[RowIndex][ButtonIndex] != (int)Class_Mouse_GM30.ButtonFunction.VOL_INC)
                    {
                        // Each entry gets a new step object. The shared MacroOneStep_Mouse
                        // reference is set to null after use, so the list holds the step.
                        HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);
                        HookHandle.GM30HIDCode = _MainWindow.Device_Mouse_GM30.MacroData[RowIndex][ButtonIndex];
                        // A release adds the localized Release prefix and a press adds the Press
                        // prefix. GM30_MacroData later tells them apart by finding the Release
                        // text in the label.
                        if (_MainWindow.Device_Mouse_GM30.MacroData[RowIndex][ButtonIndex + 1] == (int)Class_Mouse_GM30.MacroRelease.UP)
                        {
                            HookHandle.Mouse_keyString = TryFindResource("T_String_Release") as string + " ";//"Release ";
                            HookHandle.Mouse_isdown = false;
                        }
                        else if (_MainWindow.Device_Mouse_GM30.MacroData[RowIndex][ButtonIndex + 1] == (int)Class_Mouse_GM30.MacroRelease.DOWN)
                        {
                            HookHandle.Mouse_keyString = TryFindResource("T_String_Press") as string + " ";//"Press ";
                            HookHandle.Mouse_isdown = true;
                        }
                        HookHandle.MacroOneStep_Mouse._delaytime = nextdelaytime;
                        MacroModifyKey++;
                        // The five mouse-button codes get fixed labels; any other code is named
                        // through Scan2Hid from its HID value.
                        if (HookHandle.GM30HIDCode == (int)Class_Mouse_GM30.ButtonFunction.ButtonL)
                        {
                            HookHandle.Mouse_keyString += "Mouse L";
                        }
                        else if (HookHandle.GM30HIDCode == (int)Class_Mouse_GM30.ButtonFunction.ButtonR)
                        {
                            HookHandle.Mouse_keyString += "Mouse R";
                        }
                        else if (HookHandle.GM30HIDCode == (int)Class_Mouse_GM30.ButtonFunction.ButtonM)
                        {
                            HookHandle.Mouse_keyString += "Mouse M";
                        }
                        else if (HookHandle.GM30HIDCode == (int)Class_Mouse_GM30.ButtonFunction.ButtonBackward)
                        {
                            HookHandle.Mouse_keyString += "Mouse X1";
                        }
                        else if (HookHandle.GM30HIDCode == (int)Class_Mouse_GM30.ButtonFunction.ButtonForward)
                        {
                            HookHandle.Mouse_keyString += "Mouse X2";
                        }
                        else
                        {
                            HookHandle.Mouse_keyString += _MainWindow.Scan2Hid.GetKeyNameFromHid(HookHandle.GM30HIDCode);
                        }

                        HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                        // Index counts only the steps that are shown, starting at 1, so skipped
                        // entries leave no gaps. GM30_MacroData places each step back by this
                        // index.
                        HookHandle.MacroOneStep_Mouse.index = MacroModifyKey;
                        HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.GM30HIDCode;
                        HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);
                        // Four strings per step, in the order index, label, delay, code. The move
                        // and delete handlers address them as 4 * step + 0 to 3, so this order
                        // must stay.
                        HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                        HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                        HookHandle.Mouse_myStringLists.Add(nextdelaytime.ToString());
                        HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());
                        // Worked example: bytes 88 and 2 give (88 + 2 * 256) / 2 = 300 ms, which
                        // becomes the delay of the next shown step.
                        nextdelaytime = (_MainWindow.Device_Mouse_GM30.MacroData[RowIndex][ButtonIndex + 2] + _MainWindow.Device_Mouse_GM30.MacroData[RowIndex][ButtonIndex + 3] * 256) / 2;
                        HookHandle.MacroOneStep_Mouse = null;

                    }
                }
            }

        }

        /// <summary>
        /// Opens the macro editor for the current row. It clears the shared step lists and shows
        /// the editor and the record box. It saves the z-index of StackPanel_Rename and sends that
        /// panel behind the editor. It then binds the list view, reads the button's macro from the
        /// device into MacroData and lists it through ShowMacro. The editor opens in recorded-delay
        /// mode.
        /// </summary>
        private void Button_Macro_Editor_Click(object sender, RoutedEventArgs e)
        {
            // UI_Platform 2 gets a white editor background; other values keep the background set
            // in XAML.
            if (DataCenter.PlatformInfo.UI_Platform == 2)
                Canvas_MacroSetting.Background = new SolidColorBrush(Color.FromRgb(255, 255, 255));
            #region macro flag
            HookHandle.Mouse_MacroAllStepList.Clear();
            HookHandle.Mouse_myStringLists.Clear();
            #endregion
            Macro_Apply.Visibility = Visibility.Visible;
            Button_Apply.Visibility = Visibility.Collapsed;
            this.Canvas_MacroSetting.Visibility = Visibility.Visible;
            MacroSettingBorder.Visibility = Visibility.Visible;
            Zindex_temp = Canvas.GetZIndex(StackPanel_Rename);
            Canvas.SetZIndex(StackPanel_Rename, -1);
            this.CheckBox_MacroRecord.Visibility = Visibility.Visible;
            this.RadioButton_RecordDelayTime.IsChecked = true;
            this.ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
            _MainWindow.Device_Mouse_GM30.EnableRemoteControl();
            // GetMacro fills MacroData for the current ButtonNumber, and ShowMacro reads it right
            // after.
            _MainWindow.Device_Mouse_GM30.GetMacro(_MainWindow.Device_Mouse_GM30.ButtonNumber);
            _MainWindow.Device_Mouse_GM30.DisableRemoteControl();
            ShowMacro();
        }

        /// <summary>
        /// Packs the editor's steps back into MacroData, the reverse of ShowMacro. Step n (counted
        /// from 1) goes to row (n - 1) / 10 at column ((n - 1) % 10) * 4, so step 11 starts row 1
        /// at column 0. Its delay, clamped to 1..16000 ms and doubled, goes into the delay bytes of
        /// step n - 1. For example, a 300 ms delay on step 11 gives 600, stored as 88 and 2 at row
        /// 0, columns 38 and 39.
        /// </summary>
        private void GM30_MacroData()
        {
            for (int RowIndex = 0; RowIndex < 20; RowIndex++)
            {
                // All 800 bytes are zeroed first, so steps removed since the last pack do not
                // remain.
                Array.Clear(_MainWindow.Device_Mouse_GM30.MacroData[RowIndex], 0, 40);
            }
            // The step count becomes the macro length that Button_Export_Click writes as the
            // second field.
            _MainWindow.Device_Mouse_GM30.GM30MacroLength = Convert.ToByte(HookHandle.Mouse_MacroAllStepList.Count);
            foreach (var connectivityItem in HookHandle.Mouse_MacroAllStepList)
            {
                //填入巨集內容
                _MainWindow.Device_Mouse_GM30.MacroData[(connectivityItem.index - 1) / 10][((connectivityItem.index - 1) % 10) * 4] = connectivityItem.MouseHIDCode;
                // Press and release are told apart only by the localized Release text inside the
                // label, so labels must keep the prefixes that ShowMacro and ShowMacroList give
                // them.
                if (connectivityItem.instruction.IndexOf(TryFindResource("T_String_Release") as string) > -1)
                {
                    _MainWindow.Device_Mouse_GM30.MacroData[(connectivityItem.index - 1) / 10][1 + ((connectivityItem.index - 1) % 10) * 4] = (int)Class_Mouse_GM30.MacroRelease.UP;
                }
                else
                {
                    _MainWindow.Device_Mouse_GM30.MacroData[(connectivityItem.index - 1) / 10][1 + ((connectivityItem.index - 1) % 10) * 4] = (int)Class_Mouse_GM30.MacroRelease.DOWN;
                }
                // The delay comes from the step's delayHighByte and delayLowByte, combined as high
                // times 256 plus low.
                int delaytime = (connectivityItem.delayHighByte * 256 + connectivityItem.delayLowByte);
                // Zero becomes 1 and anything from 16000 up becomes 16000, so the doubled value
                // lies between 2 and 32000 and fits in two bytes.
                if (delaytime == 0)
                {
                    delaytime = 1;
                }
                if (delaytime >= 16000)
                {
                    delaytime = 16000;
                }

                delaytime = delaytime * 2;
                // The delay belongs to the gap before this step, so it is stored in the previous
                // step's slot. Step 1 has no slot before it, and its delay is not stored.
                if (connectivityItem.index > 1)
                {
                    _MainWindow.Device_Mouse_GM30.MacroData[(connectivityItem.index - 2) / 10][2 + ((connectivityItem.index - 2) % 10) * 4] = Convert.ToByte(delaytime % 256);
                    _MainWindow.Device_Mouse_GM30.MacroData[(connectivityItem.index - 2) / 10][3 + ((connectivityItem.index - 2) % 10) * 4] = Convert.ToByte(delaytime / 256);
                }
            }
        }

        /// <summary>
        /// Loads a macro written by Button_Export_Click. The file text is decrypted and split on
        /// commas into the mouse type, the macro length, and then the MacroData byte values in row
        /// order. A file for another mouse type shows the data error and changes nothing. Otherwise
        /// the step lists and MacroData are cleared, refilled and listed through ShowMacro.
        /// </summary>
        private void Button_Import_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog file = new OpenFileDialog();
            if ((bool)file.ShowDialog())
            {
                using (FileStream fs = File.OpenRead(file.FileName))
                {
                    Byte[] stream = new byte[fs.Length];
                    fs.Read(stream, 0, stream.Length);
                    try
                    {
                    // Decrypt with true is the counterpart of the Encrypt call in
                    // Button_Export_Click.
                    string[] str2 = CryptorEngine.Decrypt(Encoding.UTF8.GetString(stream, 0, stream.Length), true).Split(',');
                    // The first field must equal the name of MouseType, the same text that Export
                    // writes first.
                    if (str2[0] != Convert.ToString(_MainWindow.MouseType))
                    {
                        _MainWindow._content.Text = TryFindResource("StringDataError") as string; ;
                        _MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                        return;
                    }
                    else
                    {
                        // The current steps are dropped only after the type check passes, so a
                        // file for another type leaves the editor as it was.
                        HookHandle.Mouse_MacroAllStepList.Clear();
                        HookHandle.Mouse_myStringLists.Clear();

                        for (int row = 0; row < 20; row++)
                        {
                            Array.Clear(_MainWindow.Device_Mouse_GM30.MacroData[row], 0, 40);
                        }
                        //取巨集長度
                        int MacroLength = Convert.ToByte(str2[1]);
                        // columnindex runs over the fields in row order. The copy stops once
                        // columnindex / 4 exceeds MacroLength, so a length of 3 reads fields 0 to
                        // 15, and every later row breaks at its first column.
                        int columnindex = 0;
                        for (int row = 0; row < 20; row++)
                        {
                            for (int column = 0; column < 40; column++)
                            {
                                if (((columnindex) / 4) > MacroLength)
                                {
                                    break;
                                }
                                // Field 2 + columnindex is byte columnindex of the flattened 20 by
                                // 40 array; for example, field 42 lands in row 1, column 0.
                                _MainWindow.Device_Mouse_GM30.MacroData[row][column] = Convert.ToByte(str2[2 + columnindex]);
                                columnindex++;
                            }
                        }
                        ShowMacro();
                    }
                    }
                    catch (Exception)
                    {
                        // A file that fails to decrypt, has too few fields or a value above 255
                        // shows the data error in place of throwing out of the click handler.
                        _MainWindow._content.Text = TryFindResource("StringDataError") as string;
                        _MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the editor's current macro to a file the user picks. GM30_MacroData packs the
        /// steps, and the text is the mouse type name, the step count and all 800 bytes of
        /// MacroData, each followed by a comma, encrypted with CryptorEngine. The plain text begins
        /// like "&lt;type&gt;,3,&lt;byte0&gt;,&lt;byte1&gt;,".
        /// </summary>
        private void Button_Export_Click(object sender, RoutedEventArgs e)
        {
            string temp_MacroData = "";
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.FileName = "Macro";
            // The text is built up in GM30MacroData on the device object. It is reset here so an
            // earlier export does not carry over.
            _MainWindow.Device_Mouse_GM30.GM30MacroData = Convert.ToString(_MainWindow.MouseType) + ",";
            GM30_MacroData();
            _MainWindow.Device_Mouse_GM30.GM30MacroData = _MainWindow.Device_Mouse_GM30.GM30MacroData + _MainWindow.Device_Mouse_GM30.GM30MacroLength.ToString() + ",";
            for (int Row = 0; Row < 20; Row++)
            {
                for (int Column = 0; Column < 40; Column++)
                {
                    _MainWindow.Device_Mouse_GM30.GM30MacroData = _MainWindow.Device_Mouse_GM30.GM30MacroData + _MainWindow.Device_Mouse_GM30.MacroData[Row][Column].ToString() + ",";
                }
            }
            temp_MacroData = _MainWindow.Device_Mouse_GM30.GM30MacroData;
            dlg.DefaultExt = ".txt";
            dlg.Filter = "Text documents (.txt)|*.txt";
            if ((bool)dlg.ShowDialog())
            {
                // An existing file has its attributes set to Normal, which clears read-only, and
                // is deleted, so WriteAllText then creates a new file.
                if (File.Exists(dlg.FileName))
                {
                    File.SetAttributes(dlg.FileName, FileAttributes.Normal);
                    File.Delete(dlg.FileName);
                }
                File.WriteAllText(dlg.FileName, CryptorEngine.Encrypt(temp_MacroData, true));
            }
        }

        /// <summary>
        /// Moves the selected step up one place by swapping its label, delay and code strings with
        /// the step above. The index strings stay in place, so the numbering stays 1, 2, 3. The
        /// step list is then rebuilt from the strings and the selection follows the moved step. For
        /// example, with row 2 selected, strings 9 to 11 swap with strings 5 to 7.
        /// </summary>
        private void Button_UpLine_Click(object sender, RoutedEventArgs e)
        {
            int tmp_index = ListView_MacroSetting.SelectedIndex;
            if (tmp_index >= 1)
            {
                HookHandle.MacroOneStep MacroStep = new HookHandle.MacroOneStep(0);
                // A temporary step holds the upper step's three fields during the swap.
                MacroStep._delaytime = int.Parse(HookHandle.Mouse_myStringLists[((tmp_index - 1) * 4) + 2]);
                MacroStep.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[((tmp_index - 1) * 4) + 3]);
                MacroStep.instruction = HookHandle.Mouse_myStringLists[((tmp_index - 1) * 4) + 1];
                HookHandle.Mouse_myStringLists[((tmp_index - 1) * 4) + 2] = HookHandle.Mouse_myStringLists[(tmp_index * 4) + 2];
                HookHandle.Mouse_myStringLists[((tmp_index - 1) * 4) + 3] = HookHandle.Mouse_myStringLists[(tmp_index * 4) + 3];
                HookHandle.Mouse_myStringLists[((tmp_index - 1) * 4) + 1] = HookHandle.Mouse_myStringLists[(tmp_index * 4) + 1];

                HookHandle.Mouse_myStringLists[(tmp_index * 4) + 2] = MacroStep._delaytime.ToString();
                HookHandle.Mouse_myStringLists[(tmp_index * 4) + 3] = MacroStep.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[(tmp_index * 4) + 1] = MacroStep.instruction;

                // Rebuilding every step from the strings keeps Mouse_MacroAllStepList, which the
                // list view shows, in the same order as Mouse_myStringLists.
                HookHandle.Mouse_MacroAllStepList.Clear();
                for (int Index = 0; Index < HookHandle.Mouse_myStringLists.Count; Index = Index + 4)
                {
                    HookHandle.MacroOneStep MacroStep2 = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(MacroStep2);
                    MacroStep2._delaytime = int.Parse(HookHandle.Mouse_myStringLists[Index + 2]);
                    MacroStep2.index = int.Parse(HookHandle.Mouse_myStringLists[Index]);
                    MacroStep2.instruction = HookHandle.Mouse_myStringLists[Index + 1];
                    MacroStep2.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[Index + 3]);
                    ListView_MacroSetting.ScrollIntoView(MacroStep2);
                }
                ListView_MacroSetting.SelectedIndex = tmp_index - 1;
                // UpdateLayout makes the item container exist before focus is given to it.
                ListView_MacroSetting.UpdateLayout();
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
            }
            else
            {
                // On the top row nothing moves; focus only goes back to that row.
                if (ListView_MacroSetting.SelectedIndex == 0)
                {
                    (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(0) as ListViewItem).Focus();
                }
            }
        }

        /// <summary>
        /// Mirror of the move up, for the step below. The bound Count / 4 - 1 keeps the last step
        /// from moving down: with 5 steps (20 strings), rows 0 to 3 can move.
        /// </summary>
        private void Button_DownLine_Click(object sender, RoutedEventArgs e)
        {
            int tmp_index = ListView_MacroSetting.SelectedIndex;
            if (tmp_index >= 0
                && tmp_index < HookHandle.Mouse_myStringLists.Count / 4 - 1)
            {
                HookHandle.MacroOneStep MacroStep = new HookHandle.MacroOneStep(0);
                MacroStep._delaytime = int.Parse(HookHandle.Mouse_myStringLists[((tmp_index + 1) * 4) + 2]);
                MacroStep.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[((tmp_index + 1) * 4) + 3]);
                MacroStep.instruction = HookHandle.Mouse_myStringLists[((tmp_index + 1) * 4) + 1];
                HookHandle.Mouse_myStringLists[((tmp_index + 1) * 4) + 2] = HookHandle.Mouse_myStringLists[(tmp_index * 4) + 2];
                HookHandle.Mouse_myStringLists[((tmp_index + 1) * 4) + 3] = HookHandle.Mouse_myStringLists[(tmp_index * 4) + 3];
                HookHandle.Mouse_myStringLists[((tmp_index + 1) * 4) + 1] = HookHandle.Mouse_myStringLists[(tmp_index * 4) + 1];

                HookHandle.Mouse_myStringLists[(tmp_index * 4) + 2] = MacroStep._delaytime.ToString();
                HookHandle.Mouse_myStringLists[(tmp_index * 4) + 3] = MacroStep.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[(tmp_index * 4) + 1] = MacroStep.instruction;


                HookHandle.Mouse_MacroAllStepList.Clear();
                for (int Index = 0; Index < HookHandle.Mouse_myStringLists.Count; Index = Index + 4)
                {
                    HookHandle.MacroOneStep MacroStep2 = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(MacroStep2);
                    MacroStep2._delaytime = int.Parse(HookHandle.Mouse_myStringLists[Index + 2]);
                    MacroStep2.index = int.Parse(HookHandle.Mouse_myStringLists[Index]);
                    MacroStep2.instruction = HookHandle.Mouse_myStringLists[Index + 1];
                    MacroStep2.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[Index + 3]);
                    ListView_MacroSetting.ScrollIntoView(MacroStep2);
                }
                ListView_MacroSetting.SelectedIndex = tmp_index + 1;
                ListView_MacroSetting.UpdateLayout();
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
            }
            else
            {
                // On the last row nothing moves; focus only goes back to that row.
                if (ListView_MacroSetting.SelectedIndex >= 0
                    && ListView_MacroSetting.SelectedIndex == HookHandle.Mouse_MacroAllStepList.Count - 1)
                {
                    (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1) as ListViewItem).Focus();
                }
            }
        }

        /// <summary>
        /// Removes the selected step. Walking the four-string blocks, it copies each later step's
        /// label, delay and code one block up, past the deleted one, then drops the last four
        /// strings. The index strings are not touched, so the remaining steps keep the numbers 1 to
        /// n - 1. For example, deleting row 1 of three steps leaves the old steps 1 and 3, numbered
        /// 1 and 2.
        /// </summary>
        private void Button_DeleteLine_Click(object sender, RoutedEventArgs e)
        {
            int tmp_index = ListView_MacroSetting.SelectedIndex;
            if (tmp_index >= 0)
            {
                HookHandle.Mouse_MacroAllStepList.Clear();
                int Mylimit = HookHandle.Mouse_myStringLists.Count;
                int tmp_deleteindex = 0, tmp_index2 = 0;
                // tmp_deleteindex is the source block and Index is the target block. They are
                // equal until the deleted block is reached, after which the source runs one block
                // ahead.
                for (int Index = 0; Index < HookHandle.Mouse_myStringLists.Count - 4; Index = Index + 4)
                {
                    if (Index == tmp_index * 4)
                    {
                        tmp_deleteindex = tmp_deleteindex + 4;
                    }
                    HookHandle.Mouse_myStringLists[Index + 1] = HookHandle.Mouse_myStringLists[tmp_deleteindex + 1];
                    HookHandle.Mouse_myStringLists[Index + 2] = HookHandle.Mouse_myStringLists[tmp_deleteindex + 2];
                    HookHandle.Mouse_myStringLists[Index + 3] = HookHandle.Mouse_myStringLists[tmp_deleteindex + 3];
                    tmp_deleteindex = tmp_deleteindex + 4;
                    tmp_index2++;
                }
                // Removing from the end in descending order keeps the earlier positions valid
                // between the calls.
                HookHandle.Mouse_myStringLists.RemoveAt(Mylimit - 1);
                HookHandle.Mouse_myStringLists.RemoveAt(Mylimit - 2);
                HookHandle.Mouse_myStringLists.RemoveAt(Mylimit - 3);
                HookHandle.Mouse_myStringLists.RemoveAt(Mylimit - 4);
                for (int Index = 0; Index < HookHandle.Mouse_myStringLists.Count; Index = Index + 4)
                {
                    HookHandle.MacroOneStep MacroStep2 = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(MacroStep2);
                    MacroStep2._delaytime = int.Parse(HookHandle.Mouse_myStringLists[Index + 2]);
                    MacroStep2.index = int.Parse(HookHandle.Mouse_myStringLists[Index]);
                    MacroStep2.instruction = HookHandle.Mouse_myStringLists[Index + 1];
                    MacroStep2.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[Index + 3]);
                    ListView_MacroSetting.ScrollIntoView(MacroStep2);
                }
                // If the selection reads -1 after this, the else branch selects the last remaining
                // row, when there is one.
                ListView_MacroSetting.SelectedIndex = tmp_index;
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
        /// Button_Back_Click runs first and packs the editor into MacroData and into the current
        /// row's saved copy. MacroIllumination then sends it from a worker thread.
        /// </summary>
        private void Button_MacroApply_Click(object sender, RoutedEventArgs e)
        {
            Canvas_PopContent.IsEnabled = false;
            Button_Back_Click(null, null);
            ReadFeedbackData = false;
            Thread_Reset = new Thread(new ThreadStart(MacroIllumination));
            Thread_Reset.Priority = ThreadPriority.AboveNormal;
            Thread_Reset.Start();
        }

        /// <summary>
        /// Sends all five button assignments as Apply_Illumination does, but without its macro
        /// branch. It then packs the editor steps and sends them as the macro for the current
        /// ButtonNumber, rereads the button data and relabels the rows. The editor closes and
        /// StackPanel_Rename gets its saved z-index back whether or not CheckButtonL passes.
        /// </summary>
        private void MacroIllumination()
        {
            Thread.Sleep(100);
            Dispatcher.Invoke(new Action(() =>
            {
                #region 實作功能
                for (int index = 0; index < 5; index++)
                {
                    _MainWindow.Device_Mouse_GM30.ButtonData[index] = _MainWindow.Device_Mouse_GM30.ButtonData_Temp[index];
                }
                for (int ButtonIndex = 0; ButtonIndex < 5; ButtonIndex++)
                {
                    // The remote-control pair is opened for each button; DisableRemoteControl is
                    // called only inside the CheckButtonL branch below.
                    _MainWindow.Device_Mouse_GM30.EnableRemoteControl();
                    if ((_MainWindow.Device_Mouse_GM30.ButtonData[ButtonIndex] >= (int)Class_Mouse_GM30.ButtonFunction.ButtonL && _MainWindow.Device_Mouse_GM30.ButtonData[ButtonIndex] <= (int)Class_Mouse_GM30.ButtonFunction.ButtonForward + 1)
                        || _MainWindow.Device_Mouse_GM30.ButtonData[ButtonIndex] == (int)Class_Mouse_GM30.ButtonFunction.ButtonDefault)
                    {
                        if (_MainWindow.Device_Mouse_GM30.ButtonDataIndex[ButtonIndex] != 255)
                        {
                            _MainWindow.Device_Mouse_GM30.ClearMacro(_MainWindow.Device_Mouse_GM30.ButtonDataIndex[ButtonIndex]);
                            _MainWindow.Device_Mouse_GM30.ButtonDataIndex[ButtonIndex] = 255;
                        }
                        _MainWindow.Device_Mouse_GM30.SetButton(_MainWindow.Device_Mouse_GM30.ButtonDataReal[ButtonIndex], _MainWindow.Device_Mouse_GM30.ButtonData[ButtonIndex]);
                    }
                    else if (_MainWindow.Device_Mouse_GM30.ButtonData[ButtonIndex] >= (int)Class_Mouse_GM30.ButtonFunction.PLAY_PAUSE && _MainWindow.Device_Mouse_GM30.ButtonData[ButtonIndex] <= (int)Class_Mouse_GM30.ButtonFunction.VOL_INC)
                    {
                        if (_MainWindow.Device_Mouse_GM30.ButtonDataIndex[ButtonIndex] != 255)
                        {
                            _MainWindow.Device_Mouse_GM30.ClearMacro(_MainWindow.Device_Mouse_GM30.ButtonDataIndex[ButtonIndex]);
                            _MainWindow.Device_Mouse_GM30.ButtonDataIndex[ButtonIndex] = 255;
                        }
                        _MainWindow.Device_Mouse_GM30.SetMultimedia(_MainWindow.Device_Mouse_GM30.ButtonDataReal[ButtonIndex], _MainWindow.Device_Mouse_GM30.ButtonData[ButtonIndex]);
                    }

                }
                Macro_Apply.Visibility = Visibility.Collapsed;
                Button_Apply.Visibility = Visibility.Visible;
                if (CheckButtonL())
                {
                    _MainWindow.Device_Mouse_GM30.EnableRemoteControl();
                    // GM30_MacroData runs again after Button_Back_Click, so MacroData matches the
                    // step list at the moment of sending.
                    GM30_MacroData();
                    _MainWindow.Device_Mouse_GM30.SetMacro(_MainWindow.Device_Mouse_GM30.ButtonNumber, Convert.ToByte(_MainWindow.Device_Mouse_GM30.MacroNumber + 1));
                    _MainWindow.Device_Mouse_GM30.GetButtonData();
                    UIButtonStringChange();
                    _MainWindow.Device_Mouse_GM30.DisableRemoteControl();
                }
                Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                MacroSettingBorder.Visibility = Visibility.Collapsed;
                Canvas.SetZIndex(StackPanel_Rename, Zindex_temp);
                CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
                ReadFeedbackData = true;
                Canvas_PopContent.IsEnabled = true;
                #endregion
            }));
        }
        /// <summary>
        /// Low-level mouse hook, active only while recording. It turns button messages into macro
        /// steps through the shared HookHandle state. X buttons are decoded from the hook data, so
        /// they are recorded wherever the pointer is.
        /// </summary>
        private int MouseHookProc(int nCode, Int32 wParam, IntPtr lParam)
        {
            int tmpmsg = wParam;
            switch (tmpmsg)
            {
                case WM_LBUTTONDOWN:
                    // Left-button events over the record checkbox are skipped, so the click that
                    // stops recording is not stored as a step. The right and middle buttons are
                    // recorded anywhere.
                    if (CheckBox_MacroRecord.IsMouseOver == false)
                    {
                        HookHandle.Mouse_keyString = "Press Mouse L";
                        HookHandle.Mouse_isdown = true;
                        HookHandle.Mouse_showString = true;
                        HookHandle.GM30HIDCode = (byte)Class_Mouse_GM30.ButtonFunction.ButtonL;
                    }
                    break;
                case WM_RBUTTONDOWN:
                    HookHandle.Mouse_keyString = "Press Mouse R";
                    HookHandle.Mouse_isdown = true;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM30HIDCode = (byte)Class_Mouse_GM30.ButtonFunction.ButtonR;
                    break;
                case WM_MBUTTONDOWN:
                    HookHandle.Mouse_keyString = "Press Mouse M";
                    HookHandle.Mouse_isdown = true;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM30HIDCode = (byte)Class_Mouse_GM30.ButtonFunction.ButtonM;
                    break;
                case WM_LBUTTONUP:
                    if (CheckBox_MacroRecord.IsMouseOver == false)
                    {
                        HookHandle.Mouse_keyString = "Release Mouse L";
                        HookHandle.Mouse_isdown = false;
                        HookHandle.Mouse_showString = true;
                        HookHandle.GM30HIDCode = (byte)Class_Mouse_GM30.ButtonFunction.ButtonL;
                    }
                    break;
                case WM_RBUTTONUP:
                    HookHandle.Mouse_keyString = "Release Mouse R";
                    HookHandle.Mouse_isdown = false;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM30HIDCode = (byte)Class_Mouse_GM30.ButtonFunction.ButtonR;
                    break;
                case WM_MBUTTONUP:
                    HookHandle.Mouse_keyString = "Release Mouse M";
                    HookHandle.Mouse_isdown = false;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM30HIDCode = (byte)Class_Mouse_GM30.ButtonFunction.ButtonM;
                    break;
                case WM_XBUTTONDOWN:
                    SetXButtonStep(lParam, true);
                    break;
                case WM_XBUTTONUP:
                    SetXButtonStep(lParam, false);
                    break;
                default:
                    break;
            }
            // When this event produced a step, the last key press or release is copied into its
            // tracker. All four trackers are cleared when no key is held (PressCount 0), in the
            // same way as in KeyboardHookProc.
            if (HookHandle.Mouse_showString == true)
            {
                // The step limit is copied from the device object on each recorded event and
                // passed to ShowMacroList below.
                HookHandle.MaxMacroNumber = _MainWindow.Device_Mouse_GM30.MaxMacroNumber;
                if (HookHandle.Mouse_isdown == true)
                {
                    HookHandle.Mouse_tempKeyPress = HookHandle.Mouse_KeyPress;
                }
                else
                {
                    HookHandle.Mouse_tempKeyRelease = HookHandle.Mouse_KeyRelease;
                }
                if (HookHandle.Mouse_PressCount == 0)
                {
                    HookHandle.Mouse_tempKeyPress = 0;
                    HookHandle.Mouse_tempKeyRelease = 0;
                    HookHandle.Mouse_KeyPress = 0;
                    HookHandle.Mouse_KeyRelease = 0;
                }
            }
            // ShowMacroList is called for every hook event but adds a step only when
            // Mouse_showString is set, and it clears the flag afterwards.
            ShowMacroList(HookHandle.MaxMacroNumber);
            return 0;
        }
        /// <summary>
        /// Records an X-button event. ReadXButton gives 1 or 2 from the hook data, and anything
        /// else is ignored. X1 is stored with the ButtonBackward code and X2 with ButtonForward,
        /// labelled "Press Mouse X1", "Release Mouse X2" and so on, the same labels ShowMacro uses
        /// for those codes.
        /// </summary>
        private void SetXButtonStep(IntPtr lParam, bool isDown)
        {
            int xButton = HookHandle.ReadXButton(lParam);
            if (xButton != 1 && xButton != 2)
            {
                return;
            }
            HookHandle.Mouse_keyString = (isDown ? "Press Mouse X" : "Release Mouse X") + xButton;
            HookHandle.GM30HIDCode = (byte)(xButton == 1 ? Class_Mouse_GM30.ButtonFunction.ButtonBackward : Class_Mouse_GM30.ButtonFunction.ButtonForward);
            HookHandle.Mouse_showString = true;
            HookHandle.Mouse_isdown = isDown;
        }
        /// <summary>
        /// Records key presses and releases while recording is on. A press is shown only when its
        /// virtual-key code differs from the last recorded press, so holding a key adds one step.
        /// Mouse_PressCount counts held keys; when it reaches 0, the trackers reset so the same key
        /// can be recorded again. A fixed list of virtual-key codes is never recorded.
        /// </summary>
        private int KeyboardHookProc(int nCode, Int32 wParam, IntPtr lParam)
        {
            // lParam points at the hook's keyboard data, which is copied into a struct before
            // vkCode and scanCode are read.
            HookHandle.KeyboardHookStruct KItmp = (HookHandle.KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(HookHandle.KeyboardHookStruct));
            if (wParam == HookHandle.WM_KEYDOWN || wParam == HookHandle.WM_SYSKEYDOWN)
            {
                HookHandle.Mouse_KeyPress = KItmp.vkCode;
                // Codes in this list are skipped on press. The release branch below tests
                // Mouse_KeyPress, the last press, against the same list.
                if (HookHandle.Mouse_KeyPress != 0x5d
                && HookHandle.Mouse_KeyPress != 0xc1
                && HookHandle.Mouse_KeyPress != 0xeb
                && HookHandle.Mouse_KeyPress != 0xEC
                && HookHandle.Mouse_KeyPress != 0xED
                && HookHandle.Mouse_KeyPress != 0xEE
                && HookHandle.Mouse_KeyPress != 0xFF)
                {
                    HookHandle.Mouse_keyString = TryFindResource("T_String_Press") as string + " "; //"Press ";
                    HookHandle.Mouse_isdown = true;
                    // Auto-repeat sends the same key-down again while the key is held; comparing
                    // it with the last recorded press drops those repeats.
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
            else if (wParam == HookHandle.WM_KEYUP || wParam == HookHandle.WM_SYSKEYUP)
            {
                HookHandle.Mouse_KeyRelease = KItmp.vkCode;
                if (HookHandle.Mouse_KeyPress != 0x5d
                && HookHandle.Mouse_KeyPress != 0xc1
                && HookHandle.Mouse_KeyPress != 0xeb
                && HookHandle.Mouse_KeyPress != 0xEC
                && HookHandle.Mouse_KeyPress != 0xED
                && HookHandle.Mouse_KeyPress != 0xEE
                && HookHandle.Mouse_KeyPress != 0xFF)
                {
                    HookHandle.Mouse_keyString = TryFindResource("T_String_Release") as string + " "; //"Release ";
                    HookHandle.Mouse_isdown = false;
                    // A release equal to the last recorded release is not shown.
                    if (HookHandle.Mouse_tempKeyRelease != HookHandle.Mouse_KeyRelease)
                    {
                        HookHandle.Mouse_showString = true;
                    }
                    else
                    {
                        HookHandle.Mouse_showString = false;
                    }
                    HookHandle.Mouse_Buttondown = false;
                    // PressCount goes down on every release that passes the list check, balancing
                    // the increments for new presses.
                    HookHandle.Mouse_PressCount--;
                }
            }
            if (HookHandle.Mouse_showString == true)
            {
                // These scan codes are named and converted through Scan2Hid from the virtual-key
                // code; every other key is named and converted from its scan code.
                switch (KItmp.scanCode)
                {
                    case 0x01:
                    case 0x37:
                    case 0x47:
                    case 0x48:
                    case 0x49:
                    case 0x4b:
                    case 0x4d:
                    case 0x4f:
                    case 0x50:
                    case 0x51:
                    case 0x52:
                    case 0x53:
                        HookHandle.Mouse_keyString += _MainWindow.Scan2Hid.Transfrom_string(KItmp.vkCode);
                        HookHandle.MaxMacroNumber = _MainWindow.Device_Mouse_GM30.MaxMacroNumber;
                        // GM30HIDCode is the code that ShowMacroList stores in the step and that
                        // GM30_MacroData later writes into MacroData.
                        HookHandle.GM30HIDCode = (byte)_MainWindow.Scan2Hid.Transfrom(KItmp.vkCode);
                        break;
                    default:
                        HookHandle.Mouse_keyString += _MainWindow.Scan2Hid.GetKeyNameFromPS2(KItmp.scanCode);
                        HookHandle.MaxMacroNumber = _MainWindow.Device_Mouse_GM30.MaxMacroNumber;
                        HookHandle.GM30HIDCode = (byte)_MainWindow.Scan2Hid.TransfromHID_PS2(KItmp.scanCode);
                        break;
                }

                if (HookHandle.Mouse_isdown == true)
                {
                    HookHandle.Mouse_tempKeyPress = HookHandle.Mouse_KeyPress;
                }
                else
                {
                    HookHandle.Mouse_tempKeyRelease = HookHandle.Mouse_KeyRelease;
                }
                // With no key held, all trackers reset, so the next press of any key, even the
                // same one, is recorded.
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
        /// Appends one step when a hook has set Mouse_showString. In recorded mode the delay is the
        /// time since the previous event. In assigned mode it is the typed value for presses and 0
        /// for releases. The first event gets 0. The delay is rounded down to a multiple of 10 and
        /// capped at 16000 ms, so 1234.7 ms gives 1234 and then 1230. When MaxMacroCount is above 0
        /// and is reached, recording stops and the limit message shows.
        /// </summary>
        private void ShowMacroList(int MaxMacroCount)
        {
            if (HookHandle.Mouse_showString == true)
            {
                // The flag is cleared first, so a later hook event with no new step does not add
                // this one again.
                HookHandle.Mouse_showString = false;
                double delaytime = 0;
                _MainWindow.endTime = System.DateTime.Now;
                if (this.RadioButton_RecordDelayTime.IsChecked == true)
                {
                    if (HookHandle.Mouse_bFirstKeyRecord)
                    {
                        HookHandle.Mouse_bFirstKeyRecord = false;
                        delaytime = 0;
                    }
                    else
                    {
                        delaytime = Math.Floor((_MainWindow.endTime - _MainWindow.beginTime).TotalMilliseconds);
                    }
                }
                else if (this.RadioButton_AssignDelayTime.IsChecked == true)
                {
                    // An empty assigned delay is set to "0". This event then keeps delay 0 and
                    // does not clear the first-key flag.
                    if (this.TextBox_AssignDelayTime.Text == "")
                    {
                        this.TextBox_AssignDelayTime.Text = "0";
                    }
                    else if (HookHandle.Mouse_bFirstKeyRecord)
                    {
                        HookHandle.Mouse_bFirstKeyRecord = false;
                        delaytime = 0;
                    }
                    else if (HookHandle.Mouse_isdown)
                    {
                        delaytime = Convert.ToDouble(this.TextBox_AssignDelayTime.Text);
                    }
                    else
                    {
                        delaytime = 0;
                    }
                }
                // beginTime is set only after the delay is worked out, so the next step's delay
                // spans the gap from this event to that one.
                _MainWindow.beginTime = System.DateTime.Now;
                HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);
                HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);


                // Index is the step's position in the list view plus 1, which relies on
                // ListView_MacroSetting being bound to Mouse_MacroAllStepList, as the record and
                // editor handlers set it.
                HookHandle.MacroOneStep_Mouse.index = this.ListView_MacroSetting.Items.IndexOf(HookHandle.MacroOneStep_Mouse) + 1;
                HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                HookHandle.MacroOneStep_Mouse._delaytime = Convert.ToInt32(delaytime) - (Convert.ToInt32(delaytime) % 10);
                if (HookHandle.MacroOneStep_Mouse._delaytime >= 16000)
                {
                    HookHandle.MacroOneStep_Mouse._delaytime = 16000;
                }
                HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.GM30HIDCode;
                this.ListView_MacroSetting.ScrollIntoView(HookHandle.MacroOneStep_Mouse);

                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse._delaytime.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());
                HookHandle.Mouse_MacroCount++;
                HookHandle.MacroOneStep_Mouse = null;
                // Unchecking the box with Mouse_MacroStop set makes CheckBox_MacroRecord_Unchecked
                // remove the hooks even when the last input came from the keyboard.
                if (MaxMacroCount > 0
                    && HookHandle.Mouse_MacroCount >= MaxMacroCount)
                {
                    // Mouse_MacroStop is set before the uncheck, so the Unchecked handler takes
                    // its stop branch.
                    HookHandle.Mouse_MacroStop = true;
                    this.CheckBox_MacroRecord.IsChecked = false;
                    _MainWindow._content.Text = TryFindResource("T_String_MaxMacro") as string + " " + MaxMacroCount.ToString();
                    _MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Starts recording unless the box was toggled from the keyboard, so Space or Enter on the
        /// focused box cannot start it. The controls that would change the macro are disabled, the
        /// counters and lists are reset, and low-level keyboard and mouse hooks are installed for
        /// all threads with this module's handle.
        /// </summary>
        private void CheckBox_MacroRecord_Checked(object sender, RoutedEventArgs e)
        {
            if (!(InputManager.Current.MostRecentInputDevice is KeyboardDevice))
            {
                _Border.Visibility = Visibility.Visible;

                Macro_Apply.IsEnabled = false;
                Button_Default.IsEnabled = false;
                Button_Rename.IsEnabled = false;
                HookHandle.Mouse_MacroStop = false;
                HookHandle.Mouse_MacroCount = 0;
                this.ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
                this.TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                HookHandle.Mouse_bFirstKeyRecord = true;
                HookHandle.Mouse_MacroAllStepList.Clear();
                HookHandle.Mouse_myStringLists.Clear();
                using (Process curProcess = Process.GetCurrentProcess())
                using (ProcessModule curModule = curProcess.MainModule)
                {
                    // The delegates are kept in HookHandle fields, so they stay referenced for as
                    // long as the hooks point at them.
                    HookHandle.m_KbdHookProc = new HookHandle.HookProc(this.KeyboardHookProc);
                    HookHandle.m_MsHookProc = new HookHandle.HookProc(this.MouseHookProc);
                    HookHandle.m_KbdHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_KEYBOARD_LL, HookHandle.m_KbdHookProc, HookHandle.GetModuleHandle(curModule.ModuleName), 0);
                    HookHandle.m_MsHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_MOUSE_LL, HookHandle.m_MsHookProc, HookHandle.GetModuleHandle(curModule.ModuleName), 0);
                }
                this.RadioButton_RecordDelayTime.IsEnabled = false;
                this.RadioButton_AssignDelayTime.IsEnabled = false;
                this.TextBox_AssignDelayTime.IsEnabled = false;
            }
        }

        /// <summary>
        /// Stops recording only when the change did not come from the keyboard or when code stopped
        /// recording through Mouse_MacroStop. A keyboard toggle checks the box again, and that
        /// Checked call does nothing because the keyboard was the last input, so the hooks stay
        /// installed. Otherwise both hooks are removed, their handles are zeroed, and the controls
        /// are enabled again.
        /// </summary>
        private void CheckBox_MacroRecord_Unchecked(object sender, RoutedEventArgs e)
        {
            //若不是鍵盤按下空白鍵或是Enter鍵
            if (InputManager.Current.MostRecentInputDevice is KeyboardDevice && HookHandle.Mouse_MacroStop == false)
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
                this.ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;

                this.TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                // Each handle is set to 0 right after it is unhooked.
                HookHandle.UnhookWindowsHookEx(HookHandle.m_KbdHookHandle);
                HookHandle.m_KbdHookHandle = 0;
                HookHandle.UnhookWindowsHookEx(HookHandle.m_MsHookHandle);
                HookHandle.m_MsHookHandle = 0;
                this.RadioButton_RecordDelayTime.IsEnabled = true;
                this.RadioButton_AssignDelayTime.IsEnabled = true;
                this.TextBox_AssignDelayTime.IsEnabled = true;
                Button_Macro_Import.IsEnabled = true;
                Button_Macro_Export.IsEnabled = true;
            }
        }

        /// <summary>
        /// Clicking into the delay box selects assigned-delay mode.
        /// </summary>
        private void TextBox_AssignDelayTime_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.RadioButton_AssignDelayTime.IsChecked = true;
        }

        /// <summary>
        /// Keeps the assigned delay between 0 and 16000. Empty text becomes "0", values above 16000
        /// become "16000", and text that Convert.ToInt32 cannot parse is logged and reset to "0".
        /// Each reset raises this handler once more, and that second run leaves the text alone.
        /// </summary>
        private void TextBox_AssignDelayTime_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (this.TextBox_AssignDelayTime.Text == "")
                {
                    this.TextBox_AssignDelayTime.Text = "0";
                }
                else if (Convert.ToInt32(TextBox_AssignDelayTime.Text) > 16000)
                {
                    this.TextBox_AssignDelayTime.Text = "16000";
                }
            }
            catch (Exception Err)
            {
                DataCenter._MainWindow.WriteLog("AssignDelayTime_TextChanged Error" + Err.Message);
                DataCenter._MainWindow.WriteLog("AssignDelayTime_TextChanged Input" + TextBox_AssignDelayTime.Text);
                this.TextBox_AssignDelayTime.Text = "0";
            }
        }

        //選完顆功能後，可以把設定抓進來設定
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            // Closes the macro editor and returns to button mode. It then packs the editor steps
            // into MacroData and copies them into the saved set for the row in Temp_ButtonNumber:
            // MacroData_temp1 to MacroData_temp5 belong to ButtonL, ButtonR, ButtonM,
            // ButtonBackward and ButtonForward. Apply_Illumination later sends a button's macro
            // from that saved set.
            Canvas_MacroSetting.Visibility = Visibility.Collapsed;
            MacroSettingBorder.Visibility = Visibility.Collapsed;
            Canvas.SetZIndex(StackPanel_Rename, Zindex_temp);
            CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
            Macro_Apply.Visibility = Visibility.Collapsed;
            Button_Apply.Visibility = Visibility.Visible;
            GM30_MacroData();
            // The copies go element by element, so each saved set stays separate from MacroData,
            // which the next editor session overwrites.
            if (_MainWindow.Device_Mouse_GM30.Temp_ButtonNumber == (int)Class_Mouse_GM30.ButtonFunction.ButtonL)
            {
                for (int RowIndex = 0; RowIndex < 20; RowIndex++)
                {
                    for (int ButtonIndex = 0; ButtonIndex < 40; ButtonIndex++)
                    {
                        _MainWindow.Device_Mouse_GM30.MacroData_temp1[RowIndex][ButtonIndex] = _MainWindow.Device_Mouse_GM30.MacroData[RowIndex][ButtonIndex];
                    }
                }
            }
            else if (_MainWindow.Device_Mouse_GM30.Temp_ButtonNumber == (int)Class_Mouse_GM30.ButtonFunction.ButtonR)
            {
                for (int RowIndex = 0; RowIndex < 20; RowIndex++)
                {
                    for (int ButtonIndex = 0; ButtonIndex < 40; ButtonIndex++)
                    {
                        _MainWindow.Device_Mouse_GM30.MacroData_temp2[RowIndex][ButtonIndex] = _MainWindow.Device_Mouse_GM30.MacroData[RowIndex][ButtonIndex];
                    }
                }
            }
            else if (_MainWindow.Device_Mouse_GM30.Temp_ButtonNumber == (int)Class_Mouse_GM30.ButtonFunction.ButtonM)
            {
                for (int RowIndex = 0; RowIndex < 20; RowIndex++)
                {
                    for (int ButtonIndex = 0; ButtonIndex < 40; ButtonIndex++)
                    {
                        _MainWindow.Device_Mouse_GM30.MacroData_temp3[RowIndex][ButtonIndex] = _MainWindow.Device_Mouse_GM30.MacroData[RowIndex][ButtonIndex];
                    }
                }
            }
            else if (_MainWindow.Device_Mouse_GM30.Temp_ButtonNumber == (int)Class_Mouse_GM30.ButtonFunction.ButtonBackward)
            {
                for (int RowIndex = 0; RowIndex < 20; RowIndex++)
                {
                    for (int ButtonIndex = 0; ButtonIndex < 40; ButtonIndex++)
                    {
                        _MainWindow.Device_Mouse_GM30.MacroData_temp4[RowIndex][ButtonIndex] = _MainWindow.Device_Mouse_GM30.MacroData[RowIndex][ButtonIndex];
                    }
                }
            }
            else if (_MainWindow.Device_Mouse_GM30.Temp_ButtonNumber == (int)Class_Mouse_GM30.ButtonFunction.ButtonForward)
            {
                for (int RowIndex = 0; RowIndex < 20; RowIndex++)
                {
                    for (int ButtonIndex = 0; ButtonIndex < 40; ButtonIndex++)
                    {
                        _MainWindow.Device_Mouse_GM30.MacroData_temp5[RowIndex][ButtonIndex] = _MainWindow.Device_Mouse_GM30.MacroData[RowIndex][ButtonIndex];
                    }
                }
            }
        }

        /// <summary>
        /// Saves an open macro first, switches to the Buttons tab, disables the page and starts
        /// Reset_Illumination on a worker thread.
        /// </summary>
        private void Button_Reset_Click(object sender, RoutedEventArgs e)
        {
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
            {
                Button_Back_Click(sender, e);
            }
            this.RadioButton_Buttons.IsChecked = true;
            Canvas_PopContent.IsEnabled = false;
            Thread_Reset = new Thread(new ThreadStart(Reset_Illumination));
            Thread_Reset.Priority = ThreadPriority.AboveNormal;
            Thread_Reset.Start();
        }

        /// <summary>
        /// Restores defaults. Every button's pending and committed codes go back to ButtonDataReal
        /// with no macro slot, the device is reset, and the local folder is deleted. After a 100 ms
        /// pause on the UI thread, the method reloads from the device, rebuilds the profile list
        /// from files, selects profile 0, row 0 and the left-button action, and recreates the
        /// folder.
        /// </summary>
        private void Reset_Illumination()
        {
            string temp_ProfileName = "";
            Thread.Sleep(100);
            Dispatcher.Invoke(new Action(() =>
            {
                #region 實作功能
                if (MacroSettingBorder.Visibility == Visibility.Visible)
                {
                    MacroSettingBorder.Visibility = Visibility.Collapsed;
                    Canvas.SetZIndex(StackPanel_Rename, Zindex_temp);
                }
                _MainWindow.SetMysticLightSync(CMD_SetLED_PreSync, "0D30");
                for (int index = 0; index < 5; index++)
                {
                    // ButtonDataReal serves as each slot's default function here, so after the
                    // reset the pending and committed codes equal it and no slot holds a macro.
                    _MainWindow.Device_Mouse_GM30.ButtonDataIndex[index] = 255;
                    _MainWindow.Device_Mouse_GM30.ButtonData[index] = _MainWindow.Device_Mouse_GM30.ButtonDataReal[index];
                    _MainWindow.Device_Mouse_GM30.ButtonData_Temp[index] = _MainWindow.Device_Mouse_GM30.ButtonDataReal[index];
                }
                // The device is reset after the local arrays, and the reload below then reads the
                // device's state after the reset.
                _MainWindow.Device_Mouse_GM30.Reset();

                //刪除資料
                if (Directory.Exists(Path.GetPathRoot(System.Environment.GetFolderPath(System.Environment.SpecialFolder.System)) + "PELRAVEL\\PELRAVEL Center\\Gaming Gear\\GM30"))
                {
                    // Deletes the fixed folder and everything in it; DirectoryDetect at the end
                    // creates it again, empty.
                    Directory.Delete(Path.GetPathRoot(System.Environment.GetFolderPath(System.Environment.SpecialFolder.System)) + "PELRAVEL\\PELRAVEL Center\\Gaming Gear\\GM30", true);
                }
                // This sleep runs on the UI thread, since it is inside Dispatcher.Invoke, so the
                // page stays frozen for that time.
                Thread.Sleep(100);
                //讀取Device資料結構已經存好的資料
                LoadDataFromDevice();
                //利用上面資料來更新UI
                UILoadDataFromProfile();

                this.ComboBox_Profile.ItemsSource = null;
                ListData.Clear();
                // Same rebuild as in the constructor, so slots whose files remain keep their saved
                // names.
                for (int index = 1; index < 4; index++)
                {
                    temp_ProfileName = "";
                    if (File.Exists(_MainWindow.GearPath + _MainWindow.MouseType.ToString() + "\\" + _MainWindow.MouseType.ToString() + "_Profile" + index.ToString()))
                    {
                        using (StreamReader sr = new StreamReader(_MainWindow.GearPath + _MainWindow.MouseType.ToString() + "\\" + _MainWindow.MouseType.ToString() + "_Profile" + index.ToString()))
                        {
                            temp_ProfileName = sr.ReadLine();
                            sr.Close();
                        }
                    }
                    if (temp_ProfileName != "")
                    {
                        ListData.Add(new ComboData { Value = temp_ProfileName });
                    }
                    else
                    {
                        ListData.Add(new ComboData { Value = TryFindResource("T_String_Profile_") as string + " " + index.ToString() });
                    }
                }
                //資料綁定
                this.ComboBox_Profile.ItemsSource = ListData;
                this.ComboBox_Profile.DisplayMemberPath = "Value";
                // Setting -1 first makes the following 0 a real change, so
                // ComboBox_Profile_SelectionChanged runs even when profile 0 was already selected.
                // That handler ignores the -1 itself.
                ComboBox_Profile.SelectedIndex = -1;
                ComboBox_Profile.SelectedIndex = 0;
                // Row 0 with the mouse-button action and its first entry matches the state after
                // the reset, where every slot holds its ButtonDataReal code.
                this.RatioButton_ButtonSetting0.IsChecked = true;
                this.ComboBox_ActionsSelector.SelectedIndex = 1;
                this.ComboBox_MouseButtonSelector.SelectedIndex = 0;
                // Recreates the folder deleted earlier in this reset.
                DirectoryDetect();

                Canvas_PopContent.IsEnabled = true;
                #endregion
            }));
        }
        #endregion
        #region rename region
        /// <summary>
        /// Opens the rename box over the profile combo and disables recording while the name is
        /// edited. IsEdit keeps the box open if it loses focus.
        /// </summary>
        private void Button_Rename_Checked(object sender, RoutedEventArgs e)
        {
            IsEdit = true;
            Button_Rename.Style = (Style)TryFindResource("Gaming_Style_Button_Profile_Edit_save");
            TextBox_Rename.Margin = new Thickness(-630, 0, 0, 0);
            Border_Disable.Visibility = Visibility.Visible;
            BottomLine.Visibility = Visibility.Visible;
            CheckBox_MacroRecord.IsEnabled = false;

            TextBox_Rename.Visibility = Visibility.Visible;
            TextBox_Rename.Focus();
        }

        /// <summary>
        /// Saves the typed name. Blank text becomes the default label for the slot, the name is
        /// written as the first line of the slot's file, and the list entry is updated. For
        /// example, with index 1 selected and an empty box, "&lt;label&gt; 2" is saved to the
        /// _Profile2 file.
        /// </summary>
        private void Button_Rename_Unchecked(object sender, RoutedEventArgs e)
        {
            IsEdit = false;
            Button_Rename.Style = (Style)TryFindResource("Gaming_Style_Button_Profile_Edit");

            Border_Disable.Visibility = Visibility.Collapsed;
            BottomLine.Visibility = Visibility.Collapsed;
            CheckBox_MacroRecord.IsEnabled = true;


            TextBox_Rename.Visibility = Visibility.Collapsed;
            if (String.IsNullOrEmpty(TextBox_Rename.Text) || String.IsNullOrWhiteSpace(TextBox_Rename.Text))
            {
                TextBox_Rename.Text = TryFindResource("T_String_Profile_") as string + " " + (ComboBox_Profile.SelectedIndex + 1).ToString();
            }
            // The index is read before ItemsSource is cleared, because detaching the list clears
            // the selection.
            int OriginalIndex = ComboBox_Profile.SelectedIndex;
            DirectoryDetect();
            // OpenOrCreate writes from the start of an existing file without cutting it. The
            // readers take only the first line, so text left over from a longer old name sits
            // after the new line break and is not read.
            using (FileStream fs = new FileStream(_MainWindow.GearPath + _MainWindow.MouseType.ToString() + "\\" + _MainWindow.MouseType.ToString() + "_Profile" + (ComboBox_Profile.SelectedIndex + 1).ToString(), FileMode.OpenOrCreate))
            {
                //存檔
                using (StreamWriter sw = new StreamWriter(fs))
                {
                    sw.WriteLine(TextBox_Rename.Text);
                }
            }
            // Detaching the list and attaching it again makes the combo show the new Value.
            // Setting SelectedIndex back runs ComboBox_Profile_SelectionChanged again, which
            // reloads the profile data without switching the device, because the slot matches.
            this.ComboBox_Profile.ItemsSource = null;
            ListData[OriginalIndex].Value = TextBox_Rename.Text;
            this.ComboBox_Profile.ItemsSource = ListData;
            ComboBox_Profile.SelectedIndex = OriginalIndex;
            Border_Caret.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Hides the box when focus leaves, unless a rename is in progress or the box is already
        /// hidden.
        /// </summary>
        private void TextBox_Rename_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            if (TextBox_Rename.Visibility != Visibility.Visible)
            {
                return;
            }
            if (IsEdit)
            {
                return;
            }
            Border_Caret.Visibility = Visibility.Collapsed;
            TextBox_Rename.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Loads the current profile name and selects all of it, so typing replaces the name.
        /// </summary>
        private void TextBox_Rename_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
            // SelectedIndex must be 0 to 2 here, because it indexes ListData directly.
            TextBox_Rename.Text = ListData[ComboBox_Profile.SelectedIndex].Value;
            TextBox_Rename.Select(0, TextBox_Rename.Text.Length);
        }

        /// <summary>
        /// Return or Tab saves the name in the same way as Button_Rename_Unchecked and enables the
        /// rename button and the record box again.
        /// </summary>
        private void TextBox_Rename_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                _Border.Visibility = Visibility.Collapsed;

                Button_Rename.IsEnabled = true;
                CheckBox_MacroRecord.IsEnabled = true;

                TextBox_Rename.Visibility = Visibility.Collapsed;
                if (String.IsNullOrEmpty(TextBox_Rename.Text) || String.IsNullOrWhiteSpace(TextBox_Rename.Text))
                {
                    TextBox_Rename.Text = TryFindResource("T_String_Profile_") as string + " " + (ComboBox_Profile.SelectedIndex + 1).ToString();
                }
                int OriginalIndex = ComboBox_Profile.SelectedIndex;
                DirectoryDetect();
                using (FileStream fs = new FileStream(_MainWindow.GearPath + _MainWindow.MouseType.ToString() + "\\" + _MainWindow.MouseType.ToString() + "_Profile" + (ComboBox_Profile.SelectedIndex + 1).ToString(), FileMode.OpenOrCreate))
                {
                    //存檔
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        sw.WriteLine(TextBox_Rename.Text);
                    }
                }
                this.ComboBox_Profile.ItemsSource = null;
                ListData[OriginalIndex].Value = TextBox_Rename.Text;
                this.ComboBox_Profile.ItemsSource = ListData;
                ComboBox_Profile.SelectedIndex = OriginalIndex;
                Border_Caret.Visibility = Visibility.Collapsed;
            }
        }

        #endregion

        /// <summary>
        /// Maps the mouse-button list index to a code and stores it as the pending code for the
        /// current row. Indexes 0 to 4 give ButtonL through ButtonForward, and 5 gives
        /// ButtonForward + 1, the extra code that Apply_Illumination sends with SetButton. Any
        /// other index stores 0.
        /// </summary>
        private void ButtonFunction_Buttons()
        {
            byte temp_ButtonData = 0;
            switch (ComboBox_MouseButtonSelector.SelectedIndex)
            {
                case 0:
                    temp_ButtonData = (byte)Class_Mouse_GM30.ButtonFunction.ButtonL;
                    break;
                case 1:
                    temp_ButtonData = (byte)Class_Mouse_GM30.ButtonFunction.ButtonR;
                    break;
                case 2:
                    temp_ButtonData = (byte)Class_Mouse_GM30.ButtonFunction.ButtonM;
                    break;
                case 3:
                    temp_ButtonData = (byte)Class_Mouse_GM30.ButtonFunction.ButtonBackward;
                    break;
                case 4:
                    temp_ButtonData = (byte)Class_Mouse_GM30.ButtonFunction.ButtonForward;
                    break;
                case 5:
                    temp_ButtonData = (byte)((int)Class_Mouse_GM30.ButtonFunction.ButtonForward + 1);
                    break;
            }
            ModifyButton_Data(temp_ButtonData, true);
        }

        /// <summary>
        /// Each change in the mouse-button list replaces the pending code at once; nothing reaches
        /// the device before an apply.
        /// </summary>
        private void ComboBox_MouseButtonSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ButtonFunction_Buttons();
        }

        /// <summary>
        /// Same for the multimedia list. Indexes 0 to 6 give PLAY_PAUSE, STOP, PRE_TRACK,
        /// NEXT_TRACK, MUTE, VOL_DEC and VOL_INC, the codes that ButtonUILoadDataFromProfile maps
        /// back to the same indexes. Any other index stores 0.
        /// </summary>
        private void ButtonFunction_Multimedia()
        {
            byte temp_ButtonData = 0;
            switch (ComboBox_Multimedia.SelectedIndex)
            {
                case 0:
                    temp_ButtonData = Convert.ToByte(Class_Mouse_GM30.ButtonFunction.PLAY_PAUSE);
                    break;
                case 1:
                    temp_ButtonData = Convert.ToByte(Class_Mouse_GM30.ButtonFunction.STOP);
                    break;
                case 2:
                    temp_ButtonData = Convert.ToByte(Class_Mouse_GM30.ButtonFunction.PRE_TRACK);
                    break;
                case 3:
                    temp_ButtonData = Convert.ToByte(Class_Mouse_GM30.ButtonFunction.NEXT_TRACK);
                    break;
                case 4:
                    temp_ButtonData = Convert.ToByte(Class_Mouse_GM30.ButtonFunction.MUTE);
                    break;
                case 5:
                    temp_ButtonData = Convert.ToByte(Class_Mouse_GM30.ButtonFunction.VOL_DEC);
                    break;
                case 6:
                    temp_ButtonData = Convert.ToByte(Class_Mouse_GM30.ButtonFunction.VOL_INC);
                    break;
            }
            ModifyButton_Data(temp_ButtonData, true);
        }

        private void ComboBox_Multimedia_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ButtonFunction_Multimedia();
        }

        /// <summary>
        /// Tears the page down. It ends any recording and sends the light-sync command with an
        /// empty string. It then closes the device and aborts the polling thread, clearing the
        /// field so UserControl_Loaded can start a new one.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // An active recording is ended so its hooks are removed with the page.
            if (CheckBox_MacroRecord.IsChecked == true)
            {
                // Mouse_MacroStop must be set before the uncheck; otherwise
                // CheckBox_MacroRecord_Unchecked would check the box again when the last input
                // came from the keyboard.
                HookHandle.Mouse_MacroStop = true;
                CheckBox_MacroRecord.IsChecked = false;
            }
            _MainWindow.SetMysticLightSync(CMD_SetLED_DPISync, "");
            _MainWindow.Device_Mouse_GM30.CloseDevice();
            if (this.Thread_GM30 != null)
            {
                this.Thread_GM30.Abort();
                this.Thread_GM30 = null;
                ReadFeedbackData = false;
            }
        }
        /// <summary>
        /// The sleep runs on the UI thread on every selection change, including the ones the move
        /// and delete handlers make in code.
        /// </summary>
        private void ListView_MacroSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Thread.Sleep(200);//避免按過快發生index超出ListBox範圍
        }
        //滑鼠滾輪移動動作
        private void MyMouseWheelH(object sender, RoutedEventArgs e)
        {
            // Scrolls sss by the raw wheel delta in the opposite direction, so a delta of 120,
            // wheel turned away from the user, lowers the offset by 120.
            double Delta = ((MouseWheelEventArgs)e).Delta;
            double h = this.sss.VerticalOffset;
            this.sss.ScrollToVerticalOffset(h - Delta);
        }
        private void ListView_MacroSetting_Loaded(object sender, RoutedEventArgs e)
        {
            // handledEventsToo is true, so the wheel still scrolls sss after the list view has
            // handled the event itself.
            this.sss.AddHandler(MouseWheelEvent, new RoutedEventHandler(this.MyMouseWheelH), true);
        }
        private void ListView_MacroSetting_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Only restyles the ms label to show that assigned-delay mode is active.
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
        /// The Tag "1" means the grid is hidden: a click shows it and stores "2". Any other Tag
        /// value hides the grid and stores "1".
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
                grid_DPISetting.Visibility = Visibility.Collapsed;
                Button_DPISetting.Tag = "1";
            }
        }
    }
}
