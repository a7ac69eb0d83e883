/*
 * Backs one row of a voltage settings list. The row edits the entry at a fixed position of
 * DataCenter.AList_CC_BD_Voltage[0], changing its CurIndex or SetVoltage in place. Each handler
 * maps the row to an engine slot through the entry's TargetArrayIndex. That slot indexes
 * SM_CC_Engine_Set.VoltageItem and SM_CC_Engine.VoltageItem for StartVol, VolOffset, Auto,
 * RangeMaxIndex and CurVol. After a change, linked entries are kept in step: with DataCenter.bAM5
 * and slot 8, the entries with TargetArrayIndex 77 and 81 follow, otherwise the four VSOC slots
 * copy to the next list entry. Loaded seeds CurIndex from the engine settings before binding, and
 * the key and mouse handlers limit the text box to plain numeric input.
 */
using CommonAPI;
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Navigation;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for UC_VoltageItem.xaml
    /// </summary>
    public partial class UC_VoltageItem : UserControl
    {

        /// <summary>
        /// Position of this row's entry in DataCenter.AList_CC_BD_Voltage[0], fixed at
        /// construction; every handler reads and writes the list entry at this position directly.
        /// </summary>
        int TargetArrayIndex;
        /// <summary>
        /// Engine slot of the entry, re-read from its TargetArrayIndex at the start of the button
        /// and lost-focus handlers and used to index the VoltageItem arrays.
        /// </summary>
        int CC_Engine_TargetArrayIndex;
        /// <summary>
        /// Scratch voltage computed as StartVol + index × VolOffset; shared by the handlers but
        /// only meaningful within one call.
        /// </summary>
        float fCurrentValue;

        public UC_VoltageItem(int _TargetArrayIndex)
        {
            this.InitializeComponent();
            this.TargetArrayIndex = _TargetArrayIndex;
        }


        /// <summary>
        /// Steps the entry up, choosing one of three cases in order: an Auto slot whose engine-set
        /// CurIndex is 0 jumps relative to the live reading, slots 63 to 70 step up and may skip
        /// one more position, and every other slot steps by one. The linking pass further down runs
        /// after all three cases.
        /// </summary>
        private void Button_Increase_Click(object sender, RoutedEventArgs e)
        {
            this.CC_Engine_TargetArrayIndex = DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].TargetArrayIndex;

            // Auto case: scans the ladder 0..RangeMaxIndex for the first value above the live
            // CurVol and lands one past it. Example: StartVol 0.6, VolOffset 0.01 and CurVol 0.655
            // give 0.66 at index 6, so CurIndex becomes 7. If no value exceeds CurVol, CurIndex is
            // left unchanged. Note the test reads the engine-set CurIndex, not the list entry's.
            if (DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].Auto > 0 && DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].CurIndex == 0)
            {
                for (int index = 0; index <= DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].RangeMaxIndex; index++)
                {
                    fCurrentValue = (float)(DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].StartVol + (index * DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].VolOffset));

                    if (fCurrentValue > DataCenter.SM_CC_Engine.VoltageItem[CC_Engine_TargetArrayIndex].CurVol)
                    {
                        DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex = index + 1;
                        break;
                    }

                }

            }
            else if ((DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].TargetArrayIndex >= 63) && (DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].TargetArrayIndex <= 70))
            {
                // The value tested against 1.44 is computed from the already incremented index, so
                // the extra step happens when the new position lands above 1.44. Example: StartVol
                // 1.2, VolOffset 0.005 and new CurIndex 50 give 1.45, so CurIndex moves on to 51.
                DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex++;

                fCurrentValue = (float)(DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].StartVol + (DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex * DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].VolOffset));
                if (fCurrentValue > 1.44f)
                {
                    DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex++;
                }

            }
            else
            {
                DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex++;

                // With bAM5 and slot 8, the entry with TargetArrayIndex 77 is moved to the
                // position on its own ladder that matches this entry's new voltage. Example: new
                // voltage 1.2, with StartVol 0.8 and VolOffset 0.005 for entry 77, gives (1.2 −
                // 0.8) / 0.005 = 80. Convert.ToInt32 rounds to the nearest integer, with halves
                // going to even.
                if (DataCenter.bAM5 && CC_Engine_TargetArrayIndex == 8)
                {

                    fCurrentValue = (float)(DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].StartVol + (DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex * DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].VolOffset));

                    for (int index = 0; index < DataCenter.AList_CC_BD_Voltage[0].Count; index++)
                    {
                        // Only the first entry with TargetArrayIndex 77 is updated; the loop stops
                        // there.
                        if (DataCenter.AList_CC_BD_Voltage[0][index].TargetArrayIndex == 77)
                        {
                            DataCenter.AList_CC_BD_Voltage[0][index].CurIndex = Convert.ToInt32((fCurrentValue - (float)DataCenter.AList_CC_BD_Voltage[0][index].StartVol) / DataCenter.AList_CC_BD_Voltage[0][index].VolOffset);
                            break;
                        }
                    }
                }
            }

            // Linking pass, run after whichever branch above was taken. With bAM5, slot 8 pushes
            // its CurIndex unchanged to the first entry with TargetArrayIndex 81. Without bAM5,
            // the VSOC slots copy it to the next list position instead.
            if (DataCenter.bAM5)
            {
                if (CC_Engine_TargetArrayIndex == 8)
                {
                    for (int index = 0; index < DataCenter.AList_CC_BD_Voltage[0].Count; index++)
                    {
                        if (DataCenter.AList_CC_BD_Voltage[0][index].TargetArrayIndex == 81)
                        {
                            DataCenter.AList_CC_BD_Voltage[0][index].CurIndex = DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex;

                            break;
                        }
                    }
                }
            }
            else
            {
                switch (CC_Engine_TargetArrayIndex)
                {
                    case (int)CC_Engine_FunctionItem2_Index.VSOC_MAX:
                    case (int)CC_Engine_FunctionItem2_Index.VSOC_High:
                    case (int)CC_Engine_FunctionItem2_Index.VSOC_Low:
                    case (int)CC_Engine_FunctionItem2_Index.VSOC_MIN:

                        // The copy goes to the next list position, not to a looked-up slot, so it
                        // relies on each VSOC row being followed by its partner. The bound check
                        // keeps the last row from indexing past the list.
                        if (TargetArrayIndex + 1 < DataCenter.AList_CC_BD_Voltage[0].Count)
                        {
                            DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex + 1].CurIndex = DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex;
                        }
                        break;

                    default:
                        break;
                }

            }

        }

        /// <summary>
        /// Mirror of Button_Increase_Click using decrements, with the same branches and linking
        /// pass. In the Auto case it lands on the first index whose value exceeds CurVol rather
        /// than one past it. Example: StartVol 0.6, VolOffset 0.01 and CurVol 0.655 give CurIndex
        /// 6.
        /// </summary>
        private void Button_Decrease_Click(object sender, RoutedEventArgs e)
        {
            CC_Engine_TargetArrayIndex = DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].TargetArrayIndex;

            if (DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].Auto > 0 && DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].CurIndex == 0)
            {
                for (int index = 0; index <= DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].RangeMaxIndex; index++)
                {
                    fCurrentValue = (float)(DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].StartVol + (index * DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].VolOffset));
                    if (fCurrentValue > DataCenter.SM_CC_Engine.VoltageItem[CC_Engine_TargetArrayIndex].CurVol)
                    {
                        DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex = index;
                        break;
                    }
                }

            }
            else if ((DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].TargetArrayIndex >= 63) && (DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].TargetArrayIndex <= 70))
            {
                DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex--;
                fCurrentValue = (float)(DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].StartVol + (DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex * DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].VolOffset));

                // The second decrement happens when the already decremented position is still
                // above 1.44. Example: with VolOffset 0.005, a step from 1.46 to 1.455 moves on to
                // 1.45.
                if (fCurrentValue > 1.44f)
                {
                    DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex--;
                }

            }
            else
            {

                DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex--;


                if (DataCenter.bAM5 && CC_Engine_TargetArrayIndex == 8)
                {

                    fCurrentValue = (float)(DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].StartVol + (DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex * DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].VolOffset));

                    for (int index = 0; index < DataCenter.AList_CC_BD_Voltage[0].Count; index++)
                    {
                        if (DataCenter.AList_CC_BD_Voltage[0][index].TargetArrayIndex == 77)
                        {
                            DataCenter.AList_CC_BD_Voltage[0][index].CurIndex = Convert.ToInt32((fCurrentValue - (float)DataCenter.AList_CC_BD_Voltage[0][index].StartVol) / DataCenter.AList_CC_BD_Voltage[0][index].VolOffset);
                            break;
                        }
                    }
                }

            }

            if (DataCenter.bAM5)
            {
                if (CC_Engine_TargetArrayIndex == 8)
                {
                    for (int index = 0; index < DataCenter.AList_CC_BD_Voltage[0].Count; index++)
                    {
                        if (DataCenter.AList_CC_BD_Voltage[0][index].TargetArrayIndex == 81)
                        {
                            DataCenter.AList_CC_BD_Voltage[0][index].CurIndex = DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex;

                            break;
                        }
                    }
                }
            }
            else
            {
                switch (CC_Engine_TargetArrayIndex)
                {
                    case (int)CC_Engine_FunctionItem2_Index.VSOC_MAX:
                    case (int)CC_Engine_FunctionItem2_Index.VSOC_High:
                    case (int)CC_Engine_FunctionItem2_Index.VSOC_Low:
                    case (int)CC_Engine_FunctionItem2_Index.VSOC_MIN:

                        if (TargetArrayIndex + 1 < DataCenter.AList_CC_BD_Voltage[0].Count)
                        {
                            DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex + 1].CurIndex = DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex;
                        }

                        break;

                    default:
                        break;
                }
            }

        }


        #region >>>>>> Keyboard <<<<<<
        /// <summary>
        /// Focus and selection handling is passed to DataCenter._Profile_Setting; this control adds
        /// its own logic only when the box loses focus.
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            DataCenter._Profile_Setting.TextBox_GotFocus(sender, e);
        }
        /// <summary>
        /// Commits the typed text as SetVoltage of this entry and propagates it to linked entries
        /// by the same slot rules as the buttons. It then hands the event to
        /// DataCenter._Profile_Setting.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            CC_Engine_TargetArrayIndex = DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].TargetArrayIndex;

            DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].SetVoltage = (sender as TextBox).Text;

            if (DataCenter.bAM5)
            {
                if (CC_Engine_TargetArrayIndex == 8)
                {
                    for (int index = 0; index < DataCenter.AList_CC_BD_Voltage[0].Count; index++)
                    {
                        // Unlike the button handlers, which stop at the first match, this loop
                        // copies the text to every entry with TargetArrayIndex 81 or 77.
                        if (DataCenter.AList_CC_BD_Voltage[0][index].TargetArrayIndex == 81 || DataCenter.AList_CC_BD_Voltage[0][index].TargetArrayIndex == 77)
                        {
                            DataCenter.AList_CC_BD_Voltage[0][index].SetVoltage = DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].SetVoltage;
                        }
                    }
                }
            }
            else
            {
                if ((DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].TargetArrayIndex >= 63) && (DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].TargetArrayIndex <= 70))
                {
                    UInt32 Index;

                    // For slots 63 to 70 the typed text may be replaced. The voltage at the
                    // current CurIndex, not the typed value, is converted to thousandths and
                    // rounded.
                    Index = (UInt32)Math.Round((DataCenter.SM_CC_Engine_Set.VoltageItem[DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].TargetArrayIndex].StartVol + (DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex * DataCenter.SM_CC_Engine_Set.VoltageItem[DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].TargetArrayIndex].VolOffset)) * 1000);

                    // Above 1440 thousandths, a value that is not a multiple of 10 is moved down
                    // by 5 and formatted with DataCenter.TheCulture, so 1455 becomes "1.45".
                    // Values at or below 1440, or already on a multiple of 10, keep the typed
                    // text.
                    if ((Index > 1440) && ((Index % 10) > 0))
                    {
                        DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].SetVoltage = string.Format(DataCenter.TheCulture, "{0}", ((float)(Index - 5) / 1000));
                    }
                }

                // The VSOC copy to the next list entry runs after that adjustment, so the partner
                // receives the adjusted text.
                switch (CC_Engine_TargetArrayIndex)
                {
                    case (int)CC_Engine_FunctionItem2_Index.VSOC_MAX:
                    case (int)CC_Engine_FunctionItem2_Index.VSOC_High:
                    case (int)CC_Engine_FunctionItem2_Index.VSOC_Low:
                    case (int)CC_Engine_FunctionItem2_Index.VSOC_MIN:

                        if (TargetArrayIndex + 1 < DataCenter.AList_CC_BD_Voltage[0].Count)
                        {
                            DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex + 1].SetVoltage = DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].SetVoltage;
                        }
                        break;

                    default:
                        break;
                }

            }

            DataCenter._Profile_Setting.TextBox_LostFocus(sender, e);
        }
        /// <summary>
        /// Filters keys before they reach the text box. Any held modifier, Shift included, blocks
        /// the key, and a second decimal point is blocked. Only digits, the two point keys and the
        /// listed editing and navigation keys pass; everything else, Tab included, is marked
        /// handled.
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!Keyboard.Modifiers.Equals(ModifierKeys.None))
            {
                e.Handled = true;
                return;
            }

            // This check only blocks a repeated point. The chain below decides every other key and
            // cannot undo a block set here.
            if (e.Key.Equals(Key.Decimal) || e.Key.Equals(Key.OemPeriod))
            {
                if ((sender as TextBox).Text.Contains("."))
                {
                    e.Handled = true;
                }
            }
            if (e.Key >= Key.D0 && e.Key <= Key.D9) { }
            else if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) { }
            else if (e.Key.Equals(Key.Decimal)) { }
            else if (e.Key.Equals(Key.OemPeriod)) { }
            else if (e.Key.Equals(Key.Back)) { }
            else if (e.Key.Equals(Key.Left)) { }
            else if (e.Key.Equals(Key.Right)) { }
            else if (e.Key.Equals(Key.Home)) { }
            else if (e.Key.Equals(Key.End)) { }
            else if (e.Key.Equals(Key.Delete)) { }
            else
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Handling right button up keeps the context menu from opening, and paste is blocked
        /// below, so clipboard text cannot get past the key filter.
        /// </summary>
        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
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

        #endregion

        #region >>>>>> Mouse <<<<<<
        private void TextBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking a box that shows the T_Auto resource text clears it so a number can be
            // typed; any other text is left as is.
            if ((sender as TextBox).Text.Equals(this.TryFindResource("T_Auto") as string))
            {
                (sender as TextBox).Text = "";
            }
        }
        #endregion

        /// <summary>
        /// Seeds the entry's CurIndex from the engine settings before binding the entry as
        /// DataContext, so the view first shows the stored position.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurIndex = DataCenter.SM_CC_Engine_Set.VoltageItem[DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].TargetArrayIndex].CurIndex;

            DataContext = DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex];

            switch (DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].TargetArrayIndex)
            {
                case (int)CC_Engine_FunctionItem2_Index.VSOC_CoreIsolation:
                case (int)CC_Engine_FunctionItem2_Index.VOLTAGE_ALL_CORE_SVI3_TFN_OFFSET:
                    // For the SVI3 offset slot the whole block is skipped unless OtherStatus[8] is
                    // 1, leaving the controls and hint unchanged; the core isolation slot always
                    // continues.
                    if ((DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].TargetArrayIndex == (int)CC_Engine_FunctionItem2_Index.VOLTAGE_ALL_CORE_SVI3_TFN_OFFSET)
                        && (DataCenter.SM_CC_Engine.OtherStatus[8] != 1))
                    {
                        break;
                    }

                    // The inputs are locked when thermal coupling core isolation is supported and
                    // the smart core isolation setting is anything other than
                    // EXTREME_EFFICIENCY_MODE.
                    if ((DataCenter.SM_CC_Engine.OtherStatus[(int)CC_Engine_Other.CC_BD_VSOC_Thermal_Coupling_CoreIsolation_Support] == 1)
                        && (DataCenter.SM_CC_Engine.OtherStatus[(int)CC_Engine_Other.CC_BD_System_SmartCoreIsolation_Support] != (int)CC_BD_System_SmartCoreIsolation_Config.EXTREME_EFFICIENCY_MODE))
                    {
                        this.Button_Ratio_Decrease.IsEnabled = false;
                        this.TextBox_Ratio.IsEnabled = false;
                        this.Button_Ratio_Increase.IsEnabled = false;
                        this.RangeTip.IsEnabled = false;
                    }
                    else
                    {
                        this.Button_Ratio_Decrease.IsEnabled = true;
                        this.TextBox_Ratio.IsEnabled = true;
                        this.Button_Ratio_Increase.IsEnabled = true;
                        this.RangeTip.IsEnabled = true;
                    }

                    // The hint is hidden for EXTREME_EFFICIENCY_MODE. With thermal coupling it
                    // shows Run1, a link and a Run2 chosen by whether plain core isolation is 1
                    // and smart isolation is not None. With only plain isolation and smart
                    // isolation equal to 1, it shows a single message with no link; otherwise it
                    // is hidden.
                    if ((DataCenter.SM_CC_Engine.OtherStatus[(int)CC_Engine_Other.CC_BD_System_SmartCoreIsolation_Support] == (int)CC_BD_System_SmartCoreIsolation_Config.EXTREME_EFFICIENCY_MODE))
                    {
                        text_Hyperlink.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        if ((DataCenter.SM_CC_Engine.OtherStatus[(int)CC_Engine_Other.CC_BD_VSOC_Thermal_Coupling_CoreIsolation_Support] == 1)
                            || (DataCenter.SM_CC_Engine.OtherStatus[(int)CC_Engine_Other.CC_BD_System_CoreIsolation_Support] == 1))
                        {
                            text_Hyperlink.Visibility = Visibility.Visible;

                            if (DataCenter.SM_CC_Engine.OtherStatus[(int)CC_Engine_Other.CC_BD_VSOC_Thermal_Coupling_CoreIsolation_Support] == 1)
                            {
                                Run1.Text = Convert.ToString(this.TryFindResource("T_BM_CoreIsolationRrn1")) + " ";

                                Run run_Hyperlink = new Run();
                                run_Hyperlink.Text = Convert.ToString(this.TryFindResource("T_BM_CoreIsolation"));
                                // The link's inlines are replaced rather than appended, so
                                // repeated Loaded events do not stack link text.
                                this.xHyperlink.Inlines.Clear();
                                this.xHyperlink.Inlines.Add(run_Hyperlink);


                                if ((DataCenter.SM_CC_Engine.OtherStatus[(int)CC_Engine_Other.CC_BD_System_CoreIsolation_Support] == 1)
                                    && (DataCenter.SM_CC_Engine.OtherStatus[(int)CC_Engine_Other.CC_BD_System_SmartCoreIsolation_Support] != (int)CC_BD_System_SmartCoreIsolation_Config.None))
                                {
                                    Run2.Text = " " + Convert.ToString(this.TryFindResource("T_BM_CoreIsolationRrn3"));
                                }
                                else
                                {
                                    Run2.Text = " " + Convert.ToString(this.TryFindResource("T_BM_CoreIsolationRrn2"));
                                }
                            }
                            else
                            {//core isolation on but vsoc coupling off.
                                if ((DataCenter.SM_CC_Engine.OtherStatus[(int)CC_Engine_Other.CC_BD_System_SmartCoreIsolation_Support] == 1)
                                    && (DataCenter.SM_CC_Engine.OtherStatus[(int)CC_Engine_Other.CC_BD_System_CoreIsolation_Support] == 1))
                                {
                                    Run1.Text = Convert.ToString(this.TryFindResource("T_BM_CoreIsolationRrn5"));
                                    this.xHyperlink.Inlines.Clear();  //Show Nothings
                                    Run2.Text = string.Empty; //Nothinhs
                                }
                                else
                                {//both off.
                                    text_Hyperlink.Visibility = Visibility.Hidden;
                                }
                            }
                        }else                     
                        {
                            text_Hyperlink.Visibility = Visibility.Hidden;
                        }
                    }
                    break;

                default:
                    break;
            }

        }

        /// <summary>
        /// Passes the link's original string as arguments to a CMD.exe started without a window,
        /// without shell execute and with standard streams redirected. It then marks the navigation
        /// handled so the Hyperlink does not act on it itself.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process p1 = new Process();
            p1.StartInfo.UseShellExecute = false;
            p1.StartInfo.RedirectStandardInput = true;
            p1.StartInfo.RedirectStandardOutput = true;
            p1.StartInfo.RedirectStandardError = true;
            p1.StartInfo.CreateNoWindow = true;
            p1.StartInfo.FileName = "CMD.exe";
            p1.StartInfo.Arguments = e.Uri.OriginalString;
            p1.Start();

            e.Handled = true;
        }
    }
}
