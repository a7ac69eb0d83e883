/*
 * Removes a part from the shared part list when a device goes away and brings the window back in
 * line with that list; separately, it checks a device's firmware version against a table read from
 * disk. CorsairDeviceRemove changes MainData.List_PartItem on the calling thread, then queues all
 * the UI work on the dispatcher. That work stops the sync threads, updates the lists, clears the
 * device's shape in the active sync panel, restarts the threads, removes the device's button and
 * fixes the current selection. The list is renumbered before any queued step runs, so those steps
 * see each part's Index equal to its position. SupportGearVersion is not called from the removal
 * path; it reads Device.dat on every call and compares System.Version values.
 */
using CS_CommonAPI;
using CS_CommonAPI.Base;
using CS_CommonAPI.Component;
using CS_CommonAPI.Object;
using CS_CommonAPI.Windows;
using CS_MYSTIC_LIGHT_SDK;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using UC_Dynamic.Animation;

namespace UC_Dynamic
{
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Removes the part at position Uindex for the device string main_device. Only the list
        /// edit and renumbering happen synchronously. Everything after them runs later on the UI
        /// thread via BeginInvoke, so callers must not expect the panels, buttons or
        /// CurrentPartIndex to be updated when this method returns.
        /// </summary>
        private void CorsairDeviceRemove(int Uindex, string main_device)
        {
            // Only an index past the end is ignored here; a negative Uindex is not caught and
            // reaches RemoveAt, which throws ArgumentOutOfRangeException. An empty list makes any
            // index return early.
            if (Uindex >= MainData.List_PartItem.Count)
                return;

            // RemoveAt shifts every later item down by one, so their stored Index values are off
            // by one until the loop below rewrites them.
            MainData.List_PartItem.RemoveAt(Uindex);

            // Renumbers every remaining part so Index equals its list position. Example: removing
            // position 1 from parts indexed 0,1,2 leaves two items, and the old part 2 is
            // rewritten to Index 1.
            for (int i = 0; i < MainData.List_PartItem.Count; i++)
            {
                MainData.List_PartItem[i].Index = i;
            }

            // The UI work is queued with BeginInvoke rather than Invoke, so it runs asynchronously
            // on the dispatcher thread after the list has already shrunk.
            App.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // The sync threads are stopped for the whole span of list and panel updates below
                // and restarted only after them, so they do not run while these change.
                StopAllSyncThread();

                // A one-item list holding the removed position, passed to the list-taking overload
                // of ChangeAllLists together with -1.
                List<int> indexs = new List<int>();

                indexs.Clear();
                indexs.Add(Uindex);
                ChangeAllLists(indexs, -1);

                // For this one device string, the single-index overload of ChangeAllLists is
                // called twice in a row; every other device gets one call. Keep the call count if
                // this branch changes, since the two cases differ only in that count.
                if (main_device == "VID_0DB0&PID_0B41")
                {
                    ChangeAllLists(Uindex);
                    ChangeAllLists(Uindex);
                }
                else
                {
                    ChangeAllLists(Uindex);
                }

                // MainStyle picks which Panel_SyncN (0 to 15) shows the device shapes. Only that
                // panel gets the removed device's shape made transparent. A MainStyle outside 0 to
                // 15 matches no case and changes no panel. Each panel is null-checked because it
                // may not have been created.
                switch (MainStyle)
                {
                    case 0:
                        if (Panel_Sync0 != null)
                        {
                            // The code returned by CheckSupportDevice picks the shape path to
                            // clear. In this panel T06 maps to keyboard, T07 to mouse, T08 to
                            // headset, T0A to mousepad, T0B to headset stand, and T10 and T11 both
                            // to the Path_mb shape. Any other code leaves the panel unchanged.
                            switch (MainData.CheckSupportDevice(main_device))
                            {
                                case "T06":
                                    Panel_Sync0.Path_keyboard.Fill = Brushes.Transparent;
                                    break;
                                case "T07":
                                    Panel_Sync0.Path_mouse.Fill = Brushes.Transparent;
                                    break;
                                case "T08":
                                    Panel_Sync0.Path_headset.Fill = Brushes.Transparent;
                                    break;
                                case "T0A":
                                    Panel_Sync0.Path_mousepad.Fill = Brushes.Transparent;
                                    break;
                                case "T0B":
                                    Panel_Sync0.Path_headset_stand.Fill = Brushes.Transparent;
                                    break;
                                // T10 and T11 are handled only in style 0; the other panels have
                                // no case for them, so these codes change nothing in those panels.
                                case "T10":
                                case "T11":
                                    Panel_Sync0.Path_mb.Fill = Brushes.Transparent;
                                    break;
                            }
                        }
                        break;
                    case 1:
                        if (Panel_Sync1 != null)
                        {
                            // The panels for styles 1 to 10, 12, 13 and 14 handle the same five
                            // codes, T06, T07, T08, T0A and T0B, with the same path mapping as
                            // style 0, minus T10 and T11.
                            switch (MainData.CheckSupportDevice(main_device))
                            {
                                case "T06":
                                    Panel_Sync1.Path_keyboard.Fill = Brushes.Transparent;
                                    break;
                                case "T07":
                                    Panel_Sync1.Path_mouse.Fill = Brushes.Transparent;
                                    break;
                                case "T08":
                                    Panel_Sync1.Path_headset.Fill = Brushes.Transparent;
                                    break;
                                case "T0A":
                                    Panel_Sync1.Path_mousepad.Fill = Brushes.Transparent;
                                    break;
                                case "T0B":
                                    Panel_Sync1.Path_headset_stand.Fill = Brushes.Transparent;
                                    break;
                            }
                        }
                        break;
                    case 2:
                        if (Panel_Sync2 != null)
                        {
                            switch (MainData.CheckSupportDevice(main_device))
                            {
                                case "T06":
                                    Panel_Sync2.Path_keyboard.Fill = Brushes.Transparent;
                                    break;
                                case "T07":
                                    Panel_Sync2.Path_mouse.Fill = Brushes.Transparent;
                                    break;
                                case "T08":
                                    Panel_Sync2.Path_headset.Fill = Brushes.Transparent;
                                    break;
                                case "T0A":
                                    Panel_Sync2.Path_mousepad.Fill = Brushes.Transparent;
                                    break;
                                case "T0B":
                                    Panel_Sync2.Path_headset_stand.Fill = Brushes.Transparent;
                                    break;
                            }
                        }
                        break;
                    case 3:
                        if (Panel_Sync3 != null)
                        {
                            switch (MainData.CheckSupportDevice(main_device))
                            {
                                case "T06":
                                    Panel_Sync3.Path_keyboard.Fill = Brushes.Transparent;
                                    break;
                                case "T07":
                                    Panel_Sync3.Path_mouse.Fill = Brushes.Transparent;
                                    break;
                                case "T08":
                                    Panel_Sync3.Path_headset.Fill = Brushes.Transparent;
                                    break;
                                case "T0A":
                                    Panel_Sync3.Path_mousepad.Fill = Brushes.Transparent;
                                    break;
                                case "T0B":
                                    Panel_Sync3.Path_headset_stand.Fill = Brushes.Transparent;
                                    break;
                            }
                        }
                        break;
                    case 4:
                        if (Panel_Sync4 != null)
                        {
                            switch (MainData.CheckSupportDevice(main_device))
                            {
                                case "T06":
                                    Panel_Sync4.Path_keyboard.Fill = Brushes.Transparent;
                                    break;
                                case "T07":
                                    Panel_Sync4.Path_mouse.Fill = Brushes.Transparent;
                                    break;
                                case "T08":
                                    Panel_Sync4.Path_headset.Fill = Brushes.Transparent;
                                    break;
                                case "T0A":
                                    Panel_Sync4.Path_mousepad.Fill = Brushes.Transparent;
                                    break;
                                case "T0B":
                                    Panel_Sync4.Path_headset_stand.Fill = Brushes.Transparent;
                                    break;
                            }
                        }
                        break;
                    case 5:
                        if (Panel_Sync5 != null)
                        {
                            switch (MainData.CheckSupportDevice(main_device))
                            {
                                case "T06":
                                    Panel_Sync5.Path_keyboard.Fill = Brushes.Transparent;
                                    break;
                                case "T07":
                                    Panel_Sync5.Path_mouse.Fill = Brushes.Transparent;
                                    break;
                                case "T08":
                                    Panel_Sync5.Path_headset.Fill = Brushes.Transparent;
                                    break;
                                case "T0A":
                                    Panel_Sync5.Path_mousepad.Fill = Brushes.Transparent;
                                    break;
                                case "T0B":
                                    Panel_Sync5.Path_headset_stand.Fill = Brushes.Transparent;
                                    break;
                            }
                        }
                        break;
                    case 6:
                        if (Panel_Sync6 != null)
                        {
                            switch (MainData.CheckSupportDevice(main_device))
                            {
                                case "T06":
                                    Panel_Sync6.Path_keyboard.Fill = Brushes.Transparent;
                                    break;
                                case "T07":
                                    Panel_Sync6.Path_mouse.Fill = Brushes.Transparent;
                                    break;
                                case "T08":
                                    Panel_Sync6.Path_headset.Fill = Brushes.Transparent;
                                    break;
                                case "T0A":
                                    Panel_Sync6.Path_mousepad.Fill = Brushes.Transparent;
                                    break;
                                case "T0B":
                                    Panel_Sync6.Path_headset_stand.Fill = Brushes.Transparent;
                                    break;
                            }
                        }
                        break;
                    case 7:
                        if (Panel_Sync7 != null)
                        {
                            switch (MainData.CheckSupportDevice(main_device))
                            {
                                case "T06":
                                    Panel_Sync7.Path_keyboard.Fill = Brushes.Transparent;
                                    break;
                                case "T07":
                                    Panel_Sync7.Path_mouse.Fill = Brushes.Transparent;
                                    break;
                                case "T08":
                                    Panel_Sync7.Path_headset.Fill = Brushes.Transparent;
                                    break;
                                case "T0A":
                                    Panel_Sync7.Path_mousepad.Fill = Brushes.Transparent;
                                    break;
                                case "T0B":
                                    Panel_Sync7.Path_headset_stand.Fill = Brushes.Transparent;
                                    break;
                            }
                        }
                        break;
                    case 8:
                        if (Panel_Sync8 != null)
                        {
                            switch (MainData.CheckSupportDevice(main_device))
                            {
                                case "T06":
                                    Panel_Sync8.Path_keyboard.Fill = Brushes.Transparent;
                                    break;
                                case "T07":
                                    Panel_Sync8.Path_mouse.Fill = Brushes.Transparent;
                                    break;
                                case "T08":
                                    Panel_Sync8.Path_headset.Fill = Brushes.Transparent;
                                    break;
                                case "T0A":
                                    Panel_Sync8.Path_mousepad.Fill = Brushes.Transparent;
                                    break;
                                case "T0B":
                                    Panel_Sync8.Path_headset_stand.Fill = Brushes.Transparent;
                                    break;
                            }
                        }
                        break;
                    case 9:
                        if (Panel_Sync9 != null)
                        {
                            switch (MainData.CheckSupportDevice(main_device))
                            {
                                case "T06":
                                    Panel_Sync9.Path_keyboard.Fill = Brushes.Transparent;
                                    break;
                                case "T07":
                                    Panel_Sync9.Path_mouse.Fill = Brushes.Transparent;
                                    break;
                                case "T08":
                                    Panel_Sync9.Path_headset.Fill = Brushes.Transparent;
                                    break;
                                case "T0A":
                                    Panel_Sync9.Path_mousepad.Fill = Brushes.Transparent;
                                    break;
                                case "T0B":
                                    Panel_Sync9.Path_headset_stand.Fill = Brushes.Transparent;
                                    break;
                            }
                        }
                        break;
                    case 10:
                        if (Panel_Sync10 != null)
                        {
                            switch (MainData.CheckSupportDevice(main_device))
                            {
                                case "T06":
                                    Panel_Sync10.Path_keyboard.Fill = Brushes.Transparent;
                                    break;
                                case "T07":
                                    Panel_Sync10.Path_mouse.Fill = Brushes.Transparent;
                                    break;
                                case "T08":
                                    Panel_Sync10.Path_headset.Fill = Brushes.Transparent;
                                    break;
                                case "T0A":
                                    Panel_Sync10.Path_mousepad.Fill = Brushes.Transparent;
                                    break;
                                case "T0B":
                                    Panel_Sync10.Path_headset_stand.Fill = Brushes.Transparent;
                                    break;
                            }
                        }
                        break;
                    case 11:
                        if (Panel_Sync11 != null)
                        {
                            // Style 11 reacts only to T07 (mouse) and T08 (headset); a keyboard,
                            // mousepad or headset stand removal leaves this panel as it is.
                            switch (MainData.CheckSupportDevice(main_device))
                            {
                                case "T07":
                                    Panel_Sync11.Path_mouse.Fill = Brushes.Transparent;
                                    break;
                                case "T08":
                                    Panel_Sync11.Path_headset.Fill = Brushes.Transparent;
                                    break;
                            }
                        }
                        break;
                    case 12:
                        if (Panel_Sync12 != null)
                        {
                            switch (MainData.CheckSupportDevice(main_device))
                            {
                                case "T06":
                                    Panel_Sync12.Path_keyboard.Fill = Brushes.Transparent;
                                    break;
                                case "T07":
                                    Panel_Sync12.Path_mouse.Fill = Brushes.Transparent;
                                    break;
                                case "T08":
                                    Panel_Sync12.Path_headset.Fill = Brushes.Transparent;
                                    break;
                                case "T0A":
                                    Panel_Sync12.Path_mousepad.Fill = Brushes.Transparent;
                                    break;
                                case "T0B":
                                    Panel_Sync12.Path_headset_stand.Fill = Brushes.Transparent;
                                    break;
                            }
                        }
                        break;
                    case 13:
                        if (Panel_Sync13 != null)
                        {
                            switch (MainData.CheckSupportDevice(main_device))
                            {
                                case "T06":
                                    Panel_Sync13.Path_keyboard.Fill = Brushes.Transparent;
                                    break;
                                case "T07":
                                    Panel_Sync13.Path_mouse.Fill = Brushes.Transparent;
                                    break;
                                case "T08":
                                    Panel_Sync13.Path_headset.Fill = Brushes.Transparent;
                                    break;
                                case "T0A":
                                    Panel_Sync13.Path_mousepad.Fill = Brushes.Transparent;
                                    break;
                                case "T0B":
                                    Panel_Sync13.Path_headset_stand.Fill = Brushes.Transparent;
                                    break;
                            }
                        }
                        break;
                    case 14:
                        if (Panel_Sync14 != null)
                        {
                            switch (MainData.CheckSupportDevice(main_device))
                            {
                                case "T06":
                                    Panel_Sync14.Path_keyboard.Fill = Brushes.Transparent;
                                    break;
                                case "T07":
                                    Panel_Sync14.Path_mouse.Fill = Brushes.Transparent;
                                    break;
                                case "T08":
                                    Panel_Sync14.Path_headset.Fill = Brushes.Transparent;
                                    break;
                                case "T0A":
                                    Panel_Sync14.Path_mousepad.Fill = Brushes.Transparent;
                                    break;
                                case "T0B":
                                    Panel_Sync14.Path_headset_stand.Fill = Brushes.Transparent;
                                    break;
                            }
                        }
                        break;
                    case 15:
                        if (Panel_Sync15 != null)
                        {
                            // Style 15 reacts only to T06, T07 and T08; T0A and T0B change nothing
                            // in this panel.
                            switch (MainData.CheckSupportDevice(main_device))
                            {
                                case "T06":
                                    Panel_Sync15.Path_keyboard.Fill = Brushes.Transparent;
                                    break;
                                case "T07":
                                    Panel_Sync15.Path_mouse.Fill = Brushes.Transparent;
                                    break;
                                case "T08":
                                    Panel_Sync15.Path_headset.Fill = Brushes.Transparent;
                                    break;
                            }
                        }
                        break;
                }
                // Restarts the threads stopped above, now that the lists and the active panel
                // reflect the removal.
                StartAllSyncThread();

                // The button key is built from the device string, the removed position and a
                // trailing 1. For example, device "X" at position 2 gives "X|2|1". It uses Uindex
                // from before the renumbering, which is the position the removed part had.
                ModifyButtonArray(1, main_device + "|" + Uindex.ToString() + "|1", "");
                // One icon fewer; ChangeZone then gets the reduced count along with the current
                // button array.
                IconCount--;
                ChangeZone(IconCount, StackButtonArray);

                // Keeps the selection on the same part after the list shifted. Example: with part
                // 3 selected and part 1 removed, the selected part now sits at position 2, so the
                // index drops to 2. A selection before Uindex is unaffected, and a selection equal
                // to Uindex is not adjusted here.
                if (CurrentPartIndex > Uindex)
                {
                    CurrentPartIndex--;
                }

                // If the current selection's tag contains the removed device string, the selection
                // points at a part that is gone. Outside all-sync mode, it falls back to the first
                // button when one exists. Setting CurrentPartIndex to 0 before the simulated click
                // keeps the index and the clicked button in agreement.
                if (CurrentPartTag.IndexOf(main_device) > -1)
                {
                    if (!AllSync.IsChecked.Value)
                    {
                        if (StackButtonArray[0] != null)
                        {
                            CurrentPartIndex = 0;

                            // The handler is invoked directly with the first button as sender and
                            // null event args, reusing its selection logic instead of duplicating
                            // it.
                            stack_button_Click(StackButtonArray[0].stack_button, null);
                        }
                    }
                }
            }), null);
        }

        /// <summary>
        /// Returns true when cur_ver is accepted for device according to Data\Device.dat under
        /// DataCenter.InstallPath. The version must equal one of the versions listed for the
        /// device, or be greater than the last version on its line. A device with no line, or a
        /// line with no versions, gives false.
        /// </summary>
        internal bool SupportGearVersion(string device, string cur_ver)
        {
            bool isSupport = false;
            
            string strResult = string.Empty;
            string[] str = null;
            List<string> lst_ver = new List<string>();

            // Each line is expected as the device name followed by comma-separated versions. The
            // file is re-read on every call, so edits to it take effect without a restart.
            List<string> lst_device = C_File.GetFileContent_List(DataCenter.InstallPath + "Data\\Device.dat");
            foreach (string item in lst_device)
            {
                str = item.Split(',');
                // Only the first line whose first field equals device is used; the break stops the
                // search there, so later duplicate lines for the same device are ignored.
                if (str[0] == device)
                {
                    // Fields from index 1 on are the versions in file order. Order matters because
                    // the fallback check below uses the last one.
                    for (int i = 1; i < str.Length; i++)
                    {
                        lst_ver.Add(str[i]);
                    }

                    break;
                }
            }

            // With no matching line, or a line holding only the device name, the method returns
            // false before any Version parsing.
            if (lst_ver.Equals(null) || lst_ver.Count.Equals(0))
                return isSupport;

            foreach (string item in lst_ver)
            {
                // ".0" is appended to both strings before parsing, so a one-part value such as "5"
                // becomes "5.0", which Version accepts. A value that already has four parts
                // becomes five parts and makes the constructor throw. Any non-numeric part also
                // throws.
                Version target_ver = new Version(cur_ver + ".0");
                Version gear_ver = new Version(item + ".0");

                if (target_ver.CompareTo(gear_ver) == 0)
                {
                    isSupport = true;
                    break;
                }
            }

            // Fallback when no listed version matched: a version newer than the last entry on the
            // line is also accepted. Example: a line "X,1.0,1.2" with cur_ver "1.3" compares 1.3.0
            // with 1.2.0 and returns true; cur_ver "1.1" matches neither entry and is not newer
            // than 1.2.0, so it returns false.
            if (!isSupport)
            {
                Version target_ver = new Version(cur_ver + ".0");
                // Compares against the last entry in file order, not against the largest value, so
                // the file's ordering decides this bound.
                Version gear_ver = new Version(lst_ver[lst_ver.Count - 1] + ".0");

                if (target_ver.CompareTo(gear_ver) > 0)
                {
                    isSupport = true;
                }
            }

            return isSupport;
        }
    }
}
