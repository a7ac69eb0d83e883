/*
 * Reacts to registry value changes under the project's LED key and an external multi-device key,
 * which are watched through WMI RegistryValueChangeEvent queries. StartWatcher builds one
 * ManagementEventWatcher per known callback and keeps it in a field, and StopWatcher stops and
 * releases the field of the same name, so every start first tears down any earlier watcher. The
 * EventArrived handlers run off the UI thread: they read and often rewrite registry values, and
 * they marshal UI work through the Dispatcher. Several handlers clear or reset the value that
 * fired them, and that write raises one more event, which their first check then turns into a
 * no-op. The slider mouse-up handlers push speed, brightness or fade-out values to two per-key
 * devices and then re-apply the current style.
 */
using CommonAPI;
using Microsoft.VisualBasic;
using Microsoft.Win32;
using Nanoleaf;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Media;
using System.Net.WebSockets;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using System.Windows.Shapes;
using UC_Dynamic;
using UC_Dynamic.Animation_3rd;
using UC_Mystic_Light;
using UC_Mystic_Light.Animation_2nd;
using UC_Mystic_Light.Customization;
using UC_SyncEvent;
using Button = System.Windows.Controls.Button;
using ButtonState = System.Windows.Input.ButtonState;
using CheckBox = System.Windows.Controls.CheckBox;
using ColorConverter = System.Windows.Media.ColorConverter;
using Color = System.Drawing.Color;
using ColorDialog = System.Windows.Forms.ColorDialog;
using DataFormats = System.Windows.DataFormats;
using DataObject = System.Windows.DataObject;
using DragDropEffects = System.Windows.DragDropEffects;
using FileDialog = Microsoft.Win32.FileDialog;
using Grid = System.Windows.Controls.Grid;
using Image = System.Windows.Controls.Image;
using Line = System.Windows.Shapes.Line;
using Panel = System.Windows.Controls.Panel;
using Path = System.IO.Path;
using Point = System.Windows.Point;
using UserControl = System.Windows.Controls.UserControl;
using UserControl_ARGB_Panel = UC_Dynamic.UserControl_ARGB_Panel;
using UserControl_SyncBTN = UC_Dynamic.UserControl_SyncBTN;
using ArrowLine = UC_Dynamic.ArrowLine;
using UC_Dynamic.CPU_Thermal;
using System.Drawing.Imaging;

