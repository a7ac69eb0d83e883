/*
 * Provides the editor for one voltage setting, bound to the entry of
 * DataCenter.AList_CC_BD_Voltage[0] chosen by the index given to the constructor. On load it
 * copies the engine's current step into that entry and picks the data context. It then uses the
 * CPU vendor and engine status flags to decide whether the step buttons and text box stay editable
 * and which tip text shows. The step buttons move the entry's CurIndex, starting from the live
 * reading when the setting is on Auto; typed text is filtered, stored in SetVoltage and passed to
 * the shared profile handlers. For the GT voltage both paths check a registry limit read on load
 * and raise the shared warning popup, while a one-shot timer and two flags keep the range tooltip
 * open as the pointer moves between tip and popup.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using System.Timers;
using CS_CommonAPI;


namespace UC_User_Scenario
{
    /// <summary>
    /// Interaction logic for UC_CC_ID_Voltage.xaml
    /// </summary>
    public partial class UC_CC_ID_Voltage : UserControl
    {
        /// <summary>
        /// One-shot 100 ms delay before deciding whether to close the range tooltip; both
        /// mouse-leave handlers start it.
        /// </summary>
        public System.Timers.Timer Timer_ClosePop = new System.Timers.Timer(100);
        int BindingData_Index = 0;
        /// <summary>
        /// Copy of the bound entry's TargetArrayIndex, refreshed at the start of each handler that
        /// uses it, and used to index both the engine and engine-set VoltageItem arrays.
        /// </summary>
        int CC_Engine_TargetArrayIndex = 0;
        /// <summary>
        /// Scratch voltage shared by the step scans and the GT limit checks; it carries no meaning
        /// between calls.
        /// </summary>
        float fCurrentValue = 0f;
        /// <summary>
        /// True while the pointer is over the tooltip popup; Execute closes the tooltip only when
        /// this and bTipIn are both false.
        /// </summary>
        bool bPopIn = false;
        bool bTipIn = false;
        /// <summary>
        /// GT voltage limit in volts, read in UserControl_Loaded only for the target kinds in its
        /// large condition; it stays 0 otherwise, and 0 turns both GT checks off.
        /// </summary>
        float fGTVolOver = 0f;
        /// <summary>
        /// Localized Auto text, replaced on load and compared with the text box content to tell
        /// Auto from a typed number.
        /// </summary>
        string sAuto = "Auto";


        /// <summary>
        /// The index selects the AList_CC_BD_Voltage[0] entry that every handler reads and writes;
        /// no data is touched until Loaded.
        /// </summary>
        public UC_CC_ID_Voltage(int _Target_BindingData_Index)
        {
            InitializeComponent();
            this.BindingData_Index = _Target_BindingData_Index;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            sAuto = Convert.ToString(TryFindResource("T_Auto"));
            // Syncs the bound entry's step with the engine-set value so the display starts from
            // the stored setting; the Auto test in the step handlers reads the engine-set
            // CurIndex, not this copy.
            DataCenter.AList_CC_BD_Voltage[0][BindingData_Index].CurIndex = DataCenter.SM_CC_Engine_Set.VoltageItem[DataCenter.AList_CC_BD_Voltage[0][BindingData_Index].TargetArrayIndex].CurIndex;
            // The bound entry becomes the context only when none is inherited or the inherited
            // one's ToString contains "DCv2"; any other context from the parent is kept.
            if (this.DataContext == null || (this.DataContext).ToString().Contains("DCv2"))
            {
                this.DataContext = DataCenter.AList_CC_BD_Voltage[0][BindingData_Index];
            }

            {
                // AMD only, for the CPU voltage and X3D V-cache targets: detect status 1 locks the
                // editor with warning 2, and status 0 locks only the V-cache target on AM5 with
                // warning 3. Other status values leave the controls unchanged.
                int iTargetArray = DataCenter.AList_CC_BD_Voltage[0][this.BindingData_Index].TargetArrayIndex;
                if (!DataCenter.PlatformInfo.CPUInfo.IsIntel)
                {
                    if (iTargetArray == (int)enumVoltageHelper.Amd_CPU_Vol || iTargetArray == (int)enumVoltageHelper.Amd_X3D_Boost_VcacheVol)
                    {
                        if (DataCenter.SM_CC_Engine.OtherStatus[(int)enumOtherDataIndex.Amd_X3d_DetectStatus] == 1)
                        {
                            RangeTip.Visibility = Visibility.Collapsed;
                            RangeTip_Other.Visibility = Visibility.Visible;
                            Button_Ratio_Decrease.IsEnabled = false;
                            TextBox_Ratio.IsEnabled = false;
                            Button_Ratio_Increase.IsEnabled = false;
                            Run1.Text = Convert.ToString(TryFindResource("T_US_X3DWarning_2"));
                            // Clearing the hyperlink and Run2 leaves Run1's warning as the only
                            // text in the alternate tip.
                            xHyperlink.Inlines.Clear();
                            Run2.Text = string.Empty;
                        }
                        else if (DataCenter.SM_CC_Engine.OtherStatus[(int)enumOtherDataIndex.Amd_X3d_DetectStatus] == 0)
                        {
                            if (DataCenter.bAM5== true && iTargetArray == (int)enumVoltageHelper.Amd_X3D_Boost_VcacheVol)
                            {
                                RangeTip.Visibility = Visibility.Collapsed;
                                RangeTip_Other.Visibility = Visibility.Visible;
                                Button_Ratio_Decrease.IsEnabled = false;
                                TextBox_Ratio.IsEnabled = false;
                                Button_Ratio_Increase.IsEnabled = false;
                                Run1.Text = Convert.ToString(TryFindResource("T_US_X3DWarning_3"));
                                xHyperlink.Inlines.Clear();
                                Run2.Text = string.Empty;
                            }
                        }

                    }
                }
            }

            // These target kinds, some only while their status flag is 1, get the boot-limit
            // handling below; all others skip it, so their controls keep their XAML state or the
            // AMD lock above, and fGTVolOver stays 0.
            if (DataCenter.AList_CC_BD_Voltage[0][this.BindingData_Index].TargetArrayIndex == (int)enumVoltageHelper.Two_Threshold_Mode
                || (DataCenter.AList_CC_BD_Voltage[0][this.BindingData_Index].TargetArrayIndex == (int)enumVoltageHelper.Fake_Offset_Vol && DataCenter.SM_CC_Engine.OtherStatus[(int)enumOtherDataIndex.Auto_Offset_Status] == 1)
                || DataCenter.AList_CC_BD_Voltage[0][this.BindingData_Index].TargetArrayIndex == (int)enumVoltageHelper.Amd_CCD1_Vol
                || DataCenter.AList_CC_BD_Voltage[0][this.BindingData_Index].TargetArrayIndex == (int)enumVoltageHelper.Amd_CCD2_Vol
                || DataCenter.AList_CC_BD_Voltage[0][this.BindingData_Index].TargetArrayIndex == (int)enumVoltageHelper.Amd_LSFCLK_Sync
                || (DataCenter.AList_CC_BD_Voltage[0][this.BindingData_Index].TargetArrayIndex == (int)enumVoltageHelper.Amd_CPU_Vol && DataCenter.SM_CC_Engine.OtherStatus[(int)enumOtherDataIndex.Amd_3D_Frequency_Optimizer] == 1)
                || (DataCenter.AList_CC_BD_Voltage[0][this.BindingData_Index].TargetArrayIndex == (int)enumVoltageHelper.System_Agent_Offset && DataCenter.SM_CC_Engine.OtherStatus[(int)enumOtherDataIndex.System_Agent_Offset] == 1)
                || (DataCenter.AList_CC_BD_Voltage[0][this.BindingData_Index].TargetArrayIndex == (int)enumVoltageHelper.GT && DataCenter.SM_CC_Engine.OtherStatus[(int)enumOtherDataIndex.Display_EOS_UI] == 1))
            {

                // EverestLite on without a boot limit locks editing and returns before the GT
                // limit is read, so GT checks stay off and tip visibility is left as is.
                if (DataCenter.SM_CC_Engine.OtherStatus[(int)enumOtherDataIndex.BootLimitStatus] != 1 && DataCenter.SM_CC_Engine.OtherStatus[(int)enumOtherDataIndex.EverestLiteStatus] == 1)
                {
                    Button_Ratio_Decrease.IsEnabled = false;
                    TextBox_Ratio.IsEnabled = false;
                    Button_Ratio_Increase.IsEnabled = false;
                    return;
                }

                // Scaled by 1/100000 so it compares with the step voltages: a registry value of
                // 125000 gives 1.25.
                fGTVolOver = C_Registry.GetKeyIntValue("CC_Engine", "GT Vol Mini Limit") / 100000.0f;

                // With a boot limit the alternate tip replaces the range tip and editing is
                // locked; the message pair depends on CoreRetirement and the PELRAVEL boot limit.
                if (DataCenter.SM_CC_Engine.OtherStatus[(int)enumOtherDataIndex.BootLimitStatus] == 1)
                {
                    RangeTip.Visibility = Visibility.Collapsed;
                    RangeTip_Other.Visibility = Visibility.Visible;
                    Button_Ratio_Decrease.IsEnabled = false;
                    TextBox_Ratio.IsEnabled = false;
                    Button_Ratio_Increase.IsEnabled = false;

                    // CoreRetirement 2 always uses messages 1 and 2, whatever the PELRAVEL boot
                    // limit is.
                    if (DataCenter.SM_CC_Engine.OtherStatus[(int)enumOtherDataIndex.CoreRetirement] == 2)
                    {
                        Run1.Text = Convert.ToString(this.TryFindResource("T_BM_CoreIsolationRrn1")) + " ";
                        Run2.Text = " " + Convert.ToString(this.TryFindResource("T_BM_CoreIsolationRrn2"));
                        return;
                    }
                    else
                    {
                        if (DataCenter.SM_CC_Engine.OtherStatus[(int)enumOtherDataIndex.BootLimitStatus] != 1)
                        {
                            if (DataCenter.SM_CC_Engine.OtherStatus[(int)enumOtherDataIndex.CoreRetirement] == 1 &&
                                DataCenter.SM_CC_Engine.OtherStatus[(int)enumOtherDataIndex.PELRAVEL_BootLimit] == 1)
                            {
                                Run1.Text = Convert.ToString(this.TryFindResource("T_BM_CoreIsolationRrn5"));
                                xHyperlink.Inlines.Clear();
                                Run2.Text = string.Empty;
                                return;
                            }
                        }
                        else
                        {
                            // Otherwise Run2 takes message 3 when the PELRAVEL boot limit is 1 and
                            // CoreRetirement is non-zero, else message 2; the added spaces
                            // separate the two runs.
                            Run1.Text = Convert.ToString(this.TryFindResource("T_BM_CoreIsolationRrn1")) + " ";

                            if (DataCenter.SM_CC_Engine.OtherStatus[(int)enumOtherDataIndex.PELRAVEL_BootLimit] == 1 && DataCenter.SM_CC_Engine.OtherStatus[(int)enumOtherDataIndex.CoreRetirement] != 0)
                            {
                                Run2.Text = " " + Convert.ToString(this.TryFindResource("T_BM_CoreIsolationRrn3"));
                            }
                            else
                            {
                                Run2.Text = " " + Convert.ToString(this.TryFindResource("T_BM_CoreIsolationRrn2"));
                            }
                            return;
                        }
                    }
                }
                else
                {
                    // Normal case: range tip shown and editing enabled. For Amd_CPU_Vol with the
                    // frequency optimizer flag set, this overrides the AMD lock applied above.
                    RangeTip.Visibility = Visibility.Visible;
                    RangeTip_Other.Visibility = Visibility.Collapsed;
                    Button_Ratio_Decrease.IsEnabled = true;
                    TextBox_Ratio.IsEnabled = true;
                    Button_Ratio_Increase.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// In Auto (engine-set Auto &gt; 0 and CurIndex 0) it jumps to the first step above the
        /// live voltage; otherwise it steps up by one. Index 0 stands for Auto and index k for
        /// StartVol + (k-1) * VolOffset, as the GT check below uses.
        /// </summary>
        void Button_Increase_Click(object sender, RoutedEventArgs e)
        {
            CC_Engine_TargetArrayIndex = DataCenter.AList_CC_BD_Voltage[0][BindingData_Index].TargetArrayIndex;

            if (DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].Auto > 0
                && DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].CurIndex == 0)
            {
                // Example: StartVol 1.0, VolOffset 0.1, CurVol 1.25; i = 3 gives 1.3, the first
                // value above, so CurIndex becomes 4, which maps back to 1.3. If no step exceeds
                // CurVol, CurIndex is left unchanged.
                for (int i = 0; i <= DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].RangeMaxIndex; i++)
                {
                    fCurrentValue = (float)(DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].StartVol + (i * DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].VolOffset));

                    if (fCurrentValue > DataCenter.SM_CC_Engine.VoltageItem[CC_Engine_TargetArrayIndex].CurVol)
                    {
                        DataCenter.AList_CC_BD_Voltage[0][BindingData_Index].CurIndex = i + 1;
                        break;
                    }
                }
            }
            else
            {
                DataCenter.AList_CC_BD_Voltage[0][BindingData_Index].CurIndex++;
            }

            //GT Voltage Limit
            if (CC_Engine_TargetArrayIndex == (int)enumVoltageHelper.GT
                && DataCenter.SM_CC_Engine.OtherStatus[(int)enumOtherDataIndex.Display_EOS_UI] == 1
                && fGTVolOver > 0f)
            {
                // Turns the new CurIndex back into volts with the k-1 mapping, so the step just
                // taken is what gets compared with the limit.
                fCurrentValue = (float)(DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].StartVol + ((DataCenter.AList_CC_BD_Voltage[0][BindingData_Index].CurIndex - 1) * DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].VolOffset));

                if (fCurrentValue > fGTVolOver)
                {
                    // Sets up the shared User_Scenario popup as an OK-only warning with the
                    // warning image before its text is filled.
                    DataCenter.User_Scenario.button_Cancel.Visibility = Visibility.Collapsed;
                    DataCenter.User_Scenario.button_OK.Visibility = Visibility.Visible;
                    DataCenter.User_Scenario.button_Yes.Visibility = Visibility.Collapsed;
                    DataCenter.User_Scenario.border_DisableGameBoost.Visibility = Visibility.Collapsed;
                    DataCenter.User_Scenario.border_Warning.Visibility = Visibility.Visible;
                    DataCenter.User_Scenario.image_png.SetResourceReference(Image.SourceProperty, "PNG_pop_warn");

                    string sMSG = Convert.ToString(TryFindResource("T_US_OverLimit"));

                    // The resource text holds the placeholders AAA, BBB and XXX; the range start
                    // and the limit are written with four decimals in DataCenter.TheCulture.
                    sMSG = sMSG.Replace("AAA", DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].StartVol.ToString("F4", DataCenter.TheCulture));
                    sMSG = sMSG.Replace("BBB", fGTVolOver.ToString("F4", DataCenter.TheCulture));
                    sMSG = sMSG.Replace("XXX", "CPU GT Voltage Limit");

                    DataCenter.User_Scenario.text_Warning.Text = sMSG;
                    DataCenter.User_Scenario.Grid_PopMessage.Visibility = Visibility.Visible;

                    // Undoes the step so the bound value stays within the limit; the popup only
                    // informs.
                    DataCenter.AList_CC_BD_Voltage[0][BindingData_Index].CurIndex--;

                }
            }

        }

        /// <summary>
        /// In Auto it sets CurIndex to the first i whose step is above CurVol, which means step
        /// i-1, at or below it; with the example above CurIndex becomes 3, i.e. 1.2. Otherwise it
        /// steps down by one, and no GT check applies when lowering.
        /// </summary>
        void Button_Decrease_Click(object sender, RoutedEventArgs e)
        {
            CC_Engine_TargetArrayIndex = DataCenter.AList_CC_BD_Voltage[0][BindingData_Index].TargetArrayIndex;

            if (DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].Auto > 0
                && DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].CurIndex == 0)
            {
                for (int i = 0; i <= DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].RangeMaxIndex; i++)
                {
                    fCurrentValue = (float)(DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].StartVol + (i * DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].VolOffset));

                    if (fCurrentValue > DataCenter.SM_CC_Engine.VoltageItem[CC_Engine_TargetArrayIndex].CurVol)
                    {
                        DataCenter.AList_CC_BD_Voltage[0][BindingData_Index].CurIndex = i;
                        break;
                    }
                }
            }
            else
            {
                DataCenter.AList_CC_BD_Voltage[0][BindingData_Index].CurIndex--;
            }
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            CC_Engine_TargetArrayIndex = DataCenter.AList_CC_BD_Voltage[0][BindingData_Index].TargetArrayIndex;
            DataCenter.AList_CC_BD_Voltage[0][BindingData_Index].SetVoltage = (sender as TextBox).Text;

            //GT Voltage Limit
            if (CC_Engine_TargetArrayIndex == (int)enumVoltageHelper.GT
                && DataCenter.SM_CC_Engine.OtherStatus[(int)enumOtherDataIndex.Display_EOS_UI] == 1
                && fGTVolOver > 0f
                && DataCenter.AList_CC_BD_Voltage[0][BindingData_Index].SetVoltage.Equals(sAuto) == false
                && Convert.ToDouble(DataCenter.AList_CC_BD_Voltage[0][BindingData_Index].SetVoltage, DataCenter.TheCulture) > fGTVolOver)
            {
                // Raises the same OK-only warning as Button_Increase_Click, but clamps the typed
                // value instead of undoing a step.
                DataCenter.User_Scenario.button_Cancel.Visibility = Visibility.Collapsed;
                DataCenter.User_Scenario.button_OK.Visibility = Visibility.Visible;
                DataCenter.User_Scenario.button_Yes.Visibility = Visibility.Collapsed;
                DataCenter.User_Scenario.border_DisableGameBoost.Visibility = Visibility.Collapsed;
                DataCenter.User_Scenario.border_Warning.Visibility = Visibility.Visible;
                DataCenter.User_Scenario.image_png.SetResourceReference(Image.SourceProperty, "PNG_pop_warn");

                string sMSG = Convert.ToString(TryFindResource("T_US_OverLimit"));

                sMSG = sMSG.Replace("AAA", DataCenter.SM_CC_Engine_Set.VoltageItem[CC_Engine_TargetArrayIndex].StartVol.ToString("F4", DataCenter.TheCulture));
                sMSG = sMSG.Replace("BBB", fGTVolOver.ToString("F4", DataCenter.TheCulture));
                sMSG = sMSG.Replace("XXX", "CPU GT Voltage Limit");

                DataCenter.User_Scenario.text_Warning.Text = sMSG;
                DataCenter.User_Scenario.Grid_PopMessage.Visibility = Visibility.Visible;
                // Clamps to the limit rounded down to a multiple of 5 mV: a limit of 1.2537 gives
                // 1254, remainder 4, so 1250 and SetVoltage becomes "1.25".
                uint iTmpVol = (uint)(Math.Round((float)fGTVolOver * 1000));
                if (iTmpVol % 5 > 0)
                {
                    iTmpVol = (iTmpVol / 5) * 5;
                }
                DataCenter.AList_CC_BD_Voltage[0][BindingData_Index].SetVoltage = string.Format(DataCenter.TheCulture, "{0}", (float)iTmpVol / 1000);
            }

            // Runs in every case, after any clamp, so the shared handler sees the final
            // SetVoltage.
            DataCenter._Profile_Setting.TextBox_LostFocus(sender, e);
        }

        private void TextBox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Any modifier swallows the key, which blocks Shift-digit symbols and Ctrl shortcuts.
            // Digits, one decimal point and the editing and arrow keys pass; all other keys, Tab
            // and Enter included, are marked handled.
            if (Keyboard.Modifiers != ModifierKeys.None)
            {
                e.Handled = true;
                return;
            }

            if (e.Key.Equals(Key.Decimal) || e.Key.Equals(Key.OemPeriod))
            {
                // Only a "." already in the text blocks another point; other separators are not
                // counted.
                if ((sender as TextBox).Text.Contains("."))
                    e.Handled = true;
            }

            // Allow: numbers 0 to 9 from keyboard
            if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
                    || e.Key.Equals(Key.Decimal) || e.Key.Equals(Key.OemPeriod)
                    // Allow: special keys
                    || e.Key.Equals(Key.Back) || e.Key.Equals(Key.Left) || e.Key.Equals(Key.Right) || e.Key.Equals(Key.Home)
                    || e.Key.Equals(Key.End) || e.Key.Equals(Key.Delete))
            {
                // let it happen, don't do anything
            }
            else
            {
                // Cancel: Not allow the others key
                e.Handled = true;
            }
        }

        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Marking the right-button release handled keeps it from reaching the text box.
            e.Handled = true;
        }

        private void TextBox_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Cancelling Paste keeps clipboard text from bypassing the key filter in
            // TextBox_PreviewKeyDown.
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
            // Writes this control's canvas and caret border into the shared DataCenter fields,
            // overwriting those of the last focused editor, before delegating.
            DataCenter.uIElement = this.Canvas_ID_Voltage;
            DataCenter.border = this.Border_Caret;
            DataCenter._Profile_Setting.TextBox_GotFocus(sender, e);
        }

        private void TextBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // An Auto box is emptied on click so typing starts fresh; LostFocus then stores
            // whatever text remains.
            if ((sender as TextBox).Text.Equals(sAuto))
                (sender as TextBox).Text = "";
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // The async call is not awaited, so only exceptions thrown while starting it reach
                // the catch, which logs and falls back to Process.Start with the original URI
                // string.
                Windows.System.Launcher.LaunchUriAsync(e.Uri);
            }
            catch (Exception error)
            {
                DataCenter.Print(error.Message);
                System.Diagnostics.Process.Start(e.Uri.OriginalString);
            }

            e.Handled = true;
        }

        private void RangeTip_MouseEnter(object sender, MouseEventArgs e)
        {
            // Opening is immediate; closing is deferred through the timer and the two flags.
            tooltip.IsOpen = true;
            bTipIn = true;
        }

        private void RangeTip_MouseLeave(object sender, MouseEventArgs e)
        {
            bTipIn = false;
            // AutoReset false makes Execute fire once, 100 ms later, giving the pointer time to
            // enter the popup and set bPopIn.
            Timer_ClosePop.Elapsed += new System.Timers.ElapsedEventHandler(Execute);
            Timer_ClosePop.AutoReset = false;
            Timer_ClosePop.Enabled = true;
            Timer_ClosePop.Start();
        }

        private void tooltip_MouseEnter(object sender, MouseEventArgs e)
        {
            bPopIn = true;
        }

        /// <summary>
        /// Elapsed runs on a thread-pool thread, so the check is marshalled to the UI thread
        /// through _Profile_Setting's dispatcher; the flags it reads reflect any enter events
        /// during the delay.
        /// </summary>
        public void Execute(System.Object source, ElapsedEventArgs e)
        {
            DataCenter._Profile_Setting.Dispatcher.BeginInvoke(new Action(delegate
            {
                if (bPopIn == false && bTipIn == false)
                {
                    tooltip.IsOpen = false;
                }
            }));
        }
        private void tooltip_MouseLeave(object sender, MouseEventArgs e)
        {
            // Moving from the popup back onto the tip sets bTipIn again before the timer fires, so
            // the tooltip stays open.
            bPopIn = false;
            Timer_ClosePop.Elapsed += new System.Timers.ElapsedEventHandler(Execute);
            Timer_ClosePop.AutoReset = false;
            Timer_ClosePop.Enabled = true;
            Timer_ClosePop.Start();
        }
    }
}
