/*
 * Three WMI event handlers react to flags left in the registry by other components and bring the
 * lighting UI back in line with them. When a device-changed flag is set, the first handler clears
 * it and asks the component client for the current part list. It then rebuilds
 * MainData.List_PartItem and removes and re-creates the VID_1462&PID_3FA4 buttons. Last, it
 * republishes a device-status string to the main UI and the registry. The other two handlers read
 * an Apply value from their own external key and, when it is 1, apply a style index from that key
 * and write Apply = 2. They stop the all-sync thread while list_All or part 0 changes and restart
 * it afterwards, queue control updates to the WPF dispatcher, and swallow any exception.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UC_Dynamic.Animation_Sync;
using UC_Dynamic.Animation_Dragon;
using UC_Dynamic.Animation_Monitor;
using System.Web.Script.Serialization;
using CS_CommonAPI;
using System.Runtime;
using Windows.Graphics.Printing3D;

namespace UC_Dynamic
{
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// EventArrived is raised off the UI thread, so all list rebuilding and control access
        /// below is queued to Application.Current.Dispatcher. Because BeginInvoke returns at once,
        /// the surrounding try/catch only covers reading and clearing the flag; an exception inside
        /// the queued lambda is raised on the dispatcher, not caught here.
        /// </summary>
        internal void MAGDeviceChangedEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            try
            {
                string check_ProfileCache = MainData.GetRegKey("LED", "MAG_DeviceChanged");
                // Only the exact string "True" starts a rebuild; a missing, empty or other value
                // makes the event a no-op.
                if (!string.IsNullOrEmpty(check_ProfileCache) && check_ProfileCache == "True")
                {
                    // The flag is cleared before the rebuild is queued, so a further event that
                    // arrives meanwhile does nothing unless the flag has been set again.
                    MainData.SetRegKey("LED", "MAG_DeviceChanged", "", RegistryValueKind.String);
                    Thread.Sleep(20);
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                     {
                         // The request {1, 1} goes to the component with DataCenter.ComponentID,
                         // and the reply is read as UTF-8 JSON for a list of Struct_PartItem.
                         byte[] sendByte = new byte[] { 1, 1 };
                         if (DataCenter.List_Struct_PartItem == null)
                             DataCenter.List_Struct_PartItem = new List<Struct_PartItem>();
                         DataCenter.List_Struct_PartItem.Clear();
                         byte[] getByte = C_Client.SendData(DataCenter.ComponentID, sendByte);
                         // A reply of two bytes or fewer counts as no data: the list stays empty
                         // after the Clear above, the copy loop runs zero times, and the later
                         // code takes the no-parts branches.
                         if (getByte.Length > 2)
                             DataCenter.List_Struct_PartItem = EX_JSON.JSONDeSerializer<List<Struct_PartItem>>(Encoding.UTF8.GetString(getByte));

                         if (MainData.List_PartItem == null) MainData.List_PartItem = new List<PartItem>();
                         int OriginCount = MainData.List_PartItem.Count;
                         MainData.List_PartItem.Clear();

                         // Each struct is copied into a PartItem: int flags equal to 1 become
                         // true, arrays become lists, and only the first three RGB elements are
                         // used. Convert.ToByte throws for values outside 0–255, which would end
                         // the whole rebuild. Only ExtendParameter1 is checked for null; the other
                         // arrays are dereferenced directly.
                         for (int i = 0; i < DataCenter.List_Struct_PartItem.Count; i++)
                         {
                             var item = new PartItem();
                             item.Index = DataCenter.List_Struct_PartItem[i].Index;
                             item.ItemType = DataCenter.List_Struct_PartItem[i].ItemType;
                             item.LEDEffect = DataCenter.List_Struct_PartItem[i].LEDEffect == 1;
                             item.MainDevice = DataCenter.List_Struct_PartItem[i].MainDevice;
                             item.Chipest = DataCenter.List_Struct_PartItem[i].Chipest.ToList();
                             item.ShowName = DataCenter.List_Struct_PartItem[i].ShowName;
                             item.DeviceName = DataCenter.List_Struct_PartItem[i].DeviceName.ToList();
                             item.StyleIsEnabled = DataCenter.List_Struct_PartItem[i].StyleIsEnabled == 1;
                             item.Style = DataCenter.List_Struct_PartItem[i].Style.ToList();
                             item.StyleID = DataCenter.List_Struct_PartItem[i].StyleID.ToList();
                             item.StyleText = DataCenter.List_Struct_PartItem[i].StyleText.ToList();
                             item.StyleSelectIndex = DataCenter.List_Struct_PartItem[i].StyleSelectIndex;
                             if (DataCenter.List_Struct_PartItem[i].ExtendParameter1 != null)
                                 item.ExtendParameter1 = DataCenter.List_Struct_PartItem[i].ExtendParameter1.ToList();
                             item.DefaultRGBValue = new byte[] { Convert.ToByte(DataCenter.List_Struct_PartItem[i].DefaultRGBValue[0]), Convert.ToByte(DataCenter.List_Struct_PartItem[i].DefaultRGBValue[1]), Convert.ToByte(DataCenter.List_Struct_PartItem[i].DefaultRGBValue[2]) };
                             item.RGBValue = new byte[] { Convert.ToByte(DataCenter.List_Struct_PartItem[i].RGBValue[0]), Convert.ToByte(DataCenter.List_Struct_PartItem[i].RGBValue[1]), Convert.ToByte(DataCenter.List_Struct_PartItem[i].RGBValue[2]) };
                             item.RGBMode = DataCenter.List_Struct_PartItem[i].RGBMode == 1;
                             item.Speed = DataCenter.List_Struct_PartItem[i].Speed;
                             item.Brightness = DataCenter.List_Struct_PartItem[i].Brightness;
                             item.Filter_Device = DataCenter.List_Struct_PartItem[i].Filter_Device;
                             item.Filter_Style = DataCenter.List_Struct_PartItem[i].Filter_Style.ToList();
                             MainData.List_PartItem.Add(item);
                         }

                         List<int> MonitorRemoveIndex = new List<int>();
                         int prd_remove_index = -1;
                         // The all-sync thread is stopped before list_All and the buttons change
                         // and is started again at 277.
                         StopAllSyncThread();
                         MonitorRemoveIndex.Clear();
                         int _RemoveListIndex = -1;
                         for (int i = 0; i < list_All.Count; i++)
                         {
                             for (int j = 0; j < list_All[i].Count; j++)
                             {
                                 if (OriginCount == list_All[i][j])
                                 {
                                     list_All[i].RemoveAt(j);
                                     _RemoveListIndex = i;
                                     break;
                                 }
                             }
                             if (_RemoveListIndex > 0)
                                 break;
                         }
                         MonitorRemoveIndex.Clear();
                         // Collects the part index of each button whose Tag contains
                         // VID_1462&PID_3FA4, taken from field 2 of the '|'-separated Tag.
                         for (int i = 0; i < StackButtonArray.Length; i++)
                         {
                             if (!(StackButtonArray[i] == null))
                             {
                                 if (StackButtonArray[i].stack_button.Tag.ToString().IndexOf("VID_1462&PID_3FA4") > -1)
                                 {
                                     prd_remove_index = Convert.ToInt32(StackButtonArray[i].stack_button.Tag.ToString().Split('|')[2]);
                                     MonitorRemoveIndex.Add(prd_remove_index);
                                 }
                             }
                         }
                         // ChangeAllLists gets the whole collected set once with -1 before the
                         // per-index calls in the loop below.
                         if (MonitorRemoveIndex.Count > 0)
                             ChangeAllLists(MonitorRemoveIndex, -1);

                         // Runs from the last collected index to the first, removing each button
                         // and lowering IconCount. CurrentPartIndex drops by one for each removed
                         // index below it. Example: current 4 with removed indexes 1 and 2 gives 3
                         // after index 2 and then 2 after index 1.
                         for (int i = MonitorRemoveIndex.Count - 1; i >= 0; i--)
                         {
                             ChangeAllLists(MonitorRemoveIndex[i]);
                             ModifyButtonArray(1, "VID_1462&PID_3FA4|" + MonitorRemoveIndex[i] + "|1", "");
                             IconCount--;
                             ChangeZone(IconCount, StackButtonArray);
                             if (CurrentPartIndex > MonitorRemoveIndex[i])
                                 CurrentPartIndex--;
                         }
                         // tempList[0] takes the shifted index so it keeps pointing at the same
                         // part after the removals.
                         if (CurrentPartIndex > -1)
                             tempList[0].Index = CurrentPartIndex;

                         // If the shown part was one of the removed monitor buttons and all-sync
                         // is off, the first button is selected when it belongs to another device.
                         // Otherwise the detail panel is closed.
                         if (CurrentPartTag.IndexOf("VID_1462&PID_3FA4") > -1)
                         {
                             if (!AllSync.IsChecked.Value)
                             {
                                 if (!(StackButtonArray[0] == null))
                                 {
                                     if (StackButtonArray[0].stack_button.Tag.ToString().IndexOf("VID_1462&PID_3FA4") < 0)
                                     {
                                         CurrentPartIndex = 0;
                                         // With two or more parts, PerKey_AllSync "1" and one of
                                         // the two listed keys on part 0, selection moves to index
                                         // 1 instead of 0.
                                         if (MainData.List_PartItem.Count > 1 && MainData.GetRegKey("LED", "PerKey_AllSync") == "1")
                                         {
                                             if (MainData.List_PartItem[0].MainDevice == "VID_1462&PID_1565" || MainData.List_PartItem[0].MainDevice == "VID_1462&PID_1601")
                                                 CurrentPartIndex++;
                                         }
                                         try
                                         {
                                             // Any exception from the click, for example when the
                                             // chosen slot has no button, is ignored.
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

                                 else
                                 {
                                     Button_Close_Click();
                                 }
                             }
                         }
                         // Buttons are re-created for every part from the first matching index
                         // onward whose MainDevice is VID_1462&PID_3FA4, using tag
                         // "VID_1462&PID_3FA4|i|1". IconCount rises by one for each.
                         prd_remove_index = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_1462&PID_3FA4");
                         if (prd_remove_index > -1)
                         {
                             for (int i = prd_remove_index; i < MainData.List_PartItem.Count; i++)
                             {
                                 if (MainData.List_PartItem[i].MainDevice == "VID_1462&PID_3FA4")
                                 {
                                     string tag = "Style_Button_Monitor";
                                     ModifyButtonArray(0, "VID_1462&PID_3FA4|" + i + "|1", tag);
                                     IconCount++;
                                     string regPrdAllSync = MainData.GetRegKey("LED", "MAG_AllSync");
                                     // When MAG_AllSync contains "Create,AllSync", every matching
                                     // button's sync box is ticked and the part's own LED effect
                                     // is turned off.
                                     if (regPrdAllSync.Contains("Create,AllSync"))
                                     {
                                         for (int j = 0; j < StackButtonArray.Length; j++)
                                         {
                                             if (!(StackButtonArray[j] == null))
                                             {
                                                 if (StackButtonNameArray[j].Contains("VID_1462&PID_3FA4"))
                                                     StackButtonArray[j].SyncCheck.IsChecked = true;
                                             }
                                         }
                                             
                                         MainData.List_PartItem[i].LEDEffect = false;
                                     }
                                     // A third comma field is passed as an int with the first
                                     // matching index, not i. Example: "Create,AllSync,2" passes
                                     // 2. A non-numeric third field makes Convert.ToInt32 throw
                                     // and ends the rebuild.
                                     string[] split_regPrdAllSync = regPrdAllSync.Split(',');
                                     if (split_regPrdAllSync.Length > 2)
                                     {
                                         Monitor_3FA4_Change(prd_remove_index, Convert.ToInt32(split_regPrdAllSync[2]));
                                     }

                                     // Data is saved and the zone redrawn once per matching part,
                                     // inside the loop.
                                     MainData.SaveData(true);
                                     ChangeZone(IconCount, StackButtonArray);
                                 }
                             }
                         }
                         else
                         {
                             // With no matching part, the monitor path in the sync panel for the
                             // current MainStyle is made transparent. Styles without a case, such
                             // as 11, are left unchanged.
                             switch (MainStyle)
                             {
                                 case 0:
                                     if (Panel_Sync0 != null)
                                         Panel_Sync0.Path_monitor.Fill = Brushes.Transparent;
                                     break;

                                 case 1:
                                     if (Panel_Sync1 != null)
                                         Panel_Sync1.Path_monitor.Fill = Brushes.Transparent;
                                     break;

                                 case 2:
                                     if (Panel_Sync2 != null)
                                         Panel_Sync2.Path_monitor.Fill = Brushes.Transparent;
                                     break;

                                 case 3:
                                     if (Panel_Sync3 != null)
                                         Panel_Sync3.Path_monitor.Fill = Brushes.Transparent;
                                     break;

                                 case 4:
                                     if (Panel_Sync4 != null)
                                         Panel_Sync4.Path_monitor.Fill = Brushes.Transparent;
                                     break;

                                 case 5:
                                     if (Panel_Sync5 != null)
                                         Panel_Sync5.Path_monitor.Fill = Brushes.Transparent;
                                     break;

                                 case 6:
                                     if (Panel_Sync6 != null)
                                         Panel_Sync6.Path_monitor.Fill = Brushes.Transparent;
                                     break;

                                 case 7:
                                     if (Panel_Sync7 != null)
                                         Panel_Sync7.Path_monitor.Fill = Brushes.Transparent;
                                     break;

                                 case 8:
                                     if (Panel_Sync8 != null)
                                         Panel_Sync8.Path_monitor.Fill = Brushes.Transparent;
                                     break;

                                 case 9:
                                     if (Panel_Sync9 != null)
                                         Panel_Sync9.Path_monitor.Fill = Brushes.Transparent;
                                     break;

                                 case 10:
                                     if (Panel_Sync10 != null)
                                         Panel_Sync10.Path_monitor.Fill = Brushes.Transparent;
                                     break;

                                 case 12:
                                     if (Panel_Sync12 != null)
                                         Panel_Sync12.Path_monitor.Fill = Brushes.Transparent;
                                     break;

                                 case 13:
                                     if (Panel_Sync13 != null)
                                         Panel_Sync13.Path_monitor.Fill = Brushes.Transparent;
                                     break;

                                 case 14:
                                     if (Panel_Sync14 != null)
                                         Panel_Sync14.Path_monitor.Fill = Brushes.Transparent;
                                     break;

                                 case 15:
                                     if (Panel_Sync15 != null)
                                         Panel_Sync15.Path_monitor.Fill = Brushes.Transparent;
                                     break;
                             }

                         }
                         // Puts the removed entry back as the new part count. Example: 5 parts
                         // before and 6 after removes 5 from the group and adds 6.
                         if (_RemoveListIndex > 0)
                            list_All[_RemoveListIndex].Add(MainData.List_PartItem.Count);

                         StartAllSyncThread();

                         // With parts present, the three profile buttons are shown and ambient
                         // mode is hidden. If ambient mode was selected, profile 1 is selected
                         // instead; if a profile was already selected, the main canvas and device
                         // panel are shown.
                         if (MainData.List_PartItem.Count > 0)
                         {
                             RadioButton_MainDevicesProfile1.Visibility = Visibility.Visible;
                             RadioButton_MainDevicesProfile2.Visibility = Visibility.Visible;
                             RadioButton_MainDevicesProfile3.Visibility = Visibility.Visible;
                             RadioButton_MainAmbientMode.Visibility = Visibility.Collapsed;

                             if (RadioButton_MainAmbientMode.IsChecked == true)
                                 RadioButton_MainDevicesProfile1.IsChecked = true;
                             else if (RadioButton_MainDevicesProfile1.IsChecked == true || RadioButton_MainDevicesProfile2.IsChecked == true || RadioButton_MainDevicesProfile3.IsChecked == true)
                             {
                                 CanvasMain.Visibility = Visibility.Visible;
                                 Main_ML_Devices.Visibility = Visibility.Visible;
                             }

                             // A monitor part in slot 0 is selected right away; this assumes
                             // StackButtonArray[0] exists.
                             if (MainData.List_PartItem[0].MainDevice == "VID_1462&PID_3FA4")
                                 stack_button_Click(StackButtonArray[0].stack_button, null);
                         }
                         else
                         {
                             // With no parts left, the detail panel is closed.
                             Button_Close_Click();
                         }

                         // Builds a comma-terminated list of the tags of every sync-ticked button
                         // plus the ABL button, such as "A,B,", and stores it under AllSyncChan.
                         string str_allSync = "";
                         for (int i = 0; i < StackButtonArray.Length; i++)
                         {
                             if (StackButtonArray[i] != null)
                             {
                                 if (StackButtonArray[i].SyncCheck.IsChecked == true)
                                     str_allSync += StackButtonArray[i].stack_button.Tag.ToString() + ",";
                             }
                         }
                         if (Style_Button_ABLdevice.SyncCheck.IsChecked == true)
                             str_allSync += Style_Button_ABLdevice.stack_button.Tag.ToString() + ",";
                         MainData.SetRegKey("LED", "AllSyncChan", str_allSync, RegistryValueKind.String);
                         MainData.SaveData(false);
                         // The status string has the form "ML_<1 if any part else 0>;<label>;AB_<1
                         // or 0>". In the ambient branch it is rebuilt from scratch as
                         // "ML_1;<label>".
                         DataCenter.str_device = "ML_";
                         DataCenter.str_device += MainData.List_PartItem.Count > 0 ? "1" : "0";
                         // On a laptop with no parts, a non-empty ambient-link list switches the
                         // UI to ambient mode and reports ML_1 with the ambient-link label.
                         // Otherwise ambient light is closed and the Mystic Light label is used.
                         if (MainData.List_PartItem.Count <= 0 && DataCenter.PlatformInfo.PlatformType == Enum_Platform.Laptop)
                         {
                             if (MainData.CheckAmbientLinkList())
                             {
                                 RadioButton_MainDevicesProfile1.Visibility = Visibility.Collapsed;
                                 RadioButton_MainDevicesProfile2.Visibility = Visibility.Collapsed;
                                 RadioButton_MainDevicesProfile3.Visibility = Visibility.Collapsed;
                                 RadioButton_MainAmbientMode.Visibility = Visibility.Visible;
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
                                 DataCenter.str_device = "ML_1;" + TryFindResource("StringLabelAmbientLink");
                                 DataCenter.DisplayName = new string[] { TryFindResource("StringLabelAmbientLink") as string };
                             }
                             else
                             {
                                 DataCenter.str_device += ";" + TryFindResource("StringLabelMysticLight");
                                 DataCenter.DisplayName = new string[] { TryFindResource("StringLabelMysticLight") as string };
                                 AmbientLight.IsChecked = false;
                                 AmbientLight_Close();
                                 test.Visibility = Visibility.Collapsed;
                             }
                         }
                         else
                         {
                             DataCenter.str_device += ";" + TryFindResource("StringLabelMysticLight");
                             DataCenter.DisplayName = new string[] { TryFindResource("StringLabelMysticLight") as string };
                             AmbientLight.IsChecked = false;
                             AmbientLight_Close();
                             test.Visibility = Visibility.Collapsed;
                         }
                         DataCenter.str_device += MainData.CheckAmbientLinkList() ? ";AB_1" : ";AB_0";
                         // The status string is sent behind a fixed 8-byte header. Example: a
                         // 20-byte UTF-8 string makes the array 28 bytes, with the text from
                         // offset 8.
                         byte[] bit = { 3, 0, 0, 1, (byte)255, (byte)255, (byte)255, 1 };
                         byte[] str_byte = Encoding.UTF8.GetBytes(DataCenter.str_device);
                         Array.Resize(ref bit, 8 + str_byte.Length);
                         Array.Copy(str_byte, 0, bit, 8, str_byte.Length);
                         DataCenter.Transfer_ToUI("MainUI", bit);
                         // The same status string is saved so other readers of Show_ML_AB see what
                         // was sent to the main UI.
                         MainData.SetRegKey("LED", "Show_ML_AB", DataCenter.str_device, RegistryValueKind.String);
                         return;
                     }));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Acts only when the knob controller's Apply value is 1, then writes 2 after handling,
        /// including when the mode is neither 1 nor 2 or the index is out of range. An exception
        /// before that write leaves Apply at 1.
        /// </summary>
        internal void Ti5_OLEDBTNEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            try
            {
                if (MainData.GetExternKeyIntValue("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\KnobController\\MysticLightSync\\", "Apply") == 1)
                {
                    int style_index = -1;
                    // IsAllSync 1 applies the style to the all-sync group; 2 applies it to part 0;
                    // any other value changes nothing.
                    switch (MainData.GetExternKeyIntValue("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\KnobController\\MysticLightSync\\", "IsAllSync"))
                    {
                        case 1:
                            style_index = MainData.GetExternKeyIntValue("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\KnobController\\MysticLightSync\\", "LedStyle_AllSync");
                            // The style index must address an existing group in list_All;
                            // otherwise only Apply is reset.
                            if (style_index > -1 && style_index < list_All.Count)
                            {
                                StopAllSyncThread();
                                bool isFind = false;
                                // Finds the group holding part index 0 and moves that group's
                                // whole membership into the target group, emptying the source; the
                                // target's previous members are discarded. Example: part 0 in
                                // group 2 as {0, 3} with style 5 gives group 5 = {0, 3} and group
                                // 2 empty. If part 0 is already in the target, nothing moves.
                                foreach (var item in list_All)
                                {
                                    for (int i = 0; i < item.Count; i++)
                                    {
                                        if (item[i] == 0)
                                        {
                                            if (!ReferenceEquals(item, list_All[style_index]))
                                            {
                                                list_All[style_index].Clear();
                                                foreach (var item2 in item)
                                                {
                                                    list_All[style_index].Add(item2);
                                                }
                                                item.Clear();
                                            }
                                            isFind = true;
                                            break;
                                        }
                                    }
                                    if (isFind)
                                        break;
                                }
                                // The new grouping is saved to ML3.cfg before the index is stored
                                // in the field and the registry.
                                SaveProfile("ML3.cfg", false);
                                CurrentAllSyncStyleIndex = style_index;
                                MainData.SetRegKey("LED", "CurrentAllSyncStyleIndex", CurrentAllSyncStyleIndex.ToString(), RegistryValueKind.String);
                                // The combo box update is queued and may run after
                                // StartAllSyncThread below.
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    ComboBox_Style.SelectedIndex = style_index;
                                }));

                                StartAllSyncThread();
                            }
                            break;

                        case 2:
                            style_index = MainData.GetExternKeyIntValue("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\KnobController\\MysticLightSync\\", "LedStyle_Ti5");
                            // The index is checked against part 0's style count; an empty part
                            // list throws here, which is swallowed and leaves Apply at 1.
                            if (style_index > -1 && style_index < MainData.List_PartItem[0].Style.Count)
                            {
                                StopAllSyncThread();
                                // When part 0's LED effect is off, it is first taken out of
                                // all-sync on the UI thread. This worker thread polls the shared
                                // bWait flag every 5 ms until the queued work has finished, so the
                                // save and the LEDEffect change below see the updated lists.
                                if (!MainData.List_PartItem[0].LEDEffect)
                                {
                                    bool bWait = true;
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                      {
                                          try
                                          {
                                              SetAnimation();
                                          }
                                          catch
                                          {
                                          }

                                          List<int> LedEffectIndex = new List<int>();
                                          StackButtonArray[0].SyncCheck.IsChecked = false;
                                          StopAllSyncThread();
                                          LedEffectIndex.Add(0);
                                          ChangeAllLists(LedEffectIndex, -1);
                                          bWait = false;
                                      }));
                                    while (bWait)
                                        Thread.Sleep(5);
                                    SaveProfile("ML3.cfg", false);
                                    MainData.List_PartItem[0].LEDEffect = true;
                                }
                                // The combo box only follows the new index when the current part
                                // tag contains one of the two listed names. The RGB boxes are
                                // filled from part 0 only while the palette is enabled, with
                                // IsTextChangeEvent raised around the three writes.
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    if (CurrentPartTag.IndexOf("Aegis Ti5") > -1 || CurrentPartTag.IndexOf("Trident X2") > -1)
                                        ComboBox_Style.SelectedIndex = style_index;
                                    if (ColorPalette.Image_ColorPalette.IsEnabled)
                                    {
                                        IsTextChangeEvent = true;
                                        ColorPalette.Text_ColorR.Text = MainData.List_PartItem[0].RGBValue[0].ToString();
                                        ColorPalette.Text_ColorG.Text = MainData.List_PartItem[0].RGBValue[1].ToString();
                                        ColorPalette.Text_ColorB.Text = MainData.List_PartItem[0].RGBValue[2].ToString();
                                        IsTextChangeEvent = false;
                                    }
                                }));

                                // This runs on the worker thread and can happen before the queued
                                // UI update above.
                                MainData.List_PartItem[0].StyleSelectIndex = style_index;
                                MainData.SetRegKey("LED", "ML_UI_Apply", "True", RegistryValueKind.String);
                                // Part 0's sub-sync status is set with the value 3 and the part's
                                // own index.
                                MainData.SetSubSyncStatus(MainData.List_PartItem[0].MainDevice, 3, MainData.List_PartItem[0].Index);
                                StartAllSyncThread();
                            }

                            break;
                    }
                    MainData.SetExternalKeyIntValue("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\KnobController\\MysticLightSync\\", "Apply", 2, RegistryValueKind.DWord);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Does the same as mode 2 of the previous handler for its own external key, without an
        /// all-sync mode, and also clears the device path LEDs. Apply is set to 2 even when the
        /// index is out of range.
        /// </summary>
        internal void TridentX2EventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            try
            {
                if (MainData.GetExternKeyIntValue("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\MEG_HMI\\MysticLightSync\\", "Apply") == 1)
                {
                    int style_index = MainData.GetExternKeyIntValue("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\MEG_HMI\\MysticLightSync\\", "LedStyle_TridentX2");
                    // An empty part list throws here; the exception is swallowed and Apply stays
                    // 1.
                    if (style_index > -1 && style_index < MainData.List_PartItem[0].Style.Count)
                    {
                        StopAllSyncThread();

                        // Part 0 is first removed from all-sync on the UI thread, and this thread
                        // polls bWait every 5 ms until that queued work has finished.
                        if (!MainData.List_PartItem[0].LEDEffect)
                        {
                            bool bWait = true;
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                try
                                {
                                    SetAnimation();
                                }
                                catch
                                {
                                }

                                List<int> LedEffectIndex = new List<int>();
                                StackButtonArray[0].SyncCheck.IsChecked = false;
                                StopAllSyncThread();
                                LedEffectIndex.Add(0);
                                ChangeAllLists(LedEffectIndex, -1);
                                bWait = false;
                            }));
                            while (bWait)
                                Thread.Sleep(5);
                            SaveProfile("ML3.cfg", false);
                            MainData.List_PartItem[0].LEDEffect = true;
                        }

                        // The combo box and RGB boxes are updated asynchronously, so they may
                        // change after the lines below have run.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            if (CurrentPartTag.IndexOf("Aegis Ti5") > -1 || CurrentPartTag.IndexOf("Trident X2") > -1)
                                ComboBox_Style.SelectedIndex = style_index;
                            if (ColorPalette.Image_ColorPalette.IsEnabled)
                            {
                                IsTextChangeEvent = true;
                                ColorPalette.Text_ColorR.Text = MainData.List_PartItem[0].RGBValue[0].ToString();
                                ColorPalette.Text_ColorG.Text = MainData.List_PartItem[0].RGBValue[1].ToString();
                                ColorPalette.Text_ColorB.Text = MainData.List_PartItem[0].RGBValue[2].ToString();
                                IsTextChangeEvent = false;
                            }
                        }));

                        MainData.List_PartItem[0].StyleSelectIndex = style_index;
                        MainData.SetRegKey("LED", "ML_UI_Apply", "True", RegistryValueKind.String);
                        MainData.SetSubSyncStatus(MainData.List_PartItem[0].MainDevice, 3, MainData.List_PartItem[0].Index);

                        // Each part's device path LED is set to 0, 0, 0 before the all-sync thread
                        // restarts.
                        for (int i = 0; i < MainData.List_PartItem.Count; i++)
                        {
                            SetDevicePathLED(i, 0, 0, 0);
                        }
                        StartAllSyncThread();
                    }
                    MainData.SetExternalKeyIntValue("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\MEG_HMI\\MysticLightSync\\", "Apply", 2, RegistryValueKind.DWord);
                }
            }
            catch
            {
            }
        }
    }
}
