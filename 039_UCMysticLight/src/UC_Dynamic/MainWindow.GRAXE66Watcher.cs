/*
 * Reacts to a WMI event by resynchronising the lighting part list and the device button bar for
 * the device ID "GRAXE66", but only when a registry flag reads "True". The handler clears the flag
 * and posts the work to the WPF dispatcher. There it fetches the part list from a component over
 * C_Client and copies it into MainData.List_PartItem. A stack button without a matching part is
 * removed, a part without a button gets one, and otherwise only the lists change. Both change
 * paths rebuild DataCenter.str_device, send it to "MainUI" and store it in the registry.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Web.UI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using static UC_Dynamic.MainData;
using static UC_Dynamic.EX_Function;
using CS_CommonAPI;
using static CS_CommonAPI.EX_JSON;
using System.Management;
using System.ComponentModel;
using Windows.UI.Notifications;
using Windows.Data.Xml.Dom;
using CS_CommonAPI.AMD;

namespace UC_Dynamic
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// WMI callback for the GRAXE66 device-change watcher. It runs on the watcher's thread, not
        /// the UI thread, so it only touches the registry here and hands everything that reads or
        /// changes WPF controls to the dispatcher. The handler itself returns as soon as the work
        /// is queued and never waits for it to finish.
        /// </summary>
        public void 
        GRAXE66DeviceChangedEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // This try covers only the registry read, the reset, the sleep and the scheduling
            // call. The delegate passed to BeginInvoke runs later on the UI thread, so an
            // exception thrown inside it is not caught by the catch at the end of this method.
            try
            {
                // The flag lives under the "LED" key as a string. Only the exact value "True"
                // continues. Null, empty, "true" in another casing or any other text makes the
                // event do nothing at all.
                string temp = MainData.GetRegKey("LED", "GRAXE66_DeviceChange");
                if (!string.IsNullOrEmpty(temp) && temp == "True")
                {
                    // The flag is reset to an empty string before any work starts, so the signal
                    // is consumed once. A second event arriving for the same change reads an empty
                    // value and skips. The flag has to be set to "True" again before another
                    // resync happens.
                    MainData.SetRegKey("LED", "GRAXE66_DeviceChange", "", RegistryValueKind.String);
                    // Blocks the WMI event thread for 20 ms before the UI work is queued; the UI
                    // thread is not blocked by this pause.
                    Thread.Sleep(20);
                    // BeginInvoke queues the lambda asynchronously on the application dispatcher.
                    // All later reads and writes of controls, StackButtonArray and the shared
                    // lists therefore happen on the UI thread, one delegate at a time, in queue
                    // order.
                    Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        // Two-byte request sent to DataCenter.ComponentID. The reply is read below
                        // as UTF-8 text holding a JSON array of Struct_PartItem.
                        Byte[] partListRequest = new byte[2];
                        partListRequest[0] = 0x01;
                        partListRequest[1] = 0x01;

                        // The list is created if missing and cleared before the request. If the
                        // reply is too short to parse, the list stays empty rather than keeping
                        // parts from an earlier call.
                        if (DataCenter.List_Struct_PartItem == null)
                        {
                            DataCenter.List_Struct_PartItem = new List<Struct_PartItem>();
                        }

                        DataCenter.List_Struct_PartItem.Clear();

                        Byte[] partListReply = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, partListRequest);

                        // Replies of two bytes or fewer are treated as "no parts". For example,
                        // the empty JSON array "[]" is exactly two bytes, so it leaves the cleared
                        // list empty and the copy loop below runs zero times.
                        if (partListReply.Length > 2)
                        {
                            // The deserialized list replaces the list object that was just
                            // cleared; nothing from the earlier list is merged in.
                            DataCenter.List_Struct_PartItem = CS_CommonAPI.EX_JSON.JSONDeSerializer<List<Struct_PartItem>>(
                                System.Text.Encoding.UTF8.GetString(partListReply));
                        }

                        // Same create-then-clear rule for the UI-side list, so after the loop it
                        // mirrors the reply item for item and in the same order.
                        if (MainData.List_PartItem == null)
                        {
                            MainData.List_PartItem = new List<PartItem>();
                        }

                        MainData.List_PartItem.Clear();

                        // Converts each wire struct into a PartItem. Integer flags become bools by
                        // comparing with 1, arrays become List copies via ToList, and the colour
                        // arrays become fresh 3-byte arrays. Every array field except
                        // ExtendParameter1 is read without a null check, so each must be present
                        // in the reply.
                        for (int i = 0; i < DataCenter.List_Struct_PartItem.Count; i++)
                        {
                            PartItem newitem = new PartItem();
                            newitem.Index = DataCenter.List_Struct_PartItem[i].Index;
                            newitem.ItemType = DataCenter.List_Struct_PartItem[i].ItemType;
                            // Only the value 1 gives true. For example, 0, 2 or any other number
                            // all map LEDEffect to false; RGBMode and StyleIsEnabled follow the
                            // same rule.
                            newitem.LEDEffect = (DataCenter.List_Struct_PartItem[i].LEDEffect == 1);
                            newitem.MainDevice = DataCenter.List_Struct_PartItem[i].MainDevice;
                            newitem.Chipest = DataCenter.List_Struct_PartItem[i].Chipest.ToList();
                            newitem.ShowName = DataCenter.List_Struct_PartItem[i].ShowName;
                            newitem.DeviceName = DataCenter.List_Struct_PartItem[i].DeviceName.ToList();

                            newitem.StyleIsEnabled = (DataCenter.List_Struct_PartItem[i].StyleIsEnabled == 1);
                            newitem.Style = DataCenter.List_Struct_PartItem[i].Style.ToList();
                            newitem.StyleID = DataCenter.List_Struct_PartItem[i].StyleID.ToList();
                            newitem.StyleText = DataCenter.List_Struct_PartItem[i].StyleText.ToList();
                            newitem.StyleSelectIndex = DataCenter.List_Struct_PartItem[i].StyleSelectIndex;
                            // ExtendParameter1 is the one optional array here. When the reply
                            // omits it, the PartItem field keeps whatever default PartItem gives
                            // it instead of an empty list.
                            if (DataCenter.List_Struct_PartItem[i].ExtendParameter1 != null)
                            {
                                newitem.ExtendParameter1 = DataCenter.List_Struct_PartItem[i].ExtendParameter1.ToList();
                            }
                            // Only indices 0 to 2 of the source colour are read, and each must
                            // convert to a byte, that is, lie within 0..255. For example, a source
                            // value of 300 would make Convert.ToByte throw.
                            newitem.DefaultRGBValue = new Byte[3];
                            newitem.DefaultRGBValue[0] = Convert.ToByte(DataCenter.List_Struct_PartItem[i].DefaultRGBValue[0]);
                            newitem.DefaultRGBValue[1] = Convert.ToByte(DataCenter.List_Struct_PartItem[i].DefaultRGBValue[1]);
                            newitem.DefaultRGBValue[2] = Convert.ToByte(DataCenter.List_Struct_PartItem[i].DefaultRGBValue[2]);
                            newitem.RGBValue = new Byte[3];
                            newitem.RGBValue[0] = Convert.ToByte(DataCenter.List_Struct_PartItem[i].RGBValue[0]);
                            newitem.RGBValue[1] = Convert.ToByte(DataCenter.List_Struct_PartItem[i].RGBValue[1]);
                            newitem.RGBValue[2] = Convert.ToByte(DataCenter.List_Struct_PartItem[i].RGBValue[2]);
                            newitem.RGBMode = (DataCenter.List_Struct_PartItem[i].RGBMode == 1);
                            newitem.Speed = DataCenter.List_Struct_PartItem[i].Speed;
                            newitem.Brightness = DataCenter.List_Struct_PartItem[i].Brightness;
                            newitem.Filter_Device = DataCenter.List_Struct_PartItem[i].Filter_Device;
                            newitem.Filter_Style = DataCenter.List_Struct_PartItem[i].Filter_Style.ToList();
                            
                            MainData.List_PartItem.Add(newitem);
                        }

                        // The same ID is compared for equality against MainDevice in the part list
                        // and searched as a substring of each button's Tag.
                        String ID = "GRAXE66";

                        // index is the position of the first part whose MainDevice equals ID, or
                        // -1 if there is none. index1 starts at -1 and is set only if a button tag
                        // mentions ID.
                        int index = MainData.List_PartItem.FindIndex(x => x.MainDevice == ID);
                        int index1 = -1;

                        // Scans the button slots in order, skipping empty ones, and stops at the
                        // first button whose Tag text contains ID. Its zone index is the third '|'
                        // separated field of the tag. For example, a tag "X|Y|4" gives index1 = 4.
                        for (int i = 0; i < StackButtonArray.Length; i++)
                        {
                            if (StackButtonArray[i] == null)
                            {
                                continue;
                            }

                            if (StackButtonArray[i].stack_button.Tag.ToString().IndexOf(ID) > -1)
                            {
                                index1 = Convert.ToInt32(StackButtonArray[i].stack_button.Tag.ToString().Split('|')[2]);

                                break;
                            }
                        }

                        // Removal case: the fresh part list no longer holds the device, but a
                        // button for it is still shown at zone index1.
                        if (index == -1 && index1 != -1)
                        {
                            int InputZoneIndex = index1;
                            List<int> InputZoneIndexList = new List<int>();
                            // Sync threads are stopped before the zone lists change and the panel
                            // paths are cleared, and they are restarted only after that, so no
                            // sync thread runs against half-updated lists.
                            CheckSupportAmbientLink();
                            StopAllSyncThread();

                            // The freshly created list holds just the removed zone index. It is
                            // passed with -1 first, and then the single-index overload is called
                            // with the same zone.
                            InputZoneIndexList.Clear();
                            InputZoneIndexList.Add(InputZoneIndex);
                            ChangeAllLists(InputZoneIndexList, -1);

                            ChangeAllLists(InputZoneIndex);
                            // MainStyle selects which of Panel_Sync0 to Panel_Sync15 to update.
                            // Inside, the code returned by CheckSupportDevice(ID) picks one path
                            // whose Fill is set to transparent. A null panel, a style outside
                            // 0..15 or an unmatched code changes nothing.
                            switch (MainStyle)
                            {
                                case 0:
                                    // Panel 0 handles the widest set of codes: besides the common
                                    // ones it also matches T09, and both T10 and T11 clear
                                    // Path_mb. As in every panel, T0E and T0C both clear the same
                                    // Path_monitor.
                                    if (Panel_Sync0 != null)
                                    {
                                        switch (MainData.CheckSupportDevice(ID))
                                        {
                                            case "T06":Panel_Sync0.Path_keyboard.Fill = Brushes.Transparent;break;
                                            case "T07":Panel_Sync0.Path_mouse.Fill = Brushes.Transparent;break;                                            
                                            case "T08":Panel_Sync0.Path_headset.Fill = Brushes.Transparent;break;
                                            case "T09":Panel_Sync0.Path_fan.Fill = Brushes.Transparent;break;
                                            case "T0A":Panel_Sync0.Path_mousepad.Fill = Brushes.Transparent;break;
                                            case "T0B":Panel_Sync0.Path_headset_stand.Fill = Brushes.Transparent;break;
                                            case "T0E":Panel_Sync0.Path_monitor.Fill = Brushes.Transparent;break;
                                            case "T0D":Panel_Sync0.Path_hub.Fill = Brushes.Transparent;break;
                                            case "T0C":Panel_Sync0.Path_monitor.Fill = Brushes.Transparent;break;
                                            case "T10":Panel_Sync0.Path_mb.Fill = Brushes.Transparent;break;
                                            case "T11":Panel_Sync0.Path_mb.Fill = Brushes.Transparent;break;
                                            default: break;
                                        }
                                    }

                                    break;
                                case 1:
                                    // Panels 1 to 10, 12 and 13 share the same eight codes: T06,
                                    // T07, T08, T0A, T0B, T0E, T0D and T0C.
                                    if (Panel_Sync1 != null)
                                    {
                                        switch (MainData.CheckSupportDevice(ID))
                                        {
                                            case "T06": Panel_Sync1.Path_keyboard.Fill = Brushes.Transparent; break;
                                            case "T07": Panel_Sync1.Path_mouse.Fill = Brushes.Transparent; break;                                            
                                            case "T08": Panel_Sync1.Path_headset.Fill = Brushes.Transparent; break;                                            
                                            case "T0A": Panel_Sync1.Path_mousepad.Fill = Brushes.Transparent; break;
                                            case "T0B": Panel_Sync1.Path_headset_stand.Fill = Brushes.Transparent; break;
                                            case "T0E": Panel_Sync1.Path_monitor.Fill = Brushes.Transparent; break;
                                            case "T0D": Panel_Sync1.Path_hub.Fill = Brushes.Transparent; break;
                                            case "T0C": Panel_Sync1.Path_monitor.Fill = Brushes.Transparent; break;
                                            default: break;
                                        }
                                    }

                                    break;
                                case 2:
                                    if (Panel_Sync2 != null)
                                    {
                                        switch (MainData.CheckSupportDevice(ID))
                                        {
                                            case "T06": Panel_Sync2.Path_keyboard.Fill = Brushes.Transparent; break;
                                            case "T07": Panel_Sync2.Path_mouse.Fill = Brushes.Transparent; break;
                                            case "T08": Panel_Sync2.Path_headset.Fill = Brushes.Transparent; break;
                                            case "T0A": Panel_Sync2.Path_mousepad.Fill = Brushes.Transparent; break;
                                            case "T0B": Panel_Sync2.Path_headset_stand.Fill = Brushes.Transparent; break;
                                            case "T0E": Panel_Sync2.Path_monitor.Fill = Brushes.Transparent; break;
                                            case "T0D": Panel_Sync2.Path_hub.Fill = Brushes.Transparent; break;
                                            case "T0C": Panel_Sync2.Path_monitor.Fill = Brushes.Transparent; break;
                                            default: break;
                                        }
                                    }
                                    break;
                                case 3:
                                    if (Panel_Sync3 != null)
                                    {
                                        switch (MainData.CheckSupportDevice(ID))
                                        {
                                            case "T06": Panel_Sync3.Path_keyboard.Fill = Brushes.Transparent; break;
                                            case "T07": Panel_Sync3.Path_mouse.Fill = Brushes.Transparent; break;
                                            case "T08": Panel_Sync3.Path_headset.Fill = Brushes.Transparent; break;
                                            case "T0A": Panel_Sync3.Path_mousepad.Fill = Brushes.Transparent; break;
                                            case "T0B": Panel_Sync3.Path_headset_stand.Fill = Brushes.Transparent; break;
                                            case "T0E": Panel_Sync3.Path_monitor.Fill = Brushes.Transparent; break;
                                            case "T0D": Panel_Sync3.Path_hub.Fill = Brushes.Transparent; break;
                                            case "T0C": Panel_Sync3.Path_monitor.Fill = Brushes.Transparent; break;
                                            default: break;
                                        }
                                    }
                                    break;
                                case 4:
                                    if (Panel_Sync4 != null)
                                    {
                                        switch (MainData.CheckSupportDevice(ID))
                                        {
                                            case "T06": Panel_Sync4.Path_keyboard.Fill = Brushes.Transparent; break;
                                            case "T07": Panel_Sync4.Path_mouse.Fill = Brushes.Transparent; break;
                                            case "T08": Panel_Sync4.Path_headset.Fill = Brushes.Transparent; break;
                                            case "T0A": Panel_Sync4.Path_mousepad.Fill = Brushes.Transparent; break;
                                            case "T0B": Panel_Sync4.Path_headset_stand.Fill = Brushes.Transparent; break;
                                            case "T0E": Panel_Sync4.Path_monitor.Fill = Brushes.Transparent; break;
                                            case "T0D": Panel_Sync4.Path_hub.Fill = Brushes.Transparent; break;
                                            case "T0C": Panel_Sync4.Path_monitor.Fill = Brushes.Transparent; break;
                                            default: break;
                                        }
                                    }
                                    break;
                                case 5:
                                    if (Panel_Sync5 != null)
                                    {
                                        switch (MainData.CheckSupportDevice(ID))
                                        {
                                            case "T06": Panel_Sync5.Path_keyboard.Fill = Brushes.Transparent; break;
                                            case "T07": Panel_Sync5.Path_mouse.Fill = Brushes.Transparent; break;
                                            case "T08": Panel_Sync5.Path_headset.Fill = Brushes.Transparent; break;
                                            case "T0A": Panel_Sync5.Path_mousepad.Fill = Brushes.Transparent; break;
                                            case "T0B": Panel_Sync5.Path_headset_stand.Fill = Brushes.Transparent; break;
                                            case "T0E": Panel_Sync5.Path_monitor.Fill = Brushes.Transparent; break;
                                            case "T0D": Panel_Sync5.Path_hub.Fill = Brushes.Transparent; break;
                                            case "T0C": Panel_Sync5.Path_monitor.Fill = Brushes.Transparent; break;
                                            default: break;
                                        }
                                    }
                                    break;
                                case 6:
                                    if (Panel_Sync6 != null)
                                    {
                                        switch (MainData.CheckSupportDevice(ID))
                                        {
                                            case "T06": Panel_Sync6.Path_keyboard.Fill = Brushes.Transparent; break;
                                            case "T07": Panel_Sync6.Path_mouse.Fill = Brushes.Transparent; break;
                                            case "T08": Panel_Sync6.Path_headset.Fill = Brushes.Transparent; break;
                                            case "T0A": Panel_Sync6.Path_mousepad.Fill = Brushes.Transparent; break;
                                            case "T0B": Panel_Sync6.Path_headset_stand.Fill = Brushes.Transparent; break;
                                            case "T0E": Panel_Sync6.Path_monitor.Fill = Brushes.Transparent; break;
                                            case "T0D": Panel_Sync6.Path_hub.Fill = Brushes.Transparent; break;
                                            case "T0C": Panel_Sync6.Path_monitor.Fill = Brushes.Transparent; break;
                                            default: break;
                                        }
                                    }
                                    break;
                                case 7:
                                    if (Panel_Sync7 != null)
                                    {
                                        switch (MainData.CheckSupportDevice(ID))
                                        {
                                            case "T06": Panel_Sync7.Path_keyboard.Fill = Brushes.Transparent; break;
                                            case "T07": Panel_Sync7.Path_mouse.Fill = Brushes.Transparent; break;
                                            case "T08": Panel_Sync7.Path_headset.Fill = Brushes.Transparent; break;
                                            case "T0A": Panel_Sync7.Path_mousepad.Fill = Brushes.Transparent; break;
                                            case "T0B": Panel_Sync7.Path_headset_stand.Fill = Brushes.Transparent; break;
                                            case "T0E": Panel_Sync7.Path_monitor.Fill = Brushes.Transparent; break;
                                            case "T0D": Panel_Sync7.Path_hub.Fill = Brushes.Transparent; break;
                                            case "T0C": Panel_Sync7.Path_monitor.Fill = Brushes.Transparent; break;
                                            default: break;
                                        }
                                    }
                                    break;
                                case 8:
                                    if (Panel_Sync8 != null)
                                    {
                                        switch (MainData.CheckSupportDevice(ID))
                                        {
                                            case "T06": Panel_Sync8.Path_keyboard.Fill = Brushes.Transparent; break;
                                            case "T07": Panel_Sync8.Path_mouse.Fill = Brushes.Transparent; break;
                                            case "T08": Panel_Sync8.Path_headset.Fill = Brushes.Transparent; break;
                                            case "T0A": Panel_Sync8.Path_mousepad.Fill = Brushes.Transparent; break;
                                            case "T0B": Panel_Sync8.Path_headset_stand.Fill = Brushes.Transparent; break;
                                            case "T0E": Panel_Sync8.Path_monitor.Fill = Brushes.Transparent; break;
                                            case "T0D": Panel_Sync8.Path_hub.Fill = Brushes.Transparent; break;
                                            case "T0C": Panel_Sync8.Path_monitor.Fill = Brushes.Transparent; break;
                                            default: break;
                                        }
                                    }
                                    break;
                                case 9:
                                    if (Panel_Sync9 != null)
                                    {
                                        switch (MainData.CheckSupportDevice(ID))
                                        {
                                            case "T06": Panel_Sync9.Path_keyboard.Fill = Brushes.Transparent; break;
                                            case "T07": Panel_Sync9.Path_mouse.Fill = Brushes.Transparent; break;
                                            case "T08": Panel_Sync9.Path_headset.Fill = Brushes.Transparent; break;
                                            case "T0A": Panel_Sync9.Path_mousepad.Fill = Brushes.Transparent; break;
                                            case "T0B": Panel_Sync9.Path_headset_stand.Fill = Brushes.Transparent; break;
                                            case "T0E": Panel_Sync9.Path_monitor.Fill = Brushes.Transparent; break;
                                            case "T0D": Panel_Sync9.Path_hub.Fill = Brushes.Transparent; break;
                                            case "T0C": Panel_Sync9.Path_monitor.Fill = Brushes.Transparent; break;
                                            default: break;
                                        }
                                    }
                                    break;
                                case 10:
                                    if (Panel_Sync10 != null)
                                    {
                                        switch (MainData.CheckSupportDevice(ID))
                                        {
                                            case "T06": Panel_Sync10.Path_keyboard.Fill = Brushes.Transparent; break;
                                            case "T07": Panel_Sync10.Path_mouse.Fill = Brushes.Transparent; break;
                                            case "T08": Panel_Sync10.Path_headset.Fill = Brushes.Transparent; break;
                                            case "T0A": Panel_Sync10.Path_mousepad.Fill = Brushes.Transparent; break;
                                            case "T0B": Panel_Sync10.Path_headset_stand.Fill = Brushes.Transparent; break;
                                            case "T0E": Panel_Sync10.Path_monitor.Fill = Brushes.Transparent; break;
                                            case "T0D": Panel_Sync10.Path_hub.Fill = Brushes.Transparent; break;
                                            case "T0C": Panel_Sync10.Path_monitor.Fill = Brushes.Transparent; break;
                                            default: break;
                                        }
                                    }
                                    break;
                                case 11:
                                    // Panel 11 reacts only to T07 and T08; any other code leaves
                                    // it unchanged.
                                    if (Panel_Sync11 != null)
                                    {
                                        switch (MainData.CheckSupportDevice(ID))
                                        {
                                            case "T07": Panel_Sync11.Path_mouse.Fill = Brushes.Transparent; break;
                                            case "T08": Panel_Sync11.Path_headset.Fill = Brushes.Transparent; break;
                                            default: break;
                                        }
                                    }
                                    break;
                                case 12:
                                    if (Panel_Sync12 != null)
                                    {
                                        switch (MainData.CheckSupportDevice(ID))
                                        {
                                            case "T06": Panel_Sync12.Path_keyboard.Fill = Brushes.Transparent; break;
                                            case "T07": Panel_Sync12.Path_mouse.Fill = Brushes.Transparent; break;
                                            case "T08": Panel_Sync12.Path_headset.Fill = Brushes.Transparent; break;
                                            case "T0A": Panel_Sync12.Path_mousepad.Fill = Brushes.Transparent; break;
                                            case "T0B": Panel_Sync12.Path_headset_stand.Fill = Brushes.Transparent; break;
                                            case "T0E": Panel_Sync12.Path_monitor.Fill = Brushes.Transparent; break;
                                            case "T0D": Panel_Sync12.Path_hub.Fill = Brushes.Transparent; break;
                                            case "T0C": Panel_Sync12.Path_monitor.Fill = Brushes.Transparent; break;
                                            default: break;
                                        }
                                    }
                                    break;
                                case 13:
                                    if (Panel_Sync13 != null)
                                    {
                                        switch (MainData.CheckSupportDevice(ID))
                                        {
                                            case "T06": Panel_Sync13.Path_keyboard.Fill = Brushes.Transparent; break;
                                            case "T07": Panel_Sync13.Path_mouse.Fill = Brushes.Transparent; break;
                                            case "T08": Panel_Sync13.Path_headset.Fill = Brushes.Transparent; break;
                                            case "T0A": Panel_Sync13.Path_mousepad.Fill = Brushes.Transparent; break;
                                            case "T0B": Panel_Sync13.Path_headset_stand.Fill = Brushes.Transparent; break;
                                            case "T0E": Panel_Sync13.Path_monitor.Fill = Brushes.Transparent; break;
                                            case "T0D": Panel_Sync13.Path_hub.Fill = Brushes.Transparent; break;
                                            case "T0C": Panel_Sync13.Path_monitor.Fill = Brushes.Transparent; break;
                                            default: break;
                                        }
                                    }
                                    break;
                                case 14:
                                    if (Panel_Sync14 != null)
                                    {
                                        switch (MainData.CheckSupportDevice(ID))
                                        {
                                            case "T06": Panel_Sync14.Path_keyboard.Fill = Brushes.Transparent; break;
                                            case "T07": Panel_Sync14.Path_mouse.Fill = Brushes.Transparent; break;
                                            case "T08": Panel_Sync14.Path_headset.Fill = Brushes.Transparent; break;
                                            case "T0A": Panel_Sync14.Path_mousepad.Fill = Brushes.Transparent; break;
                                            case "T0B": Panel_Sync14.Path_headset_stand.Fill = Brushes.Transparent; break;
                                            case "T0E": Panel_Sync14.Path_monitor.Fill = Brushes.Transparent; break;
                                            case "T0D": Panel_Sync14.Path_hub.Fill = Brushes.Transparent; break;
                                            case "T0C": Panel_Sync14.Path_monitor.Fill = Brushes.Transparent; break;
                                            default: break;
                                        }
                                    }
                                    break;
                                case 15:
                                    // Panel 15 reacts only to T06, T07 and T08.
                                    if (Panel_Sync15 != null)
                                    {
                                        switch (MainData.CheckSupportDevice(ID))
                                        {
                                            case "T06": Panel_Sync15.Path_keyboard.Fill = Brushes.Transparent; break;
                                            case "T07": Panel_Sync15.Path_mouse.Fill = Brushes.Transparent; break;
                                            case "T08": Panel_Sync15.Path_headset.Fill = Brushes.Transparent; break;
                                            default: break;
                                        }
                                    }
                                    break;
                                default:
                                    break;
                            }

                            // Restarts the sync threads stopped above, now that the zone lists and
                            // the panel have been updated.
                            StartAllSyncThread();

                            // Mode 1 is passed here, while the add case below passes mode 0. The
                            // key string is ID, zone and "1" joined by '|'. For example, zone 3
                            // gives "GRAXE66|3|1".
                            ModifyButtonArray(1, ID + "|" + InputZoneIndex.ToString() + "|1", "");

                            // IconCount is kept in step with the button bar: one less here and one
                            // more in the add case. ChangeZone then lays out StackButtonArray
                            // using the new count.
                            IconCount--;
                            ChangeZone(IconCount, StackButtonArray);

                            // When the selected part lay after the removed zone, it and every
                            // tempList index move down by one to follow the shift. For example,
                            // removing zone 2 while part 4 is selected makes it part 3. A
                            // selection equal to the removed zone is not shifted here.
                            if (CurrentPartIndex > InputZoneIndex)
                            {
                                CurrentPartIndex -= 1;
                                for (int i = 0; i < tempList.Count; i++)
                                {
                                    tempList[i].Index -= 1;
                                }
                            }

                            // If the open part was this device and AllSync is not checked, another
                            // part must be selected. The first button is used if one exists;
                            // otherwise the panel is closed.
                            if (CurrentPartTag.IndexOf(ID) > -1 && AllSync.IsChecked == false)
                            {                                
                                if (StackButtonArray[0] != null)
                                {
                                    // Selection starts at slot 0. It moves to slot 1 only when
                                    // more than one part remains, the registry value
                                    // PerKey_AllSync is "1", and the first part's MainDevice is
                                    // one of the two listed strings. For example, with three
                                    // parts, the key set to "1" and a matching first part, slot 1
                                    // is clicked.
                                    CurrentPartIndex = 0;
                                    if (MainData.List_PartItem.Count > 1
                                        && MainData.GetRegKey("LED", "PerKey_AllSync") == "1")
                                    {
                                        if (MainData.List_PartItem[0].MainDevice == "VID_1462&PID_1565"
                                            || MainData.List_PartItem[0].MainDevice == "VID_1462&PID_1601")
                                        {
                                            CurrentPartIndex += 1;
                                        }
                                    }

                                    // Any exception from the click is swallowed, for example when
                                    // the chosen slot is empty or beyond the array. In that case
                                    // no part is selected.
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
                                    // No button is left in slot 0, so the editing panel is closed
                                    // instead.
                                    Button_Close_Click();
                                }
                            }

                            // Same selection rule, used when AllSync is checked but hidden. It
                            // cannot overlap the block above, because that block needs
                            // AllSync.IsChecked to be false.
                            if (AllSync.Visibility == Visibility.Hidden && AllSync.IsChecked == true)
                            {
                                if (StackButtonArray[0] != null)
                                {
                                    CurrentPartIndex = 0;
                                    if (MainData.List_PartItem.Count > 1
                                        && MainData.GetRegKey("LED", "PerKey_AllSync") == "1")
                                    {
                                        if (MainData.List_PartItem[0].MainDevice == "VID_1462&PID_1565"
                                            || MainData.List_PartItem[0].MainDevice == "VID_1462&PID_1601")
                                        {
                                            CurrentPartIndex += 1;
                                        }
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

                            // The summary starts as "ML_1" when parts remain and "ML_0" when none
                            // do. A label and the ambient-link flag are appended next, each after
                            // a ';'.
                            DataCenter.str_device = "ML_";
                            DataCenter.str_device += (MainData.List_PartItem.Count > 0) ? "1" : "0";
                            // Only an AMD platform with no parts left is checked for ambient-link
                            // devices. Every other case takes the final else and gets the
                            // MysticLight label.
                            if (MainData.List_PartItem.Count <= 0 &&  DataCenter.PlatformInfo.PlatformType==  CS_CommonAPI.Enum_Platform.AMD)
                            {
                                // Ambient-link devices exist, so the window switches to ambient
                                // mode. The three profile buttons are hidden, and if one of them
                                // was checked, the check moves to the ambient-mode button so a
                                // visible option stays selected.
                                if (MainData.CheckAmbientLinkList())
                                {
                                    RadioButton_MainDevicesProfile1.Visibility = Visibility.Hidden;
                                    RadioButton_MainDevicesProfile2.Visibility = Visibility.Hidden;
                                    RadioButton_MainDevicesProfile3.Visibility = Visibility.Hidden;

                                    RadioButton_MainAmbientMode.Visibility = Visibility.Visible;

                                    if (RadioButton_MainDevicesProfile1.IsChecked == true
                                        || RadioButton_MainDevicesProfile2.IsChecked == true
                                        || RadioButton_MainDevicesProfile3.IsChecked == true)
                                    {
                                        RadioButton_MainAmbientMode.IsChecked = true;
                                    }

                                    Img_AmbientLinkTag.Visibility = Visibility.Visible;
                                    Img_GameSync.Visibility = Visibility.Visible;
                                    tbx_GameSync.Visibility = Visibility.Visible;
                                    GameSyncCheck.Visibility = Visibility.Visible;
                                    RadioButton_MainGameSync.Visibility = Visibility.Visible;
                                    RadioButton_MainAmbientLink.Visibility = Visibility.Visible;
                                    // The summary is replaced rather than appended to, so it reads
                                    // "ML_1" plus the AmbientLink label even though no parts
                                    // remain.
                                    DataCenter.str_device = "ML_1;" + this.TryFindResource("StringLabelAmbientLink");
                                    DataCenter.DisplayName = new string[]{ this.TryFindResource("StringLabelAmbientLink") as string, };
                                }
                                else
                                {
                                    // Without ambient-link devices the label is MysticLight. The
                                    // ambient light is switched off and closed, and the test
                                    // element is hidden.
                                    DataCenter.str_device += ";" + this.TryFindResource("StringLabelMysticLight");
                                    DataCenter.DisplayName = new string[] { this.TryFindResource("StringLabelMysticLight") as string, };

                                    AmbientLight.IsChecked = false;
                                    AmbientLight_Close();
                                    test.Visibility = Visibility.Hidden;
                                }                                                               
                            }
                            else
                            {
                                // Same as the branch above: MysticLight label, ambient light
                                // unchecked and closed, test element hidden.
                                DataCenter.str_device += ";" + this.TryFindResource("StringLabelMysticLight");
                                DataCenter.DisplayName = new string[] { this.TryFindResource("StringLabelMysticLight") as string, };

                                AmbientLight.IsChecked = false;
                                AmbientLight_Close();
                                test.Visibility = Visibility.Hidden;
                            }

                            // Adds ";AB_1" or ";AB_0" depending on CheckAmbientLinkList. For
                            // example, with parts remaining and no ambient-link devices, the
                            // summary becomes "ML_1;" plus the MysticLight label plus ";AB_0".
                            DataCenter.str_device += MainData.CheckAmbientLinkList()? ";AB_1": ";AB_0";

                            // Fixed eight-byte header. The summary is then appended right after
                            // it.
                            Byte[] message = new Byte[8];
                            message[0] = 0x03;
                            message[1] = 0x00;
                            message[2] = 0x00;
                            message[3] = 0x01;
                            message[4] = 0xFF;
                            message[5] = 0xFF;
                            message[6] = 0xFF;
                            message[7] = 0x01;

                            Byte[] summaryBytes = System.Text.Encoding.UTF8.GetBytes(DataCenter.str_device);

                            // Array.Resize keeps the eight header bytes and grows the array, and
                            // the UTF-8 summary is copied in from offset 8. For example, a 20-byte
                            // summary gives a 28-byte message whose bytes 8 to 27 are the summary.
                            Array.Resize(ref message, 8 + summaryBytes.Length);
                            Array.Copy(summaryBytes, 0, message, 8, summaryBytes.Length);
                            DataCenter.Transfer_ToUI("MainUI", message);

                            // The same summary is saved under "Show_ML_AB", and the delegate
                            // returns so the add case is not checked.
                            MainData.SetRegKey("LED", "Show_ML_AB", DataCenter.str_device, RegistryValueKind.String);
                            return;
                        }

                        // Add case: the fresh part list holds the device at index, but no button
                        // for it exists yet.
                        if (index != -1 && index1 == -1)
                        {
                            // The device's profile data is loaded first, then saved with
                            // SaveData(true), and only after that is the "SettingData" registry
                            // value cleared.
                            MainData.main_window.LoadProfileData_DeviceByMainDevice("GRAXE66");
                            MainData.SaveData(true);
                            MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);

                            // id is always at least 0 here, because this block is reached only
                            // when index != -1, so the check below always passes.
                            int id = index;

                            if (id > -1)
                            {
                                CheckSupportAmbientLink();
                                // The new button is registered in mode 0 with the
                                // "Style_Button_Router" click style, under a key such as
                                // "GRAXE66|0|1" when the part is at index 0.
                                string Style_Button_Click = "Style_Button_Router";
                                ModifyButtonArray(0, ID + "|" + id.ToString() + "|1", Style_Button_Click);
                                // The counterpart of the decrement in the removal case. The bar is
                                // then laid out again with one more icon.
                                IconCount ++;
                                ChangeZone(IconCount, StackButtonArray);

                                // This holds here, since the device was found in List_PartItem.
                                // The profile buttons come back, and the ambient-mode button is
                                // hidden.
                                if (MainData.List_PartItem.Count > 0)
                                {                                    
                                    RadioButton_MainDevicesProfile1.Visibility = Visibility.Visible;
                                    RadioButton_MainDevicesProfile2.Visibility = Visibility.Visible;
                                    RadioButton_MainDevicesProfile3.Visibility = Visibility.Visible;

                                    RadioButton_MainAmbientMode.Visibility = Visibility.Hidden;

                                    // If ambient mode was selected, profile 1 takes over the
                                    // check. Otherwise, when any profile is already checked, the
                                    // main canvas and the device panel are shown again.
                                    if (RadioButton_MainAmbientMode.IsChecked == true)
                                    {
                                        RadioButton_MainDevicesProfile1.IsChecked = true;
                                    }
                                    else
                                    {
                                        if (RadioButton_MainDevicesProfile1.IsChecked == true
                                        || RadioButton_MainDevicesProfile2.IsChecked == true
                                        || RadioButton_MainDevicesProfile3.IsChecked == true)
                                        {
                                            CanvasMain.Visibility = Visibility.Visible;
                                            Main_ML_Devices.Visibility = Visibility.Visible;
                                        }
                                    }

                                    // With exactly one part, its button in slot 0 is selected at
                                    // once. This click is not wrapped in a try, unlike the ones in
                                    // the removal case.
                                    if (MainData.List_PartItem.Count == 1)
                                    {
                                        stack_button_Click(StackButtonArray[0].stack_button, null);
                                    }
                                }
                                
                                // In the add case the summary always starts with "ML_1" and the
                                // MysticLight label, on any platform, followed by the AB flag.
                                DataCenter.str_device = "ML_1;" + this.TryFindResource("StringLabelMysticLight");
                                DataCenter.str_device += MainData.CheckAmbientLinkList() ? ";AB_1" : ";AB_0";
                                DataCenter.DisplayName = new string[] { this.TryFindResource("StringLabelMysticLight") as string, };
                                // Same framing as the removal case: the eight-byte header, then
                                // the UTF-8 summary from offset 8, sent to "MainUI".
                                Byte[] message = new Byte[8];
                                message[0] = 0x03;
                                message[1] = 0x00;
                                message[2] = 0x00;
                                message[3] = 0x01;
                                message[4] = 0xFF;
                                message[5] = 0xFF;
                                message[6] = 0xFF;
                                message[7] = 0x01;

                                Byte[] summaryBytes = System.Text.Encoding.UTF8.GetBytes(DataCenter.str_device);

                                Array.Resize(ref message, 8 + summaryBytes.Length);
                                Array.Copy(summaryBytes, 0, message, 8, summaryBytes.Length);
                                DataCenter.Transfer_ToUI("MainUI", message);

                                // Saves the summary to "Show_ML_AB", as the removal case does.
                                MainData.SetRegKey("LED", "Show_ML_AB", DataCenter.str_device, RegistryValueKind.String);
                            }
                        }

                        // Reached when the device and its button are both present, both absent, or
                        // the add case has finished. The first two only refresh the lists.
                        return;
                    }));
                }
            }
            catch
            {
                // Swallows failures in the registry read, the reset or the scheduling, and the
                // event is then dropped. Since the flag may already have been cleared, a retry
                // needs it set to "True" again.
                return;
            }
        }
    }
}
