/*
 * Edits one voltage setting described by a Main entry of DataCenter.AList_CC_BD_Voltage, whose
 * TargetArrayIndex selects the matching item in DataCenter.SM_CC_Engine_Set.VoltageItem. Loaded
 * copies that item's CurIndex into the binding entry and binds it. For IGP-related targets, Loaded
 * also enables or disables the ratio controls from the auto-overclock status. The buttons move
 * CurIndex by one step, except in one auto case where they jump to a step chosen from the live
 * voltage in DataCenter.SM_CC_Engine. Typed text goes to SetVoltage when focus leaves, and
 * clicking a box that shows the T_Auto text clears it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using System.Windows.Threading;
using System.Drawing.Imaging;
using System.Windows.Markup;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for UC_CC_ID_Voltage.xaml
    /// </summary>
    public partial class UC_CC_ID_Voltage : UserControl
    {
        int BindingData_Index;
        /// <summary>
        /// Engine item index, resolved again from the binding entry at each button click.
        /// </summary>
        int CC_Engine_TargetArrayIndex;
        float fCurrentValue;

        public UC_CC_ID_Voltage(int _Target_BindingData_Index)
        {
            InitializeComponent();

            BindingData_Index = _Target_BindingData_Index;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Syncs the binding entry's CurIndex to the engine copy, so the editor starts on the
            // stored setting.
            DataCenter.AList_CC_BD_Voltage[(int)RadioSelIndex.Main][BindingData_Index].CurIndex
                     = DataCenter.SM_CC_Engine_Set.VoltageItem[DataCenter.AList_CC_BD_Voltage[(int)RadioSelIndex.Main][BindingData_Index].TargetArrayIndex].CurIndex;

            // A DataContext set from outside is kept unless it is missing or its ToString contains
            // "DCv2"; only in those cases is the Main entry bound here.
            if (this.DataContext == null || this.DataContext.ToString().Contains("DCv2"))
            {
                this.DataContext = DataCenter.AList_CC_BD_Voltage[(int)RadioSelIndex.Main][BindingData_Index];
            }

            int TempIndex = DataCenter.AList_CC_BD_Voltage[(int)RadioSelIndex.Main][BindingData_Index].TargetArrayIndex;
            // Applies to the IGP_OverClock item, and to eDRAM_HybridGraphics only when
            // EnableIntelIGP is 1; for any other item the ratio controls keep whatever enabled
            // state they already have.
            if (TempIndex.Equals((int)VoltageIndex.IGP_OverClock) || (TempIndex.Equals((int)VoltageIndex.eDRAM_HybridGraphics) && (DataCenter.SM_CC_Engine.OtherStatus[(int)OtherStatusIndex.EnableIntelIGP] == 1)))
            {
                // Ratio controls are locked while AutoOC_Status is 1, unless AutoOC_Status2 is 2.
                if (DataCenter.SM_CC_Engine.OtherStatus[(int)OtherStatusIndex.AutoOC_Status] == 1 && DataCenter.SM_CC_Engine.OtherStatus[(int)OtherStatusIndex.AutoOC_Status2] != 2)
                {
                    Button_Ratio_Decrease.IsEnabled = false;
                    TextBox_Ratio.IsEnabled = false;
                    Button_Ratio_Increase.IsEnabled = false;
                }
                else
                {
                    Button_Ratio_Decrease.IsEnabled = true;
                    TextBox_Ratio.IsEnabled = true;
                    Button_Ratio_Increase.IsEnabled = true;
                }
            }
        }

        private void Button_Increase_Click(object sender, RoutedEventArgs e)
        {
            CC_Engine_TargetArrayIndex = DataCenter.AList_CC_BD_Voltage[(int)RadioSelIndex.Main][BindingData_Index].TargetArrayIndex;
            // When the engine item has Auto above 0 and CurIndex 0, the index is not simply
            // stepped. The scan instead finds the first step whose voltage, StartVol + i ×
            // VolOffset, is above the live CurVol. For example, StartVol 0.800, VolOffset 0.005
            // and CurVol 0.812 stop at i = 3 (0.815) and set CurIndex to 4. If no step up to
            // RangeMaxIndex is higher, CurIndex is left as it is.
            if (DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].Auto > 0 && DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].CurIndex == 0)
            {
                for (int i = 0; i <= DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].RangeMaxIndex; i++)
                {
                    fCurrentValue = (float)(DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].StartVol + i * DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].VolOffset);
                    if (fCurrentValue > DataCenter.SM_CC_Engine.VoltageItem[CC_Engine_TargetArrayIndex].CurVol)
                    {
                        DataCenter.AList_CC_BD_Voltage[(int)RadioSelIndex.Main][BindingData_Index].CurIndex = i + 1;
                        return;
                    }
                }

                return;
            }

            // Outside that case, the index moves one step up; no upper limit is checked here.
            DataCenter.AList_CC_BD_Voltage[(int)RadioSelIndex.Main][BindingData_Index].CurIndex++;
        }

        private void Button_Decrease_Click(object sender, RoutedEventArgs e)
        {
            CC_Engine_TargetArrayIndex = DataCenter.AList_CC_BD_Voltage[(int)RadioSelIndex.Main][BindingData_Index].TargetArrayIndex;
            // Same scan as the increase button, but it stores i rather than i + 1, so the example
            // above sets CurIndex to 3, one lower than the increase would.
            if (DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].Auto > 0 && DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].CurIndex == 0)
            {
                for (int i = 0; i <= DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].RangeMaxIndex; i++)
                {
                    fCurrentValue = (float)(DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].StartVol + i * DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].VolOffset);
                    if (fCurrentValue > DataCenter.SM_CC_Engine.VoltageItem[CC_Engine_TargetArrayIndex].CurVol)
                    {
                        DataCenter.AList_CC_BD_Voltage[(int)RadioSelIndex.Main][BindingData_Index].CurIndex = i;
                        return;
                    }
                }

                return;
            }

            DataCenter.AList_CC_BD_Voltage[(int)RadioSelIndex.Main][BindingData_Index].CurIndex--;
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // The raw text is handed to SetVoltage without parsing here, before the shared focus
            // handling.
            DataCenter.AList_CC_BD_Voltage[(int)RadioSelIndex.Main][BindingData_Index].SetVoltage = (sender as TextBox).Text;
            DataCenter._Profile_Setting.TextBox_LostFocus(sender, e);
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Key filter shared with the other editors: no modifiers, at most one '.', and only
            // digits, decimal keys, Back, Delete, Left, Right, Home and End.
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

        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Swallowing the right-button release keeps the context menu from opening.
            e.Handled = true;
        }

        private void TextBox_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Paste is refused so that text cannot skip the key filter.
            if (e.Command == ApplicationCommands.Paste)
            {
                e.Handled = true;
            }
        }

        private void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            DataCenter._Profile_Setting.TextBox_SelectionChanged(sender, e);
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            DataCenter._Profile_Setting.TextBox_GotFocus(sender, e);
        }

        private void TextBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clears the T_Auto label when the box is clicked, so a number is typed into an empty
            // box instead of being added to the label.
            if ((sender as TextBox).Text.Equals(this.TryFindResource("T_Auto") as string))
            {
                (sender as TextBox).Text = "";
            }            
        }
    }
}
