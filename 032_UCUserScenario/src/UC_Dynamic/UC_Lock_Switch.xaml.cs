/*
 * Keeps the CPU and fan lock switches in sync with the shared DataCenter flags, the registry keys
 * under Component\Engine\Lock, and the engine, which is sent a one-byte on/off command. A ticked
 * box means unlocked (IsChecked = !Lock…), and the payload is 1 for locked and 2 for unlocked. The
 * constructor pushes defaults when no registry value is stored, and Loaded rebuilds both flags
 * from the registry and engine status. The Checked and Unchecked handlers record which box
 * changed, then call Checkbox_SwichMode_Click to send the matching command. Every programmatic
 * IsChecked change is wrapped in DataCenter.bLock_IsCheck = true/false so that
 * Checkbox_SwichMode_Click sends nothing for it.
 */
using CS_CommonAPI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for UC_Lock_Switch.xaml
    /// </summary>
    public partial class UC_Lock_Switch : UserControl
    {
        /// <summary>
        /// One-byte payload buffer reused by the constructor and Loaded; its single byte is copied
        /// to index 8 of a command array before sending.
        /// </summary>
        byte[] JSON_Bytes = new byte[1];
        /// <summary>
        /// Set by the Checked/Unchecked handlers to mark which box changed, so
        /// Checkbox_SwichMode_Click sends only that box's command and then clears the flag.
        /// </summary>
        bool bchangeCPU = false;
        bool bchangeFan = false;

        /// <summary>
        /// Sets the first lock state before Loaded runs. A registry value of zero or less makes it
        /// push a default to the engine; other stored values are left for Loaded to apply.
        /// </summary>
        public UC_Lock_Switch()
        {
            InitializeComponent();

            // Both keys are read up front; the Nitro branch uses only the Fan value.
            int ikeyCPU = C_Registry.GetKeyIntValue("Component\\Engine\\Lock", "CPU");
            int ikeyFan = C_Registry.GetKeyIntValue("Component\\Engine\\Lock", "Fan");

            // On Nitro the CPU lock is not offered: the CPU flag is forced to unlocked and the CPU
            // checkbox and its label are collapsed.
            if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.Nitro)
            {
                #region Nitro

                DataCenter.LockCPU = false;
                // The guard stays raised only for this one IsChecked assignment, so
                // Checkbox_SwichMode_Click sends no command for it.
                DataCenter.bLock_IsCheck = true;
                checkbox_CPU.IsChecked = !DataCenter.LockCPU;
                DataCenter.bLock_IsCheck = false;
                checkbox_CPU.Visibility = Visibility.Collapsed;
                Text_CPU.Visibility = Visibility.Collapsed;
                // With the CPU column collapsed, the title is widened across four columns to fill
                // the row.
                Grid.SetColumnSpan(_Title, 4);

                // With no stored fan value on Nitro, the fan defaults to unlocked and the engine
                // is told so with payload 2.
                if (ikeyFan <= 0)
                {
                    DataCenter.LockFan = false;
                    DataCenter.bLock_IsCheck = true;
                    checkbox_Fan.IsChecked = true;
                    DataCenter.bLock_IsCheck = false;

                    JSON_Bytes[0] = 2;
                    // Resizing to 8 + 1 keeps the first eight bytes of the shared command array
                    // and makes index 8 the payload slot. Repeating the resize before each send
                    // keeps the length at 9.
                    Array.Resize(ref DataCenter.CMD_Set_LockFan_OnOff, 8 + JSON_Bytes.Length);
                    Array.Copy(JSON_Bytes, 0, DataCenter.CMD_Set_LockFan_OnOff, 8, JSON_Bytes.Length);
                    C_Client.SendData(9999, DataCenter.CMD_Set_LockFan_OnOff);
                }

                #endregion
            }
            else
            {
                // In this mode both flags are cleared and the constructor returns before touching
                // any checkbox or sending anything.
                if (DataCenter.bSPBPro)
                {
                    DataCenter.LockCPU = false;
                    DataCenter.LockFan = false;
                    return;
                }

                // Off Nitro, a missing CPU value means locked. The box is unticked under the guard
                // and payload 1 is sent.
                if (ikeyCPU <= 0)
                {
                    DataCenter.LockCPU = true;
                    DataCenter.bLock_IsCheck = true;
                    checkbox_CPU.IsChecked = false;
                    DataCenter.bLock_IsCheck = false;

                    JSON_Bytes[0] = 1;
                    Array.Resize(ref DataCenter.CMD_Set_LockCPU_OnOff, 8 + JSON_Bytes.Length);
                    Array.Copy(JSON_Bytes, 0, DataCenter.CMD_Set_LockCPU_OnOff, 8, JSON_Bytes.Length);
                    C_Client.SendData(9999, DataCenter.CMD_Set_LockCPU_OnOff);
                }

                // Same default as the CPU branch: with no stored fan value, the fan is locked, the
                // box unticked and payload 1 sent.
                if (ikeyFan <= 0)
                {
                    DataCenter.LockFan = true;
                    DataCenter.bLock_IsCheck = true;
                    checkbox_Fan.IsChecked = false;
                    DataCenter.bLock_IsCheck = false;

                    JSON_Bytes[0] = 1;
                    Array.Resize(ref DataCenter.CMD_Set_LockFan_OnOff, 8 + JSON_Bytes.Length);
                    Array.Copy(JSON_Bytes, 0, DataCenter.CMD_Set_LockFan_OnOff, 8, JSON_Bytes.Length);
                    C_Client.SendData(9999, DataCenter.CMD_Set_LockFan_OnOff);
                }
            }

        }

        /// <summary>
        /// Rebuilds LockCPU and LockFan from registry values and engine status, then ticks the
        /// boxes to match. Any exception is swallowed by the empty catch, so the flags and boxes
        /// keep whatever was assigned before the failure.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.Nitro)
                {
                    #region Nitro

                    #region CPU
                    if (DataCenter.PlatformInfo.CPUInfo.IsIntel)
                    {
                        // The CPU is locked only when all three hold: an Intel CPU, CC_HasRatio
                        // set, and engine status byte 6 equal to 1 with byte 7 not equal to 1.
                        // Otherwise it is unlocked.
                        if (DataCenter.CC_HasRatio && DataCenter.SM_CC_Engine.OtherStatus[6] == 1 && DataCenter.SM_CC_Engine.OtherStatus[7] != 1)
                        {
                            DataCenter.LockCPU = true;
                            // Clearing CC_HasRatio means a later Loaded on Nitro takes the else
                            // branch and leaves the CPU unlocked.
                            DataCenter.CC_HasRatio = false;

                            // Sets up the shared pop-up with only the OK button shown.
                            DataCenter.User_Scenario.button_Cancel.Visibility = Visibility.Collapsed;
                            DataCenter.User_Scenario.button_OK.Visibility = Visibility.Visible;
                            DataCenter.User_Scenario.button_Yes.Visibility = Visibility.Collapsed;
                            DataCenter.User_Scenario.border_DisableGameBoost.Visibility = Visibility.Collapsed;

                            // The plain warning border is shown and then collapsed again, so its
                            // net state is collapsed. Only the warning image source is changed
                            // here.
                            DataCenter.User_Scenario.border_Warning.Visibility = Visibility.Visible;
                            DataCenter.User_Scenario.image_png.Source = TryFindResource("PNG_pop_warn") as System.Windows.Media.ImageSource;
                            DataCenter.User_Scenario.border_Warning.Visibility = Visibility.Collapsed;

                            DataCenter.User_Scenario.border_Warning_Hyperlink.Visibility = Visibility.Visible;

                            // 1045 is the LCID for Polish, which needs a leading word before the
                            // hyperlink; every other display language gets an empty first run.
                            if (DataCenter.PlatformInfo.DisplayLCID == 1045u)
                            {
                                DataCenter.User_Scenario.Run1.Text = "Funkcja ";
                            }
                            else
                            {
                                DataCenter.User_Scenario.Run1.Text = string.Empty;
                            }

                            Run run = new Run();
                            run.Text = Convert.ToString(TryFindResource("T_BM_CoreIsolation"));
                            // The hyperlink's inlines are cleared before adding the new run, so
                            // repeated pop-ups do not pile up text.
                            DataCenter.User_Scenario.xHyperlink.Inlines.Clear();
                            DataCenter.User_Scenario.xHyperlink.Inlines.Add(run);

                            // The leading space separates the second run from the hyperlink text.
                            DataCenter.User_Scenario.Run2.Text = " " + Convert.ToString(TryFindResource("T_BM_CoreIsolationRrn4"));
                            DataCenter.User_Scenario.Grid_PopMessage.Visibility = Visibility.Visible;

                            // The engine is told to lock the CPU (payload 1) to match LockCPU =
                            // true.
                            JSON_Bytes[0] = 1;
                            Array.Resize(ref DataCenter.CMD_Set_LockCPU_OnOff, 8 + JSON_Bytes.Length);
                            Array.Copy(JSON_Bytes, 0, DataCenter.CMD_Set_LockCPU_OnOff, 8, JSON_Bytes.Length);
                            C_Client.SendData(9999, DataCenter.CMD_Set_LockCPU_OnOff);
                        }
                        else
                        {
                            DataCenter.LockCPU = false;
                        }
                    }
                    else
                    {
                        DataCenter.LockCPU = false;
                    }
                    // Ticks the CPU box under the guard. On Nitro the box is collapsed, but its
                    // state still mirrors LockCPU.
                    DataCenter.bLock_IsCheck = true;
                    checkbox_CPU.IsChecked = !DataCenter.LockCPU;
                    DataCenter.bLock_IsCheck = false;
                    #endregion

                    #region Fan
                    // Only a stored value of exactly 2 means unlocked; 0, 1 or any other value
                    // leaves the fan locked.
                    if (C_Registry.GetKeyIntValue("Component\\Engine\\Lock", "Fan") == 2)
                    {
                        DataCenter.LockFan = false;
                    }
                    else
                    {
                        DataCenter.LockFan = true;
                    }
                    DataCenter.bLock_IsCheck = true;
                    checkbox_Fan.IsChecked = !DataCenter.LockFan;
                    DataCenter.bLock_IsCheck = false;
                    #endregion

                    #endregion
                }
                else
                {
                    #region Center
                    // Off Nitro, CC_HasRatio is cleared under the same status test, but no pop-up
                    // is shown and nothing is sent here.
                    if (DataCenter.CC_HasRatio && DataCenter.SM_CC_Engine.OtherStatus[6] == 1 && DataCenter.SM_CC_Engine.OtherStatus[7] != 1)
                    {
                        DataCenter.CC_HasRatio = false;
                    }

                    // The keys are read again here, and bSPBPro is not checked, so on every
                    // non-Nitro platform these registry values decide the flags even when the
                    // constructor returned early.
                    int ikeyCPU = C_Registry.GetKeyIntValue("Component\\Engine\\Lock", "CPU");
                    int ikeyFan = C_Registry.GetKeyIntValue("Component\\Engine\\Lock", "Fan");

                    //init CPU checkbox and DataCenter
                    if (ikeyCPU == 2)
                    {
                        #region CPU

                        if (DataCenter.PlatformInfo.CPUInfo.IsIntel)
                        {
                            if (DataCenter.SM_CC_Engine.OtherStatus[6] == 1 && DataCenter.SM_CC_Engine.OtherStatus[7] != 1)
                            {
                                DataCenter.LockCPU = true;
                                DataCenter.User_Scenario.button_Cancel.Visibility = Visibility.Collapsed;
                                DataCenter.User_Scenario.button_OK.Visibility = Visibility.Visible;
                                DataCenter.User_Scenario.button_Yes.Visibility = Visibility.Collapsed;
                                DataCenter.User_Scenario.border_DisableGameBoost.Visibility = Visibility.Collapsed;

                                DataCenter.User_Scenario.border_Warning.Visibility = Visibility.Visible;
                                DataCenter.User_Scenario.image_png.Source = TryFindResource("PNG_pop_warn") as System.Windows.Media.ImageSource;
                                DataCenter.User_Scenario.border_Warning.Visibility = Visibility.Collapsed;

                                DataCenter.User_Scenario.border_Warning_Hyperlink.Visibility = Visibility.Visible;

                                if (DataCenter.PlatformInfo.DisplayLCID == 1045u)
                                {
                                    DataCenter.User_Scenario.Run1.Text = "Funkcja ";
                                }
                                else
                                {
                                    DataCenter.User_Scenario.Run1.Text = string.Empty;
                                }

                                Run run = new Run();
                                run.Text = Convert.ToString(TryFindResource("T_BM_CoreIsolation"));
                                DataCenter.User_Scenario.xHyperlink.Inlines.Clear();
                                DataCenter.User_Scenario.xHyperlink.Inlines.Add(run);

                                DataCenter.User_Scenario.Run2.Text = " " + Convert.ToString(TryFindResource("T_BM_CoreIsolationRrn4"));
                                DataCenter.User_Scenario.Grid_PopMessage.Visibility = Visibility.Visible;

                                JSON_Bytes[0] = 1;
                                Array.Resize(ref DataCenter.CMD_Set_LockCPU_OnOff, 8 + JSON_Bytes.Length);
                                Array.Copy(JSON_Bytes, 0, DataCenter.CMD_Set_LockCPU_OnOff, 8, JSON_Bytes.Length);
                                C_Client.SendData(9999, DataCenter.CMD_Set_LockCPU_OnOff);
                            }
                            else
                            {
                                DataCenter.LockCPU = false;
                            }
                        }
                        else
                        {
                            DataCenter.LockCPU = false;
                        }

                        #endregion
                    }
                    else
                    {
                        // Any CPU value other than 2, including a missing one, means locked.
                        DataCenter.LockCPU = true;
                    }

                    //init Fan checkbox and DataCenter
                    if (ikeyFan == 2)
                    {
                        DataCenter.LockFan = false;
                    }
                    else
                    {
                        DataCenter.LockFan = true;
                    }

                    // Both boxes are set inside one guarded block, so neither assignment sends a
                    // command.
                    DataCenter.bLock_IsCheck = true;
                    checkbox_CPU.IsChecked = (!DataCenter.LockCPU) ? true : false;
                    checkbox_Fan.IsChecked = (!DataCenter.LockFan) ? true : false;
                    DataCenter.bLock_IsCheck = false;
                    #endregion
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sends the lock/unlock command for whichever box was flagged as changed. It does nothing
        /// while the guard is raised. Unless the pop-up was shown, it then calls CancleMode on the
        /// user-scenario view.
        /// </summary>
        private void Checkbox_SwichMode_Click()
        {
            bool _showAdminPopMessage = false;
            if (!DataCenter.bLock_IsCheck)
            {
                // This local buffer hides the field of the same name, so this method never touches
                // the field.
                byte[] JSON_Bytes = new byte[1];

                if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.Nitro)
                {
                    #region Nitro
                    // On Nitro only the fan can change, because the CPU box is collapsed.
                    if (bchangeFan)
                    {
                        bchangeFan = false;
                        // Example: unticking the fan sets LockFan = true, so byte 1 is sent;
                        // ticking it sends 2.
                        JSON_Bytes[0] = DataCenter.LockFan == true ? (byte)1 : (byte)2;
                        Array.Resize(ref DataCenter.CMD_Set_LockFan_OnOff, 8 + JSON_Bytes.Length);
                        Array.Copy(JSON_Bytes, 0, DataCenter.CMD_Set_LockFan_OnOff, 8, JSON_Bytes.Length);
                        C_Client.SendData(9999, DataCenter.CMD_Set_LockFan_OnOff);
                    }
                    #endregion
                }
                else
                {
                    #region Center

                    if (bchangeCPU)
                    {
                        bchangeCPU = false;

                        // Only an unlock request is checked against engine status. A lock request
                        // goes straight to the else branch at the bottom and is sent.
                        if (DataCenter.LockCPU == false)
                        {
                            if (DataCenter.PlatformInfo.CPUInfo.IsIntel)
                            {
                                // Same status test as in Loaded. When it holds on Intel, the
                                // unlock is refused instead of being sent.
                                if (DataCenter.SM_CC_Engine.OtherStatus[6] == 1 && DataCenter.SM_CC_Engine.OtherStatus[7] != 1)
                                {
                                    // Reverts the flag that Checkbox_SwichMode_Checked just
                                    // cleared, so DataCenter still reports locked.
                                    DataCenter.LockCPU = true;
                                    DataCenter.User_Scenario.button_Cancel.Visibility = Visibility.Collapsed;
                                    DataCenter.User_Scenario.button_OK.Visibility = Visibility.Visible;
                                    DataCenter.User_Scenario.button_Yes.Visibility = Visibility.Collapsed;
                                    DataCenter.User_Scenario.border_DisableGameBoost.Visibility = Visibility.Collapsed;

                                    DataCenter.User_Scenario.border_Warning.Visibility = Visibility.Visible;
                                    DataCenter.User_Scenario.image_png.Source = TryFindResource("PNG_pop_warn") as System.Windows.Media.ImageSource;
                                    DataCenter.User_Scenario.border_Warning.Visibility = Visibility.Collapsed;

                                    DataCenter.User_Scenario.border_Warning_Hyperlink.Visibility = Visibility.Visible;

                                    if (DataCenter.PlatformInfo.DisplayLCID == 1045u)
                                    {
                                        DataCenter.User_Scenario.Run1.Text = "Funkcja ";
                                    }
                                    else
                                    {
                                        DataCenter.User_Scenario.Run1.Text = string.Empty;
                                    }

                                    Run run = new Run();
                                    run.Text = Convert.ToString(TryFindResource("T_BM_CoreIsolation"));
                                    DataCenter.User_Scenario.xHyperlink.Inlines.Clear();
                                    DataCenter.User_Scenario.xHyperlink.Inlines.Add(run);

                                    DataCenter.User_Scenario.Run2.Text = " " + Convert.ToString(TryFindResource("T_BM_CoreIsolationRrn4"));
                                    DataCenter.User_Scenario.Grid_PopMessage.Visibility = Visibility.Visible;

                                    // Marks that the pop-up is open, so CancleMode is skipped
                                    // below and the pop-up stays visible.
                                    _showAdminPopMessage = true;

                                    // Unticks the CPU box again under the guard, so the box
                                    // matches LockCPU = true without sending a command.
                                    DataCenter.bLock_IsCheck = true;
                                    checkbox_CPU.IsChecked = (!DataCenter.LockCPU) ? true : false;
                                    DataCenter.bLock_IsCheck = false;
                                }
                                else
                                {
                                    // LockCPU is false on this path, so the payload is 2 (unlock).
                                    JSON_Bytes[0] = DataCenter.LockCPU == true ? (byte)1 : (byte)2;
                                    Array.Resize(ref DataCenter.CMD_Set_LockCPU_OnOff, 8 + JSON_Bytes.Length);
                                    Array.Copy(JSON_Bytes, 0, DataCenter.CMD_Set_LockCPU_OnOff, 8, JSON_Bytes.Length);
                                    C_Client.SendData(9999, DataCenter.CMD_Set_LockCPU_OnOff);
                                }
                            }
                            else
                            {
                                JSON_Bytes[0] = DataCenter.LockCPU == true ? (byte)1 : (byte)2;
                                Array.Resize(ref DataCenter.CMD_Set_LockCPU_OnOff, 8 + JSON_Bytes.Length);
                                Array.Copy(JSON_Bytes, 0, DataCenter.CMD_Set_LockCPU_OnOff, 8, JSON_Bytes.Length);
                                C_Client.SendData(9999, DataCenter.CMD_Set_LockCPU_OnOff);
                            }
                        }
                        else
                        {
                            // LockCPU is true here, so the payload is 1 (lock).
                            JSON_Bytes[0] = DataCenter.LockCPU == true ? (byte)1 : (byte)2;
                            Array.Resize(ref DataCenter.CMD_Set_LockCPU_OnOff, 8 + JSON_Bytes.Length);
                            Array.Copy(JSON_Bytes, 0, DataCenter.CMD_Set_LockCPU_OnOff, 8, JSON_Bytes.Length);
                            C_Client.SendData(9999, DataCenter.CMD_Set_LockCPU_OnOff);
                        }
                    }

                    // Checked separately from the CPU flag. A single call sends at most one CPU
                    // and one fan command, CPU first.
                    if (bchangeFan)
                    {
                        bchangeFan = false;
                        JSON_Bytes[0] = DataCenter.LockFan == true ? (byte)1 : (byte)2;
                        Array.Resize(ref DataCenter.CMD_Set_LockFan_OnOff, 8 + JSON_Bytes.Length);
                        Array.Copy(JSON_Bytes, 0, DataCenter.CMD_Set_LockFan_OnOff, 8, JSON_Bytes.Length);
                        C_Client.SendData(9999, DataCenter.CMD_Set_LockFan_OnOff);
                    }

                    #endregion
                }

                // CancleMode runs only when User_Scenario exists and no pop-up was raised in this
                // call.
                if (DataCenter.User_Scenario != null)
                {
                    if (!_showAdminPopMessage)
                        DataCenter.User_Scenario.CancleMode();
                }
            }
        }

        /// <summary>
        /// Ticking a box means unlocking it. The handler clears the matching Lock flag, sets its
        /// change flag, then sends through Checkbox_SwichMode_Click.
        /// </summary>
        private void Checkbox_SwichMode_Checked(object sender, RoutedEventArgs e)
        {

            if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.Nitro)
            {
                // The sender's Name decides which lock it controls. On Nitro a CPU event changes
                // nothing, and the Click call that follows then sends nothing.
                if (((CheckBox)sender).Name.Equals("checkbox_Fan"))
                {
                    bchangeFan = true;
                    DataCenter.LockFan = false;
                }
            }
            else
            {
                if (((CheckBox)sender).Name.Equals("checkbox_CPU"))
                {
                    bchangeCPU = true;
                    DataCenter.LockCPU = false;
                }

                if (((CheckBox)sender).Name.Equals("checkbox_Fan"))
                {
                    bchangeFan = true;
                    DataCenter.LockFan = false;
                }
            }

            Checkbox_SwichMode_Click();

        }

        /// <summary>
        /// Unticking a box means locking it. The handler sets the matching Lock flag and change
        /// flag before calling Checkbox_SwichMode_Click.
        /// </summary>
        private void Checkbox_SwichMode_Unchecked(object sender, RoutedEventArgs e)
        {

            if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.Nitro)
            {
                if (((CheckBox)sender).Name.Equals("checkbox_Fan"))
                {
                    bchangeFan = true;
                    DataCenter.LockFan = true;
                }
            }
            else
            {
                // Both names are checked independently, but a sender matches at most one of them,
                // so only one flag is set per event.
                if (((CheckBox)sender).Name.Equals("checkbox_CPU"))
                {
                    bchangeCPU = true;
                    DataCenter.LockCPU = true;
                }

                if (((CheckBox)sender).Name.Equals("checkbox_Fan"))
                {
                    bchangeFan = true;
                    DataCenter.LockFan = true;
                }
            }

            Checkbox_SwichMode_Click();

        }

    }
}
