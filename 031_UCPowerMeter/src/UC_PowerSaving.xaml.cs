/*
 * A WPF user control for editing a custom power plan made of a CPU usage limit, a screen timeout,
 * a sleep timeout and a brightness value. On load it fills both timeout combo boxes from one
 * shared table, then requests the current settings through C_Client.SendData as a
 * semicolon-separated UTF-8 string and pushes them into the sliders and combo selections. Save
 * reads the text boxes and combo indices back, builds the same four-field string, appends it to
 * the set command and sends it. Key and paste handlers limit what the text boxes accept, and the
 * focus and selection handlers move Border_Caret over Canvas_PopContent to follow the caret.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Text;
using System.Runtime.Serialization.Json;
using CS_CommonAPI;

namespace UC_Power_Meter
{
    /// <summary>
    /// UC_PowerSaving.xaml 的互動邏輯
    /// </summary>
    public partial class UC_PowerSaving : UserControl
    {
        /// <summary>
        /// Timeout choices in seconds; position i here is item i in both combo boxes, so a
        /// SelectedIndex maps straight back to seconds and a received value maps to an index with
        /// Array.IndexOf.
        /// </summary>
        uint[] vector_timeout = { 60, 120, 180, 300, 600, 900, 1200, 1500, 1800, 2700, 3600, 7200, 10800, 14400, 18000, 0/*never*/ };

        /// <summary>
        /// Working values, initialised to the same numbers Button_Default_Click restores.
        /// </summary>
        uint cpuUsageLimit_Max = 50;
        uint displayTimeout = 300;
        uint sleepTimeout = 900;
        uint brightness = 50;
        /// <summary>
        /// Caret rectangle inside the text box and the text box origin on Canvas_PopContent;
        /// together they place Border_Caret.
        /// </summary>
        private Rect Rect_Caret;
        private Point Point_Caret;
        bool GetTextBoxFocus = false;

        public UC_PowerSaving()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;

            this.combo_ScreenTimeout.Items.Clear();
            this.combo_SleepTimeout.Items.Clear();

            // The bound of 16 matches the table length, keeping item indices aligned with
            // vector_timeout.
            for(int i=0; i<16; ++i)
            {
                String sItem = string.Empty;

                if (this.vector_timeout[i] == 0)//never
                {
                    this.combo_ScreenTimeout.Items.Add(Convert.ToString(this.TryFindResource("T_PM_Never")));
                    this.combo_SleepTimeout.Items.Add(Convert.ToString(this.TryFindResource("T_PM_Never")));
                }
                else if (this.vector_timeout[i] < 3600)
                {
                    // Example: 300 gives 5, and the "AAA" placeholder in the plural resource
                    // becomes "5"; 60 gives 1, so the singular resource is used instead.
                    uint vMinute = (this.vector_timeout[i] / 60);
                    sItem = Convert.ToString(this.TryFindResource("T_PM_Minutes")).Replace("AAA", vMinute.ToString());
                    if (vMinute == 1)
                    {
                        sItem = Convert.ToString(this.TryFindResource("T_PM_Minute"));
                    }
                    this.combo_ScreenTimeout.Items.Add(sItem);
                    this.combo_SleepTimeout.Items.Add(sItem);
                }
                else
                {
                    // Example: 7200 gives 2, while 3600 gives 1 and takes the singular resource.
                    uint vHour = (this.vector_timeout[i] / 3600);
                    sItem = Convert.ToString(this.TryFindResource("T_PM_Hours")).Replace("AAA", vHour.ToString());
                    if (vHour == 1)
                    {
                        sItem = Convert.ToString(this.TryFindResource("T_PM_Hour"));
                    }
                    this.combo_ScreenTimeout.Items.Add(sItem);
                    this.combo_SleepTimeout.Items.Add(sItem);
                }
            }

            byte[] feedback = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GetPowerPlanCustomize);
            // A reply of zero or one byte is treated as a failure and the fields keep their prior
            // values.
            if (feedback != null && feedback.Length > 1)
            {
                // Expected reply is four fields such as "50;300;900;50"; Convert.ToUInt16 throws
                // on a value that is not a number or lies outside 0 to 65535.
                string[] strSplit = Encoding.UTF8.GetString(feedback).Split(';');
                this.cpuUsageLimit_Max = Convert.ToUInt16(strSplit[0]);
                this.displayTimeout = Convert.ToUInt16(strSplit[1]);
                this.sleepTimeout = Convert.ToUInt16(strSplit[2]);
                this.brightness = Convert.ToUInt16(strSplit[3]);
                Slider_CPUUsageLimit.SetFeedBackValue((int)this.cpuUsageLimit_Max);
                Slider_ScreenBrightness.SetFeedBackValue((int)this.brightness);

                // A received timeout that is not in the table leaves the combo selection
                // unchanged.
                int myIndex = Array.IndexOf(vector_timeout, displayTimeout);
                if (myIndex > -1)
                {
                    this.combo_ScreenTimeout.SelectedIndex = myIndex;
                }
                myIndex = Array.IndexOf(vector_timeout, sleepTimeout);
                if (myIndex > -1)
                {
                    this.combo_SleepTimeout.SelectedIndex = myIndex;
                }
            }
            else
            {
                DataCenter.Print("GetPowerPlanCustomize error.");
            }

            // The brightness slider is shown only when the user is an administrator, the platform
            // is Venton and MKT contains "MS-A"; Save repeats this test to decide where brightness
            // comes from.
            bool isVentonMaster = DataCenter.PlatformInfo.CurUserIsAdmin && CS_CommonAPI.DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.Venton && CS_CommonAPI.DataCenter.PlatformInfo.MKT.Contains("MS-A");
            if (isVentonMaster)
            {
                this.grid_Slider_ScreenBrightness.Visibility = Visibility.Visible;
            }
            else
            {
                this.grid_Slider_ScreenBrightness.Visibility = Visibility.Collapsed;
            }

            Mouse.OverrideCursor = null;
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {

        }

        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            // Removes the main UI mask and collapses the host grid that holds this control.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);

            DataCenter._Power_Meter.Grid_PM_PowerSaving.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Only the fields and controls are reset here; nothing is sent until Save is pressed.
        /// </summary>
        private void Button_Default_Click(object sender, RoutedEventArgs e)
        {
            this.cpuUsageLimit_Max = 50;
            this.displayTimeout = 300;
            this.sleepTimeout = 900;
            this.brightness = 50;

            Slider_CPUUsageLimit.SetFeedBackValue((int)this.cpuUsageLimit_Max);
            Slider_ScreenBrightness.SetFeedBackValue((int)this.brightness);

            int myIndex = Array.IndexOf(vector_timeout, displayTimeout);
            if (myIndex > -1)
            {
                this.combo_ScreenTimeout.SelectedIndex = myIndex;
            }
            myIndex = Array.IndexOf(vector_timeout, sleepTimeout);
            if (myIndex > -1)
            {
                this.combo_SleepTimeout.SelectedIndex = myIndex;
            }
        }

        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                string cpuUsageLimit_MaxString = this.tbx_CPUUsageLimit.Text;
                // Text that is not a whole number, including empty text, makes Convert throw, so
                // control jumps to the catch and nothing is sent.
                this.cpuUsageLimit_Max = Convert.ToUInt32(cpuUsageLimit_MaxString);

                if (DataCenter.PlatformInfo.CurUserIsAdmin && CS_CommonAPI.DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.Venton && CS_CommonAPI.DataCenter.PlatformInfo.MKT.Contains("MS-A"))
                {
                    string brightnessString = this.tbx_ScreenBrightness.Text;
                    this.brightness = Convert.ToUInt32(brightnessString);
                }
                else
                {
                    // When the brightness slider is hidden, 50 is always sent.
                    this.brightness = 50;
                }

                // A SelectedIndex of -1 throws here and is handled by the catch like any other
                // error.
                this.displayTimeout = vector_timeout[this.combo_ScreenTimeout.SelectedIndex];
                this.sleepTimeout = vector_timeout[this.combo_SleepTimeout.SelectedIndex];

                Byte[] sendByte = Encoding.UTF8.GetBytes(string.Format("{0};{1};{2};{3}", this.cpuUsageLimit_Max, this.displayTimeout, this.sleepTimeout, this.brightness));
                // The command keeps its first 6 bytes and is resized to hold exactly this payload
                // after them, so a shorter payload on a later save trims the earlier one.
                Array.Resize(ref DataCenter.CMD_SetPowerPlanCustomize, 6 + sendByte.Length);
                Array.Copy(sendByte, 0, DataCenter.CMD_SetPowerPlanCustomize, 6, sendByte.Length);
                // The reply from the set command is not examined.
                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetPowerPlanCustomize);

                Mouse.OverrideCursor = null;
            }
            catch (Exception ex)
            {
                // The cursor is restored on the error path too, since the try skips its own reset.
                Mouse.OverrideCursor = null;
                DataCenter.Print("Power Saving Save button : " + ex.Message);
            }
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Any held modifier, Shift included, blocks the key entirely.
            if (!Keyboard.Modifiers.Equals(ModifierKeys.None))
            {
                e.Handled = true;
                return;
            }

            // A second decimal point is refused if the text already holds one.
            if (e.Key.Equals(Key.Decimal) || e.Key.Equals(Key.OemPeriod))
            {
                if ((sender as TextBox).Text.Contains("."))
                {
                    e.Handled = true;
                }
            }

            // Relies on D0 to D9 and NumPad0 to NumPad9 being contiguous in the Key enum; anything
            // outside both ranges is blocked unless it is a period, Back, Delete, arrow, Home or
            // End.
            if ((e.Key < Key.D0) || (e.Key > Key.D9 && e.Key < Key.NumPad0) || (e.Key > Key.NumPad9))
            {
                if (!e.Key.Equals(Key.Decimal) && !e.Key.Equals(Key.OemPeriod) && !e.Key.Equals(Key.Back) && !e.Key.Equals(Key.Left) && !e.Key.Equals(Key.Right) && !e.Key.Equals(Key.Home) && !e.Key.Equals(Key.End) && !e.Key.Equals(Key.Delete))
                {
                    e.Handled = true;
                }
            }
            
        }

        private void TextBox_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Blocking paste keeps text from bypassing the key filter.
            if (e.Command == ApplicationCommands.Paste)
            {
                e.Handled = true;
            }
        }

        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }

        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            // An infinite X or Y, as in Rect.Empty, skips all positioning below.
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);

            if (!double.IsInfinity(Rect_Caret.X) && !double.IsInfinity(Rect_Caret.Y))
            {
                // The caret border is only made visible while a text box holds focus.
                if (GetTextBoxFocus == true && this.Border_Caret.Visibility != Visibility.Visible)
                {
                    this.Border_Caret.Visibility = Visibility.Visible;
                }

                // Text box origin in canvas coordinates, to which the caret offset inside the box
                // is added.
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), Canvas_PopContent);

                // Trims 4 units from top and bottom; a 20-high caret rect becomes 12 high,
                // starting 4 below its top.
                this.Border_Caret.Height = Rect_Caret.Height - 8;
                this.Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0); 
            }
        }

        internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
            ChangeCaretPos(sender as TextBox);
        }

        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            // Hidden rather than Collapsed, so the border keeps its place in layout.
            this.Border_Caret.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Timeout selections are only read when Save is pressed.
        /// </summary>
        private void ComboBox_SelectionChanged_ScreenTimeout(object sender, SelectionChangedEventArgs e)
        {
        }

        private void ComboBox_SelectionChanged_SleepTimeout(object sender, SelectionChangedEventArgs e)
        {
        }
    }
}
