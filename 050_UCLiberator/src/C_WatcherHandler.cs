/*
 * Watches two HKLM registry values through WMI. When either value changes, it moves the applied
 * profile: it updates the main window's list views and the DeviceApply flags in
 * Liberator_Folder_List_D1, stores the per-device folder and profile copy in DataCenter, saves
 * them with FolderFileData.SaveDevice, and then reports completion through C_Client. Each Start
 * method owns one static watcher and replaces any running one; StopREGWatcher disposes both. A
 * TargetProfileID change runs ProfileChange_EventWatcher for device 1, and a ProfileDateChange
 * change runs ProfileSync_EventWatcher for up to four devices. Events arrive off the UI thread, so
 * all list view edits go through the main window's Dispatcher.
 */
using CS_CommonAPI;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Management;
using System.Windows;
using static UC_Liberator.DataCenter;
using System.Windows.Interop;

//Json.NET
using Newtonsoft.Json.Bson;
using System.Runtime.Versioning;

namespace UC_Liberator
{
    internal static class C_WatcherHandler
    {
        /// <summary>
        /// Key path relative to HKEY_LOCAL_MACHINE, under the Wow6432Node branch where the 32-bit
        /// registry view keeps its keys; it ends in a backslash so subkey names such as Data and
        /// Data_Sync can be appended directly.
        /// </summary>
        private static readonly string PELRAVEL_Liberator_Reg_Root = "SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Liberator\\";
        /// <summary>
        /// Full path of the Data subkey that holds TargetProfileID; it is public so other code can
        /// address the same key, while the watchers below build the same string locally.
        /// </summary>
        public static readonly string Path_Reg_Data = PELRAVEL_Liberator_Reg_Root + "Data";

        /// <summary>
        /// Watcher for TargetProfileID; it is null when none has been created and again after
        /// StopREGWatcher.
        /// </summary>
        private static ManagementEventWatcher Reg_ChangeProfile_Watcher = null;
        /// <summary>
        /// Watcher for ProfileDateChange under Data_Sync, with the same lifecycle as
        /// Reg_ChangeProfile_Watcher, managed by StartProfileSyncREGWatcher and StopREGWatcher.
        /// </summary>
        private static ManagementEventWatcher Reg_ProfileSync_Watcher = null;

        /// <summary>
        /// Has the same parameter list as EventArrivedEventHandler; the watchers below subscribe
        /// through EventArrivedEventHandler itself.
        /// </summary>
        public delegate void Delegate_EventWatcher(object sender, EventArrivedEventArgs e);

