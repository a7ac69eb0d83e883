/*
 * Drives one fan tile in the cooling wizard: each instance is tied by its Tag to an entry of
 * List_CC_BindingData and offers Smart, Manual and Advanced buttons for that fan. Each action on
 * the tile points the one shared DataCenter._CC_FanControl panel at this fan by setting its
 * feature ID list, selected index, DataContext and a reload, all queued on the wizard's
 * dispatcher, so tiles take turns owning that panel. Checking Smart or Manual records mode 1 or 2
 * and reruns that setup with SetFanMode. The constructor and SetCurrentMode unhook the Checked
 * handlers first, so syncing the buttons to SM_CC_Engine_Set.CurMode writes no mode back.
 * Button_Click opens the wizard's settings view, and Default restores the mode from
 * SM_CC_Engine.DefMode.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Security.Cryptography;
using static UC_User_Scenario.DataCenter;

namespace UC_User_Scenario
{
    /// <summary>
    /// UC_CW_FanControl.xaml 的互動邏輯
    /// </summary>
    public partial class UC_CW_FanControl : UserControl
    {
        /// <summary>
        /// Mode that the Checked handlers pass to SetFanMode: 1 after Smart is checked, 2 after
        /// Manual.
        /// </summary>
        int ifanmode = 1;


        /// <summary>
        /// _Tag is the position of this fan's entry in List_CC_BindingData; every method reads it
        /// back from Tag rather than keeping its own copy.
        /// </summary>
        public UC_CW_FanControl(int _Tag)
        {
            InitializeComponent();
            // Tag is boxed as object; later Convert.ToInt32 calls unbox it, and a null Tag would
            // convert to 0, the first entry.
            Tag = _Tag;

            // The try only covers the index check and the queuing; the queued lambda runs later on
            // the dispatcher, so an exception inside it is not caught here.
            try
            {
                int Index = Convert.ToInt32(Tag);
                if (Index > -1 && List_CC_BindingData[Index].TargetUserControl != null)
                {
                    // Button states are set in a queued callback on the wizard's dispatcher, so
                    // they are not yet set when the constructor returns.
                    DataCenter._CoolingWizard_CC_FanControl.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
                    {
                        if(List_CC_BindingData[Index].CType == EnumCType.Fan)
                        {
                            // Handlers are detached so that setting IsChecked below only mirrors
                            // the stored mode and does not fire RenewInitFanControl(true), which
                            // would call SetFanMode.
                            btn_Smart.Checked -= new System.Windows.RoutedEventHandler(btn_Smart_Checked);
                            btn_Manual.Checked -= new System.Windows.RoutedEventHandler(btn_Manual_Checked);

                            // Resets the shared panel's selection; CPU and JAF keep this 0 when
                            // looking up their ID entry, PUMP and SYS overwrite it.
                            DataCenter._CC_FanControl.SelectedIndex = 0;
                            switch (List_CC_BindingData[Index].TargetFeatures)
                            {
                                case EnumFeatures.FAN_CPU:
                                    {
                                        // While OCStatus is set, the CPU fan's mode buttons are
                                        // locked and the GAMEBOOST notice is shown with the speed
                                        // and RPM borders given wider margins.
                                        btn_Smart.IsEnabled = (!OCStatus);
                                        btn_Manual.IsEnabled = (!OCStatus);

                                        if (OCStatus)
                                        {
                                            Button_Ratio_Notice.Visibility = Visibility.Visible;
                                            border_fanspeed.Margin = new Thickness(0,0,155,0);
                                            border_fanrpm.Margin = new Thickness(0, 0, 105, 0);
                                        }

                                        Button_Ratio_Notice.ToolTip = str_GAMEBOOST + " Enabled";
                                        // CurMode is indexed through the CPU ID list entry at the
                                        // selected index; a value of 1 means Smart and any other
                                        // value is shown as Manual.
                                        if (SM_CC_Engine_Set.CurMode[DataCenter.List_CC_FanIDIndex_CPU[DataCenter._CC_FanControl.SelectedIndex].Index] == 1)
                                        {
                                            btn_Smart.IsChecked = true;
                                        }
                                        else
                                        {
                                            btn_Manual.IsChecked = true;
                                        }
                                        break;
                                    }
                                case EnumFeatures.FAN_PUMP:
                                    {
                                        // Pump positions are 1-based in the binding data, so
                                        // TargetArrayIndex 3 selects pump list entry 2.
                                        DataCenter._CC_FanControl.SelectedIndex = List_CC_BindingData[Index].TargetArrayIndex - 1;

                                        if (SM_CC_Engine_Set.CurMode[DataCenter.List_CC_FanIDIndex_PUMP[DataCenter._CC_FanControl.SelectedIndex].Index] == 1)
                                        {
                                            btn_Smart.IsChecked = true;
                                        }
                                        else
                                        {
                                            btn_Manual.IsChecked = true;
                                        }
                                        break;
                                    }
                                case EnumFeatures.FAN_SYS:
                                    {
                                        // When ControlGPUSyncFan is on, all three buttons of a
                                        // system fan are disabled, though the stored mode is still
                                        // shown below.
                                        btn_Advanced.IsEnabled = (!ControlGPUSyncFan);
                                        btn_Smart.IsEnabled = (!ControlGPUSyncFan);
                                        btn_Manual.IsEnabled = (!ControlGPUSyncFan);
                                        // Converts the fan's global position to a position within
                                        // the SYS list; with TargetArrayIndex 5 and SYSFan1Index
                                        // 3, the selection is 2.
                                        DataCenter._CC_FanControl.SelectedIndex = List_CC_BindingData[Index].TargetArrayIndex - DataCenter._CC_FanControl.SYSFan1Index;

                                        if (SM_CC_Engine_Set.CurMode[DataCenter.List_CC_FanIDIndex_SYS[DataCenter._CC_FanControl.SelectedIndex].Index] == 1)
                                        {
                                            btn_Smart.IsChecked = true;
                                        }
                                        else
                                        {
                                            btn_Manual.IsChecked = true;
                                        }
                                        break;
                                    }
                                case EnumFeatures.FAN_Chipset:
                                    {
                                        // Chipset and MOS fans are shown as Smart only, with the
                                        // Manual button hidden, whatever CurMode holds.
                                        btn_Smart.IsChecked = true;
                                        btn_Manual.Visibility = Visibility.Collapsed;
                                        break;
                                    }
                                case EnumFeatures.FAN_MOS:
                                    {
                                        btn_Smart.IsChecked = true;
                                        btn_Manual.Visibility = Visibility.Collapsed;
                                        break;
                                    }
                                case EnumFeatures.FAN_JAF:
                                    {
                                        // JAF has no index adjustment, so it always reads the
                                        // first JAF list entry (SelectedIndex 0).
                                        if (SM_CC_Engine_Set.CurMode[DataCenter.List_CC_FanIDIndex_JAF[DataCenter._CC_FanControl.SelectedIndex].Index] == 1)
                                        {
                                            btn_Smart.IsChecked = true;
                                        }
                                        else
                                        {
                                            btn_Manual.IsChecked = true;
                                        }
                                        break;
                                    }
                            }
                            // Handlers are reattached only after the initial state is set; a
                            // feature with no case here leaves both buttons as they were.
                            btn_Smart.Checked += new System.Windows.RoutedEventHandler(btn_Smart_Checked);
                            btn_Manual.Checked += new System.Windows.RoutedEventHandler(btn_Manual_Checked);
                        }
                    }));
                }
            }
            catch (Exception e)
            {
                DataCenter.Print("UC_CW_FanControl Init : " + e.Message);
            }
        }

        /// <summary>
        /// On .NET Framework this attribute lets the AccessViolationException catch below receive
        /// the exception instead of the process ending.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // RenewInitFanControl only queues its setup, so true means the index check and
                // queuing succeeded, not that the shared panel is already configured.
                if (RenewInitFanControl())
                {
                    int Index = Convert.ToInt32(Tag);
                    if (DataCenter.Transfer_ToModule != null)
                    {
                        // Transfer_ToModule is an optional callback; when it is set, the Cooling
                        // Wizard module is asked to show in full for ComponentName.
                        DataCenter.Transfer_ToModule("Cooling Wizard", "ShowFull", DataCenter.ComponentName);
                    }
                    // The binding entry's TargetUserControl becomes the settings content;
                    // RenewInitFanControl has already queued setting its DataContext to that same
                    // entry.
                    DataCenter._CoolingWizard_CC_FanControl.Canvas_ChildContent.Content = DataCenter.List_CC_BindingData[Index].TargetUserControl;


                    // Shows the settings grid and hides the main canvas, switching the wizard from
                    // the tile overview to this fan's settings.
                    DataCenter._CoolingWizard_CC_FanControl.Grid_UC_FanControl_Setting.Visibility = Visibility.Visible;
                    DataCenter._CoolingWizard_CC_FanControl.Canvas_Main.Visibility = Visibility.Collapsed;
                }
            }
            catch (AccessViolationException av)
            {
                DataCenter.Print("FanControl_Setting_Click : " +av.Message);
            }
            catch (Exception ex)
            {
                DataCenter.Print("FanControl_Setting_Click : " + ex.Message);
            }
        }

        private void btn_Smart_Checked(object sender, RoutedEventArgs e)
        {
            // Fires only while the handlers are attached, i.e. from user clicks or from IsChecked
            // writes outside the unhooked sections.
            ifanmode = 1;
            RenewInitFanControl(true);
        }

        private void btn_Manual_Checked(object sender, RoutedEventArgs e)
        {
            ifanmode = 2;
            RenewInitFanControl(true);
        }

        /// <summary>
        /// Sets the buttons with handlers detached, so the display changes but SetFanMode is not
        /// called; 1 selects Smart, any other value selects Manual.
        /// </summary>
        public void SetCurrentMode(int imode)
        {
            btn_Smart.Checked -= new System.Windows.RoutedEventHandler(btn_Smart_Checked);
            btn_Manual.Checked -= new System.Windows.RoutedEventHandler(btn_Manual_Checked);

            if (imode == 1)
            {
                btn_Smart.IsChecked = true;
            }
            else
            {
                btn_Manual.IsChecked = true;
            }

            btn_Smart.Checked += new System.Windows.RoutedEventHandler(btn_Smart_Checked);
            btn_Manual.Checked += new System.Windows.RoutedEventHandler(btn_Manual_Checked);
        }

        /// <summary>
        /// Points the shared _CC_FanControl at this tile's fan; with setfanmode true it also pushes
        /// ifanmode, but only for CPU, PUMP, SYS and JAF fans.
        /// </summary>
        public bool RenewInitFanControl(bool setfanmode = false)
        {
            // Stays false only if converting Tag or reading the binding entry throws; an index of
            // -1 or a null TargetUserControl still returns true with nothing queued.
            bool bResult = false;

            try
            {
                int Index = Convert.ToInt32(Tag);
                if (Index > -1 && List_CC_BindingData[Index].TargetUserControl != null)
                {
                    DataCenter._CoolingWizard_CC_FanControl.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
                    {
                        if (List_CC_BindingData[Index].CType == EnumCType.Fan)
                        {
                            // FanTage records which binding entry currently owns the shared panel,
                            // which is why every tile resets these fields before using it.
                            DataCenter._CC_FanControl.SelectedIndex = 0;
                            DataCenter._CC_FanControl.FanTage = Index;
                            switch (List_CC_BindingData[Index].TargetFeatures)
                            {
                                case EnumFeatures.FAN_CPU:
                                    {
                                        DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_CPU;
                                        // The list, DataContext and index are set before
                                        // UserControl_Loaded is called by hand with null
                                        // arguments, so the reload runs with this fan already
                                        // selected.
                                        List_CC_BindingData[Index].TargetUserControl.DataContext = List_CC_BindingData[Index];
                                        DataCenter._CC_FanControl.UserControl_Loaded(null, null);
                                        // SetFanMode comes after the reload, so the mode is
                                        // applied to the fan the panel was just switched to.
                                        if (setfanmode )
                                            DataCenter._CC_FanControl.SetFanMode(ifanmode);
                                        break;
                                    }
                                case EnumFeatures.FAN_PUMP:
                                    {
                                        DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_PUMP;
                                        List_CC_BindingData[Index].TargetUserControl.DataContext = List_CC_BindingData[Index];
                                        DataCenter._CC_FanControl.SelectedIndex = List_CC_BindingData[Index].TargetArrayIndex - 1;
                                        DataCenter._CC_FanControl.UserControl_Loaded(null, null);

                                        if (setfanmode )
                                            DataCenter._CC_FanControl.SetFanMode(ifanmode);
                                        break;
                                    }
                                case EnumFeatures.FAN_SYS:
                                    {
                                        DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_SYS;
                                        List_CC_BindingData[Index].TargetUserControl.DataContext = List_CC_BindingData[Index];
                                        DataCenter._CC_FanControl.SelectedIndex = List_CC_BindingData[Index].TargetArrayIndex - DataCenter._CC_FanControl.SYSFan1Index;
                                        DataCenter._CC_FanControl.UserControl_Loaded(null, null);

                                        if (setfanmode )
                                            DataCenter._CC_FanControl.SetFanMode(ifanmode);
                                        break;
                                    }
                                // Chipset and MOS fans are reloaded but never sent a mode,
                                // matching their Smart-only buttons.
                                case EnumFeatures.FAN_Chipset:
                                    {
                                        DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_Chipset;
                                        List_CC_BindingData[Index].TargetUserControl.DataContext = List_CC_BindingData[Index];
                                        DataCenter._CC_FanControl.UserControl_Loaded(null, null);
                                        break;
                                    }
                                case EnumFeatures.FAN_MOS:
                                    {
                                        DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_MOS;
                                        List_CC_BindingData[Index].TargetUserControl.DataContext = List_CC_BindingData[Index];
                                        DataCenter._CC_FanControl.UserControl_Loaded(null, null);
                                        break;
                                    }
                                case EnumFeatures.FAN_JAF:
                                    {
                                        DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_JAF;
                                        List_CC_BindingData[Index].TargetUserControl.DataContext = List_CC_BindingData[Index];
                                        DataCenter._CC_FanControl.UserControl_Loaded(null, null);

                                        if (setfanmode )
                                            DataCenter._CC_FanControl.SetFanMode(ifanmode);
                                        break;
                                    }
                            }

                        }
                    }));
                }
                // Reached whether or not the lambda was queued, so callers cannot tell a skipped
                // tile from a configured one.
                bResult = true;
            }
            catch (Exception e)
            {
                DataCenter.Print("UC_CW_FanControl Init : " + e.Message);
                bResult = false;
            }

            return bResult;
        }
        /// <summary>
        /// Unlike the constructor, this indexes CurMode directly by TargetArrayIndex and does not
        /// go through the per-feature ID lists.
        /// </summary>
        public void UpdateUI(bool bNV = false)
        {
            int Index = Convert.ToInt32(Tag);
            if (Index > -1 && List_CC_BindingData[Index].TargetUserControl != null)
            {
                if ((List_CC_BindingData[Index].TargetFeatures == EnumFeatures.FAN_SYS)
                    || (List_CC_BindingData[Index].TargetFeatures == EnumFeatures.FAN_EXT))
                {
                    // SYS and EXT fans follow ControlGPUSyncFan; when sync is on the buttons are
                    // disabled and their checked state is left as it was.
                    btn_Advanced.IsEnabled = (!ControlGPUSyncFan);
                    btn_Smart.IsEnabled = (!ControlGPUSyncFan);
                    btn_Manual.IsEnabled = (!ControlGPUSyncFan);
                    if (!ControlGPUSyncFan)
                    {
                        if (bNV)
                        {
                            // bNV forces Manual with handlers attached, so if Smart was checked,
                            // btn_Manual_Checked runs and queues SetFanMode(2).
                            btn_Manual.IsChecked = true;
                            return;
                        }
                        // With bFanTune_CW set, SetCurrentMode updates only the display; otherwise
                        // IsChecked is written with handlers attached, so a change of state also
                        // queues SetFanMode.
                        if (SM_CC_Engine_Set.CurMode[List_CC_BindingData[Index].TargetArrayIndex] == 1)
                        {
                            if (bFanTune_CW)
                            {
                                SetCurrentMode(1);
                                return;
                            }
                            btn_Smart.IsChecked = true;
                            return;
                        }
                        if (bFanTune_CW)
                        {
                            // SetCurrentMode(0) selects Manual, since any mode other than 1 is
                            // treated as Manual.
                            SetCurrentMode(0);
                            return;
                        }
                        btn_Manual.IsChecked = true;
                        return;
                    }
                }
                else
                {
                    // Every other feature, including CPU, PUMP, Chipset, MOS and JAF, takes the
                    // same path as above with no GPU-sync check.
                    if (bNV)
                    {
                        btn_Manual.IsChecked = true;
                        return;
                    }
                    if (SM_CC_Engine_Set.CurMode[List_CC_BindingData[Index].TargetArrayIndex] == 1)
                    {
                        if (bFanTune_CW)
                        {
                            SetCurrentMode(1);
                            return;
                        }
                        btn_Smart.IsChecked = true;
                        return;
                    }
                    else
                    {
                        if (bFanTune_CW)
                        {
                            SetCurrentMode(0);
                            return;
                        }
                        btn_Manual.IsChecked = true;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Reconfigures the shared panel like RenewInitFanControl without calling SetFanMode, then
        /// restores the default mode from DefMode in the same queued callback.
        /// </summary>
        public void Default()
        {
            int Index = Convert.ToInt32(Tag);
            if (Index > -1 && List_CC_BindingData[Index].TargetUserControl != null)
            {
                DataCenter._CoolingWizard_CC_FanControl.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
                {
                    if (List_CC_BindingData[Index].CType == EnumCType.Fan)
                    {
                        DataCenter._CC_FanControl.SelectedIndex = 0;
                        DataCenter._CC_FanControl.FanTage = Index;

                        switch (List_CC_BindingData[Index].TargetFeatures)
                        {
                            case EnumFeatures.FAN_CPU:
                                {
                                    DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_CPU;
                                    List_CC_BindingData[Index].TargetUserControl.DataContext = List_CC_BindingData[Index];
                                    DataCenter._CC_FanControl.UserControl_Loaded(null, null);
                                    break;
                                }
                            case EnumFeatures.FAN_PUMP:
                                {
                                    DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_PUMP;
                                    List_CC_BindingData[Index].TargetUserControl.DataContext = List_CC_BindingData[Index];
                                    DataCenter._CC_FanControl.SelectedIndex = List_CC_BindingData[Index].TargetArrayIndex - 1;
                                    DataCenter._CC_FanControl.UserControl_Loaded(null, null);

                                    break;
                                }
                            case EnumFeatures.FAN_SYS:
                                {
                                    // A GPU-synced system fan is skipped here, so the shared panel
                                    // keeps whichever fan it last pointed at.
                                    if (!ControlGPUSyncFan)
                                    {
                                        DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_SYS;
                                        List_CC_BindingData[Index].TargetUserControl.DataContext = List_CC_BindingData[Index];
                                        DataCenter._CC_FanControl.SelectedIndex = List_CC_BindingData[Index].TargetArrayIndex - DataCenter._CC_FanControl.SYSFan1Index;
                                        DataCenter._CC_FanControl.UserControl_Loaded(null, null);
                                    }
                                    break;
                                }
                            case EnumFeatures.FAN_Chipset:
                                {
                                    DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_Chipset;
                                    List_CC_BindingData[Index].TargetUserControl.DataContext = List_CC_BindingData[Index];
                                    DataCenter._CC_FanControl.UserControl_Loaded(null, null);
                                    break;
                                }
                            case EnumFeatures.FAN_MOS:
                                {
                                    DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_MOS;
                                    List_CC_BindingData[Index].TargetUserControl.DataContext = List_CC_BindingData[Index];
                                    DataCenter._CC_FanControl.UserControl_Loaded(null, null);
                                    break;
                                }
                            case EnumFeatures.FAN_JAF:
                                {
                                    DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_JAF;
                                    List_CC_BindingData[Index].TargetUserControl.DataContext = List_CC_BindingData[Index];
                                    DataCenter._CC_FanControl.UserControl_Loaded(null, null);

                                    break;
                                }
                        }

                    }
                    // Runs whatever the CType; only a SYS fan under GPU sync keeps its current
                    // mode.
                    if (!(List_CC_BindingData[Index].TargetFeatures == EnumFeatures.FAN_SYS && ControlGPUSyncFan))
                    {
                        // DefMode 1 restores Smart and writes CurMode 1; any other value restores
                        // Manual and writes CurMode 2.
                        if (SM_CC_Engine.DefMode[List_CC_BindingData[Index].TargetArrayIndex] == 1)
                        {
                            btn_Smart.IsChecked = true;
                            // The IsChecked write above fires the Checked handler when the state
                            // changes, and that handler queues SetFanMode after this callback, so
                            // the CurMode write here lands first.
                            SM_CC_Engine_Set.CurMode[List_CC_BindingData[Index].TargetArrayIndex] = 1;
                        }
                        else
                        {
                            btn_Manual.IsChecked = true;
                            SM_CC_Engine_Set.CurMode[List_CC_BindingData[Index].TargetArrayIndex] = 2;
                        }
                    }
                }));
            }
        }
    }
}
