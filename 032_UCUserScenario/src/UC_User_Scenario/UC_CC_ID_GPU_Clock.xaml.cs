/*
 * Code-behind for one clock row that edits either the VGA_Clock or the VGA_MemoryClock entry in a
 * row of DataCenter.DArray_CC_BD_GPU_Clock, chosen by the constructor's index and feature. On load
 * the control binds its DataContext to slot 0 or 1 of that row, and the step buttons change that
 * same slot's SetValue, so the view follows through the binding. The text box accepts only plain
 * digit, period and editing keys and blocks paste. On focus it stores its canvas and caret border
 * in DataCenter, then hands focus and selection events to the shared profile setting handler.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace UC_User_Scenario
{
    /// <summary>
    /// UC_CC_ID_GPU_Clock.xaml 的互動邏輯
    /// </summary>
    public partial class UC_CC_ID_GPU_Clock : UserControl
    {
        int BindingData_Index = 0;
        EnumFeatures TargetFeatures;
        string sAuto = "Auto";
        /// <summary>
        /// The index picks the row in DataCenter.DArray_CC_BD_GPU_Clock and the feature picks the
        /// slot within it; every handler below reads both again on each event.
        /// </summary>
        public UC_CC_ID_GPU_Clock(int _Target_BindingData_Index, EnumFeatures _TargetFeatures)
        {
            InitializeComponent();
            this.BindingData_Index = _Target_BindingData_Index;
            this.TargetFeatures = _TargetFeatures;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            sAuto = Convert.ToString(TryFindResource("T_Auto"));

            // Only VGA_Clock and VGA_MemoryClock are handled; for any other feature the
            // DataContext stays unset and the step buttons do nothing.
            switch (TargetFeatures)
            {
                case EnumFeatures.VGA_Clock:
                    // VGA_Clock uses slot 0 and is the only case that shows the range tip, with
                    // its text taken from the resource dictionary.
                    this.DataContext = DataCenter.DArray_CC_BD_GPU_Clock[BindingData_Index][0];
                    this.RangeTip.Visibility = System.Windows.Visibility.Visible;
                    RangeTip.ToolTip = TryFindResource("T_BM_GPUFreqTip") as string;
                    break;
                case EnumFeatures.VGA_MemoryClock:
                    this.DataContext = DataCenter.DArray_CC_BD_GPU_Clock[BindingData_Index][1];
                    RangeTip.Visibility = System.Windows.Visibility.Collapsed;
                    break;
            }
        }

        /// <summary>
        /// Changes SetValue by one in the same slot that Loaded bound to, so the bound view shows
        /// the new value without further code here.
        /// </summary>
        private void Button_Increase_Click(object sender, RoutedEventArgs e)
        {
            switch (TargetFeatures)
            {
                case EnumFeatures.VGA_Clock:
                    //GPU Core Clock
                    DataCenter.DArray_CC_BD_GPU_Clock[BindingData_Index][0].SetValue++;
                    break;
                case EnumFeatures.VGA_MemoryClock:
                    //GPU Memory Clock
                    DataCenter.DArray_CC_BD_GPU_Clock[BindingData_Index][1].SetValue++;
                    break;
            }
        }

        private void Button_Decrease_Click(object sender, RoutedEventArgs e)
        {
            switch (TargetFeatures)
            {
                case EnumFeatures.VGA_Clock:
                    //GPU Core Clock
                    DataCenter.DArray_CC_BD_GPU_Clock[BindingData_Index][0].SetValue--;
                    break;
                case EnumFeatures.VGA_MemoryClock:
                    //GPU Memory Clock
                    DataCenter.DArray_CC_BD_GPU_Clock[BindingData_Index][1].SetValue--;
                    break;
            }
        }

        /// <summary>
        /// Stores this control's canvas and caret border in DataCenter first, then passes the event
        /// to the shared handler.
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            DataCenter.uIElement = Canvas_ID_GPU;
            DataCenter.border = Border_Caret;

            DataCenter._Profile_Setting.TextBox_GotFocus(sender, e);
        }
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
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

            // A second period is refused whenever the text already holds one anywhere, even if
            // that period is selected and would be replaced.
            if (e.Key.Equals(Key.Decimal) || e.Key.Equals(Key.OemPeriod))
            {
                if ((sender as TextBox).Text.Contains("."))
                {
                    e.Handled = true;
                }
            }

            // Whitelist of digits, period and editing keys: the empty block lets them through and
            // everything else is marked handled. A period refused above stays handled, because
            // this branch never clears the flag.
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