        /// <summary>
        /// Starts a WMI watcher on the TargetProfileID value under the Data key only if that value
        /// already exists. A running watcher is stopped, disposed and rebuilt, so repeated calls
        /// keep exactly one subscription of ProfileChange_EventWatcher. Any exception, such as a
        /// rejected WMI query, is logged and leaves the watcher state wherever it had reached.
        /// </summary>
        public static void StartProfileChangeREGWatcher()
        {
            try
            {
                string regHive = "HKEY_LOCAL_MACHINE";
                string regKeyPath = PELRAVEL_Liberator_Reg_Root + "Data";
                string regValueName = "TargetProfileID";
                // C_Registry is given the shorter Component\Liberator\Data path with its
                // backslashes doubled, the same form the handlers pass to GetKeyValue.
                if (C_Registry.IsKeyNameExist(("Component\\Liberator\\Data").Replace("\\", "\\\\"), "TargetProfileID") == true)
                {
                    if (Reg_ChangeProfile_Watcher == null)
                    {
                        // WQL string literals treat a backslash as an escape, so the key path is
                        // doubled here. RegistryValueChangeEvent then fires whenever the named
                        // value under that HKLM key changes; Start comes after the handler is
                        // attached so the first change already has a receiver.
                        Reg_ChangeProfile_Watcher = new ManagementEventWatcher("SELECT * FROM RegistryValueChangeEvent WHERE Hive = '" + regHive + "' AND KeyPath = '" + regKeyPath.Replace("\\", "\\\\") + "' AND ValueName = '" + regValueName + "'");
                        Reg_ChangeProfile_Watcher.EventArrived += new EventArrivedEventHandler(ProfileChange_EventWatcher);
                        Reg_ChangeProfile_Watcher.Start();
                    }
                    else
                    {
                        // Stop and Dispose release the old WMI subscription before the replacement
                        // is created, so a single change does not call the handler twice.
                        Reg_ChangeProfile_Watcher.Stop();
                        Reg_ChangeProfile_Watcher.Dispose();
                        Reg_ChangeProfile_Watcher = null;
                        Reg_ChangeProfile_Watcher = new ManagementEventWatcher("SELECT * FROM RegistryValueChangeEvent WHERE Hive = '" + regHive + "' AND KeyPath = '" + regKeyPath.Replace("\\", "\\\\") + "' AND ValueName = '" + regValueName + "'");
                        Reg_ChangeProfile_Watcher.EventArrived += new EventArrivedEventHandler(ProfileChange_EventWatcher);
                        Reg_ChangeProfile_Watcher.Start();
                    }
                }
                else
                {
                    // Without the value no watcher is created, and an earlier watcher, if any,
                    // keeps running untouched.
                    Console.WriteLine("The specified registry key or value does not exist.");
                }
            }
            catch (Exception ex) { EX_Log.Print("StartProfileChangeREGWatcher" + ex); }
        }
        /// <summary>
        /// Follows the same pattern as StartProfileChangeREGWatcher for the ProfileDateChange value
        /// under Data_Sync, except that a missing value is skipped silently. Its catch logs with
        /// the StartProfileChangeREGWatcher prefix, so log lines from the two starters look alike.
        /// </summary>
        public static void StartProfileSyncREGWatcher()
        {
            try
            {
                string regHive = "HKEY_LOCAL_MACHINE";
                string regKeyPath = PELRAVEL_Liberator_Reg_Root+ "Data_Sync";
                string regValueName = "ProfileDateChange";
                // Only ProfileDateChange is checked here; ProfileGameBarChange and the Current*ID
                // values the handler reads later may still be absent.
                if (C_Registry.IsKeyNameExist(("Component\\Liberator\\Data_Sync").Replace("\\", "\\\\"), regValueName) == true)
                {
                    if (Reg_ProfileSync_Watcher == null)
                    {
                        Reg_ProfileSync_Watcher = new ManagementEventWatcher("SELECT * FROM RegistryValueChangeEvent WHERE Hive = '" + regHive + "' AND KeyPath = '" + regKeyPath.Replace("\\", "\\\\") + "' AND ValueName = '" + regValueName + "'");
                        Reg_ProfileSync_Watcher.EventArrived += new EventArrivedEventHandler(ProfileSync_EventWatcher);
                        Reg_ProfileSync_Watcher.Start();
                    }
                    else
                    {
                        Reg_ProfileSync_Watcher.Stop();
                        Reg_ProfileSync_Watcher.Dispose();
                        Reg_ProfileSync_Watcher = null;
                        Reg_ProfileSync_Watcher = new ManagementEventWatcher("SELECT * FROM RegistryValueChangeEvent WHERE Hive = '" + regHive + "' AND KeyPath = '" + regKeyPath.Replace("\\", "\\\\") + "' AND ValueName = '" + regValueName + "'");
                        Reg_ProfileSync_Watcher.EventArrived += new EventArrivedEventHandler(ProfileSync_EventWatcher);
                        Reg_ProfileSync_Watcher.Start();
                    }
                }
            }
            catch (Exception ex) { EX_Log.Print("StartProfileChangeREGWatcher" + ex); }
        }
        /// <summary>
        /// Can be called at any time: each watcher is stopped and disposed only if present, then
        /// nulled so a later Start call builds a fresh one.
        /// </summary>
        public static void StopREGWatcher()
        {
            if (Reg_ChangeProfile_Watcher != null)
            {
                Reg_ChangeProfile_Watcher.Stop();
                Reg_ChangeProfile_Watcher.Dispose();
                Reg_ChangeProfile_Watcher = null;
            }
            if (Reg_ProfileSync_Watcher != null)
            {
                Reg_ProfileSync_Watcher.Stop();
                Reg_ProfileSync_Watcher.Dispose();
                Reg_ProfileSync_Watcher = null;
            }
        }
        //=========================================================================================
        internal static void ProfileChange_EventWatcher(object sender, EventArrivedEventArgs e)
        {
            // Handles a TargetProfileID change for device 1 in three passes. First the visible
            // lists are updated on the UI thread, then DeviceApply is rewritten across
            // Liberator_Folder_List_D1, and finally the owning folder and a copy of the profile
            // are stored in Device_1 and saved. Any exception is logged under the
            // SetMacroBackground label, and no finish command is sent.
            try
            {
                Guid TargetProfileID = Guid.Empty;
                // The value is read through C_Registry rather than taken from the WMI event, so
                // the handler acts on whatever is stored when it runs.
                string strTargetProfileID = C_Registry.GetKeyValue(("Component\\Liberator\\Data").Replace("\\", "\\\\"), "TargetProfileID");

                // A null, empty or whitespace-only value leaves TargetProfileID at Guid.Empty. A
                // non-empty value that is not a valid GUID makes Guid.Parse throw, which skips the
                // whole update along with the finish command.
                if (!string.IsNullOrEmpty(strTargetProfileID) && !string.IsNullOrWhiteSpace(strTargetProfileID))
                {
                    TargetProfileID = Guid.Parse(strTargetProfileID);
                }
                // Guid.Empty means there is nothing to apply, so no list, flag or saved device
                // changes are made and CMD_Liberator_ProfileChange_Finish is not sent.
                if (TargetProfileID != Guid.Empty)
                {
                    //先取消原本的APPLY
                    Guid CancelID = Guid.Empty;
                    // CancelID must be found before the data pass below, which clears every
                    // DeviceApply. The break leaves only the inner loop, so when several folders
                    // hold an applied profile, CancelID ends as the first applied one in the last
                    // such folder; it stays Guid.Empty when none is applied.
                    foreach (var f in Liberator_Folder_List_D1)
                    {
                        foreach (var p in f.ProfileList)
                        {
                            if (p.DeviceApply == true)
                            {
                                CancelID = p.ProfileID;
                                break;
                            }
                        }
                    }

                    //把畫面的打勾統一清除再設定新的打勾項目
                    DataCenter._MainUI.Dispatcher.Invoke(new Action(() =>
                    {
                        // Dispatcher.Invoke runs this on the UI thread and blocks the watcher
                        // thread until it returns. Outer items are FolderListItem controls and
                        // each inner item is cast to Liberator_Profile, so any other item type
                        // throws InvalidCastException, which reaches the catch below.
                        foreach (FolderListItem Folderitem in DataCenter._MainUI.Profile_ListView.Items)
                        {
                            for (int i = 0; i < Folderitem.Profile_ListView.Items.Count; i++)
                            {
                                Liberator_Profile p = (Liberator_Profile)Folderitem.Profile_ListView.Items[i];
                                // The target check comes first, so when the target is already the
                                // applied profile (target equals CancelID), it stays marked and is
                                // not cleared.
                                if (p.ProfileID == TargetProfileID)
                                {
                                    p.DeviceApply = true;
                                    // Removing and re-inserting the same object at index i makes
                                    // the list rebuild that row, so the row shows the changed
                                    // DeviceApply; the loop index stays valid because the count
                                    // does not change.
                                    Folderitem.Profile_ListView.Items.RemoveAt(i);
                                    Folderitem.Profile_ListView.Items.Insert(i, p);
                                    DataCenter._MainUI.Profile_ListView.UpdateLayout();
                                }
                                else if (p.ProfileID == CancelID)
                                {
                                    p.DeviceApply = false;
                                    Folderitem.Profile_ListView.Items.RemoveAt(i);
                                    Folderitem.Profile_ListView.Items.Insert(i, p);
                                    // In this handler only the previously applied profile is
                                    // selected and has its folder expanded; the new target is
                                    // marked but not selected.
                                    Folderitem.Profile_ListView.SelectedIndex = i;
                                    if (Folderitem.Folder_OpenList_Button.IsChecked == false)
                                    {
                                        Folderitem.Folder_OpenList_Button.IsChecked = true;
                                    }
                                    DataCenter._MainUI.Profile_ListView.UpdateLayout();
                                }
                                // This runs after the branches, so within one folder's list,
                                // whichever of the cancelled profile and CurrentProfile comes
                                // later keeps the selection.
                                if (p.ProfileID == DataCenter.CurrentProfile.ProfileID)
                                {
                                    Folderitem.Profile_ListView.SelectedIndex = i;
                                }
                            }
                        }
                    }));


                    //設定資料面的打勾項目
                    foreach (var f in Liberator_Folder_List_D1)
                    {
                        foreach (var p in f.ProfileList)
                        {
                            // Walks every folder, leaving DeviceApply true only on profiles whose
                            // ID equals the target.
                            if (p.ProfileID != TargetProfileID)
                            {
                                p.DeviceApply = false;
                            }
                            else if (p.ProfileID == TargetProfileID)
                            {
                                EX_Log.Print("Profile Change to " + p.ProfileName + "by API");
                                p.DeviceApply = true;
                            }
                        }
                    }

                    //取得目前選取的狀態(FolderUsedID,profileData)，存到DataCenter變數 跟 登錄檔
                    foreach (var f in Liberator_Folder_List_D1)
                    {
                        foreach (var p in f.ProfileList)
                        {
                            // The inner break stops at the first match in a folder, but the outer
                            // loop continues. If the target ID occurs in several folders, each one
                            // is saved in turn and the last folder wins; FolderUsedID comes from
                            // the folder that contains the profile.
                            if (p.ProfileID == TargetProfileID)
                            {
                                DataCenter.Device_1.FolderUsedID = f.FolderID;
                                DataCenter.Device_1.profileData = FolderFileData.DeepCopy(p);
                                FolderFileData.SaveDevice(1);
                                break;
                            }
                        }
                    }

                    //完成中斷命令
                    C_Client.SendData(ComponentID, CMD_Liberator_ProfileChange_Finish);
                }
            }
            catch (Exception Ex) { EX_Log.Print("SetMacroBackground" , Ex); }
        }
        /// <summary>
        /// Handles a ProfileDateChange under Data_Sync, doing nothing unless ProfileGameBarChange
        /// reads exactly True. All device IDs are parsed first, so one malformed GUID aborts every
        /// device's update. Each device with both IDs set is then stored and saved, and only the
        /// device selected in the main window (CurrentLiberatorNumber) also gets its list views and
        /// DeviceApply flags updated. CMD_Liberator_ProfileSync_Finish is sent once after all four
        /// blocks, even when none of them matched.
        /// </summary>
        internal static void ProfileSync_EventWatcher(object sender, EventArrivedEventArgs e)
        {
            try
            {
                string strGameBarChange = C_Registry.GetKeyValue(("Component\\Liberator\\Data_Sync").Replace("\\", "\\\\"), "ProfileGameBarChange");

                // This is a plain string comparison: any other value, including true in another
                // casing, skips the handler and sends no finish command.
                if (strGameBarChange == "True") //由 GameBar 啟動
                {
                    // All IDs start as Guid.Empty, which later marks a device as having nothing to
                    // apply.
                    Guid TargetProfileID_D1 = Guid.Empty;
                    Guid TargetFolderID_D1 = Guid.Empty;
                    Guid TargetProfileID_D2 = Guid.Empty;
                    Guid TargetFolderID_D2 = Guid.Empty;
                    Guid TargetProfileID_D3 = Guid.Empty;
                    Guid TargetFolderID_D3 = Guid.Empty;
                    Guid TargetProfileID_D4 = Guid.Empty;
                    Guid TargetFolderID_D4 = Guid.Empty;
                    // Each strTargetProfileID_Dn holds a CurrentFolderID value and each
                    // strTargetFolderID_Dn a CurrentProfileID value. The assignments below cross
                    // them over, so TargetFolderID_Dn ends up with the folder ID and
                    // TargetProfileID_Dn with the profile ID. Device 1 uses unsuffixed value
                    // names, and devices 2 to 4 use _2, _3 and _4.
                    string strTargetProfileID_D1 = C_Registry.GetKeyValue(("Component\\Liberator\\Data_Sync").Replace("\\", "\\\\"), "CurrentFolderID");
                    string strTargetFolderID_D1 = C_Registry.GetKeyValue(("Component\\Liberator\\Data_Sync").Replace("\\", "\\\\"), "CurrentProfileID");
                    string strTargetProfileID_D2 = C_Registry.GetKeyValue(("Component\\Liberator\\Data_Sync").Replace("\\", "\\\\"), "CurrentFolderID_2");
                    string strTargetFolderID_D2 = C_Registry.GetKeyValue(("Component\\Liberator\\Data_Sync").Replace("\\", "\\\\"), "CurrentProfileID_2");
                    string strTargetProfileID_D3 = C_Registry.GetKeyValue(("Component\\Liberator\\Data_Sync").Replace("\\", "\\\\"), "CurrentFolderID_3");
                    string strTargetFolderID_D3 = C_Registry.GetKeyValue(("Component\\Liberator\\Data_Sync").Replace("\\", "\\\\"), "CurrentProfileID_3");
                    string strTargetProfileID_D4 = C_Registry.GetKeyValue(("Component\\Liberator\\Data_Sync").Replace("\\", "\\\\"), "CurrentFolderID_4");
                    string strTargetFolderID_D4 = C_Registry.GetKeyValue(("Component\\Liberator\\Data_Sync").Replace("\\", "\\\\"), "CurrentProfileID_4");

                    // Device 1 is parsed whenever both its strings are non-blank, regardless of
                    // DeviceConnectNumber.
                    if (!string.IsNullOrEmpty(strTargetProfileID_D1) && !string.IsNullOrWhiteSpace(strTargetProfileID_D1) && !string.IsNullOrEmpty(strTargetFolderID_D1) && !string.IsNullOrWhiteSpace(strTargetFolderID_D1))
                    {
                        TargetFolderID_D1 = Guid.Parse(strTargetProfileID_D1);
                        TargetProfileID_D1 = Guid.Parse(strTargetFolderID_D1);
                    }
                    // Devices 2 to 4 also need DeviceConnectNumber above n-1. For example, with
                    // DeviceConnectNumber 2, D1 and D2 are parsed while D3 and D4 stay Guid.Empty,
                    // so their blocks below are skipped.
                    if (DataCenter.DeviceConnectNumber > 1 && !string.IsNullOrEmpty(strTargetProfileID_D2) && !string.IsNullOrWhiteSpace(strTargetProfileID_D2) && !string.IsNullOrEmpty(strTargetFolderID_D2) && !string.IsNullOrWhiteSpace(strTargetFolderID_D2))
                    {
                        TargetFolderID_D2 = Guid.Parse(strTargetProfileID_D2);
                        TargetProfileID_D2 = Guid.Parse(strTargetFolderID_D2);
                    }
                    if (DataCenter.DeviceConnectNumber > 2 && !string.IsNullOrEmpty(strTargetProfileID_D3) && !string.IsNullOrWhiteSpace(strTargetProfileID_D3) && !string.IsNullOrEmpty(strTargetFolderID_D3) && !string.IsNullOrWhiteSpace(strTargetFolderID_D3))
                    {
                        TargetFolderID_D3 = Guid.Parse(strTargetProfileID_D3);
                        TargetProfileID_D3 = Guid.Parse(strTargetFolderID_D3);
                    }
                    if (DataCenter.DeviceConnectNumber > 3 && !string.IsNullOrEmpty(strTargetProfileID_D4) && !string.IsNullOrWhiteSpace(strTargetProfileID_D4) && !string.IsNullOrEmpty(strTargetFolderID_D4) && !string.IsNullOrWhiteSpace(strTargetFolderID_D4))
                    {
                        TargetFolderID_D4 = Guid.Parse(strTargetProfileID_D4);
                        TargetProfileID_D4 = Guid.Parse(strTargetFolderID_D4);
                    }

                    // A device is processed only when both its folder and profile IDs are
                    // non-empty.
                    if (TargetProfileID_D1 != Guid.Empty && TargetFolderID_D1 != Guid.Empty)
                    {
                        //先取消原本的APPLY
                        Guid CancelID = Guid.Empty;
                        // The list views and DeviceApply flags show one device at a time, so they
                        // are touched only when device 1 is the one selected in the main window;
                        // otherwise only its saved state is updated below.
                        if (DataCenter.CurrentLiberatorNumber == MainUI.EnumLiberatorNumber.D1)
                        {
                            // This is the same CancelID search as in ProfileChange_EventWatcher:
                            // the inner break only ends the current folder, and the search must
                            // run before the flags are cleared below.
                            foreach (var f in Liberator_Folder_List_D1)
                            {
                                foreach (var p in f.ProfileList)
                                {
                                    if (p.DeviceApply == true)
                                    {
                                        CancelID = p.ProfileID;
                                        break;
                                    }
                                }
                            }

                            //把畫面的打勾統一清除再設定新的打勾項目
                            DataCenter._MainUI.Dispatcher.Invoke(new Action(() =>
                            {
                                foreach (FolderListItem Folderitem in DataCenter._MainUI.Profile_ListView.Items)
                                {
                                    for (int i = 0; i < Folderitem.Profile_ListView.Items.Count; i++)
                                    {
                                        Liberator_Profile p = (Liberator_Profile)Folderitem.Profile_ListView.Items[i];
                                        if (p.ProfileID == TargetProfileID_D1)
                                        {
                                            p.DeviceApply = true;
                                            Folderitem.Profile_ListView.Items.RemoveAt(i);
                                            Folderitem.Profile_ListView.Items.Insert(i, p);
                                            // Unlike ProfileChange_EventWatcher, here the new
                                            // target is selected and its folder expanded, while
                                            // the previously applied profile is only unmarked and
                                            // its row rebuilt; CurrentProfile is not consulted.
                                            Folderitem.Profile_ListView.SelectedIndex = i;
                                            if (Folderitem.Folder_OpenList_Button.IsChecked == false)
                                            {
                                                Folderitem.Folder_OpenList_Button.IsChecked = true;
                                            }
                                            DataCenter._MainUI.Profile_ListView.UpdateLayout();
                                        }
                                        else if (p.ProfileID == CancelID)
                                        {
                                            p.DeviceApply = false;
                                            Folderitem.Profile_ListView.Items.RemoveAt(i);
                                            Folderitem.Profile_ListView.Items.Insert(i, p);
                                            DataCenter._MainUI.Profile_ListView.UpdateLayout();
                                        }
                                    }
                                }
                            }));

                            //設定資料面的打勾項目
                            foreach (var f in Liberator_Folder_List_D1)
                            {
                                // Leaves DeviceApply true only on profiles whose ID equals
                                // TargetProfileID_D1, in every folder.
                                foreach (var p in f.ProfileList)
                                {
                                    if (p.ProfileID != TargetProfileID_D1)
                                    {
                                        p.DeviceApply = false;
                                    }
                                    else if (p.ProfileID == TargetProfileID_D1)
                                    {
                                        EX_Log.Print("D1 Profile Change to " + p.ProfileName + "by API");
                                        p.DeviceApply = true;
                                    }
                                }
                            }
                        }


                        //取得目前選取的狀態(FolderUsedID,profileData)，存到DataCenter變數 跟 登錄檔
                        foreach (var f in Liberator_Folder_List_D1)
                        {
                            // The device state is stored only when the profile sits in the folder
                            // named by TargetFolderID_D1; a profile with that ID in another folder
                            // is ignored.
                            if (f.FolderID == TargetFolderID_D1)
                            {
                                foreach (var p in f.ProfileList)
                                {
                                    if (p.ProfileID == TargetProfileID_D1)
                                    {
                                        // TargetFolderID_D1 equals f.FolderID here, so the stored
                                        // folder is the one the profile was found in.
                                        DataCenter.Device_1.FolderUsedID = TargetFolderID_D1;
                                        DataCenter.Device_1.profileData = FolderFileData.DeepCopy(p);
                                        FolderFileData.SaveDevice(1);
                                        break;
                                    }
                                }
                                // Leaves the folder loop after the first folder with a matching
                                // ID, whether or not the profile was found; if the profile is
                                // missing, Device_1 is neither changed nor saved.
                                break;
                            }
                        }
                    }
                    // Device 2 follows the same steps as device 1, writing Device_2 and calling
                    // SaveDevice(2); the DeviceConnectNumber check is repeated here alongside the
                    // ID checks.
                    if (DataCenter.DeviceConnectNumber > 1 && TargetProfileID_D2 != Guid.Empty && TargetFolderID_D2 != Guid.Empty)
                    {
                        //先取消原本的APPLY
                        Guid CancelID = Guid.Empty;
                        if (DataCenter.CurrentLiberatorNumber == MainUI.EnumLiberatorNumber.D2)
                        {
                            // As in the device 1 block, the applied-profile search runs over
                            // Liberator_Folder_List_D1.
                            foreach (var f in Liberator_Folder_List_D1)
                            {
                                foreach (var p in f.ProfileList)
                                {
                                    if (p.DeviceApply == true)
                                    {
                                        CancelID = p.ProfileID;
                                        break;
                                    }
                                }
                            }

                            //把畫面的打勾統一清除再設定新的打勾項目
                            DataCenter._MainUI.Dispatcher.Invoke(new Action(() =>
                            {
                                foreach (FolderListItem Folderitem in DataCenter._MainUI.Profile_ListView.Items)
                                {
                                    for (int i = 0; i < Folderitem.Profile_ListView.Items.Count; i++)
                                    {
                                        Liberator_Profile p = (Liberator_Profile)Folderitem.Profile_ListView.Items[i];
                                        if (p.ProfileID == TargetProfileID_D2)
                                        {
                                            p.DeviceApply = true;
                                            Folderitem.Profile_ListView.Items.RemoveAt(i);
                                            Folderitem.Profile_ListView.Items.Insert(i, p);
                                            Folderitem.Profile_ListView.SelectedIndex = i;
                                            if (Folderitem.Folder_OpenList_Button.IsChecked == false)
                                            {
                                                Folderitem.Folder_OpenList_Button.IsChecked = true;
                                            }
                                            DataCenter._MainUI.Profile_ListView.UpdateLayout();
                                        }
                                        else if (p.ProfileID == CancelID)
                                        {
                                            p.DeviceApply = false;
                                            Folderitem.Profile_ListView.Items.RemoveAt(i);
                                            Folderitem.Profile_ListView.Items.Insert(i, p);
                                            DataCenter._MainUI.Profile_ListView.UpdateLayout();
                                        }
                                    }
                                }
                            }));

                            //設定資料面的打勾項目
                            foreach (var f in Liberator_Folder_List_D1)
                            {
                                foreach (var p in f.ProfileList)
                                {
                                    if (p.ProfileID != TargetProfileID_D2)
                                    {
                                        p.DeviceApply = false;
                                    }
                                    else if (p.ProfileID == TargetProfileID_D2)
                                    {
                                        EX_Log.Print("D2 Profile Change to " + p.ProfileName + "by API");
                                        p.DeviceApply = true;
                                    }
                                }
                            }
                        }

                        //取得目前選取的狀態(FolderUsedID,profileData)，存到DataCenter變數 跟 登錄檔
                        foreach (var f in Liberator_Folder_List_D1)
                        {
                            // The folder lookup for device 2 also runs over
                            // Liberator_Folder_List_D1, matched by TargetFolderID_D2.
                            if (f.FolderID == TargetFolderID_D2)
                            {
                                foreach (var p in f.ProfileList)
                                {
                                    if (p.ProfileID == TargetProfileID_D2)
                                    {
                                        DataCenter.Device_2.FolderUsedID = TargetFolderID_D2;
                                        DataCenter.Device_2.profileData = FolderFileData.DeepCopy(p);
                                        FolderFileData.SaveDevice(2);
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    }
                    // Device 3 repeats the device 1 steps when DeviceConnectNumber is above 2,
                    // writing Device_3 and calling SaveDevice(3).
                    if (DataCenter.DeviceConnectNumber > 2 && TargetProfileID_D3 != Guid.Empty && TargetFolderID_D3 != Guid.Empty)
                    {
                        //先取消原本的APPLY
                        Guid CancelID = Guid.Empty;
                        if (DataCenter.CurrentLiberatorNumber == MainUI.EnumLiberatorNumber.D3)
                        {
                            foreach (var f in Liberator_Folder_List_D1)
                            {
                                foreach (var p in f.ProfileList)
                                {
                                    if (p.DeviceApply == true)
                                    {
                                        CancelID = p.ProfileID;
                                        break;
                                    }
                                }
                            }

                            //把畫面的打勾統一清除再設定新的打勾項目
                            DataCenter._MainUI.Dispatcher.Invoke(new Action(() =>
                            {
                                foreach (FolderListItem Folderitem in DataCenter._MainUI.Profile_ListView.Items)
                                {
                                    for (int i = 0; i < Folderitem.Profile_ListView.Items.Count; i++)
                                    {
                                        Liberator_Profile p = (Liberator_Profile)Folderitem.Profile_ListView.Items[i];
                                        if (p.ProfileID == TargetProfileID_D3)
                                        {
                                            p.DeviceApply = true;
                                            Folderitem.Profile_ListView.Items.RemoveAt(i);
                                            Folderitem.Profile_ListView.Items.Insert(i, p);
                                            Folderitem.Profile_ListView.SelectedIndex = i;
                                            if (Folderitem.Folder_OpenList_Button.IsChecked == false)
                                            {
                                                Folderitem.Folder_OpenList_Button.IsChecked = true;
                                            }
                                            DataCenter._MainUI.Profile_ListView.UpdateLayout();
                                        }
                                        else if (p.ProfileID == CancelID)
                                        {
                                            p.DeviceApply = false;
                                            Folderitem.Profile_ListView.Items.RemoveAt(i);
                                            Folderitem.Profile_ListView.Items.Insert(i, p);
                                            DataCenter._MainUI.Profile_ListView.UpdateLayout();
                                        }
                                    }
                                }
                            }));

                            //設定資料面的打勾項目
                            foreach (var f in Liberator_Folder_List_D1)
                            {
                                foreach (var p in f.ProfileList)
                                {
                                    if (p.ProfileID != TargetProfileID_D3)
                                    {
                                        p.DeviceApply = false;
                                    }
                                    else if (p.ProfileID == TargetProfileID_D3)
                                    {
                                        EX_Log.Print("D3 Profile Change to " + p.ProfileName + "by API");
                                        p.DeviceApply = true;
                                    }
                                }
                            }
                        }

                        //取得目前選取的狀態(FolderUsedID,profileData)，存到DataCenter變數 跟 登錄檔
                        foreach (var f in Liberator_Folder_List_D1)
                        {
                            if (f.FolderID == TargetFolderID_D3)
                            {
                                foreach (var p in f.ProfileList)
                                {
                                    if (p.ProfileID == TargetProfileID_D3)
                                    {
                                        DataCenter.Device_3.FolderUsedID = TargetFolderID_D3;
                                        DataCenter.Device_3.profileData = FolderFileData.DeepCopy(p);
                                        FolderFileData.SaveDevice(3);
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    }
                    // Device 4 repeats them when DeviceConnectNumber is above 3, writing Device_4
                    // and calling SaveDevice(4); after this block the finish command is sent once
                    // for the whole sync.
                    if (DataCenter.DeviceConnectNumber > 3 && TargetProfileID_D4 != Guid.Empty && TargetFolderID_D4 != Guid.Empty)
                    {
                        //先取消原本的APPLY
                        Guid CancelID = Guid.Empty;
                        if (DataCenter.CurrentLiberatorNumber == MainUI.EnumLiberatorNumber.D4)
                        {
                            foreach (var f in Liberator_Folder_List_D1)
                            {
                                foreach (var p in f.ProfileList)
                                {
                                    if (p.DeviceApply == true)
                                    {
                                        CancelID = p.ProfileID;
                                        break;
                                    }
                                }
                            }

                            //把畫面的打勾統一清除再設定新的打勾項目
                            DataCenter._MainUI.Dispatcher.Invoke(new Action(() =>
                            {
                                foreach (FolderListItem Folderitem in DataCenter._MainUI.Profile_ListView.Items)
                                {
                                    for (int i = 0; i < Folderitem.Profile_ListView.Items.Count; i++)
                                    {
                                        Liberator_Profile p = (Liberator_Profile)Folderitem.Profile_ListView.Items[i];
                                        if (p.ProfileID == TargetProfileID_D4)
                                        {
                                            p.DeviceApply = true;
                                            Folderitem.Profile_ListView.Items.RemoveAt(i);
                                            Folderitem.Profile_ListView.Items.Insert(i, p);
                                            Folderitem.Profile_ListView.SelectedIndex = i;
                                            if (Folderitem.Folder_OpenList_Button.IsChecked == false)
                                            {
                                                Folderitem.Folder_OpenList_Button.IsChecked = true;
                                            }
                                            DataCenter._MainUI.Profile_ListView.UpdateLayout();
                                        }
                                        else if (p.ProfileID == CancelID)
                                        {
                                            p.DeviceApply = false;
                                            Folderitem.Profile_ListView.Items.RemoveAt(i);
                                            Folderitem.Profile_ListView.Items.Insert(i, p);
                                            DataCenter._MainUI.Profile_ListView.UpdateLayout();
                                        }
                                    }
                                }
                            }));

                            //設定資料面的打勾項目
                            foreach (var f in Liberator_Folder_List_D1)
                            {
                                foreach (var p in f.ProfileList)
                                {
                                    if (p.ProfileID != TargetProfileID_D4)
                                    {
                                        p.DeviceApply = false;
                                    }
                                    else if (p.ProfileID == TargetProfileID_D4)
                                    {
                                        EX_Log.Print("D4 Profile Change to " + p.ProfileName + "by API");
                                        p.DeviceApply = true;
                                    }
                                }
                            }
                        }

                        //取得目前選取的狀態(FolderUsedID,profileData)，存到DataCenter變數 跟 登錄檔
                        foreach (var f in Liberator_Folder_List_D1)
                        {
                            if (f.FolderID == TargetFolderID_D4)
                            {
                                foreach (var p in f.ProfileList)
                                {
                                    if (p.ProfileID == TargetProfileID_D4)
                                    {
                                        DataCenter.Device_4.FolderUsedID = TargetFolderID_D4;
                                        DataCenter.Device_4.profileData = FolderFileData.DeepCopy(p);
                                        FolderFileData.SaveDevice(4);
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    }
                    //完成中斷命令
                    C_Client.SendData(ComponentID, CMD_Liberator_ProfileSync_Finish);
                }
            }
            catch (Exception Ex) { EX_Log.Print("SetMacroBackground", Ex); }
        }
    } //public static class C_WatcherHandler 
}
