/*
 * Decides whether one of several reminder pop-ups should appear, and fills the shared pop-up area
 * for it. Each check (battery replacement, SSD replacement, low disk space, AI charging mode)
 * first returns while bPopupOnScreen is set. It then reads a per-notice do-not-remind value in the
 * current user's registry. Only after that does it set bPopupOnScreen, show grid_pop_info, ask
 * MainUI to show its mask, store popupInfoNumber and call popupInfo. When its condition no longer
 * holds, a check resets that value to 0 so the notice can return. Static helpers read and write
 * values under the root strings LM and CU, and AI battery settings are also written to HKLM
 * through the named-pipe client.
 */
using Microsoft.Win32;
using NamedPipeClientLib;
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using static NamedPipeClientLib.NativeNamedPipeClient;

namespace UC_System_Diagnosis
{
    public partial class UC_NB_Battery_Base : UserControl, INotifyPropertyChanged
    {
        //=================Pop Up=====================
        private void popupInfo()
        {
            try
            {
                // Fills the shared pop-up controls for the value in popupInfoNumber, which every
                // caller here sets just before the call. The replacement and low-disk notices show
                // the remind checkbox with a single Got It button. The three AI mode questions
                // show the checkbox with Yes and No. The three _Set confirmations hide the
                // checkbox and show Got It. The checkbox is unticked for every text notice, so an
                // earlier choice does not carry over. A value with no case, and
                // FanDustChecking_BIOSUpdate, changes nothing.
                switch (popupInfoNumber)
                {
                    case PopupInfoNumber.ReplaceRecommended_SSD:
                        lblTitle.Text = FindResource("String_ReplacementRecommended").ToString();
                        txtMessage.Text = FindResource("String_ReplacementMessageSSD").ToString();
                        chkRemind.IsChecked = false;
                        chkRemind.Visibility = Visibility.Visible;
                        txtRemind.Visibility = Visibility.Visible;
                        btnGotIt.Visibility = Visibility.Visible;
                        btnYesInfo.Visibility = Visibility.Hidden;
                        btnNoInfo.Visibility = Visibility.Hidden;
                        break;
                    case PopupInfoNumber.ReplaceRecommended_Battery:
                        lblTitle.Text = FindResource("String_ReplacementRecommended").ToString();
                        txtMessage.Text = FindResource("String_ReplacementMessageBattery").ToString();
                        chkRemind.IsChecked = false;
                        chkRemind.Visibility = Visibility.Visible;
                        txtRemind.Visibility = Visibility.Visible;
                        btnGotIt.Visibility = Visibility.Visible;
                        btnYesInfo.Visibility = Visibility.Hidden;
                        btnNoInfo.Visibility = Visibility.Hidden;
                        break;
                    case PopupInfoNumber.LowDiskSpace:
                        lblTitle.Text = FindResource("String_LowDiskSpace").ToString();
                        txtMessage.Text = FindResource("String_LowDiskSpaceMessage").ToString();
                        chkRemind.IsChecked = false;
                        chkRemind.Visibility = Visibility.Visible;
                        txtRemind.Visibility = Visibility.Visible;
                        btnGotIt.Visibility = Visibility.Visible;
                        btnYesInfo.Visibility = Visibility.Hidden;
                        btnNoInfo.Visibility = Visibility.Hidden;
                        break;
                    case PopupInfoNumber.AIDetectMode_Mobility:
                        lblTitle.Text = FindResource("String_Notice").ToString();
                        txtMessage.Text = FindResource("String_AIDetectModeMobilityMessage").ToString();
                        chkRemind.IsChecked = false;
                        chkRemind.Visibility = Visibility.Visible;
                        txtRemind.Visibility = Visibility.Visible;
                        btnGotIt.Visibility = Visibility.Hidden;
                        btnYesInfo.Visibility = Visibility.Visible;
                        btnNoInfo.Visibility = Visibility.Visible;
                        break;
                    case PopupInfoNumber.AIDetectMode_Mobility_Set:
                        lblTitle.Text = FindResource("String_Notice").ToString();
                        txtMessage.Text = FindResource("String_AIDetectModeMobilitySetMessage").ToString();
                        chkRemind.IsChecked = false;
                        chkRemind.Visibility = Visibility.Hidden;
                        txtRemind.Visibility = Visibility.Hidden;
                        btnGotIt.Visibility = Visibility.Visible;
                        btnYesInfo.Visibility = Visibility.Hidden;
                        btnNoInfo.Visibility = Visibility.Hidden;
                        break;
                    case PopupInfoNumber.AIDetectMode_Balanced:
                        lblTitle.Text = FindResource("String_Notice").ToString();
                        txtMessage.Text = FindResource("String_AIDetectModeBalancedMessage").ToString();
                        chkRemind.IsChecked = false;
                        chkRemind.Visibility = Visibility.Visible;
                        txtRemind.Visibility = Visibility.Visible;
                        btnGotIt.Visibility = Visibility.Hidden;
                        btnYesInfo.Visibility = Visibility.Visible;
                        btnNoInfo.Visibility = Visibility.Visible;
                        break;
                    case PopupInfoNumber.AIDetectMode_Balanced_Set:
                        lblTitle.Text = FindResource("String_Notice").ToString();
                        txtMessage.Text = FindResource("String_AIDetectModeBalancedSetMessage").ToString();
                        chkRemind.IsChecked = false;
                        chkRemind.Visibility = Visibility.Hidden;
                        txtRemind.Visibility = Visibility.Hidden;
                        btnGotIt.Visibility = Visibility.Visible;
                        btnYesInfo.Visibility = Visibility.Hidden;
                        btnNoInfo.Visibility = Visibility.Hidden;
                        break;
                    case PopupInfoNumber.AIDetectMode_Battery:
                        lblTitle.Text = FindResource("String_Notice").ToString();
                        txtMessage.Text = FindResource("String_AIDetectModeBatteryMessage").ToString();
                        chkRemind.IsChecked = false;
                        chkRemind.Visibility = Visibility.Visible;
                        txtRemind.Visibility = Visibility.Visible;
                        btnGotIt.Visibility = Visibility.Hidden;
                        btnYesInfo.Visibility = Visibility.Visible;
                        btnNoInfo.Visibility = Visibility.Visible;
                        break;
                    case PopupInfoNumber.AIDetectMode_Battery_Set:
                        lblTitle.Text = FindResource("String_Notice").ToString();
                        txtMessage.Text = FindResource("String_AIDetectModeBatterySetMessage").ToString();
                        chkRemind.IsChecked = false;
                        chkRemind.Visibility = Visibility.Hidden;
                        txtRemind.Visibility = Visibility.Hidden;
                        btnGotIt.Visibility = Visibility.Visible;
                        btnYesInfo.Visibility = Visibility.Hidden;
                        btnNoInfo.Visibility = Visibility.Hidden;
                        break;
                    // The fan-dust cases drive a separate set of images, texts and buttons and
                    // leave lblTitle, txtMessage and chkRemind untouched. In each of the four
                    // cases exactly one image and one message end up visible.
                    case PopupInfoNumber.FanDustChecking_Healthy:
                        imageFanHealthy.Visibility = Visibility.Visible;
                        imageFanRecommended.Visibility = Visibility.Hidden;
                        imageFanRecommendedHighly.Visibility = Visibility.Hidden;
                        imageFanSuggestExecution.Visibility = Visibility.Hidden;
                        txtMessageFanStatusHealthy.Visibility = Visibility.Visible;
                        txtMessageFanRecommended.Visibility = Visibility.Hidden;
                        txtMessageFanRecommendedHighly.Visibility = Visibility.Hidden;
                        txtMessageFanSuggestExecution.Visibility = Visibility.Hidden;
                        btnOKFan.Visibility = Visibility.Visible;
                        btnGoFanDustChecking.Visibility = Visibility.Hidden;
                        break;
                    case PopupInfoNumber.FanDustChecking_Recommended:
                        imageFanHealthy.Visibility = Visibility.Hidden;
                        imageFanRecommended.Visibility = Visibility.Visible;
                        imageFanRecommendedHighly.Visibility = Visibility.Hidden;
                        imageFanSuggestExecution.Visibility = Visibility.Hidden;
                        txtMessageFanStatusHealthy.Visibility = Visibility.Hidden;
                        txtMessageFanRecommended.Visibility = Visibility.Visible;
                        txtMessageFanRecommendedHighly.Visibility = Visibility.Hidden;
                        txtMessageFanSuggestExecution.Visibility = Visibility.Hidden;
                        btnOKFan.Visibility = Visibility.Visible;
                        btnGoFanDustChecking.Visibility = Visibility.Hidden;
                        break;
                    case PopupInfoNumber.FanDustChecking_RecommendedHighly:
                        imageFanHealthy.Visibility = Visibility.Hidden;
                        imageFanRecommended.Visibility = Visibility.Hidden;
                        imageFanRecommendedHighly.Visibility = Visibility.Visible;
                        imageFanSuggestExecution.Visibility = Visibility.Hidden;
                        txtMessageFanStatusHealthy.Visibility = Visibility.Hidden;
                        txtMessageFanRecommended.Visibility = Visibility.Hidden;
                        txtMessageFanRecommendedHighly.Visibility = Visibility.Visible;
                        txtMessageFanSuggestExecution.Visibility = Visibility.Hidden;
                        btnOKFan.Visibility = Visibility.Visible;
                        btnGoFanDustChecking.Visibility = Visibility.Hidden;
                        break;
                    // Only this level swaps the OK button for the one leading to fan-dust
                    // checking; the other three levels offer OK alone.
                    case PopupInfoNumber.FanDustChecking_SuggestExecution:
                        imageFanHealthy.Visibility = Visibility.Hidden;
                        imageFanRecommended.Visibility = Visibility.Hidden;
                        imageFanRecommendedHighly.Visibility = Visibility.Hidden;
                        imageFanSuggestExecution.Visibility = Visibility.Visible;
                        txtMessageFanStatusHealthy.Visibility = Visibility.Hidden;
                        txtMessageFanRecommended.Visibility = Visibility.Hidden;
                        txtMessageFanRecommendedHighly.Visibility = Visibility.Hidden;
                        txtMessageFanSuggestExecution.Visibility = Visibility.Visible;
                        btnOKFan.Visibility = Visibility.Hidden;
                        btnGoFanDustChecking.Visibility = Visibility.Visible;
                        break;
                    case PopupInfoNumber.FanDustChecking_BIOSUpdate:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Failures, such as a key that FindResource cannot find, are logged and not
                // rethrown, so the caller carries on with the grid it already made visible.
                PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Exception", "popupInfo", ex.ToString());
            }
        }

        /// <summary>
        /// Suggests an AI charging mode. It runs only when no pop-up is showing, iBatteryMode is 3,
        /// and the AI charger was enabled more than the configured number of analysis days ago.
        /// GetSuggestedBatteryMode then picks which of the three mode questions to show.
        /// </summary>
        private void popupInfoAIChargerDetect()
        {
            try
            {
                if (bPopupOnScreen == true)
                {
                    return;
                }
                // Any other battery mode ends the check without touching the dismissal value.
                if (iBatteryMode != 3)
                {
                    return;
                }
                // A missing or unparseable enable date also returns false, so no suggestion
                // appears before SetAIChargerEnableDate has stored a date.
                if (AIChargerEnableOver2Weeks() == false)
                {
                    return;
                }
                // Mobility, Balanced and Battery each map to the matching AIDetectMode notice in
                // the switch below.
                BatteryModeNumber batteryMode = GetSuggestedBatteryMode();
                if (batteryMode == BatteryModeNumber.Unknown)
                {
                    // Clear already remind mark when no mode is suggested.
                    popupDoNotRemindClear(PopupInfoNumber.AIDetectMode_Mobility);
                    return;
                }
                // The three AI mode notices share one do-not-remind flag. It is checked before the
                // flag is set and the grid and main-window mask are shown, so a dismissed notice
                // leaves no empty pop-up behind.
                if (popupDoNotRemind(PopupInfoNumber.AIDetectMode_Mobility))
                {
                    return;
                }
                // The earlier return makes this test true here. The flag is set before the mask
                // and popupInfo, so any later check returns at its own bPopupOnScreen test.
                if (bPopupOnScreen == false)
                {
                    bPopupOnScreen = true;
                    grid_pop_info.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", CMD_Show_PopWindow_Mask);
                    // Every case reads the same registry value, DoNotRemindLowAIChargerDetect,
                    // that was tested just above, because popupDoNotRemind maps all three AI
                    // notices to it.
                    switch (batteryMode)
                    {
                        case BatteryModeNumber.Mobility:
                            if (popupDoNotRemind(PopupInfoNumber.AIDetectMode_Mobility))
                            {
                                return;
                            }
                            else
                            {
                                popupInfoNumber = PopupInfoNumber.AIDetectMode_Mobility;
                                popupInfo();
                            }
                            break;
                        case BatteryModeNumber.Balanced:
                            if (popupDoNotRemind(PopupInfoNumber.AIDetectMode_Balanced))
                            {
                                return;
                            }
                            else
                            {
                                popupInfoNumber = PopupInfoNumber.AIDetectMode_Balanced;
                                popupInfo();
                            }
                            break;
                        case BatteryModeNumber.Battery:
                            if (popupDoNotRemind(PopupInfoNumber.AIDetectMode_Battery))
                            {
                                return;
                            }
                            else
                            {
                                popupInfoNumber = PopupInfoNumber.AIDetectMode_Battery;
                                popupInfo();
                            }
                            break;
                        default:
                            break;
                    }
                }

            }
            catch (Exception ex)
            {
                PluginClass.WriteLog("UC_NB_System Diagnosis", "Exception", "popupInfoAIChargerDetect", ex.ToString());
            }
        }
        /// <summary>
        /// Reads the current health percentage with GetBatteryHealthPercentage and runs the same
        /// check as the overload below.
        /// </summary>
        public void popupInfoBatteryReplacement()
        {
            double dbPercentage = GetBatteryHealthPercentage();
            popupInfoBatteryReplacement(dbPercentage);
        }
        /// <summary>
        /// Shows the battery replacement notice when health is below 50 and the module was first
        /// loaded more than a year ago. A negative percentage ends the check at once. For example,
        /// 49.5 shows the notice unless it was dismissed. A value of 50 or 80 resets the dismissal
        /// to 0, so the notice can return if health later drops below 50. Neither branch acts while
        /// another pop-up is on screen.
        /// </summary>
        public void popupInfoBatteryReplacement(double dbPercentage)
        {
            try
            {
                if (dbPercentage < 0)
                {
                    return;
                }

                // Both showing and clearing wait for the one-year mark; before it, the dismissal
                // value is left as it is.
                if (ModuleFirstLoadedOverOneYear() == false)
                {
                    return;
                }

                if (dbPercentage < 50 && bPopupOnScreen == false)
                {
                    // A dismissed notice leaves everything unchanged; bPopupOnScreen is set only
                    // once the notice is really going to be shown.
                    if (popupDoNotRemind(PopupInfoNumber.ReplaceRecommended_Battery) == false)
                    {
                        bPopupOnScreen = true;
                        grid_pop_info.Visibility = Visibility.Visible;
                        DataCenter.Transfer_ToUI("MainUI", CMD_Show_PopWindow_Mask);
                        popupInfoNumber = PopupInfoNumber.ReplaceRecommended_Battery;
                        popupInfo();
                    }
                }
                else if (dbPercentage >= 50 && bPopupOnScreen == false)
                {
                    popupDoNotRemindClear(PopupInfoNumber.ReplaceRecommended_Battery);
                }
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Exception", "popupInfoBatteryReplacement", ex.ToString());
            }
        }

        /// <summary>
        /// Each drive is checked in list order. The first Bad or Worse drive shows the notice or,
        /// if it was dismissed, ends the loop. Drives at level 0 or Good clear the dismissal only
        /// when no drive in the list is Bad or Worse.
        /// </summary>
        public void popupInfoSSDReplacement()
        {
            // An empty list returns at once, and nothing is shown or cleared until
            // ModuleFirstLoadedOverOneYear returns true.
            try
            {
                if (ssdStatusModes.Count <= 0)
                {
                    return;
                }
                if (ModuleFirstLoadedOverOneYear() == false)
                {
                    return;
                }
                foreach (var ssdstatusmode in ssdStatusModes)
                {
                    // Example: with drives [Good, Bad], the Good drive comes first, but its Any
                    // test finds the Bad one, so nothing is cleared. The Bad drive then shows the
                    // notice, or ends the loop if it was dismissed.
                    if (ssdstatusmode.SSDHealthLevel == SSDHealthLevelNumber.Bad || ssdstatusmode.SSDHealthLevel == SSDHealthLevelNumber.Worse)
                    {
                        // While another pop-up is showing, a Bad or Worse drive is passed over and
                        // the loop goes on. Later drives reach only the clearing branch, which the
                        // Any test then blocks.
                        if (bPopupOnScreen == false)
                        {
                            if (popupDoNotRemind(PopupInfoNumber.ReplaceRecommended_SSD))
                            {
                                break;
                            }
                            else
                            {
                                bPopupOnScreen = true;
                                grid_pop_info.Visibility = Visibility.Visible;
                                DataCenter.Transfer_ToUI("MainUI", CMD_Show_PopWindow_Mask);
                                popupInfoNumber = PopupInfoNumber.ReplaceRecommended_SSD;
                                popupInfo();
                                break;
                            }
                        }
                    }
                    else if ((int)ssdstatusmode.SSDHealthLevel == 0 || ssdstatusmode.SSDHealthLevel == SSDHealthLevelNumber.Good) // Clear mark
                    {
                        // Without this Any test, a Good drive early in the list would reset a
                        // dismissal that a later Bad drive still calls for.
                        if (bPopupOnScreen == false && !ssdStatusModes.Any(x => x.SSDHealthLevel == SSDHealthLevelNumber.Bad || x.SSDHealthLevel == SSDHealthLevelNumber.Worse))
                        {
                            popupDoNotRemindClear(PopupInfoNumber.ReplaceRecommended_SSD);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Exception", "popupInfoSSDReplacement", ex.ToString());
            }
        }

        /// <summary>
        /// A drive at 75% used or more triggers the notice; below 75% clears the dismissal. For
        /// example, 74 clears and 75 shows. As with the SSD check, a clear happens only when no
        /// drive is at 75% used or more.
        /// </summary>
        public void popupInfoSSDLowDiskSpace()
        {
            try
            {
                if (ssdStatusModes.Count <= 0)
                {
                    return;
                }
                foreach (var ssdstatusmode in ssdStatusModes)
                {
                    // The bPopupOnScreen test sits in both conditions, so while a pop-up is
                    // showing neither the notice nor the clearing happens for any drive.
                    if (ssdstatusmode.SpaceUsedPercentage >= 75 && bPopupOnScreen == false)
                    {
                        if (popupDoNotRemind(PopupInfoNumber.LowDiskSpace))
                        {
                            break;
                        }
                        else
                        {
                            bPopupOnScreen = true;
                            grid_pop_info.Visibility = Visibility.Visible;
                            DataCenter.Transfer_ToUI("MainUI", CMD_Show_PopWindow_Mask);
                            popupInfoNumber = PopupInfoNumber.LowDiskSpace;
                            popupInfo();
                            break;
                        }
                    }
                    else if (ssdstatusmode.SpaceUsedPercentage < 75 && bPopupOnScreen == false && !ssdStatusModes.Any(x => x.SpaceUsedPercentage >= 75)) // Clear mark
                    {
                        // This runs once for each drive under 75 when none is at 75 or more,
                        // writing the same 0 each time; with drives at 40 and 60, both clear.
                        popupDoNotRemindClear(PopupInfoNumber.LowDiskSpace);
                    }
                }
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Exception", "popupInfoSSDLowDiskSpace", ex.ToString());
            }
        }

        //=================SSDStatus=================
        private void SetSSDFreePercentage(int freePercentage)
        {
            // Stores the free-space percentage as a decimal string under the machine-wide battery
            // key. The write goes through the named-pipe client rather than the Registry calls
            // used by the helpers below.
            RegistryRoot SystemLM = RegistryRoot.HKLM;
            string sSSDFreePercentage_KeyName = @"SSDFreePercentage";
            NativeNamedPipeClient.WriteRegistry(SystemLM, sBatteryModeKeyName_LM, sSSDFreePercentage_KeyName, freePercentage.ToString());
        }

        #region AI Battery functions

        /// <summary>
        /// Records today's date as the AI charger start date that AIChargerEnableOver2Weeks
        /// compares against. The date goes to the current user's key through the local helpers and
        /// to the machine-wide key through the named-pipe client. The HKLM write is the same in
        /// both branches; only the HKCU step differs, updating an existing value or creating it.
        /// </summary>
        private void SetAIChargerEnableDate()
        {
            string sRoot = "CU";
            string sKeyName = sBatteryModeKeyName;
            string sValueName = "AIChargerEnableDate";
            // The time of day is dropped, so the stored date reads back as midnight. In a .NET
            // custom format the slash stands for the current culture's date separator, and the
            // later DateTime.TryParse also uses the current culture.
            string sAIChargerEnableDate = DateTime.Now.ToString("yyyy/MM/dd");

            if (RegistryExisted(sRoot, sKeyName, sValueName))
            {
                WriteRegistry(sRoot, sKeyName, sValueName, sAIChargerEnableDate);
                NativeNamedPipeClient.WriteRegistry(RegistryRoot.HKLM, sBatteryModeKeyName_LM, sValueName, sAIChargerEnableDate);
            }
            else
            {
                CreateRegistry(sRoot, sKeyName, sValueName, sAIChargerEnableDate);
                NativeNamedPipeClient.WriteRegistry(RegistryRoot.HKLM, sBatteryModeKeyName_LM, sValueName, sAIChargerEnableDate);
            }
        }
        /// <summary>
        /// Stores the mode number as a decimal string in the same two places as
        /// SetAIChargerEnableDate; GetAIBatteryMode reads back only the HKCU copy.
        /// </summary>
        private static void SetAIBatteryModeRegistry(int batteryModeNumber)
        {
            string sRoot = "CU";
            string sKeyName = sBatteryModeKeyName;
            string sValueName = "AIBatteryMode";

            if (RegistryExisted(sRoot, sKeyName, sValueName))
            {
                WriteRegistry(sRoot, sKeyName, sValueName, batteryModeNumber.ToString());
                NativeNamedPipeClient.WriteRegistry(RegistryRoot.HKLM, sBatteryModeKeyName_LM, sValueName, batteryModeNumber.ToString());
            }
            else
            {
                CreateRegistry(sRoot, sKeyName, sValueName, batteryModeNumber.ToString());
                NativeNamedPipeClient.WriteRegistry(RegistryRoot.HKLM, sBatteryModeKeyName_LM, sValueName, batteryModeNumber.ToString());
            }
        }

        /// <summary>
        /// Returns the stored day count, creating it as 3 on first use. There is no catch here: a
        /// stored value that is not a whole number, or ERR from a failed read, makes
        /// Convert.ToInt32 throw to the caller.
        /// </summary>
        public static int GetDaysForDCUnder30Percentage()
        {
            string sRoot = "CU";
            string sKeyName = sBatteryModeKeyName;
            string sValueName = "DaysForDCUnder30Percentage";
            string sDaysForDCUnder30Percentage = "3";
            if (RegistryExisted(sRoot, sKeyName, sValueName))
            {
                sDaysForDCUnder30Percentage = ReadRegistry(sRoot, sKeyName, sValueName);
            }
            else
            {
                CreateRegistry(sRoot, sKeyName, sValueName, sDaysForDCUnder30Percentage);
            }

            return Convert.ToInt32(sDaysForDCUnder30Percentage);
        }

        /// <summary>
        /// Same pattern with a default of 14. AIChargerEnableOver2Weeks calls this inside its own
        /// try, so a bad stored value makes that check log and return false.
        /// </summary>
        public static int GetDaysForAnalysisData()
        {
            string sRoot = "CU";
            string sKeyName = sBatteryModeKeyName;
            string sValueName = "DaysForAnalysisData";
            string sDaysForAnalysisData = "14";
            if (RegistryExisted(sRoot, sKeyName, sValueName))
            {
                sDaysForAnalysisData = ReadRegistry(sRoot, sKeyName, sValueName);
            }
            else
            {
                CreateRegistry(sRoot, sKeyName, sValueName, sDaysForAnalysisData);
            }

            return Convert.ToInt32(sDaysForAnalysisData);
        }

        /// <summary>
        /// Unlike the two getters above, a missing value is not created; the method returns 0
        /// instead.
        /// </summary>
        public static int GetAIBatteryMode()
        {
            string sRoot = "CU";
            string sKeyName = sBatteryModeKeyName;
            string sValueName = "AIBatteryMode";
            string sAIBatteryMode = "0";
            if (RegistryExisted(sRoot, sKeyName, sValueName))
            {
                sAIBatteryMode = ReadRegistry(sRoot, sKeyName, sValueName);
            }

            return Convert.ToInt32(sAIBatteryMode);
        }

        #endregion

        /// <summary>
        /// Gates the battery and SSD replacement notices. It reads a BootTime value from a fixed
        /// machine-wide key and returns true only when that value parses and now is strictly later
        /// than one year after it. A time stored at noon on some day gives false until just past
        /// noon on the same day a year later. A missing or unparseable value, or any exception,
        /// gives false, so those notices never show.
        /// </summary>
        private static bool ModuleFirstLoadedOverOneYear()
        {
            string sRoot = "LM";
            string sKeyName = @"SOFTWARE\WOW6432Node\PELRAVEL Remind Manager";
            string sValueName = "BootTime";
            try
            {
                if (RegistryExisted(sRoot, sKeyName, sValueName))
                {
                    string sFirstLoadedTime = ReadRegistry(sRoot, sKeyName, sValueName);
                    DateTime dtFirstLoadedTime;
                    DateTime dtCurrentTime = DateTime.Now;
                    if (DateTime.TryParse(sFirstLoadedTime, out dtFirstLoadedTime))
                    {
                        if (dtCurrentTime > dtFirstLoadedTime.AddYears(1))
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Exception", "ModuleFirstLoadedOverOneYear", ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Returns true once now is past the date written by SetAIChargerEnableDate plus
        /// GetDaysForAnalysisData days. With the stored midnight and the default of 14, a start on
        /// day D gives true from just after midnight at the start of day D+14. A missing or
        /// unparseable value returns false, which keeps popupInfoAIChargerDetect silent.
        /// </summary>
        private bool AIChargerEnableOver2Weeks()
        {
            string sRoot = "CU";
            string sKeyName = sBatteryModeKeyName;
            string sValueName = "AIChargerEnableDate";
            try
            {
                if (RegistryExisted(sRoot, sKeyName, sValueName))
                {
                    string sAIChargerEnableDate = ReadRegistry(sRoot, sKeyName, sValueName);
                    DateTime dtAIChargerEnableDate;
                    DateTime dtCurrentTime = DateTime.Now;
                    if (DateTime.TryParse(sAIChargerEnableDate, out dtAIChargerEnableDate))
                    {
                        int iDaysForAnalysisData = GetDaysForAnalysisData(); // 14 Days, include weekend
                        if (dtCurrentTime > dtAIChargerEnableDate.AddDays(iDaysForAnalysisData)) // Over 2 weeks
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Exception", "AIChargerEnableOver2Weeks", ex.ToString());
                return false;
            }
        }



        /// <summary>
        /// Resets a notice's dismissal to 0 so the notice can show again. It only rewrites an
        /// existing value and never creates one, so it returns false when the value is absent and
        /// true if an exception is caught. All three AI mode notices map to one value, so clearing
        /// any of them clears all three.
        /// </summary>
        private bool popupDoNotRemindClear(PopupInfoNumber popupInfoNumber)
        {
            string sRoot = "CU";
            string sKeyName = sBatteryModeKeyName;
            string sValueName = "";
            try
            {
                switch (popupInfoNumber)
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
                    case PopupInfoNumber.AIDetectMode_Mobility:
                    case PopupInfoNumber.AIDetectMode_Balanced:
                    case PopupInfoNumber.AIDetectMode_Battery:
                        sValueName = "DoNotRemindLowAIChargerDetect";
                        break;
                }
                // With no stored value there is nothing to reset; popupDoNotRemind creates the
                // value the first time it checks a notice.
                if (RegistryExisted(sRoot, sKeyName, sValueName))
                {
                    return WriteRegistry(sRoot, sKeyName, sValueName, "0");
                }

                return false;
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Exception", "popupDoNotRemindClear", ex.ToString());
                return true;
            }
        }

        /// <summary>
        /// Returns whether a notice has been dismissed. Only the exact string 0 counts as not
        /// dismissed; ERR from ReadRegistry is turned into 0, and any other content, such as 1,
        /// counts as dismissed. An exception returns true, so a failed read suppresses the notice
        /// instead of showing it.
        /// </summary>
        private static bool popupDoNotRemind(PopupInfoNumber popupInfoNumber)
        {
            string sRoot = "CU";
            string sKeyName = sBatteryModeKeyName;
            string sValueName = "";
            try
            {
                switch (popupInfoNumber)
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
                    case PopupInfoNumber.AIDetectMode_Mobility:
                    case PopupInfoNumber.AIDetectMode_Balanced:
                    case PopupInfoNumber.AIDetectMode_Battery:
                        sValueName = "DoNotRemindLowAIChargerDetect";
                        break;
                }

                string sDoNotRemind = "0";
                if (RegistryExisted(sRoot, sKeyName, sValueName))
                {
                    string str = ReadRegistry(sRoot, sKeyName, sValueName);
                    if (str == "ERR")
                    {
                        sDoNotRemind = "0";
                    }
                    else
                    {
                        sDoNotRemind = str;
                    }
                }
                else
                {
                    // Creating the value as 0 here means a later popupDoNotRemindClear, which only
                    // rewrites existing values, will find it.
                    CreateRegistry(sRoot, sKeyName, sValueName, "0");
                }

                if (sDoNotRemind == "0")
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Exception", "popupDoNotRemind", ex.ToString());
                return true;
            }
        }

        #region Base function

        /// <summary>
        /// Returns true only when the key under the named root opens and lists the value name. A
        /// root other than LM or CU leaves the key null and gives false. Contains on the name array
        /// is an exact, case-sensitive comparison, unlike registry lookups themselves.
        /// </summary>
        public static bool RegistryExisted(string sRoot, string sKeyName, string sValueName)
        {
            try
            {
                RegistryKey rk = null;
                switch (sRoot)
                {
                    case "LM":
                        rk = Registry.LocalMachine.OpenSubKey(sKeyName);
                        break;
                    case "CU":
                        rk = Registry.CurrentUser.OpenSubKey(sKeyName);
                        break;
                }
                if (rk != null)
                {
                    return rk.GetValueNames().Contains(sValueName);
                }
                return false;
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Exception", "RegistryExisted", ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Returns the value as text, or ERR when the key does not open or anything throws. A
        /// missing value inside an existing key makes GetValue return null, and ToString then
        /// throws into the catch, so that case also gives ERR. An unknown root likewise gives ERR.
        /// </summary>
        public static string ReadRegistry(string sRoot, string sKeyName, string sValueName)
        {
            string sReturn = "";
            try
            {
                RegistryKey rkResult = null;
                switch (sRoot)
                {
                    case "LM":
                        rkResult = Registry.LocalMachine.OpenSubKey(sKeyName);
                        break;
                    case "CU":
                        rkResult = Registry.CurrentUser.OpenSubKey(sKeyName);
                        break;
                }

                if (rkResult != null)
                {
                    sReturn = rkResult.GetValue(sValueName).ToString();
                }
                else
                {
                    sReturn = "ERR";
                }
            }
            catch (Exception ex)
            {
                sReturn = "ERR";
                PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Exception", "ReadRegistry", ex.ToString());
            }
            return sReturn;
        }

        /// <summary>
        /// Opens the key writable, creating it when absent, sets the value as a string and reads it
        /// back. The result is true only when the read-back text matches the new text ignoring
        /// case. An unknown root, a failed open or create, or any exception gives false.
        /// </summary>
        public static bool WriteRegistry(string sRoot, string sKeyName, string sValueName, string sNewValue)
        {
            try
            {
                RegistryKey rkNew = null;
                switch (sRoot)
                {
                    case "LM":
                        rkNew = Registry.LocalMachine.OpenSubKey(sKeyName, true);
                        if (rkNew == null)
                        {
                            rkNew = Registry.LocalMachine.CreateSubKey(sKeyName, true);
                        }
                        break;
                    case "CU":
                        rkNew = Registry.CurrentUser.OpenSubKey(sKeyName, true);
                        if (rkNew == null)
                        {
                            rkNew = Registry.CurrentUser.CreateSubKey(sKeyName, true);
                        }
                        break;
                }

                if (rkNew != null)
                {
                    rkNew.SetValue(sValueName, sNewValue);
                    if (rkNew.GetValue(sValueName).ToString().ToUpper() == sNewValue.ToUpper())
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Exception", "WriteRegistry", ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// CreateSubKey opens the key when it already exists, so this overwrites an existing value
        /// rather than failing. Success is confirmed by RegistryExisted, not by comparing the
        /// stored text. An unknown root leaves rkNew null, so SetValue throws into the catch and
        /// the method returns false.
        /// </summary>
        public static bool CreateRegistry(string sRoot, string sKeyName, string sValueName, string sNewValue)
        {
            try
            {
                RegistryKey rkNew = null;
                switch (sRoot)
                {
                    case "LM":
                        rkNew = Registry.LocalMachine.CreateSubKey(sKeyName);
                        break;
                    case "CU":
                        rkNew = Registry.CurrentUser.CreateSubKey(sKeyName);
                        break;
                }
                rkNew.SetValue(sValueName, sNewValue);

                if (RegistryExisted(sRoot, sKeyName, sValueName))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Exception", "CreateRegistry", ex.ToString());
                return false;
            }
        }
        #endregion Base function

        /// <summary>
        /// The count stops at 10; every click after the tenth opens the AI battery test window.
        /// </summary>
        private void ImgAIEngine_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Starting from 0, clicks one to ten only raise the count to 10; the eleventh click
            // finds 10 and opens the window. Nothing in this handler lowers the count again.
            if (iAIImageClickCount < 10)
            {
                iAIImageClickCount++;
                return;
            }
            PopupAIBatteryTest();
        }

        private void PopupAIBatteryTest()
        {
            // Opens the AI battery test window as a modal dialog owned by the window that hosts
            // this control.
            try
            {
                AIBatteryTest cu = new AIBatteryTest();
                // Walks up the logical tree until it reaches a Window. If no Window is an
                // ancestor, the walk reaches null and the next GetParent call throws, which ends
                // in the catch with no window shown.
                DependencyObject parent = this.Parent;
                while (!(parent is Window))
                {
                    parent = LogicalTreeHelper.GetParent(parent);
                }
                cu.Owner = parent as Window;

                C_ScreenView.TransferWindowSize(cu, 3264, 1836);
                // SingleOrDefault throws when more than one window is active. With none active it
                // returns null, and reading Left then throws; both cases end in the catch.
                C_ScreenView.TransferWindowPostion(cu, Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive).Left, Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive).Top);

                // Each pair of assignments ends on a fixed value, so the window is 1920 by 1080 at
                // position 0,0 before ShowDialog, whatever width, height and position were set
                // before.
                cu.Width = cu.Owner.Width;
                cu.Width = 1920;

                cu.Height = cu.Owner.Height;
                cu.Height = 1080;

                cu.Top = 0;
                cu.Left = 0;

                // ShowDialog blocks here until the test window closes.
                cu.ShowDialog();
            }
            catch (Exception ex)
            {
                PluginClass.WriteLog("UC_NB_System Diagnosis - Dark", "Exception", "PopupAIBatteryTest", ex.ToString());
            }
        }

        private void Label_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void LblBatteryHealthy_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
