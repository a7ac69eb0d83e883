/*
 * Switches the main area between its Ambient Link, Mystic Light settings and Voicemod tabs, and
 * closes the main view. Each tab handler does the same steps in order: it exits while bInited is
 * false, closes any open style-2 message and its mask, and decides whether leaving the page must
 * be confirmed. It then either cancels the switch, showing the leave-page popup and re-checking
 * the current profile button, or clears the pending flag and shows only its own canvas.
 * DataCenter.bModified_PerKey_Profile and DataCenter.bModified_PerKey are shared with the rest of
 * the window, and both must be true for the switch to be held back.
 */
using CommonAPI;
using System;
using System.Linq;
using System.Management;
using System.Windows;
using System.Windows.Controls;

namespace UC_Mystic_Light
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    /// 
    public partial class MainWindow : UserControl
    {
        #region [Main Function]

        #region [Other Function]
        /// <summary>
        /// Handles the Ambient Link tab button; it needs CurrentPartIndex and
        /// MainData.List_PartItem to be set for the current part, since a bad index skips the
        /// device checks.
        /// </summary>
        private void RadioButton_MainAmbientLink_Checked(object sender, RoutedEventArgs e)
        {
            // Returns before any work while bInited is false, so a change to IsChecked made while
            // the window sets itself up, or made by the rollback step below, runs none of this
            // logic.
            if (bInited == false) { return; }
            //============
            if (grid_Message_Style2.Visibility == Visibility.Visible)
            {
                // Collapses the open message and sends the hide-mask command in the same step, so
                // the mask is not left over the page once the tab changes.
                grid_Message_Style2.Visibility = Visibility.Collapsed;
                //20250403 add for GM31W
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                MainData.LogMessage.WriteErrLog("-RadioButton_MainAmbientLink_Checked GM31W PopWindows close");
            }

            // An index outside 0 to Count-1, such as -1 when no part is selected, skips every
            // device check, so the flag keeps whatever value it already had.
            if ((CurrentPartIndex >= 0) && (CurrentPartIndex < MainData.List_PartItem.Count))
            {
                // Any device ID listed in either case group sets the flag; an ID in neither group
                // reaches default and leaves the flag as it was, although the chipset and type
                // checks below can still set it.
                switch(MainData.List_PartItem[CurrentPartIndex].MainDevice)
                {
                    case "VID_0DB0&PID_87CF":
                    case "VID_0DB0&PID_8E9A":
                    case "VID_0DB0&PID_0D5B":
                    case "VID_0DB0&PID_32C0":
                    case "VID_0DB0&PID_361A":
                    case "VID_0DB0&PID_1F1E":
                    case "VID_0DB0&PID_1607":
                    case "VID_0DB0&PID_1608":
                    case "VID_0DB0&PID_40C1":
                    case "VID_0DB0&PID_B231":
                    case "VID_0DB0&PID_E77E": //GM51
                    case "VID_1462&PID_3FA4":
                    case "VID_0DB0&PID_EA38":
                    case "VID_0DB0&PID_DDD1":
                    case "VID_0DB0&PID_4C42":
                    case "VID_0DB0&PID_1620":
                    case "VID_0DB0&PID_8BA3":   //GM21S20
                    case "VID_0DB0&PID_1FC6":   //GL25M
                    case "VID_0DB0&PID_0D51":   //GC51S10S
                    case "VID_0DB0&PID_BB4B":   //GF15S10
                    case "VID_0DB0&PID_1606":   //GM11
                    case "VID_0DB0&PID_1801":   //MD20
                        DataCenter.bModified_PerKey_Profile = true;
                        break;
                    case "VID_0DB0&PID_1602":   //GM31
                    case "VID_0DB0&PID_1605":   //GM21
                    case "VID_0DB0&PID_1604":   //GL24B21
                    case "VID_1462&PID_1565":   //GL15M21
                    case "VID_1462&PID_1601":   //GF15M21
                    case "VID_0DB0&PID_2633":   //GF15S10
                    case "VID_0DB0&PID_2654":
                    case "VID_1462&PID_1603":
                        DataCenter.bModified_PerKey_Profile = true;
                        break;
                    // The flag is only ever set here, never cleared, so a true value left from
                    // earlier still counts in the check below.
                    default:
                        break;
                }
                // Reads only the first chipset entry of the part, so a part qualifies by its first
                // chipset alone.
                if (EnumChipest.NUC126_MB800 == MainData.List_PartItem[CurrentPartIndex].Chipest[0])
                {
                    DataCenter.bModified_PerKey_Profile = true;
                }
                else if ((EnumChipest.ITE10 == MainData.List_PartItem[CurrentPartIndex].Chipest[0]) ||
                         (EnumChipest.NV5 == MainData.List_PartItem[CurrentPartIndex].Chipest[0]) )
                {
                    DataCenter.bModified_PerKey_Profile = true;
                }
                else if ("T16" == MainData.List_PartItem[CurrentPartIndex].ItemType)
                {
                    DataCenter.bModified_PerKey_Profile = true;
                }
                else if ("T17" == MainData.List_PartItem[CurrentPartIndex].ItemType)
                {
                    DataCenter.bModified_PerKey_Profile = true;
                }
            }
            // A SelectedIndex of -1 (nothing selected) makes the Items indexer throw, and the
            // empty catch turns that into "not Director" rather than a crash.
            try
            {
                if ((CurrentPartIndex >= 0) && (CurrentPartIndex < MainData.List_PartItem.Count) &&
                                ComboBox_Style.Items[ComboBox_Style.SelectedIndex] != null)
                {
                    // TryFindResource gives null when the resource is missing, and the comparison
                    // is then false, so the style only counts when its text matches the localized
                    // Director label.
                    if (ComboBox_Style.Items[ComboBox_Style.SelectedIndex].ToString() == ((string)MainData.main_entry.TryFindResource("StringLabelDirector")))
                    {
                        DataCenter.bModified_PerKey_Profile = true;
                    }
                }
            }
            catch (Exception){}
            // Both flags must be true to block the switch: the part needs the check and per-key
            // changes must be pending; when either is false the tab opens at once.
            if ((DataCenter.bModified_PerKey_Profile == true)&&(DataCenter.bModified_PerKey==true))
            {
                (sender as RadioButton).IsChecked = false;
                // Stores the clicked tab's Uid as the target, so "3" becomes 3, before the popup
                // opens; a Uid that is not numeric throws here.
                PerKey_Profile_Chosen = Convert.ToInt32((sender as RadioButton).Uid);
                // Opens the leave-page popup, which is passed true, and the handler then returns
                // without changing any canvas.
                ShowPopWindow_LeavePage(true);
                // Puts the check mark back on the profile button whose Uid equals
                // CurrentProfileIndex; the loop stops at the first match, and with no match
                // nothing is re-checked.
                foreach (var x in StackPanel_ProfileLine.Children.OfType<RadioButton>())
                {
                    if ((Convert.ToInt32(x.Uid) == CurrentProfileIndex))
                    {
                        // bInited is cleared around the IsChecked change so that Checked handlers
                        // guarded by bInited return early instead of running again.
                        bInited = false;
                        x.IsChecked = true;
                        bInited     = true;
                        break;
                    }
                }
                return;
            }
            // The switch goes ahead: the flag is cleared first so the next tab change starts from
            // false.
            DataCenter.bModified_PerKey_Profile = false;
            // Exactly one of the six canvases ends up Visible. Hidden, unlike Collapsed, keeps the
            // others' layout space.
            CanvasMain.Visibility                   = Visibility.Hidden;
            CanvasAmbi.Visibility                   = Visibility.Hidden;
            CanvasMainGameSync.Visibility           = Visibility.Hidden;
            CanvasMainAmbientLink.Visibility        = Visibility.Visible;
            CanvasMainMysticLightSettings.Visibility= Visibility.Hidden;
            CanvasMainVoiceMod.Visibility           = Visibility.Hidden;
        }
        /// <summary>
        /// Handles the Mystic Light settings tab in the same order as the Ambient Link handler,
        /// adding only the settings panel setup once its canvas is shown.
        /// </summary>
        private void RadioButton_MainMysticLightSetting_Checked(object sender, RoutedEventArgs e)
        {
            if (bInited == false) { return; }
            //============
            //20220106
            if (grid_Message_Style2.Visibility == Visibility.Visible)
            {
                grid_Message_Style2.Visibility = Visibility.Collapsed;
                //20250403 add for GM31W
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                MainData.LogMessage.WriteErrLog("-RadioButton_MainMysticLightSetting_Checked GM31W PopWindows close");
            }

            // Same rule: only a valid part index leads to the device ID, chipset and item-type
            // checks.
            if ((CurrentPartIndex >= 0) && (CurrentPartIndex < MainData.List_PartItem.Count))
            {
                switch (MainData.List_PartItem[CurrentPartIndex].MainDevice)
                {
                    case "VID_0DB0&PID_87CF":
                    case "VID_0DB0&PID_8E9A":
                    case "VID_0DB0&PID_0D5B":
                    case "VID_0DB0&PID_32C0":
                    case "VID_0DB0&PID_361A":
                    case "VID_0DB0&PID_1F1E":
                    case "VID_0DB0&PID_1607":
                    case "VID_0DB0&PID_1608":
                    case "VID_0DB0&PID_40C1":
                    case "VID_0DB0&PID_B231":
                    case "VID_0DB0&PID_E77E": //GM51
                    case "VID_1462&PID_3FA4":
                    case "VID_0DB0&PID_EA38":
                    case "VID_0DB0&PID_DDD1":
                    case "VID_0DB0&PID_4C42":
                    case "VID_0DB0&PID_1620":
                    case "VID_0DB0&PID_8BA3":   //GM21S20
                    case "VID_0DB0&PID_1FC6":   //GL25M
                    case "VID_0DB0&PID_0D51":   //GC51S10S
                    case "VID_0DB0&PID_BB4B":   //GF15S10
                    case "VID_0DB0&PID_1606":   //GM11
                    case "VID_0DB0&PID_1801":   //MD20
                        DataCenter.bModified_PerKey_Profile = true;
                        break;
                    case "VID_0DB0&PID_1602":   //GM31
                    case "VID_0DB0&PID_1605":   //GM21
                    case "VID_0DB0&PID_1604":   //GL24B21
                    case "VID_1462&PID_1565":   //GL15M21
                    case "VID_1462&PID_1601":   //GF15M21
                    case "VID_0DB0&PID_2633":   //GF15S10
                    case "VID_0DB0&PID_2654":
                    case "VID_1462&PID_1603":
                        DataCenter.bModified_PerKey_Profile = true;
                        break;
                    default:
                        break;
                }
                if (EnumChipest.NUC126_MB800 == MainData.List_PartItem[CurrentPartIndex].Chipest[0])
                {
                    DataCenter.bModified_PerKey_Profile = true;
                }
                else if ((EnumChipest.ITE10 == MainData.List_PartItem[CurrentPartIndex].Chipest[0]) ||
                         (EnumChipest.NV5 == MainData.List_PartItem[CurrentPartIndex].Chipest[0]))
                {
                    DataCenter.bModified_PerKey_Profile = true;
                }
                else if ("T16" == MainData.List_PartItem[CurrentPartIndex].ItemType)
                {
                    DataCenter.bModified_PerKey_Profile = true;
                }
                else if ("T17" == MainData.List_PartItem[CurrentPartIndex].ItemType)
                {
                    DataCenter.bModified_PerKey_Profile = true;
                }
            }
            // Here too a missing style selection is swallowed by the catch and does not set the
            // flag.
            try
            {
                if ((CurrentPartIndex >= 0) && (CurrentPartIndex < MainData.List_PartItem.Count) &&
                                ComboBox_Style.Items[ComboBox_Style.SelectedIndex] != null)
                {
                    if (ComboBox_Style.Items[ComboBox_Style.SelectedIndex].ToString() == ((string)MainData.main_entry.TryFindResource("StringLabelDirector")))
                    {
                        DataCenter.bModified_PerKey_Profile = true;
                    }
                }
            }
            catch (Exception) { }
            // With changes pending on a part that needs the check, the tab stays on the current
            // profile and the popup takes over.
            if ((DataCenter.bModified_PerKey_Profile == true) && (DataCenter.bModified_PerKey == true))
            {
                (sender as RadioButton).IsChecked = false;
                PerKey_Profile_Chosen = Convert.ToInt32((sender as RadioButton).Uid);
                ShowPopWindow_LeavePage(true);
                foreach (var x in StackPanel_ProfileLine.Children.OfType<RadioButton>())
                {
                    if ((Convert.ToInt32(x.Uid) == CurrentProfileIndex))
                    {
                        bInited = false;
                        x.IsChecked = true;
                        bInited = true;
                        break;
                    }
                }
                return;
            }
            // Clears the pending flag before making the settings canvas the only visible one.
            DataCenter.bModified_PerKey_Profile = false;
            CanvasMain.Visibility           = Visibility.Hidden;
            CanvasAmbi.Visibility           = Visibility.Hidden;
            CanvasMainGameSync.Visibility           = Visibility.Hidden;
            CanvasMainAmbientLink.Visibility        = Visibility.Hidden;
            CanvasMainMysticLightSettings.Visibility= Visibility.Visible;
            CanvasMainVoiceMod.Visibility           = Visibility.Hidden;

            // Runs after the canvas is made visible, so the settings panel sets itself up only on
            // a tab change that went ahead, not when the popup blocked it.
            MainData.Panel_Settings.initial();

        }
        /// <summary>
        /// Handles the Voicemod tab; unlike the other two handlers it has no Director style check,
        /// so only the device ID, chipset and item type can set the flag.
        /// </summary>
        private void RadioButton_MainVoicemod_Checked(object sender, RoutedEventArgs e)
        {
            if (bInited == false) { return; }
            //============
            //20220106
            if (grid_Message_Style2.Visibility == Visibility.Visible)
            {
                grid_Message_Style2.Visibility = Visibility.Collapsed;
                //20250403 add for GM31W
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                MainData.LogMessage.WriteErrLog("-RadioButton_MainMysticLightSetting_Checked GM31W PopWindows close");
            }

            // A part index outside the list's range leaves the flag untouched, as in the other
            // handlers.
            if ((CurrentPartIndex >= 0) && (CurrentPartIndex < MainData.List_PartItem.Count))
            {
                switch (MainData.List_PartItem[CurrentPartIndex].MainDevice)
                {
                    case "VID_0DB0&PID_87CF":
                    case "VID_0DB0&PID_8E9A":
                    case "VID_0DB0&PID_0D5B":
                    case "VID_0DB0&PID_32C0":
                    case "VID_0DB0&PID_361A":
                    case "VID_0DB0&PID_1F1E":
                    case "VID_0DB0&PID_1607":
                    case "VID_0DB0&PID_1608":
                    case "VID_0DB0&PID_40C1":
                    case "VID_0DB0&PID_B231":
                    case "VID_0DB0&PID_E77E": //GM51
                    case "VID_1462&PID_3FA4":
                    case "VID_0DB0&PID_EA38":
                    case "VID_0DB0&PID_DDD1":
                    case "VID_0DB0&PID_4C42":
                    case "VID_0DB0&PID_1620":
                    case "VID_0DB0&PID_8BA3":   //GM21S20
                    case "VID_0DB0&PID_1FC6":   //GL25M
                    case "VID_0DB0&PID_0D51":   //GC51S10S
                    case "VID_0DB0&PID_BB4B":   //GF15S10
                    case "VID_0DB0&PID_1606":   //GM11
                    case "VID_0DB0&PID_1801":   //MD20
                        DataCenter.bModified_PerKey_Profile = true;
                        break;
                    case "VID_0DB0&PID_1602":   //GM31
                    case "VID_0DB0&PID_1605":   //GM21
                    case "VID_0DB0&PID_1604":   //GL24B21
                    case "VID_1462&PID_1565":   //GL15M21
                    case "VID_1462&PID_1601":   //GF15M21
                    case "VID_0DB0&PID_2633":   //GF15S10
                    case "VID_0DB0&PID_2654":
                    case "VID_1462&PID_1603":
                        DataCenter.bModified_PerKey_Profile = true;
                        break;
                    default:
                        break;
                }
                if (EnumChipest.NUC126_MB800 == MainData.List_PartItem[CurrentPartIndex].Chipest[0])
                {
                    DataCenter.bModified_PerKey_Profile = true;
                }
                else if ((EnumChipest.ITE10 == MainData.List_PartItem[CurrentPartIndex].Chipest[0]) ||
                         (EnumChipest.NV5 == MainData.List_PartItem[CurrentPartIndex].Chipest[0]))
                {
                    DataCenter.bModified_PerKey_Profile = true;
                }
                else if ("T16" == MainData.List_PartItem[CurrentPartIndex].ItemType)
                {
                    DataCenter.bModified_PerKey_Profile = true;
                }
                else if ("T17" == MainData.List_PartItem[CurrentPartIndex].ItemType)
                {
                    DataCenter.bModified_PerKey_Profile = true;
                }
            }
            // The same two-flag test decides whether the switch is held back and the leave-page
            // popup shown.
            if ((DataCenter.bModified_PerKey_Profile == true) && (DataCenter.bModified_PerKey == true))
            {
                (sender as RadioButton).IsChecked = false;
                PerKey_Profile_Chosen = Convert.ToInt32((sender as RadioButton).Uid);
                ShowPopWindow_LeavePage(true);
                foreach (var x in StackPanel_ProfileLine.Children.OfType<RadioButton>())
                {
                    if ((Convert.ToInt32(x.Uid) == CurrentProfileIndex))
                    {
                        bInited = false;
                        x.IsChecked = true;
                        bInited = true;
                        break;
                    }
                }
                return;
            }
            // On the allowed path the flag is reset and only the Voicemod canvas stays visible.
            DataCenter.bModified_PerKey_Profile = false;
            CanvasMain.Visibility           = Visibility.Hidden;
            CanvasAmbi.Visibility           = Visibility.Hidden;
            CanvasMainGameSync.Visibility           = Visibility.Hidden;
            CanvasMainAmbientLink.Visibility        = Visibility.Hidden;
            CanvasMainMysticLightSettings.Visibility= Visibility.Hidden;
            CanvasMainVoiceMod.Visibility           = Visibility.Visible;
            // RunOnce is called before RefreshUIInfo each time the tab opens, so the panel's UI
            // refresh follows its RunOnce call.
            MainData.Panel_VoiceMod.RunOnce();
            MainData.Panel_VoiceMod.RefreshUIInfo();

        }
        #endregion
        /// <summary>
        /// Resets the main view, with no bInited guard and no leave-page check, so it hides the
        /// canvases even when changes are pending.
        /// </summary>
        public void Button_Close_Click()
        {
            // An empty tag means no part is current.
            CurrentPartTag                  = "";
            CanvasMain.Visibility           = Visibility.Hidden;
            CanvasAmbi.Visibility           = Visibility.Hidden;
            // Calls both thread-stop helpers after the canvases are hidden.
            StopRazerCheckThread();
            StopSignalRGBCheckThread();
        }
        #endregion
    }
}
