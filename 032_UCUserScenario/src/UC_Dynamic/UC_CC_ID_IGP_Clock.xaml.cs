/*
 * Edits the integrated-graphics ratio stored as a float in
 * DataCenter.SM_CC_Engine_Set.FrequencyItem at IGP_CurRatio. It displays that ratio through the
 * string CurValue of one DataCenter.List_CC_BindingData entry. The increase and decrease buttons
 * and losing focus each write the float first, then copy it back into the binding entry with no
 * decimals, so the box shows the stored value after each change. CC_IGP_Ratio_Min and
 * CC_IGP_Ratio_Max bound every change. Key, paste and context-menu filters keep typed text to
 * digits and one decimal point.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using System.Windows.Threading;
using System.Drawing.Imaging;
using System.Globalization;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for UC_CC_ID_IGP_Clock.xaml
    /// </summary>
    public partial class UC_CC_ID_IGP_Clock : UserControl
    {
        int BindingData_Index;
        /// <summary>
        /// Parse target shared by both attempts in TextBox_LostFocus; it is read only after a
        /// successful parse.
        /// </summary>
        float Out_Float;

        public UC_CC_ID_IGP_Clock(int _Target_BindingData_Index)
        {
            InitializeComponent();

            BindingData_Index = _Target_BindingData_Index;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Refreshes the binding text from the stored ratio before binding, so the box opens on
            // the current setting.
            DataCenter.List_CC_BindingData[BindingData_Index].CurValue = DataCenter.SM_CC_Engine_Set.FrequencyItem[(int)FrequencyIndex.IGP_CurRatio].CurValue.ToString("0", DataCenter.TheCulture);
            this.DataContext = DataCenter.List_CC_BindingData[BindingData_Index];
            // The tooltip shows the ratio range and the default to one decimal place; the default
            // is read from SM_CC_Engine, not from the SM_CC_Engine_Set copy being edited.
            RangeTip.ToolTip = string.Format(DataCenter.TheCulture, "{0}{1} : {2:0.0} ~ {3:0.0}\r\n{4} : {5:0.0}",
                Application.Current.TryFindResource("T_Ratio") as string, Application.Current.TryFindResource("T_Range") as string,
                DataCenter.CC_IGP_Ratio_Min, DataCenter.CC_IGP_Ratio_Max,
                Application.Current.TryFindResource("T_Default") as string,
                DataCenter.SM_CC_Engine.FrequencyItem[(int)FrequencyIndex.IGP_CurRatio].DefValue);
        }

        private void Button_Increase_Click(object sender, RoutedEventArgs e)
        {
            // A step is taken only if it stays within the maximum: with ratio 20, offset 1 and
            // maximum 21, one click gives 21 and the next click leaves it at 21.
            if (DataCenter.SM_CC_Engine_Set.FrequencyItem[(int)FrequencyIndex.IGP_CurRatio].CurValue + DataCenter.CC_IGP_Ratio_Offset <= DataCenter.CC_IGP_Ratio_Max)
            {
                DataCenter.SM_CC_Engine_Set.FrequencyItem[(int)FrequencyIndex.IGP_CurRatio].CurValue += DataCenter.CC_IGP_Ratio_Offset;
                DataCenter.List_CC_BindingData[BindingData_Index].CurValue = DataCenter.SM_CC_Engine_Set.FrequencyItem[(int)FrequencyIndex.IGP_CurRatio].CurValue.ToString("0", DataCenter.TheCulture);
            }
        }

        private void Button_Decrease_Click(object sender, RoutedEventArgs e)
        {
            // A step that would fall below CC_IGP_Ratio_Min is skipped entirely rather than
            // clamped.
            if (DataCenter.SM_CC_Engine_Set.FrequencyItem[(int)FrequencyIndex.IGP_CurRatio].CurValue - DataCenter.CC_IGP_Ratio_Offset >= DataCenter.CC_IGP_Ratio_Min)
            {
                DataCenter.SM_CC_Engine_Set.FrequencyItem[(int)FrequencyIndex.IGP_CurRatio].CurValue -= DataCenter.CC_IGP_Ratio_Offset;
                DataCenter.List_CC_BindingData[BindingData_Index].CurValue = DataCenter.SM_CC_Engine_Set.FrequencyItem[(int)FrequencyIndex.IGP_CurRatio].CurValue.ToString("0", DataCenter.TheCulture);                
            }
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            DataCenter._Profile_Setting.TextBox_GotFocus(sender, e);
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // The first parse uses the invariant culture and accepts only digits and a decimal
            // point, so "22.5" works under any system culture; the fallback uses the current
            // culture's default number styles.
            bool TempStatus = float.TryParse((sender as TextBox).Text, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out Out_Float);
            if (!TempStatus)
            {
                TempStatus = float.TryParse((sender as TextBox).Text, out Out_Float);
            }
            if (TempStatus)
            {
                // A parsed value outside the range is clamped, so 35.5 with a maximum of 30 stores
                // 30; text that fails both parses, including an empty box, leaves the stored value
                // unchanged.
                if (Out_Float > DataCenter.CC_IGP_Ratio_Max)
                {
                    DataCenter.SM_CC_Engine_Set.FrequencyItem[(int)FrequencyIndex.IGP_CurRatio].CurValue = DataCenter.CC_IGP_Ratio_Max;
                }
                else if (Out_Float < DataCenter.CC_IGP_Ratio_Min)
                {
                    DataCenter.SM_CC_Engine_Set.FrequencyItem[(int)FrequencyIndex.IGP_CurRatio].CurValue = DataCenter.CC_IGP_Ratio_Min;
                }
                else
                {
                    DataCenter.SM_CC_Engine_Set.FrequencyItem[(int)FrequencyIndex.IGP_CurRatio].CurValue = Out_Float;
                }
            }
            // Runs even when parsing failed, so invalid text is replaced by the stored ratio
            // before the shared focus handling in _Profile_Setting.
            DataCenter.List_CC_BindingData[BindingData_Index].CurValue = DataCenter.SM_CC_Engine_Set.FrequencyItem[(int)FrequencyIndex.IGP_CurRatio].CurValue.ToString("0", DataCenter.TheCulture);
            DataCenter._Profile_Setting.TextBox_LostFocus(sender, e);
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Same key filter as the other editors: a held modifier blocks the key, a second '.'
            // is refused, and only digits, decimal keys and the editing and cursor keys pass.
            if (!Keyboard.Modifiers.Equals(ModifierKeys.None))
            {
                e.Handled = true;
                return;
            }

            if (e.Key.Equals(Key.Decimal) || e.Key.Equals(Key.OemPeriod))
            {
                if ((sender as TextBox).Text.Contains("."))
                {
                    e.Handled = true;
                }
            }

            if ((e.Key < Key.D0 || e.Key > Key.D9) &&
                    (e.Key < Key.NumPad0 || e.Key > Key.NumPad9) &&
                        !e.Key.Equals(Key.Decimal) && !e.Key.Equals(Key.OemPeriod) &&
                            !e.Key.Equals(Key.Back) && !e.Key.Equals(Key.Left) &&
                                !e.Key.Equals(Key.Right) && !e.Key.Equals(Key.Home) &&
                                    !e.Key.Equals(Key.End) && !e.Key.Equals(Key.Delete))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Handling the right-button release keeps the context menu, and with it a Paste item, from
        /// opening.
        /// </summary>
        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void TextBox_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Blocks paste from any source so that text cannot skip the key filter above.
            if (e.Command == ApplicationCommands.Paste)
            {
                e.Handled = true;
            }
        }

        private void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            DataCenter._Profile_Setting.TextBox_SelectionChanged(sender, e);
        }

        private void TextBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
