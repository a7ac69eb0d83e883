/*
 * Keeps the lighting device list in step with USB hot-plug events. USBEventWatcher_EventArrived
 * takes an event action name and a VID/PID string, ignores events while bSuspend is set, and
 * branches on creation versus deletion. Per-device pre-checks first map paired IDs onto one ID,
 * re-query hardware or wait on registry values, and may drop the event. Removal deletes the
 * matching PartItem entries from MainData.List_PartItem and renumbers them; arrival checks
 * firmware against DataCenter.List_FileContent and appends them. UI work is posted through the
 * dispatcher, and both paths end by sending an 8-byte header plus a UTF-8 status string to MainUI
 * and storing that string under the LED value Show_ML_AB.
 */
using CS_CommonAPI.IniFile;
using Microsoft.Win32;
using PELRAVEL.CommLib.API8711;
using PELRAVEL.DragonCenter.Plugin8711.CorsairSDK;
using PELRAVEL.Utils.EnumUtils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Application = System.Windows.Application;

using Brush = System.Windows.Media.Brush;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Windows.Media.Color;
using ColorConverter = System.Windows.Media.ColorConverter;
using ColorPicker_ThemInx.Control;
using CommonCSharp.Commands;
using DragonCenter.GenericIcons;
using PELRAVEL.CommLib.API8711.HID;
using static CS_CommonAPI.CommonMethod;
using System.Windows.Media.Effects;
using System.Windows.Automation;
using System.Security.Policy;
using System.Windows.Shell;
using System.Windows.Media.Media3D;
using System.Windows.Media.TextFormatting;

