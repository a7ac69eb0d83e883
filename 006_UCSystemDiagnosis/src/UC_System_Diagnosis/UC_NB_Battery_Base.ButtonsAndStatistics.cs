/*
 * Runs the battery-mode control's popup buttons and several background jobs around them.
 * Per-machine values live in the HKLM key sBatteryModeKeyName_LM and are read and written through
 * the named-pipe client. Confirming a mode change calls AddBatteryModeChangeCount, which raises
 * StatisticalCount. ProcessStatisticData later sends that count through SendStatisticData, which
 * resets it only on a one-byte success reply. A registry monitor set up by MonitorResumeRegistry
 * calls OnRegChanged, which reapplies the stored mode from the static iBatteryMode. Other members
 * launch cleanmgr, gate the DirectStorage diagnosis buttons from worker threads, swap skin
 * dictionaries on the UI dispatcher, and pass mouse-wheel scrolling to an outer ScrollViewer.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq;
using System.Management;
using System.Windows.Threading;
using Microsoft.Win32;
using Path = System.IO.Path;
using UC_Dynamic;

namespace UC_System_Diagnosis
{
    /// <summary>
    /// Interaction logic for UC_NB_Battery_Base.xaml
    /// </summary>
    public partial class UC_NB_Battery_Base : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Starts cleanmgr through the pipe client, either by the service (byService true) or by
        /// the invoker, and then tries to bring the new window to the front. Any exception is shown
        /// in a message box, prefixed by which path was taken, and is not rethrown.
        /// </summary>
        private void OpenCleanmgr(bool byService)
        {
            ProcessStartInfo psi = new ProcessStartInfo();
            psi.FileName = @"c:\windows\SYSTEM32\cleanmgr.exe ";

            int iProcessID = -1;

            // Taken before the launch so that the search below only accepts a cleanmgr process
            // that started after this moment, not one that was already running.
            DateTime dtProcess = DateTime.Now;

            bool bWorking = false;

            if (byService)
            {
                try
                {
                    NamedPipeClientLib.NativeNamedPipeClient.RunExecutableByService(psi, ref iProcessID, ref bWorking);

                    // In the service path the window search only runs when the call reports
                    // bWorking; if it is false, no window is brought forward.
                    if (bWorking)
                    {
                        Process[] ProcessXArray = System.Diagnostics.Process.GetProcessesByName("cleanmgr");

                        if (ProcessXArray != null && ProcessXArray.Length > 0)
                        {
                            foreach (Process P in ProcessXArray)
                            {
                                // If reading StartTime throws for a process, the catch below shows
                                // the message and the remaining processes are not checked.
                                DateTime dt = P.StartTime;

                                if (dt > dtProcess)
                                {
                                    // The process must have started less than 1000 ms after
                                    // dtProcess. For example, with dtProcess at t, a process
                                    // started at t+400 ms matches, while one started at t+1200 ms
                                    // or before t is skipped.
                                    if (dt.Subtract(dtProcess).TotalMilliseconds < 1000)
                                    {
                                        // Only the first matching process is passed to
                                        // SetForegroundWindow; the loop stops there.
                                        SetForegroundWindow(P.MainWindowHandle);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Call by service:" + ex.ToString());
                }
            }
            else
            {
                try
                {
                    // Unlike the service path, no working flag is returned here, so the window
                    // search runs whenever the call returns without throwing.
                    NamedPipeClientLib.NativeNamedPipeClient.RunExecutableByInvoker(psi, out iProcessID);

                    Process[] ProcessXArray = System.Diagnostics.Process.GetProcessesByName("cleanmgr");

                    if (ProcessXArray != null && ProcessXArray.Length > 0)
                    {
                        foreach (Process P in ProcessXArray)
                        {
                            DateTime dt = P.StartTime;

                            if (dt > dtProcess)
                            {
                                if (dt.Subtract(dtProcess).TotalMilliseconds < 1000)
                                {
                                    SetForegroundWindow(P.MainWindowHandle);
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Call bye invoker:" + ex.ToString());
                }
            }
        }

        /// <summary>
        /// Marking every key except Tab as handled in the preview phase keeps keyboard input from
        /// reaching the list's own key handling, so focus can still move on with Tab but keys
        /// cannot change the selection.
        /// </summary>
        private void UxSSDList_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Tab)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// The same filter on the battery-mode list means the mode cannot be changed with arrow
        /// keys; only pointer selection reaches the selection logic.
        /// </summary>
        private void UxBattoryModeLB_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Tab)
            {
                e.Handled = true;
            }
        }

        private void UxBattoryModeLB_PreviewKeyUp(object sender, KeyEventArgs e)
        {
        }

        private void UxBattoryModeLB_KeyDown(object sender, KeyEventArgs e)
        {
        }


        #region Statistic Data

        /// <summary>
        /// Decides whether the accumulated battery-mode change count should be sent. Missing
        /// StatisticalDate or StatisticalCount values are seeded with today's date and "0", and the
        /// method returns if a seed write fails. It also returns when the count is "0" or the
        /// stored date is today. If the stored date is more than 30 days old, it restarts the
        /// period without sending; otherwise it sends. Any exception, such as from a malformed date
        /// or count, is swallowed.
        /// </summary>
        private void ProcessStatisticData()
        {
            try
            {
                bool bResult = false;

                string sStatisticalDate = NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, sBatteryModeKeyName_LM, "StatisticalDate", ref bResult);

                if (bResult == false)
                {
                    // Stored in yyyy/MM/dd layout; the parsing further down depends on the year,
                    // month and day sitting at fixed character positions.
                    sStatisticalDate = DateTime.Now.ToString("yyyy/MM/dd");

                    if (NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, sBatteryModeKeyName_LM, "StatisticalDate", sStatisticalDate) == false)
                    {
                        return;
                    }
                }

                bResult = false;

                string sStatisticalCount = NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, sBatteryModeKeyName_LM, "StatisticalCount", ref bResult);

                if (bResult == false)
                {
                    sStatisticalCount = "0";

                    if (NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, sBatteryModeKeyName_LM, "StatisticalCount", sStatisticalCount) == false)
                    {
                        return;
                    }
                }

                // A zero count means there is nothing to report, so the stored date is left
                // unchanged and the period keeps running.
                if (sStatisticalCount == "0")
                {
                    return;
                }

                // Built from year, month and day only, so it is midnight of today. That makes the
                // comparisons with the stored date, also built at midnight, day-based.
                DateTime dtToday = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

                // Characters 0–3 give the year, 5–6 the month and 8–9 the day, skipping the
                // separators at positions 4 and 7. Convert.ToInt32 or the DateTime constructor
                // throws on any other layout, and the outer catch ends the method.
                DateTime dtStatisticalDate = new DateTime(System.Convert.ToInt32(sStatisticalDate.Substring(0, 4)), System.Convert.ToInt32(sStatisticalDate.Substring(5, 2)), System.Convert.ToInt32(sStatisticalDate.Substring(8, 2)));

                // Nothing is sent on the same day as the stored date. Because a successful send
                // rewrites the date to today, at most one successful send happens per day.
                if (DateTime.Compare(dtToday, dtStatisticalDate) == 0)
                {
                    // Today

                    return;
                }

                // The period expires only when today is strictly after stored day + 30. With
                // stored day D, today D+30 compares equal and the count is still sent, while today
                // D+31 resets the date to today and the count to "0" without sending.
                if (DateTime.Compare(dtToday, dtStatisticalDate.AddDays(30)) > 0)
                {
                    // Out of range

                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, sBatteryModeKeyName_LM, "StatisticalDate", dtToday.ToString("yyyy/MM/dd"));
                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, sBatteryModeKeyName_LM, "StatisticalCount", "0");

                    return;
                }

                // A non-numeric stored count makes Convert.ToInt32 throw, which the empty catch
                // swallows, so nothing is sent.
                SendStatisticData(dtStatisticalDate, System.Convert.ToInt32(sStatisticalCount));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reports one day's count. It builds a CodeData entry from the stored period's start date
        /// (as yyyyMMdd and as ticks), the fixed code "7a" and the count, then adds it to
        /// L_CodeData. The whole list is serialized to JSON and sent with a fixed header to target
        /// 9999. Only on a one-byte 0x01 reply does it start a new period by writing today's date
        /// and a zero count.
        /// </summary>
        private void SendStatisticData(DateTime dtStatisticalDate, int iCount)
        {
            try
            {
                CodeData NC = new CodeData();

                NC.Date = dtStatisticalDate.ToString("yyyyMMdd");
         
                NC.Ticks = dtStatisticalDate.Ticks;

                NC.Code = "7a";

                NC.Data = iCount.ToString();

                // L_CodeData is a field and is not cleared in this method, so the JSON below holds
                // every entry added to the list so far, not only this one.
                L_CodeData.Add(NC);

                string sDataCenterInput = CS_CommonAPI.EX_JSON.JSONSerializer(L_CodeData);

                byte[] bData_Raw = Encoding.UTF8.GetBytes(sDataCenterInput);

                // A fixed 8-byte header is filled in first. The array is then grown and the UTF-8
                // JSON copied in after offset 8, so a 120-byte JSON body yields a 128-byte
                // message.
                byte[] bSendData = new byte[8];

                bSendData[0x00] = 0x05;
                bSendData[0x01] = 0x03;
                bSendData[0x02] = 0x01;
                bSendData[0x03] = 0x08;
                bSendData[0x04] = 0x00;
                bSendData[0x05] = 0x00;
                bSendData[0x06] = 0x08;
                bSendData[0x07] = 0x02;

                System.Array.Resize(ref bSendData, 8 + bData_Raw.Length);
                System.Array.Copy(bData_Raw, 0, bSendData, 8, bData_Raw.Length);

                // Any reply other than exactly one 0x01 byte leaves the registry as it was, so the
                // same date and count are retried the next time ProcessStatisticData runs on a
                // later day.
                byte[] bResult = CS_CommonAPI.C_Client.SendData(9999, bSendData);

                if (bResult.Length == 1 && bResult[0] == 0x01)
                {
                    //Success
                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, sBatteryModeKeyName_LM, "StatisticalDate", DateTime.Now.ToString("yyyy/MM/dd"));
                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, sBatteryModeKeyName_LM, "StatisticalCount", "0");
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion


        #region Write Data To Registry

        /// <summary>
        /// Only BatteryModeChangeCount is handled; any other StatisticData value does nothing here.
        /// </summary>
        private void AddStatisticData(StatisticData statisticData)
        {
            if (statisticData == StatisticData.BatteryModeChangeCount)
            {
                AddBatteryModeChangeCount();
            }
        }

        /// <summary>
        /// Read-increment-write on StatisticalCount in the HKLM key. A missing value is first
        /// seeded as "0" (the method returns if that write fails) and then becomes "1". A stored
        /// "4" becomes "5". Exceptions, including a non-numeric stored value, are logged instead of
        /// thrown.
        /// </summary>
        private void AddBatteryModeChangeCount()
        {
            try
            {
                bool bResult = false;

                string sStatisticalCount = NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, sBatteryModeKeyName_LM, "StatisticalCount", ref bResult);

                if (bResult == false)
                {
                    sStatisticalCount = "0";

                    if (NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, sBatteryModeKeyName_LM, "StatisticalCount", sStatisticalCount) == false)
                    {
                        return;
                    }
                }

                int iStatisticalCount = System.Convert.ToInt32(sStatisticalCount);

                iStatisticalCount += 1;

                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, sBatteryModeKeyName_LM, "StatisticalCount", iStatisticalCount.ToString());
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Exception", "AddBatteryModeChangeCount", ex.ToString());
            }
        }

        /// <summary>
        /// Same read-increment-write pattern as AddBatteryModeChangeCount, but for
        /// SubmenuClickCount. A missing value is seeded with "0" and written back as "1".
        /// </summary>
        private void AddSubmenuClickCount()
        {
            try
            {
                bool bResult = false;

                string sSubmenuClickCount = NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, sBatteryModeKeyName_LM, "SubmenuClickCount", ref bResult);

                if (bResult == false)
                {
                    sSubmenuClickCount = "0";

                    if (NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, sBatteryModeKeyName_LM, "SubmenuClickCount", sSubmenuClickCount) == false)
                    {
                        return;
                    }
                }

                int iSubmenuClickCount = System.Convert.ToInt32(sSubmenuClickCount);

                iSubmenuClickCount += 1;

                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, sBatteryModeKeyName_LM, "SubmenuClickCount", iSubmenuClickCount.ToString());
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Exception", "AddSubmenuClickCount", ex.ToString());
            }
        }

        #endregion




        /// <summary>
        /// Lets the window be dragged by pressing on this area, except when the press starts on a
        /// Button or CheckBox, so those controls keep their clicks.
        /// </summary>
        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            Control control = e.Source as Control;

            if (control != null)
            {
                // The check compares exact types, so a control whose type derives from Button or
                // CheckBox does not match here and still starts a drag.
                if (control.GetType() == typeof(Button) || control.GetType() == typeof(CheckBox))
                {
                    return;
                }
            }

            // Drags whichever application window is currently active. WPF's DragMove requires the
            // left mouse button to be down, so this handler fits a left-button press event.
            Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive).DragMove();
        }

        /// <summary>
        /// Closes the confirmation popup without applying the change. It hides the popup and the
        /// main UI's mask, clears the static on-screen flag, and moves the list selection back to
        /// the mode that was active before the switch was requested.
        /// </summary>
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            grid_pop_window.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", CMD_Hide_PopWindow_Mask);
            UC_NB_Battery_Base.bPopupOnScreen = false;

            int index = 0;

            // Finds the list entry whose ModeValue equals iBatteryModeSwitchBefore. For example,
            // with entries of ModeValue 0, 1 and 2 and a previous mode of 2, the index becomes 2.
            // If nothing matches, the first entry (index 0) is selected.
            for (int i = 0; i < this.batteryModes.Count; i++)
            {
                if (System.Convert.ToInt32(this.batteryModes[i].ModeValue) == iBatteryModeSwitchBefore)
                {
                    index = i;
                    break;
                }
            }

            uxBattoryModeLB.SelectedIndex = index;
        }

        /// <summary>
        /// Applies the requested mode after the popup is closed. The static iBatteryMode is set
        /// first, which OnRegChanged later reads to reapply the mode after a resume. The mode is
        /// then saved, written to the EC, and counted.
        /// </summary>
        private void BtnYes_Click(object sender, RoutedEventArgs e)
        {
            grid_pop_window.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", CMD_Hide_PopWindow_Mask);
            UC_NB_Battery_Base.bPopupOnScreen = false;

            UC_NB_Battery_Base.iBatteryMode = iBatteryModeSwitchAfter;
            SaveBatteryMode(iBatteryModeSwitchAfter);

            // write to EC
            WriteECtoBatteryMode(this.iBatteryModeSwitchAfter);

            // Only a confirmed switch raises the counter that ProcessStatisticData later reports;
            // Close and Cancel do not.
            AddStatisticData(StatisticData.BatteryModeChangeCount);
        }

        /// <summary>
        /// Behaves the same as BtnClose_Click: the popup is dismissed and the selection is restored
        /// to iBatteryModeSwitchBefore.
        /// </summary>
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            grid_pop_window.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", CMD_Hide_PopWindow_Mask);
            UC_NB_Battery_Base.bPopupOnScreen = false;

            int index = 0;

            for (int i = 0; i < this.batteryModes.Count; i++)
            {
                if (System.Convert.ToInt32(this.batteryModes[i].ModeValue) == iBatteryModeSwitchBefore)
                {
                    index = i;
                    break;
                }
            }

            uxBattoryModeLB.SelectedIndex = index;
        }

        /// <summary>
        /// Closes the info popup without looking at chkRemind, so no do-not-remind value is stored
        /// from this button.
        /// </summary>
        private void BtnCloseInfo_Click(object sender, RoutedEventArgs e)
        {
            this.popupInfoNumber = PopupInfoNumber.None;

            UC_NB_Battery_Base.bPopupOnScreen = false;

            grid_pop_info.Visibility = Visibility.Collapsed;

            DataCenter.Transfer_ToUI("MainUI", CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// When chkRemind is ticked, the do-not-remind value must be written before popupInfoNumber
        /// is reset to None, because EnablePopupDoNotRemind picks the value name from
        /// popupInfoNumber.
        /// </summary>
        private void BtnNoInfo_Click(object sender, RoutedEventArgs e)
        {
            if (chkRemind.IsChecked.Value)
            {
                EnablePopupDoNotRemind();
            }

            this.popupInfoNumber = PopupInfoNumber.None;

            UC_NB_Battery_Base.bPopupOnScreen = false;

            grid_pop_info.Visibility = Visibility.Collapsed;

            DataCenter.Transfer_ToUI("MainUI", CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// For the three AI-detect popups, this records the enable date, writes the matching mode
        /// to the EC, updates the tray icon, and moves popupInfoNumber to the matching _Set value
        /// before calling popupInfo. The popup is not hidden here and bPopupOnScreen is not
        /// cleared. Other popupInfoNumber values do nothing beyond the optional do-not-remind step.
        /// </summary>
        private void BtnYesInfo_Click(object sender, RoutedEventArgs e)
        {
            if (chkRemind.IsChecked.Value)
            {
                EnablePopupDoNotRemind();
            }

            switch (this.popupInfoNumber)
            {
                // The mapping is Mobility to 0, Balanced to 1 and Battery to 2, and each value is
                // used for both the EC write and the tray icon.
                case PopupInfoNumber.AIDetectMode_Mobility:

                    SetAIChargerEnableDate();
                    WriteECtoBatteryMode(0);
                    UpdateSystemTrayIconToAIChargerMode(0);

                    this.popupInfoNumber = PopupInfoNumber.AIDetectMode_Mobility_Set;
                    this.popupInfo();

                    break;
                case PopupInfoNumber.AIDetectMode_Balanced:

                    SetAIChargerEnableDate();
                    WriteECtoBatteryMode(1);
                    UpdateSystemTrayIconToAIChargerMode(1);

                    this.popupInfoNumber = PopupInfoNumber.AIDetectMode_Balanced_Set;
                    this.popupInfo();

                    break;
                case PopupInfoNumber.AIDetectMode_Battery:

                    SetAIChargerEnableDate();
                    WriteECtoBatteryMode(2);
                    UpdateSystemTrayIconToAIChargerMode(2);

                    this.popupInfoNumber = PopupInfoNumber.AIDetectMode_Battery_Set;
                    this.popupInfo();

                    break;
            }
        }

        private void BtnGotIt_Click(object sender, RoutedEventArgs e)
        {
            if (chkRemind.IsChecked.Value)
            {
                EnablePopupDoNotRemind();
            }

            this.popupInfoNumber = PopupInfoNumber.None;

            UC_NB_Battery_Base.bPopupOnScreen = false;

            grid_pop_info.Visibility = Visibility.Collapsed;

            DataCenter.Transfer_ToUI("MainUI", CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// Stores "1" under a value chosen from the current popupInfoNumber, in a per-user ("CU")
        /// key, through this class's own registry helpers rather than the pipe client. It updates
        /// the value if it exists and creates it otherwise, and returns that helper's result, or
        /// false on exception.
        /// </summary>
        private bool EnablePopupDoNotRemind()
        {

            string sAppRoot = "CU";
            string sSubKey = "Software\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\NoteBook";
            string sValueName = "";

            try
            {
                switch (this.popupInfoNumber)
                {
                    case PopupInfoNumber.ReplaceRecommended_SSD:
                        sValueName = "DoNotRemindSSDReplacement";
                        break;
                    case PopupInfoNumber.ReplaceRecommended_Battery:
                        sValueName = "DoNotRemindBatteryReplacement";
                        break;
                    case PopupInfoNumber.LowDiskSpace:
                        sValueName = "DoNotRemindLowDiskSpace";
                        break;
                    // All three AI-detect popups share one value name and also record the enable
                    // date. When reached from BtnYesInfo_Click, SetAIChargerEnableDate therefore
                    // runs here and again in the switch there.
                    case PopupInfoNumber.AIDetectMode_Mobility:
                    case PopupInfoNumber.AIDetectMode_Balanced:
                    case PopupInfoNumber.AIDetectMode_Battery:
                        sValueName = "DoNotRemindLowAIChargerDetect";

                        SetAIChargerEnableDate();
                        break;
                }

                bool bResult = false;

                if (RegistryExisted(sAppRoot, sSubKey, sValueName))
                {
                    bResult = WriteRegistry(sAppRoot, sSubKey, sValueName, "1");
                }
                else
                {
                    bResult = CreateRegistry(sAppRoot, sSubKey, sValueName, "1");
                }

                return bResult;
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Exception", "EnablePopupDoNotRemind", ex.ToString());

                return false;
            }
        }

        /// <summary>
        /// Keeps UILCID in the HKLM key set to the current display language ID. If the value is
        /// missing it is seeded with "1033", and the method returns if that write fails. Otherwise
        /// the value is overwritten with DataCenter.PlatformInfo.DisplayLCID as a decimal string.
        /// After a successful run, the stored value is the display LCID and not the seed.
        /// </summary>
        private void WriteUILCIDToRegistry()
        {
            try
            {
                bool bResult = false;

                string sUILCID = NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, sBatteryModeKeyName_LM, "UILCID", ref bResult);

                if (bResult == false)
                {
                    // 系統介面預設顯示語系

                    sUILCID = "1033";

                    if (NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, sBatteryModeKeyName_LM, "UILCID", sUILCID) == false)
                    {
                        return;
                    }
                }


                // Language
                int iLCID = (int)DataCenter.PlatformInfo.DisplayLCID;

                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, sBatteryModeKeyName_LM, "UILCID", iLCID.ToString());

            }
            catch (Exception ex)
            {
                PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Exception", "WriteUILCIDToRegistry", ex.ToString());
            }
        }

        /// <summary>
        /// Makes sure a Resume value exists in the HKLM key, seeding "0" and returning if that
        /// write fails. It then starts a registry monitor on that key whose change events go to
        /// OnRegChanged.
        /// </summary>
        private void MonitorResumeRegistry()
        {
            try
            {
                bool bResult = false;

                string sValue = NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, sBatteryModeKeyName_LM, "Resume", ref bResult);

                if (bResult == false)
                {
                    sValue = "0";

                    if (NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, sBatteryModeKeyName_LM, "Resume", sValue) == false)
                    {
                        return;
                    }
                }

                // The monitor object lives only in this local variable; this method keeps no other
                // reference to it.
                var m = new RegistryUtils.RegistryMonitor(Microsoft.Win32.RegistryHive.LocalMachine, sBatteryModeKeyName_LM);

                m.RegChanged += new EventHandler(OnRegChanged);
                m.Start();
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Exception", "MonitorResumeRegistry", ex.ToString());
            }
        }

        /// <summary>
        /// Reacts to changes reported by the monitor, but acts only when Resume reads "1". It
        /// writes "0" back first and reapplies the battery mode only if that write succeeds. Later
        /// change notifications, including the one caused by the reset itself, then read "0" and do
        /// nothing, so one flag gives one reapplication.
        /// </summary>
        private void OnRegChanged(object sender, EventArgs e)
        {
            try
            {
                bool bResult = false;

                string sValue = NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, sBatteryModeKeyName_LM, "Resume", ref bResult);

                if (bResult && sValue == "1")
                {
                    // reset to "0"
                    if (NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, sBatteryModeKeyName_LM, "Resume", "0"))
                    {
                        // Resume from sleep

                        if (UC_NB_Battery_Base.iBatteryMode < 3)
                        {
                            WriteECtoBatteryMode(UC_NB_Battery_Base.iBatteryMode);
                        }
                        else
                        {
                            int iMode = GetAIBatteryMode();

                            WriteECtoBatteryMode(iMode);

                            UpdateSystemTrayIconToAIChargerMode(iMode);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Exception", "OnRegChanged", ex.ToString());
            }
        }

        #region SSD DirectStorage

        /// <summary>
        /// Disables both buttons, then starts two threads at once: one runs the diagnosis and one
        /// polls the status and re-enables the buttons. Re-enabling therefore depends on the
        /// polling, not on the diagnosis call returning.
        /// </summary>
        private void BtnRunDirectStorageDiagnosis_Click(Object sender, RoutedEventArgs e)
        {
            try
            {
                this.btnRunDirectStorageDiagnosis.IsEnabled = false;
                this.btnRunDirectStorageDiagnosisPRC.IsEnabled = false;

                Thread thread = new Thread(new ThreadStart(this.SSDRunDirectStorageDiagnosis));
                thread.Start();

                Thread thread2 = new Thread(new ThreadStart(this.EnableButotnRunDirectStorageDiagnosis));
                thread2.Start();
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Exception", "BtnRunDirectStorageDiagnosis_Click", ex.ToString());
            }
        }

        /// <summary>
        /// Wraps the string-returning call so it fits the void ThreadStart signature; the result is
        /// discarded.
        /// </summary>
        public void SSDRunDirectStorageDiagnosis()
        {
            SSD_RunDirectStorageDiagnosis();
        }

        /// <summary>
        /// Returns "" when DataCenter.Running is false or on any exception. Otherwise it sends the
        /// UTF-8 command text to DataCenter.ComponentID and decodes the reply bytes as UTF-8.
        /// </summary>
        public string SSD_RunDirectStorageDiagnosis()
        {
            string sResult = "";

            try
            {
                if (DataCenter.Running == false)
                {
                    return sResult;
                }

                //Create a byte array to use as data
                byte[] data = Encoding.UTF8.GetBytes("SSD_RunDirectStorageDiagnosis");

                //Send data to the plugin with this component's identifier, so the service knows where to send the data
                byte[] result = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, data);

                sResult = Encoding.UTF8.GetString(result);


                return sResult;
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Exception", "SSD_RunDirectStorageDiagnosis", ex.ToString());

                return "";
            }
        }

        /// <summary>
        /// Sets the initial state of the diagnosis buttons from the DirectStorage status. An empty
        /// status disables both buttons and starts the polling thread that re-enables them later. A
        /// non-empty status enables only btnRunDirectStorageDiagnosis and leaves the PRC button as
        /// it was. The method sets IsEnabled directly, so it has to run on the UI thread.
        /// </summary>
        void InitButotnRunDirectStorageDiagnosis()
        {
            try
            {
                string sSSDStatus = SSD_GetDirectStorageStatus();

                if (sSSDStatus == "")
                {
                    PluginClass.WriteLog("UC_NB_System Diagnosis", "Log", "InitButotnRunDirectStorageDiagnosis", "sSSDStatus == '' ");

                    this.btnRunDirectStorageDiagnosis.IsEnabled = false;
                    this.btnRunDirectStorageDiagnosisPRC.IsEnabled = false;

                    Thread thread = new Thread(new ThreadStart(this.EnableButotnRunDirectStorageDiagnosis));
                    thread.Start();
                }
                else
                {
                    PluginClass.WriteLog("UC_NB_System Diagnosis", "Log", "InitButotnRunDirectStorageDiagnosis", "sSSDStatus != '' => btnRunDirectStorageDiagnosis.IsEnabled = true ");

                    btnRunDirectStorageDiagnosis.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Exception", "InitButotnRunDirectStorageDiagnosis", ex.ToString());
            }
        }

        /// <summary>
        /// Runs on a worker thread. It polls the status up to 12 times with a 5000 ms wait before
        /// each poll and stops at the first non-empty result, so it waits between 5 s and about 60
        /// s. After the loop, both buttons are re-enabled even if the status never became
        /// non-empty.
        /// </summary>
        private void EnableButotnRunDirectStorageDiagnosis()
        {
            try
            {
                for (int i = 0; i < 12; i++)
                {
                    // The condition never becomes true, so this call just waits the full 5000 ms
                    // timeout.
                    SpinWait.SpinUntil(() => false, 5000);

                    // Get DirectStorage Diag Status
                    string sDirectStorageStatus = SSD_GetDirectStorageStatus();

                    PluginClass.WriteLog("UC_NB_System Diagnosis", "Log", "EnableButotnRunDirectStorageDiagnosis", "i=" + i.ToString() + "  sDirectStorageStatus : " + sDirectStorageStatus);

                    if (sDirectStorageStatus != "")
                    {
                        break;
                    }
                }

                // The buttons belong to the UI thread, so the change is queued through the
                // dispatcher instead of being made from this worker thread.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    btnRunDirectStorageDiagnosis.IsEnabled = true;
                    btnRunDirectStorageDiagnosisPRC.IsEnabled = true;
                }));
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Exception", "EnableButotnRunDirectStorageDiagnosis", ex.ToString());
            }
        }

        #endregion

        /// <summary>
        /// Copies four battery settings from the per-user key sBatteryModeKeyName to the HKLM key
        /// sBatteryModeKeyName_LM. Each value is copied only if it exists under the per-user key.
        /// An exception stops the remaining copies and is logged.
        /// </summary>
        private void RestoreRegistryKeyValues()
        {
            try
            {
                // BatteryMode

                if (RegistryExisted("CU", sBatteryModeKeyName, "BatteryMode"))
                {
                    string sBatteryMode = ReadRegistry("CU", sBatteryModeKeyName, "BatteryMode");

                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, sBatteryModeKeyName_LM, "BatteryMode", sBatteryMode);
                }

                // AIBatteryMode

                if (RegistryExisted("CU", sBatteryModeKeyName, "AIBatteryMode"))
                {
                    // For AIBatteryMode, the per-user value only decides whether a write happens;
                    // the value written is GetAIBatteryMode's result as a decimal string.
                    int iAIBatteryMode = GetAIBatteryMode();

                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, sBatteryModeKeyName_LM, "AIBatteryMode", iAIBatteryMode.ToString());
                }

                // AIChargerEnableDate

                if (RegistryExisted("CU", sBatteryModeKeyName, "AIChargerEnableDate"))
                {
                    string sAIChargerEnableDate = ReadRegistry("CU", sBatteryModeKeyName, "AIChargerEnableDate");

                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, sBatteryModeKeyName_LM, "AIChargerEnableDate", sAIChargerEnableDate);
                }

                // DaysForDCUnder30Percentage

                if (RegistryExisted("CU", sBatteryModeKeyName, "DaysForDCUnder30Percentage"))
                {
                    string sDaysForDCUnder30Percentage = ReadRegistry("CU", sBatteryModeKeyName, "DaysForDCUnder30Percentage");

                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, sBatteryModeKeyName_LM, "DaysForDCUnder30Percentage", sDaysForDCUnder30Percentage);
                }
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Exception", "RestoreRegistryKeyValues", ex.ToString());
            }
        }

        #region ChangeSkin


        /// <summary>
        /// Maps DataCenter.PlatformInfo.UI_Platform to a skin name and swaps the given element's
        /// skin dictionary through the static ReplaceResourcesFile. DARK and SUPER_DARK share
        /// "Dark", LIGHT and SUPER_LIGHT share "Light", and any platform not listed keeps "Light".
        /// This mapping is repeated in the instance overload below, so a new platform needs adding
        /// to both switches.
        /// </summary>
        public static void ChangeToSelectedLayout(FrameworkElement frameworkElement)
        {
            try
            {
                // 依當前選擇的風格 做切換
                string skinName = "Light";

                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case DataCenter.UI_PLATFORM.DARK:
                    case DataCenter.UI_PLATFORM.SUPER_DARK:
                        skinName = "Dark";
                        break;
                    case DataCenter.UI_PLATFORM.STAR:
                        skinName = "Star";
                        break;
                    case DataCenter.UI_PLATFORM.NORDEVEX:
                        skinName = "NORDEVEX";
                        break;
                    case DataCenter.UI_PLATFORM.LIGHT:
                    case DataCenter.UI_PLATFORM.SUPER_LIGHT:
                        skinName = "Light";
                        break;
                    case DataCenter.UI_PLATFORM.PINK:
                        skinName = "Pink";
                        break;
                    case DataCenter.UI_PLATFORM.HIGH_CONTRAST:
                        skinName = "HighContrast";
                        break;
                    case DataCenter.UI_PLATFORM.MONSTER:
                        skinName = "Monster";
                        break;
                    case DataCenter.UI_PLATFORM.STALKER_2:
                        skinName = "Stalker2";
                        break;
                    case DataCenter.UI_PLATFORM.MLG_S_LIGHT:
                        skinName = "MLG_S_Light";
                        break;
                    case DataCenter.UI_PLATFORM.MLG_S_DARK:
                        skinName = "MLG_S_Dark";
                        break;
                    case DataCenter.UI_PLATFORM.MLG_2026_LIGHT:
                        skinName = "MLG_2026_Light";
                        break;
                    case DataCenter.UI_PLATFORM.MLG_2026_DARK:
                        skinName = "MLG_2026_Dark";
                        break;
                }

                if (String.IsNullOrEmpty(skinName))
                {
                    skinName = "Light";
                }

                // The new dictionary name is "Resource_Skin_" plus the skin name; for example,
                // PINK gives "Resource_Skin_Pink" to replace "Resource_Skin_Light".
                ReplaceResourcesFile("Resource_Skin_Light", "Resource_Skin_" + skinName, "Resource_Skin", frameworkElement);
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Exception", "ChangeToSelectedLayout static", ex.ToString());
            }
        }

        /// <summary>
        /// Same mapping as the static overload, but it applies the skin to this control's own
        /// Resources through the instance ReplaceResourcesFile.
        /// </summary>
        public void ChangeToSelectedLayout()
        {
            try
            {
                // 依當前選擇的風格 做切換
                string skinName = "Light";

                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case DataCenter.UI_PLATFORM.DARK:
                    case DataCenter.UI_PLATFORM.SUPER_DARK:
                        skinName = "Dark";
                        break;
                    case DataCenter.UI_PLATFORM.STAR:
                        skinName = "Star";
                        break;
                    case DataCenter.UI_PLATFORM.NORDEVEX:
                        skinName = "NORDEVEX";
                        break;
                    case DataCenter.UI_PLATFORM.LIGHT:
                    case DataCenter.UI_PLATFORM.SUPER_LIGHT:
                        skinName = "Light";
                        break;
                    case DataCenter.UI_PLATFORM.PINK:
                        skinName = "Pink";
                        break;
                    case DataCenter.UI_PLATFORM.HIGH_CONTRAST:
                        skinName = "HighContrast";
                        break;
                    case DataCenter.UI_PLATFORM.MONSTER:
                        skinName = "Monster";
                        break;
                    case DataCenter.UI_PLATFORM.STALKER_2:
                        skinName = "Stalker2";
                        break;
                    case DataCenter.UI_PLATFORM.MLG_S_LIGHT:
                        skinName = "MLG_S_Light";
                        break;
                    case DataCenter.UI_PLATFORM.MLG_S_DARK:
                        skinName = "MLG_S_Dark";
                        break;
                    case DataCenter.UI_PLATFORM.MLG_2026_LIGHT:
                        skinName = "MLG_2026_Light";
                        break;
                    case DataCenter.UI_PLATFORM.MLG_2026_DARK:
                        skinName = "MLG_2026_Dark";
                        break;
                }

                if (String.IsNullOrEmpty(skinName))
                {
                    skinName = "Light";
                }

                this.ReplaceResourcesFile("Resource_Skin_Light", "Resource_Skin_" + skinName, "Resource_Skin");
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Exception", "ChangeToSelectedLayout", ex.ToString());
            }
        }

        /// <summary>
        /// Changes the Source of this control's merged dictionaries so that they load the new skin.
        /// The work is queued with BeginInvoke to run later on the UI thread. The try block
        /// therefore covers only the queuing; exceptions thrown inside the action happen on the
        /// dispatcher, outside this catch.
        /// </summary>
        internal void ReplaceResourcesFile(string originalResxFileName, string newResxFileName, string ResxFileNameKeyword)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // First case: a dictionary URI still contains the original name, and only that
                    // substring is replaced, so ".../Resource_Skin_Light.xaml" becomes
                    // ".../Resource_Skin_Dark.xaml". Assigning Source makes WPF load the
                    // dictionary from the new URI.
                    if (this.Resources.MergedDictionaries.Any(x => x.Source.AbsoluteUri.Contains(originalResxFileName)))
                    {
                        foreach (ResourceDictionary d in this.Resources.MergedDictionaries)
                        {
                            if (d.Source.AbsoluteUri.Contains(originalResxFileName))
                            {
                                d.Source = new Uri(d.Source.AbsoluteUri.Replace(originalResxFileName, newResxFileName));
                            }
                        }
                    }
                    else if (originalResxFileName.Contains(ResxFileNameKeyword))
                    {
                        foreach (ResourceDictionary d in this.Resources.MergedDictionaries)
                        {
                            if (d.Source.AbsoluteUri.Contains(ResxFileNameKeyword))
                            {
                                string sSource = d.Source.AbsoluteUri;
                                // The URI is cut at the first occurrence of the keyword and
                                // rebuilt as prefix + new name + ".xaml". For example,
                                // ".../Resource_Skin_Pink.xaml" with new name "Resource_Skin_Dark"
                                // becomes ".../Resource_Skin_Dark.xaml".
                                sSource = sSource.Substring(0, sSource.IndexOf(ResxFileNameKeyword));
                                sSource = sSource + newResxFileName + ".xaml";
                                d.Source = new Uri(sSource);
                            }
                        }
                    }
                }));
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Exception", "ReplaceResourcesFile", ex.ToString());
            }
        }

        /// <summary>
        /// Static counterpart that edits the merged dictionaries of the given element with the same
        /// two-case logic. It queues the work on Instance's dispatcher, so Instance must be set
        /// before it is called.
        /// </summary>
        internal static void ReplaceResourcesFile(string originalResxFileName, string newResxFileName, string ResxFileNameKeyword, FrameworkElement frameworkElement)
        {
            try
            {
                Instance.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (frameworkElement.Resources.MergedDictionaries.Any(x => x.Source.AbsoluteUri.Contains(originalResxFileName)))
                    {
                        foreach (ResourceDictionary d in frameworkElement.Resources.MergedDictionaries)
                        {
                            if (d.Source.AbsoluteUri.Contains(originalResxFileName))
                            {
                                d.Source = new Uri(d.Source.AbsoluteUri.Replace(originalResxFileName, newResxFileName));
                            }
                        }
                    }
                    else if (originalResxFileName.Contains(ResxFileNameKeyword))
                    {
                        foreach (ResourceDictionary d in frameworkElement.Resources.MergedDictionaries)
                        {
                            if (d.Source.AbsoluteUri.Contains(ResxFileNameKeyword))
                            {
                                string sSource = d.Source.AbsoluteUri;
                                sSource = sSource.Substring(0, sSource.IndexOf(ResxFileNameKeyword));
                                sSource = sSource + newResxFileName + ".xaml";
                                d.Source = new Uri(sSource);
                            }
                        }
                    }
                }));
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Exception", "ReplaceResourcesFile static", ex.ToString());
            }
        }

        #endregion


        /// <summary>
        /// 在 ScrollViewer 已捲到底或到頂時，讓滑鼠滾輪事件冒泡出去： 
        /// 這樣外層的 ScrollViewer（就是您那個包整個頁面的那一個）才有機會接手並繼續滾動。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // With two or fewer SSD entries the inner viewer never scrolls. The event is marked
            // handled and the outer viewer moves by Delta/3 instead. One notch down (Delta −120)
            // raises the outer offset by 40, and one notch up (Delta 120) lowers it by 40.
            if (ssdStatusModes.Count <= 2)
            {
                e.Handled = true;

                if (sender is ScrollViewer sv)
                {
                    // The outer viewer is whatever FindParent returns for sv; when that is null,
                    // the wheel input is still consumed and nothing scrolls.
                    var outer = FindParent<ScrollViewer>(sv);
                    if (outer != null)
                    {
                        outer.ScrollToVerticalOffset(outer.VerticalOffset - e.Delta / 3);
                    }
                }
            }
            else
            {
                if (sender is ScrollViewer inner)
                {
                    double dOffset = inner.VerticalOffset;
                    double dMaxOffset = inner.ScrollableHeight;
                    bool bScrollingDown = e.Delta < 0;
                    bool bScrollingUp = e.Delta > 0;

                    // 🟣 滾動邊界：當 inner 捲到底或到頂時讓外層接手
                    if ((bScrollingDown && dOffset < dMaxOffset) ||
                        (bScrollingUp && dOffset > 0))
                    {
                        return; // 🟢 不處理事件
                    }

                    // 🟣 在外層 ScrollViewer 中找到上層父容器
                    ScrollViewer outer = FindParent<ScrollViewer>(inner);

                    // At the inner edge, the event is not marked handled; the outer viewer is
                    // moved directly by the same Delta/3 step.
                    if (outer != null)
                    {
                        outer.ScrollToVerticalOffset(outer.VerticalOffset - e.Delta / 3);
                    }
                }
            }
        }

        /// <summary>
        /// 吃掉 ListView 的 BringIntoView
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ScrollViewer_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // With two or fewer SSD entries, marking the request handled keeps the enclosing
            // scroll viewers from jumping to bring a focused or selected item into view. With more
            // entries, the request continues as normal.
            if (ssdStatusModes.Count <= 2)
            {
                e.Handled = true;
            }
        }
    }
}
