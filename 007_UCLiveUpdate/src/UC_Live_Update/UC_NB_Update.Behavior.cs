/*
 * UpdateUI_StopInstalling ends an install or rollback run by posting all of its work to the WPF
 * dispatcher at Background priority, so callers on any thread return at once. On the UI thread it
 * empties both progress files and collapses every category panel. It then merges the saved history
 * list into DrvLst_NeedToBeUpdated, regroups the drivers into per-category "1st" (server has
 * newer) and "2nd" lists, updates the count badges and rebinds every list view. Last, it clears
 * the shared install flags and uses isNewVersionAppeared to decide whether to trigger a fresh
 * scan.
 */
#pragma warning disable IDE1006

using CS_CommonAPI;
using Microsoft.Win32;
using NB_Support;
using UC_System_Restore;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Documents;

namespace UC_Live_Update
{
    public partial class UC_NB_Update : UserControl
    {
                private void UpdateUI_StopInstalling(string reason)
        {
            // The reason text is only logged; further down, the reason changes nothing, because
            // the rollback branch and the null branch both rescan when isNewVersionAppeared is
            // null.
            Helpers.Log("UpdateUI_StopInstalling " + (!string.IsNullOrEmpty(reason) ? "since " + reason : ""));
            // The whole body runs later on the UI thread, so the list fields and controls below
            // are only touched from the dispatcher, and the caller cannot rely on the UI being
            // reset when this method returns.
            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
            {
                // This try covers the file resets, the regrouping and the list rebinding; an
                // exception is logged by message only, and the state reset after the catch still
                // runs.
                try
                {
                        // 更新結束後清空統一的進度檔 (兩個路徑)
                        try
                        {
                            // Each progress file is overwritten with the literal [] in its own
                            // try, so a failure on the CommonApplicationData copy does not stop
                            // the LocalApplicationData copy from being reset.
                            System.IO.File.WriteAllText(
                                System.IO.Path.Combine(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_CommonApplicationData__, Constants.__FN_DAT_UPDATE_PROGRESS__),
                                "[]");
                        }
                        catch (Exception ex1) { Helpers.Log("Exception : " + ex1.StackTrace + " ; " + ex1.Message); }
                        try
                        {
                            System.IO.File.WriteAllText(
                                System.IO.Path.Combine(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_LocalApplicationData__, Constants.__FN_DAT_UPDATE_PROGRESS__),
                                "[]");
                        }
                        catch (Exception ex2) { Helpers.Log("Exception : " + ex2.StackTrace + " ; " + ex2.Message); }

                        // Each category section below gets the same reset: both its list views
                        // lose their selection, the down arrow is shown, the up arrow is hidden
                        // and the list panel is collapsed.
                        lv_DrvLst_0.UnselectAll();

                    lv_DrvLst_2_Chip.UnselectAll();
                    lv_DrvLst_1_Chip.UnselectAll();
                    chip_down_nor.Visibility = Visibility.Visible;
                    chip_up_nor.Visibility = Visibility.Collapsed;
                    chip_list.Visibility = Visibility.Collapsed;

                    lv_DrvLst_1_Lan.UnselectAll();
                    lv_DrvLst_2_Lan.UnselectAll();
                    lan_down_nor.Visibility = Visibility.Visible;
                    lan_up_nor.Visibility = Visibility.Collapsed;
                    lan_list.Visibility = Visibility.Collapsed;

                    lv_DrvLst_1_Display.UnselectAll();
                    lv_DrvLst_2_Display.UnselectAll();
                    display_down_nor.Visibility = Visibility.Visible;
                    display_up_nor.Visibility = Visibility.Collapsed;
                    display_list.Visibility = Visibility.Collapsed;

                    lv_DrvLst_1_Sound.UnselectAll();
                    lv_DrvLst_2_Sound.UnselectAll();
                    sound_down_nor.Visibility = Visibility.Visible;
                    sound_up_nor.Visibility = Visibility.Collapsed;
                    sound_list.Visibility = Visibility.Collapsed;

                    lv_DrvLst_1_Others.UnselectAll();
                    lv_DrvLst_2_Others.UnselectAll();
                    others_down_nor.Visibility = Visibility.Visible;
                    others_up_nor.Visibility = Visibility.Collapsed;
                    others_list.Visibility = Visibility.Collapsed;

                    // Update DrvLst_NeedToBeUpdated with the latest version information
                    var updatedHistoryList = LoadDrvLstFromFile(Constants.__FN_DAT_UPDATE_HISTORY_LIST__);
                    // This list is built in step with DrvLst_NeedToBeUpdated and then replaces it,
                    // so the index i in the loop always points into the old list while it is read.
                    var updatedDrvLstNeedToBeUpdated = new List<Driver>();

                    for (int i = 0; i < DrvLst_NeedToBeUpdated.Count; i++)
                    {


                        // A history record matches only when both Guid and Name are equal, and the
                        // first such record wins if the history has duplicates.
                        var matchingDriver = updatedHistoryList.FirstOrDefault(x => x.Guid.Equals(DrvLst_NeedToBeUpdated[i].Guid) && x.Name.Equals(DrvLst_NeedToBeUpdated[i].Name));
                        if (matchingDriver != null)
                        {
                            Helpers.Log("Installation finished: " + matchingDriver.Name + " ; Installed Version= " + matchingDriver.InstalledVersion + " ; Online Version: " + matchingDriver.DisplayVersion);
                            // When the installed version now equals the online version, the
                            // history record replaces the entry. The flag is overwritten by every
                            // matched driver, so after the loop it holds the result of the last
                            // matched one. Example: with matches A (versions equal) then B
                            // (versions differ), A is replaced but the flag ends false. Drivers
                            // with no history match leave the flag as it was.
                            if (matchingDriver.InstalledVersion.Equals(matchingDriver.DisplayVersion))
                            {
                                //update the device's version information in DrvLst_NeedToBeUpdated_Neccessary
                                lock (syncLockObj)
                                {
                                    DrvLst_NeedToBeUpdated[i] = matchingDriver;
                                    isNewVersionAppeared = true;
                                }
                            }
                            else
                            {
                                lock (syncLockObj)
                                {
                                    isNewVersionAppeared = false;
                                }
                            }
                        }

                        // Every entry is kept, replaced or not, so the list count never changes
                        // here.
                        updatedDrvLstNeedToBeUpdated.Add(DrvLst_NeedToBeUpdated[i]);
                    }

                    // Update DrvLst_NeedToBeUpdated with the updated list
                    DrvLst_NeedToBeUpdated = updatedDrvLstNeedToBeUpdated;
                    // The recommended list never holds UWP entries; the marker text is split on
                    // spaces and the words are passed to IgnoreCaseContains.
                    DrvLst_Recommend = DrvLst_NeedToBeUpdated.FindAll(d => d.Other.IgnoreCaseContains("PELRAVEL Recommend".Split(' ')) && !d.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));
                    // Regrouping runs unless the system is an upgraded Windows 11 and every driver
                    // has a non-empty OS. In that case, including an empty list where All returns
                    // true, the category lists keep their previous contents and are only
                    // deduplicated below.
                    if (!IsUpgradedWin11 || !DrvLst_NeedToBeUpdated.All(d => !string.IsNullOrEmpty(d.OS)))
                    {
                        // Each category is split by ServerHasNewerVersion: true goes to the 1st
                        // list and false to the 2nd, so one driver never appears in both lists of
                        // the same category. Entries whose Guid is UWP are left out of every
                        // category.
                        DrvLst_1st_Chip = DrvLst_NeedToBeUpdated.FindAll(d =>
                        (d.Type.IgnoreCaseEquals(Driver.DriverType.Chipset.GetDescription()) ||
                         d.Type.IgnoreCaseEquals(Driver.DriverType.Thunderbolt.GetDescription()) ||
                         d.Type.IgnoreCaseEquals(Driver.DriverType.Intel_Management_Engine.GetDescription()) ||
                         d.Type.IgnoreCaseEquals(Driver.DriverType.Intel_Rapid_Storage_Technology.GetDescription()) ||
                         d.Type.IgnoreCaseEquals(Driver.DriverType.Dynamic_Tuning.GetDescription())) &&
                         d.ServerHasNewerVersion && !d.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));

                        // Same type set as the 1st chip list, with the ServerHasNewerVersion test
                        // inverted.
                        DrvLst_2nd_Chip = DrvLst_NeedToBeUpdated.FindAll(d =>
                        (d.Type.IgnoreCaseEquals(Driver.DriverType.Chipset.GetDescription()) ||
                            d.Type.IgnoreCaseEquals(Driver.DriverType.Thunderbolt.GetDescription()) ||
                         d.Type.IgnoreCaseEquals(Driver.DriverType.Intel_Management_Engine.GetDescription()) ||
                         d.Type.IgnoreCaseEquals(Driver.DriverType.Intel_Rapid_Storage_Technology.GetDescription()) ||
                         d.Type.IgnoreCaseEquals(Driver.DriverType.Dynamic_Tuning.GetDescription())) &&
                         !d.ServerHasNewerVersion && !d.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));

                        // Bluetooth, wireless, LAN, combined LAN and radio switch drivers share
                        // one network category.
                        DrvLst_1st_Lan = DrvLst_NeedToBeUpdated.FindAll(d =>
                            (d.Type.IgnoreCaseEquals(Driver.DriverType.Bluetooth.GetDescription()) ||
                            d.Type.IgnoreCaseEquals(Driver.DriverType.Wireless_LAN.GetDescription()) ||
                             d.Type.IgnoreCaseEquals(Driver.DriverType.LAN.GetDescription()) ||
                             d.Type.IgnoreCaseEquals(Driver.DriverType.Lan_Wireless_Lan.GetDescription()) ||
                             d.Type.IgnoreCaseEquals(Driver.DriverType.Radio_Switch.GetDescription())) &&
                             d.ServerHasNewerVersion && !d.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));


