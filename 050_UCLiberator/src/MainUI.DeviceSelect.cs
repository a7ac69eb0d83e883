/*
 * Handles a device radio button being checked in the main control. It makes the chosen device
 * current, copies that device's profile into DataCenter.CurrentProfile and brings the folder list
 * on screen in line with it. Each of the four device branches walks the folder rows of
 * Profile_ListView: it marks and selects the device's profile inside the device's folder, and
 * clears the applied flag and the selection in every other folder. If no row holds the device's
 * profile, a new uniquely numbered folder is created, given a copy of the profile with a fresh ID,
 * saved and added as a new row. On either path, empty left, middle and right button icon slots are
 * filled from the built-in General icon folder, and the shared state for all of this (current
 * device number, profile, folder, the folder and icon lists) lives in DataCenter.
 */
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System;
using System.Drawing.Imaging;
using System.Linq;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using Windows.Media.Protection.PlayReady;
using Windows.Security.Authentication.Web;
using Windows.System;

namespace UC_Liberator
{
    public partial class MainUI : UserControl
    {
        /// <summary>
        /// Runs when a device radio button becomes checked. The button's Tag is compared with the
        /// strings "1" to "4" to pick the device, and a branch runs only when the matching
        /// DataCenter.Device_n is not null. When no branch runs, the only effect is making sure
        /// CurrentProfile is not null. A sender that is not a RadioButton, or a button whose Tag is
        /// null, throws inside the outer try and is only logged.
        /// </summary>
        private void DeviceSelect_Device_Button_Checked(object sender, RoutedEventArgs e)
        {
            // The outer try catches failures from the Tag checks and anything else outside the
            // per-device try blocks, and logs them under the method name. Only the inner catch
            // blocks collapse UI_Popup_LoadImage, so a failure caught here leaves the popup in
            // whatever state it had.
            try
            {
                // A placeholder profile keeps CurrentProfile non-null when no device branch runs.
                // Each branch below overwrites it with a copy of its device's own profile.
                if (DataCenter.CurrentProfile == null)
                    DataCenter.CurrentProfile = new Liberator_Profile();

                // Tag is typed as object, so Equals("1") is true only when it holds the string
                // "1". An integer 1 in the Tag would not match, and the next branch would be tried
                // instead.
                if ((sender as RadioButton).Tag.Equals("1") && DataCenter.Device_1 != null)
                {
                    // Device 1's number and a copy of its profile become the current selection.
                    // The ProfileID carried by this copy is the value the data-side search further
                    // down compares against.
                    DataCenter.CurrentLiberatorNumber = EnumLiberatorNumber.D1;
                    DataCenter.CurrentProfile = FolderFileData.DeepCopy(DataCenter.Device_1.profileData);

                    // The inner try makes UI_Popup_LoadImage collapse whether the list update
                    // succeeds or throws. A failure is logged with the device number, and any row
                    // or data changes made before it stay in place, since nothing is rolled back.
                    try
                    {
                        // Becomes true only when a row for the device's profile is found inside
                        // the folder whose ID equals Device_1.FolderUsedID. If it stays false
                        // after the scan, the block further down creates a new folder for the
                        // profile.
                        bool b_DeviceProfileExist = false;

                        // Each row of Profile_ListView is a FolderListItem with its own inner
                        // Profile_ListView of Liberator_Profile entries. The row whose FolderID
                        // equals FolderUsedID is treated as the device's folder, and every other
                        // row is deselected and has its applied flag cleared.
                        foreach (FolderListItem item in Profile_ListView.Items)
                        {
                            if (item.FolderID == DataCenter.Device_1.FolderUsedID)
                            {
                                // The device's folder is searched by index, so the matching entry
                                // can be replaced at that position and then selected through the
                                // same index.
                                for (int i = 0; i < item.Profile_ListView.Items.Count; i++)
                                {
                                    Liberator_Profile profile = (Liberator_Profile)item.Profile_ListView.Items[i];

                                    // The match uses ProfileID alone. Example: the folder lists
                                    // three profiles and the device's ID equals that of the second
                                    // one, so i is 1. That entry is flagged, removed from index 1,
                                    // put back at index 1, and index 1 is selected.
                                    if (profile.ProfileID == DataCenter.Device_1.profileData.ProfileID)
                                    {
                                        profile.DeviceApply = true;
                                        // Removing the entry and inserting the same object at the
                                        // same index makes the ListView generate its row again, so
                                        // the display reflects the new DeviceApply value. The
                                        // order of the entries does not change.
                                        item.Profile_ListView.Items.RemoveAt(i);
                                        item.Profile_ListView.Items.Insert(i, profile);
                                        // The selection is set after the reinsert because removing
                                        // an item also takes it out of the list's selection.
                                        // Setting SelectedIndex before the remove would therefore
                                        // be lost.
                                        item.Profile_ListView.SelectedIndex = i;
                                        b_DeviceProfileExist = true;

                                        bool b_FolderFound = false;

                                        // Besides the on-screen row, the matching profile in the
                                        // folder data Liberator_Folder_List_D1 is updated.
                                        // CurrentProfile was copied from Device_1.profileData, so
                                        // its ProfileID equals the one just matched on screen.
                                        foreach (Liberator_Folder folder in DataCenter.Liberator_Folder_List_D1)
                                        {
                                            foreach (Liberator_Profile folder_profile in folder.ProfileList)
                                            {
                                                if (folder_profile.ProfileID == DataCenter.CurrentProfile.ProfileID)
                                                {
                                                    // This flag lives on the data-side entry. The path
                                                    // for an existing profile makes no call to
                                                    // SaveAllFolder; only the new-folder block below
                                                    // does.
                                                    folder_profile.DeviceApply = true;

                                                    // An empty left slot gets the General icon whose
                                                    // path equals the General built-in path joined with
                                                    // the mouse image name. String == is an exact
                                                    // ordinal comparison, so a difference in case or
                                                    // separator leaves the slot null.
                                                    if (folder_profile.LeftButtonIcon == null)
                                                    {
                                                        foreach (Liberator_IconFolder ifloder in DataCenter.Liberator_IconFolder_List)
                                                        {
                                                            // Only the first icon folder named exactly "General"
                                                            // is searched. The break after its inner loop ends
                                                            // the scan of icon folders even when the wanted icon
                                                            // was not among its icons.
                                                            if (ifloder.Name == "General")
                                                            {
                                                                foreach (Liberator_Icon item_icon in ifloder.Icons)
                                                                {
                                                                    if (item_icon.path == DataCenter.BuildinIconsListPath["General"] + "\\29_ic_general_mouse.png")
                                                                    {
                                                                        folder_profile.LeftButtonIcon = item_icon;
                                                                        break;
                                                                    }
                                                                }

                                                                break;
                                                            }
                                                        }
                                                    }

                                                    // An empty middle slot is filled the same way, using
                                                    // the General icon at the adjustment image path.
                                                    if (folder_profile.MiddleButtonIcon == null)
                                                    {
                                                        foreach (Liberator_IconFolder ifloder in DataCenter.Liberator_IconFolder_List)
                                                        {
                                                            if (ifloder.Name == "General")
                                                            {
                                                                foreach (Liberator_Icon item_icon in ifloder.Icons)
                                                                {
                                                                    if (item_icon.path == DataCenter.BuildinIconsListPath["General"] + "\\21_ic_general_adjustment.png")
                                                                    {
                                                                        folder_profile.MiddleButtonIcon = item_icon;
                                                                        break;
                                                                    }
                                                                }

                                                                break;
                                                            }
                                                        }
                                                    }

                                                    // An empty right slot gets the General icon at the
                                                    // menu image path. Slots that already hold an icon
                                                    // are never replaced by any of these three checks.
                                                    if (folder_profile.RightButtonIcon == null)
                                                    {
                                                        foreach (Liberator_IconFolder ifloder in DataCenter.Liberator_IconFolder_List)
                                                        {
                                                            if (ifloder.Name == "General")
                                                            {
                                                                foreach (Liberator_Icon item_icon in ifloder.Icons)
                                                                {
                                                                    if (item_icon.path == DataCenter.BuildinIconsListPath["General"] + "\\22_ic_general_menu.png")
                                                                    {
                                                                        folder_profile.RightButtonIcon = item_icon;
                                                                        break;
                                                                    }
                                                                }

                                                                break;
                                                            }
                                                        }
                                                    }

                                                    // CurrentFolder becomes the folder holding the
                                                    // matched profile. The check below ends the folder
                                                    // scan once the matching profile has been found.
                                                    DataCenter.CurrentFolder = FolderFileData.DeepCopy(folder);
                                                    b_FolderFound = true;
                                                    break;
                                                }
                                            }

                                            if (b_FolderFound)
                                                break;
                                        }
                                    }
                                }

                                // The device's folder is expanded so its selected row is visible.
                                // IsChecked is a nullable bool, so comparing it with false leaves
                                // a null (indeterminate) state unchanged.
                                if (item.Folder_OpenList_Button.IsChecked == false)
                                    item.Folder_OpenList_Button.IsChecked = true;
                            }
                            else
                            {
                                // Every other folder loses its selection, so after the scan a
                                // selected row can appear at most in the device's folder.
                                item.Profile_ListView.UnselectAll();

                                // Only the first flagged entry in each other folder is cleared,
                                // because of the break. It is reinserted at its own index so its
                                // row is regenerated, just as the device's entry was above.
                                for (int i = 0; i < item.Profile_ListView.Items.Count; i++)
                                {
                                    Liberator_Profile profile = (Liberator_Profile)item.Profile_ListView.Items[i];

                                    if (profile.DeviceApply == true)
                                    {
                                        profile.DeviceApply = false;
                                        item.Profile_ListView.Items.RemoveAt(i);
                                        item.Profile_ListView.Items.Insert(i, profile);
                                        break;
                                    }
                                }
                            }
                        }

                        // No row matched, for example because FolderUsedID names a folder that is
                        // not listed or that folder no longer holds the profile ID. The device's
                        // profile is then stored in a freshly created folder.
                        if (!b_DeviceProfileExist)
                        { // Create New Folder
                            // Finds the lowest free number for a name made of the
                            // T_Liberator_Folder resource text followed by "(n)". Example: with
                            // "X(1)" and "X(2)" present, where X is that text, count stops at 3
                            // and the folder is named "X(3)". If only "X(2)" exists, count stays
                            // 1.
                            int count = 1;

                            // Uniqueness is checked only against names in
                            // Liberator_Folder_List_D1. The resource lookup and the concatenation
                            // are repeated on every pass of the loop.
                            while (DataCenter.Liberator_Folder_List_D1.Where(w => w.FolderName == (string)DataCenter._MainUI.TryFindResource("T_Liberator_Folder") + "(" + count.ToString() + ")").Any()) 
                                count++;

                            // AddnewFolder is called with the new name and false. The new folder
                            // is then looked up in Liberator_Folder_List_D1 by FolderID, so the
                            // steps below run only if that list contains it; otherwise no row is
                            // added.
                            Liberator_Folder newfolder = FolderFileData.AddnewFolder((string)DataCenter._MainUI.TryFindResource("T_Liberator_Folder") + "(" + count.ToString() + ")", false);

                            foreach (Liberator_Folder folder in DataCenter.Liberator_Folder_List_D1)
                            {
                                if (folder.FolderID == newfolder.FolderID)
                                {
                                    // This order links the device to the new folder. The flag is
                                    // set before copying so the stored copy carries it, and
                                    // FolderUsedID points at the folder. After SetProfile_NewID,
                                    // the fresh ID is written back to Device_1.profileData. With
                                    // folder and ID now matching, the next check of this button
                                    // takes the row path above instead of creating yet another
                                    // folder.
                                    DataCenter.Device_1.profileData.DeviceApply = true;
                                    DataCenter.Device_1.FolderUsedID = folder.FolderID;
                                    // The new folder is expected to already hold an entry at index
                                    // 0, and that entry is replaced by the copy of the device
                                    // profile.
                                    folder.ProfileList[0] = FolderFileData.DeepCopy(DataCenter.Device_1.profileData);
                                    folder.ProfileList[0].SetProfile_NewID();
                                    // CurrentProfile was copied before this point, so it keeps the
                                    // device's previous ProfileID. Only Device_1.profileData and
                                    // the stored folder entry receive the new ID.
                                    DataCenter.Device_1.profileData.ProfileID = folder.ProfileList[0].ProfileID;

                                    // Default icons are filled on the stored entry using the same
                                    // General mouse, adjustment and menu images as on the row
                                    // path. This happens before the save, so the saved data
                                    // includes them.
                                    if (folder.ProfileList[0].LeftButtonIcon == null)
                                    {
                                        foreach (Liberator_IconFolder ifloder in DataCenter.Liberator_IconFolder_List)
                                        {
                                            if (ifloder.Name == "General")
                                            {
                                                foreach (Liberator_Icon item_icon in ifloder.Icons)
                                                {
                                                    if (item_icon.path == DataCenter.BuildinIconsListPath["General"] + "\\29_ic_general_mouse.png")
                                                    {
                                                        folder.ProfileList[0].LeftButtonIcon = item_icon;
                                                        break;
                                                    }
                                                }

                                                break;
                                            }
                                        }
                                    }

                                    if (folder.ProfileList[0].MiddleButtonIcon == null)
                                    {
                                        foreach (Liberator_IconFolder ifloder in DataCenter.Liberator_IconFolder_List)
                                        {
                                            if (ifloder.Name == "General")
                                            {
                                                foreach (Liberator_Icon item_icon in ifloder.Icons)
                                                {
                                                    if (item_icon.path == DataCenter.BuildinIconsListPath["General"] + "\\21_ic_general_adjustment.png")
                                                    {
                                                        folder.ProfileList[0].MiddleButtonIcon = item_icon;
                                                        break;
                                                    }
                                                }

                                                break;
                                            }
                                        }
                                    }

                                    if (folder.ProfileList[0].RightButtonIcon == null)
                                    {
                                        foreach (Liberator_IconFolder ifloder in DataCenter.Liberator_IconFolder_List)
                                        {
                                            if (ifloder.Name == "General")
                                            {
                                                foreach (Liberator_Icon item_icon in ifloder.Icons)
                                                {
                                                    if (item_icon.path == DataCenter.BuildinIconsListPath["General"] + "\\22_ic_general_menu.png")
                                                    {
                                                        folder.ProfileList[0].RightButtonIcon = item_icon;
                                                        break;
                                                    }
                                                }

                                                break;
                                            }
                                        }
                                    }

                                    // SaveAllFolder runs after the icon defaults and before the
                                    // row is built, so an exception in the UI steps below comes
                                    // after the folder data has already been handed to it.
                                    FolderFileData.SaveAllFolder();

                                    // The new row is built from the data-side folder and appended
                                    // at the end of Profile_ListView, after all existing folder
                                    // rows.
                                    FolderListItem item = CreateNewFolderListViewItem(folder);
                                    Profile_ListView.Items.Add(item);

                                    for (int i = 0; i < Profile_ListView.Items.Count; i++)
                                    {
                                        // Selects the flagged entry in the new row and opens its
                                        // list. If more than one entry carries the flag, the last
                                        // flagged index is the one left selected.
                                        for (int j = 0; j < item.Profile_ListView.Items.Count; j++)
                                        {
                                            if (((Liberator_Profile)item.Profile_ListView.Items[j]).DeviceApply)
                                            {
                                                item.Profile_ListView.SelectedIndex = j;
                                                item.Folder_OpenList_Button.IsChecked = true;
                                            }
                                        }
                                    }
                                    // Ends the scan of the data list once the new folder has been
                                    // handled, since only one folder carries the new FolderID.
                                    break;
                                }
                            }
                        }

                        // Hides the loading popup once the list update finishes. The catch below
                        // does the same on failure, so the popup is not left showing after either
                        // outcome.
                        UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                    }
                    catch (Exception ex)
                    {
                        UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                        // The log label names the device, so failures in the four branches can be
                        // told apart in the log.
                        EX_Log.Print("Change Select profile to Device 1", ex);
                    }

                }
                else if ((sender as RadioButton).Tag.Equals("2") && DataCenter.Device_2 != null)
                {
                    // Device 2 takes the same steps as device 1, keyed by Device_2 and
                    // EnumLiberatorNumber.D2. The data-side search and the new folder both use
                    // Liberator_Folder_List_D1 here as well.
                    DataCenter.CurrentLiberatorNumber = EnumLiberatorNumber.D2;
                    DataCenter.CurrentProfile = FolderFileData.DeepCopy(DataCenter.Device_2.profileData);

                    try
                    {
                        bool b_DeviceProfileExist = false;

                        // Rows are matched against Device_2.FolderUsedID. Every folder except that
                        // one loses its selection and its first flagged entry, so any mark left on
                        // a previous device's folder is cleared as well.
                        foreach (FolderListItem item in Profile_ListView.Items)
                        {
                            if (item.FolderID == DataCenter.Device_2.FolderUsedID)
                            {
                                for (int i = 0; i < item.Profile_ListView.Items.Count; i++)
                                {
                                    Liberator_Profile profile = (Liberator_Profile)item.Profile_ListView.Items[i];

                                    // A match means Device_2's stored folder and profile ID still
                                    // agree with what is on screen. Example: the device's folder
                                    // has two entries and the second matches, so index 1 is
                                    // flagged, reinserted and selected.
                                    if (profile.ProfileID == DataCenter.Device_2.profileData.ProfileID)
                                    {
                                        profile.DeviceApply = true;
                                        item.Profile_ListView.Items.RemoveAt(i);
                                        item.Profile_ListView.Items.Insert(i, profile);
                                        item.Profile_ListView.SelectedIndex = i;
                                        b_DeviceProfileExist = true;

                                        bool b_FolderFound = false;

                                        // Finds the data-side entry whose ProfileID equals
                                        // CurrentProfile's, which is a copy of
                                        // Device_2.profileData. The flag and any default icons are
                                        // set on that entry, and CurrentFolder becomes a copy of
                                        // its folder.
                                        foreach (Liberator_Folder folder in DataCenter.Liberator_Folder_List_D1)
                                        {
                                            foreach (Liberator_Profile folder_profile in folder.ProfileList)
                                            {
                                                if (folder_profile.ProfileID == DataCenter.CurrentProfile.ProfileID)
                                                {
                                                    folder_profile.DeviceApply = true;

                                                    if (folder_profile.LeftButtonIcon == null)
                                                    {
                                                        foreach (Liberator_IconFolder ifloder in DataCenter.Liberator_IconFolder_List)
                                                        {
                                                            if (ifloder.Name == "General")
                                                            {
                                                                foreach (Liberator_Icon item_icon in ifloder.Icons)
                                                                {
                                                                    if (item_icon.path == DataCenter.BuildinIconsListPath["General"] + "\\29_ic_general_mouse.png")
                                                                    {
                                                                        folder_profile.LeftButtonIcon = item_icon;
                                                                        break;
                                                                    }
                                                                }

                                                                break;
                                                            }
                                                        }
                                                    }

                                                    if (folder_profile.MiddleButtonIcon == null)
                                                    {
                                                        foreach (Liberator_IconFolder ifloder in DataCenter.Liberator_IconFolder_List)
                                                        {
                                                            if (ifloder.Name == "General")
                                                            {
                                                                foreach (Liberator_Icon item_icon in ifloder.Icons)
                                                                {
                                                                    if (item_icon.path == DataCenter.BuildinIconsListPath["General"] + "\\21_ic_general_adjustment.png")
                                                                    {
                                                                        folder_profile.MiddleButtonIcon = item_icon;
                                                                        break;
                                                                    }
                                                                }

                                                                break;
                                                            }
                                                        }
                                                    }

                                                    if (folder_profile.RightButtonIcon == null)
                                                    {
                                                        foreach (Liberator_IconFolder ifloder in DataCenter.Liberator_IconFolder_List)
                                                        {
                                                            if (ifloder.Name == "General")
                                                            {
                                                                foreach (Liberator_Icon item_icon in ifloder.Icons)
                                                                {
                                                                    if (item_icon.path == DataCenter.BuildinIconsListPath["General"] + "\\22_ic_general_menu.png")
                                                                    {
                                                                        folder_profile.RightButtonIcon = item_icon;
                                                                        break;
                                                                    }
                                                                }

                                                                break;
                                                            }
                                                        }
                                                    }


                                                    DataCenter.CurrentFolder = FolderFileData.DeepCopy(folder);
                                                    b_FolderFound = true;
                                                    break;
                                                }
                                            }

                                            if (b_FolderFound)
                                                break;
                                        }
                                    }
                                }

                                // Expands the device 2 folder when its open button is unchecked. A
                                // null IsChecked is left as it is.
                                if (item.Folder_OpenList_Button.IsChecked == false)
                                    item.Folder_OpenList_Button.IsChecked = true;
                            }
                            else
                            {
                                item.Profile_ListView.UnselectAll();

                                for (int i = 0; i < item.Profile_ListView.Items.Count; i++)
                                {
                                    Liberator_Profile profile = (Liberator_Profile)item.Profile_ListView.Items[i];

                                    if (profile.DeviceApply == true)
                                    {
                                        profile.DeviceApply = false;
                                        item.Profile_ListView.Items.RemoveAt(i);
                                        item.Profile_ListView.Items.Insert(i, profile);
                                        break;
                                    }
                                }
                            }
                        }

                        // Reached when no listed folder row held Device_2's profile. A new folder
                        // with the next free number is created to hold it.
                        if (!b_DeviceProfileExist)
                        { // Create New Folder
                            int count = 1;

                            // Same numbering as for device 1. Example: names up to "X(4)" exist
                            // with no gaps, so count ends at 5 and the new folder is "X(5)".
                            while (DataCenter.Liberator_Folder_List_D1.Where(w => w.FolderName == (string)DataCenter._MainUI.TryFindResource("T_Liberator_Folder") + "(" + count.ToString() + ")").Any()) 
                                count++;

                            Liberator_Folder newfolder = FolderFileData.AddnewFolder((string)DataCenter._MainUI.TryFindResource("T_Liberator_Folder") + "(" + count.ToString() + ")", false);

                            foreach (Liberator_Folder folder in DataCenter.Liberator_Folder_List_D1)
                            {
                                if (folder.FolderID == newfolder.FolderID)
                                {
                                    // Marks Device_2's profile as applied and records the new
                                    // folder before copying it into slot 0. After
                                    // SetProfile_NewID, the new ID is written back so that the
                                    // next selection of device 2 finds this row.
                                    DataCenter.Device_2.profileData.DeviceApply = true;
                                    DataCenter.Device_2.FolderUsedID = folder.FolderID;
                                    folder.ProfileList[0] = FolderFileData.DeepCopy(DataCenter.Device_2.profileData);
                                    folder.ProfileList[0].SetProfile_NewID();
                                    DataCenter.Device_2.profileData.ProfileID = folder.ProfileList[0].ProfileID;

                                    if (folder.ProfileList[0].LeftButtonIcon == null)
                                    {
                                        foreach (Liberator_IconFolder ifloder in DataCenter.Liberator_IconFolder_List)
                                        {
                                            if (ifloder.Name == "General")
                                            {
                                                foreach (Liberator_Icon item_icon in ifloder.Icons)
                                                {
                                                    if (item_icon.path == DataCenter.BuildinIconsListPath["General"] + "\\29_ic_general_mouse.png")
                                                    {
                                                        folder.ProfileList[0].LeftButtonIcon = item_icon;
                                                        break;
                                                    }
                                                }

                                                break;
                                            }
                                        }
                                    }

                                    if (folder.ProfileList[0].MiddleButtonIcon == null)
                                    {
                                        foreach (Liberator_IconFolder ifloder in DataCenter.Liberator_IconFolder_List)
                                        {
                                            if (ifloder.Name == "General")
                                            {
                                                foreach (Liberator_Icon item_icon in ifloder.Icons)
                                                {
                                                    if (item_icon.path == DataCenter.BuildinIconsListPath["General"] + "\\21_ic_general_adjustment.png")
                                                    {
                                                        folder.ProfileList[0].MiddleButtonIcon = item_icon;
                                                        break;
                                                    }
                                                }

                                                break;
                                            }
                                        }
                                    }

                                    if (folder.ProfileList[0].RightButtonIcon == null)
                                    {
                                        foreach (Liberator_IconFolder ifloder in DataCenter.Liberator_IconFolder_List)
                                        {
                                            if (ifloder.Name == "General")
                                            {
                                                foreach (Liberator_Icon item_icon in ifloder.Icons)
                                                {
                                                    if (item_icon.path == DataCenter.BuildinIconsListPath["General"] + "\\22_ic_general_menu.png")
                                                    {
                                                        folder.ProfileList[0].RightButtonIcon = item_icon;
                                                        break;
                                                    }
                                                }

                                                break;
                                            }
                                        }
                                    }

                                    // The save follows the icon defaults, so the stored copy of
                                    // slot 0 includes them.
                                    FolderFileData.SaveAllFolder();

                                    FolderListItem item = CreateNewFolderListViewItem(folder);
                                    Profile_ListView.Items.Add(item);

                                    // The new row is scanned for flagged entries, and each one
                                    // found is selected in turn while the folder's list is opened.
                                    for (int i = 0; i < Profile_ListView.Items.Count; i++)
                                    {
                                        for (int j = 0; j < item.Profile_ListView.Items.Count; j++)
                                        {
                                            if (((Liberator_Profile)item.Profile_ListView.Items[j]).DeviceApply)
                                            {
                                                item.Profile_ListView.SelectedIndex = j;
                                                item.Folder_OpenList_Button.IsChecked = true;
                                            }
                                        }
                                    }
                                    break;
                                }
                            }
                        }

                        // Collapses the loading popup after the device 2 update. The catch below
                        // also collapses it when the update throws.
                        UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                    }
                    catch (Exception ex)
                    {
                        UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                        // Logs the exception under a device 2 label. The method then returns
                        // normally, so the radio button stays checked.
                        EX_Log.Print("Change Select profile to Device 2", ex);
                    }
                }
                else if ((sender as RadioButton).Tag.Equals("3") && DataCenter.Device_3 != null)
                {
                    // Device 3 follows the same steps with Device_3 and EnumLiberatorNumber.D3.
                    // CurrentProfile receives a copy of Device_3.profileData, and that copy's
                    // ProfileID is used for the data-side lookup.
                    DataCenter.CurrentLiberatorNumber = EnumLiberatorNumber.D3;
                    DataCenter.CurrentProfile = FolderFileData.DeepCopy(DataCenter.Device_3.profileData);

                    try
                    {
                        bool b_DeviceProfileExist = false;

                        // Rows are matched against Device_3.FolderUsedID. Non-matching rows are
                        // deselected and have only their first flagged entry cleared.
                        foreach (FolderListItem item in Profile_ListView.Items)
                        {
                            if (item.FolderID == DataCenter.Device_3.FolderUsedID)
                            {
                                for (int i = 0; i < item.Profile_ListView.Items.Count; i++)
                                {
                                    Liberator_Profile profile = (Liberator_Profile)item.Profile_ListView.Items[i];

                                    if (profile.ProfileID == DataCenter.Device_3.profileData.ProfileID)
                                    {
                                        profile.DeviceApply = true;
                                        item.Profile_ListView.Items.RemoveAt(i);
                                        item.Profile_ListView.Items.Insert(i, profile);
                                        item.Profile_ListView.SelectedIndex = i;
                                        b_DeviceProfileExist = true;

                                        bool b_FolderFound = false;

                                        // The data-side lookup for device 3 runs over
                                        // Liberator_Folder_List_D1, and the scan stops at the
                                        // first folder holding a matching profile ID.
                                        foreach (Liberator_Folder folder in DataCenter.Liberator_Folder_List_D1)
                                        {
                                            foreach (Liberator_Profile folder_profile in folder.ProfileList)
                                            {
                                                if (folder_profile.ProfileID == DataCenter.CurrentProfile.ProfileID)
                                                {
                                                    folder_profile.DeviceApply = true;

                                                    if (folder_profile.LeftButtonIcon == null)
                                                    {
                                                        foreach (Liberator_IconFolder ifloder in DataCenter.Liberator_IconFolder_List)
                                                        {
                                                            if (ifloder.Name == "General")
                                                            {
                                                                foreach (Liberator_Icon item_icon in ifloder.Icons)
                                                                {
                                                                    if (item_icon.path == DataCenter.BuildinIconsListPath["General"] + "\\29_ic_general_mouse.png")
                                                                    {
                                                                        folder_profile.LeftButtonIcon = item_icon;
                                                                        break;
                                                                    }
                                                                }

                                                                break;
                                                            }
                                                        }
                                                    }

                                                    if (folder_profile.MiddleButtonIcon == null)
                                                    {
                                                        foreach (Liberator_IconFolder ifloder in DataCenter.Liberator_IconFolder_List)
                                                        {
                                                            if (ifloder.Name == "General")
                                                            {
                                                                foreach (Liberator_Icon item_icon in ifloder.Icons)
                                                                {
                                                                    if (item_icon.path == DataCenter.BuildinIconsListPath["General"] + "\\21_ic_general_adjustment.png")
                                                                    {
                                                                        folder_profile.MiddleButtonIcon = item_icon;
                                                                        break;
                                                                    }
                                                                }

                                                                break;
                                                            }
                                                        }
                                                    }

                                                    if (folder_profile.RightButtonIcon == null)
                                                    {
                                                        foreach (Liberator_IconFolder ifloder in DataCenter.Liberator_IconFolder_List)
                                                        {
                                                            if (ifloder.Name == "General")
                                                            {
                                                                foreach (Liberator_Icon item_icon in ifloder.Icons)
                                                                {
                                                                    if (item_icon.path == DataCenter.BuildinIconsListPath["General"] + "\\22_ic_general_menu.png")
                                                                    {
                                                                        folder_profile.RightButtonIcon = item_icon;
                                                                        break;
                                                                    }
                                                                }

                                                                break;
                                                            }
                                                        }
                                                    }

                                                    DataCenter.CurrentFolder = FolderFileData.DeepCopy(folder);
                                                    b_FolderFound = true;
                                                    break;
                                                }
                                            }

                                            if (b_FolderFound)
                                                break;
                                        }
                                    }
                                }

                                // Opens the device 3 folder row so the selected profile shows in
                                // its list.
                                if (item.Folder_OpenList_Button.IsChecked == false)
                                    item.Folder_OpenList_Button.IsChecked = true;
                            }
                            else
                            {
                                item.Profile_ListView.UnselectAll();

                                for (int i = 0; i < item.Profile_ListView.Items.Count; i++)
                                {
                                    Liberator_Profile profile = (Liberator_Profile)item.Profile_ListView.Items[i];

                                    if (profile.DeviceApply == true)
                                    {
                                        profile.DeviceApply = false;
                                        item.Profile_ListView.Items.RemoveAt(i);
                                        item.Profile_ListView.Items.Insert(i, profile);
                                        break;
                                    }
                                }
                            }
                        }

                        // Builds a new numbered folder for device 3's profile when no row matched
                        // it on screen.
                        if (!b_DeviceProfileExist)
                        { // Create New Folder
                            int count = 1;

                            // Example: only "X(1)" exists, so count is 1 on the first check, 2 on
                            // the second, and "X(2)" is free.
                            while (DataCenter.Liberator_Folder_List_D1.Where(w => w.FolderName == (string)DataCenter._MainUI.TryFindResource("T_Liberator_Folder") + "(" + count.ToString() + ")").Any()) 
                                count++;

                            Liberator_Folder newfolder = FolderFileData.AddnewFolder((string)DataCenter._MainUI.TryFindResource("T_Liberator_Folder") + "(" + count.ToString() + ")", false);

                            foreach (Liberator_Folder folder in DataCenter.Liberator_Folder_List_D1)
                            {
                                if (folder.FolderID == newfolder.FolderID)
                                {
                                    // Marks the device profile as applied, records the folder ID,
                                    // copies the profile into slot 0 and gives the copy a new ID.
                                    // That ID is then stored back on Device_3.profileData.
                                    DataCenter.Device_3.profileData.DeviceApply = true;
                                    DataCenter.Device_3.FolderUsedID = folder.FolderID;
                                    folder.ProfileList[0] = FolderFileData.DeepCopy(DataCenter.Device_3.profileData);
                                    folder.ProfileList[0].SetProfile_NewID();
                                    DataCenter.Device_3.profileData.ProfileID = folder.ProfileList[0].ProfileID;

                                    if (folder.ProfileList[0].LeftButtonIcon == null)
                                    {
                                        foreach (Liberator_IconFolder ifloder in DataCenter.Liberator_IconFolder_List)
                                        {
                                            if (ifloder.Name == "General")
                                            {
                                                foreach (Liberator_Icon item_icon in ifloder.Icons)
                                                {
                                                    if (item_icon.path == DataCenter.BuildinIconsListPath["General"] + "\\29_ic_general_mouse.png")
                                                    {
                                                        folder.ProfileList[0].LeftButtonIcon = item_icon;
                                                        break;
                                                    }
                                                }

                                                break;
                                            }
                                        }
                                    }

                                    if (folder.ProfileList[0].MiddleButtonIcon == null)
                                    {
                                        foreach (Liberator_IconFolder ifloder in DataCenter.Liberator_IconFolder_List)
                                        {
                                            if (ifloder.Name == "General")
                                            {
                                                foreach (Liberator_Icon item_icon in ifloder.Icons)
                                                {
                                                    if (item_icon.path == DataCenter.BuildinIconsListPath["General"] + "\\21_ic_general_adjustment.png")
                                                    {
                                                        folder.ProfileList[0].MiddleButtonIcon = item_icon;
                                                        break;
                                                    }
                                                }

                                                break;
                                            }
                                        }
                                    }

                                    if (folder.ProfileList[0].RightButtonIcon == null)
                                    {
                                        foreach (Liberator_IconFolder ifloder in DataCenter.Liberator_IconFolder_List)
                                        {
                                            if (ifloder.Name == "General")
                                            {
                                                foreach (Liberator_Icon item_icon in ifloder.Icons)
                                                {
                                                    if (item_icon.path == DataCenter.BuildinIconsListPath["General"] + "\\22_ic_general_menu.png")
                                                    {
                                                        folder.ProfileList[0].RightButtonIcon = item_icon;
                                                        break;
                                                    }
                                                }

                                                break;
                                            }
                                        }
                                    }

                                    // The new folder is saved with its default icons before its
                                    // row is created.
                                    FolderFileData.SaveAllFolder();

                                    // The new folder row is appended after all existing rows in
                                    // Profile_ListView.
                                    FolderListItem item = CreateNewFolderListViewItem(folder);
                                    Profile_ListView.Items.Add(item);

                                    for (int i = 0; i < Profile_ListView.Items.Count; i++)
                                    {
                                        for (int j = 0; j < item.Profile_ListView.Items.Count; j++)
                                        {
                                            if (((Liberator_Profile)item.Profile_ListView.Items[j]).DeviceApply)
                                            {
                                                item.Profile_ListView.SelectedIndex = j;
                                                item.Folder_OpenList_Button.IsChecked = true;
                                            }
                                        }
                                    }
                                    break;
                                }
                            }
                        }

                        // Collapses the loading popup on success. The catch does the same on
                        // failure.
                        UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                    }
                    catch (Exception ex)
                    {
                        UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                        EX_Log.Print("Change Select profile to Device 3", ex);
                    }
                }
                else if ((sender as RadioButton).Tag.Equals("4") && DataCenter.Device_4 != null)
                {
                    // Device 4 follows the same steps with Device_4 and EnumLiberatorNumber.D4,
                    // starting from a copy of Device_4.profileData as the current profile.
                    DataCenter.CurrentLiberatorNumber = EnumLiberatorNumber.D4;
                    DataCenter.CurrentProfile = FolderFileData.DeepCopy(DataCenter.Device_4.profileData);

                    try
                    {
                        bool b_DeviceProfileExist = false;

                        foreach (FolderListItem item in Profile_ListView.Items)
                        {
                            // Rows are matched against Device_4.FolderUsedID. Every other row is
                            // deselected and has its first flagged entry cleared and regenerated.
                            if (item.FolderID == DataCenter.Device_4.FolderUsedID)
                            {
                                for (int i = 0; i < item.Profile_ListView.Items.Count; i++)
                                {
                                    Liberator_Profile profile = (Liberator_Profile)item.Profile_ListView.Items[i];

                                    // Example: device 4's folder lists four profiles and the third
                                    // matches, so i is 2. The entry is flagged, reinserted at
                                    // index 2 and selected, and the data-side update follows.
                                    if (profile.ProfileID == DataCenter.Device_4.profileData.ProfileID)
                                    {
                                        profile.DeviceApply = true;
                                        item.Profile_ListView.Items.RemoveAt(i);
                                        item.Profile_ListView.Items.Insert(i, profile);
                                        item.Profile_ListView.SelectedIndex = i;
                                        b_DeviceProfileExist = true;

                                        bool b_FolderFound = false;

                                        // The data-side lookup for device 4 runs over
                                        // Liberator_Folder_List_D1. Empty icon slots on the found
                                        // entry get the General defaults.
                                        foreach (Liberator_Folder folder in DataCenter.Liberator_Folder_List_D1)
                                        {
                                            foreach (Liberator_Profile folder_profile in folder.ProfileList)
                                            {
                                                if (folder_profile.ProfileID == DataCenter.CurrentProfile.ProfileID)
                                                {
                                                    folder_profile.DeviceApply = true;

                                                    if (folder_profile.LeftButtonIcon == null)
                                                    {
                                                        foreach (Liberator_IconFolder ifloder in DataCenter.Liberator_IconFolder_List)
                                                        {
                                                            if (ifloder.Name == "General")
                                                            {
                                                                foreach (Liberator_Icon item_icon in ifloder.Icons)
                                                                {
                                                                    if (item_icon.path == DataCenter.BuildinIconsListPath["General"] + "\\29_ic_general_mouse.png")
                                                                    {
                                                                        folder_profile.LeftButtonIcon = item_icon;
                                                                        break;
                                                                    }
                                                                }

                                                                break;
                                                            }
                                                        }
                                                    }

                                                    if (folder_profile.MiddleButtonIcon == null)
                                                    {
                                                        foreach (Liberator_IconFolder ifloder in DataCenter.Liberator_IconFolder_List)
                                                        {
                                                            if (ifloder.Name == "General")
                                                            {
                                                                foreach (Liberator_Icon item_icon in ifloder.Icons)
                                                                {
                                                                    if (item_icon.path == DataCenter.BuildinIconsListPath["General"] + "\\21_ic_general_adjustment.png")
                                                                    {
                                                                        folder_profile.MiddleButtonIcon = item_icon;
                                                                        break;
                                                                    }
                                                                }

                                                                break;
                                                            }
                                                        }
                                                    }

                                                    if (folder_profile.RightButtonIcon == null)
                                                    {
                                                        foreach (Liberator_IconFolder ifloder in DataCenter.Liberator_IconFolder_List)
                                                        {
                                                            if (ifloder.Name == "General")
                                                            {
                                                                foreach (Liberator_Icon item_icon in ifloder.Icons)
                                                                {
                                                                    if (item_icon.path == DataCenter.BuildinIconsListPath["General"] + "\\22_ic_general_menu.png")
                                                                    {
                                                                        folder_profile.RightButtonIcon = item_icon;
                                                                        break;
                                                                    }
                                                                }

                                                                break;
                                                            }
                                                        }
                                                    }

                                                    DataCenter.CurrentFolder = FolderFileData.DeepCopy(folder);
                                                    b_FolderFound = true;
                                                    break;
                                                }
                                            }

                                            if (b_FolderFound)
                                                break;
                                        }
                                    }
                                }

                                // Expands the device 4 folder row if its open button is unchecked.
                                if (item.Folder_OpenList_Button.IsChecked == false)
                                    item.Folder_OpenList_Button.IsChecked = true;
                            }
                            else
                            {
                                item.Profile_ListView.UnselectAll();

                                for (int i = 0; i < item.Profile_ListView.Items.Count; i++)
                                {
                                    Liberator_Profile profile = (Liberator_Profile)item.Profile_ListView.Items[i];

                                    if (profile.DeviceApply == true)
                                    {
                                        profile.DeviceApply = false;
                                        item.Profile_ListView.Items.RemoveAt(i);
                                        item.Profile_ListView.Items.Insert(i, profile);
                                        break;
                                    }
                                }
                            }
                        }

                        // Stores device 4's profile in a new numbered folder when no row matched
                        // it.
                        if (!b_DeviceProfileExist)
                        { // Create New Folder
                            int count = 1;

                            while (DataCenter.Liberator_Folder_List_D1.Where(w => w.FolderName == (string)DataCenter._MainUI.TryFindResource("T_Liberator_Folder") + "(" + count.ToString() + ")").Any()) 
                                count++;

                            Liberator_Folder newfolder = FolderFileData.AddnewFolder((string)DataCenter._MainUI.TryFindResource("T_Liberator_Folder") + "(" + count.ToString() + ")", false);

                            foreach (Liberator_Folder folder in DataCenter.Liberator_Folder_List_D1)
                            {
                                if (folder.FolderID == newfolder.FolderID)
                                {
                                    // Same linking order as for the other devices. Set the flag,
                                    // point FolderUsedID at the new folder, copy the profile into
                                    // slot 0, assign a new ID and write that ID back to
                                    // Device_4.profileData.
                                    DataCenter.Device_4.profileData.DeviceApply = true;
                                    DataCenter.Device_4.FolderUsedID = folder.FolderID;
                                    folder.ProfileList[0] = FolderFileData.DeepCopy(DataCenter.Device_4.profileData);
                                    folder.ProfileList[0].SetProfile_NewID();
                                    DataCenter.Device_4.profileData.ProfileID = folder.ProfileList[0].ProfileID;

                                    if (folder.ProfileList[0].LeftButtonIcon == null)
                                    {
                                        foreach (Liberator_IconFolder ifloder in DataCenter.Liberator_IconFolder_List)
                                        {
                                            if (ifloder.Name == "General")
                                            {
                                                foreach (Liberator_Icon item_icon in ifloder.Icons)
                                                {
                                                    if (item_icon.path == DataCenter.BuildinIconsListPath["General"] + "\\29_ic_general_mouse.png")
                                                    {
                                                        folder.ProfileList[0].LeftButtonIcon = item_icon;
                                                        break;
                                                    }
                                                }

                                                break;
                                            }
                                        }
                                    }

                                    if (folder.ProfileList[0].MiddleButtonIcon == null)
                                    {
                                        foreach (Liberator_IconFolder ifloder in DataCenter.Liberator_IconFolder_List)
                                        {
                                            if (ifloder.Name == "General")
                                            {
                                                foreach (Liberator_Icon item_icon in ifloder.Icons)
                                                {
                                                    if (item_icon.path == DataCenter.BuildinIconsListPath["General"] + "\\21_ic_general_adjustment.png")
                                                    {
                                                        folder.ProfileList[0].MiddleButtonIcon = item_icon;
                                                        break;
                                                    }
                                                }

                                                break;
                                            }
                                        }
                                    }

                                    if (folder.ProfileList[0].RightButtonIcon == null)
                                    {
                                        foreach (Liberator_IconFolder ifloder in DataCenter.Liberator_IconFolder_List)
                                        {
                                            if (ifloder.Name == "General")
                                            {
                                                foreach (Liberator_Icon item_icon in ifloder.Icons)
                                                {
                                                    if (item_icon.path == DataCenter.BuildinIconsListPath["General"] + "\\22_ic_general_menu.png")
                                                    {
                                                        folder.ProfileList[0].RightButtonIcon = item_icon;
                                                        break;
                                                    }
                                                }

                                                break;
                                            }
                                        }
                                    }

                                    // Saves the folder data once slot 0 has its copy and default
                                    // icons.
                                    FolderFileData.SaveAllFolder();

                                    // Creates and appends the row for the new device 4 folder. The
                                    // loops below then select its flagged entry and open its list.
                                    FolderListItem item = CreateNewFolderListViewItem(folder);
                                    Profile_ListView.Items.Add(item);

                                    for (int i = 0; i < Profile_ListView.Items.Count; i++)
                                    {
                                        for (int j = 0; j < item.Profile_ListView.Items.Count; j++)
                                        {
                                            if (((Liberator_Profile)item.Profile_ListView.Items[j]).DeviceApply)
                                            {
                                                item.Profile_ListView.SelectedIndex = j;
                                                item.Folder_OpenList_Button.IsChecked = true;
                                            }
                                        }
                                    }
                                    break;
                                }
                            }
                        }

                        // Collapses the loading popup once the device 4 update is done.
                        UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                    }
                    catch (Exception ex)
                    {
                        // The popup is collapsed on failure too, before the error is logged under
                        // a device 4 label.
                        UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                        EX_Log.Print("Change Select profile to Device 4", ex);
                    }
                }
            }
            catch (Exception ex) { EX_Log.Print("DeviceSelect_Device_Button_Checked", ex); }

        }
    }
}