namespace UC_Dynamic
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Handles one hot-plug notification; ID is a "VID_xxxx&amp;PID_yyyy" string that later
        /// steps compare with PartItem.MainDevice values and stack-button tags. The method can
        /// block its calling thread for seconds with Thread.Sleep, and for an unbounded time in the
        /// VID_1B1C branch. All control updates are posted with Dispatcher.BeginInvoke, so they run
        /// on the UI thread after this method has returned. The lambdas capture ID and the index
        /// locals, so a later reassignment of those variables is what the posted code sees.
        /// </summary>
        internal void USBEventWatcher_EventArrived(string action, string ID)
        {
            // While bSuspend is true every event is dropped, so devices plugged or unplugged in
            // that window are not reflected in the list by this handler.
            if (bSuspend)
            {
                return;
            }
            // Only the two WMI instance event class names are acted on: creation goes to the
            // arrival branch at the bottom, deletion to the code below, and any other action
            // string returns at once.
            if (!(action == "__InstanceCreationEvent"))
            {
                if (!(action == "__InstanceDeletionEvent"))
                {
                    return;
                }
                // Removal pre-checks: each case either returns to keep the entry, or normalises ID
                // and does per-device cleanup before the common removal below runs. IDs with no
                // case fall straight through unchanged.
                switch (ID)
                {
                    // Init refreshes the device counts, so the entry is only removed once the
                    // refreshed count for this model is zero; a second unit of the same model
                    // keeps it alive.
                    case "VID_1038&PID_1126":
                        MainData.Device_PELRAVEL_MLC.Init();
                        if (MainData.Device_PELRAVEL_MLC.DeviceCount_MPG27 > 0)
                        {
                            return;
                        }
                        break;
                    // Same re-count rule as above, keyed on DeviceCount_MPG34.
                    case "VID_1038&PID_1128":
                        MainData.Device_PELRAVEL_MLC.Init();
                        if (MainData.Device_PELRAVEL_MLC.DeviceCount_MPG34 > 0)
                        {
                            return;
                        }
                        break;
                    // Both PIDs share the single list entry stored under PID_1136, so ID is
                    // rewritten before the shared removal code searches for it.
                    case "VID_1038&PID_1136":
                    case "VID_1038&PID_1142":
                        ID = "VID_1038&PID_1136";
                        MainData.Device_PELRAVEL_MLC.Init();
                        // Either counter above zero means a unit of this pair is still attached,
                        // so the entry stays.
                        if (MainData.Device_PELRAVEL_MLC.DeviceCount_MEG38 > 0 || MainData.Device_PELRAVEL_MLC.DeviceCount_MEG38_2 > 0)
                        {
                            return;
                        }
                        // The watcher started on arrival for this pair is stopped here; any
                        // exception from StopWatcher is ignored so removal continues.
                        try
                        {
                            C_Watcher.StopWatcher("MEG38_OLEDBTNEventWatcher_EventArrived");
                        }
                        catch
                        {

                        }
                        break;
                    // Both PIDs map to the list entry for PID_0449, but only after the LED value
                    // SSimulationData no longer mentions PID_0449.
                    case "VID_18A5&PID_0448":
                    case "VID_18A5&PID_0449":
                        // j counts polls; the loop checks at most ten times, one second apart,
                        // before giving up.
                        int j = 0;
                        while (true)
                        {
                            // ID is emptied on every failed poll, so once j reaches 10 it is
                            // always empty and the event is dropped. The device stays listed if
                            // SSimulationData still names PID_0449 after about ten seconds.
                            if (j >= 10)
                            {
                                if (!ID.Equals(string.Empty))
                                {
                                    break;
                                }
                                return;
                            }
                            // When SSimulationData no longer contains PID_0449, the device is
                            // treated as gone and removal proceeds under that ID.
                            if (MainData.GetRegKey("LED", "SSimulationData").IndexOf("VID_18A5&PID_0449") <= -1)
                            {
                                ID = "VID_18A5&PID_0449";
                                break;
                            }
                            ID = string.Empty;
                            Thread.Sleep(1000);
                            j++;
                        }
                        break;
                    // This ID is never removed by this handler; the arrival branch skips it as
                    // well.
                    case "VID_1462&PID_3FA4":
                        return;
                    // Zeroing the cached handle keeps later calls from reusing a handle to the
                    // unplugged device; the entry itself is removed by the common code below.
                    case "VID_0DB0&PID_0D11":
                        if (Multimedia.Device_GM11 != null)
                        {
                            Multimedia.Device_GM11.device = IntPtr.Zero;
                        }
                        break;
                    // Same handle reset as the case above, for the Device_GM30 object.
                    case "VID_0DB0&PID_0D30":
                        if (Multimedia.Device_GM30 != null)
                        {
                            Multimedia.Device_GM30.device = IntPtr.Zero;
                        }
                        break;
                    // The two PIDs share one entry under 0D3B. If IsDeviceConnect still reports
                    // the device, the other PID of the pair is taken to be present and removal is
                    // skipped.
                    case "VID_0DB0&PID_0D3B":
                    case "VID_0DB0&PID_0D3C":
                        if (Multimedia.Device_GM31W.IsDeviceConnect())
                        {
                            return;
                        }
                        // With neither PID connected, the mouse hotkey hook is removed and
                        // bMouseHotkey_Device cleared, so the arrival path does not re-hook until
                        // the flag is set again.
                        MainData.class_F24.UnHook();
                        bMouseHotkey_Device = false;
                        ID = "VID_0DB0&PID_0D3B";
                        break;
                    // Paired PIDs mapped to 0D4B; the entry is kept while Device_GM41W still
                    // reports a connection.
                    case "VID_0DB0&PID_0D4B":
                    case "VID_0DB0&PID_0D4C":
                        if (Multimedia.Device_GM41W.IsDeviceConnect())
                        {
                            return;
                        }
                        ID = "VID_0DB0&PID_0D4B";
                        break;
                    // Removal goes ahead only when Device_GM51 no longer reports a connection;
                    // bModified_PerKey is then reset.
                    case "VID_0DB0&PID_0D51":
                        if (Multimedia.Device_GM51.IsDeviceConnect())
                        {
                            return;
                        }
                        // Clears the per-key modified flag, so per-key edits pending for this
                        // device are no longer marked as modified.
                        DataCenter.bModified_PerKey = false;
                        ID = "VID_0DB0&PID_0D51";
                        break;
                    // Combines both cleanups above: the hotkey hook is removed and the per-key
                    // modified flag cleared, with 0D5C mapped onto 0D5B.
                    case "VID_0DB0&PID_0D5B":
                    case "VID_0DB0&PID_0D5C":
                        if (Multimedia.Device_GM51W.IsDeviceConnect())
                        {
                            return;
                        }
                        MainData.class_F24.UnHook();
                        bMouseHotkey_Device = false;
                        DataCenter.bModified_PerKey = false;
                        ID = "VID_0DB0&PID_0D5B";
                        break;
                }
                // Every VID_1B1C notification is handled here as a group: the event's own PID is
                // not used, and five pseudo entries are compared against the simulation data
                // instead.
                if (ID.IndexOf("VID_1B1C") > -1)
                {
                    // Waits, polling every 300 ms, until another component writes "Checked" to
                    // this LED value. There is no retry limit, so this call blocks until the value
                    // appears.
                    while (MainData.GetRegKey("LED", "CORSAIR Device") != "Checked")
                    {
                        Thread.Sleep(300);
                    }
                    // The value is emptied right after it is read, so the next VID_1B1C event
                    // waits for a fresh "Checked" instead of passing through at once.
                    MainData.SetRegKey("LED", "CORSAIR Device", "", RegistryValueKind.String);
                    // SSimulationData holds the set of device IDs currently reported; each pseudo
                    // entry below is removed when the list has it but this string no longer names
                    // it.
                    string PID_List = MainData.GetRegKey("LED", "SSimulationData");
                    int index = -1;
                    // Keyboard-type pseudo entry 1BKB: present in List_PartItem and absent from
                    // SSimulationData means it is removed. VerifySupportDevice gives the index
                    // that the removal helper uses.
                    if (MainData.List_PartItem.FindIndex((PartItem x) => (x.MainDevice == "VID_1B1C&PID_1BKB")) > -1 && PID_List.IndexOf("VID_1B1C&PID_1BKB") < 0)
                    {
                        index = MainData.VerifySupportDevice(1, "VID_1B1C&PID_1BKB");
                        CorsairDeviceRemove(index, "VID_1B1C&PID_1BKB");
                    }
                    // Same test and removal for pseudo entry 1BMS.
                    if (MainData.List_PartItem.FindIndex((PartItem x) => (x.MainDevice == "VID_1B1C&PID_1BMS")) > -1 && PID_List.IndexOf("VID_1B1C&PID_1BMS") < 0)
                    {
                        index = MainData.VerifySupportDevice(1, "VID_1B1C&PID_1BMS");
                        CorsairDeviceRemove(index, "VID_1B1C&PID_1BMS");
                    }
                    // Same test and removal for pseudo entry 1BHS.
                    if (MainData.List_PartItem.FindIndex((PartItem x) => (x.MainDevice == "VID_1B1C&PID_1BHS")) > -1 && PID_List.IndexOf("VID_1B1C&PID_1BHS") < 0)
                    {
                        index = MainData.VerifySupportDevice(1, "VID_1B1C&PID_1BHS");
                        CorsairDeviceRemove(index, "VID_1B1C&PID_1BHS");
                    }
                    // Same test and removal for pseudo entry 1BST.
                    if (MainData.List_PartItem.FindIndex((PartItem x) => (x.MainDevice == "VID_1B1C&PID_1BST")) > -1 && PID_List.IndexOf("VID_1B1C&PID_1BST") < 0)
                    {
                        index = MainData.VerifySupportDevice(1, "VID_1B1C&PID_1BST");
                        CorsairDeviceRemove(index, "VID_1B1C&PID_1BST");
                    }
                    // Same test and removal for pseudo entry 1BMM. Several entries can be removed
                    // by one event, one after another.
                    if (MainData.List_PartItem.FindIndex((PartItem x) => (x.MainDevice == "VID_1B1C&PID_1BMM")) > -1 && PID_List.IndexOf("VID_1B1C&PID_1BMM") < 0)
                    {
                        index = MainData.VerifySupportDevice(1, "VID_1B1C&PID_1BMM");
                        CorsairDeviceRemove(index, "VID_1B1C&PID_1BMM");
                    }
                    // The VID_1B1C branch never reaches the generic removal below.
                    return;
                }
                // Uindex is the List_PartItem position to remove. It is captured by the posted
                // lambdas, which may overwrite it from a button tag.
                int Uindex = -1;
                // Reused by the posted UI work to hand the removed index to ChangeAllLists.
                List<int> indexs = new List<int>();
                // Mode 1 is the removal mode of VerifySupportDevice, the same mode every rejection
                // path on arrival uses. A result of -1 or below means no index was returned for
                // ID.
                Uindex = MainData.VerifySupportDevice(1, ID);
                // Fallback when no index came back: the whole lookup and removal moves onto the UI
                // thread, where the stack buttons can be read to find the entry.
                if (Uindex <= -1)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                    {
                        // bFound tells whether any stack button's tag contains ID; without a match
                        // nothing below runs.
                        bool bFound = false;
                        // StackButtonArray may be null before the buttons are built; in that case
                        // bFound stays false and the event has no effect.
                        if (StackButtonArray != null)
                        {
                            for (int k = 0; k < StackButtonArray.Length; k++)
                            {
                                // The match is a substring test on the tag, so the first button
                                // whose tag contains ID anywhere wins; empty slots are skipped.
                                if (StackButtonArray[k] != null && StackButtonArray[k].stack_button.Tag.ToString().IndexOf(ID) > -1)
                                {
                                    bFound = true;
                                    // Tags are '|'-separated, and the third field is read as the
                                    // List_PartItem index. A non-numeric field makes
                                    // Convert.ToInt32 throw inside the dispatcher callback.
                                    string[] tagParts = StackButtonArray[k].stack_button.Tag.ToString().Split('|');
                                    Uindex = Convert.ToInt32(tagParts[2]);
                                    break;
                                }
                            }
                        }
                        // The index taken from the tag is bounds-checked against the current list,
                        // so a stale tag pointing past the end changes nothing.
                        if (bFound && Uindex > -1 && Uindex < MainData.List_PartItem.Count)
                        {
                            // The 0B41 device owns two consecutive list entries, and they are
                            // removed together only when the entry at Uindex is the one whose
                            // ShowName contains "Top".
                            if (ID.Equals("VID_0DB0&PID_0B41"))
                            {
                                if (MainData.List_PartItem[Uindex].ShowName.Contains("Top"))
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    // The second RemoveAt uses the same index because the first
                                    // one shifts the following entry down. Example: [A, Top,
                                    // Other, B] with Uindex 1 becomes [A, Other, B] and then [A,
                                    // B].
                                    MainData.List_PartItem.RemoveAt(Uindex);
                                    MainData.List_PartItem.RemoveAt(Uindex);
                                }
                            }
                            else
                            {
                                // Every other device owns exactly one entry.
                                MainData.List_PartItem.RemoveAt(Uindex);
                            }
                            // Rewrites each PartItem.Index to its new position so that stored
                            // indexes keep matching list order after the removal. Example:
                            // removing position 1 of four makes the old 2 and 3 become 1 and 2.
                            for (int n = 0; n < MainData.List_PartItem.Count; n++)
                            {
                                MainData.List_PartItem[n].Index = n;
                            }
                            // Sets the shared iUSB_Flag to 1 before the follow-up UI work is
                            // queued; the arrival path sets the same flag.
                            iUSB_Flag = 1;
                            // A second BeginInvoke from inside a dispatcher callback queues the
                            // display refresh after the current callback, instead of running it
                            // inline.
                            Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                            {
                                // The sync worker threads are stopped before the lists and panels
                                // change and restarted after, so they never run while these
                                // structures are being rebuilt.
                                CheckSupportAmbientLink();
                                StopAllSyncThread();
                                // indexs is cleared first because the same captured list object
                                // could otherwise still hold an older value.
                                indexs.Clear();
                                indexs.Add(Uindex);
                                // ChangeAllLists(Uindex) is called twice for the paired 0B41
                                // device, once per removed entry, and once for everything else.
                                ChangeAllLists(indexs, -1);
                                if (ID == "VID_0DB0&PID_0B41")
                                {
                                    ChangeAllLists(Uindex);
                                    ChangeAllLists(Uindex);
                                }
                                else
                                {
                                    ChangeAllLists(Uindex);
                                }
                                // MainStyle picks which sync panel is on screen; only that panel's
                                // device silhouette is updated. A MainStyle with no case, or a
                                // panel that is null, leaves every panel unchanged.
                                switch (MainStyle)
                                {
                                    // CheckSupportDevice maps ID to a type code; the matching Path
                                    // on the panel is made transparent so the removed device type
                                    // no longer shows. Panel_Sync0 is the only panel with fan
                                    // (T09) and board (T10/T11) paths.
                                    case 0:
                                        if (Panel_Sync0 != null)
                                        {
                                            // Code to path on this panel: T06 keyboard, T07 mouse,
                                            // T08 headset, T09 fan, T0A mousepad, T0B headset
                                            // stand, T0C and T0E monitor, T0D hub, T10 and T11
                                            // board. Other codes change nothing.
                                            switch (MainData.CheckSupportDevice(ID))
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
                                                case "T09":
                                                    Panel_Sync0.Path_fan.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0A":
                                                    Panel_Sync0.Path_mousepad.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0B":
                                                    Panel_Sync0.Path_headset_stand.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync0.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync0.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                                case "T10":
                                                case "T11":
                                                    Panel_Sync0.Path_mb.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    // Panels 1 to 10 and 12 to 14 share one mapping: keyboard,
                                    // mouse, headset, mousepad, headset stand, monitor (T0C or
                                    // T0E) and hub. Fan and board codes are not handled on them.
                                    case 1:
                                        if (Panel_Sync1 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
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
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync1.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync1.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    // Same mapping as panel 1, applied to Panel_Sync2.
                                    case 2:
                                        if (Panel_Sync2 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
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
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync2.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync2.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    // Same mapping as panel 1, applied to Panel_Sync3.
                                    case 3:
                                        if (Panel_Sync3 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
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
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync3.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync3.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    // Same mapping as panel 1, applied to Panel_Sync4.
                                    case 4:
                                        if (Panel_Sync4 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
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
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync4.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync4.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    // Same mapping as panel 1, applied to Panel_Sync5.
                                    case 5:
                                        if (Panel_Sync5 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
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
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync5.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync5.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    // Same mapping as panel 1, applied to Panel_Sync6.
                                    case 6:
                                        if (Panel_Sync6 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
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
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync6.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync6.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    // Same mapping as panel 1, applied to Panel_Sync7.
                                    case 7:
                                        if (Panel_Sync7 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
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
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync7.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync7.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    // Same mapping as panel 1, applied to Panel_Sync8.
                                    case 8:
                                        if (Panel_Sync8 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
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
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync8.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync8.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    // Same mapping as panel 1, applied to Panel_Sync9.
                                    case 9:
                                        if (Panel_Sync9 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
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
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync9.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync9.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    // Same mapping as panel 1, applied to Panel_Sync10.
                                    case 10:
                                        if (Panel_Sync10 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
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
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync10.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync10.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    // Panel_Sync11 only has mouse (T07) and headset (T08) paths,
                                    // so removing any other device type leaves this panel as it
                                    // is.
                                    case 11:
                                        if (Panel_Sync11 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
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
                                    // Same mapping as panel 1, applied to Panel_Sync12.
                                    case 12:
                                        if (Panel_Sync12 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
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
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync12.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync12.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    // Same mapping as panel 1, applied to Panel_Sync13.
                                    case 13:
                                        if (Panel_Sync13 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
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
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync13.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync13.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    // Same mapping as panel 1, applied to Panel_Sync14.
                                    case 14:
                                        if (Panel_Sync14 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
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
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync14.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync14.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    // Panel_Sync15 handles only keyboard, mouse and headset; a
                                    // null panel leaves the outer switch through the early break.
                                    case 15:
                                        if (Panel_Sync15 == null)
                                        {
                                            break;
                                        }
                                        switch (MainData.CheckSupportDevice(ID))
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
                                        break;
                                }
                                // Restarts the sync threads stopped above, now that the lists
                                // reflect the removal.
                                StartAllSyncThread();
                                // The last tag field tells ModifyButtonArray how many entries the
                                // button stood for: 2 for the paired 0B41 device, 1 otherwise.
                                // Mode 1 is the removal call; the arrival path uses 0.
                                if (ID.Equals("VID_0DB0&PID_0B41"))
                                {
                                    ModifyButtonArray(1, ID + "|" + Uindex.ToString() + "|2", "");
                                }
                                else
                                {
                                    ModifyButtonArray(1, ID + "|" + Uindex.ToString() + "|1", "");
                                }
                                // IconCount tracks the number of device buttons and is passed to
                                // ChangeZone to relayout StackButtonArray; the arrival path adds
                                // one to it.
                                IconCount--;
                                ChangeZone(IconCount, StackButtonArray);
                                // A selection after the removed slot moves down by the number of
                                // entries removed. Example: selection 3 and removal at 1 gives 2,
                                // or 1 for the two-entry 0B41 device.
                                if (CurrentPartIndex > Uindex)
                                {
                                    if (ID == "VID_0DB0&PID_0B41")
                                    {
                                        CurrentPartIndex -= 2;
                                    }
                                    else
                                    {
                                        CurrentPartIndex--;
                                    }
                                }
                                // If the selected button belonged to the removed device and All
                                // Sync is not checked, selection jumps to the first remaining
                                // button, or the panel closes when no button is left.
                                if (CurrentPartTag.IndexOf(ID) > -1 && !AllSync.IsChecked.Value)
                                {
                                    if (StackButtonArray[0] != null)
                                    {
                                        CurrentPartIndex = 0;
                                        // Starts at index 1 instead of 0 when more than one entry
                                        // exists, the LED value PerKey_AllSync is "1", and the
                                        // first entry's MainDevice is PID_1565 or PID_1601.
                                        if (MainData.List_PartItem.Count > 1 && MainData.GetRegKey("LED", "PerKey_AllSync") == "1" && (MainData.List_PartItem[0].MainDevice == "VID_1462&PID_1565" || MainData.List_PartItem[0].MainDevice == "VID_1462&PID_1601"))
                                        {
                                            CurrentPartIndex = 1;
                                        }
                                        stack_button_Click(StackButtonArray[CurrentPartIndex].stack_button, null);
                                    }
                                    else
                                    {
                                        Button_Close_Click();
                                    }
                                }
                                // If the All Sync toggle is hidden but still checked, the same
                                // reselection runs so the view does not stay on the removed
                                // device.
                                if (AllSync.Visibility == Visibility.Hidden && AllSync.IsChecked.Value)
                                {
                                    if (StackButtonArray[0] != null)
                                    {
                                        CurrentPartIndex = 0;
                                        if (MainData.List_PartItem.Count > 1 && MainData.GetRegKey("LED", "PerKey_AllSync") == "1" && (MainData.List_PartItem[0].MainDevice == "VID_1462&PID_1565" || MainData.List_PartItem[0].MainDevice == "VID_1462&PID_1601"))
                                        {
                                            CurrentPartIndex = 1;
                                        }
                                        stack_button_Click(StackButtonArray[CurrentPartIndex].stack_button, null);
                                    }
                                    else
                                    {
                                        Button_Close_Click();
                                    }
                                }
                                // Builds the status string as "ML_" plus 1 or 0 for a non-empty
                                // list, then ";" and a label, then ";AB_1" or ";AB_0". Example:
                                // two entries left and no ambient-link devices give "ML_1;<Mystic
                                // Light label>;AB_0".
                                DataCenter.str_device = "ML_";
                                DataCenter.str_device += ((MainData.List_PartItem.Count > 0) ? "1" : "0");
                                // Only on the Alpha platform with an empty list can the
                                // ambient-link layout replace the device profiles; every other
                                // case takes the Mystic Light label path.
                                if (MainData.List_PartItem.Count <= 0 && DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.Alpha)
                                {
                                    // With ambient-link devices available, the three
                                    // device-profile radio buttons are hidden and the ambient mode
                                    // and game-sync controls are shown.
                                    if (MainData.CheckAmbientLinkList())
                                    {
                                        RadioButton_MainDevicesProfile1.Visibility = Visibility.Collapsed;
                                        RadioButton_MainDevicesProfile2.Visibility = Visibility.Collapsed;
                                        RadioButton_MainDevicesProfile3.Visibility = Visibility.Collapsed;
                                        RadioButton_MainAmbientMode.Visibility = Visibility.Visible;
                                        // A checked device profile that is about to be hidden
                                        // hands its check to the ambient-mode radio button, so one
                                        // visible mode stays selected.
                                        if (RadioButton_MainDevicesProfile1.IsChecked == true || RadioButton_MainDevicesProfile2.IsChecked == true || RadioButton_MainDevicesProfile3.IsChecked == true)
                                        {
                                            RadioButton_MainAmbientMode.IsChecked = true;
                                        }
                                        Img_AmbientLinkTag.Visibility = Visibility.Visible;
                                        Img_GameSync.Visibility = Visibility.Visible;
                                        tbx_GameSync.Visibility = Visibility.Visible;
                                        GameSyncCheck.Visibility = Visibility.Visible;
                                        RadioButton_MainGameSync.Visibility = Visibility.Visible;
                                        RadioButton_MainAmbientLink.Visibility = Visibility.Visible;
                                        // The "ML_0" prefix built above is replaced with "ML_1"
                                        // and the ambient-link label, so MainUI still shows a live
                                        // entry.
                                        DataCenter.str_device = "ML_1;" + TryFindResource("StringLabelAmbientLink");
                                        DataCenter.DisplayName = new string[] { TryFindResource("StringLabelAmbientLink") as string };
                                    }
                                    else
                                    {
                                        // No ambient-link devices: the Mystic Light label is
                                        // appended, and the ambient light toggle is unchecked and
                                        // closed.
                                        DataCenter.str_device = DataCenter.str_device + ";" + TryFindResource("StringLabelMysticLight");
                                        DataCenter.DisplayName = new string[] { TryFindResource("StringLabelMysticLight") as string };
                                        AmbientLight.IsChecked = false;
                                        AmbientLight_Close();
                                        test.Visibility = Visibility.Collapsed;
                                    }
                                }
                                else
                                {
                                    // A non-empty list or a non-Alpha platform always uses the
                                    // Mystic Light label and turns the ambient light option off.
                                    DataCenter.str_device = DataCenter.str_device + ";" + TryFindResource("StringLabelMysticLight");
                                    DataCenter.DisplayName = new string[] { TryFindResource("StringLabelMysticLight") as string };
                                    AmbientLight.IsChecked = false;
                                    AmbientLight_Close();
                                    test.Visibility = Visibility.Collapsed;
                                }
                                // The AB suffix comes from a fresh CheckAmbientLinkList call made
                                // after the layout choice above.
                                DataCenter.str_device += (MainData.CheckAmbientLinkList() ? ";AB_1" : ";AB_0");
                                // A fixed 8-byte prefix is sent ahead of the status text; its byte
                                // values are passed through unchanged.
                                byte[] _data_header = new byte[8]
                                {
                                 3,
                                 0,
                                 0,
                                 1,
                                 byte.MaxValue,
                                 byte.MaxValue,
                                 byte.MaxValue,
                                 1
                                };
                                // Resize keeps the first eight bytes and grows the array to fit
                                // the text, and Copy places the UTF-8 bytes from offset 8 on.
                                // Example: a 20-byte string makes a 28-byte message.
                                byte[] _str_device_data = Encoding.UTF8.GetBytes(DataCenter.str_device);
                                Array.Resize(ref _data_header, 8 + _str_device_data.Length);
                                Array.Copy(_str_device_data, 0, _data_header, 8, _str_device_data.Length);
                                // The message goes to the MainUI endpoint, and the same string is
                                // stored under LED/Show_ML_AB.
                                DataCenter.Transfer_ToUI("MainUI", _data_header);
                                MainData.SetRegKey("LED", "Show_ML_AB", DataCenter.str_device, RegistryValueKind.String);
                            }));
                        }
                    }));
                    // The fallback branch ends here; its removal happens entirely inside the
                    // posted callback.
                    return;
                }
                // An index at or past the end of the list means there is nothing to remove, so the
                // event is ignored.
                if (Uindex >= MainData.List_PartItem.Count)
                {
                    return;
                }
                // Direct path, mirroring the fallback: the paired 0B41 entries are removed only
                // from their "Top" entry. This runs on the calling thread, before any UI work is
                // queued.
                if (ID.Equals("VID_0DB0&PID_0B41"))
                {
                    if (MainData.List_PartItem[Uindex].ShowName.Contains("Top"))
                    {
                        // VerifySupportDevice is called in mode 1 again before the two entries are
                        // removed, as in the fallback branch.
                        MainData.VerifySupportDevice(1, ID);
                        MainData.List_PartItem.RemoveAt(Uindex);
                        MainData.List_PartItem.RemoveAt(Uindex);
                    }
                }
                else
                {
                    // Single-entry devices lose exactly their own position.
                    MainData.List_PartItem.RemoveAt(Uindex);
                }
                // Renumbers the remaining entries so that each Index equals its position again.
                for (int i2 = 0; i2 < MainData.List_PartItem.Count; i2++)
                {
                    MainData.List_PartItem[i2].Index = i2;
                }
                // Same flag and UI refresh as the fallback branch. Here Uindex was fixed before
                // posting and is not re-read from a button tag.
                iUSB_Flag = 1;
                Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                {
                    // Ambient-link support is checked again, then the sync threads are paused
                    // while the lists are rebuilt.
                    CheckSupportAmbientLink();
                    StopAllSyncThread();
                    indexs.Clear();
                    indexs.Add(Uindex);
                    // ChangeAllLists takes the one-element index list and -1 first, then the
                    // per-entry ChangeAllLists(Uindex) calls.
                    ChangeAllLists(indexs, -1);
                    if (ID == "VID_0DB0&PID_0B41")
                    {
                        ChangeAllLists(Uindex);
                        ChangeAllLists(Uindex);
                    }
                    else
                    {
                        ChangeAllLists(Uindex);
                    }
                    // Same per-panel clearing as in the fallback branch, chosen by MainStyle.
                    switch (MainStyle)
                    {
                        // Panel_Sync0 again covers the fan and board codes besides the shared set.
                        case 0:
                            if (Panel_Sync0 != null)
                            {
                                switch (MainData.CheckSupportDevice(ID))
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
                                    case "T09":
                                        Panel_Sync0.Path_fan.Fill = Brushes.Transparent;
                                        break;
                                    case "T0A":
                                        Panel_Sync0.Path_mousepad.Fill = Brushes.Transparent;
                                        break;
                                    case "T0B":
                                        Panel_Sync0.Path_headset_stand.Fill = Brushes.Transparent;
                                        break;
                                    case "T0C":
                                    case "T0E":
                                        Panel_Sync0.Path_monitor.Fill = Brushes.Transparent;
                                        break;
                                    case "T0D":
                                        Panel_Sync0.Path_hub.Fill = Brushes.Transparent;
                                        break;
                                    case "T10":
                                    case "T11":
                                        Panel_Sync0.Path_mb.Fill = Brushes.Transparent;
                                        break;
                                }
                            }
                            break;
                        // Shared mapping without fan or board paths, applied to Panel_Sync1.
                        case 1:
                            if (Panel_Sync1 != null)
                            {
                                switch (MainData.CheckSupportDevice(ID))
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
                                    case "T0C":
                                    case "T0E":
                                        Panel_Sync1.Path_monitor.Fill = Brushes.Transparent;
                                        break;
                                    case "T0D":
                                        Panel_Sync1.Path_hub.Fill = Brushes.Transparent;
                                        break;
                                }
                            }
                            break;
                        // Shared mapping, applied to Panel_Sync2.
                        case 2:
                            if (Panel_Sync2 != null)
                            {
                                switch (MainData.CheckSupportDevice(ID))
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
                                    case "T0C":
                                    case "T0E":
                                        Panel_Sync2.Path_monitor.Fill = Brushes.Transparent;
                                        break;
                                    case "T0D":
                                        Panel_Sync2.Path_hub.Fill = Brushes.Transparent;
                                        break;
                                }
                            }
                            break;
                        // Shared mapping, applied to Panel_Sync3.
                        case 3:
                            if (Panel_Sync3 != null)
                            {
                                switch (MainData.CheckSupportDevice(ID))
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
                                    case "T0C":
                                    case "T0E":
                                        Panel_Sync3.Path_monitor.Fill = Brushes.Transparent;
                                        break;
                                    case "T0D":
                                        Panel_Sync3.Path_hub.Fill = Brushes.Transparent;
                                        break;
                                }
                            }
                            break;
                        // Shared mapping, applied to Panel_Sync4.
                        case 4:
                            if (Panel_Sync4 != null)
                            {
                                switch (MainData.CheckSupportDevice(ID))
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
                                    case "T0C":
                                    case "T0E":
                                        Panel_Sync4.Path_monitor.Fill = Brushes.Transparent;
                                        break;
                                    case "T0D":
                                        Panel_Sync4.Path_hub.Fill = Brushes.Transparent;
                                        break;
                                }
                            }
                            break;
                        // Shared mapping, applied to Panel_Sync5.
                        case 5:
                            if (Panel_Sync5 != null)
                            {
                                switch (MainData.CheckSupportDevice(ID))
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
                                    case "T0C":
                                    case "T0E":
                                        Panel_Sync5.Path_monitor.Fill = Brushes.Transparent;
                                        break;
                                    case "T0D":
                                        Panel_Sync5.Path_hub.Fill = Brushes.Transparent;
                                        break;
                                }
                            }
                            break;
                        // Shared mapping, applied to Panel_Sync6.
                        case 6:
                            if (Panel_Sync6 != null)
                            {
                                switch (MainData.CheckSupportDevice(ID))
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
                                    case "T0C":
                                    case "T0E":
                                        Panel_Sync6.Path_monitor.Fill = Brushes.Transparent;
                                        break;
                                    case "T0D":
                                        Panel_Sync6.Path_hub.Fill = Brushes.Transparent;
                                        break;
                                }
                            }
                            break;
                        // Shared mapping, applied to Panel_Sync7.
                        case 7:
                            if (Panel_Sync7 != null)
                            {
                                switch (MainData.CheckSupportDevice(ID))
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
                                    case "T0C":
                                    case "T0E":
                                        Panel_Sync7.Path_monitor.Fill = Brushes.Transparent;
                                        break;
                                    case "T0D":
                                        Panel_Sync7.Path_hub.Fill = Brushes.Transparent;
                                        break;
                                }
                            }
                            break;
                        // Shared mapping, applied to Panel_Sync8.
                        case 8:
                            if (Panel_Sync8 != null)
                            {
                                switch (MainData.CheckSupportDevice(ID))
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
                                    case "T0C":
                                    case "T0E":
                                        Panel_Sync8.Path_monitor.Fill = Brushes.Transparent;
                                        break;
                                    case "T0D":
                                        Panel_Sync8.Path_hub.Fill = Brushes.Transparent;
                                        break;
                                }
                            }
                            break;
                        // Shared mapping, applied to Panel_Sync9.
                        case 9:
                            if (Panel_Sync9 != null)
                            {
                                switch (MainData.CheckSupportDevice(ID))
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
                                    case "T0C":
                                    case "T0E":
                                        Panel_Sync9.Path_monitor.Fill = Brushes.Transparent;
                                        break;
                                    case "T0D":
                                        Panel_Sync9.Path_hub.Fill = Brushes.Transparent;
                                        break;
                                }
                            }
                            break;
                        // Shared mapping, applied to Panel_Sync10.
                        case 10:
                            if (Panel_Sync10 != null)
                            {
                                switch (MainData.CheckSupportDevice(ID))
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
                                    case "T0C":
                                    case "T0E":
                                        Panel_Sync10.Path_monitor.Fill = Brushes.Transparent;
                                        break;
                                    case "T0D":
                                        Panel_Sync10.Path_hub.Fill = Brushes.Transparent;
                                        break;
                                }
                            }
                            break;
                        // Only mouse and headset paths exist on Panel_Sync11.
                        case 11:
                            if (Panel_Sync11 != null)
                            {
                                switch (MainData.CheckSupportDevice(ID))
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
                        // Shared mapping, applied to Panel_Sync12.
                        case 12:
                            if (Panel_Sync12 != null)
                            {
                                switch (MainData.CheckSupportDevice(ID))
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
                                    case "T0C":
                                    case "T0E":
                                        Panel_Sync12.Path_monitor.Fill = Brushes.Transparent;
                                        break;
                                    case "T0D":
                                        Panel_Sync12.Path_hub.Fill = Brushes.Transparent;
                                        break;
                                }
                            }
                            break;
                        // Shared mapping, applied to Panel_Sync13.
                        case 13:
                            if (Panel_Sync13 != null)
                            {
                                switch (MainData.CheckSupportDevice(ID))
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
                                    case "T0C":
                                    case "T0E":
                                        Panel_Sync13.Path_monitor.Fill = Brushes.Transparent;
                                        break;
                                    case "T0D":
                                        Panel_Sync13.Path_hub.Fill = Brushes.Transparent;
                                        break;
                                }
                            }
                            break;
                        // Shared mapping, applied to Panel_Sync14.
                        case 14:
                            if (Panel_Sync14 != null)
                            {
                                switch (MainData.CheckSupportDevice(ID))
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
                                    case "T0C":
                                    case "T0E":
                                        Panel_Sync14.Path_monitor.Fill = Brushes.Transparent;
                                        break;
                                    case "T0D":
                                        Panel_Sync14.Path_hub.Fill = Brushes.Transparent;
                                        break;
                                }
                            }
                            break;
                        // Keyboard, mouse and headset only; a null panel exits through the early
                        // break.
                        case 15:
                            if (Panel_Sync15 == null)
                            {
                                break;
                            }
                            switch (MainData.CheckSupportDevice(ID))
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
                            break;
                    }
                    // The sync threads resume after the panels are updated.
                    StartAllSyncThread();
                    // The button is removed with count 2 for the paired device and 1 otherwise,
                    // matching how many list entries it covered.
                    if (ID.Equals("VID_0DB0&PID_0B41"))
                    {
                        ModifyButtonArray(1, ID + "|" + Uindex.ToString() + "|2", "");
                    }
                    else
                    {
                        ModifyButtonArray(1, ID + "|" + Uindex.ToString() + "|1", "");
                    }
                    // One button less, then the zone layout is recomputed from the new count.
                    IconCount--;
                    ChangeZone(IconCount, StackButtonArray);
                    // The selection is shifted down by the number of entries removed ahead of it,
                    // as in the fallback branch.
                    if (CurrentPartIndex > Uindex)
                    {
                        if (ID == "VID_0DB0&PID_0B41")
                        {
                            CurrentPartIndex -= 2;
                        }
                        else
                        {
                            CurrentPartIndex--;
                        }
                    }
                    // Reselects the first remaining button when the removed device was the
                    // selected one and All Sync is off. Unlike the fallback branch, exceptions
                    // from the click handler are ignored here.
                    if (CurrentPartTag.IndexOf(ID) > -1 && !AllSync.IsChecked.Value)
                    {
                        if (StackButtonArray[0] != null)
                        {
                            CurrentPartIndex = 0;
                            // Same rule for starting at index 1 when PerKey_AllSync is "1" and the
                            // first entry is PID_1565 or PID_1601.
                            if (MainData.List_PartItem.Count > 1 && MainData.GetRegKey("LED", "PerKey_AllSync") == "1" && (MainData.List_PartItem[0].MainDevice == "VID_1462&PID_1565" || MainData.List_PartItem[0].MainDevice == "VID_1462&PID_1601"))
                            {
                                CurrentPartIndex = 1;
                            }
                            try
                            {
                                stack_button_Click(StackButtonArray[CurrentPartIndex].stack_button, null);
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            Button_Close_Click();
                        }
                    }
                    // The hidden-but-checked All Sync case reselects the same way; exceptions from
                    // the click are ignored.
                    if (AllSync.Visibility == Visibility.Hidden && AllSync.IsChecked.Value)
                    {
                        if (StackButtonArray[0] != null)
                        {
                            CurrentPartIndex = 0;
                            if (MainData.List_PartItem.Count > 1 && MainData.GetRegKey("LED", "PerKey_AllSync") == "1" && (MainData.List_PartItem[0].MainDevice == "VID_1462&PID_1565" || MainData.List_PartItem[0].MainDevice == "VID_1462&PID_1601"))
                            {
                                CurrentPartIndex = 1;
                            }
                            try
                            {
                                stack_button_Click(StackButtonArray[CurrentPartIndex].stack_button, null);
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            Button_Close_Click();
                        }
                    }
                    // The status string is rebuilt by the same rules as the fallback branch: "ML_"
                    // plus 1 or 0, a label, and an AB suffix.
                    DataCenter.str_device = "ML_";
                    DataCenter.str_device += ((MainData.List_PartItem.Count > 0) ? "1" : "0");
                    // Only the Alpha platform with no entries left considers switching to the
                    // ambient-link layout.
                    if (MainData.List_PartItem.Count <= 0 && DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.Alpha)
                    {
                        if (MainData.CheckAmbientLinkList())
                        {
                            RadioButton_MainDevicesProfile1.Visibility = Visibility.Collapsed;
                            RadioButton_MainDevicesProfile2.Visibility = Visibility.Collapsed;
                            RadioButton_MainDevicesProfile3.Visibility = Visibility.Collapsed;
                            RadioButton_MainAmbientMode.Visibility = Visibility.Visible;
                            // Moves a checked profile over to ambient mode before those profile
                            // buttons vanish.
                            if (RadioButton_MainDevicesProfile1.IsChecked == true || RadioButton_MainDevicesProfile2.IsChecked == true || RadioButton_MainDevicesProfile3.IsChecked == true)
                            {
                                RadioButton_MainAmbientMode.IsChecked = true;
                            }
                            Img_AmbientLinkTag.Visibility = Visibility.Visible;
                            Img_GameSync.Visibility = Visibility.Visible;
                            tbx_GameSync.Visibility = Visibility.Visible;
                            GameSyncCheck.Visibility = Visibility.Visible;
                            RadioButton_MainGameSync.Visibility = Visibility.Visible;
                            RadioButton_MainAmbientLink.Visibility = Visibility.Visible;
                            // The ambient-link label replaces the "ML_0" text with "ML_1" so
                            // MainUI keeps the entry visible.
                            DataCenter.str_device = "ML_1;" + TryFindResource("StringLabelAmbientLink");
                            DataCenter.DisplayName = new string[] { TryFindResource("StringLabelAmbientLink") as string };
                        }
                        else
                        {
                            // Without ambient-link devices the Mystic Light label is used and
                            // ambient light is switched off.
                            DataCenter.str_device = DataCenter.str_device + ";" + TryFindResource("StringLabelMysticLight");
                            DataCenter.DisplayName = new string[] { TryFindResource("StringLabelMysticLight") as string };
                            AmbientLight.IsChecked = false;
                            AmbientLight_Close();
                            test.Visibility = Visibility.Collapsed;
                        }
                    }
                    else
                    {
                        // The normal case after removal: the Mystic Light label, with the ambient
                        // light feature closed.
                        DataCenter.str_device = DataCenter.str_device + ";" + TryFindResource("StringLabelMysticLight");
                        DataCenter.DisplayName = new string[] { TryFindResource("StringLabelMysticLight") as string };
                        AmbientLight.IsChecked = false;
                        AmbientLight_Close();
                        test.Visibility = Visibility.Collapsed;
                    }
                    // Appends ";AB_1" or ";AB_0" from the current ambient-link list.
                    DataCenter.str_device += (MainData.CheckAmbientLinkList() ? ";AB_1" : ";AB_0");
                    // The same fixed 8-byte prefix as every status message sent from this handler.
                    byte[] _data_header = new byte[8]
                    {
                     3,
                     0,
                     0,
                     1,
                     byte.MaxValue,
                     byte.MaxValue,
                     byte.MaxValue,
                     1
                    };
                    // The text bytes follow the prefix at offset 8 after resizing.
                    byte[] _str_device_data = Encoding.UTF8.GetBytes(DataCenter.str_device);
                    Array.Resize(ref _data_header, 8 + _str_device_data.Length);
                    Array.Copy(_str_device_data, 0, _data_header, 8, _str_device_data.Length);
                    // Pushes the message to MainUI and persists the same string in the registry.
                    DataCenter.Transfer_ToUI("MainUI", _data_header);
                    MainData.SetRegKey("LED", "Show_ML_AB", DataCenter.str_device, RegistryValueKind.String);
                }));
            }
            else
            {
                // Arrival pre-checks: each case can return to drop the event, wait for the device
                // to settle, or map ID onto the ID the list uses. IDs with no case fall through
                // unchanged.
                switch (ID)
                {
                    // The entry is added only when Init finds at least one unit of this model;
                    // otherwise the event is dropped.
                    case "VID_1038&PID_1126":
                        MainData.Device_PELRAVEL_MLC.Init();
                        if (MainData.Device_PELRAVEL_MLC.DeviceCount_MPG27 >= 1)
                        {
                            break;
                        }
                        return;
                    // Same re-count gate as above, keyed on DeviceCount_MPG34.
                    case "VID_1038&PID_1128":
                        MainData.Device_PELRAVEL_MLC.Init();
                        if (MainData.Device_PELRAVEL_MLC.DeviceCount_MPG34 >= 1)
                        {
                            break;
                        }
                        return;
                    // Both PIDs share the PID_1136 entry; the device is added only when either
                    // counter is at least 1.
                    case "VID_1038&PID_1136":
                    case "VID_1038&PID_1142":
                        ID = "VID_1038&PID_1136";
                        MainData.Device_PELRAVEL_MLC.Init();
                        if (MainData.Device_PELRAVEL_MLC.DeviceCount_MEG38 < 1 && MainData.Device_PELRAVEL_MLC.DeviceCount_MEG38_2 < 1)
                        {
                            return;
                        }
                        // Writes DWORD 2 to the "Apply" value under an external MEG381CQR_Knob
                        // key, starts the OLED button watcher that removal later stops, and sets
                        // LED/MEG38_UI to "1". Any exception here is ignored.
                        try
                        {
                            MainData.SetExternalKeyIntValue("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\MEG381CQR_Knob\\MysticLightSync\\", "Apply", 2, RegistryValueKind.DWord);
                            C_Watcher.StartWatcher(MEG38_OLEDBTNEventWatcher_EventArrived);
                            MainData.SetRegKey("LED", "MEG38_UI", "1", RegistryValueKind.String);
                        }
                        catch
                        {

                        }
                        break;
                    // Waits four seconds, then polls SSimulationData once a second for PID_0449,
                    // up to ten times. Found or not, ID becomes PID_0449, so the event is held for
                    // at most about fourteen seconds.
                    case "VID_18A5&PID_0448":
                    case "VID_18A5&PID_0449":
                        {
                            Thread.Sleep(4000);
                            int i = 0;
                            while (true)
                            {
                                // After ten unsuccessful polls the device is still added under
                                // PID_0449.
                                if (i >= 10)
                                {
                                    ID = "VID_18A5&PID_0449";
                                    break;
                                }
                                // Stops waiting as soon as the simulation data names PID_0449.
                                if (MainData.GetRegKey("LED", "SSimulationData").Contains("VID_18A5&PID_0449"))
                                {
                                    ID = "VID_18A5&PID_0449";
                                    break;
                                }
                                Thread.Sleep(1000);
                                i++;
                            }
                            break;
                        }
                    // Never added by this handler, mirroring the removal branch.
                    case "VID_1462&PID_3FA4":
                        return;
                    // Waits two seconds before continuing, with no further check; this ID's
                    // firmware is read later in the UI callback.
                    case "VID_0DB0&PID_0750":
                        {
                            Thread.Sleep(2000);
                            break;
                        }
                    // Both PIDs map to 0D3B. When Init fails the event is dropped.
                    case "VID_0DB0&PID_0D3B":
                    case "VID_0DB0&PID_0D3C":
                        if (Multimedia.Device_GM31W.Init())
                        {
                            Multimedia.Device_GM31W.GetVersion();
                            try
                            {
                                // Dropped unless SupportGearVersion accepts the firmware version
                                // under either the mouse or the dongle name.
                                if (!SupportGearVersion("GM31W_Mouse", Class_GM31W.Version) && !SupportGearVersion("GM31W_Dongle", Class_GM31W.Version))
                                {
                                    return;
                                }
                                // If the shared entry already exists, the LED value GM31W_GetVer
                                // is set to "True" and no second entry is made.
                                if (MainData.List_PartItem.FindIndex((PartItem x) => x.MainDevice == "VID_0DB0&PID_0D3B") > -1)
                                {
                                    MainData.SetRegKey("LED", "GM31W_GetVer", "True", RegistryValueKind.String);
                                    return;
                                }
                            }
                            catch
                            {
                                // Any exception during the checks drops the event.
                                return;
                            }
                            ID = "VID_0DB0&PID_0D3B";
                            break;
                        }
                        return;
                    // The value of the last List_FileContent line whose first comma field is
                    // "GM41" becomes the expected firmware; later matches overwrite earlier ones,
                    // and without a match the expected value stays empty.
                    case "VID_0DB0&PID_0D41":
                        if (Multimedia.Device_GM41.Init())
                        {
                            Multimedia.Device_GM41.GetVersion();
                            try
                            {
                                string FwVerStr = "";
                                foreach (string FileStr in DataCenter.List_FileContent)
                                {
                                    // DataCenter.Array_StrValue is shared state that each scan
                                    // below overwrites line by line; the current line's fields are
                                    // read through it.
                                    DataCenter.Array_StrValue = FileStr.Split(',');
                                    if (DataCenter.Array_StrValue[0] == "GM41")
                                    {
                                        FwVerStr = DataCenter.Array_StrValue[1];
                                    }
                                }
                                // Dropped when the firmware differs from the expected value or an
                                // entry for 0D41 already exists. Init failing also drops it.
                                if (!(Class_GM41.Version == FwVerStr) || MainData.List_PartItem.FindIndex((PartItem x) => x.MainDevice == "VID_0DB0&PID_0D41") > -1)
                                {
                                    return;
                                }
                            }
                            catch
                            {
                                return;
                            }
                            break;
                        }
                        return;
                    // Same firmware-line check as above, under "GM41W", and the PIDs are mapped
                    // onto 0D4B.
                    case "VID_0DB0&PID_0D4B":
                    case "VID_0DB0&PID_0D4C":
                        if (Multimedia.Device_GM41W.Init())
                        {
                            Multimedia.Device_GM41W.GetVersion();
                            try
                            {
                                string FwVerStr2 = "";
                                foreach (string FileStr2 in DataCenter.List_FileContent)
                                {
                                    DataCenter.Array_StrValue = FileStr2.Split(',');
                                    if (DataCenter.Array_StrValue[0] == "GM41W")
                                    {
                                        FwVerStr2 = DataCenter.Array_StrValue[1];
                                    }
                                }
                                if (!(Class_GM41W.Version == FwVerStr2) || MainData.List_PartItem.FindIndex((PartItem x) => x.MainDevice == "VID_0DB0&PID_0D4B") > -1)
                                {
                                    return;
                                }
                            }
                            catch
                            {
                                return;
                            }
                            ID = "VID_0DB0&PID_0D4B";
                            break;
                        }
                        return;
                    // Same gates as the 0D3B pair: a supported version under mouse or dongle, no
                    // existing entry (GM51W_GetVer is set to "True" if there is one), and ID
                    // mapped to 0D5B.
                    case "VID_0DB0&PID_0D5B":
                    case "VID_0DB0&PID_0D5C":
                        if (Multimedia.Device_GM51W.Init())
                        {
                            Multimedia.Device_GM51W.GetVersion();
                            try
                            {
                                if (!SupportGearVersion("GM51W_Mouse", Class_GM51W.Version) && !SupportGearVersion("GM51W_Dongle", Class_GM51W.Version))
                                {
                                    return;
                                }
                                if (MainData.List_PartItem.FindIndex((PartItem x) => x.MainDevice == "VID_0DB0&PID_0D5B") > -1)
                                {
                                    MainData.SetRegKey("LED", "GM51W_GetVer", "True", RegistryValueKind.String);
                                    return;
                                }
                            }
                            catch
                            {
                                return;
                            }
                            ID = "VID_0DB0&PID_0D5B";
                            break;
                        }
                        return;
                }
                // As on removal, any VID_1B1C event re-checks all five pseudo entries, here adding
                // those named in SSimulationData but missing from the list.
                if (ID.IndexOf("VID_1B1C") > -1)
                {
                    // Blocks, polling every 300 ms, until that LED value reads "Checked", then
                    // empties it so the next event waits again.
                    while (MainData.GetRegKey("LED", "CORSAIR Device") != "Checked")
                    {
                        Thread.Sleep(300);
                    }
                    MainData.SetRegKey("LED", "CORSAIR Device", "", RegistryValueKind.String);
                    // The current simulation data decides which pseudo entries should exist.
                    string PID_List = MainData.GetRegKey("LED", "SSimulationData");
                    int index = -1;
                    // Added when the list lacks the entry and SSimulationData names it. Mode 0 of
                    // VerifySupportDevice gives the index passed to the add helper.
                    if (MainData.List_PartItem.FindIndex((PartItem x) => (x.MainDevice == "VID_1B1C&PID_1BKB")) < 0 && PID_List.IndexOf("VID_1B1C&PID_1BKB") > -1)
                    {
                        index = MainData.VerifySupportDevice(0, "VID_1B1C&PID_1BKB");
                        CorsairDeviceAdd(index, "VID_1B1C&PID_1BKB");
                    }
                    // Same add rule for 1BMS.
                    if (MainData.List_PartItem.FindIndex((PartItem x) => (x.MainDevice == "VID_1B1C&PID_1BMS")) < 0 && PID_List.IndexOf("VID_1B1C&PID_1BMS") > -1)
                    {
                        index = MainData.VerifySupportDevice(0, "VID_1B1C&PID_1BMS");
                        CorsairDeviceAdd(index, "VID_1B1C&PID_1BMS");
                    }
                    // Same add rule for 1BHS.
                    if (MainData.List_PartItem.FindIndex((PartItem x) => (x.MainDevice == "VID_1B1C&PID_1BHS")) < 0 && PID_List.IndexOf("VID_1B1C&PID_1BHS") > -1)
                    {
                        index = MainData.VerifySupportDevice(0, "VID_1B1C&PID_1BHS");
                        CorsairDeviceAdd(index, "VID_1B1C&PID_1BHS");
                    }
                    // Same add rule for 1BST.
                    if (MainData.List_PartItem.FindIndex((PartItem x) => (x.MainDevice == "VID_1B1C&PID_1BST")) < 0 && PID_List.IndexOf("VID_1B1C&PID_1BST") > -1)
                    {
                        index = MainData.VerifySupportDevice(0, "VID_1B1C&PID_1BST");
                        CorsairDeviceAdd(index, "VID_1B1C&PID_1BST");
                    }
                    // Same add rule for 1BMM.
                    if (MainData.List_PartItem.FindIndex((PartItem x) => (x.MainDevice == "VID_1B1C&PID_1BMM")) < 0 && PID_List.IndexOf("VID_1B1C&PID_1BMM") > -1)
                    {
                        index = MainData.VerifySupportDevice(0, "VID_1B1C&PID_1BMM");
                        CorsairDeviceAdd(index, "VID_1B1C&PID_1BMM");
                    }
                    // The generic arrival code below is never reached for VID_1B1C.
                    return;
                }
                // UIndex is the index that mode 0 of VerifySupportDevice gives. The UI callback
                // may replace it, and it is later passed to GetPartItemByID.
                int UIndex = -1;
                UIndex = MainData.VerifySupportDevice(0, ID);
                // No index means the ID is not a supported device, and nothing changes.
                if (UIndex <= -1)
                {
                    return;
                }
                // Sets iUSB_Flag only when no stack button already carries this ID. This callback
                // is queued first, so at the same priority it runs before the larger one below.
                Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                {
                    bool bShown = false;
                    for (int j = 0; j < StackButtonArray.Length; j++)
                    {
                        if (StackButtonArray[j] != null && StackButtonArray[j].stack_button.Tag.ToString().IndexOf(ID) > -1)
                        {
                            bShown = true;
                            break;
                        }
                    }
                    if (!bShown)
                    {
                        iUSB_Flag = 1;
                    }
                }));
                // Chooses the button style from the ID and runs firmware checks for several
                // devices. An empty Style_Str means no button is added, and a return here leaves
                // only this callback.
                Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                {
                    CheckSupportAmbientLink();
                    string Style_Str = "";
                    // Each rejection in this switch calls VerifySupportDevice with mode 1 before
                    // returning, so the rejected device adds nothing to the list or the buttons.
                    switch (ID)
                    {
                        // IDs that need no check get the keyboard button style.
                        case "VID_2516&PID_003B":
                        case "VID_28DA&PID_1101":
                        case "VID_1532&PID_0221":
                        case "VID_0D22&PID_0B70":
                        case "VID_0D22&PID_0B80":
                        case "VID_0DB0&PID_0B40":
                        case "VID_0DB0&PID_0B50":
                        case "VID_0DB0&PID_0B60":
                        case "VID_0DB0&PID_0B30":
                        case "VID_1B1C&PID_1B20":
                        case "VID_1B1C&PID_1B2D":
                            Style_Str = "Style_Button_KeyBoard";
                            break;
                        // If Init fails, the break leaves Style_Str empty, so the entry is still
                        // appended below but gets no button.
                        case "VID_0DB0&PID_0B5A":
                            if (!Multimedia.Device_GK50LP.Init())
                            {
                                break;
                            }
                            Multimedia.Device_GK50LP.ReadFWVersion();
                            try
                            {
                                string FwVerStr14 = "";
                                // Expected firmware is the value of the last List_FileContent line
                                // whose first field is "GK50_LP"; no match leaves it empty.
                                foreach (string FileStr14 in DataCenter.List_FileContent)
                                {
                                    DataCenter.Array_StrValue = FileStr14.Split(',');
                                    if (DataCenter.Array_StrValue[0] == "GK50_LP")
                                    {
                                        FwVerStr14 = DataCenter.Array_StrValue[1];
                                    }
                                }
                                // Only an exact string match of the version read from the device
                                // keeps the keyboard style.
                                if (Class_GK50LP.Version == FwVerStr14)
                                {
                                    Style_Str = "Style_Button_KeyBoard";
                                    break;
                                }
                                // A version mismatch rejects the device.
                                MainData.VerifySupportDevice(1, ID);
                                return;
                            }
                            catch
                            {
                                // Any exception while reading or comparing also rejects it.
                                MainData.VerifySupportDevice(1, ID);
                                return;
                            }
                        // The paired keyboard gets the same Init and firmware gate under "GK41";
                        // on success both of its entries are appended below.
                        case "VID_0DB0&PID_0B41":
                            if (!Multimedia.Device_GK41.Init())
                            {
                                break;
                            }
                            Multimedia.Device_GK41.ReadFWVersion();
                            try
                            {
                                string FwVerStr11 = "";
                                foreach (string FileStr11 in DataCenter.List_FileContent)
                                {
                                    DataCenter.Array_StrValue = FileStr11.Split(',');
                                    if (DataCenter.Array_StrValue[0] == "GK41")
                                    {
                                        FwVerStr11 = DataCenter.Array_StrValue[1];
                                    }
                                }
                                if (Class_GK41.Version == FwVerStr11)
                                {
                                    Style_Str = "Style_Button_KeyBoard";
                                    break;
                                }
                                MainData.VerifySupportDevice(1, ID);
                                return;
                            }
                            catch
                            {
                                MainData.VerifySupportDevice(1, ID);
                                return;
                            }
                        // Same gate, with the expected version taken from the "GK50_Elite" line.
                        case "VID_0DB0&PID_0B5B":
                            if (!Multimedia.Device_GK50ELITE.Init())
                            {
                                break;
                            }
                            Multimedia.Device_GK50ELITE.ReadFWVersion();
                            try
                            {
                                string FwVerStr16 = "";
                                foreach (string FileStr16 in DataCenter.List_FileContent)
                                {
                                    DataCenter.Array_StrValue = FileStr16.Split(',');
                                    if (DataCenter.Array_StrValue[0] == "GK50_Elite")
                                    {
                                        FwVerStr16 = DataCenter.Array_StrValue[1];
                                    }
                                }
                                if (Class_GK50ELITE.Version == FwVerStr16)
                                {
                                    Style_Str = "Style_Button_KeyBoard";
                                    break;
                                }
                                MainData.VerifySupportDevice(1, ID);
                                return;
                            }
                            catch
                            {
                                MainData.VerifySupportDevice(1, ID);
                                return;
                            }
                        // Same gate, with the expected version taken from the "GK50_LPTKL" line.
                        case "VID_0DB0&PID_0B5C":
                            if (!Multimedia.Device_GK50LP_TKL.Init())
                            {
                                break;
                            }
                            Multimedia.Device_GK50LP_TKL.ReadFWVersion();
                            try
                            {
                                string FwVerStr17 = "";
                                foreach (string FileStr17 in DataCenter.List_FileContent)
                                {
                                    DataCenter.Array_StrValue = FileStr17.Split(',');
                                    if (DataCenter.Array_StrValue[0] == "GK50_LPTKL")
                                    {
                                        FwVerStr17 = DataCenter.Array_StrValue[1];
                                    }
                                }
                                if (Class_GK50LP_TKL.Version == FwVerStr17)
                                {
                                    Style_Str = "Style_Button_KeyBoard";
                                    break;
                                }
                                MainData.VerifySupportDevice(1, ID);
                                return;
                            }
                            catch
                            {
                                MainData.VerifySupportDevice(1, ID);
                                return;
                            }
                        // Same gate, with the expected version taken from the "GK71_Sonic" line.
                        case "VID_0DB0&PID_0B7A":
                            if (!Multimedia.Device_GK71.Init())
                            {
                                break;
                            }
                            Multimedia.Device_GK71.ReadFWVersion();
                            try
                            {
                                string FwVerStr18 = "";
                                foreach (string FileStr18 in DataCenter.List_FileContent)
                                {
                                    DataCenter.Array_StrValue = FileStr18.Split(',');
                                    if (DataCenter.Array_StrValue[0] == "GK71_Sonic")
                                    {
                                        FwVerStr18 = DataCenter.Array_StrValue[1];
                                    }
                                }
                                if (Class_GK71.Version == FwVerStr18)
                                {
                                    Style_Str = "Style_Button_KeyBoard";
                                    break;
                                }
                                MainData.VerifySupportDevice(1, ID);
                                return;
                            }
                            catch
                            {
                                MainData.VerifySupportDevice(1, ID);
                                return;
                            }
                        // If the external LED_FWUpdateSync value contains "0D60", the device is
                        // rejected. Otherwise the firmware read through GM70 must equal the "GM60"
                        // line.
                        case "VID_0D22&PID_0D60":
                            if (MainData.GetExternalKeyValue(MultiDeviceKey, "LED_FWUpdateSync").IndexOf("0D60") > -1)
                            {
                                MainData.VerifySupportDevice(1, ID);
                                return;
                            }
                            // activatingDevice(0) selects device 0 before getFirmwareVersion, and
                            // the number is compared as its ToString text. No try block surrounds
                            // these calls.
                            GM70.activatingDevice(0);
                            string FwVer100 = GM70.getFirmwareVersion().ToString();
                            string FwVerStr100 = "";
                            foreach (string FileStr100 in DataCenter.List_FileContent)
                            {
                                DataCenter.Array_StrValue = FileStr100.Split(',');
                                if (DataCenter.Array_StrValue[0] == "GM60")
                                {
                                    FwVerStr100 = DataCenter.Array_StrValue[1];
                                }
                            }
                            // A mismatch rejects the device; a match gives the mouse style.
                            if (FwVer100 != FwVerStr100)
                            {
                                MainData.VerifySupportDevice(1, ID);
                                return;
                            }
                            Style_Str = "Style_Button_Mouse";
                            break;
                        // Rejected while LED_FWUpdateSync mentions either 0D70 or 0D7A; the
                        // expected version comes from the "GM70_ND" line.
                        case "VID_0D22&PID_0D7A":
                            if (MainData.GetExternalKeyValue(MultiDeviceKey, "LED_FWUpdateSync").IndexOf("0D70") > -1 || MainData.GetExternalKeyValue(MultiDeviceKey, "LED_FWUpdateSync").IndexOf("0D7A") > -1)
                            {
                                MainData.VerifySupportDevice(1, ID);
                                return;
                            }
                            GM70.activatingDevice(0);
                            string FwVer101 = GM70.getFirmwareVersion().ToString();
                            string FwVerStr101 = "";
                            foreach (string FileStr101 in DataCenter.List_FileContent)
                            {
                                DataCenter.Array_StrValue = FileStr101.Split(',');
                                if (DataCenter.Array_StrValue[0] == "GM70_ND")
                                {
                                    FwVerStr101 = DataCenter.Array_StrValue[1];
                                }
                            }
                            if (FwVer101 != FwVerStr101)
                            {
                                MainData.VerifySupportDevice(1, ID);
                                return;
                            }
                            Style_Str = "Style_Button_Mouse";
                            break;
                        // Same update check on 0D70 or 0D7A, with the expected version from the
                        // "GM70_NDWL" line.
                        case "VID_0D22&PID_0D70":
                            if (MainData.GetExternalKeyValue(MultiDeviceKey, "LED_FWUpdateSync").IndexOf("0D70") > -1 || MainData.GetExternalKeyValue(MultiDeviceKey, "LED_FWUpdateSync").IndexOf("0D7A") > -1)
                            {
                                MainData.VerifySupportDevice(1, ID);
                                return;
                            }
                            GM70.activatingDevice(0);
                            string FwVer102 = GM70.getFirmwareVersion().ToString();
                            string FwVerStr102 = "";
                            foreach (string FileStr102 in DataCenter.List_FileContent)
                            {
                                DataCenter.Array_StrValue = FileStr102.Split(',');
                                if (DataCenter.Array_StrValue[0] == "GM70_NDWL")
                                {
                                    FwVerStr102 = DataCenter.Array_StrValue[1];
                                }
                            }
                            if (FwVer102 != FwVerStr102)
                            {
                                MainData.VerifySupportDevice(1, ID);
                                return;
                            }
                            Style_Str = "Style_Button_Mouse";
                            break;
                        // Rejected while LED_FWUpdateSync mentions 0D7B or 0D7C; the expected
                        // version comes from "GM70_TIWL".
                        case "VID_0D22&PID_0D7B":
                            if (MainData.GetExternalKeyValue(MultiDeviceKey, "LED_FWUpdateSync").IndexOf("0D7B") > -1 || MainData.GetExternalKeyValue(MultiDeviceKey, "LED_FWUpdateSync").IndexOf("0D7C") > -1)
                            {
                                MainData.VerifySupportDevice(1, ID);
                                return;
                            }
                            GM70.activatingDevice(0);
                            string FwVer103 = GM70.getFirmwareVersion().ToString();
                            string FwVerStr103 = "";
                            foreach (string FileStr103 in DataCenter.List_FileContent)
                            {
                                DataCenter.Array_StrValue = FileStr103.Split(',');
                                if (DataCenter.Array_StrValue[0] == "GM70_TIWL")
                                {
                                    FwVerStr103 = DataCenter.Array_StrValue[1];
                                }
                            }
                            if (FwVer103 != FwVerStr103)
                            {
                                MainData.VerifySupportDevice(1, ID);
                                return;
                            }
                            Style_Str = "Style_Button_Mouse";
                            break;
                        // Same update check on 0D7B or 0D7C, with the expected version from
                        // "GM70_TI".
                        case "VID_0D22&PID_0D7C":
                            if (MainData.GetExternalKeyValue(MultiDeviceKey, "LED_FWUpdateSync").IndexOf("0D7B") > -1 || MainData.GetExternalKeyValue(MultiDeviceKey, "LED_FWUpdateSync").IndexOf("0D7C") > -1)
                            {
                                MainData.VerifySupportDevice(1, ID);
                                return;
                            }
                            GM70.activatingDevice(0);
                            string FwVer104 = GM70.getFirmwareVersion().ToString();
                            string FwVerStr104 = "";
                            foreach (string FileStr104 in DataCenter.List_FileContent)
                            {
                                DataCenter.Array_StrValue = FileStr104.Split(',');
                                if (DataCenter.Array_StrValue[0] == "GM70_TI")
                                {
                                    FwVerStr104 = DataCenter.Array_StrValue[1];
                                }
                            }
                            if (FwVer104 != FwVerStr104)
                            {
                                MainData.VerifySupportDevice(1, ID);
                                return;
                            }
                            Style_Str = "Style_Button_Mouse";
                            break;
                        // Mouse IDs added with no firmware check.
                        case "VID_28DA&PID_3101":
                        case "VID_1532&PID_0060":
                        case "VID_0DB0&PID_0D20":
                        case "VID_1B1C&PID_1B1E":
                        case "VID_1B1C&PID_1B3E":
                        case "VID_1B1C&PID_1B34":
                            Style_Str = "Style_Button_Mouse";
                            break;
                        // Mouse style with no check. The saved-style rule further down also
                        // applies to this ID.
                        case "VID_0DB0&PID_0D08":
                            Style_Str = "Style_Button_Mouse";
                            break;
                        // Mouse style with no check, and the DM07_SaveStyle rule below applies.
                        case "VID_0DB0&PID_CD07":
                            Style_Str = "Style_Button_Mouse";
                            break;
                        // The firmware version is read without an Init call here, and the numeric
                        // version is compared as four upper-case hex digits: 0x0105 becomes
                        // "0105", which must equal the "GM20Elite" line.
                        case "VID_0DB0&PID_0D2E":
                            Multimedia.Device_GM20Elite.ReadFWVersion();
                            try
                            {
                                string FwVerStr105 = "";
                                foreach (string FileStr105 in DataCenter.List_FileContent)
                                {
                                    DataCenter.Array_StrValue = FileStr105.Split(',');
                                    if (DataCenter.Array_StrValue[0] == "GM20Elite")
                                    {
                                        FwVerStr105 = DataCenter.Array_StrValue[1];
                                    }
                                }
                                if (!(Class_Mouse_GM20Elite.Version.ToString("X4") == FwVerStr105))
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    return;
                                }
                                // After a match, isHIDOpened and isInit are reset to false on the
                                // device object.
                                Multimedia.Device_GM20Elite.isHIDOpened = false;
                                Multimedia.Device_GM20Elite.isInit = false;
                                Style_Str = "Style_Button_Mouse";
                            }
                            catch
                            {
                                MainData.VerifySupportDevice(1, ID);
                                return;
                            }
                            break;
                        // GM50_UILoadDataFromProfile_LED runs first, then Device_GM50.Version must
                        // equal the "GM50" line.
                        case "VID_0DB0&PID_0D50":
                            Multimedia.GM50_UILoadDataFromProfile_LED();
                            try
                            {
                                string FwVerStr106 = "";
                                foreach (string FileStr106 in DataCenter.List_FileContent)
                                {
                                    DataCenter.Array_StrValue = FileStr106.Split(',');
                                    if (DataCenter.Array_StrValue[0] == "GM50")
                                    {
                                        FwVerStr106 = DataCenter.Array_StrValue[1];
                                    }
                                }
                                if (!(Multimedia.Device_GM50.Version == FwVerStr106))
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    return;
                                }
                                Style_Str = "Style_Button_Mouse";
                            }
                            catch
                            {
                                MainData.VerifySupportDevice(1, ID);
                                return;
                            }
                            break;
                        // GM11 gate: a failed Init leaves Style_Str empty, and the firmware string
                        // must equal the "GM11" line.
                        case "VID_0DB0&PID_0D11":
                            if (!Multimedia.Device_GM11.Init())
                            {
                                break;
                            }
                            Multimedia.Device_GM11.GetFirmwareVersion();
                            try
                            {
                                string FwVerStr3 = "";
                                foreach (string FileStr3 in DataCenter.List_FileContent)
                                {
                                    DataCenter.Array_StrValue = FileStr3.Split(',');
                                    if (DataCenter.Array_StrValue[0] == "GM11")
                                    {
                                        FwVerStr3 = DataCenter.Array_StrValue[1];
                                    }
                                }
                                if (!(Class_GM11.Version == FwVerStr3))
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    return;
                                }
                                Style_Str = "Style_Button_Mouse";
                            }
                            catch
                            {
                                MainData.VerifySupportDevice(1, ID);
                                return;
                            }
                            break;
                        // Same gate for GM30 against the "GM30" line.
                        case "VID_0DB0&PID_0D30":
                            if (!Multimedia.Device_GM30.Init())
                            {
                                break;
                            }
                            Multimedia.Device_GM30.GetVersion();
                            try
                            {
                                string FwVerStr5 = "";
                                foreach (string FileStr5 in DataCenter.List_FileContent)
                                {
                                    DataCenter.Array_StrValue = FileStr5.Split(',');
                                    if (DataCenter.Array_StrValue[0] == "GM30")
                                    {
                                        FwVerStr5 = DataCenter.Array_StrValue[1];
                                    }
                                }
                                if (!(Class_GM30.Version == FwVerStr5))
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    return;
                                }
                                Style_Str = "Style_Button_Mouse";
                            }
                            catch
                            {
                                MainData.VerifySupportDevice(1, ID);
                                return;
                            }
                            break;
                        // Same gate for GM31 against the "GM31" line.
                        case "VID_0DB0&PID_0D31":
                            if (!Multimedia.Device_GM31.Init())
                            {
                                break;
                            }
                            Multimedia.Device_GM31.GetVersion();
                            try
                            {
                                string FwVerStr7 = "";
                                foreach (string FileStr7 in DataCenter.List_FileContent)
                                {
                                    DataCenter.Array_StrValue = FileStr7.Split(',');
                                    if (DataCenter.Array_StrValue[0] == "GM31")
                                    {
                                        FwVerStr7 = DataCenter.Array_StrValue[1];
                                    }
                                }
                                if (!(Class_GM31.Version == FwVerStr7))
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    return;
                                }
                                Style_Str = "Style_Button_Mouse";
                            }
                            catch
                            {
                                MainData.VerifySupportDevice(1, ID);
                                return;
                            }
                            break;
                        // Same gate for GM51 against the "GM51" line.
                        case "VID_0DB0&PID_0D51":
                            if (!Multimedia.Device_GM51.Init())
                            {
                                break;
                            }
                            Multimedia.Device_GM51.GetVersion();
                            try
                            {
                                string FwVerStr10 = "";
                                foreach (string FileStr10 in DataCenter.List_FileContent)
                                {
                                    DataCenter.Array_StrValue = FileStr10.Split(',');
                                    if (DataCenter.Array_StrValue[0] == "GM51")
                                    {
                                        FwVerStr10 = DataCenter.Array_StrValue[1];
                                    }
                                }
                                if (!(Class_GM51.Version == FwVerStr10))
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    return;
                                }
                                Style_Str = "Style_Button_Mouse";
                            }
                            catch
                            {
                                MainData.VerifySupportDevice(1, ID);
                                return;
                            }
                            break;
                        // These IDs were already version-checked and mapped onto them in the
                        // arrival switch above, so only the style is set here.
                        case "VID_0DB0&PID_0D3B":
                        case "VID_0DB0&PID_0D5B":
                            Style_Str = "Style_Button_Mouse";
                            break;
                        // This version is compared again here on the UI thread, after the same
                        // check in the arrival switch above.
                        case "VID_0DB0&PID_0D41":
                            if (!Multimedia.Device_GM41.Init())
                            {
                                break;
                            }
                            Multimedia.Device_GM41.GetVersion();
                            try
                            {
                                string FwVerStr12 = "";
                                foreach (string FileStr12 in DataCenter.List_FileContent)
                                {
                                    DataCenter.Array_StrValue = FileStr12.Split(',');
                                    if (DataCenter.Array_StrValue[0] == "GM41")
                                    {
                                        FwVerStr12 = DataCenter.Array_StrValue[1];
                                    }
                                }
                                if (!(Class_GM41.Version == FwVerStr12))
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    return;
                                }
                                Style_Str = "Style_Button_Mouse";
                            }
                            catch
                            {
                                MainData.VerifySupportDevice(1, ID);
                                return;
                            }
                            break;
                        // Version-checked and mapped to 0D4B earlier, so only the style is set.
                        case "VID_0DB0&PID_0D4B":
                            Style_Str = "Style_Button_Mouse";
                            break;
                        // This headset gets the earphone style only when SupportGearVersion
                        // accepts the version read under "GH50". A failed Init leaves Style_Str
                        // empty.
                        case "VID_0DB0&PID_0750":
                            if (!Multimedia.gh50.Init())
                            {
                                break;
                            }
                            Multimedia.gh50.Read_FW_Version();
                            try
                            {
                                if (!SupportGearVersion("GH50", Class_GH50.Version))
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    return;
                                }
                                Style_Str = "Style_Button_Earphone";
                            }
                            catch
                            {
                                MainData.VerifySupportDevice(1, ID);
                                return;
                            }
                            break;
                        // Headset IDs with no check.
                        case "VID_0D22&PID_2871":
                        case "VID_1532&PID_0510":
                        case "VID_1B1C&PID_0A17":
                            Style_Str = "Style_Button_Earphone";
                            break;
                        // The only ID given the headset-stand style.
                        case "VID_1B1C&PID_0A34":
                            Style_Str = "Style_Button_EarphoneStand";
                            break;
                        // Fan-style IDs, with no firmware check.
                        case "VID_2516&PID_0053":
                        case "VID_2516&PID_0051":
                        case "VID_1FC9&PID_000B":
                        case "VID_0DB0&PID_48D1":
                        case "VID_0DB0&PID_0537":
                            Style_Str = "Style_Button_Fan";
                            break;
                        // Mousepad-style IDs.
                        case "VID_1B1C&PID_1B3B":
                        case "VID_1038&PID_1507":
                        case "VID_1532&PID_0C00":
                        case "VID_0CF2&PID_7750":
                            Style_Str = "Style_Button_Mousemat";
                            break;
                        // Monitor style for the IDs checked in the arrival switch; 1142 was
                        // already mapped onto 1136 there.
                        case "VID_1038&PID_1126":
                        case "VID_1038&PID_1128":
                        case "VID_1038&PID_1136":
                        case "VID_1462&PID_3FA4":
                            Style_Str = "Style_Button_Monitor";
                            break;
                        // Rejected unless IsDeviceConnect(45360) succeeds and neither the B130 nor
                        // the B13X entry is already listed.
                        case "VID_0DB0&PID_B130":
                            if (PELRAVEL_7ZW0Led.IsDeviceConnect(45360))
                            {
                                if (MainData.List_PartItem.FindIndex((PartItem x) => x.MainDevice == "VID_0DB0&PID_B130") > -1 || MainData.List_PartItem.FindIndex((PartItem x) => x.MainDevice == "VID_0DB0&PID_B13X") > -1)
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    return;
                                }
                                // A new instance is given the same numeric PID and then
                                // initialised; if Init fails, the device is rejected.
                                PELRAVEL_7ZW0Led coolingLed = new PELRAVEL_7ZW0Led();
                                coolingLed.PID = 45360;
                                if (coolingLed.Init(coolingLed.PID))
                                {
                                    coolingLed.GetCurrentModelIndex();
                                    // GetCurrentModelIndex is called several times, and its result
                                    // picks the entry. 48 or 49 keep B130 with the cooling style.
                                    // 50 swaps the B130 entry for one registered under B13X. Any
                                    // other value rejects the device.
                                    if (coolingLed.GetCurrentModelIndex() != 48 && coolingLed.GetCurrentModelIndex() != 49)
                                    {
                                        if (coolingLed.GetCurrentModelIndex() == 50)
                                        {
                                            MainData.VerifySupportDevice(1, ID);
                                            // UIndex is replaced with the B13X index, so the
                                            // PartItem appended below is the B13X one.
                                            UIndex = MainData.VerifySupportDevice(0, "VID_0DB0&PID_B13X");
                                            Style_Str = "Style_Button_Fan_Cooling";
                                        }
                                        else
                                        {
                                            MainData.VerifySupportDevice(1, ID);
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        Style_Str = "Style_Button_Fan_Cooling";
                                    }
                                }
                                else
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    return;
                                }
                            }
                            else
                            {
                                MainData.VerifySupportDevice(1, ID);
                                return;
                            }
                            break;
                        // Rejected unless the device is connected under 60104 and not already
                        // listed, and Init succeeds.
                        case "VID_0DB0&PID_EAC8":
                            if (PELRAVEL_EAC8Led.IsDeviceConnect(60104))
                            {
                                if (MainData.List_PartItem.FindIndex((PartItem x) => x.MainDevice == "VID_0DB0&PID_EAC8") > -1)
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    return;
                                }
                                PELRAVEL_EAC8Led spbLed = new PELRAVEL_EAC8Led();
                                spbLed.PID = 60104;
                                if (spbLed.Init(spbLed.PID))
                                {
                                    spbLed.GetCurrentModelIndex();
                                    // Model index 48 or 49 gives the SPB style. 50 keeps the entry
                                    // with an empty Style_Str, so the entry is appended below but
                                    // no button is added. Any other value rejects the device.
                                    if (spbLed.GetCurrentModelIndex() != 48 && spbLed.GetCurrentModelIndex() != 49)
                                    {
                                        if (spbLed.GetCurrentModelIndex() != 50)
                                        {
                                            MainData.VerifySupportDevice(1, ID);
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        Style_Str = "Style_Button_SPB";
                                    }
                                }
                                else
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    return;
                                }
                            }
                            else
                            {
                                MainData.VerifySupportDevice(1, ID);
                                return;
                            }
                            break;
                        // The only ID given the hub style.
                        case "VID_1462&PID_905D":
                            Style_Str = "Style_Button_HUB";
                            break;
                        // USB-device style IDs, including PID_0449 from the arrival switch.
                        case "VID_1058&PID_2664":
                        case "VID_1058&PID_266F":
                        case "VID_18A5&PID_0449":
                            Style_Str = "Style_Button_USBDevice";
                            break;
                        // The style is given only when HID_Basic.IsDeviceConnect with these
                        // arguments does not return 1; a return of 1 rejects this ID.
                        case "VID_152D&PID_0583":
                            if (PelravelHid.HID_Basic.IsDeviceConnect(5227, 1539, 0, 0) != 1)
                            {
                                Style_Str = "Style_Button_USBDevice";
                                break;
                            }
                            MainData.VerifySupportDevice(1, ID);
                            return;
                    }
                    // When the mouse hotkey device flag is set, the hook is removed and installed
                    // again so it covers the newly attached device.
                    if (bMouseHotkey_Device)
                    {
                        MainData.class_F24.UnHook();
                        MainData.class_F24.SetHook();
                    }
                    // Entries are appended only with a valid index, and a rejection return earlier
                    // means this point is never reached.
                    if (UIndex > -1)
                    {
                        // ChangeAllLists with no arguments runs before the new entries are
                        // appended.
                        ChangeAllLists();
                        // The paired keyboard is always appended as Top then partner. If UIndex is
                        // the Top entry, it and UIndex + 1 are added; otherwise UIndex - 1 and
                        // then UIndex. Example: UIndex 7 without "Top" appends 6 and 7.
                        if (ID.Equals("VID_0DB0&PID_0B41"))
                        {
                            PartItem p = MainData.GetPartItemByID(UIndex);
                            if (p.ShowName.Contains("Top"))
                            {
                                MainData.List_PartItem.Add(p);
                                MainData.List_PartItem.Add(MainData.GetPartItemByID(UIndex + 1));
                            }
                            else
                            {
                                MainData.List_PartItem.Add(MainData.GetPartItemByID(UIndex - 1));
                                MainData.List_PartItem.Add(p);
                            }
                        }
                        else
                        {
                            // Other devices add one PartItem at the end of the list.
                            MainData.List_PartItem.Add(MainData.GetPartItemByID(UIndex));
                        }
                    }
                    // A few IDs adjust the entry just appended at the end of the list.
                    switch (ID)
                    {
                        case "VID_0DB0&PID_0D08":
                        {
                            // When the saved style is "Off", the style index of the entry just
                            // appended at the end of the list is reset to 0.
                            string str = MainData.GetRegKey("LED", "GM08_SaveStyle");
                            if (!string.IsNullOrEmpty(str) && str == "Off")
                            {
                                MainData.List_PartItem[MainData.List_PartItem.Count - 1].StyleSelectIndex = 0;
                            }
                            break;
                        }
                        case "VID_0DB0&PID_CD07":
                        {
                            // Same rule as the case above, keyed on the DM07_SaveStyle value.
                            string str3 = MainData.GetRegKey("LED", "DM07_SaveStyle");
                            if (!string.IsNullOrEmpty(str3) && str3 == "Off")
                            {
                                MainData.List_PartItem[MainData.List_PartItem.Count - 1].StyleSelectIndex = 0;
                            }
                            break;
                        }
                    }
                    // A button is created only when a style was chosen. Its tag holds the list
                    // index of the device's first entry: Count - 2 for the pair, Count - 1
                    // otherwise. Example: after the pair brings Count to 5, the tag index is 3.
                    if (Style_Str != "")
                    {
                        if (ID.Equals("VID_0DB0&PID_0B41"))
                        {
                            ModifyButtonArray(0, ID + "|" + (MainData.List_PartItem.Count - 2).ToString() + "|2", Style_Str);
                        }
                        else
                        {
                            ModifyButtonArray(0, ID + "|" + (MainData.List_PartItem.Count - 1).ToString() + "|1", Style_Str);
                        }
                        // One more button, then the zones are laid out again for the new count.
                        IconCount++;
                        ChangeZone(IconCount, StackButtonArray);
                    }
                    // A non-empty list brings back the three device-profile buttons and hides
                    // ambient mode; a checked ambient mode moves to profile 1.
                    if (MainData.List_PartItem.Count > 0)
                    {
                        RadioButton_MainDevicesProfile1.Visibility = Visibility.Visible;
                        RadioButton_MainDevicesProfile2.Visibility = Visibility.Visible;
                        RadioButton_MainDevicesProfile3.Visibility = Visibility.Visible;
                        RadioButton_MainAmbientMode.Visibility = Visibility.Collapsed;
                        if (RadioButton_MainAmbientMode.IsChecked == true)
                        {
                            RadioButton_MainDevicesProfile1.IsChecked = true;
                        }
                        else if ((RadioButton_MainDevicesProfile1.IsChecked == true || RadioButton_MainDevicesProfile2.IsChecked == true || RadioButton_MainDevicesProfile3.IsChecked == true) && Main_ABL_Devices.Visibility != Visibility.Visible)
                        {
                            // When a device profile is checked and the ambient-link view is not
                            // shown, the main canvas and device area are made visible.
                            CanvasMain.Visibility = Visibility.Visible;
                            Main_ML_Devices.Visibility = Visibility.Visible;
                        }
                        // With a single entry, its button is clicked so that device is selected at
                        // once.
                        if (MainData.List_PartItem.Count == 1)
                        {
                            stack_button_Click(StackButtonArray[0].stack_button, null);
                        }
                    }
                    // After an arrival the status always reads "ML_1" with the Mystic Light label,
                    // followed by the AB suffix from the ambient-link list.
                    DataCenter.str_device = "ML_1;" + TryFindResource("StringLabelMysticLight");
                    DataCenter.str_device += (MainData.CheckAmbientLinkList() ? ";AB_1" : ";AB_0");
                    DataCenter.DisplayName = new string[] { TryFindResource("StringLabelMysticLight") as string };
                    // Same 8-byte prefix as the removal messages.
                    byte[] _data_header = new byte[8]
                    {
                     3,
                     0,
                     0,
                     1,
                     byte.MaxValue,
                     byte.MaxValue,
                     byte.MaxValue,
                     1
                    };
                    // UTF-8 text is copied in after the prefix, so the message length is 8 plus
                    // the byte count of the string.
                    byte[] _str_device_data = Encoding.UTF8.GetBytes(DataCenter.str_device);
                    Array.Resize(ref _data_header, 8 + _str_device_data.Length);
                    Array.Copy(_str_device_data, 0, _data_header, 8, _str_device_data.Length);
                    // Sends the message to MainUI and records the same string under
                    // LED/Show_ML_AB, as the removal paths do.
                    DataCenter.Transfer_ToUI("MainUI", _data_header);
                    MainData.SetRegKey("LED", "Show_ML_AB", DataCenter.str_device, RegistryValueKind.String);
                }));
            }
        }
    }
}
