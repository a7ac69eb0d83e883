/*
 * Provides one numeric editor for a GPU clock value, bound to one of two entries in a row of
 * DataCenter.DArray_CC_BD_GPU_Clock. The feature passed to the constructor picks the entry: slot 0
 * for VGA_Clock, slot 1 for VGA_MemoryClock. Loaded binds that entry, and the increase and
 * decrease buttons step SetValue on the same entry. The text box handlers keep input to digits
 * with at most one decimal point, block paste and the context menu, and forward focus and
 * selection events to DataCenter._Profile_Setting.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using System.Windows.Threading;
using System.Drawing.Imaging;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for UC_CC_ID_GPU_Clock.xaml
    /// </summary>
    public partial class UC_CC_ID_GPU_Clock : UserControl
    {
        /// <summary>
        /// Row of DataCenter.DArray_CC_BD_GPU_Clock that this control edits; it must be a valid
        /// index whenever Loaded or a button click runs.
        /// </summary>
        int BindingData_Index;
        EnumFeatures TargetFeatures;        //2016.09.23 set VGA_Clock if this is for core clock , and VGA_MemoryClock is for memory clock

        public UC_CC_ID_GPU_Clock(int _Target_BindingData_Index, EnumFeatures _TargetFeatures)
        {
            InitializeComponent();

            BindingData_Index = _Target_BindingData_Index;
            TargetFeatures = _TargetFeatures;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Any feature other than the two handled here leaves DataContext unset and the range
            // tip untouched, and the buttons then do nothing.
            switch (TargetFeatures)
            {
                case EnumFeatures.VGA_Clock:
                    this.DataContext = DataCenter.DArray_CC_BD_GPU_Clock[BindingData_Index][0];
                    // Only the core clock shows a range tip; its text comes from the
                    // T_BM_GPUFreqTip resource, or is null if that key is not found.
                    RangeTip.Visibility = Visibility.Visible;
                    RangeTip.ToolTip = this.TryFindResource("T_BM_GPUFreqTip") as string;
                    break;

                case EnumFeatures.VGA_MemoryClock:
                    this.DataContext = DataCenter.DArray_CC_BD_GPU_Clock[BindingData_Index][1];
                    RangeTip.Visibility = Visibility.Collapsed;
                    break;
            }
        }

        private void Button_Increase_Click(object sender, RoutedEventArgs e)
        {
            switch (TargetFeatures)
            {
                case EnumFeatures.VGA_Clock:
                    // Each click changes SetValue by exactly one; no limit on the result is
                    // checked here.
                    DataCenter.DArray_CC_BD_GPU_Clock[BindingData_Index][0].SetValue++;
                    break;

                case EnumFeatures.VGA_MemoryClock:
                    DataCenter.DArray_CC_BD_GPU_Clock[BindingData_Index][1].SetValue++;
                    break;
            }
        }

        private void Button_Decrease_Click(object sender, RoutedEventArgs e)
        {
            switch (TargetFeatures)
            {
                case EnumFeatures.VGA_Clock:
                    DataCenter.DArray_CC_BD_GPU_Clock[BindingData_Index][0].SetValue--;
                    break;

                case EnumFeatures.VGA_MemoryClock:
                    DataCenter.DArray_CC_BD_GPU_Clock[BindingData_Index][1].SetValue--;
                    break;
            }
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            DataCenter._Profile_Setting.TextBox_GotFocus(sender, e);
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            DataCenter._Profile_Setting.TextBox_LostFocus(sender, e);
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Any held modifier swallows the key, so Shift+digit symbols and shortcuts such as
            // Ctrl+V never reach the box.
            if (!Keyboard.Modifiers.Equals(ModifierKeys.None))
            {
                e.Handled = true;
                return;
            }

            // A second decimal point is refused: with "12.5" already typed, another '.' is marked
            // handled, and the check below never clears that flag.
            if (e.Key.Equals(Key.Decimal) || e.Key.Equals(Key.OemPeriod))
            {
                if ((sender as TextBox).Text.Contains("."))
                {
                    e.Handled = true;
                }
            }

            // Only main-row and numpad digits, the decimal keys, Back, Delete, Left, Right, Home
            // and End pass; every other key, Tab and Enter included, is swallowed.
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
        /// Marking the right-button release as handled keeps the text box's context menu, and its
        /// Paste item, from opening.
        /// </summary>
        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void TextBox_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Paste is refused even when it is issued without the keyboard, because pasted text
            // would bypass the key filter.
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