namespace UC_Dynamic
{
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Registry path under HKEY_LOCAL_MACHINE, relative to the hive, that holds this project's
        /// settings; StartWatcher appends "\LED" to it for most of its WMI queries.
        /// </summary>
        public static string PELRAVEL_Project_Path
        {
            get
            {
                // On a 64-bit OS the path goes through Wow6432Node, the node that holds the 32-bit
                // view of SOFTWARE; on a 32-bit OS it addresses SOFTWARE directly.
                return Environment.Is64BitOperatingSystem ? @"SOFTWARE\Wow6432Node\PELRAVEL\" + Project_Name : @"SOFTWARE\PELRAVEL\" + Project_Name;
            }
        }
        /// <summary>
        /// Fires when GM31W_PowerSave changes. "True" shows the shared power-save message and sets
        /// GM31WSetLED to "False"; "False" hides the message and sets GM31WSetLED to "True". Any
        /// other value, including a missing one, changes nothing, and every exception is swallowed.
        /// </summary>
        internal void RegEvent_GM31WDisplayOnEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            try
            {
                // The event carries no value, so the current value is read back from the registry,
                // and the two branches compare it against exact strings.
                if (MainData.GetRegKey(@"LED", @"GM31W_PowerSave") == @"True")
                {
                    // WMI raises EventArrived on a worker thread, so the UI changes are queued to
                    // the control's Dispatcher. The log line, the registry write and the flag
                    // below can therefore take effect before the message becomes visible.
                    Dispatcher.BeginInvoke((Action)(() =>
                    {
                        if (MainData.Mouse_PowerSave_Message == null)
                        {
                            // The message control is created once and kept in MainData, so the
                            // GM31W and GM51W handlers reuse the same instance.
                            MainData.Mouse_PowerSave_Message = new UC_Mouse_PowerSave_Message();
                        }
                        MainData.Mouse_PowerSave_Message.tb_Message_Style2.Text = TryFindResource(@"ML_StringLabelF22ErrorMessage") as string;
                        // Clearing the canvas before adding keeps a single child and avoids adding
                        // the same element twice when the event repeats.
                        Canvas_Message_Style2.Children.Clear();
                        Canvas_Message_Style2.Children.Add(MainData.Mouse_PowerSave_Message);
                        grid_Message_Style2.Visibility = Visibility.Visible;
                    }));

                    // These two lines, together with the flag, mirror the visible state: while the
                    // message is up, GM31WSetLED reads "False" and bMouseHotkey_F22_PopWindows is
                    // true.
                    MainData.LogMessage.WriteErrLog("-DisplayOn GM31W PopWindows Open");
                    MainData.SetRegKey(@"LED", @"GM31WSetLED", @"False", RegistryValueKind.String);
                    this.bMouseHotkey_F22_PopWindows = true;
                }
                else if (MainData.GetRegKey(@"LED", @"GM31W_PowerSave") == @"False")
                {
                    // Hiding only takes place when the grid is visible. A repeated "False" event
                    // leaves the grid collapsed but still rewrites GM31WSetLED and the flag.
                    Dispatcher.BeginInvoke((Action)(() =>
                    {
                        if (grid_Message_Style2.Visibility == Visibility.Visible)
                        {
                            grid_Message_Style2.Visibility = Visibility.Collapsed;
                        }
                    }));

                    this.bMouseHotkey_F22_PopWindows = false;
                    MainData.LogMessage.WriteErrLog("-DisplayOn GM31W PopWindows close");
                    MainData.SetRegKey(@"LED", @"GM31WSetLED", @"True", RegistryValueKind.String);
                }
            }
            catch { }
        }
        /// <summary>
        /// Same flow as the GM31W handler, but it watches GM51W_PowerSave and writes GM51WSetLED;
        /// the shared message control and grid serve both.
        /// </summary>
        internal void RegEvent_GM51WDisplayOnEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            try
            {
                if (MainData.GetRegKey(@"LED", @"GM51W_PowerSave") == @"True")
                {
                    Dispatcher.BeginInvoke((Action)(() =>
                    {
                        if (MainData.Mouse_PowerSave_Message == null)
                        {
                            MainData.Mouse_PowerSave_Message = new UC_Mouse_PowerSave_Message();
                        }
                        MainData.Mouse_PowerSave_Message.tb_Message_Style2.Text = TryFindResource(@"ML_StringLabelF22ErrorMessage") as string;
                        Canvas_Message_Style2.Children.Clear();
                        Canvas_Message_Style2.Children.Add(MainData.Mouse_PowerSave_Message);
                        grid_Message_Style2.Visibility = Visibility.Visible;
                    }));

                    MainData.LogMessage.WriteErrLog("-DisplayOn GM51W PopWindows Open");
                    MainData.SetRegKey(@"LED", @"GM51WSetLED", @"False", RegistryValueKind.String);
                    this.bMouseHotkey_F22_PopWindows = true;
                }
                else if (MainData.GetRegKey(@"LED", @"GM51W_PowerSave") == @"False")
                {
                    Dispatcher.BeginInvoke((Action)(() =>
                    {
                        if (grid_Message_Style2.Visibility == Visibility.Visible)
                        {
                            grid_Message_Style2.Visibility = Visibility.Collapsed;
                        }
                    }));

                    this.bMouseHotkey_F22_PopWindows = false;
                    MainData.LogMessage.WriteErrLog("-DisplayOn GM51W PopWindows close");
                    MainData.SetRegKey(@"LED", @"GM51WSetLED", @"True", RegistryValueKind.String);
                }
            }
            catch { }
        }
        internal void RegEvent_AIControlWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
        }
        /// <summary>
        /// Handles a change of LED_Sync under MultiDeviceKey, and acts only while the LED
        /// MultiDevice value is "0". When LED_Sync holds one of the listed device codes, it reloads
        /// that device's profile into the UI, refreshes the selected part, and then clears
        /// LED_Sync.
        /// </summary>
        internal void RegEvent_MultiDeviceWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            if (MainData.GetRegKey(@"LED", @"MultiDevice") == @"0")
            {
                // sReg can hold more than one code. Each test below looks for a substring, so
                // "xx0B70yy" matches the "0B70" branch.
                string sReg = MainData.GetExternalKeyValue(MultiDeviceKey, @"LED_Sync");
                // Only values that contain at least one listed code go any further; any other
                // content, including the empty string written below, leaves LED_Sync untouched.
                if (sReg.IndexOf(@"0D20") > -1 || sReg.IndexOf(@"0B70") > -1 || sReg.IndexOf(@"0B80") > -1 || sReg.IndexOf(@"0B40") > -1 || sReg.IndexOf(@"0B50") > -1 || sReg.IndexOf(@"0B60") > -1 || sReg.IndexOf(@"0B30") > -1 ||
                    sReg.IndexOf(@"0B5A") > -1 || sReg.IndexOf(@"0B41") > -1 || sReg.IndexOf(@"0B5B") > -1 || sReg.IndexOf(@"0B5C") > -1 || sReg.IndexOf(@"0B7A") > -1 ||

                    sReg.IndexOf(@"0D50") > -1 || sReg.IndexOf(@"0D60") > -1 || sReg.IndexOf(@"0D7A") > -1 || sReg.IndexOf(@"0D7B") > -1 || sReg.IndexOf(@"0D7C") > -1 || sReg.IndexOf(@"0D70") > -1 || sReg.IndexOf(@"0D11") > -1 || sReg.IndexOf(@"0D30") > -1 || sReg.IndexOf(@"0D31") > -1 || sReg.IndexOf(@"0D3B") > -1 ||
                    sReg.IndexOf(@"0D3C") > -1 || sReg.IndexOf(@"0D41") > -1 || sReg.IndexOf(@"0D4B") > -1 || sReg.IndexOf(@"0D4C") > -1 || sReg.IndexOf(@"0D51") > -1 || sReg.IndexOf(@"0D5B") > -1 || sReg.IndexOf(@"0D5C") > -1 || sReg.IndexOf(@"0D2E") > -1 ||
                    sReg.IndexOf(@"2871") > -1 || sReg.IndexOf(@"0750") > -1
                )
                {
                    string[] strCheck = CurrentPartTag.Split('|');//0:Activr1; 1:Activr2; 2:ListIndex; 3:General; 4:Custom
                    // Reloading profiles touches UI elements, so this runs on the application
                    // Dispatcher. The lambda captures sReg and strCheck as they were read here.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        // Acts only when All Sync is unchecked and the full LED_Sync text appears
                        // inside the second '|' field of the current part's tag. A change for a
                        // device that is not selected is ignored, although LED_Sync is still
                        // cleared below.
                        if (AllSync.IsChecked == false && strCheck[1].IndexOf(sReg) > -1)
                        {
                            // The else-if chain picks the first code found in the order written,
                            // so a value that contains both "0D51" and "0D50" loads only the GM51
                            // profile.
                            if (sReg.IndexOf(@"0D20") > -1)
                            {
                                Multimedia.GM20_UILoadDataFromProfile();
                            }
                            else if (sReg.IndexOf(@"0B70") > -1)
                            {
                                Multimedia.GK70_UILoadDataFromProfile(GK7080.GK70);
                            }
                            else if (sReg.IndexOf(@"0B80") > -1)
                            {
                                Multimedia.GK70_UILoadDataFromProfile(GK7080.GK80);
                            }
                            else if (sReg.IndexOf(@"0B40") > -1)
                            {
                                // Thread.Sleep here runs on the dispatcher thread, so the UI stays
                                // blocked for 100 ms, or 200 ms in the later branches, before the
                                // profile loads.
                                Thread.Sleep(100);
                                Multimedia.GK40_UILoadDataFromProfile();
                            }
                            else if (sReg.IndexOf(@"0B50") > -1)
                            {
                                Multimedia.GK50_UILoadDataFromProfile();
                            }
                            else if (sReg.IndexOf(@"0B60") > -1)
                            {
                                Thread.Sleep(200);
                                Multimedia.GK60_UILoadDataFromProfile();
                            }
                            else if (sReg.IndexOf(@"0B30") > -1)
                            {
                                Multimedia.GK30_LoadDataFromProfile();
                            }
                            else if (sReg.IndexOf(@"0B5A") > -1)
                            {
                                // Each IsSyncXxx flag is set to false for the duration of its load
                                // and set back to true once the loop below has finished.
                                this.IsSyncGk50LP = false;
                                Multimedia.GK50LP_LoadDataFromProfile();
                            }
                            else if (sReg.IndexOf(@"0B41") > -1)
                            {
                                this.IsSyncGk41 = false;
                                Multimedia.GK41_LoadDataFromProfile();
                            }
                            else if (sReg.IndexOf(@"0B5B") > -1)
                            {
                                this.IsSyncGk50E = false;
                                Multimedia.GK50E_LoadDataFromProfile();
                            }
                            else if (sReg.IndexOf(@"0B5C") > -1)
                            {
                                this.IsSyncGk50LP_TKL = false;
                                Multimedia.GK50LP_TKL_LoadDataFromProfile();
                            }
                            else if (sReg.IndexOf(@"0B7A") > -1)
                            {
                                this.IsSyncGk71 = false;
                                Multimedia.GK71_LoadDataFromProfile();
                            }
                            else if (sReg.IndexOf(@"0D11") > -1)
                            {
                                this.IsSyncGm11 = false;
                                Thread.Sleep(200);
                                Multimedia.GM11_LoadDataFromProfile();
                            }
                            else if (sReg.IndexOf(@"0D2E") > -1)
                            {
                                Multimedia.GM20Eilte_LoadDataFromProfile();
                            }
                            else if (sReg.IndexOf(@"0D30") > -1)
                            {
                                this.IsSyncGm30 = false;
                                Thread.Sleep(200);
                                Multimedia.GM30_LoadDataFromProfile();
                            }
                            else if (sReg.IndexOf(@"0D31") > -1)
                            {
                                this.IsSyncGm31 = false;
                                Thread.Sleep(200);
                                Multimedia.GM31_LoadDataFromProfile();
                            }
                            else if (sReg.IndexOf(@"0D3B") > -1 || sReg.IndexOf(@"0D3C") > -1)
                            {
                                this.IsSyncGm31W = false;
                                Thread.Sleep(200);
                                Multimedia.GM31W_LoadDataFromProfile();
                            }
                            else if (sReg.IndexOf(@"0D41") > -1)
                            {
                                this.IsSyncGm41 = false;
                                Thread.Sleep(200);
                                Multimedia.GM41_LoadDataFromProfile();
                            }
                            else if (sReg.IndexOf(@"0D4B") > -1 || sReg.IndexOf(@"0D4C") > -1)
                            {
                                Thread.Sleep(200);
                                Multimedia.GM41W_LoadDataFromProfile();
                            }
                            else if (sReg.IndexOf(@"0D51") > -1)
                            {
                                this.IsSyncGm51 = false;
                                Thread.Sleep(200);
                                Multimedia.GM51_LoadDataFromProfile();
                            }
                            else if (sReg.IndexOf(@"0D5B") > -1 || sReg.IndexOf(@"0D5C") > -1)
                            {
                                this.IsSyncGm51W = false;
                                Thread.Sleep(200);
                                Multimedia.GM51W_LoadDataFromProfile();
                            }
                            else if (sReg.IndexOf(@"0D50") > -1)
                            {
                                this.IsSyncGm50 = false;
                                Thread.Sleep(200);
                                Multimedia.GM50_UILoadDataFromProfile_LED();
                                // After the GM50 LED profile loads, SettingData is emptied.
                                // SettingData is the value that the RegEvent_LEDWatcher query
                                // listens to.
                                MainData.SetRegKey(@"LED", @"SettingData", @"", RegistryValueKind.String);
                            }
                            else if (sReg.IndexOf(@"0D60") > -1)
                            {
                                Multimedia.GM70_UILoadDataFromProfile(@"VID_0D22&PID_0D60");
                            }
                            else if (sReg.IndexOf(@"0D7A") > -1)
                            {
                                Multimedia.GM70_UILoadDataFromProfile(@"VID_0D22&PID_0D7A");
                            }
                            else if (sReg.IndexOf(@"0D7B") > -1)
                            {
                                Multimedia.GM70_UILoadDataFromProfile(@"VID_0D22&PID_0D7B");
                            }
                            else if (sReg.IndexOf(@"0D7C") > -1)
                            {
                                Multimedia.GM70_UILoadDataFromProfile(@"VID_0D22&PID_0D7C");
                            }
                            else if (sReg.IndexOf(@"0D70") > -1)
                            {
                                Multimedia.GM70_UILoadDataFromProfile(@"VID_0D22&PID_0D70");
                            }
                            else if (sReg.IndexOf(@"2871") > -1)
                            {
                                Multimedia.UiLoadDataFromProfile_GH70();
                            }
                            else if (sReg.IndexOf(@"0750") > -1)
                            {
                                Multimedia.UiLoadDataFromProfile_GH50();
                            }
                            // Empties the three UI handshake values in the LED key once any branch
                            // has run, including when none of the device branches matched.
                            MainData.SetRegKey(@"LED", @"ML_UI_Apply", @"", RegistryValueKind.String);
                            MainData.SetRegKey(@"LED", @"ML_UI_Switch", @"", RegistryValueKind.String);
                            MainData.SetRegKey(@"LED", @"ML_UI_ApplyProfile", @"", RegistryValueKind.String);

                            // Sets the current part's main device and index to sub-sync status 2
                            // through MainData.
                            MainData.SetSubSyncStatus(MainData.List_PartItem[CurrentPartIndex].MainDevice, 2, MainData.List_PartItem[CurrentPartIndex].Index);
                            SetAnimationOn();
                            // Simulates a click on the stack button whose full tag equals
                            // CurrentPartTag, so the selected part's panel is rebuilt with the
                            // data just loaded. Every matching button is clicked.
                            for (int i = 0; i < this.StackButtonArray.Length; i++)
                            {
                                if (this.StackButtonArray[i] != null && this.StackButtonArray[i].stack_button.Tag.ToString() == this.CurrentPartTag)
                                {
                                    stack_button_Click(this.StackButtonArray[i].stack_button, null);
                                }
                            }

                            // All the per-device sync flags are restored at once, whichever of
                            // them was cleared above.
                            this.IsSyncGm50 = true;
                            this.IsSyncGm11 = true;
                            this.IsSyncGm30 = true;
                            this.IsSyncGm31 = true;
                            this.IsSyncGm31W = true;
                            this.IsSyncGm41 = true;
                            this.IsSyncGm51 = true;
                            this.IsSyncGm51W = true;
                            this.IsSyncGk50LP = true;
                            this.IsSyncGk50E = true;
                            this.IsSyncGk50LP_TKL = true;
                            this.IsSyncGk71 = true;
                            this.IsSyncGk41 = true;
                        }
                    }));
                    // Runs immediately, not on the Dispatcher, so LED_Sync is emptied before the
                    // queued reload runs. The write raises another event, and there sReg is empty
                    // and matches no code.
                    MainData.SetExternalKeyValue(MultiDeviceKey, @"LED_Sync", @"", RegistryValueKind.String);
                }
            }
        }
        /// <summary>
        /// Handles a change of LED_PreSync under MultiDeviceKey. It finds the part whose MainDevice
        /// contains the value and, if that part belongs to a sync group in list_All, removes it
        /// from syncing and unchecks its sync box. LED_PreSync itself is not cleared here.
        /// </summary>
        internal void RegEvent_LED_PreSync_Watcher_EventArrived(object sender, System.Management.EventArrivedEventArgs e)
        {
            // An empty value (for example after another component resets it) makes the handler do
            // nothing.
            string sReg = MainData.GetExternalKeyValue(MultiDeviceKey, @"LED_PreSync");
            if (string.IsNullOrEmpty(sReg) == false)
            {
                // FindIndex returns the first part whose MainDevice contains sReg. With "PID_0D51"
                // and a part at index 3 whose MainDevice is "VID_0DB0&PID_0D51", iCheck is 3; when
                // no part matches, it is -1 and nothing happens.
                int iCheck = MainData.List_PartItem.FindIndex(x => x.MainDevice.IndexOf(sReg) > -1);
                if (iCheck > -1 && iCheck < MainData.List_PartItem.Count)
                {
                    // Scans each group list for the part index. For iCheck 3 and list_All of
                    // [[0,1],[2,3]], the second group matches.
                    foreach (List<int> item in this.list_All)
                    {
                        bool bFind = false;
                        for (int i = 0; i < item.Count; i++)
                        {
                            if (item[i] == iCheck)
                            {
                                bFind = true;
                                break;
                            }
                        }

                        if (bFind == true)
                        {
                            // Only the first group that contains the part dispatches work, because
                            // the break after this call leaves the foreach.
                            Dispatcher.BeginInvoke((Action)(() =>
                            {
                                // The sync threads are stopped before the button state and the
                                // lists change, and are started again only after ChangeAllLists
                                // has run.
                                StopAllSyncThread();
                                for (int i = 0; i < this.StackButtonArray.Length; i++)
                                {
                                    // Field 2 of a stack button's '|' tag is compared with the
                                    // part index as text, so "…|…|3|…" selects part 3; only the
                                    // first such button is unchecked.
                                    if (this.StackButtonArray[i] != null && this.StackButtonArray[i].stack_button.Tag.ToString().Split('|')[2] == iCheck.ToString())
                                    {
                                        this.StackButtonArray[i].SyncCheck.IsChecked = false;
                                        break;
                                    }
                                }

                                // ChangeAllLists receives a one-element list holding the part
                                // index and -1 as its second argument.
                                List<int> partIndexes = new List<int>();
                                partIndexes.Add(iCheck);
                                ChangeAllLists(partIndexes, -1);
                                StartAllSyncThread();
                            }));
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Handles ML_UI_PerKey_Refresh as a one-shot flag. A value other than "False" is reset to
        /// "False" and triggers a per-key effect refresh for the current part.
        /// </summary>
        internal void RegEvent_PerKey_UI_Refresh_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // Writing "False" back below fires this handler again, and this check stops that
            // second pass, so the handler cannot loop.
            if (MainData.GetRegKey(@"LED", @"ML_UI_PerKey_Refresh") == @"False")
            {
                return;
            }
            // The flag is reset before the index check, so the request is used up even when no
            // part is selected.
            MainData.SetRegKey(@"LED", @"ML_UI_PerKey_Refresh", @"False", RegistryValueKind.String);

            // CurrentPartIndex can be -1 or stale after the part list changes, so it is
            // range-checked before List_PartItem is indexed.
            if (CurrentPartIndex < 0 || CurrentPartIndex >= MainData.List_PartItem.Count)
            {
                return;
            }

            try
            {
                // Only VID_1462&PID_1565 refreshes the per-key panel effect; any exception thrown
                // by the refresh is swallowed.
                switch (MainData.List_PartItem[CurrentPartIndex].MainDevice)
                {
                    case @"VID_1462&PID_1565":
                        {
                            Panel_PerKey.PerKey_SetEffect();
                            break;
                        }
                    case @"VID_1462&PID_1601":
                        break;
                }
            }
            catch { }
        }
        /// <summary>
        /// Creates and starts the registry watcher that belongs to the given callback. The callback
        /// is chosen by matching its method text against a fixed set of handler name fragments, and
        /// a callback that matches none of them starts nothing, although StopWatcher is still
        /// called for its name.
        /// </summary>
        public void StartWatcher(Delegate_EventWatcher In_CallbackFun)
        {
            // Convert.ToString on a MethodInfo gives the full signature, such as "Void
            // RegEvent_LEDWatcher_EventArrived(System.Object, …)", so the fragments are found with
            // IndexOf > -1 rather than tested as prefixes.
            string methodName = Convert.ToString(In_CallbackFun.Method);
            // Stopping first replaces any watcher already held for this callback, so repeated
            // starts do not pile up watchers or handlers on the same value.
            StopWatcher(In_CallbackFun.Method.Name);
            if (methodName.IndexOf(@"RegEvent_CorsairSDKWatcher") > -1)
            {
                // WQL string literals treat '\' as an escape, so each backslash in KeyPath is
                // doubled. Hive and KeyPath narrow the event to one key, and ValueName narrows it
                // to a single value in that key.
                RegEvent_Corsair_SDK_Watcher = new ManagementEventWatcher(new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = '" + (PELRAVEL_Project_Path + @"\LED").Replace(@"\", @"\\") + @"' AND ValueName = 'CORSAIR_SDK_FLAG'"));
                RegEvent_Corsair_SDK_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                RegEvent_Corsair_SDK_Watcher.Start();
            }
            else if (methodName.IndexOf(@"RegEvent_MultiDeviceWatcher") > -1)
            {
                // The LED_Sync and LED_PreSync watchers use MultiDeviceKey, which is expected to
                // be a path under HKEY_LOCAL_MACHINE like the others.
                RegEvent_MultiDevice_Watcher = new ManagementEventWatcher(new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = '" + this.MultiDeviceKey.Replace(@"\", @"\\") + @"' AND ValueName = 'LED_Sync'"));
                RegEvent_MultiDevice_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                RegEvent_MultiDevice_Watcher.Start();
            }
            else if (methodName.IndexOf(@"RegEvent_LED_PreSync_Watcher") > -1)
            {
                RegEvent_LED_PreSync_Watcher = new ManagementEventWatcher(new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = '" + this.MultiDeviceKey.Replace(@"\", @"\\") + @"' AND ValueName = 'LED_PreSync'"));
                RegEvent_LED_PreSync_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                RegEvent_LED_PreSync_Watcher.Start();
            }
            else if (methodName.IndexOf(@"RegEvent_GM31WDisplay") > -1)
            {
                // Handler names are matched by prefix fragments, so
                // RegEvent_GM31WDisplayOnEventWatcher_EventArrived reaches this branch through
                // "RegEvent_GM31WDisplay".
                RegEvent_GM31WDisplay = new ManagementEventWatcher(new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = '" + (PELRAVEL_Project_Path + @"\LED").Replace(@"\", @"\\") + @"' AND ValueName = 'GM31W_PowerSave'"));
                RegEvent_GM31WDisplay.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                RegEvent_GM31WDisplay.Start();
            }
            else if (methodName.IndexOf(@"RegEvent_GM51WDisplay") > -1)
            {
                RegEvent_GM51WDisplay = new ManagementEventWatcher(new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = '" + (PELRAVEL_Project_Path + @"\LED").Replace(@"\", @"\\") + @"' AND ValueName = 'GM51W_PowerSave'"));
                RegEvent_GM51WDisplay.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                RegEvent_GM51WDisplay.Start();
            }
            else if (methodName.IndexOf(@"RegEvent_LEDWatcher") > -1)
            {
                // The watcher is stored in its field before Start, so StopWatcher can find and
                // release it later even while it is running.
                RegEvent_LED_Watcher = new ManagementEventWatcher(new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = '" + (PELRAVEL_Project_Path + @"\LED").Replace(@"\", @"\\") + @"' AND ValueName = 'SettingData'"));
                RegEvent_LED_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                RegEvent_LED_Watcher.Start();
            }
            else if (methodName.IndexOf(@"RegEvent_HueInfoWatcher") > -1)
            {
                RegEvent_HueInfo_Watcher = new ManagementEventWatcher(new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = '" + (PELRAVEL_Project_Path + @"\LED").Replace(@"\", @"\\") + @"' AND ValueName = 'Ambi_HueInfos'"));
                RegEvent_HueInfo_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                RegEvent_HueInfo_Watcher.Start();
            }
            else if (methodName.IndexOf(@"RegEvent_NanoInfoWatcher") > -1)
            {
                RegEvent_NanoInfo_Watcher = new ManagementEventWatcher(new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = '" + (PELRAVEL_Project_Path + @"\LED").Replace(@"\", @"\\") + @"' AND ValueName = 'Ambi_NanoleafInfos'"));
                RegEvent_NanoInfo_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                RegEvent_NanoInfo_Watcher.Start();
            }
            else if (methodName.IndexOf(@"RegEvent_PerKey_UI_Refresh") > -1)
            {
                RegEvent_PerKey_UI_Refresh_Watcher = new ManagementEventWatcher(new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = '" + (PELRAVEL_Project_Path + @"\LED").Replace(@"\", @"\\") + @"' AND ValueName = 'ML_UI_PerKey_Refresh'"));
                RegEvent_PerKey_UI_Refresh_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                RegEvent_PerKey_UI_Refresh_Watcher.Start();
            }
        }
        /// <summary>
        /// Expects the bare method name (MethodInfo.Name), which begins with the fragment, so the
        /// tests use IndexOf == 0. Only the first matching branch whose watcher is non-null is
        /// stopped.
        /// </summary>
        public void StopWatcher(string MethodName)
        {
            // A fragment that matches but has a null watcher falls through to the next tests. None
            // of the later fragments begins this prefix, so nothing else is stopped.
            if (MethodName.IndexOf(@"RegEvent_CorsairSDKWatcher") == 0 && RegEvent_Corsair_SDK_Watcher != null)
            {
                RegEvent_Corsair_SDK_Watcher.Stop();
                RegEvent_Corsair_SDK_Watcher.Dispose();
                // Setting the field to null makes a second StopWatcher call for the same name a
                // no-op.
                RegEvent_Corsair_SDK_Watcher = null;
            }
            else if (MethodName.IndexOf(@"RegEvent_MultiDeviceWatcher") == 0 && RegEvent_MultiDevice_Watcher != null)
            {
                RegEvent_MultiDevice_Watcher.Stop();
                RegEvent_MultiDevice_Watcher.Dispose();
                RegEvent_MultiDevice_Watcher = null;
            }
            else if (MethodName.IndexOf(@"RegEvent_LED_PreSync_Watcher") == 0 && RegEvent_LED_PreSync_Watcher != null)
            {
                RegEvent_LED_PreSync_Watcher.Stop();
                RegEvent_LED_PreSync_Watcher.Dispose();
                RegEvent_LED_PreSync_Watcher = null;
            }
            else if (MethodName.IndexOf(@"RegEvent_GM31WDisplay") == 0 && RegEvent_GM31WDisplay != null)
            {
                RegEvent_GM31WDisplay.Stop();
                RegEvent_GM31WDisplay.Dispose();
                RegEvent_GM31WDisplay = null;
            }
            else if (MethodName.IndexOf(@"RegEvent_GM51WDisplay") == 0 && RegEvent_GM51WDisplay != null)
            {
                RegEvent_GM51WDisplay.Stop();
                RegEvent_GM51WDisplay.Dispose();
                RegEvent_GM51WDisplay = null;
            }
            else if (MethodName.IndexOf(@"RegEvent_LEDWatcher") == 0 && RegEvent_LED_Watcher != null)
            {
                RegEvent_LED_Watcher.Stop();
                RegEvent_LED_Watcher.Dispose();
                RegEvent_LED_Watcher = null;
            }
            else if (MethodName.IndexOf(@"RegEvent_HueInfoWatcher") == 0 && RegEvent_HueInfo_Watcher != null)
            {
                RegEvent_HueInfo_Watcher.Stop();
                RegEvent_HueInfo_Watcher.Dispose();
                RegEvent_HueInfo_Watcher = null;
            }
            else if (MethodName.IndexOf(@"RegEvent_NanoInfoWatcher") == 0 && RegEvent_NanoInfo_Watcher != null)
            {
                RegEvent_NanoInfo_Watcher.Stop();
                RegEvent_NanoInfo_Watcher.Dispose();
                RegEvent_NanoInfo_Watcher = null;
            }
            else if (MethodName.IndexOf(@"RegEvent_PerKey_UI_Refresh") == 0 && RegEvent_PerKey_UI_Refresh_Watcher != null)
            {
                RegEvent_PerKey_UI_Refresh_Watcher.Stop();
                RegEvent_PerKey_UI_Refresh_Watcher.Dispose();
                RegEvent_PerKey_UI_Refresh_Watcher = null;
            }
        }
        private void FeedBack_CurValue(int OptionIndex, int CurValue)
        {
            if (this.StartFeedBack_CurValue == false)
            {
                this.StartFeedBack_CurValue = true;
                this.StartFeedBack_CurValue = false;
            }
        }
        /// <summary>
        /// On mouse-up, the speed slider value is sent to the current part's device, so one update
        /// goes out when a drag ends rather than one per tick. Devices other than the two listed
        /// ones are ignored.
        /// </summary>
        private void Slider_Speed_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
            {
                case @"VID_0DB0&PID_0D51":
                    {
                        PerKey_UI_Lock();
                        // For GM51 in style 5 or 6, this slider drives fade-out instead of speed.
                        // Convert.ToInt32 rounds half to even, so 2.5 becomes 2 and 3.5 becomes 4.
                        if (this.CurrentStyleIndex == 6 || this.CurrentStyleIndex == 5)
                        {
                            Multimedia.Device_GM51.SetFadeOut(Convert.ToInt32(Slider_Speed._slider.Value));
                        }
                        else
                        {
                            Multimedia.Device_GM51.SetSpeed(Convert.ToInt32(Slider_Speed._slider.Value));
                        }
                        // The device is switched back into the current style after the value
                        // changes. The byte cast keeps only the low 8 bits of CurrentStyleIndex.
                        Multimedia.Device_GM51.SetIntoStyle(Multimedia.Device_GM51.SwitchItemToStyle((byte)this.CurrentStyleIndex));
                        break;
                    }
                case @"VID_0DB0&PID_0D5B":
                    {
                        PerKey_UI_Lock();
                        // GM51W routes the value to fade-out only in style 6; in style 5 it still
                        // sets speed.
                        if (this.CurrentStyleIndex == 6)
                        {
                            Multimedia.Device_GM51W.SetFadeOut(Convert.ToInt32(Slider_Speed._slider.Value));
                        }
                        else
                        {
                            Multimedia.Device_GM51W.SetSpeed(Convert.ToInt32(Slider_Speed._slider.Value));
                        }
                        Multimedia.Device_GM51W.SetIntoStyle(Multimedia.Device_GM51W.SwitchItemToStyle((byte)this.CurrentStyleIndex));
                        break;
                    }
            }
        }
        /// <summary>
        /// Sends the rounded brightness slider value to GM51 or GM51W on mouse-up and then
        /// re-applies the current style; other devices are ignored.
        /// </summary>
        private void Slider_Brightness_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
            {
                case @"VID_0DB0&PID_0D51":
                    {
                        PerKey_UI_Lock();
                        Multimedia.Device_GM51.SetBrightness(Convert.ToInt32(Slider_Brightness._slider.Value));
                        Multimedia.Device_GM51.SetIntoStyle(Multimedia.Device_GM51.SwitchItemToStyle((byte)this.CurrentStyleIndex));
                        break;
                    }
                case @"VID_0DB0&PID_0D5B":
                    {
                        PerKey_UI_Lock();
                        Multimedia.Device_GM51W.SetBrightness(Convert.ToInt32(Slider_Brightness._slider.Value));
                        Multimedia.Device_GM51W.SetIntoStyle(Multimedia.Device_GM51W.SwitchItemToStyle((byte)this.CurrentStyleIndex));
                        break;
                    }
            }
        }
        /// <summary>
        /// Sends the rounded fade-out slider value to GM51 or GM51W on mouse-up, whatever the
        /// style, and re-applies the current style; other devices are ignored.
        /// </summary>
        private void Slider_FadeOut_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
            {
                case @"VID_0DB0&PID_0D51":
                    {
                        PerKey_UI_Lock();
                        Multimedia.Device_GM51.SetFadeOut(Convert.ToInt32(Slider_FadeOut._slider.Value));
                        Multimedia.Device_GM51.SetIntoStyle(Multimedia.Device_GM51.SwitchItemToStyle((byte)this.CurrentStyleIndex));
                        break;
                    }
                case @"VID_0DB0&PID_0D5B":
                    {
                        PerKey_UI_Lock();
                        Multimedia.Device_GM51W.SetFadeOut(Convert.ToInt32(Slider_FadeOut._slider.Value));
                        Multimedia.Device_GM51W.SetIntoStyle(Multimedia.Device_GM51W.SwitchItemToStyle((byte)this.CurrentStyleIndex));
                        break;
                    }
            }
        }
    }
}
