/*
 * Code-behind for the row that edits a ratio held as a float in
 * DataCenter.SM_CC_Engine_Set.FrequencyItem[3]. The code checks and changes that float, while the
 * text box binds to the string CurValue of List_CC_BindingData[BindingData_Index]. Every handler
 * that changes the float writes the string back from it. The step buttons move the ratio by
 * CC_IGP_Ratio_Offset only when the result stays within range. Leaving the box parses the typed
 * text, clamps it to CC_IGP_Ratio_Min and CC_IGP_Ratio_Max, and rewrites the text. Key input is
 * limited to digits, one period and editing keys, and paste is blocked.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace UC_User_Scenario
{
    /// <summary>
    /// UC_CC_ID_IGP_Clock.xaml 的互動邏輯
    /// </summary>
    public partial class UC_CC_ID_IGP_Clock : UserControl
    {
        int BindingData_Index = 0;
        /// <summary>
        /// Target for the parse in TextBox_LostFocus; each parse overwrites it before it is read,
        /// so no value carries over between calls.
        /// </summary>
        float Out_Float;
        string sAuto = "Auto";
        /// <summary>
        /// Index of this control's entry in DataCenter.List_CC_BindingData; there is no feature
        /// argument, and the ratio slot is always FrequencyItem[3].
        /// </summary>
        public UC_CC_ID_IGP_Clock(int _Target_BindingData_Index)
        {
            InitializeComponent();
            this.BindingData_Index = _Target_BindingData_Index;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            sAuto = Convert.ToString(TryFindResource("T_Auto"));

            // Seeds the bound text from the numeric ratio before binding, so the box opens on the
            // current value. Format "R" keeps the fraction, e.g. 24.6 shows as "24.6".
            DataCenter.List_CC_BindingData[BindingData_Index].CurValue = DataCenter.SM_CC_Engine_Set.FrequencyItem[3].CurValue.ToString("R", DataCenter.TheCulture);
            this.DataContext = DataCenter.List_CC_BindingData[BindingData_Index];
            // The tooltip lists range and default to one decimal, e.g. "Ratio Range : 10.0 ~ 30.0"
            // and "Default : 22.0", while the box shows the stored value in full.
            RangeTip.ToolTip = String.Format(DataCenter.TheCulture, "{0} {1} : {2:0.0} ~ {3:0.0}\r\n{4} : {5:0.0}", Application.Current.TryFindResource("T_Ratio") as string,
                                                                                                                    Application.Current.TryFindResource("T_Range") as string,
                                                                                                                    DataCenter.CC_IGP_Ratio_Min,
                                                                                                                    DataCenter.CC_IGP_Ratio_Max,
                                                                                                                    Application.Current.TryFindResource("T_Default") as string,
                                                                                                                    DataCenter.SM_CC_Engine.FrequencyItem[3].DefValue );
        }

        private void Button_Increase_Click(object sender, RoutedEventArgs e)
        {
            // The step is taken only if the whole step fits. With, say, a current 29.5, offset 1
            // and max 30, the result 30.5 exceeds the max, so the ratio stays at 29.5 rather than
            // being clamped to 30.
            if (DataCenter.SM_CC_Engine_Set.FrequencyItem[3].CurValue + DataCenter.CC_IGP_Ratio_Offset <= DataCenter.CC_IGP_Ratio_Max)
            {
                DataCenter.SM_CC_Engine_Set.FrequencyItem[3].CurValue += DataCenter.CC_IGP_Ratio_Offset;
                // The text is rewritten only after a step succeeds, keeping the box and the float
                // equal.
                DataCenter.List_CC_BindingData[BindingData_Index].CurValue = DataCenter.SM_CC_Engine_Set.FrequencyItem[3].CurValue.ToString("R", DataCenter.TheCulture);
            }
        }

        private void Button_Decrease_Click(object sender, RoutedEventArgs e)
        {
            // Same rule as the increase check. With a current 10.5, offset 1 and min 10, the
            // result 9.5 is below the min and the click is ignored.
            if (DataCenter.SM_CC_Engine_Set.FrequencyItem[3].CurValue - DataCenter.CC_IGP_Ratio_Offset >= DataCenter.CC_IGP_Ratio_Min)
            {
                DataCenter.SM_CC_Engine_Set.FrequencyItem[3].CurValue -= DataCenter.CC_IGP_Ratio_Offset;
                DataCenter.List_CC_BindingData[BindingData_Index].CurValue = DataCenter.SM_CC_Engine_Set.FrequencyItem[3].CurValue.ToString("R", DataCenter.TheCulture);
            }
        }

        /// <summary>
        /// Stores this control's canvas and caret border in DataCenter first, then passes the event
        /// to the shared handler.
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            DataCenter.uIElement = Canvas_ID_IGP;
            DataCenter.border = Border_Caret;

            DataCenter._Profile_Setting.TextBox_GotFocus(sender, e);
        }
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // The first parse is culture-neutral and allows only digits and a decimal point, so
            // "24.6" reads as 24.6 under any culture, while signs, spaces and group separators
            // make it fail.
            bool Check_Convert = float.TryParse((sender as TextBox).Text, System.Globalization.NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out Out_Float);
            if (!Check_Convert)
            {
                // The fallback uses the current culture and its default number styles. Where the
                // comma is the decimal separator, "24,6" reads as 24.6; where it groups thousands,
                // the same text reads as 246 and is then clamped to the max.
                Check_Convert = float.TryParse((sender as TextBox).Text, out Out_Float);
            }
            // If neither parse succeeds, for example on an empty box, the stored float is left as
            // it was.
            if (Check_Convert)
            {
                // Out-of-range input is clamped, not rejected: with a range of 10 to 30, typing 35
                // stores 30 and typing 5 stores 10.
                if (Out_Float > DataCenter.CC_IGP_Ratio_Max)
                {
                    DataCenter.SM_CC_Engine_Set.FrequencyItem[3].CurValue = DataCenter.CC_IGP_Ratio_Max;
                }
                else if (Out_Float < DataCenter.CC_IGP_Ratio_Min)
                {
                    DataCenter.SM_CC_Engine_Set.FrequencyItem[3].CurValue = DataCenter.CC_IGP_Ratio_Min;
                }
                else
                {
                    DataCenter.SM_CC_Engine_Set.FrequencyItem[3].CurValue = Out_Float;
                }
            }
            // Runs whether or not parsing worked, so invalid or clamped input is replaced in the
            // box by the stored value before the shared lost-focus handler runs.
            DataCenter.List_CC_BindingData[BindingData_Index].CurValue = DataCenter.SM_CC_Engine_Set.FrequencyItem[3].CurValue.ToString("R", DataCenter.TheCulture);
            DataCenter._Profile_Setting.TextBox_LostFocus(sender, e);
        }
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Any held modifier blocks the key, so Shift with a digit or Ctrl+V never reaches the
            // box.
            if (!Keyboard.Modifiers.Equals(ModifierKeys.None))
            {
                e.Handled = true;
                return;
            }

            // A second period is refused whenever the text already holds one, even if that period
            // is selected.
            if (e.Key.Equals(Key.Decimal) || e.Key.Equals(Key.OemPeriod))
            {
                if ((sender as TextBox).Text.Contains("."))
                {
                    e.Handled = true;
                }
            }

            // Digits, period and editing keys pass through the empty block and all other keys are
            // marked handled. A period refused above stays handled.
            if (((e.Key >= Key.D0) && (e.Key <= Key.D9)) ||
                ((e.Key >= Key.NumPad0) && (e.Key <= Key.NumPad9)) ||
                (e.Key.Equals(Key.Decimal)) ||
                (e.Key.Equals(Key.OemPeriod)) ||
                (e.Key.Equals(Key.Back)) ||
                (e.Key.Equals(Key.Left)) ||
                (e.Key.Equals(Key.Right)) ||
                (e.Key.Equals(Key.Home)) ||
                (e.Key.Equals(Key.End)) ||
                (e.Key.Equals(Key.Delete)))
            { }
            else
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Marks the right-button release handled so it goes no further in the box.
        /// </summary>
        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        /// <summary>
        /// Paste is cancelled so pasted text does not bypass the key filter.
        /// </summary>
        private void TextBox_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste)
            {
                e.Handled = true;
            }
        }
        private void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            DataCenter._Profile_Setting.TextBox_SelectionChanged(sender, e);
        }
        /// <summary>
        /// Returns without marking the event handled, so left clicks reach the text box as usual.
        /// </summary>
        private void TextBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            return;
        }
    }
}
