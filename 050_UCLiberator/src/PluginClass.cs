/*
 * Connects the Liberator control to a host platform. The host hands over an ID, platform info and
 * a callback, asks for names, calls MainEntry to build the shared objects in DataCenter, and
 * places the main control into its content grid. Transfer_Command then receives byte commands
 * whose first eight bytes select the action, such as a language change or a USB device change. A
 * device change updates the tracked device list and the no-device message. All state lives in
 * DataCenter statics, and commands dereference _MainEntry and _MainUI, so MainEntry has to run
 * first.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace UC_Liberator
{
    public class PluginClass : IPlugin_UI
    {
        public void ComponentID(int ID)
        {
            DataCenter.ComponentID = ID;
        }
        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }
        public string[] FeatureName()
        {
            return DataCenter.FeatureName;
        }
        public string[] DisplayName()
        {
            // The array is rebuilt on every call, so the "Liberator" names written by a language
            // change are replaced here again.
            DataCenter.DisplayName = new string[]{
            "PELRAVEL Liberator"
            };
            return DataCenter.DisplayName;
        }
        public int MainEntry()
        {
            try
            {
                // Logging is set up first so that failures in the steps below are recorded by
                // EX_Log.Print. An exception skips the remaining steps, but the method still
                // returns.
                EX_Log.Init(DataCenter.PlatformInfo.Path_ProgramData, @"PELRAVEL Center\Liberator\" + DataCenter.PlatformInfo.CurUserSID, @"Liberator");
                // Existing instances are reused, so repeated calls keep the same main control.
                // _MainEntry, however, is recreated on every call.
                if (DataCenter._Main == null)
                    DataCenter._Main = new EX_Main();

                if (DataCenter._MainUI == null)
                    DataCenter._MainUI = new MainUI();

                DataCenter._MainEntry = new MainEntry();
                DataCenter._MainEntry.Resources_MultiLang();
                DataCenter._MainEntry.Resources_Base();
                DataCenter._MainEntry.Resources_Theme();

            }
            catch (Exception ex)
            {
                EX_Log.Print(nameof(MainEntry), ex);
            }
            // The same fixed value is returned whether setup succeeded or threw.
            int MonitorResult = 9999;
            return MonitorResult;
        }

        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            // A WPF element can have only one parent, so the control is detached from any earlier
            // Panel before being added. A parent that is not a Panel is left as it is.
            Panel aOldParent = DataCenter._MainUI?.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(DataCenter._MainUI);

            Grid_Content.Children.Add(DataCenter._MainUI);
        }

        public void Release()
        {
            DataCenter._MainUI.Dispatcher.BeginInvoke(new Action(() =>
            {
            }));
        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
            // Resources are reloaded only once MainEntry has run, and the dispatcher call makes
            // the reload run on the control's UI thread.
            if (DataCenter._MainEntry != null)
            {
                DataCenter._MainUI.Dispatcher.Invoke(new Action(() =>
                {
                    DataCenter._MainEntry.Resources_MultiLang();
                    DataCenter._MainEntry.Resources_Theme();
                }));
            }
        }
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData != null)
            {
                //Update Language via API message.
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    // The bytes after the eight-byte header hold the LCID. If fewer than four
                    // bytes follow the header, ToUInt32 throws.
                    byte[] LCIDByte = new byte[SourceData.Length - 8];
                    Array.Copy(SourceData, 8, LCIDByte, 0, LCIDByte.Length);
                    DataCenter.CenterDisplay_LCID = BitConverter.ToUInt32(LCIDByte, 0);
                    DataCenter._MainEntry.Resources_MultiLang();

                    // reset name
                    for (int i = 0; i < DataCenter.DisplayName.Length; i++)
                    {
                        DataCenter.DisplayName[i] = "Liberator";
                    }
                }

                if (C_API.CompareBytes(SourceData, DataCenter.CMD_USB_DeviceChange, 0, 8) == 0)
                {
                    bool Reload = false;
                    // First pass: a platform HID entry is added when it is not yet tracked,
                    // contains "HID" and one of the listed ID fragments, and is accepted by
                    // Liberator_Device.IsSupportDevice. Reload records that a new device arrived.
                    foreach (var item in DataCenter.PlatformInfo.HIDInfo)
                    {
                        // Add New USB Device From Platform  
                        if (!DataCenter.List_CurrentDevice.Contains(item.HardwareID) && item.HardwareID.Contains("HID") && (
                            item.HardwareID.Contains("4C42")
                            || item.HardwareID.Contains("40C1")
                            || item.HardwareID.Contains("EA38")
                            || item.HardwareID.Contains("3F00")
                            || item.HardwareID.Contains("3F01")
                            || item.HardwareID.Contains("3F02")))
                        {
                            if (Liberator_Device.IsSupportDevice(item.HardwareID))
                            {
                                DataCenter.List_CurrentDevice.Add(item.HardwareID);
                                EX_Log.PrintUserAction("[ Add New Device : ]" + item.HardwareID.Remove(0, 4));
                                Reload = true;
                            }
                        }
                    }

                    // Second pass: each tracked ID is reduced to its VID/PID part and dropped when
                    // no platform entry contains that part any more.
                    for (int i = 0; i < DataCenter.List_CurrentDevice.Count(); i++)
                    {
                        string Buffer = DataCenter.List_CurrentDevice[i];

                        // If no "\VID" appears in a tracked ID, the full stored ID is used as the
                        // match text.
                        int Cut = Buffer.IndexOf("\\VID");

                        // Get VID + PID which saved in  List_CurrentDevice
                        if (Cut > -1)
                        {
                            // For example, "HID\VID_1234&PID_5678&MI_00" becomes
                            // "VID_1234&PID_5678&MI_00". Searching for "&" from index 9 skips the
                            // one after the 8-character VID part, leaving "VID_1234&PID_5678".
                            Buffer = Buffer.Remove(0, Cut + 1);
                            Buffer = Buffer.Trim('"');

                            Cut = Buffer.IndexOf("&", 9);
                            if (Cut > -1)
                                Buffer = Buffer.Remove(Cut);

                            Cut = Buffer.IndexOf(@"\", 9);
                            if (Cut > -1)
                                Buffer = Buffer.Remove(Cut);
                        }

                        // if we can't find a device in guide list, meaning remove it which in List_CurrentDevice.
                        if (!string.IsNullOrEmpty(Buffer) && !DataCenter.PlatformInfo.HIDInfo.Any(a => a.HardwareID.Contains(Buffer)))
                        {
                            EX_Log.PrintUserAction("[ Remove Device  : ]" + Buffer);
                            DataCenter.List_CurrentDevice.RemoveAt(i);
                            // Stepping back keeps the loop on the element that shifted into the
                            // removed slot.
                            i--;
                        }
                    }

                    // The host is told to show or hide the Liberator entry, and the no-device
                    // message is toggled on the UI thread. USBEvent runs only when the control is
                    // loaded and the first pass added a device.
                    if (DataCenter.List_CurrentDevice.Count() > 0)
                    {
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_Librator_Show);
                        DataCenter._MainUI.Dispatcher.Invoke(new Action(() =>
                        {
                            DataCenter._MainUI.NoDeviceMessage_Canvas.Visibility = Visibility.Collapsed;
                            if (DataCenter._MainUI.IsLoaded && Reload)
                                DataCenter._MainUI.USBEvent();
                        }));
                    }
                    else
                    {
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_Librator_NotShow);
                        DataCenter._MainUI.Dispatcher.Invoke(new Action(() =>
                        {
                            DataCenter._MainUI.NoDeviceMessage_Canvas.Visibility = Visibility.Visible;
                        }));
                    }
                }
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_Liberator_ProfileChange, 0, 8) == 0)
                {
                    C_Log.Print("Get API Message : Profile Change");
                }

                if (C_API.CompareBytes(SourceData, DataCenter.CMD_Show_Librator, 0, 8) == 0)
                {
                    // This uses the same show and hide handling as a device change, except that
                    // USBEvent runs whenever the control is loaded.
                    if (DataCenter.List_CurrentDevice.Count() > 0)
                    {
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_Librator_Show);
                        DataCenter._MainUI.Dispatcher.Invoke(new Action(() =>
                        {
                            DataCenter._MainUI.NoDeviceMessage_Canvas.Visibility = Visibility.Collapsed;
                            if (DataCenter._MainUI.IsLoaded)
                                DataCenter._MainUI.USBEvent();
                        }));
                    }
                    else
                    {
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_Librator_NotShow);
                        DataCenter._MainUI.Dispatcher.Invoke(new Action(() =>
                        {
                            DataCenter._MainUI.NoDeviceMessage_Canvas.Visibility = Visibility.Visible;
                        }));
                    }
                }
            }
            // Every command, whether recognised or not, gets an empty reply.
            byte[] Result = new byte[0];
            return Result;
        }

        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            // The show and hide notifications in Transfer_Command go through this stored callback.
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }
        /// <summary>
        /// Relies on _Main, which MainEntry creates when it is missing.
        /// </summary>
        public string Transfer_MultiLang(string ResourceName)
        {
            return DataCenter._Main.ToMultiStr(ResourceName);
        }
    }
}