                        DrvLst_2nd_Lan = DrvLst_NeedToBeUpdated.FindAll(d =>
                            (d.Type.IgnoreCaseEquals(Driver.DriverType.Bluetooth.GetDescription()) ||
                            d.Type.IgnoreCaseEquals(Driver.DriverType.Wireless_LAN.GetDescription()) ||
                             d.Type.IgnoreCaseEquals(Driver.DriverType.LAN.GetDescription()) ||
                             d.Type.IgnoreCaseEquals(Driver.DriverType.Lan_Wireless_Lan.GetDescription()) ||
                             d.Type.IgnoreCaseEquals(Driver.DriverType.Radio_Switch.GetDescription())) &&
                             !d.ServerHasNewerVersion && !d.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));


                        // Graphics and VGA types both land in the display category.
                        DrvLst_1st_Display = DrvLst_NeedToBeUpdated.FindAll(d =>
                            (d.Type.IgnoreCaseEquals(Driver.DriverType.Graphics.GetDescription()) ||
                             d.Type.IgnoreCaseEquals(Driver.DriverType.VGA.GetDescription())) &&
                             d.ServerHasNewerVersion && !d.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));


                        DrvLst_2nd_Display = DrvLst_NeedToBeUpdated.FindAll(d =>
                            (d.Type.IgnoreCaseEquals(Driver.DriverType.Graphics.GetDescription()) ||
                             d.Type.IgnoreCaseEquals(Driver.DriverType.VGA.GetDescription())) &&
                             !d.ServerHasNewerVersion && !d.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));

                        // Sound holds only the Audio type.
                        DrvLst_1st_Sound = DrvLst_NeedToBeUpdated.FindAll(d =>
                                d.Type.IgnoreCaseEquals(Driver.DriverType.Audio.GetDescription()) &&
                                 d.ServerHasNewerVersion && !d.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));

                        DrvLst_2nd_Sound = DrvLst_NeedToBeUpdated.FindAll(d =>
                                d.Type.IgnoreCaseEquals(Driver.DriverType.Audio.GetDescription()) &&
                                 !d.ServerHasNewerVersion && !d.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));
                        // These five types are sent to Others by name. The set ignores case, so a
                        // Type that differs only in case still matches.
                        var knownTypes = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase)
{
    Driver.DriverType.TouchPad.GetDescription(),
    Driver.DriverType.Card_Reader.GetDescription(),
    Driver.DriverType.Fingerprinter.GetDescription(),
    Driver.DriverType.Camera.GetDescription(),
    Driver.DriverType.Utility.GetDescription()
};

                        // 取得所有已知型別描述
                        var partitionedTypes = Enum.GetValues(typeof(Driver.DriverType))
                                                   .Cast<Driver.DriverType>()
                                                   .Select(t => t.GetDescription())
                                                   .ToList();

                        // 清除舊資料
                        DrvLst_1st_Others.Clear();
                        // The Others lists are cleared and refilled in place, while the other
                        // categories are given new lists by FindAll.
                        DrvLst_2nd_Others.Clear();

                        // 根據驅動內容分類
                        foreach (var driver in DrvLst_NeedToBeUpdated)
                        {
                            // Drivers of the five named types and drivers of unknown type both
                            // count as Others. Other known types are handled by the category
                            // filters above.
                            bool matchesType = knownTypes.Contains(driver.Type) || !partitionedTypes.Contains(driver.Type, StringComparer.InvariantCultureIgnoreCase);
                            bool notUWP = !driver.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase);

                            if (matchesType && notUWP)
                            {
                                // Same 1st and 2nd split as the other categories, with each
                                // placement logged so the Others contents can be traced.
                                if (driver.ServerHasNewerVersion)
                                {
                                    DrvLst_1st_Others.Add(driver);
                                    Helpers.Log($"[Filter 1st] Matched: {driver.Name}, Version: {driver.Version}, HasNewer: {driver.ServerHasNewerVersion}");
                                }
                                else
                                {
                                    DrvLst_2nd_Others.Add(driver);
                                    Helpers.Log($"[Filter 2nd] Matched: {driver.Name}, Version: {driver.Version}, HasNewer: {driver.ServerHasNewerVersion}");
                                }
                            }
                        }

                        Helpers.Log($"[Summary] 1st Count: {DrvLst_1st_Others.Count}, 2nd Count: {DrvLst_2nd_Others.Count}");


                        // Update DrvLst_UWP
                        DrvLst_UWP = DrvLst_NeedToBeUpdated.FindAll(d => d.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));
                    }
                    // Remove any duplicates from the divided lists
                    DrvLst_1st_Chip = RemoveDuplicates(DrvLst_1st_Chip);
                    DrvLst_2nd_Chip = RemoveDuplicates(DrvLst_2nd_Chip);
                    DrvLst_1st_Lan = RemoveDuplicates(DrvLst_1st_Lan);
                    DrvLst_2nd_Lan = RemoveDuplicates(DrvLst_2nd_Lan);
                    DrvLst_1st_Display = RemoveDuplicates(DrvLst_1st_Display);
                    DrvLst_2nd_Display = RemoveDuplicates(DrvLst_2nd_Display);
                    DrvLst_1st_Sound = RemoveDuplicates(DrvLst_1st_Sound);
                    DrvLst_2nd_Sound = RemoveDuplicates(DrvLst_2nd_Sound);
                    DrvLst_1st_Others = RemoveDuplicates(DrvLst_1st_Others);
                    DrvLst_2nd_Others = RemoveDuplicates(DrvLst_2nd_Others);
               Helpers.Log("UpdateList() DrvLst_NeedToBeUpdated --------------------------------------------");
                                foreach (var driver in DrvLst_NeedToBeUpdated)
                {
                    {
                        Helpers.Log($"Driver Name: {driver.Name}, Category: {driver.Category}, Type: {driver.Type}, Installed: {driver.InstalledVersion}, Server: {driver.DisplayVersion}, HasNewer: {driver.ServerHasNewerVersion}");
                    }
                }

                // Only the 1st-list counts are logged, since those are the ones that drive the
                // badges below.
                Helpers.Log($"[UpdateUI_StopInstalling] New counts - Chip: {DrvLst_1st_Chip.Count}, Lan: {DrvLst_1st_Lan.Count}, Display: {DrvLst_1st_Display.Count}, Sound: {DrvLst_1st_Sound.Count}, Others: {DrvLst_1st_Others.Count}, UWP: {DrvLst_UWP.Count}, HasBIOSUpdate: {HasBIOSUpdate}");
                    // Chip
                    if (DrvLst_1st_Chip.Count > 0)
                    {
                        // The badge text is the count plus the localized Str_New_item text; if
                        // that resource is missing, TryFindResource returns null and the text ends
                        // with just a space.
                        chip_cnt.Visibility = Visibility.Visible;
                        chip_cnt.Text = DrvLst_1st_Chip.Count.ToString() + " " + TryFindResource("Str_New_item");
                    }
                    else
                    {
                        // With no newer drivers in a category, its badge is hidden rather than
                        // showing zero.
                        chip_cnt.Visibility = Visibility.Collapsed;
                    }

                    // Lan
                    if (DrvLst_1st_Lan.Count > 0)
                    {
                        lan_cnt.Visibility = Visibility.Visible;
                        lan_cnt.Text = DrvLst_1st_Lan.Count.ToString() + " " + TryFindResource("Str_New_item");
                    }
                    else
                    {
                        lan_cnt.Visibility = Visibility.Collapsed;
                    }

                    // Display
                    if (DrvLst_1st_Display.Count > 0)
                    {
                        display_cnt.Visibility = Visibility.Visible;
                        display_cnt.Text = DrvLst_1st_Display.Count.ToString() + " " + TryFindResource("Str_New_item");
                    }
                    else
                    {
                        display_cnt.Visibility = Visibility.Collapsed;
                    }

                    // Sound
                    if (DrvLst_1st_Sound.Count > 0)
                    {
                        sound_cnt.Visibility = Visibility.Visible;
                        sound_cnt.Text = DrvLst_1st_Sound.Count.ToString() + " " + TryFindResource("Str_New_item");
                    }
                    else
                    {
                        sound_cnt.Visibility = Visibility.Collapsed;
                    }

                    // Others
                    //2024.5.13 general exception handling,if nvidia app is installed, remove the Nvidia GeForce Experience from the NeedToBeUpdated list
                    if (NvidiaChecker.IsNvidiaAppInstalled())
                    {
                        Helpers.Log("Nvidia App is installed. 2");
                        DrvLst_1st_Others.RemoveAll(d => d.Name == "Nvidia GeForce Experience");
                        DrvLst_2nd_Others.RemoveAll(d => d.Name == "Nvidia GeForce Experience");
                    }
                    else
                    {
                        Helpers.Log("Nvidia App is not installed. 2");
                    }

                    // This badge count is taken after the GeForce Experience removal above.
                    if (DrvLst_1st_Others.Count > 0)
                    {
                        others_cnt.Visibility = Visibility.Visible;
                        others_cnt.Text = DrvLst_1st_Others.Count.ToString() + " " + TryFindResource("Str_New_item");
                    }
                    else
                    {
                        others_cnt.Visibility = Visibility.Collapsed;
                    }


                    // Runs after the badges are set and before the list views are rebound to the
                    // final lists.
                    ApplyChipWarningsAndIPFDTTPromote();

                    // Update UWP UI
                    DrvLst_UWP = RemoveDuplicates(DrvLst_UWP);


                    // The layout pass on these two lists comes before the category lists are
                    // rebound.
                    lv_DrvLst_0.UpdateLayout();
                    lv_uwp.UpdateLayout();
                    // Each view is guarded against null before it is rebound.
                    if (lv_DrvLst_1_Chip != null)
                    {
                        // Clearing ItemsSource first makes the view drop its old binding even when
                        // the same list object is assigned back, which is the case for the
                        // in-place Others lists.
                        lv_DrvLst_1_Chip.ItemsSource = null;
                        lv_DrvLst_1_Chip.ItemsSource = DrvLst_1st_Chip;
                        // Items.Refresh re-reads the newly bound list so the view shows the
                        // regrouped contents.
                        lv_DrvLst_1_Chip.Items.Refresh();
                    }

                    if (lv_DrvLst_2_Chip != null)
                    {
                        lv_DrvLst_2_Chip.ItemsSource = null;
                        lv_DrvLst_2_Chip.ItemsSource = DrvLst_2nd_Chip;
                        lv_DrvLst_2_Chip.Items.Refresh();
                    }

                    if (lv_DrvLst_1_Lan != null)
                    {
                        lv_DrvLst_1_Lan.ItemsSource = null;
                        lv_DrvLst_1_Lan.ItemsSource = DrvLst_1st_Lan;
                        lv_DrvLst_1_Lan.Items.Refresh();
                    }

                    if (lv_DrvLst_2_Lan != null)
                    {
                        lv_DrvLst_2_Lan.ItemsSource = null;
                        lv_DrvLst_2_Lan.ItemsSource = DrvLst_2nd_Lan;
                        lv_DrvLst_2_Lan.Items.Refresh();
                    }

                    if (lv_DrvLst_1_Display != null)
                    {
                        lv_DrvLst_1_Display.ItemsSource = null;
                        lv_DrvLst_1_Display.ItemsSource = DrvLst_1st_Display;
                        lv_DrvLst_1_Display.Items.Refresh();
                    }

                    if (lv_DrvLst_2_Display != null)
                    {
                        lv_DrvLst_2_Display.ItemsSource = null;
                        lv_DrvLst_2_Display.ItemsSource = DrvLst_2nd_Display;
                        lv_DrvLst_2_Display.Items.Refresh();
                    }

                    if (lv_DrvLst_1_Sound != null)
                    {
                        lv_DrvLst_1_Sound.ItemsSource = null;
                        lv_DrvLst_1_Sound.ItemsSource = DrvLst_1st_Sound;
                        lv_DrvLst_1_Sound.Items.Refresh();
                    }

                    if (lv_DrvLst_2_Sound != null)
                    {
                        lv_DrvLst_2_Sound.ItemsSource = null;
                        lv_DrvLst_2_Sound.ItemsSource = DrvLst_2nd_Sound;
                        lv_DrvLst_2_Sound.Items.Refresh();
                    }

                    if (lv_DrvLst_1_Others != null)
                    {
                        lv_DrvLst_1_Others.ItemsSource = null;
                        lv_DrvLst_1_Others.ItemsSource = DrvLst_1st_Others;
                        lv_DrvLst_1_Others.Items.Refresh();
                    }

                    if (lv_DrvLst_2_Others != null)
                    {
                        lv_DrvLst_2_Others.ItemsSource = null;
                        lv_DrvLst_2_Others.ItemsSource = DrvLst_2nd_Others;
                        lv_DrvLst_2_Others.Items.Refresh();
                    }
                    // The layout pass runs after every view is rebound, so the scrolling and item
                    // settings below work on the refreshed lists.
                    this.UpdateLayout();

                    // All four scroll viewers are reset so the next view of the results starts at
                    // the top.
                    scrollViewer.ScrollToTop();
                    scrollViewer1.ScrollToTop();
                    scrollViewer2.ScrollToTop();
                    scrollViewer_win10.ScrollToTop();


                    // Fix Narrator for ListBoxItem inside GroupBox
                    ListViewHeler.SetListViewItemAutomationProperties(lv_DrvLst_1_Chip, AutomationProperties.IsOffscreenBehaviorProperty, IsOffscreenBehavior.Onscreen);
                    ListViewHeler.SetListViewItemAutomationProperties(lv_DrvLst_2_Chip, AutomationProperties.IsOffscreenBehaviorProperty, IsOffscreenBehavior.Onscreen);
                    ListViewHeler.SetListViewItemAutomationProperties(lv_DrvLst_1_Lan, AutomationProperties.IsOffscreenBehaviorProperty, IsOffscreenBehavior.Onscreen);
                    ListViewHeler.SetListViewItemAutomationProperties(lv_DrvLst_2_Lan, AutomationProperties.IsOffscreenBehaviorProperty, IsOffscreenBehavior.Onscreen);
                    ListViewHeler.SetListViewItemAutomationProperties(lv_DrvLst_1_Display, AutomationProperties.IsOffscreenBehaviorProperty, IsOffscreenBehavior.Onscreen);
                    ListViewHeler.SetListViewItemAutomationProperties(lv_DrvLst_2_Display, AutomationProperties.IsOffscreenBehaviorProperty, IsOffscreenBehavior.Onscreen);
                    ListViewHeler.SetListViewItemAutomationProperties(lv_DrvLst_1_Sound, AutomationProperties.IsOffscreenBehaviorProperty, IsOffscreenBehavior.Onscreen);
                    ListViewHeler.SetListViewItemAutomationProperties(lv_DrvLst_2_Sound, AutomationProperties.IsOffscreenBehaviorProperty, IsOffscreenBehavior.Onscreen);
                    ListViewHeler.SetListViewItemAutomationProperties(lv_DrvLst_1_Others, AutomationProperties.IsOffscreenBehaviorProperty, IsOffscreenBehavior.Onscreen);
                    ListViewHeler.SetListViewItemAutomationProperties(lv_DrvLst_2_Others, AutomationProperties.IsOffscreenBehaviorProperty, IsOffscreenBehavior.Onscreen);
                    // The set size given to screen readers is the current item count of
                    // lv_DrvLst_0.
                    ListViewHeler.SetListViewItemAutomationProperties(lv_DrvLst_0, AutomationProperties.SizeOfSetProperty, lv_DrvLst_0.Items.Count);
                }
                catch (Exception ex)
                {
                    // Only the message is logged, so the stack trace of a regrouping failure is
                    // lost.
                    Helpers.Log("Exception : " + ex.Message);
                }



                // This reset sits outside the try, so install state, the download panel, the mask
                // and the progress values are cleared even when regrouping threw. A
                // ProgressPercentage of -1 and empty ProgressText are the reset values.
                IsBtnInstallClicked = false;
                IsInstalling = false;
                uc_download.Visibility = Visibility.Collapsed;
                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                IsScaning = false;
                IsEnable_InstallButton = false;
                ProgressText = "";
                ProgressPercentage = -1;



                // 已完成所有驅動程式安裝

                bool isclick_Btn_Scan_Click = false;

                // The flag is nullable: true means the last matched driver reached its online
                // version, false means it did not, and null means no matched driver set it since
                // the last reset.
                Helpers.Log("isNewVersionAppeared = " + (isNewVersionAppeared?.ToString() ?? "NULL"));
                // Outcome table: false triggers a rescan; true triggers no rescan and the flag is
                // reset to null; null triggers a rescan through one of the two branches below.
                // Only a true flag skips the rescan.
                if (isNewVersionAppeared.HasValue)
                {
                    if (!isNewVersionAppeared.Value)
                    {
                        // The scan handler is called directly with null sender and arguments, so
                        // it must not depend on either.
                        Btn_Scan_Click(null, null);
                        isclick_Btn_Scan_Click = true;
                    }
                    else
                    {
                        lock (syncLockObj)
                        {
                            // Resetting to null under the lock means the next call rescans unless
                            // a matched driver sets the flag again.
                            isNewVersionAppeared = null;
                        }
                    }
                }
                else if (reason == "rollback progress done" && !isclick_Btn_Scan_Click)
                {
                    // When the flag is null, a finished rollback takes this branch and any other
                    // reason takes the next one; both rescan.
                    Btn_Scan_Click(null, null);
                }
                else if (!isNewVersionAppeared.HasValue)
                {
                    Btn_Scan_Click(null, null);
                }

                // This second post, also at Background priority, is queued behind any work already
                // waiting at that priority, so the gear reminder appears after the reset and
                // rescan call above.
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    if (IsGearDevice)
                    {
                        // The pop-up mask hidden earlier is shown again behind the restart
                        // reminder.
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        Grid_GearRestartReminder.Visibility = Visibility.Visible;
                        Helpers.Log("ShowGrid_GearRestartReminder");
                        // The flag is cleared right after the reminder is shown, so later calls do
                        // not show it again unless the flag is set once more.
                        IsGearDevice = false;
                    }
                }), System.Windows.Threading.DispatcherPriority.Background, null);
            }), System.Windows.Threading.DispatcherPriority.Background);
        }

    }
}
#pragma warning restore IDE1006
