/*
 * Sorts the drivers found by a scan into per-category lists, refreshes the category badges and
 * list views, and starts new scans on a background thread. Btn_Scan_Click starts a new Thread_Scan
 * running ScanUpdate only when no earlier scan thread is alive. UpdateList must run on the
 * dispatcher thread and re-queues itself there when called from elsewhere. It rebuilds the
 * DrvLst_* fields from DrvLst_NeedToBeUpdated: "1st" lists hold drivers the server has a newer
 * version for, and "2nd" lists hold the rest. Each list passes through RemoveDuplicates before it
 * is bound, which also drops BIOS-category entries; the BIOS case is reported only through
 * HasBIOSUpdate.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Automation;
using NB_Support;
using UC_System_Restore;

namespace UC_Live_Update
{
    public partial class UC_NB_Update : System.Windows.Controls.UserControl, System.ComponentModel.INotifyPropertyChanged, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
    {
        /// <summary>
        /// update the driver list
        /// </summary>
        private void UpdateList()
        {
            Helpers.Log($"UpdateList() start.");

            // Convert to the main thread and execute
            if (this.Dispatcher.CheckAccess() == false)
            {
                // Put the next task into the queue
                this.Dispatcher.BeginInvoke((Action)UpdateList);
                return;
            }

            // With an empty DrvLst_NeedToBeUpdated, every list, badge and view keeps its previous
            // content, and only the start and finish logs are written.
            if (DrvLst_NeedToBeUpdated.Count > 0)
            {
                // Matches Other against the words of the literal split on a space, through
                // IgnoreCaseContains, and leaves UWP entries out.
                DrvLst_Recommend = DrvLst_NeedToBeUpdated.FindAll(d =>
                    d.Other.IgnoreCaseContains("PELRAVEL Recommend".Split(' ')) && !d.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));

                // Partitioning runs unless IsUpgradedWin11 is true and every driver has a
                // non-empty OS. When it is skipped, the category lists keep what they held before,
                // yet they are still deduplicated, counted and bound below.
                if (!IsUpgradedWin11 || !DrvLst_NeedToBeUpdated.All(d => !string.IsNullOrEmpty(d.OS)))
                {
                    {
                        // Each group has a 1st and a 2nd list that differ only in
                        // ServerHasNewerVersion, so a matching driver lands in exactly one of the
                        // two. Entries whose Guid is UWP are kept out of every category and go
                        // only to DrvLst_UWP.
                        DrvLst_1st_Chip = DrvLst_NeedToBeUpdated.FindAll(d =>
                            (d.Type.IgnoreCaseEquals(Driver.DriverType.Chipset.GetDescription()) ||
                            d.Type.IgnoreCaseEquals(Driver.DriverType.Thunderbolt.GetDescription()) ||
                            d.Type.IgnoreCaseEquals(Driver.DriverType.Intel_Management_Engine.GetDescription()) ||
                            d.Type.IgnoreCaseEquals(Driver.DriverType.Intel_Rapid_Storage_Technology.GetDescription()) ||
                            d.Type.IgnoreCaseEquals(Driver.DriverType.Dynamic_Tuning.GetDescription()) ) && d.ServerHasNewerVersion && !d.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));
                        DrvLst_2nd_Chip = DrvLst_NeedToBeUpdated.FindAll(d =>
                            (d.Type.IgnoreCaseEquals(Driver.DriverType.Chipset.GetDescription()) ||
                            d.Type.IgnoreCaseEquals(Driver.DriverType.Thunderbolt.GetDescription()) ||
                            d.Type.IgnoreCaseEquals(Driver.DriverType.Intel_Management_Engine.GetDescription()) ||
                            d.Type.IgnoreCaseEquals(Driver.DriverType.Intel_Rapid_Storage_Technology.GetDescription()) ||
                            d.Type.IgnoreCaseEquals(Driver.DriverType.Dynamic_Tuning.GetDescription())) && !d.ServerHasNewerVersion && !d.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));

                        // Network group: Bluetooth, Wireless LAN, LAN, the combined LAN type and
                        // Radio Switch, split by ServerHasNewerVersion as above.
                        DrvLst_1st_Lan = DrvLst_NeedToBeUpdated.FindAll(d =>
                            (d.Type.IgnoreCaseEquals(Driver.DriverType.Bluetooth.GetDescription()) ||
                            d.Type.IgnoreCaseEquals(Driver.DriverType.Wireless_LAN.GetDescription()) ||
                            d.Type.IgnoreCaseEquals(Driver.DriverType.LAN.GetDescription()) ||
                            d.Type.IgnoreCaseEquals(Driver.DriverType.Lan_Wireless_Lan.GetDescription()) ||
                            d.Type.IgnoreCaseEquals(Driver.DriverType.Radio_Switch.GetDescription())) && d.ServerHasNewerVersion && !d.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));
                        DrvLst_2nd_Lan = DrvLst_NeedToBeUpdated.FindAll(d =>
                            (d.Type.IgnoreCaseEquals(Driver.DriverType.Bluetooth.GetDescription()) ||
                            d.Type.IgnoreCaseEquals(Driver.DriverType.Wireless_LAN.GetDescription()) ||
                            d.Type.IgnoreCaseEquals(Driver.DriverType.LAN.GetDescription()) ||
                            d.Type.IgnoreCaseEquals(Driver.DriverType.Lan_Wireless_Lan.GetDescription()) ||
                            d.Type.IgnoreCaseEquals(Driver.DriverType.Radio_Switch.GetDescription())) && !d.ServerHasNewerVersion && !d.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));

                        // Display group: Graphics and VGA types.
                        DrvLst_1st_Display = DrvLst_NeedToBeUpdated.FindAll(d =>
                            (d.Type.IgnoreCaseEquals(Driver.DriverType.Graphics.GetDescription()) ||
                            d.Type.IgnoreCaseEquals(Driver.DriverType.VGA.GetDescription())) && d.ServerHasNewerVersion && !d.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));
                        DrvLst_2nd_Display = DrvLst_NeedToBeUpdated.FindAll(d =>
                            (d.Type.IgnoreCaseEquals(Driver.DriverType.Graphics.GetDescription()) ||
                            d.Type.IgnoreCaseEquals(Driver.DriverType.VGA.GetDescription())) && !d.ServerHasNewerVersion && !d.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));

                        // Sound group: only the Audio type.
                        DrvLst_1st_Sound = DrvLst_NeedToBeUpdated.FindAll(d =>
                            d.Type.IgnoreCaseEquals(Driver.DriverType.Audio.GetDescription()) && d.ServerHasNewerVersion && !d.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));
                        DrvLst_2nd_Sound = DrvLst_NeedToBeUpdated.FindAll(d =>
                            d.Type.IgnoreCaseEquals(Driver.DriverType.Audio.GetDescription()) && !d.ServerHasNewerVersion && !d.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));

                        // Types listed here go to Others even though they are members of the
                        // DriverType enum.
                        string[] baseOthersTypes = new string[] { Driver.DriverType.TouchPad.GetDescription(), Driver.DriverType.Card_Reader.GetDescription(), 
                            Driver.DriverType.Fingerprinter.GetDescription(), Driver.DriverType.Camera.GetDescription(), Driver.DriverType.Utility.GetDescription() };

                        // Descriptions of all DriverType values. A Type string matching none of
                        // them, for example one the enum has no member for, also falls into
                        // Others. A Type matching a description that is neither in a named group
                        // nor in baseOthersTypes lands in no list.
                        var knownDriverTypes = Enum.GetValues(typeof(Driver.DriverType))
                                                   .Cast<Driver.DriverType>()
                                                   .Select(t => t.GetDescription())
                                                   .ToList();
                        DrvLst_1st_Others = DrvLst_NeedToBeUpdated.FindAll(d =>
                            (baseOthersTypes.Contains(d.Type, StringComparer.InvariantCultureIgnoreCase) || !knownDriverTypes.Contains(d.Type, StringComparer.InvariantCultureIgnoreCase)) && d.ServerHasNewerVersion && !d.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));
                        DrvLst_2nd_Others = DrvLst_NeedToBeUpdated.FindAll(d =>
                            (baseOthersTypes.Contains(d.Type, StringComparer.InvariantCultureIgnoreCase) || !knownDriverTypes.Contains(d.Type, StringComparer.InvariantCultureIgnoreCase)) && !d.ServerHasNewerVersion && !d.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));

                        // UWP entries are collected whatever their ServerHasNewerVersion value, so
                        // this list has no 1st/2nd split.
                        DrvLst_UWP = DrvLst_NeedToBeUpdated.FindAll(d => d.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));
                    }
                }
                // True when at least one BIOS-category driver has a newer server version. Category
                // is compared as a case-sensitive string with the enum name.
                if (DrvLst_NeedToBeUpdated.Any(d => d.ServerHasNewerVersion && d.Category.Equals(Driver.DriverCategory.BIOS.ToString())))
                {
                    HasBIOSUpdate = true;
                    Helpers.Log("HasBIOSUpdate = true");
                    // Find returns the first BIOS-category entry, which need not be the one with
                    // the newer version; it is used only for the log line.
                    var biosDriver = DrvLst_NeedToBeUpdated.Find(d => d.Category.Equals(Driver.DriverCategory.BIOS.ToString()));
                    if (biosDriver != null)
                    {
                        Helpers.Log($"[UpdateList] BIOS red dot source: Installed = {biosDriver.InstalledVersion}, PELRAVEL Server = {biosDriver.DisplayVersion} (install via Windows Update)");
                    }
                }
                else
                {
                    HasBIOSUpdate = false;
                    Helpers.Log("HasBIOSUpdate = false");
                }

                // Besides merging duplicates, RemoveDuplicates drops BIOS-category entries, so
                // BIOS never appears in these lists even when HasBIOSUpdate is true.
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

                Helpers.Log($"UpdateList() DrvLst_NeedToBeUpdated --------------------------------------------");
                foreach (var drv in DrvLst_NeedToBeUpdated)
                {
                    Helpers.Log($"Driver Name: {drv.Name}, Category: {drv.Category}, Type: {drv.Type}, Installed: {drv.InstalledVersion}, Server: {drv.DisplayVersion}, HasNewer: {drv.ServerHasNewerVersion}");
                }

                #region Show number of updates
                // Badges count only the 1st lists. If Str_New_item is missing, TryFindResource
                // returns null and the text becomes the count followed by a space, for example "3
                // ".
                if (DrvLst_1st_Chip.Count > 0)
                {
                    chip_cnt.Visibility = System.Windows.Visibility.Visible;
                    chip_cnt.Text = DrvLst_1st_Chip.Count.ToString() + " " + TryFindResource("Str_New_item");
                }
                else
                {
                    chip_cnt.Visibility = System.Windows.Visibility.Hidden;
                }

                if (DrvLst_1st_Lan.Count > 0)
                {
                    lan_cnt.Visibility = System.Windows.Visibility.Visible;
                    lan_cnt.Text = DrvLst_1st_Lan.Count.ToString() + " " + TryFindResource("Str_New_item");
                }
                else
                {
                    lan_cnt.Visibility = System.Windows.Visibility.Hidden;
                }

                if (DrvLst_1st_Display.Count > 0)
                {
                    display_cnt.Visibility = System.Windows.Visibility.Visible;
                    display_cnt.Text = DrvLst_1st_Display.Count.ToString() + " " + TryFindResource("Str_New_item");
                }
                else
                {
                    display_cnt.Visibility = System.Windows.Visibility.Hidden;
                }

                if (DrvLst_1st_Sound.Count > 0)
                {
                    sound_cnt.Visibility = System.Windows.Visibility.Visible;
                    sound_cnt.Text = DrvLst_1st_Sound.Count.ToString() + " " + TryFindResource("Str_New_item");
                }
                else
                {
                    sound_cnt.Visibility = System.Windows.Visibility.Hidden;
                }

                // Removal uses an exact, case-sensitive name match. It runs after deduplication
                // and before the Others badge, so with the app installed that entry is counted in
                // neither.
                if (NvidiaChecker.IsNvidiaAppInstalled())
                {
                    Helpers.Log($"Nvidia App is installed. 1");
                    DrvLst_1st_Others.RemoveAll(d =>d.Name == "Nvidia GeForce Experience");
                    DrvLst_2nd_Others.RemoveAll(d => d.Name == "Nvidia GeForce Experience");
                }
                else
                {
                    Helpers.Log($"Nvidia App is not installed. 1");
                }

                if (DrvLst_1st_Others.Count > 0)
                {
                    others_cnt.Visibility = System.Windows.Visibility.Visible;
                    others_cnt.Text = DrvLst_1st_Others.Count.ToString() + " " + TryFindResource("Str_New_item");
                }
                else
                {
                    others_cnt.Visibility = System.Windows.Visibility.Hidden;
                }
                #endregion

                // Runs after the badges are set and before the views are bound, so the views show
                // the lists as they stand after this call, while the badge texts were computed
                // before it.
                ApplyChipWarningsAndIPFDTTPromote();

                // UWP entries are deduplicated here rather than with the others, just before their
                // count is logged.
                DrvLst_UWP = RemoveDuplicates(DrvLst_UWP);
                Helpers.Log($"[UpdateList] New counts - Chip: {DrvLst_1st_Chip.Count}, Lan: {DrvLst_1st_Lan.Count}, Display: {DrvLst_1st_Display.Count}, Sound: {DrvLst_1st_Sound.Count}, Others: {DrvLst_1st_Others.Count}, UWP: {DrvLst_UWP.Count}, HasBIOSUpdate: {HasBIOSUpdate}");
                if (DrvLst_1st_Others.Count > 0)
                {
                    Helpers.Log($"[UpdateList] Others(New) items: {string.Join(" | ", DrvLst_1st_Others.Select(d => d.Name))}");
                }

                lv_DrvLst_0.UpdateLayout();

                #region Update the data for the listview for each component
                // Each view is rebound only when the named element exists.
                if (lv_DrvLst_1_Chip != null)
                {
                    // Setting ItemsSource to null first forces a full rebind. A List<T> raises no
                    // change notifications, and reassigning the same instance, such as an Others
                    // list changed in place by RemoveAll, would otherwise leave stale rows.
                    lv_DrvLst_1_Chip.ItemsSource = null;
                    lv_DrvLst_1_Chip.ItemsSource = DrvLst_1st_Chip;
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
                this.UpdateLayout();
                #endregion

                // Scroll viewers are reset so that a rebuilt list is shown from its first row.
                lv_uwp.UpdateLayout();

                this.scrollViewer.ScrollToTop();
                this.scrollViewer1.ScrollToTop();
                this.scrollViewer2.ScrollToTop();
                this.scrollViewer_win10.ScrollToTop();

                // FromClip makes UI Automation judge each item's offscreen state from its
                // clipping.
                ListViewHeler.SetListViewItemAutomationProperties(lv_DrvLst_1_Chip, AutomationProperties.IsOffscreenBehaviorProperty, IsOffscreenBehavior.FromClip);
                ListViewHeler.SetListViewItemAutomationProperties(lv_DrvLst_2_Chip, AutomationProperties.IsOffscreenBehaviorProperty, IsOffscreenBehavior.FromClip);

                ListViewHeler.SetListViewItemAutomationProperties(lv_DrvLst_1_Lan, AutomationProperties.IsOffscreenBehaviorProperty, IsOffscreenBehavior.FromClip);
                ListViewHeler.SetListViewItemAutomationProperties(lv_DrvLst_2_Lan, AutomationProperties.IsOffscreenBehaviorProperty, IsOffscreenBehavior.FromClip);

                ListViewHeler.SetListViewItemAutomationProperties(lv_DrvLst_1_Display, AutomationProperties.IsOffscreenBehaviorProperty, IsOffscreenBehavior.FromClip);
                ListViewHeler.SetListViewItemAutomationProperties(lv_DrvLst_2_Display, AutomationProperties.IsOffscreenBehaviorProperty, IsOffscreenBehavior.FromClip);

                ListViewHeler.SetListViewItemAutomationProperties(lv_DrvLst_1_Sound, AutomationProperties.IsOffscreenBehaviorProperty, IsOffscreenBehavior.FromClip);
                ListViewHeler.SetListViewItemAutomationProperties(lv_DrvLst_2_Sound, AutomationProperties.IsOffscreenBehaviorProperty, IsOffscreenBehavior.FromClip);

                ListViewHeler.SetListViewItemAutomationProperties(lv_DrvLst_1_Others, AutomationProperties.IsOffscreenBehaviorProperty, IsOffscreenBehavior.FromClip);
                ListViewHeler.SetListViewItemAutomationProperties(lv_DrvLst_2_Others, AutomationProperties.IsOffscreenBehaviorProperty, IsOffscreenBehavior.FromClip);

                // Announces the item count of lv_DrvLst_0 to UI Automation as the size of the set.
                ListViewHeler.SetListViewItemAutomationProperties(lv_DrvLst_0, AutomationProperties.SizeOfSetProperty, lv_DrvLst_0.Items.Count);

                // Switches the control to the view that shows the update lists, before the
                // connection message is decided.
                UpdateUiBy(UiStatus.ShowUpdateList);

                // The no-connection panels appear only when offline and not on the recommend tab;
                // in every other case both are hidden.
                if (IsNotConnected && !IsOnRecommendTab)
                {
                    Grid_Messages.Visibility = System.Windows.Visibility.Visible;
                    Grid_noConnection.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    Grid_Messages.Visibility = System.Windows.Visibility.Hidden;
                    Grid_noConnection.Visibility = System.Windows.Visibility.Hidden;
                }
            }

            Helpers.Log($"UpdateList() finish.");
        }

        /// <summary>
        /// Removing duplicates from the list and also ensure the Driver.CanRollbackDriver
        /// is set to true if the driver can roll back.
        /// </summary>
        /// <param name="drvLst">The list of drivers that need to remove duplicate.</param>
        /// <returns>The list of drivers that has removed specified duplicates.</returns>
        private List<Driver> RemoveDuplicates(List<Driver> drvLst)
        {
            // Keeps the first of any entries whose Name, InstalledVersion and DisplayVersion all
            // match case-insensitively, in input order. Example: [A 1.0→2.0, A 1.0→2.0, B 3.0→3.1]
            // gives [A, B]. The pairwise scan costs O(n²) comparisons.
            List<Driver> result = new List<Driver>();
            try
            {
                for (int i = 0; i < drvLst.Count; i++)
                {
                    bool hasExist = false;
                    for (int k = 0; k < result.Count; k++)
                    {
                        if (drvLst[i].Name.IgnoreCaseEquals(result[k].Name) &&
                            drvLst[i].InstalledVersion.IgnoreCaseEquals(result[k].InstalledVersion) &&
                            drvLst[i].DisplayVersion.IgnoreCaseEquals(result[k].DisplayVersion))
                        {
                            hasExist = true;
                        }
                    }

                    if (hasExist == false)
                    {
                        // We skip adding BIOS driver because it's handled with a dedicated message
                        if(drvLst[i].Category.Equals(Driver.DriverCategory.BIOS.ToString()) == false)
                        {
                            // Logs each kept driver that reports it can be rolled back.
                            if (drvLst[i].CanRollbackDriver)
                            {
                                drvLst[i].CanRollbackDriver = true;
                                Helpers.Log($"Driver {drvLst[i].Name} can rollback driver, set CanRollbackDriver to true");
                            }
                            else
                            {
                                drvLst[i].CanRollbackDriver = false;
                            }
                            
                            // The same Driver objects are added, so the returned list shares its
                            // entries with the input and with DrvLst_NeedToBeUpdated.
                            result.Add(drvLst[i]);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // On any exception the input list is returned as is, so its duplicates and BIOS
                // entries remain and the partly built result is discarded. A null drvLst throws on
                // Count inside the try and comes back as null.
                return drvLst;
            }

            return result;
        }


        /// <summary>
        /// Starts a scan when none is running, refreshes LastUpdateTime from the stored update list
        /// file, and starts the scanning animation with an optional hint.
        /// </summary>
        private void Btn_Scan_Click(object sender, RoutedEventArgs e)
        {
            Helpers.Log("Scan button clicked : ");

            // Clears any network error text left by a previous scan.
            tblk_netErrorMsg.Text = "";
            /// We must set isUpdatingBIOS to false before each scan because Command.GetBIOSDriver() will not correctly detect if BIOS has been updated.
            isUpdatingBIOS = false;

            // A fresh Thread object is created only when no earlier scan thread is still alive.
            if (Thread_Scan == null || Thread_Scan.IsAlive == false)
            {
                // A Thread can be started only once, so a finished thread is replaced by a new one
                // here.
                Thread_Scan = new Thread(new ThreadStart(ScanUpdate));
            }
            // Set even when a scan is already running, in which case nothing else below changes.
            IsScaning = true;
            // True for the thread just created, whose state is Unstarted. False while an earlier
            // scan is still alive, which leads to the log-only branch.
            if (Thread_Scan != null && Thread_Scan.IsAlive == false && Thread_Scan.ThreadState != System.Threading.ThreadState.Running)
            {
                // Either way the file ends up with a write time of now, so LastUpdateTime becomes
                // today's date in short date format. If any file step fails, the current date is
                // used instead.
                if (File.Exists(FullFilename_StoredUpdateList))
                {
                    try
                    {
                        // Touching the write time marks the scan without changing the stored list.
                        File.SetLastWriteTime(FullFilename_StoredUpdateList, DateTime.Now);

                        try
                        {
                            LastUpdateTime = File.GetLastWriteTime(FullFilename_StoredUpdateList).ToShortDateString();
                        }
                        catch (Exception ex)
                        {
                            Helpers.Log($"Exception : " + ex.Message);
                            LastUpdateTime = DateTime.Now.ToShortDateString();
                        }
                    }
                    catch (Exception ex)
                    {
                        Helpers.Log($"Exception : " + ex.Message);
                        LastUpdateTime = DateTime.Now.ToShortDateString();
                    }
                }
                else
                {
                    try
                    {
                        // A missing file is created holding an empty JSON array.
                        File.WriteAllText(FullFilename_StoredUpdateList, "[]");

                        try
                        {
                            LastUpdateTime = File.GetLastWriteTime(FullFilename_StoredUpdateList).ToShortDateString();
                        }
                        catch (Exception ex)
                        {
                            Helpers.Log($"Exception : " + ex.Message);
                            LastUpdateTime = DateTime.Now.ToShortDateString();
                        }
                    }
                    catch (Exception ex)
                    {
                        Helpers.Log($"Exception : " + ex.Message);
                        LastUpdateTime = DateTime.Now.ToShortDateString();
                    }
                }

                // Start thread
                Thread_Scan.Start();

                // The hint stays empty unless the previous install set isNewVersionAppeared to
                // false.
                string str_hint = "";
                try
                {
                    // A non-null value is consumed once: after it is read it is reset to null
                    // under syncLockObj, so the Str_Updating hint appears for only one scan. A
                    // true value is reset as well but gives no hint.
                    if (isNewVersionAppeared is not null)
                    {
                        if (isNewVersionAppeared == false)
                        {
                            // If the resource is missing, TryFindResource returns null and the
                            // cast leaves str_hint null.
                            str_hint = (string)TryFindResource("Str_Updating");
                            Helpers.Log($"Scanning after installation but not found new version number");
                        }

                        lock (syncLockObj)
                        {
                            isNewVersionAppeared = null;
                        }
                    }
                }
                catch (Exception)
                {
                }
                // Called only when a scan thread was just started; IsScaning is true at this
                // point.
                AnimationControl(IsScaning, false, str_hint);
            }
            else
            {
                // A second click while a scan is alive only logs; no thread is started and the
                // file is not touched.
                Helpers.Log("Scan is already running.");
            }
        }

    }
}
